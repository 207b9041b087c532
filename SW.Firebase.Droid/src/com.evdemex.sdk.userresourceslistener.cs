/*
 * Lets managed code and Java code talk through the Java `EvdemexUserResourcesListener` interface,
 * which has an error callback taking a `java.lang.Exception` and a success callback taking a map
 * of string to string-map plus a string. `IEvdemexUserResourcesListenerInvoker` wraps an existing
 * Java object and forwards managed calls to it over JNI. Its static `n_` methods handle calls
 * coming from Java and pass converted arguments to the managed implementation.
 * `IEvdemexUserResourcesListenerImplementor` is a Java-visible listener that wraps each callback's
 * arguments in one of the two `EventArgs` classes and raises the matching handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;

namespace Com.Evdemex.Sdk {
	/// <summary>
	/// Holds the exception from the error callback for a managed handler; `P0` may be null if Java
	/// passed null.
	/// </summary>
	public class UserResourcesErrorEventArgs : global::System.EventArgs {

		global::Java.Lang.Exception p0;

		public UserResourcesErrorEventArgs (global::Java.Lang.Exception p0)
		{
			this.p0 = p0;
		}

		public global::Java.Lang.Exception P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Holds the success-callback arguments: `P0` is the nested dictionary and `P1` is the string,
	/// in the order Java passes them.
	/// </summary>
	public class UserResourcesSuccessEventArgs : global::System.EventArgs {

		global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0;
		string p1;

		public UserResourcesSuccessEventArgs (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, string p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> P0 {
			get { return p0; }
		}

		public string P1 {
			get { return p1; }
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexUserResourcesListener']"
	[Register ("com/evdemex/sdk/EvdemexUserResourcesListener", DoNotGenerateAcw=true)]
	internal class IEvdemexUserResourcesListenerInvoker : Java.Lang.Object, IEvdemexUserResourcesListener {

		/// <summary>
		/// Shared JNI type information for the Java interface; `java_class_ref` gives the interface
		/// class used by `Validate`.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexUserResourcesListener", typeof (IEvdemexUserResourcesListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IEvdemexUserResourcesListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IEvdemexUserResourcesListener> (handle, transfer);
		}

		/// <summary>
		/// Throws `InvalidCastException` with the object's actual class name when the handle does
		/// not implement the interface; it is evaluated before the base constructor stores the
		/// handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.EvdemexUserResourcesListener"));
			return handle;
		}

		/// <summary>
		/// Releases the per-instance global class reference before base disposal and zeroes it, so
		/// repeated disposal deletes it only once.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Method IDs are later looked up on the concrete runtime class, so that class is held
		/// through a global reference while the short-lived local reference is deleted right away.
		/// </summary>
		public IEvdemexUserResourcesListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onUserResourcesError_Ljava_lang_Exception_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI-wrapped delegate for the error entry point on first request and returns
		/// the cached one afterward.
		/// </summary>
		static Delegate GetOnUserResourcesError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onUserResourcesError_Ljava_lang_Exception_ == null)
				cb_onUserResourcesError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnUserResourcesError_Ljava_lang_Exception_);
			return cb_onUserResourcesError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Resolves the managed listener and the exception from raw handles without taking
		/// ownership, then calls the managed error method.
		/// </summary>
		static void n_OnUserResourcesError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IEvdemexUserResourcesListener __this = Java.Lang.Object.GetObject<IEvdemexUserResourcesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesError (p0);
		}
#pragma warning restore 0169

		IntPtr id_onUserResourcesError_Ljava_lang_Exception_;
		/// <summary>
		/// Looks up the Java method ID on the first call and caches it; later calls on this wrapper
		/// skip the lookup.
		/// </summary>
		public unsafe void OnUserResourcesError (global::Java.Lang.Exception p0)
		{
			if (id_onUserResourcesError_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onUserResourcesError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onUserResourcesError", "(Ljava/lang/Exception;)V");
			// A single stack-allocated JNI argument slot is valid only until this method returns.
			JValue* __args = stackalloc JValue [1];
			// A null managed exception becomes a null Java reference.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onUserResourcesError_Ljava_lang_Exception_, __args);
		}

		static Delegate cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI-wrapped delegate for the success entry point once, typed for its four
		/// pointer parameters, and caches it.
		/// </summary>
		static Delegate GetOnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_);
			return cb_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Wraps the incoming `java.util.Map` as an `IDictionary` through `JavaDictionary` and
		/// reads the string, both without taking ownership, then calls the managed success method.
		/// </summary>
		static void n_OnUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			IEvdemexUserResourcesListener __this = Java.Lang.Object.GetObject<IEvdemexUserResourcesListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesSuccess (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_;
		public unsafe void OnUserResourcesSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, string p1)
		{
			// The signature `(Ljava/util/Map;Ljava/lang/String;)V` fixes the argument order: the
			// map at index 0 and the string at index 1.
			if (id_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ == IntPtr.Zero)
				id_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onUserResourcesSuccess", "(Ljava/util/Map;Ljava/lang/String;)V");
			// The dictionary and the string are each converted to new local JNI references owned
			// by this method.
			IntPtr native_p0 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			// Both local references must stay alive through this call, and are deleted only
			// afterward to keep the thread's local reference table from filling.
			JNIEnv.CallVoidMethod (Handle, id_onUserResourcesSuccess_Ljava_util_Map_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

	}

	/// <summary>
	/// Java-side listener class whose callbacks reach the managed methods below and are turned into
	/// C# events.
	/// </summary>
	[Register ("mono/com/evdemex/sdk/EvdemexUserResourcesListenerImplementor")]
	internal sealed class IEvdemexUserResourcesListenerImplementor : Java.Lang.Object, IEvdemexUserResourcesListener {
		object sender;
		
		public IEvdemexUserResourcesListenerImplementor (object sender)
			: base (
				Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/EvdemexUserResourcesListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Completes the Java construction started in the base initializer, then stores the
			// sender for event raises.
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
		
#pragma warning disable 0649
		/// <summary>
		/// Separate handlers for error and success; a callback whose handler is null does nothing.
		/// </summary>
		public EventHandler<global::Com.Evdemex.Sdk.UserResourcesErrorEventArgs> OnUserResourcesErrorHandler;
		public EventHandler<global::Com.Evdemex.Sdk.UserResourcesSuccessEventArgs> OnUserResourcesSuccessHandler;
#pragma warning restore 0649

		/// <summary>
		/// Reads the handler once into a local so an unsubscribe on another thread cannot make the
		/// call fail after the null check.
		/// </summary>
		public void OnUserResourcesError (global::Java.Lang.Exception p0)
		{
			var __h = OnUserResourcesErrorHandler;
			if (__h != null)
				__h (sender, new global::Com.Evdemex.Sdk.UserResourcesErrorEventArgs (p0));
		}

		/// <summary>
		/// Bundles the dictionary and the string into `UserResourcesSuccessEventArgs` and raises
		/// the success handler with the stored sender.
		/// </summary>
		public void OnUserResourcesSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, string p1)
		{
			var __h = OnUserResourcesSuccessHandler;
			if (__h != null)
				__h (sender, new global::Com.Evdemex.Sdk.UserResourcesSuccessEventArgs (p0, p1));
		}
		
		/// <summary>
		/// True only when both handlers are null, meaning the listener forwards nothing.
		/// </summary>
		internal static bool __IsEmpty (IEvdemexUserResourcesListenerImplementor value)
		{
			return value.OnUserResourcesErrorHandler == null && value.OnUserResourcesSuccessHandler == null;
		}
	}
}
