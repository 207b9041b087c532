/*
 * Binds a Java options type whose two permission overloads each return a PermissionRequest and
 * whose setting call returns a SettingRequest.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Runtime.Option {

	/// <summary>
	/// Runtime permission options: ask for permissions or open the app's settings page.
	/// </summary>
	[Register ("com/selrania/permission/runtime/option/RuntimeOption", "", "Com.Selrania.Permission.Runtime.Option.IRuntimeOptionInvoker")]
	public partial interface IRuntimeOption : IJavaObject, IJavaPeerable {

		[Register ("permission", "([Ljava/lang/String;)Lcom/selrania/permission/runtime/PermissionRequest;", "GetPermission_arrayLjava_lang_String_Handler:Com.Selrania.Permission.Runtime.Option.IRuntimeOptionInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Runtime.IPermissionRequest? Permission (params string? []? p0);

		/// <summary>
		/// Both overloads use params. Permission("a", "b") or a single string[] binds to the
		/// String[] overload with p0 = ["a", "b"]. Permission(new[]{"a"}, new[]{"b"}) binds here
		/// with p0 = [["a"], ["b"]], which matches the nested String array in the JNI signature.
		/// </summary>
		[Register ("permission", "([[Ljava/lang/String;)Lcom/selrania/permission/runtime/PermissionRequest;", "GetPermission_arrayarrayLjava_lang_String_Handler:Com.Selrania.Permission.Runtime.Option.IRuntimeOptionInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Runtime.IPermissionRequest? Permission (params string? [][]? p0);

		[Register ("setting", "()Lcom/selrania/permission/runtime/setting/SettingRequest;", "GetSettingHandler:Com.Selrania.Permission.Runtime.Option.IRuntimeOptionInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Runtime.Setting.ISettingRequest? Setting ();
	}
}
