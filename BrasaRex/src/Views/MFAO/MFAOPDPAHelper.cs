/*
 * Turns text marked up with small custom tags (size, bold, middle, color, plus p and n for layout)
 * into Xamarin.Forms Labels built from styled Spans, and appends them to a StackLayout; the same
 * class also holds separate helpers for URI parsing, a config-driven privacy-notice check, a tap
 * fade, a version label and navigation to unlock-OTP pages. For tagged text the path is
 * AddContentWithCustomTag, then CreateLabelListWithCustomTag, which runs SimplifyTag, then
 * BuildTextTokenList, then CreateLabel for each run of tokens that share one alignment.
 * BuildTextTokenList tracks open tags on a stack, and GetTextTokenPropertiesByTagStack reads that
 * stack for each text fragment. All members are static and keep their state in per-call locals.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    /// <summary>
    /// Static-only helper; the private constructor below stops instances from being created.
    /// </summary>
    public class MFAOPDPAHelper
    {
        /// <summary>
        /// Number of spaces placed after the newline that replaces each p opening tag.
        /// </summary>
        private const int indentTotalSpace = 5;
        private const string OpeningIndentTagPattern = "<p>";
        private const string ClosingIndentTagPattern = @"<\/p>";
        private const string NewlineTagPattern = "<n>";
        /// <summary>
        /// This variant has no inner capture group because it goes into Regex.Split, where every
        /// captured group is returned as its own element; an inner group would add the bare value
        /// as an extra element that would then be treated as text.
        /// </summary>
        private const string OpeningSizeTagPattern = "<size\\s?=.+?>";
        /// <summary>
        /// Group 1 captures everything between '=' and the first '&gt;', so for size="18" it
        /// captures "18" with its quotes, which are stripped later.
        /// </summary>
        private const string OpeningSizeTagWithCaptureGroupPattern = "<size\\s?=(.+?)>";
        private const string ClosingSizeTagPattern = @"<\/size>";
        private const string OpeningBoldTagPattern = "<b>";
        private const string ClosingBoldTagPattern = @"<\/b>";
        private const string OpeningMiddleTagPattern = "<middle>";
        private const string ClosingMiddleTagPattern = @"<\/middle>";
        private const string OpeningColorTagPattern = "<color\\s?=.+?>";
        private const string ClosingColorTagPattern = @"<\/color>";
        private const string OpeningColorTagWithCaptureGroupPattern = "<color\\s?=(.+?)>";

        private MFAOPDPAHelper()
        {
        }

        /// <summary>
        /// Convenience overload that packs its arguments into a ContentWithCustomTagParam;
        /// SpanGesture is left null, so no span gets a gesture recognizer.
        /// </summary>
        public static void AddContentWithCustomTag(StackLayout contentLayout, string contentWithCustomTag, SpanFontType fontType, Thickness labelGroupMargin, string automationIdPrefix = "", double? lineHeight = null)
        {
            AddContentWithCustomTag(new ContentWithCustomTagParam
            {
                ContentLayout = contentLayout,
                ContentWithCustomTag = contentWithCustomTag,
                FontType = fontType,
                LabelGroupMargin = labelGroupMargin,
                AutomationIdPrefix = automationIdPrefix,
                LineHeight = lineHeight
            });
        }

        /// <summary>
        /// Does nothing for null or whitespace content. Otherwise each label gets only the left and
        /// right parts of LabelGroupMargin; the top goes to the first label and the bottom to the
        /// last. Example: margin (16,10,16,20) with three labels gives (16,10,16,0), (16,0,16,0)
        /// and (16,0,16,20).
        /// </summary>
        public static void AddContentWithCustomTag(ContentWithCustomTagParam param)
        {
            if (string.IsNullOrWhiteSpace(param.ContentWithCustomTag))
            {
                return;
            }

            var labelMargin = new Thickness(param.LabelGroupMargin.Left, 0, param.LabelGroupMargin.Right, 0);
            var labelList = CreateLabelListWithCustomTag(param, labelMargin);

            // Top and Bottom margins are specified in LabelGroupMargin param only!
            var firstLabel = labelList.FirstOrDefault();
            // With a single label, first and last are the same object, so it ends up with both the
            // top and the bottom margin.
            if (firstLabel != null)
            {
                var previousMargin = firstLabel.Margin;
                firstLabel.Margin = new Thickness(previousMargin.Left, param.LabelGroupMargin.Top, previousMargin.Right, previousMargin.Bottom);
            }

            var lastLabel = labelList.LastOrDefault();
            if (lastLabel != null)
            {
                var previousMargin = lastLabel.Margin;
                lastLabel.Margin = new Thickness(previousMargin.Left, previousMargin.Top, previousMargin.Right, param.LabelGroupMargin.Bottom);
            }

            // Labels are added after any children the layout already has, in token order.
            foreach (var eachLabel in labelList)
            {
                param.ContentLayout.Children.Add(eachLabel);
            }
        }

        public static Uri GetValidUri(string url)
        {
            url = (url ?? "").Trim();
            bool result;
            Uri uri;

            result = Uri.TryCreate(url, UriKind.Absolute, out uri);

            if (!result)
            {
                result = Uri.TryCreate(Uri.EscapeUriString(url), UriKind.Absolute, out uri);
            }

            if (!result)
            {
                result = Uri.TryCreate("http://" + Uri.EscapeUriString(url), UriKind.Absolute, out uri);
            }

            if (!result)
            {
                // Handles input with inner whitespace, such as "exa mple.com", by dropping the
                // spaces before adding the scheme.
                result = Uri.TryCreate("http://" + Uri.EscapeUriString(Regex.Replace(url, @"\s+", "")), UriKind.Absolute, out uri);
            }

            if (!result)
            {
                uri = null;
            }

            return uri;
        }

        /// <summary>
        /// Returns true only when the PDPA/PRIVACY_APP_VERSION config is present, is not an error,
        /// has a non-empty value that parses as a Version, and the running app version is at least
        /// that value. Every other outcome gives false.
        /// </summary>
        public static async Task<bool> ShouldShowPrivacyNoticeBySystemConfig()
        {
            var configValueEntity = await PrinoMex.Current.Connection.GetConfigByConfigName("PDPA", "PRIVACY_APP_VERSION").ConfigureAwait(false);

            if (configValueEntity == null || configValueEntity.IsError() || configValueEntity.ConfigValue.IsNullOrEmpty())
            {
                return false;
            }

            // Version compares each component as a number, so config "3.2.0" with app version
            // "3.10.1" gives true, although a string comparison would say otherwise.
            return System.Version.TryParse(configValueEntity.ConfigValue, out var versionSpecFromConfig)
                && new System.Version(PrinoMex.Version) >= versionSpecFromConfig;
        }

        /// <summary>
        /// Ignores a null view. It drops the opacity to 0.6 and starts a 200 ms fade back to 1. The
        /// animation is not awaited, so the method returns at once.
        /// </summary>
        public static void AnimateButtonTap(View view)
        {
            if (view == null)
            {
                return;
            }

            view.Opacity = 0.6;
            view.FadeTo(1, 200);
        }

        /// <summary>
        /// Appends one centered label showing versionText, or empty text when that is null. The top
        /// margin is 22 unless a margin is given.
        /// </summary>
        public static void AddConsentVersionLabel(StackLayout layout, string versionText, Thickness? labelMargin = null)
        {
            // Android takes a custom font as "file path#font name", while other platforms take the
            // font name alone.
            var isAndroid = Device.RuntimePlatform == Device.Android;
            var lblVersion = new Label
            {
                Text = versionText ?? "",
                Style = (Style)Application.Current.Resources["Style-Label-MFAO-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = "lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = labelMargin ?? new Thickness(0, 22, 0, 0),
                FontFamily = isAndroid
                    ? "Fonts/Thongterm-Roman.otf#Thongterm-Roman"
                    : "Thongterm-Roman"
            };
            layout.Children.Add(lblVersion);
        }

        /// <summary>
        /// Calls CheckExistCasa with the customer ID passed through ToCustMD5, then opens one of
        /// three unlock-OTP screens depending on the response. Returns false if the response is
        /// null or an error, or if any exception is thrown; otherwise returns true.
        /// </summary>
        public static async Task<bool> GoToUnlockPinSettingPage(ContentPage page)
        {
            try
            {
                // The lambda below sets this captured flag, and it is read only after the awaited
                // SafeInvoke completes.
                var isSuccess = true;
                var response = await PrinoMex.Current.Connection.CheckExistCasa(ExtentionStaticClass.ToCustMD5(PrinoMex.Current.Connection.CustomerID));

                await TaskUtils.SafeInvoke(async () =>
                {
                    // Get Status Unlock OTP
                    if (response == null || response.IsError())
                    {
                        isSuccess = false;
                        // The error dialog is given the response as it stands, which may be null.
                        ErrorUtils.ShowErrorDialog(page, response);
                    } 
                    else
                    {
                        UnlockOTPStatus mode;

                        // A true Result means every account can be unlocked by OTP. Otherwise a
                        // ResultID of "-1" chooses the ZENVARO flow, and any other ID chooses
                        // BELNERIO.
                        if (response.Result)
                        {
                            mode = UnlockOTPStatus.AllCasaByOTP;
                        }
                        else if (response.ResultID == "-1")
                        {
                            mode = UnlockOTPStatus.Zenvaro;
                        }
                        else
                        {
                            mode = UnlockOTPStatus.Belnerio;
                        }

                        // Each of the three modes chosen above has a case, so some page is always
                        // pushed when the response is valid.
                        switch (mode)
                        {
                            case UnlockOTPStatus.AllCasaByOTP:
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack()));
                                break;
                            case UnlockOTPStatus.Zenvaro:
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack()));
                                break;
                            case UnlockOTPStatus.Belnerio:
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack()));
                                break;
                        }
                    }

                    // Runs on the error path too, so the settings tab is selected whether or not a
                    // page was pushed.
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
        /// Groups consecutive tokens with the same alignment into one Label, and starts a new Label
        /// whenever the alignment changes. Example: "A&lt;middle&gt;B&lt;/middle&gt;C" gives tokens
        /// A (start), B (center) and C (start), so three labels; "&lt;b&gt;x&lt;/b&gt;y" gives one
        /// label with two spans.
        /// </summary>
        private static List<Label> CreateLabelListWithCustomTag(ContentWithCustomTagParam param, Thickness labelMargin)
        {
            var labelList = new List<Label>();
            // SimplifyTag runs first so that p and n become plain newlines and spaces before the
            // text is split on the styling tags.
            var textTokenList = BuildTextTokenList(SimplifyTag(param.ContentWithCustomTag.GetValueOrDefault("")));
            var spanSettings = new List<SpanSetting>();
            TextAlignment lastTextAlignment = TextAlignment.Start;
            var labelCount = 0;

            // Local function that reads the current spanSettings and lastTextAlignment. Labels are
            // numbered from 1, so the AutomationIds are "prefix_1", "prefix_2" and so on, or empty
            // when no prefix is given.
            void AddLabelWithLastTextAlignment()
            {
                labelCount++;
                var automationId = string.IsNullOrWhiteSpace(param.AutomationIdPrefix) ? "" : string.Format("{0}_{1}", param.AutomationIdPrefix, labelCount);
                labelList.Add(CreateLabel(spanSettings, lastTextAlignment, automationId, labelMargin, param));
            }

            var isFirstToken = true;
            foreach (var eachToken in textTokenList)
            {
                var newTextAlignment = eachToken.Properties.IsCenter ? TextAlignment.Center : TextAlignment.Start;
                // The first token only sets the alignment, since there is nothing to flush yet.
                if (isFirstToken)
                {
                    isFirstToken = false;
                    lastTextAlignment = newTextAlignment;
                }
                else if (newTextAlignment != lastTextAlignment)
                {
                    // CreateLabel turns the spans into Span objects right away, so clearing the
                    // shared list afterwards does not affect the label just made.
                    AddLabelWithLastTextAlignment();
                    spanSettings.Clear();
                    lastTextAlignment = newTextAlignment;
                }

                spanSettings.Add(new SpanSetting(eachToken.Text, eachToken.Properties.FontSize, eachToken.Properties.IsBold, param.FontType, eachToken.Properties.FontColorCode));
            }

            // Flushes the last run. Content made only of tags gives no tokens and therefore no
            // labels.
            if (spanSettings.Count > 0)
            {
                AddLabelWithLastTextAlignment();
            }

            return labelList;
        }

        /// <summary>
        /// Builds one Label whose FormattedText has one Span per setting. The prefix
        /// "lblConsentFooterLink" switches to the consent-link style and forces the yellow span
        /// color, overriding any color tag.
        /// </summary>
        private static Label CreateLabel(List<SpanSetting> spanSettings, TextAlignment textAlignment, string automationId, Thickness labelMargin, ContentWithCustomTagParam param)
        {
            Label lbl;
            // A separate style is applied only to the consent footer link.
            if (param.AutomationIdPrefix == "lblConsentFooterLink")
            {
                lbl = new Label
                {
                    AutomationId = automationId,
                    HorizontalTextAlignment = textAlignment,
                    Margin = labelMargin,
                    Style = (Style)Application.Current.Resources["Style-Label-MFAO-ConsentLink"],
                };
            } 
            else
            {
                lbl = new Label
                {
                    AutomationId = automationId,
                    HorizontalTextAlignment = textAlignment,
                    Margin = labelMargin
                };
            }
            // Spans are added in list order, keeping the order in which the text was tokenized.
            lbl.FormattedText = new FormattedString();

            foreach (var eachSpanSetting in spanSettings)
            {
                var requiredSpan = new Span
                {
                    Text = eachSpanSetting.Text,
                    FontFamily = eachSpanSetting.FontFamily
                };

                if (param.LineHeight.HasValue)
                {
                    requiredSpan.LineHeight = param.LineHeight.Value;
                }

                if (param.AutomationIdPrefix == "lblConsentFooterLink")
                {
                    requiredSpan.TextColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
                }
                else if (string.IsNullOrWhiteSpace(eachSpanSetting.FontColorCode))
                {
                    requiredSpan.TextColor = (Color)Application.Current.Resources["BlackColor"];
                }
                else
                {
                    var actualColor = Color.FromHex(eachSpanSetting.FontColorCode);
                    if (actualColor == Color.Default)
                    {
                        requiredSpan.TextColor = (Color)Application.Current.Resources["BlackColor"];
                    }
                    else
                    {
                        requiredSpan.TextColor = actualColor;
                    }
                }

                // Without a size tag, FontSize is left unset and the span keeps its default size.
                if (eachSpanSetting.ActualFontSize.HasValue)
                {
                    requiredSpan.FontSize = eachSpanSetting.ActualFontSize.Value;
                }

                // The same gesture instance is added to every span of every label.
                if (param.SpanGesture != null)
                {
                    requiredSpan.GestureRecognizers.Add(param.SpanGesture);
                }

                lbl.FormattedText.Spans.Add(requiredSpan);
            }

            return lbl;
        }

        /// <summary>
        /// Splits the text on the styling tags. The whole pattern is one capture group, so the tags
        /// stay in the result as their own elements. Example: "&lt;b&gt;Hi&lt;/b&gt; there" splits
        /// to "", "&lt;b&gt;", "Hi", "&lt;/b&gt;", " there"; the empty entries are dropped, leaving
        /// "Hi" (bold) and " there" (plain).
        /// </summary>
        private static List<TextToken> BuildTextTokenList(string textWithCustomTag)
        {
            var patternList = Regex.Split(textWithCustomTag,
                $"({OpeningSizeTagPattern}|{ClosingSizeTagPattern}|{OpeningBoldTagPattern}|{ClosingBoldTagPattern}|{OpeningMiddleTagPattern}|{ClosingMiddleTagPattern}|{OpeningColorTagPattern}|{ClosingColorTagPattern})",
                RegexOptions.IgnoreCase);

            // Regex.Split returns empty strings at the ends and between adjacent tags; these must
            // be dropped or they would become empty spans.
            var splitList = patternList.Where(s => s != string.Empty);

            Regex openingSizeTag = new Regex(OpeningSizeTagPattern);
            Regex closingSizeTag = new Regex(ClosingSizeTagPattern);
            Regex openingBoldTag = new Regex(OpeningBoldTagPattern);
            Regex closingBoldTag = new Regex(ClosingBoldTagPattern);
            Regex openingMiddleTag = new Regex(OpeningMiddleTagPattern);
            Regex closingMiddleTag = new Regex(ClosingMiddleTagPattern);
            Regex openingColorTag = new Regex(OpeningColorTagPattern);
            Regex closingColorTag = new Regex(ClosingColorTagPattern);
            // Holds the tags that are open at the current point; each text fragment takes its
            // styling from the whole stack.
            var tagStack = new Stack<CustomTag>();
            var textTokens = new List<TextToken>();
            foreach (var eachText in splitList)
            {
                void AddTextToken()
                {
                    var textToken = new TextToken
                    {
                        Text = eachText,
                        Properties = GetTextTokenPropertiesByTagStack(tagStack)
                    };
                    textTokens.Add(textToken);
                }

                // A closing tag pops only if it matches the tag on top of the stack; otherwise the
                // closing tag text itself becomes a visible token. Example: in "<b><middle>x</b>",
                // the </b> meets Middle on top, so "</b>" is shown as text in bold and centered.
                void RemoveTag(CustomTag.TagType closingTagType)
                {
                    if (!RemoveLastTagByClosingTag(tagStack, closingTagType))
                    {
                        AddTextToken();
                    }
                }

                // Opening tags push onto the stack and are never checked against their closers. An
                // unclosed opening tag therefore styles all text after it.
                if (openingSizeTag.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.FontSize, FindValueFromTag(eachText, OpeningSizeTagWithCaptureGroupPattern)));
                }
                else if (closingSizeTag.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.FontSize);
                }
                else if (openingBoldTag.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Bold));
                }
                else if (closingBoldTag.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Bold);
                }
                else if (openingMiddleTag.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Middle));
                }
                else if (closingMiddleTag.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Middle);
                }
                else if (openingColorTag.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Color, FindValueFromTag(eachText, OpeningColorTagWithCaptureGroupPattern)));
                }
                else if (closingColorTag.Match(eachText).Success)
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
        /// Replaces each p opening tag with a newline plus five spaces, removes its closing tag,
        /// and replaces each n with a newline, ignoring case. Example:
        /// "&lt;p&gt;Intro&lt;/p&gt;&lt;n&gt;End" becomes newline, five spaces, "Intro", newline,
        /// "End".
        /// </summary>
        private static string SimplifyTag(string text)
        {
            var indent = Environment.NewLine + new string(' ', indentTotalSpace);
            return Regex.Replace(
                                    Regex.Replace(
                                        Regex.Replace(text, OpeningIndentTagPattern, indent, RegexOptions.IgnoreCase),
                                        ClosingIndentTagPattern, "", RegexOptions.IgnoreCase), 
                                    NewlineTagPattern, Environment.NewLine, RegexOptions.IgnoreCase);
        } 

        /// <summary>
        /// Returns group 1 of the first match with every double quote removed, or null when there
        /// is no match or the value is blank. Example: size="18" gives "18" and color=#FF0000 gives
        /// "#FF0000".
        /// </summary>
        private static string FindValueFromTag(string tag, string openingTagPattern)
        {
            Regex regex = new Regex(openingTagPattern, RegexOptions.IgnoreCase);
            var matches = regex.Matches(tag);
            var matched = matches.Count > 0 ? matches[0] : null;
            if (matched != null)
            {
                if (matched.Groups != null && matched.Groups.Count > 1)
                {
                    var value = matched.Groups[1].Value;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        return value.Replace("\"", "");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Pops the top tag and returns true only when its type matches the closing tag; an empty
        /// stack or a mismatch leaves the stack unchanged and returns false.
        /// </summary>
        private static bool RemoveLastTagByClosingTag(Stack<CustomTag> tagStack, CustomTag.TagType closingTagType)
        {
            if (tagStack.Count > 0 && tagStack.Peek().Type == closingTagType)
            {
                tagStack.Pop();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Bold and middle apply when any such tag is open. For size and color the first usable
        /// value wins.
        /// </summary>
        private static TextTokenProperties GetTextTokenPropertiesByTagStack(Stack<CustomTag> tagStack)
        {
            // Strips quotes and parses with double.TryParse; blank or unparsable text gives null.
            double? ConvertToNullableDouble(string text)
            {
                if (!string.IsNullOrWhiteSpace(text) && double.TryParse(text.Replace("\"", ""), out var requireValue))
                {
                    return requireValue;
                }

                return null;
            }

            var textTokenProperty = new TextTokenProperties();
            // Stack.ToList lists the most recently pushed tag first, so the innermost tag wins.
            // Example: "<size=12>a<size=20>b" gives a size of 12 and b a size of 20.
            var tagStackList = tagStack.ToList();
            foreach (var eachTag in tagStackList)
            {
                switch (eachTag.Type)
                {
                    case CustomTag.TagType.Bold:
                        textTokenProperty.IsBold = true;
                        break;
                    case CustomTag.TagType.Middle:
                        textTokenProperty.IsCenter = true;
                        break;
                    case CustomTag.TagType.FontSize:
                        // A size that fails to parse leaves FontSize null, so an outer size tag
                        // can still supply it: "<size=12><size=abc>x" gives x a size of 12.
                        if (!textTokenProperty.FontSize.HasValue)
                        {
                            textTokenProperty.FontSize = ConvertToNullableDouble(eachTag.Value);
                        }
                        break;
                    case CustomTag.TagType.Color:
                        if (string.IsNullOrWhiteSpace(textTokenProperty.FontColorCode))
                        {
                            textTokenProperty.FontColorCode = eachTag.Value;
                        }
                        break;
                }
            }

            return textTokenProperty;
        }

        /// <summary>
        /// Selects which font family SpanSetting returns for regular and bold text.
        /// </summary>
        public enum SpanFontType
        {
            Dalviro,
            ThongTerm
        }

        /// <summary>
        /// Input for AddContentWithCustomTag. SpanGesture can only be set through this class, and
        /// AutomationIdPrefix "lblConsentFooterLink" switches on the consent-link styling.
        /// </summary>
        public class ContentWithCustomTagParam
        {
            public StackLayout ContentLayout { get; set; }
            public string ContentWithCustomTag { get; set; }
            public string AutomationIdPrefix { get; set; } = "";
            public SpanFontType FontType { get; set; }
            public Thickness LabelGroupMargin { get; set; }
            public double? LineHeight { get; set; }
            public IGestureRecognizer SpanGesture { get; set; }
        }

        /// <summary>
        /// Per-span data collected while tokenizing; CreateLabel reads it when it builds each Span.
        /// </summary>
        private class SpanSetting
        {
            public string Text { get; }
            /// <summary>
            /// Computed on each read, so the size reflects FontUtils.CurrentMultiplier at the time
            /// the label is built. Example: size 14 with a multiplier of 1.2 gives 16.8.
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
            /// Throws for any value outside the two defined enum members, such as an integer cast
            /// to SpanFontType.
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

            private readonly double? fontSize;
            /// <summary>
            /// Bold only changes which font family is returned; no FontAttributes are set on the
            /// span.
            /// </summary>
            private readonly bool isBold;
            private readonly SpanFontType fontType;

            public SpanSetting(string text, double? fontSize, bool isBold, SpanFontType fontType, string fontColorCode)
            {
                Text = text;
                this.fontSize = fontSize;
                this.isBold = isBold;
                this.fontType = fontType;
                FontColorCode = fontColorCode;
            }

            /// <summary>
            /// Returns the condensed bold face when bold and the condensed regular face otherwise,
            /// in the Android "path#name" form or as the plain name on other platforms.
            /// </summary>
            private string GetDalviroFontFamily()
            {
                if (isBold)
                {
                    return Device.RuntimePlatform == Device.Android
                        ? "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold"
                        : "DalviroCondensedBold";
                }
                else
                {
                    return Device.RuntimePlatform == Device.Android
                        ? "Fonts/DalviroCondensed.ttf#DalviroCondensed"
                        : "DalviroCondensed";
                }
            }

            /// <summary>
            /// Same platform split as above, for the Thongterm bold and roman faces.
            /// </summary>
            private string GetThongTermFontFamily()
            {
                if (isBold)
                {
                    return Device.RuntimePlatform == Device.Android
                        ? "Fonts/Thongterm-Bold.otf#Thongterm-Bold"
                        : "Thongterm-Bold";
                }
                else
                {
                    return Device.RuntimePlatform == Device.Android
                        ? "Fonts/Thongterm-Roman.otf#Thongterm-Roman"
                        : "Thongterm-Roman";
                }
            }
        }

        /// <summary>
        /// A fragment of plain text together with the styling resolved from the tags open around
        /// it.
        /// </summary>
        private class TextToken
        {
            public string Text { get; set; }
            public TextTokenProperties Properties { get; set; }

            /// <summary>
            /// Formats the text and all four properties into a single string.
            /// </summary>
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
        /// Styling resolved from the tag stack; FontSize and FontColorCode stay null when no usable
        /// tag supplies them.
        /// </summary>
        private class TextTokenProperties
        {
            public bool IsBold { get; set; }
            public bool IsCenter { get; set; }
            public double? FontSize { get; set; }
            public string FontColorCode { get; set; }
        }

        /// <summary>
        /// An open tag held on the stack. Value carries the raw size or color text and is null for
        /// bold and middle.
        /// </summary>
        private class CustomTag
        {
            public TagType Type { get; }
            public string Value { get; private set; }

            public enum TagType
            {
                Indent,
                Newline,
                Bold,
                Middle,
                FontSize,
                Color
            };

            public CustomTag(TagType type, string value = null)
            {
                Type = type;
                Value = value;
            }
        }
    }
}
