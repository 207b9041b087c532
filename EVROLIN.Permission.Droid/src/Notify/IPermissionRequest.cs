/*
 * Binds the Java interface notify/PermissionRequest with the same chainable shape as
 * InstallRequest, except that it has no file setter. OnDenied, OnGranted and Rationale each return
 * an IPermissionRequest, and Start, which returns void, ends the chain.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Notify {

	/// <summary>
	/// Request for the notification permission.
	/// </summary>
	[Register ("com/selrania/permission/notify/PermissionRequest", "", "Com.Selrania.Permission.Notify.IPermissionRequestInvoker")]
	public partial interface IPermissionRequest : IJavaObject, IJavaPeerable {

		/// <summary>
		/// The method names match those in IInstallRequest, but these are separate Java methods
		/// whose signatures return notify/PermissionRequest. Each Register string names this
		/// interface's own invoker.
		/// </summary>
		[Register ("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/PermissionRequest;", "GetOnDenied_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Notify.IPermissionRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Notify.IPermissionRequest? OnDenied (global::Com.Selrania.Permission.IAction? p0);

		[Register ("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/notify/PermissionRequest;", "GetOnGranted_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Notify.IPermissionRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Notify.IPermissionRequest? OnGranted (global::Com.Selrania.Permission.IAction? p0);

		/// <summary>
		/// Takes the shared IRationale type, which is the same one IInstallRequest uses.
		/// </summary>
		[Register ("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/notify/PermissionRequest;", "GetRationale_Lcom_selrania_permission_Rationale_Handler:Com.Selrania.Permission.Notify.IPermissionRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Notify.IPermissionRequest? Rationale (global::Com.Selrania.Permission.IRationale? p0);

		[Register ("start", "()V", "GetStartHandler:Com.Selrania.Permission.Notify.IPermissionRequestInvoker, EVROLIN.Permission.Droid")]
		void Start ();
	}
}
