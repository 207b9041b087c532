/*
 * A Grid-based view exposing ImageColor, Symbol and Percentage as bindable properties, so XAML
 * bindings and styles can set them; its children come from the paired XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.QUAVARIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortSymbol : Grid
    {
        /// <summary>
        /// Defaults to white until a binding or setter supplies a color; each change runs
        /// OnImageColorChanged.
        /// </summary>
        public static readonly BindableProperty ImageColorProperty = BindableProperty.Create("ImageColor", typeof(Color), typeof(PortSymbol), propertyChanged: OnImageColorChanged, defaultValue: Color.White);

        public Color ImageColor
        {
            get { return (Color)GetValue(ImageColorProperty); }
            set { SetValue(ImageColorProperty, value); }
        }

        public static readonly BindableProperty SymbolProperty = BindableProperty.Create("Symbol", typeof(string), typeof(PortSymbol), propertyChanged: OnSymbolChanged, defaultValue: "");

        public string Symbol
        {
            get { return (string)GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        /// <summary>
        /// Percentage is stored as text, so callers pass an already formatted string; nothing here
        /// parses it.
        /// </summary>
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create("Percentage", typeof(string), typeof(PortSymbol), propertyChanged: OnPercentageChanged, defaultValue: "");

        public string Percentage
        {
            get { return (string)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        /// <summary>
        /// Writes the new value back onto the same property; it already equals the stored value, so
        /// the property system raises no further change and this does not loop.
        /// </summary>
        private static void OnImageColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as PortSymbol).ImageColor = (Color)newvalue;
        }

        private static void OnSymbolChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as PortSymbol).Symbol = (string)newvalue;
        }

        private static void OnPercentageChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as PortSymbol).Percentage = (string)newvalue;
        }

        public PortSymbol()
        {
            // Builds the children declared in the XAML.
            InitializeComponent();
        }
    }
}
