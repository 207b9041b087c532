/*
 * A Grid-based row control that exposes an image color, a symbol, a volume, market and average
 * prices and an unrealized P/L as bindable properties, so XAML can bind them two-way by default.
 * Each property has a static change callback that casts the bindable object to this row and writes
 * the new value back through the CLR wrapper. The P/L callback also picks PLTextColor from two
 * fixed colors by the sign of the value, and that setter raises PropertyChanged so bindings on the
 * color refresh. The constructor loads the compiled XAML layout.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.QUAVARIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortDetailRow : Grid
    {
        /// <summary>
        /// Defaults to Color.Default until a binding or setter supplies a color.
        /// </summary>
        public static readonly BindableProperty ImageColorProperty =
           BindableProperty.Create(propertyName: "ImageColor",
            returnType: typeof(Color),
           declaringType: typeof(PortDetailRow),
           defaultValue: Color.Default,
           defaultBindingMode: BindingMode.TwoWay,
           propertyChanged: OnImageColorChanged);

        /// <summary>
        /// Starts as an empty string rather than null, so the symbol is never null before its first
        /// binding.
        /// </summary>
        public static readonly BindableProperty SymbolProperty =
          BindableProperty.Create(propertyName: "Symbol",
           returnType: typeof(string),
          declaringType: typeof(PortDetailRow),
          defaultValue: "",
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: OnSymbolChanged);

        /// <summary>
        /// An int value, so a binding source must supply a whole number.
        /// </summary>
        public static readonly BindableProperty AvaiVolumeProperty =
         BindableProperty.Create(propertyName: "AvaiVolume",
             returnType: typeof(int),
             declaringType: typeof(PortDetailRow),
             defaultValue: 0,
             defaultBindingMode: BindingMode.TwoWay,
             propertyChanged: OnAvaiVolumeChanged);

        /// <summary>
        /// Decimal properties use a decimal default, 0.0M, because the default must match the
        /// declared returnType.
        /// </summary>
        public static readonly BindableProperty MarketProperty =
         BindableProperty.Create(propertyName: "Market",
             returnType: typeof(decimal),
             declaringType: typeof(PortDetailRow),
             defaultValue: 0.0M,
             defaultBindingMode: BindingMode.TwoWay,
             propertyChanged: OnMarketChanged);

        public static readonly BindableProperty AverageProperty =
         BindableProperty.Create(propertyName: "Average",
             returnType: typeof(decimal),
             declaringType: typeof(PortDetailRow),
             defaultValue: 0.0M,
             defaultBindingMode: BindingMode.TwoWay,
             propertyChanged: OnAverageChanged);

        /// <summary>
        /// Its change callback is the only one with side effects beyond storing the value, since it
        /// recolors the P/L text.
        /// </summary>
        public static readonly BindableProperty UnrealizePLProperty =
         BindableProperty.Create(propertyName: "UnrealizePL",
             returnType: typeof(decimal),
             declaringType: typeof(PortDetailRow),
             defaultValue: 0.0M,
             defaultBindingMode: BindingMode.TwoWay,
             propertyChanged: OnUnrealizePLChanged);


        public Color ImageColor
        {
            get { return (Color)GetValue(ImageColorProperty); }
            set { SetValue(ImageColorProperty, value); }
        }

        public string Symbol
        {
            get { return (string)GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        public int AvaiVolume
        {
            get { return (int)GetValue(AvaiVolumeProperty); }
            set { SetValue(AvaiVolumeProperty, value); }
        }
        public decimal Market
        {
            get { return (decimal)GetValue(MarketProperty); }
            set { SetValue(MarketProperty, value); }
        }
        public decimal Average
        {
            get { return (decimal)GetValue(AverageProperty); }
            set { SetValue(AverageProperty, value); }
        }

        public decimal UnrealizePL
        {
            get { return (decimal)GetValue(UnrealizePLProperty); }
            set { SetValue(UnrealizePLProperty, value); }
        }

        /// <summary>
        /// Casts with as and writes newvalue back through the property wrapper, so the stored value
        /// equals the one just set; the other simple callbacks follow the same pattern.
        /// </summary>
        private static void OnSymbolChanged(BindableObject bindable, object oldvalue, object newvalue) {
            var element = bindable as PortDetailRow;
            element.Symbol = (string)newvalue;
        }

        private static void OnAvaiVolumeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var element = bindable as PortDetailRow;
            element.AvaiVolume = (int)newvalue;
        }

        private static void OnMarketChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var element = bindable as PortDetailRow;
            element.Market = (decimal)newvalue;
        }

        private static void OnAverageChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var element = bindable as PortDetailRow;
            element.Average = (decimal)newvalue;
        }

        private static void OnUnrealizePLChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var element = bindable as PortDetailRow;
            element.UnrealizePL = (decimal)newvalue;

            // Only strictly negative values get the red color. For example, -12.5 gives _paleRed,
            // while both 0 and 3.2 fall to the else branch and give _aquaMarine.
            if (element.UnrealizePL < 0)
            {
                element.PLTextColor = element._paleRed;
            }
            else
            {
                element.PLTextColor = element._aquaMarine;
            }
        }

        private static void OnImageColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var element = bindable as PortDetailRow;
            element.ImageColor = (Color)newvalue;
        }

        /// <summary>
        /// Starts with the same color as _aquaMarine, so a row whose P/L is never set shows the
        /// color used for zero or positive values.
        /// </summary>
        private Color _plTextColor = Color.FromHex("#00E7AC");
        private Color _aquaMarine = Color.FromHex("#00E7AC");
        private Color _paleRed = Color.FromHex("#E64747");

        /// <summary>
        /// A plain property backed by a field, not a BindableProperty, so it can be bound from XAML
        /// but cannot itself be a binding target.
        /// </summary>
        public Color PLTextColor
        {
            get
            {
                return _plTextColor;
            }
            set
            {
                _plTextColor = value;
                // Without this notification, a label bound to PLTextColor would keep its old color
                // after the P/L changes sign.
                OnPropertyChanged("PLTextColor");
            }
        }

        public PortDetailRow()
        {
            // Builds the child views declared in the XAML for this Grid, so it must run before any
            // named child element is used.
            InitializeComponent();
        }

        private void OnRow_Tapped(object sender, EventArgs e)
        {

        }
    }
}
