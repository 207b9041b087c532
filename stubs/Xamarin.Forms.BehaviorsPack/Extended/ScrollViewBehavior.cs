// Stand-in for Xamarin.Forms.Extended's ScrollViewBehavior (Xamarin.Forms.BehaviorsPack): the view around a
// form's ScrollView that scrolls the form's bottom view (at BottomViewPosition, within ScrollAreaHeight)
// KeyboardOffset above the on-screen keyboard. This host has no on-screen keyboard, so nothing is ever
// covered and the form keeps its own scroll position.
namespace Xamarin.Forms.Extended
{
    public class ScrollViewBehavior : ContentView
    {
        public static readonly BindableProperty KeyboardOffsetProperty =
            BindableProperty.Create(nameof(KeyboardOffset), typeof(double), typeof(ScrollViewBehavior), 0.0);

        public static readonly BindableProperty BottomViewPositionProperty =
            BindableProperty.Create(nameof(BottomViewPosition), typeof(double), typeof(ScrollViewBehavior), 0.0);

        public static readonly BindableProperty ScrollAreaHeightProperty =
            BindableProperty.Create(nameof(ScrollAreaHeight), typeof(double), typeof(ScrollViewBehavior), 0.0);

        public double KeyboardOffset
        {
            get => (double)GetValue(KeyboardOffsetProperty);
            set => SetValue(KeyboardOffsetProperty, value);
        }

        public double BottomViewPosition
        {
            get => (double)GetValue(BottomViewPositionProperty);
            set => SetValue(BottomViewPositionProperty, value);
        }

        public double ScrollAreaHeight
        {
            get => (double)GetValue(ScrollAreaHeightProperty);
            set => SetValue(ScrollAreaHeightProperty, value);
        }
    }
}
