/*
 * Builds the app's shared text, entry and button styles at sizes scaled to the device, and stores
 * each one in the application-wide resource dictionary under a string key. UpdateFontStyles first
 * picks a factor from the screen width, raises it by ten percent when the EnlargeFont flag is set,
 * and then multiplies every base point size by that result as each Style is created. Two colors
 * are read from the same dictionary, so those entries must already be loaded before the call. Each
 * call builds fresh Style objects and replaces any earlier entry with the same key, so calling it
 * again recomputes every size from the current width and flag.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Views.Custom;

namespace BrasaRex.Services
{
    /// <summary>
    /// Holds one static method and no fields, so nothing carries over between calls; all the output
    /// lives in Application.Current.Resources.
    /// </summary>
    public class FontTvcUtils
    {
        /// <summary>
        /// Needs Application.Current to be set and its resources to hold "BlackColor" and
        /// "BrownishGrayColor"; reading a missing key from the dictionary throws, and the cast
        /// throws if the value is not a Color. Views that reference these keys as DynamicResource
        /// pick up replaced styles, while StaticResource lookups keep the style they resolved
        /// first.
        /// </summary>
        public static void UpdateFontStyles()
        {
            // Kept apart from fontScale because the menu label style below uses the width factor
            // without the enlargement.
            double screenFontScale;
            var screenWidth = BrasaRex.SAL.DeviceInfo.Current.ScreenWidth;
            // Bands are checked from the widest down, so each width falls into exactly one: 414
            // and above, 375 up to but not including 414, and everything narrower. A width of
            // exactly 414 gets 1.04, and exactly 375 gets 1.0.
            if (screenWidth >= 414)
            {
                // Widest band: a base size of 17 becomes 17.68 and 13 becomes 13.52.
                screenFontScale = 1.04;
            }
            else if (screenWidth >= 375)
            {
                // Middle band leaves base sizes as written.
                screenFontScale = 1.0;
            }
            else
            {
                // Narrow band shrinks text by ten percent, so a base of 13 becomes 11.7 and 17
                // becomes 15.3.
                screenFontScale = 0.9;
            }

            // fontScale is the factor every style uses except the menu label; screenFontScale is
            // left unchanged for that one style.
            var fontScale = screenFontScale;
            // The enlargement multiplies the width factor instead of replacing it: 1.04 becomes
            // 1.144, 1.0 becomes 1.1, and 0.9 becomes 0.99. Enlarged text on a narrow screen
            // therefore still ends up slightly below the base size.
            if (BrasaRex.SAL.PrinoMex.Current.EnlargeFont)
            {
                fontScale = fontScale * 1.1;
            }

            // Read once and shared by most of the styles below, so a change to the BlackColor
            // resource after this call does not reach styles that were already built.
            var blackColor = (Color)Application.Current.Resources["BlackColor"];

            // Keyed style for Button. The d suffix keeps HeightRequest a double to match the
            // property's type, while CornerRadius takes an int. The font size is 13 × fontScale,
            // for example 13 × 1.144 ≈ 14.87 on a wide screen with enlargement on, or 11.7 on a
            // narrow screen without it.
            Style styleButtomFxRateBuyType = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Button.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Button.TextColorProperty, Value = blackColor },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromRgb(249, 205, 0) },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                    new Setter { Property = Button.HeightRequestProperty, Value = 54d },
                },
            };

            // Fires while IsEnabled is false. Its setters override the style's text and background
            // colors, and once the button is enabled again the style's own setters take effect
            // again.
            var styleButtom = new Trigger(typeof(Button)) { Property = Button.IsEnabledProperty, Value = false };
            styleButtom.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#2C2525") });
            styleButtom.Setters.Add(new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#C5C5C5") });
            // Attached to the style, so every button that uses this key gets the grey disabled
            // look without declaring its own trigger.
            styleButtomFxRateBuyType.Triggers.Add(styleButtom);

            // Assigning through the indexer adds the key or replaces an existing entry, which is
            // why calling the method a second time does not fail on keys that are already present.
            Application.Current.Resources["Style-Button-FxRate"] = styleButtomFxRateBuyType;

            // The size uses the unenlarged width factor capped at 1 by Math.Min. It is 10 on wide
            // and medium screens and 9 on narrow ones, and it never follows EnlargeFont. This is
            // also the first point where BrownishGrayColor is read; if that read fails, the FxRate
            // button entry has already been replaced and every later key keeps its old value.
            var styleLabelMenu = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 10 * Math.Min(1, screenFontScale) },
                    new Setter { Property = Label.TextColorProperty, Value = (Color)Application.Current.Resources["BrownishGrayColor"] }
                }
            };

            Application.Current.Resources["Style-Label-TVCMenu"] = styleLabelMenu;

            // Same setters as the FxRate button apart from size 12, but with no disabled trigger,
            // so a disabled button with this style keeps the yellow background and black text.
            Style styleButtomActivate = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Button.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Button.TextColorProperty, Value = blackColor },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromRgb(249, 205, 0) },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                    new Setter { Property = Button.HeightRequestProperty, Value = 54d },
                },
            };
            // This key is written again further down by a separately built style with the same
            // setters. The later assignment is the one left in the dictionary when the method
            // returns.
            Application.Current.Resources["Style-Button-TVC-Activate"] = styleButtomActivate;

            // Bold label at 19 × fontScale, the largest size here below 24; for example 19 × 0.9 =
            // 17.1 on a narrow screen without enlargement.
            Style styleLabelCurrencyType = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 19 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor },
                },
            };

            Application.Current.Resources["Style-Label-CurrencyType"] = styleLabelCurrencyType;

            // Entry style with right-aligned text, vertical centering and the numeric keyboard.
            // The placeholder gets its own light grey, separate from the text color.
            var styleEntryCcyAmount = new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Entry.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Entry.TextColorProperty, Value = blackColor },
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.FromHex("#B2B2B2") },
                    new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
                    new Setter { Property = Entry.KeyboardProperty, Value = Keyboard.Numeric },
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.Center },
                },
            };

            Application.Current.Resources["Style-Entry-Ccy-Amount"] = styleEntryCcyAmount;

            // Differs from the previous entry style only in the bold font family. Size, colors,
            // alignment and keyboard are the same, so keeping the two in step means editing both.
            var styleEntryCcyAmountBold = new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Entry.FontSizeProperty, Value = 17* fontScale },
                    new Setter { Property = Entry.TextColorProperty, Value = blackColor },
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.FromHex("#B2B2B2") },
                    new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
                    new Setter { Property = Entry.KeyboardProperty, Value = Keyboard.Numeric },
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.Center },
                },
            };

            Application.Current.Resources["Style-Entry-Ccy-Amount-Bold"] = styleEntryCcyAmountBold;

            // TargetType is CustomLabel rather than Label, so this key is meant for views of that
            // type, even though the setters name Label's bindable properties. Text is bold,
            // right-aligned and vertically centered.
            var styleLabelCcyAmount = new Style(typeof(CustomLabel))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center },
                },
            };

            Application.Current.Resources["Style-Label-Ccy-Amount"] = styleLabelCcyAmount;

            // Smaller 11-point button with CornerRadius 2, the only button style here with a
            // corner radius other than 0. It has the same yellow background and height as the
            // other yellow buttons.
            Style styleButtomMyAccActiveCardSmall = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Button.FontSizeProperty, Value = 11 * fontScale },
                    new Setter { Property = Button.TextColorProperty, Value = blackColor },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromRgb(249, 205, 0) },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 2 },
                    new Setter { Property = Button.HeightRequestProperty, Value = 54d },
                },
            };

            // Uses the same disabled colors as the trigger on the FxRate button. Each style gets
            // its own Trigger instance rather than sharing the one built earlier.
            var styleButtomMyAcc = new Trigger(typeof(Button)) { Property = Button.IsEnabledProperty, Value = false };
            styleButtomMyAcc.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#2C2525") });
            styleButtomMyAcc.Setters.Add(new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#C5C5C5") });
            styleButtomMyAccActiveCardSmall.Triggers.Add(styleButtomMyAcc);

            Application.Current.Resources["Style-Button-MyAcc-Active-Card"] = styleButtomMyAccActiveCardSmall;


            // Its setters match the style stored earlier under the TVC-Activate key: medium
            // family, 12 × fontScale, black text, yellow background, square corners and height 54.
            Style styleButtomMyAccActiveCard = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Button.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Button.TextColorProperty, Value = blackColor },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromRgb(249, 205, 0) },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                    new Setter { Property = Button.HeightRequestProperty, Value = 54d },
                },
            };
            // Replaces the entry stored earlier under this key. Because the setters match, views
            // see the same size and colors either way, but this instance is the one that stays.
            Application.Current.Resources["Style-Button-TVC-Activate"] = styleButtomMyAccActiveCard;

            // Reverses the usual colors: white bold text on a dark background at 17 × fontScale.
            // The trigger below switches a disabled button to the same grey pair used by the other
            // buttons.
            Style styleButtonNagativeBold17 = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Button.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#FFFFFF") },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromRgb(58, 52, 51) },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                    new Setter { Property = Button.HeightRequestProperty, Value = 54d },
                },
            };

            var styleButtomBold17 = new Trigger(typeof(Button)) { Property = Button.IsEnabledProperty, Value = false };
            styleButtomBold17.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#2C2525") });
            styleButtomBold17.Setters.Add(new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#C5C5C5") });
            styleButtonNagativeBold17.Triggers.Add(styleButtomBold17);

            // Stored together with its disabled trigger, so views using this key get both
            // behaviors.
            Application.Current.Resources["Style-Bold-17-Button-Nagative"] = styleButtonNagativeBold17;

            // From here on the label styles differ only in three setters: font family (regular,
            // Medium or Bold), base size times fontScale, and text color.
            Style styleMediumLabel17 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-Md-17-Label"] = styleMediumLabel17;

            // Uses grey 155,155,155, a little lighter than the 153 grey used by several labels
            // below.
            Style styleLabel17Grey = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(155,155,155) }
                }
            };

            Application.Current.Resources["Style-17-Label-Gray"] = styleLabel17Grey;

            // Same size and color as the next style, which differs only in using the regular
            // family instead of Medium.
            Style styleMdLabel13 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,48,48)}
                }
            };

            Application.Current.Resources["Style-Md-13-Label"] = styleMdLabel13;

            Style styleLabel13 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,48,48)}
                }
            };

            Application.Current.Resources["Style-13-Label"] = styleLabel13;

            // Its setters are identical to the Style-13-Label-153-153-153 entry built later:
            // regular family, 13 × fontScale, 153 grey.
            Style styleLabelFxSubHeader = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153, 153, 153)}
                }
            };

            Application.Current.Resources["Style-Label-Fx-Sub-Header"] = styleLabelFxSubHeader;

            // Identical setters to the Style-Bold-17-Label entry that follows (bold, 17,
            // 140,110,107), stored under a separate key.
            Style styleLabelFxAdd = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(140, 110, 107)}
                }
            };

            Application.Current.Resources["Style-Label-Fx-Add"] = styleLabelFxAdd;


            Style styleBoldLabel17 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(140, 110, 107)}
                }
            };

            Application.Current.Resources["Style-Bold-17-Label"] = styleBoldLabel17;

            // The only style with base size 14; it becomes 12.6 on narrow screens and 15.4 on
            // medium ones with enlargement.
            Style styleLabel14 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 14 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,48,48)}
                }
            };

            Application.Current.Resources["Style-14-Label"] = styleLabel14;

            // Same setters as the Style-12_Label-153-153-153 entry built later: regular family, 12
            // × fontScale, 153 grey.
            Style styleLabel12 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153,153,153)}
                }
            };

            Application.Current.Resources["Style-12-Label-Gray"] = styleLabel12;

            // Largest base size in the method. 32 × 1.144 = 36.608 on a wide screen with
            // enlargement, and 28.8 on a narrow screen without it.
            Style styleMedLabel32 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 32 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-Medium-32-Label"] = styleMedLabel32;

            // Bold 24 × fontScale in black, the second largest label size.
            Style styleBoldLabel24 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 24 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-Bold-24-Label"] = styleBoldLabel24;

            // Medium family at 11 in black; the next style keeps the size but uses the regular
            // family and 153 grey.
            Style styleMdLabel11 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 11 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-Medium-11-Label"] = styleMdLabel11;

            Style styleLabel11 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 11 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153,153,153)}
                }
            };

            Application.Current.Resources["Style-11-Label-Gray"] = styleLabel11;


            // Smallest base size here; it drops to 7.2 on a narrow screen without enlargement and
            // rises to about 9.15 on a wide screen with it.
            Style styleBoldLabel8 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 8 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-Bold-8-Label"] = styleBoldLabel8;


            // White text, so it is only readable on a dark background supplied by the view.
            Style styleMediumLabel17_255_255_255 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(255,255,255)}
                }
            };

            Application.Current.Resources["Style-Medium-17-Label-255-255-255"] = styleMediumLabel17_255_255_255;

            // Its setters are identical to the next style's (Medium, 17, 58,52,51), even though
            // the two are stored under different keys.
            Style styleMediumLabel17_66_69_58 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58, 52, 51)}
                }
            };

            Application.Current.Resources["Style-Medium-17-Label-66-69-58"] = styleMediumLabel17_66_69_58;

            Style styleMediumLabel17_58_52_58 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,52,51)}
                }
            };

            Application.Current.Resources["Style-Medium-17-Label-58-52-51"] = styleMediumLabel17_58_52_58;

            // Same color as the two styles above at the smaller 11-point base size.
            Style styleMediumLabel11_58_52_58 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 11*fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,52,51)}
                }
            };

            Application.Current.Resources["Style-Medium-11-Label-58-52-51"] = styleMediumLabel11_58_52_58;

            // The next three styles all use base 13. Two share 111,95,94 and differ only in the
            // font family, and two share 58,52,51.
            Style styleMediumLabel13_111_95_94 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(111,95,94)}
                }
            };

            Application.Current.Resources["Style-Medium-13-Label-111-95-94"] = styleMediumLabel13_111_95_94;

            Style styleMediumLabel13_58_52_58 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,52,51)}
                }
            };

            Application.Current.Resources["Style-Medium-13-Label-58-52-51"] = styleMediumLabel13_58_52_58;

            Style styleLabel13_111_95_94 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(111,95,94)}
                }
            };

            Application.Current.Resources["Style-13-Label-111-95-94"] = styleLabel13_111_95_94;

            // Its setters match the Fx-Sub-Header style built earlier, so either key gives the
            // same result.
            Style styleLabel13_153_153_153 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153, 153, 153)}
                }
            };

            Application.Current.Resources["Style-13-Label-153-153-153"] = styleLabel13_153_153_153;

            // The text color comes from blackColor, so these setters match the
            // Style-17-Label-Black entry built two steps later.
            Style styleLabel17_153_153_153 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-17-Label-153-153-153"] = styleLabel17_153_153_153;

            // Uses 144,110,107, which differs in the red channel from the 140,110,107 used by the
            // Fx-Add and Bold-17 label styles.
            Style styleLabel17_144_110_107 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(144,110,107)}
                }
            };

            Application.Current.Resources["Style-17-Label-144-110-107"] = styleLabel17_144_110_107;

            Style styleLabel17_Black = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = blackColor }
                }
            };

            Application.Current.Resources["Style-17-Label-Black"] = styleLabel17_Black;

            // Bold counterpart of the medium 17-point style in 58,52,51.
            Style styleBoldLabel17_58_52_58 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(58,52,51)}
                }
            };

            Application.Current.Resources["Style-Bold-17-Label-58-52-51"] = styleBoldLabel17_58_52_58;

            // Same 111,95,94 color as the 13-point styles above at base 12.
            Style styleLabel12_111_95_94 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(111,95,94)}
                }
            };

            Application.Current.Resources["Style-12-Label-Gray-2"] = styleLabel12_111_95_94;

            // Uses a literal 0,0,0 instead of blackColor, so this style does not follow the value
            // stored under the BlackColor resource.
            Style styleLabel12_0_0_0 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(0,0,0)}
                }
            };

            Application.Current.Resources["Style-12-Label-Black"] = styleLabel12_0_0_0;



            // Regular family at 13 in 144,110,107, matching the color of the 17-point style above.
            Style styleLabel13_144_110_107 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(144,110,107)}
                }
            };

            Application.Current.Resources["Style-13-Label-Brown"] = styleLabel13_144_110_107;

            Style styleLabel12_153_153_153 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153, 153, 153)}
                }
            };

            // The key has an underscore after 12, unlike the hyphenated keys around it. Lookups
            // must use exactly this spelling.
            Application.Current.Resources["Style-12_Label-153-153-153"] = styleLabel12_153_153_153;

            // Medium family at 12 in a pale grey, 201,193,193.
            Style styleMediumLabel12_201_193_193 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(201,193,193)}
                }
            };

            Application.Current.Resources["Style-Medium-12-Label-201-193-193"] = styleMediumLabel12_201_193_193;

            // Bold 12 in 153 grey; the regular and Medium 12-point greys above use the same
            // channel values but different families.
            Style styleBoldLabel12_153_153_153 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedBold" },
                    new Setter { Property = Label.FontSizeProperty, Value = 12 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153,153,153)}
                }
            };

            Application.Current.Resources["Style-Bold-12-Label-153-153-153"] = styleBoldLabel12_153_153_153;

            // Entry at 28 × fontScale with the numeric keyboard. It has no alignment, placeholder
            // or layout setters, so those come from the Entry's own defaults or from the view.
            Style styleEntry = new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Entry.FontSizeProperty, Value = 28 * fontScale },
                    new Setter { Property = Entry.TextColorProperty, Value = blackColor },
                    new Setter { Property = Entry.KeyboardProperty, Value = Keyboard.Numeric },
                },
            };

            Application.Current.Resources["Style-Entry-Limit-Medium"] = styleEntry;

            // Medium family at 13 in 153 grey; the regular-family version of this is stored under
            // Style-13-Label-153-153-153.
            Style styleLabelMedium13_153_153_153 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensedMedium" },
                    new Setter { Property = Label.FontSizeProperty, Value = 13 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromRgb(153, 153, 153)}
                }
            };

            Application.Current.Resources["Style-Medium-13-Label-153-153-153"] = styleLabelMedium13_153_153_153;

            // This is the second style that reads BrownishGrayColor. Unlike the menu label, it
            // scales with fontScale, so it grows when EnlargeFont is set: 17 becomes 18.7 at
            // medium width.
            Style styleLabelBrown17 = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "DalviroCondensed" },
                    new Setter { Property = Label.FontSizeProperty, Value = 17 * fontScale },
                    new Setter { Property = Label.TextColorProperty, Value = (Color)Application.Current.Resources["BrownishGrayColor"] }
                },
            };

            // The last write. It is reached only if both color reads succeed, and after it every
            // key named in the method holds a style built on this call.
            Application.Current.Resources["Style-17-Label-Brown"] = styleLabelBrown17;
        }
    }
}
