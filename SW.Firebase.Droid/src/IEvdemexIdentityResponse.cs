using Android.Runtime;

namespace Com.Evdemex.Sdk {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexIdentityResponse']"
	[Register ("com/evdemex/sdk/EvdemexIdentityResponse", "", "Com.Evdemex.Sdk.IEvdemexIdentityResponseInvoker")]
	public interface IEvdemexIdentityResponse : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexIdentityResponse']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[Register ("onError", "(ILjava/lang/String;)V", "GetOnError_ILjava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexIdentityResponseInvoker, SW.Firebase.Droid")]
		void OnError (int p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexIdentityResponse']/method[@name='onSuccess' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onSuccess", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnSuccess_Ljava_lang_String_Ljava_lang_String_Handler:Com.Evdemex.Sdk.IEvdemexIdentityResponseInvoker, SW.Firebase.Droid")]
		void OnSuccess (string p0, string p1);
	}
}
