/*
 * Draws a 44-point back-button bar, 30 points taller on iOS, with a 28-point arrow centred in a
 * 44-point square placed below that extra space. A tap raises Clicked when any handler is
 * attached; otherwise it pops the current page from the element's Navigation.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelNewBackNavigationBar : AbsoluteLayout
    {
        private String _text;
        public event EventHandler Clicked;

        /// <summary>
        /// The owner type is SyrorelBackNavigationBar, and Text stores into a plain field, so a
        /// value bound through TextProperty never reaches Text.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
                "Text",
                typeof(string),
                typeof(SyrorelBackNavigationBar),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnTextChanged);

        private static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
        }

        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }


        public SyrorelNewBackNavigationBar()
        {
            // The offset is keyed only on the platform name, so every iOS device gets the extra 30
            // points.
            double notch = (Device.RuntimePlatform == "iOS") ? 30 : 0;
            this.HeightRequest = 44 + notch;

            Image closeImg = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_new.png")
            };

            var imgLayout = new AbsoluteLayout();
            // PositionProportional with 0.5, 0.5 centres the arrow, while its 28x28 size stays
            // absolute.
            imgLayout.Children.Add(
                                closeImg,
                                new Rectangle(0.5, 0.5, 28, 28),
                                AbsoluteLayoutFlags.PositionProportional);

            this.Children.Add(
                            imgLayout,
                            new Rectangle(0, notch, 44, 44),
                            AbsoluteLayoutFlags.None);

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            // Attaching any Clicked handler replaces the default back navigation entirely.
            // PopAsync is started without being awaited.
            tapGesture.Command = new Command((object obj) =>
            {
                if (this.Clicked != null)
                {
                    // Custom handler
                    this.Clicked(this, new EventArgs());
                }
                else
                {
                    this.Navigation.PopAsync();
                }
            });

            imgLayout.GestureRecognizers.Add(tapGesture);
        }
    }
}
