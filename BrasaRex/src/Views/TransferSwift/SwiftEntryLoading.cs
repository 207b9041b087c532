/*
 * Builds a text input row: an Entry, or a Label showing the same text when entry is disabled,
 * beside an icon that a loading animation can replace, above a one-unit-high line whose color
 * marks state. Bindable properties take values in, and their static change callbacks push each
 * value onto the child views. Typed text goes through TxtBoxData_TextChanged, which enforces
 * MaxLength and the FilterData character set before writing back to Text, mirroring into the Label
 * and raising the control's own TextChanged. Focus changes recolor the line yellow or gray and set
 * ModeLineColor to match, and setting ModeLineColor to Red turns the line and text red.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    public class SwiftEntryLoading : Grid
    {
        /// <summary>
        /// Colors are looked up once per instance from the application's resource dictionary, so
        /// the keys YellowColor, LightGrayColor, RedColor and BlackColor must exist before any
        /// instance is built. Later changes to those resources don't reach an existing control.
        /// </summary>
        private Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        private Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        private Color LineRed = (Color)Application.Current.Resources["RedColor"];
        private Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        private BoxView lineColorEntry;
        private Entry txtBoxData;
        private Image iconImage;
        private Label lblData;
        private SyrorelImageAnimetion loading;
        /// <summary>
        /// Raised after each edit, with this control as sender and the final text, which may differ
        /// from what was typed when a limit or filter put the old text back.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// Forwards the inner Entry's Unfocused event, with the Entry as sender, after the line has
        /// been reset to gray.
        /// </summary>
        public event EventHandler<FocusEventArgs> UnFocused;

        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// The 20-unit right margin spaces the icon from the control's edge; the loading view
        /// copies this margin and only changes Top.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        /// <summary>
        /// PlaceHolder, EntryKeyborad and IsPassword forward straight to the inner Entry and have
        /// no BindableProperty, so they can be assigned but not bound.
        /// </summary>
        public string PlaceHolder
        {
            get => txtBoxData.Placeholder;
            set => txtBoxData.Placeholder = value;
        }

        /// <summary>
        /// Only Gray and Red change colors in OnModeLineColorChanged. Yellow, set on focus, relies
        /// on the focus handler having already painted the line.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create(
                nameof(ModeLineColor),
                typeof(ColorLineEntry),
                typeof(SwiftEntryLoading),
                ColorLineEntry.Gray,
                BindingMode.TwoWay, propertyChanged: OnModeLineColorChanged);

        public static readonly BindableProperty IsEnableEntryProperty =
            BindableProperty.Create(
                nameof(IsEnableEntry),
                typeof(bool),
                typeof(SwiftEntryLoading),
                true,
                BindingMode.TwoWay, propertyChanged: OnIsEnableEntryChanged);

        public static readonly BindableProperty TextProperty =
          BindableProperty.Create(
              nameof(Text),
              typeof(string),
              typeof(SwiftEntryLoading),
              default(string),
              BindingMode.TwoWay, propertyChanged: OnTextChanged);

        /// <summary>
        /// The default int.MaxValue means no limit. With no change callback, a new value is only
        /// applied at the next edit and does not trim text already present.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(
                nameof(MaxLength),
                typeof(int),
                typeof(SwiftEntryLoading),
                int.MaxValue,
                BindingMode.TwoWay);

        public static readonly BindableProperty IsVisibleIconProperty =
            BindableProperty.Create(
                nameof(IsVisibleIcon),
                typeof(bool),
                typeof(SwiftEntryLoading),
                true,
                BindingMode.TwoWay, propertyChanged: OnIsVisibleIconChanged);

        public static readonly BindableProperty IsVisibleLineProperty =
            BindableProperty.Create(
                nameof(IsVisibleLine),
                typeof(bool),
                typeof(SwiftEntryLoading),
                true,
                BindingMode.TwoWay, propertyChanged: OnIsVisibleLineChanged);

        public static readonly BindableProperty IconImageProperty =
            BindableProperty.Create(
                nameof(IconImage),
                typeof(ImageSource),
                typeof(SwiftEntryLoading),
                default(ImageSource),
                BindingMode.TwoWay, propertyChanged: OnIconImageChanged);

        /// <summary>
        /// No change callback here either, so changing the filter does not recheck the existing
        /// text.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty =
            BindableProperty.Create(
                nameof(FilterData),
                typeof(int),
                typeof(SwiftEntryLoading),
                default(int),
                BindingMode.TwoWay);

        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(
                nameof(IsLoading),
                typeof(bool),
                typeof(SwiftEntryLoading),
                default(bool),
                BindingMode.TwoWay, propertyChanged: OnIsLoadingChanged);

        /// <summary>
        /// The default of 50 matches the initial HeightRequest the constructor gives both the Entry
        /// and the Label.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty =
            BindableProperty.Create(
                nameof(HeightRequestEntry),
                typeof(double),
                typeof(Image),
                default(double)+ 50,
                BindingMode.TwoWay, propertyChanged: OnHeightRequestEntryChanged);

        /// <summary>
        /// The default of 6 equals the Top margin the constructor gives the loading view when
        /// HeightRequestEntry is 50.
        /// </summary>
        public static readonly BindableProperty PaddingTopLoadingProperty =
            BindableProperty.Create(
                nameof(PaddingTopLoading),
                typeof(double),
                typeof(Image),
                default(double) + 6,
                BindingMode.TwoWay, propertyChanged: OnPaddingTopLoadingChanged);

        public ImageSource IconImage
        {
            get => (ImageSource)GetValue(IconImageProperty);
            set => SetValue(IconImageProperty, value);
        }

        public bool IsVisibleLine
        {
            get => (bool)GetValue(IsVisibleLineProperty);
            set => SetValue(IsVisibleLineProperty, value);
        }

        public bool IsVisibleIcon
        {
            get => (bool)GetValue(IsVisibleIconProperty);
            set => SetValue(IsVisibleIconProperty, value);
        }

        public Keyboard EntryKeyborad
        {
            get => txtBoxData.Keyboard;
            set => txtBoxData.Keyboard = value;
        }

        public bool IsPassword
        {
            get => txtBoxData.IsPassword;
            set => txtBoxData.IsPassword = value;
        }

        public ColorLineEntry ModeLineColor
        {
            get => (ColorLineEntry)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }

        public bool IsEnableEntry
        {
            get => (bool)GetValue(IsEnableEntryProperty);
            set => SetValue(IsEnableEntryProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// 0 = all, 1 = integer, 2 = text and number, 3 = text number and thai, 4 = text number space and /,’.()
        /// </summary>
        public int FilterData
        {
            get => (int)GetValue(FilterDataProperty);
            set => SetValue(FilterDataProperty, value);
        }
        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public double HeightRequestEntry
        {
            get => (double)GetValue(HeightRequestEntryProperty);
            set => SetValue(HeightRequestEntryProperty, value);
        }

        public double PaddingTopLoading
        {
            get => (double)GetValue(PaddingTopLoadingProperty);
            set => SetValue(PaddingTopLoadingProperty, value);
        }

        /// <summary>
        /// Builds the layout once. The child views read the bindable properties' default values
        /// here, because no caller value is set yet, and later values arrive through the change
        /// callbacks.
        /// </summary>
        public SwiftEntryLoading()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            // Row 0 takes the remaining height for the input, and row 1 sizes to the line. Column
            // 0 takes the width, and column 1 sizes to the icon or loading view.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            lineColorEntry = new BoxView { Color = LineGray, HeightRequest = 1, Margin = _marginLine, IsVisible = IsVisibleLine };
            iconImage = new Image { Source = IconImage, WidthRequest = 18, HeightRequest = 18, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit, Margin = _marginIcon, IsVisible = IsVisibleIcon };
            // The Entry and the Label share one stack, and IsEnableEntry keeps exactly one of them
            // visible, so the Label serves as a read-only display of the same text.
            txtBoxData = new Entry 
            { 
                IsVisible = IsEnableEntry, 
                Margin = _marginEntry ,
                HeightRequest = 50,
            };
            lblData = new Label 
            { 
                IsVisible = !IsEnableEntry, 
                Margin = _marginLabel,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 50,
            };

            var gridAll = new StackLayout { Margin = new Thickness(0), Padding = new Thickness(0), Spacing = 0 , Orientation = StackOrientation.Vertical };
            var gridIconLoading = new StackLayout { Margin = new Thickness(0), Padding = new Thickness(0), Spacing = 0, Orientation = StackOrientation.Horizontal };

            iconImage.SetBinding(IconImageProperty, "Source");

            txtBoxData.TextChanged += TxtBoxData_TextChanged;
            lblData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblData.TextColor = BlackColor;
            txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Entry-MainBody");
            txtBoxData.TextColor = BlackColor;

            txtBoxData.BindingContext = this;
            lblData.BindingContext = this;

            Thickness newMarginIcon = _marginIcon;
            // With the default HeightRequestEntry of 50 this gives Top = (50 - 50) / 2 + 6 = 6,
            // while the copied margin keeps 20 on the right.
            newMarginIcon.Top = (HeightRequestEntry - 50)/2+6;
            loading = new SyrorelImageAnimetion { WidthRequest = 20, HeightRequest = 10, IsVisible = false, Margin = newMarginIcon };

            iconImage.SetBinding(IconImageProperty, "Source");
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;

            gridAll.Children.Add(txtBoxData);
            gridAll.Children.Add(lblData);

            gridIconLoading.Children.Add(iconImage);
            gridIconLoading.Children.Add(loading);

            // The text stack sits in row 0, column 0; the icon and loading view sit in row 0,
            // column 1; the line sits in row 1, spanning both columns.
            Children.Add(gridAll, 0, 0);
            Children.Add(gridIconLoading, 1, 0);
            Children.Add(lineColorEntry, 0, 1);
            
            SetColumnSpan(lineColorEntry, 2);
        }

        /// <summary>
        /// Returns the line and text to gray and black and ModeLineColor to Gray, which clears a
        /// Red state, then notifies listeners. Exceptions are swallowed, so UnFocused is skipped if
        /// an earlier step throws.
        /// </summary>
        private void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                lineColorEntry.Color = LineGray;
                txtBoxData.TextColor = BlackColor;
                ModeLineColor = ColorLineEntry.Gray;
                UnFocused?.Invoke(sender, e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Paints the line yellow directly, because Yellow has no case in OnModeLineColorChanged;
        /// exceptions are swallowed.
        /// </summary>
        private void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                lineColorEntry.Color = LineYellow;
                txtBoxData.TextColor = BlackColor;
                ModeLineColor = ColorLineEntry.Yellow;
            }
            catch (Exception)
            {
            }
        }

        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            string oldText = e.OldTextValue;
            string newText = e.NewTextValue;

            // When the new text is longer than MaxLength, the Entry goes back to the previous
            // text, cut to MaxLength if that was also too long. Example with MaxLength 5: old
            // 12345 and typed 123456 gives 12345. Writing Entry.Text raises TextChanged again, so
            // this handler runs nested for the restored value before the outer call continues.
            if(!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0 && e.NewTextValue.Length > MaxLength)
            {
                ((Entry)sender).Text = oldText?.Length > MaxLength ? oldText.Substring(0, MaxLength) : oldText;
                newText = ((Entry)sender).Text;
            }

            // The filter runs on the text left after the length check, and mode 0 or empty text
            // skips it. A rejected edit restores the whole old text: with mode 1, old 12 and typed
            // 12a go back to 12.
            if (FilterData != 0 && !string.IsNullOrEmpty(newText) && !CHeckFilterData(FilterData, newText))
            {
                ((Entry)sender).Text = oldText;
                newText = oldText;
            }

            // Writing Text fires OnTextChanged, which assigns the same string to the Entry, so no
            // further TextChanged follows. The Label is kept in step for when the Entry is hidden.
            Text = newText;
            lblData.Text = newText;
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldText, newText));
        }

        /// <summary>
        /// Returns true only when every character of text is in the set for modeFilter. One
        /// character outside the set makes the result false, though the loop keeps scanning. Modes
        /// other than 1 to 4 accept anything, and an exception yields false.
        /// </summary>
        private bool CHeckFilterData(int modeFilter,string text)
        {
            bool flag = true;
            try
            {
                string filter = "";
                switch (modeFilter)
                {
                    case 1:
                        filter = "0123456789";
                        // Each char is tested on its own, so a character stored as a surrogate
                        // pair never matches and is rejected.
                        foreach (var item in text.ToCharArray())
                        {
                            if (!filter.Contains(item.ToString()))
                            {
                                flag = false;
                            }
                        }
                        break;
                    case 2:
                        filter = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!filter.Contains(item.ToString()))
                            {
                                flag = false;
                            }
                        }
                        break;
                    case 3:
                        filter = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!filter.Contains(item.ToString()))
                            {
                                flag = false;
                            }
                        }
                        break;
                    case 4:
                        // Besides letters and digits, mode 4 allows space and the listed
                        // punctuation, including the typographic apostrophe ’ but not the plain
                        // apostrophe.
                        filter = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ /,’.()";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!filter.Contains(item.ToString()))
                            {
                                flag = false;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Pushes an outside Text value into the Entry. If the value differs, the Entry's
        /// TextChanged runs TxtBoxData_TextChanged, so bound values pass the same length and filter
        /// checks and reach the Label.
        /// </summary>
        static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading entryCustom = (SwiftEntryLoading)bindable;
            string selectedDate = (string)newValue;
            entryCustom.txtBoxData.Text = selectedDate;
        }

        /// <summary>
        /// Gray restores a gray line and black text, and Red paints both red. Yellow falls to
        /// default and changes nothing here.
        /// </summary>
        static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            ColorLineEntry mode = (ColorLineEntry)newValue;
            switch (mode)
            {
                case ColorLineEntry.Gray:
                    {
                        checker.lineColorEntry.Color = checker.LineGray;
                        checker.txtBoxData.TextColor = checker.BlackColor;
                        break;
                    }
                case ColorLineEntry.Red:
                    {
                        checker.lineColorEntry.Color = checker.LineRed;
                        checker.txtBoxData.TextColor = checker.LineRed;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Swaps which of the Entry and the Label is shown; the Label holds the last text that
        /// passed TxtBoxData_TextChanged.
        /// </summary>
        static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            bool newIsEnable = (bool)newValue;
            checker.txtBoxData.IsVisible = newIsEnable;
            checker.lblData.IsVisible = !newIsEnable;
        }

        /// <summary>
        /// Sets the icon's visibility directly. A later change of IsLoading to false makes the icon
        /// visible whatever this value is.
        /// </summary>
        static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            bool newIsVisibleKeyDEC = (bool)newValue;
            checker.iconImage.IsVisible = newIsVisibleKeyDEC;
        }

        static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            bool newIsVisibleKeyDEC = (bool)newValue;
            checker.lineColorEntry.IsVisible = newIsVisibleKeyDEC;
        }

        static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            Style selectedDate = (Style)newValue;
            checker.txtBoxData.Style = selectedDate;
        }

        /// <summary>
        /// Copies the bound image source onto the inner Image; a null value leaves the icon blank.
        /// </summary>
        static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            ImageSource imgSource = (ImageSource)newValue;
            checker.iconImage.Source = imgSource;
        }

        /// <summary>
        /// The loading view and the icon share column 1 and are swapped: true shows the animation
        /// and hides the icon, and false does the reverse.
        /// </summary>
        static void OnIsLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            bool isAnimate = (bool)newValue;
            if (isAnimate)
            {
                checker.loading.IsVisible = true;
                checker.iconImage.IsVisible = false;
            }
            else
            {
                checker.loading.IsVisible = false;
                checker.iconImage.IsVisible = true;
            }
        }

        /// <summary>
        /// Resizes the Entry and the Label together so that switching IsEnableEntry keeps the row
        /// height. The loading view's top margin is not recomputed here, so PaddingTopLoading must
        /// be set to move it.
        /// </summary>
        static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            double height = (double)newValue;
            checker.txtBoxData.HeightRequest = height;
            checker.lblData.HeightRequest= height;
        }

        /// <summary>
        /// Thickness is a struct, so the margin is copied, edited and assigned back, and only Top
        /// changes.
        /// </summary>
        static void OnPaddingTopLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SwiftEntryLoading checker = (SwiftEntryLoading)bindable;
            double height = (double)newValue;
            var newMarginIcon = checker.loading.Margin;
            newMarginIcon.Top = height;
            checker.loading.Margin = newMarginIcon;

        }
    }
}
