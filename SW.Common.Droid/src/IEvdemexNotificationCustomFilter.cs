using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// The app's own notification filter (EvdemexNotificationConfig.NotificationCustomFilter).
	/// </summary>
	[Register ("com/evdemex/sdk/EvdemexNotificationCustomFilter", "", "")]
	public partial interface IEvdemexNotificationCustomFilter : IJavaObject, IJavaPeerable {
	}
}
