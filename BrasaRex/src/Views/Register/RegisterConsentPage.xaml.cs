/*
 * Builds a registration consent screen from a consent result: a header, a body, one checkbox per
 * consent item under its group heading, a footer with an optional tappable link, remark links and
 * a version label. Each checkbox keeps its consent type code's entry in a shared dictionary in
 * step with its checked state. IsButtonEnabled turns true only once the user scrolls near the
 * bottom, or when the content already fits as the page appears. Pressing OK sends the collected
 * values to the server and, on success, pushes the register page.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Register
{
    public partial class RegisterConsentPage : ContentPage
    {
        /// <summary>
        /// Starts false and is only ever set to true, by EnableButton, which raises the change
        /// notification itself because this auto-property raises none.
        /// </summary>
        public bool IsButtonEnabled { get; set; }

        /// <summary>
        /// Maps each consent type code to its checked state; checkboxes sharing a code write one
        /// entry, so the last one toggled wins.
        /// </summary>
        private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();

        public RegisterConsentPage(DTO.PDPA.ConsentResultEntity consentResult)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeContent(consentResult);

            // Binding to the page itself lets XAML bindings read IsButtonEnabled.
            this.BindingContext = this;
        }

        private void InitializeContent(DTO.PDPA.ConsentResultEntity consentResult)
        {
            // A null result leaves only the XAML layout, and OK would then submit an empty
            // dictionary.
            if (consentResult == null)
                return;

            PDPA.PDPAHelper.AddContentWithCustomTag(this.contentLayout, consentResult.ConsentHeader,
                PDPA.PDPAHelper.SpanFontType.Dalviro, new Thickness(22, 14, 22, 7),
                "lblConsentHeader");

            PDPA.PDPAHelper.AddContentWithCustomTag(this.contentLayout, consentResult.ConsentBody,
                PDPA.PDPAHelper.SpanFontType.ThongTerm, new Thickness(20, 7, 20, 7),
                "lblConsentBody");

            if (consentResult.ConsentGroup != null)
            {
                // The 1-based counters give each element a distinct automation id, e.g. the second
                // consent of the first group gets "Consent1_2".
                int groupNumber = 1;
                foreach (var group in consentResult.ConsentGroup)
                {
                    PDPA.PDPAHelper.AddContentWithCustomTag(this.contentLayout, group?.GroupHeader,
                        PDPA.PDPAHelper.SpanFontType.ThongTerm, new Thickness(20, 7, 20, 7),
                        $"lblConsentGroupHeader{groupNumber}");

                    PDPA.PDPAHelper.AddContentWithCustomTag(this.contentLayout, group?.GroupBody,
                        PDPA.PDPAHelper.SpanFontType.ThongTerm, new Thickness(20, 7, 20, 7),
                        $"lblConsentGroupBody{groupNumber}");

                    if (group.ConsentList != null)
                    {
                        int consentNumber = 1;
                        foreach (var consent in group.ConsentList)
                        {
                            // Only the checkbox, Item1 of the returned tuple, is kept.
                            Custom.SyrorelCheckBox checkBox = PDPA.PDPAHelper.AddConsentWithCheckBox(this.contentLayout, consent?.ConsentText, $"Consent{groupNumber}_{consentNumber}").Item1;
                            InitializeConsentCheckedEventAndConsentValue(checkBox, consent.ConsentTypeCode);
                            consentNumber++;
                        }
                    }

                    groupNumber++;
                }
            }

            PDPA.PDPAHelper.AddContentWithCustomTag(this.footerFrameLayout, consentResult.ConsentFooter,
                PDPA.PDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 0, 0, 0),
                "lblConsentFooter");

            if (!string.IsNullOrWhiteSpace(consentResult.ConsentFooterLink))
            {
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The URL is read at tap time from ConsentFooterLinkUrl, while showing the link
                // depends on ConsentFooterLink; when GetValidUri gives null the tap does nothing.
                tapGestureRecognizer.Tapped += (sender, e) =>
                {
                    var uri = PDPA.PDPAHelper.GetValidUri(consentResult.ConsentFooterLinkUrl);
                    if (uri != null)
                        Launcher.OpenAsync(uri);
                };

                PDPA.PDPAHelper.AddContentWithCustomTag(new PDPA.PDPAHelper.ContentWithCustomTagParam()
                {
                    ContentLayout = this.footerFrameLinkLayout,
                    ContentWithCustomTag = consentResult.ConsentFooterLink,
                    FontType = PDPA.PDPAHelper.SpanFontType.ThongTerm,
                    LabelGroupMargin = new Thickness(0, 0, 0, 0),
                    AutomationIdPrefix = "lblConsentFooterLink",
                    SpanGesture = tapGestureRecognizer
                });

                // The link layout becomes visible only when link text exists.
                this.footerFrameLinkLayout.IsVisible = true;
            }


            PDPA.PDPAHelper.AddConsentLinkOpenUrl(this.footerLayout, consentResult.LinkCaption, consentResult.LinkUrl,
                "ConsentLink");

            int remarkNumber = 1;
            // The lambda captures remarkNumber, so successive remarks get ids ConsentRemark1,
            // ConsentRemark2 and so on.
            consentResult.RemarkList?.ForEach(remark =>
            {
                PDPA.PDPAHelper.AddConsentLinkOpenRemark(this, this.footerLayout, remark?.RemarkCaption, remark?.RemarkHeader,
                    remark?.RemarkBody, $"ConsentRemark{remarkNumber}");
                remarkNumber++;
            });

            PDPA.PDPAHelper.AddConsentVersionLabel(this.footerLayout, consentResult.Version);
        }

        protected override void OnAppearing()
        {
            // When content fits without scrolling there may be nothing to scroll, so enabling here
            // keeps the user from being stuck; e.g. content 500 high in a 600-high view.
            if (scrollView.ContentSize.Height <= scrollView.Height)
            {
                EnableButton();
            }
        }

        private void InitializeConsentCheckedEventAndConsentValue(Custom.SyrorelCheckBox checkBox, string consentTypeCode)
        {
            // The handler mirrors IsChecked, so unchecking sets the entry back to false.
            checkBox.Checked += (sender, e) =>
            {
                if (checkBox.IsChecked)
                    allConsentValue[consentTypeCode] = true;
                else
                    allConsentValue[consentTypeCode] = false;
            };

            // Registering false up front means consents never touched are still submitted as
            // declined.
            allConsentValue[consentTypeCode] = false;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            this.PopPage();
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                Custom.FullWaitingSign.ShowWaitingSign(this);

                var result = await SAL.PrinoMex.Current.Connection.SaveRegisterConsent(PDPA.PDPAHelper.ConvertToConsentList(allConsentValue));

                // A null or error result shows the error dialog, a non-error result whose Result
                // is false is treated as unexpected, and only true moves on.
                if (result == null || result.IsError())
                {
                    this.SafeShowErrorDialog(result);
                }
                else if (!result.Result)
                {
                    ErrorUtils.PopupUnexcpectedError(this, result);
                }
                else
                {
                    await this.SafePushAsync(NavigationUtils.InitializePage<RegisterPage, ViewModels.Register.RegisterViewModel>());
                }

                // Reached after each of the three branches, so the waiting sign is removed whether
                // the save failed or the next page was pushed.
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView scrollView = sender as ScrollView;

                // Example: content 1500 high in a 600-high view gives 900, so with the 20 margin
                // the button is enabled once ScrollY reaches 880.
                var differenctHeight = scrollView.ContentSize.Height - scrollView.Height;
                var remainHeight = 20;

                if (differenctHeight - remainHeight <= e.ScrollY)
                {
                    EnableButton();
                }
            }
            catch (Exception)
            {
            }
        }

        private void EnableButton()
        {
            // Never reset, so scrolling back up keeps it enabled.
            this.IsButtonEnabled = true;
            OnPropertyChanged(nameof(IsButtonEnabled));
        }
    }
}
