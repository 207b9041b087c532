/*
 * Renders a list of strings as bullet rows by rebuilding its children whenever any of its five
 * bindable properties changes. Each property setter stores the value through SetValue, and that
 * triggers OnListChanged, which calls Build. Build clears the stack and then adds one horizontal
 * row per item, holding the bullet and the item text. The bullet is an image when BulletImage is
 * set, otherwise a label showing BulletCharacter.
 */
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace BrasaRex.Views.Insurance.Banner
{
    /// <summary>
    /// One row per item: the bullet (BulletImage when set, else BulletCharacter) and the item text.
    /// </summary>
    public class BulletListControl : StackLayout, IBulletListControl
    {
        /// <summary>
        /// Every property here uses OnListChanged, so any change rebuilds all rows instead of
        /// patching existing ones. Adding to or removing from the same collection does not rebuild,
        /// because only setting Items fires the callback.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable<string>), typeof(BulletListControl), null, propertyChanged: OnListChanged);

        public static readonly BindableProperty BulletCharacterProperty =
            BindableProperty.Create(nameof(BulletCharacter), typeof(string), typeof(BulletListControl), "\u2022", propertyChanged: OnListChanged);

        public static readonly BindableProperty BulletImageProperty =
            BindableProperty.Create(nameof(BulletImage), typeof(Stream), typeof(BulletListControl), null, propertyChanged: OnListChanged);

        /// <summary>
        /// Sizes both the character bullet's font and the image bullet's height, so both bullet
        /// kinds get the same size, 14 units by default.
        /// </summary>
        public static readonly BindableProperty BulletCharacterFontSizeProperty =
            BindableProperty.Create(nameof(BulletCharacterFontSize), typeof(double), typeof(BulletListControl), 14d, propertyChanged: OnListChanged);

        public static readonly BindableProperty ListItemFontSizeProperty =
            BindableProperty.Create(nameof(ListItemFontSize), typeof(double), typeof(BulletListControl), 14d, propertyChanged: OnListChanged);

        public IEnumerable<string> Items
        {
            get { return (IEnumerable<string>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public string BulletCharacter
        {
            get { return (string)GetValue(BulletCharacterProperty); }
            set { SetValue(BulletCharacterProperty, value); }
        }

        public Stream BulletImage
        {
            get { return (Stream)GetValue(BulletImageProperty); }
            set { SetValue(BulletImageProperty, value); }
        }

        public double BulletCharacterFontSize
        {
            get { return (double)GetValue(BulletCharacterFontSizeProperty); }
            set { SetValue(BulletCharacterFontSizeProperty, value); }
        }

        public double ListItemFontSize
        {
            get { return (double)GetValue(ListItemFontSizeProperty); }
            set { SetValue(ListItemFontSizeProperty, value); }
        }

        private static void OnListChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BulletListControl)bindable).Build();
        }

        /// <summary>
        /// Build runs once for each property set, so setting all five properties rebuilds the list
        /// five times.
        /// </summary>
        private void Build()
        {
            // Clearing first keeps a rebuild from stacking new rows under the old ones.
            Children.Clear();
            // With null Items the control ends up empty, including after a rebuild caused by
            // another property.
            if (Items == null)
                return;

            // Items is enumerated again on every rebuild.
            foreach (var item in Items)
            {
                View bullet;
                if (BulletImage != null)
                {
                    // The lambda captures this local, not the property, so the factory returns the
                    // stream that was set at build time.
                    var stream = BulletImage;
                    bullet = new Image { Source = ImageSource.FromStream(() => stream), HeightRequest = BulletCharacterFontSize };
                }
                else
                {
                    bullet = new Label { Text = BulletCharacter, FontSize = BulletCharacterFontSize };
                }
                // Each row is its own horizontal stack, so bullet and text sit side by side while
                // the rows stack vertically.
                Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { bullet, new Label { Text = item, FontSize = ListItemFontSize } }
                });
            }
        }
    }
}
