/*
 * Builds, in code, the row shown for each document in a list: a cell whose title text and icon
 * come from bindings on the row's item. A two-column grid puts the title beside the icon, with a
 * one-unit divider beneath both. Each call returns a new, independent cell with no shared state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
	public partial class DigitalLendingOfCreditCardRequestDocumentPage : ContentPage
	{
		sealed partial class DocumentItemTemplate
		{
			public object LoadDataTemplate()
			{
				var cell = new ViewCell();

				var titleLabel = new Label
				{
					Margin = new Thickness(0, 5, 0, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					TextColor = Color.FromHex("#3A3433")
				};
				// Binding paths resolve against each row's BindingContext, so items must expose
				// Title and ImageShowInitial.
				titleLabel.SetBinding(Label.TextProperty, "Title");
				titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

				var iconImage = new Image
				{
					HeightRequest = 15d,
					WidthRequest = 18d,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 20, 0)
				};
				iconImage.SetBinding(Image.SourceProperty, "ImageShowInitial");

				INameScope nameScope = new NameScope();
				// The name scope is attached to the cell, so the icon can be found by the name
				// "imgicon" from within that cell.
				NameScope.SetNameScope(cell, nameScope);
				nameScope.RegisterName("imgicon", iconImage);
				// An existing StyleId is kept; only a missing one gets the registered name.
				if (iconImage.StyleId == null)
					iconImage.StyleId = "imgicon";

				var divider = new BoxView
				{
					VerticalOptions = LayoutOptions.End,
					HeightRequest = 1d,
					Margin = new Thickness(0, 0, 0, 0)
				};
				divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "PinkishGrayColor");

				var grid = new Grid
				{
					Padding = new Thickness(0, 0, 0, 0),
					Margin = new Thickness(0, 0, 0, 0)
				};
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				// The content row has a fixed height of 61, while the divider row sizes to its
				// one-unit height.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(61) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				Grid.SetRow(titleLabel, 0);
				Grid.SetColumn(titleLabel, 0);
				grid.Children.Add(titleLabel);

				Grid.SetRow(iconImage, 0);
				Grid.SetColumn(iconImage, 1);
				grid.Children.Add(iconImage);

				Grid.SetRow(divider, 1);
				Grid.SetColumn(divider, 0);
				// Spanning both columns makes the divider run under the title and the icon.
				Grid.SetColumnSpan(divider, 2);
				grid.Children.Add(divider);

				var stack = new StackLayout
				{
					VerticalOptions = LayoutOptions.Center
				};
				stack.Children.Add(grid);

				cell.View = stack;
				return cell;
			}
		}
	}
}
