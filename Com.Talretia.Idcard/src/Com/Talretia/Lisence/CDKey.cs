/*
 * Wraps a Java class in a managed peer so C# code can call its Base64, cdKey, checkjhm and eo
 * methods, and so Java can call managed overrides of them. Each public method turns its managed
 * arguments into JNI references, invokes the Java method through the shared _members table by name
 * and JNI signature, converts the result back, and then frees the references it made. Each n_
 * method runs the other way: Java calls it, it finds the managed peer, converts the Java
 * arguments, calls the virtual method and converts the result for Java. The Get…Handler methods
 * named in the Register attributes build those callback delegates and cache them in the static cb_
 * fields.
 */
using Android.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using Java.Interop;

namespace Com.Talretia.Lisence {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CDKey']"
	[global::Android.Runtime.Register ("com/talretia/lisence/CDKey", DoNotGenerateAcw=true)]
	public class CDKey : global::Java.Lang.Object {

		/// <summary>
		/// Each callback delegate stays null until its Get…Handler method first runs, and the same
		/// delegate is reused for every later lookup.
		/// </summary>
		static Delegate? cb_Base64_arrayB;
		static Delegate? cb_cdKey_Ljava_lang_String_Ljava_lang_String_;
		static Delegate? cb_checkjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static Delegate? cb_eo_Ljava_lang_String_Ljava_lang_String_;

		/// <summary>
		/// Ties the JNI class name to this managed type. The constructor, class_ref and every
		/// instance call below use this one table, which finds a Java method from the
		/// "name.signature" string passed to it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/CDKey", typeof (CDKey));

		/// <summary>
		/// Hides the inherited class_ref so code using this type gets the handle of this Java class
		/// rather than the base class's.
		/// </summary>
		internal static new IntPtr class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get => _members;
		}

		/// <summary>
		/// Together with ThresholdType below, tells the Java.Lang.Object base which Java class and
		/// which managed type this binding stands for.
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
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether the
		/// wrapper takes over the given JNI reference.
		/// </summary>
		protected CDKey (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CDKey']/constructor[@name='CDKey' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe CDKey () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be set here when the Java side created the object and is now
			// binding its managed peer; returning keeps a second Java object from being made.
			if (Handle != IntPtr.Zero)
				return;

			// Passing the runtime type lets a managed subclass be created as its own Java class
			// rather than as com/talretia/lisence/CDKey.
			global::Java.Interop.JniObjectReference peerRef = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The local reference from StartCreateInstance is handed to this peer before
			// FinishCreateInstance runs the Java ()V constructor, which needs this object to have
			// its handle.
			SetHandle (peerRef.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Gives the runtime the callback behind Java's Base64([B), so a Java call on a managed
		/// subclass reaches n_Base64_arrayB; the delegate is built on the first request only.
		/// </summary>
		static Delegate GetBase64_arrayBHandler ()
		{
			if (cb_Base64_arrayB == null)
				cb_Base64_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Base64_arrayB);
			return cb_Base64_arrayB;
		}

		/// <summary>
		/// Java-to-managed entry for Base64: it looks up the managed peer without taking over the
		/// Java reference and returns a new Java string made from the override's result.
		/// </summary>
		static IntPtr n_Base64_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_str)
		{
			CDKey __this = global::Java.Lang.Object.GetObject<CDKey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The override works on a managed copy of the Java byte array, not on the Java array
			// itself.
			byte[] str = (byte[]) JNIEnv.GetArray (native_str, JniHandleOwnership.DoNotTransfer, typeof (byte));
			IntPtr __ret = JNIEnv.NewString (__this.Base64 (str));
			// Writes the managed copy back so changes made by the override reach the Java caller;
			// for example, if it sets element 0 from 1 to 9, the Java array holds 9 afterwards. A
			// null Java array leaves nothing to copy back.
			if (str != null)
				JNIEnv.CopyArray (str, native_str);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CDKey']/method[@name='Base64' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("Base64", "([B)Ljava/lang/String;", "GetBase64_arrayBHandler")]
		public unsafe virtual string? Base64 (byte[] str)
		{
			// Makes a Java byte[] holding a copy of str for the duration of the call.
			IntPtr native_str = JNIEnv.NewArray (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("Base64.([B)Ljava/lang/String;", this, __args);
				// TransferLocalRef makes GetString free the returned local reference once it has
				// read it into a managed string.
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Copies the Java array back into str, so any change the Java method made shows up
				// in the caller's array. The local reference is freed only when a non-null str
				// produced one.
				if (str != null) {
					JNIEnv.CopyArray (native_str, str);
					JNIEnv.DeleteLocalRef (native_str);
				}
				// Keeps str reachable until the Java call and the copy-back are done.
				GC.KeepAlive (str);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's cdKey(String, String), which reaches n_CdKey_…
		/// below.
		/// </summary>
		static Delegate GetCdKey_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_cdKey_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_cdKey_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_CdKey_Ljava_lang_String_Ljava_lang_String_);
			return cb_cdKey_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for cdKey: it converts both Java strings to managed strings, calls
		/// the override, and returns its result as a new Java string.
		/// </summary>
		static IntPtr n_CdKey_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_machineCode, IntPtr native_serialNo)
		{
			CDKey __this = global::Java.Lang.Object.GetObject<CDKey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? machineCode = JNIEnv.GetString (native_machineCode, JniHandleOwnership.DoNotTransfer);
			string? serialNo = JNIEnv.GetString (native_serialNo, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.CdKey (machineCode, serialNo));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CDKey']/method[@name='cdKey' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("cdKey", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetCdKey_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual string? CdKey (string? machineCode, string? serialNo)
		{
			// Both arguments become JNI local references, and the finally block deletes them even
			// if the call throws, so repeated calls don't pile up local references.
			IntPtr native_machineCode = JNIEnv.NewString (machineCode);
			IntPtr native_serialNo = JNIEnv.NewString (serialNo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_machineCode);
				__args [1] = new JniArgumentValue (native_serialNo);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("cdKey.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_machineCode);
				JNIEnv.DeleteLocalRef (native_serialNo);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's checkjhm with three String arguments,
		/// returning a boolean.
		/// </summary>
		static Delegate GetCheckjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_checkjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_checkjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_Z) n_Checkjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_checkjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for checkjhm; the bool from the override goes back to Java
		/// unchanged.
		/// </summary>
		static bool n_Checkjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cdk, IntPtr native_machineCode, IntPtr native_serialNo)
		{
			CDKey __this = global::Java.Lang.Object.GetObject<CDKey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? cdk = JNIEnv.GetString (native_cdk, JniHandleOwnership.DoNotTransfer);
			string? machineCode = JNIEnv.GetString (native_machineCode, JniHandleOwnership.DoNotTransfer);
			string? serialNo = JNIEnv.GetString (native_serialNo, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.Checkjhm (cdk, machineCode, serialNo);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CDKey']/method[@name='checkjhm' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("checkjhm", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Z", "GetCheckjhm_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual bool Checkjhm (string? cdk, string? machineCode, string? serialNo)
		{
			IntPtr native_cdk = JNIEnv.NewString (cdk);
			IntPtr native_machineCode = JNIEnv.NewString (machineCode);
			IntPtr native_serialNo = JNIEnv.NewString (serialNo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_cdk);
				__args [1] = new JniArgumentValue (native_machineCode);
				__args [2] = new JniArgumentValue (native_serialNo);
				// The boolean result is a primitive, so unlike the string methods there is no
				// result reference to free.
				bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod ("checkjhm.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Z", this, __args);
				return __result;
			} finally {
				JNIEnv.DeleteLocalRef (native_cdk);
				JNIEnv.DeleteLocalRef (native_machineCode);
				JNIEnv.DeleteLocalRef (native_serialNo);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's eo(String, String), which reaches n_Eo_…
		/// below.
		/// </summary>
		static Delegate GetEo_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_eo_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_eo_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Eo_Ljava_lang_String_Ljava_lang_String_);
			return cb_eo_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for eo, built like the cdKey entry: two Java strings in, one new
		/// Java string out.
		/// </summary>
		static IntPtr n_Eo_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_machineCode, IntPtr native_serialNo)
		{
			CDKey __this = global::Java.Lang.Object.GetObject<CDKey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? machineCode = JNIEnv.GetString (native_machineCode, JniHandleOwnership.DoNotTransfer);
			string? serialNo = JNIEnv.GetString (native_serialNo, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.Eo (machineCode, serialNo));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='CDKey']/method[@name='eo' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("eo", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetEo_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual string? Eo (string? machineCode, string? serialNo)
		{
			// Same path as CdKey: two local references are made here and deleted in finally once
			// the Java eo call has returned or thrown.
			IntPtr native_machineCode = JNIEnv.NewString (machineCode);
			IntPtr native_serialNo = JNIEnv.NewString (serialNo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_machineCode);
				__args [1] = new JniArgumentValue (native_serialNo);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("eo.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_machineCode);
				JNIEnv.DeleteLocalRef (native_serialNo);
			}
		}
	}
}
