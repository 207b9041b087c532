/*
 * Gives managed code the Java class com/selrania/permission/notify/Notify, which is built from a
 * Source, along with two nested factory interfaces. Calls from managed code on Notify go through
 * _members.InstanceMethods using "name.signature" keys with virtual dispatch. Calls from Java come
 * in through n_Listener and n_Permission, whose delegates are supplied by the handler methods
 * named in the Register attributes. Both factory invokers follow one pattern: check the handle
 * against their interface, keep a global reference to the runtime class, look up the create method
 * ID the first time it is needed, and wrap the returned Java object while taking its local
 * reference. Each invoker releases its class reference in Dispose.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']"
	[global::Android.Runtime.Register ("com/selrania/permission/notify/Notify", DoNotGenerateAcw=true)]
	public class Notify : global::Java.Lang.Object, global::Com.Selrania.Permission.Notify.Option.INotifyOption {

		/// <summary>
		/// Metadata keyed on the Notify class. It is shared by all instances and caches the method
		/// IDs used by the InstanceMethods calls below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/Notify", typeof (Notify));

		/// <summary>
		/// Unlike the invokers' per-instance class_ref fields, this one is static and always refers
		/// to the Notify class itself.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Always the Notify class, so the threshold does not depend on the runtime subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The handle and its ownership go straight to the base
		/// class without a type check.
		/// </summary>
		protected Notify (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/constructor[@name='Notify' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/selrania/permission/source/Source;)V", "")]
		public unsafe Notify (global::Com.Selrania.Permission.Source.Source source) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base class is given no handle. If Handle is already non-zero here, a Java object
			// is already attached, so the constructor returns instead of creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null source is passed as a null reference.
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				// Using GetType() means a managed subclass gets a Java instance of its own
				// matching class, not just Notify. SetHandle takes the returned local reference
				// before FinishCreateInstance runs the constructor, so the Java object is bound to
				// this wrapper by then.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/selrania/permission/source/Source;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this, __args);
			} finally {
				// Keeps source alive until the JNI calls that used its handle have finished, even
				// if they throw.
				global::System.GC.KeepAlive (source);
			}
		}

		/// <summary>
		/// Stays null until Java first asks for the listener handler, and is then reused.
		/// </summary>
		static Delegate cb_listener;
		#pragma warning disable 0169
		static Delegate GetListenerHandler ()
		{
			if (cb_listener == null)
				cb_listener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Listener);
			return cb_listener;
		}

		static IntPtr n_Listener (IntPtr jnienv, IntPtr native__this)
		{
			// The receiver belongs to Java, so DoNotTransfer is used. The managed result goes back
			// as a new local reference, or a null reference if the result is null.
			global::Com.Selrania.Permission.Notify.Notify __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Notify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Listener ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/method[@name='listener' and count(parameter)=0]"
		[global::Android.Runtime.Register ("listener", "()Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetListenerHandler")]
		public virtual unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest Listener ()
		{
			// The key joins the Java method name and its JNI signature with a dot; InstanceMethods
			// uses it to find and cache the method ID.
			const string __id = "listener.()Lcom/selrania/permission/notify/listener/ListenerRequest;";
			try {
				// No arguments, so null is passed. The call is virtual, so a Java override is the
				// one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference is handed to the wrapper, so the caller does not
				// release it.
				return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.Listener.IListenerRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_permission;
		#pragma warning disable 0169
		static Delegate GetPermissionHandler ()
		{
			if (cb_permission == null)
				cb_permission = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Permission);
			return cb_permission;
		}

		static IntPtr n_Permission (IntPtr jnienv, IntPtr native__this)
		{
			// Same path as n_Listener, but forwarding to Permission.
			global::Com.Selrania.Permission.Notify.Notify __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Notify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Permission ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/method[@name='permission' and count(parameter)=0]"
		[global::Android.Runtime.Register ("permission", "()Lcom/selrania/permission/notify/PermissionRequest;", "GetPermissionHandler")]
		public virtual unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest Permission ()
		{
			// Same key format as listener, for the method that returns a PermissionRequest.
			const string __id = "permission.()Lcom/selrania/permission/notify/PermissionRequest;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/interface[@name='PermissionRequestFactory']"
		[Register ("com/selrania/permission/notify/Notify$PermissionRequestFactory", "", "Com.Selrania.Permission.Notify.Notify/IPermissionRequestFactoryInvoker")]
		public interface IPermissionRequestFactory : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/interface[@name='PermissionRequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
			[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/PermissionRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler:Com.Selrania.Permission.Notify.Notify/IPermissionRequestFactoryInvoker, EVROLIN.Permission.Droid")]
			global::Com.Selrania.Permission.Notify.IPermissionRequest Create (global::Com.Selrania.Permission.Source.Source p0);

		}

		/// <summary>
		/// Lets managed code call a Java object implementing the nested PermissionRequestFactory
		/// interface. It uses the same reference handling as IPermissionRequestInvoker.
		/// </summary>
		[global::Android.Runtime.Register ("com/selrania/permission/notify/Notify$PermissionRequestFactory", DoNotGenerateAcw=true)]
		internal class IPermissionRequestFactoryInvoker : global::Java.Lang.Object, IPermissionRequestFactory {

			/// <summary>
			/// Keyed on the nested interface name; the "$" marks a nested Java type.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/Notify$PermissionRequestFactory", typeof (IPermissionRequestFactoryInvoker));

			/// <summary>
			/// Global reference to the wrapped object's runtime class, used for method ID lookups
			/// and released in Dispose.
			/// </summary>
			global::System.IntPtr class_ref;
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public static Com.Selrania.Permission.Notify.Notify.IPermissionRequestFactory GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.Notify.IPermissionRequestFactory> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Runs before the base constructor stores the handle, so a wrong type throws
				// before the wrapper owns anything.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.notify.Notify.PermissionRequestFactory"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Zeroing after the delete makes repeated Dispose calls harmless for this
				// reference.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IPermissionRequestFactoryInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local class reference is made global for later calls, then the local one is
				// deleted right away.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
			static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler ()
			{
				// Created the first time Java asks for it and reused after that.
				if (cb_create_Lcom_selrania_permission_source_Source_ == null)
					cb_create_Lcom_selrania_permission_source_Source_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Lcom_selrania_permission_source_Source_);
				return cb_create_Lcom_selrania_permission_source_Source_;
			}

			static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Both the factory and the source belong to the Java caller, so neither is taken
				// over. The created request is returned to Java as a new local reference.
				global::Com.Selrania.Permission.Notify.Notify.IPermissionRequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Notify.IPermissionRequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Selrania.Permission.Source.Source p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_p0, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Create (p0));
			}
#pragma warning restore 0169

			IntPtr id_create_Lcom_selrania_permission_source_Source_;
			public unsafe global::Com.Selrania.Permission.Notify.IPermissionRequest Create (global::Com.Selrania.Permission.Source.Source p0)
			{
				// The signature takes a Source and returns a PermissionRequest; the ID is cached
				// per instance after the first call.
				if (id_create_Lcom_selrania_permission_source_Source_ == IntPtr.Zero)
					id_create_Lcom_selrania_permission_source_Source_ = JNIEnv.GetMethodID (class_ref, "create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/PermissionRequest;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The new request's local reference passes to the wrapper through
				// TransferLocalRef.
				return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.IPermissionRequest> (JNIEnv.CallObjectMethod  (Handle, id_create_Lcom_selrania_permission_source_Source_, __args), JniHandleOwnership.TransferLocalRef);
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/interface[@name='ListenerRequestFactory']"
		[Register ("com/selrania/permission/notify/Notify$ListenerRequestFactory", "", "Com.Selrania.Permission.Notify.Notify/IListenerRequestFactoryInvoker")]
		public interface IListenerRequestFactory : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.notify']/class[@name='Notify']/interface[@name='ListenerRequestFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
			[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/listener/ListenerRequest;", "GetCreate_Lcom_selrania_permission_source_Source_Handler:Com.Selrania.Permission.Notify.Notify/IListenerRequestFactoryInvoker, EVROLIN.Permission.Droid")]
			global::Com.Selrania.Permission.Notify.Listener.IListenerRequest Create (global::Com.Selrania.Permission.Source.Source p0);

		}

		/// <summary>
		/// Same pattern as IPermissionRequestFactoryInvoker, but create returns a ListenerRequest.
		/// </summary>
		[global::Android.Runtime.Register ("com/selrania/permission/notify/Notify$ListenerRequestFactory", DoNotGenerateAcw=true)]
		internal class IListenerRequestFactoryInvoker : global::Java.Lang.Object, IListenerRequestFactory {

			/// <summary>
			/// Keyed on the nested ListenerRequestFactory interface and shared by all instances of
			/// this invoker.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/notify/Notify$ListenerRequestFactory", typeof (IListenerRequestFactoryInvoker));

			global::System.IntPtr class_ref;
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public static Com.Selrania.Permission.Notify.Notify.IListenerRequestFactory GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.Notify.IListenerRequestFactory> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Checks the handle against the ListenerRequestFactory interface before the base
				// constructor takes it.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.notify.Notify.ListenerRequestFactory"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Releases the class reference once, then lets the base class release the object
				// handle.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IListenerRequestFactoryInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// Keeps a global class reference so that method IDs from create lookups stay valid
				// across calls.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_create_Lcom_selrania_permission_source_Source_;
#pragma warning disable 0169
			static Delegate GetCreate_Lcom_selrania_permission_source_Source_Handler ()
			{
				// The handler delegate is created the first time it is asked for and shared by all
				// instances after that.
				if (cb_create_Lcom_selrania_permission_source_Source_ == null)
					cb_create_Lcom_selrania_permission_source_Source_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Create_Lcom_selrania_permission_source_Source_);
				return cb_create_Lcom_selrania_permission_source_Source_;
			}

			static IntPtr n_Create_Lcom_selrania_permission_source_Source_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Forwards a Java create call to the managed factory without taking ownership of
				// either reference.
				global::Com.Selrania.Permission.Notify.Notify.IListenerRequestFactory __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Notify.Notify.IListenerRequestFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Selrania.Permission.Source.Source p0 = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (native_p0, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Create (p0));
			}
#pragma warning restore 0169

			IntPtr id_create_Lcom_selrania_permission_source_Source_;
			public unsafe global::Com.Selrania.Permission.Notify.Listener.IListenerRequest Create (global::Com.Selrania.Permission.Source.Source p0)
			{
				// This signature differs from the request factory's only in its return type,
				// ListenerRequest.
				if (id_create_Lcom_selrania_permission_source_Source_ == IntPtr.Zero)
					id_create_Lcom_selrania_permission_source_Source_ = JNIEnv.GetMethodID (class_ref, "create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/notify/listener/ListenerRequest;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Wraps the returned ListenerRequest and takes ownership of its local reference.
				return global::Java.Lang.Object.GetObject<Com.Selrania.Permission.Notify.Listener.IListenerRequest> (JNIEnv.CallObjectMethod  (Handle, id_create_Lcom_selrania_permission_source_Source_, __args), JniHandleOwnership.TransferLocalRef);
			}

		}

	}
}
