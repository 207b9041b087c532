/*
 * Draws a tappable row with a label on the left, a tick or empty circle on the right, and a 1-unit
 * grey divider below. A tap anywhere on the row flips IsChecked. The IsChecked change handler
 * swaps which circle image is visible, and the tap then raises Selected and runs CheckedCommand
 * with the new value. IsEnableIcon gates tapping, and when it is false both circles are hidden.
 * The change handlers find the images by their position in the grid's Children, so the order of
 * the Add calls in the constructor must stay as it is.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public class MFAORadioButton : Grid
    {
        /// <summary>
        /// Raised after each enabled tap, once IsChecked has already been flipped, and carries
        /// empty EventArgs.
        /// </summary>
        public event EventHandler Selected;

        public static readonly BindableProperty CheckedCommandProperty =
             BindableProperty.Create("CheckedCommand", typeof(Command), typeof(MFAORadioButton), defaultValue: null);
        public Command CheckedCommand
        {
            get { return (Command)GetValue(CheckedCommandProperty); }
            set { SetValue(CheckedCommandProperty, value); }
        }

        /// <summary>
        /// TwoWay, so a tap's toggle writes back to a bound source. OnIsCheckedChanged runs only
        /// when the value actually changes, not for the false default.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create("IsChecked", typeof(bool), typeof(MFAORadioButton), false, BindingMode.TwoWay, propertyChanged: OnIsCheckedChanged);
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Read once in the constructor to set the tick image's Source. It has no change handler,
        /// so assigning it later does not alter the shown image.
        /// </summary>
        public static readonly BindableProperty CheckedImageProperty =
            BindableProperty.Create("CheckedImage", typeof(ImageSource), typeof(MFAORadioButton),
                defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png"));
        public ImageSource CheckedImage
        {
            get { return (ImageSource)GetValue(CheckedImageProperty); }
            set { SetValue(CheckedImageProperty, value); }
        }
        public static readonly BindableProperty UnCheckedImageProperty =
            BindableProperty.Create("UnCheckedImage", typeof(ImageSource), typeof(MFAORadioButton),
                defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"));
        public ImageSource UnCheckedImage
        {
            get { return (ImageSource)GetValue(UnCheckedImageProperty); }
            set { SetValue(UnCheckedImageProperty, value); }
        }

        /// <summary>
        /// Defaults to true. When false, taps are ignored and both circle images are hidden.
        /// </summary>
        public static readonly BindableProperty IsEnableIconProperty =
            BindableProperty.Create("IsEnableIcon", typeof(bool), typeof(MFAORadioButton), true, BindingMode.TwoWay, propertyChanged: OnIsEnableIconChanged);
        public bool IsEnableIcon
        {
            get { return (bool)GetValue(IsEnableIconProperty); }
            set { SetValue(IsEnableIconProperty, value); }
        }

        /// <summary>
        /// Set from objValue at the end of the constructor.
        /// </summary>
        public string InvestmentObj { get; set; }

        /// <summary>
        /// _automationID is spliced into the AutomationIds: 3 gives rdo_obj3_mutualfund for both
        /// circles and lbl_obj3_mutualfund for the label.
        /// </summary>
        public MFAORadioButton(string text, string objValue, int _automationID = 1)
        {
            // Column 0 sizes to the label and column 1 takes the remaining width for the
            // right-aligned circles. Row 1 is a fixed 1-unit strip for the divider.
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition() { Height = 1 });

            // Spans both columns of row 0, so a tap anywhere on the row, not just on an icon,
            // toggles the button.
            StackLayout largeClick = new StackLayout();

            // Each circle takes 19 plus 20 on each side, 59 units wide, and 19 plus 19 above and
            // below, 57 tall.
            Image emptyCircle = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                Margin = new Thickness(20, 19, 20, 19),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 19,
                HeightRequest = 19,
                IsVisible = true
            };
            // Replaces the resource Source above with UnCheckedImage, which at this point still
            // holds the property default.
            emptyCircle.Source = UnCheckedImage;
            emptyCircle.AutomationId = "rdo_obj" + _automationID + "_mutualfund";
            Image fullCircle = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png"),
                Margin = new Thickness(20, 19, 20, 19),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 19,
                HeightRequest = 19,
                IsVisible = false
            };
            fullCircle.Source = CheckedImage;
            fullCircle.AutomationId = "rdo_obj" + _automationID + "_mutualfund";
            TapGestureRecognizer tapRECG = new TapGestureRecognizer();
            // Flips IsChecked, which swaps the icons through OnIsCheckedChanged, then raises
            // Selected, then passes the new bool to CheckedCommand. A disabled button does none of
            // these.
            tapRECG.Tapped += (sender,e) => {
                if(IsEnableIcon)
                {
                    IsChecked = !IsChecked;
                    Selected?.Invoke(this, new EventArgs());
                    CheckedCommand?.Execute(IsChecked);
                }
            };
            // The same recognizer instance is shared by the row and both images.
            largeClick.GestureRecognizers.Add(tapRECG);
            fullCircle.GestureRecognizers.Add(tapRECG);
            emptyCircle.GestureRecognizers.Add(tapRECG);

            Label label = new Label
            {
                Margin = new Thickness(0, 16, 20, 19),
                BindingContext = this,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = text
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            label.AutomationId = "lbl_obj" + _automationID + "_mutualfund";

            BoxView bottomBox = new BoxView
            {
                Color = (Color)Application.Current.Resources["LightGrayColor"],
                HeightRequest = 1
            };

            largeClick.Children.Add(fullCircle);
            largeClick.Children.Add(emptyCircle);
            largeClick.Children.Add(label);
            // These Add calls fix the grid's Children indices: 0 largeClick, 1 fullCircle, 2
            // emptyCircle, 3 label, 4 bottomBox. Both change handlers look up indices 1 and 2.
            Children.Add(largeClick, 0, 0);
            Children.Add(fullCircle, 1, 0);
            Children.Add(emptyCircle, 1, 0);
            Children.Add(label, 0, 0);
            Children.Add(bottomBox, 0, 1);

            // Without the span, largeClick and the divider would cover only the first column.
            Grid.SetColumnSpan(largeClick, 2);
            Grid.SetColumnSpan(bottomBox, 2);

            InvestmentObj = objValue;
        }

        /// <summary>
        /// Shows the tick image and hides the empty circle for true, and does the reverse for
        /// false. The type checks skip the update if Children 1 and 2 are not Images.
        /// </summary>
        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is MFAORadioButton button)
            {
                bool isChecked = (bool)newvalue;

                if (button.Children[1] is Image _fullImage && button.Children[2] is Image _emptyImage)
                {
                    if (isChecked)
                    {
                        _fullImage.IsVisible = true;
                        _emptyImage.IsVisible = false;
                    }
                    else
                    {
                        _fullImage.IsVisible = false;
                        _emptyImage.IsVisible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Re-enabling reruns OnIsCheckedChanged with the current IsChecked as both old and new
        /// values, which restores the circle that matches the state. Disabling hides both circles.
        /// </summary>
        private static void OnIsEnableIconChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is MFAORadioButton button)
            {
                bool isEnable = (bool)newvalue;

                if (button.Children[1] is Image _fullImage && button.Children[2] is Image _emptyImage)
                {
                    if (isEnable)
                    {
                        OnIsCheckedChanged(bindable, button.IsChecked, button.IsChecked);
                    }
                    else
                    {
                        _fullImage.IsVisible = false;
                        _emptyImage.IsVisible = false;
                    }
                }
            }
        }
    }
}
