/*
 * Turns a table of style entries into Xamarin.Forms Style objects and stores each one under its
 * key in Application.Current.Resources. UpdateFontStyles reads the scale from GetFontScale,
 * records it in CurrentMultiplier, then hands the table to AddStyles; FontSwiftUtils reuses
 * GetFontScale and AddStyles for its own table. AddStyles picks the bindable properties for each
 * entry's view type, multiplies the base size by the scale and resolves colours through ToColor.
 * ToColor reads either literal r,g,b text or a Color already in the resources, so those colour
 * resources must be loaded before the first call.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex
{
    /// <summary>
    /// The app-wide text styles that pages look up by key (StaticResource, DynamicResource or
    /// Application.Current.Resources["Style-..."]). Like FontTvcUtils, UpdateFontStyles rebuilds
    /// them from the screen width and the large-text setting and stores each one under its key;
    /// App calls it at start-up and again when the large-text setting changes. Each entry gives the
    /// view type, the font weight, the base size (before scaling), the text colour (an App.xaml
    /// colour key or "r,g,b") and the background colour key, if any. A Grid entry's size is its
    /// row height.
    /// </summary>
    public static class FontUtils
    {
        /// <summary>
        /// These family names are set verbatim as FontFamily on every non-Grid style;
        /// FontSwiftUtils copies them, so a change here reaches both tables.
        /// </summary>
        internal const string Regular = "DalviroCondensed";
        internal const string Medium = "DalviroCondensedMedium";
        internal const string Bold = "DalviroCondensedBold";

        /// <summary>
        /// The factor the last UpdateFontStyles applied to every size; text sized in code (the
        /// consent pages) multiplies its own base size by it.
        /// </summary>
        public static double CurrentMultiplier { get; private set; } = 1.0;

        /// <summary>
        /// Each tuple is one style, and its element types must match the parameter of AddStyles. If
        /// a key were repeated, the later row would overwrite the earlier one in the resources.
        /// Size is a base before scaling: Style-Label-MainBody at 17 becomes 17 * 1.04 = 17.68 on a
        /// 414-point screen. A Grid row with Size 0, like Style-Grid-Consent-CheckAll, gets no
        /// height setter and only its background.
        /// </summary>
        static readonly (string Key, Type Target, string Family, double Size, string Color, string Background)[] Styles =
        {
            ("Label_SizeM_HeaderBold", typeof(Label), Bold, 17, "BlackColor", null),
            ("LabelBold", typeof(Label), Bold, 15, "BlackColor", null),
            ("LabelMedium", typeof(Label), Medium, 15, "BlackColor", null),
            ("Style-Button", typeof(Button), Medium, 17, "BlackColor", "TransparentColor"),
            ("Style-Button-Action", typeof(Button), Medium, 17, "AzureColor", "TransparentColor"),
            ("Style-Button-Action-10", typeof(Button), Medium, 10, "AzureColor", "TransparentColor"),
            ("Style-Button-Disable", typeof(Button), Medium, 17, "WhiteBackgroundColor", "PinkishGrayTwoColor"),
            ("Style-Button-NAV", typeof(Button), Medium, 17, "BlackColor", "TransparentColor"),
            ("Style-Button-NAV-NW", typeof(Button), Medium, 17, "BlackColor", "TransparentColor"),
            ("Style-Button-Numpad", typeof(Button), Medium, 24, "BlackColor", "TransparentColor"),
            ("Style-Button-Numpad-Action", typeof(Button), Medium, 24, "AzureColor", "TransparentColor"),
            ("Style-Button-NumpadNext", typeof(Button), Medium, 24, "BlackColor", "SunflowerYellowColor"),
            ("Style-Button-NumpadSmall", typeof(Button), Medium, 24, "BlackColor", "TransparentColor"),
            ("Style-Button-Primary", typeof(Button), Medium, 17, "BlackColor", "SunflowerYellowColor"),
            ("Style-Button-Primary-Announce", typeof(Button), Medium, 17, "BlackColor", "SunflowerYellowColor"),
            ("Style-Button-RobotButton", typeof(Button), Medium, 17, "BlackColor", "SunflowerYellowColor"),
            ("Style-Button-Secondary", typeof(Button), Medium, 17, "BlackColor", "WhiteBackgroundColor"),
            ("Style-Button-White", typeof(Button), Medium, 17, "BlackColor", "WhiteBackgroundColor"),
            ("Style-Editor-MainBody", typeof(Editor), Regular, 17, "BlackColor", null),
            ("Style-Email-Error_MSG", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Email-Resent", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Entry-MainBody", typeof(Entry), Regular, 17, "BlackColor", null),
            ("Style-Entry-MainBodyMedium", typeof(Entry), Medium, 17, "BlackColor", null),
            ("Style-Grid-CellHeight", typeof(Grid), Regular, 44, "BlackColor", null),
            ("Style-Grid-Consent-CheckAll", typeof(Grid), Regular, 0, "BlackColor", "WhiteGrayColor"),
            ("Style-Label-17", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-22px-Thai", typeof(Label), Regular, 22, "BlackColor", null),
            ("Style-Label-24px-SF", typeof(Label), Regular, 24, "BlackColor", null),
            ("Style-Label-Action", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-Action-12", typeof(Label), Regular, 12, "AzureColor", null),
            ("Style-Label-Action-16", typeof(Label), Regular, 16, "AzureColor", null),
            ("Style-Label-Action-16d", typeof(Label), Regular, 16, "AzureColor", null),
            ("Style-Label-Action-16db", typeof(Label), Regular, 16, "AzureColor", null),
            ("Style-Label-Action-Normal", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-Action2", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-Action3", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-ActionBlack", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Active-Prime", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Announce-Header", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-Announce-Roman", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Announce-WhiteHeader", typeof(Label), Bold, 17, "WhiteBackgroundColor", null),
            ("Style-Label-AssetCompanyHeader", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-AvailableAmount", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Body", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Consent", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-ConsentLink", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-ConsentLink-Large", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-CoopMedium", typeof(Label), Medium, 15, "BlackColor", null),
            ("Style-Label-Countdown-Ref", typeof(Label), Regular, 28, "BlackColor", null),
            ("Style-Label-CrossBorderAmount", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-CrossBorderAmountResize", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-CrossBorderCurrencyCode", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Detail-Entry-Robo", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-FSSTitle", typeof(Label), Bold, 15, "BlackColor", null),
            ("Style-Label-Fatca-Answer", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Input", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Installment", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Investment", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-KSE-Privilege-Header", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-LabelMainBodyRobo", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-MFAO-Consent", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-MFAO-ConsentLink", typeof(Label), Regular, 15, "AzureColor", null),
            ("Style-Label-MFAO-SubNavigation", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main", typeof(Label), Regular, 22, "BlackColor", null),
            ("Style-Label-Main-Receipt-QRCDesc", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowData", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowData-NW", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowData-NW-Big", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowData-NW-Normal", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowDetail", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowDetail-NW", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Main-Receipt-RowHeader", typeof(Label), Bold, 13, "BlackColor", null),
            ("Style-Label-Main-receipt-title", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-MainBody", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-MainBody-14", typeof(Label), Regular, 14, "BlackColor", null),
            ("Style-Label-MainBody-Placeholder", typeof(Label), Regular, 17, "BrownishGrayColor", null),
            ("Style-Label-MainBody-bold", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-MainBodyBold", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-MainBodyBold-Wrap", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-MainBodyBold_Inactive", typeof(Label), Bold, 17, "BrownishGrayColor", null),
            ("Style-Label-MainBodyMedium", typeof(Label), Medium, 17, "BlackColor", null),
            ("Style-Label-MainInfo-Content", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-MainNumber", typeof(Label), Regular, 32, "BlackColor", null),
            ("Style-Label-Menu", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Momery-80", typeof(Label), Regular, 13, "BrownishGrayColor", null),
            ("Style-Label-NW-SMA-14", typeof(Label), Regular, 14, "BlackColor", null),
            ("Style-Label-Navigation", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-Navigation-16", typeof(Label), Regular, 16, "BlackColor", null),
            ("Style-Label-NavigationBarBlack", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-Num-Prime", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Option-Robo", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-PendingWithdrawConSent", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-PrimeMenu", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Question", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Question-Bold", typeof(Label), Bold, 15, "BlackColor", null),
            ("Style-Label-RENVILIA-Privilege-Header", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-Red-Prime-Bold", typeof(Label), Bold, 15, "StrawberryColor", null),
            ("Style-Label-Redeem-Remark-Prime", typeof(Label), Regular, 15, "StrawberryColor", null),
            ("Style-Label-RoboBodyMedium-Black", typeof(Label), Medium, 15, "BlackColor", null),
            ("Style-Label-RoboSubBodyMedium", typeof(Label), Medium, 13, "BlackColor", null),
            ("Style-Label-Small", typeof(Label), Regular, 11, "BlackColor", null),
            ("Style-Label-Small-Remark", typeof(Label), Regular, 11, "BrownishGrayColor", null),
            ("Style-Label-Small-Robo", typeof(Label), Regular, 11, "BlackColor", null),
            ("Style-Label-Small-SubTitle", typeof(Label), Bold, 11, "BrownishGrayColor", null),
            ("Style-Label-Sub-Head-Line", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-SubBankName", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-SubBody", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-SubBody-white", typeof(Label), Regular, 13, "WhiteBackgroundColor", null),
            ("Style-Label-SubBodyBold", typeof(Label), Bold, 13, "BlackColor", null),
            ("Style-Label-SubBodyMedium", typeof(Label), Medium, 13, "BlackColor", null),
            ("Style-Label-SubBodyRobo", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-SubBodyRoboBold", typeof(Label), Bold, 13, "BlackColor", null),
            ("Style-Label-SubBodySmall", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-SubBodySmallBold", typeof(Label), Bold, 13, "BlackColor", null),
            ("Style-Label-SubMain", typeof(Label), Regular, 22, "BlackColor", null),
            ("Style-Label-SubMain-FontSize32", typeof(Label), Regular, 32, "BlackColor", null),
            ("Style-Label-SubNavigation", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-SubNavigation-AzureColor", typeof(Label), Regular, 13, "AzureColor", null),
            ("Style-Label-SubNavigationBold", typeof(Label), Bold, 13, "BlackColor", null),
            ("Style-Label-SubNavigationMedium", typeof(Label), Medium, 13, "BlackColor", null),
            ("Style-Label-SubNumber1", typeof(Label), Regular, 22, "BlackColor", null),
            ("Style-Label-SubNumber2", typeof(Label), Regular, 17, "BlackColor", null),
            ("Style-Label-Subtitle-Judhaiwow", typeof(Label), Bold, 13, "BrownishGrayColor", null),
            ("Style-Label-Text-14", typeof(Label), Regular, 14, "BlackColor", null),
            ("Style-Label-TranHisMF", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Type-Robo", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Wealth-AssetCompanyHeader", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-Label-Wealth-AssetCompanyHeader-14", typeof(Label), Bold, 14, "BlackColor", null),
            ("Style-Label-Wealth-FundDisplayName", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-Wealth-SubBody", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-Wealth-SubBody-10", typeof(Label), Regular, 10, "BlackColor", null),
            ("Style-Label-Wealth-SubBody-12", typeof(Label), Regular, 12, "BlackColor", null),
            ("Style-Label-Wealth-SubBody-14", typeof(Label), Regular, 14, "BlackColor", null),
            ("Style-Label-Wealth-SubFundDisplayName", typeof(Label), Regular, 13, "BlackColor", null),
            ("Style-Label-newWealth-SMA", typeof(Label), Regular, 15, "BlackColor", null),
            ("Style-Label-small-RSP", typeof(Label), Regular, 11, "BlackColor", null),
            ("Style-Label-small-datesuffix", typeof(Label), Regular, 11, "BlackColor", null),
            ("Style-Label-small-red-bscanc", typeof(Label), Regular, 11, "StrawberryColor", null),
            ("Style-Medium-17-Label", typeof(Label), Medium, 17, "BlackColor", null),
            ("Style-Number-Countdown", typeof(Label), Regular, 28, "BlackColor", null),
            ("Style-StandardButton-Primary", typeof(Views.Custom.StandardButton), Medium, 17, "BlackColor", null),
            ("Style-detail-recfund-14", typeof(Label), Regular, 14, "BlackColor", null),
            ("Style-header-sma-10", typeof(Label), Bold, 10, "BlackColor", null),
            ("Style-header-sma-17", typeof(Label), Bold, 17, "BlackColor", null),
            ("Style-subtitle-recfund-12", typeof(Label), Bold, 12, "BrownishGrayColor", null),
        };

        /// <summary>
        /// Each call replaces the stored Style objects with new ones. Views using DynamicResource
        /// take the new sizes, while StaticResource lookups and styles fetched earlier keep the old
        /// object.
        /// </summary>
        public static void UpdateFontStyles()
        {
            // This is set before AddStyles runs, so code that sizes its own text reads the same
            // factor the styles are built with, even if a colour lookup later throws partway
            // through the table.
            CurrentMultiplier = GetFontScale();
            // AddStyles both builds and stores each style; there is no separate publish step after
            // it returns.
            AddStyles(Styles, CurrentMultiplier);
        }

        /// <summary>
        /// Same bands as FontTvcUtils: 1.04 from 414 points wide, 1.0 from 375, 0.9 below; large
        /// text multiplies by 1.1.
        /// </summary>
        internal static double GetFontScale()
        {
            // The width is read fresh on every call and nothing caches it, so a later call can
            // yield a different scale.
            var screenWidth = BrasaRex.SAL.DeviceInfo.Current.ScreenWidth;
            // Bands are checked from the widest down: 414 or more gives 1.04, 375 up to just under
            // 414 gives 1.0, and anything narrower, including 0, gives 0.9.
            double fontScale = screenWidth >= 414 ? 1.04 : screenWidth >= 375 ? 1.0 : 0.9;
            // Large text stacks on the width band rather than replacing it.
            if (BrasaRex.SAL.PrinoMex.Current.EnlargeFont)
            {
                // Worked values: 1.04 * 1.1 = 1.144, 1.0 * 1.1 = 1.1 and 0.9 * 1.1 = 0.99, so a
                // base size of 17 ranges from 15.3 to about 19.45.
                fontScale = fontScale * 1.1;
            }
            return fontScale;
        }

        /// <summary>
        /// Builds one Style per entry and writes it into the shared resources; the array itself is
        /// only read. Each entry is stored as soon as it is built. If ToColor throws, the earlier
        /// entries of this call are already updated and the rest keep whatever they held before.
        /// </summary>
        internal static void AddStyles((string Key, Type Target, string Family, double Size, string Color, string Background)[] styles, double fontScale)
        {
            // Rows are handled independently and in order; a null array makes the foreach throw
            // before anything is stored.
            foreach (var entry in styles)
            {
                // The Style's target type comes from the entry; Grid and text entries share this
                // path but receive different setters below.
                var style = new Style(entry.Target);
                // Grid rows carry no text: Size becomes a scaled row height instead of a font
                // size.
                if (entry.Target == typeof(Grid))
                {
                    // A Size of 0 means no height setter at all, so the grid keeps its own height;
                    // Style-Grid-CellHeight at 44 becomes 45.76 with a scale of 1.04.
                    if (entry.Size > 0)
                    {
                        // The height is scaled by the same factor as text, so rows grow with large
                        // text.
                        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = entry.Size * fontScale });
                    }
                }
                else
                {
                    // The three chains compare exact types, so a target gets its own properties
                    // only if it is one of the listed types; any other non-Grid type falls through
                    // to Label's properties. Button and StandardButton need separate branches
                    // because typeof equality never matches a derived type.
                    var fontFamily = entry.Target == typeof(Button) ? Button.FontFamilyProperty
                        : entry.Target == typeof(Views.Custom.StandardButton) ? Views.Custom.StandardButton.FontFamilyProperty
                        : entry.Target == typeof(Entry) ? Entry.FontFamilyProperty
                        : entry.Target == typeof(Editor) ? Editor.FontFamilyProperty : Label.FontFamilyProperty;
                    var fontSize = entry.Target == typeof(Button) ? Button.FontSizeProperty
                        : entry.Target == typeof(Views.Custom.StandardButton) ? Views.Custom.StandardButton.FontSizeProperty
                        : entry.Target == typeof(Entry) ? Entry.FontSizeProperty
                        : entry.Target == typeof(Editor) ? Editor.FontSizeProperty : Label.FontSizeProperty;
                    var textColor = entry.Target == typeof(Button) ? Button.TextColorProperty
                        : entry.Target == typeof(Views.Custom.StandardButton) ? Views.Custom.StandardButton.TextColorProperty
                        : entry.Target == typeof(Entry) ? Entry.TextColorProperty
                        : entry.Target == typeof(Editor) ? Editor.TextColorProperty : Label.TextColorProperty;
                    style.Setters.Add(new Setter { Property = fontFamily, Value = entry.Family });
                    // The size is the base size times fontScale; for example, a numpad button at
                    // 24 becomes 24 * 0.99 = 23.76 on a narrow screen with large text.
                    style.Setters.Add(new Setter { Property = fontSize, Value = entry.Size * fontScale });
                    // The colour is resolved now, so the Style holds a fixed Color; a later change
                    // to that colour resource reaches this style only when AddStyles runs again.
                    style.Setters.Add(new Setter { Property = textColor, Value = ToColor(entry.Color) });
                }
                // Only entries with a Background get a BackgroundColor setter; null leaves the
                // view's own background alone.
                if (entry.Background != null)
                {
                    style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ToColor(entry.Background) });
                }
                // Indexer assignment adds or overwrites, so repeated calls never fail on an
                // existing key; FontSwiftUtils writes into the same dictionary.
                Application.Current.Resources[entry.Key] = style;
            }
        }

        /// <summary>
        /// Turns an entry's colour text into a Color: exactly three comma-separated parts are read
        /// as red, green and blue integers, and anything else is treated as a resource key.
        /// </summary>
        static Color ToColor(string color)
        {
            var rgb = color.Split(',');
            // Text with commas but not exactly three parts, such as "1,2", is not parsed and falls
            // through to the resource lookup.
            if (rgb.Length == 3)
            {
                // Parsing uses the invariant culture, so the result never depends on the device
                // locale; "111,95,94" gives 111, 95 and 94, and a non-integer part makes int.Parse
                // throw.
                return Color.FromRgb(int.Parse(rgb[0], CultureInfo.InvariantCulture), int.Parse(rgb[1], CultureInfo.InvariantCulture), int.Parse(rgb[2], CultureInfo.InvariantCulture));
            }
            // The key must name a Color already in the application resources; a missing key, or a
            // value of another type, makes this lookup or cast fail.
            return (Color)Application.Current.Resources[color];
        }
    }
}
