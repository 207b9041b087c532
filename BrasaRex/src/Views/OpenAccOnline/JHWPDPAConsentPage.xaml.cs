/*
 * Builds a consent screen from a consent result entity, picking Thai or English text for the
 * header, body, grouped consents with checkboxes, footer, link and remark rows, and a version
 * label. Each checkbox's state is kept in a dictionary keyed by consent type code, and its row
 * grid in a second dictionary under the same code so a caller can later scroll to it.
 * IsButtonEnabled starts false and turns true once the content fits on screen or the user scrolls
 * near the bottom, with a property-changed notification. Back and agree taps go to the callback,
 * and the agree call passes the consent values and the required codes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWPDPAConsentPage : ContentPage
    {
        /// <summary>
        /// Receives the back and agree actions; assigned once in the constructor.
        /// </summary>
        private readonly IJHWPDPAConsentCallback callback;
        /// <summary>
        /// Only EnableButton ever sets this, and only to true; the auto-property raises no
        /// notification itself, which is why EnableButton calls OnPropertyChanged.
        /// </summary>
        public bool IsButtonEnabled { get; set; }

        /// <summary>
        /// Consent type code to checked state; each checkbox registers false when created, so a
        /// code shared by two checkboxes keeps one entry that whichever box changes last
        /// overwrites.
        /// </summary>
        private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();
        /// <summary>
        /// Read from the current language at construction; the constructor can still force it to
        /// true for the Car4Cash variant because readonly fields may be assigned there.
        /// </summary>
        private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";
        /// <summary>
        /// Starts as an empty list and is replaced only by a non-empty list from the result, so the
        /// agree callback gets the empty list rather than null when none is supplied.
        /// </summary>
        private List<String> requireConsent = new List<string>();
        /// <summary>
        /// Consent type code to the row grid used as a scroll target; a later row with the same
        /// code replaces the earlier one.
        /// </summary>
        private readonly IDictionary<string, Grid> allConsentGrid = new Dictionary<string, Grid>();

        public JHWPDPAConsentPage(JHWConsentResultEntity consentResult, IJHWPDPAConsentCallback callback, Boolean IsCar4Cash = false)
        {
            this.callback = callback;
            // A null or empty RequireConsent leaves the default empty list in place.
            if (consentResult.RequireConsent != null && consentResult.RequireConsent.Count > 0)
            {
                this.requireConsent = consentResult.RequireConsent;
            }
            // Must run before SubmitButton or any layout is used, since those come from the XAML.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The Car4Cash path shows Thai content and a fixed Thai caption whatever the app
            // language is.
            if (IsCar4Cash)
            {
                isThaiLanguage = true;
                SubmitButton.Text = "ยืนยัน";
            }
            else
            {
                SubmitButton.Text = StringResources.button_CONFIRM;
            }
            InitializeContent(consentResult, IsCar4Cash);
            // The page is its own binding context, so bindings on it can read IsButtonEnabled.
            this.BindingContext = this;
        }

        private void InitializeContent(JHWConsentResultEntity consentResult, Boolean IsCar4Cash = false)
        {
            if (consentResult == null)
            {
                return;
            }

            string consentHeader = isThaiLanguage ? consentResult.ConsentHeaderTH : consentResult.ConsentHeaderEN;
            // Content goes into contentLayout in display order: header, body, then each group's
            // header, body and consents; the last argument is the automation id prefix.
            JHWPDPA.AddContentWithCustomTag(contentLayout, consentHeader, JHWPDPA.SpanFontType.Dalviro, new Thickness(22, 14, 22, 7), "lblConsentHeader");

            string consentBody = isThaiLanguage ? consentResult.ConsentBodyTH : consentResult.ConsentBodyEN;
            JHWPDPA.AddContentWithCustomTag(contentLayout, consentBody, JHWPDPA.SpanFontType.ThongTerm, new Thickness(20, 7, 20, 7), "lblConsentBody");

            if (consentResult.ConsentGroup != null)
            {
                // Group and consent counters start at 1, so the third consent of the second group
                // gets the suffix Consent2_3.
                var groupIdx = 1;
                foreach (var consentGroup in consentResult.ConsentGroup)
                {
                    string groupHeader = isThaiLanguage ? consentGroup?.GroupHeaderTH : consentGroup?.GroupHeaderEN;
                    JHWPDPA.AddContentWithCustomTag(contentLayout, groupHeader, JHWPDPA.SpanFontType.Dalviro, new Thickness(20, 7, 20, 7), $"lblConsentGroupHeader{groupIdx}");

                    string groupBody = isThaiLanguage ? consentGroup?.GroupBodyTH : consentGroup?.GroupBodyEN;
                    JHWPDPA.AddContentWithCustomTag(contentLayout, groupBody, JHWPDPA.SpanFontType.ThongTerm, new Thickness(20, 7, 20, 7), $"lblConsentGroupBody{groupIdx}");

                    if (consentGroup.ConsentList != null)
                    {
                        var consentIdx = 1;
                        foreach (var consent in consentGroup.ConsentList)
                        {
                            string consentText = isThaiLanguage ? consent?.ConsentTextTH : consent?.ConsentTextEN;
                            // Each consent becomes a checkbox row whose state is stored under its
                            // ConsentTypeCode.
                            AddConsenWithCheckBox(contentLayout, consentText, consent.ConsentTypeCode, $"Consent{groupIdx}_{consentIdx}");
                            consentIdx++;
                        }
                    }
                    groupIdx++;
                }
            }

            string footerTextStart = isThaiLanguage ? consentResult.ConsentFooterTH : consentResult.ConsentFooterEN;
            // Footer text goes into footerFrameLayout with no margin, separate from footerLayout
            // where the link, remark and version rows go.
            JHWPDPA.AddContentWithCustomTag(footerFrameLayout, footerTextStart, JHWPDPA.SpanFontType.ThongTerm, new Thickness(0, 0, 0, 0), "lblConsentFooter");

            string footerLinkText = isThaiLanguage ? consentResult.ConsentFooterLinkTH : consentResult.ConsentFooterLinkEN;
            // The footer link row is built and made visible only when its text is not blank.
            if (!string.IsNullOrWhiteSpace(footerLinkText))
            {
                string footerLinkUrl = isThaiLanguage ? consentResult.ConsentFooterLinkUrlTH : consentResult.ConsentFooterLinkUrlEN;
                TapGestureRecognizer spanGesture = new TapGestureRecognizer();
                // The URL is captured by the closure; OpenAsync is not awaited, so the tap handler
                // returns at once.
                spanGesture.Tapped += (sender, e) =>
                {
                    Launcher.OpenAsync(JHWPDPA.GetValidUri(footerLinkUrl));
                };
                // The parameter-object overload is used here because it also takes the tap gesture
                // for the link text.
                var contentWithCustomTagParam = new JHWPDPA.ContentWithCustomTagParam()
                {
                    ContentLayout = footerFrameLinkLayout,
                    ContentWithCustomTag = footerLinkText,
                    FontType = JHWPDPA.SpanFontType.ThongTerm,
                    LabelGroupMargin = new Thickness(0, 0, 0, 0),
                    AutomationIdPrefix = "lblConsentFooterLink",
                    SpanGesture = spanGesture,
                };
                JHWPDPA.AddContentWithCustomTag(contentWithCustomTagParam);
                footerFrameLinkLayout.IsVisible = true;
            }

            string caption = isThaiLanguage ? consentResult.LinkCaptionTH : consentResult.LinkCaptionEN;
            string linkUrl = isThaiLanguage ? consentResult.LinkUrlTH : consentResult.LinkUrlEN;
            // The link row is added even when the caption or URL is empty.
            AddConsentLinkOpenUrl(footerLayout, caption, linkUrl, "ConsentLink");

            if (consentResult.RemarkList != null)
            {
                var remarkIdx = 1;
                // Each remark adds a row that opens a modal page showing its header and body;
                // suffixes run ConsentRemark1, ConsentRemark2, and so on.
                foreach (var remarkList in consentResult.RemarkList)
                {
                    string caption2 = isThaiLanguage ? remarkList?.RemarkCaptionTH : remarkList?.RemarkCaptionEN;
                    string remarkHeader = isThaiLanguage ? remarkList?.RemarkHeaderTH : remarkList?.RemarkHeaderEN;
                    string remarkBody = isThaiLanguage ? remarkList?.RemarkBodyTH : remarkList?.RemarkBodyEN;
                    AddConsentLinkOpenRemark(footerLayout, caption2, remarkHeader, remarkBody, $"ConsentRemark{remarkIdx}");
                    remarkIdx++;
                }
            }
            string versionText = isThaiLanguage ? consentResult.VersionTH : consentResult.VersionEN;
            // Added last, so the version label sits below the link and remark rows in
            // footerLayout.
            AddConsentVersionLabel(versionText, IsCar4Cash);
        }

        protected override void OnAppearing()
        {
            // If the content already fits, for example content 600 high in a 700-high view,
            // scrolling can never reach the threshold, so the button is enabled at once.
            if (scrollView.ContentSize.Height <= scrollView.Height)
            {
                EnableButton();
            }
        }

        private void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url, string automationIdSuffix)
        {
            // The URL is resolved through GetValidUri each time the row is tapped.
            TapGestureRecognizer spanGesture = new TapGestureRecognizer();
            spanGesture.Tapped += (sender, e) =>
            {
                Launcher.OpenAsync(JHWPDPA.GetValidUri(url));
            };
            AddConsentLink(layout, caption, spanGesture, automationIdSuffix);
        }

        private void AddConsentLinkOpenRemark(StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
        {
            TapGestureRecognizer spanGesture = new TapGestureRecognizer();
            spanGesture.Tapped += (sender, e) =>
            {
                // The modal push is not awaited; each tap pushes a new remark page.
                this.Navigation.PushModalAsync(new ZENDEREXConsentRemarkPage(remarkHeader, remarkBody));
            };
            AddConsentLink(layout, caption, spanGesture, automationIdSuffix);
        }

        /// <summary>
        /// Builds one horizontal row of caption and arrow image; both get the same recognizer, so
        /// tapping either one fires the action.
        /// </summary>
        private void AddConsentLink(StackLayout layout, string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
        {
            StackLayout StackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 7, 20, 0),
                Spacing = 0,
            };
            Label label = new CustomLabel()
            {
                Text = caption,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-ConsentLink"],
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = $"lbl{automationIdSuffix}",
            };
            label.GestureRecognizers.Add(gestureRecognizer);

            Image image = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(4, 0, 0, 0),
                AutomationId = $"img{automationIdSuffix}",
            };
            image.GestureRecognizers.Add(gestureRecognizer);

            StackLayout.Children.Add(label);
            StackLayout.Children.Add(image);
            layout.Children.Add(StackLayout);
        }

        private void AddConsenWithCheckBox(StackLayout layout, string textWithCustomTag, string consentTypeCode, string automationIdSuffix)
        {
            // Two columns: a fixed 50-unit column for the checkbox and a star column that gives
            // the label the remaining width.
            Grid Grid = new Grid()
            {
                RowDefinitions =
                    {
                        new RowDefinition{ Height = GridLength.Auto },
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = 50 },
                        new ColumnDefinition{ Width = GridLength.Star }
                    },
                RowSpacing = 0,
                ColumnSpacing = 0,
            };
            SyrorelCheckBox SyrorelCheckBox = new SyrorelCheckBox
            {
                Margin = new Thickness(0, 2, 20, 0),
                ImageAutomationId = $"chk{automationIdSuffix}"
            };
            // Registers the checked handler and the initial false value before the row is shown.
            InitializeConsentCheckedEventAndConsentValue(consentTypeCode, SyrorelCheckBox);

            Label Label = new Label()
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-Consent"],
                Text = textWithCustomTag,
                Margin = new Thickness(0, 15, 20, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                AutomationId = $"lbl{automationIdSuffix}"
            };
            // Only the label is given a column; the checkbox stays in column 0 by default.
            Grid.SetColumn(Label, 1);

            Grid.Children.Add(SyrorelCheckBox);
            Grid.Children.Add(Label);

            // Stored so ScrollToCheckbox can find this row by its consent code.
            InitializeConsentGridAndConsentValue(consentTypeCode, Grid);
            layout.Children.Add(Grid);
        }

        private void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode, SyrorelCheckBox checkBox)
        {
            // Each Checked event copies the box's current IsChecked into the dictionary, so
            // unchecking records false again.
            checkBox.Checked += (sender, e) =>
            {
                if (checkBox.IsChecked)
                {
                    this.allConsentValue[consentTypeCode] = true;
                }
                else
                {
                    this.allConsentValue[consentTypeCode] = false;
                }
            };
            allConsentValue[consentTypeCode] = false;
        }

        private void AddConsentVersionLabel(string versionText, Boolean IsCar4Cash = false)
        {
            string version = "";
            // Car4Cash uses a fixed Thai prefix; other cases use the localized resource, and the
            // label reads prefix, space, version text.
            if (IsCar4Cash)
            {
                version = "เวอร์ชั่น";
            } else {
                version = JHWResources.version;
            }

            Label Label = new Label()
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WarmGrayColor"],
                Text = $"{version} {versionText}",
                AutomationId = "lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Margin = new Thickness(0, 22, 0, 0),
            };
            footerLayout.Children.Add(Label);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ScrollView scrollView = sender as ScrollView;
                // Example: content 1500 high in a 700-high view gives maxScrollY 800, so the
                // button enables once ScrollY reaches 780.
                var maxScrollY = scrollView.ContentSize.Height - scrollView.Height; //<- zero based max scroll position
                var lowestDisableScrollPoint = 20; //<- threshold is at x from the bottom of the scrolling content
                if (maxScrollY - lowestDisableScrollPoint <= e.ScrollY)
                {
                    EnableButton();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enabling is one-way; nothing on this page turns the flag back off.
        /// </summary>
        private void EnableButton()
        {
            this.IsButtonEnabled = true;
            OnPropertyChanged("IsButtonEnabled");
        }

        private void OnBackButtonPressed(object sender, EventArgs e)
        {
            // The callback decides what happens on back; the page does not navigate by itself.
            callback.OnBackClicked(this);
            return;
        }

        private void OnAgreeClicked(object sender, EventArgs e)
        {
            // Passes the live dictionary and list, not copies, so later checkbox changes show
            // through to any reference the callback keeps.
            callback.OnAgreeClicked(this, allConsentValue, requireConsent);
        }

        private void InitializeConsentGridAndConsentValue(string consentTypeCode, Grid grid)
        {
            // Overwrites any earlier grid for the same code.
            this.allConsentGrid[consentTypeCode] = grid;
        }

        public bool ScrollToCheckbox(string consentType)
        {
            // IsScroll is decided before the queued main-thread action runs, so the returned
            // value tells whether a scroll was queued.
            // Only scrolls to consents that exist and are still unchecked.
            bool IsScroll = allConsentValue.ContainsKey(consentType) && !allConsentValue[consentType];
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IsScroll)
                {
                    await Task.Delay(10);
                    // Both dictionaries receive the same codes when a row is built, so when
                    // IsScroll is true the grid lookup finds the key.
                    await scrollView.ScrollToAsync(allConsentGrid[consentType], ScrollToPosition.Center, true);
                }
            });
            return IsScroll;
        }
    }
}
