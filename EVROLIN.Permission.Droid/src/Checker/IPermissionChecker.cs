/*
 * Binds the Java interface PermissionChecker. Its two hasPermission overloads take a Context plus
 * the permission names and return a boolean saying whether the permissions are granted.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Checker {

	/// <summary>
	/// Tells whether permissions are granted (StandardChecker, StrictChecker, DoubleChecker).
	/// </summary>
	[Register ("com/selrania/permission/checker/PermissionChecker", "", "Com.Selrania.Permission.Checker.IPermissionCheckerInvoker")]
	public partial interface IPermissionChecker : IJavaObject, IJavaPeerable {

		/// <summary>
		/// The array form, with signature ending in [Ljava/lang/String;)Z; params lets callers list
		/// names directly.
		/// </summary>
		[Register ("hasPermission", "(Landroid/content/Context;[Ljava/lang/String;)Z", "GetHasPermission_Landroid_content_Context_arrayLjava_lang_String_Handler:Com.Selrania.Permission.Checker.IPermissionCheckerInvoker, EVROLIN.Permission.Droid")]
		bool HasPermission (global::Android.Content.Context? p0, params string[]? p1);

		/// <summary>
		/// The java.util.List form; a managed checker must implement both overloads.
		/// </summary>
		[Register ("hasPermission", "(Landroid/content/Context;Ljava/util/List;)Z", "GetHasPermission_Landroid_content_Context_Ljava_util_List_Handler:Com.Selrania.Permission.Checker.IPermissionCheckerInvoker, EVROLIN.Permission.Droid")]
		bool HasPermission (global::Android.Content.Context? p0, global::System.Collections.Generic.IList<string?>? p1);
	}
}
