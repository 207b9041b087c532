/*
 * Sets the list view's item template so that each item is drawn as a currency bar bound to that
 * item, with a thin divider line in the same grid cell.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.AccountDetail
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelCardDetailContentView : ContentView, IDetailContentView
	{
		public TravelCardDetailContentView ()
		{
			InitializeComponent ();
			// Passing the factory method makes the template build a fresh set of controls for each
			// cell.
			listView.ItemTemplate = new DataTemplate(CreateCurrencyCell);
		}

		private ViewCell CreateCurrencyCell()
		{
			var grid = new Grid
			{
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var currencyBar = new CurrencyBar
			{
				Margin = new Thickness(0, 17, 0, 0),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			currencyBar.SetBinding(CurrencyBar.CurrencyBarSourceProperty, ".");
			currencyBar.SetBinding(CurrencyBar.BidRateTextProperty, "BidRate");
			currencyBar.SetBinding(CurrencyBar.AskRateTextProperty, "AskRate");
			currencyBar.SetBinding(CurrencyBar.SellCommandProperty, "SellCommand");
			currencyBar.SetBinding(CurrencyBar.BuyCommandProperty, "BuyCommand");
			grid.Children.Add(currencyBar, 0, 0);

			object lineStyle;
			// The line style is looked up in this view's resources first, then in the
			// application's; if neither has it, the cast yields null and the line keeps its
			// default style.
			if (!Resources.TryGetValue("LineListView", out lineStyle))
			{
				Application.Current.Resources.TryGetValue("LineListView", out lineStyle);
			}

			var line = new BoxView
			{
				Margin = new Thickness(0, 64, 0, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Style = lineStyle as Style,
				HeightRequest = 1
			};
			// The line shares cell 0,0 with the bar, and its top margin of 64 fixes its offset
			// from the top of the cell.
			grid.Children.Add(line, 0, 0);
			Grid.SetColumnSpan(line, 1);

			return new ViewCell
			{
				IsEnabled = true,
				View = grid
			};
		}
	}
}
