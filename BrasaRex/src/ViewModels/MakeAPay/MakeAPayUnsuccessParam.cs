/*
 * Carries the text, image and button events for the make-a-pay unsuccessful result page. The
 * page's view model copies the titles into its own buttons and calls the On* methods, which raise
 * the matching events, so whoever built the param decides what each button does. The
 * TransactionEntity constructor fills the make-a-pay variant from
 * PrinoMex.Current.TransMakeAPayEntity, and sets only a transfer title for other transaction
 * types. The parameterless constructor leaves the defaults for callers to set.
 */
using System;
using BrasaRex.ViewModels.Base;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;

namespace BrasaRex.ViewModels.MakeAPay
{
    public class MakeAPayUnsuccessParam : ExtendedBindableObject
    {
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
                OnPropertyChanged("ResultTitle");
            }
        }

        private string _resultMessage;
        public string ResultMessage
        {
            get
            {
                return _resultMessage;
            }
            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        /// <summary>
        /// The three button titles start from resource defaults, which stay unless a caller or the
        /// TransactionEntity constructor overrides them.
        /// </summary>
        private string _backButtonTitle = Resources.StringResources.button_back;
        public string BackButtonTitle
        {
            get
            {
                return _backButtonTitle;
            }
            set
            {
                _backButtonTitle = value;
                OnPropertyChanged("BackButtonTitle");
            }
        }
        /// <summary>
        /// Unlike the titles, this plain auto-property raises no change notification, so it has to
        /// be set before the page binds.
        /// </summary>
        public bool IsShowBackButton { get; set; } = true;

        private string _buttonTitle = Resources.TransferResources.result_button_done;
        public string ButtonTitle
        {
            get
            {
                return _buttonTitle;
            }
            set
            {
                _buttonTitle = value;
                OnPropertyChanged("ButtonTitle");
            }
        }

        private string _buttonSecondTitle = Resources.StringResources.button_Cancel;
        public string ButtonSecondTitle
        {
            get
            {
                return _buttonSecondTitle;
            }
            set
            {
                _buttonSecondTitle = value;
                OnPropertyChanged("ButtonSecondTitle");
            }
        }

        private string _merchantImagePath;
        public string MerchantImagePath
        {
            get
            {
                return _merchantImagePath;
            }
            set
            {
                _merchantImagePath = value;
                OnPropertyChanged("MerchantImagePath");
            }
        }
        /// <summary>
        /// Also raises no change notification. Only the make-a-pay branch of the TransactionEntity
        /// constructor sets it to true.
        /// </summary>
        public bool IsShowTwoButton { get; set; }
        /// <summary>
        /// With no handler attached, the matching On* method below does nothing.
        /// </summary>
        public event EventHandler BackButtonClicked;
        public event EventHandler SubmitButtonClicked;
        public event EventHandler CancelButtonClicked;
        public event EventHandler Disappear;
        public MakeAPayUnsuccessParam()
        {
            
        }

        /// <summary>
        /// Expects a non-null entity, and for make-a-pay transactions a non-null
        /// PrinoMex.Current.TransMakeAPayEntity.
        /// </summary>
        public MakeAPayUnsuccessParam(TransactionEntity entity)
        {
            // Make-a-pay failures show two buttons. The first reads as the back-to-merchant text
            // followed by BtnBillerDisplay, or the no-biller text when that is blank; the second
            // is the close-app text. When SyrorelLogoPathDIsplay is blank, the merchant image
            // falls back to the shop image resource name.
            if (entity.TransactionType == TransactionType.TransferMakeAPay)
            {
                IsShowTwoButton = true;
                ResultTitle = Resources.MakeAPayResources.result_payment_unsuccessful;
                ButtonTitle = (!PrinoMex.Current.TransMakeAPayEntity.BtnBillerDisplay.IsNullOrEmptyOrWhiteSpace())
                ? Resources.MakeAPayResources.button_back_merchant + PrinoMex.Current.TransMakeAPayEntity.BtnBillerDisplay
                : Resources.MakeAPayResources.button_back_merchant_no_biller_name;
                ButtonSecondTitle = Resources.MakeAPayResources.button_close_app;
                MerchantImagePath = (!PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPathDIsplay.IsNullOrEmptyOrWhiteSpace())
                    ? PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPathDIsplay
                    : "BrasaRex.Images.Transfer.shop.png";
            }
            else
            {
                ResultTitle = Resources.TransferResources.result_transfer_unsuccessful;
            }
            // The error message is taken from the entity in both branches.
            ResultMessage = entity.ErrorMessage;
        }
        public void OnSubmitClicked()
        {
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
            Disappear?.Invoke(this, new EventArgs());
        }
    }
}
