// Each from the program's real start against the bank's servers' stand-in: exchange rates,
// branches and ATMs, contacts; the PDPA notice, consent and its withdrawal; forgot PIN and the temporary PIN;
// registering for mobile banking; approving a web sign-in by QR; an e-statement and a certificate. Then the
// rules they rest on.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using BrasaRex.SAL;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    /// <summary>
    /// Drives the app through the login page's public services, the PDPA screens and the sign-up
    /// and signed-in jobs, each test on a fresh Phone that Dispose releases. Tests either tap
    /// through pages by their names and shown texts, waiting with Until between steps, or call
    /// PrinoMex.Current.Connection directly and wait for the answer with Call. Store is the bank's
    /// JSON data. Edits made to it before the app asks shape the bank's answers, and the assertions
    /// read it back to see what the bank recorded. StartOnLoginPage adds a bank only when none
    /// exists, so a test may edit the store first and keep those edits.
    /// </summary>
    public class BeforeSignInTests : IDisposable
    {
        readonly Phone phone = new Phone();

        public void Dispose() => phone.Dispose();

        /// <summary>
        /// The bank's JSON data; a change here is seen by the app's next request, and the tests
        /// read records back from it after a job finishes.
        /// </summary>
        JObject Store => phone.Bank.Bank.Data;

        /// <summary>The app started on a store of its own, past the walkthrough, on the login page.</summary>
        void StartOnLoginPage()
        {
            // A test that already called WithBank and edited the store keeps that store; a second
            // WithBank here would drop those edits.
            if (phone.Bank == null)
                phone.WithBank();
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
        }

        void Until(Func<bool> done, string what, int ms = 20000)
        {
            // RunUntil may stop at its time limit with done still false, so the assertion below
            // turns a timeout into a failure naming the awaited thing and the page on top.
            phone.Host.RunUntil(done, ms);
            Assert.True(done(), "waited in vain for " + what + " on " + phone.Top.GetType().Name);
            // Once the condition holds, the work it set off still runs to idle, so the assertions
            // that follow see the settled page.
            phone.Host.RunUntilIdle();
        }

        /// <summary>
        /// Walks the logical tree depth first and takes each Label's text without looking inside
        /// the Label; other elements are searched recursively, and null or empty texts are dropped.
        /// </summary>
        static string[] Texts(Element root) =>
            root.LogicalChildren.SelectMany(c => c is Label l ? new[] { l.Text } : Texts(c)).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        /// <summary>
        /// A list with no ItemsSource yet reads as empty rather than throwing, which lets Until
        /// poll before the data arrives; Cast throws if an item is not a T.
        /// </summary>
        static T[] Items<T>(ItemsView<Cell> list) => (list.ItemsSource ?? new T[0]).Cast<T>().ToArray();

        // The store's rates are moved by the days since it was written, so the history page's default range
        // (the last 30 days) still holds them.
        void RatesOfTheLastDays()
        {
            // The store's rates are stamped relative to a fixed writing day, so this span added to
            // each date keeps their spacing while bringing the newest near today.
            var days = DateTime.Today - new DateTime(2026, 12, 13);
            foreach (var rate in Store["exchangeRates"])
                rate["XrateDate"] = (DateTime.Parse((string)rate["XrateDate"]) + days).ToString("s");
        }

        /// <summary>
        /// Reads the page's private load flag by reflection; GetField yields null on a page without
        /// that field, so this is only valid while the locations page is on top.
        /// </summary>
        bool LocationsLoaded() => (bool)phone.Top.GetType().GetField("IsMapDataLoaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.Top);

        [Fact]
        public void ExchangeRates_LatestOfEachCurrency_CalculatorAndHistory()
        {
            phone.WithBank();
            RatesOfTheLastDays();
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_fxrates"));
            var list = phone.Top.FindByName<ListView>("listView");
            // Polls until the rate list has rows, because the rates load asynchronously after the
            // page opens.
            Until(() => Items<DTO.ExchangeRateEntity>(list).Length > 0, "the rates");

            var rates = Items<DTO.ExchangeRateEntity>(list);
            Assert.Equal(new[] { "USD", "EUR", "JPY", "MYR" }, rates.Select(r => r.CurrencyCode));
            // The dates are strings in the sortable "s" format written by RatesOfTheLastDays, so
            // ordering the strings orders the dates and Last is the newest USD rate.
            var usd = Store["exchangeRates"].Where(r => (string)r["CurrencyCode"] == "USD").OrderBy(r => (string)r["XrateDate"]).Last();
            // The first row shows only the newest buy rate, formatted to two decimals; for
            // example, a stored 35.1 would read 35.10.
            Assert.Equal(((decimal)usd["XrateBuy"]).ToString("0.00"), rates[0].XRateBuyCustom);

            // 2,500 JPY at 22.40 THB a 100 JPY is 560.00 THB.
            phone.Tap("JPY");
            // Each character names a keypad key, so "2500" taps Button2, Button5, Button0 and
            // Button0.
            foreach (var key in "2500")
                phone.Tap("Button" + key);
            Assert.Equal("ExchangeRateCalculatorPage", phone.Top.GetType().Name);
            Assert.Contains("560.00", Texts(phone.Top));
            // The THB side typed on to 560,999,999 THB is 2,504,464,281.25 JPY: with the JPY side tapped again, a key
            // keeps its ten whole digits.
            phone.Tap("560.00");
            foreach (var key in "999999")
                phone.Tap("Button" + key);
            // Tapping the shown JPY amount makes the JPY side the one being typed again.
            phone.Tap("2,504,464,281.25");
            phone.Tap("Button1");
            // Only the whole-number part is checked: the added 1 would have been an eleventh whole
            // digit, and the unchanged prefix shows the key was refused.
            Assert.Contains("2,504,464,281.", Texts(phone.Top));

            // The EUR row's info area opens its history: every EUR rate of the store, newest first.
            phone.Host.Back();
            // Back returns to the rate list, and the run to idle lets it settle before its row
            // areas are tapped.
            phone.Host.RunUntilIdle();
            phone.Tap("(area) #3");
            var history = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<DTO.ExchangeRateEntity>(history).Length > 0, "the EUR history");
            // The query is deferred and is evaluated again at each later use; the store is not
            // changed in between, so every use gives the same dates.
            var expected = Store["exchangeRates"].Where(r => (string)r["CurrencyCode"] == "EUR").Select(r => DateTime.Parse((string)r["XrateDate"])).OrderByDescending(d => d);
            Assert.Equal(expected, Items<DTO.ExchangeRateEntity>(history).Select(r => r.XrateDate));

            // A period picked in the filter's date dialogs (its pickers are hidden; a tap on a date opens one): the
            // history keeps to those days. A start after the end is refused with the page's alert.
            void Period(DateTime from, DateTime to)
            {
                phone.Tap("FilterButton");
                var filter = (Views.Exchange.DateFilterPage)phone.Top;
                // The date strings are tapped as shown texts, which opens each hidden picker
                // before a value is typed into it.
                phone.Tap(filter.StartDateString);
                phone.Type("DatePickerFrom", from.ToString("yyyy-MM-dd"));
                phone.Tap(filter.EndDateString);
                phone.Type("DatePickerTo", to.ToString("yyyy-MM-dd"));
                phone.Tap(Phone.Res("LandingResources", "fxrate_next"));
            }
            // The last five days through today; rates dated on the first of those days still
            // count, because their time of day is after that day's midnight.
            Period(DateTime.Today.AddDays(-5), DateTime.Today);
            Assert.Equal("ExchangeRateHistoryPage", phone.Top.GetType().Name);
            // Waits for a shorter list, because the unfiltered history is still shown until the
            // filtered answer arrives.
            Until(() => Items<DTO.ExchangeRateEntity>(history).Length < expected.Count(), "the period's EUR history");
            Assert.Equal(expected.Where(d => d >= DateTime.Today.AddDays(-5)), Items<DTO.ExchangeRateEntity>(history).Select(r => r.XrateDate));

            // A start later than the end: the filter page stays on top and raises its own alert,
            // and no history request replaces the list.
            Period(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-5));
            Assert.Equal("DateFilterPage", phone.Top.GetType().Name);
            Assert.Equal(Phone.Res("LandingResources", "fxrate_enddate_morethan_startdate"), ((AlertArguments)phone.Alerts.Last()).Message);
        }

        [Fact]
        public void BranchesAndAtms_SearchedByAddress_OpenTheirDetail()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the locations");

            // The busy indicator has stopped once the map data is loaded.
            Assert.False((bool)phone.Top.GetType().GetProperty("IsIndicatorRunning").GetValue(phone.Top));

            phone.Type("SearchEntry", "Chiang Mai");
            // Each row's labels are joined with spaces into one string, so a row is compared by
            // its shown name.
            var rows = phone.Top.FindByName<ListView>("listViewFilter").TemplatedItems.Select(c => string.Join(" ", Texts(((ViewCell)c).View)));
            // The rows are sorted before comparing, so the list's own order is not part of the
            // check.
            Assert.Equal(new[] { "MAYA CHIANG MAI ATM", "NIMMAN CHIANG MAI" }, rows.OrderBy(n => n));

            phone.Tap("NIMMAN CHIANG MAI");
            Assert.Equal("LocateUsDetailPage", phone.Top.GetType().Name);
            var texts = Texts(phone.Top);
            // The detail page shows the branch's address and telephone number as separate labels.
            Assert.Contains("20 Nimman Rd, Suthep, Chiang Mai 50200", texts);
            Assert.Contains("053100003", texts);
        }

        // A coordinate the bank sends as a whole JSON number is read as that number.
        [Fact]
        public void Locations_AWholeNumberCoordinate_IsRead()
        {
            phone.WithBank();
            // LocationType 1 picks the branch record when several share a name.
            var nimman = (JObject)((JArray)Store["locations"]).Single(l => (string)l["BranchNameEN"] == "NIMMAN CHIANG MAI" && (int)l["LocationType"] == 1);
            nimman["XLongtitude"] = 99;
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the locations");
            phone.Type("SearchEntry", "Chiang Mai");
            // The whole number must arrive as the double 99, not as null or zero.
            Assert.Equal((double?)99, Items<DTO.LocateEntity>(phone.Top.FindByName<ListView>("listViewFilter")).Single(l => l.CustomName == "NIMMAN CHIANG MAI").XLongtitude);
        }

        [Fact]
        public void ContactUs_CreditCardPage_ListsTheBanksContactsAndFiltersAGroup()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_contact"));
            // Opens the credit card category by its shown text.
            phone.Tap("Credit card");
            var list = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<Views.Contact.GroupContactModel>(list).Length > 0, "the contacts");

            var all = Items<Views.Contact.GroupContactModel>(list);
            Assert.Equal(new[] { "CREDIT CARD", "PERSONAL LOAN" }, all.Select(g => g.GroupHeader));
            // A group enumerates its contacts, so the first group's numbers are read in the order
            // the page holds them.
            Assert.Equal(new[] { "02-100-0100", "02-100-0199" }, all[0].Select(c => c.TelNO));
            phone.Tap("Filter");
            // Picking one group in the filter leaves only that group in the same list.
            phone.Tap("PERSONAL LOAN");
            var groups = Items<Views.Contact.GroupContactModel>(list);
            Assert.Equal("PERSONAL LOAN", Assert.Single(groups).GroupHeader);
            Assert.Equal("02-100-0200", Assert.Single(groups[0]).TelNO);
        }

        // ---- Signed-in and sign-up jobs ----------------------------------------------------------------

        const string Pin = "OTPBox1.numPad.Button", OtpPad = "NumpadNewOTP.Button";

        /// <summary>The app started again on this device (bound by an earlier sign-in), signed in with the PIN.</summary>
        void ReturningSignIn(string pin)
        {
            // Starting again on a device already bound by sign-in opens the PIN sign-in rather
            // than the login page.
            phone.Start().Tap("LoginViaPINButton");
            // The pad appears asynchronously, so its first key is awaited before any digit is
            // typed.
            phone.Until(() => phone.OnScreen(Pin + "1"));
            phone.Keys(Pin, pin);
        }

        void EnterOtp()
        {
            // The OTP pad is awaited first because the OTP page opens only after the bank's answer
            // to the step before.
            phone.Until(() => phone.OnScreen(OtpPad + "1"));
            phone.Keys(OtpPad, phone.Otp());
        }

        /// <summary>A new PIN set on the PIN instruction page, typed twice.</summary>
        void SetNewPin(string pin)
        {
            // Setting a PIN waits for the intro page, then types the PIN on the pad and again on
            // the confirmation pad once that appears; the fingerprint offer that follows is
            // declined.
            phone.Until(() => phone.Top.GetType().Name == "SetPinIntroPage");
            phone.Tap("btnSetPin");
            phone.Keys(Pin, pin);
            phone.Until(() => phone.OnScreen("OTPBox_ConfirmPin"));
            phone.Keys(Pin, pin);
            phone.SkipFingerprintOffer();
        }

        /// <summary>
        /// The customer's consent record in the store, looked up by customer id; tests read
        /// versions and per-code answers from it.
        /// </summary>
        JObject Consents(string customerId) => phone.Bank.Bank.Find("customerConsents", "CustomerID", customerId);

        [Fact]
        public void Pdpa_ReturningSignIn_ShowsTheNewPrivacyNotice_ThenTheConsentForm_WhoseAnswersTheBankKeeps()
        {
            phone.WithBank().SignIn("1000000002");
            ReturningSignIn("246801");
            // The first returning sign-in is interrupted by the privacy notice, since the stored
            // notice version is still 1.0 at that point.
            phone.Until(() => phone.Top.GetType().Name == "PrivacyNoticePage", 30000);
            Assert.True(phone.OnScreen("The bank collects, uses and discloses your personal data"));
            // Before OK is tapped, the store still holds the old notice version.
            Assert.Equal("1.0", (string)Consents("1000000002")["PrivacyNoticeVersion"]);
            phone.Tap("btnOk");
            phone.Until(() => phone.Top.GetType().Name == "MainPage");

            ReturningSignIn("246801");
            // The second sign-in, with the notice already accepted, goes on to the consent form.
            phone.Until(() => phone.Top.GetType().Name == "ReconsentPage", 30000);
            phone.Tap("uncheckbox #1");          // the marketing group's "all"
            // The OK button is reached by scrolling to the end of the form first.
            phone.Host.Scroll();
            phone.Tap("btnOK");
            phone.Until(() => phone.Top.GetType().Name == "MainPage");
            var record = Consents("1000000002");
            Assert.Equal("2.0", (string)record["ConsentVersion"]);
            // Ticking the marketing group's "all" gives Y to codes 101 and 102, while 107 stays N.
            Assert.Equal(new[] { "Y", "Y", "N" }, new[] { "101", "102", "107" }.Select(c => (string)record["Consents"][c]));
        }

        [Fact]
        public void Pdpa_WithdrawingAGivenConsent_AfterAWrongPin_LeavesItPending()
        {
            phone.WithBank().SignIn();
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_WithdrawConsent");
            phone.Until(() => phone.Top.GetType().Name == "WithdrawConsentMenuPage");
            phone.Tap("Data for marketing");
            phone.Until(() => phone.Top.GetType().Name == "WithdrawConsentPage");
            // Unticking the second box withdraws code 102 only.
            phone.Tap("uncheckbox #2");          // offers from the bank's partners (102)
            phone.Tap("btnOK");
            phone.Until(() => phone.OnScreen(Pin + "1"));

            phone.Keys(Pin, "111111");
            phone.Until(() => phone.Alerts.Count > 0);
            // A wrong PIN costs one of the tries and changes no consent, as the next line checks.
            Assert.Equal("The PIN is incorrect (2 tries left).", Assert.IsType<AlertArguments>(phone.Alerts.Last()).Message);
            Assert.Equal("Y", (string)Consents("1000000001")["Consents"]["102"]);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));

            phone.Keys(Pin, "135790");
            phone.Until(() => phone.Top.GetType().Name == "WithdrawConsentSuccessPage");
            // The success page shows the result text the bank stored for withdrawals.
            Assert.Contains((string)Store["withdrawConsent"]["ResultBody"], Texts(phone.Top));
            var consents = Consents("1000000001")["Consents"];
            // After the correct PIN, 102 becomes P (pending) rather than N, and the other codes
            // keep their values.
            Assert.Equal(new[] { "Y", "P", "N" }, new[] { "101", "102", "107" }.Select(c => (string)consents[c]));
        }

        [Fact]
        public void ForgotPin_IdentityByCitizenIdThenDebitCard_Otp_NewPinSignsIn()
        {
            phone.WithBank().SignIn();
            phone.Start().Tap("LoginViaPINButton");
            // The pad's action label opens the forgot-PIN flow.
            phone.Until(() => phone.OnScreen("OTPBox1.lblAction"));
            phone.Tap("OTPBox1.lblAction");
            phone.Until(() => phone.Top.GetType().Name == "ForgotPinPage");
            // Fields are found by their resource placeholders, so the typed values go to the
            // fields whatever their control names.
            phone.Type(Phone.Res("LoginResources", "citizen_id_passport_no"), "1100700000019");
            phone.Type(Phone.Res("LoginResources", "date_of_birth_ad"), "01/04/1985");
            phone.Tap("btnNext");
            phone.Until(() => phone.Top.GetType().Name == "ForgotPinDetailPage");
            phone.Type(Phone.Res("LoginResources", "debit_card_no"), "4265790011110011");
            phone.Type(Phone.Res("LoginResources", "atm_pin"), "246810");
            phone.Type(Phone.Res("LoginResources", "debit_account_no"), "1231000011");
            phone.Tap("btnNext");
            EnterOtp();
            SetNewPin("246813");
            phone.Until(() => phone.Top.GetType().Name == "MainPage", 30000);

            var customer = phone.Bank.Bank.Customer("1000000001");
            // The new PIN replaces the old one in the customer's record.
            Assert.Equal("246813", (string)customer["PIN"]);
            // The bank now holds exactly one device for the customer, and it is this app's device.
            Assert.Equal((string)Assert.Single(customer["Devices"])["Guid"], SyrorelIdentity.Current.MyDeviceGuid);
        }

        [Fact]
        public void TemporaryPassword_TheOneSentBySms_ThenThePassbookNumber_ANewPinBindsTheDevice_WrongOnesAreRefused()
        {
            StartOnLoginPage();
            phone.Tap("RequestAndLoginTempPasswordLabelButton");
            phone.Tap("btnRequestTempPassword");
            phone.Type("EntryAccountNo.txtBoxData", "1231000021");
            phone.Type("DatePickerDateOfBirth.datePicker", "15/09/1990");
            phone.Type("EntryCitizenID.txtBoxData", "1100700000027");
            phone.Tap("btnNext");
            phone.Until(() => phone.Top.GetType().Name == "ResultAppFromPage");
            // The temporary PIN is read from the bank's log: the last line that mentions it, and
            // the six digits after "PIN ".
            string sent = System.Text.RegularExpressions.Regex.Match(phone.Bank.Lines.Last(l => l.Contains("temporary PIN")), "PIN (\\d{6})").Groups[1].Value;
            phone.Tap("DoneButton");
            phone.Tap("btnLoginTempPassword");
            phone.Until(() => phone.Top.GetType().Name == "TermandConditionsPage");
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            phone.Until(() => phone.Top.GetType().Name == "LoginTempPasswordPage");

            phone.Type("EntryAccountNoTemp.txtBoxData", "1231000021");
            // The guess is always different from the sent PIN: if the sent one is 000000, 111111
            // is used instead.
            phone.Type("EntryPasswordTemp.txtBoxData", sent == "000000" ? "111111" : "000000");
            phone.Tap("NextButton");
            phone.Until(() => phone.Alerts.Count > 0);
            Assert.Equal("The account number or temporary password is incorrect.", ((AlertArguments)phone.Alerts.Last()).Message);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            phone.Type("EntryPasswordTemp.txtBoxData", sent);
            phone.Tap("NextButton");
            phone.Until(() => phone.Top.GetType().Name == "PassbookDetailsPage");

            phone.Type("txtBoxData", "0001234501");
            phone.Tap("btnNext");
            // The alert list still holds the earlier wrong-password alert, so a new alert makes
            // the count greater than one.
            phone.Until(() => phone.Alerts.Count > 1);
            Assert.Equal("The passbook number is incorrect.", ((AlertArguments)phone.Alerts.Last()).Message);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            phone.Type("txtBoxData", "0001234502");
            phone.Tap("btnNext");
            SetNewPin("975312");
            phone.Until(() => phone.Top.GetType().Name == "RegisterResultPage", 30000);

            var customer = phone.Bank.Bank.Customer("1000000002");
            Assert.Equal("975312", (string)customer["PIN"]);
            // Once the new PIN is set, the temporary PIN is removed from the record.
            Assert.Null(customer["TempPIN"]);
            Assert.Equal((string)Assert.Single(customer["Devices"])["Guid"], SyrorelIdentity.Current.MyDeviceGuid);
        }

        [Fact]
        public void Register_ByDebitCard_Otp_NewPin_GivesMobileBankingAndSignsIn()
        {
            StartOnLoginPage();
            phone.Tap("NewRegisterButtonFrame");
            phone.Until(() => phone.Top.GetType().Name == "TermandConditionsPage");
            phone.Tap("AgreeButton");
            phone.Until(() => phone.Top.GetType().Name == "PrivacyNoticePage");
            phone.Tap("btnOk");
            phone.Until(() => phone.Top.GetType().Name == "RegisterConsentPage");
            // Ticking the first consent box is what later gives code 101 its Y.
            phone.Tap("uncheckbox #1");
            phone.Host.Scroll();
            phone.Tap("btnOK");
            phone.Until(() => phone.Top.GetType().Name == "RegisterPage");

            phone.Type(Phone.Res("LoginResources", "account_no_card_no_placeholder"), "4265790011110031");
            phone.Type(Phone.Res("LoginResources", "atm_pin"), "975310");
            phone.Type(Phone.Res("LoginResources", "debit_account_no"), "1231000031");
            phone.Type(Phone.Res("LoginResources", "date_of_birth_ad"), "20/02/1992");
            phone.Type(Phone.Res("LoginResources", "citizen_id_passport_no"), "1100700000035");
            phone.Tap("btnNext");
            phone.Until(() => phone.Top.GetType().Name == "RegisterPersonalPage");
            // After the card checks pass, the next page shows the customer's name as the bank
            // holds it.
            Assert.Contains("ANAN RAKDEE", Texts(phone.Top));
            phone.Type(Phone.Res("RegisterResources", "PHD_Email_New"), "anan.r@mail.example");
            phone.Tap("btnNext");
            EnterOtp();
            phone.Until(() => phone.Top.GetType().Name == "ConfirmAccountRegister");
            phone.Tap("btnNext");
            SetNewPin("864207");
            phone.Until(() => phone.Top.GetType().Name == "RegisterResultPage", 30000);

            var customer = phone.Bank.Bank.Customer("1000000003");
            // Registration turns on mobile banking, stores the new PIN and the typed email, and
            // binds this device.
            Assert.True((bool)customer["MobileBanking"]);
            Assert.Equal("864207", (string)customer["PIN"]);
            Assert.Equal("anan.r@mail.example", (string)customer["Email"]);
            Assert.Equal((string)Assert.Single(customer["Devices"])["Guid"], SyrorelIdentity.Current.MyDeviceGuid);
            Assert.Equal("Y", (string)Consents("1000000003")["Consents"]["101"]);
        }

        [Fact]
        public void WebLoginByQr_ScannedConfirmedAndApprovedWithThePin()
        {
            phone.WithBank().SignIn();
            phone.Host.Grant("Camera");
            phone.Tap("overview_menu_top_qrpay");
            phone.Until(() => phone.Top.GetType().Name == "UniversalQRScanPage");
            // The scanned value is a web sign-in code that the bank has waiting.
            phone.Host.Scan("999999999WEB7F3K2Q");
            phone.Until(() => phone.Top.GetType().Name == "LoginBRABEDEXIntroPage");
            phone.Tap("btnOk");
            phone.Until(() => phone.OnScreen(Pin + "1"));
            phone.Keys(Pin, "135790");
            phone.Until(() => phone.Top.GetType().Name == "LoginBRABEDEXResultPage");

            // The bank's web sign-in record for the scanned code shows it approved for the
            // signed-in customer.
            var web = phone.Bank.Bank.Find("webLogins", "QRValue", "999999999WEB7F3K2Q");
            Assert.Equal("Approved", (string)web["Status"]);
            Assert.Equal("1000000001", (string)web["CustomerID"]);
        }

        [Fact]
        public void EStatement_LastThreeMonths_IsRequestedToTheTypedEmail()
        {
            phone.WithBank().SignIn();
            phone.MyAccounts();
            // Opens the savings account by the text of its row.
            phone.Tap("Savings 50,000.00");
            phone.CloseCoachmarks();
            phone.Tap("_accountDetailContentView.btnRequestStatement");
            phone.Until(() => phone.Top.GetType().Name == "RequestStatementPage" && phone.OnScreen("radioBtn"));
            // The second radio button is the last-three-months period.
            phone.Tap("radioBtn #2");            // the last 3 months
            phone.Type("entryEmail.txtBoxData", "somchai.j@mail.example");
            phone.Tap("btnSubmit");
            phone.Until(() => phone.Top.GetType().Name == "RequestStatementResultPage");

            // The newest statement request in the store is the one just sent.
            var request = (JObject)Store["statementRequests"].Last();
            Assert.Equal("somchai.j@mail.example", (string)request["Email"]);
            // The page's 3 months end yesterday (the bank's statements do not include today).
            var from = DateTime.Today.AddMonths(-3);
            Assert.Equal(from.ToString("yyyy-MM-dd"), (string)request["DateFrom"]);
            // Counts the account's statement lines from the period's first day up to, but not
            // including, today. For example, if the first line falls on that first day and the
            // last on today, the first is counted and the last is not.
            int inPeriod = Store["accounts"].Single(a => (string)a["AccountNo"] == "1231000011")["Statement"]
                .Count(l => DateTime.Parse((string)l["Date"]).Date >= from && DateTime.Parse((string)l["Date"]).Date < DateTime.Today);
            // The bank recorded as many lines as fall in the period.
            Assert.Equal(inPeriod, (int)request["Lines"]);
            Assert.Contains("somchai.j@mail.example", Texts(phone.Top));
        }

        [Fact]
        public void Certificate_TwoCopies_CoveringTwoAccounts_ChargesTheFeeToTheChosenAccount()
        {
            phone.WithBank().SignIn();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_40");
            phone.Until(() => phone.Top.GetType().Name == "FSSProductDetailPage");
            phone.Tap("next");
            phone.Until(() => phone.Top.GetType().Name == "FSSInformationPage");
            // Next with nobody chosen raises the page's alert and does not move on.
            phone.Tap("btnNext");                // nobody chosen to certify: the page's own message
            Assert.Equal(Phone.Res("FSSResources", "please_select_name_of_certify_person"), Assert.IsType<AlertArguments>(phone.Alerts.Last()).Message);
            phone.Tap(Phone.Res("FSSResources", "ok"));
            // Two copies are picked, so the fee charged is twice the per-copy fee.
            phone.Host.Pick("pickerNumberOfCopies.ctrPicker", "2");
            phone.Tap("selectRowCertificateForMySelf #1");
            phone.Tap("btnNext");
            phone.Until(() => phone.Top.GetType().Name == "FSSAccountPage");
            phone.Tap("(area) #2");
            phone.Tap("(area) #3");
            phone.Tap("next");
            phone.Until(() => phone.Top.GetType().Name == "FSSReviewPage");
            phone.Tap("uncheckbox");
            phone.Tap("submit");
            // The fee account is chosen on the transfer page, which is awaited until the current
            // account's row is shown.
            phone.Until(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("Current 120,000.00"));
            phone.Tap("Current 120,000.00");
            phone.Until(() => phone.Top.GetType().Name == "FSSConfirmPage");
            Assert.Contains("200.00 THB", Texts(phone.Top));
            phone.Tap("confirm");
            phone.Until(() => phone.Top.GetType().Name == "FSSResultPage");

            // The current account loses exactly two copies' fees; with a fee of 100 per copy, for
            // example, its balance would be 119,800.
            Assert.Equal(120000m - 2 * (decimal)Store["fssSettings"]["FeePerCopy"], (decimal)phone.Bank.Bank.Account("1230000012")["Balance"]);
            var request = (JObject)Store["fssRequests"].Last();
            Assert.Equal(new[] { "1231000011", "1230000012" }, request["Accounts"].Select(a => (string)a));
        }

        // A zero rate is shown as UNQ. and the calculator refuses it with the page's own message.
        [Fact]
        public void ExchangeRates_AZeroRate_IsNotCalculated()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_fxrates"));
            var list = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<DTO.ExchangeRateEntity>(list).Length > 0, "the rates");
            // MYR's sell rate is zero in the store, and the row shows it as UNQ.
            Assert.Equal("UNQ.", Items<DTO.ExchangeRateEntity>(list).Single(r => r.CurrencyCode == "MYR").XRateSellCustom);

            phone.Tap("MYR");
            var alert = Assert.IsType<AlertArguments>(phone.Alerts.Last());
            Assert.Equal(Phone.Res("LandingResources", "fx_rate_sorry_can_not_calculate"), alert.Message);
            // The refused calculation leaves the rate list on top.
            Assert.Equal("ExchangeRatePage", phone.Top.GetType().Name);
        }

        // The history answers the asked range only (both days in), by the currency the rate list shows.
        [Fact]
        public void ExchangeRateHistory_KeepsToTheAskedDaysAndCurrency()
        {
            StartOnLoginPage();
            var connection = PrinoMex.Current.Connection;
            // The currency is given as the rate list labels it, and both ends of the range are
            // asked for.
            var task = connection.ListExchangeRateHistory(new DateTime(2026, 12, 1), new DateTime(2026, 12, 8), "USD 50-100");
            Until(() => task.IsCompleted, "the history");
            // Only the rates on the range's first and last days fall in it, each at 09:00, and
            // they come newest first.
            Assert.Equal(new[] { new DateTime(2026, 12, 8, 9, 0, 0), new DateTime(2026, 12, 1, 9, 0, 0) }, task.Result.ExchangeRate.Select(r => r.XrateDate));

            var reversed = connection.ListExchangeRateHistory(new DateTime(2026, 12, 8), new DateTime(2026, 12, 1), "USD 50-100");
            Until(() => reversed.IsCompleted, "the reversed range");
            // A start after the end is answered with an error rather than an empty list.
            Assert.True(reversed.Result.IsError());
        }

        // A second visit asks only for what changed since the last one: a new ATM comes, a closed branch goes.
        [Fact]
        public void Locations_ASecondVisit_TakesOnlyTheChangesSinceTheFirst()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the locations");
            // Leaving the page lets the next visit load again, this time asking for changes only.
            phone.Host.Back();
            phone.Host.RunUntilIdle();

            // A change time later than the first visit, in the same sortable format as the stored
            // dates.
            string later = DateTime.Now.ToString("s");
            var locations = (JArray)Store["locations"];
            // INSERT marks a new location.
            locations.Add(new JObject { ["ID"] = 6, ["BranchCode"] = "004", ["LocationType"] = 2, ["LocationName"] = "CHIANG MAI AIRPORT ATM", ["BranchNameEN"] = "AIRPORT", ["BranchNameTH"] = "AIRPORT", ["AddressEN"] = "60 Mahidol Rd, Chiang Mai 50200", ["XLongtitude"] = "98.9626", ["YLatitude"] = "18.7668", ["ActionType"] = "INSERT", ["UpdatedDate"] = later });
            var nimman = (JObject)locations.Single(l => (string)l["BranchNameEN"] == "NIMMAN CHIANG MAI" && (int)l["LocationType"] == 1);
            // DELETE with a newer date removes the branch on the next visit.
            nimman["ActionType"] = "DELETE";
            nimman["UpdatedDate"] = later;

            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the changes");
            phone.Type("SearchEntry", "Chiang Mai");
            var found = Items<DTO.LocateEntity>(phone.Top.FindByName<ListView>("listViewFilter"));
            // The new ATM appears, the deleted branch is gone and the untouched ATM stays.
            Assert.Equal(new[] { "CHIANG MAI AIRPORT ATM", "MAYA CHIANG MAI ATM" }, found.Select(l => l.CustomName).OrderBy(n => n));
        }
        /// <summary>
        /// Waits for the bank's answer, then returns it; a task that failed also counts as
        /// completed, and its Result then throws an AggregateException.
        /// </summary>
        T Call<T>(System.Threading.Tasks.Task<T> task)
        {
            Until(() => task.IsCompleted, "the bank's answer");
            return task.Result;
        }

        // The web sign-in code must be one the bank's page shows and still waits: an expired one is refused.
        [Fact]
        public void WebLoginByQr_AnExpiredCode_IsRefusedWithTheBanksMessage()
        {
            phone.WithBank().SignIn();
            phone.Host.Grant("Camera");
            phone.Tap("overview_menu_top_qrpay");
            phone.Until(() => phone.Top.GetType().Name == "UniversalQRScanPage");
            // A code the bank holds as already expired.
            phone.Host.Scan("999999999WEB0OLD01");
            phone.Until(() => phone.Alerts.Count > 0);

            Assert.StartsWith("This sign-in QR code has been used or has expired", Assert.IsType<AlertArguments>(phone.Alerts.Last()).Message);
            // The refusal leaves the scan page on top, and the bank's record keeps its Expired
            // status.
            Assert.Equal("UniversalQRScanPage", phone.Top.GetType().Name);
            Assert.Equal("Expired", (string)phone.Bank.Bank.Find("webLogins", "QRValue", "999999999WEB0OLD01")["Status"]);
        }

        // Registration proves the customer by the card's ATM PIN, and is for customers without mobile banking.
        [Fact]
        public void Register_TheBanksIdentityChecks()
        {
            StartOnLoginPage();
            var connection = PrinoMex.Current.Connection;
            // RegisterType 7 is used for every call here; the birth date is sent as yyyyMMdd, not
            // in the dd/MM/yyyy form typed on the pages.
            DTO.RegisterInfoEntity Info(string card, string atmPin, string account, string citizen, string dob) =>
                new DTO.RegisterInfoEntity { RegisterType = 7, CardNo = card, ATMPIN = atmPin, AccountNo = account, CitizenID = citizen, DateOfBirth = dob };

            // Correct card, account and identity with a wrong ATM PIN is refused with M0022.
            var wrongPin = Call(connection.VerifyInfoRegister(Info("4265790011110031", "111111", "1231000031", "1100700000035", "19920220")));
            Assert.Equal("M0022", wrongPin.ErrorCode);
            // A customer who already has mobile banking is refused with M0027.
            var registered = Call(connection.VerifyInfoRegister(Info("4265790011110011", "246810", "1231000011", "1100700000019", "19850401")));
            Assert.Equal("M0027", registered.ErrorCode);
            // Setting a PIN without a passed OTP step fails, and the next line shows the
            // unregistered customer still has no mobile banking.
            var noOtp = Call(connection.RegisterPin("123456"));
            Assert.True(noOtp.IsError());
            Assert.False((bool)phone.Bank.Bank.Customer("1000000003")["MobileBanking"]);
        }

        // The temporary PIN goes by SMS to the customer whose account, citizen id and birth date were given; only
        // that PIN with that account starts the OTP step.
        [Fact]
        public void TemporaryPin_OnlyTheOneSent_WithItsAccount_LeadsToTheOtp()
        {
            StartOnLoginPage();
            var connection = PrinoMex.Current.Connection;
            // A birth date one day off from the customer's is refused with M0031.
            Assert.Equal("M0031", Call(connection.RequestNewTempPassword(null, "1231000021", "1100700000027", "16/09/1990")).ErrorCode);
            Assert.False(Call(connection.RequestNewTempPassword(null, "1231000021", "1100700000027", "15/09/1990")).IsError());
            string sent = System.Text.RegularExpressions.Regex.Match(phone.Bank.Lines.Last(l => l.Contains("temporary PIN")), "PIN (\\d{6})").Groups[1].Value;

            // The sent PIN paired with another customer's account is refused just like a wrong
            // PIN.
            Assert.Equal("M0032", Call(connection.VerifyTempPIN("1231000011", sent)).ErrorCode);
            Assert.Equal("M0032", Call(connection.VerifyTempPIN("1231000021", sent == "000000" ? "111111" : "000000")).ErrorCode);
            var otp = Call(connection.VerifyTempPIN("1231000021", sent));
            Assert.False(otp.IsError());
            // The accepted temporary PIN starts the OTP step, and the OTP's reference number ends
            // the SMS sent to the customer.
            Assert.Equal(7, otp.UserType);
            Assert.EndsWith($"(ref {otp.OTPRefNo})", phone.Bank.Lines.Last(l => l.StartsWith("SMS to 0822222222")));
        }

        // A withdrawal needs a consent that was given, then the PIN; three wrong PINs lock it with the code the
        // withdrawal page knows for a locked PIN (it then offers to unlock it).
        [Fact]
        public void ConsentWithdrawal_NeedsAGivenConsent_AndLocksAfterThreeWrongPins()
        {
            phone.WithBank().SignIn();
            var connection = PrinoMex.Current.Connection;
            DTO.PDPA.WithdrawEntity Consent(string code) => new DTO.PDPA.WithdrawEntity { ConsentTypeCode = code };

            // Code 107 was never given, so it cannot be withdrawn.
            Assert.Equal("WC05", Call(connection.PreConfirmWithdrawConsent(new System.Collections.Generic.List<DTO.PDPA.WithdrawEntity> { Consent("107") })).ErrorCode);
            Assert.Equal(1, Call(connection.PreConfirmWithdrawConsent(new System.Collections.Generic.List<DTO.PDPA.WithdrawEntity> { Consent("101") })).ConfirmFlow);
            // Two wrong PINs give M0002, the third gives M0293, and after that even the correct
            // PIN is refused with M0293.
            Assert.Equal("M0002", Call(connection.ConfirmWithdrawConsent("000000")).ErrorCode);
            Assert.Equal("M0002", Call(connection.ConfirmWithdrawConsent("000000")).ErrorCode);
            Assert.Equal("M0293", Call(connection.ConfirmWithdrawConsent("000000")).ErrorCode);
            Assert.Equal("M0293", Call(connection.ConfirmWithdrawConsent("135790")).ErrorCode);
            // Consent 101 keeps its Y through the locked attempts.
            Assert.Equal("Y", (string)Consents("1000000001")["Consents"]["101"]);
        }

        // A statement is for the months the bank keeps, up to yesterday, of the customer's own account.
        [Fact]
        public void EStatement_ThePeriodAndAccountTheBankAllows()
        {
            phone.WithBank().SignIn();
            var connection = PrinoMex.Current.Connection;
            var yesterday = DateTime.Today.AddDays(-1);
            // Seven months back is refused with ST04, and so is a period that ends today.
            Assert.Equal("ST04", Call(connection.SubmitRequestStatement("1231000011", DateTime.Today.AddMonths(-7), yesterday, "en", "a@b.example")).ErrorCode);
            Assert.Equal("ST04", Call(connection.SubmitRequestStatement("1231000011", yesterday, DateTime.Today, "en", "a@b.example")).ErrorCode);
            // Another customer's account is refused with ST01.
            Assert.Equal("ST01", Call(connection.SubmitRequestStatement("1231000021", yesterday, yesterday, "en", "a@b.example")).ErrorCode);
            // Six months back up to yesterday is accepted, the widest period checked here.
            Assert.False(Call(connection.SubmitRequestStatement("1231000011", DateTime.Today.AddMonths(-6), yesterday, "en", "a@b.example")).IsError());
        }
    }
}
