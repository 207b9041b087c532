/*
 * Draws one carousel position indicator whose selected state is simply the visibility of its inner
 * Bullet element. That state is set either directly through IsSelected or by a binding through the
 * change callback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public partial class CarouselBullet : ContentView
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CarouselBullet), default(bool), BindingMode.TwoWay, null, IsSelectedPropertyChanged);

        public bool IsSelected
        {
            get => Bullet.IsVisible;
            set => Bullet.IsVisible = value;
        }

        /// <summary>
        /// Copies the bound value onto Bullet's visibility, falling back to the previous value when
        /// the new one is null.
        /// </summary>
        static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CarouselBullet carouselBullet)
            {
                if (newValue != null)
                    carouselBullet.Bullet.IsVisible = (bool)newValue;
                else
                    carouselBullet.Bullet.IsVisible = (bool)oldValue;
            }
        }

        public CarouselBullet()
        {
            InitializeComponent();
        }
    }
}
