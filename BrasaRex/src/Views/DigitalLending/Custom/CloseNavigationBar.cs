/*
 * Builds a horizontal close bar holding a 17-by-17 close icon inside a square tap area sized by
 * the StandardButtonSize resource. One tap recognizer, shared by the tap area and the icon,
 * decides what a tap does. A subscribed Clicked handler wins; otherwise the bound Command runs;
 * otherwise the bar pops the top modal page, or failing that the top page of the navigation stack.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class CloseNavigationBar : StackLayout
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(Command), typeof(CloseNavigationBar), null);

        public event EventHandler Clicked;

        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public CloseNavigationBar()
        {
            Orientation = StackOrientation.Horizontal;
            // The StandardButtonSize resource must exist and hold a double, or this unboxing cast
            // throws during construction.
            HeightRequest = (double)Application.Current.Resources["StandardButtonSize"];
            Spacing = 0;

            if (Device.RuntimePlatform == "iOS")
            {
                // On iOS only, the content starts 30 units below the top of the bar.
                Padding = new Thickness(0, 30, 0, 0);
            }

            var absoluteLayout = new AbsoluteLayout
            {
                WidthRequest = (double)Application.Current.Resources["StandardButtonSize"],
                HeightRequest = (double)Application.Current.Resources["StandardButtonSize"]
            };
            Children.Add(absoluteLayout);

            var imgView = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_close.png"),
                Aspect = Aspect.AspectFit,
            };
            // X is a fixed 19 units while Y is proportional, so a Y of 0.5 centers the 17-unit
            // icon vertically in the square.
            absoluteLayout.Children.Add(imgView, new Rectangle(19, 0.5, 17, 17), AbsoluteLayoutFlags.YProportional);

            var backButtonTapped = new TapGestureRecognizer();
            backButtonTapped.Command = new Command((obj) =>
            {
                // Each branch returns, so a Clicked subscriber suppresses both the Command and the
                // default pop.
                if (Clicked != null)
                {
                    Clicked(this, new EventArgs());
                    return;
                }

                if (Command != null)
                {
                    Command.Execute(this);
                    return;
                }

                // Has modal on navigation stack
                if (Navigation.ModalStack.Count > 0)
                {
                    Navigation.PopModalAsync();
                }
                else if (Navigation.NavigationStack.Count > 0)
                {
                    Navigation.PopAsync();
                }
            });
            absoluteLayout.GestureRecognizers.Add(backButtonTapped);
            imgView.GestureRecognizers.Add(backButtonTapped);
        }
    }
}
