/*
 * Builds the loan calculation page entirely in code: a back bar and header, a scrollable area
 * holding an info card, a price card and a remark, and a bottom Apply button that starts disabled.
 * The page is its own binding context, so the slider and amount label share UpperValue, and the
 * range labels show MinimumValue and AssessPrice. Plus and minus taps, slider changes, scrolling
 * and Apply are wired to handlers elsewhere in the partial class.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinLoanCalculate2Page : ContentPage
    {
        private IFinLoanCalculate2Page _page;
        private Button ApplyButton;
        private CustomFrame CFCalculateLoanInfo;
        private CustomFrame CFCalculateLoanPrice;
        private Label LbInterestText;
        /// <summary>
        /// Placed empty at row 6 of the price card; this layout adds no children to it.
        /// </summary>
        private StackLayout STMonth;
        private ScrollView ScrollViewPage;
        /// <summary>
        /// Slider.Value binds two-way by default, so dragging writes back to UpperValue, which also
        /// updates the amount label.
        /// </summary>
        private Slider SliderLoan;
        #region InitializeComponent
        /// <summary>
        /// The page is its own BindingContext, so the binding paths here, such as UpperValue shared
        /// by the slider and amount label, resolve against page properties.
        /// </summary>
        private void InitializeComponent()
        {
            _page = this;
            BackgroundColor = Color.White;
            BindingContext = _page;

            Grid gPage = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            #region Back bar and header
            SyrorelBackNavigationBar backBar = new SyrorelBackNavigationBar
            {
                Text = TranslateText("backbutton")
            };
            backBar.Clicked += btnBack_Clicked;
            gPage.Children.Add(backBar, 0, 0);

            Label lbHeader = new Label
            {
                Text = TranslateText("ifinloancalculate1_header"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, -5, 0, 0)
            };
            lbHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            gPage.Children.Add(lbHeader, 0, 1);
            #endregion

            #region Scroll content
            ScrollViewPage = new ScrollView();
            ScrollViewPage.Scrolled += ScrollViewPage_Scrolled;

            Grid gContent = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            StackLayout stContent = new StackLayout();
            #endregion

            #region Loan info card
            CFCalculateLoanInfo = new CustomFrame
            {
                OutlineWidth = 1,
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["LineSeparatorColor"],
                Margin = new Thickness(15, 20, 15, 0)
            };
            CFCalculateLoanInfo.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            Grid.SetRow(CFCalculateLoanInfo, 0);
            Grid.SetColumn(CFCalculateLoanInfo, 0);

            Grid gInfo = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            CustomLabel lbInfo1_1 = new CustomLabel { HorizontalTextAlignment = TextAlignment.Start };
            lbInfo1_1.SetBinding(Label.TextProperty, "CalculateLoanInfo1_1");
            lbInfo1_1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lbInfo1_1.IsEllipsize = true;
            gInfo.Children.Add(lbInfo1_1, 0, 0);

            CustomLabel lbInfo1_2 = new CustomLabel { HorizontalTextAlignment = TextAlignment.End };
            lbInfo1_2.SetBinding(Label.TextProperty, "CalculateLoanInfo1_2");
            lbInfo1_2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            lbInfo1_2.IsEllipsize = true;
            gInfo.Children.Add(lbInfo1_2, 1, 0);

            CustomLabel lbInfo2_1 = new CustomLabel { HorizontalTextAlignment = TextAlignment.Start };
            lbInfo2_1.SetBinding(Label.TextProperty, "CalculateLoanInfo2_1");
            lbInfo2_1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lbInfo2_1.IsEllipsize = true;
            gInfo.Children.Add(lbInfo2_1, 0, 1);

            CustomLabel lbInfo2_2 = new CustomLabel { HorizontalTextAlignment = TextAlignment.End };
            lbInfo2_2.SetBinding(Label.TextProperty, "CalculateLoanInfo2_2");
            lbInfo2_2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            lbInfo2_2.IsEllipsize = true;
            gInfo.Children.Add(lbInfo2_2, 1, 1);

            StackLayout stInfo = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = { gInfo }
            };
            CFCalculateLoanInfo.Content = stInfo;
            stContent.Children.Add(CFCalculateLoanInfo);
            #endregion

            #region Loan price card
            CFCalculateLoanPrice = new CustomFrame
            {
                OutlineWidth = 1,
                HasShadow = false,
                OutlineColor = (Color)Application.Current.Resources["LineSeparatorColor"],
                Margin = new Thickness(15, 0, 15, 10)
            };
            CFCalculateLoanPrice.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            Grid.SetRow(CFCalculateLoanPrice, 1);
            Grid.SetColumn(CFCalculateLoanPrice, 0);

            Grid gPrice = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            for (int r = 0; r < 10; r++)
            {
                gPrice.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            gPrice.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Label lbLimitPrice = new Label
            {
                Text = TranslateText("ifincalculatecarpriceresult_limitprice_text"),
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "lbl_installmentcalculationamountlimit_c4c"
            };
            lbLimitPrice.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            gPrice.Children.Add(lbLimitPrice, 0, 0);

            #region Amount stepper
            StackLayout stAmount = new StackLayout { Orientation = StackOrientation.Horizontal };

            Image imgMinus = new Image
            {
                Source = LoadImageResource("BrasaRex.Images.DigitalLending.Minus.png"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            TapGestureRecognizer tapMinus = new TapGestureRecognizer { AutomationId = "btn_installmentcalculationamountminus_c4c" };
            tapMinus.Tapped += OnMinusClick;
            imgMinus.GestureRecognizers.Add(tapMinus);
            stAmount.Children.Add(imgMinus);

            Label lbUpperValue = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 0, 0)
            };
            lbUpperValue.SetBinding(Label.TextProperty, new Binding("UpperValue", stringFormat: "{0:N0}"));
            lbUpperValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            StackLayout stUpperValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { lbUpperValue }
            };
            stAmount.Children.Add(stUpperValue);

            Image imgPlus = new Image
            {
                Source = LoadImageResource("BrasaRex.Images.DigitalLending.Plus.png"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            TapGestureRecognizer tapPlus = new TapGestureRecognizer { AutomationId = "btn_installmentcalculationamountplus_c4c" };
            tapPlus.Tapped += OnPlusClick;
            imgPlus.GestureRecognizers.Add(tapPlus);
            stAmount.Children.Add(imgPlus);

            gPrice.Children.Add(stAmount, 0, 1);
            #endregion

            #region Amount slider
            SliderLoan = new Slider
            {
                Margin = new Thickness(-15, 10, -15, 5),
                ScaleY = 1
            };
            SliderLoan.SetBinding(Slider.ValueProperty, "UpperValue");
            SliderLoan.SetDynamicResource(Slider.MinimumTrackColorProperty, "SunflowerYellowTwoColor");
            SliderLoan.SetDynamicResource(Slider.MaximumTrackColorProperty, "LightGrayColor");
            SliderLoan.SetDynamicResource(Slider.ThumbColorProperty, "WhiteColor");
            SliderLoan.ValueChanged += SliderLoan_ValueChanged;
            gPrice.Children.Add(SliderLoan, 0, 2);

            StackLayout stRange = new StackLayout { Orientation = StackOrientation.Horizontal };

            Label lbMinAmount = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lbl_installmentcalculationminamount_c4c"
            };
            lbMinAmount.SetBinding(Label.TextProperty, new Binding("MinimumValue", stringFormat: "{0:N0}"));
            lbMinAmount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            stRange.Children.Add(lbMinAmount);

            Label lbMaxAmount = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = "lbl_installmentcalculationmaxamount_c4c"
            };
            lbMaxAmount.SetBinding(Label.TextProperty, new Binding("AssessPrice", stringFormat: "{0:N0}"));
            lbMaxAmount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            stRange.Children.Add(lbMaxAmount);

            gPrice.Children.Add(stRange, 0, 3);
            #endregion

            BoxView lineAmount = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["LineSeparatorColor"],
                Margin = new Thickness(-20, 5, -20, 0)
            };
            gPrice.Children.Add(lineAmount, 0, 4);

            #region Monthly period
            Label lbMonthlyPeriod = new Label
            {
                Text = TranslateText("ifincalculatecarpriceresult_monthlyperiod_text"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "lbl_installmentcalculationperiod_c4c"
            };
            lbMonthlyPeriod.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            gPrice.Children.Add(lbMonthlyPeriod, 0, 5);

            STMonth = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 15),
                AutomationId = ""
            };
            gPrice.Children.Add(STMonth, 0, 6);
            #endregion

            BoxView linePeriod = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["LineSeparatorColor"],
                Margin = new Thickness(-20, 5, -20, 0)
            };
            gPrice.Children.Add(linePeriod, 0, 7);

            #region Monthly repayment
            Label lbMonthlyRepayment = new Label
            {
                Text = TranslateText("ifincalculatecarpriceresult_monthlyrepayment_text"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "lbl_installmentcalculationamountpermonth_c4c"
            };
            lbMonthlyRepayment.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            gPrice.Children.Add(lbMonthlyRepayment, 0, 8);

            LbInterestText = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "lbl_installmentcalcutioninterest_c4c"
            };
            LbInterestText.SetBinding(Label.TextProperty, "InterestRateTextInfo");
            LbInterestText.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            StackLayout stInterest = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { LbInterestText }
            };
            gPrice.Children.Add(stInterest, 0, 9);

            Label lbInstallmentPrice = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                AutomationId = "lbl_installmentcalculationamountpermonth_value_c4c"
            };
            lbInstallmentPrice.SetBinding(Label.TextProperty, new Binding("InstallmentPrice", stringFormat: "{0:N0}"));
            lbInstallmentPrice.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Installment");
            StackLayout stInstallment = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { lbInstallmentPrice }
            };
            gPrice.Children.Add(stInstallment, 0, 10);
            #endregion

            CFCalculateLoanPrice.Content = gPrice;
            stContent.Children.Add(CFCalculateLoanPrice);
            #endregion

            #region Remark
            Label lbRemark = new Label
            {
                Margin = new Thickness(20, 0, 20, 10),
                Text = TranslateText("ifincalculate2_remark_text"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(lbRemark, 2);
            Grid.SetColumn(lbRemark, 0);
            lbRemark.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            stContent.Children.Add(lbRemark);
            #endregion

            gContent.Children.Add(stContent);
            ScrollViewPage.Content = gContent;
            gPage.Children.Add(ScrollViewPage, 0, 2);

            Slider sliderHidden = new Slider
            {
                IsVisible = false,
                Maximum = 1000,
                Minimum = 10,
                MaximumTrackColor = Color.Gray,
                MinimumTrackColor = Color.YellowGreen
            };
            gPage.Children.Add(sliderHidden, 0, 3);

            #region Apply button
            ApplyButton = new Button
            {
                Text = TranslateText("ifincalculatecarpriceresult_apply_button"),
                IsEnabled = false,
                AutomationId = "btn_installmentcalculationclickapply_c4c"
            };
            ApplyButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            ApplyButton.Clicked += ApplyButton_Clicked;

            Grid gApply = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            gApply.Children.Add(ApplyButton);
            gPage.Children.Add(gApply, 0, 4);
            #endregion

            Content = gPage;
        }
        #endregion

        #region TranslateText
        private static string TranslateText(string key)
        {
            TranslateExtension translate = new TranslateExtension
            {
                ClassName = "IFinResources",
                Text = key
            };
            // Invokes the markup extension directly with no service provider, resolving the key
            // from IFinResources outside XAML.
            return (string)translate.ProvideValue(null);
        }
        #endregion

        #region LoadImageResource
        private static ImageSource LoadImageResource(string source)
        {
            ImageResourceExtension image = new ImageResourceExtension
            {
                Source = source
            };
            // Like TranslateText, calls the markup extension with no service provider so the
            // embedded image can be loaded outside XAML.
            return (ImageSource)image.ProvideValue(null);
        }
        #endregion
    }
}
