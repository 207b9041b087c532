/*
 * Lets managed code drive a Java object that implements the SDK's base interface, and lets Java
 * call into a managed implementation of the same interface. The constructor checks the handle
 * against the interface class, then keeps the object's concrete class as a global reference in
 * class_ref. Each member resolves its Java method ID against class_ref on first use, caches it per
 * instance, packs arguments into a stack-allocated JValue array and calls through JNIEnv. Each
 * member also has a static cached delegate and an n_ handler that rebuild managed arguments from
 * raw JNI handles and forward the call. Dispose frees class_ref.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Evdemex.Sdk {
	/// <summary>
	/// Binds this type to the Java interface name given here. Because DoNotGenerateAcw is true, no
	/// Java counterpart class is produced for this type, so it wraps Java objects that already
	/// exist rather than being instantiated from the Java side.
	/// </summary>
	[global::Android.Runtime.Register ("com/evdemex/sdk/IEvdemexBase", DoNotGenerateAcw=true)]
	internal class IEvdemexBaseInvoker : global::Java.Lang.Object, global::Com.Evdemex.Sdk.IEvdemexBase {

		/// <summary>
		/// Peer members are keyed to the Java interface name, so java_class_ref is the interface
		/// class. Validate uses it to check any object that claims to implement IEvdemexBase.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/evdemex/sdk/IEvdemexBase", typeof (IEvdemexBaseInvoker));

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not the interface class.
		/// The constructor takes it and this instance owns it. Every GetMethodID call below
		/// resolves against it, so it must stay valid until Dispose deletes it and resets it to
		/// zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// This class does not own the handle returned here; it belongs to the shared peer members.
		/// For that reason Dispose never deletes it, in contrast to class_ref, which is per
		/// instance.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the one static table for every instance, so all wrappers of this interface share
		/// a single peer-type description instead of building one each.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete class held in class_ref rather than the interface class, so the
		/// base type sees the actual Java class of this particular object. After Dispose it reads
		/// as zero.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Pairs with ThresholdClass. It is the managed peer type recorded in the shared members,
		/// so it has the same value for every instance, unlike ThresholdClass, which varies with
		/// the wrapped object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Maps a raw handle to a managed object typed as the interface. The transfer value decides
		/// whether the returned wrapper takes over the caller's reference, so the caller must not
		/// delete it, or leaves ownership with the caller.
		/// </summary>
		public static global::Com.Evdemex.Sdk.IEvdemexBase GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor, so it rejects an incompatible handle
		/// before any wrapper state exists. On success it returns the same handle unchanged and
		/// construction continues as if the check were not there.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// The check is against the interface class, so any Java class implementing it passes.
			// A handle to an unrelated class fails, and the exception message names that object's
			// runtime class next to the expected interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evdemex.sdk.IEvdemexBase"));
			return handle;
		}

		/// <summary>
		/// Releases the state this class adds on top of the base wrapper, namely class_ref, and
		/// then lets the base release the wrapped object's own handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check skips deletion when there is no reference left to free, for example
			// on a second Dispose call after the field has been cleared.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Cleared before the base call, so from here on the field never holds a reference that
			// has already been deleted, and later uses of ThresholdClass see zero rather than a
			// stale handle.
			this.class_ref = IntPtr.Zero;
			// The wrapped object's own handle is released by the base class, after this class has
			// released its class reference.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate(handle) is evaluated before base(...) runs, so an incompatible handle throws
		/// InvalidCastException and no wrapper is built. The transfer value is passed straight
		/// through to decide who owns handle.
		/// </summary>
		public IEvdemexBaseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Asks for the class of the actual object through the handle just stored by the base
			// constructor. That class can be any class that implements the interface, and the
			// later method ID lookups are made against it.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// A local reference stops being valid when the current native frame returns, so it is
			// promoted to a global reference. That reference lasts for the wrapper's lifetime and
			// can be used from later calls on other threads.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is not needed once the global one exists. Deleting it keeps the
			// local reference table from growing when many wrappers are built within one native
			// frame.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so one delegate serves every instance. The handler finds its target object from
		/// the native this pointer on each call rather than from a stored field.
		/// </summary>
		static Delegate cb_getApiKey;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first request and returns the same instance afterwards.
		/// Holding it in a static field keeps it reachable, so the garbage collector cannot reclaim
		/// a delegate that native code may still call.
		/// </summary>
		static Delegate GetGetApiKeyHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetApiKey. The cast fixes the delegate type,
			// so n_GetApiKey's parameter list and return type must match it exactly or this line
			// does not compile.
			if (cb_getApiKey == null)
				cb_getApiKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetApiKey);
			return cb_getApiKey;
		}

		/// <summary>
		/// Entry point for a Java call made on a managed implementation. jnienv and native__this
		/// arrive first, and the return value is a new local reference to a Java string built from
		/// the managed ApiKey.
		/// </summary>
		static IntPtr n_GetApiKey (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the incoming this reference belongs to the JNI call frame. The
			// managed wrapper must not delete it, since the frame releases it when the call
			// returns.
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates the Java string as a local reference that goes back to Java as the
			// result, which is why it is not deleted here.
			return JNIEnv.NewString (__this.ApiKey);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the method ID, where zero means it has not been looked up yet. The
		/// cache is per instance because IDs are resolved against this instance's class_ref, and
		/// that class can differ between wrappers.
		/// </summary>
		IntPtr id_getApiKey;
		/// <summary>
		/// Each read crosses into Java. Only the method ID is cached on the managed side, so two
		/// reads return whatever the Java getter returns at each moment.
		/// </summary>
		public unsafe string ApiKey {
			get {
				// The name and JNI descriptor must match the Java declaration exactly;
				// "()Ljava/lang/String;" means no parameters and a String result. A mismatch makes
				// the lookup fail on the first access, not at construction time.
				if (id_getApiKey == IntPtr.Zero)
					id_getApiKey = JNIEnv.GetMethodID (class_ref, "getApiKey", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference. TransferLocalRef tells GetString to
				// take ownership and free it after converting to a managed string, so repeated
				// reads do not pile up references.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getApiKey), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getCacheDir;
#pragma warning disable 0169
		static Delegate GetGetCacheDirHandler ()
		{
			if (cb_getCacheDir == null)
				cb_getCacheDir = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCacheDir);
			return cb_getCacheDir;
		}

		static IntPtr n_GetCacheDir (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed File back into a new local reference, which Java
			// receives as the method's return value.
			return JNIEnv.ToLocalJniHandle (__this.CacheDir);
		}
#pragma warning restore 0169

		IntPtr id_getCacheDir;
		/// <summary>
		/// Uses the same lookup-and-call steps as ApiKey. The result is wrapped as a Java.IO.File
		/// object instead of being converted to a managed value, and the wrapper takes ownership of
		/// the returned local reference.
		/// </summary>
		public unsafe global::Java.IO.File CacheDir {
			get {
				if (id_getCacheDir == IntPtr.Zero)
					id_getCacheDir = JNIEnv.GetMethodID (class_ref, "getCacheDir", "()Ljava/io/File;");
				return global::Java.Lang.Object.GetObject<global::Java.IO.File> (JNIEnv.CallObjectMethod  (Handle, id_getCacheDir), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getConfig;
#pragma warning disable 0169
		static Delegate GetGetConfigHandler ()
		{
			if (cb_getConfig == null)
				cb_getConfig = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConfig);
			return cb_getConfig;
		}

		static IntPtr n_GetConfig (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes back whatever object the managed Config returns. Java expects the declared
			// config class at this point, so a managed implementation has to return an instance of
			// that Java class.
			return JNIEnv.ToLocalJniHandle (__this.Config);
		}
#pragma warning restore 0169

		IntPtr id_getConfig;
		/// <summary>
		/// The Java signature returns EvdemexConfigBase, but the value is exposed here as a plain
		/// Java object. Callers have to cast it themselves.
		/// </summary>
		public unsafe global::Java.Lang.Object Config {
			get {
				if (id_getConfig == IntPtr.Zero)
					id_getConfig = JNIEnv.GetMethodID (class_ref, "getConfig", "()Lcom/evdemex/sdk/config/EvdemexConfigBase;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_getConfig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getCustomButtonListener;
#pragma warning disable 0169
		static Delegate GetGetCustomButtonListenerHandler ()
		{
			if (cb_getCustomButtonListener == null)
				cb_getCustomButtonListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCustomButtonListener);
			return cb_getCustomButtonListener;
		}

		static IntPtr n_GetCustomButtonListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CustomButtonListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setter side. The getter and the setter each have their own
		/// delegate and handler because Java treats them as two separate methods.
		/// </summary>
		static Delegate cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_Handler ()
		{
			if (cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ == null)
				cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_);
			return cb_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_;
		}

		/// <summary>
		/// Both the target and the listener argument are borrowed from the JNI frame
		/// (DoNotTransfer). The listener handle is resolved to a managed object before it is
		/// assigned through the interface setter.
		/// </summary>
		static void n_SetCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CustomButtonListener = p0;
		}
#pragma warning restore 0169

		IntPtr id_getCustomButtonListener;
		/// <summary>
		/// The getter and setter keep separate cached IDs because they are distinct Java methods
		/// with different descriptors.
		/// </summary>
		IntPtr id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_;
		/// <summary>
		/// Maps a Java getter/setter pair onto one managed property. The getter returns a wrapper
		/// that owns the returned local reference; the setter hands Java the value's existing
		/// handle.
		/// </summary>
		public unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener CustomButtonListener {
			get {
				if (id_getCustomButtonListener == IntPtr.Zero)
					id_getCustomButtonListener = JNIEnv.GetMethodID (class_ref, "getCustomButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;");
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexCustomButtonListener> (JNIEnv.CallObjectMethod  (Handle, id_getCustomButtonListener), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ == IntPtr.Zero)
					id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_ = JNIEnv.GetMethodID (class_ref, "setCustomButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexCustomButtonListener;)V");
				// stackalloc puts the one-element argument array on the stack, so nothing is
				// allocated on the heap. The pointer is only valid until the setter returns, which
				// happens after CallVoidMethod has finished with it.
				JValue* __args = stackalloc JValue [1];
				// A null value is sent as a Java null. Any other value must derive from
				// Java.Lang.Object, because the explicit cast used to reach Handle throws
				// InvalidCastException otherwise.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				// The listener's own handle is passed rather than a newly created reference, so
				// there is nothing to delete afterwards. The managed value keeps owning it.
				JNIEnv.CallVoidMethod  (Handle, id_setCustomButtonListener_Lcom_evdemex_sdk_messaging_EvdemexCustomButtonListener_, __args);
			}
		}

		static Delegate cb_getDeviceInfo;
#pragma warning disable 0169
		static Delegate GetGetDeviceInfoHandler ()
		{
			if (cb_getDeviceInfo == null)
				cb_getDeviceInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeviceInfo);
			return cb_getDeviceInfo;
		}

		static IntPtr n_GetDeviceInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeviceInfo);
		}
#pragma warning restore 0169

		IntPtr id_getDeviceInfo;
		/// <summary>
		/// The wrapper refers to the Java object itself, not to a managed snapshot, so edits made
		/// through it reach whatever object getDeviceInfo returned.
		/// </summary>
		public unsafe global::Org.Json.JSONObject DeviceInfo {
			get {
				if (id_getDeviceInfo == IntPtr.Zero)
					id_getDeviceInfo = JNIEnv.GetMethodID (class_ref, "getDeviceInfo", "()Lorg/json/JSONObject;");
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (JNIEnv.CallObjectMethod  (Handle, id_getDeviceInfo), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDismissButtonListener;
#pragma warning disable 0169
		static Delegate GetGetDismissButtonListenerHandler ()
		{
			if (cb_getDismissButtonListener == null)
				cb_getDismissButtonListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDismissButtonListener);
			return cb_getDismissButtonListener;
		}

		static IntPtr n_GetDismissButtonListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DismissButtonListener);
		}
#pragma warning restore 0169

		static Delegate cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_Handler ()
		{
			if (cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ == null)
				cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_);
			return cb_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_;
		}

		/// <summary>
		/// Resolves the incoming listener handle without taking ownership, then assigns it through
		/// the managed setter, just as the custom-button handler does.
		/// </summary>
		static void n_SetDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DismissButtonListener = p0;
		}
#pragma warning restore 0169

		IntPtr id_getDismissButtonListener;
		IntPtr id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_;
		/// <summary>
		/// Built the same way as CustomButtonListener: a separate cached ID for each accessor and a
		/// separate static delegate for each Java method.
		/// </summary>
		public unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener DismissButtonListener {
			get {
				if (id_getDismissButtonListener == IntPtr.Zero)
					id_getDismissButtonListener = JNIEnv.GetMethodID (class_ref, "getDismissButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;");
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexDismissButtonListener> (JNIEnv.CallObjectMethod  (Handle, id_getDismissButtonListener), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ == IntPtr.Zero)
					id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_ = JNIEnv.GetMethodID (class_ref, "setDismissButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexDismissButtonListener;)V");
				JValue* __args = stackalloc JValue [1];
				// A null listener becomes a Java null. A non-null listener must derive from
				// Java.Lang.Object for the cast to succeed.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_setDismissButtonListener_Lcom_evdemex_sdk_messaging_EvdemexDismissButtonListener_, __args);
			}
		}

		static Delegate cb_getExternalUserId;
#pragma warning disable 0169
		static Delegate GetGetExternalUserIdHandler ()
		{
			if (cb_getExternalUserId == null)
				cb_getExternalUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExternalUserId);
			return cb_getExternalUserId;
		}

		static IntPtr n_GetExternalUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string becomes a new local reference that Java receives as the return
			// value.
			return JNIEnv.NewString (__this.ExternalUserId);
		}
#pragma warning restore 0169

		IntPtr id_getExternalUserId;
		/// <summary>
		/// Read from Java on each access, with only the method ID cached, like ApiKey and UserId.
		/// </summary>
		public unsafe string ExternalUserId {
			get {
				if (id_getExternalUserId == IntPtr.Zero)
					id_getExternalUserId = JNIEnv.GetMethodID (class_ref, "getExternalUserId", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getExternalUserId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInitialisedTime;
#pragma warning disable 0169
		static Delegate GetGetInitialisedTimeHandler ()
		{
			if (cb_getInitialisedTime == null)
				cb_getInitialisedTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInitialisedTime);
			return cb_getInitialisedTime;
		}

		static IntPtr n_GetInitialisedTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InitialisedTime);
		}
#pragma warning restore 0169

		IntPtr id_getInitialisedTime;
		/// <summary>
		/// Returns a wrapper over a Java Date rather than a managed DateTime. Converting it to a
		/// managed time is left to the caller.
		/// </summary>
		public unsafe global::Java.Util.Date InitialisedTime {
			get {
				if (id_getInitialisedTime == IntPtr.Zero)
					id_getInitialisedTime = JNIEnv.GetMethodID (class_ref, "getInitialisedTime", "()Ljava/util/Date;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod  (Handle, id_getInitialisedTime), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInstallButtonListener;
#pragma warning disable 0169
		static Delegate GetGetInstallButtonListenerHandler ()
		{
			if (cb_getInstallButtonListener == null)
				cb_getInstallButtonListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInstallButtonListener);
			return cb_getInstallButtonListener;
		}

		static IntPtr n_GetInstallButtonListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InstallButtonListener);
		}
#pragma warning restore 0169

		static Delegate cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_Handler ()
		{
			if (cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ == null)
				cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_);
			return cb_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_;
		}

		static void n_SetInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The listener handle is borrowed from the call frame and assigned through the managed
			// setter.
			__this.InstallButtonListener = p0;
		}
#pragma warning restore 0169

		IntPtr id_getInstallButtonListener;
		IntPtr id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_;
		/// <summary>
		/// The third listener property, built the same way as the other two. Setting null passes a
		/// Java null to the Java setter.
		/// </summary>
		public unsafe global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener InstallButtonListener {
			get {
				if (id_getInstallButtonListener == IntPtr.Zero)
					id_getInstallButtonListener = JNIEnv.GetMethodID (class_ref, "getInstallButtonListener", "()Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;");
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexInstallButtonListener> (JNIEnv.CallObjectMethod  (Handle, id_getInstallButtonListener), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ == IntPtr.Zero)
					id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_ = JNIEnv.GetMethodID (class_ref, "setInstallButtonListener", "(Lcom/evdemex/sdk/messaging/EvdemexInstallButtonListener;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_setInstallButtonListener_Lcom_evdemex_sdk_messaging_EvdemexInstallButtonListener_, __args);
			}
		}

		static Delegate cb_isStarted;
#pragma warning disable 0169
		static Delegate GetIsStartedHandler ()
		{
			if (cb_isStarted == null)
				cb_isStarted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsStarted);
			return cb_isStarted;
		}

		/// <summary>
		/// The bool result goes back to Java directly, so no JNI reference is created for it.
		/// </summary>
		static bool n_IsStarted (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsStarted;
		}
#pragma warning restore 0169

		IntPtr id_isStarted;
		public unsafe bool IsStarted {
			get {
				if (id_isStarted == IntPtr.Zero)
					id_isStarted = JNIEnv.GetMethodID (class_ref, "isStarted", "()Z");
				// CallBooleanMethod yields a plain bool. Unlike the object getters, there is no
				// local reference to take ownership of or to free.
				return JNIEnv.CallBooleanMethod  (Handle, id_isStarted);
			}
		}

		static Delegate cb_getLanguage;
#pragma warning disable 0169
		static Delegate GetGetLanguageHandler ()
		{
			if (cb_getLanguage == null)
				cb_getLanguage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLanguage);
			return cb_getLanguage;
		}

		static IntPtr n_GetLanguage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Language);
		}
#pragma warning restore 0169

		IntPtr id_getLanguage;
		/// <summary>
		/// Returns a plain string, while the matching setter SetLanguage takes a Locale. Because of
		/// that the two are exposed separately rather than joined into one property.
		/// </summary>
		public unsafe string Language {
			get {
				if (id_getLanguage == IntPtr.Zero)
					id_getLanguage = JNIEnv.GetMethodID (class_ref, "getLanguage", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getLanguage), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMessageCenterCampaigns;
#pragma warning disable 0169
		static Delegate GetGetMessageCenterCampaignsHandler ()
		{
			if (cb_getMessageCenterCampaigns == null)
				cb_getMessageCenterCampaigns = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMessageCenterCampaigns);
			return cb_getMessageCenterCampaigns;
		}

		static IntPtr n_GetMessageCenterCampaigns (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaList<T>.ToLocalJniHandle converts the managed list into a java.util.List local
			// reference, which is returned to Java.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.ToLocalJniHandle (__this.MessageCenterCampaigns);
		}
#pragma warning restore 0169

		IntPtr id_getMessageCenterCampaigns;
		/// <summary>
		/// The Java descriptor only says java.util.List. The element type in the managed signature
		/// is declared here and is not checked by the method ID lookup.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> MessageCenterCampaigns {
			get {
				if (id_getMessageCenterCampaigns == IntPtr.Zero)
					id_getMessageCenterCampaigns = JNIEnv.GetMethodID (class_ref, "getMessageCenterCampaigns", "()Ljava/util/List;");
				// FromJniHandle takes ownership of the returned local reference and presents the
				// Java list as a managed IList.
				return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getMessageCenterCampaigns), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getResourceManager;
#pragma warning disable 0169
		static Delegate GetGetResourceManagerHandler ()
		{
			if (cb_getResourceManager == null)
				cb_getResourceManager = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResourceManager);
			return cb_getResourceManager;
		}

		static IntPtr n_GetResourceManager (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ResourceManager);
		}
#pragma warning restore 0169

		IntPtr id_getResourceManager;
		/// <summary>
		/// Each read wraps the object that Java returns at that moment. The manager itself is not
		/// cached on the managed side.
		/// </summary>
		public unsafe global::Com.Evdemex.Sdk.EvdemexResourceManager ResourceManager {
			get {
				if (id_getResourceManager == IntPtr.Zero)
					id_getResourceManager = JNIEnv.GetMethodID (class_ref, "getResourceManager", "()Lcom/evdemex/sdk/EvdemexResourceManager;");
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexResourceManager> (JNIEnv.CallObjectMethod  (Handle, id_getResourceManager), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUserId;
#pragma warning disable 0169
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserId);
			return cb_getUserId;
		}

		static IntPtr n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.UserId);
		}
#pragma warning restore 0169

		IntPtr id_getUserId;
		/// <summary>
		/// Same steps as ApiKey: look up the ID once, call the method, then convert and free the
		/// returned string reference.
		/// </summary>
		public unsafe string UserId {
			get {
				if (id_getUserId == IntPtr.Zero)
					id_getUserId = JNIEnv.GetMethodID (class_ref, "getUserId", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getUserId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
#pragma warning disable 0169
		static Delegate GetButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_Handler ()
		{
			if (cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ == null)
				cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_);
			return cb_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		}

		/// <summary>
		/// Resolves the button argument to its managed wrapper without taking ownership, then
		/// forwards it to the managed implementation.
		/// </summary>
		static void n_ButtonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexButton p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ButtonWasPressedByUser (p0);
		}
#pragma warning restore 0169

		IntPtr id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_;
		/// <summary>
		/// A void call with one argument. The button's handle goes into a stack JValue, and a null
		/// button is passed as a Java null.
		/// </summary>
		public unsafe void ButtonWasPressedByUser (global::Com.Evdemex.Sdk.Messaging.EvdemexButton p0)
		{
			if (id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ == IntPtr.Zero)
				id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_ = JNIEnv.GetMethodID (class_ref, "buttonWasPressedByUser", "(Lcom/evdemex/sdk/messaging/EvdemexButton;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_buttonWasPressedByUser_Lcom_evdemex_sdk_messaging_EvdemexButton_, __args);
		}

		static Delegate cb_currencyGiven_Ljava_lang_String_D;
#pragma warning disable 0169
		static Delegate GetCurrencyGiven_Ljava_lang_String_DHandler ()
		{
			if (cb_currencyGiven_Ljava_lang_String_D == null)
				cb_currencyGiven_Ljava_lang_String_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLD_V) n_CurrencyGiven_Ljava_lang_String_D);
			return cb_currencyGiven_Ljava_lang_String_D;
		}

		/// <summary>
		/// The double arrives unchanged. Only the string needs to be converted from its JNI handle,
		/// and that handle is borrowed rather than owned.
		/// </summary>
		static void n_CurrencyGiven_Ljava_lang_String_D (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, double p1)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CurrencyGiven (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_currencyGiven_Ljava_lang_String_D;
		/// <summary>
		/// Example: CurrencyGiven("coins", 2.5) creates one Java string, puts it and 2.5 into a
		/// two-slot JValue array in the order of "(Ljava/lang/String;D)V", then frees the string
		/// after the call.
		/// </summary>
		public unsafe void CurrencyGiven (string p0, double p1)
		{
			if (id_currencyGiven_Ljava_lang_String_D == IntPtr.Zero)
				id_currencyGiven_Ljava_lang_String_D = JNIEnv.GetMethodID (class_ref, "currencyGiven", "(Ljava/lang/String;D)V");
			// NewString makes a local reference that this method owns, so it has to be deleted
			// once Java has returned.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_currencyGiven_Ljava_lang_String_D, __args);
			// Deleting the string reference after the call keeps local references from piling up
			// on threads that call this often without returning to Java.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_event_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetEvent_Ljava_lang_String_Handler ()
		{
			if (cb_event_Ljava_lang_String_ == null)
				cb_event_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Event_Ljava_lang_String_);
			return cb_event_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string handle to a managed string before forwarding it to the
		/// managed Event overload that takes one argument.
		/// </summary>
		static void n_Event_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Event (p0);
		}
#pragma warning restore 0169

		IntPtr id_event_Ljava_lang_String_;
		/// <summary>
		/// The overload that takes only a string. Its method ID is cached separately from the map
		/// overload, because JNI identifies each overload by its own descriptor.
		/// </summary>
		public unsafe void Event (string p0)
		{
			if (id_event_Ljava_lang_String_ == IntPtr.Zero)
				id_event_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "event", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_event_Ljava_lang_String_, __args);
			// The string is freed only after CallVoidMethod returns, since Java can read it for
			// the whole duration of the call.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_event_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetEvent_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_event_Ljava_lang_String_Ljava_util_Map_ == null)
				cb_event_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Event_Ljava_lang_String_Ljava_util_Map_);
			return cb_event_Ljava_lang_String_Ljava_util_Map_;
		}

		/// <summary>
		/// The map handle becomes a managed dictionary with string keys and values. The Java
		/// reference is borrowed, not owned.
		/// </summary>
		static void n_Event_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, string> p1 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Event (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_event_Ljava_lang_String_Ljava_util_Map_;
		/// <summary>
		/// Example: Event(name, {"level":"3"}) converts the name into a Java string and the
		/// dictionary into a Java map, passes both, then deletes both local references.
		/// </summary>
		public unsafe void Event (string p0, global::System.Collections.Generic.IDictionary<string, string> p1)
		{
			if (id_event_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_event_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "event", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// ToLocalJniHandle produces a local reference to a Java map built from p1. This method
			// owns it and releases it after the call.
			IntPtr native_p1 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_event_Ljava_lang_String_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			// Both references created above are released once Java returns, and neither is needed
			// after that point.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_flushToDisk;
#pragma warning disable 0169
		static Delegate GetFlushToDiskHandler ()
		{
			if (cb_flushToDisk == null)
				cb_flushToDisk = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_FlushToDisk);
			return cb_flushToDisk;
		}

		static void n_FlushToDisk (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FlushToDisk ();
		}
#pragma warning restore 0169

		IntPtr id_flushToDisk;
		/// <summary>
		/// Takes no arguments and returns nothing, so the call uses the CallVoidMethod overload
		/// without an argument array.
		/// </summary>
		public unsafe void FlushToDisk ()
		{
			if (id_flushToDisk == IntPtr.Zero)
				id_flushToDisk = JNIEnv.GetMethodID (class_ref, "flushToDisk", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_flushToDisk);
		}

		static Delegate cb_getAppStoreURLForApp_I;
#pragma warning disable 0169
		static Delegate GetGetAppStoreURLForApp_IHandler ()
		{
			if (cb_getAppStoreURLForApp_I == null)
				cb_getAppStoreURLForApp_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetAppStoreURLForApp_I);
			return cb_getAppStoreURLForApp_I;
		}

		/// <summary>
		/// The int arrives as a plain value. The managed string result becomes a new local
		/// reference that is returned to Java.
		/// </summary>
		static IntPtr n_GetAppStoreURLForApp_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetAppStoreURLForApp (p0));
		}
#pragma warning restore 0169

		IntPtr id_getAppStoreURLForApp_I;
		/// <summary>
		/// An int fits into a JValue directly, so there is nothing to create or delete for it. The
		/// string result is converted, and its reference is freed by GetString.
		/// </summary>
		public unsafe string GetAppStoreURLForApp (int p0)
		{
			if (id_getAppStoreURLForApp_I == IntPtr.Zero)
				id_getAppStoreURLForApp_I = JNIEnv.GetMethodID (class_ref, "getAppStoreURLForApp", "(I)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getAppStoreURLForApp_I, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
#pragma warning disable 0169
		static Delegate GetGetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
		{
			if (cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
				cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
			return cb_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		}

		static IntPtr n_GetMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Converts the managed list result back into a Java list local reference, which is
			// handed to the Java caller.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.ToLocalJniHandle (__this.GetMessageCenterCampaigns (p0));
		}
#pragma warning restore 0169

		IntPtr id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
		/// <summary>
		/// The overload of the MessageCenterCampaigns property that takes an orientation argument.
		/// It has its own cached ID because its descriptor differs from the getter's.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> GetMessageCenterCampaigns (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation p0)
		{
			if (id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == IntPtr.Zero)
				id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNIEnv.GetMethodID (class_ref, "getMessageCenterCampaigns", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			// A null orientation is sent as a Java null. Otherwise the orientation's existing
			// handle is passed unchanged.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Ownership of the returned list reference passes to the managed list wrapper.
			return global::Android.Runtime.JavaList<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getMessageCenterCampaigns_Lcom_evdemex_sdk_messaging_EvdemexOrientation_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_;
#pragma warning disable 0169
		static Delegate GetGetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_Handler ()
		{
			if (cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ == null)
				cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_);
			return cb_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_;
		}

		static void n_GetUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetUserResources (p0);
		}
#pragma warning restore 0169

		IntPtr id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_;
		/// <summary>
		/// Returns nothing. The listener's handle is given to Java unchanged, and a null listener
		/// is passed as a Java null.
		/// </summary>
		public unsafe void GetUserResources (global::Com.Evdemex.Sdk.IEvdemexUserResourcesListener p0)
		{
			if (id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ == IntPtr.Zero)
				id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_ = JNIEnv.GetMethodID (class_ref, "getUserResources", "(Lcom/evdemex/sdk/EvdemexUserResourcesListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_getUserResources_Lcom_evdemex_sdk_EvdemexUserResourcesListener_, __args);
		}

		static Delegate cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_;
#pragma warning disable 0169
		static Delegate GetGetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_Handler ()
		{
			if (cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ == null)
				cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_);
			return cb_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_;
		}

		static void n_GetUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetUserResourcesDiff (p0);
		}
#pragma warning restore 0169

		IntPtr id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_;
		/// <summary>
		/// Same marshaling as GetUserResources, with a different listener type and Java method
		/// name.
		/// </summary>
		public unsafe void GetUserResourcesDiff (global::Com.Evdemex.Sdk.IEvdemexUserResourcesDiffListener p0)
		{
			if (id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ == IntPtr.Zero)
				id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_ = JNIEnv.GetMethodID (class_ref, "getUserResourcesDiff", "(Lcom/evdemex/sdk/EvdemexUserResourcesDiffListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_getUserResourcesDiff_Lcom_evdemex_sdk_EvdemexUserResourcesDiffListener_, __args);
		}

		static Delegate cb_handleDeeplink_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetHandleDeeplink_Landroid_os_Bundle_Handler ()
		{
			if (cb_handleDeeplink_Landroid_os_Bundle_ == null)
				cb_handleDeeplink_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HandleDeeplink_Landroid_os_Bundle_);
			return cb_handleDeeplink_Landroid_os_Bundle_;
		}

		static void n_HandleDeeplink_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HandleDeeplink (p0);
		}
#pragma warning restore 0169

		IntPtr id_handleDeeplink_Landroid_os_Bundle_;
		/// <summary>
		/// Forwards the Bundle's existing handle, so Java receives a reference to the same object
		/// the caller holds rather than a converted copy.
		/// </summary>
		public unsafe void HandleDeeplink (global::Android.OS.Bundle p0)
		{
			if (id_handleDeeplink_Landroid_os_Bundle_ == IntPtr.Zero)
				id_handleDeeplink_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "handleDeeplink", "(Landroid/os/Bundle;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_handleDeeplink_Landroid_os_Bundle_, __args);
		}

		static Delegate cb_handleDeferredDeeplink_Landroid_os_Bundle_;
#pragma warning disable 0169
		static Delegate GetHandleDeferredDeeplink_Landroid_os_Bundle_Handler ()
		{
			if (cb_handleDeferredDeeplink_Landroid_os_Bundle_ == null)
				cb_handleDeferredDeeplink_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HandleDeferredDeeplink_Landroid_os_Bundle_);
			return cb_handleDeferredDeeplink_Landroid_os_Bundle_;
		}

		static void n_HandleDeferredDeeplink_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HandleDeferredDeeplink (p0);
		}
#pragma warning restore 0169

		IntPtr id_handleDeferredDeeplink_Landroid_os_Bundle_;
		/// <summary>
		/// Marshaled exactly like HandleDeeplink, but it calls the Java method for the deferred
		/// variant.
		/// </summary>
		public unsafe void HandleDeferredDeeplink (global::Android.OS.Bundle p0)
		{
			if (id_handleDeferredDeeplink_Landroid_os_Bundle_ == IntPtr.Zero)
				id_handleDeferredDeeplink_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "handleDeferredDeeplink", "(Landroid/os/Bundle;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_handleDeferredDeeplink_Landroid_os_Bundle_, __args);
		}

		static Delegate cb_iap_ILjava_lang_String_DLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetIap_ILjava_lang_String_DLjava_lang_String_Handler ()
		{
			if (cb_iap_ILjava_lang_String_DLjava_lang_String_ == null)
				cb_iap_ILjava_lang_String_DLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILDL_V) n_Iap_ILjava_lang_String_DLjava_lang_String_);
			return cb_iap_ILjava_lang_String_DLjava_lang_String_;
		}

		/// <summary>
		/// The two string handles are converted while the int and the double arrive as plain
		/// values. All handles are borrowed from the call frame.
		/// </summary>
		static void n_Iap_ILjava_lang_String_DLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, double p2, IntPtr native_p3)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			__this.Iap (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_iap_ILjava_lang_String_DLjava_lang_String_;
		/// <summary>
		/// Example: Iap(1, "sku", 0.99, "USD") fills four JValue slots in the descriptor's order of
		/// int, String, double, String. Only the two strings create local references.
		/// </summary>
		public unsafe void Iap (int p0, string p1, double p2, string p3)
		{
			if (id_iap_ILjava_lang_String_DLjava_lang_String_ == IntPtr.Zero)
				id_iap_ILjava_lang_String_DLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "iap", "(ILjava/lang/String;DLjava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			// Slot order must match the descriptor, because each JValue is read as the type that
			// the descriptor gives for that position.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (native_p3);
			JNIEnv.CallVoidMethod (Handle, id_iap_ILjava_lang_String_DLjava_lang_String_, __args);
			// Both string references are deleted after the call. The primitive values need no
			// cleanup.
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p3);
		}

		static Delegate cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_;
#pragma warning disable 0169
		static Delegate GetIap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_Handler ()
		{
			if (cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ == null)
				cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILDLL_V) n_Iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_);
			return cb_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_;
		}

		static void n_Iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, double p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			// The rewards argument is resolved to its managed wrapper without taking ownership,
			// like the strings before it.
			global::Com.Evdemex.Sdk.EvdemexIAPRewards p4 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexIAPRewards> (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.Iap (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		IntPtr id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_;
		/// <summary>
		/// The five-argument overload. It adds a rewards object that is passed by its own handle,
		/// so it needs no deletion, unlike the two strings.
		/// </summary>
		public unsafe void Iap (int p0, string p1, double p2, string p3, global::Com.Evdemex.Sdk.EvdemexIAPRewards p4)
		{
			if (id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ == IntPtr.Zero)
				id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_ = JNIEnv.GetMethodID (class_ref, "iap", "(ILjava/lang/String;DLjava/lang/String;Lcom/evdemex/sdk/EvdemexIAPRewards;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (native_p3);
			// A null rewards object becomes a Java null.
			__args [4] = new JValue (p4 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
			JNIEnv.CallVoidMethod (Handle, id_iap_ILjava_lang_String_DLjava_lang_String_Lcom_evdemex_sdk_EvdemexIAPRewards_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p3);
		}

		static Delegate cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_;
#pragma warning disable 0169
		static Delegate GetIdentify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_Handler ()
		{
			if (cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ == null)
				cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_);
			return cb_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_;
		}

		static void n_Identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.IEvdemexIdentityResponse p1 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexIdentityResponse> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Identify (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_;
		/// <summary>
		/// Mixes an owned local reference with a borrowed handle: the string is deleted after the
		/// call, while the response object's handle is left alone.
		/// </summary>
		public unsafe void Identify (string p0, global::Com.Evdemex.Sdk.IEvdemexIdentityResponse p1)
		{
			if (id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ == IntPtr.Zero)
				id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_ = JNIEnv.GetMethodID (class_ref, "identify", "(Ljava/lang/String;Lcom/evdemex/sdk/EvdemexIdentityResponse;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// A null response object is sent as a Java null. A non-null one must derive from
			// Java.Lang.Object.
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_identify_Ljava_lang_String_Lcom_evdemex_sdk_EvdemexIdentityResponse_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
#pragma warning disable 0169
		static Delegate GetMessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_Handler ()
		{
			if (cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == null)
				cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_MessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_);
			return cb_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		}

		static void n_MessageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MessageWasShownToUser (p0);
		}
#pragma warning restore 0169

		IntPtr id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_;
		/// <summary>
		/// One object argument passed by handle, with null becoming a Java null, and no references
		/// to clean up.
		/// </summary>
		public unsafe void MessageWasShownToUser (global::Com.Evdemex.Sdk.Messaging.EvdemexMessageFormat p0)
		{
			if (id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ == IntPtr.Zero)
				id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_ = JNIEnv.GetMethodID (class_ref, "messageWasShownToUser", "(Lcom/evdemex/sdk/messaging/EvdemexMessageFormat;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_messageWasShownToUser_Lcom_evdemex_sdk_messaging_EvdemexMessageFormat_, __args);
		}

		static Delegate cb_purchase_Ljava_lang_String_Ljava_lang_String_II;
#pragma warning disable 0169
		static Delegate GetPurchase_Ljava_lang_String_Ljava_lang_String_IIHandler ()
		{
			if (cb_purchase_Ljava_lang_String_Ljava_lang_String_II == null)
				cb_purchase_Ljava_lang_String_Ljava_lang_String_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_Purchase_Ljava_lang_String_Ljava_lang_String_II);
			return cb_purchase_Ljava_lang_String_Ljava_lang_String_II;
		}

		/// <summary>
		/// Both string handles are borrowed and converted, and the two ints pass through unchanged.
		/// </summary>
		static void n_Purchase_Ljava_lang_String_Ljava_lang_String_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, int p3)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Purchase (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_purchase_Ljava_lang_String_Ljava_lang_String_II;
		/// <summary>
		/// Two strings then two ints, matching "(Ljava/lang/String;Ljava/lang/String;II)V". Both
		/// strings are freed after the call.
		/// </summary>
		public unsafe void Purchase (string p0, string p1, int p2, int p3)
		{
			if (id_purchase_Ljava_lang_String_Ljava_lang_String_II == IntPtr.Zero)
				id_purchase_Ljava_lang_String_Ljava_lang_String_II = JNIEnv.GetMethodID (class_ref, "purchase", "(Ljava/lang/String;Ljava/lang/String;II)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod (Handle, id_purchase_Ljava_lang_String_Ljava_lang_String_II, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_refreshCampaignsAndResources;
#pragma warning disable 0169
		static Delegate GetRefreshCampaignsAndResourcesHandler ()
		{
			if (cb_refreshCampaignsAndResources == null)
				cb_refreshCampaignsAndResources = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RefreshCampaignsAndResources);
			return cb_refreshCampaignsAndResources;
		}

		static void n_RefreshCampaignsAndResources (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RefreshCampaignsAndResources ();
		}
#pragma warning restore 0169

		IntPtr id_refreshCampaignsAndResources;
		/// <summary>
		/// Takes no arguments and returns nothing. Only the method ID lookup happens before the
		/// call.
		/// </summary>
		public unsafe void RefreshCampaignsAndResources ()
		{
			if (id_refreshCampaignsAndResources == IntPtr.Zero)
				id_refreshCampaignsAndResources = JNIEnv.GetMethodID (class_ref, "refreshCampaignsAndResources", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_refreshCampaignsAndResources);
		}

		static Delegate cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
#pragma warning disable 0169
		static Delegate GetRemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Handler ()
		{
			if (cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == null)
				cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_);
			return cb_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		}

		static void n_RemoveMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveMessageCenterCampaign (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		/// <summary>
		/// The campaign is passed by its own handle, with null as a Java null, so nothing needs
		/// releasing afterwards.
		/// </summary>
		public unsafe void RemoveMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0)
		{
			if (id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == IntPtr.Zero)
				id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNIEnv.GetMethodID (class_ref, "removeMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_removeMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_, __args);
		}

		static Delegate cb_sendQueuedEvents;
#pragma warning disable 0169
		static Delegate GetSendQueuedEventsHandler ()
		{
			if (cb_sendQueuedEvents == null)
				cb_sendQueuedEvents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SendQueuedEvents);
			return cb_sendQueuedEvents;
		}

		static void n_SendQueuedEvents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SendQueuedEvents ();
		}
#pragma warning restore 0169

		IntPtr id_sendQueuedEvents;
		/// <summary>
		/// A void call with no arguments, using the same lazy ID lookup as the other members.
		/// </summary>
		public unsafe void SendQueuedEvents ()
		{
			if (id_sendQueuedEvents == IntPtr.Zero)
				id_sendQueuedEvents = JNIEnv.GetMethodID (class_ref, "sendQueuedEvents", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_sendQueuedEvents);
		}

		static Delegate cb_sessionEnd;
#pragma warning disable 0169
		static Delegate GetSessionEndHandler ()
		{
			if (cb_sessionEnd == null)
				cb_sessionEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SessionEnd);
			return cb_sessionEnd;
		}

		static void n_SessionEnd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SessionEnd ();
		}
#pragma warning restore 0169

		IntPtr id_sessionEnd;
		/// <summary>
		/// A void call with no arguments. It is independent of SessionStart here; the wrapper does
		/// not enforce any order between them.
		/// </summary>
		public unsafe void SessionEnd ()
		{
			if (id_sessionEnd == IntPtr.Zero)
				id_sessionEnd = JNIEnv.GetMethodID (class_ref, "sessionEnd", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_sessionEnd);
		}

		static Delegate cb_sessionStart;
#pragma warning disable 0169
		static Delegate GetSessionStartHandler ()
		{
			if (cb_sessionStart == null)
				cb_sessionStart = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SessionStart);
			return cb_sessionStart;
		}

		static void n_SessionStart (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SessionStart ();
		}
#pragma warning restore 0169

		IntPtr id_sessionStart;
		/// <summary>
		/// A void call with no arguments. Nothing in this class tracks whether a session is open.
		/// </summary>
		public unsafe void SessionStart ()
		{
			if (id_sessionStart == IntPtr.Zero)
				id_sessionStart = JNIEnv.GetMethodID (class_ref, "sessionStart", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_sessionStart);
		}

		static Delegate cb_setCustomPayloadForConversationInput_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetSetCustomPayloadForConversationInput_Ljava_util_Map_Handler ()
		{
			if (cb_setCustomPayloadForConversationInput_Ljava_util_Map_ == null)
				cb_setCustomPayloadForConversationInput_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCustomPayloadForConversationInput_Ljava_util_Map_);
			return cb_setCustomPayloadForConversationInput_Ljava_util_Map_;
		}

		static void n_SetCustomPayloadForConversationInput_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Uses the non-generic JavaDictionary because the managed parameter is a non-generic
			// IDictionary, so keys and values come back untyped.
			global::System.Collections.IDictionary p0 = global::Android.Runtime.JavaDictionary.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCustomPayloadForConversationInput (p0);
		}
#pragma warning restore 0169

		IntPtr id_setCustomPayloadForConversationInput_Ljava_util_Map_;
		/// <summary>
		/// The keys and values of p0 are converted by the non-generic JavaDictionary, so their
		/// types are not fixed by the signature. The resulting map reference is freed after the
		/// call.
		/// </summary>
		public unsafe void SetCustomPayloadForConversationInput (global::System.Collections.IDictionary p0)
		{
			if (id_setCustomPayloadForConversationInput_Ljava_util_Map_ == IntPtr.Zero)
				id_setCustomPayloadForConversationInput_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "setCustomPayloadForConversationInput", "(Ljava/util/Map;)V");
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setCustomPayloadForConversationInput_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_setLanguage_Ljava_util_Locale_;
#pragma warning disable 0169
		static Delegate GetSetLanguage_Ljava_util_Locale_Handler ()
		{
			if (cb_setLanguage_Ljava_util_Locale_ == null)
				cb_setLanguage_Ljava_util_Locale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLanguage_Ljava_util_Locale_);
			return cb_setLanguage_Ljava_util_Locale_;
		}

		static void n_SetLanguage_Ljava_util_Locale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Locale p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Locale> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLanguage (p0);
		}
#pragma warning restore 0169

		IntPtr id_setLanguage_Ljava_util_Locale_;
		/// <summary>
		/// Takes a Locale wrapper and passes its handle directly, so the language string that
		/// Language returns is not what is sent here.
		/// </summary>
		public unsafe void SetLanguage (global::Java.Util.Locale p0)
		{
			if (id_setLanguage_Ljava_util_Locale_ == IntPtr.Zero)
				id_setLanguage_Ljava_util_Locale_ = JNIEnv.GetMethodID (class_ref, "setLanguage", "(Ljava/util/Locale;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_setLanguage_Ljava_util_Locale_, __args);
		}

		static Delegate cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_;
#pragma warning disable 0169
		static Delegate GetSetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_Handler ()
		{
			if (cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ == null)
				cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_);
			return cb_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_;
		}

		static void n_SetMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMessageListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_;
		/// <summary>
		/// Exposed only as a method. Unlike the button listeners there is no matching getter, so
		/// the current message listener cannot be read back through this wrapper.
		/// </summary>
		public unsafe void SetMessageListener (global::Com.Evdemex.Sdk.Messaging.IEvdemexMessageListener p0)
		{
			if (id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ == IntPtr.Zero)
				id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_ = JNIEnv.GetMethodID (class_ref, "setMessageListener", "(Lcom/evdemex/sdk/messaging/EvdemexMessageListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_setMessageListener_Lcom_evdemex_sdk_messaging_EvdemexMessageListener_, __args);
		}

		static Delegate cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_;
#pragma warning disable 0169
		static Delegate GetSetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_Handler ()
		{
			if (cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ == null)
				cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_);
			return cb_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_;
		}

		static void n_SetResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.IEvdemexResourcesListener p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexResourcesListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetResourcesListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_;
		/// <summary>
		/// Same shape as SetMessageListener: a write-only listener that is passed by handle, with
		/// null passed as a Java null.
		/// </summary>
		public unsafe void SetResourcesListener (global::Com.Evdemex.Sdk.IEvdemexResourcesListener p0)
		{
			if (id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ == IntPtr.Zero)
				id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_ = JNIEnv.GetMethodID (class_ref, "setResourcesListener", "(Lcom/evdemex/sdk/EvdemexResourcesListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_setResourcesListener_Lcom_evdemex_sdk_EvdemexResourcesListener_, __args);
		}

		static Delegate cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
#pragma warning disable 0169
		static Delegate GetShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_Handler ()
		{
			if (cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == null)
				cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_ShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_);
			return cb_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		}

		/// <summary>
		/// The managed bool result is returned to Java directly, with no reference to manage.
		/// </summary>
		static bool n_ShowMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0 = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.ShowMessageCenterCampaign (p0);
		}
#pragma warning restore 0169

		IntPtr id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_;
		/// <summary>
		/// Returns the Java boolean result. The campaign is passed by handle, and a null campaign
		/// is passed as a Java null.
		/// </summary>
		public unsafe bool ShowMessageCenterCampaign (global::Com.Evdemex.Sdk.Messaging.EvdemexBaseCampaign p0)
		{
			if (id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ == IntPtr.Zero)
				id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_ = JNIEnv.GetMethodID (class_ref, "showMessageCenterCampaign", "(Lcom/evdemex/sdk/messaging/EvdemexBaseCampaign;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			return JNIEnv.CallBooleanMethod (Handle, id_showMessageCenterCampaign_Lcom_evdemex_sdk_messaging_EvdemexBaseCampaign_, __args);
		}

		static Delegate cb_shutdown;
#pragma warning disable 0169
		static Delegate GetShutdownHandler ()
		{
			if (cb_shutdown == null)
				cb_shutdown = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Shutdown);
			return cb_shutdown;
		}

		static void n_Shutdown (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Shutdown ();
		}
#pragma warning restore 0169

		IntPtr id_shutdown;
		/// <summary>
		/// A void call with no arguments. This Java-side call leaves class_ref and the cached IDs
		/// in place; those are released only by Dispose.
		/// </summary>
		public unsafe void Shutdown ()
		{
			if (id_shutdown == IntPtr.Zero)
				id_shutdown = JNIEnv.GetMethodID (class_ref, "shutdown", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_shutdown);
		}

		static Delegate cb_start_Landroid_app_Activity_;
#pragma warning disable 0169
		static Delegate GetStart_Landroid_app_Activity_Handler ()
		{
			if (cb_start_Landroid_app_Activity_ == null)
				cb_start_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Start_Landroid_app_Activity_);
			return cb_start_Landroid_app_Activity_;
		}

		static void n_Start_Landroid_app_Activity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Start (p0);
		}
#pragma warning restore 0169

		IntPtr id_start_Landroid_app_Activity_;
		/// <summary>
		/// The one-argument overload. The activity's handle is passed unchanged, and a null
		/// activity becomes a Java null.
		/// </summary>
		public unsafe void Start (global::Android.App.Activity p0)
		{
			if (id_start_Landroid_app_Activity_ == IntPtr.Zero)
				id_start_Landroid_app_Activity_ = JNIEnv.GetMethodID (class_ref, "start", "(Landroid/app/Activity;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_start_Landroid_app_Activity_, __args);
		}

		static Delegate cb_start_Landroid_app_Activity_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetStart_Landroid_app_Activity_Ljava_lang_String_Handler ()
		{
			if (cb_start_Landroid_app_Activity_Ljava_lang_String_ == null)
				cb_start_Landroid_app_Activity_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Start_Landroid_app_Activity_Ljava_lang_String_);
			return cb_start_Landroid_app_Activity_Ljava_lang_String_;
		}

		static void n_Start_Landroid_app_Activity_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Start (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_start_Landroid_app_Activity_Ljava_lang_String_;
		/// <summary>
		/// The two-argument overload with its own cached ID, because its descriptor differs. Only
		/// the string creates a local reference that must be freed.
		/// </summary>
		public unsafe void Start (global::Android.App.Activity p0, string p1)
		{
			if (id_start_Landroid_app_Activity_Ljava_lang_String_ == IntPtr.Zero)
				id_start_Landroid_app_Activity_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "start", "(Landroid/app/Activity;Ljava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_start_Landroid_app_Activity_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_userUpdate_Ljava_lang_String_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetUserUpdate_Ljava_lang_String_Ljava_util_Date_Handler ()
		{
			if (cb_userUpdate_Ljava_lang_String_Ljava_util_Date_ == null)
				cb_userUpdate_Ljava_lang_String_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_UserUpdate_Ljava_lang_String_Ljava_util_Date_);
			return cb_userUpdate_Ljava_lang_String_Ljava_util_Date_;
		}

		static void n_UserUpdate_Ljava_lang_String_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date p1 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.UserUpdate (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_userUpdate_Ljava_lang_String_Ljava_util_Date_;
		/// <summary>
		/// Example: UserUpdate(s, date) sends a new Java string together with the Date's own
		/// handle. Only the string is deleted afterwards.
		/// </summary>
		public unsafe void UserUpdate (string p0, global::Java.Util.Date p1)
		{
			if (id_userUpdate_Ljava_lang_String_Ljava_util_Date_ == IntPtr.Zero)
				id_userUpdate_Ljava_lang_String_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "userUpdate", "(Ljava/lang/String;Ljava/util/Date;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_userUpdate_Ljava_lang_String_Ljava_util_Date_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_userUpdate_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetUserUpdate_Ljava_util_Map_Handler ()
		{
			if (cb_userUpdate_Ljava_util_Map_ == null)
				cb_userUpdate_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UserUpdate_Ljava_util_Map_);
			return cb_userUpdate_Ljava_util_Map_;
		}

		static void n_UserUpdate_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evdemex.Sdk.IEvdemexBase __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.IEvdemexBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java map is read into a managed string dictionary without taking ownership of
			// its reference.
			global::System.Collections.Generic.IDictionary<string, string> p0 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UserUpdate (p0);
		}
#pragma warning restore 0169

		IntPtr id_userUpdate_Ljava_util_Map_;
		/// <summary>
		/// The map overload. The dictionary is converted into a new Java map, passed, then freed,
		/// and a separate cached ID distinguishes it from the string-and-date overload.
		/// </summary>
		public unsafe void UserUpdate (global::System.Collections.Generic.IDictionary<string, string> p0)
		{
			if (id_userUpdate_Ljava_util_Map_ == IntPtr.Zero)
				id_userUpdate_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "userUpdate", "(Ljava/util/Map;)V");
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_userUpdate_Ljava_util_Map_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}
	}
}
