/*
 * Wraps a Java certificate-data object so managed code can read and write its issuer, subject,
 * serial number, algorithm names, validity dates and thumbprint, with each property or method
 * forwarding through JNI to the Java getter or setter of matching name. Calls in the other
 * direction come through the static n_ methods: the runtime obtains them through the handler
 * methods named in each Register attribute, and each one finds the managed wrapper for the Java
 * object and calls the matching virtual member, so a managed subclass override answers Java
 * callers. Strings, dates and byte arrays are converted or copied at every crossing, and all calls
 * share the one static _members table declared at the end of the class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Shadow.Idinspector.Mrtd
{
	/// <summary>
	/// The Register attribute ties this managed type to the existing Java class name, and
	/// DoNotGenerateAcw keeps the build from producing a Java wrapper class for it, since the Java
	/// class already exists; ISerializable marks the Java object as serializable.
	/// </summary>
	[global::Android.Runtime.Register ("com/shadow/idinspector/mrtd/CertificateData", DoNotGenerateAcw=true)]
	public class CertificateData : global::Java.Lang.Object, global::Java.IO.ISerializable {
		/// <summary>
		/// Cached callback delegates, one per Java-callable member, each created on first request
		/// by its handler method below and reused afterwards; they stay null until the runtime asks
		/// for that handler.
		/// </summary>
		static global::System.Delegate? cb_getIssuer;
		static global::System.Delegate? cb_setIssuer_Ljava_lang_String_;
		static global::System.Delegate? cb_getPublicKeyAlg;
		static global::System.Delegate? cb_setPublicKeyAlg_Ljava_lang_String_;
		static global::System.Delegate? cb_getSerialNo;
		static global::System.Delegate? cb_setSerialNo_Ljava_lang_String_;
		static global::System.Delegate? cb_getSigAlg;
		static global::System.Delegate? cb_setSigAlg_Ljava_lang_String_;
		static global::System.Delegate? cb_getSubject;
		static global::System.Delegate? cb_setSubject_Ljava_lang_String_;
		static global::System.Delegate? cb_getValidFrom;
		static global::System.Delegate? cb_setValidFrom_Ljava_util_Date_;
		static global::System.Delegate? cb_getValidTo;
		static global::System.Delegate? cb_setValidTo_Ljava_util_Date_;
		static global::System.Delegate? cb_getThumbPrint;
		static global::System.Delegate? cb_getThumbPrintLiterals_Z;
		static global::System.Delegate? cb_setThumbPrint_arrayB;

		/// <summary>
		/// Raw JNI handle of the Java class, read from the shared peer members; 'new' hides the
		/// base member of the same name so lookups in this type resolve to this class rather than
		/// java.lang.Object.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Used by runtime and/or linker.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Used by runtime and/or linker.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override nint ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "Used by runtime and/or linker.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Wraps an existing Java object handle; transfer says whether the wrapper takes over the
		/// given reference or leaves it with the caller, as when a Java object comes back from a
		/// call and needs a managed wrapper.
		/// </summary>
		protected CertificateData (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java instance through its no-argument constructor and attaches it to this
		/// managed object.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe CertificateData () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means this managed object is being attached to a Java
			// instance that already exists, so creating another Java object would leave two for
			// one wrapper.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type rather than CertificateData lets a managed subclass get its
			// own Java class instantiated; SetHandle sits between the start and finish calls so
			// the wrapper already owns the new reference when FinishCreateInstance runs, and
			// TransferLocalRef hands the local reference over to the wrapper.
			global::Java.Interop.JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

#pragma warning disable 0169

		/// <summary>
		/// Returns the cached delegate for n_GetIssuer, creating it on first use; the runtime finds
		/// this method by the name given in the Issuer getter's Register attribute, and
		/// CreateDelegate wraps the callback so managed exceptions are dealt with at the JNI
		/// boundary instead of unwinding into Java.
		/// </summary>
		static Delegate GetGetIssuerHandler ()
		{
			if (cb_getIssuer == null)
				cb_getIssuer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIssuer);
			return cb_getIssuer;
		}

		/// <summary>
		/// Runs when Java calls getIssuer on an object whose managed wrapper may override Issuer:
		/// it finds that wrapper without taking over the incoming reference, reads the virtual
		/// property and returns a new Java string to the Java caller.
		/// </summary>
		static IntPtr n_GetIssuer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Issuer);
		}

		static Delegate GetSetIssuer_Ljava_lang_String_Handler ()
		{
			if (cb_setIssuer_Ljava_lang_String_ == null)
				cb_setIssuer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetIssuer_Ljava_lang_String_);
			return cb_setIssuer_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for setIssuer: the incoming string is copied into a managed string,
		/// leaving the caller's reference alone, and assigned through the virtual setter so an
		/// override sees the value.
		/// </summary>
		static void n_SetIssuer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Issuer = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// Issuer string of the Java object, read and written on the Java side each time; nothing
		/// is stored in the wrapper, and a null string from Java comes back as null.
		/// </summary>
		public virtual unsafe string? Issuer {
			[global::Android.Runtime.Register ("getIssuer", "()Ljava/lang/String;", "GetGetIssuerHandler")]
			get {
				// TransferLocalRef lets GetString release the local reference the call returned
				// once the text has been copied out.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getIssuer.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setIssuer", "(Ljava/lang/String;)V", "GetSetIssuer_Ljava_lang_String_Handler")]
			set {
				// The setter builds a Java copy of the value and frees that local reference in
				// finally, even if the Java setter throws, so repeated assignments do not pile up
				// local references.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// The argument array lives on the stack for this call only; its single slot
					// matches the one parameter in the signature string.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setIssuer.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Same lazy caching as the issuer handlers, for the public key algorithm getter.
		/// </summary>
		static Delegate GetGetPublicKeyAlgHandler ()
		{
			if (cb_getPublicKeyAlg == null)
				cb_getPublicKeyAlg = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPublicKeyAlg);
			return cb_getPublicKeyAlg;
		}

		/// <summary>
		/// Called from Java for getPublicKeyAlg; returns the managed property's value as a new Java
		/// string.
		/// </summary>
		static IntPtr n_GetPublicKeyAlg (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.PublicKeyAlg);
		}

		static Delegate GetSetPublicKeyAlg_Ljava_lang_String_Handler ()
		{
			if (cb_setPublicKeyAlg_Ljava_lang_String_ == null)
				cb_setPublicKeyAlg_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPublicKeyAlg_Ljava_lang_String_);
			return cb_setPublicKeyAlg_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string into managed text and routes it through the virtual PublicKeyAlg
		/// setter.
		/// </summary>
		static void n_SetPublicKeyAlg_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PublicKeyAlg = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// Public key algorithm name as held by the Java object; the binding passes it through
		/// unchanged in both directions.
		/// </summary>
		public virtual unsafe string? PublicKeyAlg {
			[global::Android.Runtime.Register ("getPublicKeyAlg", "()Ljava/lang/String;", "GetGetPublicKeyAlgHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPublicKeyAlg.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPublicKeyAlg", "(Ljava/lang/String;)V", "GetSetPublicKeyAlg_Ljava_lang_String_Handler")]
			set {
				// Same local-reference handling as the Issuer setter: the Java copy of the text is
				// released in finally whether or not the call succeeds.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setPublicKeyAlg.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

#pragma warning disable 0169

		static Delegate GetGetSerialNoHandler ()
		{
			if (cb_getSerialNo == null)
				cb_getSerialNo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSerialNo);
			return cb_getSerialNo;
		}

		/// <summary>
		/// The serial number crosses JNI as text, so whatever formatting the Java side produces is
		/// what managed callers see, and a managed override must return text as well.
		/// </summary>
		static IntPtr n_GetSerialNo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.SerialNo);
		}

		static Delegate GetSetSerialNo_Ljava_lang_String_Handler ()
		{
			if (cb_setSerialNo_Ljava_lang_String_ == null)
				cb_setSerialNo_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSerialNo_Ljava_lang_String_);
			return cb_setSerialNo_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the serial number Java passes in and hands it to the virtual SerialNo setter.
		/// </summary>
		static void n_SetSerialNo_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SerialNo = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// Serial number string, fetched from the Java object on every read rather than cached in
		/// the wrapper.
		/// </summary>
		public virtual unsafe string? SerialNo {
			[global::Android.Runtime.Register ("getSerialNo", "()Ljava/lang/String;", "GetGetSerialNoHandler")]
			get {
				// Each read makes a fresh JNI call and a fresh managed string, so callers that
				// read it many times can keep the value in a local.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSerialNo.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSerialNo", "(Ljava/lang/String;)V", "GetSetSerialNo_Ljava_lang_String_Handler")]
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSerialNo.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Lazily creates and caches the callback Java uses to reach the SigAlg getter.
		/// </summary>
		static Delegate GetGetSigAlgHandler ()
		{
			if (cb_getSigAlg == null)
				cb_getSigAlg = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSigAlg);
			return cb_getSigAlg;
		}

		/// <summary>
		/// Returns the virtual SigAlg value to Java as a new string reference.
		/// </summary>
		static IntPtr n_GetSigAlg (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.SigAlg);
		}

		static Delegate GetSetSigAlg_Ljava_lang_String_Handler ()
		{
			if (cb_setSigAlg_Ljava_lang_String_ == null)
				cb_setSigAlg_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSigAlg_Ljava_lang_String_);
			return cb_setSigAlg_Ljava_lang_String_;
		}

		static void n_SetSigAlg_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SigAlg = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// Signature algorithm name; like the other string properties it keeps no managed copy.
		/// </summary>
		public virtual unsafe string? SigAlg {
			[global::Android.Runtime.Register ("getSigAlg", "()Ljava/lang/String;", "GetGetSigAlgHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSigAlg.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSigAlg", "(Ljava/lang/String;)V", "GetSetSigAlg_Ljava_lang_String_Handler")]
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSigAlg.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Lazily creates and caches the callback Java uses to reach the Subject getter.
		/// </summary>
		static Delegate GetGetSubjectHandler ()
		{
			if (cb_getSubject == null)
				cb_getSubject = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSubject);
			return cb_getSubject;
		}

		static IntPtr n_GetSubject (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Subject);
		}

		static Delegate GetSetSubject_Ljava_lang_String_Handler ()
		{
			if (cb_setSubject_Ljava_lang_String_ == null)
				cb_setSubject_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSubject_Ljava_lang_String_);
			return cb_setSubject_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the subject string from Java and assigns it through the virtual Subject setter.
		/// </summary>
		static void n_SetSubject_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Subject = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// Subject string of the certificate as held by the Java object.
		/// </summary>
		public virtual unsafe string? Subject {
			[global::Android.Runtime.Register ("getSubject", "()Ljava/lang/String;", "GetGetSubjectHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSubject.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSubject", "(Ljava/lang/String;)V", "GetSetSubject_Ljava_lang_String_Handler")]
			set {
				// As with the other string setters, the local reference to the Java copy is always
				// released after the call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setSubject.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Lazily creates and caches the callback Java uses to reach the ValidFrom getter.
		/// </summary>
		static Delegate GetGetValidFromHandler ()
		{
			if (cb_getValidFrom == null)
				cb_getValidFrom = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValidFrom);
			return cb_getValidFrom;
		}

		static IntPtr n_GetValidFrom (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the date from the managed
			// getter, or a zero handle when it is null; the wrapper keeps its own reference.
			return JNIEnv.ToLocalJniHandle (__this.ValidFrom);
		}

		static Delegate GetSetValidFrom_Ljava_util_Date_Handler ()
		{
			if (cb_setValidFrom_Ljava_util_Date_ == null)
				cb_setValidFrom_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetValidFrom_Ljava_util_Date_);
			return cb_setValidFrom_Ljava_util_Date_;
		}

		static void n_SetValidFrom_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The date arrives as a Java object; GetObject finds or creates a managed Date wrapper
			// for it without taking over the caller's reference, and a zero handle gives null.
			global::Java.Util.Date? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ValidFrom = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// Start of the validity period as a java.util.Date wrapper, not a .NET DateTime; callers
		/// convert it themselves.
		/// </summary>
		public virtual unsafe global::Java.Util.Date? ValidFrom {
			[global::Android.Runtime.Register ("getValidFrom", "()Ljava/util/Date;", "GetGetValidFromHandler")]
			get {
				// The getter hands the returned local reference to GetObject, which may return an
				// existing wrapper for the same Java object.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getValidFrom.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setValidFrom", "(Ljava/util/Date;)V", "GetSetValidFrom_Ljava_util_Date_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null is sent as a zero handle, which Java sees as null; otherwise the Date's
					// own handle is passed with no new reference created.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setValidFrom.(Ljava/util/Date;)V", this, __args);
				} finally {
					// KeepAlive keeps the Date wrapper, and so its Java reference, from being
					// collected until the Java call has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Lazily creates and caches the callback Java uses to reach the ValidTo getter.
		/// </summary>
		static Delegate GetGetValidToHandler ()
		{
			if (cb_getValidTo == null)
				cb_getValidTo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValidTo);
			return cb_getValidTo;
		}

		static IntPtr n_GetValidTo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference to the managed ValidTo date, or zero for null.
			return JNIEnv.ToLocalJniHandle (__this.ValidTo);
		}

		static Delegate GetSetValidTo_Ljava_util_Date_Handler ()
		{
			if (cb_setValidTo_Ljava_util_Date_ == null)
				cb_setValidTo_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetValidTo_Ljava_util_Date_);
			return cb_setValidTo_Ljava_util_Date_;
		}

		static void n_SetValidTo_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming Java date, or gives null for a zero handle, and assigns it
			// through the virtual ValidTo setter.
			global::Java.Util.Date? p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ValidTo = p0;
		}

#pragma warning restore 0169

		/// <summary>
		/// End of the validity period, handled just like ValidFrom; no comparison with ValidFrom or
		/// the current time happens in this class.
		/// </summary>
		public virtual unsafe global::Java.Util.Date? ValidTo {
			[global::Android.Runtime.Register ("getValidTo", "()Ljava/util/Date;", "GetGetValidToHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getValidTo.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setValidTo", "(Ljava/util/Date;)V", "GetSetValidTo_Ljava_util_Date_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The Date's existing handle is passed directly, with null mapped to a zero
					// handle.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setValidTo.(Ljava/util/Date;)V", this, __args);
				} finally {
					// Keeps the Date wrapper alive until the Java setter has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Lazily creates and caches the callback Java uses to reach GetThumbPrint.
		/// </summary>
		static Delegate GetGetThumbPrintHandler ()
		{
			if (cb_getThumbPrint == null)
				cb_getThumbPrint = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetThumbPrint);
			return cb_getThumbPrint;
		}

		static IntPtr n_GetThumbPrint (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// NewArray copies the managed bytes into a new Java byte array for the Java caller.
			return JNIEnv.NewArray (__this.GetThumbPrint ());
		}

		/// <summary>
		/// Returns a managed copy of the Java byte array, so changing the returned bytes does not
		/// change the Java object's thumbprint.
		/// </summary>
		[global::Android.Runtime.Register ("getThumbPrint", "()[B", "GetGetThumbPrintHandler")]
		public virtual unsafe byte[] GetThumbPrint ()
		{
			return (byte[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod ("getThumbPrint.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Lazily creates and caches the callback Java uses to reach GetThumbPrintLiterals.
		/// </summary>
		static Delegate GetGetThumbPrintLiterals_ZHandler ()
		{
			if (cb_getThumbPrintLiterals_Z == null)
				cb_getThumbPrintLiterals_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_GetThumbPrintLiterals_Z);
			return cb_getThumbPrintLiterals_Z;
		}

		/// <summary>
		/// Java-to-managed path for getThumbPrintLiterals: the JNI boolean already arrives as a
		/// bool, so only the string result needs converting.
		/// </summary>
		static IntPtr n_GetThumbPrintLiterals_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.GetThumbPrintLiterals (p0));
		}

		/// <summary>
		/// Asks the Java object for a string form of the thumbprint; the boolean is forwarded as is
		/// and its meaning is decided by the Java method.
		/// </summary>
		[global::Android.Runtime.Register ("getThumbPrintLiterals", "(Z)Ljava/lang/String;", "GetGetThumbPrintLiterals_ZHandler")]
		public virtual unsafe string? GetThumbPrintLiterals (bool p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getThumbPrintLiterals.(Z)Ljava/lang/String;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate GetSetThumbPrint_arrayBHandler ()
		{
			if (cb_setThumbPrint_arrayB == null)
				cb_setThumbPrint_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetThumbPrint_arrayB);
			return cb_setThumbPrint_arrayB;
		}

		/// <summary>
		/// Java-to-managed path for setThumbPrint: the Java array is copied into a managed array,
		/// passed to the virtual SetThumbPrint, and copied back so any change the managed code made
		/// to the bytes reaches the caller's Java array.
		/// </summary>
		static void n_SetThumbPrint_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Shadow.Idinspector.Mrtd.CertificateData __this = global::Java.Lang.Object.GetObject<global::Com.Shadow.Idinspector.Mrtd.CertificateData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetThumbPrint (p0);
			// A null Java array gives a null managed array, and then there is nothing to copy
			// back.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		/// <summary>
		/// Passes a copy of the bytes to the Java setter and afterwards copies the Java array back
		/// into p0, so p0 reflects any change the Java method made to the array it received.
		/// </summary>
		[global::Android.Runtime.Register ("setThumbPrint", "([B)V", "GetSetThumbPrint_arrayBHandler")]
		public virtual unsafe void SetThumbPrint (byte[] p0)
		{
			// NewArray makes a new Java array holding p0's bytes; the Java object receives that
			// array, not p0 itself.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setThumbPrint.([B)V", this, __args);
			} finally {
				// Copy-back and release run only for a non-null p0, inside finally so they also
				// happen when the Java call throws; the copy must come before DeleteLocalRef
				// because it reads through that reference.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Holds p0 reachable until the end of the call, after the copy-back.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Single member table for the class, binding the JNI class name to this managed type;
		/// every property and method above passes it a 'name.signature' key naming the Java method
		/// to call. It is the only static field here with an initializer, so its place at the end
		/// does not affect when it is set.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/shadow/idinspector/mrtd/CertificateData", typeof (CertificateData));
	}
}
