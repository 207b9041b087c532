/*
 * Handles taps on notification actions. The intent action carries a command and a notification id
 * separated by '|'. The command decides whether to launch the app or open the intent's data URI,
 * and the notification with that id is then cancelled. A broadcast to close system dialogs is sent
 * before either.
 */
using Android.App;
using Android.Content;
using Android.Net;
using System;

namespace BrasaRex.Droid.Services
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class NotificationActionReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {

            // The expected format is COMMAND|ID: OPEN_APP|42 launches the app and then cancels
            // notification 42 through int.Parse on the second part.
            string[] ActionAll = intent.Action.Split('|');

            var notificationManager = NotificationManager.FromContext(Application.Context);
            var launchIntent = context.PackageManager.GetLaunchIntentForPackage("com.dalviro.syrorel");
            // NewTask is needed to start an activity from a receiver context; ClearTop and
            // SingleTop bring an existing instance forward instead of stacking a new one.
            launchIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);

            context.SendBroadcast(new Intent("android.intent.action.CLOSE_SYSTEM_DIALOGS"));

            switch (ActionAll[0])
            {
                case "OPEN_APP": // Do Open App Action

                    context.StartActivity(launchIntent);

                    break;
                case "OPEN_URL_AND_DEEPLINK": // Open url open

                    Intent urlIntent = new Intent();


                    try
                    {
                        // The URL comes from the intent's Data, not from the action string;
                        // failures to parse it or start the viewer are ignored.
                        urlIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(intent.Data.ToString()));

                        urlIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);

                        context.StartActivity(urlIntent);
                    }
                    catch (Exception ex)
                    {
                        ;
                    }
                    break;
                case "DEFAULT": // Open App Default

                    context.StartActivity(launchIntent);

                    break;
                default:
                    break;
            }

            notificationManager.Cancel(int.Parse(ActionAll[1]));
        }
    }
}
