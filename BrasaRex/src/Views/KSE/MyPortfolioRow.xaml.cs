/*
 * A portfolio row shows an account balance and a small chart loaded into a web view. Setting
 * AvailBal formats the balance, or falls back to the not-available text, and decides whether the
 * currency and the chart are shown. BindingGraph is called separately with six amounts. It builds
 * a service URL that carries them as a pipe-joined token and points the web view at it. It then
 * reads the balance text already set, so a row whose balance is still not available keeps its
 * chart hidden. Taps on the row are re-raised as Clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPortfolioRow : Grid
    {

        /// <summary>
        /// Backing field for the balance text. The setter raises a change notification so bindings
        /// on the row pick up the new text.
        /// </summary>
        private string _displayAccountBalance;
        public string DisplayAccountBalance
        {
            get => _displayAccountBalance;
            set
            {
                _displayAccountBalance = value;
                OnPropertyChanged(nameof(DisplayAccountBalance));
            }
        }

        private bool _isCurrencyVisible;
        public bool IsCurrencyVisible
        {
            get => _isCurrencyVisible;
            set
            {
                _isCurrencyVisible = value;
                OnPropertyChanged(nameof(IsCurrencyVisible));
            }
        }

        public static readonly BindableProperty AccountTypeProperty = BindableProperty.Create(propertyName: "AccountType",
                    returnType: typeof(string),
                    declaringType: typeof(MyPortfolioRow),
                    defaultValue: "",
                    defaultBindingMode: BindingMode.OneWay,
                    propertyChanged: OnAccountTypeChanged);
        public string AccountType
        {
            get => (string)GetValue(AccountTypeProperty);
            set => SetValue(AccountTypeProperty, value);
        }


        /// <summary>
        /// Null is the default and means "no balance". The change callback turns it into the
        /// not-available text.
        /// </summary>
        public static readonly BindableProperty AvailBalProperty = BindableProperty.Create(propertyName: "AvailBal",
                    returnType: typeof(decimal?),
                    declaringType: typeof(MyPortfolioRow),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.OneWay,
                    propertyChanged: OnAvailBalChanged);

        public decimal? AvailBal
        {
            get => (decimal?)GetValue(AvailBalProperty);
            set => SetValue(AvailBalProperty, value);
        }

        public static readonly BindableProperty IsAssetProperty = BindableProperty.Create(propertyName: "IsAsset",
                            returnType: typeof(bool),
                            declaringType: typeof(MyPortfolioRow),
                            defaultValue: false,
                            defaultBindingMode: BindingMode.OneWay,
                            propertyChanged: OnIsAssetChanged);

        public bool IsAsset
        {
            get => (bool)GetValue(IsAssetProperty);
            set => SetValue(IsAssetProperty, value);
        }

        public static readonly BindableProperty IsShowNotAvailableProperty = BindableProperty.Create(propertyName: "IsShowNotAvailable",
                                    returnType: typeof(bool),
                                    declaringType: typeof(MyPortfolioRow),
                                    defaultValue: false,
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: OnIsShowNotAvailableChanged);

        public bool IsShowNotAvailable
        {
            get => (bool)GetValue(IsShowNotAvailableProperty);
            set => SetValue(IsShowNotAvailableProperty, value);
        }

        private static void OnAccountTypeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MyPortfolioRow)bindable).AccountType = (string)newvalue;
        }

        /// <summary>
        /// Example: 1234.5 becomes the ToDisplayAmount text, the currency is shown and the right
        /// margin is 5. Null gives the not-available text, no currency and the same right margin of
        /// 15 the constructor uses.
        /// </summary>
        private static void OnAvailBalChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var myrow = (MyPortfolioRow)bindable;
            myrow.AvailBal = (decimal?)newvalue;
            if (myrow.AvailBal.HasValue)
            {
                myrow.DisplayAccountBalance = myrow.AvailBal.GetValueOrDefault().ToDisplayAmount();
                myrow.IsCurrencyVisible = true;
                myrow.BalanceLabel.Margin = new Thickness(0, 0, 5, 0);
            }
            else
            {
                myrow.DisplayAccountBalance = OverviewResources.overview_not_available;
                myrow.IsCurrencyVisible = false;
                myrow.BalanceLabel.Margin = new Thickness(0, 0, 15, 0);
            }

            // This second check decides the final visibility. Both the not-available text and a
            // formatted value of exactly "0.00" hide the currency and the chart, even though the
            // branch above made the currency visible for "0.00".
            if (myrow.DisplayAccountBalance == OverviewResources.overview_not_available || myrow.DisplayAccountBalance == "0.00")
            {
                myrow.IsCurrencyVisible = false;
                myrow.WebView.IsVisible = false;
                return;
            }

            myrow.IsCurrencyVisible = true;
            myrow.WebView.IsVisible = true;

        }

        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MyPortfolioRow)bindable).IsAsset = (bool)newvalue;
        }

        private static void OnIsShowNotAvailableChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MyPortfolioRow)bindable).IsShowNotAvailable = (bool)newvalue;
        }

        /// <summary>
        /// The row starts in the not-available state until AvailBal is set.
        /// </summary>
        public MyPortfolioRow()
        {
            InitializeComponent();

            BalanceLabel.Margin = new Thickness(0, 0, 15, 0);
            DisplayAccountBalance = OverviewResources.overview_not_available;
            IsCurrencyVisible = false;
            WebView.IsVisible = false;

            // Automation ids for the balance label and chart are assigned only when AccountType
            // equals the insurances resource text at construction time.
            if (AccountType == KSEResources.kse_insurances)
            {
                BalanceLabel.AutomationId = "lbl_SumInsurerKSEMyacc_insurer";
                WebView.AutomationId = "img_MiniPieKSEMyacc_insurer";
            }
        }


        public event EventHandler Clicked;
        /// <summary>
        /// Re-raises the tap with the row itself as sender.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) => Clicked?.Invoke(this, e);

        /// <summary>
        /// Data must hold at least six entries, indexes 0 to 5, and each null entry becomes 0.
        /// </summary>
        public void BindingGraph(bool isAsset, decimal?[] Data, AccountType? ShowType = null
                                                , bool IsGraphEnable = true, bool IsInsurance = false)
        {
            // On Android the pixel width is used, and on other platforms the ScreenWidth value.
            double width = Device.RuntimePlatform == Device.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            // In "sim" mode only the chart is hidden, and the currency visibility is left
            // unchanged.
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }

            if (!IsGraphEnable)
            {
                WebView.IsVisible = false;
                IsCurrencyVisible = false;
            }
            else
            {
                WebView.IsVisible = true;
                IsCurrencyVisible = true;
            }

            // Example: isAsset true, Data {1, 2, null, 4, 5, 6} and a null ShowType give
            // "?token=True|1|2|0|4|5|6|0". A null nullable hashes to 0, and the decimals are
            // written with the current culture.
            var url = $"{PrinoMex.Current.Connection.ServerUrl}" +
                $"{PrinoMex.Current.Connection.ServicePath}" +
                $"{ServerResources.ServiceKSEOverviewGraph}" +
                $"{SendQueryString(isAsset, Data[0] ?? 0, Data[1] ?? 0, Data[2] ?? 0, Data[3] ?? 0, Data[4] ?? 0, Data[5] ?? 0, ShowType.GetHashCode())}";

            // Insurance rows swap to a different graph service. Their token carries only the first
            // three amounts and drops isAsset and ShowType.
            if (IsInsurance)
            {
                var token = $"?token={Data[0]??0}|{Data[1]??0}|{Data[2]??0}";
                url = $"{PrinoMex.Current.Connection.ServerUrl}" +
                        $"{PrinoMex.Current.Connection.ServicePath}" +
                        $"{ServerResources.InsuranceOverviewGraph}" +
                        $"{token}";
            }

            WebView.Source = new Uri(url);
            WebView.WidthRequest = width;

            // This runs after the source is set. A row whose balance was never set, or was null,
            // ends with its chart hidden even when IsGraphEnable is true.
            if (DisplayAccountBalance == OverviewResources.overview_not_available)
            {
                IsCurrencyVisible = false;
                WebView.IsVisible = false;
            }
        }

        /// <summary>
        /// Every argument must be non-null, because each one is converted with ToString.
        /// BindingGraph passes values already defaulted from null.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            string[] strArray = parms.Select(o => o.ToString()).ToArray();
            string str = string.Join("|", strArray);
            return $"?token={str}";
        }
    }
}
