/*
 * Turns text marked up with custom tags into Xamarin.Forms Labels with formatted Spans and appends
 * them to a StackLayout; it also builds absolute URIs from loose text and adds a consent version
 * label. For tagged text, SimplifyTag first turns indent and newline tags into plain text.
 * BuildTextTokenList then splits on size, bold, middle and color tags, keeping a stack of open
 * tags so each run of text gets the formatting in force at that point.
 * CreateLabelListWithCustomTag groups consecutive runs with the same alignment into one Label, and
 * CreateLabel turns each run into a Span with font family, color and scaled size.
 * AddContentWithCustomTag applies the group's outer margins to the first and last labels before
 * adding them all in order.
 */
namespace BrasaRex.Views.NDID
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BrasaRex.Resources;
    using BrasaRex.Services;
    using BrasaRex.Views;
    using BrasaRex.Views.Adapters;
    using Xamarin.Forms;

    public class NDIDPDPAHelper
    {
        /// <summary>
        /// Number of spaces written after the line break that replaces each &lt;p&gt; tag in
        /// SimplifyTag.
        /// </summary>
        private const int indentTotalSpace = 5;
        private const string OpeningIndentTagPattern = "<p>";
        private const string ClosingIndentTagPattern = "<\\/p>";
        private const string NewlineTagPattern = "<n>";
        /// <summary>
        /// The lazy .+? ends the value at the first '&gt;'; the capture-group variant lets
        /// FindValueFromTag pull out that value, e.g. 16 from &lt;size=16&gt;.
        /// </summary>
        private const string OpeningSizeTagPattern = "<size\\s?=.+?>";
        private const string OpeningSizeTagWithCaptureGroupPattern = "<size\\s?=(.+?)>";
        private const string ClosingSizeTagPattern = "<\\/size>";
        private const string OpeningBoldTagPattern = "<b>";
        private const string ClosingBoldTagPattern = "<\\/b>";
        private const string OpeningMiddleTagPattern = "<middle>";
        private const string ClosingMiddleTagPattern = "<\\/middle>";
        private const string OpeningColorTagPattern = "<color\\s?=.+?>";
        private const string ClosingColorTagPattern = "<\\/color>";
        private const string OpeningColorTagWithCaptureGroupPattern = "<color\\s?=(.+?)>";
        public static NDIDFlowName NDIDFlow;
        public static NDIDServiceModeName NDIDServiceMode;

        /// <summary>
        /// Private so the type cannot be instantiated; callers use the static methods.
        /// </summary>
        private NDIDPDPAHelper()
        {
        }

        public enum NDIDFlowName
        {
            NewCustomer = 0,
            Subsidary = 1,
            IDP = 2,
            ExistingCasa = 3,
            Default = 4,
            Statement = 5,
            Stock = 6,
            NewCasa = 7,
        }

        public enum NDIDPDPAConsentFlow
        {
            OpenMTDOSavingNew = 2,
            OpenMTDOSavingExisting = 7,
            NDIDService = 14,
            CloseAccounteSaving = 15,
            DVP = 16,
        }

        public enum NDIDServiceModeName
        {
            Default = 0,
            NDIDMode1 = 1,
            NDIDMode2 = 2,
        }

        /// <summary>
        /// Selects the regular/bold font family pair that SpanSetting.FontFamily resolves for every
        /// span.
        /// </summary>
        public enum SpanFontType
        {
            Dalviro,
            ThongTerm,
        }

        /// <summary>
        /// Packs its arguments into a ContentWithCustomTagParam; SpanGesture is left null, so spans
        /// built through this overload get no gesture recognizer.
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
        /// All labels are built first and only then appended, so the layout receives the whole
        /// group in order; null, empty or whitespace-only content adds nothing.
        /// </summary>
        public static void AddContentWithCustomTag(ContentWithCustomTagParam param)
        {
            if (string.IsNullOrWhiteSpace(param.ContentWithCustomTag))
            {
                return;
            }

            // Each label gets the group's left and right margins but no vertical margin, so labels
            // sit flush against each other; the group's top and bottom go only to the outer labels
            // below, and a single label, being both first and last, gets both.
            Thickness newMargin = new Thickness(param.LabelGroupMargin.Left, 0, param.LabelGroupMargin.Right, 0);
            List<Label> labelList = CreateLabelListWithCustomTag(param, newMargin);

            Label firstLabel = labelList.FirstOrDefault();
            if (firstLabel != null)
            {
                var oldMargin = firstLabel.Margin;
                var topMargin = param.LabelGroupMargin.Top;
                firstLabel.Margin = new Thickness(oldMargin.Left, topMargin, oldMargin.Right, oldMargin.Bottom);
            }

            Label lastLabel = labelList.LastOrDefault();
            if (lastLabel != null)
            {
                var oldMargin = lastLabel.Margin;
                var bottomMargin = param.LabelGroupMargin.Bottom;
                lastLabel.Margin = new Thickness(oldMargin.Left, oldMargin.Top, oldMargin.Right, bottomMargin);
            }

            foreach (var each in labelList)
            {
                param.ContentLayout.Children.Add(each);
            }
        }

        public static Uri GetValidUri(string url)
        {
            url = (url.GetValueOrDefault("")).Trim();
            bool isValid = Uri.TryCreate(url, UriKind.Absolute, out Uri result);
            if (!isValid)
            {
                isValid = Uri.TryCreate(Uri.EscapeUriString(url), UriKind.Absolute, out result);
            }

            if (!isValid)
            {
                // Text without a scheme fails both absolute attempts above and is first accepted
                // here as an http URI.
                isValid = Uri.TryCreate("http://" + Uri.EscapeUriString(url), UriKind.Absolute, out result);
            }

            if (!isValid)
            {
                // Whitespace is removed before escaping, so 'a b' becomes 'ab' here rather than
                // 'a%20b'.
                isValid = Uri.TryCreate("http://" + Uri.EscapeUriString(Regex.Replace(url, @"\s+", "")), UriKind.Absolute, out result);
            }

            if (!isValid)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Consecutive tokens with the same alignment share one Label; each switch between centered
        /// and start alignment closes the current Label and starts another. For example
        /// 'a&lt;middle&gt;b&lt;/middle&gt;c' yields three labels (start, center, start), while
        /// 'x&lt;b&gt;y&lt;/b&gt;' yields one label with two spans.
        /// </summary>
        private static List<Label> CreateLabelListWithCustomTag(ContentWithCustomTagParam param, Thickness labelMargin)
        {
            List<Label> labelList = new List<Label>();
            List<TextToken> textTokens = BuildTextTokenList(SimplifyTag(param.ContentWithCustomTag.GetValueOrDefault("")));
            List<SpanSetting> spanSettings = new List<SpanSetting>();
            TextAlignment lastTextAlignment = TextAlignment.Start;
            int labelCount = 0;

            // Closes over spanSettings and lastTextAlignment, so it must run before they are
            // reset. The counter gives AutomationIds like prefix_1, prefix_2 in label order; a
            // blank prefix leaves every id empty.
            void AddLabelWithLastTextAlignment()
            {
                labelCount++;
                string automationId = string.IsNullOrWhiteSpace(param.AutomationIdPrefix) ? "" : $"{param.AutomationIdPrefix}_{labelCount}";
                labelList.Add(CreateLabel(spanSettings, lastTextAlignment, automationId, labelMargin, param));
            }

            // The first token only sets the alignment, because there is no Label yet to close.
            bool isFirstSpanSetting = true;
            foreach (var eachTextToken in textTokens)
            {
                var eachTextAlignment = eachTextToken.Properties.IsCenter ? TextAlignment.Center : TextAlignment.Start;
                if (isFirstSpanSetting)
                {
                    isFirstSpanSetting = false;
                    lastTextAlignment = eachTextAlignment;
                }
                else if (eachTextAlignment != lastTextAlignment)
                {
                    // add a Label for previous text aligment
                    AddLabelWithLastTextAlignment();
                    // Clearing is possible because CreateLabel has already copied every setting
                    // into new Span objects.
                    spanSettings.Clear();
                    lastTextAlignment = eachTextAlignment;
                }
                spanSettings.Add(new SpanSetting(eachTextToken.Text, eachTextToken.Properties.FontSize, eachTextToken.Properties.IsBold, param.FontType, eachTextToken.Properties.FontColorCode));
            }

            // Flushes the final group; if no text token was produced (e.g. content holding only
            // tags), no Label is created and the list stays empty.
            if (spanSettings.Count > 0)
            {
                AddLabelWithLastTextAlignment();
            }

            return labelList;
        }

        /// <summary>
        /// One Span per setting, in order; alignment, margin and AutomationId apply to the whole
        /// Label.
        /// </summary>
        private static Label CreateLabel(List<SpanSetting> spanSettings, TextAlignment textAlignment, string automationId, Thickness labelMargin, ContentWithCustomTagParam param)
        {
            Label label = new Label
            {
                AutomationId = automationId,
                HorizontalTextAlignment = textAlignment,
                Margin = labelMargin,
                FormattedText = new FormattedString(),
            };

            foreach (var eachSpanSetting in spanSettings)
            {
                Span span = new Span
                {
                    Text = eachSpanSetting.Text,
                    FontFamily = eachSpanSetting.FontFamily,
                };
                if (param.LineHeight.HasValue)
                {
                    span.LineHeight = param.LineHeight.Value;
                }

                // A missing code, or one that Color.FromHex returns as Color.Default, falls back
                // to the BlackColor application resource, which must exist as a Color or the
                // lookup or cast throws.
                if (string.IsNullOrWhiteSpace(eachSpanSetting.FontColorCode))
                {
                    span.TextColor = (Color)Application.Current.Resources["BlackColor"];
                }
                else
                {
                    Color color = Color.FromHex(eachSpanSetting.FontColorCode);
                    if (color == Color.Default)
                    {
                        span.TextColor = (Color)Application.Current.Resources["BlackColor"];
                    }
                    else
                    {
                        span.TextColor = color;
                    }
                }

                // With no size tag the span's FontSize is not set, so it keeps its default.
                if (eachSpanSetting.ActualFontSize.HasValue)
                {
                    span.FontSize = eachSpanSetting.ActualFontSize.Value;
                }

                // The same recognizer instance is attached to every span of every Label built from
                // this param.
                if (param.SpanGesture != null)
                {
                    span.GestureRecognizers.Add(param.SpanGesture);
                }

                label.FormattedText.Spans.Add(span);
            }

            return label;
        }

        /// <summary>
        /// Appends a centered line made of the version resource text, a space and versionText, with
        /// a fixed top gap of 22.
        /// </summary>
        public static void AddConsentVersionLabel(StackLayout layout, string versionText, Thickness? labelMargin = null)
        {
            Label lblVersion = new Label()
            {
                Text = NDIDResources.pdpa_consent_version + " " + versionText,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = "lblVersion",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 22, 0, 0),
            };

            layout.Children.Add(lblVersion);
        }

        /// <summary>
        /// Regex.Split with a capturing group keeps the matched tags in the result, so the pieces
        /// alternate between text and tags; empty pieces between adjacent tags are dropped. Each
        /// tag piece updates the open-tag stack and each text piece becomes a TextToken. For
        /// example '&lt;b&gt;Hi&lt;/b&gt; there' splits into '&lt;b&gt;', 'Hi', '&lt;/b&gt;', '
        /// there' and gives 'Hi' (bold) and ' there' (plain).
        /// </summary>
        private static List<TextToken> BuildTextTokenList(string textWithCustomTag)
        {
            var textList = Regex
                .Split(
                    textWithCustomTag,
                    "(" + OpeningSizeTagPattern + "|" + ClosingSizeTagPattern + "|" + OpeningBoldTagPattern + "|" + ClosingBoldTagPattern + "|" + OpeningMiddleTagPattern + "|" + ClosingMiddleTagPattern + "|" + OpeningColorTagPattern + "|" + ClosingColorTagPattern + ")",
                    RegexOptions.IgnoreCase)
                .Where(s => s != string.Empty);

            Regex openingSizeTagRegex = new Regex(OpeningSizeTagPattern);
            Regex closingSizeTagRegex = new Regex(ClosingSizeTagPattern);
            Regex openingBoldTagRegex = new Regex(OpeningBoldTagPattern);
            Regex closingBoldTagRegex = new Regex(ClosingBoldTagPattern);
            Regex openingMiddleTagRegex = new Regex(OpeningMiddleTagPattern);
            Regex closingMiddleTagRegex = new Regex(ClosingMiddleTagPattern);
            Regex openingColorTagRegex = new Regex(OpeningColorTagPattern);
            Regex closingColorTagRegex = new Regex(ClosingColorTagPattern);
            // The innermost open tag is on top; a closing tag pops only when it matches that top
            // entry.
            Stack<CustomTag> tagStack = new Stack<CustomTag>();
            List<TextToken> textTokens = new List<TextToken>();
            foreach (var eachText in textList)
            {
                // It doesn't check if the tag has closing tag or not
                if (openingSizeTagRegex.Match(eachText).Success)
                {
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

                // Reads the stack at the moment it is called, so each token's properties are fixed
                // when it is added.
                void AddTextToken()
                {
                    TextToken textToken = new TextToken
                    {
                        Text = eachText,
                        Properties = GetTextTokenPropertiesByTagStack(tagStack),
                    };

                    textTokens.Add(textToken);
                }

                // A closing tag that does not match the most recent open tag leaves the stack
                // unchanged and is kept as literal text. In '<b><size=12>x</b>' the '</b>' arrives
                // while FontSize is on top, so '</b>' shows in the output and bold stays open.
                void RemoveTag(CustomTag.TagType closingTagType)
                {
                    bool isSuccess = RemoveLastTagByClosingTag(tagStack, closingTagType);
                    if (!isSuccess)
                    {
                        AddTextToken();
                    }
                }
            }

            return textTokens;
        }

        /// <summary>
        /// Runs before tokenizing, so indents and line breaks end up as plain text inside tokens
        /// and never reach the tag stack. Matching ignores case: each &lt;p&gt; becomes a line
        /// break plus five spaces, &lt;/p&gt; is dropped and each &lt;n&gt; becomes
        /// Environment.NewLine.
        /// </summary>
        private static string SimplifyTag(string text)
        {
            string replacementForIndent = Environment.NewLine + new string(' ', indentTotalSpace);
            return Regex.Replace(
                Regex.Replace(
                    Regex.Replace(text, OpeningIndentTagPattern, replacementForIndent, RegexOptions.IgnoreCase),
                    ClosingIndentTagPattern, "", RegexOptions.IgnoreCase),
                NewlineTagPattern, Environment.NewLine, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Returns the first capture group of the first match with all double quotes removed, e.g.
        /// &lt;size="16"&gt; gives 16 and &lt;color=#FF0000&gt; gives #FF0000; a blank or missing
        /// value gives null.
        /// </summary>
        private static string FindValueFromTag(string tag, string openingTagPattern)
        {
            MatchCollection matchCollection = new Regex(openingTagPattern, RegexOptions.IgnoreCase).Matches(tag);
            Match eachMatch = matchCollection.Count > 0 ? matchCollection[0] : null;
            if (eachMatch != null && eachMatch.Groups != null && eachMatch.Groups.Count > 1)
            {
                string value = eachMatch.Groups[1].Value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return value.Replace("\"", "");
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether it popped; an empty stack or a different top type returns false and
        /// leaves the stack unchanged.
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
        /// Stack.ToList lists entries from the most recently pushed down, so for size and color the
        /// innermost open tag wins and outer ones are skipped. For
        /// '&lt;size=10&gt;a&lt;size=14&gt;b' the token 'b' gets 14. Bold and centering are set if
        /// any open tag asks for them.
        /// </summary>
        private static TextTokenProperties GetTextTokenPropertiesByTagStack(Stack<CustomTag> tagStack)
        {
            // Strips quotes and parses with double.TryParse, which uses the current culture; blank
            // or unparsable text yields null.
            double? ConvertToNullableDouble(string text)
            {
                if (!string.IsNullOrWhiteSpace(text) && double.TryParse(text.Replace("\"", ""), out double value))
                {
                    return value;
                }

                return null;
            }

            TextTokenProperties properties = new TextTokenProperties();
            foreach (var eachTag in tagStack.ToList())
            {
                switch (eachTag.Type)
                {
                    case CustomTag.TagType.Bold:
                        properties.IsBold = true;
                        break;
                    case CustomTag.TagType.Middle:
                        properties.IsCenter = true;
                        break;
                    // A size that parses to null leaves FontSize unset, so an outer size tag
                    // further down the stack can still apply.
                    case CustomTag.TagType.FontSize:
                        if (!properties.FontSize.HasValue)
                        {
                            properties.FontSize = ConvertToNullableDouble(eachTag.Value);
                        }

                        break;
                    case CustomTag.TagType.Color:
                        if (string.IsNullOrWhiteSpace(properties.FontColorCode))
                        {
                            properties.FontColorCode = eachTag.Value;
                        }

                        break;
                }
            }

            return properties;
        }

        /// <summary>
        /// Per-span rendering data: keeps the raw size and bold flag and derives the actual size
        /// and font family when they are read.
        /// </summary>
        private class SpanSetting
        {
            private readonly double? fontSize;
            private readonly bool isBold;
            private readonly SpanFontType fontType;

            public SpanSetting(string text, double? fontSize, bool isBold, SpanFontType fontType, string fontColorCode)
            {
                this.Text = text;
                this.fontSize = fontSize;
                this.isBold = isBold;
                this.fontType = fontType;
                this.FontColorCode = fontColorCode;
            }

            public string Text { get; }

            /// <summary>
            /// Raw size times FontUtils.CurrentMultiplier, read on each access; e.g. 16 with a
            /// multiplier of 1.5 gives 24. A token with no size tag stays null.
            /// </summary>
            public double? ActualFontSize
            {
                get { return this.fontSize.HasValue ? (this.fontSize * FontUtils.CurrentMultiplier) : null; }
            }

            /// <summary>
            /// Android takes a font-file path followed by '#' and the face name, other platforms
            /// the face name alone; an undefined enum value throws.
            /// </summary>
            public string FontFamily
            {
                get
                {
                    switch (this.fontType)
                    {
                        case SpanFontType.Dalviro:
                            return this.GetDalviroFontFamily();
                        case SpanFontType.ThongTerm:
                            return this.GetThongTermFontFamily();
                        default:
                            throw new InvalidOperationException($"Invalid enum: {this.fontType}");
                    }
                }
            }

            public string FontColorCode { get; }

            private string GetDalviroFontFamily()
            {
                if (this.isBold)
                {
                    return Device.RuntimePlatform == Device.Android ? "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold" : "DalviroCondensedBold";
                }
                else
                {
                    return Device.RuntimePlatform == Device.Android ? "Fonts/DalviroCondensed.ttf#DalviroCondensed" : "DalviroCondensed";
                }
            }

            private string GetThongTermFontFamily()
            {
                if (this.isBold)
                {
                    return Device.RuntimePlatform == Device.Android ? "Fonts/Thongterm-Bold.otf#Thongterm-Bold" : "Thongterm-Bold";
                }
                else
                {
                    return Device.RuntimePlatform == Device.Android ? "Fonts/Thongterm-Roman.otf#Thongterm-Roman" : "Thongterm-Roman";
                }
            }
        }

        /// <summary>
        /// A null or blank ContentWithCustomTag makes AddContentWithCustomTag return without
        /// changes; ContentLayout is used only once at least one label exists.
        /// </summary>
        public class ContentWithCustomTagParam
        {
            public StackLayout ContentLayout { get; set; }

            public string ContentWithCustomTag { get; set; }

            public SpanFontType FontType { get; set; }

            public Thickness LabelGroupMargin { get; set; }

            public string AutomationIdPrefix { get; set; } = "";

            public double? LineHeight { get; set; }

            public IGestureRecognizer SpanGesture { get; set; }
        }

        /// <summary>
        /// One run of text between tags, together with the formatting in force for it.
        /// </summary>
        private class TextToken
        {
            public string Text { get; set; }

            public TextTokenProperties Properties { get; set; }

            /// <summary>
            /// One-line summary of the text and all four properties.
            /// </summary>
            public override string ToString()
            {
                return $"TextToken: Text={this.Text}, "
                    + $"IsBold={this.Properties.IsBold}, "
                    + $"IsCenter={this.Properties.IsCenter}, "
                    + $"FontSize={this.Properties.FontSize}, "
                    + $"FontColorCode={this.Properties.FontColorCode}";
            }
        }

        private class TextTokenProperties
        {
            public bool IsBold { get; set; }

            public bool IsCenter { get; set; }

            public double? FontSize { get; set; }

            public string FontColorCode { get; set; }
        }

        /// <summary>
        /// Entry on the open-tag stack; Value holds the size or color argument and is null for bold
        /// and middle tags.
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
                Color,
            }

            public CustomTag(TagType type, string value = null)
            {
                this.Type = type;
                this.Value = value;
            }

            public TagType Type { get; }

            public string Value { get; private set; }
        }
    }
}
