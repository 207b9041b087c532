/*
 * Carries the text, images and button setup for a DirectPay result screen, and relays that
 * screen's button presses and disappearance as events. The caller builds it with a failed
 * transaction and a message, subscribes to the events, and passes it as navigation data. The
 * result view model copies its titles and images and calls the On methods when buttons are
 * pressed. Titles and images raise property change notifications; the two visibility flags are
 * plain properties without notification.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.DirectPay
{
    public class DirectPayResultParam : ExtendedBindableObject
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
                OnPropertyChanged(nameof(ResultTitle));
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
                OnPropertyChanged(nameof(ResultMessage));
            }
        }

        /// <summary>
        /// Default titles come from resources and stay unless a constructor or caller sets them.
        /// </summary>
        private string _backButtonTitle = BrasaRex.Resources.StringResources.button_back;
        public string BackButtonTitle
        {
            get
            {
                return _backButtonTitle;
            }

            set
            {
                _backButtonTitle = value;
                OnPropertyChanged(nameof(this.BackButtonTitle));
            }
        }

        private string _buttonTitle = BrasaRex.Resources.TransferResources.result_button_done;
        public string ButtonTitle
        {
            get
            {
                return _buttonTitle;
            }

            set
            {
                _buttonTitle = value;
                OnPropertyChanged(nameof(ButtonTitle));
            }
        }

        private string _buttonSecondTitle = BrasaRex.Resources.StringResources.button_Cancel;
        public string ButtonSecondTitle
        {
            get
            {
                return _buttonSecondTitle;
            }

            set
            {
                _buttonSecondTitle = value;
                OnPropertyChanged(nameof(ButtonSecondTitle));
            }
        }

        /// <summary>
        /// Defaults to true; this auto-property raises no change notification, so set it before the
        /// view binds.
        /// </summary>
        public bool IsShowBackButton
        {
            get;
            set;
        } = true;

        private string _resultImage;
        public string ResultImage
        {
            get
            {
                return this._resultImage;
            }

            set
            {
                this._resultImage = value;
                OnPropertyChanged(nameof(this.ResultImage));
            }
        }

        private string _merchantImagePath;
        public string MerchantImagePath
        {
            get
            {
                return this._merchantImagePath;
            }

            set
            {
                this._merchantImagePath = value;
                OnPropertyChanged(nameof(this.MerchantImagePath));
            }
        }

        /// <summary>
        /// Defaults to false and, like IsShowBackButton, raises no change notification.
        /// </summary>
        public bool IsShowTwoButton
        {
            get;
            set;
        }

        /// <summary>
        /// Raised only by the matching On methods below; handlers receive this object as sender.
        /// </summary>
        public event EventHandler BackButtonClicked;
        public event EventHandler SubmitButtonClicked;
        public event EventHandler CancelButtonClicked;
        public event EventHandler Disappear;

        public DirectPayResultParam()
        {
        }

        /// <summary>
        /// Dereferences result, so it must not be null. The image is always the failed-result
        /// resource. With a non-blank BtnBillerDisplay of "Shop A", ButtonTitle becomes
        /// button_back_merchant followed by "Shop A"; an empty or whitespace value uses the
        /// no-biller-name text instead. A blank logo path falls back to the shop image resource.
        /// </summary>
        public DirectPayResultParam(string resultTitle, TransMakeAPayEntity result, string errorMessage
            ,bool isShowBackButton, bool isShowTwoButton)
        {
            this.ResultTitle = resultTitle;
            this.ResultMessage = errorMessage;
            this.IsShowBackButton = isShowBackButton;
            this.IsShowTwoButton = isShowTwoButton;
            this.ButtonTitle = !result.BtnBillerDisplay.IsNullOrEmptyOrWhiteSpace()?
                MakeAPayResources.button_back_merchant + result.BtnBillerDisplay : MakeAPayResources.button_back_merchant_no_biller_name;
            this.ButtonSecondTitle = MakeAPayResources.button_close_app;
            this.ResultImage = "BrasaRex.Images.UserProfile.display_BigFialed.png";
            this.MerchantImagePath = !result.SyrorelLogoPathDIsplay.IsNullOrEmptyOrWhiteSpace() ?
                result.SyrorelLogoPathDIsplay: "BrasaRex.Images.Transfer.shop.png";
        }

        public void OnSubmitClicked()
        {
            // The null-conditional invoke makes this a no-op when nothing has subscribed.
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
