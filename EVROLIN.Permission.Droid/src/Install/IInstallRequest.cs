/*
 * Binds the Java interface InstallRequest as a chainable request. File, OnDenied, OnGranted and
 * Rationale each return an IInstallRequest, so a caller can set them in one expression and end
 * with Start, which returns void and closes the chain. Every parameter and result is marked
 * nullable.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Install {

	/// <summary>
	/// Request to install a package file.
	/// </summary>
	[Register ("com/selrania/permission/install/InstallRequest", "", "Com.Selrania.Permission.Install.IInstallRequestInvoker")]
	public partial interface IInstallRequest : IJavaObject, IJavaPeerable {

		/// <summary>
		/// Takes the package as a Java.IO.File rather than a path string.
		/// </summary>
		[Register ("file", "(Ljava/io/File;)Lcom/selrania/permission/install/InstallRequest;", "GetFile_Ljava_io_File_Handler:Com.Selrania.Permission.Install.IInstallRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Install.IInstallRequest? File (global::Java.IO.File? p0);

		/// <summary>
		/// OnDenied and OnGranted both take an IAction, the shared action type in
		/// Com.Selrania.Permission.
		/// </summary>
		[Register ("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/install/InstallRequest;", "GetOnDenied_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Install.IInstallRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Install.IInstallRequest? OnDenied (global::Com.Selrania.Permission.IAction? p0);

		[Register ("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/install/InstallRequest;", "GetOnGranted_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Install.IInstallRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Install.IInstallRequest? OnGranted (global::Com.Selrania.Permission.IAction? p0);

		/// <summary>
		/// Takes an IRationale from the same shared package.
		/// </summary>
		[Register ("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/install/InstallRequest;", "GetRationale_Lcom_selrania_permission_Rationale_Handler:Com.Selrania.Permission.Install.IInstallRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Install.IInstallRequest? Rationale (global::Com.Selrania.Permission.IRationale? p0);

		/// <summary>
		/// Has the signature ()V: no arguments and no result.
		/// </summary>
		[Register ("start", "()V", "GetStartHandler:Com.Selrania.Permission.Install.IInstallRequestInvoker, EVROLIN.Permission.Droid")]
		void Start ();
	}
}
