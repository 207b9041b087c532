/*
 * Turns a string marked up with a small tag set into Xamarin.Forms labels and appends them to a
 * StackLayout. The class also holds a URI-repair helper, a server-config check for the privacy
 * notice, and two consent-page callbacks. Rendering starts in AddContentWithCustomTag. SimplifyTag
 * then rewrites indent and newline tags into plain whitespace. BuildTextTokenList splits on the
 * style tags and tracks open tags on a stack, and CreateLabelListWithCustomTag groups consecutive
 * tokens of the same alignment into one label built by CreateLabel. Each callback blocks on
 * unchecked required consents; otherwise it submits the consent values and navigates to the next
 * page of its flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Login;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.New;

namespace BrasaRex.Views.OpenAccOnline
{
    /// <summary>
    /// Custom tag supported: indent/newline/bold/middle/size/color
    /// Usage:
    ///  - indent: <p></p>
    ///  - newline: <n>
    ///  - bold: <b></b>
    ///  - middle: <middle></middle>
    ///  - size: <size="10"></size> // specific number
    ///  - color: <color="#FF0000"></color> // RGB color code
    /// </summary>
    public class JHWPDPA
    {
        /// <summary>
        /// Font family used for each span.
        /// </summary>
        public enum SpanFontType
        {
            /// <summary>
            /// Each member selects a pair of regular and bold font files in SpanSetting.FontFamily.
            /// A new member needs a matching case there, or reading FontFamily throws
            /// InvalidOperationException.
            /// </summary>
            Dalviro,
            ThongTerm
        }

        #region Custom class
        /// <summary>
        /// Represent one span.
        /// </summary>
        private class SpanSetting
        {
            /// <summary>
            /// Holds the resolved style of one span. The raw size, bold flag and font type stay
            /// private because CreateLabel reads only the derived ActualFontSize and FontFamily.
            /// </summary>
            private readonly double? fontSize;
            private readonly bool isBold;
            private readonly SpanFontType fontType;

            public SpanSetting(
                string text,
                double? fontSize,
                bool isBold,
                SpanFontType fontType,
                string fontColorCode)
            {
                Text = text;
                this.fontSize = fontSize;
                this.isBold = isBold;
                this.fontType = fontType;
                FontColorCode = fontColorCode;
            }

            /// <summary>
            /// The text of this Span.
            /// </summary>
            public string Text { get; }

            /// <summary>
            /// The actual font size (already multiply with FontUtils.CurrentMultiplier) of this Span.
            /// Always be null if the custom 'size' tag is not supplied in CustomTag.
            /// </summary>
            public double? ActualFontSize => this.fontSize.HasValue ? this.fontSize.Value * FontUtils.CurrentMultiplier : default(double?);

            /// <summary>
            /// The font family of this Span.
            /// </summary>
            public string FontFamily
            {
                // Bold is folded into the family name rather than set as a font attribute, so each
                // family needs its own bold font file.
                get
                {
                    switch (this.fontType)
                    {
                        case JHWPDPA.SpanFontType.Dalviro:
                            return this.GetDalviroFontFamily();
                        case JHWPDPA.SpanFontType.ThongTerm:
                            return this.GetThongTermFontFamily();
                        default:
                            throw new InvalidOperationException($"Invalid enum: {this.fontType}");
                    }
                }
            }

            /// <summary>
            /// Raw color text taken from a color tag, possibly null or not a valid hex code.
            /// CreateLabel checks it and falls back to the BlackColor resource.
            /// </summary>
            public string FontColorCode { get; }

            private string GetDalviroFontFamily()
            {
                if (this.isBold)
                {
                    // Android loads a font by its asset path followed by '#' and the face name,
                    // while other platforms take the face name alone.
                    return Device.RuntimePlatform == Device.Android ?
                        "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold" :
                        "DalviroCondensedBold";
                }
                else
                {
                    return Device.RuntimePlatform == Device.Android ?
                        "Fonts/DalviroCondensed.ttf#DalviroCondensed" :
                        "DalviroCondensed";
                }
            }

            /// <summary>
            /// Same platform split as the Dalviro pair, but the files are OpenType instead of
            /// TrueType.
            /// </summary>
            private string GetThongTermFontFamily()
            {
                if (this.isBold)
                {
                    return Device.RuntimePlatform == Device.Android ?
                        "Fonts/Thongterm-Bold.otf#Thongterm-Bold" :
                        "Thongterm-Bold";
                }
                else
                {
                    return Device.RuntimePlatform == Device.Android ?
                        "Fonts/Thongterm-Roman.otf#Thongterm-Roman" :
                        "Thongterm-Roman";
                }
            }
        }

        /// <summary>
        /// One run of plain text between tags, paired with the style derived from the tags that
        /// were open when it was read.
        /// </summary>
        private class TextToken
        {
            public string Text
            {
                get;
                set;
            }

            public TextTokenProperties Properties
            {
                get;
                set;
            }

            public override string ToString()
            {
                return "TextToken: Text=" + Text + ", " +
                    $"IsBold={Properties.IsBold}, " +
                    $"IsCenter={Properties.IsCenter}, " +
                    $"FontSize={Properties.FontSize}, " +
                    $"FontColorCode={Properties.FontColorCode}";
            }
        }

        /// <summary>
        /// Flattened style of a token: bold and center are set if any such tag is open, while size
        /// and color come from the innermost usable tag.
        /// </summary>
        private class TextTokenProperties
        {
            public bool IsBold
            {
                get;
                set;
            }

            public bool IsCenter
            {
                get;
                set;
            }

            public double? FontSize
            {
                get;
                set;
            }

            public string FontColorCode
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One opening tag kept on the parse stack. Value holds the unquoted argument for size and
        /// color tags and is null for bold and middle.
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

            public CustomTag(TagType type, string value = null)
            {
                Type = type;
                Value = value;
            }

            public TagType Type { get; }

            /// <summary>
            /// Value in the format of 'value' in case on <color="value">, <size="value">, ...
            /// </summary>
            public string Value { get; private set; }
        }
        #endregion

        #region Constant
        /// <summary>
        /// Number of spaces inserted after the line break that replaces each opening indent tag.
        /// </summary>
        private const int indentTotalSpace = 5;

        /// <summary>
        /// Indent and newline tags are replaced by SimplifyTag before splitting, so they never
        /// reach the tag stack.
        /// </summary>
        private const string OpeningIndentTagPattern = @"<p>";
        private const string ClosingIndentTagPattern = @"<\/p>";
        private const string NewlineTagPattern = @"<n>";

        /// <summary>
        /// The lazy .+? stops at the first '&gt;', so a tag argument cannot contain '&gt;'. The \s?
        /// allows one optional whitespace before '='. The split pattern in BuildTextTokenList
        /// repeats these style patterns inline and must be kept in step with them.
        /// </summary>
        private const string OpeningSizeTagPattern = @"<size\s?=.+?>";
        /// <summary>
        /// Same as the opening pattern but captures the argument. For a size tag with the quoted
        /// argument 10, the group holds 10 with its quotes, which FindValueFromTag then strips.
        /// </summary>
        private const string OpeningSizeTagWithCaptureGroupPattern = @"<size\s?=(.+?)>";
        private const string ClosingSizeTagPattern = @"<\/size>";
        private const string OpeningBoldTagPattern = @"<b>";
        private const string ClosingBoldTagPattern = @"<\/b>";
        private const string OpeningMiddleTagPattern = @"<middle>";
        private const string ClosingMiddleTagPattern = @"<\/middle>";
        private const string OpeningColorTagPattern = @"<color\s?=.+?>";
        private const string OpeningColorTagWithCaptureGroupPattern = @"<color\s?=(.+?)>";
        private const string ClosingColorTagPattern = @"<\/color>";
        #endregion

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private JHWPDPA()
        {
        }

        /// <summary>
        /// Bundles the rendering inputs. Only the left and right of LabelGroupMargin go on every
        /// label; the top goes on the first label and the bottom on the last.
        /// </summary>
        public class ContentWithCustomTagParam
        {
            public StackLayout ContentLayout { get; set; }
            public string ContentWithCustomTag { get; set; }
            public SpanFontType FontType { get; set; }
            public Thickness LabelGroupMargin { get; set; }
            /// <summary>
            /// Optional: supply automation id prefix to label control
            /// </summary>
            public string AutomationIdPrefix { get; set; } = "";
            /// <summary>
            /// Optional: supply gesture to be added to each span
            /// </summary>
            public IGestureRecognizer SpanGesture { get; set; }
            /// <summary>
            /// Optional: supply custom line height value        
            /// </summary>
            public double? LineHeight { get; set; }
        }

        /// <summary>
        /// Convenience overload. It leaves SpanGesture unset, so spans created through this entry
        /// point get no gesture recognizer.
        /// </summary>
        public static void AddContentWithCustomTag(
            StackLayout contentLayout,
            string contentWithCustomTag,
            SpanFontType fontType,
            Thickness labelGroupMargin,
            string automationIdPrefix = "",
            double? lineHeight = null
        )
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

        public static void AddContentWithCustomTag(ContentWithCustomTagParam param)
        {
            Thickness labelMargin = new Thickness(param.LabelGroupMargin.Left, 0, param.LabelGroupMargin.Right, 0); // Whether to include top and bottom margin is based on condition
            // Labels come back in text order, which the first and last margin steps below depend
            // on.
            List<Label> labelList = CreateLabelListWithCustomTag(param, labelMargin);

            Label firstLabel = labelList.FirstOrDefault();
            if (firstLabel != null)
            {
                // Top margin
                Thickness existingMargin = firstLabel.Margin;
                double newTopMargin = param.LabelGroupMargin.Top;
                firstLabel.Margin = new Thickness(existingMargin.Left, newTopMargin, existingMargin.Right, existingMargin.Bottom);
            }

            // When there is only one label it is both first and last. Reading its margin again
            // here keeps the top value set above, so it ends up with both the top and bottom group
            // margins.
            Label lastLabel = labelList.LastOrDefault();
            if (lastLabel != null)
            {
                // Bottom margin
                Thickness existingMargin = lastLabel.Margin;
                double newBottomMargin = param.LabelGroupMargin.Bottom;
                lastLabel.Margin = new Thickness(existingMargin.Left, existingMargin.Top, existingMargin.Right, newBottomMargin);
            }

            // Labels are appended after the layout's existing children and nothing is cleared, so
            // calling this twice on the same layout shows the content twice.
            foreach (var eachLabel in labelList)
            {
                param.ContentLayout.Children.Add(eachLabel);
            }
        }

        public static Uri GetValidUri(string url) // Do the best to get a valid url
        {
            url = url.GetValueOrDefault("").Trim();

            Uri validUriHolder;

            string firstTry = url;
            bool valid = Uri.TryCreate(firstTry, UriKind.Absolute, out validUriHolder);

            if (!valid)
            {
                // Escaping turns characters such as spaces into percent escapes, which rescues
                // input that already has a scheme but contains illegal characters.
                var secondTry = Uri.EscapeUriString(url);
                valid = Uri.TryCreate(secondTry, UriKind.Absolute, out validUriHolder);
            }

            if (!valid)
            {
                // Handles input without a scheme by assuming http.
                var thirdTry = "http://" + Uri.EscapeUriString(url);
                valid = Uri.TryCreate(thirdTry, UriKind.Absolute, out validUriHolder);
            }

            if (!valid)
            {
                // Remove space
                var fourthTry = "http://" + Uri.EscapeUriString(Regex.Replace(url, @"\s+", ""));
                valid = Uri.TryCreate(fourthTry, UriKind.Absolute, out validUriHolder);
            }

            // Null when all four attempts fail.
            return valid ? validUriHolder : null;
        }

        /// <summary>
        /// Returns true only when the server config value parses as a Version and the app's own
        /// version is at or above it. A missing, errored, empty or unparsable config hides the
        /// notice. Note that new Version throws if PrinoMex.Version cannot be parsed.
        /// </summary>
        public static async Task<bool> ShouldShowPrivacyNoticeBySystemConfig()
        {
            // The continuation need not resume on the UI thread, which is fine because the rest of
            // the method only compares versions.
            var systemConfig = await PrinoMex.Current.Connection.GetConfigByConfigName(
                "PDPA",
                "PRIVACY_APP_VERSION"
            ).ConfigureAwait(false);

            if (systemConfig != null && !systemConfig.IsError() &&
                !systemConfig.ConfigValue.IsNullOrEmpty() &&
                Version.TryParse(systemConfig.ConfigValue, out var updateVersionFromDb))
            {
                // Version compares component by component, so a config of 2.10 counts as above 2.9
                // even though it sorts lower as text.
                if (new Version(PrinoMex.Version) >= updateVersionFromDb)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the tokens in order and starts a new label each time the alignment changes, since
        /// HorizontalTextAlignment applies to a whole label. For example, A, then B inside a middle
        /// tag, then C yields three labels: start, center, start. Empty content yields no tokens
        /// and so an empty list.
        /// </summary>
        private static List<Label> CreateLabelListWithCustomTag(ContentWithCustomTagParam param, Thickness labelMargin)
        {
            List<Label> labelList = new List<Label>();

            // Indent and newline tags must be rewritten before tokenizing, because the split
            // pattern does not recognize them.
            List<TextToken> textTokenList = BuildTextTokenList(SimplifyTag(param.ContentWithCustomTag.GetValueOrDefault("")));
            List<SpanSetting> spanSettings = new List<SpanSetting>();
            TextAlignment lastTextAlignment = TextAlignment.Start;

            int labelCount = 0;

            // Captures spanSettings, lastTextAlignment and labelCount by reference, so it must run
            // before the list is cleared and before the alignment is updated. The counter advances
            // only when a prefix is given, producing ids prefix_1, prefix_2 and so on in label
            // order.
            void AddLabelWithLastTextAlignment() /* NOTE: This function cannot has access modifier */
            {
                var automationId = (string.IsNullOrWhiteSpace(param.AutomationIdPrefix)) ?
                    "" :
                    $"{param.AutomationIdPrefix}_{++labelCount}";

                labelList.Add(
                    CreateLabel(spanSettings, lastTextAlignment, automationId, labelMargin, param)
                );
            }

            bool firstEntry = true;

            foreach (var eachTextToken in textTokenList)
            {
                // Middle is the only tag that affects grouping. Changes in bold, size or color
                // stay within the same label as separate spans.
                var existingTextAlignment = eachTextToken.Properties.IsCenter ? TextAlignment.Center : TextAlignment.Start;

                // The first token only seeds the alignment, so no empty label is emitted before
                // it.
                if (firstEntry)
                {
                    firstEntry = false;
                    lastTextAlignment = existingTextAlignment; // Set initial value
                }
                else if (existingTextAlignment != lastTextAlignment)
                {
                    AddLabelWithLastTextAlignment();
                    spanSettings.Clear();

                    lastTextAlignment = existingTextAlignment;
                }

                spanSettings.Add(
                    new SpanSetting(eachTextToken.Text, eachTextToken.Properties.FontSize, eachTextToken.Properties.IsBold, param.FontType, eachTextToken.Properties.FontColorCode)
                );
            }

            // Flushes the final group, which the loop never emits on its own.
            if (spanSettings.Count > 0)
            {
                AddLabelWithLastTextAlignment();
            }

            return labelList;
        }

        /// <summary>
        /// Builds one label whose FormattedText holds one span per setting, in order. Alignment and
        /// margin are set per label, while font, color, size, line height and gesture are set per
        /// span.
        /// </summary>
        private static Label CreateLabel(List<SpanSetting> spanSettings, TextAlignment textAlignment, string automationId, Thickness labelMargin, ContentWithCustomTagParam param)
        {
            Label label = new Label
            {
                AutomationId = automationId,
                HorizontalTextAlignment = textAlignment, // Alignment of the whole label
                Margin = labelMargin
            };

            label.FormattedText = new FormattedString();

            foreach (var eachSpanSetting in spanSettings)
            {
                var span = new Span
                {
                    Text = eachSpanSetting.Text,
                    FontFamily = eachSpanSetting.FontFamily
                };

                // Line height is applied to every span alike; when it is not supplied, the
                // platform default is kept.
                if (param.LineHeight.HasValue)
                {
                    span.LineHeight = param.LineHeight.Value;
                }

                #region Styling for each Span
                {
                    // Spans without a color tag, or whose code does not convert to a color, use
                    // the app's BlackColor resource rather than the label default.
                    if (string.IsNullOrWhiteSpace(eachSpanSetting.FontColorCode))
                    {
                        span.TextColor = (Color)(Application.Current.Resources["BlackColor"]);
                    }
                    else
                    {
                        Color color = Color.FromHex(eachSpanSetting.FontColorCode);

                        if (color == Color.Default) // Color code could not be converted to a valid color
                        {
                            span.TextColor = (Color)(Application.Current.Resources["BlackColor"]);
                        }
                        else
                        {
                            span.TextColor = color;
                        }
                    }

                    // With no size tag, FontSize is left alone, so the span keeps the default size
                    // and the multiplier is not applied.
                    if (eachSpanSetting.ActualFontSize != null)
                    {
                        span.FontSize = eachSpanSetting.ActualFontSize.Value;
                    }
                }
                #endregion

                // The same recognizer instance is attached to every span, so one handler receives
                // taps from all of them.
                if (param.SpanGesture != null)
                {
                    span.GestureRecognizers.Add(param.SpanGesture);
                }

                label.FormattedText.Spans.Add(span);
            }

            return label;
        }

        /// <summary>
        /// Turns the simplified text into tokens in order, taking each piece's style from a stack
        /// of the tags open at that moment. Because the split pattern is one capture group,
        /// Regex.Split keeps each tag as its own piece, and the empty pieces between adjacent tags
        /// are dropped. For example, x, then y inside a bold tag, splits into four pieces and
        /// yields a plain token x and a bold token y.
        /// </summary>
        private static List<TextToken> BuildTextTokenList(string textWithCustomTag)
        {
            var listWithControlTag = Regex.Split(textWithCustomTag, @"(<size\s?=.+?>|<\/size>|<b>|<\/b>|<middle>|<\/middle>|<color\s?=.+?>|<\/color>)", RegexOptions.IgnoreCase)
                .Where(s => s != string.Empty);

            #region Regex
            // Each piece from the split is tested against these patterns in turn.
            Regex regexOpeningSize = new Regex(JHWPDPA.OpeningSizeTagPattern);
            Regex regexClosingSize = new Regex(JHWPDPA.ClosingSizeTagPattern);
            Regex regexOpeningBold = new Regex(JHWPDPA.OpeningBoldTagPattern);
            Regex regexClosingBold = new Regex(JHWPDPA.ClosingBoldTagPattern);
            Regex regexOpeningMiddle = new Regex(JHWPDPA.OpeningMiddleTagPattern);
            Regex regexClosingMiddle = new Regex(JHWPDPA.ClosingMiddleTagPattern);
            Regex regexOpeningColor = new Regex(JHWPDPA.OpeningColorTagPattern);
            Regex regexClosingColor = new Regex(JHWPDPA.ClosingColorTagPattern);
            #endregion

            // An opening tag that is never closed stays on the stack and styles all remaining
            // text.
            Stack<CustomTag> tagStack = new Stack<CustomTag>();
            List<TextToken> textTokens = new List<TextToken>();

            foreach (var eachText in listWithControlTag)
            {
                // The local functions capture the current piece, so each call records the piece
                // being examined.
                void AddTextToken()
                {
                    var textToken = new TextToken
                    {
                        Text = eachText,
                        Properties = GetTextTokenPropertiesByTagStack(tagStack)
                    };

                    textTokens.Add(textToken);
                }

                // A closing tag pops only when it matches the top of the stack. An out-of-order or
                // unmatched closing tag leaves the stack unchanged, and its own text becomes a
                // token.
                void RemoveTag(CustomTag.TagType closingTagType)
                {
                    if (!RemoveLastTagByClosingTag(tagStack, closingTagType))
                    {
                        // For the case where user force a newline at the middle of a paragraph. For example, pdpa_paragraph_jadhai_8.
                        // In other word, no opening tag.
                        AddTextToken();
                    }
                }

                #region Checks with each pattern
                // Each piece matches at most one branch; any piece that is not a style tag becomes
                // text.
                if (regexOpeningSize.Match(eachText).Success)
                {
                    // A blank argument gives null here, which GetTextTokenPropertiesByTagStack
                    // treats as no size.
                    var size = FindValueFromTag(eachText, JHWPDPA.OpeningSizeTagWithCaptureGroupPattern);
                    tagStack.Push(new CustomTag(CustomTag.TagType.FontSize, size));
                }
                else if (regexClosingSize.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.FontSize);
                }
                else if (regexOpeningBold.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Bold));
                }
                else if (regexClosingBold.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Bold);
                }
                else if (regexOpeningMiddle.Match(eachText).Success)
                {
                    tagStack.Push(new CustomTag(CustomTag.TagType.Middle));
                }
                else if (regexClosingMiddle.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Middle);
                }
                else if (regexOpeningColor.Match(eachText).Success)
                {
                    var color = FindValueFromTag(eachText, JHWPDPA.OpeningColorTagWithCaptureGroupPattern);
                    tagStack.Push(new CustomTag(CustomTag.TagType.Color, color));
                }
                else if (regexClosingColor.Match(eachText).Success)
                {
                    RemoveTag(CustomTag.TagType.Color);
                }
                #endregion
                else
                {
                    AddTextToken();
                }
            }

            return textTokens;
        }

        /// <summary>
        /// Runs before tokenizing, so indentation and line breaks become ordinary text inside
        /// tokens. Each opening indent tag becomes Environment.NewLine plus five spaces, closing
        /// indent tags are removed, and each newline tag becomes Environment.NewLine, all matched
        /// case-insensitively.
        /// </summary>
        private static string SimplifyTag(string text)
        {
            string newIndent = Environment.NewLine + new string(' ', JHWPDPA.indentTotalSpace);

            return Regex.Replace(
                    Regex.Replace(
                        Regex.Replace(
                            text,
                            JHWPDPA.OpeningIndentTagPattern,
                            newIndent,
                            RegexOptions.IgnoreCase
                        ),
                        JHWPDPA.ClosingIndentTagPattern,
                        "",
                        RegexOptions.IgnoreCase
                    ),
                    JHWPDPA.NewlineTagPattern,
                    Environment.NewLine,
                    RegexOptions.IgnoreCase
            );
        }

        /// <summary>
        /// Find the value of an opening tag.
        /// For example, <size="10">Some text</size>, find the '10' from input 'tag'.
        /// </summary>
        /// <param name="openingTagPattern">
        /// Pattern that has one capture group.
        /// For example, @"<size\s?=(.+?)>"
        /// </param>
        private static string FindValueFromTag(string tag, string openingTagPattern)
        {
            // Only the first match is used, and Groups[1] is the single capture group the pattern
            // must have.
            var matches = new Regex(openingTagPattern, RegexOptions.IgnoreCase).Matches(tag);
            var nullableMatch = matches.Count > 0 ? matches[0] : null;

            if (nullableMatch != null && nullableMatch.Groups != null && nullableMatch.Groups.Count > 1)
            {
                var value = nullableMatch.Groups[1].Value;

                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Quotes are stripped, so quoted and unquoted arguments give the same value;
                    // for example, a quoted #FF0000 becomes #FF0000.
                    return value.Replace("\"", "");
                }
            }

            return null;
        }

        /// <summary>
        /// Pops only when the top tag has the closing type. It returns false for an empty stack or
        /// a mismatch, so the caller can treat the closing tag as text.
        /// </summary>
        private static bool RemoveLastTagByClosingTag(Stack<JHWPDPA.CustomTag> tagStack, CustomTag.TagType closingTagType)
        {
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

        /// <summary>
        /// Stack enumeration runs from the most recently opened tag downward, so for size and color
        /// the innermost tag wins: text inside size 10 and then size 14 gets 14. Bold and middle
        /// apply if any matching tag is open anywhere in the stack.
        /// </summary>
        private static TextTokenProperties GetTextTokenPropertiesByTagStack(Stack<CustomTag> tagStack)
        {
            // Parses with the current culture. A blank or unparsable argument yields null, which
            // lets an enclosing size tag apply instead.
            double? ConvertToNullableDouble(string text)
            {
                double d;
                if (!string.IsNullOrWhiteSpace(text) && double.TryParse(text.Replace("\"", ""), out d))
                {
                    return d;
                }

                return default(double?);
            }

            TextTokenProperties properties = new TextTokenProperties();

            foreach (var tagStackItem in tagStack.ToList())
            {
                switch (tagStackItem.Type)
                {
                    case CustomTag.TagType.Bold:
                        properties.IsBold = true;
                        break;
                    case CustomTag.TagType.Middle:
                        properties.IsCenter = true;
                        break;
                    case CustomTag.TagType.FontSize:
                        if (properties.FontSize == null)
                        {
                            properties.FontSize = ConvertToNullableDouble(tagStackItem.Value);
                        }
                        break;
                    case CustomTag.TagType.Color:
                        // A blank innermost color likewise falls through to the next enclosing
                        // color tag.
                        if (string.IsNullOrWhiteSpace(properties.FontColorCode))
                        {
                            properties.FontColorCode = tagStackItem.Value;
                        }
                        break;
                    default:
                        break;
                }
            }

            return properties;
        }
    }

    /// <summary>
    /// Callback for the new-customer consent page. It blocks on unchecked required consents;
    /// otherwise it submits them and routes by the customer flag.
    /// </summary>
    public class JHWPDPAConsentCallback : IJHWPDPAConsentCallback
    {
        public Task OnBackClicked(Page currentPage)
        {
            return currentPage.PopPage();
        }

        public Task OnAgreeClicked(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<String> requireConsent)
        {
            return this.GoToNextPage(currentPage, allConsentValue, requireConsent);
        }

        private async Task GoToNextPage(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<String> requireConsent)
        {
            // Required consents left unchecked block submission. OK keeps the user on the page and
            // scrolls to such a checkbox, while Cancel leaves the flow for the overview or login
            // page.
            if (this.IsShowPopup(allConsentValue, requireConsent))
            {                   
                if (!await currentPage.DisplayAlert("", JHWResources.pdpa_header_body_warning, StringResources.button_ok, StringResources.button_Cancel))
                {
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                }
                else
                {
                    if (allConsentValue.Count > 0 && requireConsent.Count > 0)
                    {
                        foreach (var checkUncheck in allConsentValue)
                        {
                            if (requireConsent.Contains(checkUncheck.Key) && !checkUncheck.Value)
                            {
                                // Stops at the first required, unchecked key whose checkbox the
                                // page manages to scroll to; keys it cannot find are skipped.
                                if (currentPage.ScrollToCheckbox(checkUncheck.Key))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The waiting sign stays up across both the submit call and the customer flag
                // call.
                FullWaitingSign.ShowWaitingSign(currentPage);

                var result = await PrinoMex.Current.Connection.SubmitPDPAConsentJadhai(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, allConsentValue);

                if (result != null && !result.IsError())
                {
                    bool process = true;
                    bool skipMobilePage = false;

                    ResultEntity getCustomerFlag = await PrinoMex.Current.Connection.GetCustomerFlag(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                    // A non-empty ResultID sets the customer-ID flag and an empty one clears it,
                    // before any error check on the same result.
                    if (!string.IsNullOrEmpty(getCustomerFlag.ResultID))
                    {
                        New.JHWUtils.SetCustomerIDFlag(true);
                    }
                    else
                    {
                        New.JHWUtils.SetCustomerIDFlag(false);
                    }

                    // An error code of 0000 does not stop the flow here. Any other error stops it
                    // and shows either the unsuccess page or an error dialog, as the result's
                    // IsUnsuccessPage requests.
                    if (process && getCustomerFlag.IsError() && getCustomerFlag.ErrorCode != "0000")
                    {
                        process = false;

                        FullWaitingSign.RemoveWaitingSign(currentPage);

                        if (getCustomerFlag.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new Views.OpenAccOnline.New.JHWUnsuccessPage(getCustomerFlag));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(currentPage, getCustomerFlag);
                        }
                    }

                    if (process)
                    {
                        // A blank value or 77 leads to the mobile phone page, and ac or au,
                        // compared after lowercasing, skips it. Any other value also leaves
                        // skipMobilePage false and leads to the mobile phone page.
                        if (string.IsNullOrEmpty(getCustomerFlag.ResultValue) || string.IsNullOrWhiteSpace(getCustomerFlag.ResultValue) || getCustomerFlag.ResultValue.ToLower() == "77")
                        {
                            skipMobilePage = false;
                        }
                        else if (getCustomerFlag.ResultValue.ToLower() == "ac" || getCustomerFlag.ResultValue.ToLower() == "au")
                        {
                            skipMobilePage = true;
                        }
                    }

                    FullWaitingSign.RemoveWaitingSign(currentPage);

                    if (process && skipMobilePage)
                    {
                        DependencyService.Get<INFCService>().IsNFCSupported();

                        // Navigation to the steps page is queued on the main thread. When the
                        // visit came from a deferred deep link, its campaign status is set to
                        // Apply first, and JHWOption is set to 1 before pushing.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (PrinoMex.Current.IsDeferredDeepLink)
                            {
                                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.JHWTransactionID.ToString(), DeferredDeeplink.DeeplinkStatus.Apply, null, null);
                            }
                            PrinoMex.Current.JHWOption = 1;
                            await currentPage.Navigation.PushAsync(new JHWStepsPage());
                        });
                    }

                    if (process)
                    {
                        if (!skipMobilePage)
                        {
                            await currentPage.Navigation.PushAsync(new JHWMobilePhonePage());
                        }
                    }
                }
                else
                {
                    // A null or error submit result replaces the navigation stack with the
                    // unsuccess page built from that result.
                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new Views.OpenAccOnline.New.JHWUnsuccessPage(result));
                }
            }
        }

        /// <summary>
        /// True when at least one key in allConsentValue is listed in requireConsent and unchecked;
        /// either collection being empty gives false. Required keys absent from the dictionary do
        /// not trigger it.
        /// </summary>
        public bool IsShowPopup(IDictionary<string, bool> allConsentValue, List<String> requireConsent)
        {
            if (allConsentValue.Count > 0 && requireConsent.Count > 0)
            {
                foreach (var checkUncheck in allConsentValue)
                {
                    if (requireConsent.Contains(checkUncheck.Key) && !checkUncheck.Value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Callback for the existing-customer consent page. The popup and scroll handling match
    /// JHWPDPAConsentCallback, but a successful submit goes straight to the existing-customer steps
    /// page.
    /// </summary>
    public class JHWPDPAConsentCallbackExisting : IJHWPDPAConsentCallback
    {
        public Task OnBackClicked(Page currentPage)
        {
            return currentPage.PopPage();
        }

        public Task OnAgreeClicked(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<String> requireConsent)
        {
            return this.GoToNextPage(currentPage, allConsentValue, requireConsent);
        }

        private async Task GoToNextPage(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<String> requireConsent)
        {
            // OK keeps the user on the page and scrolls to the first unchecked required consent
            // that can be found; Cancel leaves for the overview or login page.
            if (this.IsShowPopup(allConsentValue, requireConsent))
            {
                if (!await currentPage.DisplayAlert("", JHWResources.pdpa_header_body_warning, StringResources.button_ok, StringResources.button_Cancel))
                {
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                }
                else
                {
                    if (allConsentValue.Count > 0 && requireConsent.Count > 0)
                    {
                        foreach (var checkUncheck in allConsentValue)
                        {
                            if (requireConsent.Contains(checkUncheck.Key) && !checkUncheck.Value)
                            {
                                if (currentPage.ScrollToCheckbox(checkUncheck.Key))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                FullWaitingSign.ShowWaitingSign(currentPage);

                var result = await PrinoMex.Current.Connection.SubmitPDPAConsentJadhaiExisting(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, allConsentValue);

                // Unlike the new-customer flow, this path removes the waiting sign only on failure,
                // and every failure shows an error dialog rather than the unsuccess page.
                if (result != null && !result.IsError())
                {
                    // Only the current page is replaced, so earlier pages stay on the navigation
                    // stack.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveCurrentPage(currentPage, new JHWExistingStepsPage());
                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    await ErrorUtils.ShowErrorDialog(currentPage, result);
                }
            }
        }

        /// <summary>
        /// Same rule as the new-customer callback: a required key present with a false value
        /// triggers the popup.
        /// </summary>
        public bool IsShowPopup(IDictionary<string, bool> allConsentValue, List<String> requireConsent)
        {
            if (allConsentValue.Count > 0 && requireConsent.Count > 0)
            {
                foreach (var checkUncheck in allConsentValue)
                {
                    if (requireConsent.Contains(checkUncheck.Key) && !checkUncheck.Value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
