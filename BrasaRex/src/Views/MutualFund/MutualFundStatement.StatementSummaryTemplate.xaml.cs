/*
 * Builds, in code, a mutual fund statement summary as a grid with four auto-height rows and two
 * equal columns: a total line with the last date, portfolio value with its currency, unit price,
 * unit balance and a closing description. Captions come from Translate, which resolves keys in
 * MutualFundResources, while value labels bind to LastDateString, SumAmount, SumUnitPrice and
 * SumUnitBal on the inherited binding context. Styles are attached as dynamic resources, but
 * colors are read once from application resources when the grid is built. Each call returns a new
 * grid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund {
    
    
    /// <summary>
    /// MutualFundStatement
    /// </summary>
    public partial class MutualFundStatement : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class StatementSummaryTemplate {
            /// <summary>
            /// The bindings below set no Source, so they resolve against whatever BindingContext
            /// the returned grid inherits. Row 0 and row 3 span both columns, row 1 puts portfolio
            /// value left and unit price right, and row 2 uses only the left column.
            /// </summary>
            internal object LoadDataTemplate() {
                var grid = new Grid {
                    RowSpacing = 0d,
                    ColumnSpacing = 0d,
                    Padding = new Thickness(0d),
                    BackgroundColor = GetColor("WhiteGrayColor")
                };
                // Auto heights make each row as tall as its content; the four rows match the row
                // indexes 0 to 3 used below.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Two star columns split the width in half between the left and right blocks of
                // row 1.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var totalStack = new StackLayout {
                    Spacing = 0d,
                    Margin = new Thickness(20d, 15d, 0d, 0d),
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(totalStack, 0);
                Grid.SetColumn(totalStack, 0);
                // Spanning both columns gives the caption and the date the full width. With
                // Spacing 0 the two labels sit directly against each other.
                Grid.SetColumnSpan(totalStack, 2);
                var totalLabel = CreateLabel("Style-Label-MainBody", true);
                totalLabel.Text = Translate("TotalText");
                totalStack.Children.Add(totalLabel);
                var lastDateLabel = CreateLabel("Style-Label-MainBody", true);
                lastDateLabel.SetBinding(Label.TextProperty, new Binding("LastDateString"));
                totalStack.Children.Add(lastDateLabel);
                grid.Children.Add(totalStack);

                var portfolioStack = new StackLayout {
                    Spacing = 0d,
                    Margin = new Thickness(20d, 15d, 0d, 0d)
                };
                Grid.SetRow(portfolioStack, 1);
                Grid.SetColumn(portfolioStack, 0);
                var portfolioLabel = CreateLabel("Style-Label-SubBody", true);
                portfolioLabel.Text = Translate("PortfolioValue");
                portfolioStack.Children.Add(portfolioLabel);
                var amountStack = new StackLayout {
                    Spacing = 0d,
                    Orientation = StackOrientation.Horizontal
                };
                var amountLabel = CreateLabel("Style-Label-MainNumber", false);
                // The format groups thousands and rounds to two places, so 1234567.891 shows as
                // 1,234,567.89.
                amountLabel.SetBinding(Label.TextProperty, new Binding("SumAmount", stringFormat: "{0:#,##0.00}"));
                amountStack.Children.Add(amountLabel);
                // The currency text is fixed and not translated. Its 4-unit top margin moves it
                // down beside the larger number style.
                var currencyLabel = new Label {
                    Text = "THB",
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5d, 4d, 0d, 0d)
                };
                currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                amountStack.Children.Add(currencyLabel);
                portfolioStack.Children.Add(amountStack);
                grid.Children.Add(portfolioStack);

                var unitPriceStack = new StackLayout {
                    Spacing = 0d,
                    Margin = new Thickness(20d, 15d, 0d, 0d)
                };
                Grid.SetRow(unitPriceStack, 1);
                Grid.SetColumn(unitPriceStack, 1);
                var unitPriceLabel = CreateLabel("Style-Label-SubBody", true);
                unitPriceLabel.Text = Translate("UnitPrice");
                unitPriceStack.Children.Add(unitPriceLabel);
                var unitPriceValueLabel = CreateLabel("Style-Label-MainNumber", false);
                // Four decimal places, so 12.3456789 shows as 12.3457.
                unitPriceValueLabel.SetBinding(Label.TextProperty, new Binding("SumUnitPrice", stringFormat: "{0:#,##0.0000}"));
                unitPriceStack.Children.Add(unitPriceValueLabel);
                grid.Children.Add(unitPriceStack);

                var unitBalanceStack = new StackLayout {
                    Spacing = 0d,
                    Margin = new Thickness(20d, 15d, 0d, 0d)
                };
                Grid.SetRow(unitBalanceStack, 2);
                Grid.SetColumn(unitBalanceStack, 0);
                var unitBalanceLabel = CreateLabel("Style-Label-SubBody", true);
                unitBalanceLabel.Text = Translate("UnitBalance");
                unitBalanceStack.Children.Add(unitBalanceLabel);
                var unitBalanceValueLabel = CreateLabel("Style-Label-MainNumber", false);
                // Uses the same four-decimal format as unit price.
                unitBalanceValueLabel.SetBinding(Label.TextProperty, new Binding("SumUnitBal", stringFormat: "{0:#,##0.0000}"));
                unitBalanceStack.Children.Add(unitBalanceValueLabel);
                grid.Children.Add(unitBalanceStack);

                var descriptionLabel = CreateLabel("Style-Label-SubBody", true);
                // The right margin of 46 keeps the wrapped text away from the right edge, although
                // the label spans both columns.
                descriptionLabel.Margin = new Thickness(20d, 30d, 46d, 36d);
                descriptionLabel.Text = Translate("DesText");
                Grid.SetRow(descriptionLabel, 3);
                Grid.SetColumn(descriptionLabel, 0);
                Grid.SetColumnSpan(descriptionLabel, 2);
                grid.Children.Add(descriptionLabel);

                return grid;
            }

            /// <summary>
            /// A dynamic style follows later replacement of the resource. When grayText is true,
            /// the locally set TextColor takes precedence over any color from the style. Value
            /// labels pass false, so their color comes only from the style.
            /// </summary>
            private static Label CreateLabel(string styleKey, bool grayText) {
                var label = new Label {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
                if (grayText)
                    label.TextColor = GetColor("BrownishGrayColor");
                return label;
            }

            /// <summary>
            /// Calls ProvideValue with a null service provider. A non-string result would make the
            /// cast throw InvalidCastException, and a null result is returned as null.
            /// </summary>
            private static string Translate(string key) {
                var extension = new TranslateExtension { ClassName = "MutualFundResources", Text = key };
                return (string)((IMarkupExtension)extension).ProvideValue(null);
            }

            /// <summary>
            /// Falls back to Color.Default when there is no current application, the key is
            /// missing, or the stored value is not a Color. Because the value is copied once, later
            /// changes to the resource do not recolor existing elements.
            /// </summary>
            private static Color GetColor(string key) {
                object value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color)
                    return (Color)value;
                return Color.Default;
            }
        }
    }
}
