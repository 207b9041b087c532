/*
 * Builds a consent page from a consent result: headers, grouped consent checkboxes, a footer with
 * an optional link, remarks and the version label are added to the page's layouts through
 * PDPAHelper. Every consent checkbox writes its state into allConsentValue, keyed by consent type
 * code, and groups that carry check-all text keep their check-all box in step with their children.
 * Anything bound to IsButtonEnabled becomes enabled once the user has scrolled near the bottom, or
 * as soon as the page appears if everything already fits. Confirming sends every consent value,
 * and then the page, like closing it, replaces itself with the main page only once.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Localization;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PdpaDto = BrasaRex.DTO.PDPA;

namespace BrasaRex.Views.PDPA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReconsentPage : ContentPage
    {
        private readonly MainPage mainPage;

        /// <summary>
        /// Set after the first navigation, so a second Close or Confirm does not push the main page
        /// again.
        /// </summary>
        private bool isPushedToMainPage;

        /// <summary>
        /// Links a group's check-all box to its children; both stay null when the group has no
        /// check-all text.
        /// </summary>
        private class CheckBoxGroupInfo
        {
            public SyrorelCheckBox CheckBoxCheckAll { get; set; }

            public IDictionary<string, SyrorelCheckBox> CheckBoxesInGroup { get; set; }

            public bool HasCheckBoxAll() => CheckBoxCheckAll != null && CheckBoxesInGroup != null;
        }

        public bool IsButtonEnabled { get; set; }

        /// <summary>
        /// Holds one entry per consent type code and starts at false, so unchecked consents are
        /// still sent on confirm.
        /// </summary>
        private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();

        public ReconsentPage(PdpaDto.ConsentResultEntity consentResult, MainPage mainPage)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Content is built before mainPage is stored; that works only because mainPage is read
            // later, in click handlers.
            InitializeContent(consentResult);

            BindingContext = this;

            this.mainPage = mainPage;
        }

        protected override void OnAppearing()
        {
            // With no room to scroll no Scrolled event arrives, so the button is enabled straight
            // away.
            if (scrollView.ContentSize.Height <= scrollView.Height)
            {
                EnableButton();
            }
        }

        private void InitializeContent(PdpaDto.ConsentResultEntity consentResult)
        {
            if (consentResult is null)
                return;

            PDPAHelper.AddContentWithCustomTag(contentLayout, consentResult.ConsentHeader, PDPAHelper.SpanFontType.Dalviro, new Thickness(22.0, 14.0, 22.0, 7.0), "lblConsentHeader");
            PDPAHelper.AddContentWithCustomTag(contentLayout, consentResult.ConsentBody, PDPAHelper.SpanFontType.ThongTerm, new Thickness(20.0, 7.0, 20.0, 7.0), "lblConsentBody");

            if (consentResult.ConsentGroup != null)
            {
                // The group number and consent number only make the automation ids unique, such as
                // "Consent2_3" for the third consent of the second group.
                int groupNumber = 1;
                foreach (var group in consentResult.ConsentGroup)
                {
                    PDPAHelper.AddContentWithCustomTag(contentLayout, group?.GroupHeader, PDPAHelper.SpanFontType.ThongTerm, new Thickness(20.0, 7.0, 20.0, 7.0), $"lblConsentGroupHeader{groupNumber}");
                    PDPAHelper.AddContentWithCustomTag(contentLayout, group?.GroupBody, PDPAHelper.SpanFontType.ThongTerm, new Thickness(20.0, 7.0, 20.0, 7.0), $"lblConsentGroupBody{groupNumber}");

                    var checkBoxGroupInfo = new CheckBoxGroupInfo();

                    if (group?.ConsentCheckAllText != null)
                    {
                        var (result, checkBoxGrid) = PDPAHelper.AddConsentWithCheckBoxWithCustomTag(contentLayout, group?.ConsentCheckAllText, $"Consent{groupNumber}_CheckAllText");
                        checkBoxGrid.Style = (Style)Application.Current.Resources["Style-Grid-Consent-CheckAll"];

                        checkBoxGroupInfo.CheckBoxCheckAll = result;
                        checkBoxGroupInfo.CheckBoxesInGroup = new Dictionary<string, SyrorelCheckBox>();
                    }

                    bool hasCheckBoxAll = checkBoxGroupInfo.HasCheckBoxAll();
                    if (group.ConsentList != null)
                    {
                        int consentNumber = 1;
                        foreach (var consent in group.ConsentList)
                        {
                            // Children are indented 30 under a check-all box and have no indent
                            // otherwise.
                            var leftMargin = hasCheckBoxAll ? 30 : 0;
                            var (result, _) = PDPAHelper.AddConsentWithCheckBox(contentLayout, consent?.ConsentText, $"Consent{groupNumber}_{consentNumber}", leftMargin);

                            InitializeConsentCheckedEventAndConsentValue(result, consent.ConsentTypeCode, checkBoxGroupInfo);

                            // Within a check-all group, consent type codes must be unique, because
                            // Add throws on a duplicate key; CheckBoxesInGroup is null without a
                            // check-all box, so this step is skipped.
                            checkBoxGroupInfo.CheckBoxesInGroup?.Add(consent.ConsentTypeCode, result);

                            consentNumber++;
                        }
                    }

                    if (hasCheckBoxAll)
                    {
                        // Copies the check-all state onto every child and records each value; no
                        // group info is passed, so the check-all box is not recomputed from
                        // half-updated children while the loop runs.
                        checkBoxGroupInfo.CheckBoxCheckAll.Checked += (_, e) =>
                        {
                            var isCheckAllChecked = checkBoxGroupInfo.CheckBoxCheckAll.IsChecked;
                            foreach (var checkBoxItem in checkBoxGroupInfo.CheckBoxesInGroup)
                            {
                                var checkBoxItemKey = checkBoxItem.Key;
                                var checkBoxItemValue = checkBoxItem.Value;

                                checkBoxItemValue.IsChecked = isCheckAllChecked;

                                OnCheckBoxChanged(checkBoxItemValue, checkBoxItemKey);
                            }
                        };
                    }

                    groupNumber++;
                }
            }

            PDPAHelper.AddContentWithCustomTag(footerFrameLayout, consentResult.ConsentFooter, PDPAHelper.SpanFontType.ThongTerm, new Thickness(0.0, 0.0, 0.0, 0.0), "lblConsentFooter");
            if (!string.IsNullOrWhiteSpace(consentResult.ConsentFooterLink))
            {
                var spanGesture = new TapGestureRecognizer();
                // The link is opened without awaiting it, and only when GetValidUri returns a URI.
                spanGesture.Tapped += (sender, e) =>
                {
                    var uri = PDPAHelper.GetValidUri(consentResult.ConsentFooterLinkUrl);
                    if (uri != null)
                        _ = Xamarin.Essentials.Launcher.OpenAsync(uri);
                };

                PDPAHelper.AddContentWithCustomTag(new PDPAHelper.ContentWithCustomTagParam()
                {
                    ContentLayout = footerFrameLinkLayout,
                    ContentWithCustomTag = consentResult.ConsentFooterLink,
                    FontType = PDPAHelper.SpanFontType.ThongTerm,
                    LabelGroupMargin = new Thickness(0.0, 0.0, 0.0, 0.0),
                    AutomationIdPrefix = "lblConsentFooterLink",
                    SpanGesture = spanGesture
                });
                footerFrameLinkLayout.IsVisible = true;
            }

            PDPAHelper.AddConsentLinkOpenUrl(footerLayout, consentResult.LinkCaption, consentResult.LinkUrl, "ConsentLink");

            int remarkNumber = 1;
            // The counter is captured by the lambda and numbers the remarks 1, 2, 3 for their
            // automation ids.
            consentResult.RemarkList?.ForEach(remark =>
            {
                PDPAHelper.AddConsentLinkOpenRemark(this, footerLayout, remark?.RemarkCaption, remark?.RemarkHeader, remark?.RemarkBody, $"ConsentRemark{remarkNumber}");
                remarkNumber++;
            });

            PDPAHelper.AddConsentVersionLabel(footerLayout, consentResult.Version);
        }

        /// <summary>
        /// Ties a child checkbox to its group so each change updates the stored value and the
        /// check-all box, and records an initial false for its code.
        /// </summary>
        private void InitializeConsentCheckedEventAndConsentValue(SyrorelCheckBox checkBox, string consentTypeCode, CheckBoxGroupInfo checkBoxGroupInfo)
        {
            checkBox.Checked += (sender, e) =>
            {
                OnCheckBoxChanged(checkBox, consentTypeCode, checkBoxGroupInfo);
            };

            allConsentValue[consentTypeCode] = false;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                await GoToMainPage();
            });
        }

        private void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Sends the whole map, unchecked entries included, converted to a consent list.
                var saveConsentResult = await PrinoMex.Current.Connection.SaveReturningConsent(PDPAHelper.ConvertToConsentList(allConsentValue));

                // A null or error result shows the error dialog, a false Result shows the
                // unexpected-error popup, and only a true Result navigates; in each case the
                // waiting sign is removed afterwards.
                if (saveConsentResult is null || saveConsentResult.IsError())
                {
                    this.SafeShowErrorDialog(saveConsentResult);
                }
                else if (!saveConsentResult.Result)
                {
                    ErrorUtils.PopupUnexcpectedError(this, saveConsentResult);
                }
                else
                {
                    await GoToMainPage();
                }

                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Enables the button once the scroll offset comes within 20 units of the end; for content
        /// 1000 high in a view 600 high, 400 can be scrolled, so any ScrollY of 380 or more enables
        /// it. Any exception, such as a sender that is not a ScrollView, is swallowed.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scrollView = sender as ScrollView;
                var contentHeight = scrollView.ContentSize.Height;
                var visibleHeight = scrollView.Height;
                var remainScrollHeight = contentHeight - visibleHeight;
                double spaceTolerance = 20;
                if (remainScrollHeight - spaceTolerance <= e.ScrollY)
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
            // Raising the change by hand lets bindings to IsButtonEnabled, with this page as
            // binding context, see the new value. Nothing in the page sets it back to false.
            IsButtonEnabled = true;
            OnPropertyChanged("IsButtonEnabled");
        }

        private async System.Threading.Tasks.Task GoToMainPage()
        {
            // Guards against a double push when Close and Confirm both reach here. The flag is set
            // only after the awaited push returns.
            if (isPushedToMainPage == false)
            {
                FullWaitingSign.ShowWaitingSign(this);

                await NavigationUtils.PushAndRemoveCurrentPage(this, mainPage);
                // Switches the main page to its overview tab after the push has completed.
                NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.OverviewTab);

                isPushedToMainPage = true;
            }
        }

        /// <summary>
        /// Group info is optional: the check-all handler omits it so that only the stored value is
        /// updated.
        /// </summary>
        private void OnCheckBoxChanged(SyrorelCheckBox checkBox, string consentTypeCode, CheckBoxGroupInfo checkBoxGroupInfo = null)
        {
            if (checkBox.IsChecked)
                allConsentValue[consentTypeCode] = true;
            else
                allConsentValue[consentTypeCode] = false;

            if (checkBoxGroupInfo?.HasCheckBoxAll() == true)
            {
                UpdateCheckBoxAllByCheckBoxChildren(checkBoxGroupInfo);
            }
        }

        /// <summary>
        /// The check-all box becomes checked only if every child is checked; with three children
        /// and two checked it is cleared, and an empty group leaves it checked.
        /// </summary>
        private void UpdateCheckBoxAllByCheckBoxChildren(CheckBoxGroupInfo checkBoxGroupInfo)
        {
            var isCheckAllChecked = true;
            foreach (var item in checkBoxGroupInfo.CheckBoxesInGroup)
            {
                if (!item.Value.IsChecked)
                {
                    isCheckAllChecked = false;
                    break;
                }
            }
            checkBoxGroupInfo.CheckBoxCheckAll.IsChecked = isCheckAllChecked;
        }
    }
}
