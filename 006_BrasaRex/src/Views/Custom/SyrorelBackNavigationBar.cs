using Xamarin.Forms;
using System;
using System.Reflection;

namespace BrasaRex.Views.Custom
{
    public class SyrorelBackNavigationBar : AbsoluteLayout
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(Command), typeof(SyrorelBackNavigationBar), null, propertyChanged: null);
        public Command Command
        {
            get => (Command)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Registered without a CLR wrapper or a change handler, so nothing in this class reacts to
        /// it.
        /// </summary>
        public static readonly BindableProperty IsWhiteButtonProperty = BindableProperty.Create("IsWhiteButton", typeof(bool), typeof(SyrorelBackNavigationBar), false, propertyChanged: null);
        
        public Image image;
        AbsoluteLayout buttonLayout;

        /// <summary>
        /// The wrapper keeps its own field and never calls SetValue, so bindings to TextProperty
        /// and the Text property stay unlinked.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SyrorelBackNavigationBar), default(string), BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnTextChanged), null, null, null);
        private string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// The default is worked out once per process: 30 on iOS, else 0, leaving room above the
        /// 44-unit button.
        /// </summary>
        public static readonly BindableProperty TopMarginProperty = BindableProperty.Create("TopMargin", typeof(double), typeof(SyrorelBackNavigationBar), GetDefaultTopMargin(), BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnTopMarginChanged), null, null, null);
        public double TopMargin
        {
            get => (double)GetValue(TopMarginProperty);
            set => SetValue(TopMarginProperty, value);
        }

        public event EventHandler Clicked;

        public static readonly BindableProperty ImageAutomationIdProperty = BindableProperty.Create("ImageAutomationId", typeof(string), typeof(SyrorelBackNavigationBar), null, BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(OnImageAutomationIdChanged), null, null, null);
        public string ImageAutomationId
        {
            get => (string)GetValue(ImageAutomationIdProperty);
            set => SetValue(ImageAutomationIdProperty, value);
        }

        /// <summary>
        /// Depends on image being built in the constructor; a value set before that would throw.
        /// </summary>
        static void OnImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SyrorelBackNavigationBar)bindable).image.AutomationId = (string)newValue;
        }

        static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
        }

        static void OnTopMarginChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((SyrorelBackNavigationBar)bindable).SetButtonLayout((double)newvalue);
        }

        static double GetDefaultTopMargin()
        {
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

            buttonLayout.Children.Add(image, new Rectangle(0.5, 0.5, 28, 28), AbsoluteLayoutFlags.PositionProportional);

            Children.Add(buttonLayout);

            var tabRecognizer = new TapGestureRecognizer();
            tabRecognizer.Command = new Command((obj) => 
            {
                // Priority order: a Clicked handler, then Command, then a plain pop of the
                // navigation stack.
                if (Clicked != null)
                {
                    Clicked(this, new EventArgs());
                }
                else if (Command != null)
                {
                    Command.Execute(this);
                }
                else
                {
                    // The pop is not awaited, and it needs the bar to sit on a page with a
                    // navigation stack.
                    Navigation.PopAsync();
                }
            });
            buttonLayout.GestureRecognizers.Add(tabRecognizer);
            
            // Applies the default margin by hand, because the change callback does not run for the
            // default value.
            SetButtonLayout(TopMargin);
        }

        private void SetButtonLayout(double topMargin)
        {
            // For example, a TopMargin of 30 gives a height of 74: a 44-unit tap area pushed down
            // by the margin.
            HeightRequest = 44 + topMargin;

            AbsoluteLayout.SetLayoutBounds(buttonLayout, new Rectangle(0, topMargin, 44, 44));
            
            // Flag None means the bounds are absolute units, not proportions.
            AbsoluteLayout.SetLayoutFlags(buttonLayout, AbsoluteLayoutFlags.None);
        }
    }
}
