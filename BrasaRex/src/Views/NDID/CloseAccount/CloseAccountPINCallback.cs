/*
 * Handles the PIN step of closing an account. When the confirm page submits a PIN, it is sent
 * through the shared connection as a close-account request. On an error the user sees either an
 * unsuccess page or an error dialog, and the PIN entry is cleared. On success the flow moves to a
 * selfie page, carrying the transaction's Ref5 and the two account images given at construction.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.CloseAccount {
    class CloseAccountPINCallback : ConfirmOTPCallbackNew {
        /// <summary>
        /// Only its Ref5 value is used, passed to the selfie page after an accepted PIN.
        /// </summary>
        TransactionEntity _transaction;
        ImageSource displayToAccountImage, displayFromAccountImage;

        public CloseAccountPINCallback (TransactionEntity transaction, ImageSource fromAccountImageSource, ImageSource toAccountImageSource) {
            this._transaction = transaction;
            displayFromAccountImage = fromAccountImageSource;
            displayToAccountImage = toAccountImageSource;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns false on an error, so the caller stays on the PIN page, and true once navigation
        /// to the selfie page is queued. The navigation is posted to the main thread and not
        /// awaited, so the result is returned before the page changes.
        /// </summary>
        public override async Task<bool> OnConfirmOTP (ConfirmOTPNewPage page, string otpReferenceNo, string pinPassword) {
            // Only the error paths remove this sign; the success path leaves it to the page push.
            FullWaitingSign.ShowWaitingSign(page);
            var resultTemp = await PrinoMex.Current.Connection.RequestPinCloseAccount (pinPassword);
           
            var result = resultTemp;
            if (result.IsError ()) {
                Device.BeginInvokeOnMainThread(async () => {
                    if (result.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountUnsuccessPage(result.ErrorMessage, null), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                });
                // Runs straight away, before the queued dialog or page push, so the old digits are
                // gone when the user tries again.
                page.ClearOTP ();
                return false;
            } else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountSelfiePage(_transaction.Ref5, displayFromAccountImage, displayToAccountImage), 1);
                });
                return true;
            }
        }
    }
}
