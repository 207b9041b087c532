/*
 * Forwards the amount screen's Next action to the buy-transfer page and hands that page back to
 * callers that need a Page. The page is supplied once in the constructor and is never replaced.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class AmountViewCallback : AmountViewInterface
    {
        CcyBuyTransferPage transferPage;

        public AmountViewCallback(CcyBuyTransferPage transferPage)
        {
            this.transferPage = transferPage;
        }

        public async Task OnNextButtonClicked(string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount)
        {
            // The navigation is only queued on the main thread, so this method returns without
            // waiting for OnToAccountSelected to finish.
            Device.BeginInvokeOnMainThread(async () => {
                await transferPage.OnToAccountSelected(amountTxt, ccyAmountTxt, amount, ccyAmount);
            });
        }

        public Page GetPage()
        {
            return transferPage;
        }
    }
}
