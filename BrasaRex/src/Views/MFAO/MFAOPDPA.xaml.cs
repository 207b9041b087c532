/*
 * Builds a consent page at runtime from ConsentResult, choosing Thai or English text for each
 * field by the language read once at construction. On first appearance, Loading posts MainLoadForm
 * to the main thread, which adds headers, consent checkboxes, footer links, remarks and a version
 * label, and then binds the page to itself. The enable flag turns on once the user scrolls near
 * the bottom or the content fits without scrolling. Each checkbox writes "Y" or "N" into a
 * dictionary keyed by consent type code. OK turns that dictionary into a save request and, on
 * success, pushes the personal-info page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOPDPA : ContentPage
    {
        /// <summary>
        /// Starts false and is set only by EnableButton, so once on it stays on for the life of the
        /// page.
        /// </summary>
        public bool IsButtonEnabled { get; set; }
        public CustInfoBusEntity CustInfo;
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        public AccountList AccountList;
        public MasterDataList LOVData;
        public ResultEntity statusTransactionState;
        public MFAOConsentResultEntity ConsentResult;
        /// <summary>
        /// True until the form has been built on the main thread, so the form is built only once
        /// even if the page appears again.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        public MFAOConsentRequestSaveEntity consentRequest = new MFAOConsentRequestSaveEntity();
        public List<MFAOConsentActionEntity> listConsentAction = new List<MFAOConsentActionEntity>();
        /// <summary>
        /// One entry per consent type code, filled with "N" as each checkbox is created. If two
        /// checkboxes share a code, they share one entry and the last change from either wins.
        /// </summary>
        private readonly IDictionary<string, string> allConsentValue = new Dictionary<string, string>();
        /// <summary>
        /// Read once when the page is constructed, so a later language change does not re-localize
        /// this page.
        /// </summary>
        private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";

        /// <summary>
        /// Stores the entities for later steps. ConsentResult is dereferenced without a null check
        /// in MainLoadForm, and CustInfo is dereferenced without one when OK is pressed.
        /// </summary>
        public MFAOPDPA(CustInfoBusEntity CustInfo, MFAOInfoEntity MFAOInfo, MasterDataList LOVData,
            AccountList AccountList, MFAOConsentResultEntity ConsentResult)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.AccountList = AccountList;
            this.ConsentResult = ConsentResult;
        }

        #region LifeCycle
        /// <summary>
        /// On later appearances the form already exists, so the fit check can run here. On the
        /// first appearance the form is not built yet, so that check is left to the ContentSize
        /// listener wired in Loading.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // If there is no scrollable then enable the button automatically
                if (!IsFirstLoad && scrollView.ContentSize.Height <= scrollView.Height) EnableButton();

                PrinoMex.Current.PostPageView("ApplyMfPDPAAccept", "ApplyMf");

                if (IsFirstLoad)
                {
                    // Fire-and-forget: OnAppearing returns before the form is built.
                    _ = Task.Run(Loading);
                }
            }
            catch (Exception)
            {
                // We don't want the UI error genarated here crash the system, so we not do anything here.
            }
        }

        /// <summary>
        /// Runs off the UI thread, but all view work inside is posted to the main thread, because
        /// the controls may only be touched there.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    // ContentSize changes as the added labels are laid out. Once the content is no
                    // taller than the viewport there is nothing to scroll, so the button is
                    // enabled.
                    scrollView.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == ScrollView.ContentSizeProperty.PropertyName &&
                            scrollView.ContentSize.Height <= scrollView.Height) EnableButton();
                    };

                    IsFirstLoad = false;
                    // The binding context is set after the form is built. The button's IsEnabled
                    // binding then reads IsButtonEnabled.
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Adds views in display order: header and body, then each group's header, body and
        /// checkboxes, then the footer text, optional footer link, main link, remarks and version.
        /// Suffixes are 1-based, so the second consent of the first group gets "Consent1_2", giving
        /// "chkConsent1_2" and "lblConsent1_2".
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                // Header
                var header = isThaiLanguage ? ConsentResult.ConsentHeaderTH : ConsentResult.ConsentHeaderEN;
                MFAOPDPAHelper.AddContentWithCustomTag(contentLayout, header, MFAOPDPAHelper.SpanFontType.Dalviro,
                    new Thickness(22, 14, 22, 7), "lblConsentHeader");
                // Body
                var bodyValue = isThaiLanguage ? ConsentResult.ConsentBodyTH : ConsentResult.ConsentBodyEN;
                MFAOPDPAHelper.AddContentWithCustomTag(contentLayout, bodyValue, MFAOPDPAHelper.SpanFontType.ThongTerm,
                    new Thickness(20, 7, 20, 7), "lblConsentBody");

                // Consent Groups
                if (ConsentResult.ConsentGroup != null)
                {
                    // Advances for every entry, null groups included, so numbers follow list
                    // position.
                    var groupNumber = 1;
                    foreach (var group in ConsentResult.ConsentGroup)
                    {
                        var groupHeader = isThaiLanguage ? group?.GroupHeaderTH : group?.GroupHeaderEN;
                        MFAOPDPAHelper.AddContentWithCustomTag(contentLayout, groupHeader, MFAOPDPAHelper.SpanFontType.ThongTerm,
                            new Thickness(20, 7, 20, 7), $"lblConsentGroupHeader{groupNumber}");

                        var groupBody = isThaiLanguage ? group?.GroupBodyTH : group?.GroupBodyEN;
                        MFAOPDPAHelper.AddContentWithCustomTag(contentLayout, groupBody, MFAOPDPAHelper.SpanFontType.ThongTerm,
                            new Thickness(20, 7, 20, 7), $"lblConsentGroupBody{groupNumber}");

                        if (group?.ConsentList != null)
                        {
                            var consentNumber = 1;
                            foreach (var consent in group.ConsentList)
                            {
                                var consentValue = isThaiLanguage ? consent?.ConsentTextTH : consent?.ConsentTextEN;
                                // A null consent adds no checkbox but still advances the counter:
                                // for [null, c], c gets suffix "_2".
                                if (consent != null)
                                AddConsenWithCheckBox(contentLayout, consentValue, consent.ConsentTypeCode,
                                    $"Consent{groupNumber}_{consentNumber}");
                                ++consentNumber;
                            }
                        }
                        ++groupNumber;
                    }
                }

                // Footer Frame
                // Footer
                var footer = isThaiLanguage ? ConsentResult.ConsentFooterTH : ConsentResult.ConsentFooterEN;
                MFAOPDPAHelper.AddContentWithCustomTag(footerFrameLayout, footer, MFAOPDPAHelper.SpanFontType.ThongTerm,
                    new Thickness(0, 0, 0, 0), "lblConsentFooter");

                // Footer Link
                var footerLinkUrl = isThaiLanguage ? ConsentResult.ConsentFooterLinkUrlTH : ConsentResult.ConsentFooterLinkUrlEN;
                // The footer link row is shown only when the chosen URL is not blank. The same
                // text is both the label and the target.
                if (!string.IsNullOrWhiteSpace(footerLinkUrl))
                {
                    var footerLinkUrlGesture = new TapGestureRecognizer();
                    footerLinkUrlGesture.Tapped += (sender, e) =>
                    {
                        _ = Launcher.OpenAsync(MFAOPDPAHelper.GetValidUri(footerLinkUrl));
                    };
                    MFAOPDPAHelper.AddContentWithCustomTag(new MFAOPDPAHelper.ContentWithCustomTagParam
                    {
                        ContentLayout = footerFrameLinkLayout,
                        ContentWithCustomTag = footerLinkUrl,
                        FontType = MFAOPDPAHelper.SpanFontType.ThongTerm,
                        LabelGroupMargin = new Thickness(0, 0, 0, 0),
                        AutomationIdPrefix = "lblConsentFooterLink",
                        SpanGesture = footerLinkUrlGesture
                    });
                    footerFrameLinkLayout.IsVisible = true;
                }

                // Footer Link Open Url
                var linkCaption = isThaiLanguage ? ConsentResult.LinkCaptionTH : ConsentResult.LinkCaptionEN;
                var linkUrl = isThaiLanguage ? ConsentResult.LinkUrlTH : ConsentResult.LinkUrlEN;
                // Added without a blank check, unlike the footer link above.
                AddConsentLinkOpenUrl(footerLayout, linkCaption, linkUrl, "ConsentLink");

                // Footer Link Open Remark
                var remarkNumber = 1;
                // A null RemarkList adds no remark links. Each remark becomes a link that opens
                // its header and body in a modal page.
                ConsentResult.RemarkList?.ForEach((MFAOConsentRemarkEntity remark) =>
                {
                    var remarkCaption = isThaiLanguage ? remark?.RemarkCaptionTH : remark?.RemarkCaptionEN;
                    var remarkTitle = isThaiLanguage ? remark?.RemarkHeaderTH : remark?.RemarkHeaderEN;
                    var remarkBody = isThaiLanguage ? remark?.RemarkBodyTH : remark?.RemarkBodyEN;
                    AddConsentLinkOpenRemark(footerLayout, remarkCaption, remarkTitle, remarkBody,
                        $"ConsentRemark{remarkNumber}");
                    ++remarkNumber;
                });

                // Version
                var version = isThaiLanguage ? "เวอร์ชั่น " + ConsentResult.VersionTH :
                    "version " + ConsentResult.VersionEN;
                MFAOPDPAHelper.AddConsentVersionLabel(footerLayout, version);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Tapping opens the URL through GetValidUri in the system launcher. The call is not
        /// awaited.
        /// </summary>
        private void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url,
            string automationIdSuffix)
        {
            var consentTapGesture = new TapGestureRecognizer();
            consentTapGesture.Tapped += (sender, e) =>
            {
                _ = Launcher.OpenAsync(MFAOPDPAHelper.GetValidUri(url));
            };
            AddConsentLink(layout, caption, consentTapGesture, automationIdSuffix);
        }

        /// <summary>
        /// Header and body are captured by the tap handler, so each link opens its own remark.
        /// </summary>
        private void AddConsentLinkOpenRemark(StackLayout layout, string caption, string remarkHeader,
            string remarkBody, string automationIdSuffix)
        {
            var consentTapGesture = new TapGestureRecognizer();
            consentTapGesture.Tapped += (sender, e) =>
            {
                _ = Navigation.PushModalAsync(new MFAOPDPARemarkPage(remarkHeader, remarkBody));
            };
            AddConsentLink(layout, caption, consentTapGesture, automationIdSuffix);
        }

        /// <summary>
        /// A horizontal row of caption and arrow image. The same recognizer is attached to both, so
        /// tapping either one fires the same action. Ids are "lbl" and "img" plus the suffix.
        /// </summary>
        private void AddConsentLink(StackLayout layout, string caption, IGestureRecognizer
            gestureRecognizer, string automationIdSuffix)
        {
            var linkLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 7, 20, 0),
                Spacing = 0
            };

            var linkLabel = new CustomLabel
            {
                Text = caption,
                Style = (Style)Application.Current.Resources["Style-Label-MFAO-ConsentLink"],
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = "lbl" + automationIdSuffix
            };
            linkLabel.GestureRecognizers.Add(gestureRecognizer);

            var linkImage = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(5, 0, 0, 0),
                AutomationId = "img" + automationIdSuffix
            };
            linkImage.GestureRecognizers.Add(gestureRecognizer);

            linkLayout.Children.Add(linkLabel);
            linkLayout.Children.Add(linkImage);

            layout.Children.Add(linkLayout);
        }

        private void AddConsenWithCheckBox(StackLayout layout, string text, string consentTypeCode,
            string automationIdSuffix)
        {
            // One auto-height row: a fixed 50-unit column for the checkbox and a star column that
            // gives the text the remaining width.
            var stackLayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            var checkBoxCheckBox = new SyrorelCheckBox
            {
                Margin = new Thickness(0, -2, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = "chk" + automationIdSuffix
            };
            // Registers the dictionary entry and the change handler before the checkbox is added
            // to the layout.
            InitializeConsentCheckedEventAndConsentValue(consentTypeCode, checkBoxCheckBox);

            var checkBoxText = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MFAO-Consent"],
                Text = text,
                Margin = new Thickness(0, 10, 20, 2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lbl" + automationIdSuffix
            };
            // The checkbox has no column set, so it stays in column 0.
            Grid.SetColumn(checkBoxText, 1);

            stackLayout.Children.Add(checkBoxCheckBox);
            stackLayout.Children.Add(checkBoxText);
            layout.Children.Add(stackLayout);
        }

        /// <summary>
        /// Each Checked event rewrites the entry from IsChecked, so the dictionary always holds the
        /// checkbox's current state rather than a toggle count.
        /// </summary>
        private void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode,
            SyrorelCheckBox checkBox)
        {
            checkBox.Checked += (sender, e) =>
            {
                if (checkBox.IsChecked)
                    allConsentValue[consentTypeCode] = "Y";
                else
                    allConsentValue[consentTypeCode] = "N";
            };
            // Seeds "N" so a consent the user never touches is still sent, as declined.
            allConsentValue[consentTypeCode] = "N";
        }
        #endregion

        #region UserInput
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            this.PopPage();
        }

        /// <summary>
        /// The whole submit runs inside TaskUtils.SafeMutipleClickAction, with a waiting sign shown
        /// until a result path finishes.
        /// </summary>
        private void OkButton_Clicked(object sender, EventArgs e)
        {
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Rebuilt on every press so entries from an earlier attempt are not carried into
                // this request.
                consentRequest = new MFAOConsentRequestSaveEntity();
                listConsentAction = new List<MFAOConsentActionEntity>();

                // One action per consent type code, in dictionary enumeration order, carrying the
                // current "Y" or "N".
                foreach (var consentValue in allConsentValue)
                {
                    var consentAction = new MFAOConsentActionEntity();
                    consentAction.ConsentTypeCode = consentValue.Key;
                    consentAction.Action = consentValue.Value;
                    listConsentAction.Add(consentAction);
                }
                consentRequest.ConsentAction = listConsentAction;

                consentRequest.CustId = CustInfo.CustomerID;
                consentRequest.CitizenId = CustInfo.CitizenID;
                // Local time with its UTC offset; the zzz specifier yields a form like "+07:00".
                consentRequest.ActionDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");

                ResultEntity result = await PrinoMex.Current.Connection.SaveTempRegisterConsent(consentRequest);

                // Three outcomes: a null or error result shows an error dialog, a false Result
                // shows the unexpected-error popup, and only a true Result moves on to
                // MFAOInfo1Personal with the same entities.
                if (result == null || result.IsError())
                    await this.SafeShowErrorDialog(result);
                else if (!result.Result)
                    await ErrorUtils.PopupUnexcpectedError(this, result);
                else
                    await NavigationUtils.PushPageWithoutTabBar(
                    this,
                    new MFAOInfo1Personal(CustInfo, MFAOInfo, LOVData, AccountList));
                // Runs after whichever branch completed, so the sign is removed on all three
                // paths.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            );
        }

        /// <summary>
        /// Enables the button when the scroll position comes within 20 units of the bottom.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scrollView = sender as ScrollView;
                // deltaY is the maximum scroll offset. For content 1500 high in a 600 viewport,
                // deltaY is 900, so any ScrollY of 880 or more enables the button.
                double deltaY = scrollView.ContentSize.Height - scrollView.Height;
                double offsetToTrigger = 20;
                if (deltaY - offsetToTrigger <= e.ScrollY)
                {
                    EnableButton();
                }
            }
            catch (Exception)
            {
                // We don't want the UI error genarated here crash the system, so we not do anything here.
            }
        }

        /// <summary>
        /// IsButtonEnabled is a plain auto-property, so the change notification is raised here by
        /// hand so that the binding picks up the new value. Calling this again leaves the flag at
        /// true.
        /// </summary>
        private void EnableButton()
        {
            IsButtonEnabled = true;
            OnPropertyChanged("IsButtonEnabled");
        }
        #endregion
    }
}
