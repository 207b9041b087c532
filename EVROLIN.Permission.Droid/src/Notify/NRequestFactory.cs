/*
 * Exposes a Java factory class to managed code as IPermissionRequestFactory: Create hands a Source
 * to the Java create method and returns the IPermissionRequest it builds. Calls from Java reach a
 * managed subclass's override through the static connector, which turns the raw handles into
 * wrappers and the result back into a handle. A single static JniPeerMembers, keyed by the Java
 * class name, serves the constructor, the method call and the class handle for every instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='NRequestFactory']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/NRequestFactory", DoNotGenerateAcw=true)]
	public class NRequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Notify.Notify.IPermissionRequestFactory {
		/// <summary>
		/// Static and shared; method IDs and the class reference are resolved through it rather
		/// than stored per instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/NRequestFactory", typeof (NRequestFactory));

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

		/// <summary>
		/// Wraps an existing Java reference; the transfer value tells the base whether this wrapper
		/// now owns it.
		/// </summary>
		protected NRequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='NRequestFactory']/constructor[@name='NRequestFactory' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe NRequestFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the Java side has already supplied the handle, so no second Java
			// object is made for this instance.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference o;
			// Creates the Java object through the no-argument constructor signature; SetHandle
			// takes over the local reference before FinishCreateInstance, which expects the handle
			// to be in place.
			o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate the runtime registers as the native create method for Java
		/// subclasses backed by managed overrides; built lazily and kept in the static field.
		/// </summary>
		static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler ()
		{
			if (cb_create_Lcom_selrania_permission_source_Source_ == null)
				cb_create_Lcom_selrania_permission_source_Source_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Lcom_selrania_permission_source_Source_);
			return cb_create_Lcom_selrania_permission_source_Source_;
		}

		/// <summary>
		/// Reads both handles without taking ownership, since Java keeps its references; a zero
		/// source handle becomes null before Create is called.
		/// </summary>
		static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_source)
		{
			global::Com.Selrania.Permission.Notify.NRequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.NRequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.Source.Source? source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_source, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Create (source));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='NRequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/PermissionRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
		public virtual unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest? Create (global::Com.Selrania.Permission.Source.Source? source)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null source is sent as a null Java reference, not rejected.
				__args [0] = new JniArgumentValue (source == null ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/PermissionRequest;", this, __args);
				// The wrapper takes over the returned local reference; if Java returned null, so
				// does this method.
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.IPermissionRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Without this, source could be collected while Java still uses its handle.
				global::System.GC.KeepAlive (source);
			}
		}

	}
}
