/*
 * Shows a privacy notice as a step in closing an account and, once the user accepts it, asks the
 * server whether a separate consent step is needed. On first appearance, the header and body are
 * chosen by app language and added to ContentLayout, and the displayed notice version is reported
 * to the server in the background. Accept shows a waiting sign and requests the consent state. It
 * then either pushes the consent page, hands the account to NDIDCloseAccountUtils.GoToNextPage, or
 * replaces the stack with the unsuccessful page carrying the error message.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.CloseAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDPDPACloseAccountPrivacyPage : ContentPage
    {
        /// <summary>
        /// Stops content from being added twice, since OnAppearing runs again whenever this page
        /// returns to the top of the stack, such as after the consent page is popped.
        /// </summary>
        private bool _dataLoaded = false;

        private readonly PrivacyNoticeEntity privacyNotice;
        private AccountEntity closeAccount;

        /// <summary>
        /// Evaluated once, when the page is created. Any language value other than "th" selects the
        /// English texts and link.
        /// </summary>
        private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";

        public NDIDPDPACloseAccountPrivacyPage(PrivacyNoticeEntity privacyNotice, AccountEntity closeAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.privacyNotice = privacyNotice;
            this.closeAccount = closeAccount;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_dataLoaded)
            {
                UpdateDisplay();
            }
        }

        private void UpdateDisplay()
        {
            try
            {
                // Set before the content is added, so an exception partway through still prevents
                // a second attempt on the next appearance.
                _dataLoaded = true;
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, GetPrivacyNoticeHeader(), NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 30, 0, 0), "lblPrivacyNoticeHeader");
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, GetPrivacyNoticeBody(), NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(30, 10, 30, 10), "lblPrivacyNoticeBody");
                // Not awaited, so the notice is on screen without waiting for the server call to
                // finish.
                Task.Run(async () =>
                {
                    var result = await PrinoMex.Current.Connection.NDIDConfirmDisplayPrivacyNotice(privacyNotice.Version);
                });
            }
            catch (Exception)
            {
            }
        }

        private string GetPrivacyNoticeHeader()
        {
            // Null-conditional access returns null when no notice was passed in.
            return isThaiLanguage ? privacyNotice?.HeaderSyrorelTH : privacyNotice?.HeaderSyrorelEN;
        }

        private string GetPrivacyNoticeBody()
        {
            return isThaiLanguage ? privacyNotice?.BodySyrorelTH : privacyNotice?.BodySyrorelEN;
        }

        private void Accept_Clicked(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var consentResult = await PrinoMex.Current.Connection.NDIDCloseAccountGetConsent(NDIDPDPAHelper.NDIDPDPAConsentFlow.CloseAccounteSaving);
                    if (!consentResult.IsError())
                    {
                        // A null ConsentResult is handled the same as false and skips the consent
                        // page.
                        if (consentResult.ConsentResult != null && consentResult.ConsentResult.Value)
                        {
                            await Navigation.PushAsync(new NDIDPDPACloseAccountConsentPage(consentResult, closeAccount));
                            // Removed only after the push completes, so the sign stays up during
                            // navigation.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            NDIDCloseAccountUtils.GoToNextPage(closeAccount);
                        }
                    }
                    else
                    {
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDCloseAccountUnsuccessPage(consentResult.ErrorMessage, null));
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            });
        }

        void ReadMore_Clicked(System.Object sender, System.EventArgs e)
        {
            // Uses the same language choice as the texts; a null link means nothing is opened.
            var url = isThaiLanguage ? privacyNotice?.LinkTH : privacyNotice?.LinkEN;
            var validUrl = Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult);
            try
            {
                if (url != null)
                {
                    // The link goes through NDIDPDPAHelper.GetValidUri before Launcher opens it.
                    Device.BeginInvokeOnMainThread(() => Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(url)));
                }
            }
            catch (Exception)
            {
            }
        }

        void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can only be left
            // through BackButton_Clicked or the accept flow.
            return true;
        }
    }
}
