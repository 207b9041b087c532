/*
 * Acts as the transfer page's callback for a BScanC payment: it supplies the account selection
 * views, checks amounts and fills in the from and to account displays. On preview confirmation it
 * asks the server to confirm the payment, and the result picks the next step: execute at once, or
 * push an OTP or PIN page whose nested callback executes the payment once the code is entered. The
 * from account chosen through UpdateFromAccountDisplay is kept in a field and handed to the
 * to-account selection view, so that update must run before the view is created.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Slip;
using BrasaRex.Views.Transfer;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.BScanC
{
    public class BScanCTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Null until UpdateFromAccountDisplay runs, and set back to null whenever the selected
        /// object is not an AccountEntity.
        /// </summary>
        private AccountEntity fromAccount;

        private TranB2CEntity transaction { get; set; } = new TranB2CEntity();

        public BScanCTransferPageCallback(TranB2CEntity tran)
        {
            transaction = tran;
        }

        public BScanCTransferPageCallback() { }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new PromptPaySelectionView(callback, fromAccount);
        }

        /// <summary>
        /// Parses with Convert.ToDecimal under the current culture and accepts only values above
        /// zero: "12.50" gives true, while "0" or "-3" give false, and text that fails to parse or
        /// overflows decimal is caught and gives false.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }
            try
            {
                decimal _amount = Convert.ToDecimal(amount);
                return _amount > 0;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Always returns true, so no amount is rejected at submit time.
        /// </summary>
        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            return true;
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            // The waiting sign goes up on the calling thread before the server call and comes down
            // right after the response, whether or not it is an error.
            FullWaitingSign.ShowWaitingSign(page);
            // Used only for the from-account image; a from account that is not an AccountEntity
            // yields null here.
            AccountEntity SourceAccount = fromAccount as AccountEntity;

            Task.Run(async () => {
                // The payment is identified by the RTP reference and token held in the page's
                // transaction entity, not by the amount or accounts passed in.
                ResultEntity response = await PrinoMex.Current.Connection.BScanCConfirmPayment(page.tranEntity.RTPReferenceID, page.tranEntity.TokenIDFBPay);
                FullWaitingSign.RemoveWaitingSign(page);
                if (response.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    });
                    return;
                }

                ImageSource fromAccountImageSource = AccountUtils.GetCircleAccountImage(SourceAccount);
                ImageSource toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");
                // Built before the branch; it carries the response's ResultValue as the verify key
                // that ExecuteBScanC needs when the code is later confirmed.
                MyOTPCallback callBack = new MyOTPCallback(page.tranEntity, new BillerEntity(), false, fromAccountImageSource, toAccountImageSource, response.ResultValue);
                // ConfirmFlow -1 means no code is needed, so the payment executes at once with the
                // response's ResultID as reference and an empty OTP. Any other value opens the
                // code page: 1 selects the PIN flow and PIN header, while 0 or 2 keep the Normal
                // OTP flow and OTP header.
                if (response.ConfirmFlow == -1)
                {
                    await TransactionUtil.ExecuteBScanC(page, response.ResultID, "", page.tranEntity.RTPReferenceID, response.ResultValue, fromAccountImageSource, toAccountImageSource);
                } 
                else
                {
                    string Header = StringResources.OTPPage_header_page;
                    SyrorelOTPBox.OTPFlow flowConfirm = SyrorelOTPBox.OTPFlow.Normal;
                    if(response.ConfirmFlow == 1)
                    {
                        flowConfirm = SyrorelOTPBox.OTPFlow.PIN;
                        Header = StringResources.OTPBox_Pin;
                    }
                    ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, Header, response.ResultID, callBack, flowConfirm);
                    Device.BeginInvokeOnMainThread(async () => {
                        // The push is posted to the main thread because this code runs inside
                        // Task.Run.
                        await NavigationUtils.PushPageWithTabBar(page, otpPage);
                    });
                }
            });
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // A null selection shows the placeholder image and text but leaves both available
            // labels as they were, and a selection of another type changes no label at all.
            if(selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if(selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = account.AccNo;

                // When the account reports an error or has no ledger balance, both balance labels
                // show not available.
                if(account.IsError() || account.LedgerBal == null)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                    availableLabelQRX.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // Both labels get the same text. For example, LedgerBal 1234.5 with an empty
                    // CurrencyCode fills {amount} with "1,234.50" under an en-US culture and
                    // {currency} with transfer_thb.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", account.LedgerBal)).Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                    availableLabelQRX.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", account.LedgerBal)).Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                
                }
            }

            // Stored after the display update so CreateToAccountSelectionView can pass it on.
            fromAccount = selectedAccount as AccountEntity;
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {

            // The shop image is used for both a null and an AccountEntity selection, and the
            // available label is never set here.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");
                label.Text = TransferResources.confirm_label_to;
                smallLabel.Text = "";
            }
            else if(selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");
                // An account without a name shows the scantopay tag30 text and no number.
                if (!string.IsNullOrEmpty(account.AccName))
                {
                    label.Text = account.AccName;
                    smallLabel.Text = AccountUtils.GetDisplayAccountNoMaskNoHyphen(account.AccNo);
                    smallLabel.Text = account.AccNo;
                }
                else
                {
                    label.Text = TransferResources.scantopay_tag30;
                    smallLabel.Text = "";
                }
            }
        }

        /// <summary>
        /// Handed to the OTP page so that entering the code runs the same ExecuteBScanC step the
        /// no-code path calls directly, using the stored transaction, verify key and images.
        /// </summary>
        class MyOTPCallback : ConfirmOTPCallbackNew
        {
            TransactionEntity _transaction;

            BillerEntity _biller;

            bool _isFavorite;

            string _keyVerify = "";

            ImageSource _fromAccountImageSource;

            ImageSource _toAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction,BillerEntity biller, bool isFavorite, ImageSource fromAccountImageSource, ImageSource toAccountImageSource , string keyVerify)
            {
                _transaction = transaction;
                _biller = biller;
                _isFavorite = isFavorite;
                _keyVerify = keyVerify;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                // A failed execution clears the entered code so the user can type it again, and
                // the result is passed back to the OTP page.
                bool isSuccess = await TransactionUtil.ExecuteBScanC(page, otpReferenceNo, otpPasword, _transaction.RTPReferenceID, _keyVerify, _fromAccountImageSource, _toAccountImageSource);
                if (!isSuccess)
                {
                    page.ClearOTP();
                }
                return isSuccess;
            }
        }
    }
}
