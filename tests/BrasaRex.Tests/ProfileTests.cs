// From the real start through the bank's servers' stand-in: the profile (email, mobile number
// with its OTP), the settings (PIN change, balance masking, notification switches, biometric status, OTP unlock)
// and the notification inbox with the pages it opens.
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from its own Phone built
        /// with WithBank and ends by disposing it.
        /// </summary>
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        /// <summary>
        /// Looks keys up in the UserProfileResources set; keys from the other sets name their set
        /// at each call.
        /// </summary>
        static string Res(string key) => Phone.Res("UserProfileResources", key);

        /// <summary>
        /// The bank's customer record for 1000000001; the tests read it after each save to see what
        /// the app actually stored.
        /// </summary>
        JObject Customer() => phone.Bank.Bank.Customer("1000000001");

        /// <summary>
        /// The profiles row for the same customer, keyed by CustomerID; it holds the flags the
        /// tests check: VerEmail, MobileCountryID, Biometric, OtpErrors and OtpLocked.
        /// </summary>
        JObject State() => phone.Bank.Bank.Find("profiles", "CustomerID", "1000000001");

        /// <summary>Signs in and closes the overview's first-time hints, as the user does.</summary>
        void SignIn()
        {
            phone.SignIn();
            // Taps OK at most five times and stops as soon as the popup stack is empty, so a hint
            // that never closes cannot keep sign-in looping.
            for (int i = 0; i < 5 && PopupNavigation.Instance.PopupStack.Count > 0; i++)
                phone.Tap(Phone.Res("StringResources", "button_ok"));
        }

        void Settings()
        {
            // Waiting for the change-PIN entry tells the caller that the Settings menu has loaded
            // before it taps one of its entries.
            phone.Tap("img_iconSettingsOverView");
            phone.Until(() => phone.OnScreen(Res("Setting_menu_changePIN")));
        }

        /// <summary>Signs in and opens the change-mobile form from Settings; it opens on Thailand.</summary>
        Page OpenEditMobile()
        {
            SignIn();
            Settings();
            phone.Tap(Res("Setting_menu_changemobile"));
            phone.Until(() => phone.OnScreen(Res("ChangeMobile_submenu_1")));
            phone.Tap(Res("ChangeMobile_submenu_1"));
            // With null as the previous page, any top page of type EditMobilePage is accepted.
            var edit = Next(null, "EditMobilePage");
            // Thailand (+66) is the form's preselected country; waiting for it means the form is
            // ready for typing.
            phone.Until(() => phone.OnScreen("Thailand (+66)*"));
            return edit;
        }

        /// <summary>
        /// Taps one button per digit, named pad + ".Button" + digit: Digits("NumpadNewOTP", "42")
        /// taps NumpadNewOTP.Button4, then NumpadNewOTP.Button2. It then runs until idle, so the
        /// page has handled the whole code before the caller checks anything.
        /// </summary>
        void Digits(string pad, string digits)
        {
            foreach (char d in digits)
                phone.Host.Tap(pad + ".Button" + d);
            phone.Host.RunUntilIdle();
        }

        /// <summary>
        /// Waits up to boundMs (20000 by default) for a top page that is not from and whose type is
        /// called name, then returns it. The reference check matters when a page follows one of the
        /// same type, as the PIN steps do with ConfirmOTPNewPage.
        /// </summary>
        Page Next(Page from, string name, int boundMs = 20000)
        {
            phone.Until(() => phone.Top != from && phone.Top.GetType().Name == name, boundMs);
            return phone.Top;
        }

        /// <summary>A code other than the one the SMS gave.</summary>
        string WrongOtp() => phone.Otp() == "000000" ? "111111" : "000000";

        /// <summary>
        /// The last alert's message, or null when there is none or the last entry is not an
        /// AlertArguments. An earlier alert stays in the list, so a non-null result alone does not
        /// prove a new alert.
        /// </summary>
        string Alert() => (phone.Alerts.LastOrDefault() as AlertArguments)?.Message;

        /// <summary>
        /// Depth-first search: returns root if it is a T, otherwise the first match found among its
        /// logical children in order, or null. Every element it visits must be an
        /// IElementController, or the cast throws.
        /// </summary>
        static T Find<T>(Element root) where T : Element =>
            root is T t ? t : ((IElementController)root).LogicalChildren.Select(Find<T>).FirstOrDefault(e => e != null);

        [Fact]
        public void EditProfile_OpenedFromTheInboxNotice_SavesTheEmail_AndTheSettingsProfileShowsItBack()
        {
            SignIn();
            phone.Tap("img_iconNotiOverView");
            phone.Until(() => phone.OnScreen("Keep your contact details up to date"));
            phone.Tap("Keep your contact details up to date");
            phone.Until(() => phone.OnScreen("ViewAction1"));
            phone.Tap("ViewAction1");   // the notice's in-app action: menu 1001, the edit-profile page
            var edit = Next(null, "EditProfilePage");
            // The form opens filled with the e-mail the bank already holds.
            Assert.True(phone.OnScreen("somchai@mail.example"));

            phone.Type(Res("EditProfile_placeholder_email"), "somchai.j@mail.example");
            phone.Tap(Phone.Res("StringResources", "button_SAVE"));
            // Reaching ResultAppFromPage marks the save as done, so the bank record can be
            // checked.
            Next(edit, "ResultAppFromPage");
            Assert.Equal("somchai.j@mail.example", (string)Customer()["Email"]);
            // A changed e-mail is stored unverified.
            Assert.False((bool)State()["VerEmail"]);

            phone.Tap("DoneButton");
            phone.Host.Back();
            // Done and Back return to MainPage, where Settings can be opened again.
            phone.Until(() => phone.Top.GetType().Name == "MainPage");
            Settings();
            phone.Tap(Res("Setting_menu_edit_profile"));
            phone.Until(() => phone.OnScreen("somchai.j@mail.example"));
            // The profile shows the not-verified label, which matches VerEmail being false.
            Assert.True(phone.OnScreen(Res("Ver_No_Email")));
            Assert.True(phone.OnScreen((string)Customer()["Address"]));

            // The e-mail row opens the verification: the address changed there is stored once its OTP is typed.
            var info = phone.Top;
            phone.Tap(Phone.Res("EmailVerificationResources", "Edit_Info_Email"));
            var verify = Next(info, "VerifyEmailPage");
            Assert.True(phone.OnScreen(Phone.Res("EmailVerificationResources", "Verify_Button")));
            phone.Type(Phone.Res("EmailVerificationResources", "Edit_Email_Placeholder"), "somchai.jd@mail.example");
            phone.Tap("btn_saveVerifyEmail_VerEmail");
            Next(verify, "EmailVerificationOTPPage");
            Digits("NumpadNewOTP", phone.Otp());
            // Completion is awaited on the bank's VerEmail flag rather than on a page. The stored
            // e-mail is then the one typed on the verification page, not the one saved earlier.
            phone.Until(() => (bool)State()["VerEmail"]);
            Assert.Equal("somchai.jd@mail.example", (string)Customer()["Email"]);
        }

        [Fact]
        public void EditProfile_CameraRefusedForTheCover_SavingTheEmailKeepsTheStoredCover()
        {
            SignIn();
            string cover = System.IO.Path.Combine(phone.Data, "files", "cover_1000000001.png");
            // A three-byte cover file for this customer in the app's files folder. The final
            // assertion shows that the refused camera and the save leave it in place.
            System.IO.File.WriteAllBytes(cover, new byte[] { 1, 2, 3 });
            phone.Tap("img_iconNotiOverView");
            phone.Until(() => phone.OnScreen("Keep your contact details up to date"));
            phone.Tap("Keep your contact details up to date");
            phone.Until(() => phone.OnScreen("ViewAction1"));
            phone.Tap("ViewAction1");
            var edit = Next(null, "EditProfilePage");

            // Take a cover photo, and the camera is not allowed (Camera never granted).
            phone.Tap(Res("EditProfile_label_cover_photo"));
            phone.Tap(Phone.Res("StringResources", "Action_Image_Choice_take_photo"));
            // The refusal is seen only through this exact alert text.
            phone.Until(() => Alert() == "Camera not allow");
            phone.Tap(Phone.Res("StringResources", "button_ok"));

            phone.Type(Res("EditProfile_placeholder_email"), "somchai.j@mail.example");
            phone.Tap(Phone.Res("StringResources", "button_SAVE"));
            Next(edit, "ResultAppFromPage");
            Assert.Equal("somchai.j@mail.example", (string)Customer()["Email"]);
            Assert.True(System.IO.File.Exists(cover));
        }

        [Fact]
        public void ChangeMobile_WithTheOtpSentToTheNewNumber_StoresIt_AfterAWrongCodeShowsTheBanksMessage()
        {
            var edit = OpenEditMobile();
            phone.Type(Res("ChangeMobile_placeholder_mobile_no"), "0899999999");
            phone.Tap("btnNext");
            // The review page must show the typed number before the code is sent.
            var review = Next(edit, "ReviewPage");
            Assert.True(phone.OnScreen("0899999999"));
            phone.Tap("btnNext");
            var otp = Next(review, "ConfirmOTPNewPage");
            // The last SMS line in the bank's log proves the code went to the new number.
            Assert.Contains("SMS to 0899999999", phone.Bank.Lines.Last(l => l.StartsWith("SMS to")));

            Digits("NumpadNewOTP", WrongOtp());
            phone.Until(() => Alert() != null);
            // The message and its remaining-tries count come from the bank. The next line shows
            // nothing was stored on a wrong code.
            Assert.Equal("The OTP is incorrect (2 tries left).", Alert());
            Assert.Equal("0811111111", (string)Customer()["MobileNo"]);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));

            // After the error is dismissed, the same pad accepts the correct code.
            Digits("NumpadNewOTP", phone.Otp());
            Next(otp, "ResultAppFromPage");
            Assert.Equal("0899999999", (string)Customer()["MobileNo"]);
            // Besides the bank record, the app's in-memory profile takes the new number. It may do
            // so after the result page appears, hence the wait.
            phone.Until(() => BrasaRex.SAL.PrinoMex.Current.CustomerProfile.MobileNoOTP == "0899999999");
        }

        [Fact]
        public void ChangeMobile_ToANumberOfTheFirstCountryInTheList_StoresThatCountry()
        {
            var edit = OpenEditMobile();
            // Cambodia is the list's first item (index 0).
            phone.Host.Pick("ctrPicker", "Cambodia (+855)");
            phone.Host.RunUntilIdle();
            phone.Type(Res("ChangeMobile_placeholder_mobile_no"), "012345678");
            phone.Tap("btnNext");
            var review = Next(edit, "ReviewPage");
            Assert.True(phone.OnScreen("Cambodia (+855)"));
            phone.Tap("btnNext");
            var otp = Next(review, "ConfirmOTPNewPage");
            Digits("NumpadNewOTP", phone.Otp());
            Next(otp, "ResultAppFromPage");
            Assert.Equal("012345678", (string)Customer()["MobileNo"]);
            // The bank stores the country's ID, 37, and not the picker's index 0.
            Assert.Equal(37, (int)State()["MobileCountryID"]);
        }

        [Fact]
        public void ChangePin_OldPinChecked_OtpConfirms_AndTheNewPinSignsInNextTime()
        {
            SignIn();
            Settings();
            phone.Tap(Res("Setting_menu_changePIN"));
            // Every PIN step uses a ConfirmOTPNewPage, so each Next passes the page before it to
            // tell them apart.
            var current = Next(null, "ConfirmOTPNewPage");
            // 135790 is the PIN the customer holds before the change, as the assertion before the
            // OTP shows.
            Digits("OTPBox1.numPad", "135790");
            var newPin = Next(current, "ConfirmOTPNewPage");
            // A new PIN the bank refuses; back on the current-PIN page, its pad takes the PIN again.
            Digits("OTPBox1.numPad", "123456");
            // This is the confirmation step; the bank refuses the PIN only once it is confirmed.
            Next(newPin, "ConfirmOTPNewPage");
            Digits("OTPBox1.numPad", "123456");
            phone.Until(() => Alert() != null);
            Assert.Equal("The new PIN is too easy to guess.", Alert());
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            phone.Host.Back();
            // Back returns to the same current-PIN page instance, and the whole flow starts again
            // from there.
            phone.Until(() => phone.Top == current);
            Digits("OTPBox1.numPad", "135790");
            newPin = Next(current, "ConfirmOTPNewPage");
            Digits("OTPBox1.numPad", "975310");
            var confirm = Next(newPin, "ConfirmOTPNewPage");
            Digits("OTPBox1.numPad", "975310");
            var otp = Next(confirm, "ConfirmOTPNewPage");
            // Until the OTP is typed, the bank still holds the old PIN.
            Assert.Equal("135790", (string)Customer()["PIN"]);
            Digits("NumpadNewOTP", phone.Otp());
            var result = Next(otp, "ResultAppFromPage");
            Assert.Equal("975310", (string)Customer()["PIN"]);

            phone.Tap("DoneButton");   // signs out
            Next(result, "LoginReturningPage");
            // A background call of the overview that the sign-out overtook may end in the app's session time-out alert.
            string timeout = Phone.Res("StringResources", "message_session_timeout");
            // Waits at most 3000 ms because the time-out alert may never come; the next check taps
            // OK only if it did.
            phone.Host.RunUntil(() => phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == timeout), 3000);
            if (phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == timeout))
                phone.Tap(Phone.Res("StringResources", "button_ok"));
            phone.Until(() => phone.Top.GetType().Name == "LoginReturningPage" && phone.OnScreen("LoginViaPINButton"));
            var login = phone.Top;
            phone.Tap("LoginViaPINButton");
            var pinPage = Next(login, "ConfirmOTPNewPage");
            // The old PIN must now be refused.
            Digits("OTPBox1.numPad", "135790");
            phone.Until(() => Alert() != null);
            Assert.StartsWith("The PIN is incorrect", Alert());
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            Digits("OTPBox1.numPad", "975310");
            // Sign-in gets a longer bound of 30000 ms.
            Next(pinPage, "MainPage", 30000);
        }

        [Fact]
        public void Settings_MaskingConfirmedByPin_NotificationAndBiometricSwitches_AreStoredAndShownBack()
        {
            SignIn();
            Settings();
            var settings = phone.Top;
            phone.Tap("SwitchIsMask");
            // Turning masking on asks for the PIN first.
            Next(settings, "ConfirmOTPNewPage");
            Digits("OTPBox1.numPad", "135790");
            // The same settings page comes back with the switch on, and the bank holds MarkAcc as
            // 1.
            phone.Until(() => phone.Top == settings && phone.OnScreen("[on]  [SwitchIsMask]"));
            Assert.Equal(1, (int)Customer()["MarkAcc"]);
            phone.Tap(Phone.Res("OverviewResources", "tabbar_overview"));
            // The overview now shows the account number masked.
            phone.Until(() => phone.OnScreen("XXX-1-00001-X 50,000.00 THB"));

            Settings();
            phone.Tap(Res("Setting_menu_Notification_Email"));
            var noti = Next(settings, "NotificationEmailPage");
            Assert.True(phone.OnScreen("[on]  [SwitchIsLogin]"));
            phone.Tap("SwitchIsLogin");
            // Turning the login notice off stores NotiLogin as 0 and also clears NotiAll, so the
            // allow-all switch shows off as well.
            phone.Until(() => (int?)Customer()["NotiLogin"] == 0);
            Assert.Equal(0, (int)Customer()["NotiAll"]);
            phone.Host.Back();
            phone.Until(() => phone.Top == settings);
            // Reopening the page shows that the switches are read back from stored values. The
            // screen rendering becomes the failure message.
            phone.Tap(Res("Setting_menu_Notification_Email"));
            Next(noti, "NotificationEmailPage");
            Assert.True(phone.OnScreen("[off]  [SwitchIsLogin]"), phone.Host.Screen.Render());
            Assert.True(phone.OnScreen("[off]  [SwitchAllowAll]"));
            phone.Host.Back();
            phone.Until(() => phone.Top == settings);

            // The phone's fingerprint sensor: the app offers its fingerprint sign-in switch; the biometric status is the bank's.
            Assert.True(phone.OnScreen(Res("Setting_menu_enable_touchid_android")));
            phone.Tap("EnableBioToggle");
            // The wait ends once the bank holds a Biometric value; after the tap it holds false
            // and the switch shows off.
            phone.Until(() => State()["Biometric"] != null);
            Assert.False((bool)State()["Biometric"]);
            Assert.True(phone.OnScreen("[off]  [EnableBioToggle]"));
        }

        [Fact]
        public void Inbox_ListsTheStoresNotices_ReadingOneClearsItsUnreadMark_AndItsPageShowsTheStoredText()
        {
            // A What's-new menu of the overview that opens a product's published content (the store's content page).
            SignIn();
            string tab = Phone.Res("OverviewResources", "tabbar_notifications");
            phone.Tap("img_iconNotiOverView");
            phone.Until(() => phone.OnScreen("Your salary has arrived"));
            // The tab label carries the unread count: 2 for this customer's notices.
            Assert.True(phone.OnScreen(tab + " 2  [img_iconNotiOverView]"));
            Assert.False(phone.OnScreen("Fixed deposit"));   // another customer's

            phone.Tap("Travel card: no FX fee until March");
            var page = Next(null, "NotificationDetailPage");
            // Opening notice 101 marks it read in the bank.
            phone.Until(() => (bool)phone.Bank.Bank.Find("notifications", "NotificationID", "101")["IsRead"]);
            // The detail page's web view points at the notice by pid; fetching that address checks
            // the text served there.
            string url = Find<BrasaRex.Views.Custom.HybridWebView>(page).Uri;
            Assert.Contains("pid=101", url);
            using (var http = new HttpClient())
                Assert.Contains("pay no exchange fee on purchases abroad", http.GetStringAsync(url).Result);

            phone.Host.Back();
            // Coming back, the unread count has dropped to 1.
            phone.Until(() => phone.OnScreen(tab + " 1  [img_iconNotiOverView]"));

            phone.Tap(Phone.Res("OverviewResources", "tabbar_overview"));
            phone.Until(() => phone.OnScreen("grid_menu_39"));
            phone.Tap("grid_menu_39");
            var content = Next(page, "ContentDetailPage");
            // The content page loads its text as an HTML source rather than from an address.
            Assert.Contains("Pay abroad with no exchange fee", ((HtmlWebViewSource)Find<WebView>(content).Source).Html);
        }

        [Fact]
        public void LockedOtp_TheUnlockByCardChecksEachDetail_AndLiftsTheLock()
        {
            SignIn();
            // The lock is set directly in the bank's profile row, as if three wrong codes had been
            // typed.
            State()["OtpErrors"] = 3;   // three wrong codes locked it
            State()["OtpLocked"] = true;
            // Unlock: the ATM card with its PIN, the account, the date of birth, the citizen id and the passbook number.
            Settings();
            phone.Tap(Res("Setting_menu_unlockOTP"));
            phone.Until(() => phone.OnScreen(Res("UnlockOTP_submenu_1")));
            phone.Tap(Res("UnlockOTP_submenu_1"));
            var unlock = Next(null, "UnlockOTPPage");
            phone.Type(Res("UnlockOTP_place_ATMCardNo"), "4265790011110011");
            phone.Type(Res("UnlockOTP_place_ATMPin"), "246810");
            phone.Type(Res("UnlockOTP_place_AccountNo"), "1231000011");
            phone.Type(Res("UnlockOTP_place_CitizenID"), "1100700000019");
            phone.Type(Res("UnlockOTP_place_Passbook"), "0001234599");
            // The date of birth is set on the DatePicker directly, then the page is run until idle
            // so it takes the value.
            Find<DatePicker>(unlock).Date = new DateTime(1985, 4, 1);
            phone.Host.RunUntilIdle();
            // Counting alerts first means the wait needs a new alert, not an older one still in
            // the list.
            int alerts = phone.Alerts.Count;
            phone.Tap(Res("UserProfile_button_next"));
            phone.Until(() => phone.Alerts.Count > alerts);
            Assert.Equal("The passbook number is incorrect.", Alert());
            // A wrong detail leaves the lock in place.
            Assert.True((bool)State()["OtpLocked"]);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));

            // Only the passbook is retyped; the other fields keep their values.
            phone.Type(Res("UnlockOTP_place_Passbook"), "0001234501");
            phone.Tap(Res("UserProfile_button_next"));
            Next(unlock, "ResultAppFromPage");
            Assert.False((bool)State()["OtpLocked"]);
            // The unlock also resets the error count to 0.
            Assert.Equal(0, (int)State()["OtpErrors"]);
        }
    }
}
