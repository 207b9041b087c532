using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evdemex.Sdk {

	/// <summary>
	/// Decides which push notifications are shown (EvdemexNotificationConfig.NotificationFilter).
	/// </summary>
	[Register ("com/evdemex/sdk/EvdemexNotificationFilter", "", "")]
	public partial interface IEvdemexNotificationFilter : IJavaObject, IJavaPeerable {
	}
}
