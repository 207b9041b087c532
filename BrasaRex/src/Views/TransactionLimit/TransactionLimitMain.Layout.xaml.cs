/*
 * Constructs the page in code: the star-sized third row gives the scrolling stack all the height
 * left after the auto-sized bar and title, and back taps go to BackButton_Clicked.
 */
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        SyrorelBackNavigationBar NavigationBack;
        StackLayout MainLayout;

        /// <summary>
        /// Builds the layout in code: rows hold back bar, title, then a scrollable MainLayout other
        /// code fills.
        /// </summary>
        private void InitializeComponent()
        {
            var grid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            NavigationBack = new SyrorelBackNavigationBar();
            Grid.SetRow(NavigationBack, 0);
            Grid.SetColumn(NavigationBack, 0);
            NavigationBack.Clicked += BackButton_Clicked;
            NavigationBack.SetValue(SyrorelBackNavigationBar.ImageAutomationIdProperty, "btnBack");
            grid.Children.Add(NavigationBack);

            var titleText = new TranslateExtension
            {
                ClassName = "TransactionLimitResources",
                Text = "menu_transactionlimit"
            };
            var titleLabel = new CustomLabel();
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 0);
            titleLabel.Text = (string)((IMarkupExtension)titleText).ProvideValue(null);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            titleLabel.Margin = new Thickness(20d, 0d, 0d, 0d);
            titleLabel.AutomationId = "lblTitle";
            grid.Children.Add(titleLabel);

            MainLayout = new StackLayout
            {
                Padding = new Thickness(0d),
                Spacing = 0d
            };
            var scrollView = new ScrollView
            {
                Content = MainLayout
            };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);
            grid.Children.Add(scrollView);

            Content = grid;
        }
	}
}
