/*
 * Builds a consent screen from a ConsentResultEntity and sends the user's choices to the server.
 * Each text is shown in Thai when the app language is "th" and in English otherwise. Every consent
 * item becomes a checkbox row. Two dictionaries keyed by consent type code hold each row's checked
 * value and its grid. The build runs on the first appearance, and a failed build removes what it
 * added so the next appearance tries again. Accepting requires the "103" entry, if present, to be
 * checked. The whole value dictionary is then saved, and the next page depends on
 * IDPUtils.StatusPage.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID.DStatement;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPPDPAConsentPage : ContentPage
    {
        /// <summary>
        /// Keeps OnAppearing from rebuilding the page each time it shows again, for example after a
        /// pushed remark page is popped, which would otherwise add every control a second time.
        /// </summary>
        bool _dataLoaded;
        string refNo;

        /// <summary>
        /// Read once per page instance, so a later language change does not affect a page that
        /// already exists. Any value other than "th" selects the English fields.
        /// </summary>
        readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";

        readonly ConsentResultEntity consentResultEntity;
        /// <summary>
        /// Keyed by ConsentTypeCode and sent whole as the consent payload. If two items share a
        /// code, they share one entry, and whichever checkbox changed last decides its value.
        /// </summary>
        readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();
        /// <summary>
        /// Used only to find the row to scroll to when the "103" consent is unchecked. A duplicate
        /// code keeps the grid of the last row added.
        /// </summary>
        readonly IDictionary<string, Grid> allConsentGrid = new Dictionary<string, Grid>();

        public IDPPDPAConsentPage(ConsentResultEntity consentResultEntity)
        {
            // Captured at construction and used for the save call. The default branch of
            // GoToNextPage reads PrinoMex.Current.IDPRefNo again instead of using this field.
            refNo = PrinoMex.Current.IDPRefNo;
            this.consentResultEntity = consentResultEntity;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is cleared only by the catch in UpdateDisplay, so only a first appearance
            // or an appearance after a failed build rebuilds the page.
            if (!_dataLoaded)
            {
                UpdateDisplay();
            }
        }

        void UpdateDisplay()
        {
            // Counts taken before the build let the catch trim each layout back to exactly these
            // sizes. Children that were already present, such as ones declared in XAML, are kept.
            int contentCount = ContentLayout.Children.Count;
            int noteCount = NoteStack.Children.Count;
            int linkCount = LinkStack.Children.Count;
            try
            {
                // The flag is set before the build; a build that throws partway through is rolled
                // back and tried again on the next appearance.
                _dataLoaded = true;

                string consentHeader = isThaiLanguage ? consentResultEntity.ConsentHeaderTH : consentResultEntity.ConsentHeaderEN;
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, consentHeader, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 15, 0, 0), "lblConsentHeader");

                string consentBody = isThaiLanguage ? consentResultEntity.ConsentBodyTH : consentResultEntity.ConsentBodyEN;
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, consentBody, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 15, 0, 0), "lblConsentBody");

                // With no groups, no checkboxes are built and allConsentValue stays empty, so
                // CheckAccept lets the user through.
                if (consentResultEntity.ConsentGroup != null)
                {
                    // The counters are 1-based and only name automation IDs. For example, the
                    // second item of the first group gets the suffix "Consent1_2", giving
                    // chkConsent1_2 and lblConsent1_2.
                    int counterGroup = 1;
                    foreach (var consentGroup in consentResultEntity.ConsentGroup)
                    {
                        string groupBodyHeader = isThaiLanguage ? consentGroup.GroupHeaderTH : consentGroup.GroupHeaderEN;
                        NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, groupBodyHeader, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 10, 0, 0), $"lblConsentGroupHeader{counterGroup}");
                        string groupBody = isThaiLanguage ? consentGroup.GroupBodyTH : consentGroup.GroupBodyEN;
                        NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, groupBody, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 5, 0, 0), $"lblConsentGroupBody{counterGroup}");
                        if (consentGroup.ConsentList != null)
                        {
                            int counterConsent = 1;
                            foreach (var consent in consentGroup.ConsentList)
                            {
                                var consentText = isThaiLanguage ? consent?.ConsentTextTH : consent?.ConsentTextEN;
                                // consent is dereferenced here even though the text lookup above
                                // allows null, so a null item throws and the catch below takes
                                // back the controls added so far and shows the error.
                                AddConsentWithCheckBox(ContentLayout, consentText, consent.ConsentTypeCode, $"Consent{counterGroup}_{counterConsent}");
                                counterConsent++;
                            }
                        }
                        counterGroup++;
                    }
                }

                string consentFooter = isThaiLanguage ? consentResultEntity.ConsentFooterTH : consentResultEntity.ConsentFooterEN;
                NDIDPDPAHelper.AddContentWithCustomTag(NoteStack, consentFooter, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 0, 0, 0), "lblConsentFooter");

                string consentFooterLink = isThaiLanguage ? consentResultEntity.ConsentFooterLinkTH : consentResultEntity.ConsentFooterLinkEN;
                // The footer link is added only when its caption is not blank. Its URL is taken
                // from the same language as the caption.
                if (!string.IsNullOrWhiteSpace(consentFooterLink))
                {
                    string footerLinkUrl = isThaiLanguage ? consentResultEntity.ConsentFooterLinkUrlTH : consentResultEntity.ConsentFooterLinkUrlEN;

                    TapGestureRecognizer spanTapGesture = new TapGestureRecognizer();
                    // The lambda captures footerLinkUrl, and the task returned by
                    // Launcher.OpenAsync is not awaited, so any failure to open is not reported
                    // here.
                    spanTapGesture.Tapped += (sender, e) => Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(footerLinkUrl));

                    NDIDPDPAHelper.AddContentWithCustomTag(new NDIDPDPAHelper.ContentWithCustomTagParam
                    {
                        ContentLayout = NoteStack,
                        ContentWithCustomTag = consentFooterLink,
                        FontType = NDIDPDPAHelper.SpanFontType.ThongTerm,
                        LabelGroupMargin = new Thickness(0, 0, 0, 0),
                        AutomationIdPrefix = "lblConsentFooterLink",
                        SpanGesture = spanTapGesture
                    });
                }

                // consent link
                string linkCaption = isThaiLanguage ? consentResultEntity.LinkCaptionTH : consentResultEntity.LinkCaptionEN;
                string linkUrl = isThaiLanguage ? consentResultEntity.LinkUrlTH : consentResultEntity.LinkUrlEN;
                // Added without a blank check, unlike the footer link, so a row with its arrow
                // appears even for an empty caption.
                AddConsentLinkOpenUrl(LinkStack, linkCaption, linkUrl, "ConsentLink");

                // consent remark, for open new page to show remark detail
                if (consentResultEntity.RemarkList != null)
                {
                    int consentIndex = 1;
                    foreach (var consentRemark in consentResultEntity.RemarkList)
                    {
                        // The null-conditional reads turn a null remark item into null texts, and
                        // a link row is still added for it. A null consent item instead throws and
                        // rolls back the build.
                        var remarkCaption = isThaiLanguage ? consentRemark?.RemarkCaptionTH : consentRemark?.RemarkCaptionEN;
                        var remarkHeader = isThaiLanguage ? consentRemark?.RemarkHeaderTH : consentRemark?.RemarkHeaderEN;
                        var remarkBody = isThaiLanguage ? consentRemark?.RemarkBodyTH : consentRemark?.RemarkBodyEN;
                        AddConsentLinkOpenRemark(LinkStack, remarkCaption, remarkHeader, remarkBody, $"ConsentRemark{consentIndex}");
                        consentIndex++;
                    }
                }

                // version of consent
                string consentVersion = isThaiLanguage ? consentResultEntity.VersionTH : consentResultEntity.VersionEN;
                // Added after the remark links, so the version label always ends up last in
                // LinkStack.
                AddConsentVersionLabel(consentVersion);

            }
            catch (Exception ex)
            {
                // Children are removed from the end until the recorded count is reached, which
                // takes away only what this build appended.
                while (ContentLayout.Children.Count > contentCount)
                    ContentLayout.Children.RemoveAt(ContentLayout.Children.Count - 1);
                while (NoteStack.Children.Count > noteCount)
                    NoteStack.Children.RemoveAt(NoteStack.Children.Count - 1);
                while (LinkStack.Children.Count > linkCount)
                    LinkStack.Children.RemoveAt(LinkStack.Children.Count - 1);
                // Both dictionaries are filled only by this build, so clearing them keeps stale
                // codes out of the payload and out of CheckAccept when the page is rebuilt.
                allConsentValue.Clear();
                allConsentGrid.Clear();
                _dataLoaded = false;
                // The dialog is queued on the main thread and runs after UpdateDisplay has
                // returned, with the layouts already restored.
                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
            }
        }

        void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url, string automationIdSuffix)
        {
            // open the url upon the label click / gesture tap as a tapGesture event
            TapGestureRecognizer consentLinkTapGestureRecognizer = new TapGestureRecognizer();
            // The URL passes through NDIDPDPAHelper.GetValidUri on every tap, not once when the
            // row is built.
            consentLinkTapGestureRecognizer.Tapped += (sender, e) => Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(url));
            AddConsentLink(layout, caption, consentLinkTapGestureRecognizer, automationIdSuffix);
        }

        void AddConsentLinkOpenRemark(StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
        {
            // add the page navigation upon the label click / gesture tap as a tapGesture event
            TapGestureRecognizer consentLinkTapGestureRecognizer = new TapGestureRecognizer();
            // A new NDIDPDPARemarkPage is created on each tap from the captured header and body,
            // which may be null for a null remark item.
            consentLinkTapGestureRecognizer.Tapped += (sender, e) => Navigation.PushAsync(new NDIDPDPARemarkPage(remarkHeader, remarkBody));
            AddConsentLink(layout, caption, consentLinkTapGestureRecognizer, automationIdSuffix);
        }

        /// <summary>
        /// One recognizer instance is attached to both the caption and the arrow, so tapping either
        /// one runs the same action.
        /// </summary>
        void AddConsentLink(StackLayout layout, string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
        {
            StackLayout consentStapeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 7, 0, 0),
                Spacing = 0,
            };

            // consent caption with link style, or consent remark caption
            CustomLabel consentCaption = new CustomLabel
            {
                Text = caption,
                Style = (Style)Application.Current.Resources["Style-Label-ConsentLink"],
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = $"lbl{automationIdSuffix}"
            };
            consentCaption.GestureRecognizers.Add(gestureRecognizer);

            // arrow image
            Image arrowConsentLink = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(4, 0, 0, 0),
                AutomationId = $"img{automationIdSuffix}",
            };
            arrowConsentLink.GestureRecognizers.Add(gestureRecognizer);

            consentStapeLayout.Children.Add(consentCaption);
            consentStapeLayout.Children.Add(arrowConsentLink);
            layout.Children.Add(consentStapeLayout);
        }

        void AddConsentWithCheckBox(StackLayout layout, string text, string consentTypeCode, string automationIdSuffix)
        {
            // The grid has one auto-height row, a fixed 30-unit column for the checkbox and a star
            // column that gives the label the rest of the width.
            Grid consentGrid = new Grid();
            consentGrid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = GridLength.Auto
                });
            consentGrid.ColumnDefinitions.Add(
                new ColumnDefinition
                {
                    Width = new GridLength(30, GridUnitType.Absolute)
                });
            consentGrid.ColumnDefinitions.Add(
                new ColumnDefinition
                {
                    Width = GridLength.Star
                });
            consentGrid.RowSpacing = 0;
            consentGrid.ColumnSpacing = 0;

            SyrorelCheckBox checkBox = new SyrorelCheckBox
            {
                Margin = new Thickness(-20, 0, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = $"chk{automationIdSuffix}",
            };

            // Registers the change handler and sets the entry to false before the row is shown.
            // Every consent therefore starts as not given, whatever the checkbox shows at first.
            InitializeConsentCheckedEventAndConsentValue(consentTypeCode, checkBox);

            Label label = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Consent"],
                Text = text,
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = $"lbl{automationIdSuffix}"
            };
            // The label goes in column 1. The checkbox keeps the default column 0, and its -20
            // left margin pulls it toward the edge.
            Grid.SetColumn(label, 1);

            consentGrid.Children.Add(checkBox);
            consentGrid.Children.Add(label);
            // The grid is recorded under the same code as the value, which lets ScrollToCheckbox
            // find it with the key it checks.
            InitializeConsentGridAndConsentValue(consentTypeCode, consentGrid);
            layout.Children.Add(consentGrid);
        }

        void AddConsentVersionLabel(string versionText)
        {
            // The text is the localized "version" resource, a space and the version text. A null
            // version leaves only the resource and a trailing space.
            Label versionLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                Text = NDIDResources.pdpa_consent_version + " " + versionText,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = $"lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 22, 0, 0),
            };

            // Always added to LinkStack, whatever layout the other helpers were given.
            LinkStack.Children.Add(versionLabel);
        }

        void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode, SyrorelCheckBox checkBox)
        {
            // The handler copies checkBox.IsChecked into the dictionary on every change, so the
            // entry always matches the box's current state.
            checkBox.Checked += (sender, e) =>
            {
                if (checkBox.IsChecked)
                {
                    allConsentValue[consentTypeCode] = true;
                }
                else
                {
                    allConsentValue[consentTypeCode] = false;
                }
            };
            // Assigning by indexer instead of Add means a repeated code overwrites its entry
            // rather than throwing.
            allConsentValue[consentTypeCode] = false;
        }

        void InitializeConsentGridAndConsentValue(string consentTypeCode, Grid grid)
        {
            allConsentGrid[consentTypeCode] = grid;
        }

        void Accept_Clicked(object sender, EventArgs e)
        {
            // When CheckAccept returns false, nothing more happens here. ScrollToCheckbox has
            // already queued the prompt.
            if (CheckAccept())
            {
                GoToNextPage();
            }
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scrollView;
            try
            {
                scrollView = sender as ScrollView;
                // Enables the button once the view is within 20 units of its bottom. For example,
                // with a content height of 1000 and a view height of 600, it is enabled at ScrollY
                // 380 or more. Nothing here disables it again.
                if (scrollView.ContentSize.Height - scrollView.Height - 20 <= e.ScrollY)
                {
                    SubmitButton.IsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        bool CheckAccept()
        {
            bool flag = false;

            // "103" is the only code checked. Other codes may be false and the user can still
            // accept, and when "103" is absent the result is true.
            if (allConsentValue.ContainsKey("103"))
            {
                if (allConsentValue["103"])
                    flag = true;
                else
                {
                    ScrollToCheckbox();
                    return false;
                }
            }
            else
                flag = true;

            return flag;
        }

        void ScrollToCheckbox()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // DisplayAlert returns true only for the confirm button, so cancelling closes the
                // prompt without scrolling.
                var agree = await DisplayAlert(NDIDResources.pdpa_consent_popup_title, NDIDResources.pdpa_consent_popup_message, StringResources.Confirm_btn_popup, StringResources.button_Cancel);

                if (agree)
                {
                    // Checks again before indexing allConsentGrid, so the scroll runs only for an
                    // unchecked "103" whose row exists.
                    if (allConsentValue.ContainsKey("103") && !allConsentValue["103"])
                    {
                        await Task.Delay(10);
                        await ScrollView.ScrollToAsync(allConsentGrid["103"], ScrollToPosition.Center, true);
                    }
                }
            });
        }

        void GoToNextPage()
        {
            // The task is not awaited, so Accept_Clicked returns at once while the save runs on a
            // background thread.
            var task = Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                try
                {
                    // Sends the reference number taken in the constructor, the flow constant and
                    // the current value of every consent code shown on the page.
                    var result = await PrinoMex.Current.Connection.NDIDSaveConsentPDPA(null, "", refNo, NDIDPDPAHelper.NDIDFlow, allConsentValue);

                    // BeginInvokeOnMainThread only queues the navigation. The finally block below
                    // therefore removes the waiting sign without waiting for navigation to finish.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!result.IsError())
                        {
                            // On success the next step depends on IDPUtils.StatusPage. Statement
                            // calls DStatementUtils.ConsentdStatement, SelfEnrollment pushes
                            // IDPLaserPage, and any other value pushes IDPTermPage.
                            if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.Statement)
                            {
                                await DStatementUtils.ConsentdStatement(PrinoMex.Current.ReferenceID);
                            }
                            else if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new IDPLaserPage());
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new IDPTermPage(PrinoMex.Current.IDPRefNo));
                            }
                        }
                        else
                        {
                            // An error result goes to IDPUnsuccessPage through
                            // PushAndRemoveNavigationStack, with 1 passed as its last argument.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                        }
                    });
                }
                finally
                {
                    // Runs whether the save succeeds or throws. An exception from the save is not
                    // caught here and stays in the task that nobody awaits.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        #region Override

        /// <summary>
        /// Returning true consumes the hardware back button. The navigation bar is also hidden in
        /// the constructor, so the page is left only through its own controls.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

        #endregion
    }
}
