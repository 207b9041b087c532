/*
 * Shows a consent form from a ConsentResultEntity in Thai or English during the NDID account
 * closing flow, records which consents the user ticks, and saves them before the flow goes on. The
 * form is built on first appearance into ContentLayout, NoteStack and LinkStack. Each checkbox
 * writes its state into allConsentValue under its consent type code, and allConsentGrid keeps its
 * row for scrolling. ScrollView_Scrolled enables SubmitButton near the bottom, and Accept_Clicked
 * insists on consents 103 and 104 when present. The whole value map is then sent through the
 * connection, and the flow moves on or opens a failure page.
 */
using BrasaRex.Class.PDPAModule;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.CloseAccount
{
    public partial class NDIDPDPACloseAccountConsentPage : ContentPage
    {
        #region Variables

        /// <summary>
        /// Set once the form is built, so a later appearance, such as returning from a pushed
        /// remark page, does not add the content a second time; only a failed build clears it
        /// again.
        /// </summary>
        bool _dataLoaded;

        /// <summary>
        /// Read once when the page is created and used for every text choice below, so a later
        /// language change does not alter an already created page.
        /// </summary>
        private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";

        private readonly ConsentResultEntity consentResultEntity;

        /// <summary>
        /// Maps each consent type code to its ticked state; every entry starts false and this whole
        /// map is what GoToNextPage saves. A repeated code shares one entry, so whichever of its
        /// checkboxes changed last decides the value.
        /// </summary>
        private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();
        /// <summary>
        /// Maps each consent type code to the grid row holding its checkbox, for ScrollToCheckbox;
        /// with a repeated code the row added last is kept.
        /// </summary>
        private readonly IDictionary<string, Grid> allConsentGrid = new Dictionary<string, Grid>();
        /// <summary>
        /// Passed unchanged to NDIDCloseAccountUtils.GoToNextPage after a successful save.
        /// </summary>
        private AccountEntity closeAccount;

        #endregion

        #region Constructor

        public NDIDPDPACloseAccountConsentPage(ConsentResultEntity consentResultEntity, AccountEntity closeAccount)
        {
            this.consentResultEntity = consentResultEntity;
            this.closeAccount = closeAccount;
            InitializeComponent();
            // The navigation bar is hidden, so leaving the page goes through BackButton_Clicked.
            NavigationPage.SetHasNavigationBar(this, false);
        }


        #endregion

        #region Override


        /// <summary>
        /// Runs on every appearance, including a return from a remark page; the load flag limits
        /// the build to the first successful one.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_dataLoaded)
            {
                UpdateDisplay();
            }
        }

        #endregion

        #region UI initialization


        /// <summary>
        /// Picks the TH or EN field of each text. Header, body and groups with their checkbox rows
        /// go to ContentLayout, and the footer and optional footer link to NoteStack. The main
        /// link, remark links and version label go to LinkStack, in that order.
        /// </summary>
        private void UpdateDisplay()
        {
            // Child counts taken before building, so the catch can remove exactly what this call
            // added and keep whatever the layouts already held.
            int contentCount = ContentLayout.Children.Count;
            int noteCount = NoteStack.Children.Count;
            int linkCount = LinkStack.Children.Count;
            try
            {
                // The flag is set before building; a build that throws part way through is rolled
                // back and tried again on the next appearance.
                _dataLoaded = true;

                var consentHeader = isThaiLanguage ? consentResultEntity.ConsentHeaderTH : consentResultEntity.ConsentHeaderEN;
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, consentHeader, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 15, 0, 0), "lblConsentHeader");

                var consentBody = isThaiLanguage ? consentResultEntity.ConsentBodyTH : consentResultEntity.ConsentBodyEN;
                NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, consentBody, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 15, 0, 0), "lblConsentBody");

                if (consentResultEntity.ConsentGroup != null)
                {
                    // Group and consent indexes start at 1 and feed the automation ids: the second
                    // consent of the first group gets Consent1_2, giving chkConsent1_2 and
                    // lblConsent1_2.
                    var consentGroupIndex = 1;
                    foreach (var consentGroup in consentResultEntity.ConsentGroup)
                    {
                        var groupHeader = isThaiLanguage ? consentGroup.GroupHeaderTH : consentGroup.GroupHeaderEN;
                        NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, groupHeader, NDIDPDPAHelper.SpanFontType.Dalviro, new Thickness(0, 10, 0, 0), $"lblConsentGroupHeader{consentGroupIndex}");

                        var groupBody = isThaiLanguage ? consentGroup.GroupBodyTH : consentGroup.GroupBodyEN;
                        NDIDPDPAHelper.AddContentWithCustomTag(ContentLayout, groupBody, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 5, 0, 0), $"lblConsentGroupBody{consentGroupIndex}");

                        // A group without a consent list still shows its header and body, just
                        // with no checkbox rows.
                        if (consentGroup.ConsentList != null)
                        {
                            var consentIndex = 1;
                            foreach (var consent in consentGroup.ConsentList)
                            {
                                // The text is read null-conditionally but ConsentTypeCode is not,
                                // so a null consent entry throws and the catch below takes back
                                // the controls added so far and shows the error.
                                var consentText = isThaiLanguage ? consent?.ConsentTextTH : consent?.ConsentTextEN;
                                AddConsentWithCheckBox(ContentLayout, consentText, consent.ConsentTypeCode, $"Consent{consentGroupIndex}_{consentIndex}");
                                consentIndex += 1;
                            }
                        }

                        consentGroupIndex += 1;
                    }
                }

                var footer = isThaiLanguage ? consentResultEntity.ConsentFooterTH : consentResultEntity.ConsentFooterEN;
                NDIDPDPAHelper.AddContentWithCustomTag(NoteStack, footer, NDIDPDPAHelper.SpanFontType.ThongTerm, new Thickness(0, 0, 0, 0), "lblConsentFooter");

                var footerLink = isThaiLanguage ? consentResultEntity.ConsentFooterLinkTH : consentResultEntity.ConsentFooterLinkEN;
                // The footer link is added only when its caption has visible text; a tap opens the
                // matching language URL after passing it through GetValidUri.
                if (!String.IsNullOrWhiteSpace(footerLink))
                {
                    var footerLinkUrl = isThaiLanguage ? consentResultEntity.ConsentFooterLinkUrlTH : consentResultEntity.ConsentFooterLinkUrlEN;
                    var gestureRecognizer = new TapGestureRecognizer();
                    gestureRecognizer.Tapped += (sender, e) =>
                    {                       
                        Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(footerLinkUrl));
                    };
                    NDIDPDPAHelper.AddContentWithCustomTag(new NDIDPDPAHelper.ContentWithCustomTagParam
                    {
                        ContentLayout = NoteStack,
                        ContentWithCustomTag = footerLink,
                        FontType = NDIDPDPAHelper.SpanFontType.ThongTerm,
                        LabelGroupMargin = new Thickness(0, 0, 0, 0),
                        AutomationIdPrefix = "lblConsentFooterLink",
                        SpanGesture = gestureRecognizer
                    });
                }

                var linkCaption = isThaiLanguage ? consentResultEntity.LinkCaptionTH : consentResultEntity.LinkCaptionEN;
                var linkUrl = isThaiLanguage ? consentResultEntity.LinkUrlTH : consentResultEntity.LinkUrlEN;
                // The main link row is added even when its caption or URL is empty.
                AddConsentLinkOpenUrl(LinkStack, linkCaption, linkUrl, "ConsentLink");

                if (consentResultEntity.RemarkList != null)
                {
                    int remarkIndex = 1;
                    // A null remark entry does not throw here; it yields null caption, header and
                    // body and still adds a link row.
                    foreach (var remarkList in consentResultEntity.RemarkList)
                    {
                        var remarkLinkCaption = isThaiLanguage ? remarkList?.RemarkCaptionTH : remarkList?.RemarkCaptionEN;
                        var remarkHeader = isThaiLanguage ? remarkList?.RemarkHeaderTH : remarkList?.RemarkHeaderEN;
                        var remarkBody = isThaiLanguage ? remarkList?.RemarkBodyTH : remarkList?.RemarkBodyEN;
                        AddConsentLinkOpenRemark(LinkStack, remarkLinkCaption, remarkHeader, remarkBody, $"ConsentRemark{remarkIndex}");
                        remarkIndex += 1;
                    }
                }

                var version = isThaiLanguage ? consentResultEntity.VersionTH : consentResultEntity.VersionEN;
                // Added last, so the version label sits below all links and remarks in LinkStack.
                AddConsentVersionLabel(version);
            }
            catch (Exception ex)
            {
                // Removes from the end down to the saved counts, so only this call's controls go.
                // The maps are emptied and the flag cleared so the next appearance rebuilds from
                // scratch.
                while (ContentLayout.Children.Count > contentCount)
                    ContentLayout.Children.RemoveAt(ContentLayout.Children.Count - 1);
                while (NoteStack.Children.Count > noteCount)
                    NoteStack.Children.RemoveAt(NoteStack.Children.Count - 1);
                while (LinkStack.Children.Count > linkCount)
                    LinkStack.Children.RemoveAt(LinkStack.Children.Count - 1);
                allConsentValue.Clear();
                allConsentGrid.Clear();
                _dataLoaded = false;
                // The error dialog is queued on the main thread, since UpdateDisplay itself is
                // synchronous and cannot await it.
                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
            }
        }
        #endregion

        #region UI creation

        /// <summary>
        /// Adds a link row whose tap opens the URL through GetValidUri.
        /// </summary>
        private void AddConsentLinkOpenUrl(Xamarin.Forms.StackLayout layout, string caption, string url, string automationIdSuffix)
        {
            var tapped = new TapGestureRecognizer();
            tapped.Tapped += (s, e) =>
            {                
                Launcher.OpenAsync(NDIDPDPAHelper.GetValidUri(url));
            };

            AddConsentLink(layout, caption, tapped, "");
        }

        /// <summary>
        /// Adds a link row whose tap pushes a NDIDPDPARemarkPage with this remark's header and
        /// body; popping back re-runs OnAppearing, which the load flag turns into a no-op.
        /// </summary>
        private void AddConsentLinkOpenRemark(Xamarin.Forms.StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
        {
            var tapped = new TapGestureRecognizer();
            tapped.Tapped += (s, e) =>
                       {
                           Navigation.PushAsync(new NDIDPDPARemarkPage(remarkHeader, remarkBody));
                       };

            AddConsentLink(layout, caption, tapped, "");
        }

        /// <summary>
        /// Builds a horizontal row of caption and right arrow, with no spacing except the arrow's
        /// 4-unit left margin, and adds it to the given layout.
        /// </summary>
        private void AddConsentLink(Xamarin.Forms.StackLayout layout, string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
        {
            var labelGroup = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 7, 0, 0), Spacing = 0 };

            var captionLabel = new CustomLabel
            {
                Text = caption,
                Style = (Xamarin.Forms.Style)(App.Current.Resources["Style-Label-ConsentLink"]),
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = $"lbl{automationIdSuffix}"
            };

            // The same recognizer goes on both the caption and the arrow, so a tap on either runs
            // the same action.
            captionLabel.GestureRecognizers.Add(gestureRecognizer);

            var arrowImage = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(4, 0, 0, 0),
                AutomationId = $"img{automationIdSuffix}",
            };

            arrowImage.GestureRecognizers.Add(gestureRecognizer);

            labelGroup.Children.Add(captionLabel);
            labelGroup.Children.Add(arrowImage);
            layout.Children.Add(labelGroup);
        }

        /// <summary>
        /// Builds one consent row: a single auto-height row with a fixed 30-wide first column for
        /// the checkbox and a star column taking the rest of the width for the text.
        /// </summary>
        private void AddConsentWithCheckBox(StackLayout layout, string text, string consentTypeCode, string automationIdSuffix)
        {
            Grid grid = new Grid
            {
                RowDefinitions = {
                            new RowDefinition()
                            {
                                Height = GridLength.Auto
                            }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition()
                            {
                                Width = new GridLength(30)
                            },
                            new ColumnDefinition()
                            {
                                Width = GridLength.Star
                            }
                        },
                RowSpacing = 0,
                ColumnSpacing = 0,
            };

            // The negative left margin pulls the checkbox 20 units left of its column.
            SyrorelCheckBox checkbox = new SyrorelCheckBox
            {
                Margin = new Thickness(-20, 0, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = $"chk{automationIdSuffix}",
            };

            // Puts the code into allConsentValue as false before the row is added, so an unticked
            // consent is still sent, as false.
            InitializeConsentCheckedEventAndConsentValue(consentTypeCode, checkbox);
            var label = new Label
            {
                Style = (Xamarin.Forms.Style)(Application.Current.Resources["Style-Label-Consent"]),
                Text = text,
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = $"lbl{automationIdSuffix}",
            };

            // The checkbox stays in the default column 0 and the text goes beside it in column 1.
            Grid.SetColumn(label, 1);
            grid.Children.Add(checkbox);
            grid.Children.Add(label);

            // Registered under the same code as the value entry, which ScrollToCheckbox relies on
            // when it looks up a row.
            InitializeConsentGridAndConsentValue(consentTypeCode, grid);
            layout.Children.Add(grid);
        }

        private void AddConsentVersionLabel(string versionText)
        {
            // The text is the localized version caption, a space and the version string from the
            // entity.
            Label label = new Label
            {
                Text = NDIDResources.pdpa_consent_version + " " + versionText,
                Style = (Xamarin.Forms.Style)(Application.Current.Resources["Style-Label-SubNavigation"]),
                TextColor = (Xamarin.Forms.Color)(Application.Current.Resources["WarmGrayColor"]),
                AutomationId = "lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 22, 0, 0)
            };

            LinkStack.Children.Add(label);
        }

        #endregion

        #region Events

        /// <summary>
        /// Each Checked event copies the checkbox's current IsChecked into the map under this code;
        /// the entry is then seeded with false.
        /// </summary>
        private void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode, SyrorelCheckBox checkBox)
        {
            checkBox.Checked += (object sender, EventArgs e) =>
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
        /// Saves only when CheckAccept passes; when it fails, CheckAccept has already started the
        /// prompt.
        /// </summary>
        private void Accept_Clicked(object sender, EventArgs e)
        {
            if (CheckAccept())
            {
                GoToNextPage();
            }
        }

        /// <summary>
        /// Enables the submit button once the scroll offset is within 20 units of the bottom.
        /// Nothing here disables it again.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // If sender is not a ScrollView, view is null and the resulting exception is
            // swallowed, leaving the button as it was.
            try
            {
                ScrollView view = sender as ScrollView;

                // With content 1000 high in a 600-high view, this passes at ScrollY of 380 or
                // more.
                if (((view.ContentSize.Height - view.Height) - 20) <= e.ScrollY)
                {
                    SubmitButton.IsEnabled = true;
                }
            }
            catch (Exception)
            {
                // skip
            }
        }
        #endregion

        #region Business logic

        /// <summary>
        /// Requires consents 103 and 104 to be ticked when they are on the form; a missing code
        /// counts as accepted. With 103 ticked and no 104 the result is true. With 103 unticked it
        /// starts the prompt and returns false without looking at 104.
        /// </summary>
        private bool CheckAccept()
        {
            var accept = false;

            if (allConsentValue.ContainsKey("103"))
            {
                if (allConsentValue["103"])
                {
                    accept = true;
                }
                else
                {
                    ScrollToCheckbox();
                    return false;
                }
            }
            else
            {
                accept = true;
            }

            if (allConsentValue.ContainsKey("104"))
            {
                if (allConsentValue["104"])
                {
                    accept = true;
                }
                else
                {
                    ScrollToCheckbox();
                    return false;
                }
            }
            else
            {
                accept = true;
            }

            return accept;
        }

        /// <summary>
        /// Shows a confirmation alert; Cancel ends it there. Confirm scrolls to center the row of
        /// 103 if present and unticked, otherwise that of 104, after a short delay.
        /// </summary>
        private void ScrollToCheckbox()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var confirmNotAccept = await DisplayAlert(
                    NDIDResources.pdpa_consent_popup_title,
                    NDIDResources.pdpa_consent_popup_message,
                    StringResources.Confirm_btn_popup,
                    StringResources.button_Cancel);

                if (!confirmNotAccept)
                {
                    return;
                }

                if (allConsentValue.ContainsKey("103") && !allConsentValue["103"])
                {
                    await Task.Delay(10);
                    await ScrollView.ScrollToAsync(allConsentGrid["103"], ScrollToPosition.Center, true);
                }
                else if (allConsentValue.ContainsKey("104") && !allConsentValue["104"])
                {
                    await Task.Delay(10);
                    await ScrollView.ScrollToAsync(allConsentGrid["104"], ScrollToPosition.Center, true);
                }
            });
        }

        /// <summary>
        /// Runs the save off the UI thread with the full-page waiting sign shown and handles the
        /// result on the main thread. Success hands closeAccount on; an error result opens
        /// NDIDCloseAccountUnsuccessPage with its message.
        /// </summary>
        private void GoToNextPage()
        {
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                try
                {
                    var result = await PrinoMex.Current.Connection.NDIDSaveConsentPDPA(allConsentValue);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!result.IsError())
                        {
                            NDIDCloseAccountUtils.GoToNextPage(closeAccount);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDCloseAccountUnsuccessPage(result.ErrorMessage, null), 1);
                        }
                    });
                }
                finally
                {
                    // Runs whether or not the save throws. It runs once the result handling has
                    // been queued to the main thread, not after that navigation finishes.
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            });

        }
        #endregion

        /// <summary>
        /// Returning true marks the hardware back press as handled, so it does not leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Pops the page without saving, so allConsentValue is never sent on this path.
            Navigation.PopAsync();
        }
    }
}
