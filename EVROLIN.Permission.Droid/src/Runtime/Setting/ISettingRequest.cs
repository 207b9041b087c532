using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Runtime.Setting {

	/// <summary>
	/// Opens the app's permission settings page with a request code (AllRequest).
	/// </summary>
	[Register ("com/selrania/permission/runtime/setting/SettingRequest", "", "Com.Selrania.Permission.Runtime.Setting.ISettingRequestInvoker")]
	public partial interface ISettingRequest : IJavaObject, IJavaPeerable {

		[Register ("start", "(I)V", "GetStart_IHandler:Com.Selrania.Permission.Runtime.Setting.ISettingRequestInvoker, EVROLIN.Permission.Droid")]
		void Start (int p0);
	}
}
