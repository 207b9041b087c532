/*
 * Builds the row template for fund items on the mutual fund transaction page and looks up the
 * resources those rows use. The template's factory creates each row with a background container
 * and an 85-unit-high absolute layout holding a fund code label, a display-name label and a
 * separator. The labels bind to the row item's FundCode and FundNameDisplay.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundTransactionPage : ContentPage
    {
        private DataTemplate CreateFundItemTemplate()
        {
            // The factory runs for each row created, so every cell gets its own controls and name
            // scope instead of sharing instances.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                // Names registered in this per-cell scope, such as txtFundDisplayName, stay
                // separate for each row.
                NameScope.SetNameScope(cell, nameScope);

                var container = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindStaticResource("WhiteGrayListviewColor")
                };

                var absoluteLayout = new AbsoluteLayout
                {
                    HeightRequest = 85d
                };

                // With no layout bounds set, this label sits at the layout's origin, offset only
                // by its margin.
                var fundCodeLabel = new Label
                {
                    Margin = new Thickness(20d, 15d, 0d, 0d)
                };
                fundCodeLabel.SetBinding(Label.TextProperty, new Binding("FundCode"));
                fundCodeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-FundDisplayName");
                absoluteLayout.Children.Add(fundCodeLabel);

                var txtFundDisplayName = new Label
                {
                    StyleId = "txtFundDisplayName",
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(20d, 3d, 20d, 0d)
                };
                ((INameScope)nameScope).RegisterName("txtFundDisplayName", txtFundDisplayName);
                // Placed 35 units down, below the fund code, and sized to its content, with
                // MaxLines limiting it to two lines.
                AbsoluteLayout.SetLayoutBounds(txtFundDisplayName,
                    new Rectangle(0d, 35d, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                txtFundDisplayName.SetBinding(Label.TextProperty, new Binding("FundNameDisplay"));
                txtFundDisplayName.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-SubFundDisplayName");
                absoluteLayout.Children.Add(txtFundDisplayName);

                var separator = new BoxView
                {
                    Style = (Style)FindStaticResource("LineListView"),
                    Margin = new Thickness(20d, 0d, 0d, 0d)
                };
                // A top of 84 plus a height of 1 ends at 85, the layout's requested height, so the
                // line sits on the row's bottom edge.
                AbsoluteLayout.SetLayoutBounds(separator, new Rectangle(0d, 84d, 500d, 1d));
                absoluteLayout.Children.Add(separator);

                container.Children.Add(absoluteLayout);
                cell.View = container;
                return cell;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, then the application dictionary, whose indexer
            // throws KeyNotFoundException if the key is missing there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
