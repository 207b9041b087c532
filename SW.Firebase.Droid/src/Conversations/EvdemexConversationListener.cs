using Android.Runtime;

namespace Com.Evdemex.Sdk.Conversations {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.conversations']/interface[@name='EvdemexConversationListener']"
	[Register ("com/evdemex/sdk/conversations/EvdemexConversationListener", "", "Com.Evdemex.Sdk.Conversations.IEvdemexConversationListenerInvoker")]
	public interface IEvdemexConversationListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.conversations']/interface[@name='EvdemexConversationListener']/method[@name='onMessage' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.conversations.EvdemexConversation']]"
		[Register ("onMessage", "(Lcom/evdemex/sdk/conversations/EvdemexConversation;)V", "GetOnMessage_Lcom_evdemex_sdk_conversations_EvdemexConversation_Handler:Com.Evdemex.Sdk.Conversations.IEvdemexConversationListenerInvoker, SW.Firebase.Droid")]
		void OnMessage (EvdemexConversation p0);

	}
}
