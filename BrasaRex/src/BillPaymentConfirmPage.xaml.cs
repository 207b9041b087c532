/*
 * Carries a bill payment through one-time password confirmation. The callback keeps the
 * transaction, biller, favorite flag and both account images from construction. When the page
 * submits a code, it passes them with the code to TransactionUtil.ExecuteBillPayment.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Common;

class MyOTPCallback : ConfirmOTPCallbackNew
{
    private TransactionEntity _transaction;
    private BillerEntity _biller;
    private bool _isFavorite;
    private ImageSource _fromAccountImageSource, _toAccountImageSource;
    public MyOTPCallback(TransactionEntity transaction, BillerEntity biller, bool isFavorite, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
    {
        _transaction = transaction;
        _biller = biller;
        _isFavorite = isFavorite;
        _fromAccountImageSource = fromAccountImageSource;
        _toAccountImageSource = toAccountImageSource;
    }

    public override void OnBackNaviagePage(ConfirmOTPNewPage page)
    {
        // Going back only pops the confirmation page off the navigation stack.
        page.Navigation.PopAsync();
    }

    public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
    {
        var result = await TransactionUtil.ExecuteBillPayment(page, otpReferenceNo, otpPasword, _biller, _transaction, _isFavorite, _fromAccountImageSource, _toAccountImageSource);
        // A failed payment clears the entered code before false is returned to the page.
        if (!result)
        {
            page.ClearOTP();
        }
        return result;
    }
}
