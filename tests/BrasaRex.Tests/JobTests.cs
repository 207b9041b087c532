// One short test a job, each from the program's real start (Host) on a data folder of its own.
using System;
using System.Linq;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class JobTests : IDisposable
    {
        readonly Phone phone = new Phone();

        public void Dispose() => phone.Dispose();

        [Fact]
        public void FirstStart_ShowsWalkthrough_AndItsStartButtonLeadsToLogin()
        {
            phone.Start();
            Assert.Equal("WalkthroughPage", phone.Top.GetType().Name);
            phone.Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            Assert.Equal("LoginPage", phone.Top.GetType().Name);
        }

        [Fact]
        public void SecondStart_OnTheSameData_GoesStraightToLogin()
        {
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Start();
            Assert.Equal("LoginPage", phone.Top.GetType().Name);
        }

        // Each button has its own handler; a name without a LoginResources key is the view's x:Name.
        [Theory]
        [InlineData("NewRegisterButtonFrame", "TermandConditionsPage")]
        [InlineData("LoginFrame", "LoginCustIdPage")]
        [InlineData("RequestAndLoginTempPasswordLabelButton", "RequestAndLoginTempPasswordPage")]
        [InlineData("HelpsButton", "HelpsPage")]
        [InlineData("login_button_contact", "ContactUsPage")]
        [InlineData("login_button_location", "LocateUsPage")]
        [InlineData("login_button_privileges", "PrivilegePage")]
        [InlineData("login_button_fxrates", "ExchangeRatePage")]
        [InlineData("LanguageButton", "login_language_select_language")]
        public void LoginPage_ButtonsOpenTheirPages(string button, string opens)
        {
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Tap(LoginText(button) ?? button);
            var sheet = phone.Alerts.OfType<ActionSheetArguments>().LastOrDefault();
            Assert.Equal(LoginText(opens) ?? opens, sheet?.Title ?? phone.Top.GetType().Name);
        }

        static string LoginText(string key) => Phone.Res("LoginResources", key);

        [Fact]
        public void SignIn_WithNoServerAnswering_EndsInTheNetworkErrorAlert()
        {
            // From a start on the login page: after the walkthrough in the same run the app's own start-up
            // requests (each retried 5 x 5 times while no key comes) hold the key lock for half a minute.
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Start().Tap("LoginFrame");
            phone.Type(Phone.Res("LoginResources", "login_entry_username_placeholder"), "1234567890");
            phone.Type(Phone.Res("LoginResources", "login_entry_password_placeholder"), "Passw0rd1");
            phone.Tap("btnLogin");
            phone.Host.RunUntil(() => phone.Alerts.Count > 0, 20000);

            var alert = Assert.IsType<AlertArguments>(Assert.Single(phone.Alerts));
            Assert.Equal(Phone.Res("StringResources", "error_title"), alert.Title);
            Assert.StartsWith(Phone.Res("StringResources", "error_message_network"), alert.Message);
            Assert.Equal("LoginCustIdPage", phone.Top.GetType().Name);
        }

        [Fact]
        public void LoginPage_ShowsTheServersAnnouncementInAPopup()
        {
            // The bank's store holds an announcement; the landing-page service hands it to the login page.
            phone.WithBank().Bank.Bank.Data["announcement"] = new Newtonsoft.Json.Linq.JObject { ["AnnounceID"] = 7, ["AnnounceType"] = 1, ["AnnounceHeaderEN"] = "Maintenance", ["AnnounceHeaderTH"] = "Maintenance" };
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Host.RunUntil(() => PopupNavigation.Instance.PopupStack.Count > 0, 20000);

            var popup = Assert.Single(PopupNavigation.Instance.PopupStack);
            Assert.Equal("SystemAnnouncementPopup", popup.GetType().Name);
            Assert.Equal("Maintenance", popup.FindByName<Label>("lblTitle").Text);
        }

        [Fact]
        public void DeepLink_MakeAPay_OpensTheMakeAPayWaitingPageWithItsToken()
        {
            phone.Start("dalviro-syrorel://map.payment?tokenId=abc");
            Assert.Equal("MakeAPayWaitingPage", phone.Top.GetType().Name);
            Assert.True(PrinoMex.Current.IsMakeAPayMode);
            Assert.Equal("abc", PrinoMex.Current.MakeAPayTokenId);
        }
    }
}
