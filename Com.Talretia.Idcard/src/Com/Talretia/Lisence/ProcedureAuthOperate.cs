/*
 * Exposes the Java class com/talretia/lisence/ProcedureAuthOperate to managed code through JNI, so
 * C# can construct it, call its instance methods and read or write three of its instance fields.
 * Each managed method turns its arguments into JNI references, invokes the Java method through the
 * shared _members table using a "name.signature" id, converts the result back and releases the
 * temporary local references in a finally block. Each paired static n_ method runs the other way:
 * when Java calls one of these methods on an object whose managed type overrides it, the delegate
 * cached by the matching Get...Handler method unwraps the JNI arguments and calls the virtual C#
 * method. String arrays are copied in both directions, so element changes made on either side
 * reach the caller.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']"
    [global::Android.Runtime.Register("com/talretia/lisence/ProcedureAuthOperate", DoNotGenerateAcw = true)]
    public class ProcedureAuthOperate : global::Java.Lang.Object
    {
        /// <summary>
        /// Handle of the Java class object, taken from the peer-type reference that _members
        /// resolves from the class name it was built with.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        /// <summary>
        /// Hands the base class the same _members table that every method and field accessor below
        /// uses, so all JNI lookups share one cache of method and field IDs.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Gives the Java.Lang.Object base the Java class handle for this binding; it is paired
        /// with ThresholdType below and both name the same class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Managed counterpart of ThresholdClass; it is fixed to ProcedureAuthOperate even when the
        /// object is a derived managed type.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return typeof (ProcedureAuthOperate); }
        }

        /// <summary>
        /// Wraps a Java object that already exists instead of creating one; transfer says whether
        /// this wrapper takes over the given reference or leaves it with the caller.
        /// </summary>
        protected ProcedureAuthOperate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/constructor[@name='ProcedureAuthOperate' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe ProcedureAuthOperate (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // JNI signature of the Java constructor that takes one android.content.Context;
            // StartCreateInstance and FinishCreateInstance both use it to look up the same
            // constructor.
            const string __id = "(Landroid/content/Context;)V";

            // A non-zero handle means a Java instance is already bound to this wrapper, so
            // creating a second Java object here would leave two peers for one managed object.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            // A null context is passed to Java as a null reference (IntPtr.Zero), not rejected.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                // The runtime type is passed rather than typeof(ProcedureAuthOperate), so a
                // managed subclass gets a Java instance created for that subclass.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                // The new Java object must be attached to this wrapper before FinishCreateInstance
                // runs, because that step completes construction through this object's handle;
                // TransferLocalRef lets the wrapper take over the local reference.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Keeps the managed context object reachable until the JNI call has returned, so
                // its handle stored in __args stays valid for the whole constructor call.
                global::System.GC.KeepAlive (context);
            }
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of ModifyIMEIOpera; it is null until the
        /// handler getter first runs.
        /// </summary>
        static global::System.Delegate cb_ModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of ModifyIMEIOpera; the runtime calls it to get the
        /// native callback it registers when a managed subclass overrides that method.
        /// </summary>
        static Delegate GetModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_Handler ()
        {
            // The delegate is built once and reused on every later request; CreateDelegate wraps
            // the callback so a managed exception does not pass straight back into Java.
            if (cb_ModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_ == null)
                cb_ModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_ModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_);
            return cb_ModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_;
        }

        /// <summary>
        /// Entry point when Java calls ModifyIMEIOpera on an object whose managed type overrides
        /// it; the two pointers after native__this are the Java string array and the info object.
        /// </summary>
        static int n_ModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_snStrings, IntPtr native_wlxi)
        {
            // DoNotTransfer because the references belong to the Java caller's frame; this
            // callback only borrows them.
            var __this = global::Java.Lang.Object.GetObject<ProcedureAuthOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Copies the Java string array into a new managed array; the managed override works on
            // this copy, not on the Java array itself.
            string[] p0 = (string[]) JNIEnv.GetArray (native_snStrings, JniHandleOwnership.DoNotTransfer, typeof (string));
            var p1 = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ZennetorLSCXMLInformation> (native_wlxi, JniHandleOwnership.DoNotTransfer)!;
            // Dispatches through the virtual method, so an override in a managed subclass runs
            // here.
            int __ret = __this.ModifyIMEIOpera (p0, p1);
            // Writes the managed array back into the Java array so Java sees elements the override
            // changed; for example if Java passes {"a"} and the override sets element 0 to "b",
            // the Java caller's array holds "b" afterwards. When the Java argument was null there
            // is no array to write to and this step is skipped.
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_snStrings);
            return __ret;
        }
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/method[@name='ModifyIMEIOpera' and count(parameter)=2 and parameter[1][@type='java.lang.String[]'] and parameter[2][@type='com.talretia.lisence.ZennetorLSCXMLInformation']]"
		[Register ("ModifyIMEIOpera", "([Ljava/lang/String;Lcom/talretia/lisence/ZennetorLSCXMLInformation;)I", "GetModifyIMEIOpera_arrayLjava_lang_String_Lcom_talretia_lisence_ZennetorLSCXMLInformation_Handler")]
		public virtual unsafe int ModifyIMEIOpera (string[] snStrings, global::Com.Talretia.Lisence.ZennetorLSCXMLInformation? wlxi)
		{
			// Name plus JNI signature; _members resolves and caches the Java method ID under this
			// key on first use.
			const string __id = "ModifyIMEIOpera.([Ljava/lang/String;Lcom/talretia/lisence/ZennetorLSCXMLInformation;)I";
			// Creates a Java array holding copies of the managed strings; this local reference
			// must be deleted below.
			IntPtr native_snStrings = JNIEnv.NewArray (snStrings);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_snStrings);
				// A null wlxi is sent to Java as a null reference.
				__args [1] = new JniArgumentValue (wlxi == null ? IntPtr.Zero : ((global::Java.Lang.Object) wlxi).Handle);
				// Calls the Java method virtually, so an override in a Java subclass of this
				// object is the one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Copying happens even when the Java call throws, because it is in finally; it
				// brings any elements Java replaced back into the caller's snStrings array, after
				// which the temporary Java array is released.
				if (snStrings != null) {
					JNIEnv.CopyArray (native_snStrings, snStrings);
					JNIEnv.DeleteLocalRef (native_snStrings);
				}
						// Both managed arguments are kept reachable until the Java call has
						// finished with their handles.
						global::System.GC.KeepAlive (snStrings);
				global::System.GC.KeepAlive (wlxi);
			}
		}

        /// <summary>
        /// Cached callback delegate for getIMEIFromServer, created on the first request from the
        /// handler getter below.
        /// </summary>
        static global::System.Delegate cb_getIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of GetIMEIFromServer, which lets the runtime bind Java
        /// calls of getIMEIFromServer to a managed override.
        /// </summary>
        static Delegate GetGetIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_Handler ()
        {
            if (cb_getIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_ == null)
                cb_getIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_GetIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_);
            return cb_getIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_;
        }

        /// <summary>
        /// Java-to-managed entry for getIMEIFromServer; the int returned by the managed method goes
        /// straight back to the Java caller.
        /// </summary>
        static int n_GetIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_IFSP)
        {
            var __this = global::Java.Lang.Object.GetObject<ProcedureAuthOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the Java parameter object in its managed binding type without taking ownership
            // of the reference.
            var p0 = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.IMEIFromServerParameter> (native_IFSP, JniHandleOwnership.DoNotTransfer)!;
            int __ret = __this.GetIMEIFromServer (p0);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/method[@name='getIMEIFromServer' and count(parameter)=1 and parameter[1][@type='com.talretia.lisence.IMEIFromServerParameter']]"
        [Register ("getIMEIFromServer", "(Lcom/talretia/lisence/IMEIFromServerParameter;)I", "GetGetIMEIFromServer_Lcom_talretia_lisence_IMEIFromServerParameter_Handler")]
        public virtual unsafe int GetIMEIFromServer (global::Com.Talretia.Lisence.IMEIFromServerParameter? IFSP)
        {
            // The Java method name starts lower-case while the C# name does not; this id must use
            // the Java spelling so the method lookup succeeds.
            const string __id = "getIMEIFromServer.(Lcom/talretia/lisence/IMEIFromServerParameter;)I";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The argument is passed by its existing handle, so no local reference is created
                // and there is nothing to delete in finally.
                __args [0] = new JniArgumentValue (IFSP == null ? IntPtr.Zero : ((global::Java.Lang.Object) IFSP).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
				// Keeps IFSP reachable until the Java call returns, so its handle cannot be
				// released while Java is using it.
				global::System.GC.KeepAlive (IFSP);
            }
        }

        /// <summary>
        /// Cached callback delegate for getOriginalAuthFilePathByProjectType; null until first
        /// requested.
        /// </summary>
        static global::System.Delegate cb_getOriginalAuthFilePathByProjectType_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of GetOriginalAuthFilePathByProjectType, so the runtime
        /// can route Java calls of that method to a managed override.
        /// </summary>
        static Delegate GetGetOriginalAuthFilePathByProjectType_Ljava_lang_String_Handler ()
        {
            if (cb_getOriginalAuthFilePathByProjectType_Ljava_lang_String_ == null)
                cb_getOriginalAuthFilePathByProjectType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetOriginalAuthFilePathByProjectType_Ljava_lang_String_);
            return cb_getOriginalAuthFilePathByProjectType_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry; it returns a JNI reference to a new Java string built from the
        /// managed result.
        /// </summary>
        static IntPtr n_GetOriginalAuthFilePathByProjectType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_projectTypeString)
        {
            var __this = global::Java.Lang.Object.GetObject<ProcedureAuthOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Copies the Java string into a managed string; a null Java reference becomes null.
            string? p0 = JNIEnv.GetString (native_projectTypeString, JniHandleOwnership.DoNotTransfer);
            string? __ret = __this.GetOriginalAuthFilePathByProjectType (p0);
            // The new Java string is returned as a local reference, which the Java caller then
            // owns.
            return JNIEnv.NewString (__ret);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/method[@name='getOriginalAuthFilePathByProjectType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("getOriginalAuthFilePathByProjectType", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetOriginalAuthFilePathByProjectType_Ljava_lang_String_Handler")]
        public virtual unsafe string? GetOriginalAuthFilePathByProjectType (string? projectTypeString)
        {
            // Signature ends in Ljava/lang/String;, so the call below uses the object-returning
            // invoke rather than an Int32 one.
            const string __id = "getOriginalAuthFilePathByProjectType.(Ljava/lang/String;)Ljava/lang/String;";
            // Copies the managed string into a new Java string local reference, which finally
            // deletes once the call is over.
            IntPtr native_projectTypeString = JNIEnv.NewString (projectTypeString);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_projectTypeString);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // TransferLocalRef lets GetString release the returned Java string after copying
                // it, so no reference is left behind; a null Java result gives null.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_projectTypeString);
            }
        }

        /// <summary>
        /// Cached callback delegate for the seven-string overload of getZennetorAuth.
        /// </summary>
        static global::System.Delegate cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Handler for the seven-string overload; the Java class has two getZennetorAuth overloads,
        /// and each gets its own delegate field and handler because they are told apart only by JNI
        /// signature.
        /// </summary>
        static Delegate GetGetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLLL_I) n_GetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Callback for the seven-argument getZennetorAuth. Each Java string is copied to a managed
        /// string, and a null reference becomes null.
        /// </summary>
        static int n_GetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_projectTypeString, IntPtr native_sn, IntPtr native_authfile, IntPtr native_mcode, IntPtr native_deviceId, IntPtr native_androId, IntPtr native_simId)
        {
            // The managed instance is looked up from the Java this reference without taking
            // ownership of it.
            var __this = global::Java.Lang.Object.GetObject<ProcedureAuthOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string? p0 = JNIEnv.GetString (native_projectTypeString, JniHandleOwnership.DoNotTransfer);
            string? p1 = JNIEnv.GetString (native_sn, JniHandleOwnership.DoNotTransfer);
            string? p2 = JNIEnv.GetString (native_authfile, JniHandleOwnership.DoNotTransfer);
            string? p3 = JNIEnv.GetString (native_mcode, JniHandleOwnership.DoNotTransfer);
            string? p4 = JNIEnv.GetString (native_deviceId, JniHandleOwnership.DoNotTransfer);
            string? p5 = JNIEnv.GetString (native_androId, JniHandleOwnership.DoNotTransfer);
            string? p6 = JNIEnv.GetString (native_simId, JniHandleOwnership.DoNotTransfer);
            // Resolves at compile time to the seven-argument C# overload, matching the Java
            // overload that was called.
            int __ret = __this.GetZennetorAuth (p0, p1, p2, p3, p4, p5, p6);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/method[@name='getZennetorAuth' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.String']]"
        [Register ("getZennetorAuth", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetGetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int GetZennetorAuth (string? projectTypeString, string? sn, string? authfile, string? mcode, string? deviceId, string? androId, string? simId)
        {
            // The seven-String signature selects this overload rather than the eight-String one.
            const string __id = "getZennetorAuth.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I";
            // Each string gets its own Java local reference, created before the try block; every
            // one is deleted in finally.
            IntPtr native_projectTypeString = JNIEnv.NewString (projectTypeString);
            IntPtr native_sn = JNIEnv.NewString (sn);
            IntPtr native_authfile = JNIEnv.NewString (authfile);
            IntPtr native_mcode = JNIEnv.NewString (mcode);
            IntPtr native_deviceId = JNIEnv.NewString (deviceId);
            IntPtr native_androId = JNIEnv.NewString (androId);
            IntPtr native_simId = JNIEnv.NewString (simId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [7];
                __args [0] = new JniArgumentValue (native_projectTypeString);
                __args [1] = new JniArgumentValue (native_sn);
                __args [2] = new JniArgumentValue (native_authfile);
                __args [3] = new JniArgumentValue (native_mcode);
                __args [4] = new JniArgumentValue (native_deviceId);
                __args [5] = new JniArgumentValue (native_androId);
                __args [6] = new JniArgumentValue (native_simId);
                // The seven arguments keep their parameter order: project type, sn, authfile,
                // mcode, deviceId, androId, simId.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Deleting local references straight after the call keeps them from building up in
                // the thread's local reference table when this method is called often.
                JNIEnv.DeleteLocalRef (native_projectTypeString);
                JNIEnv.DeleteLocalRef (native_sn);
                JNIEnv.DeleteLocalRef (native_authfile);
                JNIEnv.DeleteLocalRef (native_mcode);
                JNIEnv.DeleteLocalRef (native_deviceId);
                JNIEnv.DeleteLocalRef (native_androId);
                JNIEnv.DeleteLocalRef (native_simId);
            }
        }

        /// <summary>
        /// Cached callback delegate for the eight-string overload of getZennetorAuth.
        /// </summary>
        static global::System.Delegate cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Handler for the eight-string overload, named in its Register attribute; it is separate
        /// from the seven-string handler above.
        /// </summary>
        static Delegate GetGetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLLLL_I) n_GetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_getZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Same as the seven-argument callback but with one more string parameter, native_server,
        /// at the end.
        /// </summary>
        static int n_GetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_projectTypeString, IntPtr native_sn, IntPtr native_authfile, IntPtr native_mcode, IntPtr native_deviceId, IntPtr native_androId, IntPtr native_simId, IntPtr native_server)
        {
            var __this = global::Java.Lang.Object.GetObject<ProcedureAuthOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string? p0 = JNIEnv.GetString (native_projectTypeString, JniHandleOwnership.DoNotTransfer);
            string? p1 = JNIEnv.GetString (native_sn, JniHandleOwnership.DoNotTransfer);
            string? p2 = JNIEnv.GetString (native_authfile, JniHandleOwnership.DoNotTransfer);
            string? p3 = JNIEnv.GetString (native_mcode, JniHandleOwnership.DoNotTransfer);
            string? p4 = JNIEnv.GetString (native_deviceId, JniHandleOwnership.DoNotTransfer);
            string? p5 = JNIEnv.GetString (native_androId, JniHandleOwnership.DoNotTransfer);
            string? p6 = JNIEnv.GetString (native_simId, JniHandleOwnership.DoNotTransfer);
            // The extra eighth string is converted like the rest; a null Java reference becomes
            // null.
            string? p7 = JNIEnv.GetString (native_server, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.GetZennetorAuth (p0, p1, p2, p3, p4, p5, p6, p7);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/method[@name='getZennetorAuth' and count(parameter)=8 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='java.lang.String']]"
        [Register ("getZennetorAuth", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetGetZennetorAuth_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int GetZennetorAuth (string? projectTypeString, string? sn, string? authfile, string? mcode, string? deviceId, string? androId, string? simId, string? server)
        {
            // Differs from the seven-argument id only by the extra trailing Ljava/lang/String;,
            // which is what selects this overload in the Java class.
            const string __id = "getZennetorAuth.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I";
            IntPtr native_projectTypeString = JNIEnv.NewString (projectTypeString);
            IntPtr native_sn = JNIEnv.NewString (sn);
            IntPtr native_authfile = JNIEnv.NewString (authfile);
            IntPtr native_mcode = JNIEnv.NewString (mcode);
            IntPtr native_deviceId = JNIEnv.NewString (deviceId);
            IntPtr native_androId = JNIEnv.NewString (androId);
            IntPtr native_simId = JNIEnv.NewString (simId);
            // The eighth argument's reference is created and later deleted the same way as the
            // other seven.
            IntPtr native_server = JNIEnv.NewString (server);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [8];
                __args [0] = new JniArgumentValue (native_projectTypeString);
                __args [1] = new JniArgumentValue (native_sn);
                __args [2] = new JniArgumentValue (native_authfile);
                __args [3] = new JniArgumentValue (native_mcode);
                __args [4] = new JniArgumentValue (native_deviceId);
                __args [5] = new JniArgumentValue (native_androId);
                __args [6] = new JniArgumentValue (native_simId);
                __args [7] = new JniArgumentValue (native_server);
                // Returns the Java int result unchanged.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // All eight local references are deleted whether the call returned or threw.
                JNIEnv.DeleteLocalRef (native_projectTypeString);
                JNIEnv.DeleteLocalRef (native_sn);
                JNIEnv.DeleteLocalRef (native_authfile);
                JNIEnv.DeleteLocalRef (native_mcode);
                JNIEnv.DeleteLocalRef (native_deviceId);
                JNIEnv.DeleteLocalRef (native_androId);
                JNIEnv.DeleteLocalRef (native_simId);
                JNIEnv.DeleteLocalRef (native_server);
            }
        }

        /// <summary>
        /// Cached callback delegate for readOriginalAuthFileContent.
        /// </summary>
        static global::System.Delegate cb_readOriginalAuthFileContent_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of ReadOriginalAuthFileContent, so the runtime can bind
        /// a managed override to the Java method.
        /// </summary>
        static Delegate GetReadOriginalAuthFileContent_Ljava_lang_String_Handler ()
        {
            if (cb_readOriginalAuthFileContent_Ljava_lang_String_ == null)
                cb_readOriginalAuthFileContent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ReadOriginalAuthFileContent_Ljava_lang_String_);
            return cb_readOriginalAuthFileContent_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry that returns a new Java string array built from the managed
        /// result.
        /// </summary>
        static IntPtr n_ReadOriginalAuthFileContent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_authFilePathString)
        {
            var __this = global::Java.Lang.Object.GetObject<ProcedureAuthOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string? p0 = JNIEnv.GetString (native_authFilePathString, JniHandleOwnership.DoNotTransfer);
            string?[]? __ret = __this.ReadOriginalAuthFileContent (p0);
            // NewArray copies the managed strings into a fresh Java array whose local reference
            // goes back to the Java caller.
            return JNIEnv.NewArray (__ret);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/method[@name='readOriginalAuthFileContent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("readOriginalAuthFileContent", "(Ljava/lang/String;)[Ljava/lang/String;", "GetReadOriginalAuthFileContent_Ljava_lang_String_Handler")]
        public virtual unsafe string?[]? ReadOriginalAuthFileContent (string? authFilePathString)
        {
            // The return part of the signature is [Ljava/lang/String;, a Java array of strings.
            const string __id = "readOriginalAuthFileContent.(Ljava/lang/String;)[Ljava/lang/String;";
            IntPtr native_authFilePathString = JNIEnv.NewString (authFilePathString);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_authFilePathString);
                // The array comes back as an object reference and is converted below.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                // Copies the Java array into a managed string array and, through TransferLocalRef,
                // releases the Java reference; null elements stay null.
                return (string?[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
            } finally {
                // Only the argument reference is deleted here, because the result reference was
                // already handed over to GetArray.
                JNIEnv.DeleteLocalRef (native_authFilePathString);
            }
        }

		/// <summary>
		/// Shared JNI lookup table for this Java class; every method and field id in this class is
		/// resolved and cached through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/ProcedureAuthOperate", typeof (ProcedureAuthOperate));

		// The following are fields from: com/talretia/lisence/ProcedureAuthOperate

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/field[@name='DeleteAuthInfosTask']"
		[Register ("DeleteAuthInfosTask")]
		public unsafe global::Android.OS.AsyncTask DeleteAuthInfosTask {
			// Each read fetches the current Java field value and wraps it as a managed AsyncTask;
			// TransferLocalRef hands the fetched reference over to that wrapper.
			get {
				const string __id = "DeleteAuthInfosTask.Landroid/os/AsyncTask;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Android.OS.AsyncTask> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Stores the given task in the Java field; the Java field keeps its own reference to
			// the object, so deleting the temporary local reference afterwards does not clear it.
			set {
				const string __id = "DeleteAuthInfosTask.Landroid/os/AsyncTask;";
				// Creates a local reference for the value's Java object; a null value gives a zero
				// handle, which stores null in the field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/field[@name='imeiSIM1']"
		[Register ("imeiSIM1")]
		public unsafe string ImeiSIM1 {
			// Reads the Java string field and copies it into a managed string, releasing the
			// fetched reference after the copy.
			get {
				const string __id = "imeiSIM1.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Copies the managed string into a new Java string and stores it in the field; the
			// local reference is deleted afterwards, but the field still holds the string.
			set {
				const string __id = "imeiSIM1.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ProcedureAuthOperate']/field[@name='imeiSIM2']"
		[Register ("imeiSIM2")]
		public unsafe string ImeiSIM2 {
			// Same as ImeiSIM1 but for the Java field imeiSIM2; the two properties read and write
			// separate fields.
			get {
				const string __id = "imeiSIM2.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Writes imeiSIM2 only; ImeiSIM1 is left unchanged.
			set {
				const string __id = "imeiSIM2.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
    }
}
