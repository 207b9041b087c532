/*
 * Exposes the Java class com/talretia/lisence/DateAuthFileOperate to .NET. The public constructor
 * creates a new Java instance and attaches its handle to the managed object. Each instance method
 * turns its .NET string arguments into Java local references, calls the Java method of the same
 * name through the shared _members table, releases the references in a finally block, and passes
 * back the Java int result unchanged. JudgeDateAuthFileBoolean is static and returns a
 * java.lang.Boolean object rather than a bool. Virtual members also have a cached delegate and an
 * n_ callback, found by name through Register, for managed subclasses that override them.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']"
    [global::Android.Runtime.Register("com/talretia/lisence/DateAuthFileOperate", DoNotGenerateAcw = true)]
    public class DateAuthFileOperate : global::Java.Lang.Object
    {
        /// <summary>
        /// JNI class handle for com/talretia/lisence/DateAuthFileOperate; it hides the base handle
        /// in the same way as in CTelephoneInfo.
        /// </summary>
        internal static new global::System.IntPtr class_ref
        {
            get => _members.JniPeerType.PeerReference.Handle;
        }

        /// <summary>
        /// Gives the base Java.Lang.Object code this class's member table, so method IDs are looked
        /// up on DateAuthFileOperate.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get => _members;
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            // Read from the same readonly _members as class_ref and ThresholdType, so the Java
            // class and managed type reported to the runtime cannot disagree.
            get => _members.JniPeerType.PeerReference.Handle;
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get => _members.ManagedPeerType;
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer decides whether
        /// this wrapper takes over the passed reference.
        /// </summary>
        protected DateAuthFileOperate(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/constructor[@name='DateAuthFileOperate' and count(parameter)=0]"
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe DateAuthFileOperate() : base(IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // The base call starts without a handle. A nonzero handle here means the object is
            // being activated from Java, which attached its handle before this constructor ran, so
            // creating a second Java instance is skipped.
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;

            // JNI signature of the no-argument Java constructor.
            const string __id = "()V";
            // Passing the runtime type lets StartCreateInstance create the Java class that matches
            // a managed subclass rather than DateAuthFileOperate itself. It returns a local
            // reference to the new object.
            var __rm = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), null);
            // Binds the new Java object to this managed instance. TransferLocalRef hands over the
            // local reference, which is replaced by a lasting reference this object owns, so later
            // GetObject calls for that Java object find this instance.
            SetHandle(__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            // Runs after SetHandle. If the Java constructor calls a method that a managed subclass
            // overrides, the callback can then already find this instance.
            _members.InstanceMethods.FinishCreateInstance(__id, this, null);
        }

        /// <summary>
        /// Callback delegate cache for getEndDateString, created on the first connector call.
        /// </summary>
        static Delegate cb_getEndDateString;
#pragma warning disable 0169
        static Delegate GetGetEndDateStringHandler()
        {
            if (cb_getEndDateString == null)
                cb_getEndDateString = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetEndDateString);
            return cb_getEndDateString;
        }

        static IntPtr n_GetEndDateString(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Talretia.Lisence.DateAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DateAuthFileOperate>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // NewString returns a new Java string local reference for the Java caller; null
            // becomes a Java null.
            return global::Android.Runtime.JNIEnv.NewString(__this.EndDateString);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/method[@name='getEndDateString' and count(parameter)=0]"
        public virtual unsafe string? EndDateString
        {
            // No parameters and a String result. The property is nullable because a Java null
            // comes back as null.
            [global::Android.Runtime.Register("getEndDateString", "()Ljava/lang/String;", "GetGetEndDateStringHandler")]
            get
            {
                const string __id = "getEndDateString.()Ljava/lang/String;";
                try
                {
                    // Calls getEndDateString on this object's handle and receives a local
                    // reference to the string.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    // GetString copies the text and, because of TransferLocalRef, deletes that
                    // local reference.
                    return global::Android.Runtime.JNIEnv.GetString(__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getDateAuth. Its name spells out the four String parameters to keep
        /// overloads apart, and it must stay in step with the connector and callback names below.
        /// </summary>
        static Delegate cb_getDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            // The delegate type lists JNIEnv, this, the four string references, and then the int
            // result.
            if (cb_getDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int>)n_GetDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_getDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        static int n_GetDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_dateFilePath, IntPtr native_decodeString, IntPtr native_typeString, IntPtr native_deviceId)
        {
            global::Com.Talretia.Lisence.DateAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DateAuthFileOperate>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The four string references belong to the Java caller, so DoNotTransfer copies their
            // text without deleting them; a Java null argument becomes a null string.
            string dateFilePath = global::Android.Runtime.JNIEnv.GetString(native_dateFilePath, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string decodeString = global::Android.Runtime.JNIEnv.GetString(native_decodeString, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string typeString = global::Android.Runtime.JNIEnv.GetString(native_typeString, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string deviceId = global::Android.Runtime.JNIEnv.GetString(native_deviceId, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Dispatches to the managed implementation, possibly a subclass override, and returns
            // its int to Java unchanged.
            int __ret = __this.GetDateAuth(dateFilePath, decodeString, typeString, deviceId);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/method[@name='getDateAuth' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
        [global::Android.Runtime.Register("getDateAuth", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetGetDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int GetDateAuth(string? dateFilePath, string? decodeString, string? typeString, string? deviceId)
        {
            // Four String parameters and an int (I) result, in the order dateFilePath,
            // decodeString, typeString, deviceId.
            const string __id = "getDateAuth.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I";
            // Each NewString creates a Java local reference for one argument. A null argument
            // gives IntPtr.Zero, which Java receives as null.
            IntPtr native_dateFilePath = global::Android.Runtime.JNIEnv.NewString(dateFilePath);
            IntPtr native_decodeString = global::Android.Runtime.JNIEnv.NewString(decodeString);
            IntPtr native_typeString = global::Android.Runtime.JNIEnv.NewString(typeString);
            IntPtr native_deviceId = global::Android.Runtime.JNIEnv.NewString(deviceId);
            try
            {
                // Four argument slots on the stack, filled in Java parameter order.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[4];
                // The order must match the Java signature. All four parameters are String, so
                // swapping two would still pass the signature check and silently give Java the
                // wrong values, e.g. deviceId where typeString is expected.
                __args[0] = new global::Java.Interop.JniArgumentValue(native_dateFilePath);
                __args[1] = new global::Java.Interop.JniArgumentValue(native_decodeString);
                __args[2] = new global::Java.Interop.JniArgumentValue(native_typeString);
                __args[3] = new global::Java.Interop.JniArgumentValue(native_deviceId);
                // Calls getDateAuth on this object's handle; the int comes back as is, with no
                // reference to release.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
                return __rm;
            }
            finally
            {
                // The finally block deletes all four local references whether the call returns or
                // throws, so repeated calls do not exhaust the local reference table.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_dateFilePath);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_decodeString);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_typeString);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_deviceId);
            }
        }

        /// <summary>
        /// Delegate cache for getOldDateAuth, which takes three Strings: the getDateAuth parameters
        /// without typeString.
        /// </summary>
        static Delegate cb_getOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            if (cb_getOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int>)n_GetOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_getOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        static int n_GetOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_dateFilePath, IntPtr native_decodeString, IntPtr native_deviceId)
        {
            global::Com.Talretia.Lisence.DateAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DateAuthFileOperate>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string dateFilePath = global::Android.Runtime.JNIEnv.GetString(native_dateFilePath, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string decodeString = global::Android.Runtime.JNIEnv.GetString(native_decodeString, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string deviceId = global::Android.Runtime.JNIEnv.GetString(native_deviceId, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Passes the three copied strings to the managed implementation and returns its int to
            // Java.
            int __ret = __this.GetOldDateAuth(dateFilePath, decodeString, deviceId);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/method[@name='getOldDateAuth' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
        [global::Android.Runtime.Register("getOldDateAuth", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetGetOldDateAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int GetOldDateAuth(string? dateFilePath, string? decodeString, string? deviceId)
        {
            // dateFilePath, decodeString and deviceId in that order, returning an int.
            const string __id = "getOldDateAuth.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I";
            IntPtr native_dateFilePath = global::Android.Runtime.JNIEnv.NewString(dateFilePath);
            IntPtr native_decodeString = global::Android.Runtime.JNIEnv.NewString(decodeString);
            IntPtr native_deviceId = global::Android.Runtime.JNIEnv.NewString(deviceId);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[3];
                __args[0] = new global::Java.Interop.JniArgumentValue(native_dateFilePath);
                __args[1] = new global::Java.Interop.JniArgumentValue(native_decodeString);
                __args[2] = new global::Java.Interop.JniArgumentValue(native_deviceId);
                // Same call-and-release flow as GetDateAuth, with three arguments.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
                return __rm;
            }
            finally
            {
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_dateFilePath);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_decodeString);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_deviceId);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/method[@name='judgeDateAuthFileBoolean' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("judgeDateAuthFileBoolean", "(Ljava/lang/String;)Ljava/lang/Boolean;", "")]
        public static unsafe global::Java.Lang.Boolean JudgeDateAuthFileBoolean(string? datefile)
        {
            // Static, so Register names no connector and no callback exists, and the call goes
            // through StaticMethods without an object handle.
            const string __id = "judgeDateAuthFileBoolean.(Ljava/lang/String;)Ljava/lang/Boolean;";
            IntPtr native_datefile = global::Android.Runtime.JNIEnv.NewString(datefile);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue(native_datefile);
                // The Java method returns a java.lang.Boolean object, so the result is a
                // reference, not a primitive bool.
                var __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
                // GetObject wraps that reference in a Java.Lang.Boolean and releases the local
                // one. A Java null gives null, so callers must check for null before reading
                // BooleanValue().
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean>(__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Deletes the argument reference even if the call throws.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_datefile);
            }
        }

        /// <summary>
        /// Delegate cache for verifyDateAuthFile, built on first use by its connector.
        /// </summary>
        static Delegate cb_verifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetVerifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            if (cb_verifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_verifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int>)n_VerifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_verifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        static int n_VerifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_dateFilePath, IntPtr native_devcodeString, IntPtr native_type)
        {
            global::Com.Talretia.Lisence.DateAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DateAuthFileOperate>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string dateFilePath = global::Android.Runtime.JNIEnv.GetString(native_dateFilePath, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string devcodeString = global::Android.Runtime.JNIEnv.GetString(native_devcodeString, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The third string is named type here and passed through unchanged.
            string type = global::Android.Runtime.JNIEnv.GetString(native_type, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            int __ret = __this.VerifyDateAuthFile(dateFilePath, devcodeString, type);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/method[@name='verifyDateAuthFile' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
        [global::Android.Runtime.Register("verifyDateAuthFile", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetVerifyDateAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int VerifyDateAuthFile(string? dateFilePath, string? devcodeString, string? type)
        {
            // Three String parameters (dateFilePath, devcodeString, type) and an int result.
            const string __id = "verifyDateAuthFile.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I";
            IntPtr native_dateFilePath = global::Android.Runtime.JNIEnv.NewString(dateFilePath);
            IntPtr native_devcodeString = global::Android.Runtime.JNIEnv.NewString(devcodeString);
            IntPtr native_type = global::Android.Runtime.JNIEnv.NewString(type);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[3];
                __args[0] = new global::Java.Interop.JniArgumentValue(native_dateFilePath);
                __args[1] = new global::Java.Interop.JniArgumentValue(native_devcodeString);
                __args[2] = new global::Java.Interop.JniArgumentValue(native_type);
                // Calls verifyDateAuthFile with the three references in signature order and
                // returns the int as Java produced it.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
                return __rm;
            }
            finally
            {
                // Releases the three local references whether or not the call threw.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_dateFilePath);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_devcodeString);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_type);
            }
        }

        /// <summary>
        /// Delegate cache for verifyOldDateAuthFile, the two-argument variant without type.
        /// </summary>
        static Delegate cb_verifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetVerifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_Handler()
        {
            if (cb_verifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_verifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, int>)n_VerifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_);
            return cb_verifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_;
        }

        static int n_VerifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_dateFilePath, IntPtr native_devcodeString)
        {
            global::Com.Talretia.Lisence.DateAuthFileOperate __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.DateAuthFileOperate>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string dateFilePath = global::Android.Runtime.JNIEnv.GetString(native_dateFilePath, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            string devcodeString = global::Android.Runtime.JNIEnv.GetString(native_devcodeString, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // Returns the managed implementation's int to the Java caller.
            int __ret = __this.VerifyOldDateAuthFile(dateFilePath, devcodeString);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='DateAuthFileOperate']/method[@name='verifyOldDateAuthFile' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.Register("verifyOldDateAuthFile", "(Ljava/lang/String;Ljava/lang/String;)I", "GetVerifyOldDateAuthFile_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int VerifyOldDateAuthFile(string? dateFilePath, string? devcodeString)
        {
            // Two String parameters and an int result, with the same argument handling as
            // VerifyDateAuthFile.
            const string __id = "verifyOldDateAuthFile.(Ljava/lang/String;Ljava/lang/String;)I";
            IntPtr native_dateFilePath = global::Android.Runtime.JNIEnv.NewString(dateFilePath);
            IntPtr native_devcodeString = global::Android.Runtime.JNIEnv.NewString(devcodeString);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
                __args[0] = new global::Java.Interop.JniArgumentValue(native_dateFilePath);
                __args[1] = new global::Java.Interop.JniArgumentValue(native_devcodeString);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
                return __rm;
            }
            finally
            {
                // Both argument references are deleted after the call, even on an exception.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_dateFilePath);
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_devcodeString);
            }
        }

        /// <summary>
        /// Member table shared by the constructor and every call above. It holds the class
        /// reference for com/talretia/lisence/DateAuthFileOperate and caches each constructor and
        /// method ID by its __id key on first use.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/talretia/lisence/DateAuthFileOperate", typeof(DateAuthFileOperate));
    }
}
