/*
 * Backs the bill-payment preview screen: it shows the source and destination accounts, the
 * formatted amount and the balance, then drives the payment when the pay button is pressed.
 * InitializeAsync fills the bindable properties from a MakeAPayTransferConfirmParam, and
 * LoadAccounts refreshes the source account and its balance. NextExecute runs PreBillPayment, then
 * a confirm call, then either a direct execution or a PIN page whose callback makes the final
 * payment. PreBillPayment and NextExecute share IsBusy, ButtonEnable, Message and Available, and
 * PreBillPayment can call InitializeAsync again to rebind the screen from the server reply. The
 * push and notification payment modes on PrinoMex.Current change where failures and the back
 * button lead.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.MakeAPay;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransactionLimit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Views.Custom;

using BrasaRex.Views.MyBills;
using BrasaRex.Views.MyPaymentList;
using BrasaRex.Utility;
using BrasaRex.SAL.CompositeMakeAPay;
using BrasaRex.Views.SideMenu.MakeAPay;
using Xamarin.Forms.Xaml;

namespace  BrasaRex.ViewModels.MakeAPay

{
    /// <summary>
    /// Properties with a backing field raise PropertyChanged in their setters, so reassigning even
    /// the same object refreshes the bindings.
    /// </summary>
    public class MakeAPayPreviewTransferViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as the available-balance pattern filled with a zero amount formatted to two
        /// decimals and the THB resource text, so the label has text before DisplayAvailableBalance
        /// runs.
        /// </summary>
        private string _availableBalance = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", 0)).Replace("{currency}", TransferResources.transfer_thb);
        private string _currency = "THB";
        /// <summary>
        /// Decimal places InitializeAsync uses when it formats Amount; the default is 2.
        /// </summary>
        private int _maximumFractionDigits = 2;
        private ImageSource _backgroundImage;
        private string _amount;
        private BaseEntity _fromAccount;
        private BaseEntity _toAccount;
        private List<ResultRowItem> _resultRowItems; //เรียกมาจาก Tranfer Confirm;
        private List<AccountEntity> _accounts;
        /// <summary>
        /// PreBillPayment fills Available and Message from a "text:amount" error message and reads
        /// them back when it builds limit prompts. They are plain auto-properties, so they raise no
        /// PropertyChanged. A later reply that carries no such message leaves them holding the
        /// values from the previous call.
        /// </summary>
        public string Available { get; set; }
        public string Message { get; set; }
        public ImageSource BackgroundImage
        {
            get => _backgroundImage;
            set
            {
                _backgroundImage = value;
                RaisePropertyChanged(() => BackgroundImage);
            }
        }

        public string Amount
        {
            get => _amount;
            set
            {
                _amount = value;
                RaisePropertyChanged(() => Amount);
            }
        }

        public string AvailableBalance
        {
            get => _availableBalance;
            set
            {
                _availableBalance = value;
                RaisePropertyChanged(() => AvailableBalance);
            }
        }

        public string Currency
        {
            get => _currency;
            set
            {
                _currency = value;
                RaisePropertyChanged(() => Currency);
            }
        }

        /// <summary>
        /// Changing the digit count also raises Amount so that bindings re-read it; the stored
        /// amount text itself is not reformatted here.
        /// </summary>
        public int MaximumFractionDigits
        {
            get => _maximumFractionDigits;
            set
            {
                _maximumFractionDigits = value;
                RaisePropertyChanged(() => MaximumFractionDigits);
                TransferAmountConverter transferAmountConverter = new TransferAmountConverter();
                if (transferAmountConverter != null)
                {
                    transferAmountConverter.MaximumFractionDigits = value;
                }
                RaisePropertyChanged(() => Amount);
            }
        }
        public int MaximumIntegerDigits
        {
            get;
            set;
        } = 10;

        public BaseEntity FromAccount
        {
            get => _fromAccount;
            set
            {
                _fromAccount = value;
                RaisePropertyChanged(() => FromAccount);
            }
        }

        public BaseEntity ToAccount
        {
            get => _toAccount;
            set
            {
                _toAccount = value;
                RaisePropertyChanged(() => ToAccount);
            }
        }

        public List<ResultRowItem> ResultRowItems
        {
            get => _resultRowItems;
            set
            {
                _resultRowItems = value;
                RaisePropertyChanged(() => ResultRowItems);
            }
        }
        public List<AccountEntity> Accounts
        {
            get => _accounts;
            set
            {
                _accounts = value;
                RaisePropertyChanged(() => Accounts);
            }
        }

        public string Note { get; set; }

        public int? MaxLengthNote { get; set; }

        /// <summary>
        /// Transaction taken from the navigation parameter. NextExecute reads its RefNo for the
        /// pre-bill call, so InitializeAsync must have received a MakeAPayTransferConfirmParam
        /// before the pay button is used.
        /// </summary>
        private TransactionEntity _tempTransactionEntity;

        private BaseEntity _displayfromAccount;
        /// <summary>
        /// Account ของผู้โอน
        /// </summary>
        public BaseEntity displayFromAccount
        {
            get => _displayfromAccount;
            set
            {
                _displayfromAccount = value;
                RaisePropertyChanged(() => displayFromAccount);
            }
        }

        private BaseEntity _displaytoAccount;
        /// <summary>
        /// Account ของผู้รับโอน
        /// </summary>
        public BaseEntity displayToAccount
        {
            get => _displaytoAccount;
            set
            {
                _displaytoAccount = value;
                RaisePropertyChanged(() => displayToAccount);
            }
        }

        /// <summary>
        /// Bound to the pay button. NextExecute clears it while a payment runs, and it and
        /// PreBillPayment set it back to true only on some failure paths. A successful payment
        /// leaves it false.
        /// </summary>
        public bool _buttonEnable = true;
        public bool ButtonEnable
        {
            get => _buttonEnable;
            set
            {
                _buttonEnable = value;
                RaisePropertyChanged(() => ButtonEnable);
            }
        }

        /// <summary>
        /// Push and notification modes label the back button with button_Later instead of
        /// button_Cancel; the cover image comes from CoverImageUtils.
        /// </summary>
        public MakeAPayPreviewTransferViewModel()
        {
            PreviousButtonTitle = (PrinoMex.Current.IsPushPaymentMode || PrinoMex.Current.IsNotiPaymentMode) ? MakeAPayResources.button_Later : MakeAPayResources.button_Cancel;
            NextButtonTitle = MakeAPayResources.MakeAPay_Paynow_Button;
            BackgroundImage = CoverImageUtils.GetImageCoverTransaction();
        }


        /// <summary>
        /// Only a MakeAPayTransferConfirmParam is read. Null or any other object leaves the
        /// properties untouched and goes straight to the base class.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                if (navigationData is MakeAPayTransferConfirmParam param)
                {
                    Parameters = param;
                    _tempTransactionEntity = param.TransactionEntity;

                    // Builds the format string from MaximumFractionDigits: 2 gives "{0:N2}", so an
                    // amount of 1234.5 becomes "1,234.50" in a culture that groups with commas.
                    Amount = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(param.TransactionEntity.Amount));
                    // A null currency in the parameter keeps the current value, which is "THB"
                    // unless it was changed earlier.
                    Currency = param.Currency ?? this.Currency;

                    // Only AccountEntity instances are taken, so any other BaseEntity leaves
                    // FromAccount as it was. The display copy is looked at only when the
                    // parameter's FromAccount is present. LoadAccounts and NextExecute later cast
                    // FromAccount to AccountEntity.
                    if (param.FromAccount != null)
                    {
                        if (param.FromAccount is AccountEntity account)
                        {
                            this.FromAccount = account;
                        }

                        if (param.displayFromAccount is AccountEntity displayFromEntity)
                        {
                            displayFromAccount = displayFromEntity;
                        }
                    }

                    if (param.ToAccount != null)
                    {
                        if (param.ToAccount is AccountEntity account)
                        {
                            this.ToAccount = account;
                        }

                        if (param.displayToAccount is AccountEntity displayToAccount)
                        {
                            this.displayToAccount = displayToAccount;
                        }
                    }

                    // Copies the rows into a new list so that later changes to the parameter's
                    // list do not reach the bound property. A null ResultItems makes the List
                    // constructor throw ArgumentNullException.
                    ResultRowItems = new List<ResultRowItem>(param.ResultItems);
                }
            }
            // The base initialisation runs in every case, including when PreBillPayment calls this
            // method again to rebind the screen.
            return base.InitializeAsync(navigationData);
        }


        private void DisplayAccount(AccountEntity accEntity)
        {
        }

        /// <summary>
        /// Turns an account into the balance label. A null account leaves the label as it was, and
        /// an account whose IsError() is true or that has no LedgerBal shows the not-available
        /// text. Otherwise LedgerBal is formatted to two decimals (1500 gives "1,500.00"), and
        /// CurrencyCode fills {currency}, falling back to the THB resource when it is null or
        /// empty. The label uses LedgerBal, not AvailBal.
        /// </summary>
        public void DisplayAvailableBalance(AccountEntity accEntity)
        {
            if (accEntity != null)
            {
                var n2 = accEntity;
                if (n2.IsError() || !n2.LedgerBal.HasValue)
                {
                    AvailableBalance = TransferResources.transfer_label_not_available;
                }
                else
                {
                    AvailableBalance = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", n2.LedgerBal)).Replace("{currency}", (string.IsNullOrEmpty(n2.CurrencyCode) ? TransferResources.transfer_thb : n2.CurrencyCode));
                }
            }
        }

        /// <summary>
        /// Reloads the customer's accounts and refreshes the source account from that list. An
        /// error reply shows a dialog and changes nothing. Otherwise it stores the list, finds the
        /// entry whose AccNo equals FromAccount's, shows that entry's balance and copies its
        /// AccType and BankCode onto FromAccount. FromAccount must already be an AccountEntity. If
        /// no entry matches, First throws and the catch ends the method: Accounts is already set,
        /// but the balance and FromAccount stay unchanged.
        /// </summary>
        public async Task LoadAccounts()
        {
            try
            {
                var accountTask = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 8);
                var result = accountTask;

                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                    return;
                }

                Accounts = result.Account;

                var accountEntity = Accounts.Where(x => x.AccNo == ((AccountEntity)FromAccount).AccNo).First();
                DisplayAvailableBalance(accountEntity);
                var accFromentity = ((AccountEntity)FromAccount);
                accFromentity.AccType = accountEntity.AccType;
                accFromentity.BankCode = accountEntity.BankCode;
                // Reassigning the same instance runs the setter, which raises PropertyChanged for
                // FromAccount after its fields have changed.
                FromAccount = accFromentity;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Runs the pre-payment check for the selected account. Returns false when the flow must
        /// stop because an error page, dialog or limit prompt has been shown; true means the
        /// payment may go on. An exception shows an error dialog and returns false.
        /// </summary>
        public async Task<bool> PreBillPayment(AccountEntity selectedEntity, string memo, string refNo = null, bool showWaitingSign = false, bool rebindData = false, bool service = true)
        {
            try
            {
                // showWaitingSign decides whether this method manages IsBusy: only then does it
                // set it here and clear it later. NextExecute passes false because it handles
                // IsBusy itself.
                if (showWaitingSign)
                {
                    IsBusy = true;
                }
                // Asks the server to pre-check a pay-now bill payment dated today from
                // selectedEntity's account, using the memo, the token in
                // PrinoMex.Current.MakeAPayTokenId and the optional refNo. selectedEntity must not
                // be null, because its AccNo is read here.
                var result = await PrinoMex.Current.Connection.MakeAPayPreBillPayment(TransactionType.TransferMakeAPay,
                                                                                            RecurringType.Now,
                                                                                            DateTime.Today,
                                                                                            DateTime.Today,
                                                                                            selectedEntity.AccNo,
                                                                                            memo,
                                                                                            PrinoMex.Current.MakeAPayTokenId,
                                                                                            refNo);

                // An error reply never lets the payment go on: each branch inside returns false,
                // either directly or through the return false at the end of this block.
                if (result.IsError())
                {

                    if (showWaitingSign)
                    {
                        IsBusy = false;
                    }
                    // In push or notification mode, an X03 error first shows its dialog. Then, for
                    // every error code, TransferUnsuccessPage is opened through
                    // PushAndRemoveNavigationStack, with true in push mode and false in
                    // notification mode.
                    if (PrinoMex.Current.IsPushPaymentMode || PrinoMex.Current.IsNotiPaymentMode)
                    {
                        if (result.ErrorCode == "X03")
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                        }
                        if (PrinoMex.Current.IsPushPaymentMode)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(result, true), 1);
                            return false;
                        }
                        else if (PrinoMex.Current.IsNotiPaymentMode)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(result, false), 1);
                            return false;
                        }
                    }
                    else
                    {
                        // Outside those modes, codes other than M0520, M0522 and M0537 send
                        // Set_Limit_MakeAPay and open the unsuccess page. The negation of
                        // isPopGoBack is passed, so X03 and M9987 pass false and every other code
                        // passes true.
                        if (result.ErrorCode != "M0520" && result.ErrorCode != "M0522" && result.ErrorCode != "M0537")
                        {
                            MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
                            bool isPopGoBack = (result.ErrorCode == "X03" || result.ErrorCode == "M9987");

                            await ErrorUtils.MakeAPayShowUnsuccessPage("failure", null, null, result, null, !isPopGoBack);
                        }
                        else
                        {
                            // ErrorMessage is read as "message:amount". Splitting on ':' puts the
                            // first part in Message and the second in Available. For example,
                            // "Limit reached:5,000.00" gives Message "Limit reached"; M0520 stores
                            // "5,000.00", M0522 stores ": 5,000.00", and an M0522 amount of
                            // exactly "0.00" becomes "0". A message with no colon shows the plain
                            // error dialog and returns false at once. A blank ErrorMessage skips
                            // parsing, so the earlier Message and Available are used.
                            if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                            {
                                //check M0520 or M0522
                                if (result.ErrorCode == "M0520" || result.ErrorCode == "M0522")
                                {
                                    var _array = result.ErrorMessage.Split(':');
                                    Message = _array[0];
                                    if (_array.Count() > 1)
                                    {
                                        if (result.ErrorCode == "M0520")
                                        {
                                            Available = _array[1];
                                        }
                                        else
                                        {
                                            Available = _array[1] != "0.00" ? ": " + _array[1] : "0";
                                        }
                                    }
                                    else
                                    {
                                        // The dialog work is posted to the main thread, so false
                                        // is returned before the user sees or answers anything;
                                        // IsBusy is cleared inside the posted action.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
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
                            // For M0520, OK on the limit message opens TransactionLimitMain with
                            // "MAP" and Available, and Cancel only clears IsBusy when this method
                            // manages it. Either way the caller has already received false.
                            if (result.ErrorCode == "M0520")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
                                    if (await CustomActionAlert.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(Application.Current.MainPage, new TransactionLimitMain("MAP", null, Available));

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
                                // An M0522 whose amount was "0.00" (Available "0") skips the
                                // prompt and reaches the final return false without any dialog or
                                // message. Otherwise the prompt joins Message and Available, e.g.
                                // "Limit reached" + ": 5,000.00", and both buttons only clear
                                // IsBusy.
                                if (Available != "0")
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");

                                        if (await CustomActionAlert.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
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
                                // M0537 opens TransactionCorrectPage with the
                                // unsuccessful-transaction title, the server's ErrorMessage as the
                                // detail text and the failure icon from embedded resources, then
                                // re-enables the pay button.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
                                    string title = TransactionLimitResources.content_unsuccessful_transaction;
                                    string detailText = result.ErrorMessage;
                                    ImageSource unSuccessIcon = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                                    if (showWaitingSign)
                                    {
                                        IsBusy = false;
                                    }
                                    await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransactionCorrectPage(title, detailText, unSuccessIcon, "MakeAPay"), 1);
                                });
                                ButtonEnable = true;
                                return false;
                            }
                        }
                    }
                    return false;
                }
                // A reply that is not an error can still carry M0520, M0522 or M0537. When service
                // is true, those codes are parsed and prompted exactly as above and also stop the
                // flow with false. Any other code, and an M0522 whose amount is "0.00", falls
                // through and returns true.
                if (service)
                {
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                    {
                        //check M0520 or M0522
                        if (result.ErrorCode == "M0520" || result.ErrorCode == "M0522")
                        {
                            var _array = result.ErrorMessage.Split(':');
                            Message = _array[0];
                            if (_array.Count() > 1)
                            {
                                if (result.ErrorCode == "M0520")
                                {
                                    Available = _array[1];
                                }
                                else
                                {
                                    Available = _array[1] != "0.00" ? ": " + _array[1] : "0";
                                }
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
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
                            MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
                            if (await CustomActionAlert.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                            {
                                await NavigationUtils.PushPageWithoutTabBar(Application.Current.MainPage, new TransactionLimitMain("MAP", null, Available));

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
                                MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");

                                if (await CustomActionAlert.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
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
                            MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
                            string title = TransactionLimitResources.content_unsuccessful_transaction;
                            string detailText = result.ErrorMessage;
                            ImageSource unSuccessIcon = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                            if (showWaitingSign)
                            {
                                IsBusy = false;
                            }
                            await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransactionCorrectPage(title, detailText, unSuccessIcon, "MakeAPay"), 1);
                        });
                        ButtonEnable = true;
                        return false;
                    }
                }
                else
                {
                    if (result.IsError() && service)
                    {
                        MessagingCenter.Send<object>(this, "Set_Limit_MakeAPay");
                        if (showWaitingSign)
                        {
                            IsBusy = false;
                        }
                        bool isPopGoBack = (result.ErrorCode == "X03" || result.ErrorCode == "M9987");
                        await ErrorUtils.MakeAPayShowUnsuccessPage("failure", null, null, result, null, !isPopGoBack);
                        return false;
                    }

                    // With rebindData, the screen is rebuilt from the reply. Names come from the
                    // EN or TH fields according to PrinoMex.Current.Language, and the source name
                    // falls back to the selected account's nickname when the reply's name is null.
                    if (rebindData)
                    {

                        string frname = null;
                        if (PrinoMex.Current.Language == "en")
                        {
                            frname = result.FrAccNameEN == null ? selectedEntity.AccNickName : result.FrAccNameEN;
                        }
                        else
                        {
                            frname = result.FrAccNameTH == null ? selectedEntity.AccNickName : result.FrAccNameTH;
                        }
                        // The rebuilt source account takes its number, type and LedgerBal (stored
                        // as AvailBal) from selectedEntity, with the fixed BankCode "025".
                        var fromAccount = new AccountEntity
                        {
                            AccNo = selectedEntity.AccNo,
                            AccName = frname,
                            AvailBal = selectedEntity.LedgerBal,
                            BankCode = "025",
                            AccType = selectedEntity.AccType,
                        };

                        // The destination uses the reply's ToAccNo and the shop image from
                        // PrinoMex.Current.TransMakeAPayEntity. Its name has no fallback, so a
                        // null name in the reply stays null.
                        var toAccount = new AccountEntity
                        {
                            AccNo = result.ToAccNo,
                            AccName = PrinoMex.Current.Language == "en" ? result.ToAccNameEN : result.ToAccNameTH,
                            ImagePath = PrinoMex.Current.TransMakeAPayEntity.ShopImage
                        };
                        var param = new MakeAPayTransferConfirmParam(result, fromAccount, toAccount);

                        // Awaiting InitializeAsync reruns the whole property assignment, including
                        // Amount formatting and the copy of the result rows.
                        await InitializeAsync(param);
                    }
                    if (showWaitingSign)
                    {
                        IsBusy = false;
                    }
                }
                // Reached only when no branch returned false. Clearing IsBusy here covers the
                // service path, whose fall-through cases do not clear it themselves.
                if (showWaitingSign)
                {
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                // An exception from any awaited call above shows an error dialog and returns
                // false. Exceptions raised inside the posted main-thread actions happen later and
                // are not caught here.
                if (showWaitingSign)
                {
                    IsBusy = false;
                }
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                return false;

            }

            // true tells NextExecute to go on to the confirm call.
            return true;
        }


        /// <summary>
        /// Runs the payment when the pay button is pressed. Because the method is async void, this
        /// try/catch is where its exceptions are handled. The steps run in order: PreBillPayment,
        /// then MakeAPayConfirmBillPayment, then either a direct execution or the PIN page,
        /// depending on ConfirmFlow.
        /// </summary>
        public override async void NextExecute()
        {
            try
            {

                // Presses that arrive while IsBusy is set are dropped, which stops a second
                // payment from starting; ButtonEnable also disables the button in the view.
                if (IsBusy == false)
                {
                    IsBusy = true;
                    ButtonEnable = false;
                    // The page on top of the stack is captured now, so the later RemovePage calls
                    // remove this page even after other pages have been pushed above it.
                    Page currentPage = Application.Current.MainPage.Navigation.NavigationStack.Last();
                    // showWaitingSign keeps its default of false, so PreBillPayment leaves IsBusy
                    // to this method. FromAccount must be an AccountEntity and
                    // _tempTransactionEntity must be set, or the cast or the RefNo read throws
                    // into the catch below.
                    var preBillResult = await PreBillPayment((AccountEntity)FromAccount, this.Note, _tempTransactionEntity.RefNo);
                    if (preBillResult)
                    {
                        var result = await connection.MakeAPayConfirmBillPayment();
                        var confirmBillResult = result;
                        if (!confirmBillResult.IsError())
                        {
                            // A ConfirmFlow of -1 skips the PIN page:
                            // TransactionUtil.ExecuteMakeAPayBillPayment runs with the OTP
                            // reference and an empty string, and a false result re-enables the
                            // button.
                            if (confirmBillResult.ConfirmFlow == -1)
                            {
                                var resultTransfer = await TransactionUtil.ExecuteMakeAPayBillPayment(confirmBillResult.OTPRef,
                                                                                                        "",
                                                                                                        confirmBillResult,
                                                                                                        (AccountEntity)FromAccount,
                                                                                                        currentPage,
                                                                                                        UnsuccessCallback);
                                if (!resultTransfer)
                                {
                                    ButtonEnable = true;
                                }
                            }
                            else
                            {
                                PINViewParam pinViewParam = null;
                                string mobilenoOTP = "";
                                // The OTP mobile number comes from the payment entity, or from the
                                // profile when the entity's number is null, empty or whitespace.
                                if (PrinoMex.Current.TransMakeAPayEntity.MobileNo.IsNullOrEmptyOrWhiteSpace())
                                {
                                    mobilenoOTP = (await PrinoMex.Current.Connection.GetProfileAccount()).MobileNoOTP;
                                }
                                else
                                    mobilenoOTP = PrinoMex.Current.TransMakeAPayEntity.MobileNo;
                                // ConfirmFlow 1 selects the PIN flow of the OTP box and any other
                                // value selects the normal flow; both use the same reference and
                                // number.
                                if (confirmBillResult.ConfirmFlow == 1)
                                {
                                    pinViewParam = new PINViewParam
                                    {
                                        RefNo = confirmBillResult.OTPRef,
                                        MobileNo = mobilenoOTP,
                                        PINFlow = Views.Custom.SyrorelOTPBox.OTPFlow.PIN
                                    };
                                }
                                else
                                {
                                    pinViewParam = new PINViewParam
                                    {
                                        RefNo = confirmBillResult.OTPRef,
                                        MobileNo = mobilenoOTP,
                                        PINFlow = Views.Custom.SyrorelOTPBox.OTPFlow.Normal
                                    };
                                }

                                // The callback receives the PIN view model. It marks it busy and
                                // sends the OTP reference with the entered KeyDigit; on success it
                                // pushes MakeAPayTransferResultPage with the source account's
                                // circle image. IsUnsuccessPage or X03 errors go to the unsuccess
                                // page for the current mode, and other errors show a dialog.
                                // ClearData runs after each of these outcomes.
                                await NavigationUtils.NavigateToAsync<PINPage, PINViewModel>(pinViewParam,
                                                                                                false,
                                                                                                false,
                                                                                                 async (x) =>
                                                                                                 {
                                                                                                     var vm = x as PINViewModel;
                                                                                                     if (vm is PINViewModel)
                                                                                                     {
                                                                                                         vm.IsBusy = true;
                                                                                                         var executeResult = await connection.MakeAPayBillPayment(confirmBillResult.OTPRef, vm.KeyDigit);
                                                                                                         if (!executeResult.IsError())
                                                                                                         {
                                                                                                             var MakeAPayBillPayment = AccountUtils.GetCircleAccountImage((AccountEntity)FromAccount);
                                                                                                             await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new MakeAPayTransferResultPage(executeResult, new BillerEntity(), isFavorite: true, MakeAPayBillPayment));
                                                                                                         }
                                                                                                         else if (executeResult.IsUnsuccessPage == true || executeResult.ErrorCode == "X03")
                                                                                                         {
                                                                                                             // In push mode and in the default mode, the captured
                                                                                                             // preview page is removed after the unsuccess page
                                                                                                             // opens; in notification mode it stays on the stack.
                                                                                                             if (PrinoMex.Current.IsPushPaymentMode)
                                                                                                             {
                                                                                                                 await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(executeResult, true), 1);
                                                                                                                 Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                                                                                             }
                                                                                                             else if (PrinoMex.Current.IsNotiPaymentMode)
                                                                                                             {
                                                                                                                 await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(executeResult, false), 1);
                                                                                                             }
                                                                                                             else
                                                                                                             {
                                                                                                                 // In the default mode X03 passes false and other
                                                                                                                 // codes pass true, and UnsuccessCallback is handed
                                                                                                                 // over, which pops one page.
                                                                                                                 bool isPopGoBack = (executeResult.ErrorCode == "X03");
                                                                                                                 await ErrorUtils.MakeAPayShowUnsuccessPage("failure", null, null, executeResult, UnsuccessCallback, !isPopGoBack);
                                                                                                                 Application.Current.MainPage.Navigation.RemovePage(currentPage);
                                                                                                             }

                                                                                                         }
                                                                                                         else
                                                                                                         {
                                                                                                             await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, executeResult);
                                                                                                         }
                                                                                                         vm.ClearData();
                                                                                                     }
                                                                                                 }
                                                                                            );
                            }
                        }
                        else
                        {
                            // When the confirm call fails, push and notification modes push
                            // TransferUnsuccessPage and remove the captured page. The default mode
                            // opens the unsuccess page with false for X03 and true for other
                            // codes. ButtonEnable stays false on this path.
                            if (PrinoMex.Current.IsPushPaymentMode)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(confirmBillResult, true));
                                Application.Current.MainPage.Navigation.RemovePage(currentPage);
                            }
                            else if (PrinoMex.Current.IsNotiPaymentMode)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(confirmBillResult, false));
                                Application.Current.MainPage.Navigation.RemovePage(currentPage);
                            }
                            else
                            {
                                bool isPopGoBack = (confirmBillResult.ErrorCode == "X03");
                                await ErrorUtils.MakeAPayShowUnsuccessPage("failure", null, null, confirmBillResult, null, !isPopGoBack);
                            }
                        }
                    }
                    else
                    {
                        // PreBillPayment returned false, so the button is re-enabled; a prompt it
                        // posted may still be open.
                        ButtonEnable = true;
                    }
                    // IsBusy is cleared once the awaited steps have returned, whether they
                    // succeeded or failed.
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                // An exception anywhere above restores both flags before its dialog is shown.
                IsBusy = false;
                ButtonEnable = true;
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
            }
        }

        /// <summary>
        /// Pops one page from the main navigation. It is handed to TransactionUtil and to the
        /// unsuccess page as the callback for failures.
        /// </summary>
        public async void UnsuccessCallback()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
        /// <summary>
        /// Handles the back or later button. Push mode goes to the overview page on the main thread
        /// and notification mode pops one page; both clear the payment mode with MAPModeClear. The
        /// default mode runs the base back action and then MakeAPayClearAndCloseApp with
        /// "user_cancel".
        /// </summary>
        public override void PreviousExecute()
        {

            if (PrinoMex.Current.IsPushPaymentMode)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    NavigationUtils.GoToOverviewPage();

                });
                PrinoMex.Current.MAPModeClear();
            }
            else if (PrinoMex.Current.IsNotiPaymentMode)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await Application.Current.MainPage.Navigation.PopAsync();

                });
                PrinoMex.Current.MAPModeClear();
            }
            else
            {
                base.PreviousExecute();
                PrinoMex.Current.MakeAPayClearAndCloseApp("user_cancel");
            }
        }
    }
}
