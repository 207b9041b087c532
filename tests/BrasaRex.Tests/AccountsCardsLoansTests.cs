// From the real start through the bank's servers' stand-in: managing accounts, the KYC review,
// the credit card's statement, cash advance and points, the loan's payment barcode, the debit card's activation,
// buying a currency onto the travel card, closing an account and opening one (e-Savings and D-Saving, each up to the absent camera SDK;
// e-Savings also for a new customer, from the login page); the overview's owed figures; then the bank's checks these jobs rest on.
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    /// <summary>
    /// Each fact drives the app through its pages against the bank's in-memory store, then checks
    /// both the screen and the store's JSON records. Accounts are tapped by their on-screen form
    /// with dashes (123-0-00001-2) and read back by their stored number without them (1230000012).
    /// </summary>
    public class AccountsCardsLoansTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every fact and disposes it afterwards, so
        /// each test gets its own Phone and bank data, and changes made by one test never reach
        /// another.
        /// </summary>
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        /// <summary>
        /// Returns the store's live JObject for the account, so reading it after a step shows what
        /// the app's calls changed. Pass the number without dashes, as the store keeps it.
        /// </summary>
        JObject Account(string number) => phone.Bank.Bank.Account(number);

        void SignIn(string customerId = "1000000001") => phone.SignIn(customerId);

        /// <summary>
        /// Passes as soon as either the top page's type name equals the argument or that text is on
        /// screen. Callers can therefore wait for a page ("ResultPage") or for a label ("SIAM
        /// PARAGON") with the same helper. The bound defaults to 20,000 ms.
        /// </summary>
        void Until(string pageOrText, int boundMs = 20000) =>
            phone.Until(() => phone.Top.GetType().Name == pageOrText || phone.OnScreen(pageOrText), boundMs);

        /// <summary>The account's detail from the overview's list of all accounts (its coach marks closed); the
        /// insurance terms the accounts tab opens first, for a customer who has not answered them, are closed.</summary>
        void Detail(string accountNo)
        {
            // The insurance-terms check has to come back before ShowAllButton is tapped, because
            // the branch below depends on whether the terms page opens first.
            phone.Until(() => PrinoMex.Current.CheckTermInsuranceInfo != null);
            phone.Tap("ShowAllButton");
            if (phone.Top.GetType().Name == "TermandConditionsNotShowAgainPage")
            {
                // Closing the terms page rebuilds the overview, so the wait for the account's text
                // keeps the next tap from landing before the list is shown again.
                phone.Tap("CloseNavigationBar.closeImage");   // back on the overview, its accounts tab
                Until(accountNo);
            }
            phone.Tap(accountNo);
            // Gives the detail page up to 3,000 ms to push a popup, so that CloseCoachmarks sees
            // coach marks that open just after the page.
            phone.Host.RunUntil(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(), 3000);
            phone.CloseCoachmarks();
        }

        /// <summary>The app's own call, as its pages make it, waited for on the main loop.</summary>
        T Call<T>(Func<SyrorelConnection, Task<T>> call)
        {
            // The call starts on the test's thread, and RunUntil pumps the app's main loop until
            // the task completes. Continuations that need that loop can therefore run, and
            // task.Result reads a finished task. A faulted task throws from Result as an
            // AggregateException.
            var task = call(PrinoMex.Current.Connection);
            phone.Host.RunUntil(() => task.IsCompleted, 20000);
            return task.Result;
        }

        [Fact]
        public void ManageAccounts_Nickname_ThenHoldWithTheSmsOtp_AfterAWrongOneIsRefused()
        {
            // Customer 1000000001 is the default. Its current account 123-0-00001-2 is both
            // renamed and held in this test.
            SignIn();
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_manage_accounts");
            Until("ManageAccountPage");
            phone.Tap("123-0-00001-2");
            Until("ManageAccountMenu");

            phone.Tap("change_nickname");
            phone.Type("AddNicknameEntry", "Bills");
            phone.Tap("loan_save");
            // The nickname is saved through the store before ResultPage shows. Going back returns
            // to the menu, which must then show the new name.
            Until("ResultPage");
            phone.Host.Back();
            Until("ManageAccountMenu");
            Assert.True(phone.OnScreen("Bills"));
            Assert.Equal("Bills", (string)Account("1230000012")["Nickname"]);

            phone.Tap("suspend_account");
            Until("ManageAccountConfirm");
            phone.Tap("btnNextConfirmation");
            Until("ConfirmOTPNewPage");
            string right = phone.Otp();
            // The wrong code always differs from the one sent: "111111" when the right one happens
            // to be "000000", otherwise "000000".
            phone.Keys("NumpadNewOTP.Button", right == "000000" ? "111111" : "000000");
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any());
            Assert.Equal("The OTP is not correct.", phone.Alerts.OfType<AlertArguments>().Last().Message);
            // A refused OTP leaves the account unchanged: it is still Active.
            Assert.Equal("Active", (string)Account("1230000012")["Status"]);

            // The OK button is found by its resource string, so the tap matches whatever text the
            // app's resources give it.
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            // The same OTP page takes a second entry after the error is closed. The right code
            // then completes the hold.
            phone.Keys("NumpadNewOTP.Button", right);
            Until("ManageAccountResult");
            Assert.True(phone.OnScreen("123-0-00001-2"));
            Assert.Equal("Hold", (string)Account("1230000012")["Status"]);
        }

        [Fact]
        public void ManageAccounts_AddingAnAutoLoan_AClearedCitizenId_TurnsTheAddButtonOff()
        {
            SignIn();
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_manage_accounts");
            Until("ManageAccountPage");
            // The label "(area) #2" names the second tappable area on the page, which is the add
            // sign.
            phone.Tap("(area) #2");                  // the add sign
            Until("AddProductPage");
            phone.Tap("productComboBox");
            Until("SelectProductListPage");
            phone.Tap(Phone.Res("NewLoanResources", "loan_auto_finance"));
            Until("AddProductPage");
            phone.Type("CitizenIdOnlyEntry", "1100100000011");
            // A citizen id and a birth date are both filled before the check. With both present,
            // AddButton is enabled.
            phone.Type("AutoLoanBirthDatePicker.DateDialog", "01/01/1990");
            // The button is fetched once and kept, so the same instance is checked before and
            // after the entry is cleared.
            var add = phone.Top.FindByName<Button>("AddButton");
            Assert.True(add.IsEnabled);
            // Clearing the citizen id alone, with the date still set, is enough to disable the
            // button.
            phone.Type("CitizenIdOnlyEntry", "");
            Assert.False(add.IsEnabled);
        }

        [Fact]
        public void KycReview_DueAfterATransfer_StoresTheReviewedWorkplaceAndOccupation()
        {
            SignIn();
            phone.Tap("overview_menu_top_transfer");
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1");
            phone.CloseCoachmarks();
            // The savings account is the source and the current account is the target, for 500
            // THB.
            phone.Tap("Current 120,000.00 THB 123-0-00001-2");
            phone.Keys("NumPad.Button", "500");
            // NextButton is tapped twice, because the transfer takes two pages before its
            // confirmation.
            phone.Tap("NextButton");
            phone.Tap("NextButton");
            Until("TransferConfirmPage");
            phone.Tap("ConfirmButton");
            Until("TransferResultPage");
            // After the result, the app either raises an alert or shows a prompt with button_ok.
            // The wait covers both before that button is tapped.
            phone.Until(() => phone.Alerts.Any() || phone.OnScreen("button_ok"));
            phone.Tap("button_ok");
            // Leaving the result page with Done brings up the KYC review, because a review is due
            // for this customer.
            phone.Tap("DoneButton");
            Until("KYCReviewLandingPage");

            phone.Tap("kyc_ok");
            Until("KYCReviewPersonalInfoPage");
            // The personal-info page shows the customer's id in its formatted form,
            // 1-1007-00000-01-9.
            Assert.True(phone.OnScreen("1-1007-00000-01-9"));
            phone.Tap("NextButton");
            Until("KYCReviewAddressInfoPage");
            phone.Type("WorkPlace.textField", "Chao Phraya Logistics");
            phone.Tap("NextButton");
            Until("KYCReviewOccupationInfoPage");
            // The picker is chosen by its label. The store keeps the chosen item's code, which the
            // assertion below expects to be "04".
            phone.Host.Pick("PickerOccupation.ctrPicker", "Business owner");
            phone.Tap("NextButton");
            Until("kyc_success_header");

            var kyc = phone.Bank.Bank.Find("kyc", "CustomerID", "1000000001");
            // Finishing the review clears ReviewDue, and the workplace typed on the address page
            // is stored with it.
            Assert.False((bool)kyc["ReviewDue"]);
            Assert.Equal("Chao Phraya Logistics", (string)kyc["WorkPlace"]);
            Assert.Equal("04", (string)kyc["Occupation"]);
        }

        [Fact]
        public void CreditCard_BilledStatement_ThenCashAdvanceIntoSavings()
        {
            SignIn();
            Detail("4784-4510-0000-0015");
            phone.Tap("detail_quick_billed_statement");
            Until("BillStatementPage");
            // The second argument is the failure message. Rendering the screen shows what was
            // there when the statement rows were missing.
            Assert.True(phone.OnScreen("15,000.00") && phone.OnScreen("SIAM PARAGON"), phone.Host.Screen.Render());
            phone.Host.Back();
            // Waiting for the app to go idle after Back lets the detail page settle before its
            // quick actions are tapped.
            phone.Host.RunUntilIdle();

            phone.Tap("detail_quick_more_acctions");
            phone.Tap("detail_action_get_cash");
            Until("TransferPage");
            // Cash advances are asked in thousands (see the bank's checks below), so 2,000 is
            // accepted.
            phone.Keys("NumPad.Button", "2000");
            phone.Tap("NextButton");
            Until("OverviewPage");
            // The revolving option is chosen on the overview page, which asks how the cash is
            // repaid.
            phone.Tap("SelectionRevolving");
            phone.Tap("button_NEXT");
            Until("TermandConditionsPage");
            phone.Tap("BtnCheckBox");
            phone.Tap("AgreeButton");
            Until("PreviewDetailPage");
            phone.Tap("button_NEXT");
            Until("ConfirmOTPNewPage");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Until("GetCash_result_transfer_successful");

            // The overview test shows this card using 18,500, which is a balance of -18,500. The
            // 2,000 advance brings it to -20,500. The savings account goes from 50,000 to 52,000.
            Assert.Equal(-20500m, (decimal)Account("4784451000000015")["Balance"]);
            Assert.Equal(52000m, (decimal)Account("1231000011")["Balance"]);
        }

        // A billed month with no spending shows the no-transaction state; the next month picked shows its rows again.
        [Fact]
        public void CreditCard_BilledStatement_AfterAMonthWithNoSpending_ShowsTheNextMonthsRows()
        {
            // The statement is added to the store before sign-in, so the app loads a billed month
            // whose Items list is empty and whose Total is 0.
            phone.Bank.Bank.List("creditCardBills").Add(new JObject
            {
                ["AccountNo"] = "4784451000000015", ["StmDate"] = "2026-10-05T00:00:00", ["DueDate"] = "2026-10-25T00:00:00",
                ["Total"] = 0m, ["MinimumPayment"] = 0m, ["Items"] = new JArray(),
            });
            SignIn();
            Detail("4784-4510-0000-0015");
            phone.Tap("detail_quick_billed_statement");
            Until("SIAM PARAGON");

            // Picks a billed month by its label. The label follows the "MMMM yyyy" format under
            // the current culture, for example "October 2026" for 2026-10-05.
            void Month(DateTime month)
            {
                phone.Tap("PeriodSelection");
                Until("SelectPeriodPage");
                phone.Tap(string.Format("{0:MMMM yyyy}", month));
                phone.Tap(Phone.Res("StringResources", "button_SUBMIT"));
                Until("BillStatementPage");
            }
            Month(new DateTime(2026, 10, 5));
            // The month with the empty bill shows the no-transaction state.
            Until("no_transaction");
            Month(new DateTime(2026, 11, 5));
            Until("MK RESTAURANT");
            // After the next month is picked, its rows come back, and the no-transaction state
            // must no longer be on screen.
            Assert.False(phone.OnScreen("no_transaction"), phone.Host.Screen.Render());
        }

        [Fact]
        public void CreditCard_RedeemsPointsForAGift_AndTheCardKeepsTheRest()
        {
            // Customer 1000000002 owns the card 4784-4520-0000-0026. The bank's checks below use
            // that same card as another customer's account.
            SignIn("1000000002");
            Detail("4784-4520-0000-0026");
            phone.Tap("detail_quick_more_acctions");
            phone.Tap("detail_action_point_redeem");
            phone.Until(() => phone.OnScreen("Vouchers"));
            phone.Tap("Gifts");
            Until("RedeemPage");
            phone.Tap("Movie ticket");
            // One gift is asked for on the number pad.
            phone.Keys("NumPad.Button", "1");
            phone.Tap("NextButton");
            phone.Type("DT_Name.txtBoxData", "Malee Suksan");
            phone.Type("DT_Address", "12 Soi 5, Chiang Mai 50000");
            phone.Type("DT_Phone.txtBoxData", "0822222222");
            phone.Tap("ConfirmButton");
            Until("TermandConditionsPage");
            phone.Tap("BtnCheckBox");
            phone.Tap("AgreeButton");
            Until("RedeemConfirmPage");
            phone.Tap("confirm_button_confirm");
            Until("Redeem_result_transfer_successful");

            Assert.True(phone.OnScreen("200 Point"), phone.Host.Screen.Render());   // 4,200 - 4,000
            // The store's CardPoint matches the remaining points shown on the result page.
            Assert.Equal(200, (int)Account("4784452000000026")["CardPoint"]);
        }

        [Fact]
        public void Loan_OtherChannelPayment_ShowsTheBarcodeOfTheInstallmentDue()
        {
            SignIn();
            Detail("557-1-00001-7");
            phone.Tap("detail_quick_payment");
            phone.Tap("LoanPayment_menu_other_payment_channel");
            Until("IFinLoanPaymentBarcodePage");

            // service code, loan number, 5,200.00 THB in satang
            Assert.True(phone.OnScreen("995555710000170000520000"), phone.Host.Screen.Render());
            // The amount in the barcode, 520000 satang, is 5,200 × 100, and the same amount is
            // shown as 5,200.00 THB.
            Assert.True(phone.OnScreen("5,200.00 THB"));
        }

        [Fact]
        public void Loan_Statement_OfABillWithNoDueDate_StillListsItsTransactions()
        {
            // The loan's DueDate key is removed from the store before sign-in, so the statement is
            // built from a bill with no due date.
            Account("5571000017").Remove("DueDate");
            SignIn();
            Detail("557-1-00001-7");
            phone.Tap("detail_quick_statement");
            Until("IFinLoanStatementPage");
            // The statement page has to show an "Installment" row even without a due date.
            Until("Installment");
        }

        [Fact]
        public void DebitCard_TheCardThatArrived_IsActivatedWithItsCvvExpiryAndANewPin()
        {
            SignIn("1000000002");
            Detail("123-9-00002-7");
            phone.Tap("manage_debitcard");
            Until("DCardDetailPage");
            phone.Tap("card_active_button_new");
            Until("ActivateDebitCardPage");
            // Each field is tapped before it is typed into. The typing targets the entry's inner
            // textField.
            phone.Tap("EntryCardNumber");
            phone.Type("EntryCardNumber.textField", "5123450027000027");
            phone.Tap("EntryCvv");
            phone.Type("EntryCvv.textField", "527");
            phone.Tap("EntryExpireDate");
            // The expiry is typed as MM/YY.
            phone.Type("EntryExpireDate.textField", "11/31");
            phone.Tap("btnNext");
            Until("ConfirmOTPNewPage");
            // The OTP comes before the PIN pages. A right code leads to the page that offers to
            // set the PIN.
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Until("ActivateDebitCardSetPinPage");
            phone.Tap("btnGotoSetpin");
            Until("ActivateDebitCardSetPinNew");
            // The same six digits are typed twice: once as the new PIN and once to confirm it.
            phone.Keys("NumpadNewOTP.Button", "482915");
            Until("ActivateDebitCardSetPinNewConfirm");
            phone.Keys("NumpadNewOTP.Button", "482915");
            Until("card_active_success");

            var card = phone.Bank.Bank.Find("debitCards", "CardNo", "5123450027000027");
            // Activation sets the card's Status to Active in the store and keeps the PIN that was
            // entered.
            Assert.Equal("Active", (string)card["Status"]);
            Assert.Equal("482915", (string)card["PIN"]);
        }

        /// <summary>
        /// Opens the travel card's detail for the default customer and waits for the USD selling
        /// rate, so the test knows both the wallets and the rates have loaded. It then closes every
        /// coach-mark page.
        /// </summary>
        void OpenTravelCard()
        {
            SignIn();
            Detail("4890-1234-0001-0017");
            Until("34.8500");                         // the card's wallets and the store's rates
            // The travel card's own coach marks, page after page, once the rates are in.
            phone.Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(p => p.GetType().Name == "CoachMarksPopupPage"));
            // Each pass taps whichever button the current coach-mark page shows. The loop ends
            // only when no CoachMarksPopupPage is left on the popup stack.
            while (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(p => p.GetType().Name == "CoachMarksPopupPage"))
                phone.Tap(phone.OnScreen("account_detail_ok") ? "account_detail_ok" : "card_apply_next");
        }

        [Fact]
        public void TravelCard_BuysUsdAtTheStoresRate_FromSavings()
        {
            OpenTravelCard();
            // The rate's text is tapped, so the rate chosen is the one shown.
            phone.Tap("34.8500");                     // USD, the bank's selling rate
            Until("CcyBuyTransferPage");
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1");
            phone.Type("txtBoxData", "3485");         // baht: 100 USD at 34.85
            // The page converts the baht typed into USD and shows the result as = "100.00".
            Assert.True(phone.OnScreen("= \"100.00\""), phone.Host.Screen.Render());
            phone.Tap("ToAccountSelectionView.NextButton");
            phone.Tap("NextButton");
            Until("CcyBuyTransferConfirmPage");
            phone.Tap("confirm_button_confirm");
            Until("OTPBox1.numPad.Button1");
            // This confirmation uses a fixed code, "135790", on an OTPBox pad and not the code
            // from phone.Otp(). The close-account test uses the same code.
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Until("TravelCardTransferResultPage");
            // 50,000 - 3,485 = 46,515 is left in savings. The USD wallet ends at 250, so it held
            // 150 before the 100 bought.
            Assert.Equal(46515m, (decimal)Account("1231000011")["Balance"]);
            Assert.Equal(250m, (decimal)phone.Bank.Bank.List("travelCards")[0]["Wallets"]["USD"]);
        }

        [Fact]
        public void CloseAccount_RunsToTheSelfie_WhereTheFaceCameraIsAbsent_AndTheSelfieThenMovesTheBalanceAndCloses()
        {
            SignIn();
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_manage_accounts");
            Until("ManageAccountPage");
            phone.Tap("123-3-00001-8");
            Until("ManageAccountMenu");
            phone.Tap("loan_closeaccount");
            Until("NDIDCloseAccountHowtoPage");
            phone.Tap("btnNext");
            Until("TransferPage");
            // The account being closed is picked as the source, then savings as the target.
            // Confirming then needs the popup's confirm.
            phone.Tap("e-Savings 7,500.00 THB 123-3-00001-8");
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1");
            Until("TransferConfirmPage");
            phone.Tap("ConfirmButton");
            phone.Tap("Confirm_btn_popup");
            Until("OTPBox1.numPad.Button1");
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Until("NDIDCloseAccountSelfiePage");
            var notices = new System.Collections.Generic.List<string>();
            // Notices raised by the host are collected from here on, so the SDK's absence can be
            // asserted after the tap.
            phone.Host.Notice += notices.Add;
            // Camera permission is granted first, so the tap reaches the face SDK instead of
            // stopping at the permission check.
            phone.Host.Grant("Camera");
            phone.Tap("closeaccountselfie_button_next");
            Assert.Contains(notices, n => n.Contains("Java SDK is not present"));
            // The missing SDK stops the flow before any transfer: the account is still Active.
            Assert.Equal("Active", (string)Account("1233000018")["Status"]);

            // What the face-liveness SDK hands the page on a phone: a live face and its picture.
            var selfie = phone.Top;
            // The private handler is found by reflection as a non-public instance method. If it is
            // renamed or made static, GetMethod returns null and Invoke throws, which fails the
            // test.
            selfie.GetType().GetMethod("HandleFaceLivenessServiceDelegate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(selfie, new object[] { true, new byte[] { 1, 2, 3 } });
            Until("TransferResultPage");
            Assert.Equal("Closed", (string)Account("1233000018")["Status"]);
            Assert.Equal(0m, (decimal)Account("1233000018")["Balance"]);
            // The closed account's 7,500 is moved onto the 50,000 in savings, giving 57,500. The
            // closed account is left at 0.
            Assert.Equal(57500m, (decimal)Account("1231000011")["Balance"]);
        }

        // A D-Saving account closes through its own pages (JHW): the selfie moves the balance, and the result shows the
        // closed account's own picture on its from side, not the receiving account's.
        [Fact]
        public void CloseAccount_DSaving_TheSelfieMovesTheBalanceAndCloses_AndTheResultShowsTheClosedAccountsPicture()
        {
            SignIn("1000000004");
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_manage_accounts");
            Until("ManageAccountPage");
            phone.Tap("123-9-00004-9");
            Until("ManageAccountMenu");
            phone.Tap("loan_closeaccount");
            Until("JHWCloseAccountHowtoPage");
            phone.Tap("btnNext");
            Until("TransferPage");
            // Only the target is tapped here. The D-Saving account being closed is the source.
            phone.Tap("Savings 12,000.00 THB 123-1-00004-1");
            Until("TransferConfirmPage");
            // The from-side picture is read from the confirm page's private field while it is
            // still the top page. The result page's images are later compared with it.
            var fromPicture = phone.Top.GetType().GetField("displayFromAccountImage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(phone.Top);
            phone.Tap("ConfirmButton");
            phone.Tap("Confirm_btn_popup");
            Until("OTPBox1.numPad.Button1");
            // This customer's confirmation code on the OTPBox pad is "468024", not the one used
            // for customer 1000000001.
            phone.Keys("OTPBox1.numPad.Button", "468024");
            Until("ZENDEREXCloseAccountSelfiePage");

            var selfie = phone.Top;
            selfie.GetType().GetMethod("HandleFaceLivenessServiceDelegate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(selfie, new object[] { true, new byte[] { 1, 2, 3 } });
            Until("TransferResultPage");
            Assert.Equal("Closed", (string)Account("1239000049")["Status"]);
            // The savings account ends at 15,000, which means 3,000 was moved from 12,000 by
            // closing the D-Saving account.
            Assert.Equal(15000m, (decimal)Account("1231000041")["Balance"]);
            // All elements of the result page are walked. At least one Image must have the same
            // source the confirm page showed for the closed account.
            Assert.Contains(Phone.All(phone.Top).OfType<Image>(), i => i.Source == fromPicture);
        }

        [Fact]
        public void OpenAccount_ExistingCustomer_AppliesForESavings_UpToTheIdCardCamera()
        {
            SignIn();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            // The menu item is found by its automation name grid_menu_52, which leads to the
            // product list for opening an account.
            phone.Tap("grid_menu_52");
            Until("OpenAccProductListPage");
            phone.Tap("(image) #2");                  // e-Savings
            Until("ContentDetailPage");
            // The e-Savings detail's apply button is tapped by its Thai text, while the D-Saving
            // test taps "Apply".
            phone.Tap("สมัคร");
            Until("NDIDExistingOpenAccountTermAndAgreePage_new");
            phone.Tap("AllCheckBox");
            phone.Tap("NextButton");
            phone.Tap("existingopenaccountcusinfopage_alert_accept");
            Until("NDIDExistingStepsPage");
            // Assert.Single fails unless the store holds exactly one application, and it returns
            // that one. Consent alone sets its Step to Consented.
            var application = Assert.Single(phone.Bank.Bank.List("accountApplications"));
            Assert.Equal("Consented", (string)application["Step"]);

            phone.Tap("NextButton");                  // the ID-card camera, not granted yet: the page's own message
            // Before Camera is granted, the next step shows the page's own permission message and
            // does not call the SDK.
            Assert.True(phone.OnScreen(Phone.Res("StringResources", "permission_camera_disabled")), phone.Host.Screen.Render());
            phone.Tap(Phone.Res("StringResources", "button_Cancel"));
            var notices = new System.Collections.Generic.List<string>();
            phone.Host.Notice += notices.Add;
            phone.Host.Grant("Camera");
            phone.Tap("NextButton");
            // Once Camera is granted, the ID-card step reaches the OCR client, and the absent Java
            // SDK raises a notice naming OCRClient.
            Assert.Contains(notices, n => n.Contains("Java SDK is not present") && n.Contains("OCRClient"));
        }

        [Fact]
        public void OpenAccount_ExistingCustomer_AppliesForDSaving_UpToTheIdCardCamera_ThenCancels()
        {
            SignIn();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_52");
            Until("OpenAccProductListPage");
            phone.Tap("(image) #1");                  // D-Saving
            Until("ContentDetailPage");
            phone.Tap("Apply");
            Until("JHWExistingOpenAccountTermAndConAgreePage_new");
            phone.Tap("AllCheckBox");
            phone.Tap("NextButton");
            phone.Tap("existingopenaccountcusinfopage_alert_accept");
            Until("JHWExistingStepsPage");
            var application = Assert.Single(phone.Bank.Bank.List("accountApplications"));
            Assert.Equal("DSAVING", (string)application["ProductCode"]);
            Assert.Equal("Consented", (string)application["Step"]);

            var notices = new System.Collections.Generic.List<string>();
            phone.Host.Notice += notices.Add;
            phone.Host.Grant("Camera");
            phone.Tap("NextButton");
            Assert.Contains(notices, n => n.Contains("Java SDK is not present") && n.Contains("OCRClient"));

            // BackButton on the steps page offers to cancel. Confirming with OK returns to
            // MainPage.
            phone.Tap("BackButton");                  // cancelling the application
            phone.Tap(Phone.Res("StringResources", "button_ok"));
            Until("MainPage");
            // The application fetched before the cancel now reads Cancelled. The store therefore
            // changed that same JObject in place.
            Assert.Equal("Cancelled", (string)application["Status"]);
        }

        // A customer who comes back to a D-Saving application in progress continues it with the SMS OTP (a wrong one is
        // refused) and is back on its steps.
        [Fact]
        public void OpenAccount_DSavingInProgress_ContinuesWithTheSmsOtp_AfterAWrongOneIsRefused()
        {
            SignIn();
            // A D-Saving application is created through the app's own call before any navigation.
            // This gives the customer an application in progress.
            var applied = Call(c => c.SaveApplyExistingCASAJHW());
            // The ids are put where the app reads them, so the product list sends this customer to
            // the existing-application page. Convert.ToInt32 throws if ResultID is not numeric.
            PrinoMex.Current.JHWTransactionID = Convert.ToInt32(applied.ResultID);   // as the app keeps them
            PrinoMex.Current.JHWGuidTransactionID = applied.ResultValue;
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_52");
            Until("OpenAccProductListPage");
            // The same D-Saving image, which this time opens the existing application instead of
            // the product detail.
            phone.Tap("(image) #1");
            Until("JHWExistingApplicationPage");
            phone.Tap("existingapplication_button_start_continue");
            Until("ConfirmOTPNewPage");
            string right = phone.Otp();
            phone.Keys("NumpadNewOTP.Button", right == "000000" ? "111111" : "000000");
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any());
            Assert.Equal("The OTP is not correct.", phone.Alerts.OfType<AlertArguments>().Last().Message);
            // The error's OK is tapped by its automation name here, while the manage-accounts test
            // finds it by its resource text.
            phone.Tap("error_button_ok");
            phone.Keys("NumpadNewOTP.Button", right);
            Until("JHWStepsPage");
        }

        // A person who is not the bank's customer opens an e-Savings account from the login page's banner (code "34"):
        // the product page, Apply, the terms, the privacy notice and the consent form (the two it asks ticked), a mobile
        // number of a customer's refused, a new one's SMS OTP (a wrong one refused), up to the ID card's step; on a second
        // start, back to it from the banner.
        [Fact]
        public void OpenAccount_NewCustomer_FromTheLoginBanner_UpToTheIdCardStep()
        {
            // Start returns the phone, so the walkthrough's start button is tapped on the fresh
            // launch. No one is signed in.
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
            Until("Open account");
            phone.Tap("Open account");
            Until("NDIDProductDetailPage");
            // The product page's content address carries productCode=430.
            Assert.True(phone.OnScreen("ContentPage.aspx?productCode=430"), phone.Host.Screen.Render());
            phone.Tap("openacc_open_account_button");
            Until("NDIDOpenAccountTermPage");
            phone.Tap("AllCheckBox");
            phone.Tap("NextButton");
            Until("NDIDPDPAPrivacyPage");
            phone.Tap("btnOk");
            Until("NDIDPDPAConsentPage");
            phone.Host.Scroll(null);
            // SubmitButton is tapped with consents 103 and 104 unticked. An alert is expected, and
            // its confirm is tapped.
            phone.Tap("SubmitButton");                // 103 and 104 not ticked: the page asks for them
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any());
            phone.Tap(Phone.Res("StringResources", "Confirm_btn_popup"));
            phone.Tap("uncheckbox #3");               // 103, then 104
            phone.Tap("uncheckbox #3");
            phone.Tap("SubmitButton");
            Until("NDIDMobilePhonePage");

            // Customer 1's mobile is checked through the app's call, with the NDID transaction ids
            // the app keeps. The page's own entry then uses a number no customer holds.
            var taken = Call(c => c.CheckExistingSYRORELUser(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, "0811111111"));
            Assert.Equal("M0379", taken.ErrorCode);  // customer 1's number: sign in instead
            phone.Type("MobileNoEntry.txtBoxData", "0891234567");
            phone.Tap("button_NEXT");
            Until("ConfirmOTPNewPage");
            string right = phone.Otp();
            phone.Keys("NumpadNewOTP.Button", right == "000000" ? "111111" : "000000");
            // The wait filters on the exact message, so any earlier alert does not satisfy it.
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == "The OTP is not correct."));
            phone.Tap("error_button_ok");
            phone.Keys("NumpadNewOTP.Button", right);
            Until("NDIDStepsPage");

            var application = Assert.Single(phone.Bank.Bank.List("accountApplications"));
            // The application belongs to no customer yet, so CustomerID is null. Its product, its
            // Step after mobile verification and the mobile typed are checked together as one
            // tuple.
            Assert.Equal((null, "ESAVING", "MobileVerified", "0891234567"), ((string)application["CustomerID"], (string)application["ProductCode"], (string)application["Step"], (string)application["MobileNo"]));
            var pdpa = application["Pdpa"];
            Assert.Equal("1.0", (string)pdpa["PrivacyNoticeVersion"]);
            // Consent 101 was never ticked and stays "N". The two the page asked for are "Y".
            Assert.Equal(("N", "Y", "Y"), ((string)pdpa["Consents"]["101"], (string)pdpa["Consents"]["103"], (string)pdpa["Consents"]["104"]));

            // A second start on the same data: the banner shows its pin and comes back to the application; Continue's OTP
            // goes to the application's mobile, and the same application goes on to the ID-card step.
            phone.Start();
            Until("Open account");
            // Every element on the start page is searched for a private pinImage field that is
            // set. The ?. skips elements that have no such field.
            Assert.Contains(Phone.All(phone.Top), e => e.GetType().GetField("pinImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(e) != null);
            phone.Tap("Open account");
            Until("NDIDExistingApplicationPage");
            phone.Tap("existingapplication_button_start_continue");
            Until("ConfirmOTPNewPage");
            // The latest line in the bank's log that starts with "SMS to" must be addressed to the
            // application's mobile.
            Assert.StartsWith("SMS to 0891234567:", phone.Bank.Lines.Last(l => l.StartsWith("SMS to")));
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Until("NDIDStepsPage");
            // Continuing reuses the application: the store still holds exactly one, now Pending.
            Assert.Equal("Pending", (string)Assert.Single(phone.Bank.Bank.List("accountApplications"))["Status"]);
        }

        // The overview shows what a card and a loan owe (the store's negative balances), not an account the customer
        // hid; a loan's payment lowers what is due and its minimum.
        [Fact]
        public void Overview_ShowsOwedFigures_NotAHiddenAccount_AndALoanPaymentLowersWhatIsDue()
        {
            SignIn();
            // DeleteCustAccount takes the account's one-based position in the store's accounts
            // list, so the index is found and then has 1 added.
            var hidden = Call(c => c.DeleteCustAccount(phone.Bank.Bank.List("accounts").IndexOf(Account("1230000012")) + 1));
            Assert.False(hidden.IsError());
            var shown = Call(c => c.ListPortfolioSingleAccByCustID()).Account;
            Assert.DoesNotContain(shown, a => a.AccNo == "1230000012");
            var card = shown.Single(a => a.AccNo == "4784451000000015");
            // The card's use and available limit add up to 100,000: 18,500 + 81,500.
            Assert.Equal((18500m, 81500m), (card.CreditUse, card.AvailCreditLimit));
            var loan = shown.Single(a => a.AccNo == "5571000017");
            Assert.Equal((150000m, 50000m, 5200m), (loan.OutstandingPrincipal, loan.AvailBal, loan.MinimumPayment));

            // A loan payment of 5,200 from savings to the loan, made now. FundTransfer below
            // completes it by the RefNo that PreTransfer returns.
            var pre = Call(c => c.PreTransfer(TransactionType.LoanOwner, RecurringType.Now, DateTime.Today, DateTime.Today, "1231000011", "025", "5571000017", null, 5200m, ""));
            var paid = Call(c => c.FundTransfer(refNo: pre.RefNo));
            // 150,000 outstanding less 5,200 paid leaves 144,800.
            Assert.Equal(144800m, paid.OutPrinciple);
            loan = Call(c => c.GetAccInfoByAccNo("5571000017"));
            // The payment equals the minimum of 5,200, so both the balance due and the minimum
            // drop to 0.
            Assert.Equal((144800m, 0m, 0m), (loan.OutstandingPrincipal, loan.TotalBalanceDue, loan.MinimumPayment));
        }

        // The bank's checks, through the app's own calls: an OTP that is not the one sent, cash not in thousands or
        // above what the card can give, more points than the card holds, another customer's account.
        [Fact]
        public void BanksChecks_RefuseAWrongOtp_CashAboveTheCardsLimit_PointsAboveTheBalance_AndAnothersAccount()
        {
            SignIn();

            // The status check and the OTP request come before the confirmation, which is checked
            // against the code that was sent.
            Call(c => c.MngAccCheckAccStatus("1231000011"));
            Call(c => c.MngAccHoldAccountOTP());
            // The wrong code is chosen to differ from the one sent, whichever of the two fixed
            // codes that happens to be.
            string wrong = phone.Otp() == "123456" ? "654321" : "123456";
            var hold = Call(c => c.MngAccHoldAccountConfirm(new[] { "", wrong }));
            Assert.Equal("M0006", hold.ErrorCode);
            // The refused confirmation leaves the savings account Active.
            Assert.Equal("Active", (string)Account("1231000011")["Status"]);

            Call(c => c.CheckBookBankAndConsent("4784451000000015"));
            var steps = Call(c => c.SelectGetCash("4784451000000015", TransactionType.ZENVAROGetCashRevolving, 2500m));
            Assert.Equal("M0015", steps.ErrorCode);   // in thousands
            // 60,000 is in thousands, so it passes the first check and is refused only for the
            // amount.
            var cash = Call(c => c.SelectGetCash("4784451000000015", TransactionType.ZENVAROGetCashRevolving, 60000m));
            Assert.Equal("M0016", cash.ErrorCode);   // the cash limit is 50,000
            Assert.Contains("50,000.00", cash.ErrorMessage);

            var redeem = Call(c => c.PreZENVARORedemption("4784451000000015", "G003", 1, "1", 25000, 0m));
            Assert.Equal("M0025", redeem.ErrorCode);   // 12,500 points, the luggage asks 25,000
            // A refused redemption takes no points: the card keeps its 12,500.
            Assert.Equal(12500, (int)Account("4784451000000015")["CardPoint"]);

            // That card belongs to customer 1000000002, who redeemed with it above, so the
            // signed-in customer 1000000001 is refused with M0001.
            var others = Call(c => c.ListBillStatement("4784452000000026", 0));
            Assert.Equal("M0001", others.ErrorCode);
        }

        [Fact]
        public void ManageAccounts_AddingAFund_AClearedAccountNumber_TurnsTheAddButtonOff()
        {
            SignIn();
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_manage_accounts");
            Until("ManageAccountPage");
            phone.Tap("(area) #2");                  // the add sign
            Until("AddProductPage");
            phone.Tap("productComboBox");
            Until("SelectProductListPage");
            phone.Tap(Phone.Res("NewLoanResources", "loan_mutual_fund"));
            Until("AddProductPage");
            // The account number alone enables AddButton for a mutual fund, and clearing it
            // disables the button again.
            phone.Type("AccountNoEntry.txtBoxData", "1231000011");
            var add = phone.Top.FindByName<Button>("AddButton");
            Assert.True(add.IsEnabled);
            phone.Type("AccountNoEntry.txtBoxData", "");
            Assert.False(add.IsEnabled);
        }
    }
}
