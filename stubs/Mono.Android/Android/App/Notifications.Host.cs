// Stand-in for the Android host (Mono.Android): android.app's NotificationManager, NotificationChannel,
// Notification and PendingIntent. The host has no status bar: the posted notifications and channels
// are kept here for the host to show, and a PendingIntent holds what it would start.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
	public enum NotificationImportance
	{
		None = 0,
		Min = 1,
		Low = 2,
		Default = 3,
		High = 4,
		Max = 5,
	}

	[Flags]
	public enum NotificationDefaults
	{
		Sound = 1,
		Vibrate = 2,
		Lights = 4,
		All = -1,
	}

	public enum NotificationPriority
	{
		Min = -2,
		Low = -1,
		Default = 0,
		High = 1,
		Max = 2,
	}

	[Flags]
	public enum PendingIntentFlags
	{
		OneShot = 0x40000000,
		NoCreate = 0x20000000,
		CancelCurrent = 0x10000000,
		UpdateCurrent = 0x08000000,
		Immutable = 0x04000000,
	}

	public partial class NotificationChannel
	{
		public NotificationChannel (string id, string name, NotificationImportance importance)
		{
			Id = id;
			Name = name;
			Importance = importance;
		}

		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
		public bool Lights { get; private set; }
		public bool Vibration { get; private set; }
		public bool ShowBadge { get; private set; } = true;

		public void EnableLights (bool lights) => Lights = lights;

		public void EnableVibration (bool vibration) => Vibration = vibration;

		public void SetShowBadge (bool showBadge) => ShowBadge = showBadge;
	}

	/// <summary>A posted notification, as NotificationCompat.Builder builds it.</summary>
	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; set; }
		public int SmallIcon { get; set; }
		public int Color { get; set; }
		public string Ticker { get; set; }
		public string Title { get; set; }
		public string Text { get; set; }
		public string SubText { get; set; }
		public bool AutoCancel { get; set; }
		public PendingIntent ContentIntent { get; set; }
		public IList<KeyValuePair<string, PendingIntent>> Actions { get; } = new List<KeyValuePair<string, PendingIntent>> ();
	}

	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Host = new NotificationManager ();
		readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel> ();
		readonly Dictionary<int, Notification> posted = new Dictionary<int, Notification> ();

		NotificationManager ()
		{
		}

		/// <summary>
		/// The context is ignored: every caller gets the one shared Host, which also holds every
		/// channel and notification posted.
		/// </summary>
		public static NotificationManager FromContext (Context context) => Host;

		/// <summary>The notifications posted and not cancelled, by id (for the host to show).</summary>
		public IDictionary<int, Notification> Posted { get { lock (posted) return new Dictionary<int, Notification> (posted); } }

		/// <summary>
		/// Replaces a channel of the same id whole, whereas Android keeps an existing channel and
		/// updates little more than its name and description.
		/// </summary>
		public void CreateNotificationChannel (NotificationChannel channel) { lock (channels) channels [channel.Id] = channel; }

		public void Notify (int id, Notification notification) { lock (posted) posted [id] = notification; }

		public void Cancel (int id) { lock (posted) posted.Remove (id); }
	}

	public sealed partial class PendingIntent
	{
		PendingIntent (Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
		{
			Context = context;
			RequestCode = requestCode;
			Intent = intent;
			Flags = flags;
			IsBroadcast = broadcast;
		}

		public Context Context { get; }
		public int RequestCode { get; }
		public Intent Intent { get; }
		public PendingIntentFlags Flags { get; }
		public bool IsBroadcast { get; }

		/// <summary>
		/// Always a new object that only stores the flags; Android returns null here for NoCreate
		/// when no such intent is pending.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (context, requestCode, intent, flags, false);

		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (context, requestCode, intent, flags, true);
	}
}
