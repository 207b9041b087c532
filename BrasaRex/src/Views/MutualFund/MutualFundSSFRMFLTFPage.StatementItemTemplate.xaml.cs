/*
 * Builds, in code, the list cell that shows one statement entry: a date, a unit price with its
 * change, and an amount, with a thin separator line below. A three-column outer grid holds these,
 * and a nested grid stacks the price, a "/" and the change in column 1. Each label binds by
 * property path to the row item's binding context. Styles and the separator colour are dynamic
 * resources, so a change to the resource dictionary restyles cells that already exist.
 */
using BrasaRex.Helpers;
using BrasaRex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
	public partial class MutualFundSSFRMFLTFPage : ContentPage, IViewModelCallback
	{
		private sealed partial class StatementItemTemplate
		{
			/// <summary>
			/// Creates a new cell tree on each call, so no views are shared between rows; the
			/// result is typed object but is always a ViewCell.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell { Height = 92d };

				var grid = new Grid
				{
					RowSpacing = 0d,
					ColumnSpacing = 0d,
					Margin = new Thickness(0d, 0d, 0d, 0d),
					Padding = new Thickness(0d)
				};
				// Rows are content (auto), a 10-unit gap, then a 1-unit row sized to the
				// separator's HeightRequest.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10d) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d) });
				// Star widths split the width 2:3:3; for example, 320 units gives columns of 80,
				// 120 and 120.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3d, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3d, GridUnitType.Star) });

				var dateLabel = new Label
				{
					Margin = new Thickness(0d, 16d, 0d, 0d),
					HorizontalTextAlignment = TextAlignment.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				dateLabel.SetBinding(Element.AutomationIdProperty, "IDStatementDateFormat");
				dateLabel.SetBinding(Label.TextProperty, "StatementDateFormat");
				dateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
				Grid.SetRow(dateLabel, 0);
				Grid.SetColumn(dateLabel, 0);
				grid.Children.Add(dateLabel);

				var unitGrid = new Grid
				{
					Margin = new Thickness(0d, 16d, 0d, 0d),
					ColumnSpacing = 0d,
					RowSpacing = 0d,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				unitGrid.SetBinding(Element.AutomationIdProperty, "IDUnitPriceFormat");
				Grid.SetRow(unitGrid, 0);
				Grid.SetColumn(unitGrid, 1);
				// Inner grid: the price fills the star column and the "/" takes only its own
				// width, so the slash sits right after the right-aligned price.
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
					HorizontalTextAlignment = TextAlignment.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(unitChangeLabel, 1);
				// The change line spans both inner columns, so it starts under the price rather
				// than under the slash.
				Grid.SetColumnSpan(unitChangeLabel, 2);
				unitChangeLabel.SetBinding(Label.TextProperty, "UnitIncDecFormat");
				unitChangeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
				unitGrid.Children.Add(unitChangeLabel);

				// Fixed text with no binding; only the price and change values vary per row.
				var slashLabel = new Label
				{
					Text = "/",
					HorizontalTextAlignment = TextAlignment.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(slashLabel, 0);
				Grid.SetColumn(slashLabel, 1);
				slashLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
				unitGrid.Children.Add(slashLabel);

				grid.Children.Add(unitGrid);

				// Row is never set, so the label stays in row 0; its 13-unit bottom margin adds to
				// the auto height of that row.
				var amountLabel = new Label
				{
					Margin = new Thickness(0d, 16d, 20d, 13d),
					TextColor = Color.Black,
					HorizontalTextAlignment = TextAlignment.End,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				amountLabel.SetBinding(Element.AutomationIdProperty, "IDAmountFormat");
				amountLabel.SetBinding(Label.TextProperty, "AmountFormat");
				Grid.SetColumn(amountLabel, 2);
				amountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
				grid.Children.Add(amountLabel);

				var separator = new BoxView
				{
					HeightRequest = 1d,
					Margin = new Thickness(0d, 0d, 20d, 0d)
				};
				separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteLineColor");
				Grid.SetColumn(separator, 0);
				Grid.SetRow(separator, 2);
				// Spanning all three columns draws the line across the full cell, minus the
				// 20-unit right margin.
				Grid.SetColumnSpan(separator, 3);
				grid.Children.Add(separator);

				cell.View = grid;
				return cell;
			}
		}
	}
}
