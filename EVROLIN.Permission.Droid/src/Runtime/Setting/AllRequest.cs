/*
 * Binds the Java AllRequest class, a settings request built from a source object, together with
 * the invoker for the settings request interface it implements. AllRequest is a concrete peer: its
 * public constructor creates the Java object in two steps, and Start dispatches virtually through
 * the shared peer member table. A managed subclass that overrides Start is therefore reached both
 * from managed callers and, through n_Start_I, from Java. ISettingRequestInvoker wraps any other
 * Java object known only by that interface, caching the object's runtime class and the start
 * method ID per instance.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Runtime.Setting {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.runtime.setting']/class[@name='AllRequest']"
	[global::Android.Runtime.Register ("com/selrania/permission/runtime/setting/AllRequest", DoNotGenerateAcw=true)]
	public class AllRequest : global::Java.Lang.Object, global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest {
		/// <summary>
		/// Wraps an existing Java object; the transfer mode tells the base class whether this
		/// wrapper takes over the reference.
		/// </summary>
		protected AllRequest (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Class handle of the Java AllRequest type, read from the static peer table.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/selrania/permission/runtime/setting/AllRequest", typeof (AllRequest));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Unlike the invokers, this returns the static class of the bound type rather than a
		/// per-instance class reference.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.runtime.setting']/class[@name='AllRequest']/constructor[@name='AllRequest' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/selrania/permission/source/Source;)V", "")]
		public unsafe AllRequest (global::Com.Selrania.Permission.Source.Source? source) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached, the Java object already exists and must not be
			// created a second time.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance allocates a Java object for this.GetType(), so a managed
			// subclass gets its matching Java type. SetHandle takes ownership of the returned
			// local reference, and FinishCreateInstance then runs the Java constructor with
			// source. A null source is passed as a Java null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this, __args);
			} finally {
				// Keeps the managed source peer alive until the Java constructor has finished with
				// its handle, even if an exception leaves early.
				global::System.GC.KeepAlive (source);
			}
		}

		/// <summary>
		/// Shared cache for the delegate through which Java calls to start reach a managed
		/// override.
		/// </summary>
		static Delegate? cb_start_I;
#pragma warning disable 0169
		static Delegate GetStart_IHandler ()
		{
			if (cb_start_I == null)
				cb_start_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Start_I);
			return cb_start_I;
		}

		/// <summary>
		/// Called from Java. requestCode is a plain int and needs no conversion, and the receiver
		/// handle is borrowed.
		/// </summary>
		static void n_Start_I (IntPtr jnienv, IntPtr native__this, int requestCode)
		{
			global::Com.Selrania.Permission.Runtime.Setting.AllRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Setting.AllRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Start (requestCode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.runtime.setting']/class[@name='AllRequest']/method[@name='start' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("start", "(I)V", "GetStart_IHandler")]
		public virtual unsafe void Start (int requestCode)
		{
			// The id pairs the Java name with its signature. Because the call is virtual, it
			// reaches the most derived Java implementation.
			const string __id = "start.(I)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (requestCode);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

	}

	/// <summary>
	/// Used for Java objects typed only as the settings request interface; it resolves start on the
	/// object's own class.
	/// </summary>
	[global::Android.Runtime.Register ("com/selrania/permission/runtime/setting/SettingRequest", DoNotGenerateAcw=true)]
	internal class ISettingRequestInvoker : global::Java.Lang.Object, global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest {
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/selrania/permission/runtime/setting/SettingRequest", typeof (ISettingRequestInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest> (handle, transfer);
		}

		/// <summary>
		/// Throws InvalidCastException naming the actual class if the object does not implement the
		/// settings request interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (
						string.Concat (
						"Unable to convert instance of type '",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle),
						"' to type '",
						"com.selrania.permission.runtime.setting.SettingRequest",
						"'."));
			return handle;
		}

		/// <summary>
		/// Zeroing after the delete makes repeated Dispose calls skip the global-reference release.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ISettingRequestInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_start_I;
#pragma warning disable 0169
		static Delegate GetStart_IHandler ()
		{
			if (cb_start_I == null)
				cb_start_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_Start_I);
			return cb_start_I;
		}

		/// <summary>
		/// Java-side start calls on a managed implementation land here, with a borrowed receiver
		/// and an unconverted int.
		/// </summary>
		static void n_Start_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Start (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache, resolved on class_ref the first time Start runs.
		/// </summary>
		IntPtr id_start_I;
		/// <summary>
		/// Passes p0 as a JNI int. The method returns nothing, so no handle comes back to free.
		/// </summary>
		public unsafe void Start (int p0)
		{
			if (id_start_I == IntPtr.Zero)
				id_start_I = JNIEnv.GetMethodID (class_ref, "start", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_start_I, __args);
		}

	}

}
