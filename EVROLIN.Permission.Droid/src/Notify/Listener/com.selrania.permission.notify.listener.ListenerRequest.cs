/*
 * Describes a Java request object on which OnGranted, OnDenied and Rationale each take one
 * callback object and return a request, so calls can be chained, and Start begins it. When a Java
 * object implements the interface but has no managed class, the invoker wraps it: it checks the
 * object's type, holds a global reference to the object's runtime class, looks up each Java method
 * ID on first use and calls it through JNI. The static n_ methods go the other way, turning Java
 * calls on a managed implementation into interface calls, with their delegates built once and
 * cached.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify.Listener {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.notify.listener']/interface[@name='ListenerRequest']"
	[Register ("com/selrania/permission/notify/listener/ListenerRequest", "", typeof (global::Com.Selrania.Permission.Notify.Listener.IListenerRequestInvoker))]
	public interface IListenerRequest : global::Java.Lang.IObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.listener']/interface[@name='ListenerRequest']/method[@name='onDenied' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Action']]"
		[Register ("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetOnDenied_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Notify.Listener.IListenerRequestInvoker, EVROLIN.Permission.Droid")]
		Com.Selrania.Permission.Notify.Listener.IListenerRequest? OnDenied (Com.Selrania.Permission.IAction? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.listener']/interface[@name='ListenerRequest']/method[@name='onGranted' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Action']]"
		[Register ("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetOnGranted_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Notify.Listener.IListenerRequestInvoker, EVROLIN.Permission.Droid")]
		Com.Selrania.Permission.Notify.Listener.IListenerRequest? OnGranted (Com.Selrania.Permission.IAction? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.listener']/interface[@name='ListenerRequest']/method[@name='rationale' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.Rationale']]"
		[Register ("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetRationale_Lcom_selrania_permission_Rationale_Handler:Com.Selrania.Permission.Notify.Listener.IListenerRequestInvoker, EVROLIN.Permission.Droid")]
		Com.Selrania.Permission.Notify.Listener.IListenerRequest? Rationale (Com.Selrania.Permission.IRationale? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.listener']/interface[@name='ListenerRequest']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()V", "GetStartHandler:Com.Selrania.Permission.Notify.Listener.IListenerRequestInvoker, EVROLIN.Permission.Droid")]
		void Start ();

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.notify.listener']/interface[@name='ListenerRequest']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/listener/ListenerRequest", DoNotGenerateAcw=true)]
	internal class IListenerRequestInvoker : global::Java.Lang.Object, IListenerRequest {
		/// <summary>
		/// Bound to the interface's Java name; its class handle is used only by Validate, while
		/// method lookups use the instance's class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/listener/ListenerRequest", typeof (IListenerRequestInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class, made in the constructor and
		/// deleted in Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Per-instance class, unlike the factory wrappers which return the static class
			// handle; it is zero after Dispose.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Hides the base GetObject so callers get the interface type; an existing managed peer for
		/// the handle is reused.
		/// </summary>
		public static new global::Com.Selrania.Permission.Notify.Listener.IListenerRequest? GetObject (nint handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base constructor argument, so a handle whose object does not implement the
		/// Java interface throws InvalidCastException, naming both types, before any wrapper is
		/// built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.notify.listener.ListenerRequest"));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference once and zeroes it, so disposing twice does not delete it
		/// again; the base call handles the object reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IListenerRequestInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives a local reference that is only valid during this native frame;
			// it is promoted to a global one for the field and the local one is freed straight
			// away.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for onDenied, filled on the first request from the connector.
		/// </summary>
		static Delegate? cb_onDenied_Lcom_selrania_permission_Action_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in OnDenied's Register attribute; the runtime uses its delegate as the
		/// native onDenied of a Java class backed by managed code.
		/// </summary>
		static Delegate GetOnDenied_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onDenied_Lcom_selrania_permission_Action_ == null)
				cb_onDenied_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnDenied_Lcom_selrania_permission_Action_);
			return cb_onDenied_Lcom_selrania_permission_Action_;
		}

		/// <summary>
		/// Finds the managed object for the Java this pointer, wraps the action without taking its
		/// reference (zero gives null), calls OnDenied and returns the result as a new local
		/// reference for Java.
		/// </summary>
		static IntPtr n_OnDenied_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Notify.Listener.IListenerRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IAction? p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IAction> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnDenied (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_onDenied_Lcom_selrania_permission_Action_;
		public unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest? OnDenied (global::Com.Selrania.Permission.IAction? p0)
		{
			// Looked up on the runtime class, which works for any Java class implementing the
			// interface, and reused on later calls.
			if (id_onDenied_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onDenied_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/listener/ListenerRequest;");
			// One argument slot on the stack; JValue carries the action's Java reference, or null
			// when p0 is null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The wrapper takes over the returned local reference and releases it; a null Java
			// result gives null.
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (JNIEnv.CallObjectMethod (Handle, id_onDenied_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_onGranted_Lcom_selrania_permission_Action_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy delegate caching as for onDenied, here for onGranted.
		/// </summary>
		static Delegate GetOnGranted_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onGranted_Lcom_selrania_permission_Action_ == null)
				cb_onGranted_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnGranted_Lcom_selrania_permission_Action_);
			return cb_onGranted_Lcom_selrania_permission_Action_;
		}

		/// <summary>
		/// Java-to-managed entry for onGranted, marshalling this and the action as the onDenied
		/// entry does.
		/// </summary>
		static IntPtr n_OnGranted_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Notify.Listener.IListenerRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IAction? p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IAction> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnGranted (p0));
		}
#pragma warning restore 0169

		IntPtr id_onGranted_Lcom_selrania_permission_Action_;
		public unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest? OnGranted (global::Com.Selrania.Permission.IAction? p0)
		{
			// The first call resolves and stores the onGranted ID; later calls skip the lookup.
			if (id_onGranted_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onGranted_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/listener/ListenerRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Wraps the returned request, taking over its local reference.
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (JNIEnv.CallObjectMethod (Handle, id_onGranted_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_rationale_Lcom_selrania_permission_Rationale_;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for rationale, created once on demand.
		/// </summary>
		static Delegate GetRationale_Lcom_selrania_permission_Rationale_Handler ()
		{
			if (cb_rationale_Lcom_selrania_permission_Rationale_ == null)
				cb_rationale_Lcom_selrania_permission_Rationale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Rationale_Lcom_selrania_permission_Rationale_);
			return cb_rationale_Lcom_selrania_permission_Rationale_;
		}

		/// <summary>
		/// Same marshalling as the other entries, but the argument is wrapped as IRationale before
		/// Rationale is called.
		/// </summary>
		static IntPtr n_Rationale_Lcom_selrania_permission_Rationale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Notify.Listener.IListenerRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IRationale? p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IRationale> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Rationale (p0));
		}
#pragma warning restore 0169

		IntPtr id_rationale_Lcom_selrania_permission_Rationale_;
		public unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest? Rationale (global::Com.Selrania.Permission.IRationale? p0)
		{
			// The signature takes a Rationale and returns a ListenerRequest; it must match the
			// Java method or the lookup throws.
			if (id_rationale_Lcom_selrania_permission_Rationale_ == IntPtr.Zero)
				id_rationale_Lcom_selrania_permission_Rationale_ = JNIEnv.GetMethodID (class_ref, "rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/notify/listener/ListenerRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (JNIEnv.CallObjectMethod (Handle, id_rationale_Lcom_selrania_permission_Rationale_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_start;
#pragma warning disable 0169
		/// <summary>
		/// start takes no arguments and returns void, so the delegate type has no argument or
		/// result slot.
		/// </summary>
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Looks up the managed object and calls Start; nothing is returned to Java.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selrania.Permission.Notify.Listener.IListenerRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Start ();
		}
#pragma warning restore 0169

		IntPtr id_start;
		public void Start ()
		{
			// ID cached after the first lookup, as for the other methods.
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			// No argument array is passed because start takes none.
			JNIEnv.CallVoidMethod (Handle, id_start);
		}

	}
}
