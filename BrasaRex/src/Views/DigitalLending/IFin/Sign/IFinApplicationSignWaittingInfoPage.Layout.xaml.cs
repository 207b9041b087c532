/*
 * Builds the signing wait page in code: back bar, bound title, instructions, four numbered steps
 * whose ticks bind to Step1Checked–Step4Checked, spinner and bound submit button.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    public partial class IFinApplicationSignWaittingInfoPage : ContentPage, IFinApplicationSignPreviewFormPageCallback, IFinApplicationScanBarcodePageCallback
    {
        private StackLayout LayoutContent;
        /// <summary>
        /// Builds the page in code; tick visibility and texts bind to BindingContext properties.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key)
            {
                var extension = new TranslateExtension { ClassName = "IFinResources", Text = key };
                return (string)extension.ProvideValue(null);
            }

            ImageSource ImageFromResource(string source)
            {
                var extension = new ImageResourceExtension { Source = source };
                return (ImageSource)extension.ProvideValue(null);
            }

            Color ResourceColor(string key)
            {
                return (Color)Application.Current.Resources[key];
            }

            Grid CreateStepGrid(double topMargin, string number, string textKey, string checkedPath)
            {
                var stepGrid = new Grid
                {
                    RowSpacing = 18.0,
                    ColumnSpacing = 0.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0.0, topMargin, 0.0, 0.0)
                };
                stepGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                stepGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                stepGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
                stepGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                stepGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(52) });

                var numberLabel = new Label
                {
                    TextColor = ResourceColor("BrownishGrayColor"),
                    Text = number,
                    VerticalTextAlignment = TextAlignment.Start
                };
                numberLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                stepGrid.Children.Add(numberLabel);

                var textLabel = new Label
                {
                    TextColor = ResourceColor("BrownishGrayColor"),
                    Text = Translate(textKey),
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(textLabel, 1);
                textLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                stepGrid.Children.Add(textLabel);

                var tickImage = new Image
                {
                    Source = ImageFromResource("BrasaRex.Images.Common.utility_tick.png"),
                    Margin = new Thickness(10.0, 0.0, 20.0, 0.0),
                    HeightRequest = 22.0,
                    WidthRequest = 22.0
                };
                Grid.SetColumn(tickImage, 2);
                tickImage.SetBinding(VisualElement.IsVisibleProperty, checkedPath);
                stepGrid.Children.Add(tickImage);

                var separator = new BoxView { Color = ResourceColor("LineSeparatorColor") };
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 3);
                stepGrid.Children.Add(separator);

                return stepGrid;
            }

            BackgroundColor = Color.White;

            var rootGrid = new Grid { ColumnSpacing = 0.0, RowSpacing = 0.0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(64) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var navigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(navigationBar, 0);
            Grid.SetColumn(navigationBar, 0);
            navigationBar.Text = Translate("ifin_app_sign_back2lang");
            rootGrid.Children.Add(navigationBar);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20.0, 0.0, 0.0, 0.0)
            };
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, "TextTitle");
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            rootGrid.Children.Add(titleLabel);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(20.0, 0.0, 0.0, 0.0),
                Margin = new Thickness(0.0, 0.0, 0.0, 0.0)
            };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var contentLayout = new StackLayout();
            LayoutContent = contentLayout;

            var instructionLabel = new Label
            {
                TextColor = ResourceColor("BrownishGrayColor"),
                Text = Translate("ifin_app_sign_ploan_instruction")
            };
            instructionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            instructionLabel.Margin = new Thickness(0.0, 20.0, 0.0, 24.0);
            contentLayout.Children.Add(instructionLabel);

            var stepsLabel = new Label
            {
                TextColor = ResourceColor("BrownishGrayColor"),
                Text = Translate("ifin_app_sign_ploan_steps")
            };
            stepsLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            contentLayout.Children.Add(stepsLabel);

            contentLayout.Children.Add(CreateStepGrid(10.0, "1.", "ifin_app_sign_ploan_step1", "Step1Checked"));
            contentLayout.Children.Add(CreateStepGrid(18.0, "2.", "ifin_app_sign_ploan_step2", "Step2Checked"));
            contentLayout.Children.Add(CreateStepGrid(18.0, "3.", "ifin_app_sign_ploan_step3", "Step3Checked"));
            contentLayout.Children.Add(CreateStepGrid(18.0, "4.", "ifin_app_sign_ploan_step4", "Step4Checked"));

            scrollView.Content = contentLayout;
            rootGrid.Children.Add(scrollView);

            var activityIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = ResourceColor("YellowColor")
            };
            Grid.SetRow(activityIndicator, 2);
            Grid.SetColumn(activityIndicator, 0);
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsIndicatorRunning");
            rootGrid.Children.Add(activityIndicator);

            var bottomLayout = new StackLayout
            {
                Spacing = 0.0,
                Margin = new Thickness(0.0, 20.0, 0.0, 0.0),
                Padding = new Thickness(0.0)
            };
            Grid.SetRow(bottomLayout, 3);
            Grid.SetColumn(bottomLayout, 0);

            var submitButton = new Button();
            submitButton.SetBinding(Button.TextProperty, "TextBtnSubmit");
            submitButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            submitButton.Clicked += BtnSubmit_Clicked;
            submitButton.VerticalOptions = LayoutOptions.EndAndExpand;
            bottomLayout.Children.Add(submitButton);
            rootGrid.Children.Add(bottomLayout);

            Content = rootGrid;
        }
    }
}
