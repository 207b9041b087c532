// Stand-in for the Android host (Mono.Android): android.media's RingtoneManager and MediaScannerConnection.
// The host plays no sound and keeps no media index.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.Media
{
	public enum RingtoneType
	{
		Ringtone = 1,
		Notification = 2,
		Alarm = 4,
	}

	public class RingtoneManager : Java.Lang.Object
	{
		public static Android.Net.Uri GetDefaultUri (RingtoneType type)
			=> Android.Net.Uri.Parse ("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type == RingtoneType.Alarm ? "alarm_alert" : "ringtone"));
	}

	public class MediaScannerConnection : Java.Lang.Object
	{
		public interface IOnScanCompletedListener
		{
		}

		/// <summary>This host keeps no media index: a new file is seen where it is, and there is nothing to update.</summary>
		public static void ScanFile (Android.Content.Context context, string [] paths, string [] mimeTypes, IOnScanCompletedListener callback) { }
	}
}
