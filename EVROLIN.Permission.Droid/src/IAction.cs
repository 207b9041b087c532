using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission {

	/// <summary>
	/// Callback a request runs with the permissions granted or denied (Java Action); requests take it in OnGranted/OnDenied.
	/// </summary>
	[Register ("com/selrania/permission/Action", "", "")]
	public partial interface IAction : IJavaObject, IJavaPeerable {
	}
}
