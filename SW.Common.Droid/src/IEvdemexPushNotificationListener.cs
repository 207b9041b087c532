using Android.Runtime;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexPushNotificationListener']"
	[Register ("com/evdemex/sdk/EvdemexPushNotificationListener", "", "Com.Evdemex.Sdk.IEvdemexPushNotificationListenerInvoker")]
	public interface IEvdemexPushNotificationListener : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexPushNotificationListener']/method[@name='onPushNotification' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("onPushNotification", "(Lorg/json/JSONObject;)V", "GetOnPushNotification_Lorg_json_JSONObject_Handler:Com.Evdemex.Sdk.IEvdemexPushNotificationListenerInvoker, SW.Common.Droid")]
		void OnPushNotification (global::Org.Json.JSONObject p0);

	}

}
