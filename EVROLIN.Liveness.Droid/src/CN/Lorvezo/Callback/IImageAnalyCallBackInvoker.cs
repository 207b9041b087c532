/*
 * Lets managed code call analyFaceInfo on a Java object that implements
 * cn/lorvezo/callback/ImageAnalyCallBack, and lets Java reach a managed implementation through
 * n_AnalyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I. Construction validates the handle and stores a
 * global reference to the object's class. The method ID is looked up from that reference on first
 * use, and Dispose releases the reference.
 */
using Android.Runtime;
using Java.Interop;
using CN.Lorvezo.Jni;
using System;

namespace CN.Lorvezo.Callback
{
    [global::Android.Runtime.Register("cn/lorvezo/callback/ImageAnalyCallBack", DoNotGenerateAcw = true)]
    internal class IImageAnalyCallBackInvoker : global::Java.Lang.Object, global::CN.Lorvezo.Callback.IImageAnalyCallBack
    {
        /// <summary>
        /// Static and filled on first request, so one delegate serves every Java-to-managed call.
        /// </summary>
        private static Delegate cb_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;

        private IntPtr id_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;
        private IntPtr class_ref;

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Handle of the Java interface class taken from _members; Validate tests instances against
        /// it, while class_ref holds each object's concrete class.
        /// </summary>
        static IntPtr java_class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Gives the Java.Lang.Object base the object's concrete Java class.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return this.class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        public static IImageAnalyCallBack GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IImageAnalyCallBack>(handle, transfer);
        }

        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
            {
                throw new InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type 'cn.lorvezo.callback.ImageAnalyCallBack'.");
            }
            return handle;
        }

        /// <summary>
        /// Deletes the global class reference only if one is held, then zeroes the field, so
        /// disposing twice never deletes it twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public IImageAnalyCallBackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }


        /// <summary>
        /// The connector string in IImageAnalyCallBack's Register attribute names this method; it
        /// returns the cached delegate.
        /// </summary>
        static Delegate GetAnalyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_IHandler()
        {
            if (cb_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I == null)
                cb_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLI_V)n_AnalyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I);
            return cb_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I;
        }

        /// <summary>
        /// Resolves the managed object behind native__this and builds a managed copy of the Java
        /// array. It then calls the implementation and, when the copy is not null, writes the
        /// managed elements back into the Java array.
        /// </summary>
        static void n_AnalyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            global::CN.Lorvezo.Callback.IImageAnalyCallBack __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.IImageAnalyCallBack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::CN.Lorvezo.Jni.FaceInfo[] p0 = (global::CN.Lorvezo.Jni.FaceInfo[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(global::CN.Lorvezo.Jni.FaceInfo));
            __this.AnalyFaceInfo(p0, p1);
            if (p0 != null)
                JNIEnv.CopyArray<global::CN.Lorvezo.Jni.FaceInfo>(p0, native_p0);
        }

        public unsafe void AnalyFaceInfo(global::CN.Lorvezo.Jni.FaceInfo[] p0, int p1)
        {
            // The method ID is resolved once per instance against class_ref and then reused; zero
            // marks it as not yet looked up.
            if (id_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I == IntPtr.Zero)
                id_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I = JNIEnv.GetMethodID(class_ref, "analyFaceInfo", "([Lcn/lorvezo/jni/FaceInfo;I)V");
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            // Two JNI arguments on the stack, freed when the method returns: the array handle,
            // then the int.
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(native_p0);
            __args[1] = new JValue(p1);
            JNIEnv.CallVoidMethod(Handle, id_analyFaceInfo_arrayLcn_lorvezo_jni_FaceInfo_I, __args);
            if (p0 != null)
            {
                JNIEnv.CopyArray<global::CN.Lorvezo.Jni.FaceInfo>(native_p0, p0);
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        /// <summary>
        /// Ties JNI member lookups to the Java interface name and to this invoker type.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/lorvezo/callback/ImageAnalyCallBack", typeof(IImageAnalyCallBackInvoker));
    }
}
