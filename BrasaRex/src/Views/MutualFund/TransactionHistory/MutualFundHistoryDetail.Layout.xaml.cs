/*
 * Builds the mutual fund history detail page in code. It stacks three layers: a receipt with logo,
 * header, date and copy label; a white cover over it; and a four-row grid with back bar, bound
 * header and error text, scrolling content, and two hidden buttons. Fields keep the elements that
 * are filled or shown after layout.
 */
using Newtonsoft.Json;
using BrasaRex.CustomModel.MutualFund.TransactionHistory;
using BrasaRex.Helpers;
using BrasaRex.ServicesClient.MutualFund;
using BrasaRex.Views.AccountOpenBuy;
using BrasaRex.Views.Custom;
using BrasaRex.Views.General;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels.DigitalOrderCheque;
using BrasaRex.Model.TransferResource.TransferOrder;
using System.Net.Http;
using System.Net.Http.Formatting;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    public partial class MutualFundHistoryDetail : ContentPage
    {
        /// <summary>
        /// The receipt tree sits under a full white cover, so the receipt stays hidden on screen.
        /// </summary>
        private AbsoluteLayout ReceiptView;
        /// <summary>
        /// Width follows the receipt, and height -1 lets the stack size to its children.
        /// </summary>
        private StackLayout ReceiptMainContent;
        private Label ReceiptHeaderLabel;
        private Label ReceiptTransactionDateLabel;
        /// <summary>
        /// Placed by proportional bounds, near the receipt's top right.
        /// </summary>
        private Label lblCopy;
        private StackLayout MainContent;
        private Button RepeatButton;
        private Button SaveReceiptButton;

        /// <summary>
        /// The repeat and save buttons share grid row 3 and both start hidden.
        /// </summary>
        public MutualFundHistoryDetail()
        {
            InitializeComponent();
            // InitializeComponent sets the same background first; this later assignment wins.
            BackgroundColor = (Color)App.Current.Resources["WhiteBackgroundColor"];
        }

        private static string Translate(string className, string key)
        {
            var extension = new TranslateExtension { ClassName = className, Text = key };
            // ProvideValue gets a null service provider, so the translation extension is used
            // outside XAML.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Later children draw on top, so the receipt, cover and grid order keeps the receipt
        /// hidden, and the waiting sign, added last across all four rows, overlays everything.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)App.Current.Resources["WhiteBackgroundColor"];

            var rootLayout = new AbsoluteLayout();

            // Receipt area
            ReceiptView = new AbsoluteLayout { BackgroundColor = Color.White };
            AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.SizeProportional);

            var receiptBackground = new NativeImage { Aspect = Aspect.AspectFill };
            receiptBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            AbsoluteLayout.SetLayoutBounds(receiptBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(receiptBackground, AbsoluteLayoutFlags.SizeProportional);
            ReceiptView.Children.Add(receiptBackground);

            ReceiptMainContent = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(ReceiptMainContent, new Rectangle(0, 0, 1, -1));
            AbsoluteLayout.SetLayoutFlags(ReceiptMainContent, AbsoluteLayoutFlags.WidthProportional);

            var receiptLogo = new NativeImage
            {
                WidthRequest = 80,
                HeightRequest = 125,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 0, 0, 10),
                Aspect = Aspect.Fill
            };
            receiptLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            ReceiptMainContent.Children.Add(receiptLogo);

            ReceiptHeaderLabel = new Label
            {
                Margin = new Thickness(30, 0, 30, 0),
                Text = Translate("TransferResources", "receipt_header_transaction_receipt")
            };
            ReceiptHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            ReceiptHeaderLabel.TextColor = (Color)App.Current.Resources["BlackTwoColor"];
            ReceiptMainContent.Children.Add(ReceiptHeaderLabel);

            ReceiptTransactionDateLabel = new Label { Margin = new Thickness(30, -10, 30, 10) };
            ReceiptTransactionDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            ReceiptMainContent.Children.Add(ReceiptTransactionDateLabel);

            ReceiptView.Children.Add(ReceiptMainContent);

            lblCopy = new Label
            {
                Text = Translate("TransferResources", "receipt_header_transaction_copy"),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start
            };
            AbsoluteLayout.SetLayoutBounds(lblCopy, new Rectangle(0.9, 0.1, 0.4, 0.2));
            AbsoluteLayout.SetLayoutFlags(lblCopy, AbsoluteLayoutFlags.All);
            ReceiptView.Children.Add(lblCopy);

            rootLayout.Children.Add(ReceiptView);

            // Cover over the receipt
            var cover = new BoxView { Color = Color.White };
            AbsoluteLayout.SetLayoutBounds(cover, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(cover, AbsoluteLayoutFlags.SizeProportional);
            rootLayout.Children.Add(cover);

            // Page content
            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.SizeProportional);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backNavigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(backNavigationBar, 0);
            Grid.SetColumn(backNavigationBar, 0);
            backNavigationBar.SetBinding(SyrorelBackNavigationBar.TextProperty, "Text_BackNavigation");
            backNavigationBar.Clicked += BackButton_OnClicked;
            mainGrid.Children.Add(backNavigationBar);

            var headerGrid = new Grid
            {
                MinimumHeightRequest = 64,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(20, 6, 20, 0)
            };
            Grid.SetRow(headerGrid, 1);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var pageHeaderLabel = new CustomLabel
            {
                Margin = new Thickness(0, 0, 0, 0),
                IsEllipsize = true
            };
            Grid.SetRow(pageHeaderLabel, 0);
            Grid.SetColumn(pageHeaderLabel, 0);
            pageHeaderLabel.SetBinding(Label.TextProperty, "Page_Header");
            pageHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerGrid.Children.Add(pageHeaderLabel);

            var statusImage = new Image
            {
                Margin = new Thickness(13, 12, 0, 0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
                HeightRequest = 25,
                WidthRequest = 25
            };
            Grid.SetRow(statusImage, 0);
            Grid.SetColumn(statusImage, 1);
            statusImage.SetBinding(Image.SourceProperty, "HistoryData.TranStatusImageDisplay");
            headerGrid.Children.Add(statusImage);

            var errorLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(errorLabel, 1);
            Grid.SetColumn(errorLabel, 0);
            Grid.SetColumnSpan(errorLabel, 2);
            errorLabel.SetBinding(Label.TextProperty, "ErrorMessage");
            errorLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            errorLabel.TextColor = (Color)App.Current.Resources["VermillionColor"];
            headerGrid.Children.Add(errorLabel);

            mainGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView { Padding = new Thickness(0) };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);
            MainContent = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 15
            };
            scrollView.Content = MainContent;
            mainGrid.Children.Add(scrollView);

            RepeatButton = new Button
            {
                IsVisible = false,
                Text = Translate("StringResources", "button_REPEAT_TRANSACTION")
            };
            Grid.SetRow(RepeatButton, 3);
            Grid.SetColumn(RepeatButton, 0);
            RepeatButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            RepeatButton.SetBinding(VisualElement.IsEnabledProperty, "IsEnable_Button_Next");
            RepeatButton.Clicked += RepleatTransaction_OnClicked;
            mainGrid.Children.Add(RepeatButton);

            SaveReceiptButton = new Button();
            Grid.SetRow(SaveReceiptButton, 3);
            Grid.SetColumn(SaveReceiptButton, 0);
            SaveReceiptButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            SaveReceiptButton.Text = Translate("TransferResources", "result_button_save_receipt");
            SaveReceiptButton.Clicked += SaveReceiptButton_OnClicked;
            SaveReceiptButton.IsVisible = false;
            mainGrid.Children.Add(SaveReceiptButton);

            var waitingSign = new FullWaitingSign();
            Grid.SetColumn(waitingSign, 0);
            Grid.SetRow(waitingSign, 0);
            Grid.SetRowSpan(waitingSign, 4);
            waitingSign.SetBinding(VisualElement.IsVisibleProperty, "IsIndicatorRunning");
            mainGrid.Children.Add(waitingSign);

            rootLayout.Children.Add(mainGrid);

            Content = rootLayout;
        }
    }
}
