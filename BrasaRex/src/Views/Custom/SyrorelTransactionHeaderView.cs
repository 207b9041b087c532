/*
 * Builds a fixed-height header showing a source account on the left and a destination account on
 * the right, joined by an arrow, over a darkened, blurred background image with a back bar on top.
 * Every public value is a one-way bindable property whose change callback copies the new value
 * straight onto one child view. The constructor seeds those children with the values current at
 * construction time, because the callbacks only run when a value is later set. Taps on the back
 * bar and on the two account images are forwarded as events; the back tap falls back to popping
 * the page when nobody listens. All placement uses AbsoluteLayout rectangles, absolute in layout
 * units unless a flag makes a part proportional.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.Utility.Tools;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.RangeSlider;

namespace BrasaRex.Views.Custom
{
    public class SyrorelTransactionHeaderView : AbsoluteLayout
    {
        /// <summary>
        /// The default button text comes from StringResources.button_back and, like every default
        /// here, is read once when the static field is initialized, not per instance.
        /// </summary>
        public static readonly BindableProperty BackTextProperty = BindableProperty.Create(nameof(BackText), typeof(string), typeof(SyrorelTransactionHeaderView), StringResources.button_back, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnBackTextChanged);
        /// <summary>
        /// GetImageCoverTransaction() runs once for the type, so every header shares the same
        /// default ImageSource object until BackgroundImageSource is set.
        /// </summary>
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(SyrorelTransactionHeaderView), CoverImageUtils.GetImageCoverTransaction(), BindingMode.OneWay, propertyChanged: OnBackgroundImageChanged);
        /// <summary>
        /// This and the following properties default to null, so the matching image or label stays
        /// empty until a value is bound or set.
        /// </summary>
        public static readonly BindableProperty FromAccountDefaultImageSourceProperty = BindableProperty.Create(nameof(FromAccountDefaultImageSource), typeof(ImageSource), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnFromAccountDefaultImageChanged);
        public static readonly BindableProperty FromAccountImageSourceProperty = BindableProperty.Create(nameof(FromAccountImageSource), typeof(ImageSource), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnFromAccountImageChanged);
        public static readonly BindableProperty FromAccountTextProperty = BindableProperty.Create(nameof(FromAccountText), typeof(string), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnFromAccountTextChanged);
        public static readonly BindableProperty FromAccountDetailTextProperty = BindableProperty.Create(nameof(FromAccountDetailText), typeof(string), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnFromAccountDetailTextChanged);
        public static readonly BindableProperty ToAccountDefaultImageSourceProperty = BindableProperty.Create(nameof(ToAccountDefaultImageSource), typeof(ImageSource), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnToAccountDefaultImageChanged);
        public static readonly BindableProperty ToAccountImageSourceProperty = BindableProperty.Create(nameof(ToAccountImageSource), typeof(ImageSource), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnToAccountImageChanged);
        public static readonly BindableProperty ToAccountTextProperty = BindableProperty.Create(nameof(ToAccountText), typeof(string), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnToAccountTextChanged);
        public static readonly BindableProperty ToAccountDetailTextProperty = BindableProperty.Create(nameof(ToAccountDetailText), typeof(string), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnToAccountDetailTextChanged);
        public static readonly BindableProperty FromAccountUnitTextProperty = BindableProperty.Create(nameof(FromAccountUnitText), typeof(string), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnFromAccountUnitTextChanged);
        public static readonly BindableProperty FromMultiAccountIconSourceProperty = BindableProperty.Create(nameof(FromMultiAccountIconSource), typeof(ImageSource), typeof(SyrorelTransactionHeaderView), null, BindingMode.OneWay, propertyChanged: OnFromMultiAccountIconChanged);

        /// <summary>
        /// Child views are created once in the constructor; the static change callbacks write
        /// straight into these fields and dereference them.
        /// </summary>
        private SyrorelWhiteBackNavigationBar BackNavigationBar;
        private Image BackgroundImage;
        private AbsoluteLayout AccountSelectionPanel;
        private Image FromAccountDefaultImage;
        private Image FromAccountImage;
        private Label FromAccountLabel;
        private Label FromAccountDetailLabel;
        private Label FromAccountUnitLabel;
        private Image FromMultiAccountIcon;
        private Image ArrowImage;
        private Image ToAccountDefaultImage;
        private Image ToAccountImage;
        private Label ToAccountLabel;
        private Label ToAccountDetailLabel;

        /// <summary>
        /// BackButtonClicked replaces the default pop navigation when it has a subscriber, while
        /// the two image events are simply not raised when nobody subscribes.
        /// </summary>
        public event EventHandler<EventArgs> BackButtonClicked;
        public event EventHandler<EventArgs> FromAccountImageClicked;
        public event EventHandler<EventArgs> ToAccountImageClicked;

        #region Bindable Properties

        public string BackText
        {
            get => (string)GetValue(BackTextProperty);
            set => SetValue(BackTextProperty, value);
        }

        public ImageSource BackgroundImageSource
        {
            get => (ImageSource)GetValue(BackgroundImageSourceProperty);
            set => SetValue(BackgroundImageSourceProperty, value);
        }

        public ImageSource FromAccountDefaultImageSource
        {
            get => (ImageSource)GetValue(FromAccountDefaultImageSourceProperty);
            set => SetValue(FromAccountDefaultImageSourceProperty, value);
        }

        public ImageSource FromAccountImageSource
        {
            get => (ImageSource)GetValue(FromAccountImageSourceProperty);
            set => SetValue(FromAccountImageSourceProperty, value);
        }

        public string FromAccountText
        {
            get => (string)GetValue(FromAccountTextProperty);
            set => SetValue(FromAccountTextProperty, value);
        }

        public string FromAccountDetailText
        {
            get => (string)GetValue(FromAccountDetailTextProperty);
            set => SetValue(FromAccountDetailTextProperty, value);
        }

        public string FromAccountUnitText
        {
            get => (string)GetValue(FromAccountUnitTextProperty);
            set => SetValue(FromAccountUnitTextProperty, value);
        }

        public ImageSource ToAccountDefaultImageSource
        {
            get => (ImageSource)GetValue(ToAccountDefaultImageSourceProperty);
            set => SetValue(ToAccountDefaultImageSourceProperty, value);
        }

        public ImageSource ToAccountImageSource
        {
            get => (ImageSource)GetValue(ToAccountImageSourceProperty);
            set => SetValue(ToAccountImageSourceProperty, value);
        }

        public string ToAccountText
        {
            get => (string)GetValue(ToAccountTextProperty);
            set => SetValue(ToAccountTextProperty, value);
        }

        public string ToAccountDetailText
        {
            get => (string)GetValue(ToAccountDetailTextProperty);
            set => SetValue(ToAccountDetailTextProperty, value);
        }

        public ImageSource FromMultiAccountIconSource
        {
            get => (ImageSource)GetValue(FromMultiAccountIconSourceProperty);
            set => SetValue(FromMultiAccountIconSourceProperty, value);
        }

        #endregion

        /// <summary>
        /// Builds the view tree in z-order: views added later draw over earlier ones, so the
        /// background layers go in first and the bar and account panel follow.
        /// </summary>
        public SyrorelTransactionHeaderView()
        {
            // The height is fixed at 185; clipping keeps the full-size background layers and the
            // shifted account panel from drawing outside the header.
            this.IsClippedToBounds = true;
            this.HeightRequest = 185;

            // Rectangle(0, 0, 1, 1) with SizeProportional keeps x and y absolute at 0 while width
            // and height are 100% of the parent, so each background layer exactly covers the
            // header; the black fill shows wherever the image has nothing to draw.
            var BackGroundContainer = new AbsoluteLayout { IsClippedToBounds = true, BackgroundColor = Color.Black };
            this.Children.Add(BackGroundContainer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // Uses the property's current value, the shared default cover image at this point,
            // because OnBackgroundImageChanged does not run for the default value.
            this.BackgroundImage = new AndroidBlurImage() { Source = BackgroundImageSource, Aspect = Aspect.Fill };
            BackGroundContainer.Children.Add(BackgroundImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // The stack, bottom to top, is black fill, cover image, blur view, then a
            // semi-transparent black mask that darkens everything under the white labels and
            // icons.
            BlurView BlurContainer = new BlurView();
            BackGroundContainer.Children.Add(BlurContainer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            BoxView ColorMask = new BoxView() { Color = Color.FromHex("#4f000000") };
            BackGroundContainer.Children.Add(ColorMask, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // The text is seeded from BackText; later changes reach the bar only through
            // OnBackTextChanged.
            this.BackNavigationBar = new SyrorelWhiteBackNavigationBar() { Text = this.BackText };
            // Subscribing here means the bar always has a Clicked handler, so its own pop fallback
            // never runs for this instance and this handler decides instead; the sender passed on
            // is the bar, not the header.
            this.BackNavigationBar.Clicked += (sender, ev) =>
            {
                if (BackButtonClicked != null)
                {
                    this.BackButtonClicked(sender, ev);
                }
                else
                {
                    // Pops with animation and does not await the returned task.
                    this.Navigation.PopAsync(true);
                }
            };
            // Full width and a fixed 64 high (44 + 20) at the top; in this layout the rectangle,
            // not the bar's own HeightRequest, sets the height it gets.
            this.Children.Add(BackNavigationBar, new Rectangle(0, 0, 1, 44 + 20), AbsoluteLayoutFlags.WidthProportional);


            // Worked number: laid out at y 120 and shifted up 55 by TranslationY, the panel's top
            // is drawn at 65, just under the 64-high back bar. TranslationY moves only the
            // drawing, not the layout slot.
            this.AccountSelectionPanel = new AbsoluteLayout() { TranslationY = -55 };
            this.Children.Add(AccountSelectionPanel, new Rectangle(0, 120, 1, 140), AbsoluteLayoutFlags.WidthProportional);

            #region From
            // The default avatar's container is added before the image container at the same
            // rectangle, so the account image and badge are drawn on top of the default avatar.
            var FromAvatarContainer = new AbsoluteLayout();
            // With a proportional x the origin is (parentWidth - width) * x, so x 0 with width 0.5
            // is the left half, and the To column's x of 1 is the right half. Example: a 360-wide
            // panel gives two 180-wide columns at x 0 and x 180.
            AccountSelectionPanel.Children.Add(FromAvatarContainer, new Rectangle(0, 12, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.FromAccountDefaultImage = new Image() { Aspect = Aspect.AspectFit, Source = this.FromAccountImageSource };
            // A 50x50 box centered horizontally at the top of the 50-high container.
            FromAvatarContainer.Children.Add(FromAccountDefaultImage, new Rectangle(0.5, 0, 50, 50), AbsoluteLayoutFlags.PositionProportional);

            var FromImageContainer = new AbsoluteLayout();
            AccountSelectionPanel.Children.Add(FromImageContainer, new Rectangle(0, 12, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.FromAccountImage = new Image() { Aspect = Aspect.AspectFit, Source = this.FromAccountImageSource };
            // Centered with proportional position: in a 50-high container y is (50 - 55) * 0.5 =
            // -2.5, so the 55x55 image overhangs the container by 2.5 at the top and bottom.
            FromImageContainer.Children.Add(FromAccountImage, new Rectangle(0.5, 0.5, 55, 55), AbsoluteLayoutFlags.PositionProportional);

            this.FromMultiAccountIcon = new Image() { Aspect = Aspect.AspectFit, Source = this.FromMultiAccountIconSource };
            // Badge position is x = (columnWidth - 16) * 0.6 and y = (50 - 16) * 1 = 34, putting
            // the 16x16 icon on the bottom edge slightly right of center; with a 180-wide column x
            // is 98.4.
            FromImageContainer.Children.Add(FromMultiAccountIcon, new Rectangle(0.6, 1, 16, 16), AbsoluteLayoutFlags.PositionProportional);

            // Only the account image gets a tap recognizer, not the default avatar; the handler
            // passes sender and args through unchanged.
            var FromTap = new TapGestureRecognizer();
            FromTap.Tapped += (sender, e) =>
            {
                if (FromAccountImageClicked != null) FromAccountImageClicked(sender, e);
            };
            FromAccountImage.GestureRecognizers.Add(FromTap);

            // The name, detail and unit labels stack in the left column at y 62, 86 and 104, below
            // the avatar row that spans y 12 to 62.
            this.FromAccountLabel = new CustomLabel() { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, IsEllipsize = true, Text = this.FromAccountText };
            // SetDynamicResource looks the style up by key in the resource dictionaries, and the
            // label follows it if that resource is later replaced.
            FromAccountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            AccountSelectionPanel.Children.Add(FromAccountLabel, new Rectangle(0, 62, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.FromAccountDetailLabel = new CustomLabel() { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, IsEllipsize = true, Text = this.FromAccountDetailText };
            FromAccountDetailLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            AccountSelectionPanel.Children.Add(FromAccountDetailLabel, new Rectangle(0, 86, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            // Only the From side has a unit label; there is no To counterpart and no
            // ToAccountUnitText property.
            this.FromAccountUnitLabel = new CustomLabel() { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, IsEllipsize = true, Text = this.FromAccountUnitText };
            FromAccountUnitLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            AccountSelectionPanel.Children.Add(FromAccountUnitLabel, new Rectangle(0, 104, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            #endregion

            // Loaded from an embedded resource by its manifest name, so the string must match the
            // resource name exactly.
            this.ArrowImage = new Image() { Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_arrow.png"), Aspect = Aspect.AspectFit };
            // Centered horizontally at (panelWidth - 24) * 0.5. At y 30 the 16-high arrow spans 30
            // to 46, with its middle at 38, about level with the avatars' middle at 37 (12 + 50 /
            // 2).
            AccountSelectionPanel.Children.Add(ArrowImage, new Rectangle(0.5, 30, 24, 16), AbsoluteLayoutFlags.XProportional);

            #region To
            var ToAvatarContainer = new AbsoluteLayout();
            // Same layout as the From column but with x 1, which right-aligns the half-width
            // column.
            AccountSelectionPanel.Children.Add(ToAvatarContainer, new Rectangle(1, 12, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.ToAccountDefaultImage = new Image() { Aspect = Aspect.AspectFit, Source = this.ToAccountImageSource };
            ToAvatarContainer.Children.Add(ToAccountDefaultImage, new Rectangle(0.5, 0, 50, 50), AbsoluteLayoutFlags.PositionProportional);

            var ToImageContainer = new AbsoluteLayout();
            AccountSelectionPanel.Children.Add(ToImageContainer, new Rectangle(1, 12, 0.5, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.ToAccountImage = new Image() { Aspect = Aspect.AspectFit, Source = this.ToAccountImageSource };
            ToImageContainer.Children.Add(ToAccountImage, new Rectangle(0.5, 0.5, 55, 55), AbsoluteLayoutFlags.PositionProportional);

            // Same pattern as FromTap, attached only to the destination account image.
            var ToTap = new TapGestureRecognizer();
            ToTap.Tapped += (sender, e) =>
            {
                if (ToAccountImageClicked != null) ToAccountImageClicked(sender, e);
            }; 
            ToAccountImage.GestureRecognizers.Add(ToTap);

            this.ToAccountLabel = new CustomLabel() { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, IsEllipsize = true, Text = this.ToAccountText };
            ToAccountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            AccountSelectionPanel.Children.Add(ToAccountLabel, new Rectangle(1, 62, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            this.ToAccountDetailLabel = new CustomLabel() { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, IsEllipsize = true, Text = this.ToAccountDetailText };
            ToAccountDetailLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            AccountSelectionPanel.Children.Add(ToAccountDetailLabel, new Rectangle(1, 86, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional); 
            #endregion
        }


        #region Control Callback
        /// <summary>
        /// Each callback casts bindable to this view type and writes into a child field created by
        /// the constructor; setting null here clears the bar's text.
        /// </summary>
        public static void OnBackTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.BackNavigationBar.Text = newValue as string;
        }

        /// <summary>
        /// Swaps only the image beneath the blur view and mask; the layering stays the same.
        /// </summary>
        public static void OnBackgroundImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.BackgroundImage.Source = newValue as ImageSource;
        }

        /// <summary>
        /// Affects only the default avatar, which is drawn underneath the From account image.
        /// </summary>
        public static void OnFromAccountDefaultImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.FromAccountDefaultImage.Source = newValue as ImageSource;
        }

        public static void OnFromAccountImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.FromAccountImage.Source = newValue as ImageSource;
        }

        public static void OnFromAccountTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.FromAccountLabel.Text = newValue as string;
        }

        public static void OnFromAccountDetailTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.FromAccountDetailLabel.Text = newValue as string;
        }

        public static void OnToAccountDefaultImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.ToAccountDefaultImage.Source = newValue as ImageSource;
        }

        public static void OnToAccountImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.ToAccountImage.Source = newValue as ImageSource;
        }

        public static void OnToAccountTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.ToAccountLabel.Text = newValue as string;
        }

        public static void OnToAccountDetailTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.ToAccountDetailLabel.Text = newValue as string;
        }

        public static void OnFromAccountUnitTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.FromAccountUnitLabel.Text = newValue as string;
        }

        /// <summary>
        /// Updates the 16x16 badge drawn over the bottom edge of the From account image.
        /// </summary>
        public static void OnFromMultiAccountIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SyrorelTransactionHeaderView;
            control.FromMultiAccountIcon.Source = newValue as ImageSource;
        }

        #endregion
    }
}
