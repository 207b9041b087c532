/*
 * Builds the row layout for the schedule list as one ViewCell whose grid has five auto-height rows
 * over a star column and two auto columns. The first row holds the fund code, the formatted amount
 * and its unit, and rows below give the fund name, the schedule text with its date suffix and the
 * account number. A one-unit line under every row closes the cell. Each label takes its text from
 * bindings against the cell's binding context, so the same cell shape serves every item.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Schedule
{
    public partial class RSPListSchedule : ContentPage
    {
		/// <summary>
		/// The row template of the schedule list, built by aro.
		/// </summary>
		private object LoadScheduleItemTemplate()
		{
			// A new aro builds a new cell on each call, so no cell is shared between calls; the
			// result is typed object, so callers must cast it to ViewCell.
			return new aro().LoadDataTemplate();
		}

		private sealed partial class aro
		{
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();

				var grid = new Grid();
				grid.RowSpacing = 0d;
				grid.ColumnSpacing = 0d;
				grid.Margin = new Thickness(0d, 0d, 0d, 0d);
				grid.Padding = new Thickness(0d);
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Column 0 takes all leftover width, so the fund code and the long text rows
				// shrink first, while the amount and unit columns keep their natural width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var fundCodeLabel = new Custom.CustomLabel();
				fundCodeLabel.SetBinding(VisualElement.IsVisibleProperty, "fund_code");
				fundCodeLabel.IsEllipsize = true;
				Grid.SetRow(fundCodeLabel, 0);
				Grid.SetColumn(fundCodeLabel, 0);
				fundCodeLabel.Margin = new Thickness(20d, 15d, 0d, 0d);
				fundCodeLabel.WidthRequest = 50d;
				fundCodeLabel.SetBinding(Label.TextProperty, "FundCode");
				fundCodeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
				grid.Children.Add(fundCodeLabel);

				var amountLabel = new Label();
				amountLabel.Margin = new Thickness(0d, 15d, 0d, 0d);
				// The format puts group separators in and always gives two decimals, so 1234.5
				// shows as "1,234.50" and 0 as "0.00".
				amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:#,##0.00}"));
				amountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
				amountLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				amountLabel.HorizontalTextAlignment = TextAlignment.End;
				Grid.SetRow(amountLabel, 0);
				Grid.SetColumn(amountLabel, 1);
				AbsoluteLayout.SetLayoutFlags(amountLabel, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutBounds(amountLabel, new Rectangle(1d, 0d, 1d, 1d));
				grid.Children.Add(amountLabel);

				var unitLabel = new Label();
				Grid.SetRow(unitLabel, 0);
				Grid.SetColumn(unitLabel, 2);
				unitLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				// The top margin is 19 against the amount's 15, so the unit text starts four units
				// lower than the amount beside it.
				unitLabel.Margin = new Thickness(5d, 19d, 20d, 0d);
				unitLabel.SetBinding(Label.TextProperty, "Unit");
				unitLabel.VerticalOptions = LayoutOptions.StartAndExpand;
				unitLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
				grid.Children.Add(unitLabel);

				var fundNameLabel = new Custom.CustomLabel();
				fundNameLabel.SetBinding(VisualElement.IsVisibleProperty, "fund_name");
				fundNameLabel.IsEllipsize = true;
				fundNameLabel.Margin = new Thickness(20d, 0d, 0d, 5d);
				Grid.SetRow(fundNameLabel, 1);
				// Spanning columns 0 and 1 lets the name run under the amount, but it stops short
				// of the unit column.
				Grid.SetColumnSpan(fundNameLabel, 2);
				Grid.SetColumn(fundNameLabel, 0);
				fundNameLabel.SetBinding(Label.TextProperty, "FundName");
				fundNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyRobo");
				// Unlike SetDynamicResource, this indexer reads the colour once when the cell is
				// built, so later changes to the resource do not reach this label, and a missing
				// key fails right here.
				fundNameLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
				grid.Children.Add(fundNameLabel);

				var scheduleLayout = new StackLayout();
				scheduleLayout.Orientation = StackOrientation.Horizontal;
				scheduleLayout.Margin = new Thickness(20d, 0d, 0d, 5d);
				Grid.SetRow(scheduleLayout, 2);
				Grid.SetColumnSpan(scheduleLayout, 2);
				Grid.SetColumn(scheduleLayout, 0);

				var scheduleLabel = new Custom.CustomLabel();
				scheduleLabel.IsEllipsize = true;
				scheduleLabel.Margin = new Thickness(0d);
				scheduleLabel.SetBinding(Label.TextProperty, "ScheduleDisplay");
				scheduleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyRobo");
				scheduleLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
				scheduleLayout.Children.Add(scheduleLabel);

				var dateSuffixLabel = new Custom.CustomLabel();
				dateSuffixLabel.IsEllipsize = true;
				// The negative left margin draws the suffix back toward the schedule text,
				// narrowing the stack's gap between the two labels.
				dateSuffixLabel.Margin = new Thickness(-5d, 0d, 0d, 0d);
				dateSuffixLabel.SetBinding(Label.TextProperty, "Datesuffix");
				dateSuffixLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-datesuffix");
				dateSuffixLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
				dateSuffixLabel.HorizontalOptions = LayoutOptions.Start;
				dateSuffixLabel.VerticalOptions = LayoutOptions.StartAndExpand;
				scheduleLayout.Children.Add(dateSuffixLabel);
				grid.Children.Add(scheduleLayout);

				var accountNoLabel = new Custom.CustomLabel();
				accountNoLabel.IsEllipsize = true;
				accountNoLabel.Margin = new Thickness(20d, 0d, 0d, 16d);
				Grid.SetRow(accountNoLabel, 3);
				Grid.SetColumn(accountNoLabel, 0);
				Grid.SetColumnSpan(accountNoLabel, 2);
				accountNoLabel.SetBinding(Label.TextProperty, "AccountNo");
				// A fixed height of 20 keeps this row the same height whatever the bound account
				// text holds.
				accountNoLabel.HeightRequest = 20d;
				accountNoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyRobo");
				accountNoLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
				grid.Children.Add(accountNoLabel);

				var lineBox = new BoxView();
				Grid.SetRow(lineBox, 4);
				Grid.SetColumn(lineBox, 0);
				// The divider spans all three columns; with its 20-unit left inset it lines up
				// with the text rows above.
				Grid.SetColumnSpan(lineBox, 3);
				lineBox.Margin = new Thickness(20d, 0d, 0d, 0d);
				lineBox.HorizontalOptions = LayoutOptions.FillAndExpand;
				lineBox.VerticalOptions = LayoutOptions.FillAndExpand;
				lineBox.Style = (Style)Application.Current.Resources["LineListView"];
				// HeightRequest of 1 makes the auto-height last row one unit tall, drawn with the
				// style from the LineListView resource.
				lineBox.HeightRequest = 1d;
				grid.Children.Add(lineBox);

				cell.View = grid;
				return cell;
			}
		}
	}
}
