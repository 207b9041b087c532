using Android.Runtime;

namespace Com.Evdemex.Sdk.Messaging {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexMessageListener']"
	[Register ("com/evdemex/sdk/messaging/EvdemexMessageListener", "", "Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerInvoker")]
	public interface IEvdemexMessageListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.messaging']/interface[@name='EvdemexMessageListener']/method[@name='onMessage' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.messaging.EvdemexMessage']]"
		[Register ("onMessage", "(Lcom/evdemex/sdk/messaging/EvdemexMessage;)V", "GetOnMessage_Lcom_evdemex_sdk_messaging_EvdemexMessage_Handler:Com.Evdemex.Sdk.Messaging.IEvdemexMessageListenerInvoker, SW.Firebase.Droid")]
		void OnMessage (EvdemexMessage p0);

	}
}
