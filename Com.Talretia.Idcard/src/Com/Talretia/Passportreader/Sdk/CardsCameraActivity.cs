/*
 * Lets C# code use and subclass an existing Java activity class through JNI, in both directions.
 * Each public or protected method turns its managed arguments into JNI references and calls the
 * matching Java method through the shared _members table. Each method also has a static n_
 * callback and a cached delegate, so that when Java calls the method on a managed subclass, the
 * call comes back into the C# override. Local JNI references made for a call are deleted in
 * finally blocks, and string arrays are copied back after the call so that changes made on either
 * side are visible to the caller.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace Com.Talretia.Passportreader.Sdk
{
    /// <summary>
    /// Binds the Java class com/talretia/passportreader/sdk/CardsCameraActivity. DoNotGenerateAcw
    /// means no Java wrapper class is produced for this type, because the Java class already exists
    /// in the toolkit.
    /// </summary>
    [global::Android.Runtime.Register("com/talretia/passportreader/sdk/CardsCameraActivity", DoNotGenerateAcw = true)]
    public class CardsCameraActivity : global::Android.App.Activity
    {
        /// <summary>
        /// Holds the JNI class reference and the cached method IDs for this Java class, looked up
        /// by JNI name and signature strings; every member below reaches Java through it, so the
        /// signature strings must match the Java class exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/talretia/passportreader/sdk/CardsCameraActivity", typeof(CardsCameraActivity));

        /// <summary>
        /// Raw JNI handle of the Java class, taken from the same _members table rather than looked
        /// up again.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returns the static table, so every instance shares one set of cached class and method
        /// lookups.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// With ThresholdType, lets the runtime tell whether the object is this bound type or a
        /// managed subclass. For a subclass, the Invoke calls below call the Java method
        /// non-virtually, so a C# override that calls base reaches the Java code instead of looping
        /// back into itself.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Managed type that counts as "this class" when choosing between virtual and non-virtual
        /// dispatch; a subclass has a different GetType() and so gets non-virtual calls.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether the
        /// wrapper takes ownership of javaReference.
        /// </summary>
        protected CardsCameraActivity(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/constructor[@name='CardsCameraActivity' and count(parameter)=0]"
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe CardsCameraActivity() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Handle is already set when Java created the object first and the runtime is building
            // its managed peer, so a second Java object must not be created.
            if (Handle != IntPtr.Zero)
                return;
            // Allocates the Java object for the runtime type, so a managed subclass gets an
            // instance of its own Java class and not of the base class.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", this.GetType(), null);
            // Takes ownership of the local reference returned by the allocation; the wrapper keeps
            // its own reference from then on.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java no-argument constructor on the object that was just allocated; it must
            // come after SetHandle so that callbacks made during construction find this peer.
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Delegate cached once and reused for every registration, so only one marshaling delegate
        /// is built.
        /// </summary>
        static Delegate cb_authOCRIdCardError_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute below; the runtime calls it when a managed subclass is
        /// registered, to bind the Java method to n_AuthOCRIdCardError_Ljava_lang_String_. Warning
        /// 0169 is turned off because nothing in C# calls it directly.
        /// </summary>
        static Delegate GetAuthOCRIdCardError_Ljava_lang_String_Handler()
        {
            if (cb_authOCRIdCardError_Ljava_lang_String_ == null)
                cb_authOCRIdCardError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_AuthOCRIdCardError_Ljava_lang_String_);
            return cb_authOCRIdCardError_Ljava_lang_String_;
        }

        /// <summary>
        /// Entry point when Java calls authOCRIdCardError on a managed subclass: it finds the
        /// managed peer of the Java this and sends the call to the virtual C# method, which may be
        /// overridden.
        /// </summary>
        static void n_AuthOCRIdCardError_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_error)
        {
            Com.Talretia.Passportreader.Sdk.CardsCameraActivity __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.CardsCameraActivity>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer because the string reference belongs to the JNI caller; only a managed
            // copy of the text is made.
            string error = global::Android.Runtime.JNIEnv.GetString(native_error, JniHandleOwnership.DoNotTransfer);
            __this.AuthOCRIdCardError(error);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/method[@name='authOCRIdCardError' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("authOCRIdCardError", "(Ljava/lang/String;)V", "GetAuthOCRIdCardError_Ljava_lang_String_Handler")]
        public virtual unsafe void AuthOCRIdCardError(string error)
        {
            // Creates a Java string as a local reference, which must be freed once the call ends.
            IntPtr native_error = JNIEnv.NewString(error);
            try
            {
                // Argument block on the stack, one slot per Java parameter, in the order of the
                // signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_error);
                // Dispatches virtually or non-virtually according to ThresholdType, as described
                // above.
                _members.InstanceMethods.InvokeVirtualVoidMethod("authOCRIdCardError.(Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                // Runs even if the Java call throws, so local references don't pile up in the JNI
                // local reference table.
                JNIEnv.DeleteLocalRef(native_error);
            }
        }

        /// <summary>
        /// Cached delegate for the authOCRIdCardSuccess callback, set up the same way as the error
        /// callback above.
        /// </summary>
        static Delegate cb_authOCRIdCardSuccess_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetAuthOCRIdCardSuccess_Ljava_lang_String_Handler()
        {
            if (cb_authOCRIdCardSuccess_Ljava_lang_String_ == null)
                cb_authOCRIdCardSuccess_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_AuthOCRIdCardSuccess_Ljava_lang_String_);
            return cb_authOCRIdCardSuccess_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-C# path for authOCRIdCardSuccess: wraps the Java this without taking ownership,
        /// copies the string and calls the virtual method.
        /// </summary>
        static void n_AuthOCRIdCardSuccess_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_s)
        {
            Com.Talretia.Passportreader.Sdk.CardsCameraActivity __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.CardsCameraActivity>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string s = global::Android.Runtime.JNIEnv.GetString(native_s, JniHandleOwnership.DoNotTransfer);
            __this.AuthOCRIdCardSuccess(s);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/method[@name='authOCRIdCardSuccess' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("authOCRIdCardSuccess", "(Ljava/lang/String;)V", "GetAuthOCRIdCardSuccess_Ljava_lang_String_Handler")]
        public virtual unsafe void AuthOCRIdCardSuccess(string s)
        {
            // Same marshaling as AuthOCRIdCardError: a local Java string that the finally block
            // frees.
            IntPtr native_s = JNIEnv.NewString(s);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_s);
                _members.InstanceMethods.InvokeVirtualVoidMethod("authOCRIdCardSuccess.(Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_s);
            }
        }

        /// <summary>
        /// Cached delegate for the no-argument hideBottomUIMenu callback.
        /// </summary>
        static Delegate cb_hideBottomUIMenu;
#pragma warning disable 0169
        static Delegate GetHideBottomUIMenuHandler()
        {
            if (cb_hideBottomUIMenu == null)
                cb_hideBottomUIMenu = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_HideBottomUIMenu);
            return cb_hideBottomUIMenu;
        }

        /// <summary>
        /// Takes no arguments besides the environment and this, so only the peer lookup is needed
        /// before the virtual call.
        /// </summary>
        static void n_HideBottomUIMenu(IntPtr jnienv, IntPtr native__this)
        {
            Com.Talretia.Passportreader.Sdk.CardsCameraActivity __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.CardsCameraActivity>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.HideBottomUIMenu();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/method[@name='hideBottomUIMenu' and count(parameter)=0]"
        [global::Android.Runtime.Register("hideBottomUIMenu", "()V", "GetHideBottomUIMenuHandler")]
        protected virtual unsafe void HideBottomUIMenu()
        {
            // Passes null for the argument block because the Java signature ()V has no parameters.
            _members.InstanceMethods.InvokeVirtualVoidMethod("hideBottomUIMenu.()V", this, null);
        }

        /// <summary>
        /// Cached delegate for isValid; its marshaling type ends in Z because the Java method
        /// returns a boolean.
        /// </summary>
        static Delegate cb_isValid_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetIsValid_Ljava_lang_String_Handler()
        {
            if (cb_isValid_Ljava_lang_String_ == null)
                cb_isValid_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_Z)n_IsValid_Ljava_lang_String_);
            return cb_isValid_Ljava_lang_String_;
        }

        /// <summary>
        /// The bool returned by the C# override goes back to Java as the result of isValid.
        /// </summary>
        static bool n_IsValid_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_idCard)
        {
            Com.Talretia.Passportreader.Sdk.CardsCameraActivity __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.CardsCameraActivity>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string idCard = global::Android.Runtime.JNIEnv.GetString(native_idCard, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.IsValid(idCard);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/method[@name='isValid' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("isValid", "(Ljava/lang/String;)Z", "GetIsValid_Ljava_lang_String_Handler")]
        public virtual unsafe bool IsValid(string idCard)
        {
            // The local reference for the card string is freed in finally, even when the method
            // returns from inside try.
            IntPtr native_idCard = JNIEnv.NewString(idCard);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_idCard);
                // Uses the Boolean form of the invoke call so the Java Z return value arrives as a
                // C# bool.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod("isValid.(Ljava/lang/String;)Z", this, __args);
                return __rm;
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_idCard);
            }
        }

        /// <summary>
        /// Cached delegate for the openCameraError callback.
        /// </summary>
        static Delegate cb_openCameraError_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetOpenCameraError_Ljava_lang_String_Handler()
        {
            if (cb_openCameraError_Ljava_lang_String_ == null)
                cb_openCameraError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_OpenCameraError_Ljava_lang_String_);
            return cb_openCameraError_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-C# path for openCameraError, built like the other single-string callbacks.
        /// </summary>
        static void n_OpenCameraError_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_s)
        {
            Com.Talretia.Passportreader.Sdk.CardsCameraActivity __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.CardsCameraActivity>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string s = global::Android.Runtime.JNIEnv.GetString(native_s, JniHandleOwnership.DoNotTransfer);
            __this.OpenCameraError(s);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/method[@name='openCameraError' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("openCameraError", "(Ljava/lang/String;)V", "GetOpenCameraError_Ljava_lang_String_Handler")]
        public virtual unsafe void OpenCameraError(string s)
        {
            // Builds the Java string argument for openCameraError; it is freed in finally.
            IntPtr native_s = JNIEnv.NewString(s);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_s);
                _members.InstanceMethods.InvokeVirtualVoidMethod("openCameraError.(Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_s);
            }
        }

        /// <summary>
        /// Cached delegate for scanOCRIdCardError, which takes a string and a string array, hence
        /// the PPLL marshaling type.
        /// </summary>
        static Delegate cb_scanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_;
#pragma warning disable 0169
        static Delegate GetScanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_Handler()
        {
            if (cb_scanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_ == null)
                cb_scanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_V)n_ScanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_);
            return cb_scanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_;
        }

        /// <summary>
        /// Java-to-C# path for scanOCRIdCardError; the array parameter needs extra work because
        /// Java arrays are mutable.
        /// </summary>
        static void n_ScanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_error, IntPtr native_picPath)
        {
            Com.Talretia.Passportreader.Sdk.CardsCameraActivity __this = global::Java.Lang.Object.GetObject<Com.Talretia.Passportreader.Sdk.CardsCameraActivity>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string error = global::Android.Runtime.JNIEnv.GetString(native_error, JniHandleOwnership.DoNotTransfer);
            // Copies the Java array into a new managed string[]; the Java array itself stays owned
            // by the caller.
            string[] picPath = (string[])global::Android.Runtime.JNIEnv.GetArray(native_picPath, JniHandleOwnership.DoNotTransfer, typeof(string));
            __this.ScanOCRIdCardError(error, picPath);
            // Writes elements the C# override may have changed back into the Java array, so the
            // Java caller sees them; skipped when the array arrived as null.
            if (picPath != null)
                global::Android.Runtime.JNIEnv.CopyArray(picPath, native_picPath);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.passportreader.sdk']/class[@name='CardsCameraActivity']/method[@name='scanOCRIdCardError' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String[]']]"
        [global::Android.Runtime.Register("scanOCRIdCardError", "(Ljava/lang/String;[Ljava/lang/String;)V", "GetScanOCRIdCardError_Ljava_lang_String_arrayLjava_lang_String_Handler")]
        public virtual unsafe void ScanOCRIdCardError(string error, string[] picPath)
        {
            IntPtr native_error = JNIEnv.NewString(error);
            // Copies the managed strings into a new Java String[] local reference.
            IntPtr native_picPath = JNIEnv.NewArray(picPath);
            try
            {
                // Two slots, error string first and then the array, matching the signature order.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_error);
                __args[1] = new JniArgumentValue(native_picPath);
                _members.InstanceMethods.InvokeVirtualVoidMethod("scanOCRIdCardError.(Ljava/lang/String;[Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_error);
                if (picPath != null)
                {
                    // Copies elements the Java method may have replaced back into the managed
                    // array before the Java reference is deleted; for example, if Java sets
                    // picPath[0], the C# caller's array shows the new value.
                    JNIEnv.CopyArray(native_picPath, picPath);
                    JNIEnv.DeleteLocalRef(native_picPath);
                }
                // Keeps the managed array reachable until the copy-back is done.
                GC.KeepAlive(picPath);
            }
        }
    }
}
