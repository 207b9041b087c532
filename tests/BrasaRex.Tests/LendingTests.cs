// Issue 28's job 42 (menu 8, applying for a loan or a credit card) from the real start through the bank's servers'
// stand-in: the Cash Plus loan from its product to the application the bank keeps, as far as this host goes.
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Launcher;
using BrasaRex.SAL;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrasaRex.Tests
{
    public class LendingTests : IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        void Until(string pageOrText) =>
            phone.Until(() => phone.Top.GetType().Name == pageOrText || phone.OnScreen(pageOrText));

        /// <summary>The app's own call, as its pages make it, waited for on the main loop.</summary>
        T Call<T>(Func<SyrorelConnection, Task<T>> call)
        {
            var task = call(PrinoMex.Current.Connection);
            phone.Host.RunUntil(() => task.IsCompleted, 20000);
            return task.Result;
        }

        /// <summary>
        /// From the product through the calculator (held there while the income is empty), the loan asked for, the
        /// PIN and the terms: the bank keeps the application with the loan, the consents and each step, and the app's
        /// list of applications offers it as the draft to go on with.
        /// </summary>
        [Fact]
        public void CashPlusLoan_FromTheProduct_IsStoredWithItsConsents_AnEmptyIncomeHeldOnTheCalculator()
        {
            phone.SignIn();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_8");
            Until("Cash Plus personal loan");
            phone.Tap("Cash Plus personal loan");
            Until("IFinProductDetailPage");
            phone.Tap("btn_next");
            Until("IFinLoanCalculate1Page");

            phone.Host.Pick("PickerJobCatagory.ctrPicker", "พนักงานเอกชน");
            Assert.Throws<NotOnScreenException>(() => phone.Tap("NextButton"));   // the income is required
            Assert.Equal("IFinLoanCalculate1Page", phone.Top.GetType().Name);

            phone.Type("EntryIncome.txtBoxData", "40000");
            phone.Tap("NextButton");
            Until("ESignatureLoanCalculate2Page");
            phone.Tap("36");
            phone.Tap("ApplyButton");
            Until("ESignatureApplyLoanStepsPage");
            phone.Tap("NextButton");
            Until("OTPBox1.numPad.Button1");
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Until("ESignatureTermPage");
            for (int i = 1; i <= 3; i++)
                phone.Tap("stack_TermCheck #" + i);
            phone.Tap("NextButton");

            JObject Stored() => phone.Bank.Bank.List("loanApplications").OfType<JObject>()
                .LastOrDefault(a => (string)a["CustomerID"] == "1000000001" && (string)a["CompanyCode"] == "IFIN");
            phone.Until(() => Stored()?["Consents"] != null);
            var application = Stored();
            Assert.Equal("Draft", (string)application["Status"]);
            Assert.Equal(200000m, (decimal)application["Amount"]);
            Assert.Equal(36, (int)application["Term"]);
            Assert.True((bool)application["Consents"]["esignatureTerm"]);
            Assert.Contains(application["Steps"], s => (string)s["Step"] == "PinConfirmed");

            var listed = Call(c => c.IFinListApplication(null));
            Assert.Equal(2, listed.flag);   // the draft to go on with
            Assert.Equal((string)application["AppID"], listed.ListApplication.Single().draftID);
        }
    }
}
