/*
 * A portfolio header view whose bindable properties (opacity, an optional amount and three
 * category flags) are set by the page that hosts it, while the plain Text and Header properties
 * feed its own XAML through change notifications. Turning a flag on makes its change callback put
 * the matching localized "total" label into Text. UpdateUILanguage re-reads the localized strings,
 * both once at construction and each time a "setting-change-language" message arrives through
 * MessagingCenter, so the labels follow a language switch.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioDetailHeader : AbsoluteLayout
    {
        /// <summary>
        /// Bindable opacity value, two-way by default and starting at 1.0.
        /// </summary>
        public double TopOpacity
        {
            get { return (double)GetValue(TopOpacityProperty); }
            set { SetValue(TopOpacityProperty, value); }
        }

        public static readonly BindableProperty TopOpacityProperty = BindableProperty.Create(
            propertyName: nameof(TopOpacity),
            returnType: typeof(double),
            declaringType: typeof(PortfolioDetailHeader),
            defaultValue: 1.0,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: (bindable, value) => true,
            propertyChanged: OnTopOpacityChanged);

        /// <summary>
        /// Writes the new value back into the property; because it already equals the stored value,
        /// SetValue sees no change and the callback does not run again.
        /// </summary>
        private static void OnTopOpacityChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as PortfolioDetailHeader).TopOpacity = (double)newvalue;
        }

        /// <summary>
        /// Nullable amount for the header, null until a binding or caller supplies one.
        /// </summary>
        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            propertyName: nameof(Value),
            returnType: typeof(decimal?),
            declaringType: typeof(PortfolioDetailHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: (bindable, value) => true,
            propertyChanged: OnValueChanged);

        private static void OnValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as PortfolioDetailHeader).Value = (decimal?)newvalue;
        }

        public bool IsAsset
        {
            get { return (bool)GetValue(IsAssetProperty); }
            set { SetValue(IsAssetProperty, value); }
        }

        public static readonly BindableProperty IsAssetProperty = BindableProperty.Create(
            propertyName: nameof(IsAsset),
            returnType: typeof(bool),
            declaringType: typeof(PortfolioDetailHeader),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: (bindable, value) => true,
            propertyChanged: OnIsAssetChanged);

        /// <summary>
        /// Only a change to true updates Text; setting IsAsset back to false leaves the previous
        /// label in place.
        /// </summary>
        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var popup = (bindable as PortfolioDetailHeader);
            popup.IsAsset = (bool)newvalue;
            if (popup.IsAsset)
            {
                popup.Text = BrasaRex.Resources.KSEResources.kse_total_asset;
            }
        }

        public bool IsLiability
        {
            get { return (bool)GetValue(IsLiabilityProperty); }
            set { SetValue(IsLiabilityProperty, value); }
        }

        public static readonly BindableProperty IsLiabilityProperty = BindableProperty.Create(
            propertyName: nameof(IsLiability),
            returnType: typeof(bool),
            declaringType: typeof(PortfolioDetailHeader),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: (bindable, value) => true,
            propertyChanged: OnIsLiabilityChanged);

        /// <summary>
        /// With several flags turned on, Text shows the label of whichever flag was set last, not
        /// the order UpdateUILanguage uses.
        /// </summary>
        private static void OnIsLiabilityChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var popup = (bindable as PortfolioDetailHeader);
            popup.IsLiability = (bool)newvalue;
            if (popup.IsLiability)
            {
                popup.Text = BrasaRex.Resources.KSEResources.kse_total_liabilities;
            }
        }

        public bool IsInsurance
        {
            get { return (bool)GetValue(IsInsuranceProperty); }
            set { SetValue(IsInsuranceProperty, value); }
        }

        public static readonly BindableProperty IsInsuranceProperty = BindableProperty.Create(
            propertyName: nameof(IsInsurance),
            returnType: typeof(bool),
            declaringType: typeof(PortfolioDetailHeader),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: (bindable, value) => true,
            propertyChanged: OnIsInsuranceChanged);

        private static void OnIsInsuranceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var popup = (bindable as PortfolioDetailHeader);
            popup.IsInsurance = (bool)newvalue;
            if (popup.IsInsurance)
            {
                popup.Text = BrasaRex.Resources.KSEResources.kse_total_insurance;
            }
        }

        /// <summary>
        /// Plain CLR property rather than a BindableProperty; OnPropertyChanged is what lets XAML
        /// bindings against this view pick up new values.
        /// </summary>
        private string _text;
        public string Text
        {
            set
            {
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
            get => _text;
        }

        /// <summary>
        /// Backing field for the header title, refreshed by UpdateUILanguage.
        /// </summary>
        string _header;
        public string Header
        {
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
            get => _header;
        }

        public PortfolioDetailHeader()
        {
            // Set before InitializeComponent so the bound label already has text when the XAML
            // loads; with no flag set it keeps this liabilities label.
            Text = BrasaRex.Resources.KSEResources.kse_total_liabilities;
            InitializeComponent();

            //Đa ngôn ngữ
            MessagingCenter.Subscribe<Object>(this, "setting-change-language", (page) => {
                UpdateUILanguage();
            });
            // At construction the flags are normally still false, so this call sets Header and
            // leaves Text as set above.
            UpdateUILanguage();
        }

        /// <summary>
        /// Picks Text in a fixed order, asset before liability before insurance; for example, with
        /// IsAsset and IsInsurance both true it uses the asset label. With no flag set, Text keeps
        /// whatever it held before.
        /// </summary>
        private void UpdateUILanguage()
        {
            Header = BrasaRex.Resources.KSEResources.kse_my_porfolio;
            if (IsAsset)
            {
                Text = BrasaRex.Resources.KSEResources.kse_total_asset;
            }
            else if (IsLiability)
            {
                Text = BrasaRex.Resources.KSEResources.kse_total_liabilities;
            }
            else if (IsInsurance)
            {
                Text = BrasaRex.Resources.KSEResources.kse_total_insurance;
            }
        }
    }
}
