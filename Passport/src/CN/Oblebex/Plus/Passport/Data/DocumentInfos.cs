/*
 * Wraps a Java document-details object for .NET, with a two-way bridge. Managed properties call
 * Java getters through shared peer members, and n_ methods let Java reach managed overrides. The
 * public constructor makes a new Java instance from a Java DocumentInfo wrapper, while the
 * protected one adopts an existing handle. All seven properties are strings, including the issue,
 * expiry and personalization dates, so their format is whatever the Java side returns. Each
 * getter's delegate is created lazily in its Get...Handler method and cached in a static field.
 */
using System;
using System.Text;

using Android.Runtime;
using Java.Interop;

namespace CN.Oblebex.Plus.Passport.Data
{
    [Register("cn/oblebex/plus/passport/data/DocumentInfos", DoNotGenerateAcw = true)]
    public class DocumentInfos : Java.Lang.Object
    {

        /// <summary>
        /// Holds one callback delegate per Java getter. Each is null until first requested, and
        /// then the same instance is reused so native code never holds a collected delegate.
        /// </summary>
        static Delegate cb_getDateAndTimeOfPersonalization;
        static Delegate cb_getDateOfExpiry;
        static Delegate cb_getDateOfIssue;
        static Delegate cb_getDocumentNo;
        static Delegate cb_getIssuingAuthority;
        static Delegate cb_getIssuingState;
        static Delegate cb_getSerialNoOfPersonalization;

        /// <summary>
        /// Shared metadata for the bound Java class. Method lookups use name plus JNI signature as
        /// the key.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/oblebex/plus/passport/data/DocumentInfos", typeof(DocumentInfos));

        /// <summary>
        /// JNI class handle of the bound Java class, for other code in the assembly.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Reports the bound Java class and managed type to the Java.Lang.Object base class.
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
        /// Adopts an existing Java reference, as when a handle returned from Java is turned into a
        /// managed wrapper. The ownership flag says whether this wrapper takes the reference over.
        /// </summary>
        protected DocumentInfos(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Lcom/shadow/idinspector/mrtd/DocumentInfo;)V", "")]
        public unsafe DocumentInfos(Com.Shadow.Idinspector.Mrtd.DocumentInfo documentInfo) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java peer is already attached.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null documentInfo is sent to the Java constructor as a null reference.
                __args[0] = new JniArgumentValue((documentInfo == null) ? IntPtr.Zero : ((Java.Lang.Object)documentInfo).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance("(Lcom/shadow/idinspector/mrtd/DocumentInfo;)V", GetType(), __args);
                // Binds the new local reference to this wrapper before the Java constructor
                // finishes, and the wrapper takes ownership of it.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lcom/shadow/idinspector/mrtd/DocumentInfo;)V", this, __args);
            }
            finally
            {
                // Prevents the argument wrapper from being collected until the JNI call has
                // returned.
                GC.KeepAlive(documentInfo);
            }
        }

        #region Getters

        /// <summary>
        /// Connector named in the property's Register attribute. It creates the delegate for
        /// n_GetDateAndTimeOfPersonalization once and returns the cached one afterwards.
        /// </summary>
        private static Delegate GetGetDateAndTimeOfPersonalizationHandler()
        {
            if (cb_getDateAndTimeOfPersonalization == null)
                cb_getDateAndTimeOfPersonalization = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDateAndTimeOfPersonalization);
            return cb_getDateAndTimeOfPersonalization;
        }

        public virtual unsafe string DateAndTimeOfPersonalization
        {
            [Register("getDateAndTimeOfPersonalization", "()Ljava/lang/String;", "GetGetDateAndTimeOfPersonalizationHandler")]
            get
            {
                // Calls the Java getter virtually and converts the Java string result, releasing
                // the local reference.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getDateAndTimeOfPersonalization.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetDateAndTimeOfPersonalization(IntPtr jnienv, IntPtr native__this)
        {
            // Java-side entry point. It looks up the managed wrapper without taking ownership of
            // the caller's reference and reads the virtual property, so a managed subclass
            // override is used. The value returns as a new Java string.
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.DateAndTimeOfPersonalization);
        }

        private static Delegate GetGetDateOfExpiryHandler()
        {
            if (cb_getDateOfExpiry == null)
                cb_getDateOfExpiry = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDateOfExpiry);
            return cb_getDateOfExpiry;
        }

        public virtual unsafe string DateOfExpiry
        {
            [Register("getDateOfExpiry", "()Ljava/lang/String;", "GetGetDateOfExpiryHandler")]
            get
            {
                // Expiry date as a string, converted the same way as the other string getters.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getDateOfExpiry.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetDateOfExpiry(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the possibly overridden managed value as a new Java string.
            return JNIEnv.NewString(__this.DateOfExpiry);
        }

        private static Delegate GetGetDateOfIssueHandler()
        {
            if (cb_getDateOfIssue == null)
                cb_getDateOfIssue = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDateOfIssue);
            return cb_getDateOfIssue;
        }

        public virtual unsafe string DateOfIssue
        {
            [Register("getDateOfIssue", "()Ljava/lang/String;", "GetGetDateOfIssueHandler")]
            get
            {
                // Issue date, also returned as a string rather than a Java Date.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getDateOfIssue.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetDateOfIssue(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.DateOfIssue);
        }

        private static Delegate GetGetDocumentNoHandler()
        {
            if (cb_getDocumentNo == null)
                cb_getDocumentNo = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDocumentNo);
            return cb_getDocumentNo;
        }

        public virtual unsafe string DocumentNo
        {
            [Register("getDocumentNo", "()Ljava/lang/String;", "GetGetDocumentNoHandler")]
            get
            {
                // Converts the Java result and releases its local reference, like the other string
                // getters.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getDocumentNo.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetDocumentNo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.DocumentNo);
        }

        private static Delegate GetGetIssuingAuthorityHandler()
        {
            if (cb_getIssuingAuthority == null)
                cb_getIssuingAuthority = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetIssuingAuthority);
            return cb_getIssuingAuthority;
        }

        public virtual unsafe string IssuingAuthority
        {
            [Register("getIssuingAuthority", "()Ljava/lang/String;", "GetGetIssuingAuthorityHandler")]
            get
            {
                // Same virtual call and conversion as the other string getters.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getIssuingAuthority.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetIssuingAuthority(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.IssuingAuthority);
        }

        private static Delegate GetGetIssuingStateHandler()
        {
            if (cb_getIssuingState == null)
                cb_getIssuingState = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetIssuingState);
            return cb_getIssuingState;
        }

        public virtual unsafe string IssuingState
        {
            [Register("getIssuingState", "()Ljava/lang/String;", "GetGetIssuingStateHandler")]
            get
            {
                // Same virtual call and conversion as the other string getters.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getIssuingState.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetIssuingState(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.IssuingState);
        }

        private static Delegate GetGetSerialNoOfPersonalizationHandler()
        {
            if (cb_getSerialNoOfPersonalization == null)
                cb_getSerialNoOfPersonalization = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSerialNoOfPersonalization);
            return cb_getSerialNoOfPersonalization;
        }

        public virtual unsafe string SerialNoOfPersonalization
        {
            [Register("getSerialNoOfPersonalization", "()Ljava/lang/String;", "GetGetSerialNoOfPersonalizationHandler")]
            get
            {
                // Same virtual call and conversion as the other string getters.
                var __ret = JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getSerialNoOfPersonalization.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __ret;
            }
        }

        private static IntPtr n_GetSerialNoOfPersonalization(IntPtr jnienv, IntPtr native__this)
        {
            // Last callback, which follows the same lookup-then-NewString steps as the others.
            var __this = GetObject<CN.Oblebex.Plus.Passport.Data.DocumentInfos>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SerialNoOfPersonalization);
        }

        #endregion
    }
}
