// Issue 19's jobs, from the real start through the bank's servers' stand-in: managing accounts, the KYC review,
// the credit card's statement, cash advance and points, the loan's payment barcode; then the bank's checks
// these jobs rest on.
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
    public class AccountsCardsLoansTests : IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        JObject Account(string number) => phone.Bank.Bank.Account(number);

        void Until(string pageOrText, int boundMs = 20000) =>
            phone.Until(() => phone.Top.GetType().Name == pageOrText || phone.OnScreen(pageOrText), boundMs);

        /// <summary>The app's own call, as its pages make it, waited for on the main loop.</summary>
        T Call<T>(Func<SyrorelConnection, Task<T>> call)
        {
            var task = call(PrinoMex.Current.Connection);
            phone.Host.RunUntil(() => task.IsCompleted, 20000);
            return task.Result;
        }

        [Fact]
        public void ManageAccounts_Nickname_ThenHoldWithTheSmsOtp_AfterAWrongOneIsRefused()
        {
            phone.SignIn();
            phone.Tap("tabbar_more");
            phone.Tap("Setting_menu_manage_accounts");
            Until("ManageAccountPage");
            phone.Tap("123-0-00001-2");
            Until("ManageAccountMenu");

            phone.Tap("change_nickname");
            phone.Type("AddNicknameEntry", "Bills");
            phone.Tap("loan_save");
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
            phone.Keys("NumpadNewOTP.Button", right == "000000" ? "111111" : "000000");
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any());
            Assert.Equal("The OTP is not correct.", phone.Alerts.OfType<AlertArguments>().Last().Message);
            Assert.Equal("Active", (string)Account("1230000012")["Status"]);

            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            phone.Keys("NumpadNewOTP.Button", right);
            Until("ManageAccountResult");
            Assert.True(phone.OnScreen("123-0-00001-2"));
            Assert.Equal("Hold", (string)Account("1230000012")["Status"]);
        }

        [Fact]
        public void KycReview_DueAfterATransfer_StoresTheReviewedWorkplaceAndOccupation()
        {
            phone.SignIn();
            phone.Tap("overview_menu_top_transfer");
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1");
            phone.CloseCoachmarks();
            phone.Tap("Current 120,000.00 THB 123-0-00001-2");
            phone.Keys("NumPad.Button", "500");
            phone.Tap("NextButton");
            phone.Tap("NextButton");
            Until("TransferConfirmPage");
            phone.Tap("ConfirmButton");
            Until("TransferResultPage");
            phone.Until(() => phone.Alerts.Any() || phone.OnScreen("button_ok"));
            phone.Tap("button_ok");
            phone.Tap("DoneButton");
            Until("KYCReviewLandingPage");

            phone.Tap("kyc_ok");
            Until("KYCReviewPersonalInfoPage");
            Assert.True(phone.OnScreen("1-1007-00000-01-1"));
            phone.Tap("NextButton");
            Until("KYCReviewAddressInfoPage");
            phone.Type("WorkPlace.textField", "Chao Phraya Logistics");
            phone.Tap("NextButton");
            Until("KYCReviewOccupationInfoPage");
            phone.Host.Pick("PickerOccupation.ctrPicker", "Business owner");
            phone.Tap("NextButton");
            Until("kyc_success_header");

            var kyc = phone.Bank.Bank.Find("kyc", "CustomerID", "1000000001");
            Assert.False((bool)kyc["ReviewDue"]);
            Assert.Equal("Chao Phraya Logistics", (string)kyc["WorkPlace"]);
            Assert.Equal("04", (string)kyc["Occupation"]);
        }

        [Fact]
        public void CreditCard_BilledStatement_ThenCashAdvanceIntoSavings()
        {
            phone.SignIn();
            phone.Tap("ShowAllButton");
            phone.Tap("4784-4510-0000-0015");
            phone.CloseCoachmarks();
            phone.Tap("detail_quick_billed_statement");
            Until("BillStatementPage");
            Assert.True(phone.OnScreen("15,000.00") && phone.OnScreen("SIAM PARAGON"), phone.Host.Screen.Render());
            phone.Host.Back();
            phone.Host.RunUntilIdle();

            phone.Tap("detail_quick_more_acctions");
            phone.Tap("detail_action_get_cash");
            Until("TransferPage");
            phone.Keys("NumPad.Button", "2000");
            phone.Tap("NextButton");
            Until("OverviewPage");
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

            Assert.Equal(-20500m, (decimal)Account("4784451000000015")["Balance"]);
            Assert.Equal(52000m, (decimal)Account("1231000011")["Balance"]);
        }

        [Fact]
        public void CreditCard_RedeemsPointsForAGift_AndTheCardKeepsTheRest()
        {
            phone.SignIn("1000000002");
            phone.Tap("ShowAllButton");
            phone.Tap("4784-4520-0000-0026");
            phone.CloseCoachmarks();
            phone.Tap("detail_quick_more_acctions");
            phone.Tap("detail_action_point_redeem");
            phone.Until(() => phone.OnScreen("Vouchers"));
            phone.Tap("Gifts");
            Until("RedeemPage");
            phone.Tap("Movie ticket");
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
            Assert.Equal(200, (int)Account("4784452000000026")["CardPoint"]);
        }

        [Fact]
        public void Loan_OtherChannelPayment_ShowsTheBarcodeOfTheInstallmentDue()
        {
            phone.SignIn();
            phone.Tap("ShowAllButton");
            phone.Tap("557-1-00001-7");
            phone.CloseCoachmarks();
            phone.Tap("detail_quick_payment");
            phone.Tap("LoanPayment_menu_other_payment_channel");
            Until("IFinLoanPaymentBarcodePage");

            // service code, loan number, 5,200.00 THB in satang
            Assert.True(phone.OnScreen("995555710000170000520000"), phone.Host.Screen.Render());
            Assert.True(phone.OnScreen("5,200.00 THB"));
        }

        // The bank's checks, through the app's own calls: an OTP that is not the one sent, cash not in thousands or
        // above what the card can give, more points than the card holds, another customer's account.
        [Fact]
        public void BanksChecks_RefuseAWrongOtp_CashAboveTheCardsLimit_PointsAboveTheBalance_AndAnothersAccount()
        {
            phone.SignIn();

            Call(c => c.MngAccCheckAccStatus("1231000011"));
            Call(c => c.MngAccHoldAccountOTP());
            string wrong = phone.Otp() == "123456" ? "654321" : "123456";
            var hold = Call(c => c.MngAccHoldAccountConfirm(new[] { "", wrong }));
            Assert.Equal("M0006", hold.ErrorCode);
            Assert.Equal("Active", (string)Account("1231000011")["Status"]);

            Call(c => c.CheckBookBankAndConsent("4784451000000015"));
            var steps = Call(c => c.SelectGetCash("4784451000000015", TransactionType.ZENVAROGetCashRevolving, 2500m));
            Assert.Equal("M0015", steps.ErrorCode);   // in thousands
            var cash = Call(c => c.SelectGetCash("4784451000000015", TransactionType.ZENVAROGetCashRevolving, 60000m));
            Assert.Equal("M0016", cash.ErrorCode);   // the cash limit is 50,000
            Assert.Contains("50,000.00", cash.ErrorMessage);

            var redeem = Call(c => c.PreZENVARORedemption("4784451000000015", "G003", 1, "1", 25000, 0m));
            Assert.Equal("M0025", redeem.ErrorCode);   // 12,500 points, the luggage asks 25,000
            Assert.Equal(12500, (int)Account("4784451000000015")["CardPoint"]);

            var others = Call(c => c.ListBillStatement("4784452000000026", 0));
            Assert.Equal("M0001", others.ErrorCode);
        }
    }
}
