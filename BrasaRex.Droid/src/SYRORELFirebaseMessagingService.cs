/*
 * Receives Firebase data messages and turns them into local notifications. OnMessageReceived reads
 * title and body from the payload. When an _sw key is present and PrinoMex reports menu 65 as a
 * circuit breaker, it unpacks an EvdemexPushMessage, writes subtitle, icon, image and button
 * fields back into the same data dictionary, and hands the message to the Evdemex SDK. On API 26
 * and above that hand-off replaces local display; otherwise SendNotification builds a notification
 * whose extras, images, link and action buttons come from that dictionary. The static requestCode
 * ties each notification id to its pending intents.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;

using AndroidX.Core.App;

using Com.Evdemex.Sdk;

using Firebase.Messaging;

using Java.Net;

using Newtonsoft.Json;

using BrasaRex.DTO.Evdemex;
using BrasaRex.Droid.Services;
using BrasaRex.Repository;
using BrasaRex.SAL;

namespace BrasaRex.Droid {
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class SYRORELFirebaseMessagingService : FirebaseMessagingService {
        const string TAG = "SYRORELFirebaseMessagingService";

        // Set from CurrentTimeMillis at the start of each SendNotification and used as the
        // notification id and as the request code of the tap intent and every button intent, so
        // the most recent notification decides its value.
        public static int requestCode { get; set; }

        public override void OnMessageReceived(RemoteMessage message) {
            try {
                // Becomes true only on the Evdemex path on API 26 and above, which is what skips
                // SendNotification.
                var EvdemexHandled = false;

                // Messages with no data entries are ignored here and produce no local
                // notification.
                if (message.Data.Count > 0) {
                    string title = string.Empty;
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    string body = string.Empty;
                    string subtitle = string.Empty;
                    string icon = string.Empty;
                    string[] buttons = new string[] { };

                    // A parse failure here is swallowed. Title and body keep whatever was read,
                    // and SendNotification still runs unless EvdemexHandled was already set.
                    try {
                        var intent = message.Data;

                        if (intent != null && intent.Count > 0) {
                            if (intent.ContainsKey("body")) {
                                body = intent["body"];
                            }
                            if (intent.ContainsKey("title")) {
                                title = intent["title"];
                            }

                            if (intent.ContainsKey("_sw")) {
                                if (PrinoMex.Current.isCircuitBreakerMenu("65")) {
                                    // The Evdemex fields are written back into message.Data, which
                                    // is the same dictionary, so SendNotification later finds the
                                    // subtitle, IconUrl, ImageUrl and buttons keys. ImageUrl may
                                    // be stored as null when there is no media.
                                    var evdemexData = JsonConvert.DeserializeObject<EvdemexPushMessage>(intent["_sw"]);
                                    if (evdemexData != null) {
                                        // Blank Evdemex fields fall back to earlier values: title
                                        // keeps the payload title, while subtitle and IconUrl get
                                        // empty strings because the local subtitle and icon are
                                        // never assigned before this point.
                                        title = string.IsNullOrWhiteSpace(evdemexData.title) ? title : evdemexData.title;
                                        intent["subtitle"] = string.IsNullOrWhiteSpace(evdemexData.subtitle) ? subtitle : evdemexData.subtitle;
                                        intent["IconUrl"] = string.IsNullOrWhiteSpace(evdemexData.icon_url) ? icon : evdemexData.icon_url;
                                        intent["ImageUrl"] = evdemexData.media?.url;
                                        intent["buttons"] = JsonConvert.SerializeObject(evdemexData.buttons);
                                    }

                                    if (intent.ContainsKey("text")) {
                                        // A blank text value sets body to the local subtitle,
                                        // which is still empty here, not to the Evdemex subtitle
                                        // written into the dictionary.
                                        body = string.IsNullOrWhiteSpace(intent["text"]) ? subtitle : intent["text"];
                                    }

                                    // On API 26 and above the Evdemex SDK shows the notification and
                                    // SendNotification is skipped. Below 26 this class builds the
                                    // notification itself.
                                    if ((int)Build.VERSION.SdkInt >= 26) {
                                        EvdemexHandled = true;
                                    }

                                    // Runs at every API level; below 26 the local notification is
                                    // still built afterwards from the updated dictionary.
                                    EvdemexPushServiceDefault.Handle(this, message.Data);
                                }
                            }
                        }
                    } catch (Exception) {

                    }

                    if (!EvdemexHandled) {
                        SendNotification(title, body, message.Data);
                    }
                }

            } catch { }
        }

        // Builds and posts one notification that opens MainActivity with the message data as
        // extras. For Evdemex messages it adds a subtitle, downloaded picture and icon, an
        // optional link target and action buttons, and it then logs a PushNotificationShowup event
        // with the title.
        private void SendNotification(string messagetitle, string messageBody, IDictionary<string, string> data) {
            try {
                requestCode = CurrentTimeMillis();

                Intent intent = new Intent(this, typeof(MainActivity));
                // With ClearTop and SingleTop, an existing MainActivity at the top of the task
                // receives this intent instead of a new instance being started.
                intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                foreach (string key in data.Keys) {
                    // Each data entry, including the Evdemex keys added in OnMessageReceived,
                    // becomes a string extra; an ImageUrl stored as null becomes a null extra.
                    intent.PutExtra(key, data[key]);
                }

                // A fresh request code for each notification keeps its pending intent separate
                // from earlier ones, and OneShot lets it fire only once.
                PendingIntent pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, PendingIntentFlags.OneShot);

                Android.Net.Uri defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                string channelId = "syrorel";
                string channelName = "SYROREL";
                string channelDescription = "Important notification";
                NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);

                /* Android 8.0 or higher needs a notification channel */
                if ((int)Build.VERSION.SdkInt >= 26) {
                    NotificationChannel oChannel = new NotificationChannel(channelId, channelName, NotificationImportance.High);
                    oChannel.Description = channelDescription;
                    oChannel.EnableLights(true);
                    oChannel.EnableVibration(true);
                    oChannel.EnableLights(true);
                    oChannel.SetShowBadge(true);
                    notificationManager.CreateNotificationChannel(oChannel);
                }

                // Below API 26 the channel id is ignored, and the priority, sound and defaults set
                // here control how the notification alerts.
                NotificationCompat.Builder mb = new NotificationCompat.Builder(this, channelId)
                    .SetSmallIcon(Resource.Drawable.icon_noti_hd)
                    .SetColor(new Color(111, 95, 94).ToArgb())
                    .SetTicker("SYROREL")
                    .SetContentTitle(messagetitle)
                    .SetContentText(messageBody)
                    .SetAutoCancel(true)
                    .SetOnlyAlertOnce(true)
                    .SetSound(defaultSoundUri)
                    .SetDefaults((int)NotificationDefaults.Vibrate | (int)NotificationDefaults.Lights)
                    .SetPriority((int)NotificationPriority.Max)
                    .SetContentIntent(pendingIntent)
                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody));

                // The Evdemex notification is posted only inside this branch. If _sw is present
                // but menu 65 is not a circuit breaker, nothing is posted, yet the event at the
                // end is still logged.
                if (data.ContainsKey("_sw")) {
                    if (PrinoMex.Current.isCircuitBreakerMenu("65")) {
                        /* For Evdemex push notifications, set the notification properties */
                        if (data.ContainsKey("subtitle")) {
                            mb.SetSubText(data["subtitle"]);
                        }

                        // The download runs on this thread before the notification is posted. Any
                        // failure, including a null ImageUrl value throwing inside the try, leaves
                        // the BigTextStyle set above.
                        if (data.ContainsKey("ImageUrl")) {
                            try {
                                var conn = (HttpURLConnection)new URL(data["ImageUrl"].ToString()).OpenConnection();
                                conn.DoInput = true;
                                conn.Connect();

                                Bitmap bImg = BitmapFactory.DecodeStream(conn.InputStream);

                                // The body becomes the summary line shown under the expanded
                                // picture.
                                NotificationCompat.BigPictureStyle bigPicture = new NotificationCompat.BigPictureStyle().BigPicture(bImg).SetSummaryText(messageBody);
                                conn.Dispose();

                                mb.SetStyle(bigPicture);
                            } catch (Exception) {

                            }
                        }
                        // An empty or unreachable IconUrl throws inside the try, and the
                        // notification is posted without a large icon.
                        if (data.ContainsKey("IconUrl")) {
                            try {
                                var conn = (HttpURLConnection)new URL(data["IconUrl"].ToString()).OpenConnection();
                                conn.DoInput = true;
                                conn.Connect();

                                Bitmap bImg = BitmapFactory.DecodeStream(conn.InputStream);
                                conn.Dispose();

                                mb.SetLargeIcon(bImg);
                            } catch (Exception) {

                            }
                        }
                        // _sd replaces the tap action with a VIEW intent for its URI, so the
                        // MainActivity intent and its extras are no longer used. This pending
                        // intent has request code 0 and no flags.
                        if (data.ContainsKey("_sd")) {
                            var uri = Android.Net.Uri.Parse(data["_sd"]);
                            intent = new Intent(Intent.ActionView, uri);
                            pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
                            mb.SetContentIntent(pendingIntent);
                        }

                        if (data.ContainsKey("buttons")) {
                            try {
                                // buttons holds the JSON written in OnMessageReceived. A parse
                                // failure, or a null list that makes the loop throw, stops adding
                                // buttons, but buttons added before the failure stay.
                                var buttonList = JsonConvert.DeserializeObject<Buttons[]>(data["buttons"]);

                                Intent intentNotification = new Intent();

                                foreach (var obj in buttonList) {
                                    switch (obj.action_type) {
                                        case "open_app":
                                            // Each action string carries this notification's
                                            // requestCode after a bar.
                                            intentNotification = new Intent(this, typeof(NotificationActionReceiver)).SetAction($"OPEN_APP|{requestCode}");
                                            break;
                                        case "open_url":
                                            intentNotification = new Intent(this, typeof(NotificationActionReceiver)).SetAction($"OPEN_URL_AND_DEEPLINK|{requestCode}").SetData(Android.Net.Uri.Parse(obj.action));
                                            break;
                                        case "dismiss":
                                            intentNotification = new Intent(this, typeof(NotificationActionReceiver)).SetAction($"DISMISS|{requestCode}");
                                            break;
                                        default:
                                            intentNotification = new Intent(this, typeof(NotificationActionReceiver)).SetAction($"DEFAULT{requestCode}");
                                            break;
                                    }

                                    // Every button uses the same request code. Android treats
                                    // pending intents with the same action, data, component and
                                    // request code as one, so buttons differ only through their
                                    // action strings and data.
                                    var pIntent = PendingIntent.GetBroadcast(this, requestCode, intentNotification, PendingIntentFlags.OneShot);
                                    mb.AddAction(0, obj.title, pIntent);
                                }
                            } catch (Exception) {

                            }
                        }

                        var notification = mb.Build();
                        notificationManager.Notify(requestCode, notification);

                    }
                } else {/* For non Evdemex push, show the notification like usual */

                    var notification = mb.Build();
                    notificationManager.Notify(requestCode, notification);
                }

                // Reached after either branch, including when nothing was posted, but skipped if
                // any earlier unguarded step throws.
                PrinoMex.Current.PostEvent("PushNotification", "PushNotificationShowup", messagetitle);
            } catch (Exception) {
            }
        }

        /* Get the current unix time ( JavaScript = new Date().getTime() ) */
        private static readonly DateTime Jan1st1970 = new DateTime
            (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Elapsed milliseconds since the Unix epoch wrap modulo int.MaxValue, so the result stays
        // between 0 and 2,147,483,646. For example, 2,147,483,650 ms gives 3.
        public static int CurrentTimeMillis() {
            return (int)((long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds % int.MaxValue);
        }
    }
}
