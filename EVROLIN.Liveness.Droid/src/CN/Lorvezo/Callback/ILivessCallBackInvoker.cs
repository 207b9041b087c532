/*
 * Wraps a Java object implementing cn/lorvezo/callback/LivessCallBack in both directions. Each of
 * its five public methods looks up a Java method ID on first use and calls it through JNI. Each
 * static n_ method is the entry Java uses to reach a managed implementation, found through the
 * Get...Handler methods named in the interface. All of them share class_ref, a global reference to
 * the object's class made in the constructor and freed in Dispose. Only detectLivess carries an
 * array, which is copied across and back.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace CN.Lorvezo.Callback
{
    [global::Android.Runtime.Register("cn/lorvezo/callback/LivessCallBack", DoNotGenerateAcw = true)]
    internal class ILivessCallBackInvoker : global::Java.Lang.Object, global::CN.Lorvezo.Callback.ILivessCallBack
    {
        /// <summary>
        /// Handler delegates are static and built lazily, one per Java method, then reused for
        /// every call.
        /// </summary>
        private static Delegate cb_OnActionNotStandard_I;

        private static Delegate cb_detectFinished;

        private static Delegate cb_detectInfo_I;

        private static Delegate cb_detectLivess_IarrayB;

        private static Delegate cb_detectReady;
        /// <summary>
        /// Per-instance method IDs; zero means not yet resolved against class_ref.
        /// </summary>
        private IntPtr id_OnActionNotStandard_I;
        private IntPtr id_detectFinished;
        private IntPtr id_detectInfo_I;
        private IntPtr id_detectLivess_IarrayB;

        private IntPtr id_detectReady;
        private IntPtr class_ref;

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Class of the Java interface itself, used only by Validate.
        /// </summary>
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


        public static ILivessCallBack GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<ILivessCallBack>(handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor and throws InvalidCastException for any handle whose
        /// object is not a LivessCallBack.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
            {
                throw new InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance(handle)}' to type 'cn.lorvezo.callback.LivessCallBack'.");
            }
            return handle;
        }

        /// <summary>
        /// Zeroing after the delete keeps a repeated Dispose from deleting the global reference
        /// twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Promotes the object's class to a global reference so it outlives this JNI frame; the
        /// temporary local reference is released at once.
        /// </summary>
        public ILivessCallBackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        /// <summary>
        /// Wraps n_OnActionNotStandard_I once; later requests return the same delegate.
        /// </summary>
        static Delegate GetOnActionNotStandard_IHandler()
        {
            if (cb_OnActionNotStandard_I == null)
                cb_OnActionNotStandard_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_V)n_OnActionNotStandard_I);
            return cb_OnActionNotStandard_I;
        }

        /// <summary>
        /// DoNotTransfer leaves native__this owned by Java; the int passes through unchanged.
        /// </summary>
        static void n_OnActionNotStandard_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::CN.Lorvezo.Callback.ILivessCallBack __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.ILivessCallBack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnActionNotStandard(p0);
        }

        /// <summary>
        /// Looks up "OnActionNotStandard" with its capital O, matching the Java name registered on
        /// the interface.
        /// </summary>
        public unsafe void OnActionNotStandard(int p0)
        {
            if (id_OnActionNotStandard_I == IntPtr.Zero)
                id_OnActionNotStandard_I = JNIEnv.GetMethodID(class_ref, "OnActionNotStandard", "(I)V");
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_OnActionNotStandard_I, __args);
        }

        /// <summary>
        /// Marked Obsolete to match the deprecated interface member; otherwise it works like the
        /// other handlers.
        /// </summary>
        [Obsolete]
        static Delegate GetDetectFinishedHandler()
        {
            if (cb_detectFinished == null)
                cb_detectFinished = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_DetectFinished);
            return cb_detectFinished;
        }

        [Obsolete]
        static void n_DetectFinished(IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.Callback.ILivessCallBack __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.ILivessCallBack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DetectFinished();
        }

        /// <summary>
        /// Takes no arguments, so CallVoidMethod is used without an argument array.
        /// </summary>
        public void DetectFinished()
        {
            if (id_detectFinished == IntPtr.Zero)
                id_detectFinished = JNIEnv.GetMethodID(class_ref, "detectFinished", "()V");
            JNIEnv.CallVoidMethod(Handle, id_detectFinished);
        }

        static Delegate GetDetectInfo_IHandler()
        {
            if (cb_detectInfo_I == null)
                cb_detectInfo_I = JNINativeWrapper.CreateDelegate((_JniMarshal_PPI_V)n_DetectInfo_I);
            return cb_detectInfo_I;
        }

        static void n_DetectInfo_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::CN.Lorvezo.Callback.ILivessCallBack __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.ILivessCallBack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DetectInfo(p0);
        }

        public unsafe void DetectInfo(int p0)
        {
            if (id_detectInfo_I == IntPtr.Zero)
                id_detectInfo_I = JNIEnv.GetMethodID(class_ref, "detectInfo", "(I)V");
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_detectInfo_I, __args);
        }

        static Delegate GetDetectLivess_IarrayBHandler()
        {
            if (cb_detectLivess_IarrayB == null)
                cb_detectLivess_IarrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPIL_V)n_DetectLivess_IarrayB);
            return cb_detectLivess_IarrayB;
        }

        /// <summary>
        /// Makes a managed copy of the Java byte array and calls the implementation with the int
        /// and that copy. It then writes the bytes back so changes reach Java; when p1 is null the
        /// write-back is skipped.
        /// </summary>
        static void n_DetectLivess_IarrayB(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
        {
            global::CN.Lorvezo.Callback.ILivessCallBack __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.ILivessCallBack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] p1 = (byte[])JNIEnv.GetArray(native_p1, JniHandleOwnership.DoNotTransfer, typeof(byte));
            __this.DetectLivess(p0, p1);
            if (p1 != null)
                JNIEnv.CopyArray(p1, native_p1);
        }

        /// <summary>
        /// Copies p1 into a new Java byte array, passed second after the int as "(I[B)V" orders
        /// them. Afterwards, Java-side edits are copied back into p1 and the local reference is
        /// released.
        /// </summary>
        public unsafe void DetectLivess(int p0, byte[] p1)
        {
            if (id_detectLivess_IarrayB == IntPtr.Zero)
                id_detectLivess_IarrayB = JNIEnv.GetMethodID(class_ref, "detectLivess", "(I[B)V");
            IntPtr native_p1 = JNIEnv.NewArray(p1);
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(native_p1);
            JNIEnv.CallVoidMethod(Handle, id_detectLivess_IarrayB, __args);
            if (p1 != null)
            {
                JNIEnv.CopyArray(native_p1, p1);
                JNIEnv.DeleteLocalRef(native_p1);
            }
        }

        static Delegate GetDetectReadyHandler()
        {
            if (cb_detectReady == null)
                cb_detectReady = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_DetectReady);
            return cb_detectReady;
        }

        static void n_DetectReady(IntPtr jnienv, IntPtr native__this)
        {
            global::CN.Lorvezo.Callback.ILivessCallBack __this = global::Java.Lang.Object.GetObject<global::CN.Lorvezo.Callback.ILivessCallBack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DetectReady();
        }

        /// <summary>
        /// Same pattern as DetectFinished: a parameterless call through a cached method ID.
        /// </summary>
        public void DetectReady()
        {
            if (id_detectReady == IntPtr.Zero)
                id_detectReady = JNIEnv.GetMethodID(class_ref, "detectReady", "()V");
            JNIEnv.CallVoidMethod(Handle, id_detectReady);
        }

        /// <summary>
        /// Ties JNI lookups to the Java interface name and this invoker type; ThresholdType and
        /// java_class_ref read from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/lorvezo/callback/LivessCallBack", typeof(ILivessCallBackInvoker));
    }
}
