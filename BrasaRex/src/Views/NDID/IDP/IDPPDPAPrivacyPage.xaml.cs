/*
 * Shows a privacy notice in Thai or English and lets the user accept it or open a linked page.
 * When the page first appears, the notice header and body are added to ContentLayout, and the
 * backend is told that the notice was displayed. Accepting fetches the consent status for
 * NDIDPDPAHelper.NDIDFlow. The result then decides which page comes next: a consent page, a flow
 * chosen by IDPUtils.StatusPage, or an unsuccessful page.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID.DStatement;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;

namespace BrasaRex.Views.NDID.IDP
{
    public partial class IDPPDPAPrivacyPage : ContentPage
    {
        /// <summary>
        /// Read once, when the page is constructed, so a later language change does not alter which
        /// header, body or link is shown.
        /// </summary>
        readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";
        string refNo;
        /// <summary>
        /// Guards against adding the notice twice, because OnAppearing runs again each time the
        /// user returns here from a page pushed on top.
        /// </summary>
        bool _dataLoaded;
        private readonly PrivacyNoticeEntity privacyNotice;

        public IDPPDPAPrivacyPage(PrivacyNoticeEntity privacyNotice)
        {
            this.privacyNotice = privacyNotice;
            // The reference number is captured at construction and sent with the display
            // confirmation.
            refNo = PrinoMex.Current.IDPRefNo;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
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
                // Set before the content is added, so a failure partway through does not cause the
                // content to be added again on the next appearance.
                _dataLoaded = true;

                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, GetPrivacyNoticeHeader(), NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 30, 0, 0), "lblPrivacyNoticeHeader");
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, GetPrivacyNoticeBody(), NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(30, 10, 30, 10), "lblPrivacyNoticeBody");

                Task.Run(async () =>
                {
                    // Runs in the background and is not awaited, so the notice shows without
                    // waiting for this confirmation call.
                    await PrinoMex.Current.Connection.NDIDConfirmDisplayPrivacyNotice(null, "", refNo, NDIDPDPAHelper.NDIDFlow);
                });
            }
            catch (Exception)
            {
            }
        }

        string GetPrivacyNoticeHeader()
        {
            // A null privacyNotice gives a null header rather than throwing.
            return isThaiLanguage ? privacyNotice?.HeaderSyrorelTH : privacyNotice?.HeaderSyrorelEN;
        }

        string GetPrivacyNoticeBody()
        {
            return isThaiLanguage ? privacyNotice?.BodySyrorelTH : privacyNotice?.BodySyrorelEN;
        }

        void Accept_Clicked(object sender, EventArgs e)
        {
            Task.Run(()=> 
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    ConsentResultEntity result = new ConsentResultEntity();
                    // The consent query decides the next step: a true ConsentResult leads to the
                    // consent page; false or no value falls through to the flow-specific pages.
                    result = await PrinoMex.Current.Connection.NDIDGetConsent(NDIDPDPAHelper.NDIDFlow);

                    if (!result.IsError())
                    {
                        if (result.ConsentResult.HasValue && result.ConsentResult.Value)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new IDPPDPAConsentPage(result));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            // With no existing consent, the next step depends on which NDID
                            // service started this flow. Any status other than Statement or
                            // SelfEnrollment goes to the terms page.
                            if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.Statement)
                            {
                                //statement
                                await DStatementUtils.ConsentdStatement(PrinoMex.Current.ReferenceID);
                            }
                            else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                            {
                                //self-enroll
                                await NavigationUtils.PushPageWithoutTabBar(this, new IDPLaserPage());
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new IDPTermPage(PrinoMex.Current.IDPRefNo));
                            }
                        }
                    }
                    else
                    {
                        // An error result replaces the navigation stack, so the user cannot
                        // navigate back into this flow.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result));
                    }
                });
            });
        }

        void ReadMore_Clicked(object sender, EventArgs e)
        {
            // Picks the link matching the language and yields null when privacyNotice is null. In
            // that case nothing is opened.
            string url = isThaiLanguage ? privacyNotice?.LinkTH : privacyNotice?.LinkEN;
            _ = Uri.TryCreate(url, UriKind.Absolute, out _);

            try
            {
                if (url != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The link is opened with the platform launcher, after being passed
                        // through NDIDPDPAHelper.GetValidUri.
                        _ = Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(url));
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page stays open.
            // Leaving the page goes through BackButton_Clicked instead.
            return true;
        }
    }
}
