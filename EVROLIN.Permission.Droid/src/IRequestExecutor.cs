using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission {

	/// <summary>
	/// Lets a rationale go on with a request or cancel it; MWriteRequest implements it.
	/// </summary>
	[Register ("com/selrania/permission/RequestExecutor", "", "")]
	public partial interface IRequestExecutor : IJavaObject, IJavaPeerable {

		[Register ("execute", "()V", "")]
		void Execute ();

		[Register ("cancel", "()V", "")]
		void Cancel ();
	}
}
