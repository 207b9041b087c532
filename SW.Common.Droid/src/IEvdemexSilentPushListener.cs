using Android.Runtime;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexSilentPushListener']"
	[Register ("com/evdemex/sdk/EvdemexSilentPushListener", "", "Com.Evdemex.Sdk.IEvdemexSilentPushListenerInvoker")]
	public interface IEvdemexSilentPushListener : IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexSilentPushListener']/method[@name='onSilentPush' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='org.json.JSONObject']]"
		[Register ("onSilentPush", "(Landroid/content/Context;Lorg/json/JSONObject;)V", "GetOnSilentPush_Landroid_content_Context_Lorg_json_JSONObject_Handler:Com.Evdemex.Sdk.IEvdemexSilentPushListenerInvoker, SW.Common.Droid")]
		void OnSilentPush (global::Android.Content.Context p0, global::Org.Json.JSONObject p1);

	}

}
