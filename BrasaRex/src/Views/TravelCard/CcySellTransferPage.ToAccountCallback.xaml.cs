/*
 * Lets a user pick the destination account on the currency-sell transfer page by implementing the
 * account-selection callback. It allows every account and, for an account entity whose Ref_CR038
 * is set, makes that value the account number. It then passes the chosen object to the page's
 * OnToAccountSelected on the main thread. The page-state enum is declared alongside.
 */
using System;
using System.Threading.Tasks;
using System.Timers;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;

using BrasaRex.Views.Transfer;
using BrasaRex.Views.Custom;
using System.Runtime.Serialization.Json;
using BrasaRex.Services.QRCode;
using Xamarin.Forms.Maps;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.QRCode;
using BrasaRex.Views.TransferResult;
using BrasaRex.Resources;
using Newtonsoft.Json;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcySellTransferPage : ContentPage
    {
        public enum TransferPageState
        {
            SelectFromAccount,
            SelectToAccount,
            EnterAmount,
            Preview,
        }

        private class ToAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            private CcySellTransferPage transferPage;

            public ToAccountSelectionViewCallback(CcySellTransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            /// <summary>
            /// Every account is accepted, so no destination is filtered out here.
            /// </summary>
            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                AccountEntity acc1 = account as AccountEntity;
                // The swap changes the passed object itself, and clearing Ref_CR038 stops a second
                // selection of the same object from swapping again.
                if (acc1 != null && ExtentionStaticClass.IsNullOrEmpty(acc1.Ref_CR038) == false)
                {
                    acc1.AccNo = acc1.Ref_CR038;
                    acc1.Ref_CR038 = null;
                }

                // The handler is queued on the main thread, so this method returns before the page
                // has handled the selection.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await transferPage.OnToAccountSelected(account).ConfigureAwait(true);
                });
            }

            public Page GetPage()
            {
                return transferPage;
            }
        }
    }
}
