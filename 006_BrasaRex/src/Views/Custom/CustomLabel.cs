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

        public CustomLabel() : base()
        {
            // Defaults to one line, matching the summary on MaxLineEllipsize.
            MaxLineEllipsize = 1;
        }
    }
}
