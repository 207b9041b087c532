/*
 * Defines a reusable content view that exposes an icon, a text and a line color as bindable
 * properties. The constructor sets the binding context of the XAML child named CoOp to the control
 * itself. Bindings inside the XAML can then read these properties, while the control's own binding
 * context is still inherited from the page using it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyrorelCoOpLabelImage : ContentView
    {
        /// <summary>
        /// Each property is registered with its type's default value and OneWay mode, so values
        /// flow only from a binding source into the control.
        /// </summary>
        public static readonly BindableProperty SyrorelCoOpIconProperty = BindableProperty.Create(
            nameof(SyrorelCoOpIcon),
            typeof(ImageSource),
            typeof(SyrorelCoOpLabelImage),
            default(ImageSource),
            BindingMode.OneWay);

        public static readonly BindableProperty SyrorelCoOpTextLabelProperty = BindableProperty.Create(
            nameof(SyrorelCoOpTextLabel),
            typeof(string),
            typeof(SyrorelCoOpLabelImage),
            default(string),
            BindingMode.OneWay);

        public static readonly BindableProperty SyrorelCoOpLineColorProperty = BindableProperty.Create(
            nameof(SyrorelCoOpLineColor),
            typeof(Color),
            typeof(SyrorelCoOpLabelImage),
            default(Color),
            BindingMode.OneWay);
        public SyrorelCoOpLabelImage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates CoOp; before that call the field
            // is not yet set.
            CoOp.BindingContext = this;
        }

        public ImageSource SyrorelCoOpIcon
        {
            get { return (ImageSource)GetValue(SyrorelCoOpIconProperty); }
            set { SetValue(SyrorelCoOpIconProperty, value); }
        }

        public string SyrorelCoOpTextLabel
        {
            get { return (string)GetValue(SyrorelCoOpTextLabelProperty); }
            set { SetValue(SyrorelCoOpTextLabelProperty, value); }
        }

        public Color SyrorelCoOpLineColor
        {
            get { return (Color)GetValue(SyrorelCoOpLineColorProperty); }
            set { SetValue(SyrorelCoOpLineColorProperty, value); }
        }
    }
}
