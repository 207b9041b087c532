/*
 * Wraps a Java identity-response callback so managed code can report success or an error to it,
 * and routes Java calls on the same callback to a managed implementation. Setup and teardown match
 * the other invokers: the constructor checks the handle's type and keeps a global reference to its
 * runtime class, and Dispose frees it. OnSuccess and OnError resolve their method IDs lazily and
 * turn string arguments into new local Java strings. They call through JNIEnv and delete those
 * local strings before returning, while the static n_ methods read borrowed arguments and forward
 * them.
 */
using System;
using Android.Runtime;
using IJavaObject = Android.Runtime.IJavaObject;
using IJavaPeerable = Java.Interop.IJavaPeerable;
using JavaException = Java.Interop.JavaException;
using JavaObject = Java.Lang.Object;
using JniHandleOwnership = Android.Runtime.JniHandleOwnership;
using JniObjectReference = Java.Interop.JniObjectReference;
using JniPeerMembers = Java.Interop.JniPeerMembers;
using JValue = Android.Runtime.JValue;
namespace Com.Evdemex.Sdk
{
	/// <summary>
	/// Wraps a Java object registered as com/evdemex/sdk/EvdemexIdentityResponse so its onSuccess and
	/// onError callbacks can be invoked from managed code.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/EvdemexIdentityResponse", DoNotGenerateAcw=true)]
	internal class IEvdemexIdentityResponseInvoker : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexIdentityResponse {
		/// <summary>
		/// Binds the Java type name com/evdemex/sdk/EvdemexIdentityResponse to this invoker;
		/// Validate checks instances against the class it resolves.
		/// </summary>
		static readonly JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/evdemex/sdk/EvdemexIdentityResponse", typeof (IEvdemexIdentityResponseInvoker));

		/// <summary>
		/// Global reference to the callback object's runtime class, used for both method lookups
		/// and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}


		public static global::Com.Evdemex.Sdk.IEvdemexIdentityResponse GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexIdentityResponse> (handle, transfer)!;
		}

		/// <summary>
		/// Rejects handles whose object is not an instance of the registered Java type, before the
		/// base constructor runs.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format (global::System.Globalization.CultureInfo.CurrentCulture, "Unable to convert instance of type '{0}' to type '{1}'.",
											 global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.EvdemexIdentityResponse"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The local class reference is promoted to a global one and then deleted, so that only
		/// class_ref stays alive.
		/// </summary>
		public IEvdemexIdentityResponseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onError_ILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnError_ILjava_lang_String_Handler ()
		{
			if (cb_onError_ILjava_lang_String_ == null)
				cb_onError_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_OnError_ILjava_lang_String_);
			return cb_onError_ILjava_lang_String_;
		}

		/// <summary>
		/// The int code arrives as a plain value; only the message needs string conversion, and it
		/// is borrowed with DoNotTransfer.
		/// </summary>
		static void n_OnError_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexIdentityResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onError_ILjava_lang_String_;
		/// <summary>
		/// The argument order must match (ILjava/lang/String;)V: slot 0 holds the int directly, so
		/// a code of 3 passes as 3, and slot 1 holds a new local Java string for the message, which
		/// is deleted after the call.
		/// </summary>
		public unsafe void OnError (int p0, string? p1)
		{
			if (id_onError_ILjava_lang_String_ == IntPtr.Zero)
				id_onError_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onError", "(ILjava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_ILjava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate? cb_onSuccess_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnSuccess_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onSuccess_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onSuccess_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnSuccess_Ljava_lang_String_Ljava_lang_String_);
			return cb_onSuccess_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both strings are borrowed from the JNI caller, so neither reference is released here.
		/// </summary>
		static void n_OnSuccess_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexIdentityResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnSuccess (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onSuccess_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Both parameters are Strings, and JNI matches them only by position, so swapping slot 0
		/// and slot 1 would still run but would hand each value to the wrong Java parameter. Both
		/// local strings are deleted once the call returns.
		/// </summary>
		public unsafe void OnSuccess (string? p0, string? p1)
		{
			if (id_onSuccess_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onSuccess_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onSuccess", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSuccess_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

	}
}
