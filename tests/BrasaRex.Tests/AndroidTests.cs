// The Android-only jobs, from the real start: a push notification that Firebase hands to 007's messaging
// service, shown by the phone and tapped; and the steps that call a Java SDK (face liveness, ID-card OCR), which
// stop at their binding's JNI call on this host while the app stays usable.
using System.Collections.Generic;
using System.Linq;
using BrasaRex.SAL;
using BrasaRex.Views.OpenAccOnline.New;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace BrasaRex.Tests
{
    public class AndroidTests : System.IDisposable
    {
        readonly Phone phone = new Phone();
        readonly List<string> notices = new List<string>();

        public void Dispose()
        {
            // The phone's notification shade outlives the app; this phone's notifications go with it.
            if (phone.Host != null)
                foreach (var n in phone.Host.Notifications)
                    Android.App.NotificationManager.FromContext(Android.App.Application.Context).Cancel(n.Key);
            phone.Dispose();
        }

        /// <summary>Firebase delivers the message; the phone shows the notification that 007 posts.</summary>
        Android.App.Notification Push(params (string key, string value) [] data)
        {
            int before = phone.Host.Notifications.Count;
            phone.Host.Push(data.ToDictionary(d => d.key, d => d.value));
            phone.Until(() => phone.Host.Notifications.Count > before);
            return phone.Host.Notifications [0].Value;
        }

        void SignedIn()
        {
            phone.WithBank().SignIn();
            while (PopupNavigation.Instance.PopupStack.Count > 0)   // the overview's first-time coach marks
                phone.Tap(Phone.Res("StringResources", "button_ok"));
        }

        [Fact]
        public void Push_Notifications22_SignedIn_TapOpensTheNotificationsTab()
        {
            SignedIn();
            var shown = Push(("title", "Your statement is ready"), ("body", "March e-statement"), ("noti-type", "22"));
            Assert.Equal(("Your statement is ready", "March e-statement"), (shown.Title, shown.Text));
            Assert.False(phone.OnScreen("lbl_NotificationTitle"));

            phone.Host.TapNotification();
            phone.Until(() => phone.OnScreen("lbl_NotificationTitle"));
            Assert.Equal("MainPage", phone.Top.GetType().Name);
            Assert.Empty(phone.Host.Notifications);   // auto-cancel
        }

        [Fact]
        public void Push_NotificationDetail5_TappedBeforeThePinSignIn_OpensTheDetailOnceSignedIn()
        {
            phone.WithBank().SignIn();
            phone.Start();   // a later start: the returning user's PIN sign-in
            Assert.Equal("LoginReturningPage", phone.Top.GetType().Name);
            Push(("title", "A new offer"), ("body", "See the offer"), ("noti-type", "5"), ("push-service", "{\"push-go-to\":\"2\",\"push-noti-id\":\"41\"}"));

            phone.Host.TapNotification();
            phone.Host.RunUntilIdle();
            Assert.Equal("LoginReturningPage", phone.Top.GetType().Name);   // it waits for the sign-in
            phone.Tap("LoginViaPINButton");
            phone.Until(() => phone.OnScreen("OTPBox1.numPad.Button1"));
            foreach (char digit in "135790")
                phone.Tap("OTPBox1.numPad.Button" + digit);
            phone.Until(() => phone.Top.GetType().Name == "NotificationDetailPage", 30000);
        }

        [Fact]
        public void Push_IgnoredPayloads_NoDataPostsNothing_AnUnknownTypeOpensNothing()
        {
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Host.Push(new Dictionary<string, string>());
            phone.Host.RunUntilIdle();
            Assert.Empty(phone.Host.Notifications);

            var shown = Push(("body", "Hello"), ("noti-type", "99"));
            Assert.Equal("", shown.Title);
            string before = phone.Host.Screen.Render();
            phone.Host.TapNotification();
            phone.Host.RunUntilIdle();
            Assert.Equal("99", PushNotificationInfo.Current.NotificationType);   // MainActivity read it; nothing takes it
            Assert.Equal("LoginPage", phone.Top.GetType().Name);
            Assert.Equal(before.Replace("== notification ==\n  text: Hello\n", ""), phone.Host.Screen.Render());
        }

        /// <summary>The open-account pages for a new customer (before sign-in), opened as their callers open them.</summary>
        void AtOpenAccountPage(System.Func<Page> page)
        {
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Host.Notice += notices.Add;
            phone.Host.Grant("Camera");
            phone.Top.Navigation.PushAsync(page());
            phone.Host.RunUntilIdle();
        }

        [Fact]
        public void FaceLiveness_Selfie_StopsAtTheLivenessSdksJavaCall_AndBackLeavesThePage()
        {
            AtOpenAccountPage(() => new JHWSelfiePage());
            phone.Tap(Phone.Res("StringResources", "button_NEXT"));

            Assert.Contains(notices, n => n.Contains("cn/lorvezo/libproject/LorvezoFaceClient"));
            Assert.IsType<JHWSelfiePage>(phone.Top);
            phone.Tap("buttonLayout");
            Assert.Equal("LoginPage", phone.Top.GetType().Name);
        }

        [Fact]
        public void IdCardOcr_Steps_StopsAtTheOcrSdksJavaCall_AndThePagesCancelStillAsks()
        {
            AtOpenAccountPage(() => new JHWStepsPage());
            phone.Tap("NextButton");

            Assert.Contains(notices, n => n.Contains("Com.Talretia.Passportreader.Sdk.OCRClient"));
            Assert.IsType<JHWStepsPage>(phone.Top);
            phone.Tap("BackButton");   // the page's back is its cancel, which asks first
            var ask = Assert.IsType<Xamarin.Forms.Internals.AlertArguments>(phone.Alerts.Last());
            Assert.Equal(Phone.Res("JHWResources", "docselect_cancel_message"), ask.Message);
        }
    }
}
