// Stand-in for Xamarin.AndroidX.Core (androidx.core.app.NotificationCompat): a notification is built as
// plain data for the host's NotificationManager.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace AndroidX.Core.App
{
	public class NotificationCompat : Java.Lang.Object
	{
		public abstract class Style : Java.Lang.Object
		{
			internal abstract void Apply (Notification notification);
		}

		public class BigTextStyle : Style
		{
			string bigText;

			public BigTextStyle BigText (string cs) { bigText = cs; return this; }

			/// <summary>
			/// On Android the big text shows only when the notification is expanded. Here it
			/// overwrites the content text, which stays only when BigText was never given or was
			/// null.
			/// </summary>
			internal override void Apply (Notification notification) => notification.Text = bigText ?? notification.Text;
		}

		public class BigPictureStyle : Style
		{
			string summary;

			/// <summary>
			/// The bitmap is dropped; only the summary text reaches the notification.
			/// </summary>
			public BigPictureStyle BigPicture (Bitmap b) => this;

			public BigPictureStyle SetSummaryText (string cs) { summary = cs; return this; }

			internal override void Apply (Notification notification) => notification.SubText = summary ?? notification.SubText;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();
			Style style;

			public Builder (Context context, string channelId)
			{
				n.ChannelId = channelId;
			}

			public Builder SetSmallIcon (int icon) { n.SmallIcon = icon; return this; }
			public Builder SetColor (int argb) { n.Color = argb; return this; }
			public Builder SetTicker (string tickerText) { n.Ticker = tickerText; return this; }
			public Builder SetContentTitle (string title) { n.Title = title; return this; }
			public Builder SetContentText (string text) { n.Text = text; return this; }
			public Builder SetSubText (string text) { n.SubText = text; return this; }
			public Builder SetAutoCancel (bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			/// <summary>
			/// The sound, defaults, priority, large icon and only-alert-once settings are all
			/// ignored, so the Notification never carries them.
			/// </summary>
			public Builder SetOnlyAlertOnce (bool onlyAlertOnce) => this;
			public Builder SetSound (Android.Net.Uri sound) => this;
			public Builder SetDefaults (int defaults) => this;
			public Builder SetPriority (int pri) => this;
			public Builder SetLargeIcon (Bitmap icon) => this;
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetStyle (Style style) { this.style = style; return this; }
			public Builder AddAction (int icon, string title, PendingIntent intent) { n.Actions.Add (new System.Collections.Generic.KeyValuePair<string, PendingIntent> (title, intent)); return this; }

			public Notification Build ()
			{
				style?.Apply (n);
				return n;
			}
		}
	}
}
