/*
 * Represents a Java option object offering two requests: Listener returns an IListenerRequest and
 * Permission returns an IPermissionRequest, neither taking arguments. The invoker wraps a Java
 * implementation that has no managed class, validating its type, keeping a global reference to its
 * runtime class, and resolving each method ID on first call before invoking it through JNI. The
 * static connectors and n_ methods carry Java calls on a managed implementation into the
 * interface, returning results to Java as local references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify.Option {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.notify.option']/interface[@name='NotifyOption']"
	[Register ("com/selrania/permission/notify/option/NotifyOption", "", typeof (global::Com.Selrania.Permission.Notify.Option.INotifyOptionInvoker))]
	public interface INotifyOption : global::Java.Lang.IObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.option']/interface[@name='NotifyOption']/method[@name='listener' and count(parameter)=0]"
		[Register ("listener", "()Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetListenerHandler:Com.Selrania.Permission.Notify.Option.INotifyOptionInvoker, EVROLIN.Permission.Droid")]
		Com.Selrania.Permission.Notify.Listener.IListenerRequest? Listener ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify.option']/interface[@name='NotifyOption']/method[@name='permission' and count(parameter)=0]"
		[Register ("permission", "()Lcom/selrania/permission/notify/PermissionRequest;", "GetPermissionHandler:Com.Selrania.Permission.Notify.Option.INotifyOptionInvoker, EVROLIN.Permission.Droid")]
		Com.Selrania.Permission.Notify.IPermissionRequest? Permission ();

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.notify.option']/interface[@name='NotifyOption']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/option/NotifyOption", DoNotGenerateAcw=true)]
	internal class INotifyOptionInvoker : global::Java.Lang.Object, INotifyOption {
		/// <summary>
		/// Its class handle is the interface, checked by Validate; calls go through the instance's
		/// class_ref instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/option/NotifyOption", typeof (INotifyOptionInvoker));

		/// <summary>
		/// Owned by this invoker: created as a global reference in the constructor and deleted in
		/// Dispose.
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
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the interface type; if the handle already has a managed peer, that object is
		/// returned.
		/// </summary>
		public static new global::Com.Selrania.Permission.Notify.Option.INotifyOption? GetObject (nint handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Option.INotifyOption> (handle, transfer);
		}

		/// <summary>
		/// Evaluated before the base constructor, so an object that is not a NotifyOption throws
		/// InvalidCastException with its actual class name and no wrapper state is created.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.notify.option.NotifyOption"));
			return handle;
		}

		/// <summary>
		/// Zeroing after deletion keeps a repeated Dispose from deleting the same global reference
		/// twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INotifyOptionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class handle from GetObjectClass is local; the global copy survives beyond this
			// call, and the local one is freed to keep the local reference table small.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_listener;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate for listener, making it on first use; named as the connector in
		/// Listener's Register attribute.
		/// </summary>
		static Delegate GetListenerHandler ()
		{
			if (cb_listener == null)
				cb_listener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Listener);
			return cb_listener;
		}

		/// <summary>
		/// Finds the managed implementation for the Java this pointer, calls Listener and converts
		/// the result into a new local reference Java can return.
		/// </summary>
		static IntPtr n_Listener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selrania.Permission.Notify.Option.INotifyOption __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Option.INotifyOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Listener ());
		}
#pragma warning restore 0169

		IntPtr id_listener;
		public unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest? Listener ()
		{
			// Looked up once per invoker on the object's runtime class, then reused.
			if (id_listener == IntPtr.Zero)
				id_listener = JNIEnv.GetMethodID (class_ref, "listener", "()Lcom/selrania/permission/notify/listener/ListenerRequest;");
			// No arguments; the returned local reference is taken over by the wrapper, and null
			// stays null.
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Listener.IListenerRequest> (JNIEnv.CallObjectMethod (Handle, id_listener), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_permission;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy creation of the marshalling delegate, for permission.
		/// </summary>
		static Delegate GetPermissionHandler ()
		{
			if (cb_permission == null)
				cb_permission = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Permission);
			return cb_permission;
		}

		/// <summary>
		/// Java-to-managed entry for permission, returning the IPermissionRequest as a local
		/// reference.
		/// </summary>
		static IntPtr n_Permission (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selrania.Permission.Notify.Option.INotifyOption __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Option.INotifyOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Permission ());
		}
#pragma warning restore 0169

		IntPtr id_permission;
		public unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest? Permission ()
		{
			// The signature must match the Java method's return type, PermissionRequest, or the
			// lookup throws.
			if (id_permission == IntPtr.Zero)
				id_permission = JNIEnv.GetMethodID (class_ref, "permission", "()Lcom/selrania/permission/notify/PermissionRequest;");
			// Wraps the Java result as IPermissionRequest, releasing the local reference.
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.IPermissionRequest> (JNIEnv.CallObjectMethod (Handle, id_permission), JniHandleOwnership.TransferLocalRef);
		}

	}
}
