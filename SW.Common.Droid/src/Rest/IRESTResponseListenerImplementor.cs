/*
 * Bridges a Java listener interface to .NET delegates: when the Java side calls OnException or
 * OnResponse, the call goes to the matching handler field with the stored sender and new event
 * args. A call that arrives with no handler assigned is dropped.
 */
using System;
using Android.Runtime;

namespace Com.Evdemex.Sdk.Rest
{
	[global::Android.Runtime.Register ("mono/com/evdemex/sdk/rest/IRESTResponseListenerImplementor")]
	internal sealed class IRESTResponseListenerImplementor : global::Java.Lang.Object, global::Com.Evdemex.Sdk.Rest.IRESTResponseListener {

		/// <summary>
		/// True only when both handlers are unset, meaning this listener would forward nothing.
		/// </summary>
		internal static bool __IsEmpty (IRESTResponseListenerImplementor value)
		{
			return value.OnExceptionHandler == null && value.OnResponseHandler == null;
		}

		object sender;
		public IRESTResponseListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/rest/IRESTResponseListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
		public EventHandler<ExceptionEventArgs> OnExceptionHandler;

		public void OnException (global::Java.Lang.Exception p0)
		{
			// Reading the field into a local first avoids invoking null if the field is cleared
			// after the check.
			var handler = OnExceptionHandler;
			if (handler != null)
				handler (this.sender, new ExceptionEventArgs (p0));
		}

		public EventHandler<ResponseEventArgs> OnResponseHandler;

		public void OnResponse (global::Com.Evdemex.Sdk.Rest.RESTResponse p0)
		{
			var handler = OnResponseHandler;
			if (handler != null)
				handler (this.sender, new ResponseEventArgs (p0));
		}

	}
}
