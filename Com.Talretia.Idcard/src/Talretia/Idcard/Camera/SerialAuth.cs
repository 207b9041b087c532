/*
 * Binds a Java class that holds a ServiceConnection field and offers two start methods, each
 * taking a pair of strings. Both start methods copy their managed strings into Java local
 * references, make a virtual call, and delete those references in a finally block. Static n_
 * callbacks and create-once delegates let Java reach managed overrides of the start methods. The
 * only constructor wraps an existing handle, so managed code gets instances from Java rather than
 * creating them.
 */
using System;
using System.Text;
using Android.Runtime;
using Android.Content;
using Java.Interop;

namespace Talretia.Idcard.Camera
{
	[Register ("talretia/idcard/camera/SerialAuth", DoNotGenerateAcw=true)]
	public class SerialAuth : Java.Lang.Object
	{
		/// <summary>
		/// Reads and writes the Java authConn field directly on each access.
		/// </summary>
		[Register ("authConn")]
		public IServiceConnection AuthConn {
			get {
				var __v = _members.InstanceFields.GetObjectValue ("authConn.Landroid/content/ServiceConnection;", this);
				// The field value arrives as a local reference. TransferLocalRef lets the wrapper
				// own it and free it.
				return Java.Lang.Object.GetObject<IServiceConnection> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// A temporary local reference to the new value, needed only for the duration of
				// the field write.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// The raw handle is wrapped without taking ownership, so it can be written
					// into the field.
					_members.InstanceFields.SetValue ("authConn.Landroid/content/ServiceConnection;", this, new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					// Runs even if the field write throws, so the temporary local reference is
					// always released.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The only constructor. It wraps an existing Java reference according to transfer.
		/// </summary>
		protected SerialAuth (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Create-once delegate for StartAuthService's Java-to-managed callback.
		/// </summary>
		static Delegate cb_startAuthService_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetStartAuthService_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_startAuthService_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_startAuthService_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_StartAuthService_Ljava_lang_String_Ljava_lang_String_);
			return cb_startAuthService_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_StartAuthService_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sn, IntPtr native_devcode)
		{
			SerialAuth __this = Java.Lang.Object.GetObject<SerialAuth> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer is used because Java still owns both string arguments. GetString only
			// copies their contents.
			string sn = JNIEnv.GetString (native_sn, JniHandleOwnership.DoNotTransfer);
			string devcode = JNIEnv.GetString (native_devcode, JniHandleOwnership.DoNotTransfer);
			__this.StartAuthService (sn, devcode);
		}

		[Register ("startAuthService", "(Ljava/lang/String;Ljava/lang/String;)V", "GetStartAuthService_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void StartAuthService (string sn, string devcode)
		{
			// Both strings become Java local references before the call. The finally block deletes
			// them after the call, even if it throws.
			IntPtr native_sn = JNIEnv.NewString (sn);
			IntPtr native_devcode = JNIEnv.NewString (devcode);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_sn);
				__args [1] = new JniArgumentValue (native_devcode);
				// A virtual invoke, so a Java override of startAuthService runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("startAuthService.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_sn);
				JNIEnv.DeleteLocalRef (native_devcode);
			}
		}

		/// <summary>
		/// Create-once delegate for StartOfflineAuthService's callback.
		/// </summary>
		static Delegate cb_startOfflineAuthService_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetStartOfflineAuthService_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_startOfflineAuthService_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_startOfflineAuthService_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_StartOfflineAuthService_Ljava_lang_String_Ljava_lang_String_);
			return cb_startOfflineAuthService_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_StartOfflineAuthService_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_offline_auth, IntPtr native_devcode)
		{
			SerialAuth __this = Java.Lang.Object.GetObject<SerialAuth> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads both Java strings without taking ownership, then passes them to the managed
			// method, which may be an override.
			string offline_auth = JNIEnv.GetString (native_offline_auth, JniHandleOwnership.DoNotTransfer);
			string devcode = JNIEnv.GetString (native_devcode, JniHandleOwnership.DoNotTransfer);
			__this.StartOfflineAuthService (offline_auth, devcode);
		}

		[Register ("startOfflineAuthService", "(Ljava/lang/String;Ljava/lang/String;)V", "GetStartOfflineAuthService_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void StartOfflineAuthService (string offline_auth, string devcode)
		{
			// Same reference handling as StartAuthService: local string references are created up
			// front and deleted in finally.
			IntPtr native_offline_auth = JNIEnv.NewString (offline_auth);
			IntPtr native_devcode = JNIEnv.NewString (devcode);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_offline_auth);
				__args [1] = new JniArgumentValue (native_devcode);
				// A virtual invoke of the Java method with the two string references.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("startOfflineAuthService.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_offline_auth);
				JNIEnv.DeleteLocalRef (native_devcode);
			}
		}

		/// <summary>
		/// Peer-member table backing the field access, both virtual calls and the class-level
		/// overrides.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("talretia/idcard/camera/SerialAuth", typeof (SerialAuth));
	}
}
