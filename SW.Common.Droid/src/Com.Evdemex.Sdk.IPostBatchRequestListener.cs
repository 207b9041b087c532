using Android.Runtime;

namespace Com.Evdemex.Sdk
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IPostBatchRequestListener']"
	[global::Android.Runtime.Register ("com/evdemex/sdk/IPostBatchRequestListener", "", "Com.Evdemex.Sdk.IPostBatchRequestListenerInvoker")]
	public interface IPostBatchRequestListener : global::Android.Runtime.IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='IPostBatchRequestListener']/method[@name='onResponse' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("onResponse", "(Z)V", "GetOnResponse_ZHandler:Com.Evdemex.Sdk.IPostBatchRequestListenerInvoker, SW.Common.Droid")]
		void OnResponse (bool p0);
	}
}
