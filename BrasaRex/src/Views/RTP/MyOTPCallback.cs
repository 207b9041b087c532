/*
 * Confirms a request-to-pay with a one-time password. The constructor captures the transaction,
 * both accounts and their images. When the OTP is confirmed, all of these are passed along with
 * the OTP reference and password to TransactionUtil.ExecuteRequestSendRTP, which does the sending.
 */
using BrasaRex.DI;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    /// <summary>
    /// Supplies the back and confirm actions of a ConfirmOTPNewPage for one request-to-pay.
    /// </summary>
    public class MyOTPCallback : ConfirmOTPCallbackNew
    {
        RTPTransactionEntity _transaction;
        RTPRegisterInfoEntity _fromAccount;
        AccountEntity _toAccount;
        ImageSource _fromAccountImageSource;
        ImageSource _toAccountImageSource;


        /// <summary>
        /// These five values are held unchanged, so that every confirm attempt sends the same
        /// request data.
        /// </summary>
        public MyOTPCallback(RTPTransactionEntity transaction, RTPRegisterInfoEntity fromAccount, AccountEntity toAccount, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            _transaction = transaction;
            _fromAccount = fromAccount;
            _toAccount = toAccount;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
             // The pop is started but not awaited, so the method returns before the page has left
             // the stack.
             page.Navigation.PopAsync();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            var result = await TransactionUtil.ExecuteRequestSendRTP (page, otpReferenceNo, otpPasword, _transaction, _fromAccount, _toAccount, _fromAccountImageSource, _toAccountImageSource);
            // On a failed send, the typed OTP is cleared so the user can enter it again; the false
            // result is still returned to the caller.
            if (!result)
            {
                page.ClearOTP();
            }

            return result;
        }



    }
}
