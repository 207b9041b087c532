/*
 * Lets managed code and Java code talk through the Java `EvdemexUserResourcesDiffListener`
 * interface, which has an error callback taking a `java.lang.Exception` and a success callback
 * taking two maps of string to string-map plus a string.
 * `IEvdemexUserResourcesDiffListenerInvoker` wraps a Java object implementing the interface. Its
 * public methods convert managed arguments to JNI handles, call the Java method and release the
 * temporary handles. Its static `n_` methods do the reverse for calls arriving from Java.
 * `IEvdemexUserResourcesDiffListenerImplementor` is a Java-visible listener that packs each
 * callback's arguments into one of the two `EventArgs` classes and raises the matching handler
 * with the stored sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;

namespace Com.Evdemex.Sdk {
	/// <summary>
	/// Carries the exception from the error callback to a managed handler; `P0` returns it as
	/// given, possibly null.
	/// </summary>
	public class UserResourcesDiffErrorEventArgs : global::System.EventArgs {

		global::Java.Lang.Exception p0;

		public UserResourcesDiffErrorEventArgs (global::Java.Lang.Exception p0)
		{
			this.p0 = p0;
		}

		public global::Java.Lang.Exception P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Carries the three success-callback arguments in their original order: `P0` and `P1` are the
	/// two nested dictionaries and `P2` is the string.
	/// </summary>
	public class UserResourcesDiffSuccessEventArgs : global::System.EventArgs {

		global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0;
		global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1;
		string p2;

		public UserResourcesDiffSuccessEventArgs (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1, string p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> P0 {
			get { return p0; }
		}

		public global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> P1 {
			get { return p1; }
		}

		public string P2 {
			get { return p2; }
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk']/interface[@name='EvdemexUserResourcesDiffListener']"
	[Register ("com/evdemex/sdk/EvdemexUserResourcesDiffListener", DoNotGenerateAcw=true)]
	internal class IEvdemexUserResourcesDiffListenerInvoker : Java.Lang.Object, IEvdemexUserResourcesDiffListener {

		/// <summary>
		/// Shared JNI type information for the Java interface; `java_class_ref` yields the
		/// interface class used in the instance check.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/EvdemexUserResourcesDiffListener", typeof (IEvdemexUserResourcesDiffListenerInvoker));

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

		public static IEvdemexUserResourcesDiffListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IEvdemexUserResourcesDiffListener> (handle, transfer);
		}

		/// <summary>
		/// Rejects a handle whose object does not implement the interface with an
		/// `InvalidCastException` naming its real Java class; it runs inside the base-constructor
		/// call, before the wrapper takes the handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.EvdemexUserResourcesDiffListener"));
			return handle;
		}

		/// <summary>
		/// Frees the global class reference taken in the constructor and zeroes it, so a second
		/// dispose does not delete it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// A global reference to the object's concrete class keeps the class valid for method-ID
		/// lookups for the wrapper's lifetime; the local reference from `GetObjectClass` is dropped
		/// immediately.
		/// </summary>
		public IEvdemexUserResourcesDiffListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onUserResourcesDiffError_Ljava_lang_Exception_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches one JNI-wrapped delegate for the error entry point, shared by
		/// all instances.
		/// </summary>
		static Delegate GetOnUserResourcesDiffError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onUserResourcesDiffError_Ljava_lang_Exception_ == null)
				cb_onUserResourcesDiffError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnUserResourcesDiffError_Ljava_lang_Exception_);
			return cb_onUserResourcesDiffError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Java-to-managed path for the error callback: both the listener and the exception are
		/// looked up with `DoNotTransfer`, so the Java caller keeps ownership of its references.
		/// </summary>
		static void n_OnUserResourcesDiffError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IEvdemexUserResourcesDiffListener __this = Java.Lang.Object.GetObject<IEvdemexUserResourcesDiffListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesDiffError (p0);
		}
#pragma warning restore 0169

		IntPtr id_onUserResourcesDiffError_Ljava_lang_Exception_;
		/// <summary>
		/// Managed-to-Java path; the method ID is resolved on `class_ref` the first time and reused
		/// afterward.
		/// </summary>
		public unsafe void OnUserResourcesDiffError (global::Java.Lang.Exception p0)
		{
			if (id_onUserResourcesDiffError_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onUserResourcesDiffError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onUserResourcesDiffError", "(Ljava/lang/Exception;)V");
			// The JNI argument array lives on the stack and is only valid during this call.
			JValue* __args = stackalloc JValue [1];
			// A null exception is passed to Java as a null reference instead of dereferencing its
			// handle.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onUserResourcesDiffError_Ljava_lang_Exception_, __args);
		}

		static Delegate cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches one JNI-wrapped delegate for the success entry point, matching
		/// its five pointer parameters.
		/// </summary>
		static Delegate GetOnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_);
			return cb_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts each raw Java argument to its managed form before calling the implementation.
		/// The two `java.util.Map` handles become `IDictionary` views through `JavaDictionary`, and
		/// the string is read into a managed string.
		/// </summary>
		static void n_OnUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			IEvdemexUserResourcesDiffListener __this = Java.Lang.Object.GetObject<IEvdemexUserResourcesDiffListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// `DoNotTransfer` leaves the incoming map reference owned by the Java caller.
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnUserResourcesDiffSuccess (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_;
		public unsafe void OnUserResourcesDiffSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1, string p2)
		{
			// The JNI signature lists the parameters as `Map`, `Map`, `String` in that order, so
			// `__args` must be filled in the same order.
			if (id_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ == IntPtr.Zero)
				id_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onUserResourcesDiffSuccess", "(Ljava/util/Map;Ljava/util/Map;Ljava/lang/String;)V");
			// Each managed dictionary is turned into a new local JNI reference that this method
			// owns until it is deleted below.
			IntPtr native_p0 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (p0);
			IntPtr native_p1 = Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, string>>.ToLocalJniHandle (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			// Arguments are read in signature order: index 0 and 1 are the two maps, index 2 is
			// the string.
			JNIEnv.CallVoidMethod (Handle, id_onUserResourcesDiffSuccess_Ljava_util_Map_Ljava_util_Map_Ljava_lang_String_, __args);
			// The local references are released only after the call returns, because Java uses
			// them during the call; skipping this would leak entries in the thread's local
			// reference table.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
		}

	}

	/// <summary>
	/// Java-side listener class whose two callbacks arrive at the managed methods below and are
	/// re-raised as C# events.
	/// </summary>
	[Register ("mono/com/evdemex/sdk/EvdemexUserResourcesDiffListenerImplementor")]
	internal sealed class IEvdemexUserResourcesDiffListenerImplementor : Java.Lang.Object, IEvdemexUserResourcesDiffListener {
		object sender;
		
		public IEvdemexUserResourcesDiffListenerImplementor (object sender)
			: base (
				Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/EvdemexUserResourcesDiffListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Finishes the Java construction begun in the base initializer, then records the
			// sender passed on to handlers.
			Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
		
#pragma warning disable 0649
		/// <summary>
		/// One handler per callback; either may be null, and a callback with no handler is ignored.
		/// </summary>
		public EventHandler<global::Com.Evdemex.Sdk.UserResourcesDiffErrorEventArgs> OnUserResourcesDiffErrorHandler;
		public EventHandler<global::Com.Evdemex.Sdk.UserResourcesDiffSuccessEventArgs> OnUserResourcesDiffSuccessHandler;
#pragma warning restore 0649

		/// <summary>
		/// Copies the handler to a local before the null check so a concurrent unsubscribe cannot
		/// make the invocation throw.
		/// </summary>
		public void OnUserResourcesDiffError (global::Java.Lang.Exception p0)
		{
			var __h = OnUserResourcesDiffErrorHandler;
			if (__h != null)
				__h (sender, new global::Com.Evdemex.Sdk.UserResourcesDiffErrorEventArgs (p0));
		}

		/// <summary>
		/// Wraps all three arguments in one `UserResourcesDiffSuccessEventArgs` and raises the
		/// success handler with the stored sender.
		/// </summary>
		public void OnUserResourcesDiffSuccess (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p0, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, string>> p1, string p2)
		{
			var __h = OnUserResourcesDiffSuccessHandler;
			if (__h != null)
				__h (sender, new global::Com.Evdemex.Sdk.UserResourcesDiffSuccessEventArgs (p0, p1, p2));
		}
		
		/// <summary>
		/// True only when both handlers are null; with either one set, the listener still forwards
		/// callbacks.
		/// </summary>
		internal static bool __IsEmpty (IEvdemexUserResourcesDiffListenerImplementor value)
		{
			return value.OnUserResourcesDiffErrorHandler == null && value.OnUserResourcesDiffSuccessHandler == null;
		}
	}

}
