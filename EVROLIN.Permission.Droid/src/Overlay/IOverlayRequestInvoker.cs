/*
 * Wraps a Java object that implements the overlay request interface, so managed code can call it
 * and Java calls on managed implementations reach managed code. The constructor checks the handle
 * against the interface type. It then pins the object's runtime class in a global reference, and
 * each outbound method uses that class to look up its JNI method ID on the first call and cache
 * it. Each of the three configuration calls takes one argument and returns another overlay request
 * wrapper, so calls can chain before Start, which returns nothing. Each static n_ method and its
 * handler getter form the reverse path, from Java into a managed implementation.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Overlay {
	/// <summary>
	/// Used when a Java object is known only through the interface. Each call resolves its method
	/// on the object's actual class rather than on a static binding.
	/// </summary>
	[global::Android.Runtime.Register ("com/selrania/permission/overlay/OverlayRequest", DoNotGenerateAcw=true)]
	internal class IOverlayRequestInvoker : global::Java.Lang.Object, global::Com.Selrania.Permission.Overlay.IOverlayRequest {
		/// <summary>
		/// Peer member table keyed on the Java interface name. java_class_ref reads the interface
		/// class from it, which Validate needs before any instance exists.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/selrania/permission/overlay/OverlayRequest", typeof (IOverlayRequestInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the concrete class of the wrapped object captured in the constructor, not the
		/// interface class held in _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance. It is
		/// set in the constructor, and released and zeroed in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static global::Com.Selrania.Permission.Overlay.IOverlayRequest? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes ownership. A handle of the wrong Java type is
		/// rejected here with an InvalidCastException naming both types, instead of failing later
		/// on a method lookup.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (
						string.Concat (
						"Unable to convert instance of type '",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle),
						"' to type '",
						"com.selrania.permission.overlay.OverlayRequest",
						"'."));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference only while it is non-zero and then zeroes it, so a second
		/// Dispose does not delete the same global reference twice. The base call then releases the
		/// object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that is valid only in the current JNI frame. It
		/// is promoted to a global one for the wrapper's lifetime, and the local reference is freed
		/// at once.
		/// </summary>
		public IOverlayRequestInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate cache shared by all instances, filled on first request by the getter below.
		/// </summary>
		static Delegate? cb_onDenied_Lcom_selrania_permission_Action_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the wrapper delegate through which native code invokes
		/// n_OnDenied_Lcom_selrania_permission_Action_ on the first request, and returns the same
		/// delegate on later requests.
		/// </summary>
		static Delegate GetOnDenied_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onDenied_Lcom_selrania_permission_Action_ == null)
				cb_onDenied_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnDenied_Lcom_selrania_permission_Action_);
			return cb_onDenied_Lcom_selrania_permission_Action_;
		}

		/// <summary>
		/// Entry point when Java calls onDenied on an object backed by a managed implementation.
		/// Both handles are borrowed (DoNotTransfer), so this does not free them. The returned
		/// managed object is converted to a new local reference that the Java caller owns.
		/// </summary>
		static IntPtr n_OnDenied_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Overlay.IOverlayRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IAction p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IAction> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.OnDenied (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance after the first lookup on class_ref; zero means it is not
		/// yet resolved.
		/// </summary>
		IntPtr id_onDenied_Lcom_selrania_permission_Action_;
		/// <summary>
		/// A null action is sent to Java as a null reference. The result comes back as a local
		/// reference that the returned wrapper takes over (TransferLocalRef), so nothing has to
		/// delete it here.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Overlay.IOverlayRequest? OnDenied (global::Com.Selrania.Permission.IAction? p0)
		{
			if (id_onDenied_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onDenied_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/overlay/OverlayRequest;");
			global::Com.Selrania.Permission.Overlay.IOverlayRequest? __ret;
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__ret = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_onDenied_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// The granted path mirrors the denied path: same argument type and return type, with only
		/// the Java method name differing.
		/// </summary>
		static Delegate? cb_onGranted_Lcom_selrania_permission_Action_;
#pragma warning disable 0169
		static Delegate GetOnGranted_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onGranted_Lcom_selrania_permission_Action_ == null)
				cb_onGranted_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnGranted_Lcom_selrania_permission_Action_);
			return cb_onGranted_Lcom_selrania_permission_Action_;
		}

		static IntPtr n_OnGranted_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Overlay.IOverlayRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IAction p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IAction> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.OnGranted (p0));
		}
#pragma warning restore 0169

		IntPtr id_onGranted_Lcom_selrania_permission_Action_;
		public unsafe global::Com.Selrania.Permission.Overlay.IOverlayRequest? OnGranted (global::Com.Selrania.Permission.IAction? p0)
		{
			if (id_onGranted_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onGranted_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/overlay/OverlayRequest;");
			global::Com.Selrania.Permission.Overlay.IOverlayRequest? __ret;
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__ret = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_onGranted_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Rationale takes a rationale object rather than an action; the marshalling is otherwise
		/// identical to the two action callbacks.
		/// </summary>
		static Delegate? cb_rationale_Lcom_selrania_permission_Rationale_;
#pragma warning disable 0169
		static Delegate GetRationale_Lcom_selrania_permission_Rationale_Handler ()
		{
			if (cb_rationale_Lcom_selrania_permission_Rationale_ == null)
				cb_rationale_Lcom_selrania_permission_Rationale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Rationale_Lcom_selrania_permission_Rationale_);
			return cb_rationale_Lcom_selrania_permission_Rationale_;
		}

		static IntPtr n_Rationale_Lcom_selrania_permission_Rationale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Overlay.IOverlayRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IRationale p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IRationale> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Rationale (p0));
		}
#pragma warning restore 0169

		IntPtr id_rationale_Lcom_selrania_permission_Rationale_;
		/// <summary>
		/// A null rationale is passed as a Java null, and the returned request is owned by its new
		/// wrapper.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Overlay.IOverlayRequest? Rationale (global::Com.Selrania.Permission.IRationale? p0)
		{
			if (id_rationale_Lcom_selrania_permission_Rationale_ == IntPtr.Zero)
				id_rationale_Lcom_selrania_permission_Rationale_ = JNIEnv.GetMethodID (class_ref, "rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/overlay/OverlayRequest;");
			global::Com.Selrania.Permission.Overlay.IOverlayRequest? __ret;
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__ret = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_rationale_Lcom_selrania_permission_Rationale_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate? cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Reverse entry for start. It has no arguments and no return value, so nothing is
		/// converted after the managed call.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selrania.Permission.Overlay.IOverlayRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Overlay.IOverlayRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Start ();
		}
#pragma warning restore 0169

		IntPtr id_start;
		/// <summary>
		/// Looks up start with the no-argument void signature on first use and calls it without an
		/// argument array.
		/// </summary>
		public unsafe void Start ()
		{
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_start);
		}

	}

}
