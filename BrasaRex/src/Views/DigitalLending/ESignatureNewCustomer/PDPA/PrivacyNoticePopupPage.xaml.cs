/*
 * Shows a non-dismissable popup with a privacy notice header and body taken from a
 * ShowResultEntity. It offers one button, or two when the notice carries a more-detail link. The
 * constructor picks the button mode first, then builds the XAML and binds the page to itself so
 * the mode properties are read, then adds the text into contentLayout. The close and OK buttons
 * both remove the popup from the popup stack, while the more-detail button opens the link through
 * Xamarin.Essentials' Launcher.
 */
using System;
using System.Linq;
using BrasaRex.DTO.PDPA;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyNoticePopupPage : PopupPage
    {
        /// <summary>
        /// Its setter raises no change notification, so change it through SetToOneButtonMode or
        /// SetToTwoButtonMode, which notify both mode properties.
        /// </summary>
        public bool IsShowOneButton { get; set; }
        public bool IsShowTwoButton => !IsShowOneButton;

        private readonly ShowResultEntity showResult;
        /// <summary>
        /// Read once when the page is built and later passed to RemovePageAsync to choose whether
        /// the close is animated.
        /// </summary>
        private readonly bool isAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();
        private readonly bool isThaiLanguage = SAL.PrinoMex.Current.Language == "th";

        public PrivacyNoticePopupPage(ShowResultEntity showResult)
        {
            this.showResult = showResult;
            // Runs before BindingContext is assigned, so the bindings see the chosen mode as soon
            // as the context is set.
            InitializeBindingData();
            InitializeComponent();
            BindingContext = this;
            // contentLayout exists only after InitializeComponent, so this call must stay after
            // it.
            InitializeContentBody();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the popup stays open until one
            // of its buttons is tapped.
            return true;
        }

        private void InitializeBindingData()
        {
            // A missing showResult or PrivacyNotice yields null through the null-conditional
            // chain, so it also gives one-button mode, as do "" and "  ".
            if (string.IsNullOrWhiteSpace(GetLinkMoreDetail()))
            {
                SetToOneButtonMode();
                return;
            }

            SetToTwoButtonMode();
        }

        #region Content Body

        private void InitializeContentBody()
        {
            // Add privacy notice header
            PDPAHelper.AddContentWithCustomTag(contentLayout,
                GetPrivacyNoticeHeader(),
                PDPAHelper.SpanFontType.Dalviro,
                new Thickness(22, 0, 22, 6),
                "lblPrivacyNoticeHeader");

            // Add privacy notice body
            PDPAHelper.AddContentWithCustomTag(contentLayout,
                GetPrivacyNoticeBody(),
                PDPAHelper.SpanFontType.ThongTerm,
                new Thickness(22, 0, 22, 30),
                "lblPrivacyNoticeBody");
        }

        private string GetPrivacyNoticeBody()
        {
            return isThaiLanguage
                ? showResult?.PrivacyNotice?.BodySyrorel
                : showResult?.PrivacyNotice?.BodySyrorel;
        }

        private string GetPrivacyNoticeHeader()
        {
            return isThaiLanguage
                ? showResult?.PrivacyNotice?.HeaderSyrorel
                : showResult?.PrivacyNotice?.HeaderSyrorel;
        }

        #endregion

        #region Event Handlers

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            ClosePage();
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {
            ClosePage();
        }

        private void ClosePage()
        {
            // Checking the stack first means a page that is no longer on it is not passed to
            // RemovePageAsync again.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this, isAnimationEnabled);
            }
        }

        private void MoreDetailButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from building the URI in GetValidUri or from starting the launch
                // is caught, and the tap then has no effect.
                string link = GetLinkMoreDetail();
                if (!string.IsNullOrWhiteSpace(link))
                {
                    Launcher.OpenAsync(PDPAHelper.GetValidUri(link));
                }
            }
            catch (Exception)
            {
            }
        }

        private string GetLinkMoreDetail()
        {
            return isThaiLanguage
                ? showResult?.PrivacyNotice?.Link
                : showResult?.PrivacyNotice?.Link;
        }

        #endregion

        #region UI Logic

        private void SetToOneButtonMode()
        {
            IsShowOneButton = true;
            OnButtonModeChanged();
        }

        private void SetToTwoButtonMode()
        {
            IsShowOneButton = false;
            OnButtonModeChanged();
        }

        /// <summary>
        /// Both names are raised because IsShowTwoButton is computed from IsShowOneButton and has
        /// no notification of its own.
        /// </summary>
        private void OnButtonModeChanged()
        {
            OnPropertyChanged(nameof(IsShowOneButton));
            OnPropertyChanged(nameof(IsShowTwoButton));
        }

        #endregion

        protected override void OnAppearing()
        {
            // The title is set on every appearance, before the page view is tagged.
            Title = "PrivacyNoticePopup";
            IFinHelper.TagPostPageView(this);
        }
    }
}
