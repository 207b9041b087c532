using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexCustomButtonListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexCustomButtonListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerInvoker")]
	public interface IEvdemexCustomButtonListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexCustomButtonListener']/method[@name='onAction' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAction", "(Ljava/lang/String;)V", "GetOnAction_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListenerInvoker, SW.Firebase.Droid")]
		void OnAction (string p0);
	}
}
