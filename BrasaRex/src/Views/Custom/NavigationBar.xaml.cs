/*
 * Builds a navigation bar in code from a back button, a close button and a title label, binding
 * each to this view's own bindable properties. A PropertyChanged handler rebuilds the grid when
 * IsModalPage changes and adds the label when Title changes. The constructor attaches that handler
 * before setting IsModalPage, so the first button is placed. On iOS, the top margin is also
 * adjusted once for certain models.
 */
using System.Windows.Input;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : ContentView
    {

        /// <summary>
        /// Nullable with a null default, so setting it to false in the constructor still counts as
        /// a change and adds the back button.
        /// </summary>
        public static readonly BindableProperty IsModalPageProperty =
             BindableProperty.Create(propertyName: nameof(IsModalPage), returnType: typeof(bool?),
                                     declaringType: typeof(NavigationBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// True shows the close button. False or null shows the back button. The switch happens in
        /// the constructor's PropertyChanged handler, not in this setter.
        /// </summary>
        public bool? IsModalPage
        {
            get => (bool?)GetValue(IsModalPageProperty);
            set
            {
                SetValue(IsModalPageProperty, value);
            }
        }

        /// <summary>
        /// Only the back button is bound to this value; the close button ignores it.
        /// </summary>
        public static readonly BindableProperty IsWhiteButtonProperty = BindableProperty.Create(propertyName: nameof(IsWhiteButton), returnType: typeof(bool),
                                    declaringType: typeof(NavigationBar), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);
        public bool IsWhiteButton
        {
            get => (bool)GetValue(IsWhiteButtonProperty);
            set => SetValue(IsWhiteButtonProperty, value);
        }


        /// <summary>
        /// When this is null, a change of IsModalPage leaves the title label out of the grid.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(propertyName: nameof(Title), returnType: typeof(string),
                                    declaringType: typeof(NavigationBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The default empty string is passed to the back button's text binding.
        /// </summary>
        public static readonly BindableProperty BackTitleProperty = BindableProperty.Create(propertyName: nameof(BackTitle), returnType: typeof(string),
                                    declaringType: typeof(NavigationBar), defaultValue: "", defaultBindingMode: BindingMode.TwoWay);
        public string BackTitle
        {
            get => (string)GetValue(BackTitleProperty);
            set => SetValue(BackTitleProperty, value);
        }

        /// <summary>
        /// Both buttons are bound to this same command, so back and close run the same action.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: nameof(Command), returnType: typeof(ICommand),
                                   declaringType: typeof(NavigationBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);

        }

        public NavigationBar()
        {
            InitializeComponent();

            // These controls are created once and captured by the handler below. Switching modes
            // moves the same instances in and out of the grid rather than creating new ones.
            var btnBack = new SyrorelBackNavigationBar();
            var btnClose = new SyrorelCloseNavigationBar();
            var title = new Label
            {
                Margin = new Thickness(20, 0, 15, 0),
                Style = (Style)Application.Current.Resources["Style-Label-SubMain"],
                HorizontalOptions = LayoutOptions.Start
            };
            // The explicit context makes the path bindings below read this bar's properties
            // instead of a context inherited from the page.
            btnBack.BindingContext = this;
            btnClose.BindingContext = this;
            title.BindingContext = this;
            title.SetBinding(Label.TextProperty, new Binding("Title"));
            btnBack.SetBinding(SyrorelBackNavigationBar.TextProperty, new Binding("BackTitle"));
            btnBack.SetBinding(SyrorelBackNavigationBar.CommandProperty, new Binding(nameof(Command)));
            btnBack.SetBinding(SyrorelBackNavigationBar.IsWhiteButtonProperty, new Binding(nameof(IsWhiteButton)));
            // The close button gets only the command; it has no text or white-style binding.
            btnClose.SetBinding(SyrorelCloseNavigationBar.CommandProperty, new Binding(nameof(Command)));

            // Changes to other properties, such as BackTitle or Command, are ignored here and
            // reach the buttons only through their bindings.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == IsModalPageProperty.PropertyName)
                {
                    // Clearing also removes the title, so it is added back when one is set.
                    gridLayout.Children.Clear();

                    // The comparison with true is needed because the property is nullable; null
                    // falls into the back-button branch.
                    if (IsModalPage == true)
                        gridLayout.Children.Add(btnClose, 0, 0);
                    else
                        gridLayout.Children.Add(btnBack, 0, 0);

                    if (Title != null)
                        gridLayout.Children.Add(title, 0, 1);
                }
                else if (e.PropertyName == TitleProperty.PropertyName)
                {
                    // Adds the title on every change without removing the previous one. The same
                    // Label instance is re-added each time.
                    gridLayout.Children.Add(title, 0, 1);
                }
            };

            // Must come after the handler is attached, so the first button is placed.
            IsModalPage = false;
            // This check runs only once, in the constructor, so changing the payment mode later
            // does not update the margin.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (PrinoMex.Current.IsFacebookPayMode == true)   // เช็คว่าเป็น mode Facebook หรือไม่ เพราะถ้า mode การชำระเงิน FB และ เป็น Device iPhone X จะมีปัญหาเรื่อง Margin ของ NavigationBar
                {
                    // The simulator is matched too, so the margin also appears when testing in the
                    // simulator.
                    if (DeviceInfo.Current.DeviceModelHardware == DeviceInfo.IOSHardware.iPhoneX ||
                        DeviceInfo.Current.DeviceModelHardware == DeviceInfo.IOSHardware.iPhoneXS ||
                        DeviceInfo.Current.DeviceModelHardware == DeviceInfo.IOSHardware.iPhoneXSMax ||
                        DeviceInfo.Current.DeviceModelHardware == DeviceInfo.IOSHardware.iPhoneXR ||
                        DeviceInfo.Current.DeviceModelHardware == DeviceInfo.IOSHardware.iPhoneRetinaSimulator
                        )
                    {
                        // Pushes the bar down 20 units only in this payment mode on these notched
                        // models.
                        this.Margin = new Thickness(0, 20, 0, 0);
                    }
                }
            }
        }
    }
}
