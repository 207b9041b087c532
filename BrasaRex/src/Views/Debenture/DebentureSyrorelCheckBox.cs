/*
 * A tappable checkbox built as a two-column Grid: column 0 holds a checked and an unchecked image
 * stacked in the same cell, and column 1 holds a label bound to Text. A tap flips IsChecked. The
 * IsChecked change callback then swaps which image is visible. After that the Checked event and
 * CheckedCommand run, in that order. The callback finds the images by their position in Children,
 * so the order in which the constructor adds children is part of the contract.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Debenture
{
    public class DebentureSyrorelCheckBox : Grid
    {
        /// <summary>
        /// Raised after every tap, once IsChecked already holds the new value. It is not raised
        /// when IsChecked is set from code or a binding.
        /// </summary>
        public event EventHandler Checked;

        public Command CheckedCommand
        {
            get => (Command)GetValue(CheckedCommandProperty);
            set => SetValue(CheckedCommandProperty, value);
        }

        /// <summary>
        /// The command is executed with the new IsChecked value as its parameter, so a tap that
        /// checks the box passes true.
        /// </summary>
        public static readonly BindableProperty CheckedCommandProperty
            = BindableProperty.Create("CheckedCommand", typeof(Command), typeof(DebentureSyrorelCheckBox), null, BindingMode.OneWay);


        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        /// <summary>
        /// TwoWay by default, so taps write back to the bound source. The change callback only runs
        /// when the value actually differs; setting false while already false does nothing.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty
            = BindableProperty.Create("IsChecked", typeof(bool), typeof(DebentureSyrorelCheckBox), false, BindingMode.TwoWay, null, OnIsCheckedChanged);


        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty TextProperty
            = BindableProperty.Create("Text", typeof(string), typeof(DebentureSyrorelCheckBox), "", BindingMode.OneWay);


        public ImageSource CheckedImage
        {
            get => (ImageSource)GetValue(CheckedImageProperty);
            set => SetValue(CheckedImageProperty, value);
        }

        /// <summary>
        /// On Android the image is given as a bare file name, and on other platforms under an
        /// Images/ folder.
        /// </summary>
        public static readonly BindableProperty CheckedImageProperty
            = BindableProperty.Create("CheckedImage", typeof(ImageSource), typeof(DebentureSyrorelCheckBox),
                Device.RuntimePlatform == "Android" ? ImageSource.FromFile("checkbox_brownish_tick.png") : ImageSource.FromFile("Images/checkbox_brownish_tick.png"),
                BindingMode.OneWay);

        public ImageSource UnCheckedImage
        {
            get => (ImageSource)GetValue(UnCheckedImageProperty);
            set => SetValue(UnCheckedImageProperty, value);
        }

        public static readonly BindableProperty UnCheckedImageProperty
            = BindableProperty.Create("UnCheckedImage", typeof(ImageSource), typeof(DebentureSyrorelCheckBox),
                Device.RuntimePlatform == "Android" ? ImageSource.FromFile("checkbox_brownish.png") : ImageSource.FromFile("Images/checkbox_brownish.png"),
                BindingMode.OneWay);

        /// <summary>
        /// The images read CheckedImage and UnCheckedImage here, so they get whatever value those
        /// properties hold at construction.
        /// </summary>
        public DebentureSyrorelCheckBox()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            //Build our image representations

            var falseImage = new Xamarin.Forms.Image
            {
                Margin = new Thickness(20, 19, 0, 19),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 19,
                HeightRequest = 19,

                IsVisible = true,
                Source = (ImageSource)UnCheckedImage,
                AutomationId = "chk_agreeSuitAssessment_Debenture"
            };

            // Starts hidden because IsChecked defaults to false, matching the falseImage above,
            // which starts visible.
            var trueImage = new Xamarin.Forms.Image()
            {
                Margin = new Thickness(20, 19, 0, 19),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 19,
                HeightRequest = 19,

                IsVisible = false,
                Source = (ImageSource)CheckedImage,
                AutomationId = "chk_agreeSuitAssessment_Debenture"
            };

            // One recognizer is shared by both images, and only the visible image can be tapped.
            // The label has none, so tapping the text does not toggle.
            var tapGestureReocgnizer = new TapGestureRecognizer();
            tapGestureReocgnizer.Tapped += (sender, e) =>
            {
                // SetValue runs OnIsCheckedChanged synchronously, so the images are already
                // swapped before the event and command below fire.
                IsChecked = !IsChecked;

                Checked?.Invoke(this, new EventArgs());

                CheckedCommand?.Execute(IsChecked);
            };

            trueImage.GestureRecognizers.Add(tapGestureReocgnizer);
            falseImage.GestureRecognizers.Add(tapGestureReocgnizer);

            Label label = new Label
            {
                Margin = new Thickness(0, 16, 20, 19),
                BindingContext = this,
                TextColor = (Color)Application.Current.Resources["MaroonColor"],
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "chk_agreeSuitAssessment_Debenture"
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            // BindingContext is this control, so the label's text follows the Text property.
            label.SetBinding(Label.TextProperty, new Binding("Text", mode: BindingMode.Default));

            // Children[0] is the checked image and Children[1] the unchecked one;
            // OnIsCheckedChanged relies on these indices.
            Children.Add(trueImage, 0, 0);
            Children.Add(falseImage, 0, 0);
            Children.Add(label, 1, 0);
        }

        static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var checkbox = bindable as DebentureSyrorelCheckBox;

            if (checkbox != null)
            {
                bool value = (bool)newvalue;

                // Despite the local names, index 0 is the checked image and index 1 the unchecked
                // one. So for true, the checked image is shown and the unchecked one hidden.
                var falseImage = checkbox.Children[0] as Xamarin.Forms.Image;
                var trueImage = checkbox.Children[1] as Xamarin.Forms.Image;

                // If the children were reordered so these casts fail, the visuals silently stop
                // updating.
                if (falseImage != null && trueImage != null)
                {
                    if (value)
                    {
                        falseImage.IsVisible = true;
                        trueImage.IsVisible = false;
                    }
                    else
                    {
                        falseImage.IsVisible = false;
                        trueImage.IsVisible = true;
                    }
                }
            }
        }
    }
}
