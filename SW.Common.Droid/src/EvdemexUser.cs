/*
 * Wraps a Java user object that holds two string identifiers and a verified flag, and passes calls
 * across JNI in both directions. When managed code reads or writes the properties, the accessors
 * call the matching Java getters and setters, converting strings into Java strings and deleting
 * every local reference they create. For calls coming from Java, the Register attribute on each
 * accessor names a handler method. That handler lazily builds and caches a delegate to an n_
 * callback, which finds the managed peer for the Java object and calls the virtual property.
 * Because of this path, a property overridden in a managed subclass is what answers Java's call.
 * The constructor creates the Java object from the three values.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Evdemex.Sdk
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.evdemex.sdk']/class[@name='EvdemexUser']"
    [global::Android.Runtime.Register("com/evdemex/sdk/EvdemexUser", DoNotGenerateAcw = true)]
    public class EvdemexUser : global::Java.Lang.Object
    {
        /// <summary>
        /// Cached callback delegate; it stays null until Java first asks for the getExternalUserId
        /// handler.
        /// </summary>
        static global::System.Delegate cb_getExternalUserId;
#pragma warning disable 0169
        /// <summary>
        /// Builds the delegate on first use and returns the same instance on every later call. The
        /// handler name in the getter's Register attribute points at this method.
        /// </summary>
        static Delegate GetGetExternalUserIdHandler ()
        {
            if (cb_getExternalUserId == null)
                cb_getExternalUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExternalUserId);
            return cb_getExternalUserId;
        }

        /// <summary>
        /// Callback entered from Java: it finds the managed wrapper for the Java object without
        /// taking ownership of that reference, reads the virtual property, and returns a new Java
        /// string local reference to the caller.
        /// </summary>
        static IntPtr n_GetExternalUserId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.EvdemexUser __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.ExternalUserId);
        }
#pragma warning restore 0169

        static global::System.Delegate cb_setExternalUserId_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetExternalUserId_Ljava_lang_String_Handler ()
        {
            if (cb_setExternalUserId_Ljava_lang_String_ == null)
                cb_setExternalUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetExternalUserId_Ljava_lang_String_);
            return cb_setExternalUserId_Ljava_lang_String_;
        }

        /// <summary>
        /// The incoming Java string belongs to the caller, so it is read with DoNotTransfer and is
        /// not deleted here.
        /// </summary>
        static void n_SetExternalUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_externalUserId)
        {
            global::Com.Evdemex.Sdk.EvdemexUser __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string externalUserId = JNIEnv.GetString (native_externalUserId, JniHandleOwnership.DoNotTransfer);
            // The value goes through the virtual setter, so a subclass override is the code that
            // receives what Java wrote.
            __this.ExternalUserId = externalUserId;
        }
#pragma warning restore 0169

        static global::System.Delegate cb_getEvdemexUserId;
#pragma warning disable 0169
        static Delegate GetGetEvdemexUserIdHandler ()
        {
            if (cb_getEvdemexUserId == null)
                cb_getEvdemexUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEvdemexUserId);
            return cb_getEvdemexUserId;
        }

        /// <summary>
        /// Works the same way as n_GetExternalUserId, but for the EvdemexUserId property.
        /// </summary>
        static IntPtr n_GetEvdemexUserId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.EvdemexUser __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.EvdemexUserId);
        }
#pragma warning restore 0169

        static global::System.Delegate cb_setEvdemexUserId_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetEvdemexUserId_Ljava_lang_String_Handler ()
        {
            if (cb_setEvdemexUserId_Ljava_lang_String_ == null)
                cb_setEvdemexUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEvdemexUserId_Ljava_lang_String_);
            return cb_setEvdemexUserId_Ljava_lang_String_;
        }

        /// <summary>
        /// Works the same way as n_SetExternalUserId_Ljava_lang_String_, but for the EvdemexUserId
        /// property.
        /// </summary>
        static void n_SetEvdemexUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_evdemexUserId)
        {
            global::Com.Evdemex.Sdk.EvdemexUser __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string evdemexUserId = JNIEnv.GetString (native_evdemexUserId, JniHandleOwnership.DoNotTransfer);
            __this.EvdemexUserId = evdemexUserId;
        }
#pragma warning restore 0169

        static global::System.Delegate cb_isVerified;
#pragma warning disable 0169
        static Delegate GetIsVerifiedHandler ()
        {
            if (cb_isVerified == null)
                cb_isVerified = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsVerified);
            return cb_isVerified;
        }

        /// <summary>
        /// The boolean is passed across JNI directly, so no reference needs to be created or freed.
        /// </summary>
        static bool n_IsVerified (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evdemex.Sdk.EvdemexUser __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Verified;
        }
#pragma warning restore 0169

        static global::System.Delegate cb_setVerified_Z;
#pragma warning disable 0169
        static Delegate GetSetVerified_ZHandler ()
        {
            if (cb_setVerified_Z == null)
                cb_setVerified_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetVerified_Z);
            return cb_setVerified_Z;
        }

        /// <summary>
        /// Java passes the new flag value as a plain boolean, and it is stored through the virtual
        /// setter.
        /// </summary>
        static void n_SetVerified_Z (IntPtr jnienv, IntPtr native__this, bool verified)
        {
            global::Com.Evdemex.Sdk.EvdemexUser __this = global::Java.Lang.Object.GetObject<global::Com.Evdemex.Sdk.EvdemexUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Verified = verified;
        }
#pragma warning restore 0169

        /// <summary>
        /// Returns the JNI class reference resolved by _members.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// The Register attribute ties this constructor to the Java constructor with signature
        /// (String, String, boolean).
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "(Ljava/lang/String;Ljava/lang/String;Z)V", "")]
        public unsafe EvdemexUser(string evdemexUserId, string externalUserId, bool verified) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a Java peer is already attached, so that a second Java object is
            // not created for this wrapper.
            if (Handle != IntPtr.Zero)
                return;

            // Both strings are converted before the try block, and the finally block deletes them
            // whether construction succeeds or throws.
            IntPtr native_evdemexUserId = JNIEnv.NewString (evdemexUserId);
            IntPtr native_externalUserId = JNIEnv.NewString (externalUserId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_evdemexUserId);
                __args [1] = new JniArgumentValue (native_externalUserId);
                __args [2] = new JniArgumentValue (verified);
                // The same three arguments are passed to both steps. FinishCreateInstance runs
                // after SetHandle, so it works on the newly created object.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Z)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Z)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_evdemexUserId);
                JNIEnv.DeleteLocalRef (native_externalUserId);
            }
        }

        /// <summary>
        /// The getter calls the Java getExternalUserId virtually. The returned local reference is
        /// transferred to GetString, which converts it to a managed string and releases it.
        /// </summary>
        public virtual unsafe string ExternalUserId
        {
            [global::Android.Runtime.Register ("getExternalUserId", "()Ljava/lang/String;", "GetGetExternalUserIdHandler")]
            get {
                    return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getExternalUserId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            [global::Android.Runtime.Register ("setExternalUserId", "(Ljava/lang/String;)V", "GetSetExternalUserId_Ljava_lang_String_Handler")]
            set {
                // The Java copy of the value exists only for the duration of the call and is
                // deleted in finally.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setExternalUserId.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        public virtual unsafe string EvdemexUserId
        {
            [global::Android.Runtime.Register ("getEvdemexUserId", "()Ljava/lang/String;", "GetGetEvdemexUserIdHandler")]
            get {
                    // Works the same way as the ExternalUserId getter, but calls getEvdemexUserId.
                    return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEvdemexUserId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            [global::Android.Runtime.Register ("setEvdemexUserId", "(Ljava/lang/String;)V", "GetSetEvdemexUserId_Ljava_lang_String_Handler")]
            set {
                // The Java string for the new value is deleted in finally once setEvdemexUserId
                // returns.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setEvdemexUserId.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        public virtual unsafe bool Verified
        {
            [global::Android.Runtime.Register ("isVerified", "()Z", "GetIsVerifiedHandler")]
            get {
                const string __id = "isVerified.()Z";
                try {
                    // A Java boolean needs no conversion, so the try/finally has nothing to
                    // release.
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
            [global::Android.Runtime.Register ("setVerified", "(Z)V", "GetSetVerified_ZHandler")]
            set {
                const string __id = "setVerified.(Z)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // The flag is passed by value, and no reference is created for it.
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// This binds to the Java class com/evdemex/sdk/EvdemexUser; the Threshold overrides use it to
        /// tell whether a call should be dispatched virtually or non-virtually.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/evdemex/sdk/EvdemexUser", typeof (EvdemexUser));

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when wrapping a Java EvdemexUser that already exists; the Java constructor is never
        /// called.
        /// </summary>
        protected EvdemexUser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
