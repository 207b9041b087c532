/*
 * Builds the debit-card summary in code: four fee rows, name and address bound to page properties,
 * and cancel and pay buttons, with pay enabled through ButtonEnable.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    public partial class ApplyDebitCardSummaryPage : ContentPage
    {
        ApplyDebitCardSummaryPage _page;

        /// <summary>
        /// Builds the page in code; bindings resolve against the page itself, so CardFee, TotalFee,
        /// DisplayName, FullAddress and ButtonEnable must be page properties.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key, string className)
            {
                TranslateExtension extension = new TranslateExtension { Text = key };
                if (className != null)
                    extension.ClassName = className;
                return (string)((IMarkupExtension)extension).ProvideValue(null);
            }

            CustomLabel CreateLabel(int row, int column, Thickness margin, string styleKey, LayoutOptions horizontalOptions)
            {
                CustomLabel label = new CustomLabel
                {
                    Margin = margin,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = horizontalOptions
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
                return label;
            }

            void AddFeeRow(Grid grid, int row, string titleKey, string valuePath, string valueStyle)
            {
                CustomLabel title = CreateLabel(row, 0, new Thickness(0, 0, 0, 0), valueStyle, LayoutOptions.StartAndExpand);
                title.Text = Translate(titleKey, "ZENDEREXResources");
                grid.Children.Add(title);

                CustomLabel colon = CreateLabel(row, 1, new Thickness(0, 0, 70, 0), "Style-Label-MainBody", LayoutOptions.EndAndExpand);
                colon.Text = ":";
                grid.Children.Add(colon);

                CustomLabel value = CreateLabel(row, 2, new Thickness(0, 0, 20, 0), valueStyle, LayoutOptions.EndAndExpand);
                value.SetBinding(Label.TextProperty, new Binding(valuePath));
                grid.Children.Add(value);

                CustomLabel baht = CreateLabel(row, 3, new Thickness(5, 0, 20, 0), valueStyle, LayoutOptions.EndAndExpand);
                baht.Text = Translate("card_apply_summary_baht", "ZENDEREXResources");
                grid.Children.Add(baht);
            }

            _page = this;
            BindingContext = this;

            Grid root = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            SyrorelBackNavigationBar navigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(navigationBar, 0);
            navigationBar.Text = Translate("button_back", null);
            root.Children.Add(navigationBar);

            CustomLabel header = CreateLabel(1, 0, new Thickness(20, 0), "Style-Label-SubMain", LayoutOptions.StartAndExpand);
            header.Text = Translate("card_apply_summary_header", "ZENDEREXResources");
            root.Children.Add(header);

            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 2);

            Grid content = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            for (int i = 0; i < 6; i++)
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Image cardImage = new Image
            {
                Margin = new Thickness(60, 30),
                HeightRequest = 165,
                WidthRequest = 252,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(cardImage, 0);
            Grid.SetColumn(cardImage, 0);
            cardImage.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.OpenAccOnline.DSaving_Card.png" }).ProvideValue(null);
            content.Children.Add(cardImage);

            Grid detailHeaderGrid = new Grid { Margin = new Thickness(20, 0, 0, 0) };
            Grid.SetRow(detailHeaderGrid, 1);
            detailHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            CustomLabel detailHeader = CreateLabel(0, 0, new Thickness(0, 0, 0, -5), "Style-Label-MainBodyBold", LayoutOptions.StartAndExpand);
            detailHeader.Text = Translate("card_apply_detail_header", "ZENDEREXResources");
            detailHeaderGrid.Children.Add(detailHeader);
            content.Children.Add(detailHeaderGrid);

            Grid feeGrid = new Grid { Margin = new Thickness(20) };
            Grid.SetRow(feeGrid, 2);
            for (int i = 0; i < 4; i++)
                feeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            AddFeeRow(feeGrid, 0, "card_apply_summary_card_fee", "CardFee", "Style-Label-MainBody");
            AddFeeRow(feeGrid, 1, "card_apply_summary_annual_fee", "AnnualFee", "Style-Label-MainBody");
            AddFeeRow(feeGrid, 2, "card_apply_summary_delivery_fee", "DeliveryFee", "Style-Label-MainBody");
            AddFeeRow(feeGrid, 3, "card_apply_summary_total_fee", "TotalFee", "Style-Label-MainBodyBold");
            content.Children.Add(feeGrid);

            BoxView line = new BoxView
            {
                Style = (Style)Application.Current.Resources["LineListView"],
                HeightRequest = 1,
                Margin = new Thickness(20, 0)
            };
            Grid.SetRow(line, 3);
            Grid.SetColumn(line, 0);
            content.Children.Add(line);

            Grid nameGrid = new Grid { Margin = new Thickness(20, 20, 0, 15) };
            Grid.SetRow(nameGrid, 4);
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            CustomLabel nameTitle = CreateLabel(0, 0, new Thickness(0, 0, 0, -5), "Style-Label-SubBody", LayoutOptions.StartAndExpand);
            nameTitle.Text = Translate("card_apply_summary_name", "ZENDEREXResources");
            nameTitle.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            nameGrid.Children.Add(nameTitle);
            CustomLabel nameValue = CreateLabel(1, 0, new Thickness(0), "Style-Label-MainBody", LayoutOptions.StartAndExpand);
            nameValue.SetBinding(Label.TextProperty, new Binding("DisplayName"));
            nameGrid.Children.Add(nameValue);
            content.Children.Add(nameGrid);

            Grid addressGrid = new Grid { Margin = new Thickness(20, 0, 20, 20) };
            Grid.SetRow(addressGrid, 5);
            addressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            addressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            CustomLabel addressTitle = CreateLabel(0, 0, new Thickness(0, 0, 0, -5), "Style-Label-SubBody", LayoutOptions.StartAndExpand);
            addressTitle.Text = Translate("card_apply_summary_address", "ZENDEREXResources");
            addressTitle.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            addressGrid.Children.Add(addressTitle);
            CustomLabel addressValue = CreateLabel(1, 0, new Thickness(0), "Style-Label-MainBody", LayoutOptions.StartAndExpand);
            addressValue.SetBinding(Label.TextProperty, new Binding("FullAddress"));
            addressGrid.Children.Add(addressValue);
            content.Children.Add(addressGrid);

            scrollView.Content = content;
            root.Children.Add(scrollView);

            Grid buttonGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(buttonGrid, 3);
            Grid.SetColumn(buttonGrid, 0);
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Button cancelButton = new Button();
            Grid.SetRow(cancelButton, 0);
            Grid.SetColumn(cancelButton, 0);
            cancelButton.Text = Translate("cancel_button", "ZENDEREXResources");
            cancelButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Secondary");
            cancelButton.Clicked += BackButton_Clicked;
            buttonGrid.Children.Add(cancelButton);

            Button payButton = new Button();
            Grid.SetRow(payButton, 0);
            Grid.SetColumn(payButton, 1);
            payButton.Text = Translate("card_apply_summary_pay", "ZENDEREXResources");
            payButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            payButton.Clicked += NextButton_OnClicked;
            payButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("ButtonEnable"));
            buttonGrid.Children.Add(payButton);

            root.Children.Add(buttonGrid);

            Content = root;
        }
    }
}
