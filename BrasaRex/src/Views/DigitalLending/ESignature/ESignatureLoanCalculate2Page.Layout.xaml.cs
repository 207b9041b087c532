/*
 * Builds the loan calculator page in code. The minus and plus buttons and the slider all work on
 * UpperValue. The month choices go in STMonth, and the installment box shows InstallmentPrice and
 * InterestRateTextInfo.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureLoanCalculate2Page : ContentPage
    {
        private ESignatureLoanCalculate2Page _page;
        private Button ApplyButton;
        private SyrorelBackNavigationBar BackBar;
        private CustomFrame CFCalculateLoanInfo;
        private CustomFrame CFCalculateLoanPrice;
        private CustomFrame InterestRateInfo;
        private Label LabelHeader;
        private Label LbInterestText;
        /// <summary>
        /// Created empty.
        /// </summary>
        private StackLayout STMonth;
        private ScrollView ScrollViewPage;
        private Slider SliderLoan;
        /// <summary>
        /// Bindings resolve against the page itself; Apply starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)new TranslateExtension { ClassName = "IFinResources", Text = key }.ProvideValue(null);
            ImageSource ImageResource(string source) =>
                (ImageSource)new ImageResourceExtension { Source = source }.ProvideValue(null);
            T Resource<T>(string key) => (T)Application.Current.Resources[key];

            _page = this;
            BackgroundColor = Color.White;
            BindingContext = this;

            var pageGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            BackBar = new SyrorelBackNavigationBar();
            Grid.SetRow(BackBar, 0);
            Grid.SetColumn(BackBar, 0);
            BackBar.Text = Translate("backbutton");
            BackBar.Clicked += btnBack_Clicked;
            BackBar.AutomationId = "btn_Back";
            pageGrid.Children.Add(BackBar);

            LabelHeader = new Label();
            Grid.SetRow(LabelHeader, 1);
            Grid.SetColumn(LabelHeader, 0);
            LabelHeader.Text = Translate("ifinloancalculate1_header");
            LabelHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            LabelHeader.VerticalOptions = LayoutOptions.Center;
            LabelHeader.Margin = new Thickness(20, -5, 0, 0);
            LabelHeader.AutomationId = "lbl_Title";
            pageGrid.Children.Add(LabelHeader);

            ScrollViewPage = new ScrollView();
            Grid.SetRow(ScrollViewPage, 2);
            Grid.SetColumn(ScrollViewPage, 0);
            ScrollViewPage.Scrolled += ScrollViewPage_Scrolled;

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Loan information box
            CFCalculateLoanInfo = new CustomFrame();
            Grid.SetRow(CFCalculateLoanInfo, 0);
            Grid.SetColumn(CFCalculateLoanInfo, 0);
            CFCalculateLoanInfo.OutlineWidth = 1;
            CFCalculateLoanInfo.SetValue(CustomFrame.BorderRadiusProperty, (int?)5);
            CFCalculateLoanInfo.HasShadow = false;
            CFCalculateLoanInfo.BackgroundColor = Resource<Color>("LineSeparatorColor");
            CFCalculateLoanInfo.Margin = new Thickness(20, 20, 20, 0);

            var loanInfoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var loanInfoGrid = new Grid();
            loanInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            loanInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            loanInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            loanInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var loanInfo1Label = new CustomLabel();
            Grid.SetRow(loanInfo1Label, 0);
            Grid.SetColumn(loanInfo1Label, 0);
            loanInfo1Label.HorizontalTextAlignment = TextAlignment.Start;
            loanInfo1Label.SetBinding(Label.TextProperty, new Binding("CalculateLoanInfo1_1"));
            loanInfo1Label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanInfo1Label.IsEllipsize = true;
            loanInfo1Label.AutomationId = "lbl_LoanInfo1";
            loanInfoGrid.Children.Add(loanInfo1Label);

            var loanInfo2Label = new CustomLabel();
            Grid.SetRow(loanInfo2Label, 0);
            Grid.SetColumn(loanInfo2Label, 1);
            loanInfo2Label.HorizontalTextAlignment = TextAlignment.End;
            loanInfo2Label.SetBinding(Label.TextProperty, new Binding("CalculateLoanInfo1_2"));
            loanInfo2Label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanInfo2Label.IsEllipsize = true;
            loanInfo2Label.AutomationId = "lbl_LoanInfo2";
            loanInfoGrid.Children.Add(loanInfo2Label);

            var loanInfo3Label = new CustomLabel();
            Grid.SetRow(loanInfo3Label, 1);
            Grid.SetColumn(loanInfo3Label, 0);
            loanInfo3Label.HorizontalTextAlignment = TextAlignment.Start;
            loanInfo3Label.SetBinding(Label.TextProperty, new Binding("CalculateLoanInfo2_1"));
            loanInfo3Label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanInfo3Label.IsEllipsize = true;
            loanInfo3Label.AutomationId = "lbl_LoanInfo3";
            loanInfoGrid.Children.Add(loanInfo3Label);

            var loanInfo4Label = new CustomLabel();
            Grid.SetRow(loanInfo4Label, 1);
            Grid.SetColumn(loanInfo4Label, 1);
            loanInfo4Label.HorizontalTextAlignment = TextAlignment.End;
            loanInfo4Label.SetBinding(Label.TextProperty, new Binding("CalculateLoanInfo2_2"));
            loanInfo4Label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanInfo4Label.IsEllipsize = true;
            loanInfo4Label.AutomationId = "lbl_LoanInfo4";
            loanInfoGrid.Children.Add(loanInfo4Label);

            loanInfoStack.Children.Add(loanInfoGrid);
            CFCalculateLoanInfo.Content = loanInfoStack;
            contentGrid.Children.Add(CFCalculateLoanInfo);

            // Loan amount and installment box
            CFCalculateLoanPrice = new CustomFrame();
            Grid.SetRow(CFCalculateLoanPrice, 1);
            Grid.SetColumn(CFCalculateLoanPrice, 0);
            CFCalculateLoanPrice.OutlineWidth = 1;
            CFCalculateLoanPrice.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            CFCalculateLoanPrice.HasShadow = false;
            CFCalculateLoanPrice.OutlineColor = Color.Transparent;
            CFCalculateLoanPrice.Margin = new Thickness(0, 0, 0, 0);

            var priceGrid = new Grid();
            for (int row = 0; row < 10; row++)
            {
                priceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            priceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var amountHeaderStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(amountHeaderStack, 0);
            Grid.SetColumn(amountHeaderStack, 0);
            amountHeaderStack.Margin = new Thickness(0, 0, 0, 10);

            var amountHeaderLabel = new Label { Text = "วงเงินที่ต้องการ (บาท)" };
            amountHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            amountHeaderLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            amountHeaderLabel.VerticalOptions = LayoutOptions.Center;
            amountHeaderLabel.AutomationId = "lbl_installmentcalculationamountlimit_c4c";
            amountHeaderStack.Children.Add(amountHeaderLabel);

            var amountHintImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.DigitalLending.hint.png"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                WidthRequest = 20
            };
            var amountHintTap = new TapGestureRecognizer();
            amountHintTap.Tapped += LoanRequest;
            amountHintImage.GestureRecognizers.Add(amountHintTap);
            amountHeaderStack.Children.Add(amountHintImage);
            priceGrid.Children.Add(amountHeaderStack);

            var amountStack = new StackLayout();
            Grid.SetRow(amountStack, 1);
            Grid.SetColumn(amountStack, 0);
            amountStack.Orientation = StackOrientation.Horizontal;

            var minusImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.DigitalLending.Minus.png"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            var minusTap = new TapGestureRecognizer();
            minusTap.Tapped += OnMinusClick;
            minusTap.AutomationId = "btn_installmentcalculationamountminus_c4c";
            minusImage.GestureRecognizers.Add(minusTap);
            amountStack.Children.Add(minusImage);

            var amountValueStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var amountValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 0, 0)
            };
            amountValueLabel.SetBinding(Label.TextProperty, new Binding("UpperValue", stringFormat: "{0:N0}"));
            amountValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main");
            amountValueLabel.SetDynamicResource(Label.TextColorProperty, "Black2Color");
            amountValueStack.Children.Add(amountValueLabel);
            amountStack.Children.Add(amountValueStack);

            var plusImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.DigitalLending.Plus.png"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            var plusTap = new TapGestureRecognizer();
            plusTap.Tapped += OnPlusClick;
            plusTap.AutomationId = "btn_installmentcalculationamountplus_c4c";
            plusImage.GestureRecognizers.Add(plusTap);
            amountStack.Children.Add(plusImage);
            priceGrid.Children.Add(amountStack);

            SliderLoan = new Slider();
            Grid.SetRow(SliderLoan, 2);
            Grid.SetColumn(SliderLoan, 0);
            SliderLoan.Margin = new Thickness(-15, 10, -15, 5);
            SliderLoan.ScaleY = 1;
            SliderLoan.SetBinding(Slider.ValueProperty, new Binding("UpperValue"));
            SliderLoan.SetDynamicResource(Slider.MinimumTrackColorProperty, "SunflowerYellowTwoColor");
            SliderLoan.SetDynamicResource(Slider.MaximumTrackColorProperty, "LightGrayColor");
            SliderLoan.SetDynamicResource(Slider.ThumbColorProperty, "WhiteColor");
            SliderLoan.ValueChanged += SliderLoan_ValueChanged;
            priceGrid.Children.Add(SliderLoan);

            var rangeStack = new StackLayout();
            Grid.SetRow(rangeStack, 3);
            Grid.SetColumn(rangeStack, 0);
            rangeStack.Orientation = StackOrientation.Horizontal;

            var minAmountLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            minAmountLabel.SetBinding(Label.TextProperty, new Binding("MinimumValue", stringFormat: "{0:N0}"));
            minAmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            minAmountLabel.AutomationId = "lbl_installmentcalculationminamount_c4c";
            rangeStack.Children.Add(minAmountLabel);

            var maxAmountLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            maxAmountLabel.SetBinding(Label.TextProperty, new Binding("AssessPrice", stringFormat: "{0:N0}"));
            maxAmountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            maxAmountLabel.AutomationId = "lbl_installmentcalculationmaxamount_c4c";
            rangeStack.Children.Add(maxAmountLabel);
            priceGrid.Children.Add(rangeStack);

            var amountSeparator = new BoxView();
            Grid.SetRow(amountSeparator, 4);
            Grid.SetColumn(amountSeparator, 0);
            amountSeparator.HeightRequest = 1;
            amountSeparator.BackgroundColor = Resource<Color>("LineSeparatorColor");
            amountSeparator.Margin = new Thickness(-20, 5, -20, 0);
            amountSeparator.IsVisible = false;
            priceGrid.Children.Add(amountSeparator);

            var periodHeaderStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(periodHeaderStack, 5);
            Grid.SetColumn(periodHeaderStack, 0);
            periodHeaderStack.Margin = new Thickness(0, 20, 0, 0);

            var periodHeaderLabel = new Label { Text = "ระยะเวลาผ่อน (เดือน)" };
            periodHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            periodHeaderLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            periodHeaderLabel.VerticalOptions = LayoutOptions.Center;
            periodHeaderStack.Children.Add(periodHeaderLabel);

            var periodHintImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.DigitalLending.hint.png"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                WidthRequest = 20
            };
            var periodHintTap = new TapGestureRecognizer();
            periodHintTap.Tapped += InstallmentPerMonth;
            periodHintImage.GestureRecognizers.Add(periodHintTap);
            periodHeaderStack.Children.Add(periodHintImage);
            priceGrid.Children.Add(periodHeaderStack);

            STMonth = new StackLayout();
            Grid.SetRow(STMonth, 6);
            Grid.SetColumn(STMonth, 0);
            STMonth.Margin = new Thickness(0, 15, 0, 15);
            STMonth.AutomationId = "";
            priceGrid.Children.Add(STMonth);

            var periodSeparator = new BoxView();
            Grid.SetRow(periodSeparator, 7);
            Grid.SetColumn(periodSeparator, 0);
            periodSeparator.HeightRequest = 1;
            periodSeparator.BackgroundColor = Resource<Color>("LineSeparatorColor");
            periodSeparator.Margin = new Thickness(-20, 5, -20, 0);
            periodSeparator.IsVisible = false;
            priceGrid.Children.Add(periodSeparator);

            var installmentHeaderLabel = new Label();
            Grid.SetRow(installmentHeaderLabel, 8);
            Grid.SetColumn(installmentHeaderLabel, 0);
            installmentHeaderLabel.Text = "รายละเอียดผ่อนชำระต่อเดือน";
            installmentHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            installmentHeaderLabel.VerticalOptions = LayoutOptions.Center;
            installmentHeaderLabel.Margin = new Thickness(0, 0, 0, 0);
            installmentHeaderLabel.AutomationId = "lbl_installmentcalculationamountpermonth_c4c";
            priceGrid.Children.Add(installmentHeaderLabel);

            InterestRateInfo = new CustomFrame();
            Grid.SetRow(InterestRateInfo, 9);
            Grid.SetColumn(InterestRateInfo, 0);
            InterestRateInfo.OutlineWidth = 2;
            InterestRateInfo.SetValue(CustomFrame.BorderRadiusProperty, (int?)5);
            InterestRateInfo.HasShadow = true;
            InterestRateInfo.OutlineColor = Resource<Color>("SunflowerYellowTwoColor");
            InterestRateInfo.Margin = new Thickness(20, 20, 20, 0);
            InterestRateInfo.Padding = new Thickness(20, 20, 20, 20);

            var interestStack = new StackLayout { Orientation = StackOrientation.Vertical };

            var interestTitleLabel = new Label { Text = "อัตราดอกเบี้ยปกติ" };
            interestTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodySmallBold");
            interestTitleLabel.TextColor = Resource<Color>("WarmGrayColor");
            interestTitleLabel.VerticalOptions = LayoutOptions.Center;
            interestTitleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            interestStack.Children.Add(interestTitleLabel);

            var interestSeparator = new BoxView();
            Grid.SetRow(interestSeparator, 7);
            Grid.SetColumn(interestSeparator, 0);
            interestSeparator.HeightRequest = 1;
            interestSeparator.BackgroundColor = Resource<Color>("LineSeparatorColor");
            interestStack.Children.Add(interestSeparator);

            var perMonthLabel = new Label { Text = "เดือนละ" };
            perMonthLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodySmall");
            perMonthLabel.TextColor = Resource<Color>("WarmGrayColor");
            perMonthLabel.VerticalOptions = LayoutOptions.Start;
            perMonthLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            perMonthLabel.Margin = new Thickness(0, 10, 0, 0);
            interestStack.Children.Add(perMonthLabel);

            var installmentStack = new StackLayout { Orientation = StackOrientation.Horizontal };

            var installmentLabel = new Label();
            installmentLabel.SetBinding(Label.TextProperty, new Binding("InstallmentPrice", stringFormat: "{0:N0}"));
            installmentLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            installmentLabel.VerticalTextAlignment = TextAlignment.End;
            installmentLabel.HorizontalTextAlignment = TextAlignment.Start;
            installmentStack.Children.Add(installmentLabel);

            var currencyLabel = new Label { Text = " บาท" };
            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodySmall");
            currencyLabel.VerticalTextAlignment = TextAlignment.End;
            currencyLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            currencyLabel.Margin = new Thickness(0, 0, 0, 8);
            installmentStack.Children.Add(currencyLabel);
            interestStack.Children.Add(installmentStack);

            LbInterestText = new Label();
            LbInterestText.SetBinding(Label.TextProperty, new Binding("InterestRateTextInfo"));
            LbInterestText.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Fatca-Answer");
            LbInterestText.VerticalOptions = LayoutOptions.Center;
            LbInterestText.HorizontalTextAlignment = TextAlignment.Start;
            interestStack.Children.Add(LbInterestText);

            InterestRateInfo.Content = interestStack;
            priceGrid.Children.Add(InterestRateInfo);

            CFCalculateLoanPrice.Content = priceGrid;
            contentGrid.Children.Add(CFCalculateLoanPrice);

            var remarkLabel = new Label();
            remarkLabel.Margin = new Thickness(20, 0, 20, 30);
            Grid.SetRow(remarkLabel, 2);
            Grid.SetColumn(remarkLabel, 0);
            remarkLabel.Text = Translate("ifincalculate2_remark_text");
            remarkLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            remarkLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            remarkLabel.TextColor = Resource<Color>("WarmGrayColor");
            contentGrid.Children.Add(remarkLabel);

            ScrollViewPage.Content = contentGrid;
            pageGrid.Children.Add(ScrollViewPage);

            var buttonGrid = new Grid();
            Grid.SetRow(buttonGrid, 7);
            Grid.SetColumn(buttonGrid, 0);
            buttonGrid.RowSpacing = 0;
            buttonGrid.ColumnSpacing = 0;
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            ApplyButton = new Button();
            ApplyButton.Text = Translate("ifincalculatecarpriceresult_apply_button");
            ApplyButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            ApplyButton.Clicked += OnNext;
            ApplyButton.IsEnabled = false;
            ApplyButton.AutomationId = "btn_installmentcalculationclickapply_c4c";
            buttonGrid.Children.Add(ApplyButton);
            pageGrid.Children.Add(buttonGrid);

            Content = pageGrid;
        }
    }
}
