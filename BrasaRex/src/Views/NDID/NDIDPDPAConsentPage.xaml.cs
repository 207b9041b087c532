/*
 * Builds a consent screen from a consent result entity and sends the customer's choices to the
 * server. Each text is taken in Thai or English, depending on the app language. Each consent item
 * gets a checkbox row, and its ticked state and grid are stored in two dictionaries keyed by
 * consent type code. Scrolling near the bottom turns on SubmitButton. Accepting requires codes
 * "103" and "104" to be ticked when they are present. SaveConsent then posts the state dictionary
 * on a background task, and on success GoToNextPage picks the next page from the flow name and a
 * server-side customer flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ExceptionMessage;
using BrasaRex.Views.Login;
using BrasaRex.Views.NDIDExistingCasa;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDPDPAConsentPage : ContentPage
    {
        /// <summary>
        /// Guards UpdateDisplay so content is built once per page instance; only the catch in
        /// UpdateDisplay sets it back to false.
        /// </summary>
        private bool _dataLoaded = false;
        /// <summary>
        /// Read once when the page object is created, so every TH/EN choice below uses the language
        /// in effect at construction, even if it changes while the page is alive.
        /// </summary>
        private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";
        /// <summary>
        /// Source of every text, link and consent on the page; it is not null-checked, so a null
        /// entity makes UpdateDisplay throw, and that catch rolls back and shows the error dialog.
        /// </summary>
        private readonly BrasaRex.DTO.NDID.ConsentResultEntity consentResultEntity;
        /// <summary>
        /// Consent type code to ticked state, one entry per checkbox row, starting at false; the
        /// whole dictionary is passed to the save call, and two rows with the same code share one
        /// entry, so whichever box was toggled last decides its value.
        /// </summary>
        private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();
        /// <summary>
        /// Consent type code to the row grid, used only as the scroll target in ScrollToCheckbox;
        /// with duplicate codes the last row added is kept.
        /// </summary>
        private readonly IDictionary<string, Grid> allConsentGrid = new Dictionary<string, Grid>();

        /// <summary>
        /// Only stores the entity; building the views waits until OnAppearing, after
        /// InitializeComponent has created ContentLayout, NoteStack and LinkStack.
        /// </summary>
        public NDIDPDPAConsentPage(BrasaRex.DTO.NDID.ConsentResultEntity consentResultEntity)
        {
            this.consentResultEntity = consentResultEntity;

            InitializeComponent();

            // The system navigation bar is hidden, so leaving the page goes through
            // BackButton_Clicked.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Runs on every appearance, including the return from a pushed remark page, so the build
        /// is gated by _dataLoaded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_dataLoaded)
            {
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Takes child counts of the three XAML containers before building, so a failed build can
        /// strip exactly what this attempt added and keep the children declared in XAML.
        /// </summary>
        private void UpdateDisplay()
        {
            int contentCount = ContentLayout.Children.Count;
            int noteCount = NoteStack.Children.Count;
            int linkCount = LinkStack.Children.Count;
            try
            {
                // The flag is set before any content is built, so a later OnAppearing does not add
                // every label a second time. That happens, for example, when the customer comes
                // back from a pushed remark page. A build that throws partway is rolled back and
                // tried again on the next appearance.
                _dataLoaded = true;

                //Consent Heder
                var consentHeder = isThaiLanguage ? consentResultEntity.ConsentHeaderTH : consentResultEntity.ConsentHeaderEN;
                // The header and body go into ContentLayout ahead of the groups, so the on-screen
                // order follows the order of these calls.
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, consentHeder, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 15, 0, 0), "lblConsentHeader");

                //Consent Body
                var consentBody = isThaiLanguage ? consentResultEntity.ConsentBodyTH : consentResultEntity.ConsentBodyEN;
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, consentBody, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 15, 0, 0), "lblConsentBody");

                //Consent Group
                if (consentResultEntity.ConsentGroup != null)
                {
                    // Group and consent counters start at 1 and feed automation ids; for example,
                    // the third consent of the second group gives "Consent2_3", hence
                    // "chkConsent2_3" and "lblConsent2_3".
                    var groupCount = 1;
                    foreach (var group in consentResultEntity.ConsentGroup)
                    {
                        var groupHeader = isThaiLanguage ? group.GroupHeaderTH : group.GroupHeaderEN;
                        NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, groupHeader, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 10, 0, 0), $"lblConsentGroupHeader{groupCount}");

                        var groupBody = isThaiLanguage ? group.GroupBodyTH : group.GroupBodyEN;
                        NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, groupBody, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 5, 0, 0), $"lblConsentGroupBody{groupCount}");

                        if (group.ConsentList != null)
                        {
                            var consentCount = 1;
                            foreach (var consent in group.ConsentList)
                            {
                                var consentText = isThaiLanguage ? consent?.ConsentTextTH : consent?.ConsentTextEN;
                                // ConsentTypeCode is the key for both dictionaries, so it decides
                                // which state the save call receives and which grid the scroll
                                // goes to.
                                AddConsentWithCheckBox(ContentLayout, consentText, consent.ConsentTypeCode, $"Consent{groupCount}_{consentCount}");

                                consentCount++;
                            }
                        }

                        groupCount++;
                    }
                }

                //Consent Note
                var consentFooter = isThaiLanguage ? consentResultEntity.ConsentFooterTH : consentResultEntity.ConsentFooterEN;
                // The footer goes to NoteStack rather than ContentLayout, so it is kept apart from
                // the scrolled body content.
                NDIDPDPAHelper.AddContentWithCustomTag(NoteStack, consentFooter, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0), "lblConsentFooter");

                var footerLinkText = isThaiLanguage ? consentResultEntity.ConsentFooterLinkTH : consentResultEntity.ConsentFooterLinkEN;
                // The footer link is added only when its text has non-blank content; the URL is
                // not checked here but is passed through GetValidUri when tapped.
                if (!string.IsNullOrWhiteSpace(footerLinkText))
                {
                    var footerLinkUrl = isThaiLanguage ? consentResultEntity.ConsentFooterLinkUrlTH : consentResultEntity.ConsentFooterLinkUrlEN;
                    var spanGesture = new TapGestureRecognizer();
                    // The lambda captures footerLinkUrl, and the task returned by
                    // Launcher.OpenAsync is not awaited, so the tap handler returns at once.
                    spanGesture.Tapped += (sender, e) => Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(footerLinkUrl));
                    NDIDPDPAHelper.AddContentWithCustomTag(new NDIDPDPAHelper.ContentWithCustomTagParam()
                    {
                        ContentLayout = NoteStack,
                        ContentWithCustomTag = footerLinkText,
                        FontType = NDIDPDPAHelper.SpanFontType.ThongTerm,
                        LabelGroupMargin = new Thickness(0),
                        AutomationIdPrefix = "lblConsentFooterLink",
                        SpanGesture = spanGesture
                    });
                }

                //Consent LinkLabel
                var linkCaption = isThaiLanguage ? consentResultEntity.LinkCaptionTH : consentResultEntity.LinkCaptionEN;
                var linkUrl = isThaiLanguage ? consentResultEntity.LinkUrlTH : consentResultEntity.LinkUrlEN;
                // The caption link is added whether or not the caption or URL is empty, and it
                // sits first in LinkStack, above the remarks and the version.
                AddConsentLinkOpenUrl(LinkStack, linkCaption, linkUrl, "ConsentLink");

                //Consent Remark
                if (consentResultEntity.RemarkList != null)
                {
                    // Remarks are numbered from 1, giving ids such as "lblConsentRemark1" and
                    // "imgConsentRemark1" for the first one.
                    var remarkCount = 1;
                    foreach (var remark in consentResultEntity.RemarkList)
                    {
                        var remarkCaption = isThaiLanguage ? remark?.RemarkCaptionTH : remark?.RemarkCaptionEN;
                        var remarkHeader = isThaiLanguage ? remark?.RemarkHeaderTH : remark?.RemarkHeaderEN;
                        var remarkBody = isThaiLanguage ? remark?.RemarkBodyTH : remark?.RemarkBodyEN;
                        AddConsentLinkOpenRemark(LinkStack, remarkCaption, remarkHeader, remarkBody, $"ConsentRemark{remarkCount}");

                        remarkCount++;
                    }
                }

                //Version
                var version = isThaiLanguage ? consentResultEntity.VersionTH : consentResultEntity.VersionEN;
                // The version label is added last, so it ends up below all links and remarks in
                // LinkStack.
                NDIDPDPAHelper.AddConsentVersionLabel(LinkStack, version);
            }
            catch (Exception ex)
            {
                // Removes from the end down to the count saved before the build; for example, with
                // 2 XAML children and 5 added before a throw, five removals leave the original 2.
                while (ContentLayout.Children.Count > contentCount)
                    ContentLayout.Children.RemoveAt(ContentLayout.Children.Count - 1);
                while (NoteStack.Children.Count > noteCount)
                    NoteStack.Children.RemoveAt(NoteStack.Children.Count - 1);
                while (LinkStack.Children.Count > linkCount)
                    LinkStack.Children.RemoveAt(LinkStack.Children.Count - 1);
                // Because _dataLoaded blocks any earlier successful build, the dictionaries only
                // hold entries from this failed attempt, and clearing them keeps them in step with
                // the rows just removed.
                allConsentValue.Clear();
                allConsentGrid.Clear();
                _dataLoaded = false;
                // The dialog is posted to the main thread without waiting, so UpdateDisplay
                // returns before the dialog is shown.
                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
            }
        }

        /// <summary>
        /// Wraps a URL-opening tap around AddConsentLink; the url string is captured in the handler
        /// and resolved by GetValidUri only when tapped.
        /// </summary>
        private void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url, string automationIdSuffix)
        {
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (sender, e) => Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(url));
            AddConsentLink(layout, caption, gestureRecognizer, automationIdSuffix);
        }

        /// <summary>
        /// The remark page receives the header and body strings captured now, so tapping later
        /// shows the text loaded at build time.
        /// </summary>
        private void AddConsentLinkOpenRemark(StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
        {
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (sender, e) => Navigation.PushAsync(new NDIDPDPARemarkPage(remarkHeader, remarkBody));
            AddConsentLink(layout, caption, gestureRecognizer, automationIdSuffix);
        }

        /// <summary>
        /// Builds a horizontal row made of a caption label and an arrow image. Both get the same
        /// recognizer instance, so a tap on either one runs the same action.
        /// </summary>
        private void AddConsentLink(StackLayout layout, string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
        {
            var linkCaptionGroup = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 7, 0, 0),
                Spacing = 0
            };

            var linkCaptionLabel = new CustomLabel()
            {
                Text = caption,
                Style = (Style)Application.Current.Resources["Style-Label-ConsentLink"],
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = "lbl" + automationIdSuffix
            };
            linkCaptionLabel.GestureRecognizers.Add(gestureRecognizer);

            var linkImage = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(4, 0, 0, 0),
                AutomationId = "img" + automationIdSuffix
            };
            linkImage.GestureRecognizers.Add(gestureRecognizer);

            linkCaptionGroup.Children.Add(linkCaptionLabel);
            linkCaptionGroup.Children.Add(linkImage);

            layout.Children.Add(linkCaptionGroup);
        }

        /// <summary>
        /// Builds one consent row as a single-row grid: a fixed 30-unit column for the checkbox and
        /// a star column for the label, which takes the rest of the width.
        /// </summary>
        private void AddConsentWithCheckBox(StackLayout layout, string text, string consentTypeCode, string automationIdSuffix)
        {
            var group = new Grid();
            group.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            group.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(30) });
            group.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star});
            group.RowSpacing = 0;
            group.ColumnSpacing = 0;

            // The negative left margin shifts the checkbox past the left edge of its 30-unit
            // column.
            var checkbox = new SyrorelCheckBox()
            {
                Margin = new Thickness(-20, 0, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = "chk" + automationIdSuffix
            };

            // The handler is attached and the false entry is written before the row is shown, so a
            // consent the customer never touches is still sent as false.
            InitializeConsentCheckedEventAndConsentValue(consentTypeCode, checkbox);

            var label = new Label()
            {
                Style = (Style)Application.Current.Resources["Style-Label-Consent"],
                Text = text,
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lbl" + automationIdSuffix
            };
            // The label goes to column 1; the checkbox has no column set, so it stays in column 0.
            Grid.SetColumn(label, 1);
            
            group.Children.Add(checkbox);
            group.Children.Add(label);

            InitializeConsentGridAndConsentValue(consentTypeCode, group);

            layout.Children.Add(group);
        }

        private void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode, SyrorelCheckBox checkBox)
        {
            // Each Checked event writes the box's current IsChecked, so unticking stores false
            // again rather than leaving the earlier true.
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
            allConsentValue[consentTypeCode] = false;
        }

        private void InitializeConsentGridAndConsentValue(string consentTypeCode, Grid grid)
        {
            allConsentGrid[consentTypeCode] = grid;
        }

        /// <summary>
        /// Saving starts only when CheckAccept passes; on failure, CheckAccept has already posted
        /// the prompt itself.
        /// </summary>
        void Accept_Clicked(object sender, EventArgs e)
        {
            if (CheckAccept())
            {
                SaveConsent();
            }
        }

        /// <summary>
        /// Turns SubmitButton on once the scroll offset reaches within extraMargin of the bottom.
        /// For example, with content 2000 high and the view 800 high, the limit is 1180, and
        /// ScrollY of 1180 or more turns it on. Nothing here turns it off again.
        /// </summary>
        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scrollView = sender as ScrollView;
                var extraMargin = 20; // 20 is a Border round corner Height
                
                if (scrollView.ContentSize.Height - scrollView.Height - extraMargin <= e.ScrollY)
                {
                    SubmitButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Checks "103" and then "104". A code that is missing passes. A code that is present but
        /// unticked posts the prompt and returns false at once. For example, {"103": true, "104":
        /// false} gives false, and an empty dictionary gives true.
        /// </summary>
        private bool CheckAccept()
        {
            var isAccept = false;

            if (allConsentValue.ContainsKey("103"))
            {
                if (allConsentValue["103"])
                {
                    isAccept = true;
                }
                else
                {
                    ScrollToCheckbox();
                    return false;
                } 
            }
            else
            {
                isAccept = true;
            }

            if (allConsentValue.ContainsKey("104"))
            {
                if (allConsentValue["104"])
                {
                    isAccept = true;
                }
                else
                {
                    ScrollToCheckbox();
                    return false;
                }
            }
            else
            {
                isAccept = true;
            }

            return isAccept;
        }

        /// <summary>
        /// Posts a confirm dialog to the main thread and returns at once. Cancel leaves the page as
        /// it is, and Confirm scrolls the first unticked required row into the centre.
        /// </summary>
        private void ScrollToCheckbox()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await this.DisplayAlert(NDIDResources.pdpa_consent_popup_title, NDIDResources.pdpa_consent_popup_message, StringResources.Confirm_btn_popup, StringResources.button_Cancel);
                if (!result)
                {
                    return;
                }

                // "103" is tried first and the method returns after that scroll, so when both are
                // unticked only the "103" row is targeted.
                if (allConsentValue.ContainsKey("103"))
                {
                    if (!allConsentValue["103"])
                    {
                        await Task.Delay(10);
                        await ScrollView.ScrollToAsync(allConsentGrid["103"], ScrollToPosition.Center, true);
                        return;
                    }
                }

                if (allConsentValue.ContainsKey("104"))
                {
                    if (!allConsentValue["104"])
                    {
                        await Task.Delay(10);
                        await ScrollView.ScrollToAsync(allConsentGrid["104"], ScrollToPosition.Center, true);
                    }
                }
            });
        }

        /// <summary>
        /// Runs on a background task between a shown and a removed waiting sign. Navigation is
        /// posted to the main thread without waiting, so the finally block may remove the sign
        /// before the push completes.
        /// </summary>
        private void GoToNextPage()
        {
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                try
                {
                    #region ExistingCasa
                    // The ExistingCasa flow skips the customer-flag call. It may update the deep
                    // link status and then pushes the existing-customer steps page.
                    if (NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.ExistingCasa)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (PrinoMex.Current.IsDeferredDeepLink)
                            {
                                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, 
                                    PrinoMex.Current.NDIDTransactionID.ToString(), Login.DeferredDeeplink.DeeplinkStatus.Apply, "", null);
                            }

                            // A production build always pushes the real page. Other builds push
                            // MockMode only when NDIDUtils.IsMockMode is set, and this branch
                            // passes true, while the NDID branches below pass false.
                            if (PrinoMex.IsProductionBuild)
                            {
                                await Navigation.PushAsync(new NDIDExistingStepsPage());
                            }
                            else
                            {
                                if (!NDIDUtils.IsMockMode)
                                {
                                    await Navigation.PushAsync(new NDIDExistingStepsPage());
                                }
                                else
                                {
                                    await Navigation.PushAsync(new MockMode(true));
                                }
                            }
                        });

                        return;
                    }
                    #endregion

                    #region NDID
                    var skipMobilePage = false;
                    DTO.ResultEntity result = new DTO.ResultEntity();

                    // The server result sets the customer flag and decides the error path and
                    // whether the phone page is skipped.
                    result = await PrinoMex.Current.Connection.GetCustomerFlag(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    // The customer flag is true only when ResultID is neither null nor empty.
                    if(result.ResultID != null && result.ResultID != "")
                    {
                        NDIDUtils.SetCustomerIDFlag(true);
                    }
                    else
                    {
                        NDIDUtils.SetCustomerIDFlag(false);
                    }

                    // The error path runs only when IsError holds and ErrorCode is not "0000".
                    // true.Equals counts only an explicit true in IsUnsuccessPage, which replaces
                    // the stack with the unsuccess page, and anything else shows a dialog.
                    if (result.IsError() && result.ErrorCode != "0000") {
                        if (true.Equals(result.IsUnsuccessPage))
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result));
                            return;
                        }
                        await ErrorUtils.ShowErrorDialog(this, result);
                        return;
                    }

                    // ToLower makes the match case-insensitive. Blank or "77" keeps the phone
                    // page; "ac" or "au" (so "AU" too) skips it. Any other value also leaves
                    // skipMobilePage false.
                    if (string.IsNullOrEmpty(result.ResultValue) || string.IsNullOrWhiteSpace(result.ResultValue) || result.ResultValue.ToLower() == "77") {
                        skipMobilePage = false;
                    } else if (result.ResultValue.ToLower() == "ac" || result.ResultValue.ToLower() == "au"){
                        skipMobilePage = true;
                    }

                    if (skipMobilePage)
                    {
                        var nfc = DependencyService.Get<INFCService>();
                        nfc.IsNFCSupported();

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (PrinoMex.Current.IsDeferredDeepLink)
                            {
                                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, 
                                    PrinoMex.Current.NDIDTransactionID.ToString(), Login.DeferredDeeplink.DeeplinkStatus.Apply, null, null);
                            }

                            // NDIDOption is set on the shared current instance before the steps
                            // page is pushed, so the later pages see it.
                            PrinoMex.Current.NDIDOption = 1;

                            if (PrinoMex.IsProductionBuild)
                            {
                                await Navigation.PushAsync(new NDIDStepsPage());
                            }
                            else
                            {
                                if (!NDIDUtils.IsMockMode)
                                {
                                    await Navigation.PushAsync(new NDIDStepsPage());
                                }
                                else
                                {
                                    await Navigation.PushAsync(new MockMode(false));
                                }
                            }
                        });
                    }
                    else
                    {
                        // Without the skip, the flow continues at the mobile phone page, with the
                        // same production and mock choice as above.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (PrinoMex.IsProductionBuild)
                            {
                                await Navigation.PushAsync(new NDIDMobilePhonePage());
                            }
                            else
                            {
                                if (!NDIDUtils.IsMockMode)
                                {
                                    await Navigation.PushAsync(new NDIDMobilePhonePage());
                                }
                                else
                                {
                                    await Navigation.PushAsync(new MockMode(false));
                                }
                            }
                        });
                    }
                    #endregion
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so BackButton_Clicked is the only way
        /// back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Chooses the new-customer save call or the other save call from NDIDFlow, and sends every
        /// consent code with its state. Success starts GoToNextPage, which runs its own task and
        /// waiting sign. On failure, ExistingCasa still moves to its steps page, while other flows
        /// replace the stack with the unsuccess page.
        /// </summary>
        private void SaveConsent()
        {
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                try
                {
                    #region SaveConsent
                    DTO.ResultEntity result = new DTO.ResultEntity();

                    //Gen Consent
                    if (NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.NewCustomer)
                    {
                        result = await PrinoMex.Current.Connection.NDIDNewSaveConsentPDPA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, string.Empty, NDIDPDPAHelper.NDIDFlow, allConsentValue);
                    }
                    else
                    {
                        result = await PrinoMex.Current.Connection.NDIDSaveConsentPDPA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, string.Empty, NDIDPDPAHelper.NDIDFlow, allConsentValue);
                    }

                    if (!result.IsError())
                    {
                        GoToNextPage();
                    }
                    else
                    {
                        if (NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.ExistingCasa)
                        {
                            // The failure navigation is awaited through InvokeOnMainThreadAsync,
                            // so it runs on the UI thread before the finally removes the waiting
                            // sign.
                            await MainThread.InvokeOnMainThreadAsync(() => Navigation.PushAsync(new NDIDExistingStepsPage()));
                        }
                        else
                        {
                            await MainThread.InvokeOnMainThreadAsync(() => NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result)));
                        }
                    }

                    #endregion
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        /// <summary>
        /// Pops this page; the task returned by PopAsync is not awaited.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
