/*
 * A back button bar: a 28x28 back image centered in a 44x44 tappable box at its left edge, pushed
 * down 30 units on iOS. A tap raises Clicked when it has a subscriber and otherwise pops the
 * current page.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelWhiteBackNavigationBar : AbsoluteLayout
    {
        private string _text;

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SyrorelBackNavigationBar), null, BindingMode.OneWay, propertyChanged: OnTextChanged);

        public event EventHandler Clicked;

        private static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {

        }
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        public SyrorelWhiteBackNavigationBar()
        {
            // Worked number: on iOS the bar requests 74 high, with the button box at y 30;
            // elsewhere it requests 44, with the box at y 0.
            var TopSpace = Device.RuntimePlatform == Device.iOS ? 30 : 0;
            this.HeightRequest = 44 + TopSpace;
            Image img = new Image() { Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_new.png") };
            AbsoluteLayout buttonContainer = new AbsoluteLayout();
            buttonContainer.Children.Add(img, new Rectangle(0.5, 0.5, 28, 28), AbsoluteLayoutFlags.PositionProportional);
            this.Children.Add(buttonContainer, new Rectangle(0, TopSpace, 44, 44), AbsoluteLayoutFlags.None);

            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The sender is the bar, not the tapped box; without a Clicked handler the page is
            // popped without awaiting the task.
            tap.Command = new Command((obj) =>
            {
                if (Clicked != null) Clicked(this, new EventArgs());
                else
                    Navigation.PopAsync();
            });
            buttonContainer.GestureRecognizers.Add(tap);
        }


    }
}
