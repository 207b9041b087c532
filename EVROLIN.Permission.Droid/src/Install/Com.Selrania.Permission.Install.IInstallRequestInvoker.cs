/*
 * Lets managed code call a Java object that implements
 * com/selrania/permission/install/InstallRequest through JNI. It also lets Java call back into
 * managed implementations of that interface. The constructor checks the handle's type and keeps a
 * global reference to the object's runtime class; each managed-to-Java method looks up its method
 * ID against that class on first use and caches it. File, OnDenied, OnGranted and Rationale pass
 * one argument each and wrap the InstallRequest that Java returns, while Start returns nothing.
 * The static n_ methods run the other way, with their delegates built once by the Get...Handler
 * methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Install {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.install']/interface[@name='InstallRequest']"
	[Register ("com/selrania/permission/install/InstallRequest", DoNotGenerateAcw=true)]
	internal partial class IInstallRequestInvoker : global::Java.Lang.Object, IInstallRequest {
		/// <summary>
		/// Global reference to the wrapped object's own Java class rather than the interface. Every
		/// method ID below is looked up against it, so it must stay valid until Dispose clears it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for a Java handle as IInstallRequest; transfer decides whether
		/// the handle's reference is taken over.
		/// </summary>
		public static new IInstallRequest GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Install.IInstallRequest> (handle, transfer);
		}

		/// <summary>
		/// Handle of the InstallRequest interface class itself, used by Validate for the instance
		/// check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the per-instance runtime class rather than the interface class held by
			// _members.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Runs as the base constructor's argument, so a handle of the wrong Java type throws
		/// InvalidCastException before any peer state exists. For example, a plain java.lang.Object
		/// handle fails the check and its class name goes into the message.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.install.InstallRequest"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference and zeroes the field, so a repeated Dispose skips the
		/// delete, then lets the base release the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IInstallRequestInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference and the local one is deleted at once.
			IntPtr lrefClass = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lrefClass);
			JNIEnv.DeleteLocalRef (lrefClass);
		}

		/// <summary>
		/// Delegate for Java-to-managed file calls, created on the first handler request and reused
		/// afterwards.
		/// </summary>
		static Delegate cb_file_Ljava_io_File_;
#pragma warning disable 0169
		static Delegate GetFile_Ljava_io_File_Handler ()
		{
			if (cb_file_Ljava_io_File_ == null)
				cb_file_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_File_Ljava_io_File_);
			return cb_file_Ljava_io_File_;
		}

		/// <summary>
		/// Runs when Java calls file on a managed implementation. Both handles are borrowed
		/// (DoNotTransfer) because the JNI caller still owns them, and the result goes back as a
		/// new local reference for Java.
		/// </summary>
		static IntPtr n_File_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Install.IInstallRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.IO.File? p0 = global::Java.Lang.Object.GetObject<Java.IO.File> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.File (p0));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for file; zero means it has not been looked up yet on this instance.
		/// </summary>
		IntPtr id_file_Ljava_io_File_;
		public unsafe global::Com.Selrania.Permission.Install.IInstallRequest File (global::Java.IO.File? p0)
		{
			if (id_file_Ljava_io_File_ == IntPtr.Zero)
				id_file_Ljava_io_File_ = JNIEnv.GetMethodID (class_ref, "file", "(Ljava/io/File;)Lcom/selrania/permission/install/InstallRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The call returns a local reference that the wrapper adopts through TransferLocalRef,
			// so nothing here deletes it.
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (JNIEnv.CallObjectMethod (Handle, id_file_Ljava_io_File_, __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed onDenied calls, built on first request like the file
		/// delegate.
		/// </summary>
		static Delegate cb_onDenied_Lcom_selrania_permission_Action_;
#pragma warning disable 0169
		static Delegate GetOnDenied_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onDenied_Lcom_selrania_permission_Action_ == null)
				cb_onDenied_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnDenied_Lcom_selrania_permission_Action_);
			return cb_onDenied_Lcom_selrania_permission_Action_;
		}

		/// <summary>
		/// Mirrors the file callback, but resolves the argument as an IAction.
		/// </summary>
		static IntPtr n_OnDenied_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Install.IInstallRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IAction p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IAction> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.OnDenied (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onDenied_Lcom_selrania_permission_Action_;
		/// <summary>
		/// Follows File's steps of looking up once, calling and wrapping the result, here with an
		/// Action argument. The returned request is whatever Java returned, not necessarily this
		/// wrapper.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Install.IInstallRequest OnDenied (global::Com.Selrania.Permission.IAction p0)
		{
			if (id_onDenied_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onDenied_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/install/InstallRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (JNIEnv.CallObjectMethod (Handle, id_onDenied_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed onGranted calls.
		/// </summary>
		static Delegate cb_onGranted_Lcom_selrania_permission_Action_;
#pragma warning disable 0169
		static Delegate GetOnGranted_Lcom_selrania_permission_Action_Handler ()
		{
			if (cb_onGranted_Lcom_selrania_permission_Action_ == null)
				cb_onGranted_Lcom_selrania_permission_Action_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OnGranted_Lcom_selrania_permission_Action_);
			return cb_onGranted_Lcom_selrania_permission_Action_;
		}

		/// <summary>
		/// Same callback shape as onDenied, forwarding to OnGranted.
		/// </summary>
		static IntPtr n_OnGranted_Lcom_selrania_permission_Action_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Install.IInstallRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IAction p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IAction> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.OnGranted (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onGranted_Lcom_selrania_permission_Action_;
		/// <summary>
		/// Matches OnDenied except that it calls the Java method onGranted.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Install.IInstallRequest OnGranted (global::Com.Selrania.Permission.IAction p0)
		{
			if (id_onGranted_Lcom_selrania_permission_Action_ == IntPtr.Zero)
				id_onGranted_Lcom_selrania_permission_Action_ = JNIEnv.GetMethodID (class_ref, "onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/install/InstallRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (JNIEnv.CallObjectMethod (Handle, id_onGranted_Lcom_selrania_permission_Action_, __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed rationale calls.
		/// </summary>
		static Delegate cb_rationale_Lcom_selrania_permission_Rationale_;
#pragma warning disable 0169
		static Delegate GetRationale_Lcom_selrania_permission_Rationale_Handler ()
		{
			if (cb_rationale_Lcom_selrania_permission_Rationale_ == null)
				cb_rationale_Lcom_selrania_permission_Rationale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Rationale_Lcom_selrania_permission_Rationale_);
			return cb_rationale_Lcom_selrania_permission_Rationale_;
		}

		/// <summary>
		/// Resolves the argument as an IRationale and otherwise matches the other callbacks.
		/// </summary>
		static IntPtr n_Rationale_Lcom_selrania_permission_Rationale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Install.IInstallRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.IRationale p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.IRationale> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Rationale (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_rationale_Lcom_selrania_permission_Rationale_;
		/// <summary>
		/// Same pattern as the other builder calls, calling rationale with an IRationale argument.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Install.IInstallRequest Rationale (global::Com.Selrania.Permission.IRationale p0)
		{
			if (id_rationale_Lcom_selrania_permission_Rationale_ == IntPtr.Zero)
				id_rationale_Lcom_selrania_permission_Rationale_ = JNIEnv.GetMethodID (class_ref, "rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/install/InstallRequest;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (JNIEnv.CallObjectMethod (Handle, id_rationale_Lcom_selrania_permission_Rationale_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Takes no arguments and returns nothing, so it only resolves the managed peer and calls
		/// Start.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selrania.Permission.Install.IInstallRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Start ();
		}
#pragma warning restore 0169

		IntPtr id_start;
		/// <summary>
		/// Calls the Java start method with no arguments; no result is returned and no wrapper is
		/// created.
		/// </summary>
		public void Start ()
		{
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			JNIEnv.CallVoidMethod (Handle, id_start);
		}

		/// <summary>
		/// Member table keyed by the interface name. It supplies java_class_ref and the managed
		/// peer type, while method calls use the per-instance class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/install/InstallRequest", typeof (IInstallRequestInvoker));
	}
}
