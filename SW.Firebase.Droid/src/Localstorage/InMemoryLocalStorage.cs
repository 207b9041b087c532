/*
 * Exposes a Java local storage class to .NET as a managed peer that implements ILocalStorage,
 * covering users, per-user events, cache entries, offline campaigns and authenticated notification
 * ids. Each public virtual member turns its managed arguments into JNI values, calls the
 * same-named Java method through the shared static _members table, converts the result back, and
 * frees the temporary local references in a finally block. Calls can also run from Java into .NET:
 * each method has a static n_ callback, reached through a cached delegate whose getter is named in
 * the Register attribute, which turns raw JNI handles into managed values and calls the virtual
 * member so a managed override runs. The two protected dictionary properties read and write Java
 * instance fields directly instead of calling methods. Every lookup is keyed by the Java class
 * path given to _members and by "name.signature" strings, which must match the Java declarations
 * exactly or the lookup fails at run time.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections;
using System.Collections.Generic;

namespace Com.Evdemex.Sdk.Localstorage
{
    // Generated from InMemoryLocalStorage.java
    [global::Android.Runtime.Register ("com/evdemex/sdk/localstorage/InMemoryLocalStorage", DoNotGenerateAcw=true)]
    public partial class InMemoryLocalStorage : global::Java.Lang.Object, ILocalStorage
    {

        /// <summary>
        /// Raw JNI handle of the bound Java class, taken from the shared peer-members table rather
        /// than looked up again on each access.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the runtime the single static member table, so every instance resolves methods and
        /// fields against the same cached Java class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Java class handle the runtime compares against when deciding whether a call is on this
        /// exact bound type or on a subclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type paired with ThresholdClass; a managed subclass differs from this value,
        /// which lets the runtime tell the two cases apart.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object instead of creating one; transfer says whether this
        /// wrapper takes over the given reference or only borrows it.
        /// </summary>
        protected InMemoryLocalStorage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.evdemex.sdk.localstorage']/class[@name='InMemoryLocalStorage']/constructor[@name='InMemoryLocalStorage' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public unsafe InMemoryLocalStorage () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already bound to this instance, so creating
            // another would leave two Java objects for one managed peer.
            if (Handle != IntPtr.Zero)
                return;

            // Passing GetType() rather than the bound type lets a managed subclass get an instance
            // of its own Java peer class; "()V" selects the no-argument Java constructor.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // The new object arrives as a local reference; TransferLocalRef hands it to this
            // wrapper, so the caller must not delete it.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor only after the handle is bound, so the object being built
            // already has its managed peer attached.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        /// <summary>
        /// Delegate for the Java-to-.NET path of getNotificationsAuthenticated; null until its
        /// getter first runs, then reused for every later registration.
        /// </summary>
        static Delegate cb_getNotificationsAuthenticated;
#pragma warning disable 0169
        /// <summary>
        /// Named as the third argument of the Register attribute on NotificationsAuthenticated; it
        /// builds the delegate once and hands it to the runtime to register as a native method.
        /// </summary>
        static Delegate GetGetNotificationsAuthenticatedHandler ()
        {
            if (cb_getNotificationsAuthenticated == null)
                cb_getNotificationsAuthenticated = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNotificationsAuthenticated);
            return cb_getNotificationsAuthenticated;
        }

        /// <summary>
        /// Entry point when Java calls getNotificationsAuthenticated on an object whose managed
        /// type overrides the property; DoNotTransfer keeps the this reference owned by the Java
        /// caller.
        /// </summary>
        static IntPtr n_GetNotificationsAuthenticated (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the managed list into a new java.util.List local reference, which Java
            // takes as the method's return value.
            return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (__this.NotificationsAuthenticated);
        }
#pragma warning restore 0169

        /// <summary>
        /// Reads the Java list of notification ids through a virtual call, so a Java subclass
        /// override is honoured as well.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Integer> NotificationsAuthenticated {
            [Register ("getNotificationsAuthenticated", "()Ljava/util/List;", "GetGetNotificationsAuthenticatedHandler")]
            get {
                const string __id = "getNotificationsAuthenticated.()Ljava/util/List;";
                // The returned list reference is taken over by the JavaList wrapper; the elements
                // stay Java Integer objects rather than plain ints.
                return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of addEvent, built lazily by the getter below.
        /// </summary>
        static Delegate cb_addEvent_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetAddEvent_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_addEvent_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_addEvent_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, long>) n_AddEvent_Ljava_lang_String_Ljava_lang_String_);
            return cb_addEvent_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Java passes the two strings as borrowed references; they are copied into managed strings
        /// and the long result goes back to Java unchanged.
        /// </summary>
        static long n_AddEvent_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_eventJSON)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer leaves the string reference to the Java caller; deleting it here would
            // free a reference Java still owns.
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string eventJSON = Android.Runtime.JNIEnv.GetString (native_eventJSON, JniHandleOwnership.DoNotTransfer);
            long __ret = __this.AddEvent (userId, eventJSON);
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Stores an event JSON string for a user and returns the Java long that the Java method
        /// produces, as the "J" return type in the signature shows.
        /// </summary>
        [Register ("addEvent", "(Ljava/lang/String;Ljava/lang/String;)J", "GetAddEvent_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe long AddEvent (string userId, string eventJSON)
        {
            const string __id = "addEvent.(Ljava/lang/String;Ljava/lang/String;)J";
            // Each string becomes a new Java string local reference that must be freed after the
            // call.
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_eventJSON = JNIEnv.NewString (eventJSON);
            try {
                // The arguments live on the stack for this call only; index order must match the
                // parameter order in the JNI signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_eventJSON);
                // Virtual dispatch on the Java object, so a Java-side override of addEvent is the
                // one that runs.
                var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
                return __rm;
            } finally {
                // Freeing in finally keeps the local references from piling up in the JNI table
                // even when the Java call throws.
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_eventJSON);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of deleteNotificationsAuthenticated; the
        /// method has no arguments and no result.
        /// </summary>
        static Delegate cb_deleteNotificationsAuthenticated;
#pragma warning disable 0169
        static Delegate GetDeleteNotificationsAuthenticatedHandler ()
        {
            if (cb_deleteNotificationsAuthenticated == null)
                cb_deleteNotificationsAuthenticated = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DeleteNotificationsAuthenticated);
            return cb_deleteNotificationsAuthenticated;
        }

        /// <summary>
        /// Resolves the managed peer for the Java this and forwards the call with nothing to
        /// convert.
        /// </summary>
        static void n_DeleteNotificationsAuthenticated (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DeleteNotificationsAuthenticated ();
        }
#pragma warning restore 0169

        [Register ("deleteNotificationsAuthenticated", "()V", "GetDeleteNotificationsAuthenticatedHandler")]
        public virtual unsafe void DeleteNotificationsAuthenticated ()
        {
            // No arguments and a void result, so nothing is allocated and nothing has to be freed
            // afterwards.
            const string __id = "deleteNotificationsAuthenticated.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of deleteUser.
        /// </summary>
        static Delegate cb_deleteUser_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetDeleteUser_Ljava_lang_String_Handler ()
        {
            if (cb_deleteUser_Ljava_lang_String_ == null)
                cb_deleteUser_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DeleteUser_Ljava_lang_String_);
            return cb_deleteUser_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the borrowed user id into a managed string before calling the virtual DeleteUser.
        /// </summary>
        static void n_DeleteUser_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUserId)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string evdemexUserId = Android.Runtime.JNIEnv.GetString (native_evdemexUserId, JniHandleOwnership.DoNotTransfer);
            __this.DeleteUser (evdemexUserId);
        }
#pragma warning restore 0169

        /// <summary>
        /// Deletes a user by its id on the Java side; the single string is the only reference this
        /// call creates.
        /// </summary>
        [Register ("deleteUser", "(Ljava/lang/String;)V", "GetDeleteUser_Ljava_lang_String_Handler")]
        public virtual unsafe void DeleteUser (string evdemexUserId)
        {
            const string __id = "deleteUser.(Ljava/lang/String;)V";
            // Created before the try block, so its deletion in finally also covers a failure in
            // the call.
            IntPtr native_evdemexUserId = JNIEnv.NewString (evdemexUserId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_evdemexUserId);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_evdemexUserId);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of getCacheItem.
        /// </summary>
        static Delegate cb_getCacheItem_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetCacheItem_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_getCacheItem_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getCacheItem_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetCacheItem_Ljava_lang_String_Ljava_lang_String_);
            return cb_getCacheItem_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts both string arguments, calls the managed GetCacheItem and returns its object to
        /// Java.
        /// </summary>
        static IntPtr n_GetCacheItem_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string category = Android.Runtime.JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
            Java.Lang.Object __ret = __this.GetCacheItem (userId, category);
            // Produces a new local reference for Java to own; a null managed result is passed as a
            // null handle.
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Returns whatever Java object is cached for the user and category, typed only as
        /// Java.Lang.Object, so callers must cast or convert it themselves.
        /// </summary>
        [Register ("getCacheItem", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Object;", "GetGetCacheItem_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe global::Java.Lang.Object GetCacheItem (string userId, string category)
        {
            const string __id = "getCacheItem.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Object;";
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_category = JNIEnv.NewString (category);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_category);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // GetObject reuses an existing managed wrapper for that Java object or builds a
                // new one, and takes over the returned local reference.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_category);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of getFirstNEvents.
        /// </summary>
        static Delegate cb_getFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_Handler ()
        {
            if (cb_getFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_ == null)
                cb_getFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_);
            return cb_getFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_;
        }

        /// <summary>
        /// The count arrives as a boxed java.lang.Integer reference, not a primitive, so it is
        /// wrapped as a Java object.
        /// </summary>
        static IntPtr n_GetFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_n, IntPtr native_userId)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // A null Java Integer yields a null n here, which is passed on to the managed method
            // as it is.
            global::Java.Lang.Integer n = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_n, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            global::Java.Util.LinkedHashMap __ret = __this.GetFirstNEvents (n, userId);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Fetches events for a user as a LinkedHashMap, which keeps its entries in insertion
        /// order; n is a boxed Integer, so it may be null.
        /// </summary>
        [Register ("getFirstNEvents", "(Ljava/lang/Integer;Ljava/lang/String;)Ljava/util/LinkedHashMap;", "GetGetFirstNEvents_Ljava_lang_Integer_Ljava_lang_String_Handler")]
        public virtual unsafe global::Java.Util.LinkedHashMap GetFirstNEvents (global::Java.Lang.Integer n, string userId)
        {
            const string __id = "getFirstNEvents.(Ljava/lang/Integer;Ljava/lang/String;)Ljava/util/LinkedHashMap;";
            IntPtr native_userId = JNIEnv.NewString (userId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null n becomes a zero handle, which Java receives as null; otherwise the
                // existing Java object is passed without creating a new reference.
                __args [0] = new JniArgumentValue (n == null ? IntPtr.Zero : ((global::Java.Lang.Object) n).Handle);
                __args [1] = new JniArgumentValue (native_userId);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedHashMap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                // Keeps the managed Integer wrapper alive until the Java call has returned, so its
                // handle cannot be released while Java is still reading it.
                GC.KeepAlive (n);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of getOfflineCampaign.
        /// </summary>
        static Delegate cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_);
            return cb_getOfflineCampaign_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Takes the user id and campaign id from Java and returns the managed result as a new Java
        /// string.
        /// </summary>
        static IntPtr n_GetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_campaignId)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string campaignId = Android.Runtime.JNIEnv.GetString (native_campaignId, JniHandleOwnership.DoNotTransfer);
            string __ret = __this.GetOfflineCampaign (userId, campaignId);
            // NewString creates a fresh local reference that becomes Java's return value.
            return JNIEnv.NewString (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Reads a stored offline campaign for a user and campaign id, returned as a string.
        /// </summary>
        [Register ("getOfflineCampaign", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe string GetOfflineCampaign (string userId, string campaignId)
        {
            const string __id = "getOfflineCampaign.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_campaignId = JNIEnv.NewString (campaignId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_campaignId);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // GetString copies the Java string into a managed one and, through
                // TransferLocalRef, also frees the returned reference.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_campaignId);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of getSecureCacheEntryForUser, which takes
        /// three strings.
        /// </summary>
        static Delegate cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_getSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the user id, category and key strings in parameter order, then returns the
        /// managed result as a Java string.
        /// </summary>
        static IntPtr n_GetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category, IntPtr native_uniqueKey)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string category = Android.Runtime.JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
            string uniqueKey = Android.Runtime.JNIEnv.GetString (native_uniqueKey, JniHandleOwnership.DoNotTransfer);
            string __ret = __this.GetSecureCacheEntryForUser (userId, category, uniqueKey);
            return JNIEnv.NewString (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Reads a cache entry addressed by user id, category and unique key; it pairs with
        /// SetSecureCacheEntryForUser, which stores the entry together with a signature.
        /// </summary>
        [Register ("getSecureCacheEntryForUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe string GetSecureCacheEntryForUser (string userId, string category, string uniqueKey)
        {
            // The three string arguments are freed in finally in the same way as the single ones
            // elsewhere in this class.
            const string __id = "getSecureCacheEntryForUser.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_category = JNIEnv.NewString (category);
            IntPtr native_uniqueKey = JNIEnv.NewString (uniqueKey);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_category);
                __args [2] = new JniArgumentValue (native_uniqueKey);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_category);
                JNIEnv.DeleteLocalRef (native_uniqueKey);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of getUserByExternalUserId.
        /// </summary>
        static Delegate cb_getUserByExternalUserId_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetUserByExternalUserId_Ljava_lang_String_Handler ()
        {
            if (cb_getUserByExternalUserId_Ljava_lang_String_ == null)
                cb_getUserByExternalUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetUserByExternalUserId_Ljava_lang_String_);
            return cb_getUserByExternalUserId_Ljava_lang_String_;
        }

        /// <summary>
        /// Looks up the managed peer, calls the virtual lookup and hands the resulting user object
        /// back to Java as a local reference.
        /// </summary>
        static IntPtr n_GetUserByExternalUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_externalUserId)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string externalUserId = Android.Runtime.JNIEnv.GetString (native_externalUserId, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.EvdemexUser __ret = __this.GetUserByExternalUserId (externalUserId);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Finds a user by the external id, as opposed to GetUserByEvdemexUserId, which uses the
        /// SDK-side user id.
        /// </summary>
        [Register ("getUserByExternalUserId", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", "GetGetUserByExternalUserId_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.EvdemexUser GetUserByExternalUserId (string externalUserId)
        {
            const string __id = "getUserByExternalUserId.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;";
            IntPtr native_externalUserId = JNIEnv.NewString (externalUserId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_externalUserId);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // The returned reference is taken over by the wrapper; a null Java result gives a
                // null user.
                return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_externalUserId);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of getUserByEvdemexUserId.
        /// </summary>
        static Delegate cb_getUserByEvdemexUserId_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetUserByEvdemexUserId_Ljava_lang_String_Handler ()
        {
            if (cb_getUserByEvdemexUserId_Ljava_lang_String_ == null)
                cb_getUserByEvdemexUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetUserByEvdemexUserId_Ljava_lang_String_);
            return cb_getUserByEvdemexUserId_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the id, calls the virtual lookup and returns the user to Java as a new local
        /// reference.
        /// </summary>
        static IntPtr n_GetUserByEvdemexUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUserId)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string evdemexUserId = Android.Runtime.JNIEnv.GetString (native_evdemexUserId, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.EvdemexUser __ret = __this.GetUserByEvdemexUserId (evdemexUserId);
            return JNIEnv.ToLocalJniHandle (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Finds a user by the SDK-side user id; the id string is the one also passed to
        /// DeleteUser.
        /// </summary>
        [Register ("getUserByEvdemexUserId", "(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;", "GetGetUserByEvdemexUserId_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.EvdemexUser GetUserByEvdemexUserId (string evdemexUserId)
        {
            const string __id = "getUserByEvdemexUserId.(Ljava/lang/String;)Lcom/evdemex/sdk/EvdemexUser;";
            IntPtr native_evdemexUserId = JNIEnv.NewString (evdemexUserId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_evdemexUserId);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_evdemexUserId);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of removeEvents.
        /// </summary>
        static Delegate cb_removeEvents_Ljava_lang_String_Ljava_util_Collection_;
#pragma warning disable 0169
        static Delegate GetRemoveEvents_Ljava_lang_String_Ljava_util_Collection_Handler ()
        {
            if (cb_removeEvents_Ljava_lang_String_Ljava_util_Collection_ == null)
                cb_removeEvents_Ljava_lang_String_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveEvents_Ljava_lang_String_Ljava_util_Collection_);
            return cb_removeEvents_Ljava_lang_String_Ljava_util_Collection_;
        }

        /// <summary>
        /// The id collection arrives as a java.util.Collection reference and is wrapped, not
        /// copied, as an ICollection of Java Long.
        /// </summary>
        static void n_RemoveEvents_Ljava_lang_String_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_ids)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer leaves the collection reference to Java, so the wrapper only borrows
            // it.
            global::System.Collections.Generic.ICollection<global::Java.Lang.Long> ids = global::Android.Runtime.JavaCollection<global::Java.Lang.Long>.FromJniHandle (native_ids, JniHandleOwnership.DoNotTransfer);
            __this.RemoveEvents (userId, ids);
        }
#pragma warning restore 0169

        /// <summary>
        /// Removes the events with the given ids for a user; each id is a boxed Java Long, matching
        /// the long ids that AddEvent returns.
        /// </summary>
        [Register ("removeEvents", "(Ljava/lang/String;Ljava/util/Collection;)V", "GetRemoveEvents_Ljava_lang_String_Ljava_util_Collection_Handler")]
        public virtual unsafe void RemoveEvents (string userId, global::System.Collections.Generic.ICollection<global::Java.Lang.Long> ids)
        {
            const string __id = "removeEvents.(Ljava/lang/String;Ljava/util/Collection;)V";
            IntPtr native_userId = JNIEnv.NewString (userId);
            // Builds a Java collection local reference from the managed collection so it can be
            // passed as the second argument.
            IntPtr native_ids = global::Android.Runtime.JavaCollection<global::Java.Lang.Long>.ToLocalJniHandle (ids);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_ids);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_ids);
                // Keeps the managed collection alive until the Java call has finished, since its
                // Java form was built from it.
                GC.KeepAlive (ids);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of saveNotificationAuthenticated; "IJ" in the
        /// name means an int followed by a long.
        /// </summary>
        static Delegate cb_saveNotificationAuthenticated_IJ;
#pragma warning disable 0169
        static Delegate GetSaveNotificationAuthenticated_IJHandler ()
        {
            if (cb_saveNotificationAuthenticated_IJ == null)
                cb_saveNotificationAuthenticated_IJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, long>) n_SaveNotificationAuthenticated_IJ);
            return cb_saveNotificationAuthenticated_IJ;
        }

        /// <summary>
        /// Both values are JNI primitives, so they reach the managed method unchanged with no
        /// reference handling.
        /// </summary>
        static void n_SaveNotificationAuthenticated_IJ (IntPtr jnienv, IntPtr native__this, int notificationId, long time)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SaveNotificationAuthenticated (notificationId, time);
        }
#pragma warning restore 0169

        /// <summary>
        /// Records a notification id with a time value, both passed as primitives rather than boxed
        /// objects.
        /// </summary>
        [Register ("saveNotificationAuthenticated", "(IJ)V", "GetSaveNotificationAuthenticated_IJHandler")]
        public virtual unsafe void SaveNotificationAuthenticated (int notificationId, long time)
        {
            const string __id = "saveNotificationAuthenticated.(IJ)V";
            // With primitive arguments only, no references are created, so this method needs no
            // try or finally.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (notificationId);
            __args [1] = new JniArgumentValue (time);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of saveOfflineCampaign.
        /// </summary>
        static Delegate cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_saveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts all three borrowed strings before calling the virtual SaveOfflineCampaign.
        /// </summary>
        static void n_SaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_campaignId, IntPtr native_campaignData)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string campaignId = Android.Runtime.JNIEnv.GetString (native_campaignId, JniHandleOwnership.DoNotTransfer);
            string campaignData = Android.Runtime.JNIEnv.GetString (native_campaignData, JniHandleOwnership.DoNotTransfer);
            __this.SaveOfflineCampaign (userId, campaignId, campaignData);
        }
#pragma warning restore 0169

        /// <summary>
        /// Stores campaign data as a string under a user id and campaign id, which
        /// GetOfflineCampaign reads back with the same two keys.
        /// </summary>
        [Register ("saveOfflineCampaign", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSaveOfflineCampaign_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void SaveOfflineCampaign (string userId, string campaignId, string campaignData)
        {
            const string __id = "saveOfflineCampaign.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_campaignId = JNIEnv.NewString (campaignId);
            IntPtr native_campaignData = JNIEnv.NewString (campaignData);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_campaignId);
                __args [2] = new JniArgumentValue (native_campaignData);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_campaignId);
                JNIEnv.DeleteLocalRef (native_campaignData);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of saveUser.
        /// </summary>
        static Delegate cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_;
#pragma warning disable 0169
        static Delegate GetSaveUser_Lcom_evdemex_sdk_EvdemexUser_Handler ()
        {
            if (cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_ == null)
                cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SaveUser_Lcom_evdemex_sdk_EvdemexUser_);
            return cb_saveUser_Lcom_evdemex_sdk_EvdemexUser_;
        }

        /// <summary>
        /// Wraps the Java user object, borrowing its reference, and forwards it to the virtual
        /// SaveUser.
        /// </summary>
        static void n_SaveUser_Lcom_evdemex_sdk_EvdemexUser_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUser)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the existing managed wrapper when one is already tied to this Java object.
            global::Com.Evdemex.Sdk.EvdemexUser evdemexUser = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (native_evdemexUser, JniHandleOwnership.DoNotTransfer);
            __this.SaveUser (evdemexUser);
        }
#pragma warning restore 0169

        /// <summary>
        /// Passes a user object to Java to be stored; no new reference is created because the
        /// object already has a Java handle.
        /// </summary>
        [Register ("saveUser", "(Lcom/evdemex/sdk/EvdemexUser;)V", "GetSaveUser_Lcom_evdemex_sdk_EvdemexUser_Handler")]
        public virtual unsafe void SaveUser (global::Com.Evdemex.Sdk.EvdemexUser evdemexUser)
        {
            const string __id = "saveUser.(Lcom/evdemex/sdk/EvdemexUser;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null user becomes a zero handle, which Java receives as null.
                __args [0] = new JniArgumentValue (evdemexUser == null ? IntPtr.Zero : ((global::Java.Lang.Object) evdemexUser).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the user wrapper alive until the Java call has returned, so its handle
                // stays valid throughout.
                GC.KeepAlive (evdemexUser);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of setCacheEntry.
        /// </summary>
        static Delegate cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_setCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the user id, category and raw data strings and calls the virtual SetCacheEntry.
        /// </summary>
        static void n_SetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category, IntPtr native_rawData)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string category = Android.Runtime.JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
            string rawData = Android.Runtime.JNIEnv.GetString (native_rawData, JniHandleOwnership.DoNotTransfer);
            __this.SetCacheEntry (userId, category, rawData);
        }
#pragma warning restore 0169

        /// <summary>
        /// Stores raw string data under a user id and category, the same two keys that GetCacheItem
        /// takes.
        /// </summary>
        [Register ("setCacheEntry", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetCacheEntry_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void SetCacheEntry (string userId, string category, string rawData)
        {
            const string __id = "setCacheEntry.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_category = JNIEnv.NewString (category);
            IntPtr native_rawData = JNIEnv.NewString (rawData);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_category);
                __args [2] = new JniArgumentValue (native_rawData);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_category);
                JNIEnv.DeleteLocalRef (native_rawData);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of setSecureCacheEntryForUser, which takes
        /// four strings.
        /// </summary>
        static Delegate cb_setSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_setSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_setSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_setSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts all four borrowed strings in parameter order; mixing up the order would store
        /// the data under the wrong keys.
        /// </summary>
        static void n_SetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, IntPtr native_category, IntPtr native_rawData, IntPtr native_signature)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string userId = Android.Runtime.JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
            string category = Android.Runtime.JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer);
            string rawData = Android.Runtime.JNIEnv.GetString (native_rawData, JniHandleOwnership.DoNotTransfer);
            string signature = Android.Runtime.JNIEnv.GetString (native_signature, JniHandleOwnership.DoNotTransfer);
            __this.SetSecureCacheEntryForUser (userId, category, rawData, signature);
        }
#pragma warning restore 0169

        /// <summary>
        /// Stores raw data with a signature string for a user and category; the getter takes a
        /// unique key instead, so how the two line up is decided on the Java side.
        /// </summary>
        [Register ("setSecureCacheEntryForUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetSecureCacheEntryForUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void SetSecureCacheEntryForUser (string userId, string category, string rawData, string signature)
        {
            // Four string arguments lead to four local references, each deleted in finally.
            const string __id = "setSecureCacheEntryForUser.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
            IntPtr native_userId = JNIEnv.NewString (userId);
            IntPtr native_category = JNIEnv.NewString (category);
            IntPtr native_rawData = JNIEnv.NewString (rawData);
            IntPtr native_signature = JNIEnv.NewString (signature);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (native_category);
                __args [2] = new JniArgumentValue (native_rawData);
                __args [3] = new JniArgumentValue (native_signature);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_userId);
                JNIEnv.DeleteLocalRef (native_category);
                JNIEnv.DeleteLocalRef (native_rawData);
                JNIEnv.DeleteLocalRef (native_signature);
            }
        }

        /// <summary>
        /// Cached delegate for the Java-to-.NET path of truncateNotificationsAuthenticated.
        /// </summary>
        static Delegate cb_truncateNotificationsAuthenticated_I;
#pragma warning disable 0169
        static Delegate GetTruncateNotificationsAuthenticated_IHandler ()
        {
            if (cb_truncateNotificationsAuthenticated_I == null)
                cb_truncateNotificationsAuthenticated_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_TruncateNotificationsAuthenticated_I);
            return cb_truncateNotificationsAuthenticated_I;
        }

        /// <summary>
        /// Passes the int row count straight through to the managed method.
        /// </summary>
        static void n_TruncateNotificationsAuthenticated_I (IntPtr jnienv, IntPtr native__this, int rows)
        {
            global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.Localstorage.InMemoryLocalStorage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.TruncateNotificationsAuthenticated (rows);
        }
#pragma warning restore 0169

        /// <summary>
        /// Asks the Java side to cut the stored authenticated notifications down by row count; what
        /// counts as a row is up to the Java method.
        /// </summary>
        [Register ("truncateNotificationsAuthenticated", "(I)V", "GetTruncateNotificationsAuthenticated_IHandler")]
        public virtual unsafe void TruncateNotificationsAuthenticated (int rows)
        {
            const string __id = "truncateNotificationsAuthenticated.(I)V";
            // An int argument goes in as a primitive, so there is no reference to free.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (rows);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// Accesses the Java field itself, with no getter method involved; the id string pairs the
        /// field name with its java/util/Map type.
        /// </summary>
        [Register ("cachePerUserId")]
        protected global::System.Collections.IDictionary CachePerUserId {
            get {
                const string __id = "cachePerUserId.Ljava/util/Map;";
                // The field value arrives as a local reference that the dictionary wrapper takes
                // over; a null field gives back a null dictionary.
                return JavaDictionary.FromJniHandle(_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            // Replaces the whole Java field with a Java map built from the given dictionary.
            set {
                const string __id = "cachePerUserId.Ljava/util/Map;";
                // Builds a Java Map local reference from the managed dictionary for the
                // assignment.
                IntPtr native_value = JavaDictionary.ToLocalJniHandle (value);
                try {
                    _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
                } finally {
                    // The field now holds its own reference to the map, so the temporary local
                    // reference can be freed.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Same direct field access as CachePerUserId, here for the per-user event map.
        /// </summary>
        [Register ("eventsPerUserId")]
        protected global::System.Collections.IDictionary EventsPerUserId {
            get {
                // The field name and type in the id must match the Java declaration exactly, or
                // the field lookup fails.
                const string __id = "eventsPerUserId.Ljava/util/Map;";
                return JavaDictionary.FromJniHandle(_members.InstanceFields.GetObjectValue (__id, this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // Assigning converts the dictionary to a Java Map and frees the temporary
                // reference afterwards.
                const string __id = "eventsPerUserId.Ljava/util/Map;";
                IntPtr native_value = JavaDictionary.ToLocalJniHandle (value);
                try {
                    _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Member table shared by all instances, bound to the Java class path and this managed
        /// type; the method and field lookups above all go through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/localstorage/InMemoryLocalStorage", typeof (InMemoryLocalStorage));
        /// <summary>
        /// Holds constants from the Java side as compile-time .NET values, so reading them needs no
        /// JNI call.
        /// </summary>
        public static class InterfaceConsts {
            
            /// <summary>
            /// Register ties this value to the Java constant of the same name; it is baked into
            /// .NET at compile time, so a change on the Java side is not picked up automatically.
            /// </summary>
            [Register ("SIGNATURE_SUFFIX")]
            public const string SignatureSuffix = "_SGT";
        }
    }
}
