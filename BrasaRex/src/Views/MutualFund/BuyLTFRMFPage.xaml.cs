/*
 * Builds, in code, the row layout for a list of history entries. A three-column grid shows a date,
 * a unit price stacked over its change with a slash beside the price, an amount, and a one-unit
 * separator line underneath. Each label takes its text from a named property of the row's binding
 * context and its style from the "Style-Label-Small" resource. The separator colour comes from the
 * page's resources first and the application's second.
 */
using BrasaRex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class LTF_RMFHistoryPage : ContentPage, IViewModelCallback
    {
        /// <summary>
        /// Each call makes a new cell. The bound item needs StatementDateFormat, UnitPriceFormat,
        /// UnitIncDecFormat and AmountFormat properties; a missing property leaves its label blank
        /// without an error.
        /// </summary>
        private ViewCell LoadHistoryItemTemplate()
        {
            var itemGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Margin = new Thickness(0d, 0d, 20d, 0d),
                Padding = new Thickness(0d)
            };
            // Rows are the sized-to-content values row, a fixed 10-unit gap, then the 1-unit
            // separator row.
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10d) });
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d) });
            // Star widths 3:4:3 split what remains after the 20-unit right margin; for example,
            // 300 units become 90, 120 and 90.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3d, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3d, GridUnitType.Star) });

            var dateLabel = new Label
            {
                Margin = new Thickness(0d, 16d, 0d, 0d),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 0);
            dateLabel.SetBinding(Label.TextProperty, "StatementDateFormat");
            // A dynamic resource reference restyles the label whenever the "Style-Label-Small"
            // entry is replaced at runtime.
            dateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            itemGrid.Children.Add(dateLabel);

            // The nested grid stacks price over change in column 0 and puts the slash in row 0 of
            // column 1, so the slash sits beside the price only.
            var unitGrid = new Grid
            {
                Margin = new Thickness(0d, 16d, 0d, 0d),
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(unitGrid, 0);
            Grid.SetColumn(unitGrid, 1);
            // The star column takes all leftover width, pushing the end-aligned numbers against
            // the auto-sized slash column.
            unitGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            unitGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            unitGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            unitGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var unitPriceLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(unitPriceLabel, 0);
            Grid.SetColumn(unitPriceLabel, 0);
            unitPriceLabel.SetBinding(Label.TextProperty, "UnitPriceFormat");
            unitPriceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            unitGrid.Children.Add(unitPriceLabel);

            var unitChangeLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(unitChangeLabel, 1);
            Grid.SetColumn(unitChangeLabel, 0);
            unitChangeLabel.SetBinding(Label.TextProperty, "UnitIncDecFormat");
            unitChangeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            unitGrid.Children.Add(unitChangeLabel);

            var separatorLabel = new Label
            {
                Text = "/",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separatorLabel, 0);
            Grid.SetColumn(separatorLabel, 1);
            separatorLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            unitGrid.Children.Add(separatorLabel);

            itemGrid.Children.Add(unitGrid);

            // No row is set, so the label lands in row 0. Its 20-unit right margin adds to the
            // grid's, and its 13-unit bottom margin makes the auto row taller.
            var amountLabel = new Label
            {
                Margin = new Thickness(0d, 16d, 20d, 13d),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            amountLabel.SetBinding(Label.TextProperty, "AmountFormat");
            Grid.SetColumn(amountLabel, 2);
            amountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            itemGrid.Children.Add(amountLabel);

            object lineColor;
            // The null check lets the lookup fall back to application resources when the page has
            // none; that indexer throws if the key is absent there too.
            if (Resources == null || !Resources.TryGetValue("WhiteLineColor", out lineColor))
            {
                lineColor = Application.Current.Resources["WhiteLineColor"];
            }

            // HeightRequest of 1 matches the 1-unit third row, and the three-column span runs the
            // line across the full row.
            var lineView = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = (Color)lineColor,
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            Grid.SetColumn(lineView, 0);
            Grid.SetRow(lineView, 2);
            Grid.SetColumnSpan(lineView, 3);
            itemGrid.Children.Add(lineView);

            return new ViewCell { View = itemGrid };
        }
    }
}
