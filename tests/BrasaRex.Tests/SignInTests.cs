// From the real start through the bank's servers' stand-in: sign-in on a new device, the
// returning PIN sign-in, the overview, an account's detail and statement, and sign-out.
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class SignInTests : System.IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        [Fact]
        public void NewDevice_SignsIn_BindsTheDevice_AndShowsTheOverviewWithTheStoresBalance()
        {
            phone.SignIn();

            Assert.Equal("MainPage", phone.Top.GetType().Name);
            Assert.True(phone.OnScreen("50,000.00"), phone.Host.Screen.Render());
            var device = Assert.Single(phone.Bank.Bank.Customer("1000000001")["Devices"]);
            Assert.Equal((string)device["Guid"], BrasaRex.SAL.SyrorelIdentity.Current.MyDeviceGuid);
        }

        [Fact]
        public void CustomerIdSignIn_WithAWrongPassword_ShowsTheBanksMessage_AndStaysOnThePage()
        {
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Tap("LoginFrame");
            phone.Type(Phone.Res("LoginResources", "login_entry_username_placeholder"), "1000000001");
            phone.Type(Phone.Res("LoginResources", "login_entry_password_placeholder"), "wrong");
            phone.Tap("btnLogin");
            phone.Until(() => phone.Alerts.Count > 0);

            Assert.Equal("The customer ID or password is incorrect.", Assert.IsType<AlertArguments>(phone.Alerts.Last()).Message);
            Assert.Equal("LoginCustIdPage", phone.Top.GetType().Name);
        }

        // A bank that has forgotten the session's key (restarted) answers KEY_EXPIRED: the app asks for a new key
        // and sends the sign-in again, sealed with it.
        [Fact]
        public void SignIn_AfterTheBankForgotTheSessionKey_RenewsTheKeyAndGoesOn()
        {
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Until(() => phone.Bank.Lines.Any(l => l.EndsWith("RequestKey -> key")));
            phone.Bank.Dispose();
            phone.Bank = Gateway.Gateway.Start(System.IO.Path.Combine(phone.Data, "bank"));

            phone.Tap("LoginFrame");
            phone.Type(Phone.Res("LoginResources", "login_entry_username_placeholder"), "1000000001");
            phone.Type(Phone.Res("LoginResources", "login_entry_password_placeholder"), "Passw0rd1");
            phone.Tap("btnLogin");
            phone.Until(() => phone.Top.GetType().Name == "TermandConditionsPage");

            var lines = phone.Bank.Lines;
            int expired = lines.FindIndex(l => l.Contains("KEY_EXPIRED"));
            int renewed = lines.FindIndex(expired + 1, l => l.EndsWith("RequestKey -> key"));
            Assert.True(expired >= 0 && renewed > expired, string.Join("\n", lines));
            Assert.Contains("Login.aspx AuthenUserNew -> 0000", lines.Skip(renewed));
        }

        [Fact]
        public void ReturningStart_SignsInWithThePin_AfterAWrongPinIsRefused()
        {
            phone.SignIn();
            phone.Start();
            Assert.Equal("LoginReturningPage", phone.Top.GetType().Name);

            phone.Tap("LoginViaPINButton");
            phone.Until(() => phone.OnScreen("OTPBox1.numPad.Button1"));
            phone.Keys("OTPBox1.numPad.Button", "111111");
            phone.Until(() => phone.Alerts.Count > 0);
            Assert.Equal("The PIN is incorrect (2 tries left).", Assert.IsType<AlertArguments>(phone.Alerts.Last()).Message);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));

            phone.Keys("OTPBox1.numPad.Button", "135790");
            phone.Until(() => phone.Top.GetType().Name == "MainPage", 30000);
            Assert.Equal(0, (int)phone.Bank.Bank.Customer("1000000001")["PinErrors"]);
        }

        // A thumb that taps a seventh key on the PIN pad: the pad holds six digits, so the PIN sent is the six.
        [Fact]
        public void ReturningStart_ASeventhKeyOnThePinPad_IsIgnored_AndThePinSignsIn()
        {
            phone.SignIn();
            phone.Start();
            phone.Tap("LoginViaPINButton");
            phone.Until(() => phone.OnScreen("OTPBox1.numPad.Button1"));
            phone.Keys("OTPBox1.numPad.Button", "1357901");
            phone.Until(() => phone.Top.GetType().Name == "MainPage", 30000);
            Assert.Equal(0, (int?)phone.Bank.Bank.Customer("1000000001")["PinErrors"] ?? 0);
        }

        // Fingerprint sign-in: the settings' switch makes the phone's keys and gives the bank the public
        // key; the next start offers the fingerprint over the PIN pad: a finger not enrolled is refused in the dialog,
        // the enrolled one signs in with the signature that the bank checks.
        [Fact]
        public void Fingerprint_TurnedOnInSettings_SignsInTheNextStart_AFingerNotEnrolledIsRefused()
        {
            phone.SignIn();
            phone.Tap("tabbar_more");
            var device = (Newtonsoft.Json.Linq.JObject)phone.Bank.Bank.Customer("1000000001")["Devices"][0];
            phone.Tap("[off] #2");   // Setting_menu_enable_touchid_android (masking, fingerprint, large font)
            phone.Until(() => device["PublicKey"] != null);

            phone.Start();
            phone.Tap("LoginViaPINButton");
            phone.Until(() => phone.OnScreen("== dialog \"Fingerprint\" =="));
            phone.Host.Touch(false);
            phone.Until(() => phone.OnScreen("Fingerprint not recognized. Try again."));
            Assert.Equal("ConfirmOTPNewPage", phone.Top.GetType().Name);

            phone.Host.Touch(true);
            phone.Until(() => phone.Top.GetType().Name == "MainPage", 30000);
            Assert.Contains("Login.aspx AuthenUserSignature -> 0000", phone.Bank.Lines);
        }

        [Fact]
        public void Overview_GreetsFromTheStore_ShowsItsBanners_AndOpensAllMenus()
        {
            phone.SignIn();
            var greetings = phone.Bank.Bank.List("greetings").Select(g => (string)g["EN"]);
            Assert.Contains(greetings, g => phone.OnScreen(g));
            Assert.True(phone.OnScreen("Apply") && phone.OnScreen("Invest"), phone.Host.Screen.Render());   // the overview's banners' buttons

            phone.Tap("grid_menu_all");
            phone.Until(() => phone.Top.GetType().Name == "AllMenuPage");
        }

        [Fact]
        public void MyAccounts_ListsEveryAccount_AndAnAccountsDetailShowsItsStatementFromTheStore()
        {
            phone.SignIn();
            phone.MyAccounts();
            phone.Until(() => phone.OnScreen("123-0-00001-2"));
            Assert.True(phone.OnScreen("392,500.00"), phone.Host.Screen.Render());   // the deposits' total (savings, current, fixed, D-Saving, e-Savings)

            phone.Tap("Current 120,000.00 THB 123-0-00001-2");
            phone.CloseCoachmarks();
            phone.Until(() => phone.OnScreen("Cheque deposit"));
            Assert.True(phone.OnScreen("+120,000.00"), phone.Host.Screen.Render());

            // A securities account: its market value, and a sub-account's portfolio with each symbol's unrealized profit.
            phone.MyAccounts();
            phone.Tap("Securities trading 42,225.00 THB 8011000014");
            phone.CloseCoachmarks();
            phone.Tap("Securities trading quavaria_credit_line 500,000.00 quavaria_market_value 42,225.00 quavaria_power_purchasing 520,000.00 quavaria_realized_pl +3500.00");
            phone.Until(() => phone.Top.GetType().Name == "SecuritiesGraphPage" && phone.OnScreen("BRMX"));
            Assert.True(phone.OnScreen("quavaria_pu_pl +2600.00") && phone.OnScreen("quavaria_pu_pl -1375.00"), phone.Host.Screen.Render());
        }

        [Fact]
        public void MyAccounts_WithMaskingOn_MasksASecuritiesNumberOfTwoDigitRuns()
        {
            // A customer who set masking on, whose securities account number has two runs of digits.
            phone.Bank.Bank.Customer("1000000001")["MarkAcc"] = 1;
            phone.Bank.Bank.AccountsOf("1000000001").First(a => (string)a["AccountType"] == "Securities")["AccountNo"] = "8011000014-1";
            phone.SignIn();
            phone.MyAccounts();
            phone.Until(() => phone.OnScreen("THB XXXXXX0014-1"));
        }

        [Fact]
        public void SignOut_EndsTheSessionAtTheBank_AndLeavesTheOverview()
        {
            phone.SignIn();
            var session = phone.Bank.Lines.Count;
            phone.Tap("LogOutButton");
            phone.Until(() => phone.Top.GetType().Name != "MainPage");

            Assert.Contains(phone.Bank.Lines.Skip(session), l => l.StartsWith("LandingPageService.aspx logout"));
        }
    }
}
