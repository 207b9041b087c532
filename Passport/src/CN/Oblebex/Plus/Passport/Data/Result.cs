/*
 * Exposes the Java class for a passport chip read result to C# as a managed peer, so that .NET
 * code and Java code see one shared object. The two constructors create the Java instance through
 * JNI. After that, each property and Release forward to the matching Java getter, setter or method
 * through the shared peer-member table. Data goes one way: C# values become JNI handles for Java,
 * and returned handles are wrapped back into managed objects. Each Java method also has a static
 * callback and a lazily built delegate, so Java can call back into a C# subclass that overrides
 * that member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace CN.Oblebex.Plus.Passport.Data
{
    /// <summary>
    /// Result of reading a passport chip.
    /// </summary>
    [Register("cn/oblebex/plus/passport/data/Result", DoNotGenerateAcw = true)]
    public class Result : Java.Lang.Object
    {
        /// <summary>
        /// Peer-member table for the Java class, shared by every instance. Each call below looks up
        /// its Java method by a "name.signature" string and invokes it through this table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/oblebex/plus/passport/data/Result", typeof(Result));

        /// <summary>
        /// Cached marshaling delegates, one per Java-callable member. Each starts null and is built
        /// on first request by its Get...Handler method, then reused.
        /// </summary>
        static Delegate cb_getCertData;
        static Delegate cb_setCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_;
        static Delegate cb_getDataGroupHashes;
        static Delegate cb_setDataGroupHashes_Ljava_util_Map_;
        static Delegate cb_getDocumentInfo;
        static Delegate cb_setDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_;
        static Delegate cb_getErrorMsg;
        static Delegate cb_getHead;
        static Delegate cb_setHead_Landroid_graphics_Bitmap_;
        static Delegate cb_isSuccess;
        static Delegate cb_getPersonalInfo;
        static Delegate cb_setPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_;
        static Delegate cb_isValidation;
        static Delegate cb_setValidation_Z;
        static Delegate cb_release;

        /// <summary>
        /// Raw JNI reference to the Java class, read from the peer-member table rather than looked
        /// up again.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Gives the base Java.Lang.Object the class-specific member table, so inherited JNI
        /// plumbing resolves methods on this Java class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// JNI class handle that the base class uses when deciding how to dispatch calls for this
        /// type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type paired with the Java class in the peer-member table.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object instead of creating one; transfer says whether this
        /// wrapper takes over the given reference or leaves it with the caller.
        /// </summary>
        protected Result(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java Result through its int-taking constructor, passing errorcode
        /// unchanged.
        /// </summary>
        [Register(".ctor", "(I)V", "")]
        public unsafe Result(int errorcode) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(I)V";

            // A non-zero handle means a Java peer is already bound to this object, so building a
            // second Java instance would orphan one of them.
            if (Handle != IntPtr.Zero)
                return;

            // One JNI argument slot on the stack. It lives only for this call, which is enough
            // because the JNI call copies the value.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(errorcode);
            // GetType() is passed so that, for a C# subclass, the Java object created matches the
            // subclass rather than the base Java class.
            var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
            // The handle must be set before FinishCreateInstance runs, because that step invokes
            // the Java constructor on this very object.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
        }

        /// <summary>
        /// Creates a new Java Result from a message string, using the String constructor.
        /// </summary>
        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe Result(string errorMsg) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Ljava/lang/String;)V";

            if (Handle != IntPtr.Zero)
                return;

            // Converts the C# string into a Java string local reference, which is freed in the
            // finally block.
            IntPtr native_errorMsg = JNIEnv.NewString(errorMsg);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_errorMsg);
                var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                // Runs even if construction throws, so the temporary Java string reference cannot
                // leak from this JNI frame.
                JNIEnv.DeleteLocalRef(native_errorMsg);
            }
        }

        /// <summary>
        /// Returns the callback for getCertData, building it only on the first call. The Register
        /// attribute on CertData names this method so the runtime can find it.
        /// </summary>
        static Delegate GetGetCertDataHandler()
        {
            if (cb_getCertData == null)
                cb_getCertData = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetCertData);
            return cb_getCertData;
        }

        /// <summary>
        /// Entry point when Java calls getCertData on a C# subclass. It finds the existing wrapper
        /// without taking ownership, then reads the possibly overridden property.
        /// </summary>
        static IntPtr n_GetCertData(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Hands the result back as a new local reference, which the JNI caller owns.
            return JNIEnv.ToLocalJniHandle(__this.CertData);
        }

        static Delegate GetSetCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_Handler()
        {
            if (cb_setCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_ == null)
                cb_setCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_);
            return cb_setCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_;
        }

        /// <summary>
        /// Entry point for Java calls to setCertData. It wraps the incoming handle without owning
        /// it, because the reference belongs to the Java caller.
        /// </summary>
        static void n_SetCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_(IntPtr jnienv, IntPtr native__this, IntPtr native_certData)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var certData = Java.Lang.Object.GetObject<CertificateDatas>(native_certData, JniHandleOwnership.DoNotTransfer);
            __this.CertData = certData;
        }

        /// <summary>
        /// Certificate data held by the Java object. The getter calls the Java getter, and the
        /// setter calls the Java setter.
        /// </summary>
        public virtual unsafe CertificateDatas CertData
        {
            [Register("getCertData", "()Lcn/oblebex/plus/passport/data/CertificateDatas;", "GetGetCertDataHandler")]
            get
            {
                const string __id = "getCertData.()Lcn/oblebex/plus/passport/data/CertificateDatas;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                // TransferLocalRef lets the returned wrapper take over the local reference from
                // the call, so nothing else needs to free it.
                return Java.Lang.Object.GetObject<CertificateDatas>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setCertData", "(Lcn/oblebex/plus/passport/data/CertificateDatas;)V", "GetSetCertData_Lcn_oblebex_plus_passport_data_CertificateDatas_Handler")]
            set
            {
                const string __id = "setCertData.(Lcn/oblebex/plus/passport/data/CertificateDatas;)V";
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // Passes a null Java reference when value is null, so the Java field can be
                    // cleared.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    // Keeps value from being collected while Java may still be using its handle
                    // during the call.
                    GC.KeepAlive(value);
                }
            }
        }

        static Delegate GetGetDataGroupHashesHandler()
        {
            if (cb_getDataGroupHashes == null)
                cb_getDataGroupHashes = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDataGroupHashes);
            return cb_getDataGroupHashes;
        }

        /// <summary>
        /// Entry point for Java calls to getDataGroupHashes. It converts the managed dictionary
        /// back into a Java map handle for the caller.
        /// </summary>
        static IntPtr n_GetDataGroupHashes(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaDictionary<Java.Lang.Integer, Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher>.ToLocalJniHandle(__this.DataGroupHashes);
        }

        static Delegate GetSetDataGroupHashes_Ljava_util_Map_Handler()
        {
            if (cb_setDataGroupHashes_Ljava_util_Map_ == null)
                cb_setDataGroupHashes_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetDataGroupHashes_Ljava_util_Map_);
            return cb_setDataGroupHashes_Ljava_util_Map_;
        }

        /// <summary>
        /// Entry point for Java calls to setDataGroupHashes. It wraps the incoming Java map as a
        /// dictionary without taking ownership of it.
        /// </summary>
        static void n_SetDataGroupHashes_Ljava_util_Map_(IntPtr jnienv, IntPtr native__this, IntPtr native_dataGroupHashes)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var dataGroupHashes = JavaDictionary<Java.Lang.Integer, Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher>.FromJniHandle(native_dataGroupHashes, JniHandleOwnership.DoNotTransfer);
            __this.DataGroupHashes = dataGroupHashes;
        }

        /// <summary>
        /// Map from Integer keys to DgHashMatcher entries, crossing JNI as a java.util.Map in both
        /// directions.
        /// </summary>
        public virtual unsafe IDictionary<Java.Lang.Integer, Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher> DataGroupHashes
        {
            [Register("getDataGroupHashes", "()Ljava/util/Map;", "GetGetDataGroupHashesHandler")]
            get
            {
                const string __id = "getDataGroupHashes.()Ljava/util/Map;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                // Wraps the returned Java map as an IDictionary and takes ownership of the local
                // reference.
                return JavaDictionary<Java.Lang.Integer, Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher>.FromJniHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setDataGroupHashes", "(Ljava/util/Map;)V", "GetSetDataGroupHashes_Ljava_util_Map_Handler")]
            set
            {
                const string __id = "setDataGroupHashes.(Ljava/util/Map;)V";
                // Turns the managed dictionary into a Java map local reference before the call.
                // That reference is freed in the finally block.
                IntPtr native_value = JavaDictionary<Java.Lang.Integer, Com.Shadow.Idinspector.Mrtd.VerificationResult.DgHashMatcher>.ToLocalJniHandle(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    // Deletes the temporary map reference, then keeps value alive until this point
                    // so its backing Java data outlives the call.
                    JNIEnv.DeleteLocalRef(native_value);
                    GC.KeepAlive(value);
                }
            }
        }

        static Delegate GetGetDocumentInfoHandler()
        {
            if (cb_getDocumentInfo == null)
                cb_getDocumentInfo = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetDocumentInfo);
            return cb_getDocumentInfo;
        }

        /// <summary>
        /// Entry point for Java calls to getDocumentInfo. It returns a new local reference to the
        /// managed property's value.
        /// </summary>
        static IntPtr n_GetDocumentInfo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.DocumentInfo);
        }

        static Delegate GetSetDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_Handler()
        {
            if (cb_setDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_ == null)
                cb_setDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_);
            return cb_setDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_;
        }

        /// <summary>
        /// Entry point for Java calls to setDocumentInfo. It wraps the argument without owning it
        /// and assigns it through the property.
        /// </summary>
        static void n_SetDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_(IntPtr jnienv, IntPtr native__this, IntPtr native_documentInfo)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var documentInfo = Java.Lang.Object.GetObject<DocumentInfos>(native_documentInfo, JniHandleOwnership.DoNotTransfer);
            __this.DocumentInfo = documentInfo;
        }

        /// <summary>
        /// Document details held by the Java object, read and written through its getter and
        /// setter.
        /// </summary>
        public virtual unsafe DocumentInfos DocumentInfo
        {
            [Register("getDocumentInfo", "()Lcn/oblebex/plus/passport/data/DocumentInfos;", "GetGetDocumentInfoHandler")]
            get
            {
                const string __id = "getDocumentInfo.()Lcn/oblebex/plus/passport/data/DocumentInfos;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                return Java.Lang.Object.GetObject<DocumentInfos>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setDocumentInfo", "(Lcn/oblebex/plus/passport/data/DocumentInfos;)V", "GetSetDocumentInfo_Lcn_oblebex_plus_passport_data_DocumentInfos_Handler")]
            set
            {
                const string __id = "setDocumentInfo.(Lcn/oblebex/plus/passport/data/DocumentInfos;)V";
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null value becomes a null Java reference, so the Java side can clear the
                    // field.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }
        }

        static Delegate GetGetErrorMsgHandler()
        {
            if (cb_getErrorMsg == null)
                cb_getErrorMsg = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetErrorMsg);
            return cb_getErrorMsg;
        }

        /// <summary>
        /// Entry point for Java calls to getErrorMsg. It builds a new Java string from the managed
        /// property for the caller.
        /// </summary>
        static IntPtr n_GetErrorMsg(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.ErrorMsg);
        }

        /// <summary>
        /// Read-only message from the Java object; there is no setter to map, so there is no set
        /// callback.
        /// </summary>
        public virtual unsafe string ErrorMsg
        {
            [Register("getErrorMsg", "()Ljava/lang/String;", "GetGetErrorMsgHandler")]
            get
            {
                const string __id = "getErrorMsg.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                // Converts the returned Java string to a C# string and frees the local reference
                // in the same step.
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetHeadHandler()
        {
            if (cb_getHead == null)
                cb_getHead = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetHead);
            return cb_getHead;
        }

        /// <summary>
        /// Entry point for Java calls to getHead. It returns a local reference to the managed
        /// Bitmap.
        /// </summary>
        static IntPtr n_GetHead(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.Head);
        }

        static Delegate GetSetHead_Landroid_graphics_Bitmap_Handler()
        {
            if (cb_setHead_Landroid_graphics_Bitmap_ == null)
                cb_setHead_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetHead_Landroid_graphics_Bitmap_);
            return cb_setHead_Landroid_graphics_Bitmap_;
        }

        /// <summary>
        /// Entry point for Java calls to setHead. It wraps the incoming Bitmap handle without
        /// taking ownership.
        /// </summary>
        static void n_SetHead_Landroid_graphics_Bitmap_(IntPtr jnienv, IntPtr native__this, IntPtr native_head)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var head = Java.Lang.Object.GetObject<Android.Graphics.Bitmap>(native_head, JniHandleOwnership.DoNotTransfer);
            __this.Head = head;
        }

        /// <summary>
        /// Bitmap held by the Java object, passed by reference across JNI rather than copied.
        /// </summary>
        public virtual unsafe Android.Graphics.Bitmap Head
        {
            [Register("getHead", "()Landroid/graphics/Bitmap;", "GetGetHeadHandler")]
            get
            {
                const string __id = "getHead.()Landroid/graphics/Bitmap;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                return Java.Lang.Object.GetObject<Android.Graphics.Bitmap>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setHead", "(Landroid/graphics/Bitmap;)V", "GetSetHead_Landroid_graphics_Bitmap_Handler")]
            set
            {
                const string __id = "setHead.(Landroid/graphics/Bitmap;)V";
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The cast reaches the Handle of the Java object behind the Bitmap wrapper;
                    // null maps to a null reference.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }
        }

        static Delegate GetIsSuccessHandler()
        {
            if (cb_isSuccess == null)
                cb_isSuccess = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsSuccess);
            return cb_isSuccess;
        }

        /// <summary>
        /// Entry point for Java calls to isSuccess. It returns the managed property's value
        /// directly, since a boolean needs no reference handling.
        /// </summary>
        static bool n_IsSuccess(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsSuccess;
        }

        /// <summary>
        /// Success flag read from the Java isSuccess method. It is read-only here, so only a getter
        /// callback exists.
        /// </summary>
        public virtual unsafe bool IsSuccess
        {
            [Register("isSuccess", "()Z", "GetIsSuccessHandler")]
            get
            {
                const string __id = "isSuccess.()Z";
                // A boolean return is a plain value, so there is no reference to wrap or release.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
                return __rm;
            }
        }

        static Delegate GetGetPersonalInfoHandler()
        {
            if (cb_getPersonalInfo == null)
                cb_getPersonalInfo = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetPersonalInfo);
            return cb_getPersonalInfo;
        }

        /// <summary>
        /// Entry point for Java calls to getPersonalInfo. It returns a new local reference to the
        /// managed property's value.
        /// </summary>
        static IntPtr n_GetPersonalInfo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.PersonalInfo);
        }

        static Delegate GetSetPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_Handler()
        {
            if (cb_setPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_ == null)
                cb_setPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_);
            return cb_setPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_;
        }

        /// <summary>
        /// Entry point for Java calls to setPersonalInfo. It wraps the argument without taking
        /// ownership.
        /// </summary>
        static void n_SetPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_(IntPtr jnienv, IntPtr native__this, IntPtr native_personalInfo)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var personalInfo = Java.Lang.Object.GetObject<PersonalInfos>(native_personalInfo, JniHandleOwnership.DoNotTransfer);
            __this.PersonalInfo = personalInfo;
        }

        /// <summary>
        /// Personal details held by the Java object, forwarded to its getter and setter.
        /// </summary>
        public virtual unsafe PersonalInfos PersonalInfo
        {
            [Register("getPersonalInfo", "()Lcn/oblebex/plus/passport/data/PersonalInfos;", "GetGetPersonalInfoHandler")]
            get
            {
                const string __id = "getPersonalInfo.()Lcn/oblebex/plus/passport/data/PersonalInfos;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                return Java.Lang.Object.GetObject<PersonalInfos>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setPersonalInfo", "(Lcn/oblebex/plus/passport/data/PersonalInfos;)V", "GetSetPersonalInfo_Lcn_oblebex_plus_passport_data_PersonalInfos_Handler")]
            set
            {
                const string __id = "setPersonalInfo.(Lcn/oblebex/plus/passport/data/PersonalInfos;)V";
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null value clears the Java field by passing a null reference.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }
        }

        static Delegate GetIsValidationHandler()
        {
            if (cb_isValidation == null)
                cb_isValidation = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsValidation);
            return cb_isValidation;
        }

        /// <summary>
        /// Entry point for Java calls to isValidation. It returns the managed property's value.
        /// </summary>
        static bool n_IsValidation(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Validation;
        }

        static Delegate GetSetValidation_ZHandler()
        {
            if (cb_setValidation_Z == null)
                cb_setValidation_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPZ_V)n_SetValidation_Z);
            return cb_setValidation_Z;
        }

        /// <summary>
        /// Entry point for Java calls to setValidation. The boolean arrives by value and is
        /// assigned as is.
        /// </summary>
        static void n_SetValidation_Z(IntPtr jnienv, IntPtr native__this, bool validation)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Validation = validation;
        }

        /// <summary>
        /// Validation flag held by the Java object. The Java getter is isValidation and the setter
        /// is setValidation.
        /// </summary>
        public virtual unsafe bool Validation
        {
            [Register("isValidation", "()Z", "GetIsValidationHandler")]
            get
            {
                const string __id = "isValidation.()Z";
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
                return __rm;
            }
            [Register("setValidation", "(Z)V", "GetSetValidation_ZHandler")]
            set
            {
                const string __id = "setValidation.(Z)V";
                // A boolean needs no reference cleanup or keep-alive, so this setter has no
                // try/finally, unlike the object setters.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
        }

        static Delegate GetReleaseHandler()
        {
            if (cb_release == null)
                cb_release = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Release);
            return cb_release;
        }

        /// <summary>
        /// Entry point for Java calls to release. It forwards to the managed Release, so a C#
        /// subclass override also runs when Java calls release.
        /// </summary>
        static void n_Release(IntPtr jnienv, IntPtr native__this)
        {
            var __this = Java.Lang.Object.GetObject<Result>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Release();
        }

        /// <summary>
        /// Forwards to the Java release method. What it frees is decided by the Java class, not by
        /// this wrapper.
        /// </summary>
        [Register("release", "()V", "GetReleaseHandler")]
        public virtual unsafe void Release()
        {
            const string __id = "release.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }
    }
}

/// <summary>
/// Callback shape for a void method taking one object handle, used by the object setters.
/// </summary>
internal delegate void _JniMarshal_PPL_V(IntPtr jnienv, IntPtr klass, IntPtr p0);
/// <summary>
/// Callback shape for a void method taking one boolean, used by setValidation.
/// </summary>
internal delegate void _JniMarshal_PPZ_V(IntPtr jnienv, IntPtr klass, bool p0);
/// <summary>
/// Callback shape for a void method with no arguments, used by release.
/// </summary>
internal delegate void _JniMarshal_PP_V(IntPtr jnienv, IntPtr klass);
/// <summary>
/// Callback shape for a method with no arguments that returns a boolean, used by isSuccess and
/// isValidation.
/// </summary>
internal delegate bool _JniMarshal_PP_Z(IntPtr jnienv, IntPtr klass);
