/*
 * Builds the row template for the mutual fund transaction list. The factory creates a new ViewCell
 * for each item, placing a logo, fund code, fund name, schedule text, account number and unit
 * value on one grid, with a thin divider along the bottom. Text and image come from bindings to
 * the item, and styles are looked up in application resources by key.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        private DataTemplate CreateTransactionItemTemplate()
        {
            // The factory lambda runs each time a new cell is needed, so no two cells share views.
            // Bindings resolve against whatever item becomes the cell's binding context.
            return new DataTemplate(() =>
            {
                // The width of 40 plus a margin of 16 on each side adds up to exactly 72, the
                // fixed width of column 0, so the logo fits that column with no clipping.
                var imgFundGroupRSPLogo = new Image
                {
                    StyleId = "imgFundGroupRSPLogo",
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Margin = new Thickness(16, 5, 16, 0)
                };
                imgFundGroupRSPLogo.SetBinding(Image.SourceProperty, "UriImage");

                var logoGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    Children = { imgFundGroupRSPLogo }
                };
                Grid.SetColumn(logoGrid, 0);
                Grid.SetRow(logoGrid, 0);
                // Spanning rows 0 to 3 keeps the logo beside all four text rows and leaves row 4
                // to the divider.
                Grid.SetRowSpan(logoGrid, 4);

                var lblFundCode = new Label()
                {
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                lblFundCode.SetBinding(Label.TextProperty, "FundCode");
                // SetDynamicResource keeps the style tied to its resource key, so replacing that
                // resource later restyles cells that already exist.
                lblFundCode.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-AssetCompanyHeader");
                // Visibility binds to the fund_code path, not the FundCode path used for the text,
                // so whether the code shows depends on that separate value of the item.
                lblFundCode.SetBinding(VisualElement.IsVisibleProperty, "fund_code");
                Grid.SetColumn(lblFundCode, 1);
                Grid.SetRow(lblFundCode, 0);

                var lblFundName = new Label()
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                lblFundName.SetBinding(Label.TextProperty, "FundName");
                lblFundName.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-SubBody-14");
                lblFundName.SetBinding(VisualElement.IsVisibleProperty, "fund_name");

                var fundNameGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Children = { lblFundName }
                };
                Grid.SetColumn(fundNameGrid, 1);
                Grid.SetRow(fundNameGrid, 1);
                // Spanning columns 1 and 2 lets the name also use the width under the unit column.
                // The right margin of 20 keeps it off the cell edge.
                Grid.SetColumnSpan(fundNameGrid, 2);

                var lblSellDateEffectiveValue = new Label() { Margin = new Thickness(0, 0, 20, 0) };
                lblSellDateEffectiveValue.SetBinding(Label.TextProperty, "ScheduleDisplay");
                lblSellDateEffectiveValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-SubBody-14");

                var scheduleGrid = new Grid { Children = { lblSellDateEffectiveValue } };
                Grid.SetColumn(scheduleGrid, 1);
                Grid.SetRow(scheduleGrid, 2);
                Grid.SetColumnSpan(scheduleGrid, 2);

                var lblAccountNo = new Label() { Margin = new Thickness(0, 0, 20, 0) };
                lblAccountNo.SetBinding(Label.TextProperty, "AccountNo");
                lblAccountNo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-SubBody-14");

                var accountGrid = new Grid { Children = { lblAccountNo } };
                Grid.SetColumn(accountGrid, 1);
                Grid.SetRow(accountGrid, 3);
                Grid.SetColumnSpan(accountGrid, 2);

                // Column 2 is Auto-sized, so the unit text sets its width, and the fund code in
                // the Star column 1 gets whatever width remains.
                var lblUnit = new Label() { HorizontalOptions = LayoutOptions.End };
                lblUnit.SetBinding(Label.TextProperty, "Unit");
                lblUnit.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-AssetCompanyHeader");

                var unitGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    VerticalOptions = LayoutOptions.Start,
                    Children = { lblUnit }
                };
                Grid.SetColumn(unitGrid, 2);
                Grid.SetRow(unitGrid, 0);

                // Unlike the labels, this style is read once from Application.Current.Resources
                // when the cell is built. The locally set BackgroundColor overrides any background
                // the style sets.
                var lineBox = new BoxView { Style = Application.Current.Resources["LineListView"] as Style, HeightRequest = 1, Margin = new Thickness(20, 0, 0, 0), VerticalOptions = LayoutOptions.End, BackgroundColor = Color.Black };
                Grid.SetRow(lineBox, 4);
                // No column is set, so the line starts at column 0 and spans all three columns.
                // The left margin of 20 indents it.
                Grid.SetColumnSpan(lineBox, 3);

                // With a height of 133 and zero spacing, the Auto rows take only what their text
                // needs and the Star row gets the rest. For example, Auto rows of 24, 20 and 20
                // leave 133 - 1 - 64 = 68 for the account row.
                var tranGrid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HeightRequest = 133,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = new GridLength(1) },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(72) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children =
                    {
                        logoGrid,
                        lblFundCode,
                        fundNameGrid,
                        scheduleGrid,
                        accountGrid,
                        unitGrid,
                        lineBox
                    }
                };

                // Wrapping the grid in a ViewCell makes the template produce a Cell, the type that
                // cell-based lists such as ListView expect.
                var viewCell = new ViewCell()
                {
                    View = tranGrid
                };

                return viewCell;
            });
        }
    }
}
