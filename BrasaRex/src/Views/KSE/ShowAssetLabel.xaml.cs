/*
 * A grid defined in XAML that shows a title next to an amount, or a not-available text when there
 * is no amount. A new Value reaches the grid through the bindable property's change callback. That
 * callback sets DisplayValue and IsShowCurrency, and both raise PropertyChanged so the XAML
 * bindings refresh. The constructor sets the same state that a null Value produces.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShowAssetLabel : Grid
	{
        public static readonly BindableProperty TitleProperty =
           BindableProperty.Create("Title", typeof(string), typeof(AssetDetailRow), null, BindingMode.OneWay, null, OnTitleChanged);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// DisplayValue and IsShowCurrency are plain properties computed from Value, not bindable
        /// ones, so their setters raise change notification by hand.
        /// </summary>
        private string _displayValue;
        public string DisplayValue
        {
            get { return _displayValue; }
            set
            {
                _displayValue = value;
                OnPropertyChanged(nameof(DisplayValue));
            }
        }

        private bool _isShowCurrency;
        public bool IsShowCurrency
        {
            get { return _isShowCurrency; }
            set
            {
                _isShowCurrency = value;
                OnPropertyChanged(nameof(IsShowCurrency));
            }
        }

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(decimal?), typeof(AssetDetailRow), null, BindingMode.OneWay, null, OnValueChanged);

        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as ShowAssetLabel).Title = (string)newvalue;
        }

        static void OnValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var label = bindable as ShowAssetLabel;
            label.Value = (decimal?)newvalue;
            // A null amount shows the not-available resource text and hides the currency; a number
            // such as 12.5 goes through ToDisplayAmount and shows the currency.
            if (label.Value == null)
            {
                label.DisplayValue = BrasaRex.Resources.OverviewResources.overview_not_available;
                label.IsShowCurrency = false;
            }
            else
            {
                label.DisplayValue = ((decimal)label.Value).ToDisplayAmount();
                label.IsShowCurrency = true;
            }
        }

        public ShowAssetLabel()
        {
            InitializeComponent();
            // This matches the null branch above, because OnValueChanged does not run for the
            // default null Value.
            DisplayValue = BrasaRex.Resources.OverviewResources.overview_not_available;
            IsShowCurrency = false;
        }
    }
}
