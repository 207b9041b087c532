/*
 * Drives a payment preview screen. InitializeAsync takes a PreTransferParam, and BindData copies
 * the from and to accounts, amount, currency, biller tag and result rows from its DataSource into
 * bindable properties. Param is shared state that every later step reads, so InitializeAsync must
 * run before LoadAccounts, PreBillPayment, NextExecute or PreviousExecute. NextExecute posts an
 * event, asks Param to confirm the payment, and then shows a failure page, pays directly, or opens
 * an OTP or PIN page whose nested callback finishes the payment. PreviousExecute posts a cancel
 * event and then runs the caller's cancel callback or pops the page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.Transfer;
using BrasaRex.Services.CTM;

namespace BrasaRex.ViewModels
{
    public class CommonPreviewTransferViewModel : ViewModelBase
    {
        
        private ImageSource _backgroundImage;
        public ImageSource BackgroundImage { get { return _backgroundImage; } set { _backgroundImage = value; RaisePropertyChanged(() => BackgroundImage); } }

        
        private string _amount;
        public string Amount { get { return _amount; } set { _amount = value; RaisePropertyChanged(() => Amount); } }

        
        /// <summary>
        /// Placeholder balance text shown until DisplayAvailableBalance replaces it: {amount}
        /// becomes 0 formatted as N2 (for example "0.00") and {currency} becomes the transfer_thb
        /// resource.
        /// </summary>
        private string _availableBalance = TransferResources.transfer_label_available_pattern.Replace("{amount}", String.Format("{0:N2}", 0)).Replace("{currency}", TransferResources.transfer_thb);
        public string AvailableBalance { get { return _availableBalance; } set { _availableBalance = value; RaisePropertyChanged(() => AvailableBalance); } }

        
        /// <summary>
        /// Kept as the currency when the DataSource gives a null Currency in BindData.
        /// </summary>
        private string _currency = "THB";
        public string Currency { get { return _currency; } set { _currency = value; RaisePropertyChanged(() => Currency); } }

        private int _maximumFractionDigits = 2;
        public int MaximumFractionDigits 
        {
            get { return _maximumFractionDigits; }
            // Raises change notifications for Amount as well as this property, so views bound to
            // Amount re-read it after the digit count changes.
            set 
            { 
                _maximumFractionDigits = value;
                RaisePropertyChanged(() => MaximumFractionDigits);

                var converter = new TransferAmountConverter();

                if (converter != null)
                {
                    converter.MaximumFractionDigits = value;
                }
                
                RaisePropertyChanged(() => Amount);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so bindings do not see later changes.
        /// </summary>
        public int MaximumIntegerDigits { get; set; } = 10;
        

        
        private AccountEntity _fromAccount;
        public AccountEntity FromAccount { get { return _fromAccount; } set { _fromAccount = value; RaisePropertyChanged(() => FromAccount); } }

        
        private AccountEntity _toAccount;
        public AccountEntity ToAccount { get { return _toAccount; } set { _toAccount = value; RaisePropertyChanged(() => ToAccount); } }

       

        private List<ResultRowItem> _resultRowItems;

        public List<ResultRowItem> ResultRowItems { get { return _resultRowItems; } set { _resultRowItems = value; RaisePropertyChanged(() => ResultRowItems); } }

        public string Note { get; set; }


        public int? MaxLengthNote { get; set; }

        List<AccountEntity> _accounts;
        public List<AccountEntity> Accounts { get { return _accounts; } set { _accounts = value; RaisePropertyChanged(() => Accounts); } }

        

        
        public PreTransferParam Param { get; set; }

        private ImageSource _fromAccImage;
        public ImageSource FromAccImage { get { return _fromAccImage; } set { _fromAccImage = value; RaisePropertyChanged(() => FromAccImage); } }

        private string _billerNameTagEN;
        public string BillerNameTagEN { get { return _billerNameTagEN; } set { _billerNameTagEN = value; RaisePropertyChanged(() => BillerNameTagEN); } }


        private string _packageDetail;
        public string PackageDetail { get { return _packageDetail; } set { _packageDetail = value; RaisePropertyChanged(() => PackageDetail); } }


        public CommonPreviewTransferViewModel() : base(null)
        {
          
        }

        /// <summary>
        /// Rejects a null argument or any type other than PreTransferParam, so Param is non-null
        /// for every method that runs afterwards.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData == null || !(navigationData is PreTransferParam))
            {
                throw new Exception("parameter should not be empty or must be PreTransferParam");
            }

            Param = navigationData as PreTransferParam;
            FromAccImage = AccountUtils.GetCircleAccountImage(Param.DataSource.FromAccount);
            BindData();

            
            
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Button titles fall back to the Cancel and NEXT resources only when Param leaves them
        /// null.
        /// </summary>
        private void BindData()
        {
           
            PreviousButtonTitle = Param.PreviousButtonTitle != null ? Param.PreviousButtonTitle : StringResources.button_Cancel;
            NextButtonTitle = Param.NextButtonTitle != null ? Param.NextButtonTitle : StringResources.button_NEXT;
            BackgroundImage = Param.ImageCoverTransaction;
            
            

            FromAccount = Param.DataSource.FromAccount;
            ToAccount = Param.DataSource.ToAccount;

            Amount = Param.DataSource.Amount;
            Currency = Param.DataSource.Currency != null ? Param.DataSource.Currency : Currency;
            // Removes spaces and underscores, so "Mobile Top_Up" becomes "MobileTopUp". The result
            // is the suffix of the event names posted in NextExecute and PreviousExecute.
            BillerNameTagEN = Param.DataSource.BillerNameTagEN.Replace(" ", "").Replace("_","");
            ResultRowItems = Param.DataSource.GetResultRowItems(false);

            // Builds the balance text from the account that was just bound, so a rebind after
            // PreBillPayment also refreshes it.
            DisplayAvailableBalance(FromAccount);

        }
        void DisplayAccount(AccountEntity accEntity)
        {
           
        }

        /// <summary>
        /// A null account leaves the current text unchanged. An account that is in error or has a
        /// null LedgerBal shows the not-available text. Otherwise LedgerBal is formatted as N2
        /// (1234.5 becomes "1,234.50"), and the THB resource is used when CurrencyCode is empty.
        /// </summary>
        public void DisplayAvailableBalance(AccountEntity accEntity)
        {
            if (accEntity != null)
            {
                if (!accEntity.IsError() && accEntity.LedgerBal != null)
                {
                    AvailableBalance = TransferResources.transfer_label_available_pattern.Replace("{amount}", String.Format("{0:N2}", accEntity.LedgerBal)).Replace("{currency}", String.IsNullOrEmpty(accEntity.CurrencyCode) ? TransferResources.transfer_thb : accEntity.CurrencyCode);
                }
                else
                {
                    AvailableBalance = TransferResources.transfer_label_not_available;
                }
            }
        }

        /// <summary>
        /// Reloads the account list and copies the LedgerBal of the entry with the same AccNo into
        /// both AvailBal and LedgerBal of FromAccount. Any exception is caught, which leaves the
        /// balances as they were.
        /// </summary>
        public async Task LoadAccounts()
        {
            try
            {
                Accounts = await Param.DataSource.LoadAccounts(1, 3);
                var frAcc = Accounts.Where(x => x.AccNo == FromAccount.AccNo);
                if (frAcc != null && frAcc.Count() > 0)
                {
                    FromAccount.AvailBal = Accounts.Where(x => x.AccNo == FromAccount.AccNo).FirstOrDefault().LedgerBal;
                    FromAccount.LedgerBal = Accounts.Where(x => x.AccNo == FromAccount.AccNo).FirstOrDefault().LedgerBal;
                }
                // FromAccount is changed in place rather than replaced, so the change has to be
                // raised explicitly for bindings to update.
                RaisePropertyChanged(() => FromAccount);
            }
            catch (Exception xe)
            {

            }
            
        }

        /// <summary>
        /// Returns true only when Param.PreBillPayment gives a non-error result. In that case the
        /// DataSource is reloaded from the result and BindData runs again, so the preview shows the
        /// refreshed values. An exception clears IsBusy and returns false.
        /// </summary>
        public async Task<bool> PreBillPayment(AccountEntity account)
        {
            try
            {
                IsBusy = true;
                TransactionEntity result = await Param.PreBillPayment(account);
                // Records the ledger balance of the chosen account on the returned transaction as
                // its FrAvailBal.
                result.FrAvailBal = account.LedgerBal;

                IsBusy = false;
                if (result != null)
                {
                    if (!result.IsError())
                    {
                        Param.DataSource.ReloadDataSource(result);
                        BindData();
                        return true;
                    }
                }
                
            }
            catch (Exception xe)
            {
                IsBusy = false;
            }
            return false;
        }

        /// <summary>
        /// Exceptions from the confirmation or the direct payment are caught below, which clears
        /// IsBusy and shows an error dialog.
        /// </summary>
        public override async void NextExecute()
        {
            try
            {
                
                // The confirm event is posted before the payment request, so it is sent even when
                // the request fails.
                PrinoMex.Current.PostEvent($"MarketPlace{BillerNameTagEN}", $"MarketPlacePaymentConfirm{BillerNameTagEN}", "Y");
                IsBusy = true;
               
                var result = await Param.ConfirmPayment();

                IsBusy = false;

                // These three error codes go to a transaction-unsuccessful page that shows the
                // server's ErrorMessage and replaces the navigation stack. The early return skips
                // the OTP handling.
                if (result.ErrorCode == "M0520" || 
                    result.ErrorCode == "M0522" || 
                    result.ErrorCode == "M0537")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var content = TransactionLimitResources.content_unsuccessful_transaction;
                        var detail = result.ErrorMessage;
                        var imgSrc = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        await NavigationUtils.PushAndRemoveNavigationStack(
                            Application.Current.MainPage,
                            new Views.TransactionLimit.TransactionCorrectPage(content, detail, imgSrc));
                    });
                    return;
                }

                if (result != null)
                {
                    if (!result.IsError())
                    {
                        // The callback holds on to this transaction, so the OTP page can complete
                        // this payment once a code is entered.
                        CommonPreviewOTPCallback otpPageCallBack = new CommonPreviewOTPCallback(result);

                        // A ConfirmFlow of -1 pays right away with the OTP reference and an empty
                        // password, and no OTP page is shown.
                        if (result.ConfirmFlow == -1)
                        {
                            await TransactionUtil.ExecuteBillPaymentNew(this, result.OTPRef, "", null, result, false);
                        }
                        else
                        {
                            var otpHeader = StringResources.OTPPage_header_page;
                            SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;

                            // A ConfirmFlow of 1 switches to PIN entry with the PIN header. Any
                            // other value keeps the normal OTP flow and header.
                            if (result.ConfirmFlow == 1)
                            {
                                otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                                otpHeader = StringResources.OTPBox_Pin;
                            }

                            var otpPage = new ConfirmOTPNewPage(
                                StringResources.button_back, otpHeader, result.OTPRef, otpPageCallBack, otpFlow);
                            
                            // The OTP page is pushed on the main thread, with the tab bar kept.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithTabBar(Application.Current.MainPage,
                                    otpPage);
                            });
                        }
                    }
                }
            }
            catch (Exception xe)
            {
                IsBusy = false;
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, xe);
            }
           
        }


        /// <summary>
        /// Posts the cancel event, then prefers the caller's cancel callback and pops the current
        /// page only when Param supplies none.
        /// </summary>
        public override async void PreviousExecute()
        {
            try
            {
                PrinoMex.Current.PostEvent($"MarketPlace{BillerNameTagEN}", $"MarketPlacePaymentCancel{BillerNameTagEN}", "Y");
                
               
                if (Param.CancelCommandCallback != null)
                {
                    Param.CancelCommandCallback();
                }
                else
                {
                    // Default is to navigate to previous page
                   Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception xe)
            {
                IsBusy = false;
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, xe);
            }
           
        }

        /// <summary>
        /// Bridges the OTP page back to the payment by carrying the confirmed transaction from
        /// NextExecute.
        /// </summary>
        class CommonPreviewOTPCallback : ConfirmOTPCallbackNew
        {

            TransactionEntity _transaction;
            public CommonPreviewOTPCallback(TransactionEntity transaction)
            {
                _transaction = transaction;
            }

           

            /// <summary>
            /// Going back from the OTP page only pops it, which returns to the preview without
            /// paying.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {

                page.Navigation.PopAsync();
             
            }

            /// <summary>
            /// Shows a waiting sign around the payment call, which uses the entered reference and
            /// password with the stored transaction. On failure it clears the entered code so the
            /// user can type it again, and it returns the success flag to the page.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);

                var result = await TransactionUtil.ExecuteBillPaymentNew(null, otpReferenceNo, otpPasword, null, _transaction, false);


                FullWaitingSign.RemoveWaitingSign(page);

                if (!result)
                {
                    page.ClearOTP();
                }

                return result;
            }


           
          
        }

    }
}
