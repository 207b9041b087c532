/*
 * Connects a Java event-listener interface to managed code in both directions.
 * IEvdemexEventListenerInvoker wraps an existing Java listener: OnEvent turns the name into a Java
 * string and the dictionary into a Java Map, calls onEvent and then deletes both local references.
 * IEvdemexEventListenerImplementor is a Java-visible object whose OnEvent raises a managed
 * EventHandler with EvdemexEventEventArgs, using the sender it was given at construction. When no
 * handler is attached, a call on the implementor does nothing.
 */
using System;
using System.Collections.Generic;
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
	/// Wraps a Java object that implements com/evdemex/sdk/IEvdemexEventListener so managed code can
	/// call onEvent on it.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/IEvdemexEventListener", DoNotGenerateAcw=true)]
	internal class IEvdemexEventListenerInvoker : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexEventListener {
		/// <summary>
		/// Shared per type; it binds the Java interface name to this invoker and backs
		/// java_class_ref, JniPeerMembers and ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/evdemex/sdk/IEvdemexEventListener", typeof (IEvdemexEventListenerInvoker));

		/// <summary>
		/// Global reference to the wrapped listener's runtime class; the onEvent method ID is
		/// resolved against it, and Dispose releases it.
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


		public static global::Com.Evdemex.Sdk.IEvdemexEventListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexEventListener> (handle, transfer)!;
		}

		/// <summary>
		/// Runs before the base constructor, so a handle that is not a listener fails with
		/// InvalidCastException naming its real Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format (global::System.Globalization.CultureInfo.CurrentCulture, "Unable to convert instance of type '{0}' to type '{1}'.",
														 global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.IEvdemexEventListener"));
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
		/// Promotes the class reference to a global one so that it outlives the current JNI frame,
		/// then frees the local reference.
		/// </summary>
		public IEvdemexEventListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onEvent_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetOnEvent_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_onEvent_Ljava_lang_String_Ljava_util_Map_ == null)
				cb_onEvent_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnEvent_Ljava_lang_String_Ljava_util_Map_);
			return cb_onEvent_Ljava_lang_String_Ljava_util_Map_;
		}

		/// <summary>
		/// Both arguments are borrowed from the JNI caller and read with DoNotTransfer; the Java
		/// Map comes through as an IDictionary of strings.
		/// </summary>
		static void n_OnEvent_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.IDictionary<string, string>? p1 = JavaDictionary<string, string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnEvent (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onEvent_Ljava_lang_String_Ljava_util_Map_;
		/// <summary>
		/// Each call makes two new local references, one for the string and one for the map. They
		/// must outlive CallVoidMethod, so they are deleted only after it returns; without the
		/// deletes, repeated calls within one native frame would keep adding local references.
		/// </summary>
		public unsafe void OnEvent (string? p0, global::System.Collections.Generic.IDictionary<string, string>? p1)
		{
			if (id_onEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_onEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "onEvent", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JavaDictionary<string, string>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onEvent_Ljava_lang_String_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

	}

	/// <summary>
	/// Event payload raised by IEvdemexEventListenerImplementor. P0 and P1 are the onEvent arguments,
	/// unchanged and possibly null.
	/// </summary>
	public class EvdemexEventEventArgs : global::System.EventArgs {

		/// <summary>
		/// Set once in the constructor and exposed read-only through P0 and P1.
		/// </summary>
		string? p0;
		global::System.Collections.Generic.IDictionary<string, string>? p1;

		public EvdemexEventEventArgs (string? p0, global::System.Collections.Generic.IDictionary<string, string>? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public string? P0 {
			get { return p0; }
		}

		public global::System.Collections.Generic.IDictionary<string, string>? P1 {
			get { return p1; }
		}
	}

	/// <summary>
	/// Java-side peer created so C# event subscribers can act as an IEvdemexEventListener. The
	/// Register name matches the generated Java class.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/evdemex/sdk/IEvdemexEventListenerImplementor")]
	internal sealed class IEvdemexEventListenerImplementor : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexEventListener {

		/// <summary>
		/// Passed as the sender of every event this object raises, and fixed at construction.
		/// </summary>
		object sender;

		/// <summary>
		/// Creation is split around the base constructor. StartCreateInstance yields a handle for
		/// the no-argument ()V constructor, which the base takes over through TransferLocalRef, and
		/// FinishCreateInstance completes it on that Handle before the sender is stored.
		/// </summary>
		public IEvdemexEventListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evdemex/sdk/IEvdemexEventListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Null until a subscriber is added; OnEvent and __IsEmpty both read it.
		/// </summary>
		public global::System.EventHandler<global::Com.Evdemex.Sdk.EvdemexEventEventArgs>? Handler;
		public void OnEvent (string? p0, global::System.Collections.Generic.IDictionary<string, string>? p1)
		{
			// Copying the delegate to a local first means that a change to Handler between the
			// null check and the call cannot turn the call into one on null.
			var __h = Handler;
			if (__h != null)
				__h (sender, new global::Com.Evdemex.Sdk.EvdemexEventEventArgs (p0, p1));
		}

		/// <summary>
		/// True only when no handler is attached.
		/// </summary>
		internal static bool __IsEmpty (global::Com.Evdemex.Sdk.IEvdemexEventListenerImplementor value) => value.Handler == null;

	}
}
