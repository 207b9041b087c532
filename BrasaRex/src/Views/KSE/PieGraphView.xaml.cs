/*
 * A Xamarin.Forms layout that hosts a WebView showing a pie chart the server renders for assets,
 * liabilities or insurance. BindingGraph builds a URL from the connection's server address, a
 * service path and a pipe-joined token query string, then loads it into the WebView. The WebView
 * stays hidden until WebView_Navigated sees a successful load with the chart enabled. IsAsset
 * switches the heading texts, and the Navigating and Navigated events pass WebView navigation on
 * to the host.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Methods;
using BrasaRex.DTO;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PieGraphView : AbsoluteLayout
    {
        #region Self Handle Variable

        private string _typeText;
        private bool _isLoaded;
        private string _totalText;
        /// <summary>
        /// Stored by BindingGraph and read in WebView_Navigated, because the page finishes loading
        /// later.
        /// </summary>
        private bool _isGraphEnable = true;

        public event EventHandler Navigating;
        public event EventHandler Navigated;
        #endregion

        #region Property INotify

        public string TypeText { get => _typeText; set { _typeText = value; OnPropertyChanged(nameof(TypeText)); } }
        public bool IsLoaded { get => _isLoaded; set { _isLoaded = value; OnPropertyChanged(nameof(IsLoaded)); } }
        public string TotalText { get => _totalText; set { _totalText = value; OnPropertyChanged(nameof(TotalText)); } }

        public decimal? SumValue
        {
            get { return (decimal?)GetValue(SumValueProperty); }
            set { SetValue(SumValueProperty, value); }
        }

        public bool IsAsset
        {
            get { return (bool)GetValue(IsAssetProperty); }
            set { SetValue(IsAssetProperty, value); }
        }

        #endregion


        #region Bindable Property

        public static readonly BindableProperty IsAssetProperty =
            BindableProperty.Create(propertyName: "IsAsset",
                                    returnType: typeof(bool),
                                    declaringType: typeof(PieGraphView),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    validateValue: null,
                                    propertyChanged: OnIsAssetChanged);

        public static readonly BindableProperty SumValueProperty =
            BindableProperty.Create(propertyName: "SumValue",
                                    returnType: typeof(decimal?),
                                    declaringType: typeof(PieGraphView),
                                    defaultValue: 0.0m,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    validateValue: null,
                                    propertyChanged: OnSumValueChanged);

        private static void OnSumValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var Current = bindable as PieGraphView;
            Current.SumValue = (decimal?)newvalue;
        }

        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var Current = bindable as PieGraphView;
            Current.IsAsset = (bool)newvalue;
            // True gives the asset texts and false the liability texts, replacing whatever the
            // constructor set.
            if (Current.IsAsset)
            {
                Current.TypeText = "Assets"; Current.TotalText = "Total Assets";
            }
            else
            {
                Current.TypeText = "Liabilities"; Current.TotalText = "Total Liabilities";
            }
        }
        #endregion

        public PieGraphView()
        {
            InitializeComponent();
            // These match IsAsset's default of true, since a default value does not raise the
            // propertyChanged callback.
            TypeText = "Assets";
            TotalText = "Total Assets";
            IsLoaded = false;
            // Hidden until WebView_Navigated reports a successful load, so a blank or failed page
            // is never shown.
            WebView.IsVisible = false;
        }

        /// <summary>
        /// Unless in "sim" mode, Data needs at least five entries, because the default URL reads
        /// Data[0] to Data[4] even when IsInsurance is set. Null entries become 0, and a null
        /// ShowType hashes to 0.
        /// </summary>
        public void BindingGraph(bool isAsset, decimal?[] Data, AccountType? ShowType = null, bool IsGraphEnable = true, bool IsInsurance = false)
        {
            // Returns before any state changes, so IsLoaded and _isGraphEnable keep their earlier
            // values.
            if (PrinoMex.Current.Mode == "sim"){WebView.IsVisible = false;return;}

            // Android uses the pixel width and other platforms ScreenWidth. Either value becomes
            // the WebView's WidthRequest below.
            double middleScreenWidth = Device.RuntimePlatform == Device.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            // For example, isAsset true, Data {100, null, 50, 0, 0} and a null ShowType give the
            // query "?token=True|100|0|50|0|0|0".
            var url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceKSEMainGraph + SendQueryString(isAsset, Data[0] ?? 0, Data[1] ?? 0, Data[2] ?? 0, Data[3] ?? 0, Data[4] ?? 0, ShowType.GetHashCode());

            // Insurance replaces the whole URL with a different service, and its token holds only
            // the first three values.
            if (IsInsurance)
            {
                var Token = "?token=" + (Data[0] ?? 0) + "|" + (Data[1] ?? 0) + "|" + (Data[2] ?? 0);
                url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceMainGraph + Token;
            }


            _isGraphEnable = IsGraphEnable;
            WebView.Source = new Uri(url);
            IsLoaded = true;

            WebView.WidthRequest = middleScreenWidth;


            // Hides at once. WebView_Navigated also keeps the chart hidden after the load, because
            // it checks the same flag.
            if (!IsGraphEnable)
            {
                WebView.IsVisible = false;
            }
        }

        private string SendQueryString(params object[] parms)
        {
            // No nulls arrive here, since BindingGraph turns null amounts into 0 and passes
            // ShowType as an int hash.
            var parameters = parms.Select(o => o.ToString()).ToArray();
            var x = string.Join("|", parameters);

            return $"?token={x}";
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Forwards the WebView as sender, not this view.
            this.Navigating?.Invoke(sender, e);
        }

        /// <summary>
        /// The outer Navigated handlers run first. After that, the chart shows only when loading
        /// succeeded and the chart is enabled, and is hidden otherwise.
        /// </summary>
        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            this.Navigated?.Invoke(sender, e);
            if (e.Result == WebNavigationResult.Success && _isGraphEnable)
            {
                WebView.IsVisible = true;
            }
            else
            {
                WebView.IsVisible = false;
            }
        }
    }
}
