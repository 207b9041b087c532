/*
 * Builds in code the list cell shown for each location on the page. The cell is a grid of three
 * rows and three columns: a pin image, the bound name and address, a directions column that shows
 * the bound distance in km, and a divider. Taps on the details area or the directions area go to
 * handlers on the root page, so root must be set before LoadDataTemplate runs. Colors are looked
 * up first in the page's resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
	public partial class LocateUsPage : ContentPage
	{
		private sealed partial class LocationCellTemplate
		{
			/// <summary>
			/// LoadDataTemplate dereferences root both to wire the tap handlers and to look up
			/// resources.
			/// </summary>
			internal LocateUsPage root;

			/// <summary>
			/// Each call returns a new ViewCell with its own views and tap recognizers. Its
			/// bindings resolve against the binding context of the row it is given.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();

				var grid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				// Rows 0 and 1 hold the content and row 2 holds the divider. Column 1 is
				// star-sized, so it takes the width left over between the auto-sized image column
				// and the directions column.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var locationImage = new Image
				{
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(24, 20, 15, 15),
					WidthRequest = 18
				};
				locationImage.SetBinding(Image.SourceProperty, "LocationImage");
				// The span covers rows 0 and 1, so the pin stays beside both the name and the
				// address.
				Grid.SetRowSpan(locationImage, 2);
				grid.Children.Add(locationImage);

				var detailLayout = new StackLayout
				{
					Spacing = 0,
					Margin = new Thickness(0, 15)
				};
				Grid.SetColumn(detailLayout, 1);
				var detailTap = new TapGestureRecognizer();
				// Tapped is raised with the tapped layout as sender, and that layout inherits the
				// row's binding context.
				detailTap.Tapped += root.OnDetailTapped;
				detailLayout.GestureRecognizers.Add(detailTap);

				var nameLabel = new Label();
				nameLabel.SetBinding(Label.TextProperty, "CustomName");
				nameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
				nameLabel.VerticalOptions = LayoutOptions.StartAndExpand;
				detailLayout.Children.Add(nameLabel);

				var addressLabel = new Label();
				addressLabel.SetBinding(Label.TextProperty, "CustomAddress");
				Grid.SetRow(addressLabel, 1);
				addressLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
				addressLabel.TextColor = (Color)FindStaticResource("BrownishGrayColor");
				addressLabel.VerticalOptions = LayoutOptions.StartAndExpand;
				detailLayout.Children.Add(addressLabel);

				grid.Children.Add(detailLayout);

				var directionLayout = new StackLayout
				{
					Margin = new Thickness(40, 0, 20, 0),
					Spacing = 0
				};
				Grid.SetColumn(directionLayout, 2);
				Grid.SetRowSpan(directionLayout, 2);
				var directionTap = new TapGestureRecognizer();
				directionTap.Tapped += root.OnDirectionTapped;
				directionLayout.GestureRecognizers.Add(directionTap);

				var directionImage = new Image();
				// Loads the embedded image by its resource name by calling the markup extension
				// directly with a null service provider.
				directionImage.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.Locate.locate_detail_direction.png" }).ProvideValue(null);
				directionImage.WidthRequest = 12;
				directionImage.Margin = new Thickness(0, 24, 0, 0);
				directionLayout.Children.Add(directionImage);

				var directionLabel = new Label();
				// The text is resolved once, when the cell is built, from the LandingResources
				// key. After that it is a fixed string.
				directionLabel.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "LandingResources", Text = "locate_directions" }).ProvideValue(null);
				directionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
				directionLayout.Children.Add(directionLabel);

				var distanceLayout = new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(0, 0, 0, 10)
				};

				var distanceLabel = new Label();
				// Formats the distance to one decimal place, so 3.456 shows as "3.5". The unit
				// follows in a separate label.
				distanceLabel.SetBinding(Label.TextProperty, new Binding("Distance", stringFormat: "{0:0.0}"));
				distanceLabel.HorizontalOptions = LayoutOptions.Center;
				distanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
				distanceLabel.TextColor = (Color)FindStaticResource("BrownishGrayColor");
				distanceLayout.Children.Add(distanceLabel);

				var unitLabel = new Label();
				unitLabel.Text = (string)((IMarkupExtension)new TranslateExtension { ClassName = "LandingResources", Text = "locate_km" }).ProvideValue(null);
				unitLabel.HorizontalOptions = LayoutOptions.Start;
				unitLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
				unitLabel.TextColor = (Color)FindStaticResource("BrownishGrayColor");
				unitLabel.Margin = new Thickness(2, 0, 0, 0);
				distanceLayout.Children.Add(unitLabel);

				directionLayout.Children.Add(distanceLayout);
				grid.Children.Add(directionLayout);

				var divider = new BoxView();
				// The divider sits in the last row, spans all three columns and is inset 20 from
				// the left.
				Grid.SetRow(divider, 2);
				Grid.SetColumnSpan(divider, 3);
				divider.HeightRequest = 1;
				divider.BackgroundColor = (Color)FindStaticResource("WhiteColor");
				divider.Margin = new Thickness(20, 0, 0, 0);
				grid.Children.Add(divider);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Looks in the page dictionary first, then the application dictionary. A missing key
			/// throws KeyNotFoundException and aborts the cell build, and the callers' (Color)
			/// casts throw if the stored value is not a Color.
			/// </summary>
			private object FindStaticResource(string key)
			{
				if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
					return value;
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				throw new System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
