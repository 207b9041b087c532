/*
 * A tappable checkbox made of two stacked images and a text label in a two-column grid. It holds
 * its state in the bindable IsChecked property. A tap may first await an optional validator. It
 * then flips IsChecked, raises Checked and runs CheckedCommand. Each change to IsChecked, whether
 * from a tap or a binding, goes through OnIsCheckedChanged, which shows exactly one of the two
 * images. The image sources, automation id and margins come from bindable properties whose change
 * callbacks or bindings push the values onto the child views.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public class SyrorelCheckBox : Grid
    {
        /// <summary>
        /// Shown while IsChecked is false; it shares grid cell (0,0) with checkbox, so only
        /// visibility decides which one is seen.
        /// </summary>
        private readonly Image uncheckbox;
        private readonly Image checkbox;
        private readonly Label label;

        public event EventHandler Checked;
        /// <summary>
        /// The default always allows the change. It is awaited only when going from unchecked to
        /// checked, so unchecking is never validated.
        /// </summary>
        public Func<Task<bool>> PreCheckValidateFunc { get; set; } = () => Task.FromResult(true);

        public Command CheckedCommand
        {
            get { return (Command)GetValue(CheckedCommandProperty); }
            set { SetValue(CheckedCommandProperty, value); }
        }

        /// <summary>
        /// TwoWay by default, so a tap writes the new state back to a bound source;
        /// OnIsCheckedChanged keeps the images in step.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public ImageSource CheckedImage
        {
            get { return (ImageSource)GetValue(CheckedImageProperty); }
            set { SetValue(CheckedImageProperty, value); }
        }
        public ImageSource UnCheckedImage
        {
            get { return (ImageSource)GetValue(UnCheckedImageProperty); }
            set { SetValue(UnCheckedImageProperty, value); }
        }
        public string ImageAutomationId
        {
            get { return (string)GetValue(ImageAutomationIdProperty); }
            set { SetValue(ImageAutomationIdProperty, value); }
        }
        public Thickness ImageMargin
        {
            get { return (Thickness)GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }
        public Thickness LabelMargin
        {
            get { return (Thickness)GetValue(LabelMarginProperty); }
            set { SetValue(LabelMarginProperty, value); }
        }

        public SyrorelCheckBox()
        {
            // Column 0 sizes to the 19x19 image plus its margin, and column 1 gives the label all
            // remaining width.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            uncheckbox = new Image();
            uncheckbox.Margin = GetDefaultImageMargin();
            uncheckbox.VerticalOptions = LayoutOptions.Start;
            uncheckbox.HorizontalOptions = LayoutOptions.Start;
            uncheckbox.WidthRequest = 19;
            uncheckbox.HeightRequest = 19;
            uncheckbox.IsVisible = true;
            // Default values of a bindable property do not raise its propertyChanged callback, so
            // the default sources must be copied here by hand.
            uncheckbox.Source = UnCheckedImage;
            uncheckbox.BindingContext = this;
            // The binding takes over the margin set above; both start from the same default, and
            // ImageMargin changes then flow to this image.
            uncheckbox.SetBinding(Image.MarginProperty, new Binding("ImageMargin"));

            checkbox = new Image();
            checkbox.Margin = GetDefaultImageMargin();
            checkbox.VerticalOptions = LayoutOptions.Start;
            checkbox.HorizontalOptions = LayoutOptions.Start;
            checkbox.WidthRequest = 19;
            checkbox.HeightRequest = 19;
            checkbox.IsVisible = false;
            checkbox.Source = CheckedImage;
            checkbox.BindingContext = this;
            checkbox.SetBinding(Image.MarginProperty, new Binding("ImageMargin"));

            var gestureRecognizer = new TapGestureRecognizer();
            // Example: when IsChecked is false and the validator returns false, nothing changes
            // and no event or command fires. When IsChecked is true, the validator is skipped and
            // the box unchecks at once.
            gestureRecognizer.Tapped += async (sender, e) =>
            {
                var valid = true;
                if (!IsChecked)
                {
                    valid = await PreCheckValidateFunc();              
                }
                if (valid)
                {
                    // The state is flipped before notifying, so Checked handlers read the new
                    // value and CheckedCommand receives it as its parameter.
                    IsChecked = !IsChecked;
                    Checked?.Invoke(this, new EventArgs());
                    CheckedCommand?.Execute(IsChecked);
                }
            };
            // One recognizer on both images, so a tap works in either state.
            checkbox.GestureRecognizers.Add(gestureRecognizer);
            uncheckbox.GestureRecognizers.Add(gestureRecognizer);

            label = new Label();
            label.Margin = GetDefaultLabelMargin();
            label.BindingContext = this;
            // Application resources must hold a Color under this key, or the constructor fails on
            // the lookup or cast.
            label.TextColor = (Color)Application.Current.Resources["MaroonColor"];
            label.VerticalOptions = LayoutOptions.StartAndExpand;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            label.SetBinding(Label.TextProperty, new Binding("Text"));
            label.SetBinding(Label.MarginProperty, new Binding("LabelMargin"));

            // Order matters: OnIsCheckedChanged treats Children[0] as the checked image and
            // Children[1] as the unchecked one.
            Children.Add(checkbox, 0, 0);
            Children.Add(uncheckbox, 0, 0);
            Children.Add(label, 1, 0);
        }

        /// <summary>
        /// Writes the margins straight onto both images without changing the ImageMargin property
        /// value.
        /// </summary>
        public void SetImageMargin(Thickness margin)
        {
            uncheckbox.Margin = margin;
            checkbox.Margin = margin;
        }
        public void SetLabelMargin(Thickness margin)
        {
            label.Margin = margin;
        }

        /// <summary>
        /// Thickness is left, top, right, bottom: 20 to the left and 19 above and below the image,
        /// none to its right.
        /// </summary>
        private static Thickness GetDefaultImageMargin()
        {
            return new Thickness(20, 19, 0, 19);
        }

        private static Thickness GetDefaultLabelMargin()
        {
            // Leaves 20 on the label's right; its 16 top margin sits a little above the image's
            // 19.
            return new Thickness(0, 16, 20, 19);
        }

        public static readonly BindableProperty CheckedCommandProperty =
            BindableProperty.Create(nameof(CheckedCommand), typeof(Command), typeof(SyrorelCheckBox), null, BindingMode.OneWay);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(SyrorelCheckBox), false, BindingMode.TwoWay, propertyChanged: OnIsCheckedChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SyrorelCheckBox), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// The default is chosen once, when the type is initialized. Android finds the file by bare
        /// name, and other platforms use the Images/ folder.
        /// </summary>
        public static readonly BindableProperty CheckedImageProperty =
            BindableProperty.Create(nameof(CheckedImage), typeof(ImageSource), typeof(SyrorelCheckBox),
                Device.RuntimePlatform == Device.Android ? ImageSource.FromFile("checkbox_brownish_tick.png") : ImageSource.FromFile("Images/checkbox_brownish_tick.png"), BindingMode.OneWay, propertyChanged: OnCheckedImageChanged);
        public static readonly BindableProperty UnCheckedImageProperty =
            BindableProperty.Create(nameof(UnCheckedImage), typeof(ImageSource), typeof(SyrorelCheckBox),
                Device.RuntimePlatform == Device.Android ? ImageSource.FromFile("checkbox_brownish.png") : ImageSource.FromFile("Images/checkbox_brownish.png"), BindingMode.OneWay, propertyChanged: OnUnCheckedImageChanged);
        /// <summary>
        /// With an empty default, the callback does not run, so the images have no automation id
        /// until one is assigned.
        /// </summary>
        public static readonly BindableProperty ImageAutomationIdProperty =
            BindableProperty.Create(nameof(ImageAutomationId), typeof(string), typeof(SyrorelCheckBox), string.Empty, BindingMode.TwoWay, propertyChanged: OnImageAutomationIdChanged);

        public static readonly BindableProperty ImageMarginProperty =
            BindableProperty.Create(nameof(ImageMargin), typeof(Thickness), typeof(SyrorelCheckBox), GetDefaultImageMargin(), BindingMode.OneWay);

        public static readonly BindableProperty LabelMarginProperty =
            BindableProperty.Create(nameof(LabelMargin), typeof(Thickness), typeof(SyrorelCheckBox), GetDefaultLabelMargin(), BindingMode.OneWay);

        /// <summary>
        /// Only the visibility of the two images is swapped; raising events is left to the tap
        /// handler.
        /// </summary>
        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is SyrorelCheckBox img)
            {
                bool newValue = (bool)newvalue;
                if ((img.Children[0] as Image) is Image checkboxImage && (img.Children[1] as Image) is Image uncheckboxImage)
                {
                    if (newValue)
                    {
                        checkboxImage.IsVisible = true;
                        uncheckboxImage.IsVisible = false;
                    }
                    else
                    {
                        checkboxImage.IsVisible = false;
                        uncheckboxImage.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// The same id goes on both images, so the one shown for either state can be found by it.
        /// </summary>
        private static void OnImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as SyrorelCheckBox;
            var newAutomationId = newValue as string;

            instance.uncheckbox.AutomationId = newAutomationId;
            instance.checkbox.AutomationId = newAutomationId;
        }

        private static void OnCheckedImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as SyrorelCheckBox;
            instance.checkbox.Source = newValue as ImageSource;
        }

        private static void OnUnCheckedImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as SyrorelCheckBox;
            instance.uncheckbox.Source = newValue as ImageSource;
        }
    }
}
