/*
 * Wraps a Java object implementing cn/lorvezo/callback/FaceInfoCallback so managed code can call
 * detectFaceInfo on it, and supplies the static handler through which Java calls a managed
 * implementation. The constructor checks the handle and keeps the object's class in a global
 * reference that method lookups rely on until Dispose frees it. Both directions copy the FaceInfo
 * array across and back, so element changes made on either side reach the caller.
 */
using Android.Runtime;
using Java.Interop;
using CN.Lorvezo.Jni;
using System;

namespace CN.Lorvezo.Callback
{
    [global::Android.Runtime.Register("cn/lorvezo/callback/FaceInfoCallback", DoNotGenerateAcw = true)]
    internal partial class IFaceInfoCallbackInvoker : global::Java.Lang.Object, global::CN.Lorvezo.Callback.IFaceInfoCallback
    {
        /// <summary>
        /// Built on first request and reused for every later one, since the field is static.
        /// </summary>
        private static Delegate cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;

        /// <summary>
        /// Zero until the first outbound call resolves it against class_ref, the object's own
        /// class.
        /// </summary>
        private IntPtr id_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;
        private IntPtr class_ref;

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        static IntPtr java_class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override IntPtr ThresholdClass
        {
            get { return this.class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }
        public static IFaceInfoCallback GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IFaceInfoCallback>(handle, transfer);
        }
        /// <summary>
        /// Evaluated as the base-constructor argument, so a handle whose object does not implement
        /// the Java interface throws InvalidCastException before the wrapper is set up.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
            {
                throw new InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type 'cn.lorvezo.callback.FaceInfoCallback'.");
            }
            return handle;
        }
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }
        public IFaceInfoCallbackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // The class reference from GetObjectClass is local and valid only in the current JNI
            // frame, so it is promoted to a global one and the local one is released.
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }


        static Delegate GetDetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_IHandler()
        {
            if (cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I == null)
                cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLI_V)n_DetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I);
            return cb_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;
        }

        /// <summary>
        /// DoNotTransfer leaves both incoming handles owned by the Java caller. Once the managed
        /// implementation returns, the managed array is copied back into the Java array so its
        /// edits reach Java; a null array skips that step.
        /// </summary>
        static void n_DetectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            global::CN.Lorvezo.Callback.IFaceInfoCallback __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.IFaceInfoCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::CN.Lorvezo.Jni.FaceInfo[] p0 = (global::CN.Lorvezo.Jni.FaceInfo[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(global::CN.Lorvezo.Jni.FaceInfo));
            __this.DetectFaceInfo(p0, p1);
            if (p0 != null)
            {
                JNIEnv.CopyArray<global::CN.Lorvezo.Jni.FaceInfo>(p0, native_p0);
            }
        }

        public unsafe void DetectFaceInfo(global::CN.Lorvezo.Jni.FaceInfo[] p0, int p1)
        {
            if (id_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I == IntPtr.Zero)
                id_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I = JNIEnv.GetMethodID(class_ref, "detectFaceInfo", "([Lcn/lorvezo/jni/FaceInfo;I)V");
            // Arguments follow the order of the signature "([Lcn/lorvezo/jni/FaceInfo;I)V": the
            // new Java copy of the array first, then the int.
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(native_p0);
            __args[1] = new JValue(p1);
            JNIEnv.CallVoidMethod(Handle, id_detectFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I, __args);
            // Copies Java-side edits back into the caller's array, then releases the temporary
            // Java array.
            if (p0 != null)
            {
                JNIEnv.CopyArray<global::CN.Lorvezo.Jni.FaceInfo>(native_p0, p0);
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        static readonly JniPeerMembers _members = new XAPeerMembers("cn/lorvezo/callback/FaceInfoCallback", typeof(IFaceInfoCallbackInvoker));
    }
}
