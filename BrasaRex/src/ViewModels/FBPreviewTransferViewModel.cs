using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using BrasaRex.Resources;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.ViewModels.Parameters;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Models.FBPay;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransactionLimit;
namespace BrasaRex.ViewModels
{
    public class FBPreviewTransferViewModel : ViewModelBase
    {
        private ImageSource _backgroundImage;
        private string _availableBalance = TransferResources.transfer_label_available_pattern
                                    .Replace("{amount}", string.Format("{0:N2}", 0))
                                    .Replace("{currency}", TransferResources.transfer_thb);
        private string _amount;
        private string _currency = "THB";
        private int _maximumFractionDigits = 2;
        private BaseEntity _fromAccount;
        private BaseEntity _toAccount;
        private List<ResultRowItem> _resultRowItems;
        private List<AccountEntity> _accounts;
        private TransactionEntity _tempTransactionEntity;
        protected string Available { get; set; }
        protected string Message { get; set; }
        public ImageSource BackgroundImage
        {
            get { return _backgroundImage; }
            set { _backgroundImage = value; RaisePropertyChanged(() => BackgroundImage); }
        }
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; RaisePropertyChanged(() => Amount); }
        }
        public string AvailableBalance
        {
            get { return _availableBalance; }
            set { _availableBalance = value; RaisePropertyChanged(() => AvailableBalance); }
        }
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; RaisePropertyChanged(() => Currency); }
        }
        public int MaximumFractionDigits
        {
            get { return _maximumFractionDigits; }
            set
            {
                _maximumFractionDigits = value;
                RaisePropertyChanged(() => MaximumFractionDigits);
                TransferAmountConverter ta = new TransferAmountConverter();
                if (ta != null)
                {
                    ta.MaximumFractionDigits = value;
                }

                RaisePropertyChanged(() => Amount);
            }
        }
        public BaseEntity FromAccount
        {
            get { return _fromAccount; }
            set { _fromAccount = value; RaisePropertyChanged(() => FromAccount); }
        }
        public BaseEntity ToAccount
        {
            get { return _toAccount; }
            set { _toAccount = value; RaisePropertyChanged(() => ToAccount); }
        }

        public List<ResultRowItem> ResultRowItems
        {
            get { return _resultRowItems; }
            set { _resultRowItems = value; RaisePropertyChanged(() => ResultRowItems); }
        }
        public List<AccountEntity> Accounts
        {
            get { return _accounts; }
            set
            {
                _accounts = value;
                RaisePropertyChanged(() => Accounts);
            }
        }
        public string Note { get; set; }
        public int? MaxLengthNote { get; set; }
        public int MaximumIntegerDigits
        {
            get; set;
        } = 10;
        public FBPreviewTransferViewModel() : base(null)
        {

            PreviousButtonTitle = StringResources.button_Cancel;
            NextButtonTitle = FBPayResources.FBPay_Paynow_Button;
            BackgroundImage = CoverImageUtils.GetImageCoverTransaction();
        }
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                TransferConfirmParam confirmParam = navigationData as TransferConfirmParam;
                if (confirmParam != null)
                {
                    Parameters = confirmParam;
                    _tempTransactionEntity = confirmParam.TransactionEntity;

                    Amount = $"{string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(confirmParam.TransactionEntity.Amount))}";

                    Currency = confirmParam.Currency ?? Currency;
                    if (confirmParam.FromAccount != null)
                    {
                        if (confirmParam.FromAccount is AccountEntity acc)
                        {
                            FromAccount = acc;
                        }
                    }
                    if (confirmParam.ToAccount != null)
                    {
                        if (confirmParam.ToAccount is AccountEntity acc)
                        {
                            ToAccount = acc;
                        }
                    }
                    ResultRowItems = new List<ResultRowItem>(confirmParam.ResultItems);
                }
            }
            return base.InitializeAsync(navigationData);
        }
        private void DisplayAccount(AccountEntity accEntity)
        {

        }
        public void DisplayAvailableBalance(AccountEntity accEntity)
        {
            if (accEntity != null)
            {
                var acc = accEntity;
                if (acc.IsError() || (acc.LedgerBal == null))
                {
                    AvailableBalance = TransferResources.transfer_label_not_available;
                    return;
                }

                AvailableBalance = TransferResources.transfer_label_available_pattern
                                   .Replace("{amount}", string.Format("{0:N2}", acc.LedgerBal))
                                   .Replace("{currency}", string.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
            }
        }

        public async Task LoadAccounts()
        {
            try
            {
                AccountList result = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                    return;
                }
                Accounts = result.Account;
                var frAccountEntity = Accounts.Where(x => x.AccNo == ((AccountEntity)FromAccount).AccNo).First();
                DisplayAvailableBalance(frAccountEntity);
                var fromAccountEntity = (AccountEntity)FromAccount;
                fromAccountEntity.AccType = frAccountEntity.AccType;
                fromAccountEntity.BankCode = frAccountEntity.BankCode;
                FromAccount = fromAccountEntity;
                if (await PreBillPayment(frAccountEntity, Note, null, true, true, false))
                {
                    DisplayAvailableBalance(frAccountEntity);
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task<bool> PreBillPayment(AccountEntity selectedEntity, string memo, string refNo = null, bool showWaitingSign = false, bool rebindData = false, bool service = true)
        {
            try
            {
                if (showWaitingSign)
                {
                    IsBusy = true;
                }
                var preBillResult = await PrinoMex.Current.Connection.PreBillPayment(TransactionType.TransferFacebookPay, RecurringType.Now, DateTime.Today, DateTime.Today, selectedEntity.AccNo, memo, PrinoMex.Current.FacebookTokenId, refNo);
                var result = preBillResult;
                if (service)
                {
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                    {
                        if (result.ErrorCode == "M0520" || result.ErrorCode == "M0522")
                        {
                            var array = result.ErrorMessage.Split(':');
                            Message = array[0];
                            if (array.Length > 1)
                            {

                                if (result.ErrorCode == "M0520")
                                {
                                    Available = array[1];
                                }
                                else
                                {
                                    if (array[1] != "0.00")
                                    {
                                        Available = ": " + array[1];
                                    }
                                    else
                                    {
                                        Available = "0";
                                    }
                                }

                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    MessagingCenter.Send<object>(this, "Set_Limit_FBPAY");
                                    if (showWaitingSign)
                                    {
                                        IsBusy = false;
                                    }
                                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                                });
                                return false;
                            }
                        }
                    }
                    if (result.ErrorCode == "M0520")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            MessagingCenter.Send<object>(this, "Set_Limit_FBPAY");
                            bool acceptPopup = await CustomActionAlert.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel);
                            if (acceptPopup)
                            {

                                await NavigationUtils.PushPageWithoutTabBar(Application.Current.MainPage, new TransactionLimitMain("FBPAY", null, Available));
                            }
                            else
                            {
                                if (showWaitingSign)
                                {
                                    IsBusy = false;
                                }
                            }
                        });
                        return false;
                    }
                    else if (result.ErrorCode == "M0522")
                    {
                        if (Available != "0")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                MessagingCenter.Send<object>(this, "Set_Limit_FBPAY");
                                bool acceptPopup = await CustomActionAlert.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel);
                                if (acceptPopup)
                                {

                                    if (showWaitingSign)
                                    {
                                        IsBusy = false;
                                    }
                                }
                                else
                                {
                                    if (showWaitingSign)
                                    {
                                        IsBusy = false;
                                    }
                                }
                            });
                            return false;
                        }
                    }
                    else if (result.ErrorCode == "M0537")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            MessagingCenter.Send<object>(this, "Set_Limit_FBPAY");
                            var title = TransactionLimitResources.content_unsuccessful_transaction;
                            var message = result.ErrorMessage;
                            var image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                            if (showWaitingSign)
                            {
                                IsBusy = false;
                            }
                            await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                                        new TransactionCorrectPage(title, message, image, "FBPAY"));
                        });
                        return false;
                    }
                    else if (result.IsError())
                    {
                        MessagingCenter.Send<object>(this, "Set_Limit_FBPAY");
                        if (showWaitingSign)
                        {
                            IsBusy = false;
                        }
                        bool isModal = (result.ErrorCode == "X03") || (result.ErrorCode == "M9987");
                        await ErrorUtils.FBShowUnsuccessPage("failure", null, null, result, null, !isModal);
                        return false;
                    }
                }
                else
                {
                    if (result.IsError())
                    {
                        MessagingCenter.Send<object>(this, "Set_Limit_FBPAY");
                        if (showWaitingSign)
                        {
                            IsBusy = false;
                        }
                        bool isModal = (result.ErrorCode == "X03") || (result.ErrorCode == "M9987");
                        await ErrorUtils.FBShowUnsuccessPage("failure", null, null, result, null, !isModal);
                        return false;
                    }
                    if (rebindData)
                    {
                        string accName = null;

                        if (PrinoMex.Current.Language == "en")
                        {
                            accName = result.FrAccNameEN ?? selectedEntity.AccNickName;
                        }
                        else
                        {
                            accName = result.FrAccNameTH ?? selectedEntity.AccNickName;
                        }

                        AccountEntity frAccountEntity = new AccountEntity()
                        {
                            AccNo = selectedEntity.AccNo,
                            AccName = accName,
                            AvailBal = selectedEntity.LedgerBal,
                            BankCode = "025",
                            AccType = selectedEntity.AccType
                        };
                        AccountEntity toAccountEntity = new AccountEntity()
                        {
                            AccNo = result.ToAccNo,
                            AccName = (PrinoMex.Current.Language == "en" ? result.ToAccNameEN : result.ToAccNameTH),
                            ImagePath = PrinoMex.Current.TransFacebookPayEntity.ShopImageUrl
                        };

                        TransferConfirmParam confirmParam = new TransferConfirmParam(result, frAccountEntity, toAccountEntity);
                        await InitializeAsync(confirmParam);
                    }
                }
                if (showWaitingSign)
                {
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                if (showWaitingSign)
                {
                    IsBusy = false;
                }
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                return false;
            }
            return true;
        }

        public override async void NextExecute()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (await PreBillPayment((AccountEntity)FromAccount, Note, _tempTransactionEntity.RefNo, false, false, true))
                    {
                        var confirmBillResult = await connection.ConfirmBillPayment();
                        if (!confirmBillResult.IsError())
                        {
                            if (confirmBillResult.ConfirmFlow == (int)Types.OTPFlow.FacebookPayNFC)
                            {
                                await TransactionUtil.ExecuteFacebookBillPayment(confirmBillResult.OTPRef, "", confirmBillResult, new Action(UnsuccessCallback));
                            }
                            else
                            {
                                PINViewParam navigationParam = null;
                                if (confirmBillResult.ConfirmFlow == (int)Types.OTPFlow.PINAndSMS)
                                {
                                    navigationParam = new PINViewParam() { RefNo = confirmBillResult.OTPRef, MobileNo = PrinoMex.Current.TransFacebookPayEntity.MobileNo, PINFlow = SyrorelOTPBox.OTPFlow.PIN };
                                }
                                else
                                {
                                    navigationParam = new PINViewParam() { RefNo = confirmBillResult.OTPRef, MobileNo = PrinoMex.Current.TransFacebookPayEntity.MobileNo, PINFlow = SyrorelOTPBox.OTPFlow.Normal };
                                }
                                await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(navigationParam, false,false, new Action<object>(async x =>
                                {
                                    if (x is PINViewModel vm)
                                    {
                                        try
                                        {
                                        vm.IsBusy = true;
                                        var result = await connection.BillPayment(confirmBillResult.OTPRef, vm.KeyDigit);
                                        if (!result.IsError())
                                        {
                                            await NavigationUtils.NavigateToAsync<CommonTransferResultPage,
                          CommonTransferResultViewModel>(new TransferResultParam(result), true, false, new Action<object>((value) =>
                                            {
                                                PrinoMex.Current.FBClearAndCloseApp("success");
                                            }));
                                        }
                                        else
                                        {
                                            if ((result.IsUnsuccessPage ?? false) || result.ErrorCode == "X03")
                                            {
                                                var lastPage = Application.Current.MainPage.Navigation.NavigationStack.Last();
                                                await ErrorUtils.FBShowUnsuccessPage("failure", null, null, result, new Action(UnsuccessCallback), !(result.ErrorCode == "X03"));
                                                Application.Current.MainPage.Navigation.RemovePage(lastPage);
                                            }
                                            else
                                            {
                                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                                            }
                                        }
                                        vm.ClearData();
                                        }
                                        catch (Exception ex)
                                        {
                                            vm.IsBusy = false;
                                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                                        }
                                    }
                                }));
                            }
                        }
                        else
                        {
                            bool isModal = (confirmBillResult.ErrorCode == "X03");
                            await ErrorUtils.FBShowUnsuccessPage("failure", null, null, confirmBillResult, null, !isModal);
                        }
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
            }
        }
        public async void UnsuccessCallback()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
        public override void PreviousExecute()
        {
            base.PreviousExecute();
            PrinoMex.Current.FBClearAndCloseApp("user_cancel");
        }

    }
}
