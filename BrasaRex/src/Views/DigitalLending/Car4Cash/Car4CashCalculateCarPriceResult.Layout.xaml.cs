/*
 * Builds the calculation result page entirely in code, without XAML. The layout is a grid with a
 * back bar, a title, a scrolling area that takes the remaining height, and a disabled apply
 * button. The scrolling area holds a car details frame and a loan frame. Amounts, limits and the
 * installment are shown through bindings to properties such as UpperValue, AssessPrice and
 * InstallmentPrice on the binding context.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Control.Popup;
using BrasaRex.Control.Popup.PopupGenericPopupPage;
using BrasaRex.Services;
using BrasaRex.Services.Car4Cash;
using BrasaRex.Services.GenericAuthData;
using BrasaRex.Services.GenericMaster;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.RangeSlider.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashCalculateCarPriceResult : ContentPage
    {
        private ScrollView ScrollViewPage;
        private CustomFrame CFCalculateCarPriceInfo;
        private CustomLabel CalculateCarPriceInfo1;
        private CustomLabel CalculateCarPriceInfo2;
        private CustomLabel CalculateCarPriceInfo3;
        private Label CalculateCarPriceAssess;
        private CustomFrame CFCalculateCarPrice;
        /// <summary>
        /// Hidden, but bound to the same UpperValue as the visible slider, so both track a single
        /// value.
        /// </summary>
        private RangeSlider rangeSliderPoint;
        private Slider SliderCarPrice;
        /// <summary>
        /// Created empty; nothing in this layout adds period options to it.
        /// </summary>
        private StackLayout STMonth;
        private Label LbInterestValue;
        private Button ApplyButton;

        public string otherGenericDropDownID = "99";
        public Car4CashCalculateCarPriceResult()
        {
            InitializeComponent();
            this.BackgroundColor = Color.White;
        }

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var backNavigationBar = new SyrorelBackNavigationBar
            {
                Text = Translate("backbutton")
            };
            backNavigationBar.Clicked += btnBack_Clicked;

            var headTitle = new Label
            {
                Text = Translate("car4cashcalculatecarpriceresult_headtitle"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, -5, 0, 0),
                AutomationId = "lbl_installmentcalculation_c4c"
            };
            headTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");

            // Car details
            CalculateCarPriceInfo1 = new CustomLabel
            {
                IsEllipsize = true,
                AutomationId = "lbl_installmentcalculationdetail_brand_c4c"
            };
            CalculateCarPriceInfo1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            CalculateCarPriceInfo2 = new CustomLabel
            {
                IsEllipsize = true,
                AutomationId = "lbl_installmentcalculationdetail_year_c4c"
            };
            CalculateCarPriceInfo2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            CalculateCarPriceInfo3 = new CustomLabel
            {
                IsVisible = false,
                IsEllipsize = true,
                AutomationId = "lbl_installmentcalculationdetail_submodel_c4c"
            };
            CalculateCarPriceInfo3.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            CalculateCarPriceAssess = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                AutomationId = "lbl_installmentcalculationdetali_assessprice_c4c"
            };
            CalculateCarPriceAssess.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            CFCalculateCarPriceInfo = new CustomFrame
            {
                OutlineWidth = 1,
                HasShadow = false,
                BackgroundColor = StaticColor("LineSeparatorColor"),
                Margin = new Thickness(15, 20, 15, 0),
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        CalculateCarPriceInfo1,
                        CalculateCarPriceInfo2,
                        CalculateCarPriceInfo3,
                        CalculateCarPriceAssess
                    }
                }
            };
            CFCalculateCarPriceInfo.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);

            // Loan amount
            var limitPriceLabel = new Label
            {
                Text = Translate("car4cashcalculatecarpriceresult_limitprice_text"),
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "lbl_installmentcalculationamountlimit_c4c"
            };
            limitPriceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            var minusTap = new TapGestureRecognizer
            {
                AutomationId = "btn_installmentcalculationamountminus_c4c"
            };
            minusTap.Tapped += OnMinusClick;
            var minusImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.DigitalLending.Car4Cash.Minus.png"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            minusImage.GestureRecognizers.Add(minusTap);

            var upperValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0)
            };
            upperValueLabel.SetBinding(Label.TextProperty, new Binding("UpperValue", stringFormat: "{0:N0}"));
            upperValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");

            var plusTap = new TapGestureRecognizer
            {
                AutomationId = "btn_installmentcalculationamountplus_c4c"
            };
            plusTap.Tapped += OnPlusClick;
            var plusImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.DigitalLending.Car4Cash.Plus.png"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                WidthRequest = 30
            };
            plusImage.GestureRecognizers.Add(plusTap);

            var amountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    minusImage,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children = { upperValueLabel }
                    },
                    plusImage
                }
            };

            rangeSliderPoint = new RangeSlider
            {
                IsVisible = false,
                Margin = new Thickness(-15, 5, -15, 0),
                MinThumbHidden = true
            };
            rangeSliderPoint.SetBinding(RangeSlider.StepValueProperty, new Binding("StepPrice"));
            rangeSliderPoint.SetBinding(RangeSlider.MaximumValueProperty, new Binding("MaximumSliderPrice"));
            rangeSliderPoint.SetBinding(RangeSlider.MinimumValueProperty, new Binding("MinimumSliderPrice"));
            rangeSliderPoint.SetBinding(RangeSlider.UpperValueProperty, new Binding("UpperValue"));

            SliderCarPrice = new Slider
            {
                Margin = new Thickness(-15, 10, -15, 5),
                ScaleY = 1
            };
            SliderCarPrice.SetBinding(Slider.ValueProperty, new Binding("UpperValue"));
            SliderCarPrice.SetDynamicResource(Slider.MinimumTrackColorProperty, "SunflowerYellowTwoColor");
            SliderCarPrice.SetDynamicResource(Slider.MaximumTrackColorProperty, "LightGrayColor");
            SliderCarPrice.SetDynamicResource(Slider.ThumbColorProperty, "WhiteColor");
            SliderCarPrice.ThumbImageSource = ImageResource("BrasaRex.Images.DigitalLending.Car4Cash.sliderknob.png");
            SliderCarPrice.ValueChanged += SliderCarPrice_ValueChanged;

            var minimumValueLabel = new Label
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                AutomationId = "lbl_installmentcalculationminamount_c4c"
            };
            minimumValueLabel.SetBinding(Label.TextProperty, new Binding("MinimumValue", stringFormat: "{0:N0}"));
            minimumValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

            var assessPriceLabel = new Label
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = "lbl_installmentcalculationmaxamount_c4c"
            };
            assessPriceLabel.SetBinding(Label.TextProperty, new Binding("AssessPrice", stringFormat: "{0:N0}"));
            assessPriceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

            var rangeLabelsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { minimumValueLabel, assessPriceLabel }
            };

            // Monthly period
            var monthlyPeriodLabel = new Label
            {
                Text = Translate("car4cashcalculatecarpriceresult_monthlyperiod_text"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "lbl_installmentcalculationperiod_c4c"
            };
            monthlyPeriodLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            STMonth = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 15),
                AutomationId = ""
            };

            // Monthly repayment
            var monthlyRepaymentLabel = new Label
            {
                Text = Translate("car4cashcalculatecarpriceresult_monthlyrepayment_text"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 20, 0, 0),
                AutomationId = "lbl_installmentcalculationamountpermonth_c4c"
            };
            monthlyRepaymentLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            LbInterestValue = new Label
            {
                IsVisible = false,
                AutomationId = "lbl_installmentcalcutioninterest_c4c"
            };
            LbInterestValue.SetBinding(Label.TextProperty, new Binding("InterestText"));
            LbInterestValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            var installmentPriceLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                AutomationId = "lbl_installmentcalculationamountpermonth_value_c4c"
            };
            installmentPriceLabel.SetBinding(Label.TextProperty, new Binding("InstallmentPrice", stringFormat: "{0:N0}"));
            installmentPriceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Installment");

            CFCalculateCarPrice = new CustomFrame
            {
                OutlineWidth = 1,
                HasShadow = false,
                OutlineColor = StaticColor("LineSeparatorColor"),
                Margin = new Thickness(15, 0, 15, 10),
                Content = new StackLayout
                {
                    Children =
                    {
                        limitPriceLabel,
                        amountLayout,
                        rangeSliderPoint,
                        SliderCarPrice,
                        rangeLabelsLayout,
                        new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = StaticColor("LineSeparatorColor"),
                            Margin = new Thickness(-20, 5, -20, 0)
                        },
                        monthlyPeriodLabel,
                        STMonth,
                        new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = StaticColor("LineSeparatorColor"),
                            Margin = new Thickness(-20, 5, -20, 0)
                        },
                        monthlyRepaymentLabel,
                        LbInterestValue,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { installmentPriceLabel }
                        }
                    }
                }
            };
            CFCalculateCarPrice.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);

            var remarkLabel = new Label
            {
                Text = Translate("car4cashcalculationdetailspage_remark"),
                Margin = new Thickness(20, 10, 20, 30)
            };
            remarkLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            ScrollViewPage = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        CFCalculateCarPriceInfo,
                        CFCalculateCarPrice,
                        remarkLabel
                    }
                }
            };
            ScrollViewPage.Scrolled += ScrollViewPage_Scrolled;

            ApplyButton = new Button
            {
                Text = Translate("car4cashcalculatecarpriceresult_apply_button"),
                IsEnabled = false,
                AutomationId = "btn_installmentcalculationclickapply_c4c"
            };
            ApplyButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            ApplyButton.Clicked += ApplyButton_Clicked;

            var buttonGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } }
            };
            buttonGrid.Children.Add(ApplyButton);

            var mainGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } }
            };
            mainGrid.Children.Add(backNavigationBar, 0, 0);
            mainGrid.Children.Add(headTitle, 0, 1);
            mainGrid.Children.Add(ScrollViewPage, 0, 2);
            mainGrid.Children.Add(buttonGrid, 0, 3);

            Content = mainGrid;
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider, so the extension must not need
            // one.
            return (string)new TranslateExtension { ClassName = "Car4CashResources", Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Like Translate, calls ProvideValue with no service provider.
        /// </summary>
        private static ImageSource ImageResource(string source)
        {
            return (ImageSource)new ImageResourceExtension { Source = source }.ProvideValue(null);
        }

        private static Color StaticColor(string key)
        {
            // A missing key throws, and a value that is not a Color fails the cast.
            return (Color)Application.Current.Resources[key];
        }


    }
}
