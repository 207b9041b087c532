/*
 * Binds the Java class com/selrania/permission/install/ORequestFactory, another
 * IInstallRequestFactory, so managed code can construct it, call create and subclass it. Managed
 * calls to Create go to Java by name and descriptor through the shared _members table, and the
 * returned InstallRequest is wrapped as a managed peer. Java calls to create on a managed-backed
 * object enter through n_Create, which finds the peer and calls the virtual Create, so an override
 * takes effect.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Install {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.install']/class[@name='ORequestFactory']"
	[global::Android.Runtime.Register ("com/selrania/permission/install/ORequestFactory", DoNotGenerateAcw=true)]
	public partial class ORequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Boot.IInstallRequestFactory {
		/// <summary>
		/// JNI handle of the ORequestFactory Java class, taken from _members and visible across the
		/// assembly.
		/// </summary>
		internal static global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Lets a subclass wrap an existing Java reference, with transfer choosing whether that
		/// reference is taken over.
		/// </summary>
		protected ORequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.install']/class[@name='ORequestFactory']/constructor[@name='ORequestFactory' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ORequestFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the peer is already bound to a Java object, so only one Java
			// instance backs it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The runtime type is passed so that a managed subclass is built as its own type.
				// SetHandle must adopt the local reference before FinishCreateInstance runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java-to-managed create calls, made on the first handler request and kept
		/// for reuse.
		/// </summary>
		static Delegate cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
		static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler ()
		{
			if (cb_create_Lcom_selrania_permission_source_Source_ == null)
				cb_create_Lcom_selrania_permission_source_Source_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Lcom_selrania_permission_source_Source_);
			return cb_create_Lcom_selrania_permission_source_Source_;
		}

		/// <summary>
		/// Neither handle is owned here (DoNotTransfer). The virtual Create result goes back to
		/// Java as a fresh local reference.
		/// </summary>
		static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_source)
		{
			global::Com.Selrania.Permission.Install.ORequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.ORequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Selrania.Permission.Source.Source source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_source, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Create (source));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.install']/class[@name='ORequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[global::Android.Runtime.Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/install/InstallRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
		public unsafe virtual global::Com.Selrania.Permission.Install.IInstallRequest? Create (global::Com.Selrania.Permission.Source.Source? source)
		{
			// A null source is passed as a zero handle, and a null Java result is allowed by the
			// nullable return type.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? global::System.IntPtr.Zero : source.Handle);
				// The key joins the name create and its descriptor, and it must match the Java
				// method exactly.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/install/InstallRequest;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps source alive until the JNI call has returned.
				global::System.GC.KeepAlive (source);
			}
		}

		/// <summary>
		/// Member table for ORequestFactory that every handle and invocation in this class goes
		/// through.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/install/ORequestFactory", typeof (ORequestFactory));
	}
}
