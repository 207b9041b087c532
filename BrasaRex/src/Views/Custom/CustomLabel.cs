using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{        
    /// <summary>
    /// CustomLabel
    /// </summary>
    public class CustomLabel : Label
    {
        /// <summary>
        /// Set Line Height.
        /// </summary>
        public float LineHeight { get; set; }
        /// <summary>
        /// Set Letter Spacing.
        /// </summary>
        public float LetterSpacing { get; set; }
        /// <summary>
        /// LineBreakMode
        /// </summary>
        public bool IsEllipsize { get; set; }
        /// <summary>
        /// Ellipsize Line, Default is ONE.
        /// </summary>
        public int MaxLineEllipsize { get; set; }
        /// <summary>
        /// Line spacing as the design gives it; stored in LineHeight, which the renderer applies.
        /// </summary>
        public double LineSpacing
        {
            get => LineHeight;
            set => LineHeight = (float)value;
        }

        private string _fontStyle;
        /// <summary>
        /// Font weight keyword of the design ("font-bold", "font-italic", "font-medium"...): bold
        /// and italic set FontAttributes; other weights keep regular attributes.
        /// </summary>
        public string FontStyle
        {
            get => _fontStyle;
            set
            {
                _fontStyle = value;
                var style = (value ?? string.Empty).ToLowerInvariant();
                var attributes = FontAttributes.None;
                if (style.Contains("bold")) attributes |= FontAttributes.Bold;
                if (style.Contains("italic")) attributes |= FontAttributes.Italic;
                FontAttributes = attributes;
            }
        }

        public CustomLabel() : base()
        {
            // Defaults to one line, matching the summary on MaxLineEllipsize.
            MaxLineEllipsize = 1;
        }
    }
}
