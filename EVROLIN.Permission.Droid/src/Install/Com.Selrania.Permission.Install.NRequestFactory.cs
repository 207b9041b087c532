/*
 * Binds the Java class com/selrania/permission/install/NRequestFactory, which implements
 * IInstallRequestFactory, so managed code can construct it, call create and subclass it. A managed
 * Create call reaches Java by name and signature through the shared _members table and wraps the
 * returned InstallRequest. When Java calls create on an object backed by a managed peer, n_Create
 * receives the call, finds that peer and dispatches to the virtual Create, so a managed override
 * runs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Install {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.install']/class[@name='NRequestFactory']"
	[global::Android.Runtime.Register ("com/selrania/permission/install/NRequestFactory", DoNotGenerateAcw=true)]
	public partial class NRequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Boot.IInstallRequestFactory {
		/// <summary>
		/// JNI handle of the NRequestFactory Java class, resolved through _members for use
		/// elsewhere in the assembly.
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
		/// Protected so subclasses can wrap an existing Java object; transfer decides whether the
		/// reference is adopted or borrowed.
		/// </summary>
		protected NRequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.install']/class[@name='NRequestFactory']/constructor[@name='NRequestFactory' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe NRequestFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A peer that already holds a Java object returns here instead of creating a second
			// one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing the runtime type rather than NRequestFactory lets a managed subclass be
				// created as its own type. The start, SetHandle, finish order must be kept.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java-to-managed create calls, built once by the handler that the Register
		/// attribute on Create names.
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
		/// Borrows both handles, calls the virtual Create, and returns its result as a new local
		/// reference for the Java caller.
		/// </summary>
		static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_source)
		{
			global::Com.Selrania.Permission.Install.NRequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.NRequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Selrania.Permission.Source.Source source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_source, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Create (source));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.install']/class[@name='NRequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[global::Android.Runtime.Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/install/InstallRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
		public unsafe virtual global::Com.Selrania.Permission.Install.IInstallRequest? Create (global::Com.Selrania.Permission.Source.Source? source)
		{
			// A null source goes to Java as a zero handle, and the nullable return allows for Java
			// returning null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? global::System.IntPtr.Zero : source.Handle);
				// Uses virtual invocation, and the key must match the Java descriptor exactly.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/install/InstallRequest;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Install.IInstallRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps source reachable until Java has finished using its handle.
				global::System.GC.KeepAlive (source);
			}
		}

		/// <summary>
		/// Member table for NRequestFactory; construction, the class handle and create all go
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/install/NRequestFactory", typeof (NRequestFactory));
	}
}
