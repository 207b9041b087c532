/*
 * Draws a top bar with a tappable back area and, in the Inline style, a centred title and a text
 * label beside the arrow. The constructor builds the arrow image and the button's AbsoluteLayout,
 * adds the title and the button as children, and wires one tap recognizer. The bindable property
 * callbacks push each new value straight into those child views. SetButtonLayout is the one place
 * that sizes the bar; it runs from the constructor, on TopMargin changes and on LayoutStyle
 * changes. A tap uses the first available of BackButtonClicked, Clicked, Command or a navigation
 * pop.
 */
using Xamarin.Forms;
using System;
using System.Reflection;

namespace BrasaRex.Views.Custom
{
    public class SyrorelBackNavigationBar : AbsoluteLayout
    {
        /// <summary>
        /// Consulted only when neither BackButtonClicked nor Clicked has subscribers, and then
        /// executed with the bar as its parameter.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(Command), typeof(SyrorelBackNavigationBar), null, propertyChanged: null);
        public Command Command
        {
            get => (Command)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty IsWhiteButtonProperty = BindableProperty.Create("IsWhiteButton", typeof(bool), typeof(SyrorelBackNavigationBar), false, propertyChanged: null);
        
        /// <summary>
        /// Created in the constructor; the ImageAutomationId and BackButtonImageSource callbacks
        /// write into it.
        /// </summary>
        public Image image;
        /// <summary>
        /// The tap target holding the arrow and the back text. BackButtonColor paints its
        /// background.
        /// </summary>
        AbsoluteLayout buttonLayout;

        /// <summary>
        /// Two-way by default. Each change of the bound value is copied into titleLabel by
        /// OnTextChanged.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SyrorelBackNavigationBar), default(string), BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnTextChanged), null, null, null);
        private string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// The default is computed once, when the type is initialised: 30 on iOS and 0 elsewhere.
        /// Changes re-run SetButtonLayout.
        /// </summary>
        public static readonly BindableProperty TopMarginProperty = BindableProperty.Create("TopMargin", typeof(double), typeof(SyrorelBackNavigationBar), GetDefaultTopMargin(), BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnTopMarginChanged), null, null, null);
        public double TopMargin
        {
            get => (double)GetValue(TopMarginProperty);
            set => SetValue(TopMarginProperty, value);
        }

        /// <summary>
        /// Second in the tap priority: it is used only if BackButtonClicked has no subscribers.
        /// </summary>
        public event EventHandler Clicked;

        public static readonly BindableProperty ImageAutomationIdProperty = BindableProperty.Create("ImageAutomationId", typeof(string), typeof(SyrorelBackNavigationBar), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnImageAutomationIdChanged), null, null, null);
        public string ImageAutomationId
        {
            get => (string)GetValue(ImageAutomationIdProperty);
            set => SetValue(ImageAutomationIdProperty, value);
        }

        /// <summary>
        /// Safe to dereference image because the constructor always assigns it before any binding
        /// can apply.
        /// </summary>
        static void OnImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SyrorelBackNavigationBar)bindable).image.AutomationId = (string)newValue;
        }

        static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Only the inline layout shows the text, as a centred title.
            ((SyrorelBackNavigationBar)bindable).titleLabel.Text = (string)newvalue;
        }

        /// <summary>
        /// Raised by a tap on the back button; when handled, it replaces Clicked, Command and the
        /// default pop.
        /// </summary>
        public event EventHandler BackButtonClicked;

        /// <summary>
        /// "Inline" shows the back button with BackButtonText beside it and Text as a centred
        /// title; any other value keeps the plain back arrow.
        /// </summary>
        public static readonly BindableProperty LayoutStyleProperty = BindableProperty.Create("LayoutStyle", typeof(string), typeof(SyrorelBackNavigationBar), null,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).UpdateLayoutStyle());
        public string LayoutStyle
        {
            get => (string)GetValue(LayoutStyleProperty);
            set => SetValue(LayoutStyleProperty, value);
        }

        /// <summary>
        /// Resource key of the title's style.
        /// </summary>
        public static readonly BindableProperty StyleCenterProperty = BindableProperty.Create("StyleCenter", typeof(string), typeof(SyrorelBackNavigationBar), null,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).titleLabel.SetDynamicResource(StyleProperty, (string)n));
        public string StyleCenter
        {
            get => (string)GetValue(StyleCenterProperty);
            set => SetValue(StyleCenterProperty, value);
        }

        /// <summary>
        /// Resource key of the back button text's style.
        /// </summary>
        public static readonly BindableProperty StyleRightProperty = BindableProperty.Create("StyleRight", typeof(string), typeof(SyrorelBackNavigationBar), null,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).backTextLabel.SetDynamicResource(StyleProperty, (string)n));
        public string StyleRight
        {
            get => (string)GetValue(StyleRightProperty);
            set => SetValue(StyleRightProperty, value);
        }

        public static readonly BindableProperty BackButtonTextProperty = BindableProperty.Create("BackButtonText", typeof(string), typeof(SyrorelBackNavigationBar), null,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).backTextLabel.Text = (string)n);
        public string BackButtonText
        {
            get => (string)GetValue(BackButtonTextProperty);
            set => SetValue(BackButtonTextProperty, value);
        }

        public static readonly BindableProperty BackButtonTextColorProperty = BindableProperty.Create("BackButtonTextColor", typeof(Color), typeof(SyrorelBackNavigationBar), Color.Default,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).backTextLabel.TextColor = (Color)n);
        public Color BackButtonTextColor
        {
            get => (Color)GetValue(BackButtonTextColorProperty);
            set => SetValue(BackButtonTextColorProperty, value);
        }

        /// <summary>
        /// Background colour of the back button area.
        /// </summary>
        public static readonly BindableProperty BackButtonColorProperty = BindableProperty.Create("BackButtonColor", typeof(Color), typeof(SyrorelBackNavigationBar), Color.Default,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).buttonLayout.BackgroundColor = (Color)n);
        public Color BackButtonColor
        {
            get => (Color)GetValue(BackButtonColorProperty);
            set => SetValue(BackButtonColorProperty, value);
        }

        /// <summary>
        /// Replaces the back arrow image; null restores the arrow.
        /// </summary>
        public static readonly BindableProperty BackButtonImageSourceProperty = BindableProperty.Create("BackButtonImageSource", typeof(ImageSource), typeof(SyrorelBackNavigationBar), null,
            propertyChanged: (b, o, n) => ((SyrorelBackNavigationBar)b).image.Source = (ImageSource)n ?? DefaultBackImage());
        public ImageSource BackButtonImageSource
        {
            get => (ImageSource)GetValue(BackButtonImageSourceProperty);
            set => SetValue(BackButtonImageSourceProperty, value);
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so the property callbacks can use
        /// both labels at any time. Both start hidden until LayoutStyle becomes Inline.
        /// </summary>
        Label titleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };
        Label backTextLabel = new Label { VerticalTextAlignment = TextAlignment.Center, IsVisible = false };

        /// <summary>
        /// Used when BackButtonImageSource is set to null. It loads the arrow from this class's own
        /// assembly.
        /// </summary>
        static ImageSource DefaultBackImage()
        {
            return ImageSource.FromResource("BrasaRex.Images.Common.utility_back_new.png", typeof(SyrorelBackNavigationBar).Assembly);
        }

        /// <summary>
        /// Case-insensitive, so "inline" and "INLINE" both match; null or any other text counts as
        /// the plain style.
        /// </summary>
        private bool IsInline => string.Equals(LayoutStyle, "Inline", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Inline: the tap area widens to hold the arrow and BackButtonText, and the title fills
        /// the bar behind it.
        /// </summary>
        private void UpdateLayoutStyle()
        {
            bool inline = IsInline;
            titleLabel.IsVisible = inline;
            backTextLabel.IsVisible = inline;
            // Re-sizes the layout because the button width depends on IsInline: 124 when inline,
            // 44 otherwise.
            SetButtonLayout(TopMargin);
        }

        static void OnTopMarginChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((SyrorelBackNavigationBar)bindable).SetButtonLayout((double)newvalue);
        }

        static double GetDefaultTopMargin()
        {
            // The name comes from the runtime, so only iOS gets the 30 units of space above the
            // 44-unit bar.
            if (Device.RuntimePlatform == "iOS")
                return 30;
            
            return 0;
        }

        public SyrorelBackNavigationBar()
        {
            image = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_new.png", (Assembly)null)
            };

            buttonLayout = new AbsoluteLayout();

            // A 28 x 28 arrow, centred by PositionProportional within whatever size the button
            // area has.
            buttonLayout.Children.Add(image, new Rectangle(0.5, 0.5, 28, 28), AbsoluteLayoutFlags.PositionProportional);
            // Starts at x 40 and is 80 wide, ending at 120, which fits inside the 124-wide inline
            // button. In the 44-wide plain button it stays hidden.
            buttonLayout.Children.Add(backTextLabel, new Rectangle(40, 0, 80, 44), AbsoluteLayoutFlags.None);

            // The title goes in first so the button, added after it, draws on top where the two
            // overlap.
            Children.Add(titleLabel);
            Children.Add(buttonLayout);

            // Attached to buttonLayout only, so taps on the title outside the button area do
            // nothing.
            var tabRecognizer = new TapGestureRecognizer();
            tabRecognizer.Command = new Command((obj) => 
            {
                // Only the first matching branch runs. Subscribing to BackButtonClicked silences
                // Clicked, Command and the default pop.
                if (BackButtonClicked != null)
                {
                    BackButtonClicked(this, new EventArgs());
                }
                else if (Clicked != null)
                {
                    Clicked(this, new EventArgs());
                }
                else if (Command != null)
                {
                    Command.Execute(this);
                }
                else
                {
                    // Fallback when no handler or command is set: pops the top page from this
                    // bar's Navigation stack.
                    Navigation.PopAsync();
                }
            });
            buttonLayout.GestureRecognizers.Add(tabRecognizer);
            
            // Lays the bar out once with the starting TopMargin, because the change callback does
            // not fire for a default value.
            SetButtonLayout(TopMargin);
        }

        private void SetButtonLayout(double topMargin)
        {
            // For example, the iOS default of 30 gives HeightRequest 74, with the 44-high button
            // placed at y 30.
            HeightRequest = 44 + topMargin;

            AbsoluteLayout.SetLayoutBounds(buttonLayout, new Rectangle(0, topMargin, IsInline ? 124 : 44, 44));
            // Only the width is proportional, so x 0, y topMargin and height 44 stay absolute
            // while width 1 spans the whole bar.
            AbsoluteLayout.SetLayoutBounds(titleLabel, new Rectangle(0, topMargin, 1, 44));
            AbsoluteLayout.SetLayoutFlags(titleLabel, AbsoluteLayoutFlags.WidthProportional);
            
            // Flags None makes all four button bounds absolute units, such as 0, 30, 124, 44 for
            // an inline bar on iOS.
            AbsoluteLayout.SetLayoutFlags(buttonLayout, AbsoluteLayoutFlags.None);
        }
    }
}
