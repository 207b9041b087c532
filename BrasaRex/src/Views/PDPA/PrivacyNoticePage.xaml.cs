/*
 * Shows a privacy notice and reports the user's choices to a callback instead of navigating
 * itself. The constructor picks one-button or two-button mode from whether the notice has a link,
 * loads the XAML, binds the page to itself and then adds the header and body text to the content
 * layout. The more-detail button opens the notice link through the system launcher.
 */
using BrasaRex.DTO.PDPA;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.PDPA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyNoticePage : ContentPage
    {
        private readonly PrivacyNoticeEntity privacyNotice;
        private readonly IPrivacyNoticePageCallback callback;

        public bool IsShowOneButton { get; set; }

        /// <summary>
        /// Always the opposite of IsShowOneButton. Its setter raises no change event, so mode
        /// changes go through SetToOneButtonMode or SetToTwoButtonMode, which notify both
        /// properties.
        /// </summary>
        public bool IsShowTwoButton => !IsShowOneButton;

        public PrivacyNoticePage(PrivacyNoticeEntity privacyNotice, IPrivacyNoticePageCallback callback)
        {
            this.privacyNotice = privacyNotice;
            this.callback = callback;

            NavigationPage.SetHasNavigationBar(this, false);
            // The button mode is set before InitializeComponent, and BindingContext is assigned
            // afterwards, so bindings read the final values when they attach.
            InitializeBindingData();

            InitializeComponent();

            BindingContext = this;
            InitializeContentBody();
        }

        protected override bool OnBackButtonPressed()
        {
            this.callback.OnBackClicked(this);
            // Returning true suppresses the default back navigation and leaves any page dismissal
            // to the callback.
            return true;
        }

        private void InitializeBindingData()
        {
            // A null notice or a null, empty or whitespace link gives one-button mode, since there
            // is nothing to open.
            if (string.IsNullOrWhiteSpace(this.privacyNotice?.Link))
            {
                SetToOneButtonMode();
            }
            else
            {
                SetToTwoButtonMode();
            }
        }

        private void InitializeContentBody()
        {
            PDPAHelper.AddContentWithCustomTag(this.contentLayout, this.privacyNotice?.HeaderSyrorel, PDPAHelper.SpanFontType.Dalviro, new Thickness(22.0, 0, 22.0, 6.0), "lblPrivacyNoticeHeader");
            PDPAHelper.AddContentWithCustomTag(this.contentLayout, this.privacyNotice?.BodySyrorel, PDPAHelper.SpanFontType.ThongTerm, new Thickness(22.0, 0, 22.0, 20.0), "lblPrivacyNoticeBody");
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {
            this.callback.OnOkClicked(this);
        }

        private void MoreDetailButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string privacyNoticeLink = this.privacyNotice?.Link;

                if (!string.IsNullOrWhiteSpace(privacyNoticeLink))
                {
                    // The returned task is discarded, so only exceptions thrown before OpenAsync
                    // returns reach the catch below.
                    _ = Launcher.OpenAsync(PDPAHelper.GetValidUri(privacyNoticeLink));
                }
            }
            catch (Exception)
            {
                // Do not handle
            }
        }

        #region Private Methods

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

        private void OnButtonModeChanged()
        {
            OnPropertyChanged(nameof(this.IsShowOneButton));
            OnPropertyChanged(nameof(this.IsShowTwoButton));
        }

        #endregion

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Shares the hardware back path, so both routes reach OnBackClicked; the returned flag
            // is ignored here.
            OnBackButtonPressed();
        }
    }
}
