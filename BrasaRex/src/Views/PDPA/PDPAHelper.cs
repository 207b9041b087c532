/*
 * Turns strings written in a small tag markup into Xamarin.Forms labels made of styled spans, and
 * builds the widgets of the consent screens (checkbox rows, tappable links, a version label)
 * around them. Markup flows from SimplifyTag, which rewrites indent and newline tags as plain
 * text, to BuildTextTokenList, which splits off the remaining tags and keeps a stack of open ones.
 * CreateLabelListWithCustomTag then groups the tokens into one label per run of equal alignment,
 * and CreateLabel turns each group into spans. The other helpers wrap circuit-breaker checks,
 * navigation to the register-consent, register and unlock pages, and conversion of consent flags
 * to Y/N entities. The only shared state is the static privacy-notice version config, fetched
 * lazily and reused while it stays valid.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Register;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Register;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.PDPA
{
    /// <summary>
    /// Static-only helper; the private constructor below keeps it from being instantiated.
    /// </summary>
    public class PDPAHelper
    {
        private PDPAHelper() { }

        /// <summary>
        /// Number of spaces placed after the newline that replaces each opening indent tag, so
        /// "&lt;p&gt;Hi" becomes a newline, five spaces, then "Hi".
        /// </summary>
        private const int indentTotalSpace = 5;
        private const string OpeningIndentTagPattern = "<p>";
        private const string ClosingIndentTagPattern = "<\\/p>";
        private const string NewlineTagPattern = "<n>";
        /// <summary>
        /// The optional \s allows one space before '=', and the lazy .+? stops at the first '&gt;',
        /// so in "&lt;size=20&gt;text&gt;" only "&lt;size=20&gt;" is taken as the tag.
        /// </summary>
        private const string OpeningSizeTagPattern = "<size\\s?=.+?>";
        /// <summary>
        /// Same match as the plain size pattern, with a capture group that FindValueFromTag reads
        /// to get the value after '='.
        /// </summary>
        private const string OpeningSizeTagWithCaptureGroupPattern = "<size\\s?=(.+?)>";
        private const string ClosingSizeTagPattern = "<\\/size>";
        private const string OpeningBoldTagPattern = "<b>";
        private const string ClosingBoldTagPattern = "<\\/b>";
        private const string OpeningMiddleTagPattern = "<middle>";
        private const string ClosingMiddleTagPattern = "<\\/middle>";
        private const string OpeningColorTagPattern = "<color\\s?=.+?>";
        private const string ClosingColorTagPattern = "<\\/color>";
        /// <summary>
        /// Capture-group twin of the colour pattern, used only when pushing a colour tag so its
        /// value can be stored on the stack.
        /// </summary>
        private const string OpeningColorTagWithCaptureGroupPattern = "<color\\s?=(.+?)>";
        /// <summary>
        /// Cache for the server config read by ShouldShowPrivacyNoticeOnCurrentAppVersion; it is
        /// private and static, so it lives for the process and is refetched only while
        /// IsPrivacyNoticeVersionConfigInvalid reports it unusable.
        /// </summary>
        private static SystemConfigEntity privacyNoticeVersionConfig = null;

        /// <summary>
        /// Adds the content with custom tag.
        /// </summary>
        public static void AddContentWithCustomTag(StackLayout contentLayout, string contentWithCustomTag, SpanFontType fontType, Thickness labelGroupMargin, string automationIdPrefix = "", double? lineHeight = null)
        {
            // Packs the arguments into the parameter object; SpanGesture is left unset, so labels
            // built through this overload carry no span gestures.
            AddContentWithCustomTag(new ContentWithCustomTagParam()
            { ContentLayout = contentLayout, ContentWithCustomTag = contentWithCustomTag, FontType = fontType, LabelGroupMargin = labelGroupMargin, AutomationIdPrefix = automationIdPrefix, LineHeight = lineHeight });
        }

        /// <summary>
        /// Adds the content with custom tag.
        /// </summary>
        public static void AddContentWithCustomTag(ContentWithCustomTagParam param)
        {
            // Null, empty or whitespace-only content adds nothing to the layout.
            if (string.IsNullOrWhiteSpace(param.ContentWithCustomTag))
            {
                return;
            }

            // Each label keeps the group's left and right margins but gets zero top and bottom, so
            // the labels stack tightly; the group's top and bottom are applied below to the first
            // and last label only.
            Thickness marginForSpecificLabel = new Thickness(param.LabelGroupMargin.Left, 0, param.LabelGroupMargin.Right, 0);
            List<Label> labelList = CreateLabelListWithCustomTag(param, marginForSpecificLabel);

            // Adjust layout for group
            var labelAtFirst = labelList.FirstOrDefault();
            // With a single label it is both first and last and gets both values: group margin
            // (20,10,20,5) gives (20,10,20,5); with three labels they become (20,10,20,0),
            // (20,0,20,0) and (20,0,20,5).
            if (labelAtFirst != null)
            {
                var oldMargin = labelAtFirst.Margin;
                var newTop = param.LabelGroupMargin.Top;
                labelAtFirst.Margin = new Thickness(oldMargin.Left, newTop, oldMargin.Right, oldMargin.Bottom);
            }

            var labelAtLast = labelList.LastOrDefault();
            if (labelAtLast != null)
            {
                var oldMargin = labelAtLast.Margin;
                var newBottom = param.LabelGroupMargin.Bottom;
                labelAtLast.Margin = new Thickness(oldMargin.Left, oldMargin.Top, oldMargin.Right, newBottom);
            }

            // Labels are appended after any children the layout already has, in token order.
            foreach (var eachLabel in labelList)
            {
                param.ContentLayout.Children.Add(eachLabel);
            }
        }

        /// <summary>
        /// Gets valid uri.
        /// </summary>
        public static Uri GetValidUri(string url)
        {
            // The input is trimmed before any parsing, so surrounding whitespace never decides
            // which attempt below succeeds.
            url = (url).GetValueOrDefault("").Trim();
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && !Uri.TryCreate(Uri.EscapeUriString(url), UriKind.Absolute, out uri)
                && !Uri.TryCreate("http://" + Uri.EscapeUriString(url), UriKind.Absolute, out uri)
                && !Uri.TryCreate("http://" + Uri.EscapeUriString(Regex.Replace(url, @"\s+", "")), UriKind.Absolute, out uri))
            {
                // Null means no form parsed; the tap handler in AddConsentLinkOpenUrl then opens
                // nothing.
                uri = null;
            }

            return uri;
        }

        /// <summary>
        /// Determines whether [is privacy notice enabled by circuit breaker].
        /// </summary>
        public static bool IsPrivacyNoticeEnabledByCircuitBreaker()
        {
            // Passes the result of PrinoMex.Current.isCircuitBreaker straight through with the
            // app's current main page; nothing is cached here, so each call runs the check again.
            return PrinoMex.Current.isCircuitBreaker("71", Application.Current.MainPage, false, "MENU");
        }

        /// <summary>
        /// Determines whether [is consent enabled by circuit breaker].
        /// </summary>
        public static bool IsConsentEnabledByCircuitBreaker()
        {
            // Same pass-through as the privacy-notice check, with a different key and context
            // string.
            return PrinoMex.Current.isCircuitBreaker("CONSENT", Application.Current.MainPage, false, "BUTTON");
        }

        /// <summary>
        /// Determines whether [should show privacy notice on current application version]. <br/>
        /// (Privacy notice will be shown only if "current app version >= config from server").
        /// </summary>
        public static async Task<bool> ShouldShowPrivacyNoticeOnCurrentAppVersion()
        {
            // The server is asked only when the cache is null, an error response or has an empty
            // value; a valid cached config is reused on later calls.
            if (IsPrivacyNoticeVersionConfigInvalid())
            {
                // ConfigureAwait(false) lets the rest of the method continue off the UI thread,
                // which is fine because nothing below touches the UI.
                privacyNoticeVersionConfig = await PrinoMex.Current.Connection.GetConfigByConfigName("PDPA", "PRIVACY_APP_VERSION").ConfigureAwait(false);
            }

            // An invalid config or an unparsable server value yields false. Otherwise
            // System.Version compares component by component: server "2.5" with app "2.5.1" gives
            // true, app "2.4.9" gives false, and server "2.5.0" with app "2.5" gives false,
            // because a missing build number counts as lower than 0.
            return !IsPrivacyNoticeVersionConfigInvalid() && Version.TryParse(privacyNoticeVersionConfig.ConfigValue, out Version serverPrivacyNoticeVersion)
                && new Version(PrinoMex.Version) >= serverPrivacyNoticeVersion;
        }

        /// <summary>
        /// Tries the go to register consent page or register page. <br/>
        /// If consentResult is false or error, will stay still.
        /// </summary>
        public static async Task TryGoToRegisterConsentPageOrRegisterPage(Page currentPage)
        {
            // isError is not used here; after an error dialog or a pushed consent page the method
            // just returns, and only a skipped consent page leads on to the register page.
            var (isSkipConsentPage, isError) = await TryGoToRegisterConsentPage(currentPage);

            if (isSkipConsentPage)
            {
                await currentPage.SafePushAsync(NavigationUtils.InitializePage<RegisterPage, RegisterViewModel>(null, false, null));
            }
        }

        /// <summary>
        /// Animates the button tap.
        /// </summary>
        public static void AnimateButtonTap(View view)
        {
            if (view == null)
            {
                return;
            }

            // Opacity drops to 0.6 at once and fades back to 1 over 200 ms; FadeTo is not awaited,
            // so the method returns before the animation ends.
            view.Opacity = 0.6;
            view.FadeTo(1, 200);
        }

        /// <summary>
        /// Adds the consent version label.
        /// </summary>
        public static void AddConsentVersionLabel(StackLayout layout, string versionText, Thickness? labelMargin = null)
        {
            // Text is the localized "version" word, a space and versionText; the margin defaults
            // to 22 units on top when none is passed.
            Label lblVersion = new Label
            {
                Text = PDPAResources.version + " " + versionText,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = "lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = labelMargin ?? new Thickness(0, 22, 0, 0)
        };
            layout.Children.Add(lblVersion);
        }

        /// <summary>
        /// Goes to unlock pin setting page.
        /// </summary>
        public static async Task<bool> GoToUnlockPinSettingPage(ContentPage page)
        {
            // An exception thrown by the server call ends in the catch below, which reports false
            // without showing a dialog.
            try
            {
                // Captured by the lambda below; it stays true unless the response is missing or an
                // error, so a successful navigation returns true.
                bool isSuccess = true;
                //get info from server.
                var response = await PrinoMex.Current.Connection.CheckExistCasa((PrinoMex.Current.Connection.CustomerID).ToCustMD5());

                // Both the error dialog and the navigation run inside this single
                // TaskUtils.SafeInvoke call.
                await TaskUtils.SafeInvoke(async () =>
                {
                    if (response == null || response.IsError())
                    {
                        isSuccess = false;
                        ErrorUtils.ShowErrorDialog(page, response);
                    }
                    else
                    {
                        // Maps the response to a status: Result true gives 1, Result false with
                        // ResultID "-1" gives 2, any other ResultID gives 3. For example, Result
                        // false with ResultID "0" gives 3 and opens the BELNERIO unlock flow.
                        int CustomerStatus = response.Result ? 1 : (response.ResultID == "-1" ? 2 : 3);

                        if (CustomerStatus == 2)
                        {
                            await page.PushAndRemoveNavigationStack(new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack()), 1);
                        }
                        else if (CustomerStatus == 3)
                        {
                            await page.PushAndRemoveNavigationStack(new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack()), 1);
                        }
                        else
                        {
                            await page.PushAndRemoveNavigationStack(new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack()), 1);
                        }
                    }

                    // Runs on both the error and the success path, so the settings tab is selected
                    // either way.
                    NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.SettingsTab);
                });

                return isSuccess;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the consent link open URL.
        /// </summary>
        public static void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url, string automationIdSuffix)
        {
            // The same recognizer goes on both the caption label and the arrow image in
            // AddConsentLink, and the URL is validated at tap time rather than when the link is
            // built.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // When GetValidUri returns null, nothing is opened. The returned
                // task is not awaited.
                Uri uri = GetValidUri(url);
                if (uri != null)
                {
                    Launcher.OpenAsync(uri);
                }
            };

            AddConsentLink(layout, caption, tapGestureRecognizer, automationIdSuffix);
        }

        /// <summary>
        /// Adds the consent link open remark.
        /// </summary>
        public static void AddConsentLinkOpenRemark(Page page, StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // The modal push is not awaited, and each tap creates and pushes a new remark
                // page.
                page.Navigation.PushModalAsync(new ConsentRemarkPage(remarkHeader, remarkBody));
            };

            AddConsentLink(layout, caption, tapGestureRecognizer, automationIdSuffix);
        }

        /// <summary>
        /// Adds the consent with check box with custom tag.
        /// </summary>
        public static (SyrorelCheckBox consentCheckBox, Grid gridConsentCheckBox) AddConsentWithCheckBoxWithCustomTag(StackLayout layout, string text, string automationIdSuffix)
        {
            // One auto-height row: a fixed 50-unit column for the checkbox and a star column for
            // the text, with no spacing between them.
            Grid gridConsentCheckBox = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = 50 }, new ColumnDefinition { Width = GridLength.Star } },
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // The -2 top margin lifts the checkbox slightly relative to the text, whose first
            // label starts 13 units down.
            SyrorelCheckBox consentCheckBox = new SyrorelCheckBox
            {
                Margin = new Thickness(0, -2, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = "chk" + automationIdSuffix
            };

            StackLayout stackLblConsent = new StackLayout()
            {
                Spacing = 0
            };

            // Markup text in this font; each label gets left 0 and right 20, the first label gets
            // top 13 and the last bottom 2, matching the plain-label variant below.
            AddContentWithCustomTag(stackLblConsent, text, SpanFontType.ThongTerm, new Thickness(0, 13, 20, 2), "lbl" + automationIdSuffix);

            // Only the text is placed in column 1; the checkbox stays in the default column 0.
            Grid.SetColumn(stackLblConsent, 1);
            gridConsentCheckBox.Children.Add(consentCheckBox);
            gridConsentCheckBox.Children.Add(stackLblConsent);
            layout.Children.Add(gridConsentCheckBox);

            // Both are returned so callers can read or observe the checkbox and show, hide or move
            // the whole row.
            return (consentCheckBox, gridConsentCheckBox);
        }

        /// <summary>
        /// Plain-text variant of the row above; leftSpacing widens the first column and shifts the
        /// checkbox by the same amount, so leftSpacing 10 gives a 60-unit column whose checkbox
        /// starts at 10, still leaving it 50 units.
        /// </summary>
        public static (SyrorelCheckBox consentCheckBox, Grid gridConsentCheckBox) AddConsentWithCheckBox(StackLayout layout, string text, string automationIdSuffix, double leftSpacing = 0)
        {
            Grid gridConsentCheckBox = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = 50 + leftSpacing }, new ColumnDefinition { Width = GridLength.Star } },
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            SyrorelCheckBox consentCheckBox = new SyrorelCheckBox
            {
                Margin = new Thickness(leftSpacing, -2, 0, 0),
                CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                ImageAutomationId = "chk" + automationIdSuffix
            };

            Label lblConsent = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Consent"],
                Text = text,
                Margin = new Thickness(0, 13, 20, 2),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lbl" + automationIdSuffix
            };

            Grid.SetColumn(lblConsent, 1);
            gridConsentCheckBox.Children.Add(consentCheckBox);
            gridConsentCheckBox.Children.Add(lblConsent);
            layout.Children.Add(gridConsentCheckBox);

            return (consentCheckBox, gridConsentCheckBox);
        }

        /// <summary>
        /// Converts to consent list.
        /// </summary>
        public static List<ConsentEntity> ConvertToConsentList(IDictionary<string, bool> consentValues)
        {
            // Maps the accepted flag to the server's codes: true gives "Y", false gives "N".
            string ConvertToConsentValue(bool isAcceptedConsent)
            {
                return isAcceptedConsent ? "Y" : "N";
            }

            var resultList = new List<ConsentEntity>();

            // One entity per key in the dictionary's enumeration order; an empty dictionary gives
            // an empty list, and a null one makes the foreach throw NullReferenceException.
            foreach (var eachConsent in consentValues)
            {
                resultList.Add(new ConsentEntity()
                {
                    ConsentTypeCode = eachConsent.Key,
                    ConsentValue = ConvertToConsentValue(eachConsent.Value)
                });
            }

            return resultList;
        }

        /// <summary>
        /// Parameters for adding the content with custom tag.
        /// </summary>
		public class ContentWithCustomTagParam
        {
            /// <summary>
            /// Layout that receives the generated labels; it must be non-null when the content is
            /// not blank.
            /// </summary>
            public StackLayout ContentLayout { get; set; }
            public string ContentWithCustomTag { get; set; }
            public SpanFontType FontType { get; set; }
            public Thickness LabelGroupMargin { get; set; }
            /// <summary>
            /// Blank prefix gives every label an empty AutomationId; otherwise labels are numbered
            /// "prefix_1", "prefix_2" and so on.
            /// </summary>
            public string AutomationIdPrefix { get; set; } = "";
            /// <summary>
            /// When set, applied to every span; when null, spans keep their default line height.
            /// </summary>
            public double? LineHeight { get; set; }
            /// <summary>
            /// When set, this single recognizer instance is added to every span of every label
            /// built from the content.
            /// </summary>
            public IGestureRecognizer SpanGesture { get; set; }
        }

        /// <summary>
        /// Selects which pair of font families (regular and bold) SpanSetting resolves.
        /// </summary>
        public enum SpanFontType
        {
            Dalviro,
            ThongTerm
        }

        /// <summary>
        /// Style for one span, resolved from a token's tag properties and the requested font type.
        /// </summary>
        private class SpanSetting
        {
            private readonly double? fontSize;
            private readonly bool isBold;
            private readonly SpanFontType fontType;

            public string Text { get; }

            /// <summary>
            /// Scaled at read time: size 20 with FontUtils.CurrentMultiplier 1.2 gives 24; no size
            /// gives null, and CreateLabel then leaves the span's size unset.
            /// </summary>
            public double? ActualFontSize
            {
                get
                {
                    if (!fontSize.HasValue)
                    {
                        return null;
                    }

                    return fontSize.Value * FontUtils.CurrentMultiplier;
                }
            }

            /// <summary>
            /// Throws for any value that is not one of the two defined members, for example an
            /// out-of-range cast.
            /// </summary>
            public string FontFamily
            {
                get
                {
                    switch (fontType)
                    {
                        case SpanFontType.Dalviro:
                            return GetDalviroFontFamily();

                        case SpanFontType.ThongTerm:
                            return GetThongTermFontFamily();

                        default:
                            throw new InvalidOperationException($"Invalid enum: {fontType}");
                    }
                }
            }

            public string FontColorCode { get; }

            public SpanSetting(string text, double? fontSize, bool isBold, SpanFontType fontType, string fontColorCode)
            {
                Text = text;
                this.fontSize = fontSize;
                this.isBold = isBold;
                this.fontType = fontType;
                FontColorCode = fontColorCode;
            }

            /// <summary>
            /// Android takes an asset path followed by '#' and the font name; other platforms take
            /// the bare font name.
            /// </summary>
            private string GetDalviroFontFamily()
            {
                if (isBold)
                {
                    return Device.RuntimePlatform == Device.Android ?
                        "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold"
                        : "DalviroCondensedBold";
                }

                return Device.RuntimePlatform == Device.Android ?
                    "Fonts/DalviroCondensed.ttf#DalviroCondensed"
                    : "DalviroCondensed";
            }

            /// <summary>
            /// Same platform rule as the other font type, choosing the bold or the regular face
            /// from isBold.
            /// </summary>
            private string GetThongTermFontFamily()
            {
                if (isBold)
                {
                    return Device.RuntimePlatform == Device.Android ?
                        "Fonts/Thongterm-Bold.otf#Thongterm-Bold"
                        : "Thongterm-Bold";
                }

                return Device.RuntimePlatform == Device.Android ?
                    "Fonts/Thongterm-Roman.otf#Thongterm-Roman"
                    : "Thongterm-Roman";
            }
        }

        /// <summary>
        /// A run of text together with the properties of the tags that enclosed it when it was
        /// read.
        /// </summary>
        private class TextToken
        {
            public string Text { get; set; }
            public TextTokenProperties Properties { get; set; }

            public override string ToString()
            {
                return $"TextToken: Text={Text}, " +
                    $"IsBold={Properties.IsBold}, " +
                    $"IsCenter={Properties.IsCenter}, " +
                    $"FontSize={Properties.FontSize}, " +
                    $"FontColorCode={Properties.FontColorCode}";
            }
        }

        /// <summary>
        /// FontSize is null when no size tag encloses the text or none of their values parse;
        /// FontColorCode holds the tag's raw colour text with quotes removed.
        /// </summary>
        private class TextTokenProperties
        {
            public bool IsBold { get; set; }
            public bool IsCenter { get; set; }
            public double? FontSize { get; set; }
            public string FontColorCode { get; set; }
        }

        /// <summary>
        /// An opening tag held on the stack while parsing; Value holds the size or colour text and
        /// is null for tags without a value.
        /// </summary>
        private class CustomTag
        {
            public enum TagType
            {
                Indent,
                Newline,
                Bold,
                Middle,
                FontSize,
                Color
            }

            public TagType Type { get; }

            public string Value { get; private set; }

            public CustomTag(TagType type, string value = null)
            {
                Type = type;
                Value = value;
            }
        }

        /// <summary>
        /// Returns (true, false) when the server says no consent is needed, (false, false) after
        /// pushing the consent page, and (false, true) after showing an error dialog.
        /// </summary>
        private static async Task<(bool isSkipConsentPage, bool isError)> TryGoToRegisterConsentPage(Page currentPage)
        {
            bool isSkipConsentPage = false;
            bool isError = false;

            ConsentResultEntity response = await PrinoMex.Current.Connection.GetRegisterConsent();

            if (response == null || response.IsError())
            {
                currentPage.SafeShowErrorDialog(response);
                isError = true;
            }
            else
            {
                if (response.ConsentResult == false)
                {
                    isSkipConsentPage = true;
                }
                else
                {
                    //push consent screen
                    await currentPage.SafePushAsync(new RegisterConsentPage(response));
                }
            }

            return (isSkipConsentPage, isError);
        }

        private static void AddConsentLink(StackLayout layout, string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
        {
            // Horizontal row holding the caption and a small arrow; the shared recognizer on both
            // makes either one trigger the same action.
            StackLayout stackLayoutConsentLink = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 7, 20, 0),
                Spacing = 0
            };

            CustomLabel lblConsentLink = new CustomLabel
            {
                Text = caption,
                Style = (Style)Application.Current.Resources["Style-Label-ConsentLink"],
                VerticalOptions = LayoutOptions.Center,
                IsEllipsize = true,
                AutomationId = "lbl" + automationIdSuffix
            };
            lblConsentLink.GestureRecognizers.Add(gestureRecognizer);

            Image imageConsentLink = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
                HeightRequest = 13,
                Aspect = Aspect.Fill,
                Margin = new Thickness(5, 0, 0, 0),
                AutomationId = "img" + automationIdSuffix
            };
            imageConsentLink.GestureRecognizers.Add(gestureRecognizer);

            stackLayoutConsentLink.Children.Add(lblConsentLink);
            stackLayoutConsentLink.Children.Add(imageConsentLink);

            layout.Children.Add(stackLayoutConsentLink);
        }

        /// <summary>
        /// It is the rule of "Version config is empty or not valid".
        /// </summary>
        internal static bool IsPrivacyNoticeVersionConfigInvalid()
        {
            // Invalid means no config yet, an error response, or an empty value;
            // ShouldShowPrivacyNoticeOnCurrentAppVersion uses this both to decide whether to fetch
            // and to reject the result.
            return privacyNoticeVersionConfig == null || privacyNoticeVersionConfig.IsError()
                || privacyNoticeVersionConfig.ConfigValue.IsNullOrEmpty();
        }

        // tag list
        //   <p></p> indent
        //   <n> newline
        //   <size=?></size>
        //   <b></b> bold
        //   <middle></middle> middle
        //   <color=?></color>
        private static List<Label> CreateLabelListWithCustomTag(ContentWithCustomTagParam param, Thickness labelMargin)
        {
            // Example: "a<middle>b</middle>c" yields tokens a (start), b (centre) and c (start),
            // so three labels; "<b>x</b>y" yields one label with two spans.
            List<Label> labelList = new List<Label>();

            // Indent and newline tags are turned into text first, so they become part of the token
            // text instead of splitting tokens.
            List<TextToken> textTokenList = BuildTextTokenList(SimplifyTag(param.ContentWithCustomTag.GetValueOrDefault("")));

            var spanSettings = new List<SpanSetting>();
            var lastTextAlignment = TextAlignment.Start;
            int labelCount = 0;
            // Reads spanSettings and lastTextAlignment at call time, so it must run before the
            // list is cleared for the next label.
            void AddLabelWithLastTextAlignment()
            {
                // The counter is incremented before use, so numbering starts at 1 and only counts
                // labels that get an id.
                var automationId = string.IsNullOrWhiteSpace(param.AutomationIdPrefix) ?
                    "" : $"{param.AutomationIdPrefix}_{++labelCount}";

                labelList.Add(CreateLabel(spanSettings, lastTextAlignment, automationId, labelMargin, param));
            }

            bool isFirstTokenOfLabel = true;
            foreach (var eachToken in textTokenList)
            {
                var newTextAlignment = eachToken.Properties.IsCenter ? TextAlignment.Center : TextAlignment.Start;

                // The first token only sets the alignment and flushes nothing, so the first label
                // is never empty.
                if (isFirstTokenOfLabel)
                {
                    isFirstTokenOfLabel = false;
                    lastTextAlignment = newTextAlignment;
                }
                else if (newTextAlignment != lastTextAlignment)
                {
                    // CreateLabel copies the settings into spans right away, so clearing the list
                    // afterwards does not affect the label just built.
                    AddLabelWithLastTextAlignment();
                    spanSettings.Clear();
                    lastTextAlignment = newTextAlignment;
                }

                spanSettings.Add(new SpanSetting(eachToken.Text, eachToken.Properties.FontSize, eachToken.Properties.IsBold, param.FontType, eachToken.Properties.FontColorCode));
            }
            // Flushes the last group; content made only of tags, such as "<b></b>", gives no
            // tokens and therefore no labels.
            if (spanSettings.Count > 0)
            {
                AddLabelWithLastTextAlignment();
            }

            return labelList;
        }

        private static Label CreateLabel(List<SpanSetting> spanSettings, TextAlignment textAlignment, string automationId, Thickness labelMargin, ContentWithCustomTagParam param)
        {
            // All labels from one call share the same margin value; AddContentWithCustomTag then
            // replaces the first and last label's margins.
            Label lbl = new Label
            {
                AutomationId = automationId,
                HorizontalTextAlignment = textAlignment,
                Margin = labelMargin,
                FormattedText = new FormattedString()
            };

            foreach (var setting in spanSettings)
            {
                Span span = new Span()
                {
                    Text = setting.Text,
                    FontFamily = setting.FontFamily,
                };
                if (param.LineHeight != null)
                {
                    span.LineHeight = param.LineHeight.Value;
                }

                // Spans without a colour tag use the app's BlackColor resource.
                if (string.IsNullOrWhiteSpace(setting.FontColorCode))
                {
                    span.TextColor = (Color)Application.Current.Resources["BlackColor"];
                }
                else
                {
                    // A code that Color.FromHex turns into Color.Default also falls back to
                    // BlackColor instead of the platform default.
                    var fontColor = Color.FromHex(setting.FontColorCode);
                    if (fontColor == Color.Default)
                    {
                        span.TextColor = (Color)Application.Current.Resources["BlackColor"];
                    }
                    else
                    {
                        span.TextColor = fontColor;
                    }
                }

                // Font size is set only when an enclosing size tag had a parsable number;
                // otherwise the span keeps its default size.
                if (setting.ActualFontSize != null)
                {
                    span.FontSize = setting.ActualFontSize.Value;
                }

                if (param.SpanGesture != null)
                {
                    span.GestureRecognizers.Add(param.SpanGesture);
                }

                lbl.FormattedText.Spans.Add(span);
            }

            return lbl;
        }

        private static List<TextToken> BuildTextTokenList(string textWithCustomTag)
        {
            // The capturing group makes Regex.Split keep each matched tag as its own element, and
            // empty pieces are dropped: "a<b>c</b>" becomes "a", "<b>", "c", "</b>". Each element
            // is therefore either one whole tag or text with none of these tags.
            IEnumerable<string> textAndTagElements = Regex.Split(textWithCustomTag, $"({OpeningSizeTagPattern}|{ClosingSizeTagPattern}|{OpeningBoldTagPattern}|{ClosingBoldTagPattern}|{OpeningMiddleTagPattern}|{ClosingMiddleTagPattern}|{OpeningColorTagPattern}|{ClosingColorTagPattern})", RegexOptions.IgnoreCase)
                .Where(s => s != string.Empty);

            Regex openingSizeTagRegex = new Regex(OpeningSizeTagPattern);
            Regex closingSizeTagRegex = new Regex(ClosingSizeTagPattern);
            Regex openingBoldTagRegex = new Regex(OpeningBoldTagPattern);
            Regex closingBoldTagRegex = new Regex(ClosingBoldTagPattern);
            Regex openingMiddleTagRegex = new Regex(OpeningMiddleTagPattern);
            Regex closingMiddleTagRegex = new Regex(ClosingMiddleTagPattern);
            Regex openingColorTagRegex = new Regex(OpeningColorTagPattern);
            Regex closingColorTagRegex = new Regex(ClosingColorTagPattern);

            // Holds the open tags with the innermost on top; tags still open at the end are simply
            // discarded.
            Stack<CustomTag> tagStack = new Stack<CustomTag>();
            List<TextToken> textTokens = new List<TextToken>();

            foreach (var eachText in textAndTagElements)
            {
                // Properties are taken from the stack as it stands at this element, so later tags
                // do not change tokens already added.
                void AddTextToken()
                {
                    TextToken textToken = new TextToken()
                    {
                        Text = eachText,
                        Properties = GetTextTokenPropertiesByTagStack(tagStack)
                    };

                    textTokens.Add(textToken);
                }

                void RemoveTag(CustomTag.TagType closingTagType)
                {
                    // Remove opening tag when meets a closing tag.
                    // Add text if not found tag in stack.
                    bool success = RemoveLastTagByClosingTag(tagStack, closingTagType);
                    // A closing tag that does not match the top of the stack is kept as literal
                    // text, and the stack is left unchanged. In "<b><size=20>x</b>", the "</b>" is
                    // shown as text and both tags stay open to the end.
                    if (!success)
                    {
                        AddTextToken();
                    }
                }

                if (openingSizeTagRegex.Match(eachText).Success)
                {
                    // Quotes are stripped from the value, so "<size=\"18\">" stores "18"; a blank
                    // value stores null.
                    tagStack.Push(new CustomTag(CustomTag.TagType.FontSize, FindValueFromTag(eachText, OpeningSizeTagWithCaptureGroupPattern)));
                }
                else if (closingSizeTagRegex.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.FontSize);
                }
                else if (openingBoldTagRegex.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Bold));
                }
                else if (closingBoldTagRegex.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Bold);
                }
                else if (openingMiddleTagRegex.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Middle));
                }
                else if (closingMiddleTagRegex.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Middle);
                }
                else if (openingColorTagRegex.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Color, FindValueFromTag(eachText, OpeningColorTagWithCaptureGroupPattern)));
                }
                else if (closingColorTagRegex.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Color);
                }
                else
                {
                    AddTextToken();
                }
            }

            return textTokens;
        }

        /// <summary>
        ///   <p></p> indent
        ///   <n> newline
        ///   Convert <p> and <n> to indent and newline characters
        ///   Remove closing </p> tags because we don't need them
        /// </summary>
        private static string SimplifyTag(string text)
        {
            // "<p>Hi</p><n>Bye" becomes a newline, five spaces and "Hi", then a newline and "Bye";
            // closing indent tags are just removed.
            string indentSpace = Environment.NewLine + new string(' ', indentTotalSpace);
            string newlineSpace = Environment.NewLine;

            text = Regex.Replace(text, OpeningIndentTagPattern, indentSpace, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, ClosingIndentTagPattern, "", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, NewlineTagPattern, newlineSpace, RegexOptions.IgnoreCase);

            return text;
        }

        private static string FindValueFromTag(string tag, string openingTagPattern)
        {
            // Extract value
            // e.g. from <size=25>, matched good will be <size=25>
            // Match first occurrence result
            var matchedGoods = new Regex(openingTagPattern, RegexOptions.IgnoreCase).Matches(tag);
            // Only the first match is used; "<color=#FF0000>" yields "#FF0000", and no match or a
            // blank value yields null.
            var firstMatchedGood = matchedGoods.Count > 0 ? matchedGoods[0] : null;

            if (firstMatchedGood != null && firstMatchedGood.Groups != null && firstMatchedGood.Groups.Count > 1)
            {
                string value = firstMatchedGood.Groups[1].Value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return value.Replace("\"", "");
                }
            }

            return null;
        }

        private static bool RemoveLastTagByClosingTag(Stack<CustomTag> tagStack, CustomTag.TagType closingTagType)
        {
            // Only the top of the stack is checked; a matching tag deeper down is not searched for
            // or popped.
            if (tagStack.Count > 0 && tagStack.Peek().Type == closingTagType)
            {
                tagStack.Pop();
                return true;
            }
            else
            {
                return false;
            }
        }

        private static TextTokenProperties GetTextTokenPropertiesByTagStack(Stack<CustomTag> tagStack)
        {
            // Strips quotes and parses a number; blank or non-numeric text gives null.
            double? ConvertToNullableDouble(string text)
            {
                if (!string.IsNullOrWhiteSpace(text) && double.TryParse(text.Replace("\"", ""), out double value))
                {
                    return value;
                }

                return null;
            }

            TextTokenProperties props = new TextTokenProperties();
            // Stack.ToList lists the top first, so tags are visited from innermost to outermost.
            List<CustomTag> tagListFromLastTagToFirstTag = tagStack.ToList();
            foreach (var tag in tagListFromLastTagToFirstTag)
            {
                switch (tag.Type)
                {
                    case CustomTag.TagType.Bold:
                        props.IsBold = true;
                        break;

                    case CustomTag.TagType.Middle:
                        props.IsCenter = true;
                        break;

                    case CustomTag.TagType.FontSize:
                        // Use the innermost <size=?>
                        if (!props.FontSize.HasValue)
                        {
                            // The first size that parses wins, so "<size=20><size=12>x" gives 12,
                            // while "<size=20><size=abc>x" falls through to 20.
                            props.FontSize = ConvertToNullableDouble(tag.Value);
                        }
                        break;

                    case CustomTag.TagType.Color:
                        // As with size, the innermost non-blank colour wins; bold and centre apply
                        // when such a tag is open at any depth.
                        if (string.IsNullOrWhiteSpace(props.FontColorCode))
                        {
                            props.FontColorCode = tag.Value;
                        }
                        break;
                }
            }

            return props;
        }
    }
}
