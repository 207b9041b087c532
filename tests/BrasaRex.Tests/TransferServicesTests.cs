// From the real start through the bank's servers' stand-in: SWIFT transfer and its history,
// request to pay between the two customers, PromptPay registration and its check page, favourites, transaction
// history, scheduled payments and the transaction limit; then the bank's checks these jobs rest on.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.SAL;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class TransferServicesTests : IDisposable
    {
        Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        Gateway.Bank Store => phone.Bank.Bank;

        decimal Balance(string account) => (decimal)Store.Account(account)["Balance"];

        /// <summary>Runs the app until the page on top is <paramref name="pageOrText"/> or the screen shows it.</summary>
        void Until(string pageOrText, int boundMs = 20000)
        {
            bool Done() => phone.Top.GetType().Name == pageOrText || phone.OnScreen(pageOrText);
            phone.Host.RunUntil(Done, boundMs);
            Assert.True(Done(), "not on screen: " + pageOrText + "\n" + phone.Host.Screen.Render());
        }

        /// <summary>Taps <paramref name="target"/> once the screen shows it enabled (a slow phone draws it late).</summary>
        void Tap(string target)
        {
            var nth = Regex.Match(target, "^(.*) #(\\d+)$");   // "<text> #<n>": the n-th view showing it
            string shown = nth.Success ? nth.Groups[1].Value : target;
            int count = nth.Success ? int.Parse(nth.Groups[2].Value) : 1;
            bool Ready() => phone.Host.Screen.Render().Split('\n').Count(l => l.Contains(shown) && !l.Contains("(disabled)")) >= count;
            phone.Host.RunUntil(Ready, 20000);
            Assert.True(Ready(), "not on screen: " + target + "\n" + phone.Host.Screen.Render());
            phone.Tap(target);
        }

        void Type(string entry, string text)
        {
            Until(entry);
            phone.Type(entry, text);
        }

        int Sms() { lock (phone.Bank.Lines) return phone.Bank.Lines.Count(l => l.StartsWith("SMS to")); }

        /// <summary>The code of the SMS sent after <paramref name="smsBefore"/> SMS, once the bank has sent it.</summary>
        string OtpAfter(int smsBefore)
        {
            phone.Until(() => Sms() > smsBefore);
            return phone.Otp();
        }

        /// <summary>A menu of the overview's "all menus" page (the menu code MenuUtils takes).</summary>
        void Menu(string code)
        {
            Tap("grid_menu_all");
            Until("AllMenuPage");
            phone.CloseCoachmarks();
            Tap("grid_menu_" + code);
        }

        /// <summary>A result page saves its receipt as it opens; the user has not granted storage, and the page says it cannot.</summary>
        void CloseReceiptAlert()
        {
            phone.Until(() => phone.OnScreen("receipt_message_cannot_save_receipt"));
            Tap("button_ok");
        }

        /// <summary>The store's customers have no KYC review due (the app asks for one after a transfer when it is).</summary>
        void NoKycReviewDue()
        {
            foreach (var kyc in Store.List("kyc").OfType<JObject>())
                kyc["ReviewDue"] = false;
            Store.Save();
        }

        string LastAlert() => phone.Alerts.OfType<AlertArguments>().LastOrDefault()?.Message;

        /// <summary>The app's own call, as its pages make it, waited for on the main loop.</summary>
        T Call<T>(Func<SyrorelConnection, Task<T>> call)
        {
            var task = call(PrinoMex.Current.Connection);
            phone.Host.RunUntil(() => task.IsCompleted, 20000);
            return task.Result;
        }

        /// <summary>From the overview, a transfer from the current account to another customer's account of this
        /// bank, up to its preview (the PreTransfer that the bank checks).</summary>
        void TransferToOtherAccount(string amount)
        {
            Tap("overview_menu_top_transfer");
            Until("123-0-00001-2");
            Tap("Current 120,000.00 THB 123-0-00001-2");
            Until("newtransfer_other");
            phone.CloseCoachmarks();
            Tap("newtransfer_other");
            Tap("ToAccountSelectionView.otherAccountSelectionView.BankEntry");
            Tap("Dalviro Bank");
            Type("payee_placeholder_enter_account_no", "1231000021");
            Tap("ToAccountSelectionView.otherAccountSelectionView.NextYellowButton");
            Until("123-1-00002-1");   // the payee chosen, the amount is next
            phone.Keys("NumPad.Button", amount);
            Tap("NextButton");
            Until("transfer_label_note");
            Tap("NextButton");
        }

        [Fact]
        public void Limit_TransferAboveIt_IsRefused_ThenTheNewLimitSetWithTheSmsOtp_LetsItThrough()
        {
            phone.SignIn();
            TransferToOtherAccount("60000");
            Until("The amount is above your daily transfer limit of 50,000.00. Change the limit?");

            // The limit page opens on the bank's limits; the new one is confirmed with the OTP the bank sends.
            Tap("button_ok");
            Until("TransactionLimitMain");
            Until("30,000.00");   // the bill payment limit
            Type("TransferLimitEntry.txtBoxData", "100000");
            int sms = Sms();
            Tap("buttonTransferSave");
            Until("NumpadNewOTP.Button1");
            phone.Keys("NumpadNewOTP.Button", OtpAfter(sms));
            Until("TransactionCorrectPage");
            Assert.Equal(100000m, (decimal)Store.Find("limits", "CustomerID", "1000000001")["TransferLimit"]);

            // Back on the transfer, the same amount now passes the bank's check to the confirmation.
            Tap("button_DONE");
            Until("TransferPage");
            Tap("NextButton");
            Until("transfer_label_note");
            Tap("NextButton");
            Until("TransferConfirmPage");
            Until("60,000.00 THB");
        }

        [Fact]
        public void RequestToPay_Customer2AsksCustomer1sPromptPayId_Customer1SeesItAfterSigningIn_AndPaysIt()
        {
            // Customer 1's mobile is its PromptPay id and receives requests to pay (as PromptPay and request-to-pay
            // registration leave it).
            Store.List("promptPay").Add(new JObject { ["ProxyType"] = "MSISDN", ["ProxyID"] = "0811111111", ["CustomerID"] = "1000000001", ["AccountNo"] = "1231000011" });
            Store.List("rtpRegistrations").Add(new JObject { ["CustomerID"] = "1000000001", ["ProxyType"] = 1, ["ProxyID"] = "0811111111", ["Requester"] = false, ["Receiver"] = true });
            Store.Save();

            // Customer 2 asks 081-111-1111 for 1,500 from its own id.
            phone.SignIn("1000000002");
            phone.Host.RunUntil(() => phone.OnScreen("MSG_Please_Verify_Email"), 3000);
            if (phone.OnScreen("MSG_Please_Verify_Email"))
                Tap("button_Cancel");
            Menu("25");
            Tap("Menu2");
            Tap("082-222-2222");
            Type("ToAccountSelectionView.AccountNoEntry.txtBoxData", "0811111111");
            Tap("ToAccountSelectionView.NextYellowButton");
            Until("0811111111  [ToAccountSmallLabel]");
            phone.Keys("NumPad.Button", "1500");
            Tap("NextButton");
            Tap("SelectedExpire_Default_2");
            Tap("btnSubmit");
            Until("transfer_label_note");
            Tap("NextButton");
            Until("RequestConfirmPage");
            int sms = Sms();
            Tap("confirm_button_confirm");
            Until("NumpadNewOTP.Button1");
            phone.Keys("NumpadNewOTP.Button", OtpAfter(sms));
            Until("transaction_Request_Successful");

            // Customer 1 signs in on its own phone, finds the request and pays it from the id's account.
            var requester = phone;
            requester.Leave();
            phone = new Phone { Bank = requester.Bank };
            requester.Bank = null;   // the store stays in the requester's folder until the end
            phone.SignIn();
            Menu("25");
            Tap("Menu4");
            Tap("RTP_From MS. MALEE SUKSAN 1,500.00 THB");
            Until("RTP_Waiting");
            Tap("RTP_TransferBtn");
            Until("RTPTransferConfirmPage");
            sms = Sms();
            Tap("RTP_ConfirmBtn");
            Until("NumpadNewOTP.Button1");
            phone.Keys("NumpadNewOTP.Button", OtpAfter(sms));
            Until("result_transfer_successful");
            Assert.Equal(48500m, Balance("1231000011"));
            Assert.Equal(26500m, Balance("1231000021"));
            requester.Dispose();
        }

        [Fact]
        public void PromptPay_RegistersTheMobileAndCitizenId_ToSavings_AndTheCheckPageListsThem()
        {
            phone.SignIn();
            Menu("14");
            Until("AgreeButton");
            Tap("AgreeButton");
            Until("Savings 50,000.00 THB 123-1-00001-1");
            Assert.False(phone.OnScreen("123-4-00001-3"));   // a fixed account takes no PromptPay id
            Tap("Savings 50,000.00 THB 123-1-00001-1");
            Until("RegisterWithPage");
            Until("1100700000019");
            Assert.True(phone.OnScreen("0811111111") && phone.OnScreen("1100700000019"), phone.Host.Screen.Render());
            Tap("MobileNoEntry.radioButton");
            Tap("CitizenNoEntry.radioButton");
            Tap("button_NEXT");
            Until("ConfirmationPage");
            int sms = Sms();
            Tap("NextButton");
            Until("OTPBox.numPad.Button1");
            phone.Keys("OTPBox.numPad.Button", OtpAfter(sms));
            Until("regpp_register_successful");
            Assert.Equal(new[] { "NATID 1100700000019 1231000011", "MSISDN 0811111111 1231000011" },
                Store.List("promptPay").OfType<JObject>().Where(p => (string)p["CustomerID"] == "1000000001")
                    .Select(p => $"{p["ProxyType"]} {p["ProxyID"]} {p["AccountNo"]}"));

            Tap("loan_done");
            Until("MainPage");
            Menu("23");
            Until("PromptPayInqPage");
            Until("XXX-XXX-1111");
            Until("PromptPayInq_page_promptpay_id X-XXXX-XXXX0-01-9");
            Assert.True(phone.OnScreen("PromptPayInq_page_account_no 123-1-00001-1"));
        }

        // A donation's detail (the e-donation history) saves its e-slip: the picture is kept and the bank counts it.
        [Fact]
        public void History_ListsTheTransfersAndPaymentsRecorded_AndOpensATransfersDetail()
        {
            // Two transfers and a bill payment (given as a donation) as the money-moving jobs record them (Bank.Record).
            Store.Record(new JObject { ["CustomerID"] = "1000000001", ["Type"] = 2, ["FromAccountNo"] = "1231000011", ["ToAccountNo"] = "1231000021", ["Amount"] = 1200m, ["Fee"] = 0m, ["Note"] = "rent", ["Date"] = "2026-12-10T09:00:00" });
            Store.Record(new JObject { ["CustomerID"] = "1000000001", ["Type"] = 3, ["FromAccountNo"] = "1230000012", ["ToAccountNo"] = "2001234567", ["ToBankCode"] = "002", ["ToName"] = "PRASERT WONGSA", ["Amount"] = 800m, ["Fee"] = 25m, ["Date"] = "2026-12-11T10:00:00" });
            var bill = Store.Record(new JObject { ["CustomerID"] = "1000000001", ["Type"] = 4, ["FromAccountNo"] = "1231000011", ["BillerCode"] = "101", ["ToName"] = "Metropolitan Electricity", ["Ref1"] = "0123456789", ["Amount"] = 1250.50m, ["Fee"] = 10m, ["Date"] = "2026-12-12T11:00:00", ["EDonation"] = true });
            Store.Save();
            phone.SignIn();
            Menu("7");
            Until("SubMenuPage");
            Tap("history_submenu_transfer");
            Until("HistoryListPage");
            Until("800.00");
            Until("row: 123-1-00002-1 1,200.00 THB MS. MALEE SUKSAN 10 Dec 2026 09:00");
            Assert.False(phone.OnScreen("1,250.50"));   // a bill payment is in the bill payment history

            Tap("200-1-23456-7 800.00 THB PRASERT WONGSA");
            Until("HistoryDetailPage");
            Until("+25.00 THB history_detail_service_fee");
            Assert.True(phone.OnScreen("label: 800.00 THB") && phone.OnScreen("label: 200-1-23456-7"), phone.Host.Screen.Render());

            // The bill payment history has the payment.
            phone.Host.Back();
            Until("HistoryListPage");
            phone.Host.Back();
            Until("SubMenuPage");
            Tap("history_submenu_billpay");
            Until("1,250.50");

            phone.Host.Grant("Storage");
            phone.Host.Back();
            Until("SubMenuPage");
            Tap("eDonation_Histry");
            Tap("1,250.50 THB");
            Until("HistoryDetailPage");
            Tap("SaveReceiptButton");
            Until(Phone.Res("TransferResources", "result_message_saved_receipt"));
            Assert.Equal(1, (int)bill["ESlipCount"]);
            Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(phone.Data, "sdcard", "Pictures", "Dalviro"), "receipt_*.png"));
        }

        [Fact]
        public void Schedule_TransferDatedAhead_IsListed_ThenDeleted()
        {
            NoKycReviewDue();
            phone.SignIn();
            Tap("overview_menu_top_transfer");
            Until("123-0-00001-2");
            Tap("Current 120,000.00 THB 123-0-00001-2");
            Until("newtransfer_other");
            phone.CloseCoachmarks();
            Tap("newtransfer_other");
            Tap("ToAccountSelectionView.otherAccountSelectionView.BankEntry");
            Tap("Dalviro Bank");
            Type("payee_placeholder_enter_account_no", "1231000021");
            Tap("ToAccountSelectionView.otherAccountSelectionView.NextYellowButton");
            Until("123-1-00002-1");   // the payee chosen, the amount is next
            phone.Keys("NumPad.Button", "2500");
            Tap("NextButton");
            Until("transfer_label_schedule");
            Tap("transfer_label_schedule");
            Until("TransferSchedulePage");
            phone.Host.Pick("RecurringPicker", "schedule_recurring_one_time");
            var tomorrow = DateTime.Today.AddDays(1);   // the page's first date
            string day = tomorrow.ToString("d MMM yyyy", CultureInfo.InvariantCulture);
            Until(tomorrow.ToString("d MMMM yyyy", CultureInfo.InvariantCulture));
            Tap("schedule_button_save");
            Until("TransferPage");
            Tap("NextButton");
            Until("TransferConfirmPage");
            Until("schedule_recurring_one_time, " + day);
            int sms = Sms();
            Tap("ConfirmButton");
            Until("NumpadNewOTP.Button1");
            phone.Keys("NumpadNewOTP.Button", OtpAfter(sms));
            Until("result_transfer_schedule_successful");
            Assert.Equal(120000m, Balance("1230000012"));   // nothing moves before its date
            var stored = Assert.Single(Store.List("schedules").OfType<JObject>());
            Assert.Equal(("1230000012", "1231000021", 2500m, tomorrow.ToString("s")), ((string)stored["FromAccountNo"], (string)stored["ToAccountNo"], (decimal)stored["Amount"], (string)stored["StartDate"]));

            CloseReceiptAlert();
            Tap("result_button_done");
            Until("MainPage");
            phone.CloseCoachmarks();
            Tap("grid_menu_10");
            Until("ListSchedulePage");
            Until("MS. MALEE SUKSAN 2,500.00 THB schedule_msg_Next " + day + " schedule_msg_from Current");

            // The row's remove action, confirmed, deletes it at the bank.
            Tap("REMOVE MS. MALEE SUKSAN 2,500.00 THB schedule_msg_Next " + day + " schedule_msg_from Current");
            Until("schedule_msg_AConfirm");
            Tap("schedule_msg_AConfirm");
            phone.Until(() => !phone.OnScreen("2,500.00"));
            Assert.Empty(Store.List("schedules"));
        }

        [Fact]
        public void Schedule_KeptWithoutAType_IsListedAsATransfer()
        {
            // A schedule the bank keeps with no ScheduleType, which the app takes for a transfer.
            var tomorrow = DateTime.Today.AddDays(1);
            string day = tomorrow.ToString("d MMM yyyy", CultureInfo.InvariantCulture);
            Store.List("schedules").Add(new JObject
            {
                ["ScheduleID"] = 1, ["CustomerID"] = "1000000001", ["ScheduleType"] = null, ["Type"] = "TransferFenlarex3rd",
                ["RecurringType"] = 2, ["StartDate"] = tomorrow.ToString("s"), ["FromAccountNo"] = "1230000012",
                ["ToBankCode"] = "025", ["ToAccountNo"] = "1231000021", ["Amount"] = 2500m, ["Fee"] = 0
            });
            Store.Save();
            phone.SignIn();
            phone.CloseCoachmarks();
            Tap("grid_menu_10");
            Until("ListSchedulePage");
            Until("MS. MALEE SUKSAN 2,500.00 THB schedule_msg_Next " + day + " schedule_msg_from Current");
        }

        [Fact]
        public void Favourites_BillerAdded_Listed_Renamed_Deleted_AndATransferStartedFromAPayee()
        {
            // A payee kept earlier: customer 1000000002's savings.
            Store.List("favouriteTransfers").Add(new JObject { ["FavoriteID"] = 1001, ["CustomerID"] = "1000000001", ["BankCode"] = "025", ["AccountNo"] = "1231000021", ["NickName"] = "Malee", ["PromptPay"] = false });
            Store.Save();
            phone.SignIn();
            Tap("grid_menu_6");
            Until("SubMenuPage");
            Tap("Favorite_FavoriteList_Submenu_2");
            Until("FavoriteListPage");
            Tap("(area) #2");   // the list's add (+) image
            Until("SearchAddFavBillPage");
            Until("Utilities");
            Tap("Utilities");
            Until("Metropolitan Electricity");
            Tap("Metropolitan Electricity");
            Until("AddBillerPage");
            Type("Addbiller_placeholder_biller_nickname", "Home power");
            Type("txtBillerRef1_new.entry1.txtBoxData", "0123456789");
            Type("txtBillerRef2_new.entry1.txtBoxData", "555");
            Tap("UserProfile_button_next");
            Until("Home power Metropolitan Electricity 0123456789");
            Tap("button_EDIT Home power Metropolitan Electricity 0123456789");
            Until("FavoriteEditPage");
            Type("Favorite_EditFavorite_Biller_Nickname", "Condo power");
            Tap("button_SAVE");
            Until("Condo power Metropolitan Electricity 0123456789");
            Assert.Equal("Condo power", (string)Store.Find("favouriteBillers", "Ref1", "0123456789")["NickName"]);

            Tap("button_REMOVE Condo power Metropolitan Electricity 0123456789");
            Until("button_Yes_I_m_sure");
            Tap("button_Yes_I_m_sure");
            phone.Until(() => !phone.OnScreen("Condo power"));
            Assert.Empty(Store.List("favouriteBillers"));

            phone.Host.Back();
            Until("SubMenuPage");
            Tap("Favorite_FavoriteList_Submenu_1");
            Until("FavoriteListPage");
            Until("Malee 123-1-00002-1");
            Tap("Malee 123-1-00002-1");
            Until("TransferPage");
            Until("123-1-00002-1");
            Assert.True(phone.OnScreen("Malee") && phone.OnScreen("123-1-00002-1"), phone.Host.Screen.Render());
            phone.Keys("NumPad.Button", "1500");
            Tap("NextButton");
            Until("transfer_label_note");
            Tap("NextButton");
            Until("TransferConfirmPage");
            Until("1,500.00 THB");
            Assert.True(phone.OnScreen("123-1-00002-1"), phone.Host.Screen.Render());
        }

        [Fact]
        public void Swift_TransferAbroad_DebitsTheConvertedAmountAndFees_AndIsInTheSwiftHistory()
        {
            phone.SignIn();
            Menu("51");
            Until("TransferSwiftLandingPage");
            Tap("NextButton");
            Until("swift_country_search");

            // USD 1,000 at 34.25 (the store's selling rate) = 34,250 THB; the sender pays the commission (500) and
            // the foreign bank's charge (0.05 % of the amount, at least USD 20 = 685 THB).
            Type("swift_specify_amount", "1000");
            Tap("swift_country_search");
            Until("TransferSwiftSelectCountryPage");
            Tap("UNITED STATES");
            Until("TransferSwiftSpecifyAmountPage");
            Type("ToBankNameEntry.txtBoxData", "CHASE BANK");
            Type("ToBankNoEntry.txtBoxData", "7788990011");
            Type("ToBankCodeEntry.txtBoxData", "CHASUS33");
            Type("ToBankAddressEntry.txtBoxData", "270 Park Ave New York");
            Tap("btnNext");
            Until("TransferInfoPage");

            Type("BeneficiaryNameEntry.txtBoxData", "JOHN SMITH");
            Tap("swift_transfer_info_beneficiary_bank_country swift_country_search");
            Until("TransferSwiftSelectCountryPage");
            Tap("UNITED STATES");
            Until("TransferInfoPage");
            Tap("EntryCity");
            Type("EntryCity.textField", "New York");
            Tap("EntryBeneficiaryAddress");
            Type("EntryBeneficiaryAddress.textField", "5 Wall Street");
            Tap("swift_transfer_result_purpose swift_transfer_info_please_select_purpose");
            Until("TransferSwiftSelectPurposePage");
            Tap("Family support");
            Until("TransferInfoPage");
            Tap("NextButton");
            Until("SwiftTransferPage");
            Until("123-0-00001-2");
            Tap("Current 120,000.00 THB 123-0-00001-2");
            Until("35,435.00");
            Tap("button_CONFIRM");
            Until("OTPBox1.numPad.Button1");
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Until("TransferResultPage");
            Until("35,435.000 THB");
            Assert.True(phone.OnScreen("swift_commission_header 500.00 THB swift_foreign_bank_charges_header 685.00 THB"));
            Assert.Equal(120000m - 35435m, Balance("1230000012"));

            // The SWIFT history lists it, with its detail (the app's own calls of the history page).
            var history = Call(c => c.ListTransactionHistorySwift(0, 15));
            var item = Assert.Single(history.History);
            Assert.Equal("Mr. JOHN SMITH", item.ToAccName);
            Assert.Equal(TransactionSwiftStatus.WaitingForProcess, item.TransactionStatus);
            var detail = Call(c => c.GetTransactionHistorySwiftDetail(item.TransactionCode, (int)item.TransactionStatus));
            Assert.Equal((1000m, 34250m, 35435m, "USD"), (detail.AmountByCurrency.Value, detail.Amount.Value, detail.NetAmount.Value, detail.ToCurrencyCode));
        }

        // Repeating an own-account transfer to a fixed deposit from its history detail sends the deposit type chosen.
        [Fact]
        public void History_RepeatOfATransferToAFixedDeposit_SendsTheDepositTypeChosen()
        {
            NoKycReviewDue();
            Store.Record(new JObject { ["CustomerID"] = "1000000001", ["Type"] = 1, ["FromAccountNo"] = "1231000011", ["ToAccountNo"] = "1234000013", ["Amount"] = 1000m, ["Fee"] = 0m, ["Date"] = "2026-12-10T09:00:00" });
            Store.Save();
            phone.SignIn();
            Menu("7");
            Tap("history_submenu_transfer");
            Tap("123-4-00001-3 1,000.00 THB");
            Tap("RepeatButton");
            Tap("3 Months");
            Until("TransferPage");
            Tap("NextButton");
            Until("transfer_label_schedule");
            Tap("NextButton");
            Until("TransferConfirmPage");
            Tap("ConfirmButton");
            Until("TransferResultPage");
            Assert.Equal("3M", (string)Store.List("transactions").Last()["FixedDepType"]);
        }
    }
}
