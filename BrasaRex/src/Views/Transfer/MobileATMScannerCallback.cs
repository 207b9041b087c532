/*
 * Runs a mobile ATM transaction from a scanned QR string. The scanner page hands each result to
 * OnScanResult, which passes it with the transaction given at construction to
 * TransactionUtil.ExecuteMobileATM. A shared flag lets only one result be processed at a time, and
 * the scanner is stopped on success. The nested callback runs a fund transfer once an OTP is
 * confirmed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Views.UniversalQR;
using BrasaRex.DTO;
using BrasaRex.Controls;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Common;
using BrasaRex.Services;
using static BrasaRex.DTO.TransactionEntity;
using BrasaRex.SAL;

namespace BrasaRex.Views.Transfer
{
    public class MobileATMScannerCallback : ScannerCallback
    {
        private TransactionEntity _transaction;
        private bool isScanner;

        public MobileATMScannerCallback():base()
        {
            
        }

        public MobileATMScannerCallback(TransactionEntity tran) : base()
        {
            try
            {
                this._transaction = tran;
            }
            catch (System.Exception ex)
            {
            }
        }
        public async override void OnScanResult(UniversalQRScanPage page, string resultscanner)
        {
            bool isShowConfirm = PrinoMex.IsEnableScanQRMobileATM;
            if (!isScanner)
            {
                // Set before the await, so any result that arrives while the transaction runs is
                // ignored. After a success it stays set, so later results are ignored as well.
                isScanner = true;

                bool isSuccess = true;
                isSuccess = await TransactionUtil.ExecuteMobileATM(page, resultscanner, _transaction, isShowConfirm);
                if (isScanner && isSuccess)
                {
                    page.StopScanner();
                }
                
                
                // Clearing the flag only on failure lets the next scan retry with the same
                // transaction.
                if (!isSuccess)
                {
                    isScanner = false;
                }

            }

        }

        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private bool _isFavorite;

            public MyOTPCallback(TransactionEntity transaction, bool isFavorite)
            {
                this._transaction = transaction;
                this._isFavorite = isFavorite;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                bool isSuccess = await TransactionUtil.ExecuteFundTransfer(page, otpReferenceNo, otpPasword, this._transaction, this._isFavorite, null, null);
                if (!isSuccess)
                { 
                    // On failure the entered OTP is cleared, so the user can type it again on the
                    // same page.
                    page.ClearOTP();
                }
                return isSuccess;
            }
            
        }
    }
}
