using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission {

	/// <summary>
	/// Explains a permission to the user before it is asked again (Java Rationale); requests take it in Rationale().
	/// </summary>
	[Register ("com/selrania/permission/Rationale", "", "")]
	public partial interface IRationale : IJavaObject, IJavaPeerable {
	}
}
