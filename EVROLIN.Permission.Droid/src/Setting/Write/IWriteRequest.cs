/*
 * Binds a Java write-settings request type. Its onDenied, onGranted and rationale setters each
 * return the request for chaining, and start takes and returns nothing.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Setting.Write {

	/// <summary>
	/// Request to write system settings (LWriteRequest, MWriteRequest).
	/// </summary>
	[Register ("com/selrania/permission/setting/write/WriteRequest", "", "")]
	public partial interface IWriteRequest : IJavaObject, IJavaPeerable {

		/// <summary>
		/// Unlike the overlay and runtime-option bindings, every Register in this interface leaves
		/// its connector string empty. No invoker type or handler method is named for the runtime
		/// to route Java calls into a managed implementation.
		/// </summary>
		[Register ("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
		global::Com.Selrania.Permission.Setting.Write.IWriteRequest? OnDenied (global::Com.Selrania.Permission.IAction? p0);

		[Register ("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
		global::Com.Selrania.Permission.Setting.Write.IWriteRequest? OnGranted (global::Com.Selrania.Permission.IAction? p0);

		[Register ("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
		global::Com.Selrania.Permission.Setting.Write.IWriteRequest? Rationale (global::Com.Selrania.Permission.IRationale? p0);

		[Register ("start", "()V", "")]
		void Start ();
	}
}
