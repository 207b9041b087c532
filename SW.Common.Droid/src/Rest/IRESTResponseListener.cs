using System;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Rest {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTResponseListener']"
	[Register ("com/evdemex/sdk/rest/IRESTResponseListener", "", "Com.Evdemex.Sdk.Rest.IRESTResponseListenerInvoker")]
	public interface IRESTResponseListener : IJavaObject, IDisposable	
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTResponseListener']/method[@name='onException' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("onException", "(Ljava/lang/Exception;)V", "GetOnException_Ljava_lang_Exception_Handler:Com.Evdemex.Sdk.Rest.IRESTResponseListenerInvoker, SW.Common.Droid")]
		void OnException (global::Java.Lang.Exception p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.rest']/interface[@name='RESTResponseListener']/method[@name='onResponse' and count(parameter)=1 and parameter[1][@type='com.evdemex.sdk.rest.RESTResponse']]"
		[Register ("onResponse", "(Lcom/evdemex/sdk/rest/RESTResponse;)V", "GetOnResponse_Lcom_evdemex_sdk_rest_RESTResponse_Handler:Com.Evdemex.Sdk.Rest.IRESTResponseListenerInvoker, SW.Common.Droid")]
		void OnResponse (global::Com.Evdemex.Sdk.Rest.RESTResponse p0);

	}
}
