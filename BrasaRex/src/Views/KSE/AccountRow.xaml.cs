/*
 * Shows one account or insurance group as a Grid row with its available amount and a pie graph
 * that a web view loads from the server. When a value is bound to AvailableValue, its change
 * callback works out the shown text, whether the currency shows and the label margin. BindingGraph
 * builds the graph URL from a pipe-joined token and points the web view at it. WebView_Navigated
 * then sets IsGraphVisible from the load result. Taps and web view navigation are passed on
 * through the Clicked, Navigating and Navigated events.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.DTO;
namespace BrasaRex.Views.KSE
{
    public partial class AccountRow : Grid
    {
        /// <summary>
        /// These backing fields serve plain properties whose setters raise OnPropertyChanged, so
        /// that XAML bindings on this row pick up each new value.
        /// </summary>
        private bool _isLoaded;
        private string _displayAvailableValue;
        private bool _isShowCurrency;
        private bool _isShowNotAvailable;
        private bool _isGraphVisible;

        /// <summary>
        /// Clicked is raised with this row as sender. Navigating and Navigated pass on the web
        /// view's own sender and event args.
        /// </summary>
        public event EventHandler Clicked;
        public event EventHandler Navigating;
        public event EventHandler Navigated;
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;
                OnPropertyChanged("IsLoaded");
            }
        }
        public string DisplayAvailableValue
        {
            get
            {
                return _displayAvailableValue;
            }
            set
            {
                _displayAvailableValue = value;
                OnPropertyChanged("DisplayAvailableValue");
            }
        }
        public bool IsShowCurrency
        {
            get
            {
                return _isShowCurrency;
            }
            set
            {
                _isShowCurrency = value;
                OnPropertyChanged("IsShowCurrency");
            }
        }

        public ImageSource PieGraphImageSource
        {
            get { return (ImageSource)GetValue(PieGraphImageSourceProperty); }
            set { SetValue(PieGraphImageSourceProperty, value); }
        }

        public static readonly BindableProperty PieGraphImageSourceProperty =
            BindableProperty.Create("PieGraphImageSource", typeof(ImageSource), typeof(AccountRow), ImageSource.FromFile(""), BindingMode.TwoWay,
                propertyChanged: OnPieGraphImageSourceChanged);

        public string AccountType
        {
            get { return (string)GetValue(AccountTypeProperty); }

            set { SetValue(AccountTypeProperty, value); }
        }

        public static readonly BindableProperty AccountTypeProperty =
            BindableProperty.Create("AccountType", typeof(string), typeof(AccountRow), "", BindingMode.TwoWay,
                propertyChanged: OnAccountTypeChanged);

        public decimal? AvailableValue
        {
            get { return (decimal?)GetValue(AvailableValueProperty); }
            set { SetValue(AvailableValueProperty, value); }
        }

        public static readonly BindableProperty AvailableValueProperty =
            BindableProperty.Create("AvailableValue", typeof(decimal?), typeof(AccountRow), null, BindingMode.TwoWay,
                propertyChanged: OnAvailableValueChanged);
        public bool IsShowNotAvailable
        {
            get
            {
                return _isShowNotAvailable;
            }
            set
            {
                _isShowNotAvailable = value;
                OnPropertyChanged("IsShowNotAvailable");
            }
        }
        public bool IsGraphVisible
        {
            get
            {
                return _isGraphVisible;
            }
            set
            {
                _isGraphVisible = value;
                OnPropertyChanged("IsGraphVisible");
            }
        }

        public AccountSubGroup AccountSubGroup
        {
            get { return (AccountSubGroup)GetValue(AccountSubGroupProperty); }
            set { SetValue(AccountSubGroupProperty, value); }
        }

        public static readonly BindableProperty AccountSubGroupProperty =
            BindableProperty.Create("Account", typeof(AccountSubGroup), typeof(AccountRow), null, BindingMode.TwoWay, propertyChanged: OnAccountSubGroupChanged);

        public InsuranceSubGroup InsuranceSubGroup
        {
            get { return (InsuranceSubGroup)GetValue(InsuranceSubGroupProperty); }
            set { SetValue(InsuranceSubGroupProperty, value); }
        }
        public static readonly BindableProperty InsuranceSubGroupProperty =
            BindableProperty.Create("Insurance", typeof(InsuranceSubGroup), typeof(AccountRow), null, BindingMode.TwoWay, propertyChanged: OnInsuranceSubGroupChanged);
        /// <summary>
        /// Like the other change callbacks here, it writes the new value back to a property that
        /// already holds it.
        /// </summary>
        private static void OnAccountSubGroupChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as AccountRow).AccountSubGroup = (AccountSubGroup)newvalue;
        }
        private static void OnInsuranceSubGroupChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            AccountRow a = bindable as AccountRow;
            // The automation ids are built from the value held before the assignment below.
            // When InsuranceSubGroup is null the group name is left out of these ids.
            var insType = a.InsuranceSubGroup?.DisplayInsuGroup;
            a.Title.AutomationId = "lbl_" + a.InsuranceSubGroup?.DisplayInsuGroup + "InsureKSEPort_insurer";
            a.WebView.AutomationId = "img_" + a.InsuranceSubGroup?.DisplayInsuGroup + "InsurePieKSEPort_insurer";
            a.AvailableLabel.AutomationId = "lbl_amt" + a.InsuranceSubGroup?.DisplayInsuGroup + "InsureKSEPort_insurer";
            a.InsuranceSubGroup = (InsuranceSubGroup)newvalue;
        }
        private static void OnAccountTypeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as AccountRow).AccountType = (string)newvalue;
        }

        /// <summary>
        /// Null shows the not-available text with no currency and a right margin of 15. A value is
        /// formatted with ToDisplayAmount, shows the currency and uses a margin of 5.
        /// </summary>
        private static void OnAvailableValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

            AccountRow ar = bindable as AccountRow;
            ar.AvailableValue = (decimal?)newvalue;
            if (!ar.AvailableValue.HasValue)
            {
                ar.DisplayAvailableValue = OverviewResources.overview_not_available;
                ar.IsShowCurrency = false;
                ar.AvailableLabel.Margin = new Thickness(0, 0, 15, 0);

            }
            else
            {
                ar.DisplayAvailableValue = ar.AvailableValue.ToDisplayAmount();
                ar.IsShowCurrency = true;
                ar.AvailableLabel.Margin = new Thickness(0, 0, 5, 0);

            }

            // If the shown text equals the not-available text, whichever branch produced it, the
            // wider margin of 15 is set again.
            if (ar.DisplayAvailableValue == OverviewResources.overview_not_available)
            {
                ar.AvailableLabel.Margin = new Thickness(0, 0, 15, 0);
            }


        }
        private static void OnPieGraphImageSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as AccountRow).PieGraphImageSource = (ImageSource)newvalue;
        }


        /// <summary>
        /// IsLoaded is set before InitializeComponent because it only touches a field.
        /// AvailableLabel is set up by InitializeComponent, so the lines after it must stay in that
        /// order.
        /// </summary>
        public AccountRow()
        {
            IsLoaded = false;

            InitializeComponent();
            // The start state matches the null branch of OnAvailableValueChanged until a value is
            // bound.
            DisplayAvailableValue = OverviewResources.overview_not_available;
            IsShowCurrency = false;
            AvailableLabel.Margin = new Thickness(0, 0, 15, 0);
            IsGraphVisible = false;
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Clicked?.Invoke(this, e);
        }

        /// <summary>
        /// Data is read up to index 5, so it needs at least six entries, even for insurance graphs.
        /// A null entry is sent as 0.
        /// </summary>
        public void BindingGraph(bool isAsset, decimal?[] Data, AccountType? ShowType = null, bool IsGraphEnable = true,bool IsInsurance = false, string insuranceType = null)
        {

            // In sim mode the web view is hidden and nothing is loaded, so IsLoaded stays false.
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }


            // Hiding the web view here does not stop the code below from setting its Source and
            // IsLoaded.
            if (!IsGraphEnable)
            {
                WebView.IsVisible = false;
            }

            string typeQs = ShowType.GetHashCode().ToString();
            // Android sizes the graph from ScreenWidthPixels and other platforms from ScreenWidth.
            // The result is applied as WidthRequest after the Source is set.
            double graphWidth = Device.RuntimePlatform == "Android" ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            // For example, isAsset true, Data {1, null, 3, 4, 5, 6} and ShowType null give the
            // token "?token=True|1|0|3|4|5|6|0". A null nullable has a hash code of 0, and
            // otherwise the enum value's hash code is sent.
            string url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath +
                            ServerResources.ServiceKSESubGraph + SendQueryString(isAsset,
                                                                                 Data[0] ?? 0,
                                                                                 Data[1] ?? 0,
                                                                                 Data[2] ?? 0,
                                                                                 Data[3] ?? 0,
                                                                                 Data[4] ?? 0,
                                                                                 Data[5] ?? 0,
                                                                                 ShowType.GetHashCode()
                                                                                 );

            // For insurance the URL built above is replaced whole. Its token is the insurance type
            // followed by only the first three data values, such as "?token=X|1|0|3".
            if (IsInsurance)
            {
                var insType = insuranceType;
                var insQs = "?token=" + insType + "|" + (Data[0] ?? 0).ToString() + "|" + (Data[1] ?? 0).ToString() + "|" + (Data[2] ?? 0).ToString();
                url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath +
                            ServerResources.InsuranceSubGraph + insQs;
            }

            WebView.Source = new Uri(url);
            IsLoaded = true;
            WebView.WidthRequest = graphWidth;
        }
        /// <summary>
        /// Each argument's ToString result is joined with "|". Decimals are formatted in the
        /// current culture, so a fractional value can carry a comma on some devices.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            //"?token=" + "AC1|2|3|4|5|6"
            string[] strParms = parms.Select(o => o.ToString()).ToArray();
            string p = string.Join("|", strParms);
            return "?token=" + p;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            Navigating?.Invoke(sender, e);
        }

        /// <summary>
        /// Navigated is raised before visibility changes, so handlers still see the old
        /// IsGraphVisible. On any result other than Success the web view is hidden. Success sets
        /// IsGraphVisible but does not show the web view again if it was hidden earlier.
        /// </summary>
        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            Navigated?.Invoke(sender, e);
            if (e.Result != WebNavigationResult.Success)
            {
                WebView.IsVisible = false;
                IsGraphVisible = false;
            }
            else{

                IsGraphVisible = true;

            }
        }
    }
}
