/*
 * A dropdown that shows placeholder text until a choice is made, then the chosen item's text, with
 * an underline and a dropdown arrow. Each tap toggles a popup list. Opening builds a bordered
 * 200-high list plus a transparent backdrop and adds both to the app's MainLayout rather than to
 * this control. Tapping the backdrop or picking an item runs RemoveListView, which collapses the
 * list and removes both views. A pick also fills the label through reflection on DisplayValuePath
 * and writes SelectedItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
	public class SyrorelComboBox : AbsoluteLayout
	{
		public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
			"PlaceHolder", typeof(string), typeof(SyrorelComboBox), null, BindingMode.TwoWay);
		public string PlaceHolder
		{
			get => (string)GetValue(PlaceHolderProperty);
			set => SetValue(PlaceHolderProperty, value);
		}

		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
			"ItemsSource", typeof(IEnumerable), typeof(SyrorelComboBox), null, BindingMode.TwoWay);
		public IEnumerable ItemsSource
		{
			get => (IEnumerable)GetValue(ItemsSourceProperty);
			set => SetValue(ItemsSourceProperty, value);
		}

		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
			"ItemTemplate", typeof(DataTemplate), typeof(SyrorelComboBox), null, BindingMode.TwoWay);
		public DataTemplate ItemTemplate
		{
			get => (DataTemplate)GetValue(ItemTemplateProperty);
			set => SetValue(ItemTemplateProperty, value);
		}

		/// <summary>
		/// OneWayToSource means the control only pushes picks out to the bound source; a source
		/// value set from outside never reaches the label.
		/// </summary>
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
			"SelectedItem", typeof(object), typeof(SyrorelComboBox), null, BindingMode.OneWayToSource);
		public object SelectedItem
		{
			get => GetValue(SelectedItemProperty);
			set => SetValue(SelectedItemProperty, value);
		}

		public static readonly BindableProperty DisplayValuePathProperty = BindableProperty.Create(
			"DisplayValuePath", typeof(string), typeof(SyrorelComboBox), "", BindingMode.TwoWay);
		public string DisplayValuePath
		{
			get => (string)GetValue(DisplayValuePathProperty);
			set => SetValue(DisplayValuePathProperty, value);
		}

		/// <summary>
		/// Flipped on every tap of the control. RemoveListView resets it to false, so closing
		/// through the backdrop or a pick keeps the next tap an open.
		/// </summary>
		private bool _isShowList;
		private Grid _listView;
		private BoxView _blockBg;
		/// <summary>
		/// Kept from the open so that RemoveListView removes the backdrop and list from the same
		/// layout they were added to.
		/// </summary>
		private AbsoluteLayout _mainLayout;

		public SyrorelComboBox()
		{
			var activityIndicator = new ActivityIndicator
			{
				IsRunning = true,
				Color = (Color)Application.Current.Resources["YellowColor"]
			};
			var placeHolder = new Label
			{
				BindingContext = this,
				VerticalTextAlignment = TextAlignment.Center,
				Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
				Margin = new Thickness(20d, 0d, 0d, 0d)
			};
			placeHolder.SetBinding(Label.TextProperty, new Binding("PlaceHolder"));
			var customLabel = new CustomLabel
			{
				VerticalTextAlignment = TextAlignment.Center,
				Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
				Margin = new Thickness(20d, 0d, 34d, 0d),
				IsVisible = false,
				IsEllipsize = true
			};
			var arrow = new Image
			{
				TranslationX = -17d,
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png")
			};

			var anchor = new BoxView
			{
				Margin = new Thickness(20d, 0d, 0d, 0d),
				BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"]
			};

			// The placeholder and the chosen-item label share one full-width slot that is 50 high,
			// and only one of them is visible at a time.
			Children.Add(placeHolder, new Rectangle(0d, 0d, 1d, 50),AbsoluteLayoutFlags.WidthProportional);
			Children.Add(customLabel, new Rectangle(0d, 0d, 1d, 50), AbsoluteLayoutFlags.WidthProportional);
			// An x of 1 with XProportional right-aligns the 17-wide image, and TranslationX then
			// pulls it 17 further left, away from the edge.
			Children.Add(arrow, new Rectangle(1d, 20d, 17, 17), AbsoluteLayoutFlags.XProportional);
			// A proportional y of 1 with height 1 puts a one-unit grey line at the bottom,
			// indented 20 by its margin.
			Children.Add(anchor, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

			// The spinner is turned on at each open and turned off only here, when ItemsSource is
			// assigned a new value.
			PropertyChanged += (sender, e) =>
			{
				if (ItemsSourceProperty.PropertyName == e.PropertyName)
				{
					activityIndicator.IsVisible = false;
					activityIndicator.IsRunning = false;
				}
			};

			var tapOpen = new TapGestureRecognizer();
			tapOpen.Tapped += async (a, b) =>
			{
				_isShowList = !_isShowList;
				if (_isShowList)
				{
					activityIndicator.IsVisible = true;
					activityIndicator.IsRunning = true;
					_listView = new Grid
					{
						HeightRequest = 200d,
						IsVisible = false,
						ColumnSpacing = 0d,
						RowSpacing = 0d,
						BackgroundColor = (Color)Application.Current.Resources["WhiteFourColor"]
					};

					// Rows and columns of 1 unit around a star cell form a frame. The four grey
					// boxes fill the outer cells as borders, and the content sits in cell (1,1).
					_listView.ColumnDefinitions.Add(new ColumnDefinition { Width = 1d });
					_listView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
					_listView.ColumnDefinitions.Add(new ColumnDefinition { Width = 1d });
					_listView.RowDefinitions.Add(new RowDefinition { Height = 1d });
					_listView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
					_listView.RowDefinitions.Add(new RowDefinition { Height = 1d });

					var togleBottomLeft = new BoxView { BackgroundColor = Color.LightGray };
					var togleBottomRight = new BoxView { BackgroundColor = Color.LightGray };
					var togleTop = new BoxView { BackgroundColor = Color.LightGray };
					var togleBottom = new BoxView { BackgroundColor = Color.LightGray };

					_listView.Children.Add(togleBottomLeft, 0, 0);
					Grid.SetRowSpan(togleBottomLeft, 3);
					_listView.Children.Add(togleBottomRight, 2, 0);
					Grid.SetRowSpan(togleBottomRight, 3);
					_listView.Children.Add(togleTop, 0, 0);
					Grid.SetColumnSpan(togleTop, 3);
					_listView.Children.Add(togleBottom, 0, 2);
					Grid.SetColumnSpan(togleBottom, 3);

					var activityIndicatorLayout = new AbsoluteLayout();
					var lst = new ListView
					{
						SeparatorVisibility = SeparatorVisibility.None,
						BackgroundColor = (Color)Application.Current.Resources["WhiteFourColor"],
						ItemTemplate = ItemTemplate
					};
					// Because this binds to the control's own ItemsSource, an ItemsSource set
					// while the popup is open refreshes the list.
					lst.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("ItemsSource", BindingMode.OneWay));
					lst.BindingContext = this;
					lst.ItemSelected += async (sender2, e2) =>
					{
						try
						{
							// An empty or unknown path shows the item's own text; a non-string value
							// shows its text form.
							var displayProperty = string.IsNullOrEmpty(DisplayValuePath) ? null : e2.SelectedItem.GetType().GetRuntimeProperty(DisplayValuePath);
							customLabel.Text = (displayProperty != null ? displayProperty.GetValue(e2.SelectedItem) : e2.SelectedItem)?.ToString();
							placeHolder.IsVisible = false;
							customLabel.IsVisible = true;
							// This is set after the label is updated so the bound source gets the
							// same item that is shown.
							SelectedItem = e2.SelectedItem;
							await RemoveListView();
						}
						catch (Exception)
						{
						}
					};
					// The list fills the inner layout, and the 32x32 spinner is centred over it at
					// the proportional point (0.5, 0.5).
					activityIndicatorLayout.Children.Add(lst, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
					activityIndicatorLayout.Children.Add(activityIndicator, new Rectangle(0.5, 0.5, 32d, 32d), AbsoluteLayoutFlags.PositionProportional);

					_listView.Children.Add(activityIndicatorLayout, 1, 1);

					// The backdrop is added to MainLayout before the list, so the list draws above
					// it. Taps outside the list land on the backdrop and close the popup.
					_blockBg = new BoxView { BackgroundColor = Color.Transparent };
					var blockBgTap = new TapGestureRecognizer();
					blockBgTap.Tapped += RemoveListView;
					_blockBg.GestureRecognizers.Add(blockBgTap);
					_mainLayout = ((App)Application.Current).MainLayout;

					_mainLayout.Children.Add(_blockBg, new Rectangle(0d, 0d, 1d, 1d), AbsoluteLayoutFlags.All);
					// The list starts 0 high at x 0, its top 5 below this control's Y + Height,
					// with this control's Width. For example, Y 100 and Height 50 place it at 155,
					// and it then grows to 200 over 250 ms.
					_mainLayout.Children.Add(_listView, new Rectangle(0d, Y + Height + 5d, Width, 0d),AbsoluteLayoutFlags.None);
					_listView.IsVisible = true;
					await _listView.LayoutTo(new Rectangle(0d, Y + Height + 5d, Width, 200d), 250u);
				}
				else
				{
					await RemoveListView();
				}
			};
			GestureRecognizers.Add(tapOpen);
		}

		/// <summary>
		/// Expects the popup to have been opened, since it uses the _listView and _mainLayout
		/// assigned then. It shrinks the list back to height 0 with LayoutTo's default duration
		/// before removing both views.
		/// </summary>
		private async Task RemoveListView()
		{
			_isShowList = false;
			await _listView.LayoutTo(new Rectangle(0d, Y + Height + 5d, Width, 0d));
			_mainLayout.Children.Remove(_blockBg);
			_mainLayout.Children.Remove(_listView);

		}

		/// <summary>
		/// This overload matches the EventHandler signature of the backdrop's Tapped event, which
		/// requires a void return.
		/// </summary>
		private async void RemoveListView(object a, EventArgs b)
		{
			await RemoveListView();
		}
	}
}
