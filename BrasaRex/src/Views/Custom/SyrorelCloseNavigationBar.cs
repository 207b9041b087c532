/*
 * A horizontal bar with a single close icon whose tap either notifies the page or leaves it. The
 * icon sits inside a square AbsoluteLayout sized from an app resource. A shared tap recognizer on
 * both the square and the icon resolves the tap in a fixed order. First come Clicked subscribers,
 * then the bound Command, and otherwise it pops the current modal page or pushed page.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelCloseNavigationBar : StackLayout
    {
        private readonly Image closeImage;
        public event EventHandler Clicked;

        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string ImageAutomationId
        {
            get { return (string)GetValue(ImageAutomationIdProperty); }
            set { SetValue(ImageAutomationIdProperty, value); }
        }

        public SyrorelCloseNavigationBar()
        {
            Orientation = StackOrientation.Horizontal;
            // Application resources must hold a double under this key; it sets both the bar height
            // and the tap square.
            HeightRequest = (double)Application.Current.Resources["StandardButtonSize"];
            Spacing = 0;
            // On iOS the 30-unit top padding pushes the content down by that amount.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 30, 0, 0);
            }

            var layout = new AbsoluteLayout() { WidthRequest = (double)Application.Current.Resources["StandardButtonSize"], HeightRequest = (double)Application.Current.Resources["StandardButtonSize"] };
            this.Children.Add(layout);

            closeImage = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_close.png"),
                Aspect = Aspect.AspectFill
            };

            // The icon sits 19 units from the left, is 17x17, and only Y is proportional, so 0.5
            // centers it vertically.
            layout.Children.Add(closeImage, new Rectangle(19, .5, 17, 17), AbsoluteLayoutFlags.YProportional);

            var gestureRecognizer = new TapGestureRecognizer();
            // Only one action runs per tap: a Clicked subscriber suppresses Command, and either
            // one suppresses the built-in navigation.
            gestureRecognizer.Command = new Command(obj =>
            {
                if (Clicked != null)
                {
                    Clicked.Invoke(this, new EventArgs());
                }
                else if (Command != null)
                {
                    // The bar itself is passed as the command parameter.
                    Command.Execute(this);
                }
                else
                {
                    // A modal page is popped before the navigation stack is touched.
                    if (Navigation.ModalStack.Count > 0)
                    {
                        Navigation.PopModalAsync();
                    }
                    else if (Navigation.NavigationStack.Count > 0)
                    {
                        Navigation.PopAsync();
                    }
                }
            });

            // The recognizer is on the whole square as well, so taps near the small icon also
            // count.
            layout.GestureRecognizers.Add(gestureRecognizer);
            closeImage.GestureRecognizers.Add(gestureRecognizer);
        }

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(Command), typeof(SyrorelCloseNavigationBar), null, BindingMode.OneWay);

        public static readonly BindableProperty ImageAutomationIdProperty =
            BindableProperty.Create(nameof(ImageAutomationId), typeof(string), typeof(SyrorelBackNavigationBar), null, BindingMode.OneWay, propertyChanged: OnImageAutomationIdChanged);

        private static void OnImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as SyrorelCloseNavigationBar;
            var newAutomationId = newValue as string;

            // Only the icon gets the id, since it is the single tappable image.
            instance.closeImage.AutomationId = newAutomationId;
        }

    }
}
