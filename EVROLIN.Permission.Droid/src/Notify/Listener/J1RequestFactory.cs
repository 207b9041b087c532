/*
 * Lets managed code create the Java factory class and call its create(Source) method, which
 * returns an IListenerRequest, so an instance can be used wherever IListenerRequestFactory is
 * expected. Managed calls run through Create, which passes the source's JNI handle to Java and
 * wraps the returned reference. Calls from Java into a managed subclass that overrides Create come
 * in through the static connector and its cached delegate instead. Every instance shares the one
 * static JniPeerMembers that maps the Java class name to this type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify.Listener {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.notify.listener']/class[@name='J1RequestFactory']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/listener/J1RequestFactory", DoNotGenerateAcw=true)]
	public class J1RequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Notify.Notify.IListenerRequestFactory {
		/// <summary>
		/// Shared by all instances: the constructor, the create lookup and the class handle all
		/// resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/listener/J1RequestFactory", typeof (J1RequestFactory));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected J1RequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.notify.listener']/class[@name='J1RequestFactory']/constructor[@name='J1RequestFactory' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe J1RequestFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java object already exists, as when Java itself created
			// this peer, so making another one would leave two Java objects behind one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference o;
			// SetHandle must run between Start and Finish so the new Java object is already tied
			// to this instance when creation completes; it takes over the local reference that
			// Start returns.
			o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute of Create; the delegate is made on the first
		/// call and reused afterwards.
		/// </summary>
		static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler ()
		{
			if (cb_create_Lcom_selrania_permission_source_Source_ == null)
				cb_create_Lcom_selrania_permission_source_Source_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Lcom_selrania_permission_source_Source_);
			return cb_create_Lcom_selrania_permission_source_Source_;
		}

		/// <summary>
		/// Java-to-managed path: finds the managed object for the Java this pointer, wraps source
		/// without taking its reference (a zero handle gives null), calls the virtual Create and
		/// returns its result as a new local reference.
		/// </summary>
		static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_source)
		{
			global::Com.Selrania.Permission.Notify.Listener.J1RequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.J1RequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.Source.Source? source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_source, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Create (source));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.listener']/class[@name='J1RequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
		public virtual unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest? Create (global::Com.Selrania.Permission.Source.Source? source)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (source == null ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				// Invoked by JNI name and signature; the peer members pick virtual or non-virtual
				// dispatch from this object's managed type, which keeps a subclass override that
				// calls base.Create from calling back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/listener/ListenerRequest;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps source reachable until Java returns, so its reference is not freed during
				// the call.
				global::System.GC.KeepAlive (source);
			}
		}

	}
}
