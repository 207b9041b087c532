/*
 * Wraps a Java class so that C# code can call its three instance methods and managed subclasses
 * can override them. Calls from C# go through GetVersionAuthFile, GetVersionStringByType and
 * VerifyVersionAuthFile. Each turns its strings into Java local references, invokes the Java
 * method through the shared _members table and deletes the references afterwards. Calls from Java
 * into an overriding subclass take the reverse path: the runtime asks a Get…Handler method for a
 * cached delegate, and that delegate's n_ method turns the Java arguments back into managed
 * strings before calling the virtual C# method. Every JNI lookup of the class, its constructor and
 * its methods goes through the one static _members instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileOperate']"
	[global::Android.Runtime.Register ("com/talretia/lisence/VersionAuthFileOperate", DoNotGenerateAcw=true)]
	public partial class VersionAuthFileOperate : global::Java.Lang.Object {


		/// <summary>
		/// Raw JNI handle of the Java class, taken from _members; the new modifier hides the base
		/// type's static member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Java.Lang.Object the shared table it uses to resolve this class's
			// fields and methods by name and signature.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, tells the base class which Java class and managed type
			// this wrapper stands for.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected VersionAuthFileOperate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once for the type from its JNI class name and managed type; the constructor, the
		/// three methods and the class_ref lookup all reach the Java side through this table.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/talretia/lisence/VersionAuthFileOperate", typeof (VersionAuthFileOperate));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileOperate']/constructor[@name='VersionAuthFileOperate' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VersionAuthFileOperate ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means a Java object is already bound to this instance, so
			// creating another would leave two Java objects behind one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// Allocates the Java object for the actual runtime type, which may be a managed
			// subclass, before any Java constructor has run.
			var __ret = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle must be stored before FinishCreateInstance, which passes this to the Java
			// "()V" constructor; TransferLocalRef makes the wrapper take over the local reference
			// and release it.
			SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of getVersionAuthFile; it stays null until the
		/// handler method below first runs.
		/// </summary>
		static Delegate? cb_getVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on GetVersionAuthFile, so the
		/// runtime can look it up when a managed subclass overrides that method; the delegate is
		/// created on the first call and reused after that.
		/// </summary>
		static Delegate GetGetVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_I) n_GetVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_getVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point that Java calls when the method is overridden. It finds the managed object
		/// behind native__this and copies each Java string into a managed one. DoNotTransfer is
		/// used because those references belong to the calling Java frame and are not deleted here.
		/// </summary>
		static int n_GetVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_versionFilePath, IntPtr native_decodeString, IntPtr native_productType, IntPtr native_IDType, IntPtr native_deviceId)
		{
			var __this = global::Java.Lang.Object.GetObject<VersionAuthFileOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var versionFilePath = global::Android.Runtime.JNIEnv.GetString (native_versionFilePath, JniHandleOwnership.DoNotTransfer)!;
			var decodeString = global::Android.Runtime.JNIEnv.GetString (native_decodeString, JniHandleOwnership.DoNotTransfer)!;
			var productType = global::Android.Runtime.JNIEnv.GetString (native_productType, JniHandleOwnership.DoNotTransfer)!;
			var IDType = global::Android.Runtime.JNIEnv.GetString (native_IDType, JniHandleOwnership.DoNotTransfer)!;
			var deviceId = global::Android.Runtime.JNIEnv.GetString (native_deviceId, JniHandleOwnership.DoNotTransfer)!;
			// The virtual call runs the subclass override, and its int goes back to Java
			// unchanged.
			int __ret = __this.GetVersionAuthFile (versionFilePath, decodeString, productType, IDType, deviceId);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileOperate']/method[@name='getVersionAuthFile' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("getVersionAuthFile", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetGetVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual int GetVersionAuthFile (string? versionFilePath, string? decodeString, string? productType, string? IDType, string? deviceId)
		{
			// Each NewString creates a Java local reference that this method owns; a null argument
			// gives a zero handle, which Java receives as null.
			IntPtr native_versionFilePath = global::Android.Runtime.JNIEnv.NewString (versionFilePath);
			IntPtr native_decodeString = global::Android.Runtime.JNIEnv.NewString (decodeString);
			IntPtr native_productType = global::Android.Runtime.JNIEnv.NewString (productType);
			IntPtr native_IDType = global::Android.Runtime.JNIEnv.NewString (IDType);
			IntPtr native_deviceId = global::Android.Runtime.JNIEnv.NewString (deviceId);
			try {
				// Slots follow the order of the JNI signature. All five parameters are strings, so
				// swapping two slots would still compile but would pass, for example, the device
				// id where the Java method expects the file path.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_versionFilePath);
				__args [1] = new JniArgumentValue (native_decodeString);
				__args [2] = new JniArgumentValue (native_productType);
				__args [3] = new JniArgumentValue (native_IDType);
				__args [4] = new JniArgumentValue (native_deviceId);
				// InvokeVirtualInt32Method makes a normal virtual call when the instance is
				// exactly this type, and a non-virtual call into this class's Java method when it
				// is a managed subclass; a subclass that calls base therefore does not loop back
				// into its own override.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getVersionAuthFile.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				// Runs even when the Java call throws, so none of the five local references
				// outlives the call; a JNI frame can hold only a limited number of them.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_versionFilePath);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_decodeString);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productType);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_IDType);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_deviceId);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of getVersionStringByType, created on first
		/// use by the handler below.
		/// </summary>
		static Delegate? cb_getVersionStringByType_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetVersionStringByType_Ljava_lang_String_Handler ()
		{
			if (cb_getVersionStringByType_Ljava_lang_String_ == null)
				cb_getVersionStringByType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetVersionStringByType_Ljava_lang_String_);
			return cb_getVersionStringByType_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java argument into a managed string and calls the virtual method. The managed
		/// result is then turned into a new Java string reference that Java takes as the return
		/// value; a null result becomes a Java null.
		/// </summary>
		static IntPtr n_GetVersionStringByType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_productType)
		{
			var __this = global::Java.Lang.Object.GetObject<VersionAuthFileOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var productType = global::Android.Runtime.JNIEnv.GetString (native_productType, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.NewString (__this.GetVersionStringByType (productType));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileOperate']/method[@name='getVersionStringByType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getVersionStringByType", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetVersionStringByType_Ljava_lang_String_Handler")]
		public unsafe virtual string? GetVersionStringByType (string? productType)
		{
			// The local reference is owned here and deleted in finally, whatever the Java call
			// does.
			IntPtr native_productType = global::Android.Runtime.JNIEnv.NewString (productType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_productType);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getVersionStringByType.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// The Java result comes back as a local reference; TransferLocalRef makes
				// GetString release it after copying the text, and a Java null result gives null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productType);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of verifyVersionAuthFile, created on first use
		/// by the handler below.
		/// </summary>
		static Delegate? cb_verifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetVerifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_verifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_verifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_I) n_VerifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_verifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Same conversion as n_GetVersionAuthFile, but with four strings and no device id; the int
		/// returned by the managed method, or by an override, goes back to Java unchanged.
		/// </summary>
		static int n_VerifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_versionFilePath, IntPtr native_decodeString, IntPtr native_productType, IntPtr native_IDType)
		{
			var __this = global::Java.Lang.Object.GetObject<VersionAuthFileOperate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var versionFilePath = global::Android.Runtime.JNIEnv.GetString (native_versionFilePath, JniHandleOwnership.DoNotTransfer)!;
			var decodeString = global::Android.Runtime.JNIEnv.GetString (native_decodeString, JniHandleOwnership.DoNotTransfer)!;
			var productType = global::Android.Runtime.JNIEnv.GetString (native_productType, JniHandleOwnership.DoNotTransfer)!;
			var IDType = global::Android.Runtime.JNIEnv.GetString (native_IDType, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.VerifyVersionAuthFile (versionFilePath, decodeString, productType, IDType);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='VersionAuthFileOperate']/method[@name='verifyVersionAuthFile' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("verifyVersionAuthFile", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetVerifyVersionAuthFile_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual int VerifyVersionAuthFile (string? versionFilePath, string? decodeString, string? productType, string? IDType)
		{
			IntPtr native_versionFilePath = global::Android.Runtime.JNIEnv.NewString (versionFilePath);
			IntPtr native_decodeString = global::Android.Runtime.JNIEnv.NewString (decodeString);
			IntPtr native_productType = global::Android.Runtime.JNIEnv.NewString (productType);
			IntPtr native_IDType = global::Android.Runtime.JNIEnv.NewString (IDType);
			try {
				// Four slots in the order of the JNI signature; this method takes no device id,
				// unlike GetVersionAuthFile.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_versionFilePath);
				__args [1] = new JniArgumentValue (native_decodeString);
				__args [2] = new JniArgumentValue (native_productType);
				__args [3] = new JniArgumentValue (native_IDType);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("verifyVersionAuthFile.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				// Deletes all four local references even if the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_versionFilePath);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_decodeString);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productType);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_IDType);
			}
		}

	}
}
