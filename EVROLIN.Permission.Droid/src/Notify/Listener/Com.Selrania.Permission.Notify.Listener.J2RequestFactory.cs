/*
 * Binds the Java class com/selrania/permission/notify/listener/J2RequestFactory, an
 * IListenerRequestFactory that produces ListenerRequest objects, so managed code can construct it,
 * call create and subclass it. Managed Create calls go to Java through the shared _members table
 * keyed by name and descriptor, and the result is wrapped as IListenerRequest. Java calls to
 * create on a managed-backed object arrive at n_Create, which finds the peer and calls the virtual
 * Create.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify.Listener {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.notify.listener']/class[@name='J2RequestFactory']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/listener/J2RequestFactory", DoNotGenerateAcw=true)]
	public partial class J2RequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Notify.Notify.IListenerRequestFactory {
		/// <summary>
		/// JNI handle of the J2RequestFactory Java class, resolved through _members.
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
		/// Lets a subclass wrap an existing Java reference; transfer sets whether it is adopted.
		/// </summary>
		protected J2RequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe J2RequestFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A peer already bound to a Java object returns without creating another.
			if (Handle != IntPtr.Zero)
				return;

			// Uses the runtime type so a managed subclass is created as its own type. The create,
			// SetHandle, finish order must be kept.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Delegate for Java-to-managed create calls, built once and reused.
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
		/// Borrows the Java handles, calls the virtual Create, and hands its result back as a new
		/// local reference.
		/// </summary>
		static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_source)
		{
			global::Com.Selrania.Permission.Notify.Listener.J2RequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.J2RequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Selrania.Permission.Source.Source source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_source, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Create (source));
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
		public unsafe virtual global::Com.Selrania.Permission.Notify.Listener.IListenerRequest Create (global::Com.Selrania.Permission.Source.Source source)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null source is sent as a zero handle even though the parameter is not
				// annotated nullable.
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : source.Handle);
				// Note the return descriptor names ListenerRequest, not InstallRequest; the key
				// must match the Java method exactly.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/listener/ListenerRequest;", this, __args);
				// The wrapper adopts the local reference returned by the call through
				// TransferLocalRef.
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps source reachable until Java has finished with its handle.
				global::System.GC.KeepAlive (source);
			}
		}

		/// <summary>
		/// Member table for J2RequestFactory used by construction, the class handle and create.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/listener/J2RequestFactory", typeof (J2RequestFactory));
	}
}
