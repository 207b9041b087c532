using System;
using System.Threading.Tasks;
using BrasaRex.Control.Popup;
using BrasaRex.Control.Popup.PopupGenericPopupPage;
using BrasaRex.Enum;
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashCalculateCarPriceResult : ContentPage
    {
        private ScrollView ScrollViewPage;
        private CustomFrame CFCalculateCarPriceInfo;
        private CustomLabel CalculateCarPriceInfo1;
        private CustomLabel CalculateCarPriceInfo2;
        private CustomLabel CalculateCarPriceInfo3;
        private Label CalculateCarPriceAssess;
        private CustomFrame CFCalculateCarPrice;
        private RangeSlider rangeSliderPoint;
        private Slider SliderCarPrice;
        private StackLayout STMonth;
        private Label LbInterestValue;
        private Button ApplyButton;

        public string otherGenericDropDownID = "99";
        public Car4CashCalculateCarPriceResult()
        {
            InitializeComponent();
            this.BackgroundColor = Color.White;
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so this page can be left only through
        /// the confirm popup in btnBack_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void ScrollViewPage_Scrolled(object sender, ScrolledEventArgs e)
        {

        }
        
        /// <summary>
        /// Rounds the slider value to a whole amount before storing it as UpperValue. For example,
        /// 150432.6 becomes 150433.
        /// </summary>
        private void SliderCarPrice_ValueChanged(object sender, ValueChangedEventArgs e)
        {
           
            var value = e.NewValue;

            mainPrice.UpperValue = Math.Round(value);

        }

        /// <summary>
        /// Lowers the amount by one step but never below MinimumValue. For example, with step
        /// 10000, min 50000 and upper 55000, the amount goes to 50000.
        /// </summary>
        private void OnMinusClick(object sender, EventArgs e)
        {
            double minusPrice = (mainPrice.UpperValue - mainPrice.StepPrice);
            if (minusPrice >= mainPrice.MinimumValue)
            {
                mainPrice.UpperValue = minusPrice;
            }
            else
            {
                // This clamps at MinimumValue, while the range slider is bound to
                // MinimumSliderPrice.
                mainPrice.UpperValue = mainPrice.MinimumValue;
            }

        }

        /// <summary>
        /// Raises the amount by one step but never above MaximumSliderPrice. The result is not
        /// snapped to a step multiple.
        /// </summary>
        private void OnPlusClick(object sender, EventArgs e)
        {
            double plusPrice = (mainPrice.UpperValue + mainPrice.StepPrice);
            if (plusPrice <= mainPrice.MaximumSliderPrice)
            {
                mainPrice.UpperValue = plusPrice;
            }
            else
            {
                mainPrice.UpperValue = mainPrice.MaximumSliderPrice;
            }


        }

        /// <summary>
        /// Fetches the interest percent for the slider's lower value, then posts the assessed car's
        /// details and chosen period to get installment options. The monthly page opens only when
        /// both calls return status "200"; any other status shows a single-button popup and the
        /// handler waits until it is dismissed.
        /// </summary>
        private async void ApplyButton_Clicked(object sender, EventArgs e)
        {
            GenericManager gm = new GenericManager();
            // The amount sent is the rounded LowerValue of the hidden range slider, not
            // UpperValue, which the plus/minus buttons and the visible slider change.
            var genericInterestRange = await gm.GenericInterestRange(IntentData.Object.CalculateCarPriceResponse.productID, Math.Round(rangeSliderPoint.LowerValue).ToString(), IntentData.Object.CalculateCarPriceResponse.lendingTypeId);

            if (genericInterestRange.statusCode == "200")
            {
                // The percent is truncated, not rounded, when it is cast to int for the next page,
                // so 7.9 is passed as 7.
                double percent = genericInterestRange.data.percent;

                InterestRangePriceRequest newData = new InterestRangePriceRequest()
                {
                    productID = IntentData.Object.CalculateCarPriceResponse.productID,
                    monthlyPeriod = selectedMonthlyPeriod.ToString(),
                    carYear = IntentData.Object.CalculateCarPriceResponse.carYear,
                    carClassID = IntentData.Object.CalculateCarPriceResponse.carClassID,
                    carMaker = IntentData.Object.CalculateCarPriceResponse.carMaker,
                    carModel = IntentData.Object.CalculateCarPriceResponse.carModel,
                    carSubModel = IntentData.Object.CalculateCarPriceResponse.carSubModel,
                    carPrice = IntentData.Object.CalculateCarPriceResponse.carPrice,
                    lendingTypeId = IntentData.Object.CalculateCarPriceResponse.lendingTypeId,
                };
       
                // HideLoading is reached only when GetInterestRangePrice returns normally, so an
                // exception here leaves the loading indicator showing.
                Loading.ShowLoading();
                DigitalLendingServices digitalLendingServices = new DigitalLendingServices(ConstantsApi.GenericApi);
            // The request body is UTF-8 JSON bytes of the whole request object.
            byte[] requestBody = System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(newData));
                GetInterestRangePriceResponse service = await digitalLendingServices.GetInterestRangePrice<GetInterestRangePriceResponse>(requestBody);

                Loading.HideLoading();

                            if (service.statusCode == "200")
                            {
                                // newData goes to the next page together with the response, so
                                // that page gets the same product, period and car fields that were
                                // priced here.
                                await Navigation.PushAsync(new Car4CashCalculateMonthlyInstallment(service.data, newData,(int)percent));
                            }
                            else
                            {
                                GenericDialogPopup genericDialogPopup = new GenericDialogPopup();

                                // tcs completes when either button closes the popup, so the
                                // awaiting handler does not return while the popup is still open.
                                var tcs = new TaskCompletionSource<bool>();

                                genericDialogPopup.TitleText = Car4CashResources.backbutton;
                                genericDialogPopup.lbmessage = $"{service.statusDesc} {service.data}";
                                genericDialogPopup.ConfirmText = Car4CashResources.Car4Cash_CFModalAlert_OK_text;
                                // Cancel and Confirm share the same OK text and the same action,
                                // so either button just closes the popup.
                                genericDialogPopup.CancelText = Car4CashResources.Car4Cash_CFModalAlert_OK_text;
                                genericDialogPopup.CancelCommand = new Command(async () =>
                                {
                                    await PopupNavigation.Instance.PopAsync();
                                    tcs.TrySetResult(true);
                                });
                                genericDialogPopup.ConfirmCommand = new Command(async () =>
                                {
                                    await PopupNavigation.Instance.PopAsync();
                                    tcs.TrySetResult(true);
                                });
                                await PopupNavigation.PushAsync(genericDialogPopup);

                                await tcs.Task;
                            }

            }
            else
            {
                GenericDialogPopup genericDialogPopup = new GenericDialogPopup();

                var tcs = new TaskCompletionSource<bool>();

                genericDialogPopup.TitleText = Car4CashResources.backbutton;
                // With no data, only the status description is shown, which keeps a trailing space
                // out of the message.
                if(genericInterestRange.data == null)
                {
                    genericDialogPopup.lbmessage = $"{genericInterestRange.statusDesc}";
                }
                else
                {
                    genericDialogPopup.lbmessage = $"{genericInterestRange.statusDesc} {genericInterestRange.data}";
                }

            
                genericDialogPopup.ConfirmText = Car4CashResources.Car4Cash_CFModalAlert_OK_text;
                genericDialogPopup.CancelText = Car4CashResources.Car4Cash_CFModalAlert_OK_text;
                genericDialogPopup.CancelCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    tcs.TrySetResult(true);
                });
                genericDialogPopup.ConfirmCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    tcs.TrySetResult(true);
                });
                await PopupNavigation.PushAsync(genericDialogPopup);

                await tcs.Task;
            }

          

        }

        /// <summary>
        /// Asks before leaving the page. Only Confirm pops the page, and the popup is closed after
        /// that navigation finishes. Cancel only closes the popup.
        /// </summary>
        async void btnBack_Clicked(System.Object sender, EventArgs e)
        {

            GenericDialogPopup genericDialogPopup = new GenericDialogPopup();

            var tcs = new TaskCompletionSource<bool>();

            genericDialogPopup.TitleText = Car4CashResources.backbutton;
            genericDialogPopup.lbmessage = Car4CashResources.Car4Cash_CFModalConfirmBackPage_text;
            genericDialogPopup.ConfirmText = Car4CashResources.Car4Cash_CFModalAlert_OK_text;
            genericDialogPopup.CancelText = Car4CashResources.Car4Cash_CFModalAlert_OK_text;
            genericDialogPopup.CancelCommand = new Command(async () =>
            {
                await PopupNavigation.Instance.PopAsync();
                tcs.TrySetResult(true);
            });
            genericDialogPopup.ConfirmCommand = new Command(async () =>
            {

                await Navigation.PopAsync();
                

                await PopupNavigation.Instance.PopAsync();
                tcs.TrySetResult(true);
            });
            await PopupNavigation.PushAsync(genericDialogPopup);

            await tcs.Task;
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
            SliderCarPrice.ThumbImage = (FileImageSource)ImageResource("BrasaRex.Images.DigitalLending.Car4Cash.sliderknob.png");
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
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = "Car4CashResources", Text = key }).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
        }

        private static Color StaticColor(string key)
        {
            // A missing key throws, and a value that is not a Color fails the cast.
            return (Color)Application.Current.Resources[key];
        }


    }
}
