/*
 * Builds a PDPA consent screen from a ConsentResultEntity and records which consents the user
 * accepts. InitializeContent renders the header, body, each group with one check box per consent,
 * the footer, an optional footer link, a URL link, remark links and a version label. Each check
 * box registers its consent type code in allConsentValue as false, and its Checked handler updates
 * that entry and calls CheckMandatory. CheckMandatory sets IsButtonEnabled to true only when codes
 * "103" and "104" are both true, and it also runs on appearing and on scrolling near the end. OK
 * saves every recorded value as "Y" or "N" and moves on according to the e-signature flow.
 */
using BrasaRex.DTO.PDPA;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDPAConsentPage : ContentPage
    {
        /// <summary>
        /// Bindable flag with no backing notification of its own; EnableButton and DisableButton
        /// raise PropertyChanged after setting it so bindings on this page refresh.
        /// </summary>
        public bool IsButtonEnabled { get; set; }

        /// <summary>
        /// Maps consent type code to accepted state. Entries are added as each check box is built,
        /// so it holds exactly the codes rendered; two consents sharing a code share one entry, and
        /// whichever check box changes last sets it.
        /// </summary>
        private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();

        public PDPAConsentPage(ConsentResultEntity consentResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs after InitializeComponent because the layouts it fills (contentLayout,
            // footerLayout and the footer frames) are XAML-named elements that exist only once the
            // component is initialised.
            InitializeContent(consentResult);
            BindingContext = this;
        }

        private void InitializeContent(ConsentResultEntity consentResult)
        {
            // With no result nothing is rendered, allConsentValue stays empty and CheckMandatory
            // keeps the button disabled.
            if (consentResult is null)
            {
                return;
            }

            PDPAHelper.AddContentWithCustomTag(contentLayout,
                consentResult.ConsentHeader, PDPAHelper.SpanFontType.Dalviro,
                new Thickness(22, 14, 22, 7), "lblConsentHeader");

            PDPAHelper.AddContentWithCustomTag(contentLayout,
                consentResult.ConsentBody, PDPAHelper.SpanFontType.ThongTerm,
                new Thickness(20, 7, 20, 7), "lblConsentBody");
            if (!(consentResult.ConsentGroup is null))
            {
                // Group and consent counters start at 1 and build automation ids such as
                // "Consent2_1" for the first consent of the second group, which the Checked
                // handler later splits to choose an analytics tag.
                var groupNumber = 1;
                foreach (var group in consentResult.ConsentGroup)
                {
                    PDPAHelper.AddContentWithCustomTag(contentLayout,
                        group?.GroupHeader, PDPAHelper.SpanFontType.ThongTerm,
                        new Thickness(20, 7, 20, 7), $"lblConsentGroupHeader{groupNumber}");

                    PDPAHelper.AddContentWithCustomTag(contentLayout,
                        group?.GroupBody, PDPAHelper.SpanFontType.ThongTerm,
                        new Thickness(20, 7, 20, 7), $"lblConsentGroupBody{groupNumber}");

                    if (!(group.ConsentList is null))
                    {
                        var consentNumber = 1;
                        foreach (var consent in group.ConsentList)
                        {
                            AddConsenWithCheckBox(contentLayout,
                                consent?.ConsentText, consent.ConsentTypeCode, $"Consent{groupNumber}_{consentNumber}");
                            consentNumber++;
                        }
                    }
                    groupNumber++;
                }
            }

            PDPAHelper.AddContentWithCustomTag(footerFrameLayout,
                consentResult.ConsentFooter, PDPAHelper.SpanFontType.ThongTerm,
                new Thickness(0, 0, 0, 0), "lblConsentFooter");

            // The link row is hidden unless there is caption text; the caption comes from
            // ConsentFooterLink, while the tap opens the separate ConsentFooterLinkUrl.
            if (!string.IsNullOrWhiteSpace(consentResult.ConsentFooterLink))
            {
                var footerLinkGesture = new TapGestureRecognizer();
                footerLinkGesture.Tapped += (sender, e) =>
                {
                    Launcher.OpenAsync(PDPAHelper.GetValidUri(consentResult.ConsentFooterLinkUrl));
                };
                PDPAHelper.AddContentWithCustomTag(
                    new PDPAHelper.ContentWithCustomTagParam()
                    {
                        ContentLayout = footerFrameLinkLayout,
                        ContentWithCustomTag = consentResult.ConsentFooterLink,
                        FontType = PDPAHelper.SpanFontType.ThongTerm,
                        LabelGroupMargin = new Thickness(0, 0, 0, 0),
                        AutomationIdPrefix = "lblConsentFooterLink",
                        SpanGesture = footerLinkGesture
                    }
                );
                footerFrameLinkLayout.IsVisible = true;
            }

            AddConsentLinkOpenUrl(footerLayout,
                consentResult.LinkCaption, consentResult.LinkUrl, "ConsentLink");

            // The lambda captures remarkNumber, so each remark gets the next suffix:
            // "ConsentRemark1", "ConsentRemark2" and so on, in list order.
            var remarkNumber = 1;
            consentResult.RemarkList?.ForEach(remark =>
            {
                AddConsentLinkOpenRemark(footerLayout,
                    remark?.RemarkCaption, remark?.RemarkHeader, remark?.RemarkBody, $"ConsentRemark{remarkNumber}");
                remarkNumber++;
            });
            // Added last, so the version label sits below the URL link and all remark links in
            // footerLayout.
            PDPAHelper.AddConsentVersionLabel(footerLayout, consentResult.Version);
        }

        protected override void OnAppearing()
        {
            Title = "PDPA";
            // Posts a page-view analytics tag each time the page appears, not only on first
            // display.
            IFinHelper.TagPostPageView(this);
            // When the content fits without scrolling, Scrolled may never fire. In that case the
            // mandatory consents are checked here directly.
            if (scrollView.ContentSize.Height <= scrollView.Height)
            {
                CheckMandatory();
            }
        }

        /// <summary>
        /// Wraps a URL in a tap gesture; the URL goes through PDPAHelper.GetValidUri only when the
        /// link is tapped, not when the page is built.
        /// </summary>
        private void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url, string automationIdSuffix)
        {
            var openUrlGesture = new TapGestureRecognizer();
            openUrlGesture.Tapped += (sender, e) =>
            {
                Launcher.OpenAsync(PDPAHelper.GetValidUri(url));
            };
            AddConsentLink(layout, caption, openUrlGesture, automationIdSuffix);
        }

        /// <summary>
        /// Header and body are captured by the gesture and passed to a new ConsentRemarkPage shown
        /// modally on every tap.
        /// </summary>
        private void AddConsentLinkOpenRemark(StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
        {
            var openUrlGesture = new TapGestureRecognizer();
            openUrlGesture.Tapped += (sender, e) =>
            {
                Navigation.PushModalAsync(new ConsentRemarkPage(remarkHeader, remarkBody));
            };
            AddConsentLink(layout, caption, openUrlGesture, automationIdSuffix);
        }

        /// <summary>
        /// Builds one horizontal row holding a caption label and a right-arrow image, with
        /// automation ids "lbl" and "img" plus the suffix.
        /// </summary>
        private void AddConsentLink(StackLayout layout,
            string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
        {
            var linkLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 7, 20, 0),
                Spacing = 0
            };
            var linkLabel = new CustomLabel
            {
                Text = caption,
                Style = (Style)Application.Current.Resources["Style-Label-ConsentLink"],
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = $"lbl{automationIdSuffix}"
            };
            linkLabel.GestureRecognizers.Add(gestureRecognizer);

            var arrowImage = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(5, 0, 0, 0),
                AutomationId = $"img{automationIdSuffix}"
            };
            // The same recognizer instance is attached to both label and arrow, so a tap on either
            // one runs the same action.
            arrowImage.GestureRecognizers.Add(gestureRecognizer);

            linkLayout.Children.Add(linkLabel);
            linkLayout.Children.Add(arrowImage);
            layout.Children.Add(linkLayout);
        }

        private void AddConsenWithCheckBox(StackLayout layout, string text, string consentTypeCode, string automationIdSuffix)
        {
            // Two columns: a fixed 50-unit column for the check box (column 0 by default) and a
            // star column that lets the label take the remaining width and wrap.
            var consentLayout = new Grid()
            {
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            var consentCheckBox = new SyrorelCheckBox
            {
                Margin = new Thickness(0, -2, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = $"chk{automationIdSuffix}"
            };

            // Called before the label is built so the consent's code is in allConsentValue as soon
            // as its row exists.
            InitializeConsentCheckedEventAndConsentValue(consentTypeCode, consentCheckBox);

            var consentLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Consent"],
                Text = text,
                Margin = new Thickness(0, 10, 20, 2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = $"lbl{automationIdSuffix}"
            };
            Grid.SetColumn(consentLabel, 1);

            consentLayout.Children.Add(consentCheckBox);
            consentLayout.Children.Add(consentLabel);
            layout.Children.Add(consentLayout);
        }

        /// <summary>
        /// Wires the check box to its consent code and seeds the code with false, so an untouched
        /// consent is still saved as "N".
        /// </summary>
        private void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode, SyrorelCheckBox checkBox)
        {
            checkBox.Checked += (sender, e) =>
            {
                string[] seperator = { "Consent" };
                // Splitting "chkConsent1_2" on "Consent" with empty entries removed gives ["chk",
                // "1_2"], so aaa[1] is the group_consent position. Only the five positions listed
                // below post a tag; any other position posts nothing.
                var aaa = checkBox.ImageAutomationId.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                if (aaa.Length > 1)
                {
                    switch (aaa[1])
                    {
                        case "1_1":
                            // The tag value is always "Y" here and is posted whenever this handler
                            // runs, before IsChecked is read.
                            IFinHelper.TagPostElement("MKTING1.1", "Y");
                            break;
                        case "1_2":
                            IFinHelper.TagPostElement("MKTING1.2", "Y");
                            break;
                        case "2_1":
                            IFinHelper.TagPostElement("SERVICE2.1.1", "Y");
                            break;
                        case "2_2":
                            IFinHelper.TagPostElement("SERVICE2.1.2", "Y");
                            break;
                        case "3_1":
                            IFinHelper.TagPostElement("RESRCH2.2", "Y");
                            break;
                        default:
                            break;
                    }
                }
                if (checkBox.IsChecked)
                {
                    allConsentValue[consentTypeCode] = true;
                }
                else
                {
                    allConsentValue[consentTypeCode] = false;
                }
                // Re-evaluated on every toggle, so unchecking either required code disables the
                // button again immediately.
                CheckMandatory();
            };
            // Seeding false also makes CheckMandatory treat a rendered but unchecked code as not
            // accepted rather than absent.
            allConsentValue[consentTypeCode] = false;
        }

        /// <summary>
        /// Shows a waiting sign, then navigates back; the finally block removes the sign even when
        /// navigation throws.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The new-customer flow simply pops this page; other flows make sure the user
                // lands on ESignatureApplyLoanStepsPage.
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    await NavigationUtils.PopPage(this);
                }
                else
                {
                    bool isProcess = true;
                    if (isProcess && Navigation.NavigationStack.Count > 1)
                    {
                        isProcess = false;
                        // Pops when the page directly beneath this one is already the steps page;
                        // otherwise a fresh steps page is pushed and the stack rearranged by
                        // PushAndRemoveNavigationStack.
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureApplyLoanStepsPage)
                        {
                            await NavigationUtils.PopPage(this);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureApplyLoanStepsPage());
                        }
                    }
                    // Reached with isProcess still true only when this page is alone on the stack,
                    // so a steps page is pushed instead of popping.
                    if (isProcess)
                    {
                        isProcess = false;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureApplyLoanStepsPage());
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                TaskUtils.SafeMutipleClickAction(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // Collects one ConsentActionEntity per entry in allConsentValue, each carrying
                    // its code and "Y" or "N"; codes never rendered are not included.
                    var saveConsent = new SaveConsentEntity();
                    // Uses the device's current culture for the date format, since ToString takes
                    // no format or culture.
                    saveConsent.ActionDateTime = DateTime.Now.ToString();
                    saveConsent.ConsentAction = new List<ConsentActionEntity>();
                    foreach (var consentValue in allConsentValue)
                    {
                        saveConsent.ConsentAction.Add(new ConsentActionEntity()
                        {
                            ConsentTypeCode = consentValue.Key,
                            Action = ToConsentActionString(consentValue.Value),
                        });
                    }

                    // The consent result is stored on the shared draft model first, and the whole
                    // PDPA draft is then written to SQLite.
                    IFinSaveDraftModel.Instance.PDPASavaData.SaveConsentSaveData = saveConsent;

                    PDPAHelper.SavePDPAorPrivacyNoticeToSQLiteD(IFinSaveDraftModel.Instance.PDPASavaData);

                    switch (IFinModel.Instance.EsigFlow)
                    {
                        case ESignatureFlow.NewCustomer:
                            await NavigationUtils.PushPageWithoutTabBar(this, new TermPage());
                            break;
                        case ESignatureFlow.ExistingCustomer:
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureTermPage());
                            break;
                        // Any other flow value leaves the page where it is after saving, and only
                        // the waiting sign is removed.
                        default:
                            break;
                    }

                    // Runs after the push completes, or straight after saving when no flow case
                    // matches.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            {

            }
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scrollViewSender = sender as ScrollView;
                // Remaining scroll range; with content 1200 high in an 800-high view it is 400, so
                // CheckMandatory runs once ScrollY reaches 380.
                var distanceToEnd = scrollViewSender.ContentSize.Height - scrollViewSender.Height;
                var distanceConfig = 20;
                // The 20-unit margin lets the check run slightly before the very bottom. It only
                // re-evaluates the required codes and does not enable the button on its own.
                if (distanceToEnd - distanceConfig <= e.ScrollY)
                {
                    CheckMandatory();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void EnableButton()
        {
            IsButtonEnabled = true;
            OnPropertyChanged("IsButtonEnabled");
        }

        private void DisableButton()
        {
            IsButtonEnabled = false;
            OnPropertyChanged("IsButtonEnabled");
        }

        /// <summary>
        /// The last matching entry wins for each code, and a missing "103" or "104" counts as not
        /// accepted.
        /// </summary>
        private void CheckMandatory()
        {
            var acceptMarketingChannel = false;
            var acceptMarketingProduct = false;

            foreach (var consentValue in allConsentValue)
            {
                if (consentValue.Key == "103")
                {
                    acceptMarketingChannel = consentValue.Value;
                }

                if (consentValue.Key == "104")
                {
                    acceptMarketingProduct = consentValue.Value;
                }
            }

            if (acceptMarketingChannel && acceptMarketingProduct)
            {
                EnableButton();
            }
            else
            {
                DisableButton();
            }
        }

        /// <summary>
        /// Maps accepted to "Y" and not accepted to "N", the action strings written into each saved
        /// ConsentActionEntity.
        /// </summary>
        internal static String ToConsentActionString(Boolean isAcceptedConsent)
        {
            if (!isAcceptedConsent)
            {
                return "N";
            }
            else
            {
                return "Y";
            }
        }
    }
}
