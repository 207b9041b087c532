using Android.Runtime;
using System.Collections.Generic;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexEventListener']"
	[Register ("com/evdemex/sdk/IEvdemexEventListener", "", "Com.Evdemex.Sdk.IEvdemexEventListenerInvoker")]
	public interface IEvdemexEventListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IEvdemexEventListener']/method[@name='onEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
		[Register ("onEvent", "(Ljava/lang/String;Ljava/util/Map;)V", "GetOnEvent_Ljava_lang_String_Ljava_util_Map_Handler:Com.Evdemex.Sdk.IEvdemexEventListenerInvoker, SW.Firebase.Droid")]
		void OnEvent (string p0, IDictionary<string, string> p1);
	}
}
