/*
 * Builds the row template for the redeem list. Each row is a white grid holding the fund code, the
 * redeem balance and a Redeem button, with a thin separator line underneath. Text and automation
 * IDs bind to properties of each row's item. The button's command is taken from the binding
 * context of the page element named TabGroupRedeem, and the row's FundCode is passed as the
 * command parameter. Colors are looked up in the page's resources first and then in the
 * application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Helpers;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.ViewModels;

namespace BrasaRex.Views.MutualFund
{
	public partial class MutualFundSSFRMFLTFPage : ContentPage, IViewModelCallback
    {
        /// <summary>
        /// The factory runs once for each cell the list creates, so every control and binding below
        /// is built fresh for each row.
        /// </summary>
        private DataTemplate CreateRedeemItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White
                };
                // Row 0 has a fixed height of 55 and holds the three controls; row 1 sizes to fit
                // the separator.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The Auto column is sized to the button first, and the rest of the width is split
                // 4:6. For example, at width 400 with an 80-wide button, 320 is left, giving 128
                // for the fund code and 192 for the balance.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var buttonLayout = new StackLayout
                {
                    Padding = new Thickness(0, 12, 0, 0),
                    Margin = new Thickness(0)
                };
                Grid.SetRow(buttonLayout, 0);
                Grid.SetColumn(buttonLayout, 2);

                // The Redeem text is resolved once per cell into a fixed string, not bound.
                var redeemTranslation = new TranslateExtension
                {
                    Text = "button_redeem",
                    ClassName = "StringResources"
                };
                var redeemButton = new Button
                {
                    WidthRequest = 80,
                    HeightRequest = 32,
#pragma warning disable CS0618
                    BorderRadius = 3,
#pragma warning restore CS0618
                    Text = (string)((IMarkupExtension)redeemTranslation).ProvideValue(null),
                    TextColor = (Color)FindResource("BlackColor"),
                    BackgroundColor = (Color)FindResource("SunflowerYellowTwoColor")
                };
                redeemButton.SetBinding(Element.AutomationIdProperty, "IDBRedeem");
                redeemButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action-12");
                // The item's own binding context has no RedeemCommand, so the source is set to the
                // named page element. Its lookup happens each time a cell is built.
                redeemButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RedeemCommand", source: this.FindByName<Element>("TabGroupRedeem")));
                // FundCode comes from the row item and tells the shared command which fund was
                // tapped.
                redeemButton.SetBinding(Button.CommandParameterProperty, "FundCode");
                buttonLayout.Children.Add(redeemButton);
                grid.Children.Add(buttonLayout);

                var balanceLabel = new Label
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                balanceLabel.SetBinding(Element.AutomationIdProperty, "IDBalanceRedeem");
                Grid.SetRow(balanceLabel, 0);
                Grid.SetColumn(balanceLabel, 1);
                balanceLabel.SetBinding(Label.TextProperty, "BalanceRedeem");
                balanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                grid.Children.Add(balanceLabel);

                // Tail truncation keeps long codes inside the narrower 4-star column.
                var fundCodeLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                fundCodeLabel.SetBinding(Element.AutomationIdProperty, "IDFundCode");
                Grid.SetRow(fundCodeLabel, 0);
                Grid.SetColumn(fundCodeLabel, 0);
                fundCodeLabel.SetBinding(Label.TextProperty, "FundCode");
                fundCodeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                grid.Children.Add(fundCodeLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)FindResource("WhiteLineColor"),
                    Margin = new Thickness(0, 10, -40, 0)
                };
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Looks in the page's dictionary first. If the key is missing there, it reads
        /// Application.Current.Resources by indexer without checking the key. Callers cast the
        /// result to Color, so the entry must hold one.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
