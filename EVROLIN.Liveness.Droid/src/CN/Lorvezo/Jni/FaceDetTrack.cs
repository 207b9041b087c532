/*
 * Wraps a Java class for managed callers through JNI, so that each public member turns into a call
 * on the Java object this wrapper holds a handle to. Every member goes through the shared
 * peer-member table: its arguments are packed as JNI values, the Java method or field is looked up
 * by a "name.descriptor" key, and the result is converted back to a managed type. Each Java method
 * also has a static n_ callback and a lazily built delegate, named in its Register attribute,
 * which the runtime uses to send Java-side calls into a managed override. An instance comes either
 * from the public constructor, which creates a new Java object, or from Instance, which asks
 * Java's static getInstance. All data lives in the Java object; the managed side keeps only its
 * handle and the cached delegates.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace CN.Lorvezo.Jni
{
    /// <summary>
    /// Binds this type to an existing Java class by its JNI name. DoNotGenerateAcw stops a Java
    /// callable wrapper from being produced, because the Java class already exists.
    /// </summary>
    [Register("cn/lorvezo/jni/FaceDetTrack", DoNotGenerateAcw = true)]
    public class FaceDetTrack : Java.Lang.Object
    {
        /// <summary>
        /// One shared table for the Java class and this managed type. Every field access,
        /// constructor and method call below resolves its JNI IDs through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/lorvezo/jni/FaceDetTrack", typeof(FaceDetTrack));

        /// <summary>
        /// Raw JNI class handle, read from the peer table on each access.
        /// </summary>
        internal static new IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        /// <summary>
        /// Hands the shared table to the Java.Lang.Object base, so inherited members resolve
        /// against this Java class. The attributes only hide it from the debugger and the editor.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Java class handle that the base type compares against when it decides how to dispatch a
        /// call.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        /// <summary>
        /// Managed type paired with ThresholdClass, so the runtime can tell an exact FaceDetTrack
        /// from a managed subclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Wraps a Java object that already exists. The runtime uses it, for example, when Instance
        /// or a callback turns a JNI handle into a FaceDetTrack; transfer says whether the wrapper
        /// takes over that reference.
        /// </summary>
        protected FaceDetTrack(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Maps to the Java int field mFaceNum. Nothing is cached, so each get or set reads or
        /// writes the live field on the Java object.
        /// </summary>
        [Register("mFaceNum")]
        public int MFaceNum
        {
            get
            {
                // The key "mFaceNum.I" is the field name plus its JNI type code I (int). It must
                // match the Java declaration for the lookup to succeed.
                return _members.InstanceFields.GetInt32Value("mFaceNum.I", this);
            }
            set
            {
                _members.InstanceFields.SetValue("mFaceNum.I", this, value);
            }
        }

        /// <summary>
        /// Creates a new Java object through its no-argument constructor. The base call starts the
        /// wrapper with no handle.
        /// </summary>
        [Register(".ctor", "()V", "")]
        public unsafe FaceDetTrack() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means a Java object was bound during base construction,
            // so creating a second one must be skipped.
            if (Handle != IntPtr.Zero)
                return;

            // Passing GetType() makes a managed subclass allocate its own Java type rather than
            // this one.
            JniObjectReference o = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            // The handle has to be set before FinishCreateInstance runs the Java constructor, so
            // that any callback made during construction finds this managed peer. TransferLocalRef
            // gives ownership of the local reference to the wrapper.
            SetHandle(o.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Calls the static Java method getInstance on every access, with no managed caching.
        /// </summary>
        public static unsafe FaceDetTrack Instance
        {
            [Register("getInstance", "()Lcn/lorvezo/jni/FaceDetTrack;", "")]
            get
            {
                // TransferLocalRef lets the wrapper take over the local reference that the call
                // returns, so no separate delete is needed.
                return global::Java.Lang.Object.GetObject<FaceDetTrack>(_members.StaticMethods.InvokeObjectMethod("getInstance.()Lcn/lorvezo/jni/FaceDetTrack;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of cwCreateDetectorFromFile. It stays null
        /// until the handler getter first runs.
        /// </summary>
        static Delegate cb_cwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_I;
#pragma warning disable 0169
        /// <summary>
        /// Found by the name given in the Register attribute rather than called from C#, which is
        /// why the unused-member warning is turned off around it.
        /// </summary>
        static Delegate GetCwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IHandler()
        {
            // Builds the delegate on first request and returns the same one afterwards.
            // JNINativeWrapper wraps the n_ method so it can be entered from JNI.
            if (cb_cwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_I == null)
                cb_cwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLLLLLLI_I)n_CwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_I);
            return cb_cwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_I;
        }

        /// <summary>
        /// Entry point when Java calls this method on an object backed by a managed subclass. It
        /// turns the JNI handles into managed values and calls the virtual method, so the override
        /// runs.
        /// </summary>
        static int n_CwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_I(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5, int p6)
        {
            // DoNotTransfer leaves the JNI references owned by the Java caller; this callback must
            // not free them.
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = Android.Runtime.JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            string p1 = Android.Runtime.JNIEnv.GetString(native_p1, JniHandleOwnership.DoNotTransfer);
            string p2 = Android.Runtime.JNIEnv.GetString(native_p2, JniHandleOwnership.DoNotTransfer);
            string p3 = Android.Runtime.JNIEnv.GetString(native_p3, JniHandleOwnership.DoNotTransfer);
            string p4 = Android.Runtime.JNIEnv.GetString(native_p4, JniHandleOwnership.DoNotTransfer);
            string p5 = Android.Runtime.JNIEnv.GetString(native_p5, JniHandleOwnership.DoNotTransfer);
            // The int result goes back to Java unchanged.
            int __ret = __this.CwCreateDetectorFromFile(p0, p1, p2, p3, p4, p5, p6);
            return __ret;
        }
#pragma warning restore 0169
        /// <summary>
        /// The Register attribute holds the Java method name, its JNI descriptor (six Strings and
        /// an int returning int) and the name of the handler getter used for overrides.
        /// </summary>
        [Register("cwCreateDetectorFromFile", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)I", "GetCwCreateDetectorFromFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IHandler")]
        public virtual unsafe int CwCreateDetectorFromFile(string p0, string p1, string p2, string p3, string p4, string p5, int p6)
        {
            // Each managed string becomes a new local Java string, which must be freed below.
            IntPtr native_p0 = JNIEnv.NewString(p0);
            IntPtr native_p1 = JNIEnv.NewString(p1);
            IntPtr native_p2 = JNIEnv.NewString(p2);
            IntPtr native_p3 = JNIEnv.NewString(p3);
            IntPtr native_p4 = JNIEnv.NewString(p4);
            IntPtr native_p5 = JNIEnv.NewString(p5);
            try
            {
                // Seven slots on the stack, in the same order as the descriptor: p0 to p5 as
                // string handles, then p6 as an int.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[7];
                __args[0] = new JniArgumentValue(native_p0);
                __args[1] = new JniArgumentValue(native_p1);
                __args[2] = new JniArgumentValue(native_p2);
                __args[3] = new JniArgumentValue(native_p3);
                __args[4] = new JniArgumentValue(native_p4);
                __args[5] = new JniArgumentValue(native_p5);
                __args[6] = new JniArgumentValue(p6);
                // The key joins name and descriptor. The method is looked up when the call runs,
                // so a mismatch with the Java class fails at that point.
                int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwCreateDetectorFromFile.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)I", this, __args);
                return __ret;
            }
            finally
            {
                // Runs even if the call throws, so the six local string references never build up
                // across repeated calls.
                JNIEnv.DeleteLocalRef(native_p0);
                JNIEnv.DeleteLocalRef(native_p1);
                JNIEnv.DeleteLocalRef(native_p2);
                JNIEnv.DeleteLocalRef(native_p3);
                JNIEnv.DeleteLocalRef(native_p4);
                JNIEnv.DeleteLocalRef(native_p5);
            }
        }

        /// <summary>
        /// Cached callback delegate for cwFaceDetectTrack, built lazily by the getter below.
        /// </summary>
        static Delegate cb_cwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_;
#pragma warning disable 0169
        static Delegate GetCwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_Handler()
        {
            if (cb_cwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_ == null)
                cb_cwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPILJIIIIIIIL_I)n_CwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_);
            return cb_cwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_;
        }

        /// <summary>
        /// The callback treats both arrays as in/out. It copies the Java arrays into managed ones,
        /// runs the override, then writes the managed contents back so Java sees any changes.
        /// </summary>
        static int n_CwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, long p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, IntPtr native_p10)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // GetArray makes a managed copy of the Java byte array. Changes reach Java only
            // through the CopyArray below.
            byte[] p1 = (byte[])JNIEnv.GetArray(native_p1, JniHandleOwnership.DoNotTransfer, typeof(byte));
            FaceInfo[] p10 = (FaceInfo[])JNIEnv.GetArray(native_p10, JniHandleOwnership.DoNotTransfer, typeof(FaceInfo));
            int __ret = __this.CwFaceDetectTrack(p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10);
            // Null arrays are not copied back; Java passed null, and null stays null.
            if (p1 != null)
                JNIEnv.CopyArray(p1, native_p1);
            if (p10 != null)
                JNIEnv.CopyArray<FaceInfo>(p10, native_p10);
            return __ret;
        }
#pragma warning restore 0169
        /// <summary>
        /// The descriptor is int, byte array, long, seven ints and a FaceInfo array, returning int.
        /// The argument order must follow it exactly.
        /// </summary>
        [Register("cwFaceDetectTrack", "(I[BJIIIIIII[Lcn/lorvezo/jni/FaceInfo;)I", "GetCwFaceDetectTrack_IarrayBJIIIIIIIarrayLcn_lorvezo_jni_FaceInfo_Handler")]
        public virtual unsafe int CwFaceDetectTrack(int p0, byte[] p1, long p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, FaceInfo[] p10)
        {
            // Both arrays are copied into new Java arrays before the call.
            IntPtr native_p1 = JNIEnv.NewArray(p1);
            IntPtr native_p10 = JNIEnv.NewArray(p10);
            try
            {
                // Eleven slots, one for each parameter in descriptor order. p2 goes in as a long
                // to match J.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[11];
                __args[0] = new JniArgumentValue(p0);
                __args[1] = new JniArgumentValue(native_p1);
                __args[2] = new JniArgumentValue(p2);
                __args[3] = new JniArgumentValue(p3);
                __args[4] = new JniArgumentValue(p4);
                __args[5] = new JniArgumentValue(p5);
                __args[6] = new JniArgumentValue(p6);
                __args[7] = new JniArgumentValue(p7);
                __args[8] = new JniArgumentValue(p8);
                __args[9] = new JniArgumentValue(p9);
                __args[10] = new JniArgumentValue(native_p10);
                // Whatever the Java method writes into either array shows up in the managed arrays
                // only after the copy-back in finally.
                int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwFaceDetectTrack.(I[BJIIIIIII[Lcn/lorvezo/jni/FaceInfo;)I", this, __args);
                return __ret;
            }
            finally
            {
                // Copy-back happens only for non-null arrays, and even when the call throws. For
                // example, a managed FaceInfo array of length 4 gets all 4 elements replaced from
                // the Java array.
                if (p1 != null)
                {
                    // Copies Java-side changes into the caller's array before the local reference
                    // is deleted. Deleting first would leave nothing to copy from.
                    JNIEnv.CopyArray(native_p1, p1);
                    JNIEnv.DeleteLocalRef(native_p1);
                }
                if (p10 != null)
                {
                    JNIEnv.CopyArray(native_p10, p10);
                    JNIEnv.DeleteLocalRef(native_p10);
                }
                // Keeps both managed arrays from being collected until the copy-back is done.
                GC.KeepAlive(p1);
                GC.KeepAlive(p10);
            }
        }

        /// <summary>
        /// Cached callback delegate for cwFinishFaceSelect.
        /// </summary>
        static Delegate cb_cwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_;
#pragma warning disable 0169
        static Delegate GetCwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_Handler()
        {
            if (cb_cwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_ == null)
                cb_cwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPIL_I)n_CwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_);
            return cb_cwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_;
        }

        static int n_CwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns a managed wrapper for the Java FaceLiving argument without taking ownership
            // of its reference.
            FaceLiving p1 = global::Java.Lang.Object.GetObject<FaceLiving>(native_p1, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.CwFinishFaceSelect(p0, p1);
            return __ret;
        }
#pragma warning restore 0169
        /// <summary>
        /// Takes an int and a FaceLiving and returns the Java int result.
        /// </summary>
        [Register("cwFinishFaceSelect", "(ILcn/lorvezo/jni/FaceLiving;)I", "GetCwFinishFaceSelect_ILcn_lorvezo_jni_FaceLiving_Handler")]
        public virtual unsafe int CwFinishFaceSelect(int p0, FaceLiving p1)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
                __args[0] = new JniArgumentValue(p0);
                // A null FaceLiving is passed to Java as a null reference (IntPtr.Zero). Otherwise
                // the wrapper's existing handle is passed without a new reference.
                __args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
                int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwFinishFaceSelect.(ILcn/lorvezo/jni/FaceLiving;)I", this, __args);
                return __ret;
            }
            finally
            {
                // Keeps p1 alive until the Java call returns, so its handle stays valid while Java
                // is using it.
                GC.KeepAlive(p1);
            }
        }

        /// <summary>
        /// Cached callback delegate for cwGetLivingImage.
        /// </summary>
        static Delegate cb_cwGetLivingImage_I;
#pragma warning disable 0169
        static Delegate GetCwGetLivingImage_IHandler()
        {
            if (cb_cwGetLivingImage_I == null)
                cb_cwGetLivingImage_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_L)n_CwGetLivingImage_I);
            return cb_cwGetLivingImage_I;
        }

        static IntPtr n_CwGetLivingImage_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Turns the override's managed array into a new Java array, which is handed back to
            // Java as the return value.
            return JNIEnv.NewArray(__this.CwGetLivingImage(p0));
        }
#pragma warning restore 0169

        /// <summary>
        /// Returns a FaceLivingImg array built from the Java method's result.
        /// </summary>
        [Register("cwGetLivingImage", "(I)[Lcn/lorvezo/jni/FaceLivingImg;", "GetCwGetLivingImage_IHandler")]
        public virtual unsafe FaceLivingImg[] CwGetLivingImage(int p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0);
            // The returned local reference is consumed by GetArray through TransferLocalRef, and
            // the result is a managed copy of the Java array's elements.
            return (FaceLivingImg[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod("cwGetLivingImage.(I)[Lcn/lorvezo/jni/FaceLivingImg;", this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof(FaceLivingImg));
        }

        /// <summary>
        /// Cached callback delegate for cwGetParam.
        /// </summary>
        static Delegate cb_cwGetParam_ILcn_lorvezo_jni_FaceParam_;
#pragma warning disable 0169
        static Delegate GetCwGetParam_ILcn_lorvezo_jni_FaceParam_Handler()
        {
            if (cb_cwGetParam_ILcn_lorvezo_jni_FaceParam_ == null)
                cb_cwGetParam_ILcn_lorvezo_jni_FaceParam_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPIL_I)n_CwGetParam_ILcn_lorvezo_jni_FaceParam_);
            return cb_cwGetParam_ILcn_lorvezo_jni_FaceParam_;
        }

        static int n_CwGetParam_ILcn_lorvezo_jni_FaceParam_(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            FaceParam p1 = global::Java.Lang.Object.GetObject<FaceParam>(native_p1, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.CwGetParam(p0, p1);
            return __ret;
        }
#pragma warning restore 0169
        /// <summary>
        /// Sends a FaceParam object to Java along with an int and returns the Java int. Whatever
        /// the Java side changes lives in that Java object, which p1 wraps.
        /// </summary>
        [Register("cwGetParam", "(ILcn/lorvezo/jni/FaceParam;)I", "GetCwGetParam_ILcn_lorvezo_jni_FaceParam_Handler")]
        public virtual unsafe int CwGetParam(int p0, FaceParam p1)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
                __args[0] = new JniArgumentValue(p0);
                // Same null handling as cwFinishFaceSelect: null becomes a Java null reference.
                __args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
                int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwGetParam.(ILcn/lorvezo/jni/FaceParam;)I", this, __args);
                return __ret;
            }
            finally
            {
                GC.KeepAlive(p1);
            }
        }

        /// <summary>
        /// Cached callback delegate for cwGetVersionInfo.
        /// </summary>
        static Delegate cb_cwGetVersionInfo_I;
#pragma warning disable 0169
        static Delegate GetCwGetVersionInfo_IHandler()
        {
            if (cb_cwGetVersionInfo_I == null)
                cb_cwGetVersionInfo_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_L)n_CwGetVersionInfo_I);
            return cb_cwGetVersionInfo_I;
        }

        static IntPtr n_CwGetVersionInfo_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.CwGetVersionInfo(p0));
        }
#pragma warning restore 0169

        /// <summary>
        /// Takes one int and returns a Java String converted to a managed string.
        /// </summary>
        [Register("cwGetVersionInfo", "(I)Ljava/lang/String;", "GetCwGetVersionInfo_IHandler")]
        public virtual unsafe string CwGetVersionInfo(int p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0);
            // TransferLocalRef lets GetString consume and free the returned local string
            // reference.
            return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("cwGetVersionInfo.(I)Ljava/lang/String;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached callback delegate for cwReleaseDetector.
        /// </summary>
        static Delegate cb_cwReleaseDetector_I;
#pragma warning disable 0169
        static Delegate GetCwReleaseDetector_IHandler()
        {
            if (cb_cwReleaseDetector_I == null)
                cb_cwReleaseDetector_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_I)n_CwReleaseDetector_I);
            return cb_cwReleaseDetector_I;
        }

        static int n_CwReleaseDetector_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CwReleaseDetector(p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Passes one int through to Java and returns its int result unchanged.
        /// </summary>
        [Register("cwReleaseDetector", "(I)I", "GetCwReleaseDetector_IHandler")]
        public virtual unsafe int CwReleaseDetector(int p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0);
            int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwReleaseDetector.(I)I", this, __args);
            return __ret;
        }

        /// <summary>
        /// Cached callback delegate for cwResetLivenessTarget.
        /// </summary>
        static Delegate cb_cwResetLivenessTarget_I;
#pragma warning disable 0169
        static Delegate GetCwResetLivenessTarget_IHandler()
        {
            if (cb_cwResetLivenessTarget_I == null)
                cb_cwResetLivenessTarget_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_I)n_CwResetLivenessTarget_I);
            return cb_cwResetLivenessTarget_I;
        }

        static int n_CwResetLivenessTarget_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CwResetLivenessTarget(p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Same single-int-in, int-out pattern as cwReleaseDetector.
        /// </summary>
        [Register("cwResetLivenessTarget", "(I)I", "GetCwResetLivenessTarget_IHandler")]
        public virtual unsafe int CwResetLivenessTarget(int p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0);
            int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwResetLivenessTarget.(I)I", this, __args);
            return __ret;
        }

        /// <summary>
        /// Cached callback delegate for cwResetLiving.
        /// </summary>
        static Delegate cb_cwResetLiving_I;
#pragma warning disable 0169
        static Delegate GetCwResetLiving_IHandler()
        {
            if (cb_cwResetLiving_I == null)
                cb_cwResetLiving_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_I)n_CwResetLiving_I);
            return cb_cwResetLiving_I;
        }

        static int n_CwResetLiving_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CwResetLiving(p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Passes one int and returns the Java int result.
        /// </summary>
        [Register("cwResetLiving", "(I)I", "GetCwResetLiving_IHandler")]
        public virtual unsafe int CwResetLiving(int p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0);
            int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwResetLiving.(I)I", this, __args);
            return __ret;
        }

        /// <summary>
        /// Cached callback delegate for cwSetParam.
        /// </summary>
        static Delegate cb_cwSetParam_ILcn_lorvezo_jni_FaceParam_;
#pragma warning disable 0169
        static Delegate GetCwSetParam_ILcn_lorvezo_jni_FaceParam_Handler()
        {
            if (cb_cwSetParam_ILcn_lorvezo_jni_FaceParam_ == null)
                cb_cwSetParam_ILcn_lorvezo_jni_FaceParam_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPIL_I)n_CwSetParam_ILcn_lorvezo_jni_FaceParam_);
            return cb_cwSetParam_ILcn_lorvezo_jni_FaceParam_;
        }

        static int n_CwSetParam_ILcn_lorvezo_jni_FaceParam_(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            FaceParam p1 = global::Java.Lang.Object.GetObject<FaceParam>(native_p1, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.CwSetParam(p0, p1);
            return __ret;
        }
#pragma warning restore 0169
        /// <summary>
        /// Matches cwGetParam in shape: an int plus a FaceParam reference, which may be null,
        /// returning int.
        /// </summary>
        [Register("cwSetParam", "(ILcn/lorvezo/jni/FaceParam;)I", "GetCwSetParam_ILcn_lorvezo_jni_FaceParam_Handler")]
        public virtual unsafe int CwSetParam(int p0, FaceParam p1)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
                __args[0] = new JniArgumentValue(p0);
                __args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
                int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwSetParam.(ILcn/lorvezo/jni/FaceParam;)I", this, __args);
                return __ret;
            }
            finally
            {
                GC.KeepAlive(p1);
            }
        }

        /// <summary>
        /// Cached callback delegate for cwStartFaceSelect.
        /// </summary>
        static Delegate cb_cwStartFaceSelect_II;
#pragma warning disable 0169
        static Delegate GetCwStartFaceSelect_IIHandler()
        {
            if (cb_cwStartFaceSelect_II == null)
                cb_cwStartFaceSelect_II = JNINativeWrapper.CreateDelegate((_JniMarshal_PPII_I)n_CwStartFaceSelect_II);
            return cb_cwStartFaceSelect_II;
        }

        static int n_CwStartFaceSelect_II(IntPtr jnienv, IntPtr native__this, int p0, int p1)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CwStartFaceSelect(p0, p1);
        }
#pragma warning restore 0169
        /// <summary>
        /// Two ints in and an int back, following the descriptor (II)I.
        /// </summary>
        [Register("cwStartFaceSelect", "(II)I", "GetCwStartFaceSelect_IIHandler")]
        public virtual unsafe int CwStartFaceSelect(int p0, int p1)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
            __args[0] = new JniArgumentValue(p0);
            // The slot order matches the Java parameter order; swapping p0 and p1 would reach Java
            // with no error.
            __args[1] = new JniArgumentValue(p1);
            int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwStartFaceSelect.(II)I", this, __args);
            return __ret;
        }

        /// <summary>
        /// Cached callback delegate for cwVerifyBestImg.
        /// </summary>
        static Delegate cb_cwVerifyBestImg_I;
#pragma warning disable 0169
        static Delegate GetCwVerifyBestImg_IHandler()
        {
            if (cb_cwVerifyBestImg_I == null)
                cb_cwVerifyBestImg_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_I)n_CwVerifyBestImg_I);
            return cb_cwVerifyBestImg_I;
        }

        static int n_CwVerifyBestImg_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            FaceDetTrack __this = global::Java.Lang.Object.GetObject<FaceDetTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CwVerifyBestImg(p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Passes one int through to Java and returns its int result.
        /// </summary>
        [Register("cwVerifyBestImg", "(I)I", "GetCwVerifyBestImg_IHandler")]
        public virtual unsafe int CwVerifyBestImg(int p0)
        {
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0);
            int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("cwVerifyBestImg.(I)I", this, __args);
            return __ret;
        }
    }
}
