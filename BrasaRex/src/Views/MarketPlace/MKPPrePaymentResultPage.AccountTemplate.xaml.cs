/*
 * Builds the row cell for the account list. Each call to LoadDataTemplate creates a new ViewCell
 * whose AbsoluteLayout stacks four parts: a name, balance and currency grid, an account-number
 * line, a thin separator and a round account image. Every label and the image bind with Path ".",
 * so each converter receives the whole list item and derives the shown text or image source from
 * it. Styles, colours and the nickname converter come from the application resources. The balance,
 * currency, account-number and image converters come from the page resources that the nested
 * template object passes in.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MarketPlace
{
    public partial class MKPPrePaymentResultPage : ContentPage
    {
        /// <summary>
        /// Account row template of the account list built in InitializeComponent; the converters
        /// it binds with are the page's resources set there.
        /// </summary>
        private sealed class AccountItemTemplate
        {
            internal object[] parentValues;
            internal MKPPrePaymentResultPage root;

            /// <summary>
            /// root must be set before this runs, because its Resources supply the page-level
            /// converters.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return MKPPrePaymentResultPage.LoadDataTemplate(root.Resources);
            }
        }

        /// <summary>
        /// Creates new controls on each call, so every row gets its own visual tree. A resource key
        /// that is absent, or a resource of a different type than its cast, makes the lookup or
        /// cast fail here.
        /// </summary>
        private static ViewCell LoadDataTemplate(ResourceDictionary pageResources)
        {
            AbsoluteLayout absoluteLayout = new AbsoluteLayout();

            // The left margin of 75 clears the 40-wide image at x 20, which ends at 60 and leaves
            // a 15-unit gap. The star column takes the remaining width, while the two Auto columns
            // size to the balance and currency text.
            Grid grid = new Grid()
            {
                Margin = new Thickness(75, 0, 20, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 20, 1, 30));
            // Only the width is proportional, so width 1 spans the full row, while x 0, y 20 and
            // height 30 stay in device units.
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.WidthProportional);

            // This variable holds a Style, not a converter; the nickname converter is read from
            // the application resources in the binding below.
            var accountNickNameConverter = Application.Current.Resources["Style-Label-MainBodyBold"];
            CustomLabel lblAccountNickName = new CustomLabel()
            {
                Style = (Style)accountNickNameConverter,
                IsEllipsize = true,
            };
            Grid.SetColumn(lblAccountNickName, 0);
            lblAccountNickName.SetBinding(Label.TextProperty, new Binding
            {
                Converter = (IValueConverter)Application.Current.Resources["accountNickNameConverter"],
                Path = "."
            });
            grid.Children.Add(lblAccountNickName);

            var balanceConverter = Application.Current.Resources["Style-Label-MainBodyBold"];
            Label lblBalance = new Label
            {
                Style = (Style)balanceConverter
            };
            Grid.SetColumn(lblBalance, 1);
            // The balance binding takes its converter from the page resources, unlike the nickname
            // binding above.
            lblBalance.SetBinding(Label.TextProperty, new Binding
            {
                Converter = (IValueConverter)pageResources["BalanceConverter"],
                Path = "."
            });
            grid.Children.Add(lblBalance);

            var currencyConverter = Application.Current.Resources["Style-Label-SubBody"];
            Label lblCurrency = new Label
            {
                Style = (Style)currencyConverter,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(lblCurrency, 2);
            lblCurrency.SetBinding(Label.TextProperty, new Binding
            {
                Converter = (IValueConverter)pageResources["CurrencyConverter"],
                Path = "."
            });
            grid.Children.Add(lblCurrency);

            absoluteLayout.Children.Add(grid);

            var mkpAccNoConverter = Application.Current.Resources["Style-Label-SubBody"];
            Label lblAccountNo = new Label
            {
                Margin = new Thickness(75, 0, 20, 0),
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)mkpAccNoConverter
            };
            // Starts at y 45 with height 20, so it ends at 65, above the separator at 79.
            AbsoluteLayout.SetLayoutBounds(lblAccountNo, new Rectangle(0, 45, 1, 20));
            AbsoluteLayout.SetLayoutFlags(lblAccountNo, AbsoluteLayoutFlags.WidthProportional);
            lblAccountNo.SetBinding(Label.TextProperty, new Binding
            {
                Converter = (IValueConverter)pageResources["MKPAccNoConverter"],
                Path = "."
            });
            absoluteLayout.Children.Add(lblAccountNo);

            var boxView = new BoxView
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5
            };
            // A line one unit high at y 79, drawn at half opacity, marks the bottom edge of the
            // row.
            AbsoluteLayout.SetLayoutBounds(boxView, new Rectangle(0, 79, 1, 1));
            AbsoluteLayout.SetLayoutFlags(boxView, AbsoluteLayoutFlags.WidthProportional);
            absoluteLayout.Children.Add(boxView);

            var accountImageConverter = pageResources["AccountImageConverter"];
            CircleImage transferImage = new CircleImage
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Aspect = Aspect.AspectFill
            };
            AbsoluteLayout.SetLayoutBounds(transferImage, new Rectangle(20, 20, 40, 40));
            // With no proportional flags, all four bounds are absolute, so the image is 40 by 40
            // at (20, 20), matching its size requests.
            AbsoluteLayout.SetLayoutFlags(transferImage, AbsoluteLayoutFlags.None);
            transferImage.SetBinding(Image.SourceProperty, new Binding
            {
                Converter = (IValueConverter)accountImageConverter,
                Path = "."
            });
            absoluteLayout.Children.Add(transferImage);

            // Wraps the layout in a ViewCell, the cell type this data template returns for each
            // list row.
            return new ViewCell { View = absoluteLayout };
        }
    }
}
