/*
 * Builds the COOP add-reference page entirely in code: navigation bars, a header, the biller name,
 * an optional nickname entry, three reference inputs, an optional six-row description list and a
 * Next button. Nearly every value comes from bindings resolved against the page's BindingContext,
 * and user edits reach the class's TextChanged and Clicked handlers wired here.
 */
using BrasaRex.Resource;
using BrasaRex.Resource.API;
using BrasaRex.Resource.DataManager;
using BrasaRex.Resource.Utility;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace BrasaRex.Views.COOP
{
    public partial class AddRefCoopPage : ContentPage
    {
        /// <summary>
        /// Assigned only in InitializeComponent; each reference control is bound two-way to
        /// Data_Reference1, 2 or 3 and reports edits through its own handler.
        /// </summary>
        private ReferenceControl txtBillerRef1_new;
        private ReferenceControl txtBillerRef2_new;
        private ReferenceControl txtBillerRef3_new;
        /// <summary>
        /// Builds the page in code instead of XAML; bindings resolve against whatever
        /// BindingContext is set later. Back and close bars share row 0 and rely on their
        /// visibility bindings to show one. The waiting sign is added last and spans all four rows
        /// so it covers the Next button.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = GetColor("WhiteBackgroundColor");

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backNavigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(backNavigationBar, 0);
            Grid.SetColumn(backNavigationBar, 0);
            backNavigationBar.Clicked += BackButton_OnClicked;
            backNavigationBar.SetBinding(SyrorelBackNavigationBar.TextProperty, new Binding("NavigationPageTitle"));
            backNavigationBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowBackNavigate"));
            rootGrid.Children.Add(backNavigationBar);

            var closeNavigationBar = new SyrorelCloseNavigationBar();
            Grid.SetRow(closeNavigationBar, 0);
            Grid.SetColumn(closeNavigationBar, 0);
            closeNavigationBar.Clicked += CloseButton_OnClicked;
            closeNavigationBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowCloseNavigate"));
            rootGrid.Children.Add(closeNavigationBar);

            var headerLayout = new StackLayout
            {
                Padding = new Thickness(20, 6, 20, 0),
                Margin = new Thickness(0)
            };
            Grid.SetRow(headerLayout, 1);
            Grid.SetColumn(headerLayout, 0);

            var headerLabel = new CustomLabel
            {
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                IsEllipsize = true
            };
            headerLabel.SetBinding(Label.TextProperty, new Binding("Page_Header"));
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerLayout.Children.Add(headerLabel);
            rootGrid.Children.Add(headerLayout);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(20, 0, 0, 0)
            };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var contentLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            var billerGrid = new Grid
            {
                Margin = new Thickness(0),
                HeightRequest = 80
            };
            billerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            billerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            billerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            billerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            billerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var billerNameLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(billerNameLayout, 0);
            Grid.SetColumn(billerNameLayout, 0);

            var spacerLabel = new Label { Text = " " };
            spacerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            spacerLabel.TextColor = GetColor("BrownishGrayColor");
            billerNameLayout.Children.Add(spacerLabel);

            var billerNameLabel = new CustomLabel();
            billerNameLabel.SetBinding(Label.TextProperty, new Binding("BillerData_BillerNameDisplay"));
            billerNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            billerNameLabel.IsEllipsize = true;
            billerNameLabel.Margin = new Thickness(0, 0, 20, 0);
            billerNameLayout.Children.Add(billerNameLabel);
            billerGrid.Children.Add(billerNameLayout);

            var separatorLine = new BoxView();
            Grid.SetRow(separatorLine, 1);
            Grid.SetColumn(separatorLine, 0);
            Grid.SetColumnSpan(separatorLine, 3);
            separatorLine.Color = GetColor("WhiteFiveColor");
            separatorLine.HeightRequest = 1;
            separatorLine.Margin = new Thickness(0);
            billerGrid.Children.Add(separatorLine);
            contentLayout.Children.Add(billerGrid);

            var nicknameLayout = new StackLayout
            {
                Margin = new Thickness(0, 30, 0, 0),
                Padding = new Thickness(0),
                Spacing = 15
            };
            nicknameLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowBillerNickName"));

            var nicknameLabel = new Label { Text = Translate("FavoriteResources", "Addbiller_label_biller_nickname") };
            nicknameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            nicknameLabel.TextColor = GetColor("WarmGrayColor");
            nicknameLayout.Children.Add(nicknameLabel);

            var nicknameEntry = new SyrorelEntryLineColor();
            nicknameEntry.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("Data_BillerNickname", BindingMode.TwoWay));
            nicknameEntry.TextChanged += BillerNickname_OnTextChanged;
            nicknameEntry.PlaceHolder = Translate("FavoriteResources", "Addbiller_placeholder_biller_nickname");
            nicknameEntry.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, false);
            nicknameEntry.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 50);
            nicknameEntry.SetValue(SyrorelEntryLineColor.FilterDataProperty, 6);
            nicknameEntry.SetValue(SyrorelEntryLineColor.IsVisibleLineProperty, true);
            nicknameEntry.SetBinding(SyrorelEntryLineColor.ModeLineColorProperty, new Binding("LineColor_BillerNickname"));
            nicknameLayout.Children.Add(nicknameEntry);
            contentLayout.Children.Add(nicknameLayout);

            var referenceLayout = new StackLayout
            {
                Margin = new Thickness(0, 30, 0, 0),
                Padding = new Thickness(0),
                Spacing = 10
            };

            var referenceLabel = new Label { Text = Translate("COOPResources", "Addbiller_label_coop_ref_no") };
            referenceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            referenceLabel.TextColor = GetColor("WarmGrayColor");
            referenceLayout.Children.Add(referenceLabel);

            txtBillerRef1_new = new ReferenceControl();
            txtBillerRef1_new.SetBinding(ReferenceControl.TextProperty, new Binding("Data_Reference1", BindingMode.TwoWay));
            txtBillerRef1_new.TextChanged += Reference1_OnTextChanged;
            referenceLayout.Children.Add(txtBillerRef1_new);

            txtBillerRef2_new = new ReferenceControl();
            txtBillerRef2_new.SetBinding(ReferenceControl.TextProperty, new Binding("Data_Reference2", BindingMode.TwoWay));
            txtBillerRef2_new.TextChanged += Reference2_OnTextChanged;
            referenceLayout.Children.Add(txtBillerRef2_new);

            txtBillerRef3_new = new ReferenceControl();
            txtBillerRef3_new.SetBinding(ReferenceControl.TextProperty, new Binding("Data_Reference3", BindingMode.TwoWay));
            txtBillerRef3_new.TextChanged += Reference3_OnTextChanged;
            referenceLayout.Children.Add(txtBillerRef3_new);
            contentLayout.Children.Add(referenceLayout);

            var billerInformationLayout = new StackLayout
            {
                Margin = new Thickness(0, 30, 0, 0),
                Padding = new Thickness(0),
                Spacing = 25
            };
            billerInformationLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowBillerInformation"));

            var billerInformationLabel = new Label { Text = Translate("FavoriteResources", "Addbiller_label_biller_information") };
            billerInformationLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            billerInformationLabel.TextColor = GetColor("WarmGrayColor");
            billerInformationLabel.Margin = new Thickness(0);
            billerInformationLayout.Children.Add(billerInformationLabel);

            var descriptionGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                ColumnSpacing = 5,
                RowSpacing = 10
            };
            for (var row = 0; row < 6; row++)
            {
                descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            for (var row = 0; row < 6; row++)
            {
                var numberLabel = CreateDescriptionLabel(row + 1);
                Grid.SetColumn(numberLabel, 0);
                Grid.SetRow(numberLabel, row);
                numberLabel.Text = (row + 1) + ".";
                descriptionGrid.Children.Add(numberLabel);
            }

            for (var row = 0; row < 6; row++)
            {
                var descriptionLabel = CreateDescriptionLabel(row + 1);
                Grid.SetColumn(descriptionLabel, 1);
                Grid.SetRow(descriptionLabel, row);
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("BillerData_Description" + (row + 1) + "Display"));
                descriptionGrid.Children.Add(descriptionLabel);
            }

            billerInformationLayout.Children.Add(descriptionGrid);
            contentLayout.Children.Add(billerInformationLayout);

            scrollView.Content = contentLayout;
            rootGrid.Children.Add(scrollView);

            var nextButton = new Button();
            Grid.SetRow(nextButton, 3);
            Grid.SetColumn(nextButton, 0);
            nextButton.Text = Translate("UserProfileResources", "UserProfile_button_next");
            nextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            nextButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnable_Button_Next"));
            nextButton.Clicked += Next_OnClicked;
            rootGrid.Children.Add(nextButton);

            var waitingSign = new FullWaitingSign();
            Grid.SetColumn(waitingSign, 0);
            Grid.SetRow(waitingSign, 0);
            Grid.SetRowSpan(waitingSign, 4);
            waitingSign.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsIndicatorRunning"));
            rootGrid.Children.Add(waitingSign);

            Content = rootGrid;
        }

        private static Label CreateDescriptionLabel(int index)
        {
            var label = new Label();
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.TextColor = GetColor("BrownishGrayColor");
            // Number and text labels of row N share one flag, so a hidden note leaves no dangling
            // number.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding("BillerData_IsDisplayDescription" + index));
            return label;
        }

        private static Color GetColor(string key)
        {
            // Throws if the key is missing from application resources.
            return (Color)Application.Current.Resources[key];
        }

        private static string Translate(string className, string text)
        {
            var extension = new TranslateExtension { ClassName = className, Text = text };
            // The extension runs outside XAML with a null service provider, and its result is cast
            // to string.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
