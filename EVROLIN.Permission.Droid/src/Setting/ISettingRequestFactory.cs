using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Setting {

	/// <summary>
	/// Makes the write-settings request for the running Android version (LWriteRequestFactory, MWriteRequestFactory).
	/// </summary>
	[Register ("com/selrania/permission/Setting$SettingRequestFactory", "", "")]
	public partial interface ISettingRequestFactory : IJavaObject, IJavaPeerable {

		[Register ("create", "(Lcom/selrania/permission/source/Source;)Lcom/selrania/permission/setting/write/WriteRequest;", "")]
		global::Com.Selrania.Permission.Setting.Write.IWriteRequest? Create (global::Com.Selrania.Permission.Source.Source? source);
	}
}
