/*
 * Wraps a Java runtime-option object so managed code can pick the permissions to request or open a
 * settings request. Two Permission overloads take either a flat list of names or a list of name
 * groups. Each copies the managed array into a new Java array, calls through a method ID cached on
 * the object's runtime class, copies the Java array's contents back and frees it. Setting takes no
 * argument and returns a settings request wrapper. The constructor, Validate and Dispose manage
 * the class reference as the overlay invoker does, and the n_ methods carry calls from Java into a
 * managed implementation.
 */
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Runtime.Option {
	[global::Android.Runtime.Register ("com/selrania/permission/runtime/option/RuntimeOption", DoNotGenerateAcw=true)]
	internal class IRuntimeOptionInvoker : global::Java.Lang.Object, global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption {
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/selrania/permission/runtime/option/RuntimeOption", typeof (IRuntimeOptionInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's own class. Each method ID below is looked up on
		/// it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		public static global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption> (handle, transfer);
		}

		/// <summary>
		/// Rejects a handle whose object is not an instance of the runtime-option interface before
		/// the base constructor keeps it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (
						string.Concat (
						"Unable to convert instance of type '",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle),
						"' to type '",
						"com.selrania.permission.runtime.option.RuntimeOption",
						"'."));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Promotes the class to a global reference, because the local one from GetObjectClass ends
		/// with the current JNI frame.
		/// </summary>
		public IRuntimeOptionInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_permission_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPermission_arrayLjava_lang_String_Handler ()
		{
			if (cb_permission_arrayLjava_lang_String_ == null)
				cb_permission_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Permission_arrayLjava_lang_String_);
			return cb_permission_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string array to a managed string[] without taking over the handle,
		/// then runs the managed Permission. It then copies the managed array back into the Java
		/// array, so element changes made by the implementation reach the Java caller. A null Java
		/// array arrives as null and is not copied.
		/// </summary>
		static IntPtr n_Permission_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? []? p0 = (string? []?)global::Android.Runtime.JNIEnv.GetArray (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Permission (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_permission_arrayLjava_lang_String_;
		/// <summary>
		/// Because of params, callers can write Permission("a", "b"); that arrives as a two-element
		/// string[] and becomes a two-element Java String array. After the call the Java array is
		/// copied back into p0, so the managed array reflects any change Java made, and only then
		/// is the local array reference deleted.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Runtime.IPermissionRequest? Permission (params string? []? p0)
		{
			if (id_permission_arrayLjava_lang_String_ == IntPtr.Zero)
				id_permission_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "permission", "([Ljava/lang/String;)Lcom/selrania/permission/runtime/PermissionRequest;");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			global::Com.Selrania.Permission.Runtime.IPermissionRequest? __ret;
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			__ret = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.IPermissionRequest> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_permission_arrayLjava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			// With a null p0 there is no Java array to copy from or free.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		static Delegate? cb_permission_arrayarrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPermission_arrayarrayLjava_lang_String_Handler ()
		{
			if (cb_permission_arrayarrayLjava_lang_String_ == null)
				cb_permission_arrayarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Permission_arrayarrayLjava_lang_String_);
			return cb_permission_arrayarrayLjava_lang_String_;
		}

		/// <summary>
		/// Same as the flat overload, except each element of the Java array is itself a string
		/// array, so the managed type is string[][].
		/// </summary>
		static IntPtr n_Permission_arrayarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? [][]? p0 = (string? [][]?)global::Android.Runtime.JNIEnv.GetArray (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string []));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Permission (p0));
			if (p0 != null)
				JNIEnv.CopyArray<string? []> (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_permission_arrayarrayLjava_lang_String_;
		/// <summary>
		/// Permission(new[] { "a" }, new[] { "b", "c" }) builds a Java array of two String arrays,
		/// holding one and two entries. Copy-back and deletion follow the same rules as the flat
		/// overload.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Runtime.IPermissionRequest? Permission (params string? [][]? p0)
		{
			if (id_permission_arrayarrayLjava_lang_String_ == IntPtr.Zero)
				id_permission_arrayarrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "permission", "([[Ljava/lang/String;)Lcom/selrania/permission/runtime/PermissionRequest;");
			IntPtr native_p0 = JNIEnv.NewArray<string? []> (p0!);
			global::Com.Selrania.Permission.Runtime.IPermissionRequest? __ret;
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			__ret = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.IPermissionRequest> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_permission_arrayarrayLjava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			if (p0 != null) {
				JNIEnv.CopyArray<string? []> (native_p0, p0!);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		static Delegate? cb_setting;
#pragma warning disable 0169
		static Delegate GetSettingHandler ()
		{
			if (cb_setting == null)
				cb_setting = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Setting);
			return cb_setting;
		}

		/// <summary>
		/// Reverse entry for setting: it takes no arguments, and the managed result becomes a new
		/// local reference for the Java caller.
		/// </summary>
		static IntPtr n_Setting (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption __this = global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Option.IRuntimeOption> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Setting ());
		}
#pragma warning restore 0169

		IntPtr id_setting;
		/// <summary>
		/// The settings request comes back as a local reference owned by the returned wrapper; a
		/// Java null yields null.
		/// </summary>
		public unsafe global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest? Setting ()
		{
			if (id_setting == IntPtr.Zero)
				id_setting = JNIEnv.GetMethodID (class_ref, "setting", "()Lcom/selrania/permission/runtime/setting/SettingRequest;");
			return global::Java.Lang.Object.GetObject<global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_setting), JniHandleOwnership.TransferLocalRef);
		}

	}

}
