/*
 * Exposes the Java class com/talretia/lisence/CTelephoneInfo to .NET. Each property or method
 * builds a "name.signature" key and looks up the cached JNI method through the shared static
 * _members table. It then calls the Java method on this object's handle and turns the result back
 * into a .NET string or bool. Instances come from the static GetInstance(Context) or from the
 * runtime wrapping a Java reference, because the class offers no public constructor. Each virtual
 * member also has a lazily built delegate and a static n_ callback, reached by name from its
 * Register attribute, so Java can call a managed subclass that overrides the member.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']"
    [global::Android.Runtime.Register("com/talretia/lisence/CTelephoneInfo", DoNotGenerateAcw = true)]
    public class CTelephoneInfo : global::Java.Lang.Object
    {
        /// <summary>
        /// JNI class handle for com/talretia/lisence/CTelephoneInfo, taken from _members. The `new`
        /// modifier hides the base Java.Lang.Object handle, so lookups made through this type
        /// resolve against this Java class.
        /// </summary>
        internal static new global::System.IntPtr class_ref {
            get => _members.JniPeerType.PeerReference.Handle;
        }

        /// <summary>
        /// Hands the base Java.Lang.Object code this class's member table, so JNI calls made
        /// through the base type look up method IDs on com/talretia/lisence/CTelephoneInfo rather
        /// than java/lang/Object.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get => _members;
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            // Like ThresholdType below and class_ref above, this reads from the single readonly
            // _members, so the Java class and managed type reported to the runtime cannot
            // disagree.
            get => _members.JniPeerType.PeerReference.Handle;
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get => _members.ManagedPeerType;
        }

        /// <summary>
        /// Wraps a Java object that already exists instead of creating one. The runtime uses it,
        /// for example, when GetInstance returns a handle that has no managed peer yet. transfer
        /// says whether this wrapper takes over the passed reference or leaves it with the caller
        /// (DoNotTransfer).
        /// </summary>
        protected CTelephoneInfo (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached callback delegate for getINumeric. It stays null until GetGetINumericHandler
        /// first runs, and later calls reuse the same delegate.
        /// </summary>
        static Delegate cb_getINumeric;
#pragma warning disable 0169
        /// <summary>
        /// Connector named in the Register attribute on INumeric. The runtime calls it by that name
        /// when a managed subclass overrides INumeric, and binds the Java method to the delegate it
        /// returns.
        /// </summary>
        static Delegate GetGetINumericHandler ()
        {
            // JNINativeWrapper.CreateDelegate wraps n_GetINumeric so that a managed exception
            // thrown inside it is caught at the JNI boundary and raised in Java, instead of
            // unwinding through native frames.
            if (cb_getINumeric == null)
                cb_getINumeric = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetINumeric);
            return cb_getINumeric;
        }

        static IntPtr n_GetINumeric (IntPtr jnienv, IntPtr native__this)
        {
            // native__this belongs to the JNI caller, so DoNotTransfer leaves it alive. GetObject
            // returns the existing managed peer for that Java object, which is how a subclass
            // override gets reached.
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Converts the managed result into a new Java string local reference handed back to
            // Java; a null string becomes a Java null.
            return global::Android.Runtime.JNIEnv.NewString (__this.INumeric);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='getINumeric' and count(parameter)=0]"
        public virtual unsafe string INumeric {
            // "()Ljava/lang/String;" means no parameters and a java.lang.String result; the third
            // argument names the connector above.
            [global::Android.Runtime.Register ("getINumeric", "()Ljava/lang/String;", "GetGetINumericHandler")]
            get {
                // Key for the method ID cache in _members: the Java method name, a dot, then its
                // JNI signature, here "getINumeric" + "." + "()Ljava/lang/String;". It must match
                // the Java declaration exactly, or the lookup fails on the first call.
                const string __id = "getINumeric.()Ljava/lang/String;";
                try {
                    // Calls getINumeric on this object's handle with no arguments (null argument
                    // pointer) and receives a JNI local reference to the returned string.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // TransferLocalRef lets GetString delete that local reference after copying
                    // the characters into a .NET string, so repeated reads do not fill the local
                    // reference table; a Java null yields null.
                    return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Same lazy delegate cache as cb_getINumeric, here for getINumeric1.
        /// </summary>
        static Delegate cb_getINumeric1;
#pragma warning disable 0169
        static Delegate GetGetINumeric1Handler ()
        {
            if (cb_getINumeric1 == null)
                cb_getINumeric1 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetINumeric1);
            return cb_getINumeric1;
        }

        static IntPtr n_GetINumeric1 (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.NewString (__this.INumeric1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='getINumeric1' and count(parameter)=0]"
        public virtual unsafe string INumeric1 {
            // Same shape as INumeric; only the Java method name getINumeric1 differs, so a change
            // to the string conversion has to be repeated in each of these getters.
            [global::Android.Runtime.Register ("getINumeric1", "()Ljava/lang/String;", "GetGetINumeric1Handler")]
            get {
                const string __id = "getINumeric1.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Callback cache for getINumeric2, filled on the first GetGetINumeric2Handler call.
        /// </summary>
        static Delegate cb_getINumeric2;
#pragma warning disable 0169
        static Delegate GetGetINumeric2Handler ()
        {
            if (cb_getINumeric2 == null)
                cb_getINumeric2 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetINumeric2);
            return cb_getINumeric2;
        }

        static IntPtr n_GetINumeric2 (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.NewString (__this.INumeric2);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='getINumeric2' and count(parameter)=0]"
        public virtual unsafe string INumeric2 {
            [global::Android.Runtime.Register ("getINumeric2", "()Ljava/lang/String;", "GetGetINumeric2Handler")]
            get {
                // Key "getINumeric2.()Ljava/lang/String;". The trailing digit is part of the Java
                // method name, not an overload marker, since the method takes no parameters.
                const string __id = "getINumeric2.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_getImeiSIM1;
#pragma warning disable 0169
        static Delegate GetGetImeiSIM1Handler ()
        {
            if (cb_getImeiSIM1 == null)
                cb_getImeiSIM1 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImeiSIM1);
            return cb_getImeiSIM1;
        }

        static IntPtr n_GetImeiSIM1 (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.NewString (__this.ImeiSIM1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='getImeiSIM1' and count(parameter)=0]"
        public virtual unsafe string? ImeiSIM1 {
            // getImeiSIM1 returns a Java String. The property is declared nullable because a Java
            // null arrives here as null through GetString.
            [global::Android.Runtime.Register ("getImeiSIM1", "()Ljava/lang/String;", "GetGetImeiSIM1Handler")]
            get {
                const string __id = "getImeiSIM1.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Callback cache for getImeiSIM2, built once by GetGetImeiSIM2Handler.
        /// </summary>
        static Delegate cb_getImeiSIM2;
#pragma warning disable 0169
        static Delegate GetGetImeiSIM2Handler ()
        {
            if (cb_getImeiSIM2 == null)
                cb_getImeiSIM2 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImeiSIM2);
            return cb_getImeiSIM2;
        }

        static IntPtr n_GetImeiSIM2 (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.NewString (__this.ImeiSIM2);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='getImeiSIM2' and count(parameter)=0]"
        public virtual unsafe string? ImeiSIM2 {
            [global::Android.Runtime.Register ("getImeiSIM2", "()Ljava/lang/String;", "GetGetImeiSIM2Handler")]
            get {
                const string __id = "getImeiSIM2.()Ljava/lang/String;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // As in ImeiSIM1, GetString releases the local reference, and a Java null
                    // gives null.
                    return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Delegate cache for isDataConnected1. Its type is Func&lt;IntPtr, IntPtr, bool&gt;
        /// because the Java method returns a primitive boolean.
        /// </summary>
        static Delegate cb_isDataConnected1;
#pragma warning disable 0169
        static Delegate GetIsDataConnected1Handler ()
        {
            if (cb_isDataConnected1 == null)
                cb_isDataConnected1 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDataConnected1);
            return cb_isDataConnected1;
        }

        static bool n_IsDataConnected1 (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Returns the bool directly; a primitive needs no reference conversion, unlike the
            // string callbacks.
            return __this.IsDataConnected1;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='isDataConnected1' and count(parameter)=0]"
        public virtual unsafe bool IsDataConnected1 {
            // "()Z" means no parameters, with Z the JNI code for a primitive boolean result.
            [global::Android.Runtime.Register ("isDataConnected1", "()Z", "GetIsDataConnected1Handler")]
            get {
                const string __id = "isDataConnected1.()Z";
                try {
                    // InvokeVirtualBooleanMethod returns the value itself, so there is no local
                    // reference to release.
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        static Delegate cb_isDataConnected2;
#pragma warning disable 0169
        static Delegate GetIsDataConnected2Handler ()
        {
            if (cb_isDataConnected2 == null)
                cb_isDataConnected2 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDataConnected2);
            return cb_isDataConnected2;
        }

        static bool n_IsDataConnected2 (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsDataConnected2;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='isDataConnected2' and count(parameter)=0]"
        public virtual unsafe bool IsDataConnected2 {
            // Same boolean pattern as IsDataConnected1, for isDataConnected2.
            [global::Android.Runtime.Register ("isDataConnected2", "()Z", "GetIsDataConnected2Handler")]
            get {
                const string __id = "isDataConnected2.()Z";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        static Delegate cb_isDualSim;
#pragma warning disable 0169
        static Delegate GetIsDualSimHandler ()
        {
            if (cb_isDualSim == null)
                cb_isDualSim = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDualSim);
            return cb_isDualSim;
        }

        static bool n_IsDualSim (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsDualSim;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='isDualSim' and count(parameter)=0]"
        public virtual unsafe bool IsDualSim {
            // isDualSim is another no-argument boolean getter; its value comes straight from the
            // Java call.
            [global::Android.Runtime.Register ("isDualSim", "()Z", "GetIsDualSimHandler")]
            get {
                const string __id = "isDualSim.()Z";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        static Delegate cb_isSIM1Ready;
#pragma warning disable 0169
        static Delegate GetIsSIM1ReadyHandler ()
        {
            if (cb_isSIM1Ready == null)
                cb_isSIM1Ready = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSIM1Ready);
            return cb_isSIM1Ready;
        }

        static bool n_IsSIM1Ready (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsSIM1Ready;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='isSIM1Ready' and count(parameter)=0]"
        public virtual unsafe bool IsSIM1Ready {
            // The connector name GetIsSIM1ReadyHandler must match the static method above, because
            // the runtime looks it up by that name.
            [global::Android.Runtime.Register ("isSIM1Ready", "()Z", "GetIsSIM1ReadyHandler")]
            get {
                const string __id = "isSIM1Ready.()Z";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        static Delegate cb_isSIM2Ready;
#pragma warning disable 0169
        static Delegate GetIsSIM2ReadyHandler ()
        {
            if (cb_isSIM2Ready == null)
                cb_isSIM2Ready = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSIM2Ready);
            return cb_isSIM2Ready;
        }

        static bool n_IsSIM2Ready (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsSIM2Ready;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='isSIM2Ready' and count(parameter)=0]"
        public virtual unsafe bool IsSIM2Ready {
            // Counterpart of IsSIM1Ready, for isSIM2Ready.
            [global::Android.Runtime.Register ("isSIM2Ready", "()Z", "GetIsSIM2ReadyHandler")]
            get {
                const string __id = "isSIM2Ready.()Z";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [global::Android.Runtime.Register ("getInstance", "(Landroid/content/Context;)Lcom/talretia/lisence/CTelephoneInfo;", "")]
        public static unsafe global::Com.Talretia.Lisence.CTelephoneInfo GetInstance (global::Android.Content.Context? context)
        {
            // A static Java method cannot be overridden from a managed subclass. So its Register
            // attribute has an empty connector, and the call goes through StaticMethods rather
            // than InstanceMethods.
            const string __id = "getInstance.(Landroid/content/Context;)Lcom/talretia/lisence/CTelephoneInfo;";
            try {
                 // One JniArgumentValue slot on the stack for the single Context parameter; it
                 // lives only for this call and needs no freeing.
                 global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
                // A null context is passed as IntPtr.Zero, which Java sees as null. Otherwise the
                // Context's own JNI handle is passed as is, without creating a new reference.
                __args [0] = new global::Java.Interop.JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                // GetObject returns the managed peer already bound to the returned Java object if
                // there is one, or else builds one through the protected constructor. Either way
                // TransferLocalRef releases the local reference, and a Java null gives null.
                return global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the managed context reachable until the Java call has returned, so its
                // handle cannot be released while Java still uses it.
                GC.KeepAlive (context);
            }
        }

        /// <summary>
        /// Delegate cache for setCTelephoneInfo, typed Action&lt;IntPtr, IntPtr&gt; because the
        /// Java method takes no arguments and returns void.
        /// </summary>
        static Delegate cb_setCTelephoneInfo;
#pragma warning disable 0169
        static Delegate GetSetCTelephoneInfoHandler ()
        {
            if (cb_setCTelephoneInfo == null)
                cb_setCTelephoneInfo = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetCTelephoneInfo);
            return cb_setCTelephoneInfo;
        }

        static void n_SetCTelephoneInfo (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.CTelephoneInfo __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.CTelephoneInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Calls the managed implementation, which may be a subclass override; nothing is
            // returned to Java.
            __this.SetCTelephoneInfo ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CTelephoneInfo']/method[@name='setCTelephoneInfo' and count(parameter)=0]"
        [global::Android.Runtime.Register ("setCTelephoneInfo", "()V", "GetSetCTelephoneInfoHandler")]
        public virtual unsafe void SetCTelephoneInfo ()
        {
            // "()V" means no parameters and a void result.
            const string __id = "setCTelephoneInfo.()V";
            try {
                // Calls setCTelephoneInfo on this object's handle; there is no result and so no
                // reference to release.
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        /// <summary>
        /// Member table shared by every call above. It holds the class reference for
        /// com/talretia/lisence/CTelephoneInfo and caches each method ID by its __id key on first
        /// use. The Java name here must match the one in the Register attribute on this type.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/CTelephoneInfo", typeof (CTelephoneInfo));
    }
}
