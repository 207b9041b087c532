/*
 * Builds, in code, the list cell for one mutual fund statement entry: a two-column grid whose
 * labels bind to properties of the row's data item, plus a Subscribe/Redeem action bar and a
 * bottom divider. CreateStatementItemCell assembles the rows top to bottom and hands each repeated
 * piece to the small factory methods below, which set grid position, bindings and styles. Colors
 * and line styles are read once through FindStaticResource, which checks the page's resources
 * before the application's. Text styles are attached as dynamic resources, so they follow later
 * resource changes. The bound IsVisible and IsVisibleLine values decide, per item, whether the
 * action bar and the divider show.
 */
using BrasaRex.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundStatement : ContentPage
    {
        // Cell used for each statement entry in the list.
        private ViewCell CreateStatementItemCell()
        {
            // Zero spacing and padding keep positioning entirely in each child's own margins.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            // Six content-sized rows: 0 header, 1 amount and unit price, 2 unit change and
            // balance, 3 status, 4 action bar, 5 divider.
            for (int i = 0; i < 6; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Two equal star columns split the width in half, so each detail pair sits left and
            // right at the same width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerStack = new StackLayout
            {
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 15, 0, 0)
            };
            // The header spans both columns so the date and the code share one horizontal line.
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);
            Grid.SetColumnSpan(headerStack, 2);
            // Both header labels take their text from the item's StatementDateString and MNE
            // properties.
            headerStack.Children.Add(CreateHeaderLabel("StatementDateString"));
            headerStack.Children.Add(CreateHeaderLabel("MNE"));
            grid.Children.Add(headerStack);

            var amountStack = CreateDetailStack(1, 0, new Thickness(20, 15, 0, 0));
            amountStack.Children.Add(CreateCaptionLabel("Amount_MF"));
            var amountValueStack = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            // Two decimals with grouping, e.g. 1234567.891 shows as 1,234,567.89 (separators
            // follow the current culture).
            amountValueStack.Children.Add(CreateValueLabel("Amount", "{0:#,##0.00}"));
            // The currency code is a fixed literal, not bound, so every row shows THB whatever the
            // item holds.
            var currencyLabel = new Label
            {
                Text = "THB",
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 4, 0, 0)
            };
            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            amountValueStack.Children.Add(currencyLabel);
            amountStack.Children.Add(amountValueStack);
            grid.Children.Add(amountStack);

            var unitPriceStack = CreateDetailStack(1, 1, new Thickness(20, 15, 0, 0));
            unitPriceStack.Children.Add(CreateCaptionLabel("UnitPrice"));
            // Four decimals, e.g. 12.5 shows as 12.5000; the unit change and unit balance below
            // use the same pattern.
            unitPriceStack.Children.Add(CreateValueLabel("UnitPrice", "{0:#,##0.0000}"));
            grid.Children.Add(unitPriceStack);

            // Rows 2 and 3 add a bottom margin of 15 that row 1 lacks, which spaces them from the
            // rows underneath.
            var unitIncreaseStack = CreateDetailStack(2, 0, new Thickness(20, 15, 0, 15));
            unitIncreaseStack.Children.Add(CreateCaptionLabel("UnitIncrease"));
            unitIncreaseStack.Children.Add(CreateValueLabel("UnitIncDec", "{0:#,##0.0000}"));
            grid.Children.Add(unitIncreaseStack);

            var unitBalanceStack = CreateDetailStack(2, 1, new Thickness(20, 15, 0, 15));
            unitBalanceStack.Children.Add(CreateCaptionLabel("UnitBalance"));
            unitBalanceStack.Children.Add(CreateValueLabel("UnitBal", "{0:#,##0.0000}"));
            grid.Children.Add(unitBalanceStack);

            var statusStack = CreateDetailStack(3, 0, new Thickness(20, 15, 0, 15));
            statusStack.Children.Add(CreateCaptionLabel("TransactionStatus"));
            // A null format leaves StatusFlag shown as its plain string value.
            statusStack.Children.Add(CreateValueLabel("StatusFlag", null));
            grid.Children.Add(statusStack);

            // The background color is read once here, so a later change to WhiteGrayColor does not
            // reach built cells.
            var actionStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 15, 0, 0),
                BackgroundColor = (Color)FindStaticResource("WhiteGrayColor")
            };
            Grid.SetRow(actionStack, 4);
            Grid.SetColumn(actionStack, 0);
            Grid.SetColumnSpan(actionStack, 2);
            // The whole action bar, lines and both buttons, shows or hides with the item's
            // IsVisible value.
            actionStack.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");

            var actionGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star, auto, star: the auto middle column holds only the 1-wide separator, so the two
            // buttons get equal halves.
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var topLine = new BoxView
            {
                Style = (Style)FindStaticResource("LineListView"),
                Margin = new Thickness(0)
            };
            // The top and bottom lines span all three columns and frame the button row (row 1)
            // between them.
            Grid.SetRow(topLine, 0);
            Grid.SetColumn(topLine, 0);
            Grid.SetColumnSpan(topLine, 3);
            actionGrid.Children.Add(topLine);

            // Subscribe goes in column 0 and calls OnSubscribe_Tapped when its stack is tapped.
            actionGrid.Children.Add(CreateActionButton(0, "BrasaRex.Images.MutualFund.quickSubscribeDetail.png", "Subscribe", OnSubscribe_Tapped));

            // A height of 61 matches the HeightRequest of each action button, so the divider runs
            // their full height.
            var separator = new BoxView
            {
                Color = (Color)FindStaticResource("WhiteLineColor"),
                Margin = new Thickness(0),
                WidthRequest = 1,
                HeightRequest = 61
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 1);
            actionGrid.Children.Add(separator);

            // Redeem mirrors Subscribe in column 2, wired to OnRedeem_Tapped.
            actionGrid.Children.Add(CreateActionButton(2, "BrasaRex.Images.MutualFund.quickRedeemDetail.png", "Redeem", OnRedeem_Tapped));

            var bottomLine = new BoxView
            {
                Style = (Style)FindStaticResource("LineListView"),
                Margin = new Thickness(0)
            };
            Grid.SetRow(bottomLine, 2);
            Grid.SetColumn(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 3);
            actionGrid.Children.Add(bottomLine);

            actionStack.Children.Add(actionGrid);
            grid.Children.Add(actionStack);

            // The item divider is inset 20 on the left, in line with the text margins above.
            var itemLine = new BoxView
            {
                Style = (Style)FindStaticResource("LineListView"),
                Margin = new Thickness(20, 0, 0, 0)
            };
            Grid.SetRow(itemLine, 5);
            Grid.SetColumn(itemLine, 0);
            Grid.SetColumnSpan(itemLine, 2);
            // Bound to IsVisibleLine so the divider can be hidden for a given item.
            itemLine.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleLine");
            grid.Children.Add(itemLine);

            // The cell wraps one grid; its binding context is the list item that all the paths
            // above resolve against.
            return new ViewCell { View = grid };
        }

        private static StackLayout CreateDetailStack(int row, int column, Thickness margin)
        {
            // Only grid row and column are set here; the caller adds the children and places the
            // stack in the grid.
            var stack = new StackLayout
            {
                Spacing = 0,
                Margin = margin
            };
            Grid.SetRow(stack, row);
            Grid.SetColumn(stack, column);
            return stack;
        }

        private Label CreateHeaderLabel(string path)
        {
            // The explicit TextColor is a local value, so it overrides any color the dynamic style
            // sets.
            var label = new Label
            {
                TextColor = (Color)FindStaticResource("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Text is bound to the given path on the item, so it updates when that property
            // changes.
            label.SetBinding(Label.TextProperty, path);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            return label;
        }

        private Label CreateCaptionLabel(string textKey)
        {
            // Caption text comes from Translate once, at build time, and is not bound to the item.
            var label = new Label
            {
                Text = Translate(textKey),
                TextColor = (Color)FindStaticResource("BrownishGrayColor"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            return label;
        }

        private static Label CreateValueLabel(string path, string stringFormat)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The format string is applied by the binding; passing null shows the bound value
            // unformatted.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            return label;
        }

        private static StackLayout CreateActionButton(int column, string imageResource, string textKey, EventHandler tapped)
        {
            // The fixed height of 61 and centering put the icon and text together in the middle of
            // its column.
            var stack = new StackLayout
            {
                Spacing = 0,
                HeightRequest = 61,
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Every action button sits in row 1 of the action grid; only the column varies.
            Grid.SetRow(stack, 1);
            Grid.SetColumn(stack, column);

            // Each button gets its own recognizer, so the handler passed in fires only for taps on
            // this stack.
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            stack.GestureRecognizers.Add(tap);

            // The markup extension is called directly with no service provider, and its result is
            // cast to ImageSource.
            var imageExtension = new ImageResourceExtension { Source = imageResource };
            var image = new Image
            {
                Margin = new Thickness(0),
                WidthRequest = 16,
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = (ImageSource)((IMarkupExtension)imageExtension).ProvideValue(null)
            };
            stack.Children.Add(image);

            var label = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                Text = Translate(textKey),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            stack.Children.Add(label);

            return stack;
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources win; a key found there is returned without touching the
            // application resources.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // Otherwise the key is read from the application dictionary through its indexer, which
            // throws if the key is absent there too.
            return Application.Current.Resources[key];
        }
    }
}
