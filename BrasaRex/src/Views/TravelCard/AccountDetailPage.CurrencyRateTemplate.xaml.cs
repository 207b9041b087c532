/*
 * Builds the row template for a currency-rate list: each row is a ViewCell holding a one-cell grid
 * where a CurrencyBar and a thin separator line overlap. The bar binds to the row item and its
 * BidRate, AskRate, SellCommand and BuyCommand; the line takes its style from the page's resources
 * or the application's.
 */
using BrasaRex.DTO.TravelCard;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class AccountDetailPage : Custom.DisableDarkModePage
    {
		private DataTemplate CreateCurrencyRateTemplate()
		{
			// The factory runs for each new cell, so every row gets its own views and bindings.
			return new DataTemplate(() =>
			{
				var cell = new ViewCell
				{
					IsEnabled = true
				};

				var grid = new Grid
				{
					RowSpacing = 0d,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var currencyBar = new CurrencyBar
				{
					Margin = new Thickness(0d, 17d, 0d, 0d)
				};
				Grid.SetRow(currencyBar, 0);
				Grid.SetColumn(currencyBar, 0);
				// "." binds the whole row item rather than one of its properties.
				currencyBar.SetBinding(CurrencyBar.CurrencyBarSourceProperty, ".");
				currencyBar.SetBinding(CurrencyBar.BidRateTextProperty, "BidRate");
				currencyBar.SetBinding(CurrencyBar.AskRateTextProperty, "AskRate");
				currencyBar.SetBinding(CurrencyBar.SellCommandProperty, "SellCommand");
				currencyBar.SetBinding(CurrencyBar.BuyCommandProperty, "BuyCommand");
				currencyBar.VerticalOptions = LayoutOptions.StartAndExpand;
				grid.Children.Add(currencyBar);

				// Both views share row 0, so the 64-unit top margin pushes the line down within
				// that cell rather than into a separate row.
				var line = new BoxView
				{
					Margin = new Thickness(0d, 64d, 0d, 0d),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand
				};
				Grid.SetRow(line, 0);
				Grid.SetColumn(line, 0);
				Grid.SetColumnSpan(line, 1);
				object lineStyle;
				// The page's resources are searched first, then the application's when it exists;
				// if neither has the key, the cast below yields null and the default style stays.
				if (!Resources.TryGetValue("LineListView", out lineStyle) && Application.Current != null)
				{
					Application.Current.Resources.TryGetValue("LineListView", out lineStyle);
				}
				line.Style = lineStyle as Style;
				line.HeightRequest = 1d;
				grid.Children.Add(line);

				cell.View = grid;
				return cell;
			});
		}
    }
}
