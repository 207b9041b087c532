/*
 * Wraps the Java class com/talretia/lisence/MachineCode so managed code can call its Base64,
 * MachineNO and eo methods, all of which take and return strings. Outgoing calls go through the
 * public virtual methods. Each one turns its strings into JNI local references, invokes the Java
 * method through the shared _members lookup, and frees the references afterwards. When Java calls
 * one of these methods on a managed subclass, the call arrives through a static n_ method, which
 * the runtime finds via the handler named in the Register attribute. That n_ method converts the
 * handles back to strings and dispatches to the virtual method, so a C# override receives the
 * call.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {
	/// <java-name>com/talretia/lisence/MachineCode</java-name>
	[Register ("com/talretia/lisence/MachineCode", DoNotGenerateAcw=true)]
	public partial class MachineCode : global::Java.Lang.Object {
		/// <summary>
		/// Cached callback delegate for Base64. The handler below builds it on first request and
		/// returns the same delegate every time after that.
		/// </summary>
		static Delegate cb_Base64_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// This is the connector named in the Register attribute on Base64. CreateDelegate wraps
		/// n_Base64 so that a managed exception becomes a Java exception instead of escaping across
		/// JNI.
		/// </summary>
		static Delegate GetBase64_Ljava_lang_String_Handler ()
		{
			if (cb_Base64_Ljava_lang_String_ == null)
				cb_Base64_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Base64_Ljava_lang_String_);
			return cb_Base64_Ljava_lang_String_;
		}

		/// <summary>
		/// The incoming handles belong to the Java caller, so DoNotTransfer leaves them undeleted.
		/// The result goes back as a new local string reference, which Java then owns.
		/// </summary>
		static IntPtr n_Base64_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_versionNo)
		{
			global::Com.Talretia.Lisence.MachineCode __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.MachineCode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string versionNo = JNIEnv.GetString (native_versionNo, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.Base64 (versionNo));
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_MachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetMachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_MachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_MachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_L) n_MachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_MachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Arguments are unpacked in the Java parameter order versionNo, deviceID, androidID,
		/// simNo. All four are strings, so swapping two of them would compile and silently pass the
		/// wrong values to the override.
		/// </summary>
		static IntPtr n_MachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_versionNo, IntPtr native_deviceID, IntPtr native_androidID, IntPtr native_simNo)
		{
			global::Com.Talretia.Lisence.MachineCode __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.MachineCode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string versionNo = JNIEnv.GetString (native_versionNo, JniHandleOwnership.DoNotTransfer);
			string deviceID = JNIEnv.GetString (native_deviceID, JniHandleOwnership.DoNotTransfer);
			string androidID = JNIEnv.GetString (native_androidID, JniHandleOwnership.DoNotTransfer);
			string simNo = JNIEnv.GetString (native_simNo, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.MachineNO (versionNo, deviceID, androidID, simNo));
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_eo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The field keeps the Java method's lower-case name eo, while the managed method is Eo.
		/// The connector string in Register must match this handler's name exactly.
		/// </summary>
		static Delegate GetEo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_eo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_eo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_Eo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_eo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		static IntPtr n_Eo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceID, IntPtr native_androidID, IntPtr native_simNo)
		{
			global::Com.Talretia.Lisence.MachineCode __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.MachineCode> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string deviceID = JNIEnv.GetString (native_deviceID, JniHandleOwnership.DoNotTransfer);
			string androidID = JNIEnv.GetString (native_androidID, JniHandleOwnership.DoNotTransfer);
			string simNo = JNIEnv.GetString (native_simNo, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.Eo (deviceID, androidID, simNo));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolves the Java class by its JNI name and caches method IDs, keyed by the
		/// name-plus-signature strings used in the invoke calls. A string that matches no Java
		/// method fails only when that call is first made.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/MachineCode", typeof (MachineCode));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this binding's place in the hierarchy. The invoke
		/// helpers compare the object's runtime type against it and call Java non-virtually for a
		/// managed subclass, so an override that calls base does not loop back into itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global handle of the Java class, exposed to other bindings in the assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer argument says whether the wrapper takes over the reference.
		/// </summary>
		protected MachineCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='MachineCode']/constructor[@name='MachineCode' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MachineCode () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when this object is being attached to an existing Java
			// instance, so a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;
			const string __id = "()V";
			// Passing the runtime type lets a managed subclass get an instance of its own Java
			// peer class rather than a plain MachineCode.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The wrapper takes ownership of the new local reference. FinishCreateInstance then
			// completes construction with the ()V constructor.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='MachineCode']/method[@name='Base64' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("Base64", "(Ljava/lang/String;)Ljava/lang/String;", "GetBase64_Ljava_lang_String_Handler")]
		public virtual unsafe string Base64 (string? versionNo)
		{
			// The finally block deletes this reference even when the Java call throws. JNI local
			// reference slots are limited, so leaking one per call would eventually fail.
			IntPtr native_versionNo = JNIEnv.NewString (versionNo);
			try {
				// The argument array lives on the stack, so it needs no heap allocation and is
				// valid only during this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_versionNo);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("Base64.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// TransferLocalRef copies the returned Java string into a managed string and
				// deletes the returned local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_versionNo);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='MachineCode']/method[@name='MachineNO' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("MachineNO", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetMachineNO_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string MachineNO (string? versionNo, string? deviceID, string? androidID, string? simNo)
		{
			// All four references are created before the try, so the finally deletes each one.
			// Their order in __args must follow the JNI signature.
			IntPtr native_versionNo = JNIEnv.NewString (versionNo);
			IntPtr native_deviceID = JNIEnv.NewString (deviceID);
			IntPtr native_androidID = JNIEnv.NewString (androidID);
			IntPtr native_simNo = JNIEnv.NewString (simNo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_versionNo);
				__args [1] = new JniArgumentValue (native_deviceID);
				__args [2] = new JniArgumentValue (native_androidID);
				__args [3] = new JniArgumentValue (native_simNo);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("MachineNO.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_versionNo);
				JNIEnv.DeleteLocalRef (native_deviceID);
				JNIEnv.DeleteLocalRef (native_androidID);
				JNIEnv.DeleteLocalRef (native_simNo);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='MachineCode']/method[@name='eo' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("eo", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetEo_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string Eo (string? deviceID, string? androidID, string? simNo)
		{
			IntPtr native_deviceID = JNIEnv.NewString (deviceID);
			IntPtr native_androidID = JNIEnv.NewString (androidID);
			IntPtr native_simNo = JNIEnv.NewString (simNo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_deviceID);
				__args [1] = new JniArgumentValue (native_androidID);
				__args [2] = new JniArgumentValue (native_simNo);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("eo.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_deviceID);
				JNIEnv.DeleteLocalRef (native_androidID);
				JNIEnv.DeleteLocalRef (native_simNo);
			}
		}
	}
}
