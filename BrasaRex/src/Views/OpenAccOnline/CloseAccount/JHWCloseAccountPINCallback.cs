/*
 * Drives the PIN step of closing an account by plugging into the shared OTP confirmation page. The
 * constructor stores the transaction and both account images, and the OTP page then calls back
 * here. On confirm, the entered PIN goes to the close-account request; an error leads to an
 * unsuccess page or an error dialog, and success moves on to a selfie page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    public class JHWCloseAccountPINCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Only Ref5 of the transaction is used, as input to the selfie page.
        /// </summary>
        private TransactionEntity _transaction;
        private ImageSource displayToAccountImage;
        private ImageSource displayFromAccountImage;

        public JHWCloseAccountPINCallback(TransactionEntity transaction, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            _transaction = transaction;
            displayFromAccountImage = fromAccountImageSource;
            displayToAccountImage = toAccountImageSource;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Going back pops this page without sending any close request.
            page.Navigation.PopAsync();
        }

        public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pinPassword)
        {
            FullWaitingSign.ShowWaitingSign(page);
            ResultEntity result = await PrinoMex.Current.Connection.RequestPinCloseAccount(pinPassword);
            if (result.IsError())
            {
                // This block is queued on the main thread, so ClearOTP and the false result run
                // without waiting for the dialog or navigation.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWCloseAccountUnsuccessPage(result.ErrorMessage,null), 1);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                });
                page.ClearOTP();
                return false;
            } else {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Success passes Ref5 and both account images to the selfie step.
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new ZENDEREXCloseAccountSelfiePage(_transaction.Ref5,displayFromAccountImage,displayToAccountImage), 1);
                });
           
                return true;

            }
        }
    }
}
