/*
 * Builds a 70-unit-high list row for one account: an icon on the left, the nickname with the
 * balance and its currency on the first line, the masked account number on the second, and an
 * optional divider at the bottom. Each constructor works out every display string first, then
 * places the views on the AbsoluteLayout, with a three-column Grid holding the top line. The two
 * constructors differ in their horizontal insets, in how the account number is masked, and in
 * which image layers they stack over the icon.
 */
using System;
using System.Globalization;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex
{
    public class AccountRow : AbsoluteLayout
    {
        /// <summary>
        /// Lays the row out with a 62-unit text inset that clears the icon, which spans x 3 to 60.
        /// Securities numbers are masked one digit run at a time and other types as a whole. Credit
        /// cards outside the "sim" mode get two extra image layers.
        /// </summary>
        public AccountRow(AccountEntity account, bool showBottomLine)
        {
            // Both requests are set so the row keeps its 70-unit height, and the icon, text lines
            // and bottom divider are placed within it.
            HeightRequest = 70;
            MinimumHeightRequest = 70;

            var nickName = "";

            // An empty or null nickname is replaced by the display name of the account type rather
            // than being shown as blank.
            if (!string.IsNullOrEmpty(account.AccNickName))
            {
                nickName = account.AccNickName;
            }
            else
            {
                nickName = AccountUtils.GetDisplayAccountType(account);
            }

            var accNo = "";

            if (account.AccType == AccountType.Securities)
            {
                // The trailing space makes sure a digit run at the very end is also followed by a
                // non-digit and gets masked; the Trim below removes it again. Example: "12-345"
                // becomes "12-345 ", the run "12" is masked when '-' is reached and "345" when the
                // space is reached.
                string convertAccountNo = account.AccNo + " ";
                string temp = "";
                foreach (char character in convertAccountNo)
                {
                    // Each character is parsed on its own, so only single digits collect into
                    // temp, and any other character closes the current run.
                    if (Int32.TryParse(character.ToString(), out _))
                    {
                        temp += character.ToString();
                    }
                    else
                    {
                        if (temp != "")
                        {
                            string convertNumber = AccountUtils.GetTypeMaskAccountNoHyphen(temp);
                            // Each replacement builds on the previous result, so every digit run
                            // that ends before a non-digit shows up masked in the result.
                            convertAccountNo = convertAccountNo.Replace(temp, convertNumber);
                        }
                        // Starts a new run; with the empty check above, a stretch of separators
                        // such as "--" triggers no masking call.
                        temp = "";
                    }
                }
                accNo = convertAccountNo.Trim();
            }
            else
            {
                // Numbers of every other account type go to the masking helper in one piece,
                // without being split into runs.
                accNo = AccountUtils.GetTypeMaskAccount(account.AccNo);
            }

            var balance = AccountUtils.GetDisplayBalance(account);
            string resultBalance;
            string resultUnitBalance;
            // A missing balance and an error flag both lead here. Only a mutual fund with no error
            // and no balance shows an amount, "0.00" in THB; every other case shows the
            // not-available text with an empty unit.
            if (balance == null || account.IsError())
            {
                if (account.AccType == AccountType.MutualFund)
                {
                    if (account.IsError())
                    {
                        resultBalance = OverviewResources.overview_not_available;
                        resultUnitBalance = "";
                    }
                    else
                    {
                        resultBalance = "0.00";
                        resultUnitBalance = "THB";
                    }
                }
                else
                {
                    resultBalance = OverviewResources.overview_not_available;
                    resultUnitBalance = "";
                }
            }
            else
            {
                // Invariant N2 gives thousands separators and two decimals whatever the device
                // culture, e.g. 1234.5 becomes "1,234.50"; the unit falls back to THB when no
                // currency code is set.
                resultBalance = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                resultUnitBalance = string.IsNullOrEmpty(account.CurrencyCode) ? "THB" : account.CurrencyCode;
            }

            // The Star column gives the title whatever width is left, while the two Auto columns
            // fit the balance and the unit, so a long nickname is squeezed rather than the amount.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = 30}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                ColumnSpacing = 0,
                Margin = new Thickness(62, 0, 10, 0)
            };

            // WidthProportional makes the width of 1 mean the full row width, while x 0, y 11 and
            // height 30 stay in absolute units.
            Children.Add(grid, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            var title = new CustomLabel
            {
                Text = nickName,
                IsEllipsize = true
            };

            title.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            grid.Children.Add(title, 0, 0);

            var numberLabel = new Label
            {
                Text = resultBalance,
                HorizontalTextAlignment = TextAlignment.End
            };

            numberLabel.SetDynamicResource(StyleProperty, "Style-Label-SubNumber1");

            grid.Children.Add(numberLabel, 1, 0);

            var unitlabel = new Label
            {
                Text = resultUnitBalance,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(4, 0, 0, 0)
            };

            unitlabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            grid.Children.Add(unitlabel, 2, 0);

            // Sits at y 34 under the grid line and uses the same 62 left margin, so the masked
            // number lines up under the nickname.
            var subtitle = new Label
            {
                Text = accNo,
                TextColor = (Color)Application.Current.Resources["GrayColor"],
                Margin = new Thickness(62, 0, 0, 0)
            };

            subtitle.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            Children.Add(subtitle,
               new Rectangle(0, 34, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            var image = new Image()
            {
                Source = AccountUtils.GetSmallAccountImage(account, true, false)
            };

            // Absolute bounds: 57 by 29 at x 3, y 20, inside the 70-unit row.
            Children.Add(image, new Rectangle(3, 20, 57, 29));

            // Both extra layers share the icon's bounds; later children draw over earlier ones, so
            // the order of the adds decides which image ends up on top.
            if (account.AccType == AccountType.CreditCard && PrinoMex.Current.Mode != "sim")
            {
                var boxImage = new Image()
                {
                    Source = AccountUtils.GetSmallAccountImage(account, false, false)
                };

                Children.Add(boxImage, new Rectangle(3, 20, 57, 29));

                var chipImage = new Image()
                {
                    Source = AccountUtils.GetSmallAccountImage(account, false, true)
                };

                Children.Add(chipImage, new Rectangle(3, 20, 57, 29));
            }

            if (showBottomLine)
            {
                var line = new BoxView()
                {
                    HeightRequest = 1,
                    Margin = new Thickness(20, 0, 0, 0),
                    Color = (Color)Application.Current.Resources["GrayColor"],
                    Opacity = 0.5,
                };

                // YProportional with y 1 pins the 1-unit line to the bottom edge, and width 1
                // spans the row minus the 20-unit left margin.
                Children.Add(line, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            }
        }

        /// <summary>
        /// Same row with wider insets: text starts at 80 and the icon at x 15 (ending at 72). Here
        /// every account number, securities included, is masked whole, and the second image layer
        /// is added for every account type in every mode.
        /// </summary>
        public AccountRow(AccountEntity account, bool showBottomLine, double marginLeftImg)
        {
            HeightRequest = 70;
            MinimumHeightRequest = 70;

            var nickName = "";

            if (!string.IsNullOrEmpty(account.AccNickName))
            {
                nickName = account.AccNickName;
            }
            else
            {
                nickName = AccountUtils.GetDisplayAccountType(account);
            }

            var accNo = AccountUtils.GetTypeMaskAccount(account.AccNo);

            var balance = AccountUtils.GetDisplayBalance(account);
            string resultBalance;
            string resultUnitBalance;
            if (balance == null || account.IsError())
            {
                if (account.AccType == AccountType.MutualFund)
                {
                    if (account.IsError())
                    {
                        resultBalance = OverviewResources.overview_not_available;
                        resultUnitBalance = "";
                    }
                    else
                    {
                        resultBalance = "0.00";
                        resultUnitBalance = "THB";
                    }
                }
                else
                {
                    resultBalance = OverviewResources.overview_not_available;
                    resultUnitBalance = "";
                }
            }
            else
            {
                resultBalance = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                resultUnitBalance = string.IsNullOrEmpty(account.CurrencyCode) ? "THB" : account.CurrencyCode;
            }

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = 30}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                ColumnSpacing = 0,
                Margin = new Thickness(80, 0, 10, 0)
            };

            Children.Add(grid, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            var title = new CustomLabel
            {
                Text = nickName,
                IsEllipsize = true
            };

            title.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            grid.Children.Add(title, 0, 0);

            var numberLabel = new Label
            {
                Text = resultBalance,
                HorizontalTextAlignment = TextAlignment.End
            };

            numberLabel.SetDynamicResource(StyleProperty, "Style-Label-SubNumber1");

            grid.Children.Add(numberLabel, 1, 0);

            var unitlabel = new Label
            {
                Text = resultUnitBalance,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(4, 0, 0, 0)
            };

            unitlabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            grid.Children.Add(unitlabel, 2, 0);

            var subtitle = new Label
            {
                Text = accNo,
                TextColor = (Color)Application.Current.Resources["GrayColor"],
                Margin = new Thickness(80, 0, 0, 0)
            };

            subtitle.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            Children.Add(subtitle,
               new Rectangle(0, 34, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            var image = new Image()
            {
                Source = AccountUtils.GetSmallAccountImage(account, true, false)
            };

            Children.Add(image, new Rectangle(15, 20, 57, 29));

            var boxImage = new Image()
            {
                Source = AccountUtils.GetSmallAccountImage(account, false, false)
            };

            // Added after the icon at identical bounds, so this layer draws on top of it.
            Children.Add(boxImage, new Rectangle(15, 20, 57, 29));

            if (showBottomLine)
            {
                var line = new BoxView()
                {
                    HeightRequest = 1,
                    Margin = new Thickness(20, 0, 0, 0),
                    Color = (Color)Application.Current.Resources["GrayColor"],
                    Opacity = 0.5,
                };

                Children.Add(line, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            }
        }
    }
}
