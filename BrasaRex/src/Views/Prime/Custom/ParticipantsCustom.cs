/*
 * Shows a title and a limit line on the left and a minus/number/plus stepper on the right, with
 * the number kept between MinNumber and MaxNumber. Bindable Text, SubText, MaxNumber, MinNumber
 * and DefaultNumber drive the control through their change callbacks. The text callbacks fill the
 * labels, while the number callbacks recompute the two disable flags and then swap the button
 * images. Number is a plain property that raises its own change notification, and the centre label
 * binds to it with this control as its binding context. Button taps step Number by one and refresh
 * the same flags and images.
 */
using System;
using BrasaRex.Resources;
using Xamarin.Forms;
 
namespace BrasaRex.Views.Prime.Custom
{
    public class ParticipantsCustom : Grid
    {
        #region Binding
        /// <summary>
        /// Two-way binding lets a bound source see changes; the callback copies each non-null value
        /// into the title label.
        /// </summary>
        public static readonly BindableProperty TextProperty =
             BindableProperty.Create("Text",
                                     typeof(string),
                                     typeof(ParticipantsCustom),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: onTextChanged);
 
        /// <summary>
        /// The callback turns the value into the bracketed limit line beneath the title.
        /// </summary>
        public static readonly BindableProperty SubTextProperty =
            BindableProperty.Create("SubText",
                                    typeof(string),
                                    typeof(ParticipantsCustom),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: onSubTextChanged);
 
        /// <summary>
        /// Defaults to 0; the callback re-evaluates only the plus button, since only reaching the
        /// maximum disables it.
        /// </summary>
        public static readonly BindableProperty MaxNumberProperty =
             BindableProperty.Create("MaxNumber",
                                     typeof(int),
                                     typeof(ParticipantsCustom),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: onMaxChanged,
                                     defaultValue: 0);
 
        /// <summary>
        /// The matching CLR property has no setter, so this value arrives through a binding or
        /// SetValue; the callback re-evaluates only the minus button.
        /// </summary>
        public static readonly BindableProperty MinNumberProperty =
             BindableProperty.Create("MinNumber",
                                     typeof(int),
                                     typeof(ParticipantsCustom),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: onMinChanged,
                                     defaultValue: 0);
 
        /// <summary>
        /// Change callbacks fire only when the stored value actually changes, so assigning
        /// DefaultNumber its current value does not reset Number.
        /// </summary>
        public static readonly BindableProperty DefaultNumberProperty =
             BindableProperty.Create("DefaultNumber",
                                     typeof(int),
                                     typeof(ParticipantsCustom),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: onDefaultNumberChanged,
                                    defaultValue: 0);
        #endregion
 
        private Label LabelParticepants;
        private Label subLabelMaxtext;
        private Label numberBinding;
 
        /// <summary>
        /// Number is stored here rather than in a bindable property, so its only change signal is
        /// the OnPropertyChanged call in its setter.
        /// </summary>
        private int _number;
        private bool _isImagePlusDisable;
        private bool _isImageMinusDisable;
        private string _imageUrl;
        private ImageButton decreaseImageButton;
        private ImageButton increaseImageButton;
 
        public ParticipantsCustom()
        {
            // Any exception during construction is swallowed, which leaves a partly built control.
            try
            {
                VerticalOptions = LayoutOptions.Center;
                RowSpacing = 0;
                Padding = new Thickness(0, 5, 0, 20);
                // Column 0 sizes to the labels and column 1 takes the remaining width; row 0
                // stretches while row 1 fits the limit line.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                HeightRequest = 60;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                BackgroundColor = Color.FromRgb(111, 95, 94);
 
                // Every bindable value is still at its default of 0 here, so Number, MinNumber and
                // MaxNumber are equal and both buttons start disabled. For example, setting only
                // MaxNumber to 5 later enables plus, but minus stays disabled because 0 still
                // equals MinNumber.
                IsImagePlusDisable = Number == MaxNumber ? true : false;
                IsImageMinusDisable = Number == MinNumber ? true : false;
 
                // DefaultNumber is still 0 during construction, so Number stays 0; real defaults
                // arrive later through onDefaultNumberChanged.
                Number = DefaultNumber;
 
                LabelParticepants = new Label
                {
                    Margin = new Thickness(25, 0, 0, 0),
                    VerticalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"]
                };
 
                subLabelMaxtext = new Label
                {
                    Margin = new Thickness(25, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"]
                };
 
                Grid containerNumberButton = new Grid();
 
                // The images for both buttons come from SetMinusImageUrl and SetPlusImageUrl. A
                // disabled image does not block taps; the range guards in the click handlers do.
                decreaseImageButton = new ImageButton
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.Transparent,
 
                };
                decreaseImageButton.Clicked += DecreaseButtonClicked;
 
                increaseImageButton = new ImageButton
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.Transparent,
                };
                increaseImageButton.Clicked += IncreaseButtonClicked;
 
                // These calls must follow the creation of both buttons, since they write to the
                // buttons' Source.
                SetMinusImageUrl();
                SetPlusImageUrl();
 
                // The text is seeded from Number and then kept in step by the binding below, which
                // listens for the "Number" notification raised by the Number setter.
                numberBinding = new Label
                {
                    Style = (Style)Application.Current.Resources["Style-Label-Num-Prime"],
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = Number.ToString(),
                    Margin = new Thickness(10, -5, 10, 0),
                    BindingContext = this
                };
 
                numberBinding.SetBinding(Label.TextProperty, "Number");
 
                containerNumberButton.RowSpacing = 0;
                containerNumberButton.Padding = new Thickness(0, 10, 25, 0);
                containerNumberButton.HorizontalOptions = LayoutOptions.End;
                containerNumberButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                containerNumberButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                containerNumberButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                containerNumberButton.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // The stepper grid defaults to row 0, column 0 and spans both rows and all
                // columns, so it sits level with both labels and HorizontalOptions End pushes it
                // to the right edge.
                Grid.SetRowSpan(containerNumberButton, 2);
                Grid.SetColumnSpan(containerNumberButton, 10);
 
                Grid.SetColumn(decreaseImageButton, 0);
                Grid.SetColumn(numberBinding, 1);
                Grid.SetColumn(increaseImageButton, 2);
 
                containerNumberButton.Children.Add(decreaseImageButton);
                containerNumberButton.Children.Add(numberBinding);
                containerNumberButton.Children.Add(increaseImageButton);
 
                // The title goes in column 0, row 0, and the limit line sits beneath it in row 1.
                Children.Add(LabelParticepants, 0, 0);
                Children.Add(subLabelMaxtext, 0, 1);
                Children.Add(containerNumberButton);
            }
            catch (Exception)
            {
            }
        }
        public string Text
        {
            set => SetValue(TextProperty, value);
            get => (string)GetValue(TextProperty);
        }
 
        public string SubText
        {
            set => SetValue(SubTextProperty, value);
            get => (string)GetValue(SubTextProperty);
        }
 
        public int MaxNumber
        {
            set => SetValue(MaxNumberProperty, value);
            get => (int)GetValue(MaxNumberProperty);
        }
 
        public int MinNumber
        {
            get => (int)GetValue(MinNumberProperty);
        }
        public int DefaultNumber
        {
            set
            {
                SetValue(DefaultNumberProperty, value);
                OnPropertyChanged("DefaultNumber");
            }
            get => (int)GetValue(DefaultNumberProperty);
        }
        /// <summary>
        /// Assigning Number neither checks the limits nor touches the flags; flags and images
        /// change only through the click handlers and the Max, Min and Default callbacks.
        /// </summary>
        public int Number
        {
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
            get => _number;
        }
        /// <summary>
        /// Both flags raise a notification but do not redraw anything; every path that sets them
        /// calls SetPlusImageUrl or SetMinusImageUrl afterwards.
        /// </summary>
        public bool IsImagePlusDisable
        {
            set
            {
                _isImagePlusDisable = value;
                OnPropertyChanged("IsImagePlusDisable");
            }
            get => _isImagePlusDisable;
        }
        public bool IsImageMinusDisable
        {
            set
            {
                _isImageMinusDisable = value;
                OnPropertyChanged("IsImageMinusDisable");
            }
            get => _isImageMinusDisable;
        }
        public string ImageUrl
        {
            set
            {
                _imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
            get => _imageUrl;
        }
 
        /// <summary>
        /// Null values are ignored, so clearing Text leaves the previous title on screen.
        /// </summary>
        private static void onTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var custom = bindable as ParticipantsCustom;
 
            if (custom != null && newvalue != null)
            {
                custom.LabelParticepants.Text = newvalue.ToString();
            }
        }
 
        private static void onSubTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var custom = bindable as ParticipantsCustom;
 
            if (custom != null && newvalue != null)
            {
                // Compares the text form: "1" uses the singular seat word and anything else the
                // plural, so "4" yields "( " + activity_max + " 4 " + activity_seats + " )".
                if (newvalue.ToString() != "1")
                {
                    custom.subLabelMaxtext.Text = "( " + PrimeResources.activity_max + " " + newvalue.ToString() + " " + PrimeResources.activity_seats + " )";
                }
                else
                {
                    custom.subLabelMaxtext.Text = "( " + PrimeResources.activity_max + " " + newvalue.ToString() + " " + PrimeResources.activity_seat + " )";
                }
            }
        }

        /// <summary>
        /// Resets Number to the new default, discarding earlier steps, and re-evaluates both flags
        /// by exact equality with the limits. For example, with MinNumber 1 and MaxNumber 4, a
        /// default of 4 gives Number 4 with plus disabled and minus enabled.
        /// </summary>
        private static void onDefaultNumberChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var custom = bindable as ParticipantsCustom;
 
            if (custom != null && newvalue != null)
            {
                custom.Number = custom.DefaultNumber;
                custom.IsImagePlusDisable = custom.Number == custom.MaxNumber ? true : false;
                custom.IsImageMinusDisable = custom.Number == custom.MinNumber ? true : false;
                custom.SetPlusImageUrl();
                custom.SetMinusImageUrl();
            }
        }

        /// <summary>
        /// Only the plus side depends on the maximum, so only its flag and image are recomputed.
        /// </summary>
        private static void onMaxChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var custom = bindable as ParticipantsCustom;
 
            if (custom != null && newvalue != null)
            {
                custom.IsImagePlusDisable = custom.Number == custom.MaxNumber ? true : false;
                custom.SetPlusImageUrl();
            }
        }

        private static void onMinChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var custom = bindable as ParticipantsCustom;
 
            if (custom != null && newvalue != null)
            {
                custom.IsImageMinusDisable = custom.Number == custom.MinNumber ? true : false;
                custom.SetMinusImageUrl();
            }
        }
 
        /// <summary>
        /// Ignores the tap at the maximum; otherwise adds one and sets the flags. With MinNumber 1
        /// and MaxNumber 3, going from 2 to 3 disables plus and keeps minus enabled, while going
        /// from 1 to 2 enables both. A result matching neither branch leaves the flags as they
        /// were.
        /// </summary>
        private void IncreaseButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Number == MaxNumber)
                {
                    return;
                }
 
                Number += 1;
 
                if (Number < MaxNumber && Number > MinNumber)
                {
                    IsImagePlusDisable = false;
                    IsImageMinusDisable = false;
                }
                else if (Number == MaxNumber && Number > MinNumber)
                {
                    IsImagePlusDisable = true;
                    IsImageMinusDisable = false;
                }
                SetPlusImageUrl();
                SetMinusImageUrl();
            }
            catch (Exception)
            {
            }
        }
 
        /// <summary>
        /// Ignores the tap at the minimum; otherwise subtracts one. With MinNumber 1 and MaxNumber
        /// 3, going from 2 to 1 disables minus and enables plus, while going from 3 to 2 enables
        /// both.
        /// </summary>
        private void DecreaseButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Number == MinNumber)
                {
                    return;
                }
 
                Number -= 1;
 
                if (Number > MinNumber && Number < MaxNumber)
                {
                    IsImagePlusDisable = false;
                    IsImageMinusDisable = false;
                }
                else if (Number == MinNumber && Number < MaxNumber)
                {
                    IsImagePlusDisable = false;
                    IsImageMinusDisable = true;
                }
 
                SetPlusImageUrl();
                SetMinusImageUrl();
            }
            catch (Exception)
            {
            }
        }
 
        /// <summary>
        /// Maps the plus flag to the normal or greyed embedded image; the change is only visual.
        /// </summary>
        private void SetPlusImageUrl()
        {
            try
            {
                increaseImageButton.Source = !IsImagePlusDisable ? ImageSource.FromResource("BrasaRex.Images.Prime.icon_increase_button.png") : ImageSource.FromResource("BrasaRex.Images.Prime.icon_increase_button_disable.png");
            }
            catch (Exception)
            {
            }
        }
 
        private void SetMinusImageUrl()
        {
            try
            {
                decreaseImageButton.Source = !IsImageMinusDisable ? ImageSource.FromResource("BrasaRex.Images.Prime.icon_decrease_button.png") : ImageSource.FromResource("BrasaRex.Images.Prime.icon_decrease_button_disable.png");
            }
            catch (Exception)
            {
            }
        }
    }
}
