/*
 * Publishes a second set of label, entry and editor styles into the application resources, handing
 * its table and the current scale to FontUtils.AddStyles, which builds and stores each entry.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex
{
    /// <summary>
    /// The text styles of the SWIFT transfer pages, built like FontUtils (same scale, same entry
    /// layout) and stored under their keys by UpdateFontStyles.
    /// </summary>
    public static class FontSwiftUtils
    {
        /// <summary>
        /// Constants are copied in at compile time, so both tables always name the same families.
        /// </summary>
        const string Regular = FontUtils.Regular;
        const string Medium = FontUtils.Medium;
        const string Bold = FontUtils.Bold;

        /// <summary>
        /// Every Background is null, so no entry gets a background setter; "111,95,94" is split by
        /// ToColor into red, green and blue rather than looked up as a key.
        /// </summary>
        static readonly (string Key, Type Target, string Family, double Size, string Color, string Background)[] Styles =
        {
            ("Style-10-Label", typeof(Label), Regular, 10, "BlackColor", null),
            ("Style-12-Label-111-95-94", typeof(Label), Regular, 12, "111,95,94", null),
            ("Style-12-Receipt-Detail", typeof(Label), Regular, 12, "BlackColor", null),
            ("Style-13-Label-Black", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-17-Label-Red", typeof(Label), Regular, 17, "StrawberryColor", null),
            ("Style-Bold-13-Label-Topic", typeof(Label), Bold, 13, "BlackColor", null),
            ("Style-Label-Swift-Receipt-BoldBlack", typeof(Label), Bold, 15, "BlackColor", null),
            ("Style-Label-Swift-Receipt-BoldGray", typeof(Label), Bold, 15, "BrownishGrayColor", null),
            ("Style-Label-Swift-Receipt-LargeBlack", typeof(Label), Regular, 22, "BlackColor", null),
            ("Style-Label-Swift-Receipt-NormalBlack", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Swift-Receipt-NormalGray", typeof(Label), Regular, 15, "BrownishGrayColor", null),
            ("Style-Medium-11-Label-Gray", typeof(Label), Medium, 11, "BrownishGrayColor", null),
            ("Style-Medium-12-Label-111-95-94", typeof(Label), Medium, 12, "111,95,94", null),
            ("Style-Medium-12-Label-Gray", typeof(Label), Medium, 12, "BrownishGrayColor", null),
            ("Style-Swift-Editor-17", typeof(Editor), Regular, 17, "BlackColor", null),
            ("Style-Swift-Entry-17", typeof(Entry), Regular, 17, "BlackColor", null),
        };

        public static void UpdateFontStyles()
        {
            // The scale is read again rather than taken from CurrentMultiplier, which this call
            // leaves untouched; both tables match only while the width and the large-text setting
            // are unchanged between the two calls.
            FontUtils.AddStyles(Styles, FontUtils.GetFontScale());
        }
    }
}
