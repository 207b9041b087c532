/*
 * Shows a sequence of image sources in a CarouselView with a row of bullets beneath it, one bullet
 * per image. Setting ItemsSource hands the sequence to the CarouselView and rebuilds the bullets,
 * with the first one marked selected. CarouselView_ItemSelected then marks only the bullet whose
 * index matches the carousel's current position. IsBulletVisible shows or hides the whole bullet
 * row at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselImage : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ImageSource>), typeof(CarouselImage), default(IEnumerable<ImageSource>), BindingMode.OneWay, null, ItemsSourcePropertyChanged);
        public IEnumerable<ImageSource> ItemsSource { get => (IEnumerable<ImageSource>)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public static readonly BindableProperty IsBulletVisibleProperty =
            BindableProperty.Create(nameof(IsBulletVisible), typeof(bool), typeof(CarouselImage), default(bool), BindingMode.OneWay, null, IsBulletVisiblePropertyChanged);
        public bool IsBulletVisible
        {
            get => BulletLayout.IsVisible;
            set => BulletLayout.IsVisible = value;
        }

        /// <summary>
        /// If the new value is not an image-source sequence (for example null), the old sequence is
        /// put back on the CarouselView and the bullets are left unchanged.
        /// </summary>
        static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CarouselImage carouselImage)
            {
                var oldImageSources = oldValue as IEnumerable<ImageSource>;

                if (newValue is IEnumerable<ImageSource> newImageSources)
                {
                    carouselImage.CarouselView.ItemsSource = newImageSources;
                    // Count() enumerates the sequence again to size the bullet row, so three
                    // images give three bullets.
                    carouselImage.CreateCarouselBullet(newImageSources.Count());
                }
                else
                    carouselImage.CarouselView.ItemsSource = oldImageSources;
            }
        }

        /// <summary>
        /// Applies the value through IsBulletVisible, which writes BulletLayout's visibility
        /// directly rather than storing it in the bindable property.
        /// </summary>
        static void IsBulletVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CarouselImage carouselImage)
            {
                var oldIsBulletVisible = (bool)oldValue;

                if (newValue is bool newIsBulletVisible)
                    carouselImage.IsBulletVisible = newIsBulletVisible;
                else
                    carouselImage.IsBulletVisible = oldIsBulletVisible;
            }
        }

        void CreateCarouselBullet(int imageCount)
        {
            // Clearing first keeps bullets from piling up each time ItemsSource is set again.
            BulletLayout.Children.Clear();

            for (int i = 0; i < imageCount; i++)
                BulletLayout.Children.Add(new CarouselBullet() { HeightRequest = 8, IsSelected = i == 0 });
        }

        public void CarouselView_ItemSelected(object sender, EventArgs e)
        {
            if(sender is CarouselView carouselView)
            {
                var childrenCount = BulletLayout.Children.Count;

                for(int i=0; i<childrenCount; i++)
                {
                    if(BulletLayout.Children[i] is CarouselBullet carouselBullet)
                    {
                        // With Position 2 and three bullets, only the third is selected and the
                        // other two hide their Bullet element; children that are not
                        // CarouselBullet are skipped.
                        carouselBullet.IsSelected = carouselView.Position == i;
                    }
                }
            }
        }

        public CarouselImage()
        {
            InitializeComponent();
        }
    }
}
