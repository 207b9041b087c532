/*
 * Shares a saved transfer receipt through the platform capture service, and decides from the
 * transaction type and two further checks whether CheckShowToListV2 returns true.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{

    public partial class TransferResultPage : ContentPage
    {
        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Sharing needs the path of a receipt that has already been saved; without one the
            // user gets an alert and nothing is shared.
            if (string.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                return;
            }

            DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
            // The icon changes only after the view and path have been passed to the capture
            // service.
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
        }

        private bool CheckShowToListV2(TransactionType type)
        {
            // Each listed type returns false at once; any other type falls through to the checks
            // below.
            switch (type)
            {
                case TransactionType.TransferOwner:
                case TransactionType.MobileTopup:
                case TransactionType.MobileTopupPackage:
                case TransactionType.ScanToEWallet:
                case TransactionType.ScanToPay:
                case TransactionType.TransferFenlarex3rd:
                case TransactionType.BillPayment:
                case TransactionType.ScanToTransfer:
                case TransactionType.TransferORFT3rd:
                case TransactionType.LoanOther:
                    return false;
            }

            // An unlisted type still gets false when IsMaskV2 is set or the type is PromptPay, so
            // true needs all three conditions to pass.
            if (PrinoMex.Current.IsMaskV2 || AccountUtils.CheckIsPromptpay(type))
            {
                return false;
            }

            return true;
        }
    }
}
