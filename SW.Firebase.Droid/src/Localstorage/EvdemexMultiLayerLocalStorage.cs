/*
 * Exposes a Java local-storage class to .NET over JNI: each public member turns its managed
 * arguments into JNI values, calls the Java method named by its name-and-signature key through the
 * shared _members table, and turns the result back into a managed string, wrapper object or
 * primitive. Every virtual member also has a static handler getter and an n_ callback, so a
 * managed subclass that overrides it can receive calls made from Java. Each handler builds its
 * delegate lazily and caches it in a cb_ field. Java strings created for arguments are deleted in
 * finally blocks, and object arguments are held with GC.KeepAlive until the Java call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Localstorage {
	/// <java-name>
	/// com/evdemex/sdk/localstorage/EvdemexMultiLayerLocalStorage
	/// </java-name>
	[global::Android.Runtime.Register ("com/evdemex/sdk/localstorage/EvdemexMultiLayerLocalStorage", DoNotGenerateAcw=true)]
	public class EvdemexMultiLayerLocalStorage : global::Java.Lang.Object {
		/// <summary>
		/// Cached callback delegates, one for each overridable Java method below. Each field stays
		/// null until its matching handler getter first runs. After that it holds the wrapper
		/// around the corresponding n_ method, so the wrapper is built once and reused for every
		/// later registration.
		/// </summary>
		static Delegate cb_getNotificationsAuthenticated;
		static Delegate cb_getPrimaryStorage;
		static Delegate cb_getSecondaryStorage;
		static Delegate cb_setSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_;
		static Delegate cb_addEvent_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_deleteNotificationsAuthenticated;
		static Delegate cb_deleteUser_Ljava_lang_String_;
		static Delegate cb_flush;
		static Delegate cb_getCacheEntry_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_getCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_;
		static Delegate cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_getUserByExternalUserId_Ljava_lang_String_;
		static Delegate cb_getUserByEvdemexUserId_Ljava_lang_String_;
		static Delegate cb_saveNotificationAuthenticated_I;
		static Delegate cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_;
		static Delegate cb_setAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		/// <java-name>
		/// EVENT_LOCK
		/// </java-name>
		[global::Android.Runtime.Register ("EVENT_LOCK")]
		public static global::Java.Lang.Object EventLock {
			// The static Java field is read again on every access; the result is not cached on the
			// managed side.
			get {
				// The "EVENT_LOCK.Ljava/lang/Object;" key must match the Java field's name and
				// type exactly. TransferLocalRef hands the local reference returned by the field
				// read to the new wrapper, which becomes responsible for releasing it.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(_members.StaticFields.GetObjectValue ("EVENT_LOCK.Ljava/lang/Object;").Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <java-name>
		/// NOTIFICATIONS_AUTHENICATED_MAX_ROWS
		/// </java-name>
		[global::Android.Runtime.Register ("NOTIFICATIONS_AUTHENICATED_MAX_ROWS")]
		protected int NotificationsAuthenicatedMaxRows {
			// Reads the Java instance field directly by its name and JNI type; "I" selects a Java
			// int, which maps to a C# int with no conversion.
			get {
				return _members.InstanceFields.GetInt32Value ("NOTIFICATIONS_AUTHENICATED_MAX_ROWS.I", this);
			}
			// Writes straight into the Java field. No Java method runs, so nothing on the Java
			// side is told about the change.
			set {
				_members.InstanceFields.SetValue ("NOTIFICATIONS_AUTHENICATED_MAX_ROWS.I", this, value);
			}
		}
		/// <summary>
		/// The JNI class reference for this binding's Java class, taken from the shared peer-member
		/// table. It hides the inherited member of the same name so that lookups on this type
		/// resolve to this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}
		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. The transfer argument
		/// decides whether the new wrapper takes over the incoming reference or leaves it with the
		/// caller.
		/// </summary>
		protected EvdemexMultiLayerLocalStorage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "(Lcom/evdemex/sdk/localstorage/LocalStorage;)V", "")]
		public unsafe EvdemexMultiLayerLocalStorage (global::Com.Evdemex.Sdk.Localstorage.ILocalStorage primaryStorage) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle at this point means a Java peer is already attached to this
			// instance. In that case the constructor returns without creating a second Java
			// object, which would otherwise replace the attached peer.
			if (Handle != IntPtr.Zero)
				return;
			try {
				// A single-slot argument array lives on the stack. A null primaryStorage becomes a
				// null Java reference. A non-null value is cast to Java.Lang.Object, so an
				// ILocalStorage implementation that is not a Java object throws
				// InvalidCastException at this point.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((primaryStorage == null) ? IntPtr.Zero : ((global::Java.Lang.Object) primaryStorage).Handle);
				// Passing GetType() rather than this class lets a managed subclass create an
				// instance of its own Java class instead of the base Java class. The handle is set
				// before FinishCreateInstance runs the Java constructor, so Java calls made during
				// construction can already find this managed object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/evdemex/sdk/localstorage/LocalStorage;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/evdemex/sdk/localstorage/LocalStorage;)V", this, __args);
			} finally {
				// Keeps the primaryStorage wrapper reachable until the Java constructor has
				// returned. If it were collected earlier, the raw handle copied into the argument
				// array could refer to a released reference.
				global::System.GC.KeepAlive (primaryStorage);
			}
		}
		static Delegate GetGetNotificationsAuthenticatedHandler ()
		{
			// The delegate is created on first use and cached. Later calls return the same
			// instance, so this getter costs one JNI wrapper creation for the whole process.
			if (cb_getNotificationsAuthenticated == null)
				cb_getNotificationsAuthenticated = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNotificationsAuthenticated);
			return cb_getNotificationsAuthenticated;
		}
		/// <summary>
		/// Java calls this when a managed subclass overrides the getter. DoNotTransfer resolves the
		/// existing managed object for native__this without taking the caller's reference. The
		/// virtual property is then read, which dispatches to the override, and the list is
		/// returned to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetNotificationsAuthenticated (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NotificationsAuthenticated);
		}
		
		public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Integer> NotificationsAuthenticated {
			[global::Android.Runtime.Register ("getNotificationsAuthenticated", "()Ljava/util/List;", "GetGetNotificationsAuthenticatedHandler")]
			get {
				// The Java list reference is wrapped as a JavaList with TransferLocalRef, so the
				// wrapper owns the reference. The returned IList is backed by the Java list object
				// and is not a separate managed copy.
				return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getNotificationsAuthenticated.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate GetGetPrimaryStorageHandler ()
		{
			// Same lazy caching as the other handler getters, bound to the callback for
			// getPrimaryStorage.
			if (cb_getPrimaryStorage == null)
				cb_getPrimaryStorage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrimaryStorage);
			return cb_getPrimaryStorage;
		}
		static IntPtr n_GetPrimaryStorage (IntPtr jnienv, IntPtr native__this)
		{
			// The override's ILocalStorage result is converted to a fresh local reference, because
			// JNI requires the callback to return a reference that Java can own.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).PrimaryStorage);
		}
		
		public virtual unsafe global::Com.Evdemex.Sdk.Localstorage.ILocalStorage PrimaryStorage {
			[global::Android.Runtime.Register ("getPrimaryStorage", "()Lcom/evdemex/sdk/localstorage/LocalStorage;", "GetGetPrimaryStorageHandler")]
			get {
				// GetObject finds the existing managed wrapper for the returned Java object or
				// creates one that implements ILocalStorage. TransferLocalRef releases the call's
				// local reference into that wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.ILocalStorage> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPrimaryStorage.()Lcom/evdemex/sdk/localstorage/LocalStorage;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		static Delegate GetGetSecondaryStorageHandler ()
		{
			if (cb_getSecondaryStorage == null)
				cb_getSecondaryStorage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSecondaryStorage);
			return cb_getSecondaryStorage;
		}
		static IntPtr n_GetSecondaryStorage (IntPtr jnienv, IntPtr native__this)
		{
			// Mirrors the primary-storage callback for the secondary-storage getter.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SecondaryStorage);
		}
		static Delegate GetSetSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_Handler ()
		{
			if (cb_setSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_ == null)
				cb_setSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_);
			return cb_setSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_;
		}
		static void n_SetSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_secondaryStorage)
		{
			// Resolves both the target instance and the incoming storage without taking ownership
			// of either reference, because those references still belong to the Java caller.
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evdemex.Sdk.Localstorage.ILocalStorage secondaryStorage = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.ILocalStorage> (native_secondaryStorage, JniHandleOwnership.DoNotTransfer);
			// Assigning through the virtual property runs a managed override of the setter if
			// there is one.
			__this.SecondaryStorage = secondaryStorage;
		}
		
		public virtual unsafe global::Com.Evdemex.Sdk.Localstorage.ILocalStorage SecondaryStorage {
			[global::Android.Runtime.Register ("getSecondaryStorage", "()Lcom/evdemex/sdk/localstorage/LocalStorage;", "GetGetSecondaryStorageHandler")]
			get {
				// The secondary storage is read from Java on every access, so a value changed on
				// the Java side shows up at once.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.ILocalStorage> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSecondaryStorage.()Lcom/evdemex/sdk/localstorage/LocalStorage;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSecondaryStorage", "(Lcom/evdemex/sdk/localstorage/LocalStorage;)V", "GetSetSecondaryStorage_Lcom_evdemex_sdk_localstorage_LocalStorage_Handler")]
			set {
				try {
				  	JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value clears the storage by passing a null Java reference. A non-null
					// value must be a Java.Lang.Object, or the cast throws before any Java call is
					// made.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSecondaryStorage.(Lcom/evdemex/sdk/localstorage/LocalStorage;)V", this, __args);
				} finally {
					// Holds the storage wrapper alive across the Java call, for the same reason as
					// in the constructor.
					global::System.GC.KeepAlive (value);
				}
			}
		}
		static Delegate GetAddEvent_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_addEvent_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_addEvent_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_J) n_AddEvent_Ljava_lang_String_Ljava_lang_String_);
			return cb_addEvent_Ljava_lang_String_Ljava_lang_String_;
		}
		/// <summary>
		/// Converts both Java strings to managed strings without taking ownership of them. The long
		/// result of the override goes back to Java as a primitive, so it needs no reference
		/// handling.
		/// </summary>
		static long n_AddEvent_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_eventJSON)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string eventJSON = JNIEnv.GetString (native_eventJSON, JniHandleOwnership.DoNotTransfer);
			long __ret = __this.AddEvent (userId, eventJSON);
			return __ret;
		}
		
		[global::Android.Runtime.Register ("addEvent", "(Ljava/lang/String;Ljava/lang/String;)J", "GetAddEvent_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe long AddEvent (string userId, string eventJSON)
		{
			// Each NewString creates a Java local reference. The finally block deletes them even
			// when the Java method throws, so repeated calls on a thread that does not return to
			// Java do not use up that thread's local-reference table.
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_eventJSON = JNIEnv.NewString (eventJSON);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The argument order must match the Java signature
				// (Ljava/lang/String;Ljava/lang/String;)J: userId first, eventJSON second.
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_eventJSON);
				// The Java long result ("J" in the signature) comes back as a C# long and is
				// returned unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("addEvent.(Ljava/lang/String;Ljava/lang/String;)J", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_eventJSON);
			}
		}
		static Delegate GetDeleteNotificationsAuthenticatedHandler ()
		{
			if (cb_deleteNotificationsAuthenticated == null)
				cb_deleteNotificationsAuthenticated = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DeleteNotificationsAuthenticated);
			return cb_deleteNotificationsAuthenticated;
		}
		static void n_DeleteNotificationsAuthenticated (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls with no arguments, so resolving the instance and invoking the virtual
			// method is all this callback has to do.
			global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DeleteNotificationsAuthenticated ();
		}
		
		[global::Android.Runtime.Register ("deleteNotificationsAuthenticated", "()V", "GetDeleteNotificationsAuthenticatedHandler")]
		public virtual unsafe void DeleteNotificationsAuthenticated ()
		{
			// The Java method takes no parameters, so a null argument pointer is passed and no
			// local references need cleanup.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("deleteNotificationsAuthenticated.()V", this, null);
		}
		static Delegate GetDeleteUser_Ljava_lang_String_Handler ()
		{
			if (cb_deleteUser_Ljava_lang_String_ == null)
				cb_deleteUser_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteUser_Ljava_lang_String_);
			return cb_deleteUser_Ljava_lang_String_;
		}
		/// <summary>
		/// The single string argument is copied into a managed string before DeleteUser is
		/// dispatched to any override.
		/// </summary>
		static void n_DeleteUser_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUserId)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string evdemexUserId = JNIEnv.GetString (native_evdemexUserId, JniHandleOwnership.DoNotTransfer);
			__this.DeleteUser (evdemexUserId);
		}
		
		[global::Android.Runtime.Register ("deleteUser", "(Ljava/lang/String;)V", "GetDeleteUser_Ljava_lang_String_Handler")]
		public virtual unsafe void DeleteUser (string evdemexUserId)
		{
			// Only one local reference is created here, and it is released in the finally block
			// whether or not Java throws.
			IntPtr native_evdemexUserId = JNIEnv.NewString (evdemexUserId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_evdemexUserId);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("deleteUser.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_evdemexUserId);
			}
		}
		static Delegate GetFlushHandler ()
		{
			// Lazily caches the flush callback delegate, like every other handler getter in this
			// class.
			if (cb_flush == null)
				cb_flush = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Flush);
			return cb_flush;
		}
		static void n_Flush (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Flush ();
		}
		
		[global::Android.Runtime.Register ("flush", "()V", "GetFlushHandler")]
		public virtual unsafe void Flush ()
		{
			// Flush takes no arguments and returns nothing, so the call is a plain virtual void
			// invocation with a null argument pointer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("flush.()V", this, null);
		}
		static Delegate GetGetCacheEntry_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getCacheEntry_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getCacheEntry_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetCacheEntry_Ljava_lang_String_Ljava_lang_String_);
			return cb_getCacheEntry_Ljava_lang_String_Ljava_lang_String_;
		}
		static IntPtr n_GetCacheEntry_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string category = JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
			// The managed string returned by the override is turned into a new Java string
			// reference. That reference is handed to Java as the method's return value, so it is
			// not deleted here.
			return JNIEnv.NewString (__this.GetCacheEntry (userId, category));
		}
		
		[global::Android.Runtime.Register ("getCacheEntry", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetCacheEntry_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string GetCacheEntry (string userId, string category)
		{
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_category = JNIEnv.NewString (category);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_category);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getCacheEntry.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// GetString with TransferLocalRef copies the Java result into a managed string and
				// releases the returned local reference in the same step.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_category);
			}
		}
		static Delegate GetGetCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_Handler ()
		{
			if (cb_getCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_ == null)
				cb_getCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_);
			return cb_getCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_;
		}
		static IntPtr n_GetCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_n, IntPtr native_userId)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The count arrives as a boxed java.lang.Integer object, not an int, so it is resolved
			// as a wrapper object like any other reference argument.
			global::Java.Lang.Integer n = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_n, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			// The LinkedHashMap built by the override is returned to Java as a new local
			// reference.
			return JNIEnv.ToLocalJniHandle (__this.GetCombinedFirstNEvents (n, userId));
		}
		
		[global::Android.Runtime.Register ("getCombinedFirstNEvents", "(Ljava/lang/Integer;Ljava/lang/String;)Ljava/util/LinkedHashMap;", "GetGetCombinedFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Util.LinkedHashMap GetCombinedFirstNEvents (global::Java.Lang.Integer n, string userId)
		{
			IntPtr native_userId = JNIEnv.NewString (userId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The count must be passed as a Java.Lang.Integer, for example new
				// Java.Lang.Integer(10), rather than a C# int. A null n is sent to Java as a null
				// reference.
				__args [0] = new JniArgumentValue ((n == null) ? IntPtr.Zero : ((global::Java.Lang.Object) n).Handle);
				__args [1] = new JniArgumentValue (native_userId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getCombinedFirstNEvents.(Ljava/lang/Integer;Ljava/lang/String;)Ljava/util/LinkedHashMap;", this, __args);
				// The Java map is wrapped as a Java.Util.LinkedHashMap. Because it is a
				// LinkedHashMap, iteration follows the map's insertion order.
				return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedHashMap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				// The Integer is an existing wrapper and not a reference created here, so it is
				// kept alive for the call rather than deleted. Only the string's local reference
				// is freed.
				global::System.GC.KeepAlive (n);
			}
		}
		static Delegate GetGetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_);
			return cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_;
		}
		static IntPtr n_GetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_campaignId)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string campaignId = JNIEnv.GetString (native_campaignId, JniHandleOwnership.DoNotTransfer);
			// Returns the override's campaign string to Java as a new string reference.
			return JNIEnv.NewString (__this.GetOfflineCampaign (userId, campaignId));
		}
		
		[global::Android.Runtime.Register ("getOfflineCampaign", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string GetOfflineCampaign (string userId, string campaignId)
		{
			// Arguments are sent in the Java signature's order, userId then campaignId. Swapping
			// them would look up a different record without any error from the marshaling layer.
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_campaignId = JNIEnv.NewString (campaignId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_campaignId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getOfflineCampaign.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_campaignId);
			}
		}
		static Delegate GetGetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_GetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}
		/// <summary>
		/// Three strings are converted with DoNotTransfer before the call. Their order, userId,
		/// category, uniqueKey, differs from the setter below, where rawData comes before
		/// uniqueKey.
		/// </summary>
		static IntPtr n_GetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category, IntPtr native_uniqueKey)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string category = JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
			string uniqueKey = JNIEnv.GetString (native_uniqueKey, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetSecureCacheEntryForUser (userId, category, uniqueKey));
		}
		
		[global::Android.Runtime.Register ("getSecureCacheEntryForUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string GetSecureCacheEntryForUser (string userId, string category, string uniqueKey)
		{
			// Three local references are created up front and all three are released in the
			// finally block, whatever the Java method does.
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_category = JNIEnv.NewString (category);
			IntPtr native_uniqueKey = JNIEnv.NewString (uniqueKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_category);
				__args [2] = new JniArgumentValue (native_uniqueKey);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSecureCacheEntryForUser.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// The stored string is copied out of Java and its local reference is released
				// together with the argument references.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_category);
				JNIEnv.DeleteLocalRef (native_uniqueKey);
			}
		}
		static Delegate GetGetUserByExternalUserId_Ljava_lang_String_Handler ()
		{
			if (cb_getUserByExternalUserId_Ljava_lang_String_ == null)
				cb_getUserByExternalUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetUserByExternalUserId_Ljava_lang_String_);
			return cb_getUserByExternalUserId_Ljava_lang_String_;
		}
		static IntPtr n_GetUserByExternalUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_externalUserId)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string externalUserId = JNIEnv.GetString (native_externalUserId, JniHandleOwnership.DoNotTransfer);
			// The EvdemexUser returned by the override is passed back to Java as a fresh local
			// reference.
			return JNIEnv.ToLocalJniHandle (__this.GetUserByExternalUserId (externalUserId));
		}
		
		[global::Android.Runtime.Register ("getUserByExternalUserId", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", "GetGetUserByExternalUserId_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.EvdemexUser GetUserByExternalUserId (string externalUserId)
		{
			IntPtr native_externalUserId = JNIEnv.NewString (externalUserId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_externalUserId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getUserByExternalUserId.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", this, __args);
				// The Java user object is wrapped as an EvdemexUser. A managed wrapper that
				// already exists for that Java object is found instead of a second one being made.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_externalUserId);
			}
		}
		static Delegate GetGetUserByEvdemexUserId_Ljava_lang_String_Handler ()
		{
			if (cb_getUserByEvdemexUserId_Ljava_lang_String_ == null)
				cb_getUserByEvdemexUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetUserByEvdemexUserId_Ljava_lang_String_);
			return cb_getUserByEvdemexUserId_Ljava_lang_String_;
		}
		static IntPtr n_GetUserByEvdemexUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUserId)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string evdemexUserId = JNIEnv.GetString (native_evdemexUserId, JniHandleOwnership.DoNotTransfer);
			// Same shape as the external-id lookup, but it dispatches to GetUserByEvdemexUserId.
			return JNIEnv.ToLocalJniHandle (__this.GetUserByEvdemexUserId (evdemexUserId));
		}
		
		[global::Android.Runtime.Register ("getUserByEvdemexUserId", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", "GetGetUserByEvdemexUserId_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Evdemex.Sdk.EvdemexUser GetUserByEvdemexUserId (string evdemexUserId)
		{
			IntPtr native_evdemexUserId = JNIEnv.NewString (evdemexUserId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_evdemexUserId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getUserByEvdemexUserId.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", this, __args);
				// The result is wrapped with TransferLocalRef, so the returned EvdemexUser owns
				// the local reference from the call.
				return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_evdemexUserId);
			}
		}
		static Delegate GetSaveNotificationAuthenticated_IHandler ()
		{
			if (cb_saveNotificationAuthenticated_I == null)
				cb_saveNotificationAuthenticated_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SaveNotificationAuthenticated_I);
			return cb_saveNotificationAuthenticated_I;
		}
		/// <summary>
		/// The notification id arrives as a Java int and goes to the override unchanged, since
		/// primitives need no conversion.
		/// </summary>
		static void n_SaveNotificationAuthenticated_I (IntPtr jnienv, IntPtr native__this, int notificationId)
		{
			global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SaveNotificationAuthenticated (notificationId);
		}
		
		[global::Android.Runtime.Register ("saveNotificationAuthenticated", "(I)V", "GetSaveNotificationAuthenticated_IHandler")]
		public virtual unsafe void SaveNotificationAuthenticated (int notificationId)
		{
			// No Java reference is created for an int argument, so this method needs no
			// try/finally cleanup.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (notificationId);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("saveNotificationAuthenticated.(I)V", this, __args);
		}
		static Delegate GetSaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_SaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}
		/// <summary>
		/// All three strings are copied into managed strings before SaveOfflineCampaign is
		/// dispatched to any override.
		/// </summary>
		static void n_SaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_campaignId, IntPtr native_campaignData)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string campaignId = JNIEnv.GetString (native_campaignId, JniHandleOwnership.DoNotTransfer);
			string campaignData = JNIEnv.GetString (native_campaignData, JniHandleOwnership.DoNotTransfer);
			__this.SaveOfflineCampaign (userId, campaignId, campaignData);
		}
		
		[global::Android.Runtime.Register ("saveOfflineCampaign", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void SaveOfflineCampaign (string userId, string campaignId, string campaignData)
		{
			// campaignData is sent as the third argument. The order userId, campaignId,
			// campaignData must match the Java signature.
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_campaignId = JNIEnv.NewString (campaignId);
			IntPtr native_campaignData = JNIEnv.NewString (campaignData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_campaignId);
				__args [2] = new JniArgumentValue (native_campaignData);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("saveOfflineCampaign.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_campaignId);
				JNIEnv.DeleteLocalRef (native_campaignData);
			}
		}
		static Delegate GetSaveUser_Lcom_evdemex_sdk_EvdemexUser_Handler ()
		{
			if (cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_ == null)
				cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SaveUser_Lcom_evdemex_sdk_EvdemexUser_);
			return cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_;
		}
		static void n_SaveUser_Lcom_evdemex_sdk_EvdemexUser_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUser)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming user is resolved to its managed wrapper without taking the caller's
			// reference.
			global::Com.Evdemex.Sdk.EvdemexUser evdemexUser = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (native_evdemexUser, JniHandleOwnership.DoNotTransfer);
			__this.SaveUser (evdemexUser);
		}
		
		[global::Android.Runtime.Register ("saveUser", "(Lcom/evdemex/sdk/EvdemexUser;)V", "GetSaveUser_Lcom_evdemex_sdk_EvdemexUser_Handler")]
		public virtual unsafe void SaveUser (global::Com.Evdemex.Sdk.EvdemexUser evdemexUser)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null user is sent as a null Java reference. A non-null user's existing handle
				// is passed directly, with no copy of the object.
				__args [0] = new JniArgumentValue ((evdemexUser == null) ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexUser).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("saveUser.(Lcom/evdemex/sdk/EvdemexUser;)V", this, __args);
			} finally {
				// Keeps the user wrapper alive until Java has finished reading the handle passed
				// in the argument array.
				global::System.GC.KeepAlive (evdemexUser);
			}
		}
		static Delegate GetSetAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_V) n_SetAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_setAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}
		/// <summary>
		/// Four strings are converted in the order of the Java signature: userId, category,
		/// rawData, uniqueKey.
		/// </summary>
		static void n_SetAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category, IntPtr native_rawData, IntPtr native_uniqueKey)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string category = JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
			string rawData = JNIEnv.GetString (native_rawData, JniHandleOwnership.DoNotTransfer);
			string uniqueKey = JNIEnv.GetString (native_uniqueKey, JniHandleOwnership.DoNotTransfer);
			__this.SetAndFlushSecureSharedEntryForUser (userId, category, rawData, uniqueKey);
		}
		
		[global::Android.Runtime.Register ("setAndFlushSecureSharedEntryForUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetAndFlushSecureSharedEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void SetAndFlushSecureSharedEntryForUser (string userId, string category, string rawData, string uniqueKey)
		{
			// Creates four local references, one for each string. All of them are deleted in the
			// finally block, even when the Java method throws.
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_category = JNIEnv.NewString (category);
			IntPtr native_rawData = JNIEnv.NewString (rawData);
			IntPtr native_uniqueKey = JNIEnv.NewString (uniqueKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// The slot order must follow the Java signature exactly: userId, category,
				// rawData, then uniqueKey as the fourth argument. This differs from
				// GetSecureCacheEntryForUser, where uniqueKey is the third argument.
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_category);
				__args [2] = new JniArgumentValue (native_rawData);
				__args [3] = new JniArgumentValue (native_uniqueKey);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setAndFlushSecureSharedEntryForUser.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_category);
				JNIEnv.DeleteLocalRef (native_rawData);
				JNIEnv.DeleteLocalRef (native_uniqueKey);
			}
		}
		static Delegate GetSetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_SetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}
		static void n_SetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category, IntPtr native_rawData)
		{
			global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.EvdemexMultiLayerLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string category = JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
			string rawData = JNIEnv.GetString (native_rawData, JniHandleOwnership.DoNotTransfer);
			// Dispatches the three converted strings to SetCacheEntry, which runs any managed
			// override.
			__this.SetCacheEntry (userId, category, rawData);
		}
		
		[global::Android.Runtime.Register ("setCacheEntry", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void SetCacheEntry (string userId, string category, string rawData)
		{
			// Unlike the secure setter, this call takes no unique key: it sends userId, category
			// and rawData only.
			IntPtr native_userId = JNIEnv.NewString (userId);
			IntPtr native_category = JNIEnv.NewString (category);
			IntPtr native_rawData = JNIEnv.NewString (rawData);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_userId);
				__args [1] = new JniArgumentValue (native_category);
				__args [2] = new JniArgumentValue (native_rawData);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCacheEntry.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_category);
				JNIEnv.DeleteLocalRef (native_rawData);
			}
		}
		/// <summary>
		/// The shared lookup table for this Java class, keyed by the JNI class name. Every
		/// "name.signature" string used above is resolved through it. A key that does not match a
		/// Java member exactly fails at the time of the call rather than at build time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/localstorage/EvdemexMultiLayerLocalStorage", typeof (EvdemexMultiLayerLocalStorage));
	}
}
