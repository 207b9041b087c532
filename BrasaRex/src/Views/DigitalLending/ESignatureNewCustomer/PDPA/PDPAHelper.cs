/*
 * Turns strings marked up with a small tag set (<p>, <n>, <b>, <middle>, <size=…>, <color=…>) into
 * Xamarin.Forms labels, and drives the PDPA consent step of the e-signature flow. Markup passes
 * through SimplifyTag, which turns indent and newline tags into plain whitespace.
 * BuildTextTokenList then splits on the remaining tags and uses a tag stack to give each text run
 * its formatting. CreateLabelListWithCustomTag groups runs by alignment into labels, and
 * CreateLabel renders each run as a Span. For the consent step, TryGoToPDPAConsentPageOrTermPage
 * fetches consent data for the current flow, stores it encrypted in the local draft table under
 * DraftID "PDPA", and pushes either the consent page or the terms page;
 * ReadPDPAorPrivacyNoticeToFromSQLite reverses that save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Atoms;
using BrasaRex.Views.Common;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA
{
    public class PDPAHelper
    {
        /// <summary>
        /// Shape of the single JSON blob written to the "PDPA" draft row; the read method
        /// deserializes into this same type and copies its three parts out.
        /// </summary>
        public class ESignaturePDPAandPrivacyNotice
        {
            public ConsentResultEntity PDPAConsentSaveData { get; set; }
            public ShowResultEntity PrivacyNoticeSaveData { get; set; }
            public SaveConsentEntity SaveConsentSaveData { get; set; }
        }

        /// <summary>
        /// Argument bundle for AddContentWithCustomTag: left and right of LabelGroupMargin apply to
        /// every label, top only to the first label and bottom only to the last.
        /// </summary>
        public class ContentWithCustomTagParam
        {
            public StackLayout ContentLayout { get; set; }
            public string ContentWithCustomTag { get; set; }
            /// <summary>
            /// With an empty or whitespace prefix every label gets an empty AutomationId; otherwise
            /// labels are numbered prefix_1, prefix_2 and so on in creation order.
            /// </summary>
            public string AutomationIdPrefix { get; set; } = "";
            public SpanFontType FontType { get; set; }
            public Thickness LabelGroupMargin { get; set; }
            public double? LineHeight { get; set; }
            /// <summary>
            /// When set, this one recognizer instance is added to every span of every label built
            /// from the markup.
            /// </summary>
            public IGestureRecognizer SpanGesture { get; set; }
        }

        /// <summary>
        /// Entry on the tag stack for a tag that is currently open; Value holds the text captured
        /// from a size or color tag with quotes stripped, and is null for bold and middle.
        /// BuildTextTokenList never pushes Indent or Newline, because those tags are replaced with
        /// whitespace before tokenizing.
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
                this.Type = type;
                this.Value = value;
            }
        }

        /// <summary>
        /// One run of text between tags, together with the formatting taken from the tags open at
        /// that point.
        /// </summary>
        private class TextToken
        {
            public string Text { get; set; }
            public TextTokenProperties Properties { get; set; }

            public override string ToString()
            {
                string textTokenString = $"TextToken: Text={this.Text}, " +
                                         $"IsBold={this.Properties.IsBold}, " +
                                         $"IsCenter={this.Properties.IsCenter}, " +
                                         $"FontSize={this.Properties.FontSize}, " +
                                         $"FontColorCode={this.Properties.FontColorCode}";
                return textTokenString;
            }
        }

        /// <summary>
        /// A null FontSize or an empty FontColorCode means no size or color tag was in effect, so
        /// the span keeps the default size and the black color.
        /// </summary>
        private class TextTokenProperties
        {
            public bool IsBold { get; set; }
            public bool IsCenter { get; set; }
            public double? FontSize { get; set; }
            public string FontColorCode { get; set; }
        }

        public enum SpanFontType
        {
            Dalviro,
            ThongTerm
        }

        /// <summary>
        /// Per-span rendering settings: picks the font family from the font type and the bold flag,
        /// and scales the tagged size by the user's font multiplier.
        /// </summary>
        private class SpanSetting
        {
            private readonly double? fontSize;
            private readonly bool isBold;
            private readonly SpanFontType fontType;
            public string Text { get; }

            /// <summary>
            /// Example: a tag size of 14 with FontUtils.CurrentMultiplier at 1.2 gives 16.8; with
            /// no size tag the result stays null and the span keeps its default size.
            /// </summary>
            public double? ActualFontSize
            {
                get
                {
                    if (!this.fontSize.HasValue) return null;
                    double actualFontSize = this.fontSize.Value * FontUtils.CurrentMultiplier;
                    return actualFontSize;
                }
            }
            /// <summary>
            /// Any fontType value outside the two handled cases, for example an integer cast to the
            /// enum, throws when the family is read during CreateLabel.
            /// </summary>
            public string FontFamily
            {
                get
                {
                    switch (this.fontType)
                    {
                        case SpanFontType.Dalviro:
                            return GetDalviroFontFamily();
                        case SpanFontType.ThongTerm:
                            return GetThongTermFontFamily();
                        default:
                            throw new InvalidOperationException($"Invalid enum: {this.fontType}");
                    }
                }
            }

            public string FontColorCode { get; }

            public SpanSetting(string text, double? fontSize, bool isBold, SpanFontType fontType, string fontColorCode)
            {
                this.Text = text;
                this.fontSize = fontSize;
                this.isBold = isBold;
                this.fontType = fontType;
                this.FontColorCode = fontColorCode;
            }

            /// <summary>
            /// On Android the family string is the asset file path followed by "#" and the family
            /// name; other platforms receive the family name alone.
            /// </summary>
            private string GetDalviroFontFamily()
            {
                if (this.isBold)
                {
                    if (Device.RuntimePlatform == Device.Android)
                        return "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                    else
                        return "DalviroCondensedBold";
                }
                else
                {
                    if (Device.RuntimePlatform == Device.Android)
                        return "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    else
                        return "DalviroCondensed";
                }
            }

            private string GetThongTermFontFamily()
            {
                if (this.isBold)
                {
                    if (Device.RuntimePlatform == Device.Android)
                        return "Fonts/Thongterm-Bold.otf#Thongterm-Bold";
                    else
                        return "Thongterm-Bold";
                }
                else
                {
                    if (Device.RuntimePlatform == Device.Android)
                        return "Fonts/Thongterm-Roman.otf#Thongterm-Roman";
                    else
                        return "Thongterm-Roman";
                }
            }
        }

        /// <summary>
        /// Private constructor, because the class is used only through its static members and
        /// nested types.
        /// </summary>
        private PDPAHelper()
        {
        }

        /// <summary>
        /// Number of spaces placed after the newline that replaces each opening &lt;p&gt; tag.
        /// </summary>
        private const int indentTotalSpace = 5;

        private const string OpeningIndentTagPattern = @"<p>";
        private const string ClosingIndentTagPattern = @"<\/p>";
        private const string NewlineTagPattern = @"<n>";
        /// <summary>
        /// The lazy .+? stops at the first '&gt;', so "&lt;size=14&gt;" matches and the
        /// capture-group variant below yields "14"; at most one whitespace character is allowed
        /// before '='.
        /// </summary>
        private const string OpeningSizeTagPattern = @"<size\s?=.+?>";
        private const string OpeningSizeTagWithCaptureGroupPattern = @"<size\s?=(.+?)>";
        private const string ClosingSizeTagPattern = @"<\/size>";
        private const string OpeningBoldTagPattern = @"<b>";
        private const string ClosingBoldTagPattern = @"<\/b>";
        private const string OpeningMiddleTagPattern = @"<middle>";
        private const string ClosingMiddleTagPattern = @"<\/middle>";
        private const string OpeningColorTagPattern = @"<color\s?=.+?>";
        private const string ClosingColorTagPattern = @"<\/color>";
        private const string OpeningColorTagWithCaptureGroupPattern = @"<color\s?=(.+?)>";

        /// <summary>
        /// Convenience overload that packs its arguments into a ContentWithCustomTagParam;
        /// SpanGesture is left null, so the spans get no gesture.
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
                LineHeight = lineHeight,
            });
        }

        /// <summary>
        /// Example: with LabelGroupMargin (10,20,10,30) and three labels, all three get left 10 and
        /// right 10, the first gets top 20, the last gets bottom 30, and the middle label has zero
        /// top and bottom. A single label gets both top and bottom. Empty markup yields no labels
        /// and adds nothing to the layout.
        /// </summary>
        public static void AddContentWithCustomTag(ContentWithCustomTagParam param)
        {
            // Top and bottom are zeroed so that labels inside the group stack with no gap; only
            // the outer edges receive the group's vertical margin.
            Thickness customLabelMargin = new Thickness(param.LabelGroupMargin.Left, 0, param.LabelGroupMargin.Right, 0);
            List<Label> labelList = CreateLabelListWithCustomTag(param, customLabelMargin);

            Label firstLabel = labelList.FirstOrDefault();
            if (firstLabel != null)
            {
                Thickness firstLabelMargin = firstLabel.Margin;
                double topMargin = param.LabelGroupMargin.Top;
                firstLabel.Margin = new Thickness(firstLabelMargin.Left, topMargin, firstLabelMargin.Right, firstLabelMargin.Bottom);
            }

            Label lastLabel = labelList.LastOrDefault();
            if (lastLabel != null)
            {
                Thickness lastLabelMargin = lastLabel.Margin;
                double bottomMargin = param.LabelGroupMargin.Bottom;
                lastLabel.Margin = new Thickness(lastLabelMargin.Left, lastLabelMargin.Top, lastLabelMargin.Right, bottomMargin);
            }

            foreach (Label eachLabel in labelList)
            {
                param.ContentLayout.Children.Add(eachLabel);
            }
        }

        public static Uri GetValidUri(string url)
        {
            url = ExtentionStaticClass.GetValueOrDefault(url, "").Trim();

            bool isUriValid = Uri.TryCreate(url, UriKind.Absolute, out Uri validUri);

            if (!isUriValid) isUriValid = Uri.TryCreate(Uri.EscapeUriString(url), UriKind.Absolute, out validUri);

            if (!isUriValid) isUriValid = Uri.TryCreate("http://" + Uri.EscapeUriString(url), UriKind.Absolute, out validUri);

            if (!isUriValid) isUriValid = Uri.TryCreate("http://" + Uri.EscapeUriString(Regex.Replace(url, @"\s+", "")), UriKind.Absolute, out validUri);

            return isUriValid ? validUri : null;
        }

        /// <summary>
        /// True only when the PDPA/PRIVACY_APP_VERSION config value parses as a Version and the
        /// running app version is greater than or equal to it. Example: config "2.5" with app
        /// "2.5.1" gives true, and with app "2.4.9" gives false. A missing, errored, empty or
        /// unparseable config gives false.
        /// </summary>
        public static async Task<bool> ShouldShowPrivacyNoticeBySystemConfig()
        {
            // ConfigureAwait(false) lets the rest of the method run off the UI thread; after this
            // point it only compares versions and touches no UI.
            SystemConfigEntity systemConfig = await PrinoMex.Current.Connection.GetConfigByConfigName("PDPA", "PRIVACY_APP_VERSION").ConfigureAwait(false);
            if (systemConfig == null || systemConfig.IsError() || systemConfig.ConfigValue.IsNullOrEmpty()) return false;

            bool isParsed = Version.TryParse(systemConfig.ConfigValue, out Version privacyVersionSubmit);
            if (!isParsed) return false;

            Version appVersion = new Version(PrinoMex.Version);
            return appVersion >= privacyVersionSubmit;
        }

        /// <summary>
        /// The consent page itself is pushed inside TryGoToPDPAConsentPage; this method handles
        /// only the skip case, where the server reports that no consent is needed and the flow goes
        /// straight to its terms page. When an error occurs, or the flow is neither NewCustomer nor
        /// ExistingCustomer, no navigation follows.
        /// </summary>
        public static async Task TryGoToPDPAConsentPageOrTermPage(Page currentPage)
        {
            var (isSkipConsentPage, isError) = await TryGoToPDPAConsentPage(currentPage);
            if (isSkipConsentPage)
            {
                switch (IFinModel.Instance.EsigFlow)
                {
                    case ESignatureFlow.NewCustomer:
                        // This checks the top of the navigation stack, not currentPage itself.
                        // When the top is the OTP confirmation page it is replaced, so going back
                        // does not return to OTP; otherwise the terms page is pushed on top.
                        if (currentPage.Navigation.NavigationStack[currentPage.Navigation.NavigationStack.Count - 1] is ConfirmOTPNewPage)
                        {
                            await NavigationUtils.PushAndRemoveCurrentPage(currentPage, new TermPage());
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermPage());
                        }
                        break;
                    case ESignatureFlow.ExistingCustomer:
                        // Same replace-or-push rule as the new-customer branch, but the
                        // existing-customer flow goes to ESignatureTermPage.
                        if (currentPage.Navigation.NavigationStack[currentPage.Navigation.NavigationStack.Count - 1] is ConfirmOTPNewPage)
                        {
                            await NavigationUtils.PushAndRemoveCurrentPage(currentPage, new ESignatureTermPage());
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new ESignatureTermPage());
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Drops opacity to 0.6 and starts a 200 ms fade back to 1; the fade is not awaited, so the
        /// method returns before the animation finishes.
        /// </summary>
        public static void AnimateButtonTap(View view)
        {
            if (view == null) return;
            view.Opacity = 0.6;
            view.FadeTo(1, 200);
        }

        /// <summary>
        /// The label is centred and appended at the end of the layout; it falls back to a 22-point
        /// top margin when no margin is given.
        /// </summary>
        public static void AddConsentVersionLabel(StackLayout layout, string versionText, Thickness? labelMargin = null)
        {
            Label versionLabel = new Label()
            {
                Text = PDPAResources.version + " " + versionText,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = "lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = labelMargin ?? new Thickness(0, 22, 0, 0),
            };
            layout.Children.Add(versionLabel);
        }

        /// <summary>
        /// Starts a new label whenever a token's alignment differs from the previous token's, and
        /// puts consecutive tokens with the same alignment into one label as separate spans.
        /// Example: "A&lt;middle&gt;B&lt;/middle&gt;C" gives tokens A (start), B (center), C
        /// (start), and so three labels. "A&lt;b&gt;B&lt;/b&gt;" gives one label with two spans.
        /// </summary>
        private static List<Label> CreateLabelListWithCustomTag(ContentWithCustomTagParam param, Thickness labelMargin)
        {
            List<Label> labelList = new List<Label>();
            var textTokenList = BuildTextTokenList(
                SimplifyTag(ExtentionStaticClass.GetValueOrDefault(param.ContentWithCustomTag, "")));

            List<SpanSetting> spanSettings = new List<SpanSetting>();
            // The starting value is never used on its own, because the first token overwrites it
            // before any label is created.
            TextAlignment lastTextAlignment = TextAlignment.Start;
            int labelCount = 0;
            bool isFirstIteration = true;

            // Reads the current spanSettings and lastTextAlignment through the closure, so it has
            // to run before the list is cleared and the alignment is switched for the next group.
            void AddLabelWithLastTextAlignment()
            {
                labelCount++;
                string automationId = string.IsNullOrWhiteSpace(param.AutomationIdPrefix) ? "" : $"{param.AutomationIdPrefix}_{labelCount}";
                labelList.Add(CreateLabel(spanSettings, lastTextAlignment, automationId, labelMargin, param));
            }

            foreach (var eachToken in textTokenList)
            {
                TextAlignment thisTokenTextAlignment =
                    eachToken.Properties.IsCenter ? TextAlignment.Center : TextAlignment.Start;

                if (isFirstIteration)
                {
                    isFirstIteration = false;
                    lastTextAlignment = thisTokenTextAlignment;
                    //Continue to AddSpanSetting
                }
                else if (thisTokenTextAlignment != lastTextAlignment)
                {
                    AddLabelWithLastTextAlignment();
                    // Safe to clear here because CreateLabel has already copied every setting into
                    // new Span objects; the finished label keeps no reference to this list.
                    spanSettings.Clear();
                    lastTextAlignment = thisTokenTextAlignment;
                    //Continue to AddSpanSetting
                }

                spanSettings.Add(new SpanSetting(
                    eachToken.Text,
                    eachToken.Properties.FontSize,
                    eachToken.Properties.IsBold,
                    param.FontType,
                    eachToken.Properties.FontColorCode
                ));
            }

            // Flushes the final group; when the token list is empty no label is produced at all.
            if (spanSettings.Count > 0)
            {
                AddLabelWithLastTextAlignment();
            }

            return labelList;
        }

        /// <summary>
        /// Builds one Span per SpanSetting, in order, inside a single FormattedString, so every run
        /// in a group wraps together as one paragraph of the label.
        /// </summary>
        private static Label CreateLabel(List<SpanSetting> spanSettings, TextAlignment textAlignment, string automationId, Thickness labelMargin, ContentWithCustomTagParam param)
        {
            Label label = new Label
            {
                AutomationId = automationId,
                HorizontalTextAlignment = textAlignment,
                Margin = labelMargin
            };
            label.FormattedText = new FormattedString();

            foreach (SpanSetting eachSpanSetting in spanSettings)
            {
                Span span = new Span
                {
                    Text = eachSpanSetting.Text,
                    FontFamily = eachSpanSetting.FontFamily
                };

                if (param.LineHeight != null)
                {
                    span.LineHeight = param.LineHeight.Value;
                }

                // A missing color code, or one that Color.FromHex returns as Color.Default, falls
                // back to the BlackColor application resource.
                if (string.IsNullOrWhiteSpace(eachSpanSetting.FontColorCode))
                {
                    span.TextColor = (Color) Application.Current.Resources["BlackColor"];
                }
                else
                {
                    Color customColor = Color.FromHex(eachSpanSetting.FontColorCode);
                    if (customColor == Color.Default)
                    {
                        span.TextColor = (Color) Application.Current.Resources["BlackColor"];
                    }
                    else
                    {
                        span.TextColor = customColor;
                    }
                }

                // With no size tag the span's FontSize stays at its default, so the label's own
                // style decides the size.
                if (eachSpanSetting.ActualFontSize != null)
                {
                    span.FontSize = eachSpanSetting.ActualFontSize.GetValueOrDefault();
                }

                if (param.SpanGesture != null)
                {
                    span.GestureRecognizers.Add(param.SpanGesture);
                }

                label.FormattedText.Spans.Add(span);
            }

            return label;
        }

        /// <summary>
        /// The capture group in the split pattern keeps the tags themselves in the output, and
        /// empty pieces are dropped. Example: "a&lt;b&gt;bold&lt;/b&gt;" splits into "a",
        /// "&lt;b&gt;", "bold", "&lt;/b&gt;". The &lt;p&gt; and &lt;n&gt; tags are not part of the
        /// pattern because SimplifyTag has already replaced them.
        /// </summary>
        private static List<TextToken> BuildTextTokenList(string textWithCustomTag)
        {
            IEnumerable<string> splitStringList = Regex
                .Split(textWithCustomTag, @"(<size\s?=.+?>|<\/size>|<b>|<\/b>|<middle>|<\/middle>|<color\s?=.+?>|<\/color>)", RegexOptions.IgnoreCase)
                .Where(s => s != string.Empty);

            Regex openingSizeTagPattern = new Regex(OpeningSizeTagPattern);
            Regex closingSizeTagPattern = new Regex(ClosingSizeTagPattern);
            Regex openingBoldTagPattern = new Regex(OpeningBoldTagPattern);
            Regex closingBoldTagPattern = new Regex(ClosingBoldTagPattern);
            Regex openingMiddleTagPattern = new Regex(OpeningMiddleTagPattern);
            Regex closingMiddleTagPattern = new Regex(ClosingMiddleTagPattern);
            Regex openingColorTagPattern = new Regex(OpeningColorTagPattern);
            Regex closingColorTagPattern = new Regex(ClosingColorTagPattern);

            // Holds the tags open at the current position, innermost on top; each text piece reads
            // its formatting from the whole stack.
            Stack<CustomTag> tagStack = new Stack<CustomTag>();
            List<TextToken> textTokens = new List<TextToken>();

            foreach (string eachText in splitStringList)
            {
                // Defined inside the loop, so it captures the current eachText and the stack as it
                // stands when called.
                void AddTextToken()
                {
                    var token = new TextToken()
                    {
                        Text = eachText,
                        Properties = GetTextTokenPropertiesByTagStack(tagStack),
                    };
                    textTokens.Add(token);
                }

                // A closing tag pops only when it matches the tag on top of the stack; a stray or
                // mismatched closing tag is kept as literal text. Example: "<b>x</size>" renders
                // "</size>" as text and leaves bold open for the text that follows.
                void RemoveTag(CustomTag.TagType closingTagType)
                {
                    if (!RemoveLastTagByClosingTag(tagStack, closingTagType))
                    {
                        AddTextToken();
                    }
                }

                if (openingSizeTagPattern.Match(eachText).Success)
                {
                    // A size or color value that is empty or whitespace is stored as null, so the
                    // tag is still pushed but sets no size or color.
                    tagStack.Push(new CustomTag(CustomTag.TagType.FontSize, FindValueFromTag(eachText, OpeningSizeTagWithCaptureGroupPattern)));
                }
                else if (closingSizeTagPattern.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.FontSize);
                }
                else if (openingBoldTagPattern.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Bold));
                }
                else if (closingBoldTagPattern.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Bold);
                }
                else if (openingMiddleTagPattern.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Middle));
                }
                else if (closingMiddleTagPattern.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Middle);
                }
                else if (openingColorTagPattern.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Color, FindValueFromTag(eachText, OpeningColorTagWithCaptureGroupPattern)));
                }
                else if (closingColorTagPattern.Match(eachText).Success)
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
        /// Example: "&lt;p&gt;Hello&lt;n&gt;World&lt;/p&gt;" becomes a newline, five spaces,
        /// "Hello", a newline, then "World"; a closing &lt;/p&gt; just disappears.
        /// </summary>
        private static string SimplifyTag(string text)
        {
            var indentValue = Environment.NewLine + new string(' ', indentTotalSpace);
            string convertedText = Regex.Replace(
                Regex.Replace(
                    Regex.Replace(text, OpeningIndentTagPattern, indentValue, RegexOptions.IgnoreCase),
                    ClosingIndentTagPattern, "", RegexOptions.IgnoreCase),
                NewlineTagPattern, Environment.NewLine, RegexOptions.IgnoreCase);

            return convertedText;
        }

        /// <summary>
        /// Example: for "&lt;color="#FF0000"&gt;" the capture is "#FF0000" once the double quotes
        /// are stripped. Returns null when the tag does not match or the captured value is empty or
        /// whitespace.
        /// </summary>
        private static string FindValueFromTag(string tag, string openingTagPattern)
        {
            MatchCollection matches = new Regex(openingTagPattern, RegexOptions.IgnoreCase).Matches(tag);
            Match firstMatch = matches.Count > 0 ? matches[0] : null;

            if (firstMatch != null && firstMatch.Groups != null && firstMatch.Groups.Count > 1)
            {
                string value = firstMatch.Groups[1].Value;
                string valueWithoutQuotes = value;

                if (!string.IsNullOrWhiteSpace(value))
                {
                    valueWithoutQuotes = value.Replace("\"", "");
                    return valueWithoutQuotes;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false without changing the stack when it is empty or its top tag is of a
        /// different type, so the caller treats the closing tag as text.
        /// </summary>
        private static bool RemoveLastTagByClosingTag(Stack<CustomTag> tagStack, CustomTag.TagType closingTagType)
        {
            if (tagStack.Count > 0)
            {
                var last = tagStack.Peek();
                if (last.Type == closingTagType)
                {
                    tagStack.Pop();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stack.ToList enumerates from the top down, so the innermost size or color tag wins
        /// because only the first value found is kept; bold and center become true if any matching
        /// tag is open. Example: "&lt;size=20&gt;&lt;size=12&gt;x" gives x a size of 12. A size
        /// that does not parse as a double leaves FontSize null, which lets an outer size tag apply
        /// instead.
        /// </summary>
        private static TextTokenProperties GetTextTokenPropertiesByTagStack(Stack<CustomTag> tagStack)
        {
            double? ConvertToNullableDouble(string text)
            {
                if (!string.IsNullOrWhiteSpace(text) && double.TryParse(text.Replace("\"", ""), out double size))
                {
                    return size;
                }
                return null;
            }

            TextTokenProperties properties = new TextTokenProperties();

            foreach (CustomTag eachTag in tagStack.ToList())
            {
                switch (eachTag.Type)
                {
                    case CustomTag.TagType.Bold:
                        properties.IsBold = true;
                        break;
                    case CustomTag.TagType.Middle:
                        properties.IsCenter = true;
                        break;
                    case CustomTag.TagType.FontSize:
                        if (!properties.FontSize.HasValue) properties.FontSize = ConvertToNullableDouble(eachTag.Value);
                        break;
                    case CustomTag.TagType.Color:
                        if (string.IsNullOrWhiteSpace(properties.FontColorCode)) properties.FontColorCode = eachTag.Value;
                        break;
                }
            }

            return properties;
        }

        /// <summary>
        /// Returns whether the consent page should be skipped and whether an error occurred.
        /// NewCustomer queries consent with an empty id, while ExistingCustomer uses Id_No from the
        /// saved draft model. On success this method itself saves the result and pushes
        /// PDPAConsentPage.
        /// </summary>
        private static async Task<(bool IsSkipConsentPage, bool IsError)> TryGoToPDPAConsentPage(Page currentPage)
        {
            bool isSkipConsentPage = false;
            bool isError = false;

            ConsentResultEntity consentResult = new ConsentResultEntity();
            switch (IFinModel.Instance.EsigFlow)
            {
                case ESignatureFlow.NewCustomer:
                    consentResult = await PrinoMex.Current.Connection.NewESignatureGetConsent("");
                    break;
                case ESignatureFlow.ExistingCustomer:
                    string idNumber = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                    consentResult = await PrinoMex.Current.Connection.ESignatureGetConsent(idNumber);
                    break;
                default:
                    break;
            }

            // On failure, a result flagged IsUnsuccessPage leads to the NDID unsuccessful page,
            // and anything else shows an error alert. Either way isError is set and
            // isSkipConsentPage stays false, so the caller does not go on to the terms page.
            if (consentResult == null || consentResult.IsError())
            {
                if (consentResult?.IsUnsuccessPage == true)
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new ESignatureNDIDUnsuccessPage(consentResult), 1);
                }
                else
                {
                    await IFinHelper.ShowErrorDisplayAlert(currentPage, consentResult);
                }
                
                isError = true;
            }
            else if(consentResult.ConsentResult == false)
            {
                // A ConsentResult of false means the server has no consent to collect, which tells
                // the caller to go straight to the terms page.
                isSkipConsentPage = true;
            }
            else
            {
                consentResult.ConsentHeader			=	PrinoMex.Current.Language == "en" ? consentResult.ConsentHeader			: consentResult.ConsentHeader;
                consentResult.ConsentBody			=	PrinoMex.Current.Language == "en" ? consentResult.ConsentBody			: consentResult.ConsentBody;
                consentResult.ConsentFooter			=	PrinoMex.Current.Language == "en" ? consentResult.ConsentFooter			: consentResult.ConsentFooter;
                consentResult.ConsentFooterLink		=	PrinoMex.Current.Language == "en" ? consentResult.ConsentFooterLink		: consentResult.ConsentFooterLink;
                consentResult.ConsentFooterLinkUrl	=	PrinoMex.Current.Language == "en" ? consentResult.ConsentFooterLinkUrl	: consentResult.ConsentFooterLinkUrl;
                consentResult.LinkCaption			=	PrinoMex.Current.Language == "en" ? consentResult.LinkCaption			: consentResult.LinkCaption;
                consentResult.LinkUrl				=	PrinoMex.Current.Language == "en" ? consentResult.LinkUrl				: consentResult.LinkUrl;
                consentResult.Version				=	PrinoMex.Current.Language == "en" ? consentResult.Version				: consentResult.Version;

                if (consentResult.ConsentGroup != null)
                {
                    foreach (var i in consentResult.ConsentGroup)
                    {
                        i.GroupHeader					=	PrinoMex.Current.Language == "en" ? i.GroupHeader				: i.GroupHeader;
                        i.GroupBody						=	PrinoMex.Current.Language == "en" ? i.GroupBody					: i.GroupBody;
                        foreach (var j in i.ConsentList)
                        {
                            j.ConsentText				=	PrinoMex.Current.Language == "en" ? j.ConsentText				: j.ConsentText;
                        }
                    }
                }

                if (consentResult.RemarkList != null)
                {
                    foreach (var i in consentResult.RemarkList)
                    {
                        i.RemarkBody					=	PrinoMex.Current.Language == "en" ? i.RemarkBody					: i.RemarkBody;
                        i.RemarkCaption					=	PrinoMex.Current.Language == "en" ? i.RemarkCaption				: i.RemarkCaption;
                        i.RemarkHeader					=	PrinoMex.Current.Language == "en" ? i.RemarkHeader				: i.RemarkHeader;
                    }
                }

                // The result is stored in the shared draft model before saving, so the persisted
                // blob also carries whatever privacy-notice and save-consent data that model
                // already holds. The save's return value is not checked.
                IFinSaveDraftModel.Instance.PDPASavaData.PDPAConsentSaveData = consentResult;
                SavePDPAorPrivacyNoticeToSQLiteD(IFinSaveDraftModel.Instance.PDPASavaData);
                

                // The same replace-or-push rule used for the terms pages: an OTP confirmation page
                // on top of the stack is replaced by the consent page.
                if (currentPage.Navigation.NavigationStack[currentPage.Navigation.NavigationStack.Count - 1] is ConfirmOTPNewPage)
                {
                    await currentPage.SafePushAndRemoveCurrentPage(new PDPAConsentPage(consentResult));
                }
                else
                {
                    await currentPage.SafePushAsync(new PDPAConsentPage(consentResult));
                }
                
            }

            return (isSkipConsentPage, isError);
        }
        
        /// <summary>
        /// Serializes the data to JSON, encrypts it, and computes the checksum over the plaintext
        /// JSON, which ReadPDPAorPrivacyNoticeToFromSQLite recomputes after decrypting. When a
        /// "PDPA" row already exists, the new record takes the ID of the last such row; otherwise
        /// its ID is left unset. Returns whatever ConnectDBSaveItem returns.
        /// </summary>
        public static int SavePDPAorPrivacyNoticeToSQLiteD(ESignaturePDPAandPrivacyNotice dataSaveToSQLite)
        {
            string jsonSerializeSaveString = IFinHelper.IFinSerialize(dataSaveToSQLite);
            string encryptSaveString = IFinHelper.Encrypt(jsonSerializeSaveString);
            string checksum = IFinHelper.IFinCalculateChecksum(jsonSerializeSaveString);

            IFinModel.IFinDraftDatabase ifinSaveDraft = new IFinModel.IFinDraftDatabase
            {
                DraftID = "PDPA",
                SaveData = encryptSaveString,
                SaveDraftDate = DateTime.Now,
                Code = checksum
            };
            IFinDataAccess ifinSaveDb = new IFinDataAccess();

            // Only the last row with DraftID "PDPA" is considered, so any earlier rows with the
            // same DraftID are left as they are.
            var listSaveDraft = ifinSaveDb.ConnectDBGetItems().Where(i => i.DraftID == "PDPA").LastOrDefault();
            int saveResult = 0;
            if (listSaveDraft == null)
            {
                saveResult = ifinSaveDb.ConnectDBSaveItem(ifinSaveDraft);
            }
            else
            {
                ifinSaveDraft.ID = listSaveDraft.ID;
                saveResult = ifinSaveDb.ConnectDBSaveItem(ifinSaveDraft);
            }

            return saveResult;
        }

        /// <summary>
        /// Loads the last "PDPA" draft row, decrypts it, recomputes the checksum over the decrypted
        /// JSON and compares it with the stored Code. It deserializes only when the two match and
        /// returns a fresh object holding the three parts. An empty table, a checksum mismatch or
        /// any exception during reading, decrypting or parsing all give null.
        /// </summary>
        public static ESignaturePDPAandPrivacyNotice ReadPDPAorPrivacyNoticeToFromSQLite()
        {
            try
            {
                IFinDataAccess ifinLoadDb = new IFinDataAccess();

                var resaltData = ifinLoadDb.ConnectDBGetItems();
                if (resaltData.Count() == 0)
                {
                    return null;
                }
                else
                {
                    var jsonSaveData = resaltData.Where(a => a.DraftID == "PDPA").LastOrDefault();
                    string jsonSerializeLoadString = string.Empty;
                    if (jsonSaveData != null)
                    {
                        jsonSerializeLoadString = IFinHelper.Decrypt(jsonSaveData.SaveData);
                    }

                    // The checksum is computed over the plaintext, as on save, so content that
                    // decrypts to anything other than what was saved fails the comparison and
                    // yields null.
                    string checksum = IFinHelper.IFinCalculateChecksum(jsonSerializeLoadString);

                    if (checksum == jsonSaveData.Code)
                    {
                        var saveModel = JsonConvert.DeserializeObject<ESignaturePDPAandPrivacyNotice>(jsonSerializeLoadString);

                        var dataToReturn = new ESignaturePDPAandPrivacyNotice
                        {
                            PDPAConsentSaveData = saveModel.PDPAConsentSaveData,
                            PrivacyNoticeSaveData = saveModel.PrivacyNoticeSaveData,
                            SaveConsentSaveData = saveModel.SaveConsentSaveData
                        };
                        return dataToReturn;
                    }

                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }

        }

    }
}
