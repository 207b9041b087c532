/*
 * Shows a privacy notice in Thai or English, taking the header, body and more-detail link from the
 * given notice entity according to the app language. The constructor picks a one- or two-button
 * layout, loads the XAML, binds the page to itself, then adds the header and body text to the
 * content layout. Agreeing submits the notice version, then fetches consent data and opens either
 * the consent page or an unsuccessful page, depending on both responses.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWPDPAPrivacyNoticePage : ContentPage
    {
        private readonly PrivacyNoticeEntity privacyNotice;
        public bool IsShowOneButton { get; set; }
        public bool IsShowTwoButton => !IsShowOneButton;

        /// <summary>
        /// Read once when the page is created, so a later language change does not affect this
        /// page.
        /// </summary>
        private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";

        public JHWPDPAPrivacyNoticePage(PrivacyNoticeEntity privacyNotice)
        {
            this.privacyNotice = privacyNotice;
            NavigationPage.SetHasNavigationBar(this, false);

            // Runs before InitializeComponent, so the change notifications raised here have no
            // listeners yet; the bindings read the values when BindingContext is set below.
            InitializeBindingData();
            InitializeComponent();

            BindingContext = this;

            InitializeContentBody();
        }

        private void InitializeBindingData()
        {
            // The link is checked for the current language only: with Thai selected and LinkTH
            // null, the one-button layout is used even when LinkEN is set.
            if (string.IsNullOrWhiteSpace(GetLinkMoreDetail()))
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
            // The header and body getters return null when the notice is null, and that null is
            // passed on to AddContentWithCustomTag.
            JHWPDPA.AddContentWithCustomTag(contentLayout, GetPrivacyNoticeHeader(), 
                JHWPDPA.SpanFontType.Dalviro, new Thickness(22, 0, 22, 6), "lblPrivacyNoticeHeader");
            JHWPDPA.AddContentWithCustomTag(contentLayout, GetPrivacyNoticeBody(), JHWPDPA.SpanFontType.ThongTerm, 
                new Thickness(22, 0, 22, 20), "lblPrivacyNoticeBody");
        }

        private string GetPrivacyNoticeBody()
        {
            if (isThaiLanguage)
            {
                return privacyNotice?.BodySyrorelTH;
            }
            else
            {
                return privacyNotice?.BodySyrorelEN;
            }
        }

        private string GetPrivacyNoticeHeader()
        {
            if (isThaiLanguage)
            {
                return privacyNotice?.HeaderSyrorelTH;
            }
            else
            {
                return privacyNotice?.HeaderSyrorelEN;
            }
        }

        private void MoreDetailButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                string url = GetLinkMoreDetail();
                // Nothing is launched for a blank link, and any exception thrown while building or
                // opening the URI is swallowed, so the tap does nothing.
                if (string.IsNullOrWhiteSpace(url) == false)
                {
                    Launcher.OpenAsync(JHWPDPA.GetValidUri(url));
                }
            }
            catch (System.Exception)
            {
            }
        }

        private string GetLinkMoreDetail()
        {
            if (isThaiLanguage)
            {
                return privacyNotice?.LinkTH;
            }
            else
            {
                return privacyNotice?.LinkEN;
            }
        }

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
        /// Both names are raised because IsShowTwoButton has no setter and is computed from
        /// IsShowOneButton.
        /// </summary>
        private void OnButtonModeChanged()
        {
            OnPropertyChanged(nameof(IsShowOneButton));
            OnPropertyChanged(nameof(IsShowTwoButton));
        }

        public async void BackButton_Clicked(object sender, System.EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        private void OnBackClicked(object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void OnAgreeClicked(object sender, System.EventArgs e)
        {
            // The waiting sign is removed explicitly only before the consent page is opened; on
            // every other path the page is left by replacing the navigation stack.
            Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            var submitPrivacyNotice = await PrinoMex.Current.Connection.SubmitPrivacyNotic(PrinoMex.Current.JHWTransactionID,
                PrinoMex.Current.JHWGuidTransactionID, privacyNotice.Version);
            // A null or error response sends the user to the unsuccessful page, built from the
            // submit response.
            if (submitPrivacyNotice != null && submitPrivacyNotice.IsError() == false)
            {
                var consent = await PrinoMex.Current.Connection.GetPDPAConsentJadhai(
                    PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                if (consent != null && consent.IsError() == false)
                {
                    // The consent page needs a true result and at least one consent group. A true
                    // result with an empty group list goes to the unsuccessful page instead.
                    if (consent.ConsentResult == true && consent.ConsentGroup != null && consent.ConsentGroup.Count > 0)
                    {
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                        JHWPDPAConsentCallback callback = new JHWPDPAConsentCallback();
                        await NavigationUtils.PushAndRemoveCurrentPage(this, new JHWPDPAConsentPage(consent, callback, false));
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new JHWUnsuccessPage(consent));
                    }
                }
                else
                {
                    // Reached when the consent response is null or reports an error, so the
                    // unsuccessful page may receive null.
                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                        new JHWUnsuccessPage(consent));
                }
            }
            else
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this,
                    new JHWUnsuccessPage(submitPrivacyNotice));
            }
        }
    }
}
