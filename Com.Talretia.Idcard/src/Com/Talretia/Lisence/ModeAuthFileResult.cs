/*
 * Wraps a Java class in a managed peer. Each instance method turns its managed arguments into JNI
 * local references, calls the Java method by its "name.signature" key through the shared _members
 * table, converts the result back to managed form, and frees the references in a finally block.
 * The static n_ methods handle the opposite direction: Java calls them through delegates that the
 * matching Get…Handler methods create once and cache, and they forward to the virtual managed
 * member, so a managed override is what Java reaches. The properties after Print read and write
 * Java instance fields directly, converting strings, String[] arrays and java.util.List values.
 * The parameterless constructor must create the Java object, attach its handle and then run the
 * Java constructor, in that order.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {

	/// <summary>
	/// <para>License model and license operation</para>
	/// </summary>
	/// <java-name>
	/// com/talretia/lisence/ModeAuthFileResult
	/// </java-name>
	[global::Android.Runtime.Register ("com/talretia/lisence/ModeAuthFileResult", DoNotGenerateAcw=true)]
	public class ModeAuthFileResult : global::Java.Lang.Object {

		/// <summary>
		/// Holds the Java-to-managed delegate for getExpiratioTime. It stays null until the handler
		/// is first requested and is then reused, so the wrapper is built only once.
		/// </summary>
		static Delegate? cb_getExpiratioTime;
#pragma warning disable 0169
		/// <summary>
		/// The getter's Register attribute names this method as its connector, and the runtime
		/// finds it by that name. Renaming it without updating the attribute breaks the link to
		/// n_GetExpiratioTime.
		/// </summary>
		static Delegate GetGetExpiratioTimeHandler ()
		{
			// Lazy creation: JNINativeWrapper.CreateDelegate wraps the static n_GetExpiratioTime
			// so it can be called from Java.
			if (cb_getExpiratioTime is null)
				cb_getExpiratioTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExpiratioTime);
			return cb_getExpiratioTime;
		}

		/// <summary>
		/// Entry point used when Java invokes getExpiratioTime on an object that has a managed
		/// peer. Both pointers are borrowed from the Java caller.
		/// </summary>
		static IntPtr n_GetExpiratioTime (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the Java caller still owns native__this, so the lookup
			// must not release it.
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Goes through the virtual property, so a managed subclass override decides the value.
			// NewString creates the local reference that is handed back to Java.
			return JNIEnv.NewString (__this.ExpiratioTime);
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Expiration time </para>
		/// </summary>
		/// <java-name>
		/// getExpiratioTime
		/// </java-name>
		public virtual unsafe global::System.String? ExpiratioTime {
			// Binds the getter to the Java method getExpiratioTime with signature
			// ()Ljava/lang/String; and names the connector above for overrides.
			[Register ("getExpiratioTime", "()Ljava/lang/String;", "GetGetExpiratioTimeHandler")]
			get {
				// A virtual call, so a Java subclass override of getExpiratioTime runs if one
				// exists. The key must match the Java name and signature exactly, or the lookup
				// fails when the call is made.
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getExpiratioTime.()Ljava/lang/String;", this, null);
				// TransferLocalRef makes GetString release the returned local reference after
				// reading it, so repeated reads do not pile up references.
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for allowDevType callbacks from Java. It follows the same once-only
		/// pattern as the other cb_ fields.
		/// </summary>
		static Delegate? cb_allowDevType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in AllowDevType's Register attribute. Its name must stay in step with
		/// that attribute.
		/// </summary>
		static Delegate GetAllowDevType_Ljava_lang_String_Handler ()
		{
			if (cb_allowDevType_Ljava_lang_String_ is null)
				cb_allowDevType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AllowDevType_Ljava_lang_String_);
			return cb_allowDevType_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for allowDevType(String). It returns a reference to a Java String[]
		/// built from the managed result.
		/// </summary>
		static IntPtr n_AllowDevType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the Java type argument without taking ownership, so the caller's reference
			// stays valid after the call.
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			// NewArray copies the managed string[] returned by the virtual AllowDevType into a new
			// Java String[] for the caller.
			IntPtr __ret = JNIEnv.NewArray (__this.AllowDevType (type));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Check the allowed device type </para>
		/// </summary>
		/// <java-name>
		/// allowDevType
		/// </java-name>
		[Register ("allowDevType", "(Ljava/lang/String;)[Ljava/lang/String;", "GetAllowDevType_Ljava_lang_String_Handler")]
		public virtual unsafe string[] AllowDevType (global::System.String type)
		{
			// Creates a local Java string from type. The finally block releases it even when the
			// Java call throws.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				// The argument buffer lives on the stack and has one slot for the single String
				// parameter of the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				// Calls allowDevType virtually and receives a reference to a Java String[].
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("allowDevType.(Ljava/lang/String;)[Ljava/lang/String;", this, __args);
				// GetArray copies the Java array into a managed string[] and frees the local
				// reference. A null Java array comes back as null through the cast.
				return (string[]?) JNIEnv.GetArray (__result.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			} finally {
				// Local references are limited per native frame, so each one made here is deleted
				// after the call.
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isAllowDevTypeAndDevCode.
		/// </summary>
		static Delegate? cb_isAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsAllowDevTypeAndDevCode. Its name must match the third Register argument.
		/// </summary>
		static Delegate GetIsAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_isAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_isAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_IsAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_);
			return cb_isAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Receives two borrowed Java strings and returns the int produced by the managed override
		/// unchanged.
		/// </summary>
		static int n_IsAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type, IntPtr native_Devcode)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Arguments are converted in signature order: first type, then Devcode.
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			var Devcode = JNIEnv.GetString (native_Devcode, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches virtually, so a managed subclass can decide the result Java receives.
			int __ret = __this.IsAllowDevTypeAndDevCode (type, Devcode);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Device type and device code authentication </para>
		/// </summary>
		/// <java-name>
		/// isAllowDevTypeAndDevCode
		/// </java-name>
		[Register ("isAllowDevTypeAndDevCode", "(Ljava/lang/String;Ljava/lang/String;)I", "GetIsAllowDevTypeAndDevCode_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int IsAllowDevTypeAndDevCode (global::System.String type, global::System.String Devcode)
		{
			// Both strings become local references before the try block. Each one is released in
			// the finally block.
			IntPtr native_type = JNIEnv.NewString (type);
			IntPtr native_Devcode = JNIEnv.NewString (Devcode);
			try {
				// Two slots, filled in signature order. Swapping them would pass the strings to
				// the wrong parameters without any error, since both are String.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_type);
				__args [1] = new JniArgumentValue (native_Devcode);
				// The int code comes straight from the Java method. Its meaning is defined there
				// and is not read here.
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("isAllowDevTypeAndDevCode.(Ljava/lang/String;Ljava/lang/String;)I", this, __args);
				return __ret;
			} finally {
				// Both argument references are freed whether or not the call succeeded.
				JNIEnv.DeleteLocalRef (native_type);
				JNIEnv.DeleteLocalRef (native_Devcode);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isCheckDevType.
		/// </summary>
		static Delegate? cb_isCheckDevType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsCheckDevType, created on first request.
		/// </summary>
		static Delegate GetIsCheckDevType_Ljava_lang_String_Handler ()
		{
			if (cb_isCheckDevType_Ljava_lang_String_ is null)
				cb_isCheckDevType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsCheckDevType_Ljava_lang_String_);
			return cb_isCheckDevType_Ljava_lang_String_;
		}

		/// <summary>
		/// Boolean callback path: the managed IsCheckDevType result is returned to Java as its
		/// boolean.
		/// </summary>
		static bool n_IsCheckDevType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			// A virtual call, so an override in a managed subclass supplies the answer.
			bool __ret = __this.IsCheckDevType (type);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Check if its open platform </para>
		/// </summary>
		/// <java-name>
		/// isCheckDevType
		/// </java-name>
		[Register ("isCheckDevType", "(Ljava/lang/String;)Z", "GetIsCheckDevType_Ljava_lang_String_Handler")]
		public virtual unsafe bool IsCheckDevType (global::System.String type)
		{
			// Local Java string for type. It is freed in the finally block.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				// InvokeVirtualBooleanMethod matches the Z return in the signature. Using a
				// different return kind would not fit the method the key identifies.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isCheckDevType.(Ljava/lang/String;)Z", this, __args);
				return __ret;
			} finally {
				// Releases the argument reference on every path out of the method.
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isCheckPRJMode.
		/// </summary>
		static Delegate? cb_isCheckPRJMode_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsCheckPRJMode. Its name must match the Register attribute on that method.
		/// </summary>
		static Delegate GetIsCheckPRJMode_Ljava_lang_String_Handler ()
		{
			if (cb_isCheckPRJMode_Ljava_lang_String_ is null)
				cb_isCheckPRJMode_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsCheckPRJMode_Ljava_lang_String_);
			return cb_isCheckPRJMode_Ljava_lang_String_;
		}

		/// <summary>
		/// Same shape as the isCheckDevType callback, but it forwards to IsCheckPRJMode.
		/// </summary>
		static bool n_IsCheckPRJMode_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the virtual IsCheckPRJMode so overrides are honoured.
			bool __ret = __this.IsCheckPRJMode (type);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Check if its managed application mode </para>
		/// </summary>
		/// <java-name>
		/// isCheckPRJMode
		/// </java-name>
		[Register ("isCheckPRJMode", "(Ljava/lang/String;)Z", "GetIsCheckPRJMode_Ljava_lang_String_Handler")]
		public virtual unsafe bool IsCheckPRJMode (global::System.String type)
		{
			// Converts type into a local Java string for the call.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				// Calls isCheckPRJMode(String) and returns its boolean result directly.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isCheckPRJMode.(Ljava/lang/String;)Z", this, __args);
				return __ret;
			} finally {
				// Deleting the reference in finally keeps the local reference count steady across
				// many calls.
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for the five-argument isCheckPRJOK.
		/// </summary>
		static Delegate? cb_isCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsCheckPRJOK, built lazily like the others.
		/// </summary>
		static Delegate GetIsCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_isCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_isCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_I) n_IsCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_isCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Receives five borrowed Java strings. The parameter order must match the Java signature.
		/// </summary>
		static int n_IsCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_productType, IntPtr native_devCode, IntPtr native_packageName, IntPtr native_app_name, IntPtr native_company_name)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Each argument is read without taking ownership. The order below is productType,
			// devCode, packageName, app_name, company_name.
			var productType = JNIEnv.GetString (native_productType, JniHandleOwnership.DoNotTransfer)!;
			var devCode = JNIEnv.GetString (native_devCode, JniHandleOwnership.DoNotTransfer)!;
			var packageName = JNIEnv.GetString (native_packageName, JniHandleOwnership.DoNotTransfer)!;
			var app_name = JNIEnv.GetString (native_app_name, JniHandleOwnership.DoNotTransfer)!;
			var company_name = JNIEnv.GetString (native_company_name, JniHandleOwnership.DoNotTransfer)!;
			// Passes the five strings in that same order to the virtual managed method and returns
			// its int.
			int __ret = __this.IsCheckPRJOK (productType, devCode, packageName, app_name, company_name);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Check project mode ,IDCard customer app name 、IDCard customer company name 、IDCard apk PackageName and the mudel recognition</para>
		/// </summary>
		/// <java-name>
		/// isCheckPRJOK
		/// </java-name>
		[Register ("isCheckPRJOK", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetIsCheckPRJOK_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int IsCheckPRJOK (global::System.String productType, global::System.String devCode, global::System.String packageName, global::System.String app_name, global::System.String company_name)
		{
			// Five local references are created before the try block. All five are deleted in the
			// finally block.
			IntPtr native_productType = JNIEnv.NewString (productType);
			IntPtr native_devCode = JNIEnv.NewString (devCode);
			IntPtr native_packageName = JNIEnv.NewString (packageName);
			IntPtr native_app_name = JNIEnv.NewString (app_name);
			IntPtr native_company_name = JNIEnv.NewString (company_name);
			try {
				// Five slots, one per String parameter, in signature order. All five are String,
				// so a swap would go unnoticed at run time.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_productType);
				__args [1] = new JniArgumentValue (native_devCode);
				__args [2] = new JniArgumentValue (native_packageName);
				__args [3] = new JniArgumentValue (native_app_name);
				__args [4] = new JniArgumentValue (native_company_name);
				// Returns the Java method's int code as is.
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("isCheckPRJOK.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
				return __ret;
			} finally {
				// Frees every argument reference, even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_productType);
				JNIEnv.DeleteLocalRef (native_devCode);
				JNIEnv.DeleteLocalRef (native_packageName);
				JNIEnv.DeleteLocalRef (native_app_name);
				JNIEnv.DeleteLocalRef (native_company_name);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isCheckTemplatetypeOK.
		/// </summary>
		static Delegate? cb_isCheckTemplatetypeOK_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsCheckTemplatetypeOK, created on first use.
		/// </summary>
		static Delegate GetIsCheckTemplatetypeOK_Ljava_lang_String_Handler ()
		{
			if (cb_isCheckTemplatetypeOK_Ljava_lang_String_ is null)
				cb_isCheckTemplatetypeOK_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_IsCheckTemplatetypeOK_Ljava_lang_String_);
			return cb_isCheckTemplatetypeOK_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the single Java argument and forwards it, returning the managed int.
		/// </summary>
		static int n_IsCheckTemplatetypeOK_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_templatetype)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument is read without taking over the Java caller's reference.
			var templatetype = JNIEnv.GetString (native_templatetype, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.IsCheckTemplatetypeOK (templatetype);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		///  <para>Check project mode template type  </para>
		/// </summary>
		/// <java-name>
		/// isCheckTemplatetypeOK
		/// </java-name>
		[Register ("isCheckTemplatetypeOK", "(Ljava/lang/String;)I", "GetIsCheckTemplatetypeOK_Ljava_lang_String_Handler")]
		public virtual unsafe int IsCheckTemplatetypeOK (string? templatetype)
		{
			// The only method here whose parameter is declared nullable. Whatever templatetype
			// holds is passed to NewString as is.
			IntPtr native_templatetype = JNIEnv.NewString (templatetype);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_templatetype);
				// Calls isCheckTemplatetypeOK(String) virtually and returns its int code.
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("isCheckTemplatetypeOK.(Ljava/lang/String;)I", this, __args);
				return __ret;
			} finally {
				// Releases the argument reference after the call.
				JNIEnv.DeleteLocalRef (native_templatetype);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isDevcodeOK.
		/// </summary>
		static Delegate? cb_isDevcodeOK_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsDevcodeOK. It is separate from the isAllowDevTypeAndDevCode connector
		/// even though the shapes match.
		/// </summary>
		static Delegate GetIsDevcodeOK_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_isDevcodeOK_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_isDevcodeOK_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_IsDevcodeOK_Ljava_lang_String_Ljava_lang_String_);
			return cb_isDevcodeOK_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Two-string, int-returning callback, built the same way as the isAllowDevTypeAndDevCode
		/// path.
		/// </summary>
		static int n_IsDevcodeOK_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type, IntPtr native_Devcode)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			var Devcode = JNIEnv.GetString (native_Devcode, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches to the virtual IsDevcodeOK.
			int __ret = __this.IsDevcodeOK (type, Devcode);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Device type and Devcode authentication </para>
		/// </summary>
		/// <java-name>
		/// isDevcodeOK
		/// </java-name>
		[Register ("isDevcodeOK", "(Ljava/lang/String;Ljava/lang/String;)I", "GetIsDevcodeOK_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int IsDevcodeOK (global::System.String type, global::System.String Devcode)
		{
			// Creates local references for type and Devcode.
			IntPtr native_type = JNIEnv.NewString (type);
			IntPtr native_Devcode = JNIEnv.NewString (Devcode);
			try {
				// Argument order: type first, then Devcode, as in the Java signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_type);
				__args [1] = new JniArgumentValue (native_Devcode);
				// This calls a different Java method from IsAllowDevTypeAndDevCode, even though
				// both take and return the same types.
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("isDevcodeOK.(Ljava/lang/String;Ljava/lang/String;)I", this, __args);
				return __ret;
			} finally {
				// Both references are freed in finally.
				JNIEnv.DeleteLocalRef (native_type);
				JNIEnv.DeleteLocalRef (native_Devcode);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isSIM.
		/// </summary>
		static Delegate? cb_isSIM_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsSIM.
		/// </summary>
		static Delegate GetIsSIM_Ljava_lang_String_Handler ()
		{
			if (cb_isSIM_Ljava_lang_String_ is null)
				cb_isSIM_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsSIM_Ljava_lang_String_);
			return cb_isSIM_Ljava_lang_String_;
		}

		/// <summary>
		/// Boolean callback forwarding to the managed IsSIM.
		/// </summary>
		static bool n_IsSIM_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			// Uses virtual dispatch, so a managed override answers Java.
			bool __ret = __this.IsSIM (type);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Guard platform Check the device SIM card supports</para>
		/// </summary>
		/// <java-name>
		/// isSIM
		/// </java-name>
		[Register ("isSIM", "(Ljava/lang/String;)Z", "GetIsSIM_Ljava_lang_String_Handler")]
		public virtual unsafe bool IsSIM (global::System.String type)
		{
			// Local Java string for type.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				// Calls isSIM(String) and returns its boolean.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isSIM.(Ljava/lang/String;)Z", this, __args);
				return __ret;
			} finally {
				// Releases the argument reference.
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for isTF.
		/// </summary>
		static Delegate? cb_isTF_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for IsTF.
		/// </summary>
		static Delegate GetIsTF_Ljava_lang_String_Handler ()
		{
			if (cb_isTF_Ljava_lang_String_ is null)
				cb_isTF_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsTF_Ljava_lang_String_);
			return cb_isTF_Ljava_lang_String_;
		}

		/// <summary>
		/// Boolean callback forwarding to the managed IsTF.
		/// </summary>
		static bool n_IsTF_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer)!;
			// Goes through the virtual IsTF.
			bool __ret = __this.IsTF (type);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Guard platform Chech the device TF card supports</para>
		/// </summary>
		/// <java-name>
		/// isTF
		/// </java-name>
		[Register ("isTF", "(Ljava/lang/String;)Z", "GetIsTF_Ljava_lang_String_Handler")]
		public virtual unsafe bool IsTF (global::System.String type)
		{
			// Local Java string for type.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				// Calls isTF(String) and returns its boolean.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isTF.(Ljava/lang/String;)Z", this, __args);
				return __ret;
			} finally {
				// Releases the argument reference.
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='ModeAuthFileResult']/method[@name='main' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("main", "([Ljava/lang/String;)V", "")]
		public static unsafe void Main (string[] args)
		{
			// Builds a Java String[] from args. This member is static, so no instance or callback
			// connector is involved.
			IntPtr native_args = JNIEnv.NewArray (args);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_args);
				// A static call through the class's static method table, with no receiver object.
				_members.StaticMethods.InvokeVoidMethod ("main.([Ljava/lang/String;)V", __args);
			} finally {
				// Only when a managed array was passed is there an array to copy back and a local
				// reference to delete.
				if (args != null) {
					// CopyArray writes the Java array's elements back into args, so element
					// changes made by the Java main become visible to the caller.
					JNIEnv.CopyArray (native_args, args);
					JNIEnv.DeleteLocalRef (native_args);
				}
				// Keeps args reachable until the copy-back has finished.
				GC.KeepAlive (args);
			}
		}

		/// <summary>
		/// Cached Java-to-managed delegate for print.
		/// </summary>
		static Delegate? cb_print;
#pragma warning disable 0169
		/// <summary>
		/// Connector for Print, created on first request.
		/// </summary>
		static Delegate GetPrintHandler ()
		{
			if (cb_print is null)
				cb_print = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Print);
			return cb_print;
		}

		/// <summary>
		/// Void callback: it looks up the managed peer and runs its Print, with nothing returned to
		/// Java.
		/// </summary>
		static void n_Print (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Talretia.Lisence.ModeAuthFileResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Print ();
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>Print Authorized file information </para>
		/// </summary>
		/// <java-name>
		/// print
		/// </java-name>
		[Register ("print", "()V", "GetPrintHandler")]
		public virtual unsafe void Print ()
		{
			// No arguments, so a null argument pointer is passed for the ()V signature.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("print.()V", this, null);
		}

		/// <java-name>
		/// androidPlatform
		/// </java-name>
		[Register ("androidPlatform")]
		public string? AndroidPlatform {
			// Reads the Java field androidPlatform directly, bypassing any getter, so no override
			// is involved.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("androidPlatform.Ljava/lang/String;", this);
				// Converts the field's string and releases the local reference returned by the
				// field read.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The new local string only has to live until SetValue has stored it in the field.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("androidPlatform.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					// The field keeps its own reference to the string, so the local one can be
					// deleted here.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// authtype_switch
		/// </java-name>
		[Register ("authtype_switch")]
		public global::System.Collections.Generic.IList<string>? AuthtypeSwitch {
			// The key's type part, [Ljava/lang/String;, must match the Java field's declared type
			// for the field lookup to succeed.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("authtype_switch.[Ljava/lang/String;", this);
				// Converts the String[] field value through JavaArray<string>, which takes over
				// the local reference. A null field gives null.
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Builds a local Java array handle from the managed list for storing in the field.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					// Replaces the field's whole array reference rather than editing its elements.
					_members.InstanceFields.SetValue ("authtype_switch.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					// Frees the local handle after the field has been assigned.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// authtype_type
		/// </java-name>
		[Register ("authtype_type")]
		public global::System.Collections.Generic.IList<string>? AuthtypeType {
			// Reads authtype_type, another String[] field handled the same way.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("authtype_type.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list to a local Java array handle before assigning it.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("authtype_type.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// devcode
		/// </java-name>
		[Register ("devcode")]
		public string? Devcode {
			// devcode is a single String field, unlike the array-typed fields around it.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("devcode.Ljava/lang/String;", this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the new value into a local Java string for the assignment.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("devcode.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// devtype_switch
		/// </java-name>
		[Register ("devtype_switch")]
		public global::System.Collections.Generic.IList<string>? DevtypeSwitch {
			// Reads the String[] field devtype_switch.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("devtype_switch.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Assigning replaces the whole array in the Java field.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("devtype_switch.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// devtype_type
		/// </java-name>
		[Register ("devtype_type")]
		public global::System.Collections.Generic.IList<string>? DevtypeType {
			// Reads the String[] field devtype_type.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("devtype_type.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in devtype_type.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("devtype_type.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// mnomode_deviceid
		/// </java-name>
		[Register ("mnomode_deviceid")]
		public global::System.Collections.Generic.IList<string>? MnomodeDeviceid {
			// Reads the String[] field mnomode_deviceid.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("mnomode_deviceid.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in mnomode_deviceid.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("mnomode_deviceid.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// mnomode_sim
		/// </java-name>
		[Register ("mnomode_sim")]
		public global::System.Collections.Generic.IList<string>? MnomodeSim {
			// Reads the String[] field mnomode_sim.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("mnomode_sim.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in mnomode_sim.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("mnomode_sim.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// mnomode_switch
		/// </java-name>
		[Register ("mnomode_switch")]
		public global::System.Collections.Generic.IList<string>? MnomodeSwitch {
			// Reads the String[] field mnomode_switch.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("mnomode_switch.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in mnomode_switch.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("mnomode_switch.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_app_name
		/// </java-name>
		[Register ("prjmode_app_name")]
		public global::System.Collections.Generic.IList<string>? PrjmodeAppName {
			// prjmode_app_name is a String[], while prjmode_app_names below is a java.util.List.
			// The two are separate Java fields.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_app_name.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_app_name.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_app_name.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_app_names
		/// </java-name>
		[Register ("prjmode_app_names")]
		public global::System.Collections.IList? PrjmodeAppNames {
			// The field type is java.util.List, so the value goes through JavaList and comes back
			// as a non-generic IList.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_app_names.Ljava/util/List;", this);
				// JavaList.FromJniHandle takes over the local reference. A null field gives null.
				return global::Android.Runtime.JavaList.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// JavaList.ToLocalJniHandle produces a local handle to a java.util.List for the
				// field.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_app_names.Ljava/util/List;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_closingdate
		/// </java-name>
		[Register ("prjmode_closingdate")]
		public global::System.Collections.Generic.IList<string>? PrjmodeClosingdate {
			// Reads the String[] field prjmode_closingdate.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_closingdate.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_closingdate.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_closingdate.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_company_name
		/// </java-name>
		[Register ("prjmode_company_name")]
		public global::System.Collections.Generic.IList<string>? PrjmodeCompanyName {
			// Array-typed company-name field, distinct from the List-typed prjmode_company_names.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_company_name.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_company_name.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_company_name.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_company_names
		/// </java-name>
		[Register ("prjmode_company_names")]
		public global::System.Collections.IList? PrjmodeCompanyNames {
			// A java.util.List field read through JavaList, like prjmode_app_names.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_company_names.Ljava/util/List;", this);
				return global::Android.Runtime.JavaList.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list to a java.util.List handle and stores it.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_company_names.Ljava/util/List;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_packagename
		/// </java-name>
		[Register ("prjmode_packagename")]
		public global::System.Collections.Generic.IList<string>? PrjmodePackagename {
			// Reads the String[] field prjmode_packagename.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_packagename.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_packagename.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_packagename.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_packagenames
		/// </java-name>
		[Register ("prjmode_packagenames")]
		public global::System.Collections.IList? PrjmodePackagenames {
			// A java.util.List field, in contrast to the String[] prjmode_packagename.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_packagenames.Ljava/util/List;", this);
				return global::Android.Runtime.JavaList.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list to a java.util.List handle and stores it.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_packagenames.Ljava/util/List;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_startdate
		/// </java-name>
		[Register ("prjmode_startdate")]
		public global::System.Collections.Generic.IList<string>? PrjmodeStartdate {
			// Reads the String[] field prjmode_startdate.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_startdate.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_startdate.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_startdate.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_switch
		/// </java-name>
		[Register ("prjmode_switch")]
		public global::System.Collections.Generic.IList<string>? PrjmodeSwitch {
			// Reads the String[] field prjmode_switch.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_switch.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_switch.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_switch.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_templatetype
		/// </java-name>
		[Register ("prjmode_templatetype")]
		public string? PrjmodeTemplatetype {
			// prjmode_templatetype is a single String field, read without going through any Java
			// method.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_templatetype.Ljava/lang/String;", this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the new value into a local Java string and assigns it to
				// prjmode_templatetype.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_templatetype.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// prjmode_version
		/// </java-name>
		[Register ("prjmode_version")]
		public global::System.Collections.Generic.IList<string>? PrjmodeVersion {
			// Reads the String[] field prjmode_version.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("prjmode_version.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in prjmode_version.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("prjmode_version.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// product_type
		/// </java-name>
		[Register ("product_type")]
		public global::System.Collections.Generic.IList<string>? ProductType {
			// Reads the String[] field product_type.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("product_type.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in product_type.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("product_type.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <java-name>
		/// tfmode_switch
		/// </java-name>
		[Register ("tfmode_switch")]
		public global::System.Collections.Generic.IList<string>? TfmodeSwitch {
			// Reads the String[] field tfmode_switch.
			get {
				var __v = _members.InstanceFields.GetObjectValue ("tfmode_switch.[Ljava/lang/String;", this);
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the list and stores it in tfmode_switch.
				IntPtr native_value = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("tfmode_switch.[Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Hides the base member with new and returns this class's JNI class handle from the shared
		/// member table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Avoid file/type case-sensitive conflicts on Windows")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Java.Lang.Object this class's member table, so lookups it makes
			// resolve against com/talretia/lisence/ModeAuthFileResult.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Gives the base object the JNI class handle for this class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			// Gives the base object the managed type that matches that Java class.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer decides whether the new peer takes ownership of
		/// javaReference.
		/// </summary>
		protected ModeAuthFileResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Maps to the Java no-argument constructor. The empty connector means Java has no managed
		/// callback to reach here.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe ModeAuthFileResult () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer is already attached, creation stops so that a second Java object is
			// not made.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() means a managed subclass gets an instance of its own Java class
			// rather than this one.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Attaches the new object to this peer and releases the local reference returned by
			// the creation step.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java ()V constructor only after the handle is set, so the peer already
			// exists if that constructor calls back into overridden methods.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Single static table for this Java class. Every method, field and constructor above looks
		/// up its target here by its "name.signature" string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/ModeAuthFileResult", typeof (ModeAuthFileResult));
	}
}
