/*
 * Wraps a second Java class in a managed peer so C# code can read its getSDPath value and call
 * fengefu, getChineseFieldBase64, getDesPassword, getSrcPassword and intToByte. Calls go out
 * through the static _members table, which finds each Java method by name and JNI signature.
 * Arguments are turned into local references first, and those are freed in finally blocks once the
 * call is done. Java can also reach managed overrides through the n_ methods. Each n_ method is
 * registered by a Get…Handler method whose delegate is cached in a matching cb_ field.
 */
using Android.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using Java.Interop;

namespace Com.Talretia.Lisence {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']"
	[global::Android.Runtime.Register ("com/talretia/lisence/Common", DoNotGenerateAcw=true)]
	public class Common : global::Java.Lang.Object {

		/// <summary>
		/// One cached callback delegate per overridable Java method; each one is null until the
		/// runtime first asks for it.
		/// </summary>
		static Delegate? cb_getSDPath;
		static Delegate? cb_fengefu_Ljava_lang_String_;
		static Delegate? cb_getChineseFieldBase64_Ljava_lang_String_;
		static Delegate? cb_getDesPassword_Ljava_lang_String_Ljava_lang_String_;
		static Delegate? cb_getSrcPassword_Ljava_lang_String_Ljava_lang_String_;
		static Delegate? cb_intToByte_I;

		/// <summary>
		/// The single lookup table for this Java class, used by the constructor, class_ref and
		/// every wrapped call.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/Common", typeof (Common));

		/// <summary>
		/// Hides the inherited class_ref so code using this type gets this Java class's handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		/// <summary>
		/// Returns the same static table as _members, so every instance shares one set of method
		/// lookups.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get => _members;
		}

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
		/// Used by the runtime when a managed wrapper is needed for a Java object that already
		/// exists.
		/// </summary>
		protected Common (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/constructor[@name='Common' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Common () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the Java side created this object first, the handle is already bound and no new
			// Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference peerRef = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The peer must own the new reference before FinishCreateInstance calls the Java
			// constructor on it.
			SetHandle (peerRef.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Gives the runtime the callback for Java's getSDPath, which is exposed here as the SDPath
		/// property rather than as a method.
		/// </summary>
		static Delegate GetGetSDPathHandler ()
		{
			if (cb_getSDPath == null)
				cb_getSDPath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSDPath);
			return cb_getSDPath;
		}

		/// <summary>
		/// Java-to-managed entry for getSDPath: it reads the override's SDPath and returns it as a
		/// new Java string.
		/// </summary>
		static IntPtr n_GetSDPath (IntPtr jnienv, IntPtr native__this)
		{
			Common __this = global::Java.Lang.Object.GetObject<Common> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.SDPath);
		}

		public unsafe virtual string? SDPath {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/method[@name='getSDPath' and count(parameter)=0]"
			[Register ("getSDPath", "()Ljava/lang/String;", "GetGetSDPathHandler")]
			get {
				// getSDPath takes no arguments, so null is passed for the argument list and there
				// are no references to free; the returned reference is freed once it has been
				// read.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSDPath.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's fengefu(String), which reaches n_Fengefu_…
		/// below.
		/// </summary>
		static Delegate GetFengefu_Ljava_lang_String_Handler ()
		{
			if (cb_fengefu_Ljava_lang_String_ == null)
				cb_fengefu_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Fengefu_Ljava_lang_String_);
			return cb_fengefu_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for fengefu: a Java null stays null on the managed side, and the
		/// override's string is returned as a new Java string.
		/// </summary>
		static IntPtr n_Fengefu_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_str)
		{
			Common __this = global::Java.Lang.Object.GetObject<Common> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? str = JNIEnv.GetString (native_str, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.Fengefu (str));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/method[@name='fengefu' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fengefu", "(Ljava/lang/String;)Ljava/lang/String;", "GetFengefu_Ljava_lang_String_Handler")]
		public unsafe virtual string? Fengefu (string? str)
		{
			// The one argument becomes a local reference that the finally block frees whether the
			// call returns or throws.
			IntPtr native_str = JNIEnv.NewString (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("fengefu.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// The result's local reference is taken over and freed by GetString after
				// conversion.
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_str);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's getChineseFieldBase64(String).
		/// </summary>
		static Delegate GetGetChineseFieldBase64_Ljava_lang_String_Handler ()
		{
			if (cb_getChineseFieldBase64_Ljava_lang_String_ == null)
				cb_getChineseFieldBase64_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetChineseFieldBase64_Ljava_lang_String_);
			return cb_getChineseFieldBase64_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for getChineseFieldBase64, with the same conversions in each
		/// direction as fengefu.
		/// </summary>
		static IntPtr n_GetChineseFieldBase64_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			Common __this = global::Java.Lang.Object.GetObject<Common> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? src = JNIEnv.GetString (native_src, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetChineseFieldBase64 (src));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/method[@name='getChineseFieldBase64' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getChineseFieldBase64", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetChineseFieldBase64_Ljava_lang_String_Handler")]
		public unsafe virtual string? GetChineseFieldBase64 (string? src)
		{
			// Same single-string call path as Fengefu: one local reference in, one managed string
			// out, with the argument freed in finally.
			IntPtr native_src = JNIEnv.NewString (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_src);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getChineseFieldBase64.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_src);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's getDesPassword(String, String).
		/// </summary>
		static Delegate GetGetDesPassword_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getDesPassword_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getDesPassword_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetDesPassword_Ljava_lang_String_Ljava_lang_String_);
			return cb_getDesPassword_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for getDesPassword: key and srcpassword are converted in that
		/// order and passed to the override in that order.
		/// </summary>
		static IntPtr n_GetDesPassword_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key, IntPtr native_srcpassword)
		{
			Common __this = global::Java.Lang.Object.GetObject<Common> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			string? srcpassword = JNIEnv.GetString (native_srcpassword, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetDesPassword (key, srcpassword));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/method[@name='getDesPassword' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getDesPassword", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetDesPassword_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual string? GetDesPassword (string? key, string? srcpassword)
		{
			// Arguments go to Java in the same order as the JNI signature, key first and
			// srcpassword second; swapping them would call the Java method with its inputs
			// reversed.
			IntPtr native_key = JNIEnv.NewString (key);
			IntPtr native_srcpassword = JNIEnv.NewString (srcpassword);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_srcpassword);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDesPassword.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_srcpassword);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's getSrcPassword(String, String).
		/// </summary>
		static Delegate GetGetSrcPassword_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getSrcPassword_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSrcPassword_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetSrcPassword_Ljava_lang_String_Ljava_lang_String_);
			return cb_getSrcPassword_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for getSrcPassword, mirroring the getDesPassword entry but taking
		/// despassword as its second argument.
		/// </summary>
		static IntPtr n_GetSrcPassword_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key, IntPtr native_despassword)
		{
			Common __this = global::Java.Lang.Object.GetObject<Common> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			string? despassword = JNIEnv.GetString (native_despassword, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetSrcPassword (key, despassword));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/method[@name='getSrcPassword' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getSrcPassword", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetSrcPassword_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual string? GetSrcPassword (string? key, string? despassword)
		{
			// Both strings are freed in finally after the call; key is passed first and
			// despassword second, matching the signature.
			IntPtr native_key = JNIEnv.NewString (key);
			IntPtr native_despassword = JNIEnv.NewString (despassword);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_despassword);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSrcPassword.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_despassword);
			}
		}

		/// <summary>
		/// Gives the runtime the callback for Java's intToByte(int), which returns a byte array.
		/// </summary>
		static Delegate GetIntToByte_IHandler ()
		{
			if (cb_intToByte_I == null)
				cb_intToByte_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_IntToByte_I);
			return cb_intToByte_I;
		}

		/// <summary>
		/// Java-to-managed entry for intToByte: the int arrives by value, and the managed result is
		/// copied into a new Java byte array for the caller.
		/// </summary>
		static IntPtr n_IntToByte_I (IntPtr jnienv, IntPtr native__this, int number)
		{
			Common __this = global::Java.Lang.Object.GetObject<Common> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.IntToByte (number));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='Common']/method[@name='intToByte' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("intToByte", "(I)[B", "GetIntToByte_IHandler")]
		public unsafe virtual byte[]? IntToByte (int number)
		{
			// An int is passed by value inside JniArgumentValue, so no JNI reference is made and
			// no finally block is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (number);
			// The returned Java byte[] is copied into a new managed array and its local reference
			// is freed; the nullable cast lets a null result come back as null.
			return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod ("intToByte.(I)[B", this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}
	}
}
