/*
 * Builds the asset path for a font family name, which the renderers pass to
 * Typeface.CreateFromAsset.
 */
using System.Linq;

namespace BrasaRex.Droid.Views.Custom
{
    public class FontHelper
    {
        /// <summary>
        /// The private constructor means the class is used only through its static method.
        /// </summary>
        private FontHelper()
        {
        }
        public static string GetFontPath(string fontFamily)
        {
            // Example: "Thongterm-Bold" becomes "Fonts/Thongterm-Bold.otf", and "MyFont" becomes
            // "Fonts/MyFont.ttf".
            return $"Fonts/{fontFamily}{GetFontFileExtension(fontFamily)}";
        }

        private static string GetFontFileExtension(string fontFamily)
        {
            // The match is exact and case-sensitive. Any name not in this list, including an empty
            // string, gets ".ttf".
            if (new[] { "Thongterm-Roman", "Thongterm-RomanItalic", "Thongterm-Light", "Thongterm-LightItalic", "Thongterm-Bold", "Thongterm-BoldItalic" }.Contains(fontFamily))
            {
                return ".otf";
            }
            return ".ttf";
        }
    }
}
