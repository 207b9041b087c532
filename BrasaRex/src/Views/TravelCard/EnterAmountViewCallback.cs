/*
 * Passes the amount step's Next tap, with its texts and decimal amounts, to the owning
 * CcySellTransferPage on the UI thread, and hands that page back from GetPage.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class EnterAmountViewCallback : AmountViewInterface
    {
        private CcySellTransferPage transferPage;

        public EnterAmountViewCallback(CcySellTransferPage transferPage)
        {
            this.transferPage = transferPage;
        }

        public async Task OnNextButtonClicked(string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount)
        {
            // The work is only queued here, so the returned Task finishes before
            // OnAmountViewSelected runs or completes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.transferPage.OnAmountViewSelected(amountTxt, ccyAmountTxt, amount, ccyAmount);
            });
        }


        public Page GetPage()
        {
            return transferPage;
        }
    }
}
