// Issue 17's jobs, from the real start through the bank's servers' stand-in: SWIFT transfer and its history,
// request to pay between the two customers, PromptPay registration and its check page, favourites, transaction
// history, scheduled payments and the transaction limit; then the bank's checks these jobs rest on.
using System;
using System.Linq;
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

        void Until(string pageOrText, int boundMs = 20000) =>
            phone.Until(() => phone.Top.GetType().Name == pageOrText || phone.OnScreen(pageOrText), boundMs);

        /// <summary>A menu of the overview's "all menus" page (the menu code MenuUtils takes).</summary>
        void Menu(string code)
        {
            phone.Tap("grid_menu_all");
            Until("AllMenuPage");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_" + code);
        }

        /// <summary>A result page saves its receipt as it opens; this host has no screen capture, and the page says so.</summary>
        void CloseReceiptAlert()
        {
            phone.Until(() => phone.OnScreen("receipt_message_cannot_save_receipt"));
            phone.Tap("button_ok");
        }

        string LastAlert() => phone.Alerts.OfType<AlertArguments>().LastOrDefault()?.Message;

        /// <summary>The app's own call, as its pages make it, waited for on the main loop.</summary>
        T Call<T>(Func<SyrorelConnection, Task<T>> call)
        {
            var task = call(PrinoMex.Current.Connection);
            phone.Host.RunUntil(() => task.IsCompleted, 20000);
            return task.Result;
        }

        [Fact]
        public void Swift_TransferAbroad_DebitsTheConvertedAmountAndFees_AndIsInTheSwiftHistory()
        {
            phone.SignIn();
            Menu("51");
            Until("TransferSwiftLandingPage");
            phone.Tap("NextButton");
            Until("swift_country_search");

            // USD 1,000 at 34.25 (the store's selling rate) = 34,250 THB; the sender pays the commission (500) and
            // the foreign bank's charge (0.05 % of the amount, at least USD 20 = 685 THB).
            phone.Type("swift_specify_amount", "1000");
            phone.Tap("swift_country_search");
            Until("TransferSwiftSelectCountryPage");
            phone.Tap("UNITED STATES");
            Until("TransferSwiftSpecifyAmountPage");
            phone.Type("ToBankNameEntry.txtBoxData", "CHASE BANK");
            phone.Type("ToBankNoEntry.txtBoxData", "7788990011");
            phone.Type("ToBankCodeEntry.txtBoxData", "CHASUS33");
            phone.Type("ToBankAddressEntry.txtBoxData", "270 Park Ave New York");
            phone.Tap("btnNext");
            Until("TransferInfoPage");

            phone.Type("BeneficiaryNameEntry.txtBoxData", "JOHN SMITH");
            phone.Tap("swift_transfer_info_beneficiary_bank_country swift_country_search");
            Until("TransferSwiftSelectCountryPage");
            phone.Tap("UNITED STATES");
            Until("TransferInfoPage");
            phone.Tap("EntryCity");
            phone.Type("EntryCity.textField", "New York");
            phone.Tap("EntryBeneficiaryAddress");
            phone.Type("EntryBeneficiaryAddress.textField", "5 Wall Street");
            phone.Tap("swift_transfer_result_purpose swift_transfer_info_please_select_purpose");
            Until("TransferSwiftSelectPurposePage");
            phone.Tap("Family support");
            Until("TransferInfoPage");
            phone.Tap("NextButton");
            Until("SwiftTransferPage");
            Until("123-0-00001-2");
            phone.Tap("Current 120,000.00 THB 123-0-00001-2");
            Until("35,435.00");
            phone.Tap("button_CONFIRM");
            Until("OTPBox1.numPad.Button1");
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Until("TransferResultPage");

            Assert.True(phone.OnScreen("35,435.000 THB"), phone.Host.Screen.Render());
            Assert.True(phone.OnScreen("swift_commission_header 500.00 THB swift_foreign_bank_charges_header 685.00 THB"));
            Assert.Equal(120000m - 35435m, Balance("1230000012"));

            // The SWIFT history lists it.
            CloseReceiptAlert();
            phone.Tap("result_button_done");
            Until("MainPage");
            phone.CloseCoachmarks();
            Menu("7");
            Until("SubMenuPage");
            phone.Tap("history_submenu_swift");
            Until("SwiftHistoryListPage");
            Until("JOHN SMITH");
            Assert.True(phone.OnScreen("CHASE BANK"), phone.Host.Screen.Render());
        }
    }
}
