/*
 * Holds the title, message, button labels, visibility flags and click events for a screen that
 * reports an unsuccessful transaction. The constructor that takes a transaction entity picks a
 * title from the transaction type and copies the entity's error message. The parameterless
 * constructor leaves every property at its initial value. The string properties raise a change
 * notification when set, so bound views refresh. Views call the On methods, which raise the
 * matching events for whoever subscribed.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using System;

namespace BrasaRex.ViewModels.Parameters
{
    public class UnsuccessParam: ExtendedBindableObject
    {
        public UnsuccessParam()
        {
        }

        /// <summary>
        /// The entity is dereferenced without a check, so passing null throws before any property
        /// is set.
        /// </summary>
        public UnsuccessParam(TransactionEntity entity)
        {
            switch (entity.TransactionType)
            {
                case TransactionType.BillPayment:
                    ResultTitle = TransferResources.result_payment_unsuccessful;
                    break;
                // These three top-up types fall through to one shared top-up title.
                case TransactionType.MobileTopup:
                case TransactionType.TopupeWallet:
                case TransactionType.MobileTopupPackage:
                    ResultTitle = TransferResources.result_topup_unsuccessful;
                    break;
                case TransactionType.BillPaymentQUAVARIA:
                    ResultTitle = TransferResources.result_payment_quavaria_unsuccessful;
                    break;
                case TransactionType.ApplyAutoDebit:
                    ResultTitle = ApplyResources.apply_autopay_result_title_unsuccessful;
                    break;
                case TransactionType.SellFund:
                    ResultTitle = MutualFundResources.RedeemUnsuccessful;
                    break;
                case TransactionType.BuyFund:
                    ResultTitle = MutualFundResources.SubscribeUnsuccessful;
                    break;
                case TransactionType.SwitchFund:
                    ResultTitle = MutualFundResources.SwitchUnsuccessful;
                    break;
                case TransactionType.RequestCreditBureau:
                    ResultTitle = ApplyResources.apply_ncb_result_title_unsuccessful;
                    break;
                case TransactionType.LoanWithDraw:
                    // Builds the title by inserting the withdrawal account label into the generic
                    // Unsuccessful format string, rather than using a fixed resource.
                    ResultTitle = string.Format(StringResources.Unsuccessful, TransferResources.transfer_cash_withdrawal_detail_account);
                    break;
                case TransactionType.ScanToTransfer:
                case TransactionType.ScanToEWallet:
                    ResultTitle = TransferResources.transfer_scantopay_result_unsuccess;
                    break;
                case TransactionType.ScanToPay:
                    ResultTitle = TransferResources.scantopay_tag30_Unsuccess;
                    break;
                // This is the only case that changes the buttons: it turns on the two-button
                // layout and replaces the default Done and Cancel labels with back-to-messenger
                // and close-app labels.
                case TransactionType.TransferFacebookPay:
                    IsShowTwoButton = true;
                    ResultTitle = TransferResources.result_payment_unsuccessful;
                    ButtonTitle = StringResources.button_back_messenger;
                    ButtonSecondTitle = StringResources.button_close_app;
                    break;
                // Any type not listed above, including types added later, falls back to the
                // generic transfer-unsuccessful title.
                default:
                    ResultTitle = TransferResources.result_transfer_unsuccessful;
                    break;
            }
            // This runs after the switch, so every branch gets the message; it is copied as is and
            // may be null or empty.
            ResultMessage = entity.ErrorMessage;
        }

        private string _resultTitle;
        public string ResultTitle
        {
            get
            {
                return _resultTitle;
            }
            set
            {
                _resultTitle = value;
                RaisePropertyChanged(() => ResultTitle);
            }
        }

        private string _resultMessage;
        public string ResultMessage
        {
            get => _resultMessage;
            set
            {
                _resultMessage = value;
                RaisePropertyChanged(() => ResultMessage);
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the switch can override these
        /// default labels.
        /// </summary>
        private string _backButtonTitle = StringResources.button_back;
        public string BackButtonTitle
        {
            get => _backButtonTitle;
            set
            {
                _backButtonTitle = value;
                RaisePropertyChanged(() => BackButtonTitle);
            }
        }

        private string _buttonTitle = TransferResources.result_button_done;
        public string ButtonTitle
        {
            get => _buttonTitle;
            set
            {
                _buttonTitle = value;
                RaisePropertyChanged(() => ButtonTitle);
            }
        }

        private string _buttonSecondTitle = StringResources.button_Cancel;
        public string ButtonSecondTitle
        {
            get => _buttonSecondTitle;
            set
            {
                _buttonSecondTitle = value;
                RaisePropertyChanged(() => ButtonSecondTitle);
            }
        }


        /// <summary>
        /// These flags are plain auto-properties and raise no change notification, so a binding
        /// does not see later changes.
        /// </summary>
        public bool IsShowBackButton { get; set; } = true;

        public bool IsShowTwoButton { get; set; }

        /// <summary>
        /// This starts as true; callers that want the Android back button to work must set it to
        /// false.
        /// </summary>
        public bool IsDisableAndroidBackButton { get; set; } =  true;

        /// <summary>
        /// Subscribers attach handlers to these events; the On methods below raise them.
        /// </summary>
        public event EventHandler BackButtonClicked;
        public event EventHandler SubmitButtonClicked;
        public event EventHandler CancelButtonClicked;
        public event EventHandler Disappear;

        public void OnSubmitClicked()
        {
            // The null-conditional invoke makes this a no-op when no handler is attached. The same
            // holds for the other three raisers.
            SubmitButtonClicked?.Invoke(this, new EventArgs());
        }

        public void OnCancelClicked()
        {
            CancelButtonClicked?.Invoke(this, new EventArgs());
        }

        public void OnBackClicked()
        {
            BackButtonClicked?.Invoke(this, new EventArgs());
        }

        public void OnDisappear()
        {
            // The view calls this when it goes off screen; it raises Disappear for whoever
            // subscribed.
            Disappear?.Invoke(this, new EventArgs());
        }

    }
}
