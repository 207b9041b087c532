using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Runtime {

	/// <summary>
	/// Request for runtime permissions, as IRuntimeOption.Permission returns it.
	/// </summary>
	[Register ("com/selrania/permission/runtime/PermissionRequest", "", "")]
	public partial interface IPermissionRequest : IJavaObject, IJavaPeerable {
	}
}
