// From the real start through the bank's servers' stand-in: mutual funds, the suitability test,
// the robo advisor, debentures, and the applications (NCB report, SMS banking, auto-debit); then the bank's checks
// that these jobs rest on.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    /// <summary>
    /// Each xUnit test runs on a fresh instance of this class, so each one gets its own phone and
    /// bank data. Data seeded or changed in one test is gone by the next, and the store can be
    /// edited before signing in to set up a case.
    /// </summary>
    public class WealthTests : IDisposable
    {
        /// <summary>
        /// The one phone every helper and test drives. It is created with the bank attached, so
        /// Store and Balance read the same data that the app's requests change.
        /// </summary>
        readonly Phone phone = new Phone().WithBank();

        /// <summary>
        /// xUnit calls Dispose after each test, because the class implements IDisposable. This
        /// releases the phone before the next instance builds its own.
        /// </summary>
        public void Dispose() => phone.Dispose();

        /// <summary>
        /// The bank's data as JSON. Tests seed it before navigating, for example adding a fund
        /// company or rewriting a subscription, and read it afterwards to check what the app sent.
        /// </summary>
        JObject Store => phone.Bank.Bank.Data;

        /// <summary>
        /// Reads an account's balance as a decimal, so comparisons against literals such as 45000m
        /// are exact and have no floating-point drift.
        /// </summary>
        decimal Balance(string accountNo) => (decimal)phone.Bank.Bank.Account(accountNo)["Balance"];

        /// <summary>Signs the customer in (Phone.SignIn puts off the overview's prompt to verify an unverified email).</summary>
        void SignIn(string customer)
        {
            // Returns only once the overview's all-menu tile is on screen, so a caller's next tap
            // does not land on the sign-in page.
            phone.SignIn(customer);
            phone.Until(() => phone.OnScreen("grid_menu_all"));
        }

        /// <summary>Signs the customer in and opens a menu of the overview's all-menu page.</summary>
        void OpenMenu(string customer, string menu)
        {
            SignIn(customer);
            // The menus are reached through the all-menu page. Its coachmarks are closed before
            // the menu is tapped.
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap(menu);
        }

        /// <summary>
        /// Polls until the top page's runtime type name equals pageName exactly, giving up after ms
        /// milliseconds (20 seconds by default). Only the short type name is compared, so the
        /// namespace does not matter.
        /// </summary>
        void Wait(string pageName, int ms = 20000) => phone.Until(() => phone.Top.GetType().Name == pageName, ms);

        // Customer 1's mutual fund transactions, on one of the page's tabs (TabSell, TabSwitch, TabRSP).
        void OpenTransactionsTab(string tab)
        {
            // Always signs in as customer 1 and then goes through the mutual fund overview's
            // grid_menu_mf80 entry. Each Wait keeps the next tap from racing the page push.
            SignIn("1000000001");
            phone.Tap("grid_menu_26");
            Wait("MutualFundNewOverviewMenu");
            phone.Tap("grid_menu_mf80");
            Wait("MutualFundTransactionPage");
            phone.Tap(tab);
        }

        // Customer 1's BRX-FI units, through the disclaimer to the redemption page's recurring plan panel.
        void OpenTheSalePlan()
        {
            OpenTransactionsTab("TabSell");
            // The tab's fund rows arrive after the page is shown, so it waits for BRX-FI's row
            // before tapping it.
            phone.Until(() => phone.OnScreen("BRX-FI"));
            ThroughTheDisclaimer("BRX-FI");
            // After the disclaimer, a holding on the sell tab lands on the redemption page, which
            // carries the recurring plan's panel.
            Wait("MutualFundRedemptionBy");
            phone.Tap("(area)");   // the recurring plan's panel
        }

        // From a fund's row, through its detail and the disclaimer, on from the transfer page.
        void ThroughTheDisclaimer(string fund)
        {
            // Stops right after tapping Next on the transfer page and does not wait for what
            // follows. Each caller waits for its own next page: TransferPage for a buy,
            // MutualFundRedemptionBy for a sale, or the switch search.
            phone.Tap(fund);
            Wait("MutualFundDetail");
            phone.Tap("btn");
            Wait("WebViewPage");
            phone.Tap("disclaimerCheckBox.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("MutualFundTransfer");
            phone.Tap("Next");
        }

        // From a holding to the funds to switch into.
        void OpenSwitchFrom(string fund)
        {
            ThroughTheDisclaimer(fund);
            // The switch target search page. Callers wait for its fund type rows before picking
            // one.
            Wait("MutualFundSearchFundSwitchTransfer");
        }

        /// <summary>
        /// The message of the newest AlertArguments among the phone's alerts, or null if there is
        /// none. OfType skips any other kind of entry in the list. Tests wait for this to become
        /// non-null after the action they expect to raise an alert.
        /// </summary>
        string LastAlert => phone.Alerts.OfType<AlertArguments>().LastOrDefault()?.Message;

        /// <summary>From the overview to the amount step of buying a fund (the mutual fund menu, its transaction page).</summary>
        void BuyFund(string fund, string amount)
        {
            SignIn("1000000001");
            phone.Tap("grid_menu_26");
            Wait("MutualFundNewOverviewMenu");
            phone.Tap("grid_menu_mf80");
            // Fund rows load after the transaction page appears, so it waits for the fund's code
            // to be on screen before tapping it.
            phone.Until(() => phone.OnScreen(fund));
            ThroughTheDisclaimer(fund);
            Wait("TransferPage");
            // Leaves the step after tapping Next. Callers then wait either for the confirm page or
            // for a bank alert.
            phone.Type("entAmount", amount);
            phone.Tap("NewWealthNextButton");
        }

        [Fact]
        public void MutualFund_Buy_DebitsTheAccount_AndAddsUnitsAtTheNav()
        {
            // Buys 5,000 THB of BRX-MM from the savings account 1231000011.
            BuyFund("BRX-MM", "5000");
            Wait("MutualFundConfirm");
            // The confirm page shows the amount with thousands separators and two decimals.
            Assert.True(phone.OnScreen("5,000.00 THB"));
            phone.Tap("btnConfirm");
            Wait("MutualFundResult");

            // The savings account starts at 50,000, so 50,000 − 5,000 = 45,000.
            Assert.Equal(45000m, Balance("1231000011"));
            // Single also checks that the buy added to, or created, exactly one holding row for
            // this account and fund.
            var holding = Store["fundHoldings"].OfType<JObject>().Single(h => (string)h["AccountNo"] == "7000000011" && (string)h["FundCode"] == "BRX-MM");
            Assert.Equal(400m, (decimal)holding["Units"]);   // 5,000 THB at the NAV of 12.5000
            // The fund account's own balance in the bank data is checked as well.
            Assert.Equal(31537.50m, (decimal)phone.Bank.Bank.Account("7000000011")["Balance"]);
        }

        [Fact]
        public void MutualFund_BuyAboveTheBalance_ShowsTheBanksMessage_AndMovesNothing()
        {
            // 60,000 THB is more than the savings account's 50,000, so the bank refuses the order.
            BuyFund("BRX-FI", "60000");
            phone.Until(() => LastAlert != null);

            // The alert carries the bank's message word for word.
            Assert.Equal("Insufficient balance in account 1231000011", LastAlert);
            // The app stays on the amount step, and the balance is untouched.
            Assert.Equal("TransferPage", phone.Top.GetType().Name);
            Assert.Equal(50000m, Balance("1231000011"));
        }

        // A fund that customer 1 does not hold: its detail's quick actions put it in the wishlist.
        [Fact]
        public void MutualFundDetail_OfAFundNotHeld_PutsItInTheWishlist()
        {
            SignIn("1000000001");
            phone.Tap("grid_menu_26");
            Wait("MutualFundNewOverviewMenu");
            phone.Tap("grid_menu_mf80");
            phone.Until(() => phone.OnScreen("BRX-MIX"));
            phone.Tap("BRX-MIX");
            Wait("MutualFundDetail");
            // Resource lookups keep the label text in step with the app's current language. It
            // waits for the button before tapping because the detail page fills in after it is
            // pushed.
            phone.Until(() => phone.OnScreen(Phone.Res("MutualFundResources", "AddToWishlist")));
            phone.Tap(Phone.Res("MutualFundResources", "AddToWishlist"));
            // The button's label turning into the wishlist label shows the request has finished,
            // so the store is read only after that.
            phone.Until(() => phone.OnScreen(Phone.Res("MutualFundResources", "Wishlist")));
            // Single also checks that the wishlist was empty before and received exactly one
            // entry.
            Assert.Equal("BRX-MIX", (string)Store["fundFavourites"].Single()["FundCode"]);
        }

        [Fact]
        public void MutualFund_SwitchOfUnits_FromTheSwitchTabsHoldings_MovesTheUnitsAtBothNavs()
        {
            OpenTransactionsTab("TabSwitch");
            // The switch tab lists only the customer's holdings. BRX-EQ is held; BRX-MIX is a fund
            // that is not held and must not appear.
            phone.Until(() => phone.OnScreen("BRX-EQ"));   // the holdings, not every fund
            Assert.False(phone.OnScreen("BRX-MIX"));
            OpenSwitchFrom("BRX-FI");
            phone.Until(() => phone.OnScreen("Mixed Fund"));
            phone.Tap("Mixed Fund");
            phone.Tap("BRX-MIX");
            phone.Tap("btn_next");
            Wait("MutualFundRedemptionBy");
            // Switches by a number of units rather than by amount. The picker's item text comes
            // from the resources.
            phone.Host.Pick("PickerRedemptionBy.ctrPicker", Phone.Res("MutualFundResources", "RedemChoice_UnitsAmount"));
            phone.Type("EntryNumber.txtBoxData", "200");
            phone.Tap("BtnNext");
            Wait("MutualFundConfirm");
            phone.Tap("btnConfirm");
            Wait("MutualFundResult");

            // Reads the fund account 7000000011's units in one fund. Single fails on a missing or
            // duplicated holding row.
            decimal Units(string fund) => (decimal)Store["fundHoldings"].OfType<JObject>().Single(h => (string)h["AccountNo"] == "7000000011" && (string)h["FundCode"] == fund)["Units"];
            // 200 units left BRX-FI, leaving 800.
            Assert.Equal(800m, Units("BRX-FI"));
            // 2,050 / 11.00 = 186.363636…, kept to four decimals as 186.3636.
            Assert.Equal(186.3636m, Units("BRX-MIX"));   // 200 units at 10.25 = 2,050 THB, at the NAV of 11.00
        }

        // A holding in the only fund of its company: the switch page opens with no fund to switch into.
        [Fact]
        public void MutualFund_SwitchFromTheOnlyFundOfItsCompany_ListsNoFundToSwitchInto()
        {
            ((JArray)Store["fundCompanies"]).Add(new JObject { ["AssetCompany"] = "SOLAM", ["NameEN"] = "Sole Asset Management", ["NameTH"] = "Sole Asset Management" });
            // The clone copies BRX-FI's other fields. DeepClone keeps the changes to code and
            // company off BRX-FI itself. The new company SOLAM, added above, has this fund alone.
            var fund = (JObject)Store["funds"].OfType<JObject>().Single(f => (string)f["FundCode"] == "BRX-FI").DeepClone();
            fund["FundCode"] = "SOL-FI";
            fund["AssetCompany"] = "SOLAM";
            ((JArray)Store["funds"]).Add(fund);
            ((JArray)Store["fundHoldings"]).Add(new JObject { ["AccountNo"] = "7000000011", ["FundCode"] = "SOL-FI", ["Units"] = 500m, ["Cost"] = 5000m });
            // The new holding of 500 SOL-FI units appears on the switch tab alongside the
            // customer's other holdings.
            OpenTransactionsTab("TabSwitch");
            phone.Until(() => phone.OnScreen("SOL-FI"));
            OpenSwitchFrom("SOL-FI");

            // With no fund of the same company to offer, no other fund is listed, and Next stays
            // disabled.
            Assert.False(phone.OnScreen("BRX-MIX"));
            Assert.False(phone.Top.FindByName<Button>("btn_next").IsEnabled);
        }

        [Fact]
        public void MutualFund_SwitchOfUnits_ASecondDotTypedInTheUnits_TurnsNextOff()
        {
            OpenTransactionsTab("TabSwitch");
            phone.Until(() => phone.OnScreen("BRX-EQ"));
            OpenSwitchFrom("BRX-FI");
            phone.Until(() => phone.OnScreen("Mixed Fund"));
            phone.Tap("Mixed Fund");
            phone.Tap("BRX-MIX");
            phone.Tap("btn_next");
            Wait("MutualFundRedemptionBy");
            phone.Host.Pick("PickerRedemptionBy.ctrPicker", Phone.Res("MutualFundResources", "RedemChoice_UnitsAmount"));
            // Reads Next's state from the current top page each time it is called, so it reflects
            // the page after each entry.
            bool NextEnabled() => phone.Top.FindByName<Button>("BtnNext").IsEnabled;
            // A plain decimal number of units enables Next.
            phone.Type("EntryNumber.txtBoxData", "1.5");
            Assert.True(NextEnabled());
            // The second entry holds two dots, which does not parse as a number, so Next turns off
            // again.
            phone.Type("EntryNumber.txtBoxData", "1..5");   // a slip of the thumb: not a number of units
            Assert.False(NextEnabled());
        }

        // A regular savings plan that sells units monthly, between the start and end dates that the customer picks.
        [Fact]
        public void MutualFundPlan_AMonthlySaleOfUnits_RunsBetweenTheDatesPicked()
        {
            // The start is 20 days ahead and the end six months after the start. AddMonths clamps
            // to the last day of the month when the day does not exist there.
            DateTime start = DateTime.Today.AddDays(20), end = start.AddMonths(6);
            OpenTheSalePlan();
            phone.Host.Pick("RecurringPicker", Phone.Res("TransferResources", "schedule_recurring_monthly"));
            phone.Host.Pick("MonthlyDatePicker", "10");
            // The date pickers take text in yyyy-MM-dd form. The stored plan keeps its dates as
            // yyyyMMdd, compared below.
            phone.Type("StartPicker", start.ToString("yyyy-MM-dd"));
            phone.Type("EndPicker", end.ToString("yyyy-MM-dd"));
            phone.Host.Pick("PickerRedemptionBy.ctrPicker", Phone.Res("MutualFundResources", "RedemChoice_UnitsAmount"));
            phone.Type("EntryNumber.txtBoxData", "250");
            phone.Tap("BtnNext");
            Wait("MutualFundConfirm");
            phone.Tap("btnConfirm");
            Wait("MutualFundResult");

            // The new plan is expected to be the last entry appended to rspPlans.
            var plan = Store["rspPlans"].OfType<JObject>().Last();
            // Comparing one tuple checks status, day of month, start and end together, and a
            // failure shows all four values side by side.
            Assert.Equal(("Active", "10", start.ToString("yyyyMMdd"), end.ToString("yyyyMMdd")),
                ((string)plan["Status"], (string)plan["DayOfMonth"], (string)plan["StartDate"], (string)plan["EndDate"]));
        }

        [Fact]
        public void MutualFundHistory_ARedeemToAnAccountWithNoName_ShowsTheAccountNumber()
        {
            SignIn("1000000001");
            // Builds the history view model directly from one sell-fund entry that has no
            // ToAccName. The row detail must then fall back to the destination account number.
            var vm = new BrasaRex.ViewModels.MutualFundHistoryViewModel(new BrasaRex.DTO.TransactionHisEntity
            {
                TransactionType = BrasaRex.DTO.TransactionType.SellFund, FrAccName = "BRX-FI", FrAccNo = "7000000011", ToAccNo = "1231000011", Amount = 100m
            });
            // The masked form of the account number is what the row is expected to show.
            // TransactionType.None is passed for the masking.
            string accNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccount("1231000011", BrasaRex.DTO.TransactionType.None);
            // Single means exactly one detail mentions the masked number. Details with a null
            // Details field are skipped before Contains is called.
            var redeemTo = vm.HistoryRowItems.SelectMany(r => r.Details).Single(d => d.Details != null && d.Details.Contains(accNo));
            Assert.Equal(accNo, redeemTo.DetailText);
        }

        [Fact]
        public void SuitabilityTest_ScoresTheAnswers_IntoARiskLevel_ThatThePageShows_AndKeepsIt()
        {
            OpenMenu("1000000002", "grid_menu_26");
            Wait("MutualFundNewOverviewMenu");
            phone.Tap("grid_menu_mf83");
            Wait("NewSuitRiskAssessment");
            // The questions arrive after the page is shown, so it waits for the first radio
            // button.
            phone.Until(() => phone.OnScreen("rdo_choice3_1_newsuit"));
            // Choice 3 of the ten scored questions (question 4, several choices, counts its highest: 4): 31 points.
            foreach (int q in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })
                phone.Tap($"rdo_choice3_{q}_newsuit");
            // Question 4 also takes choice 4, so the ten scored questions total 9 × 3 + 4 = 31.
            phone.Tap("rdo_choice4_4_newsuit");
            // Questions 11 to 16 are answered with choice 1. By the count above, they add nothing
            // to the 31.
            foreach (int q in new[] { 11, 12, 13, 14, 15, 16 })
                phone.Tap($"rdo_choice1_{q}_newsuit");
            // The agreement box has to be ticked for Agree to go on to the result page.
            phone.Tap("SyrorelCheckBox.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("NewSuitRiskAssessmentResultCal");

            // The result page shows the score with the level in brackets, plus the level's name.
            Assert.True(phone.OnScreen("31 [4]"));
            Assert.True(phone.OnScreen("High risk"));
            phone.Tap("btnNext");
            Wait("NewSuitRiskDoc");
            // The risk document is scrolled before its Next is tapped. The profile is checked only
            // after that page returns to the overview.
            phone.Host.Scroll();
            phone.Tap("btnNext");
            Wait("MutualFundNewOverviewMenu");
            // Single also checks that the test leaves exactly one risk profile for the customer.
            var profile = Store["fundRiskProfiles"].OfType<JObject>().Single(p => (string)p["CustomerID"] == "1000000002");
            Assert.Equal(4, (int)profile["RiskLevel"]);
            Assert.Equal(31, (int)profile["Score"]);
        }

        /// <summary>The fund account opening's form, from its terms to the summary's Next (customer 1000000002, payout 1231000021).</summary>
        void FundOpeningForm()
        {
            Wait("TermandConditionsPage");
            phone.Until(() => phone.OnScreen("AgreeButton"));
            // Each terms page in these flows is scrolled before its Agree is tapped.
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("MFAOPDPA");
            // The first of the consent page's unticked boxes is ticked before OK.
            phone.Tap("uncheckbox #1");
            phone.Host.Scroll();
            phone.Tap("btnOK");
            Wait("MFAOInfo1Personal");
            phone.Host.Pick("PickerGender.ctrPicker", "Female");
            phone.Type("EntryPersonalDopha.txtBoxData", "ME1-7654321-09");   // the laser code of the store's ID card
            phone.Tap("ChooseDate2");                                         // a lifetime card: the bank gives its date
            phone.Tap("btnNext");
            Wait("MFAOInfo1Personal_2");
            // Seven pickers, each named Picker{name}.ctrPicker, are filled from the pairs. The
            // flip's second personal page uses the same list.
            foreach (var (picker, item) in new[] { ("Status", "Single"), ("Occupation", "Student"), ("GroupOfWorkPlaceBusiness", "Public"),
                ("WorkPlaceBusiness", "Government agency"), ("Income", "15,000 - 29,999 Baht"), ("CountryOfIncome", "Domestic"), ("SourceOfIncome", "Savings") })
                phone.Host.Pick($"Picker{picker}.ctrPicker", item);
            phone.Type("EntryPersonalWorkPlaceName.txtBoxData", "Chiang Mai University");
            phone.Tap("btnNext");
            Wait("MFAOInfo3Address");
            // Uses the address from the ID card rather than typing one.
            phone.Tap("RSAddressIDcard.radioBtn");
            phone.Tap("btnNext");
            Wait("MFAOInfo4Contact");
            phone.Tap("btnNext");
            Wait("MFAOInfo5Investment");
            // Picks the first investment objective and declares no position held, the least the
            // investment page needs.
            phone.Tap("rdo_obj0_mutualfund");
            phone.Tap("RSInvestmentDontHavePosition.radioBtn");
            phone.Tap("btnNext");
            Wait("MFAOInfo6Benefit");
            // Declares the customer as the beneficial owner.
            phone.Tap("RSBenefitOwner.radioBtn");
            phone.Tap("btnNext");
            Wait("MFAOFatca");                         // no FATCA declaration on file yet
            phone.Tap("AgreeButton");
            Wait("MFAOSelectAccount");
            phone.Tap("rdo_account1_mutualfund");      // savings 1231000021
            phone.Tap("btnNext_Click");
            Wait("MFAOSummaryAccountOpening");
            phone.Host.Scroll();
            phone.Tap("btnNext");
        }

        [Fact]
        public void FundAccountOpening_ForACustomerWithNone_OpensTheAccount_AfterTheForm_TheSuitabilityTest_AndTheOtp()
        {
            OpenMenu("1000000002", "grid_menu_31");
            // Customer 2 holds no fund account, so the opening goes on from the form's summary to
            // the suitability test.
            FundOpeningForm();
            Wait("NewSuitRiskAssessment");             // no suitability test yet: 31 points, as in the suitability test above
            phone.Until(() => phone.OnScreen("rdo_choice3_1_newsuit"));
            foreach (int q in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })
                phone.Tap($"rdo_choice3_{q}_newsuit");
            // The same answers as the suitability test give 9 × 3 + 4 = 31 points.
            phone.Tap("rdo_choice4_4_newsuit");
            foreach (int q in new[] { 11, 12, 13, 14, 15, 16 })
                phone.Tap($"rdo_choice1_{q}_newsuit");
            phone.Tap("SyrorelCheckBox.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("NewSuitRiskAssessmentResultCal");
            phone.Tap("btnNext");
            Wait("NewSuitRiskDoc");
            phone.Host.Scroll();
            phone.Tap("btnNext");
            Wait("MFConfirmOTPNewPage");
            // A wrong code first. The alert must be dismissed with OK before the right code from
            // phone.Otp() is entered.
            phone.Keys("NumpadNewOTP.Button", "000000");
            phone.Until(() => LastAlert == "The OTP is incorrect.");
            phone.Tap("OK");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Wait("MFAOOpeningSuccess");

            // Single fails if the opening created no fund account or more than one.
            var opened = phone.Bank.Bank.AccountsOf("1000000002").Single(a => (string)a["AccountType"] == "MutualFund");
            // The payout account is the savings account chosen on the select account page.
            Assert.Equal("1231000021", (string)opened["PayoutAccountNo"]);
            Assert.Equal(31, (int)Store["fundRiskProfiles"].OfType<JObject>().Single(p => (string)p["CustomerID"] == "1000000002")["Score"]);
            // new int[9] is nine zeros. Assert.Equal compares the stored FATCA answers against it
            // element by element.
            Assert.Equal(new int[9], Store["fundFatca"].OfType<JObject>().Single(f => (string)f["CustomerID"] == "1000000002")["Answers"].Select(a => (int)a));
        }

        [Fact]
        public void FundAccountOpening_ForACustomerPastTheCardAge_GoesOnWithTheCardsExpiryLeftEmpty()
        {
            // Moves the customer's date of birth back so that she is past the card's age limit.
            // This is set before signing in, so the form reads it.
            Store["customers"].OfType<JObject>().Single(c => (string)c["CustomerID"] == "1000000002")["DOB"] = "1950-09-15";
            OpenMenu("1000000002", "grid_menu_31");
            Wait("TermandConditionsPage");
            phone.Until(() => phone.OnScreen("AgreeButton"));
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("MFAOPDPA");
            phone.Tap("uncheckbox #1");
            phone.Host.Scroll();
            phone.Tap("btnOK");
            Wait("MFAOInfo1Personal");
            phone.Host.Pick("PickerGender.ctrPicker", "Female");
            phone.Type("EntryPersonalDopha.txtBoxData", "ME1-7654321-09");
            // Unlike the opening form, this picks the first date option.
            phone.Tap("ChooseDate1");                                         // a date of her own, which at 76 she may leave empty
            phone.Tap("btnNext");
            // The test has no Assert. It rests on this Wait reaching the second personal page with
            // the expiry left empty.
            Wait("MFAOInfo1Personal_2");
        }

        /// <summary>The flip of customer 1000000001's older fund account 7000000011, from the fund's buy to the contact page.</summary>
        void FlipToContact()
        {
            SignIn("1000000001");
            phone.Tap("grid_menu_26");
            Wait("MutualFundNewOverviewMenu");
            phone.Tap("grid_menu_mf80");
            phone.Until(() => phone.OnScreen("BRX-GOLD"));
            phone.Tap("BRX-GOLD");
            // The buy button on the fund's detail page. For this older account it raises an alert
            // instead of going to the disclaimer.
            phone.Tap("btn");
            phone.Until(() => LastAlert != null);      // CheckFlipOA: 7000000011 was not opened with the form
            // Dismissing the alert leads to the flip's own start page.
            phone.Tap("error_button_ok");
            Wait("FlipPage");
            phone.Tap("btnNext");
            Wait("TermandConditionsPage");
            phone.Until(() => phone.OnScreen("AgreeButton"));
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("FlipRegisterPage1Personal");
            phone.Host.Pick("PickerGender.ctrPicker", "Male");
            phone.Type("EntryPersonalDopha.txtBoxData", "JT0-1234567-89");
            // The flip asks the same card questions as the opening form and gets the same answer.
            phone.Tap("ChooseDate2");
            phone.Tap("btnNext");
            Wait("FlipRegisterPage2Personal");
            // The same seven picker choices as the opening form's second page.
            foreach (var (picker, item) in new[] { ("Status", "Single"), ("Occupation", "Student"), ("GroupOfWorkPlaceBusiness", "Public"),
                ("WorkPlaceBusiness", "Government agency"), ("Income", "15,000 - 29,999 Baht"), ("CountryOfIncome", "Domestic"), ("SourceOfIncome", "Savings") })
                phone.Host.Pick($"Picker{picker}.ctrPicker", item);
            phone.Type("EntryPersonalWorkPlaceName.txtBoxData", "Chulalongkorn University");
            phone.Tap("btnNext");
            Wait("FlipRegisterPage5Address");
            phone.Tap("RSAddressIDcard.radioBtn");
            phone.Tap("btnNext");
            // Stops on the contact page, so a test can watch the mobile entry before tapping Next.
            Wait("FlipRegisterPage6Contact");
        }

        [Fact]
        public void FundAccountFlip_OfAnOlderAccount_ThroughItsPages_AndTheOtp_ThenBuysTheFundOnlyFormAccountsHold()
        {
            FlipToContact();
            phone.Tap("btnNext");
            Wait("FlipRegisterPage7Investment");
            phone.Tap("rdo_obj0_mutualfund");
            phone.Tap("RSInvestmentDontHavePosition.radioBtn");
            phone.Tap("btnNext");
            Wait("FlipRegisterPage8Benefit");
            phone.Tap("RSBenefitOwner.radioBtn");
            phone.Tap("btnNext");
            Wait("FlipRegisterPage9Fatca");
            phone.Tap("AgreeButton");
            Wait("FlipRegisterPage10SelectAccount");
            // Picks the current account as the new payout account. The buy below is then debited
            // from it.
            phone.Tap("rdo_account2_mutualfund");      // current 1230000012
            phone.Tap("btnNext_Click");
            Wait("FlipRegisterPage11Review");
            phone.Tap("btnNext");
            Wait("MFConfirmOTPNewPage");
            phone.Keys("NumpadNewOTP.Button", "000000");
            phone.Until(() => LastAlert == "The OTP is incorrect.");
            // The wrong code records no fund opening in the bank data.
            Assert.Empty(phone.Bank.Bank.List("fundOpenings"));
            phone.Tap("OK");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Wait("MFAOErrorPage");
            phone.Tap("btnBack");                      // the flip's success page goes on to the buy
            Wait("WebViewPage");
            phone.Tap("disclaimerCheckBox.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("MutualFundTransfer");
            phone.Tap("Next");
            Wait("TransferPage");
            // Buys 5,000 THB of BRX-GOLD, the fund that needed the flip.
            phone.Type("entAmount", "5000");
            phone.Tap("NewWealthNextButton");
            Wait("WebViewPage");                       // BRX-GOLD is riskier than the customer's level
            phone.Tap("higherRiskCheckBox.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("MutualFundConfirm");
            phone.Tap("btnConfirm");
            Wait("MutualFundResult");

            // After the flip, the older account's payout is the current account chosen.
            Assert.Equal("1230000012", (string)phone.Bank.Bank.Account("7000000011")["PayoutAccountNo"]);
            // The opening record is marked as flipped rather than as a new account.
            Assert.True((bool)Store["fundOpenings"].OfType<JObject>().Single(f => (string)f["AccountNo"] == "7000000011")["Flipped"]);
            // The current account started at 120,000, so 120,000 − 5,000 = 115,000.
            Assert.Equal(115000m, Balance("1230000012"));
            // The new BRX-GOLD holding is kept to four decimals of units.
            Assert.Equal(317.4603m, (decimal)Store["fundHoldings"].OfType<JObject>().Single(h => (string)h["AccountNo"] == "7000000011" && (string)h["FundCode"] == "BRX-GOLD")["Units"]);
        }

        // A mobile number that the bank's check rejects turns the contact page's entry red on the main thread.
        [Fact]
        public void FundAccountFlip_WithAMobileTheBankRejects_MarksTheEntryOnTheMainThread()
        {
            FlipToContact();
            // Thread ids recorded on each change of the entry's line colour.
            var threads = new System.Collections.Generic.List<int>();
            // Attached to the contact page's entry before anything is typed, so the first colour
            // change is caught.
            phone.Top.FindByName<Element>("EntryContactMobileTel").PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "ModeLineColor")
                    threads.Add(Environment.CurrentManagedThreadId);
            };
            // Counting alerts first makes the wait below a wait for a new alert rather than one
            // already shown.
            int alerts = phone.Alerts.Count;
            phone.Type("EntryContactMobileTel.txtBoxData", "0212345678");   // a landline's number
            phone.Tap("btnNext");
            phone.Until(() => phone.Alerts.Count > alerts);
            // NotEmpty proves that the colour did change. Without it, the All check below would
            // pass on an empty list.
            Assert.NotEmpty(threads);
            // Each change must come on the thread the test runs on, which these tests compare
            // against as the main thread.
            Assert.All(threads, t => Assert.Equal(Environment.CurrentManagedThreadId, t));
        }

        [Fact]
        public void FundAccountOpening_AfterTheDebentureRegistrationsRiskTest_RetakesTheFundsTest_AndOpensTheAccount()
        {
            OpenMenu("1000000002", "grid_menu_49");
            // The debenture registration runs first, so that its own risk test is on file when the
            // fund account is opened.
            Wait("CheckRegisterDebenturePage");
            phone.Tap("NextButton");
            Wait("DebentureConsentPage");
            phone.Host.Scroll();
            phone.Tap("BtnCheckBox");
            phone.Tap("AgreeButton");
            Wait("TermandConditionsPage");
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("DebentureRegisterFormPage");
            phone.Until(() => phone.OnScreen("MS. MALEE SUKSAN"));
            phone.Tap("lblConfirm_debenture");
            phone.Tap("NextButton");
            Wait("DebentureRegisterLaserIDPage");
            // The laser code is typed here without the dashes the fund forms use.
            phone.Type("txtLaser.txtBoxData", "ME1765432109");
            phone.Tap("btnNext");
            Wait("DebentureRegistrationSuitAssessmentPage");
            // The first ten suitQuestions entries are answered by tapping their Choice3EN text,
            // giving 10 × 3 = 30.
            foreach (var question in Store["suitQuestions"].Take(10))
                phone.Tap((string)question["Choice3EN"]);   // the debenture's ten questions: 30 points
            phone.Tap("chk_agreeSuitAssessment_Debenture");
            phone.Tap("Confirm");
            Wait("DebentureRegistrationSuitResultPage");
            phone.Tap("btnPrimary");
            Wait("DebentureRegisterResultPage");
            phone.Tap("ConfirmButton");
            Wait("DebentureMenuPage");
            // Back from the debenture menu to the overview, then on to the fund account opening.
            phone.Host.Back();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_31");
            FundOpeningForm();
            Wait("NewSuitRiskAssessmentView");         // the debenture's result, 30 points, offered to keep or retake
            // The kept debenture result shows its 30 points before the customer retakes the test.
            Assert.True(phone.OnScreen("30"));
            phone.Tap("btnNext");
            Wait("NewSuitRiskAssessment");             // the fund's own test, blank: 31 points as above
            phone.Until(() => phone.OnScreen("rdo_choice3_1_newsuit"));
            foreach (int q in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })
                phone.Tap($"rdo_choice3_{q}_newsuit");
            phone.Tap("rdo_choice4_4_newsuit");
            foreach (int q in new[] { 11, 12, 13, 14, 15, 16 })
                phone.Tap($"rdo_choice1_{q}_newsuit");
            phone.Tap("SyrorelCheckBox.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("NewSuitRiskAssessmentResultCal");
            phone.Tap("btnNext");
            Wait("NewSuitRiskDoc");
            phone.Host.Scroll();
            phone.Tap("btnNext");
            Wait("MFConfirmOTPNewPage");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Wait("MFAOOpeningSuccess");

            // Single checks that exactly one fund account exists after the whole path.
            Assert.Single(phone.Bank.Bank.AccountsOf("1000000002").Where(a => (string)a["AccountType"] == "MutualFund"));
            var profile = Store["fundRiskProfiles"].OfType<JObject>().Single(p => (string)p["CustomerID"] == "1000000002");
            // The fund's own 31 points replace the debenture's 30.
            Assert.Equal(31, (int)profile["Score"]);
            // Sixteen answers, the fund test's full set, not the debenture's ten.
            Assert.Equal(16, profile["Answers"].Count());
        }

        [Fact]
        public void RoboAdvisor_Answers_GiveTheInvestorType_AndTheChosenRecommendationIsKept()
        {
            OpenMenu("1000000002", "grid_menu_33");
            Wait("RoboWalkthroughPage");
            phone.Tap("btnNext");
            Wait("RoboQuestionPage");
            // Three questions, one answer each. Each answer's text is waited for because the next
            // question comes in after Next.
            foreach (string choice in new[] { "5 to 10 years", "Balanced growth", "Hold on" })
            {
                phone.Until(() => phone.OnScreen(choice));
                phone.Tap(choice);
                phone.Tap("btnNext");
            }
            Wait("RoboDisclaimerPage");
            phone.Tap("Robo_Confirm_Disclaimer");
            Wait("RoboInvestorTypePage");
            Assert.True(phone.OnScreen("Balanced"));   // 3 + 3 + 3 points
            phone.Tap("btnNext");
            Wait("RoboRecommendSolutionPage_New");
            phone.Tap("btnNext");
            Wait("SMAGraphRecommed");

            var chosen = Store["roboCustomers"].OfType<JObject>().Single(c => (string)c["CustomerID"] == "1000000002");
            // The investor type is stored as a string id.
            Assert.Equal("2", (string)chosen["InvestortypeID"]);
            Assert.Equal("MF", (string)chosen["SolutionID"]);   // the mix the page opens with
        }

        [Fact]
        public void RoboSubscription_OfTheRecommendedMix_FromItsMinimum_BuysEachFundAtItsShare()
        {
            // Customer 1 already has a recommendation, so the walkthrough goes straight to its
            // graph.
            OpenMenu("1000000001", "grid_menu_33");   // customer 1's recommendation: the balanced mix, 40/30/30
            Wait("RoboWalkthroughPage");
            phone.Tap("btnNext");
            Wait("SMAGraphRecommed");
            phone.Tap("btnNext");
            Wait("RoboInvestingSelectPage");
            // 1,000 / 0.30 = 3,333.33…, shown rounded up as 3,334.
            Assert.True(phone.OnScreen(string.Format(Phone.Res("RoboResources", "Robo_Inv_Select_Min"), "3,334")));   // 1,000 THB / 30%
            // Subscribes the whole mix rather than a single fund.
            phone.Tap(Phone.Res("RoboResources", "Robo_Sub_All"));
            bool NextEnabled() => phone.Top.FindByName<Button>("btnNext").IsEnabled;
            // 2,000 is below the 3,334 minimum, so Next stays off. 10,000 is above it, so Next
            // turns on.
            phone.Type("txtBoxData", "2000");
            Assert.False(NextEnabled());
            phone.Type("txtBoxData", "10000");
            Assert.True(NextEnabled());
            phone.Tap("btnNext");
            Wait("RoboInvestingSubscriptionPage");
            // Each row shows the fund, its share and its amount: 40% of 10,000 = 4,000 and 30% =
            // 3,000.
            Assert.True(phone.OnScreen("BRX-FI 40% 4,000.00"));
            Assert.True(phone.OnScreen("BRX-EQ 30% 3,000.00"));
            // Buys only the first fund of the mix here, through the same disclaimer as a single
            // fund buy.
            ThroughTheDisclaimer("BRX-FI");
            Wait("TransferPage");
            phone.Tap("NewWealthNextButton");   // the fund's share, 4,000 THB, fixed
            Wait("MutualFundConfirm");
            phone.Tap("btnConfirm");
            Wait("MutualFundResult");

            var subscription = Store["roboCustomers"].OfType<JObject>().Single(c => (string)c["CustomerID"] == "1000000001")["Subscription"];
            // The subscription keeps the total chosen, not just the amount bought so far.
            Assert.Equal(10000m, (decimal)subscription["Amount"]);
            var holding = Store["fundHoldings"].OfType<JObject>().Single(h => (string)h["AccountNo"] == "7000000011" && (string)h["FundCode"] == "BRX-FI");
            Assert.Equal(1390.2439m, (decimal)holding["Units"]);   // 1,000 + 4,000 THB at the NAV of 10.25
            // 50,000 − 4,000 = 46,000 left in the savings account.
            Assert.Equal(46000m, Balance("1231000011"));
        }

        [Fact]
        public void RoboSubscription_AFundBoughtSinceTheSubscription_ItsSubscribeButton_OpensTheFund()
        {
            // Customer 1 subscribed before the buys of BRX-FI and BRX-EQ in the bank's orders.
            var robo = Store["roboCustomers"].OfType<JObject>().Single(c => (string)c["CustomerID"] == "1000000001");
            // Replaces the subscription with one dated before the customer's fund buys.
            robo["Subscription"] = new JObject { ["Amount"] = 10000m, ["Date"] = "2026-11-01T00:00:00" };
            OpenMenu("1000000001", "grid_menu_33");
            Wait("RoboWalkthroughPage");
            phone.Tap("btnNext");
            Wait("SMAGraphRecommed");
            phone.Tap("btnNext");
            Wait("RoboInvestingSubscriptionPage");
            // The subscribe button of a fund already bought opens its detail page rather than a
            // buy. The test ends once that page is shown.
            phone.Tap(Phone.Res("RoboResources", "Robo_Sub_Detail"));
            Wait("MutualFundDetail");
        }

        /// <summary>From the debenture menu to the amount step of the offering (paid from the account <paramref name="from"/> chosen there).</summary>
        void SubscribeDebenture(string amount, string from = null)
        {
            OpenMenu("1000000001", "grid_menu_49");
            Wait("DebentureMenuPage");
            phone.Tap("reserve_debenture_bond");
            phone.Until(() => phone.OnScreen("BRX29DA"));
            phone.Tap("BRX29DA");
            Wait("DebentureAssetDetailPage");
            phone.Tap("subscribe");
            Wait("DebentureFactsheetWarningPage");
            // The factsheet warning's box is tapped three times by name before Agree.
            phone.Tap("uncheckbox");
            phone.Tap("uncheckbox");
            phone.Tap("uncheckbox");
            phone.Tap("btnAgree");
            Wait("TransferPage");
            // With no from account, the transfer page's default account pays.
            if (from != null)
            {
                phone.Tap("FromAccountLabel");
                phone.Tap(from);
            }
            // Keys enters the amount digit by digit on the numeric pad.
            phone.Keys("NumPad.Button", amount);
            phone.Tap("NextButton");
        }

        [Fact]
        public void Debenture_Subscription_PaidWithThePin_DebitsTheAccountChosen_AndIsListed()
        {
            // Pays from the current account, picked by its on-screen label.
            SubscribeDebenture("12000", "Current 120,000.00 THB 123-0-00001-2");
            phone.Tap("NextButton");
            Wait("DebentureRedeemAccountPage");
            // Redemptions go to the savings account, which the subscription itself does not debit.
            phone.Tap("1231000011");
            phone.Tap("btnNext_debenture");
            Wait("DebentureDeliveryMethodPage");
            phone.Tap("delivery_by_registered_mail");
            phone.Tap("nextButton");
            Wait("DebentureSubscriptionConfirmPage");
            Assert.True(phone.OnScreen("12.0000 Unit"));   // 12,000 THB at the par value of 1,000
            phone.Tap("btnNext_debenture");
            Wait("ConfirmOTPNewPage");
            // The test's title calls this the PIN. A fixed code is typed on the OTP box's pad, not
            // phone.Otp().
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Wait("DebentureSubscriptionResultPage");

            // 120,000 − 12,000 = 108,000 on the paying current account.
            Assert.Equal(108000m, Balance("1230000012"));
            Assert.Equal(50000m, Balance("1231000011"));
            // Assert.Single also returns the one subscription, so its set code can be checked.
            var subscription = Assert.Single(Store["debentureSubscriptions"].OfType<JObject>());
            Assert.Equal("BRX29DA", (string)subscription["SetCode"]);
        }

        // A history the bank can't list (a subscription to an offering since withdrawn) shows the bank's message.
        [Fact]
        public void DebentureHistory_TheBanksErrorIsShown()
        {
            // Replaces all debenture subscriptions with one for OLD25DA, a code that is not among
            // the offerings, so listing the history fails at the bank.
            Store["debentureSubscriptions"] = new JArray(new JObject
            {
                ["RefNo"] = "DB0001", ["CustomerID"] = "1000000001", ["SetCode"] = "OLD25DA", ["AssetType"] = 1, ["AccountNo"] = "1230000012",
                ["Amount"] = 10000m, ["Unit"] = 10m, ["Date"] = "2026-11-02T10:00:00",
            });
            OpenMenu("1000000001", "grid_menu_49");
            Wait("DebentureMenuPage");
            phone.Tap("reserve_history");
            phone.Tap("debenture_bond");
            Wait("DebentureHistoryListPage");
            phone.Until(() => LastAlert != null);

            // The alert carries the bank's own message, naming the offering.
            Assert.Equal("Unknown offering OLD25DA", LastAlert);
        }

        [Fact]
        public void Debenture_AmountBelowTheMinimum_ShowsThePagesMessage()
        {
            // 5,000 is below the offering's minimum. No from account is given, and the amount step
            // refuses to go on.
            SubscribeDebenture("5000");
            phone.Until(() => LastAlert != null);

            // The message is built from the page's resource format with the minimum, 10,000.00,
            // put into it.
            Assert.Equal(string.Format(Phone.Res("DebentureResources", "error_minimum_value"), "10,000.00"), LastAlert);
            // Nothing reaches the bank's subscriptions.
            Assert.Empty(Store["debentureSubscriptions"]);
        }

        // The IPO's suitability terms enable Agree past ScrollY 725: one scroll to their end does it, also once a saved
        // receipt's capture has laid out the pages (the terms page is then laid out at the screen's size when pushed).
        [Fact]
        public void IpoSuitabilityTerms_AfterASavedReceipt_OneScrollEnablesAgree()
        {
            SignIn("1000000001");
            // Storage permission is granted so the transfer's receipt can be saved and captured.
            phone.Host.Grant("Storage");
            phone.Tap("overview_menu_top_transfer");
            phone.Tap("Current 120,000.00 THB 123-0-00001-2");
            phone.CloseCoachmarks();
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1 #2");
            // A 300 THB transfer from the current account to the second savings row with that
            // label.
            phone.Keys("NumPad.Button", "300");
            phone.Tap("NextButton");
            phone.Tap("NextButton");
            phone.Tap("ConfirmButton");
            // Saving the receipt can take longer than a page push, hence the 30-second wait.
            phone.Until(() => phone.OnScreen(Phone.Res("TransferResources", "result_message_saved_receipt")), 30000);
            phone.Tap("DoneButton");
            // Either the overview or the yearly review page may follow Done. The review is backed
            // out of when it appears.
            phone.Until(() => phone.OnScreen("grid_menu_all") || phone.Top.GetType().Name == "KYCReviewLandingPage");
            if (phone.Top.GetType().Name == "KYCReviewLandingPage")   // the bank asks for the yearly review after a transfer
                phone.Host.Back();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_49");
            phone.Tap("Reserve_IPO");
            phone.Tap("GRNRTL");
            phone.Tap("subscribe");
            phone.Tap("SyrorelCheckBox.uncheckbox");
            phone.Tap("btnAgree");
            Wait("IPOSuitTermPage");
            phone.Host.Scroll();
            // Lets the scroll's pending work run out before the Agree button's state is read.
            phone.Host.RunUntilIdle();
            Assert.True(phone.Top.FindByName<Button>("btnAgree").IsEnabled);
        }

        /// <summary>From the NCB menu to the OTP page of a request for the package, with a typed document address.</summary>
        void RequestNcb(string package)
        {
            OpenMenu("1000000001", "grid_menu_11");
            Wait("TermandConditionsPage");
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("TransferPage");
            // The fee is paid from the savings account.
            phone.Tap("Savings");
            phone.Until(() => phone.OnScreen(package));
            phone.Tap(package);
            Wait("ApplyNcbInfoPage");
            // Edits the document address, so the request carries the typed address rather than the
            // one on file.
            phone.Tap("apply_ncb_info_button_edit");
            Wait("ApplyNcbAddressEditPage");
            phone.Type("StreetEntry.txtBoxData", "99/1 Moo 2");
            phone.Type("RoadEntry.txtBoxData", "Silom");
            phone.Type("SubDistrictEntry.txtBoxData", "Suriyawong");
            phone.Type("DistrictEntry.txtBoxData", "Bang Rak");
            phone.Host.Pick("ProvincePicker", "Bangkok");
            phone.Type("PostalCodeEntry.txtBoxData", "10500");
            phone.Tap("button_DONE");
            Wait("ApplyNcbInfoPage");
            phone.Tap("NextButton");
            // The fee step's note label shows that the next page is up before its Next is tapped.
            phone.Until(() => phone.OnScreen("transfer_label_note"));
            phone.Tap("NextButton");
            Wait("ApplyNcbConfirmPage");
            phone.Tap("button_CONFIRM");
            Wait("ConfirmOTPNewPage");
        }

        [Fact]
        public void NcbReport_ConfirmedWithTheOtp_DebitsThePackagesFee()
        {
            RequestNcb("2 reports");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Wait("ApplyNcbResultPage");

            // The two-report package's fee is 250, so 50,000 − 250 = 49,750.
            Assert.Equal(49750m, Balance("1231000011"));
            var application = Assert.Single(Store["applications"].OfType<JObject>());
            Assert.Equal("NCB", (string)application["Type"]);
            Assert.Equal(250m, (decimal)application["Fee"]);
        }

        [Fact]
        public void NcbReport_WithAWrongOtp_ShowsTheBanksMessage_AndDebitsNothing()
        {
            RequestNcb("1 report");
            // Picks a code that differs from the real one, whatever phone.Otp() returns.
            string wrong = phone.Otp() == "000000" ? "111111" : "000000";
            phone.Keys("NumpadNewOTP.Button", wrong);
            phone.Until(() => LastAlert != null);

            // This message has no full stop, unlike the fund opening's OTP message.
            Assert.Equal("The OTP is incorrect", LastAlert);
            Assert.Equal(50000m, Balance("1231000011"));
            // A refused code stores no application and leaves the balance as it was.
            Assert.Empty(Store["applications"]);
        }

        // The auto-debit's biller categories are bound to the category page's list view: they come on the main thread,
        // and the page's busy sign stays on from its opening until they have come.
        [Fact]
        public void AutoDebit_BillerCategories_AreListedOnTheMainThread()
        {
            OpenMenu("1000000001", "grid_menu_19");
            Wait("TermandConditionsPage");
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("TransferPage");
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1");
            var threads = new System.Collections.Generic.List<int>();
            // Stays null unless the category page is pushed. Assert.True on a null bool? fails, so
            // the check also proves that the page was seen being pushed.
            bool? busyWhileEmpty = null;
            // Hooked before the tap that pushes the page. It reads the busy state at push time and
            // attaches to the list before any category arrives.
            Application.Current.ModalPushing += (s, e) =>
            {
                if ((e.Modal as NavigationPage)?.CurrentPage is BrasaRex.Views.Favorite.BillerCatePage page)
                {
                    // True only if the busy sign is on while the list is still empty.
                    busyWhileEmpty = page.IsIndicatorRunning && page.BillerCategory_Contents.Count == 0;
                    page.BillerCategory_Contents.CollectionChanged += (c, a) => threads.Add(Environment.CurrentManagedThreadId);
                }
            };
            phone.Tap("apply_autopay_please_select");
            Wait("BillerCatePage");
            phone.Until(() => phone.OnScreen("Utilities"));
            // NotEmpty proves that the categories came through the collection, so the thread check
            // below is not empty.
            Assert.NotEmpty(threads);
            Assert.All(threads, t => Assert.Equal(Environment.CurrentManagedThreadId, t));
            Assert.True(busyWhileEmpty);
            // Once the categories are on screen, the busy sign is off.
            Assert.False(((BrasaRex.Views.Favorite.BillerCatePage)phone.Top).IsIndicatorRunning);
        }

        [Fact]
        public void SmsBanking_Apply_ConfirmedWithTheOtp_DebitsTheMonthsFee()
        {
            OpenMenu("1000000001", "grid_menu_20");
            Wait("SubMenuPage");
            phone.Tap("apply_sms_submenu_apply");
            Wait("TermandConditionsPage");
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("SmsBankingSelectAccountPage");
            phone.Tap("Savings");
            Wait("ApplySmsBankingMobileEntryPage");
            // The mobile number that the SMS banking application stores.
            phone.Type("MobileNoEntry.txtBoxData", "0811111111");
            phone.Tap("btnNext");
            Wait("ApplySmsBankingConfirmPage");
            phone.Tap("button_CONFIRM");
            Wait("ConfirmOTPNewPage");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Wait("ApplySmsBankingResultPage");

            // The month's fee is 20, so 50,000 − 20 = 49,980.
            Assert.Equal(49980m, Balance("1231000011"));
            var application = Assert.Single(Store["applications"].OfType<JObject>());
            Assert.Equal("0811111111", (string)application["MobileNo"]);
        }

        // Editing a plan's schedule: Next tells the listeners of the page's "Schedule" message once, then confirms.
        [Fact]
        public void MutualFundPlan_EditedSchedule_IsSentOnce()
        {
            OpenTransactionsTab("TabRSP");
            int sent = 0;
            // Counts each "Schedule" message sent from a TransferPage. The subscription is in
            // place before the plan is opened.
            MessagingCenter.Subscribe<BrasaRex.Views.Transfer.TransferPage, BrasaRex.DTO.TransferScheduleModel>(this, "Schedule", (p, s) => sent++);
            // Waits for the customer's monthly plan row by its on-screen text.
            phone.Until(() => phone.OnScreen("schedule_recurring_monthly, schedule_label_subrecurring 25 123-1-00001-1"));
            phone.Tap("schedule_recurring_monthly, schedule_label_subrecurring 25 123-1-00001-1");
            Wait("ScheduleDetailPage");
            phone.Tap("EDIT_BT");
            Wait("TransferPage");
            // New start and end dates, 8 days and six months ahead.
            phone.Type("date #1", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd"));
            phone.Type("date #2", DateTime.Today.AddMonths(6).ToString("yyyy-MM-dd"));
            phone.Tap("NewWealthNextButton");
            Wait("MutualFundConfirm");
            // Exactly one message by the time the confirm page is shown.
            Assert.Equal(1, sent);
        }

        // The tax-saving funds page fills its unit holder list (bound to a list view) on the main thread.
        [Fact]
        public void TaxSavingFunds_TheUnitHolderList_IsFilledOnTheMainThread()
        {
            SignIn("1000000001");
            phone.Tap("grid_menu_26");
            Wait("MutualFundNewOverviewMenu");
            var threads = new System.Collections.Generic.List<int>();
            // Catches each ListView added anywhere under the application, including on pages
            // pushed later.
            Application.Current.DescendantAdded += (s, e) =>
            {
                if (e.Element is ListView list)
                    list.PropertyChanged += (l, a) =>
                    {
                        // Only an ItemsSource set to a list of AccountEntity counts, which is the
                        // unit holder list.
                        if (a.PropertyName == "ItemsSource" && list.ItemsSource is System.Collections.Generic.IEnumerable<BrasaRex.DTO.AccountEntity>)
                            threads.Add(Environment.CurrentManagedThreadId);
                    };
            };
            phone.Tap("grid_menu_mf82");
            Wait("MutualFundSSFRMFLTFPage");
            // Waits until the list has been filled at least once before the threads are checked.
            phone.Until(() => threads.Count > 0);
            Assert.All(threads, t => Assert.Equal(Environment.CurrentManagedThreadId, t));
        }

        // A weekly plan on Sunday, from a Friday to the Sunday after: the week's Order 7 is tested as Sunday.
        [Fact]
        public void MutualFundPlan_AWeeklySaleOnSunday_OverAFridayToSunday_IsAccepted()
        {
            DateTime start = DateTime.Today.AddDays(20);
            while (start.DayOfWeek != DayOfWeek.Friday) start = start.AddDays(1);
            OpenTheSalePlan();
            phone.Host.Pick("RecurringPicker", Phone.Res("TransferResources", "schedule_recurring_weekly"));
            phone.Host.Pick("WeeklyDatePicker", "Sunday");
            phone.Type("StartPicker", start.ToString("yyyy-MM-dd"));
            // Two days after the Friday is the Sunday the plan runs on.
            phone.Type("EndPicker", start.AddDays(2).ToString("yyyy-MM-dd"));
            phone.Host.Pick("PickerRedemptionBy.ctrPicker", Phone.Res("MutualFundResources", "RedemChoice_UnitsAmount"));
            phone.Type("EntryNumber.txtBoxData", "10");
            phone.Tap("BtnNext");
            // Reaching the confirm page means the dates and day were accepted. The test has no
            // other Assert.
            Wait("MutualFundConfirm");
        }
    }
}
