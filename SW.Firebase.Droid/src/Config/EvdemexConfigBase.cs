/*
 * Exposes a Java configuration class to C# and lets C# subclasses override its methods when Java
 * calls them. Each Java method has up to three parts here. A public virtual C# member calls the
 * Java method through JNI, using a "name.signature" key looked up in _members. A static n_ method
 * is what Java calls into: it finds the managed object behind the incoming handle and runs the C#
 * member, so an override takes effect. A Get...Handler method, named in the Register attribute,
 * builds the delegate wrapping that n_ method once and caches it in a cb_ field. Object arguments
 * are kept alive with GC.KeepAlive, and strings or lists created for a call are deleted in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk.Config
{
    /// <summary>
    /// Binds this type to the JNI class name given here. DoNotGenerateAcw means no Java wrapper
    /// class is produced for this type itself, because the named Java class already exists. The
    /// class is abstract, so it is used through subclasses or through Java objects wrapped by the
    /// protected handle constructor.
    /// </summary>
    [Android.Runtime.RegisterAttribute("com/evdemex/sdk/config/EvdemexConfigBase", DoNotGenerateAcw=true)]
    public abstract class EvdemexConfigBase : Java.Lang.Object
    {
        /// <summary>
        /// Holds one cached delegate for each Java method that can be routed to a C# override; each
        /// starts null and is filled the first time its Get...Handler runs. The suffix after the
        /// Java name encodes the parameter type from the JNI signature: _Z for boolean, _J for
        /// long, _I for int, and _Ljava_io_File_ for java.io.File. Keeping the delegate in a static
        /// field stops it from being collected while native code still holds a pointer to it.
        /// </summary>
        static Delegate cb_isABTestDetailsEnabled;
        static Delegate cb_setABTestDetailsEnabled_Z;
        static Delegate cb_isAndroidIdLoggingEnabled;
        static Delegate cb_setAndroidIdLoggingEnabled_Z;
        static Delegate cb_getAppStore;
        static Delegate cb_getAppVersion;
        static Delegate cb_getAutoShowMessagesMaxDelay;
        static Delegate cb_setAutoShowMessagesMaxDelay_J;
        static Delegate cb_getCacheDir;
        static Delegate cb_setCacheDir_Ljava_io_File_;
        static Delegate cb_getContentUrl;
        static Delegate cb_getDbName;
        static Delegate cb_getDefaultBackgroundColor;
        static Delegate cb_setDefaultBackgroundColor_I;
        static Delegate cb_getEventsUrl;
        static Delegate cb_isHideToolbar;
        static Delegate cb_setHideToolbar_Z;
        static Delegate cb_getHttpTimeout;
        static Delegate cb_setHttpTimeout_I;
        static Delegate cb_getIdentityUrl;
        static Delegate cb_getInAppMessageClickColor;
        static Delegate cb_setInAppMessageClickColor_I;
        static Delegate cb_getInAppMessageFocusColor;
        static Delegate cb_setInAppMessageFocusColor_I;
        static Delegate cb_getInitMode;
        static Delegate cb_setInitMode_Lcom_evdemex_sdk_EvdemexInitMode_;
        static Delegate cb_isAutoDownloadCampaignsAndResources;
        static Delegate cb_getLanguage;
        static Delegate cb_isLoadCachedCampaignsAndResourcesOnUIThread;
        static Delegate cb_setLoadCachedCampaignsAndResourcesOnUIThread_Z;
        static Delegate cb_isLoggingEnabled;
        static Delegate cb_setLoggingEnabled_Z;
        static Delegate cb_isManagedModeAutoStartLastUser;
        static Delegate cb_setManagedModeAutoStartLastUser_Z;
        static Delegate cb_getMaxEventsPerFlush;
        static Delegate cb_getMaxSqliteDbSize;
        static Delegate cb_getMinSampleSize;
        static Delegate cb_setMinSampleSize_I;
        static Delegate cb_getModelBlackList;
        static Delegate cb_setModelBlackList_Ljava_util_List_;
        static Delegate cb_getNewSessionInterval;
        static Delegate cb_getNotificationConfig;
        static Delegate cb_setNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_;
        static Delegate cb_getNotificationListener;
        static Delegate cb_setNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_;
        static Delegate cb_getOrientation;
        static Delegate cb_getSelectedStack;
        static Delegate cb_setSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_;
        static Delegate cb_isSendQueuedEventsOnResume;
        static Delegate cb_setSendQueuedEventsOnResume_Z;
        static Delegate cb_getSilentPushListener;
        static Delegate cb_setSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_;
        /// <summary>
        /// Backs generateUrls(int), the only plain void method with a callback here. The fields
        /// after it belong to setters that return the config object, so their delegates are Func
        /// types ending in IntPtr rather than Action.
        /// </summary>
        static Delegate cb_generateUrls_I;
        static Delegate cb_setAppStore_Ljava_lang_String_;
        static Delegate cb_setAppVersion_Ljava_lang_String_;
        static Delegate cb_setAutoDownloadCampaignsAndResources_Z;
        static Delegate cb_setContentUrl_Ljava_net_URL_;
        static Delegate cb_setDbName_Ljava_lang_String_;
        static Delegate cb_setEventsUrl_Ljava_net_URL_;
        static Delegate cb_setIdentityUrl_Ljava_net_URL_;
        static Delegate cb_setLanguage_Ljava_util_Locale_;
        static Delegate cb_setMaxEventsPerFlush_I;
        static Delegate cb_setMaxSqliteDbSize_J;
        static Delegate cb_setNewSessionInterval_J;
        static Delegate cb_setOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;

        /// <summary>
        /// Pairs the JNI class name with this managed type. Every InvokeVirtual...Method call below
        /// finds its Java method ID through this table with a key such as "getHttpTimeout.()I", so
        /// each key must match the Java method name and signature exactly or the lookup fails when
        /// that member is first used.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/evdemex/sdk/config/EvdemexConfigBase", typeof (EvdemexConfigBase));

        /// <summary>
        /// This hides the inherited class_ref, so code in this assembly gets the JNI class of
        /// EvdemexConfigBase instead of java.lang.Object.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                // Returns the handle of the JNI class reference held by _members; ThresholdClass
                // returns the same value.
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Exposes _members as this instance's peer member table. A bound subclass with its own
        /// Java class would return its own table here.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType mark this binding level for the Android runtime, which
        /// uses them when deciding whether a call on an instance of a derived type dispatches
        /// virtually or goes straight to this class's Java implementation.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists. transfer says what happens to javaReference:
        /// TransferLocalRef or TransferGlobalRef hands it over to the wrapper, and DoNotTransfer
        /// leaves the caller's reference untouched. Subclasses chain to this when the runtime needs
        /// a managed object for a Java instance it has not seen before.
        /// </summary>
        protected EvdemexConfigBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java object together with this wrapper. Subclasses reach it through their
        /// own constructors because the type is abstract.
        /// </summary>
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe EvdemexConfigBase ()
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means the wrapper is being built around a Java instance that
            // already exists, as when Java constructs the object first. Creating a second Java
            // object then would break the pairing, so the constructor returns early.
            if (Handle != IntPtr.Zero)
                return;

            // ()V is the JNI signature of the no-argument constructor. Both the start and the
            // finish calls must use the same key.
            const string __id = "()V";

            // Passing GetType() rather than this class makes the Java object an instance of the
            // Java class for the runtime type. A C# subclass therefore gets its own Java class,
            // whose overridden methods route back through the n_ callbacks.
            var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
            // With TransferLocalRef the wrapper takes over the local reference returned by
            // StartCreateInstance, so no other code must delete it. This step has to come before
            // FinishCreateInstance, which is passed this and works on its handle.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }

        /// <summary>
        /// Named in the getter's Register attribute. The runtime calls it when it binds
        /// isABTestDetailsEnabled to a C# override and gets back the cached delegate. The null
        /// check builds the delegate only once. JNINativeWrapper.CreateDelegate wraps
        /// n_IsABTestDetailsEnabled so that a managed exception is passed back to Java instead of
        /// escaping across the native boundary.
        /// </summary>
        static Delegate GetIsABTestDetailsEnabledHandler ()
        {
            if (cb_isABTestDetailsEnabled == null)
                cb_isABTestDetailsEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsABTestDetailsEnabled);
            return cb_isABTestDetailsEnabled;
        }

        /// <summary>
        /// Entry point from Java: jnienv is the JNI environment, and native__this is the Java
        /// object on which isABTestDetailsEnabled was called. DoNotTransfer is used because that
        /// reference belongs to the Java caller. The lookup finds the managed object for the handle
        /// and reads the virtual property, so a C# override supplies the answer.
        /// </summary>
        static bool n_IsABTestDetailsEnabled (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ABTestDetailsEnabled;
        }

        /// <summary>
        /// Works like the getter handler, but the delegate is an Action because
        /// setABTestDetailsEnabled returns void. The third bool slot carries the JNI boolean
        /// argument.
        /// </summary>
        static Delegate GetSetABTestDetailsEnabled_ZHandler ()
        {
            if (cb_setABTestDetailsEnabled_Z == null)
                cb_setABTestDetailsEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetABTestDetailsEnabled_Z);
            return cb_setABTestDetailsEnabled_Z;
        }

        /// <summary>
        /// Java's boolean argument arrives as enabled and is assigned through the virtual setter,
        /// so an override sees every write made from Java.
        /// </summary>
        static void n_SetABTestDetailsEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ABTestDetailsEnabled = enabled;
        }

        /// <summary>
        /// Overriding this property in a subclass changes both C# reads and Java calls to
        /// isABTestDetailsEnabled, because the n_ callbacks above route Java calls to it. The
        /// unsafe modifier is there for the stackalloc argument buffer in the setter.
        /// </summary>
        public virtual unsafe bool ABTestDetailsEnabled {
            [global::Android.Runtime.Register ("isABTestDetailsEnabled", "()Z", "GetIsABTestDetailsEnabledHandler")]
            get {
                // The key joins the Java method name and its JNI signature. ()Z means no
                // parameters and a boolean result. Renaming either half without matching the Java
                // class breaks the method lookup.
                const string __id = "isABTestDetailsEnabled.()Z";
            
                try {
                    // InvokeVirtual uses Java dispatch when the instance is exactly this binding
                    // type; null means the call has no arguments. For a C# subclass, Java.Interop
                    // calls this class's Java implementation nonvirtually instead, so an override
                    // that calls base.ABTestDetailsEnabled does not loop back into itself.
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setABTestDetailsEnabled", "(Z)V", "GetSetABTestDetailsEnabled_ZHandler")]
            set {
                // (Z)V means one boolean parameter and a void result, so the buffer below needs
                // exactly one slot.
                const string __id = "setABTestDetailsEnabled.(Z)V";
            
                // stackalloc gives a JNI argument buffer on the stack with one slot per Java
                // parameter, filled in signature order. It exists only for this call and must not
                // be stored or returned.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Cached in the same way as the other handlers. The runtime looks it up by the name in the
        /// Register attribute on the AndroidIdLoggingEnabled getter, so renaming this method means
        /// changing that string as well.
        /// </summary>
        static Delegate GetIsAndroidIdLoggingEnabledHandler ()
        {
            if (cb_isAndroidIdLoggingEnabled == null)
                cb_isAndroidIdLoggingEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAndroidIdLoggingEnabled);
            return cb_isAndroidIdLoggingEnabled;
        }

        /// <summary>
        /// The bool returned here becomes the jboolean result of the Java call to
        /// isAndroidIdLoggingEnabled.
        /// </summary>
        static bool n_IsAndroidIdLoggingEnabled (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AndroidIdLoggingEnabled;
        }

        static Delegate GetSetAndroidIdLoggingEnabled_ZHandler ()
        {
            if (cb_setAndroidIdLoggingEnabled_Z == null)
                cb_setAndroidIdLoggingEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAndroidIdLoggingEnabled_Z);
            return cb_setAndroidIdLoggingEnabled_Z;
        }

        /// <summary>
        /// Runs when Java calls setAndroidIdLoggingEnabled on an object whose class is backed by a
        /// C# subclass. It forwards the flag to the virtual setter.
        /// </summary>
        static void n_SetAndroidIdLoggingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AndroidIdLoggingEnabled = enabled;
        }

        /// <summary>
        /// Both accessors go to Java, and this class keeps no field of its own, so a read returns
        /// whatever the Java side currently stores or computes.
        /// </summary>
        public virtual unsafe bool AndroidIdLoggingEnabled {
            [global::Android.Runtime.Register ("isAndroidIdLoggingEnabled", "()Z", "GetIsAndroidIdLoggingEnabledHandler")]
            get {
                const string __id = "isAndroidIdLoggingEnabled.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setAndroidIdLoggingEnabled", "(Z)V", "GetSetAndroidIdLoggingEnabled_ZHandler")]
            set {
                const string __id = "setAndroidIdLoggingEnabled.(Z)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// appStore has only a getter handler as a property. Writing goes through SetAppStore
        /// further down, which returns the config object, so there is no AppStore property setter
        /// to pair with this.
        /// </summary>
        static Delegate GetGetAppStoreHandler ()
        {
            if (cb_getAppStore == null)
                cb_getAppStore = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppStore);
            return cb_getAppStore;
        }

        /// <summary>
        /// NewString turns the C# string into a new Java string local reference, which Java
        /// receives as the return value of getAppStore.
        /// </summary>
        static IntPtr n_GetAppStore (IntPtr jnienv, IntPtr native__this)
        {
            return Android.Runtime.JNIEnv.NewString (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AppStore);
        }

        /// <summary>
        /// Read-only here. The value is written with SetAppStore, whose callback and wrapper appear
        /// among the builder-style setters near the end of the class.
        /// </summary>
        public virtual unsafe string AppStore {
            [global::Android.Runtime.Register ("getAppStore", "()Ljava/lang/String;", "GetGetAppStoreHandler")]
            get {
                const string __id = "getAppStore.()Ljava/lang/String;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // GetString converts the returned Java string. With TransferLocalRef it also
                    // takes over and releases the local reference, so repeated reads do not build
                    // up references.
                    return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Backs getAppVersion for C# overrides; it follows the same lazy single-creation pattern
        /// as every other handler in the class.
        /// </summary>
        static Delegate GetGetAppVersionHandler ()
        {
            if (cb_getAppVersion == null)
                cb_getAppVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppVersion);
            return cb_getAppVersion;
        }

        static IntPtr n_GetAppVersion (IntPtr jnienv, IntPtr native__this)
        {
            // The override's string is handed to Java as a fresh local reference, just as in
            // n_GetAppStore.
            return Android.Runtime.JNIEnv.NewString (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AppVersion);
        }

        /// <summary>
        /// Read-only here, with the same string round trip as AppStore. SetAppVersion writes the
        /// value and returns the config object.
        /// </summary>
        public virtual unsafe string AppVersion {
            [global::Android.Runtime.Register ("getAppVersion", "()Ljava/lang/String;", "GetGetAppVersionHandler")]
            get {
                const string __id = "getAppVersion.()Ljava/lang/String;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// The delegate type uses long because getAutoShowMessagesMaxDelay returns a Java long (J).
        /// A narrower C# type would not match the native signature.
        /// </summary>
        static Delegate GetGetAutoShowMessagesMaxDelayHandler ()
        {
            if (cb_getAutoShowMessagesMaxDelay == null)
                cb_getAutoShowMessagesMaxDelay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetAutoShowMessagesMaxDelay);
            return cb_getAutoShowMessagesMaxDelay;
        }

        static long n_GetAutoShowMessagesMaxDelay (IntPtr jnienv, IntPtr native__this)
        {
            // The long returned by the property is passed straight back as the jlong result; no
            // conversion is applied.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AutoShowMessagesMaxDelay;
        }

        static Delegate GetSetAutoShowMessagesMaxDelay_JHandler ()
        {
            if (cb_setAutoShowMessagesMaxDelay_J == null)
                cb_setAutoShowMessagesMaxDelay_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetAutoShowMessagesMaxDelay_J);
            return cb_setAutoShowMessagesMaxDelay_J;
        }

        /// <summary>
        /// The jlong argument arrives as a C# long and is assigned unchanged through the virtual
        /// setter.
        /// </summary>
        static void n_SetAutoShowMessagesMaxDelay_J (IntPtr jnienv, IntPtr native__this, long autoShowMessagesMaxDelay)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AutoShowMessagesMaxDelay = autoShowMessagesMaxDelay;
        }

        /// <summary>
        /// The value crosses JNI as an unchanged 64-bit number. Its unit and valid range are
        /// defined by the Java side; this wrapper checks neither.
        /// </summary>
        public virtual unsafe long AutoShowMessagesMaxDelay {
            [global::Android.Runtime.Register ("getAutoShowMessagesMaxDelay", "()J", "GetGetAutoShowMessagesMaxDelayHandler")]
            get {
                // ()J means no parameters and a long result, which is why InvokeVirtualInt64Method
                // is used below.
                const string __id = "getAutoShowMessagesMaxDelay.()J";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setAutoShowMessagesMaxDelay", "(J)V", "GetSetAutoShowMessagesMaxDelay_JHandler")]
            set {
                // (J)V means one long parameter and a void result. The single buffer slot holds
                // the full 64-bit value.
                const string __id = "setAutoShowMessagesMaxDelay.(J)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Supplies the delegate for getCacheDir. The IntPtr result type is there because Java
        /// objects cross the boundary as references, not values.
        /// </summary>
        static Delegate GetGetCacheDirHandler ()
        {
            if (cb_getCacheDir == null)
                cb_getCacheDir = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCacheDir);
            return cb_getCacheDir;
        }

        static IntPtr n_GetCacheDir (IntPtr jnienv, IntPtr native__this)
        {
            // ToLocalJniHandle gives Java a new local reference to the File the property returns.
            // The Java caller owns that reference once the callback returns.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CacheDir);
        }

        static Delegate GetSetCacheDir_Ljava_io_File_Handler ()
        {
            if (cb_setCacheDir_Ljava_io_File_ == null)
                cb_setCacheDir_Ljava_io_File_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCacheDir_Ljava_io_File_);
            return cb_setCacheDir_Ljava_io_File_;
        }

        /// <summary>
        /// Two lookups take place: one for the config object being called and one for the File
        /// argument. Both use DoNotTransfer because Java still owns those references after the
        /// call.
        /// </summary>
        static void n_SetCacheDir_Ljava_io_File_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cacheDir)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.IO.File cacheDir = global::Java.Lang.Object.GetObject<Java.IO.File> (native_cacheDir, JniHandleOwnership.DoNotTransfer);
            __this.CacheDir = cacheDir;
        }

        /// <summary>
        /// The value is a java.io.File peer, not a System.IO type. Assigning null sends Java null,
        /// as the setter's argument buffer shows.
        /// </summary>
        public virtual unsafe global::Java.IO.File CacheDir {
            [global::Android.Runtime.Register ("getCacheDir", "()Ljava/io/File;", "GetGetCacheDirHandler")]
            get {
                const string __id = "getCacheDir.()Ljava/io/File;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // GetObject wraps the returned java.io.File and takes over its local reference
                    // with TransferLocalRef. For a Java object that already has a registered
                    // wrapper, that wrapper can be returned instead of a new one.
                    return global::Java.Lang.Object.GetObject<Java.IO.File> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setCacheDir", "(Ljava/io/File;)V", "GetSetCacheDir_Ljava_io_File_Handler")]
            set {
                const string __id = "setCacheDir.(Ljava/io/File;)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null File is sent as a zero handle, which Java reads as null. Otherwise the
                // wrapper's existing handle is passed without creating a new reference, so there
                // is nothing to delete afterwards.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // KeepAlive keeps the File wrapper reachable until the Java call has returned.
                    // If it were collected earlier, its finalizer could release the handle that
                    // Java is still reading.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Used only for the getter; ContentUrl is written through the builder-style SetContentUrl,
        /// which has its own handler near the end.
        /// </summary>
        static Delegate GetGetContentUrlHandler ()
        {
            if (cb_getContentUrl == null)
                cb_getContentUrl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContentUrl);
            return cb_getContentUrl;
        }

        static IntPtr n_GetContentUrl (IntPtr jnienv, IntPtr native__this)
        {
            // The URL from the property is handed to Java as a new local reference, in the same
            // way as n_GetCacheDir.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ContentUrl);
        }

        /// <summary>
        /// Holds java.net.URL peers, not System.Uri. Read-only here; SetContentUrl writes it and
        /// returns the config object.
        /// </summary>
        public virtual unsafe global::Java.Net.URL ContentUrl {
            [global::Android.Runtime.Register ("getContentUrl", "()Ljava/net/URL;", "GetGetContentUrlHandler")]
            get {
                const string __id = "getContentUrl.()Ljava/net/URL;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // The returned URL reference is taken over by the wrapper through
                    // TransferLocalRef, so nothing else must release it.
                    return global::Java.Lang.Object.GetObject<Java.Net.URL> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getDbName; its shape matches the other string getters, a Java string handed
        /// back as a reference.
        /// </summary>
        static Delegate GetGetDbNameHandler ()
        {
            if (cb_getDbName == null)
                cb_getDbName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDbName);
            return cb_getDbName;
        }

        static IntPtr n_GetDbName (IntPtr jnienv, IntPtr native__this)
        {
            // Turns the override's C# string into a Java string for the return value, like
            // n_GetAppStore.
            return Android.Runtime.JNIEnv.NewString (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DbName);
        }

        /// <summary>
        /// Read-only here. SetDbName writes it and returns the config object, so a subclass that
        /// overrides this getter does not change what SetDbName sends to Java.
        /// </summary>
        public virtual unsafe string DbName {
            [global::Android.Runtime.Register ("getDbName", "()Ljava/lang/String;", "GetGetDbNameHandler")]
            get {
                const string __id = "getDbName.()Ljava/lang/String;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate GetGetDefaultBackgroundColorHandler ()
        {
            if (cb_getDefaultBackgroundColor == null)
                cb_getDefaultBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDefaultBackgroundColor);
            return cb_getDefaultBackgroundColor;
        }

        static int n_GetDefaultBackgroundColor (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the override's int as the jint result with no conversion.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DefaultBackgroundColor;
        }

        static Delegate GetSetDefaultBackgroundColor_IHandler ()
        {
            if (cb_setDefaultBackgroundColor_I == null)
                cb_setDefaultBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDefaultBackgroundColor_I);
            return cb_setDefaultBackgroundColor_I;
        }

        /// <summary>
        /// The jint argument is assigned as is. Negative values are valid ints here and pass
        /// through unchanged.
        /// </summary>
        static void n_SetDefaultBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int defaultBackgroundColor)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DefaultBackgroundColor = defaultBackgroundColor;
        }

        /// <summary>
        /// Carried as a signed 32-bit int because the JNI signature is I. A hex constant above
        /// int.MaxValue must be written with unchecked; for example, unchecked((int)0xFF336699) is
        /// -13408615, and that negative number is what crosses to Java.
        /// </summary>
        public virtual unsafe int DefaultBackgroundColor {
            [global::Android.Runtime.Register ("getDefaultBackgroundColor", "()I", "GetGetDefaultBackgroundColorHandler")]
            get {
                const string __id = "getDefaultBackgroundColor.()I";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setDefaultBackgroundColor", "(I)V", "GetSetDefaultBackgroundColor_IHandler")]
            set {
                // (I)V means one int parameter and no result. The buffer slot holds the value
                // exactly as given, sign included.
                const string __id = "setDefaultBackgroundColor.(I)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Cached delegate for getEventsUrl. The matching writer is SetEventsUrl, whose handler is
        /// declared among the builder-style setters.
        /// </summary>
        static Delegate GetGetEventsUrlHandler ()
        {
            if (cb_getEventsUrl == null)
                cb_getEventsUrl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEventsUrl);
            return cb_getEventsUrl;
        }

        static IntPtr n_GetEventsUrl (IntPtr jnienv, IntPtr native__this)
        {
            // Hands the property's URL back to Java as a new local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).EventsUrl);
        }

        /// <summary>
        /// A java.net.URL peer, read-only here. SetEventsUrl writes the value, so the property and
        /// the setter must be kept in step if either is overridden.
        /// </summary>
        public virtual unsafe global::Java.Net.URL EventsUrl {
            [global::Android.Runtime.Register ("getEventsUrl", "()Ljava/net/URL;", "GetGetEventsUrlHandler")]
            get {
                const string __id = "getEventsUrl.()Ljava/net/URL;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // TransferLocalRef makes the wrapper take over the reference that getEventsUrl
                    // returned.
                    return global::Java.Lang.Object.GetObject<Java.Net.URL> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// The getter is named isHideToolbar on the Java side, so the handler, the key and the
        /// Register attribute all use that name, not getHideToolbar.
        /// </summary>
        static Delegate GetIsHideToolbarHandler ()
        {
            if (cb_isHideToolbar == null)
                cb_isHideToolbar = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsHideToolbar);
            return cb_isHideToolbar;
        }

        static bool n_IsHideToolbar (IntPtr jnienv, IntPtr native__this)
        {
            // The returned bool becomes the jboolean result of isHideToolbar.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HideToolbar;
        }

        static Delegate GetSetHideToolbar_ZHandler ()
        {
            if (cb_setHideToolbar_Z == null)
                cb_setHideToolbar_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetHideToolbar_Z);
            return cb_setHideToolbar_Z;
        }

        /// <summary>
        /// Forwards Java's boolean argument to the virtual setter, so an override sees writes that
        /// Java makes.
        /// </summary>
        static void n_SetHideToolbar_Z (IntPtr jnienv, IntPtr native__this, bool hideToolbar)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HideToolbar = hideToolbar;
        }

        /// <summary>
        /// Reads and writes both pass through Java; the wrapper keeps no state of its own for this
        /// flag.
        /// </summary>
        public virtual unsafe bool HideToolbar {
            [global::Android.Runtime.Register ("isHideToolbar", "()Z", "GetIsHideToolbarHandler")]
            get {
                const string __id = "isHideToolbar.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setHideToolbar", "(Z)V", "GetSetHideToolbar_ZHandler")]
            set {
                // (Z)V is one boolean parameter with no result, so the buffer has a single slot.
                const string __id = "setHideToolbar.(Z)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        static Delegate GetGetHttpTimeoutHandler ()
        {
            if (cb_getHttpTimeout == null)
                cb_getHttpTimeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHttpTimeout);
            return cb_getHttpTimeout;
        }

        static int n_GetHttpTimeout (IntPtr jnienv, IntPtr native__this)
        {
            // The int from the property is returned to Java unchanged.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HttpTimeout;
        }

        static Delegate GetSetHttpTimeout_IHandler ()
        {
            if (cb_setHttpTimeout_I == null)
                cb_setHttpTimeout_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHttpTimeout_I);
            return cb_setHttpTimeout_I;
        }

        /// <summary>
        /// The jint argument reaches the virtual setter unchanged; no bounds are applied here.
        /// </summary>
        static void n_SetHttpTimeout_I (IntPtr jnienv, IntPtr native__this, int httpTimeout)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HttpTimeout = httpTimeout;
        }

        /// <summary>
        /// Plain int in both directions. This wrapper checks no range, so zero or negative values
        /// reach Java exactly as given, and any rule about them is the Java side's.
        /// </summary>
        public virtual unsafe int HttpTimeout {
            [global::Android.Runtime.Register ("getHttpTimeout", "()I", "GetGetHttpTimeoutHandler")]
            get {
                const string __id = "getHttpTimeout.()I";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setHttpTimeout", "(I)V", "GetSetHttpTimeout_IHandler")]
            set {
                // (I)V is one int parameter with no result. The value is stored in the single
                // buffer slot before the call.
                const string __id = "setHttpTimeout.(I)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getIdentityUrl. The URL is written by SetIdentityUrl further down, not by a
        /// property setter.
        /// </summary>
        static Delegate GetGetIdentityUrlHandler ()
        {
            if (cb_getIdentityUrl == null)
                cb_getIdentityUrl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIdentityUrl);
            return cb_getIdentityUrl;
        }

        static IntPtr n_GetIdentityUrl (IntPtr jnienv, IntPtr native__this)
        {
            // Returns a new local reference to the URL for the Java caller to own.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IdentityUrl);
        }

        /// <summary>
        /// A java.net.URL peer, read-only here; SetIdentityUrl writes it and returns the config
        /// object.
        /// </summary>
        public virtual unsafe global::Java.Net.URL IdentityUrl {
            [global::Android.Runtime.Register ("getIdentityUrl", "()Ljava/net/URL;", "GetGetIdentityUrlHandler")]
            get {
                const string __id = "getIdentityUrl.()Ljava/net/URL;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // The returned reference is taken over with TransferLocalRef, so the getter
                    // does not leave local references behind.
                    return global::Java.Lang.Object.GetObject<Java.Net.URL> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate GetGetInAppMessageClickColorHandler ()
        {
            if (cb_getInAppMessageClickColor == null)
                cb_getInAppMessageClickColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetInAppMessageClickColor);
            return cb_getInAppMessageClickColor;
        }

        static int n_GetInAppMessageClickColor (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the override's int as the jint result unchanged.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).InAppMessageClickColor;
        }

        static Delegate GetSetInAppMessageClickColor_IHandler ()
        {
            if (cb_setInAppMessageClickColor_I == null)
                cb_setInAppMessageClickColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetInAppMessageClickColor_I);
            return cb_setInAppMessageClickColor_I;
        }

        /// <summary>
        /// Assigns Java's int argument through the virtual setter so an override receives it.
        /// </summary>
        static void n_SetInAppMessageClickColor_I (IntPtr jnienv, IntPtr native__this, int inAppMessageClickColor)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).InAppMessageClickColor = inAppMessageClickColor;
        }

        /// <summary>
        /// A signed 32-bit int like DefaultBackgroundColor. Values above int.MaxValue written in
        /// hex need unchecked, and the resulting negative number is what Java sees.
        /// </summary>
        public virtual unsafe int InAppMessageClickColor {
            [global::Android.Runtime.Register ("getInAppMessageClickColor", "()I", "GetGetInAppMessageClickColorHandler")]
            get {
                const string __id = "getInAppMessageClickColor.()I";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setInAppMessageClickColor", "(I)V", "GetSetInAppMessageClickColor_IHandler")]
            set {
                // One int parameter, void result. The value is passed without any conversion.
                const string __id = "setInAppMessageClickColor.(I)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getInAppMessageFocusColor, created once and then reused from
        /// cb_getInAppMessageFocusColor.
        /// </summary>
        static Delegate GetGetInAppMessageFocusColorHandler ()
        {
            if (cb_getInAppMessageFocusColor == null)
                cb_getInAppMessageFocusColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetInAppMessageFocusColor);
            return cb_getInAppMessageFocusColor;
        }

        static int n_GetInAppMessageFocusColor (IntPtr jnienv, IntPtr native__this)
        {
            // Passes the property's int straight back as the result of the Java call.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).InAppMessageFocusColor;
        }

        static Delegate GetSetInAppMessageFocusColor_IHandler ()
        {
            if (cb_setInAppMessageFocusColor_I == null)
                cb_setInAppMessageFocusColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetInAppMessageFocusColor_I);
            return cb_setInAppMessageFocusColor_I;
        }

        /// <summary>
        /// Hands Java's int to the virtual setter unchanged.
        /// </summary>
        static void n_SetInAppMessageFocusColor_I (IntPtr jnienv, IntPtr native__this, int inAppMessageFocusColor)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).InAppMessageFocusColor = inAppMessageFocusColor;
        }

        /// <summary>
        /// Same int handling as InAppMessageClickColor: no conversion or range check happens in
        /// this wrapper.
        /// </summary>
        public virtual unsafe int InAppMessageFocusColor {
            [global::Android.Runtime.Register ("getInAppMessageFocusColor", "()I", "GetGetInAppMessageFocusColorHandler")]
            get {
                const string __id = "getInAppMessageFocusColor.()I";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setInAppMessageFocusColor", "(I)V", "GetSetInAppMessageFocusColor_IHandler")]
            set {
                // (I)V means the single buffer slot holds one int and nothing is returned.
                const string __id = "setInAppMessageFocusColor.(I)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getInitMode. It returns IntPtr because the mode is a Java object, not a
        /// primitive.
        /// </summary>
        static Delegate GetGetInitModeHandler ()
        {
            if (cb_getInitMode == null)
                cb_getInitMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInitMode);
            return cb_getInitMode;
        }

        static IntPtr n_GetInitMode (IntPtr jnienv, IntPtr native__this)
        {
            // Hands the mode object back to Java as a new local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).InitMode);
        }

        static Delegate GetSetInitMode_Lcom_evdemex_sdk_EvdemexInitMode_Handler ()
        {
            if (cb_setInitMode_Lcom_evdemex_sdk_EvdemexInitMode_ == null)
                cb_setInitMode_Lcom_evdemex_sdk_EvdemexInitMode_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetInitMode_Lcom_evdemex_sdk_EvdemexInitMode_);
            return cb_setInitMode_Lcom_evdemex_sdk_EvdemexInitMode_;
        }

        /// <summary>
        /// The incoming mode reference is wrapped with DoNotTransfer because it stays owned by the
        /// Java caller, then assigned through the virtual setter.
        /// </summary>
        static void n_SetInitMode_Lcom_evdemex_sdk_EvdemexInitMode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_initMode)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.EvdemexInitMode initMode = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.EvdemexInitMode> (native_initMode, JniHandleOwnership.DoNotTransfer);
            __this.InitMode = initMode;
        }

        /// <summary>
        /// Holds an EvdemexInitMode peer object. Assigning null sends Java null, as the setter
        /// shows.
        /// </summary>
        public virtual unsafe global::Com.Evdemex.Sdk.EvdemexInitMode InitMode {
            [global::Android.Runtime.Register ("getInitMode", "()Lcom/evdemex/sdk/EvdemexInitMode;", "GetGetInitModeHandler")]
            get {
                const string __id = "getInitMode.()Lcom/evdemex/sdk/EvdemexInitMode;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // The returned mode reference is wrapped and taken over with TransferLocalRef.
                    return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.EvdemexInitMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setInitMode", "(Lcom/evdemex/sdk/EvdemexInitMode;)V", "GetSetInitMode_Lcom_evdemex_sdk_EvdemexInitMode_Handler")]
            set {
                const string __id = "setInitMode.(Lcom/evdemex/sdk/EvdemexInitMode;)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Null becomes a zero handle; otherwise the mode wrapper's existing handle is
                // passed, so no new reference is created.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the mode wrapper alive until the Java call returns, so its handle
                    // stays valid during the call.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Backs the getter only; the writer is the builder-style
        /// SetAutoDownloadCampaignsAndResources, which has its own handler and cb_ field.
        /// </summary>
        static Delegate GetIsAutoDownloadCampaignsAndResourcesHandler ()
        {
            if (cb_isAutoDownloadCampaignsAndResources == null)
                cb_isAutoDownloadCampaignsAndResources = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDownloadCampaignsAndResources);
            return cb_isAutoDownloadCampaignsAndResources;
        }

        static bool n_IsAutoDownloadCampaignsAndResources (IntPtr jnienv, IntPtr native__this)
        {
            // The bool from the property becomes the jboolean result of
            // isAutoDownloadCampaignsAndResources.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsAutoDownloadCampaignsAndResources;
        }

        /// <summary>
        /// Named with Is because it maps to the Java method isAutoDownloadCampaignsAndResources.
        /// There is no setter: writing goes through SetAutoDownloadCampaignsAndResources, which
        /// returns the config object.
        /// </summary>
        public virtual unsafe bool IsAutoDownloadCampaignsAndResources {
            [global::Android.Runtime.Register ("isAutoDownloadCampaignsAndResources", "()Z", "GetIsAutoDownloadCampaignsAndResourcesHandler")]
            get {
                const string __id = "isAutoDownloadCampaignsAndResources.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getLanguage, which returns a Java string.
        /// </summary>
        static Delegate GetGetLanguageHandler ()
        {
            if (cb_getLanguage == null)
                cb_getLanguage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLanguage);
            return cb_getLanguage;
        }

        static IntPtr n_GetLanguage (IntPtr jnienv, IntPtr native__this)
        {
            // Converts the override's string into a Java string local reference for the return
            // value.
            return Android.Runtime.JNIEnv.NewString (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Language);
        }

        /// <summary>
        /// Reads back as a string, while the writer SetLanguage takes a java.util.Locale. How a
        /// Locale becomes this string is up to the Java side, so a value read here cannot be handed
        /// straight back to SetLanguage.
        /// </summary>
        public virtual unsafe string Language {
            [global::Android.Runtime.Register ("getLanguage", "()Ljava/lang/String;", "GetGetLanguageHandler")]
            get {
                const string __id = "getLanguage.()Ljava/lang/String;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // GetString converts the result and releases its local reference because of
                    // TransferLocalRef.
                    return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// The Java getter is named isLoadCachedCampaignsAndResourcesOnUIThread, and this handler
        /// is found through that name in the Register attribute.
        /// </summary>
        static Delegate GetIsLoadCachedCampaignsAndResourcesOnUIThreadHandler ()
        {
            if (cb_isLoadCachedCampaignsAndResourcesOnUIThread == null)
                cb_isLoadCachedCampaignsAndResourcesOnUIThread = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLoadCachedCampaignsAndResourcesOnUIThread);
            return cb_isLoadCachedCampaignsAndResourcesOnUIThread;
        }

        static bool n_IsLoadCachedCampaignsAndResourcesOnUIThread (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's bool as the jboolean result.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LoadCachedCampaignsAndResourcesOnUIThread;
        }

        static Delegate GetSetLoadCachedCampaignsAndResourcesOnUIThread_ZHandler ()
        {
            if (cb_setLoadCachedCampaignsAndResourcesOnUIThread_Z == null)
                cb_setLoadCachedCampaignsAndResourcesOnUIThread_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetLoadCachedCampaignsAndResourcesOnUIThread_Z);
            return cb_setLoadCachedCampaignsAndResourcesOnUIThread_Z;
        }

        /// <summary>
        /// Forwards Java's boolean argument, named loadOnUIThread in the Java signature, to the
        /// virtual setter.
        /// </summary>
        static void n_SetLoadCachedCampaignsAndResourcesOnUIThread_Z (IntPtr jnienv, IntPtr native__this, bool loadOnUIThread)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LoadCachedCampaignsAndResourcesOnUIThread = loadOnUIThread;
        }

        /// <summary>
        /// A plain flag stored on the Java side. This wrapper neither changes threads nor checks
        /// which thread calls it.
        /// </summary>
        public virtual unsafe bool LoadCachedCampaignsAndResourcesOnUIThread {
            [global::Android.Runtime.Register ("isLoadCachedCampaignsAndResourcesOnUIThread", "()Z", "GetIsLoadCachedCampaignsAndResourcesOnUIThreadHandler")]
            get {
                const string __id = "isLoadCachedCampaignsAndResourcesOnUIThread.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setLoadCachedCampaignsAndResourcesOnUIThread", "(Z)V", "GetSetLoadCachedCampaignsAndResourcesOnUIThread_ZHandler")]
            set {
                // (Z)V means one boolean parameter and no result.
                const string __id = "setLoadCachedCampaignsAndResourcesOnUIThread.(Z)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for isLoggingEnabled, cached like the others in its cb_ field.
        /// </summary>
        static Delegate GetIsLoggingEnabledHandler ()
        {
            if (cb_isLoggingEnabled == null)
                cb_isLoggingEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLoggingEnabled);
            return cb_isLoggingEnabled;
        }

        static bool n_IsLoggingEnabled (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's bool to Java as the call result.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LoggingEnabled;
        }

        static Delegate GetSetLoggingEnabled_ZHandler ()
        {
            if (cb_setLoggingEnabled_Z == null)
                cb_setLoggingEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetLoggingEnabled_Z);
            return cb_setLoggingEnabled_Z;
        }

        /// <summary>
        /// Hands Java's boolean to the virtual setter so an override sees it.
        /// </summary>
        static void n_SetLoggingEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LoggingEnabled = enabled;
        }

        /// <summary>
        /// Both accessors call Java directly, so a change made from Java is visible here on the
        /// next read.
        /// </summary>
        public virtual unsafe bool LoggingEnabled {
            [global::Android.Runtime.Register ("isLoggingEnabled", "()Z", "GetIsLoggingEnabledHandler")]
            get {
                const string __id = "isLoggingEnabled.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setLoggingEnabled", "(Z)V", "GetSetLoggingEnabled_ZHandler")]
            set {
                // One boolean parameter, no result; the single slot carries the flag.
                const string __id = "setLoggingEnabled.(Z)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for isManagedModeAutoStartLastUser.
        /// </summary>
        static Delegate GetIsManagedModeAutoStartLastUserHandler ()
        {
            if (cb_isManagedModeAutoStartLastUser == null)
                cb_isManagedModeAutoStartLastUser = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsManagedModeAutoStartLastUser);
            return cb_isManagedModeAutoStartLastUser;
        }

        static bool n_IsManagedModeAutoStartLastUser (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's bool as the result of the Java call.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ManagedModeAutoStartLastUser;
        }

        static Delegate GetSetManagedModeAutoStartLastUser_ZHandler ()
        {
            if (cb_setManagedModeAutoStartLastUser_Z == null)
                cb_setManagedModeAutoStartLastUser_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetManagedModeAutoStartLastUser_Z);
            return cb_setManagedModeAutoStartLastUser_Z;
        }

        /// <summary>
        /// Passes Java's boolean argument through to the virtual setter unchanged.
        /// </summary>
        static void n_SetManagedModeAutoStartLastUser_Z (IntPtr jnienv, IntPtr native__this, bool managedModeAutoStartLastUser)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ManagedModeAutoStartLastUser = managedModeAutoStartLastUser;
        }

        /// <summary>
        /// Read and written through Java; the wrapper adds no logic beyond marshaling the bool.
        /// </summary>
        public virtual unsafe bool ManagedModeAutoStartLastUser {
            [global::Android.Runtime.Register ("isManagedModeAutoStartLastUser", "()Z", "GetIsManagedModeAutoStartLastUserHandler")]
            get {
                const string __id = "isManagedModeAutoStartLastUser.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setManagedModeAutoStartLastUser", "(Z)V", "GetSetManagedModeAutoStartLastUser_ZHandler")]
            set {
                // (Z)V is one boolean parameter and a void result.
                const string __id = "setManagedModeAutoStartLastUser.(Z)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Backs the getter only; SetMaxEventsPerFlush is the writer and returns the config object.
        /// </summary>
        static Delegate GetGetMaxEventsPerFlushHandler ()
        {
            if (cb_getMaxEventsPerFlush == null)
                cb_getMaxEventsPerFlush = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxEventsPerFlush);
            return cb_getMaxEventsPerFlush;
        }

        static int n_GetMaxEventsPerFlush (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's int as the jint result unchanged.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MaxEventsPerFlush;
        }

        /// <summary>
        /// Read-only here. A subclass that overrides it changes what Java reads through
        /// getMaxEventsPerFlush, but not what SetMaxEventsPerFlush stores.
        /// </summary>
        public virtual unsafe int MaxEventsPerFlush {
            [global::Android.Runtime.Register ("getMaxEventsPerFlush", "()I", "GetGetMaxEventsPerFlushHandler")]
            get {
                const string __id = "getMaxEventsPerFlush.()I";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getMaxSqliteDbSize, typed to return long to match the J signature.
        /// </summary>
        static Delegate GetGetMaxSqliteDbSizeHandler ()
        {
            if (cb_getMaxSqliteDbSize == null)
                cb_getMaxSqliteDbSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetMaxSqliteDbSize);
            return cb_getMaxSqliteDbSize;
        }

        static long n_GetMaxSqliteDbSize (IntPtr jnienv, IntPtr native__this)
        {
            // The 64-bit value from the property goes back to Java as a jlong with no conversion.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MaxSqliteDbSize;
        }

        /// <summary>
        /// A Java long, read-only here; SetMaxSqliteDbSize writes it. Its unit is not stated
        /// anywhere in this wrapper, which passes the number through unchanged.
        /// </summary>
        public virtual unsafe long MaxSqliteDbSize {
            [global::Android.Runtime.Register ("getMaxSqliteDbSize", "()J", "GetGetMaxSqliteDbSizeHandler")]
            get {
                const string __id = "getMaxSqliteDbSize.()J";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getMinSampleSize, returning an int.
        /// </summary>
        static Delegate GetGetMinSampleSizeHandler ()
        {
            if (cb_getMinSampleSize == null)
                cb_getMinSampleSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinSampleSize);
            return cb_getMinSampleSize;
        }

        static int n_GetMinSampleSize (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's int to Java unchanged.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MinSampleSize;
        }

        static Delegate GetSetMinSampleSize_IHandler ()
        {
            if (cb_setMinSampleSize_I == null)
                cb_setMinSampleSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMinSampleSize_I);
            return cb_setMinSampleSize_I;
        }

        /// <summary>
        /// The Java argument is named sampleSize in the callback but is assigned to MinSampleSize.
        /// </summary>
        static void n_SetMinSampleSize_I (IntPtr jnienv, IntPtr native__this, int sampleSize)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MinSampleSize = sampleSize;
        }

        /// <summary>
        /// Plain int in both directions. This wrapper applies no range check, so any int reaches
        /// Java.
        /// </summary>
        public virtual unsafe int MinSampleSize {
            [global::Android.Runtime.Register ("getMinSampleSize", "()I", "GetGetMinSampleSizeHandler")]
            get {
                const string __id = "getMinSampleSize.()I";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setMinSampleSize", "(I)V", "GetSetMinSampleSize_IHandler")]
            set {
                // (I)V means one int parameter and no result.
                const string __id = "setMinSampleSize.(I)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getModelBlackList. Its result is a java.util.List reference returned as
        /// IntPtr.
        /// </summary>
        static Delegate GetGetModelBlackListHandler ()
        {
            if (cb_getModelBlackList == null)
                cb_getModelBlackList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetModelBlackList);
            return cb_getModelBlackList;
        }

        static IntPtr n_GetModelBlackList (IntPtr jnienv, IntPtr native__this)
        {
            // JavaList<string>.ToLocalJniHandle turns the managed IList from the property into a
            // java.util.List local reference, which Java receives as the return value.
            return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ModelBlackList);
        }

        static Delegate GetSetModelBlackList_Ljava_util_List_Handler ()
        {
            if (cb_setModelBlackList_Ljava_util_List_ == null)
                cb_setModelBlackList_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetModelBlackList_Ljava_util_List_);
            return cb_setModelBlackList_Ljava_util_List_;
        }

        static void n_SetModelBlackList_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_modelBlackList)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // FromJniHandle with DoNotTransfer wraps the incoming java.util.List without taking
            // over its reference, which still belongs to the Java caller.
            global::System.Collections.Generic.IList<string> modelBlackList = global::Android.Runtime.JavaList<string>.FromJniHandle (native_modelBlackList, JniHandleOwnership.DoNotTransfer);
            __this.ModelBlackList = modelBlackList;
        }

        /// <summary>
        /// The JNI signature uses a raw java.util.List, so Java does not enforce that its elements
        /// are strings. The string element type is this binding's assumption, and a Java list
        /// holding other objects would break it when read here.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<string> ModelBlackList {
            [global::Android.Runtime.Register ("getModelBlackList", "()Ljava/util/List;", "GetGetModelBlackListHandler")]
            get {
                const string __id = "getModelBlackList.()Ljava/util/List;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // Wraps the returned Java list as an IList<string> and takes over its local
                    // reference with TransferLocalRef.
                    return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setModelBlackList", "(Ljava/util/List;)V", "GetSetModelBlackList_Ljava_util_List_Handler")]
            set {
                const string __id = "setModelBlackList.(Ljava/util/List;)V";
            
                // The managed list is turned into a Java list reference before the argument buffer
                // is filled. Unlike the object setters, this creates a new local reference, which
                // the finally block must delete.
                IntPtr native_value = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (value);
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Deleting the local reference after the call keeps repeated sets from filling
                    // the JNI local reference table, and it runs even if the Java call throws.
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                    // Keeps the managed list reachable until the call has finished.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Backs the getter only; SetNewSessionInterval is the writer and returns the config
        /// object.
        /// </summary>
        static Delegate GetGetNewSessionIntervalHandler ()
        {
            if (cb_getNewSessionInterval == null)
                cb_getNewSessionInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetNewSessionInterval);
            return cb_getNewSessionInterval;
        }

        static long n_GetNewSessionInterval (IntPtr jnienv, IntPtr native__this)
        {
            // The property's long is returned to Java as a jlong unchanged.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NewSessionInterval;
        }

        /// <summary>
        /// A Java long, read-only here. The number crosses JNI as is; its unit is defined by the
        /// Java side.
        /// </summary>
        public virtual unsafe long NewSessionInterval {
            [global::Android.Runtime.Register ("getNewSessionInterval", "()J", "GetGetNewSessionIntervalHandler")]
            get {
                const string __id = "getNewSessionInterval.()J";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getNotificationConfig, whose result is a Java object reference.
        /// </summary>
        static Delegate GetGetNotificationConfigHandler ()
        {
            if (cb_getNotificationConfig == null)
                cb_getNotificationConfig = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNotificationConfig);
            return cb_getNotificationConfig;
        }

        static IntPtr n_GetNotificationConfig (IntPtr jnienv, IntPtr native__this)
        {
            // Hands the property's config object back to Java as a new local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NotificationConfig);
        }

        static Delegate GetSetNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_Handler ()
        {
            if (cb_setNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_ == null)
                cb_setNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_);
            return cb_setNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_;
        }

        /// <summary>
        /// Wraps the incoming EvdemexNotificationConfig reference with DoNotTransfer, since the
        /// Java caller keeps ownership, then assigns it through the virtual setter.
        /// </summary>
        static void n_SetNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_notificationConfig)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.EvdemexNotificationConfig notificationConfig = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.EvdemexNotificationConfig> (native_notificationConfig, JniHandleOwnership.DoNotTransfer);
            __this.NotificationConfig = notificationConfig;
        }

        /// <summary>
        /// Holds an EvdemexNotificationConfig peer. Null is allowed by this wrapper and is sent to
        /// Java as null.
        /// </summary>
        public virtual unsafe global::Com.Evdemex.Sdk.EvdemexNotificationConfig NotificationConfig {
            [global::Android.Runtime.Register ("getNotificationConfig", "()Lcom/evdemex/sdk/EvdemexNotificationConfig;", "GetGetNotificationConfigHandler")]
            get {
                const string __id = "getNotificationConfig.()Lcom/evdemex/sdk/EvdemexNotificationConfig;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // The returned object is wrapped and its local reference taken over with
                    // TransferLocalRef.
                    return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.EvdemexNotificationConfig> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setNotificationConfig", "(Lcom/evdemex/sdk/EvdemexNotificationConfig;)V", "GetSetNotificationConfig_Lcom_evdemex_sdk_EvdemexNotificationConfig_Handler")]
            set {
                const string __id = "setNotificationConfig.(Lcom/evdemex/sdk/EvdemexNotificationConfig;)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Null becomes a zero handle; otherwise the wrapper's existing handle is passed
                // without a new reference.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the config wrapper alive until the Java call has returned.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Delegate for getNotificationListener. The listener crosses the boundary as a Java object
        /// reference.
        /// </summary>
        static Delegate GetGetNotificationListenerHandler ()
        {
            if (cb_getNotificationListener == null)
                cb_getNotificationListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNotificationListener);
            return cb_getNotificationListener;
        }

        static IntPtr n_GetNotificationListener (IntPtr jnienv, IntPtr native__this)
        {
            // Returns a new local reference to the listener for the Java caller.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NotificationListener);
        }

        static Delegate GetSetNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_Handler ()
        {
            if (cb_setNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_ == null)
                cb_setNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_);
            return cb_setNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_;
        }

        /// <summary>
        /// GetObject wraps the Java reference as the listener interface; DoNotTransfer leaves
        /// ownership with the Java caller.
        /// </summary>
        static void n_SetNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_notificationListener)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.IEvdemexPushNotificationListener notificationListener = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.IEvdemexPushNotificationListener> (native_notificationListener, JniHandleOwnership.DoNotTransfer);
            __this.NotificationListener = notificationListener;
        }

        /// <summary>
        /// The value must be a Java-backed object: a managed listener has to derive from
        /// Java.Lang.Object as well as implement the interface, or the cast in the setter throws
        /// InvalidCastException.
        /// </summary>
        public virtual unsafe global::Com.Evdemex.Sdk.IEvdemexPushNotificationListener NotificationListener {
            [global::Android.Runtime.Register ("getNotificationListener", "()Lcom/evdemex/sdk/EvdemexPushNotificationListener;", "GetGetNotificationListenerHandler")]
            get {
                const string __id = "getNotificationListener.()Lcom/evdemex/sdk/EvdemexPushNotificationListener;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // Wraps the returned reference as IEvdemexPushNotificationListener and takes
                    // over the local reference.
                    return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.IEvdemexPushNotificationListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setNotificationListener", "(Lcom/evdemex/sdk/EvdemexPushNotificationListener;)V", "GetSetNotificationListener_Lcom_evdemex_sdk_EvdemexPushNotificationListener_Handler")]
            set {
                const string __id = "setNotificationListener.(Lcom/evdemex/sdk/EvdemexPushNotificationListener;)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The cast to Java.Lang.Object is what requires the listener to be a Java peer;
                // its handle is passed without creating a new reference, and null becomes Java
                // null.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object)(object)value).Handle);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the listener alive for the length of the Java call so its handle stays
                    // valid.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Backs the getter only; SetOrientation is the writer and returns the config object.
        /// </summary>
        static Delegate GetGetOrientationHandler ()
        {
            if (cb_getOrientation == null)
                cb_getOrientation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOrientation);
            return cb_getOrientation;
        }

        static IntPtr n_GetOrientation (IntPtr jnienv, IntPtr native__this)
        {
            // Hands the orientation object back to Java as a new local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Orientation);
        }

        /// <summary>
        /// An EvdemexOrientation peer, read-only here; SetOrientation near the end of the class
        /// writes it.
        /// </summary>
        public virtual unsafe global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation Orientation {
            [global::Android.Runtime.Register ("getOrientation", "()Lcom/evdemex/sdk/messaging/EvdemexOrientation;", "GetGetOrientationHandler")]
            get {
                const string __id = "getOrientation.()Lcom/evdemex/sdk/messaging/EvdemexOrientation;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // The returned orientation reference is wrapped and taken over with
                    // TransferLocalRef.
                    return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getSelectedStack, whose result is an EvdemexStack object reference.
        /// </summary>
        static Delegate GetGetSelectedStackHandler ()
        {
            if (cb_getSelectedStack == null)
                cb_getSelectedStack = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedStack);
            return cb_getSelectedStack;
        }

        static IntPtr n_GetSelectedStack (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's stack object to Java as a new local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SelectedStack);
        }

        static Delegate GetSetSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_Handler ()
        {
            if (cb_setSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_ == null)
                cb_setSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_);
            return cb_setSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_;
        }

        /// <summary>
        /// The Java argument is named stack in the callback. It is wrapped without taking
        /// ownership, then assigned through the virtual setter.
        /// </summary>
        static void n_SetSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_ (IntPtr jnienv, IntPtr native__this, IntPtr native_stack)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.Config.EvdemexStack stack = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexStack> (native_stack, JniHandleOwnership.DoNotTransfer);
            __this.SelectedStack = stack;
        }

        /// <summary>
        /// Holds an EvdemexStack peer. Assigning null sends Java null.
        /// </summary>
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexStack SelectedStack {
            [global::Android.Runtime.Register ("getSelectedStack", "()Lcom/evdemex/sdk/config/EvdemexStack;", "GetGetSelectedStackHandler")]
            get {
                const string __id = "getSelectedStack.()Lcom/evdemex/sdk/config/EvdemexStack;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // Wraps the returned EvdemexStack and takes over its local reference.
                    return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexStack> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setSelectedStack", "(Lcom/evdemex/sdk/config/EvdemexStack;)V", "GetSetSelectedStack_Lcom_evdemex_sdk_config_EvdemexStack_Handler")]
            set {
                const string __id = "setSelectedStack.(Lcom/evdemex/sdk/config/EvdemexStack;)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Null becomes a zero handle; otherwise the existing handle of the stack wrapper
                // is passed.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the stack wrapper reachable until the Java call returns.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Delegate for isSendQueuedEventsOnResume, cached in its cb_ field after first use.
        /// </summary>
        static Delegate GetIsSendQueuedEventsOnResumeHandler ()
        {
            if (cb_isSendQueuedEventsOnResume == null)
                cb_isSendQueuedEventsOnResume = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSendQueuedEventsOnResume);
            return cb_isSendQueuedEventsOnResume;
        }

        static bool n_IsSendQueuedEventsOnResume (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the property's bool as the jboolean result.
            return Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SendQueuedEventsOnResume;
        }

        static Delegate GetSetSendQueuedEventsOnResume_ZHandler ()
        {
            if (cb_setSendQueuedEventsOnResume_Z == null)
                cb_setSendQueuedEventsOnResume_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetSendQueuedEventsOnResume_Z);
            return cb_setSendQueuedEventsOnResume_Z;
        }

        /// <summary>
        /// Forwards Java's boolean argument to the virtual setter unchanged.
        /// </summary>
        static void n_SetSendQueuedEventsOnResume_Z (IntPtr jnienv, IntPtr native__this, bool sendQueuedEventsOnResume)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SendQueuedEventsOnResume = sendQueuedEventsOnResume;
        }

        /// <summary>
        /// Stored and read on the Java side. This wrapper neither schedules nor sends anything
        /// itself.
        /// </summary>
        public virtual unsafe bool SendQueuedEventsOnResume {
            [global::Android.Runtime.Register ("isSendQueuedEventsOnResume", "()Z", "GetIsSendQueuedEventsOnResumeHandler")]
            get {
                const string __id = "isSendQueuedEventsOnResume.()Z";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setSendQueuedEventsOnResume", "(Z)V", "GetSetSendQueuedEventsOnResume_ZHandler")]
            set {
                // (Z)V means one boolean parameter and no result.
                const string __id = "setSendQueuedEventsOnResume.(Z)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate for getSilentPushListener, whose result is a Java object reference.
        /// </summary>
        static Delegate GetGetSilentPushListenerHandler ()
        {
            if (cb_getSilentPushListener == null)
                cb_getSilentPushListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSilentPushListener);
            return cb_getSilentPushListener;
        }

        static IntPtr n_GetSilentPushListener (IntPtr jnienv, IntPtr native__this)
        {
            // Hands the listener back to Java as a new local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SilentPushListener);
        }

        static Delegate GetSetSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_Handler ()
        {
            if (cb_setSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_ == null)
                cb_setSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_);
            return cb_setSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_;
        }

        /// <summary>
        /// Wraps the incoming Java reference as IEvdemexSilentPushListener without taking
        /// ownership, then assigns it through the virtual setter.
        /// </summary>
        static void n_SetSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_silentPushListener)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Evdemex.Sdk.IEvdemexSilentPushListener silentPushListener = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.IEvdemexSilentPushListener> (native_silentPushListener, JniHandleOwnership.DoNotTransfer);
            __this.SilentPushListener = silentPushListener;
        }

        /// <summary>
        /// The same rule applies as for NotificationListener: a managed implementation must also
        /// derive from Java.Lang.Object, or the setter's cast throws.
        /// </summary>
        public virtual unsafe global::Com.Evdemex.Sdk.IEvdemexSilentPushListener SilentPushListener {
            [global::Android.Runtime.Register ("getSilentPushListener", "()Lcom/evdemex/sdk/EvdemexSilentPushListener;", "GetGetSilentPushListenerHandler")]
            get {
                const string __id = "getSilentPushListener.()Lcom/evdemex/sdk/EvdemexSilentPushListener;";
            
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // Wraps the returned reference as the listener interface and takes over its
                    // local reference.
                    return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.IEvdemexSilentPushListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            [global::Android.Runtime.Register ("setSilentPushListener", "(Lcom/evdemex/sdk/EvdemexSilentPushListener;)V", "GetSetSilentPushListener_Lcom_evdemex_sdk_EvdemexSilentPushListener_Handler")]
            set {
                const string __id = "setSilentPushListener.(Lcom/evdemex/sdk/EvdemexSilentPushListener;)V";
            
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Going through object lets the interface value be cast to Java.Lang.Object to
                // read its handle. A value that is not a Java peer fails here.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object)(object)value).Handle);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the listener alive until the Java call returns.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Delegate for generateUrls(int). It is an Action because the Java method returns void.
        /// </summary>
        static Delegate GetGenerateUrls_IHandler ()
        {
            if (cb_generateUrls_I == null)
                cb_generateUrls_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_GenerateUrls_I);
            return cb_generateUrls_I;
        }

        /// <summary>
        /// Java calls this with appId as a jint; the virtual method is invoked, so an override in a
        /// C# subclass runs.
        /// </summary>
        static void n_GenerateUrls_I (IntPtr jnienv, IntPtr native__this, int appId)
        {
            global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GenerateUrls (appId);
        }

        /// <summary>
        /// Sends appId to the Java method generateUrls and returns nothing. The effect of the
        /// number is defined by the Java side. With no object argument there is nothing to keep
        /// alive or release, so no try/finally is needed.
        /// </summary>
        [global::Android.Runtime.Register ("generateUrls", "(I)V", "GetGenerateUrls_IHandler")]
        public virtual unsafe void GenerateUrls (int appId)
        {
            // (I)V means one int parameter and a void result.
            const string __id = "generateUrls.(I)V";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (appId);
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        /// <summary>
        /// The delegate is a Func ending in IntPtr because setAppStore returns the config object as
        /// a JNI reference.
        /// </summary>
        static Delegate GetSetAppStore_Ljava_lang_String_Handler ()
        {
            if (cb_setAppStore_Ljava_lang_String_ == null)
                cb_setAppStore_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetAppStore_Ljava_lang_String_);
            return cb_setAppStore_Ljava_lang_String_;
        }

        /// <summary>
        /// Fluent setters return a EvdemexConfigBase. The managed result is handed back to Java as
        /// a new local reference. A null result becomes a Java null.
        /// </summary>
        static IntPtr n_SetAppStore_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appStore)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // GetString with DoNotTransfer converts the Java string argument without deleting the
            // caller's reference to it.
            string appStore = Android.Runtime.JNIEnv.GetString (native_appStore, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetAppStore (appStore));
        }

        /// <summary>
        /// Builder-style setter: Java receives the new value and returns a config object, which
        /// this method wraps and returns so calls can be chained. The signature
        /// (Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase; reads as one String
        /// parameter and a config result.
        /// </summary>
        [global::Android.Runtime.Register ("setAppStore", "(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetAppStore_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetAppStore (string appStore)
        {
            const string __id = "setAppStore.(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            // NewString creates a local reference that this method owns. It is deleted in the
            // finally block after the call.
            IntPtr native_appStore = Android.Runtime.JNIEnv.NewString (appStore);
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (native_appStore);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // GetObject maps the returned reference to a managed wrapper and takes over the
                // local reference. When Java returns the same object, the wrapper registered for
                // it can be reused.
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Runs even if the Java call throws, so the string's local reference is always
                // released.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_appStore);
            }
        }

        /// <summary>
        /// Delegate for setAppVersion, typed as a Func returning IntPtr because the method returns
        /// the config object.
        /// </summary>
        static Delegate GetSetAppVersion_Ljava_lang_String_Handler ()
        {
            if (cb_setAppVersion_Ljava_lang_String_ == null)
                cb_setAppVersion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetAppVersion_Ljava_lang_String_);
            return cb_setAppVersion_Ljava_lang_String_;
        }

        static IntPtr n_SetAppVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appVersion)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the Java string argument without taking over the caller's reference.
            string appVersion = Android.Runtime.JNIEnv.GetString (native_appVersion, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetAppVersion (appVersion));
        }

        /// <summary>
        /// Works like SetAppStore: writes through Java and returns the wrapped config object for
        /// chaining.
        /// </summary>
        [global::Android.Runtime.Register ("setAppVersion", "(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetAppVersion_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetAppVersion (string appVersion)
        {
            const string __id = "setAppVersion.(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            // The new Java string is owned here and deleted in the finally block below.
            IntPtr native_appVersion = Android.Runtime.JNIEnv.NewString (appVersion);
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (native_appVersion);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_appVersion);
            }
        }

        /// <summary>
        /// Delegate for setAutoDownloadCampaignsAndResources. The bool is the argument and IntPtr
        /// the returned config reference.
        /// </summary>
        static Delegate GetSetAutoDownloadCampaignsAndResources_ZHandler ()
        {
            if (cb_setAutoDownloadCampaignsAndResources_Z == null)
                cb_setAutoDownloadCampaignsAndResources_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetAutoDownloadCampaignsAndResources_Z);
            return cb_setAutoDownloadCampaignsAndResources_Z;
        }

        static IntPtr n_SetAutoDownloadCampaignsAndResources_Z (IntPtr jnienv, IntPtr native__this, bool autoDownload)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Passes the flag to the virtual method and hands its result back to Java as a new
            // local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetAutoDownloadCampaignsAndResources (autoDownload));
        }

        /// <summary>
        /// The only writer for IsAutoDownloadCampaignsAndResources. A boolean argument needs no
        /// reference handling, so there is no try/finally.
        /// </summary>
        [global::Android.Runtime.Register ("setAutoDownloadCampaignsAndResources", "(Z)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetAutoDownloadCampaignsAndResources_ZHandler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetAutoDownloadCampaignsAndResources (bool autoDownload)
        {
            const string __id = "setAutoDownloadCampaignsAndResources.(Z)Lcom/evdemex/sdk/config/EvdemexConfigBase;";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (autoDownload);
            // Z in the signature is the boolean argument; the call returns the config object,
            // which is wrapped next.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for setContentUrl, with a URL reference in and a config reference out.
        /// </summary>
        static Delegate GetSetContentUrl_Ljava_net_URL_Handler ()
        {
            if (cb_setContentUrl_Ljava_net_URL_ == null)
                cb_setContentUrl_Ljava_net_URL_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetContentUrl_Ljava_net_URL_);
            return cb_setContentUrl_Ljava_net_URL_;
        }

        static IntPtr n_SetContentUrl_Ljava_net_URL_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contentUrl)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the incoming URL without taking ownership, since the Java caller keeps it.
            global::Java.Net.URL contentUrl = global::Java.Lang.Object.GetObject<Java.Net.URL> (native_contentUrl, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetContentUrl (contentUrl));
        }

        /// <summary>
        /// Writer for ContentUrl. Null is sent as Java null, and the returned config object is
        /// wrapped for chaining.
        /// </summary>
        [global::Android.Runtime.Register ("setContentUrl", "(Ljava/net/URL;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetContentUrl_Ljava_net_URL_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetContentUrl (global::Java.Net.URL contentUrl)
        {
            const string __id = "setContentUrl.(Ljava/net/URL;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Passes the URL wrapper's existing handle, or zero for null; no new reference is
                // created, so nothing needs deleting.
                __args [0] = new JniArgumentValue ((contentUrl == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contentUrl).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the URL wrapper alive until the Java call has returned.
                GC.KeepAlive (contentUrl);
            }
        }

        /// <summary>
        /// Delegate for setDbName, with a string reference in and a config reference out.
        /// </summary>
        static Delegate GetSetDbName_Ljava_lang_String_Handler ()
        {
            if (cb_setDbName_Ljava_lang_String_ == null)
                cb_setDbName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetDbName_Ljava_lang_String_);
            return cb_setDbName_Ljava_lang_String_;
        }

        static IntPtr n_SetDbName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dbName)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the Java string argument while leaving its reference with the caller.
            string dbName = Android.Runtime.JNIEnv.GetString (native_dbName, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetDbName (dbName));
        }

        /// <summary>
        /// Writer for DbName. Follows the same string pattern as SetAppStore and returns the
        /// wrapped config object.
        /// </summary>
        [global::Android.Runtime.Register ("setDbName", "(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetDbName_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetDbName (string dbName)
        {
            const string __id = "setDbName.(Ljava/lang/String;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            // The new Java string is owned by this method until the finally block deletes it.
            IntPtr native_dbName = Android.Runtime.JNIEnv.NewString (dbName);
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (native_dbName);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_dbName);
            }
        }

        /// <summary>
        /// Delegate for setEventsUrl, taking a URL reference and returning the config reference.
        /// </summary>
        static Delegate GetSetEventsUrl_Ljava_net_URL_Handler ()
        {
            if (cb_setEventsUrl_Ljava_net_URL_ == null)
                cb_setEventsUrl_Ljava_net_URL_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetEventsUrl_Ljava_net_URL_);
            return cb_setEventsUrl_Ljava_net_URL_;
        }

        static IntPtr n_SetEventsUrl_Ljava_net_URL_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventsUrl)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the incoming URL reference with DoNotTransfer before passing it to the virtual
            // method.
            global::Java.Net.URL eventsUrl = global::Java.Lang.Object.GetObject<Java.Net.URL> (native_eventsUrl, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetEventsUrl (eventsUrl));
        }

        /// <summary>
        /// Writer for EventsUrl. Same URL handling as SetContentUrl, including null sent as Java
        /// null.
        /// </summary>
        [global::Android.Runtime.Register ("setEventsUrl", "(Ljava/net/URL;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetEventsUrl_Ljava_net_URL_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetEventsUrl (global::Java.Net.URL eventsUrl)
        {
            const string __id = "setEventsUrl.(Ljava/net/URL;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((eventsUrl == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventsUrl).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the URL wrapper reachable for the duration of the Java call.
                GC.KeepAlive (eventsUrl);
            }
        }

        /// <summary>
        /// Delegate for setIdentityUrl, taking a URL reference and returning the config reference.
        /// </summary>
        static Delegate GetSetIdentityUrl_Ljava_net_URL_Handler ()
        {
            if (cb_setIdentityUrl_Ljava_net_URL_ == null)
                cb_setIdentityUrl_Ljava_net_URL_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetIdentityUrl_Ljava_net_URL_);
            return cb_setIdentityUrl_Ljava_net_URL_;
        }

        static IntPtr n_SetIdentityUrl_Ljava_net_URL_ (IntPtr jnienv, IntPtr native__this, IntPtr native_identityUrl)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the incoming URL without taking ownership, then calls the virtual
            // SetIdentityUrl.
            global::Java.Net.URL identityUrl = global::Java.Lang.Object.GetObject<Java.Net.URL> (native_identityUrl, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetIdentityUrl (identityUrl));
        }

        /// <summary>
        /// Writer for IdentityUrl, with the same null and lifetime handling as the other URL
        /// setters.
        /// </summary>
        [global::Android.Runtime.Register ("setIdentityUrl", "(Ljava/net/URL;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetIdentityUrl_Ljava_net_URL_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetIdentityUrl (global::Java.Net.URL identityUrl)
        {
            const string __id = "setIdentityUrl.(Ljava/net/URL;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((identityUrl == null) ? IntPtr.Zero : ((global::Java.Lang.Object) identityUrl).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the URL wrapper alive until Java is done with its handle.
                GC.KeepAlive (identityUrl);
            }
        }

        /// <summary>
        /// Delegate for setLanguage, whose argument is a java.util.Locale reference.
        /// </summary>
        static Delegate GetSetLanguage_Ljava_util_Locale_Handler ()
        {
            if (cb_setLanguage_Ljava_util_Locale_ == null)
                cb_setLanguage_Ljava_util_Locale_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetLanguage_Ljava_util_Locale_);
            return cb_setLanguage_Ljava_util_Locale_;
        }

        static IntPtr n_SetLanguage_Ljava_util_Locale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_locale)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java Locale argument without taking ownership, then hands it to the
            // virtual SetLanguage.
            global::Java.Util.Locale locale = global::Java.Lang.Object.GetObject<Java.Util.Locale> (native_locale, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetLanguage (locale));
        }

        /// <summary>
        /// Writer for Language. It takes a Locale even though the Language property reads back a
        /// string; null is sent as Java null.
        /// </summary>
        [global::Android.Runtime.Register ("setLanguage", "(Ljava/util/Locale;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetLanguage_Ljava_util_Locale_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetLanguage (global::Java.Util.Locale locale)
        {
            const string __id = "setLanguage.(Ljava/util/Locale;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((locale == null) ? IntPtr.Zero : ((global::Java.Lang.Object) locale).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the Locale wrapper alive until the Java call returns.
                GC.KeepAlive (locale);
            }
        }

        /// <summary>
        /// Delegate for setMaxEventsPerFlush, with an int argument and a config reference result.
        /// </summary>
        static Delegate GetSetMaxEventsPerFlush_IHandler ()
        {
            if (cb_setMaxEventsPerFlush_I == null)
                cb_setMaxEventsPerFlush_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetMaxEventsPerFlush_I);
            return cb_setMaxEventsPerFlush_I;
        }

        static IntPtr n_SetMaxEventsPerFlush_I (IntPtr jnienv, IntPtr native__this, int maxEventsPerFlush)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Calls the virtual setter with Java's int and returns its result to Java as a new
            // local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetMaxEventsPerFlush (maxEventsPerFlush));
        }

        /// <summary>
        /// Writer for MaxEventsPerFlush. The int reaches Java unchanged, as no range check is made
        /// here.
        /// </summary>
        [global::Android.Runtime.Register ("setMaxEventsPerFlush", "(I)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetMaxEventsPerFlush_IHandler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetMaxEventsPerFlush (int maxEventsPerFlush)
        {
            const string __id = "setMaxEventsPerFlush.(I)Lcom/evdemex/sdk/config/EvdemexConfigBase;";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (maxEventsPerFlush);
            // (I) followed by the config type means one int in and the config object out.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for setMaxSqliteDbSize, taking a long to match the J in the signature.
        /// </summary>
        static Delegate GetSetMaxSqliteDbSize_JHandler ()
        {
            if (cb_setMaxSqliteDbSize_J == null)
                cb_setMaxSqliteDbSize_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetMaxSqliteDbSize_J);
            return cb_setMaxSqliteDbSize_J;
        }

        static IntPtr n_SetMaxSqliteDbSize_J (IntPtr jnienv, IntPtr native__this, long maxSqliteDbSize)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Passes Java's long to the virtual setter and returns the resulting config object as
            // a local reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetMaxSqliteDbSize (maxSqliteDbSize));
        }

        /// <summary>
        /// Writer for MaxSqliteDbSize. The full 64-bit value is passed unchanged in the single
        /// argument slot.
        /// </summary>
        [global::Android.Runtime.Register ("setMaxSqliteDbSize", "(J)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetMaxSqliteDbSize_JHandler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetMaxSqliteDbSize (long maxSqliteDbSize)
        {
            const string __id = "setMaxSqliteDbSize.(J)Lcom/evdemex/sdk/config/EvdemexConfigBase;";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (maxSqliteDbSize);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for setNewSessionInterval, taking a long and returning the config reference.
        /// </summary>
        static Delegate GetSetNewSessionInterval_JHandler ()
        {
            if (cb_setNewSessionInterval_J == null)
                cb_setNewSessionInterval_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetNewSessionInterval_J);
            return cb_setNewSessionInterval_J;
        }

        static IntPtr n_SetNewSessionInterval_J (IntPtr jnienv, IntPtr native__this, long newSessionInterval)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Forwards Java's long to the virtual setter and hands the result back as a new local
            // reference.
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetNewSessionInterval (newSessionInterval));
        }

        /// <summary>
        /// Writer for NewSessionInterval. The long is passed unchanged, and its unit is defined on
        /// the Java side.
        /// </summary>
        [global::Android.Runtime.Register ("setNewSessionInterval", "(J)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetNewSessionInterval_JHandler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetNewSessionInterval (long newSessionInterval)
        {
            const string __id = "setNewSessionInterval.(J)Lcom/evdemex/sdk/config/EvdemexConfigBase;";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (newSessionInterval);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for setOrientation, taking an EvdemexOrientation reference and returning the
        /// config reference.
        /// </summary>
        static Delegate GetSetOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler ()
        {
            if (cb_setOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ == null)
                cb_setOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_);
            return cb_setOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_;
        }

        static IntPtr n_SetOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_orientation)
        {
            global::Com.Evdemex.Sdk.Config.EvdemexConfigBase __this = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the incoming orientation reference without taking ownership before calling the
            // virtual SetOrientation.
            global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation = global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Messaging.EvdemexOrientation> (native_orientation, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetOrientation (orientation));
        }

        /// <summary>
        /// Writer for Orientation. Null is sent as Java null, and the returned config object is
        /// wrapped so calls can be chained.
        /// </summary>
        [global::Android.Runtime.Register ("setOrientation", "(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Lcom/evdemex/sdk/config/EvdemexConfigBase;", "GetSetOrientation_Lcom_evdemex_sdk_messaging_EvdemexOrientation_Handler")]
        public virtual unsafe global::Com.Evdemex.Sdk.Config.EvdemexConfigBase SetOrientation (global::Com.Evdemex.Sdk.Messaging.EvdemexOrientation orientation)
        {
            const string __id = "setOrientation.(Lcom/evdemex/sdk/messaging/EvdemexOrientation;)Lcom/evdemex/sdk/config/EvdemexConfigBase;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Passes the orientation wrapper's existing handle, or zero for null, so no
                // reference has to be deleted afterwards.
                __args [0] = new JniArgumentValue ((orientation == null) ? IntPtr.Zero : ((global::Java.Lang.Object) orientation).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Evdemex.Sdk.Config.EvdemexConfigBase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the orientation wrapper alive until the Java call has returned.
                GC.KeepAlive (orientation);
            }
        }

    }
}
