/*
 * Makes list cells that, when tapped and IsAnimated is true (the default), briefly scale their
 * view up to 105% and back, each over 150 ms.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class CustomViewCell : ViewCell
    {
        public static readonly BindableProperty IsAnimatedProperty =
          BindableProperty.Create("IsAnimated", typeof(bool), typeof(CustomViewCell), true);

        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        public CustomViewCell() : base()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// async void, so the scaling runs after base.OnTapped has returned, and any tap handlers
        /// have already run before the animation starts.
        /// </summary>
        protected async override void OnTapped()
        {
            base.OnTapped();
            if (IsAnimated)
            {
                await View.ScaleTo(1.05, 150, Easing.SpringIn);
                await View.ScaleTo(1, 150, Easing.SpringOut);
            }
        }
    }
}
