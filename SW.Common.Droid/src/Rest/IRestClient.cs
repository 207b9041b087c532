using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Rest {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTClient']"
	[Register ("com/evdemex/sdk/rest/IRESTClient", "", "Com.Evdemex.Sdk.Rest.IRESTClientInvoker")]
	public interface IRESTClient : IJavaObject, IDisposable	
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTClient']/method[@name='get' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.evdemex.sdk.rest.IRESTResponseListener']]"
		[Register ("get", "(Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", "GetGet_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler:Com.Evdemex.Sdk.Rest.IRESTClientInvoker, SW.Common.Droid")]
		void Get (string p0, global::Com.Evdemex.Sdk.Rest.IRESTResponseListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTClient']/method[@name='get' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='com.evdemex.sdk.rest.IRESTResponseListener']]"
		[Register ("get", "(Ljava/lang/String;Ljava/util/Map;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", "GetGet_Ljava_lang_String_Ljava_util_Map_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler:Com.Evdemex.Sdk.Rest.IRESTClientInvoker, SW.Common.Droid")]
		void Get (string p0, global::System.Collections.Generic.IDictionary<string, string> p1, global::Com.Evdemex.Sdk.Rest.IRESTResponseListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTClient']/method[@name='post' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.evdemex.sdk.rest.IRESTResponseListener']]"
		[Register ("post", "(Ljava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;)V", "GetPost_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Handler:Com.Evdemex.Sdk.Rest.IRESTClientInvoker, SW.Common.Droid")]
		void Post (string p0, string p1, global::Com.Evdemex.Sdk.Rest.IRESTResponseListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTClient']/method[@name='post' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.evdemex.sdk.rest.IRESTResponseListener'] and parameter[4][@type='java.lang.String']]"
		[Register ("post", "(Ljava/lang/String;Ljava/lang/String;Lcom/evdemex/sdk/rest/IRESTResponseListener;Ljava/lang/String;)V", "GetPost_Ljava_lang_String_Ljava_lang_String_Lcom_evdemex_sdk_rest_IRESTResponseListener_Ljava_lang_String_Handler:Com.Evdemex.Sdk.Rest.IRESTClientInvoker, SW.Common.Droid")]
		void Post (string p0, string p1, global::Com.Evdemex.Sdk.Rest.IRESTResponseListener p2, string p3);

	}
}
