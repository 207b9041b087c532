/*
 * Managed peer for a Java request object that holds a source, an integer type, a string array of
 * permissions and a callback. Each value is read or written by a JNI call on the Java object and
 * none is stored here. Every call goes through the static member table, using JNI signature
 * strings that must match the Java methods exactly. The nested callback interface works in both
 * directions: ICallbackInvoker lets managed code call onCallback on a Java implementation, and its
 * static handler lets Java calls reach a managed implementation. The integer constants mirror the
 * Java class's static fields by name.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Bridge
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']"
	[global::Android.Runtime.Register ("com/selrania/permission/bridge/BridgeRequest", DoNotGenerateAcw=true)]
	public sealed class BridgeRequest : global::Java.Lang.Object {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/interface[@name='Callback']"
		[global::Android.Runtime.Register ("com/selrania/permission/bridge/BridgeRequest$Callback", "", "Com.Selrania.Permission.Bridge.BridgeRequest/ICallbackInvoker")]
		public interface ICallback : IJavaObject, IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/interface[@name='Callback']/method[@name='onCallback' and count(parameter)=0]"
			[global::Android.Runtime.Register ("onCallback", "()V", "GetOnCallbackHandler:Com.Selrania.Permission.Bridge.BridgeRequest/ICallbackInvoker, EVROLIN.Permission.Droid")]
			void OnCallback ();
		}

		/// <summary>
		/// Wraps a Java object that implements Callback. The invoker name in ICallback's Register
		/// attribute points here, so GetObject can use this type when no managed peer exists.
		/// </summary>
		[global::Android.Runtime.Register ("com/selrania/permission/bridge/BridgeRequest$Callback", DoNotGenerateAcw=true)]
		internal class ICallbackInvoker : global::Java.Lang.Object, ICallback {

			/// <summary>
			/// Static table for the Java interface type; java_class_ref reads from it, and Validate
			/// uses that for the instance check.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/bridge/BridgeRequest$Callback", typeof (ICallbackInvoker));

			/// <summary>
			/// Global reference to the runtime class of the wrapped object. It is created in the
			/// constructor and released in Dispose, and onCallback is looked up on it so the
			/// concrete implementation's class is used.
			/// </summary>
			IntPtr class_ref;

			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members.ManagedPeerType; }
			}

			public new static ICallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return Java.Lang.Object.GetObject<ICallback> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor. A handle whose object does not implement Callback
			/// throws InvalidCastException naming both types before any peer state is set.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					                                JNIEnv.GetClassNameFromInstance (handle), "com.selrania.permission.bridge.BridgeRequest.Callback"));
				return handle;
			}

			/// <summary>
			/// Zeroing class_ref after deleting it means a second Dispose will not delete the same
			/// global reference again.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ICallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass gives a local reference, which is promoted to a global one so it
				// stays valid beyond the current JNI frame; the local one is then freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate built on first request and reused afterwards.
			/// </summary>
			static Delegate? cb_onCallback;
#pragma warning disable 0169
			static Delegate GetOnCallbackHandler ()
			{
				if (cb_onCallback == null)
					cb_onCallback = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCallback);
				return cb_onCallback;
			}

			/// <summary>
			/// Entry point from Java. It finds the managed object behind native__this without
			/// taking ownership of the reference, then forwards to its OnCallback.
			/// </summary>
			static void n_OnCallback (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Selrania.Permission.Bridge.BridgeRequest.ICallback? __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Bridge.BridgeRequest.ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.OnCallback ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per instance on the first OnCallback call; zero means it has not
			/// been looked up yet.
			/// </summary>
			IntPtr id_onCallback;
			public unsafe void OnCallback ()
			{
				if (id_onCallback == IntPtr.Zero)
					id_onCallback = JNIEnv.GetMethodID (class_ref, "onCallback", "()V");
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCallback);
			}

		}

		/// <summary>
		/// Static member table for the request class. Each property and method below resolves its
		/// Java member through it, using a "name.signature" key.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/selrania/permission/bridge/BridgeRequest", typeof (BridgeRequest));
	
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping a request that already exists in Java; transfer decides who owns the
		/// reference.
		/// </summary>
		internal BridgeRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/constructor[@name='BridgeRequest' and count(parameter)=1 and parameter[1][@type='com.selrania.permission.source.Source']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/selrania/permission/source/Source;)V", "")]
		public unsafe BridgeRequest (global::Com.Selrania.Permission.Source.Source? source) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same creation pattern as a parameterless constructor: return early if already bound,
			// otherwise build the Java object with source as its single argument. A null source is
			// passed as a null Java reference.
			if (base.Handle != IntPtr.Zero)
				return;
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this.GetType (), __args);
				SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/selrania/permission/source/Source;)V", this, __args);
			} finally {
				// Keeps source from being collected while its handle is used by the JNI call,
				// including when an exception is thrown.
				global::System.GC.KeepAlive (source);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_NOTIFY_LISTENER']"
		[global::Android.Runtime.Register ("TYPE_NOTIFY_LISTENER")]
		public const int TypeNotifyListener = 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_ALERT_WINDOW']"
		[global::Android.Runtime.Register ("TYPE_ALERT_WINDOW")]
		public const int TypeAlertWindow = (int)5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_WRITE_SETTING']"
		[global::Android.Runtime.Register ("TYPE_WRITE_SETTING")]
		public const int TypeWriteSetting = 8;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_APP_DETAILS']"
		[global::Android.Runtime.Register ("TYPE_APP_DETAILS")]
		public const int TypeAppDetails = (int)1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_INSTALL']"
		[global::Android.Runtime.Register ("TYPE_INSTALL")]
		public const int TypeInstall = (int)3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_NOTIFY']"
		[global::Android.Runtime.Register ("TYPE_NOTIFY")]
		public const int TypeNotify = (int)6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_OVERLAY']"
		[global::Android.Runtime.Register ("TYPE_OVERLAY")]
		public const int TypeOverlay = (int)4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/field[@name='TYPE_PERMISSION']"
		[global::Android.Runtime.Register ("TYPE_PERMISSION")]
		public const int TypePermission = (int)2;

		/// <summary>
		/// The getter passes the returned local reference to GetObject with TransferLocalRef, which
		/// reuses an existing managed peer or wraps the object in ICallbackInvoker. The setter
		/// sends value's handle, or a null reference when value is null.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Bridge.BridgeRequest.ICallback? Callback {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/method[@name='getCallback' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCallback", "()Lcom/selrania/permission/bridge/BridgeRequest$Callback;", "")]
			get {
				const string __id = "getCallback.()Lcom/selrania/permission/bridge/BridgeRequest$Callback;";
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Bridge.BridgeRequest.ICallback> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setCallback", "(Lcom/selrania/permission/bridge/BridgeRequest$Callback;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeAbstractVoidMethod ("setCallback.(Lcom/selrania/permission/bridge/BridgeRequest$Callback;)V", this, __args);
				} finally {
					// Holds value alive until the Java call has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Read-only here: the source is fixed by the constructor argument and fetched from the
		/// Java object on every read.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Source.Source? Source {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/method[@name='getSource' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSource", "()Lcom/selrania/permission/source/Source;", "")]
			get {
				const string __id = "getSource.()Lcom/selrania/permission/source/Source;";
				return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Source.Source> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Read and written on the Java object each time with no caching, so two reads can differ
		/// if Java code changes the value in between. The class's constants range from 1 to 8, and
		/// this wrapper passes any int through unchanged.
		/// </summary>
		public unsafe int Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/method[@name='getType' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getType", "()I", "")]
			get {
				const string __id = "getType.()I";
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
			[global::Android.Runtime.Register ("setType", "(I)V", "")]
			set {
				const string __id = "setType.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/method[@name='getPermissions' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getPermissions", "()[Ljava/lang/String;", "")]
		public unsafe string?[]? GetPermissions ()
		{
			const string __id = "getPermissions.()[Ljava/lang/String;";
			try {
				// GetArray converts the returned Java String[] into a managed string array and
				// takes ownership of the local reference.
				var __rm = (string?[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.selrania.permission.bridge']/class[@name='BridgeRequest']/method[@name='setPermissions' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[global::Android.Runtime.Register ("setPermissions", "([Ljava/lang/String;)V", "")]
		public unsafe void SetPermissions (string?[]? permissions)
		{
			const string __id = "setPermissions.([Ljava/lang/String;)V";
			// NewArray builds the Java array passed to the call. Afterwards the finally block
			// copies that array's elements back into permissions, so changes made on the Java side
			// reach the caller, then frees the local reference. Both steps are skipped when
			// permissions is null.
			IntPtr native_permissions = JNIEnv.NewArray (permissions);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_permissions);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				if (permissions != null) {
					JNIEnv.CopyArray (native_permissions, permissions);
					JNIEnv.DeleteLocalRef (native_permissions);
				}
				// Keeps the managed array reachable until the call and the copy-back have
				// finished.
				global::System.GC.KeepAlive (permissions);
			}
		}

	}
}
