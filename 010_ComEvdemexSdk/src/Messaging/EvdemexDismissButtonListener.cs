using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexDismissButtonListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexDismissButtonListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerInvoker")]
	public interface IEvdemexDismissButtonListener : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexDismissButtonListener']/method[@name='onAction' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onAction", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnAction_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListenerInvoker, SW.Firebase.Droid")]
		void OnAction (string p0, string p1);
	}
}
