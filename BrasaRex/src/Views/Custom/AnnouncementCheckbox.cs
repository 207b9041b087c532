/*
 * Builds a tappable checkbox from two stacked 30x30 images in the first grid column and a label in
 * the second, and shows one image or the other as IsChecked changes. A tap on either image runs
 * PreCheckValidateFunc only when going from unchecked to checked. If the tap is accepted, it flips
 * IsChecked, raises Checked and executes CheckedCommand with the new value. Image sources and
 * automation ids reach the images through change callbacks. Text and the margins reach the
 * children through bindings whose context is the control itself.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom {
    public class AnnouncementCheckbox : Grid {

        /// <summary>
        /// Raised after every accepted tap, whether the tap checked or unchecked the control; it is
        /// not raised when IsChecked is set from code or a binding.
        /// </summary>
        public event EventHandler Checked;

        public Command CheckedCommand {
            get { return (Command)GetValue(CheckedCommandProperty); }
            set { SetValue(CheckedCommandProperty, value); }
        }

        public bool IsChecked {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ImageSource CheckedImage {
            get { return (ImageSource)GetValue(CheckedImageProperty); }
            set { SetValue(CheckedImageProperty, value); }
        }

        public ImageSource UnCheckedImage {
            get { return (ImageSource)GetValue(UnCheckedImageProperty); }
            set { SetValue(UnCheckedImageProperty, value); }
        }

        public string ImageAutomationId {
            get { return (string)GetValue(ImageAutomationIdProperty); }
            set { SetValue(ImageAutomationIdProperty, value); }
        }

        public Thickness ImageMargin {
            get { return (Thickness)GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        public Thickness LabelMargin {
            get { return (Thickness)GetValue(LabelMarginProperty); }
            set { SetValue(LabelMarginProperty, value); }
        }

        /// <summary>
        /// Awaited before a tap checks the control, and returning false leaves it unchecked and
        /// suppresses Checked and CheckedCommand. Unchecking never calls it, and the default always
        /// allows the change.
        /// </summary>
        public Func<Task<bool>> PreCheckValidateFunc { get; set; } = () => {
            return Task.FromResult(true);
        };

        /// <summary>
        /// Both images occupy the same grid cell, and OnIsCheckedChanged keeps exactly one of them
        /// visible.
        /// </summary>
        private readonly Image uncheckbox;
        private readonly Image checkbox;
        private readonly Label label;

        public static readonly BindableProperty CheckedCommandProperty =
            BindableProperty.Create(
                propertyName: "CheckedCommand", returnType: typeof(Command),
                declaringType: typeof(AnnouncementCheckbox), defaultValue: null);

        /// <summary>
        /// Two-way by default so a tap writes the new state back to a bound source; the change
        /// callback swaps which image is visible.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(
                propertyName: "IsChecked", returnType: typeof(bool),
                declaringType: typeof(AnnouncementCheckbox), defaultValue: false, 
                defaultBindingMode: BindingMode.TwoWay, 
                propertyChanged: OnIsCheckedChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                propertyName: "Text", returnType: typeof(string),
                declaringType: typeof(AnnouncementCheckbox), defaultValue: "");

        public static readonly BindableProperty CheckedImageProperty =
            BindableProperty.Create(
                propertyName: "CheckedImage", returnType: typeof(ImageSource),
                declaringType: typeof(AnnouncementCheckbox),
                defaultValue: ImageSource.FromResource("BrasaRex.Images.Announcement.iconCheck.png"),
                propertyChanged: OnCheckedImageChanged);

        public static readonly BindableProperty UnCheckedImageProperty =
            BindableProperty.Create(
                propertyName: "UnCheckedImage", returnType: typeof(ImageSource),
                declaringType: typeof(AnnouncementCheckbox), 
                defaultValue: ImageSource.FromResource("BrasaRex.Images.Announcement.iconUncheck.png"),
                propertyChanged: OnUnCheckedImageChanged);

        public static readonly BindableProperty ImageAutomationIdProperty =
            BindableProperty.Create(
                propertyName: "ImageAutomationId", returnType: typeof(string),
                declaringType: typeof(AnnouncementCheckbox), defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnImageAutomationIdChanged);

        /// <summary>
        /// The default comes from the same helper the constructor uses, so the initial margin and
        /// the bound margin agree.
        /// </summary>
        public static readonly BindableProperty ImageMarginProperty =
            BindableProperty.Create(nameof(ImageMargin), typeof(Thickness), typeof(SyrorelCheckBox),
                defaultValue: GetDefaultImageMargin(),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: null);

        public static readonly BindableProperty LabelMarginProperty =
            BindableProperty.Create(nameof(LabelMargin), typeof(Thickness), typeof(SyrorelCheckBox),
                defaultValue: GetDefaultLabelMargin(),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: null);

        public AnnouncementCheckbox() {
            // Auto sizes the image column to the image plus its margins (20 + 30 + 0 = 50 units
            // with the defaults), and Star gives the label the remaining width.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            uncheckbox = new Image();
            uncheckbox.Margin = GetDefaultImageMargin();
            uncheckbox.VerticalOptions = LayoutOptions.Start;
            uncheckbox.HorizontalOptions = LayoutOptions.Start;
            uncheckbox.WidthRequest = 30;
            uncheckbox.HeightRequest = 30;
            uncheckbox.IsVisible = true;
            // Property-changed callbacks do not run for default values, so the default source is
            // copied in here; later changes arrive through OnUnCheckedImageChanged.
            uncheckbox.Source = UnCheckedImage;
            uncheckbox.BindingContext = this;
            // The binding keeps the margin in step with ImageMargin; the Margin assigned above is
            // the same value as that property's default.
            uncheckbox.SetBinding(Image.MarginProperty, new Binding("ImageMargin"));

            checkbox = new Image();
            checkbox.Margin = GetDefaultImageMargin();
            checkbox.VerticalOptions = LayoutOptions.Start;
            checkbox.HorizontalOptions = LayoutOptions.Start;
            checkbox.WidthRequest = 30;
            checkbox.HeightRequest = 30;
            checkbox.IsVisible = false;
            checkbox.Source = CheckedImage;
            checkbox.BindingContext = this;
            checkbox.SetBinding(Image.MarginProperty, new Binding("ImageMargin"));

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (object sender, EventArgs e) => {
                var result = true;
                // Validation is only consulted when checking; when unchecking, result stays true
                // and the tap always succeeds.
                if(!IsChecked) {
                    result = await this.PreCheckValidateFunc();
                }

                if(result) {
                    // Setting IsChecked runs OnIsCheckedChanged first, so the images are already
                    // swapped when Checked and CheckedCommand run, and the command receives the
                    // new state.
                    IsChecked = !IsChecked;
                    Checked?.Invoke(this, new EventArgs());
                    CheckedCommand?.Execute(IsChecked);
                }
            };

            // One recognizer instance serves both images, so a tap behaves the same whichever
            // image is showing.
            checkbox.GestureRecognizers.Add(tapGestureRecognizer);
            uncheckbox.GestureRecognizers.Add(tapGestureRecognizer);

            label = new Label();
            label.Margin = GetDefaultLabelMargin();
            label.BindingContext = this;
            // The application resource dictionary must hold a Color under MaroonColor, otherwise
            // the lookup or the cast throws during construction.
            label.TextColor = (Color)Application.Current.Resources["MaroonColor"];
            label.VerticalOptions = LayoutOptions.StartAndExpand;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            // Applied as a dynamic resource so the label follows later replacements of the
            // Style-Label-SubBody entry.
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.SetBinding(Label.TextProperty, new Binding("Text"));
            label.SetBinding(Label.MarginProperty, new Binding("LabelMargin"));

            // Add order matters: OnIsCheckedChanged expects the checked image at Children[0] and
            // the unchecked one at Children[1], and reordering these stops the visibility switch.
            Children.Add(checkbox, 0, 0);
            Children.Add(uncheckbox, 0, 0);
            Children.Add(label, 1, 0);
        }

        /// <summary>
        /// Assigns the margins directly instead of through ImageMargin, so the ImageMargin property
        /// keeps its previous value.
        /// </summary>
        public void SetImageMargin(Thickness margin) {
            this.uncheckbox.Margin = margin;
            this.checkbox.Margin = margin;
        }

        public void SetLabelMargin(Thickness margin) {
            this.label.Margin = margin;
        }

        private static Thickness GetDefaultImageMargin() {
            // Left 20, top 19, right 0, bottom 19; the right side is 0 because the label column
            // follows directly.
            return new Thickness(20, 19, 0, 19);
        }

        private static Thickness GetDefaultLabelMargin() {
            return new Thickness(0, 16, 20, 19);
        }

        /// <summary>
        /// Does nothing when the bindable is not this control or when the first two children are
        /// not images.
        /// </summary>
        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue) {
            var checkbox = bindable as AnnouncementCheckbox;

            if(checkbox != null) {
                bool isChecked = (bool)newvalue;
                if(checkbox.Children[0] is Image checkImage && checkbox.Children[1] is Image unCheckImage) {
                    if(isChecked) {
                        checkImage.IsVisible = true;
                        unCheckImage.IsVisible = false;
                    }
                    else {
                        checkImage.IsVisible = false;
                        unCheckImage.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Both images get the same id, so UI automation can find the control whichever state it is
        /// showing.
        /// </summary>
        static void OnImageAutomationIdChanged(BindableObject bindable, object oldValue, object newValue) {
            var myCustomControl = (AnnouncementCheckbox)bindable;
            string newText = (string)newValue;

            myCustomControl.uncheckbox.AutomationId = newText;
            myCustomControl.checkbox.AutomationId = newText;
        }

        /// <summary>
        /// Replaces only the checked image's source; which image is visible is left unchanged.
        /// </summary>
        static void OnCheckedImageChanged(BindableObject bindable, object oldValue, object newValue) {
            var myCustomControl = (AnnouncementCheckbox)bindable;
            ImageSource colorToUse = (ImageSource)newValue;
            myCustomControl.checkbox.Source = colorToUse;
        }

        static void OnUnCheckedImageChanged(BindableObject bindable, object oldValue, object newValue) {
            var myCustomControl = (AnnouncementCheckbox)bindable;
            ImageSource colorToUse = (ImageSource)newValue;
            myCustomControl.uncheckbox.Source = colorToUse;
        }
    }
}
