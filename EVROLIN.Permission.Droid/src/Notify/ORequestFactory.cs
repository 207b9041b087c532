/*
 * Binds a second Java factory class with the same create(Source) signature as NRequestFactory,
 * returning an IPermissionRequest and serving as IPermissionRequestFactory. The public constructor
 * creates the Java object and ties it to this wrapper, Create forwards a source and wraps the
 * result, and the static connector routes Java calls back to a managed override of Create. The
 * static JniPeerMembers, bound to this class's Java name, is what every member uses to reach Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='ORequestFactory']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/ORequestFactory", DoNotGenerateAcw=true)]
	public class ORequestFactory : global::Java.Lang.Object, global::Com.Selrania.Permission.Notify.Notify.IPermissionRequestFactory {

		/// <summary>
		/// Tied to this type's own Java class name, so calls go to this class's create, not to
		/// NRequestFactory's.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/ORequestFactory", typeof (ORequestFactory));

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
		/// For wrapping a reference that already exists; no new Java object is made.
		/// </summary>
		protected ORequestFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='ORequestFactory']/constructor[@name='ORequestFactory' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ORequestFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early if a handle is already set, so only one Java object backs this
			// instance.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference o;
			// Two-step creation: the handle is set between the start and finish calls, and
			// SetHandle takes ownership of the new local reference.
			o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the delegate the runtime binds to create when Java calls into
		/// a managed override.
		/// </summary>
		static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler ()
		{
			if (cb_create_Lcom_selrania_permission_source_Source_ == null)
				cb_create_Lcom_selrania_permission_source_Source_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Lcom_selrania_permission_source_Source_);
			return cb_create_Lcom_selrania_permission_source_Source_;
		}

		/// <summary>
		/// Converts the Java this pointer and source handle into managed objects, without owning
		/// either reference, then calls the possibly overridden Create and returns a fresh local
		/// reference to its result.
		/// </summary>
		static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_source)
		{
			global::Com.Selrania.Permission.Notify.ORequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.ORequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Selrania.Permission.Source.Source? source = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_source, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Create (source));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='ORequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/PermissionRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler")]
		public virtual unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest? Create (global::Com.Selrania.Permission.Source.Source? source)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A missing source becomes a zero handle for Java.
				__args [0] = new JniArgumentValue (source == null ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				// The method is named by its JNI name and signature, which must match the Java
				// declaration exactly or the lookup throws.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("create.(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/PermissionRequest;", this, __args);
				// TransferLocalRef: the wrapper owns and releases the returned reference; a null
				// result maps to null.
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.IPermissionRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Holds source alive across the Java call so its handle stays valid.
				global::System.GC.KeepAlive (source);
			}
		}

	}
}
