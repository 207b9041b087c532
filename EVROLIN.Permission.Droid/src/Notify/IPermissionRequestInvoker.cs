/*
 * Lets managed code call a Java object that implements
 * com/selrania/permission/notify/PermissionRequest through the IPermissionRequest interface. The
 * constructor checks the Java object's type and keeps a global reference to its runtime class.
 * Each instance method finds its JNI method ID against that class the first time it is called,
 * passes its single argument and calls into Java. It then wraps the Java reference that comes
 * back. The static n_ methods handle calls in the other direction: Java reaches them through
 * delegates that the Get...Handler methods create once, and each one finds the managed object and
 * forwards to the interface method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify {
	[global::Android.Runtime.Register ("com/selrania/permission/notify/PermissionRequest", DoNotGenerateAcw=true)]
	internal class IPermissionRequestInvoker : global::Java.Lang.Object, global::Com.Selrania.Permission.Notify.IPermissionRequest {
		/// <summary>
		/// Peer metadata keyed on the Java interface name. It is shared by all instances, supplies
		/// the interface class handle to java_class_ref and gives the managed type to
		/// ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/PermissionRequest", typeof (IPermissionRequestInvoker));

		/// <summary>
		/// Global reference to the concrete runtime class of the wrapped object, not the interface.
		/// The constructor sets it, Dispose clears it, and every method ID lookup below runs
		/// against it.
		/// </summary>
		global::System.IntPtr class_ref;
		static IntPtr java_class_ref {
			get {
				// The interface class handle, used only by Validate for the instanceof test.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Gives the concrete class captured at construction rather than the interface class
			// that _members describes.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static Com.Selrania.Permission.Notify.IPermissionRequest  GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			// Returns the managed object already bound to the handle, or a new wrapper; the
			// transfer argument decides who owns the reference.
			return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor call, so a handle that does not implement the
			// interface throws InvalidCastException before the wrapper takes the handle. The
			// message names the actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.notify.PermissionRequest"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset below mean that a second Dispose does not delete the
			// same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// The class reference is released first, then the base class releases the object
			// handle.
			base.Dispose (disposing);
		}

		public IPermissionRequestInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid in the current JNI
			// frame. It is promoted to a global reference so later calls can use it, and the local
			// one is deleted at once so it does not pile up.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so one delegate serves every instance. It stays null until Java first asks for
		/// the handler.
		/// </summary>
		static Delegate cb_onDenied_Lcom_selrania_permission_Action_;
		#pragma warning disable 0169
		static Delegate GetOnDenied_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onDenied_Lcom_selrania_permission_Action_ == null)
				cb_onDenied_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnDenied_Lcom_selrania_permission_Action_);
			return cb_onDenied_Lcom_selrania_permission_Action_;
		}

		static IntPtr n_OnDenied_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Both references belong to the Java caller, so they are wrapped with DoNotTransfer.
			// The managed result goes back to Java as a fresh local reference; a null result gives
			// a null reference.
			global::Com.Selrania.Permission.Notify.IPermissionRequest __this = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Selrania.Permission.IAction p0 = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.IAction> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnDenied (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache; zero means the ID has not been looked up yet, so the lookup happens
		/// only on the first call.
		/// </summary>
		IntPtr id_onDenied_Lcom_selrania_permission_Action_;
		public unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest OnDenied (global::Com.Selrania.Permission.IAction p0)
		{
			// The signature must match the Java method exactly: it takes an Action and returns a
			// PermissionRequest.
			if (id_onDenied_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onDenied_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/PermissionRequest;");
			JValue* __args = stackalloc JValue [1];
			// A null action is passed to Java as a null reference.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The Java method returns a request, which allows chained calls. Its local reference
			// is handed to the wrapper with TransferLocalRef, so the wrapper becomes responsible
			// for releasing it.
			return GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (JNIEnv.CallObjectMethod  (Handle, id_onDenied_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_onGranted_Lcom_selrania_permission_Action_;
		#pragma warning disable 0169
		static Delegate GetOnGranted_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onGranted_Lcom_selrania_permission_Action_ == null)
				cb_onGranted_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnGranted_Lcom_selrania_permission_Action_);
			return cb_onGranted_Lcom_selrania_permission_Action_;
		}

		static IntPtr n_OnGranted_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Same path as n_OnDenied, but forwarding to OnGranted.
			global::Com.Selrania.Permission.Notify.IPermissionRequest __this = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Selrania.Permission.IAction p0 = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.IAction> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnGranted (p0));
		}
#pragma warning restore 0169

		IntPtr id_onGranted_Lcom_selrania_permission_Action_;
		public unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest OnGranted (global::Com.Selrania.Permission.IAction p0)
		{
			// Same signature shape as onDenied; only the Java method name differs.
			if (id_onGranted_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onGranted_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/PermissionRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			return GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (JNIEnv.CallObjectMethod  (Handle, id_onGranted_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_rationale_Lcom_selrania_permission_Rationale_;
		#pragma warning disable 0169
		static Delegate GetRationale_Lcom_selrania_permission_Rationale_Handler ()
		{
			if (cb_rationale_Lcom_selrania_permission_Rationale_ == null)
				cb_rationale_Lcom_selrania_permission_Rationale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Rationale_Lcom_selrania_permission_Rationale_);
			return cb_rationale_Lcom_selrania_permission_Rationale_;
		}

		static IntPtr n_Rationale_Lcom_selrania_permission_Rationale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Same path as the other callbacks, but the argument is wrapped as an IRationale.
			global::Com.Selrania.Permission.Notify.IPermissionRequest __this = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Selrania.Permission.IRationale p0 = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.IRationale> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Rationale (p0));
		}
#pragma warning restore 0169

		IntPtr id_rationale_Lcom_selrania_permission_Rationale_;
		public unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest Rationale (global::Com.Selrania.Permission.IRationale p0)
		{
			// Takes a Rationale instead of an Action and returns the request, like the other
			// setters.
			if (id_rationale_Lcom_selrania_permission_Rationale_ == IntPtr.Zero)
				id_rationale_Lcom_selrania_permission_Rationale_ = JNIEnv.GetMethodID (class_ref, "rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/notify/PermissionRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			return GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (JNIEnv.CallObjectMethod  (Handle, id_rationale_Lcom_selrania_permission_Rationale_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_start;
		#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			// Void callback: the managed Start runs and nothing is returned to Java.
			global::Com.Selrania.Permission.Notify.IPermissionRequest __this = global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Start ();
		}
#pragma warning restore 0169

		IntPtr id_start;
		public void Start ()
		{
			// "()V" means no arguments and no result, so no argument buffer is built and
			// CallVoidMethod is used.
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_start);
		}

	}
}
