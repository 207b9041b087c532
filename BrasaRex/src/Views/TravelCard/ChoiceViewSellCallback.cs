/*
 * Passes the sell-choice step's Next tap, with its flag, texts and amounts, to the owning
 * CcySellTransferPage on the UI thread, and hands that page back from GetPage.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class ChoiceViewSellCallback : ChoiceViewCallbackInteface
    {
        CcySellTransferPage _transferPage;

        public ChoiceViewSellCallback(CcySellTransferPage transferPage)
        {
            this._transferPage = transferPage;
        }


        public async Task OnNextButtonClicked(bool isSellAll, string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount)
        {
            // BeginInvokeOnMainThread returns at once, so this Task completes before
            // OnChoiceViewSelected runs, and callers cannot await the page's handling.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this._transferPage.OnChoiceViewSelected(isSellAll, amountTxt, ccyAmountTxt, amount, ccyAmount);
            });

        }

        public Page GetPage()
        {
            return _transferPage;
        }
    }
}
