/*
 * Exposes a Java certificate-details object to .NET and lets Java call back into managed code.
 * Each managed getter calls the matching Java getter through the shared peer members and converts
 * the result. Each n_ method does the reverse, so Java can reach a managed override. The public
 * constructor builds a new Java instance from a Java CertificateData wrapper, while the protected
 * one adopts a Java handle that already exists. Each getter's callback delegate is built on first
 * request by its Get...Handler method and kept in a static field. Strings become .NET strings, the
 * thumbprint becomes a managed byte array, and the two validity bounds stay Java Date wrappers.
 */
using System;
using System.Text;

using Android.Runtime;
using Java.Interop;

namespace CN.Oblebex.Plus.Passport.Data
{
    [Register("cn/oblebex/plus/passport/data/CertificateDatas", DoNotGenerateAcw = true)]
    public class CertificateDatas : Java.Lang.Object
    {

        /// <summary>
        /// Holds one marshalling delegate per Java getter. Each stays null until its Get...Handler
        /// method first runs. The static reference keeps the delegate alive while native code may
        /// call it.
        /// </summary>
        static Delegate cb_getIssuer;
        static Delegate cb_getPublicKeyAlg;
        static Delegate cb_getSerialNo;
        static Delegate cb_getSigAlg;
        static Delegate cb_getSubject;
        static Delegate cb_getThumbPrint;
        static Delegate cb_getValidFrom;
        static Delegate cb_getValidTo;

        /// <summary>
        /// Peer metadata for the bound Java class. Every instance call in this class goes through
        /// it, using keys written as name followed by a dot and the JNI signature.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/oblebex/plus/passport/data/CertificateDatas", typeof(CertificateDatas));

        /// <summary>
        /// Raw JNI handle of the bound Java class, available to other code in the assembly.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Returns the same shared metadata for every instance, so all wrappers of this class
        /// resolve methods against one cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType report the bound Java class and managed type to the
        /// Java.Lang.Object base class.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists, as when GetObject materialises a wrapper for a
        /// handle returned from Java. The transfer argument says whether this wrapper takes over
        /// that reference.
        /// </summary>
        protected CertificateDatas(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Lcom/shadow/idinspector/mrtd/CertificateData;)V", "")]
        public unsafe CertificateDatas(Com.Shadow.Idinspector.Mrtd.CertificateData certificateData) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java peer is already attached, so no second Java object is
            // created.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null certificateData reaches the Java constructor as a null reference.
                __args[0] = new JniArgumentValue((certificateData == null) ? IntPtr.Zero : ((Java.Lang.Object)certificateData).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance("(Lcom/shadow/idinspector/mrtd/CertificateData;)V", GetType(), __args);
                // This wrapper takes ownership of the new local reference. SetHandle sits between
                // the start and finish calls so the wrapper is bound to the Java object before
                // construction completes.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lcom/shadow/idinspector/mrtd/CertificateData;)V", this, __args);
            }
            finally
            {
                // Keeps the argument wrapper reachable until the JNI call returns, so its handle
                // stays valid while Java reads it.
                GC.KeepAlive(certificateData);
            }
        }

        #region Getters

        /// <summary>
        /// Connector named in the Register attribute of Issuer. It builds the delegate for
        /// n_GetIssuer on the first call and returns that same delegate afterwards. The other
        /// Get...Handler methods below follow this pattern for their own getters.
        /// </summary>
        private static Delegate GetGetIssuerHandler()
        {
            if (cb_getIssuer == null)
                cb_getIssuer = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetIssuer);
            return cb_getIssuer;
        }

        public virtual unsafe string Issuer
        {
            [Register("getIssuer", "()Ljava/lang/String;", "GetGetIssuerHandler")]
            get
            {
                // Invokes getIssuer virtually on the Java object, then converts the returned Java
                // string and releases its local reference.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getIssuer.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetIssuer(IntPtr jnienv, IntPtr native__this)
        {
            // Entry point for Java. It finds the managed wrapper for the Java this without taking
            // over the caller's reference, then reads the virtual property so a managed override
            // wins. The result goes back as a new Java string.
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.Issuer);
        }

        private static Delegate GetGetPublicKeyAlgHandler()
        {
            if (cb_getPublicKeyAlg == null)
                cb_getPublicKeyAlg = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetPublicKeyAlg);
            return cb_getPublicKeyAlg;
        }

        public virtual unsafe string PublicKeyAlg
        {
            [Register("getPublicKeyAlg", "()Ljava/lang/String;", "GetGetPublicKeyAlgHandler")]
            get
            {
                // Same call pattern as Issuer, calling getPublicKeyAlg instead.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getPublicKeyAlg.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetPublicKeyAlg(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.PublicKeyAlg);
        }

        private static Delegate GetGetSerialNoHandler()
        {
            if (cb_getSerialNo == null)
                cb_getSerialNo = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSerialNo);
            return cb_getSerialNo;
        }

        public virtual unsafe string SerialNo
        {
            [Register("getSerialNo", "()Ljava/lang/String;", "GetGetSerialNoHandler")]
            get
            {
                // Same call pattern as Issuer, calling getSerialNo instead.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSerialNo.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetSerialNo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SerialNo);
        }

        private static Delegate GetGetSigAlgHandler()
        {
            if (cb_getSigAlg == null)
                cb_getSigAlg = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSigAlg);
            return cb_getSigAlg;
        }

        public virtual unsafe string SigAlg
        {
            [Register("getSigAlg", "()Ljava/lang/String;", "GetGetSigAlgHandler")]
            get
            {
                // Same call pattern as Issuer, calling getSigAlg instead.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSigAlg.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetSigAlg(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SigAlg);
        }

        private static Delegate GetGetSubjectHandler()
        {
            if (cb_getSubject == null)
                cb_getSubject = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSubject);
            return cb_getSubject;
        }

        public virtual unsafe string Subject
        {
            [Register("getSubject", "()Ljava/lang/String;", "GetGetSubjectHandler")]
            get
            {
                // Same call pattern as Issuer, calling getSubject instead.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSubject.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetSubject(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.Subject);
        }

        private static Delegate GetGetThumbPrintHandler()
        {
            if (cb_getThumbPrint == null)
                cb_getThumbPrint = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetThumbPrint);
            return cb_getThumbPrint;
        }

        /// <summary>
        /// Exposed as a method rather than a property because it returns an array.
        /// </summary>
        [Register("getThumbPrint", "()[B", "GetGetThumbPrintHandler")]
        public virtual unsafe byte[] GetThumbPrint()
        {
            // Converts the Java byte[] result into a managed array of element type byte and
            // releases the Java local reference.
            byte[] __ret = (byte[])JNIEnv.GetArray(_members.InstanceMethods.InvokeVirtualObjectMethod("getThumbPrint.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
            return __ret;
        }

        private static IntPtr n_GetThumbPrint(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Builds a new Java byte array from the managed result for the Java caller.
            return JNIEnv.NewArray(__this.GetThumbPrint());
        }

        private static Delegate GetGetValidFromHandler()
        {
            if (cb_getValidFrom == null)
                cb_getValidFrom = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetValidFrom);
            return cb_getValidFrom;
        }

        public virtual unsafe Java.Util.Date ValidFrom
        {
            [Register("getValidFrom", "()Ljava/util/Date;", "GetGetValidFromHandler")]
            get
            {
                // Unlike the string getters, the result stays a Java object. GetObject wraps the
                // returned Date handle and takes ownership of its local reference.
                Java.Util.Date __ret = Java.Lang.Object.GetObject<Java.Util.Date>(_members.InstanceMethods.InvokeVirtualObjectMethod("getValidFrom.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetValidFrom(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Hands the Java caller a local JNI reference to the Date rather than a converted
            // value.
            return JNIEnv.ToLocalJniHandle(__this.ValidFrom);
        }

        private static Delegate GetGetValidToHandler()
        {
            if (cb_getValidTo == null)
                cb_getValidTo = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetValidTo);
            return cb_getValidTo;
        }

        public virtual unsafe Java.Util.Date ValidTo
        {
            [Register("getValidTo", "()Ljava/util/Date;", "GetGetValidToHandler")]
            get
            {
                // Same pattern as ValidFrom, calling getValidTo instead.
                Java.Util.Date __ret = Java.Lang.Object.GetObject<Java.Util.Date>(_members.InstanceMethods.InvokeVirtualObjectMethod("getValidTo.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetValidTo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.CertificateDatas>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.ValidTo);
        }

        #endregion
    }
}
