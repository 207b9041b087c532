/*
 * Builds a two-row grid control that pairs a text field with a tick-style radio button and an
 * underline whose color follows focus and an error flag. Typed text flows from the inner Entry
 * through TxtBoxData_TextChanged. That handler filters by character class, truncates to MaxLength,
 * copies the result into the read-only label and the bindable Text, and then raises the public
 * TextChanged event. Setting Text from outside goes the other way, through OnTextChanged into the
 * Entry, which re-enters the same handler. Bindable-property callbacks push the other settings
 * into the child views, and the radio button's CheckChanged is copied into IsChecked before
 * OnButtonClicked is raised.
 */
using BrasaRex.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    internal class SyrorelEntryWithCheckButton : Xamarin.Forms.Grid
    {
        /// <summary>
        /// These are looked up in the application resources each time an instance is created, so
        /// all four keys must exist before construction, because the ResourceDictionary indexer
        /// throws on a missing key.
        /// </summary>
        private Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        private Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        private Color LineRed = (Color)Application.Current.Resources["RedColor"];
        private Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// The right margin of 20 keeps the radio button and the loading image off the grid's right
        /// edge; the loading image starts from a copy of this value in the constructor.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler OnButtonClicked;

        public string PlaceHolder
        {
            get { return txtBoxData.Placeholder; }
            set { txtBoxData.Placeholder = value; }
        }
        /// <summary>
        /// This is a plain property, not bindable. It is written only from
        /// RadioButton_CheckChanged, and writing it from outside does not change the radio button's
        /// image.
        /// </summary>
        public bool IsChecked { get; set; }
        public bool IsVisibleLine
        {
            get { return (bool)GetValue(IsVisibleLineProperty); }
            set { SetValue(IsVisibleLineProperty, value); }
        }
        public Keyboard EntryKeyborad
        {
            get { return txtBoxData.Keyboard; }
            set { txtBoxData.Keyboard = value; }
        }
        public bool IsPassword
        {
            get { return txtBoxData.IsPassword; }
            set { txtBoxData.IsPassword = value; }
        }
        public ColorLineEntry ModeLineColor
        {
            get { return (ColorLineEntry)GetValue(ModeLineColorProperty); }
            set { SetValue(ModeLineColorProperty, value); }
        }
        public bool IsEnableEntry
        {
            get { return (bool)GetValue(IsEnableEntryProperty); }
            set { SetValue(IsEnableEntryProperty, value); }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        /// <summary>
        /// Selects the character class accepted while typing: 1 allows digits only, 2 allows ASCII
        /// letters and digits, and any other value accepts all text (see CHeckFilterData).
        /// </summary>
        public int FilterData
        {
            get { return (int)GetValue(FilterDataProperty); }
            set { SetValue(FilterDataProperty, value); }
        }
        public double HeightRequestEntry
        {
            get { return (double)GetValue(HeightRequestEntryProperty); }
            set { SetValue(HeightRequestEntryProperty, value); }
        }
        public double PaddingTopLoading
        {
            get { return (double)GetValue(PaddingTopLoadingProperty); }
            set { SetValue(PaddingTopLoadingProperty, value); }
        }
        public bool IsBadInput
        {
            get { return (bool)GetValue(IsBadInputProperty); }
            set { SetValue(IsBadInputProperty, value); }
        }

        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(nameof(ModeLineColor),
            typeof(ColorLineEntry),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: ColorLineEntry.Gray,
            propertyChanged: OnModeLineColorChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsEnableEntryProperty = BindableProperty.Create(nameof(IsEnableEntry),
            typeof(bool),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: true,
            propertyChanged: OnIsEnableEntryChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
            typeof(string),
            typeof(SyrorelEntryWithCheckButton),
            propertyChanged: OnTextChanged,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default of int.MaxValue means no truncation happens until a smaller limit is set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength),
            typeof(int),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: int.MaxValue,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(nameof(IsVisibleLine),
            typeof(bool),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: true,
            propertyChanged: OnIsVisibleLineChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(nameof(FilterData),
            typeof(int),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The change callback runs only when the value differs from this default of 50, so the
        /// constructor also sets HeightRequest = 50 on the entry and label directly.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty = BindableProperty.Create(nameof(HeightRequestEntry),
            typeof(double),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: 50d,
            propertyChanged: OnHeightRequestEntryChanged,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Sets the top margin of the loading image. The callback does not run for the default, so
        /// the constructor works out the same 6 on its own.
        /// </summary>
        public static readonly BindableProperty PaddingTopLoadingProperty = BindableProperty.Create(nameof(PaddingTopLoading),
            typeof(double),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: 6d,
            propertyChanged: OnPaddingTopLoadingChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsBadInputProperty = BindableProperty.Create(nameof(IsBadInput),
            typeof(bool),
            typeof(SyrorelEntryWithCheckButton),
            defaultValue: false,
            propertyChanged: OnIsBadInputChanged,
            defaultBindingMode: BindingMode.TwoWay);

        private BoxView lineColorEntry;

        private Entry txtBoxData;

        private Label lblData;

        private SyrorelImageAnimetion loading;
        private SyrorelRadioButton radioButton;

        /// <summary>
        /// Lays out a 2x2 grid. Row 0 holds the entry/label stack in the star-sized column 0 and
        /// the radio button/loading stack in the auto-sized column 1. Row 1 holds the one-unit-high
        /// underline spanning both columns.
        /// </summary>
        public SyrorelEntryWithCheckButton()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            lineColorEntry = new BoxView
            {
                Color = LineGray,
                HeightRequest = 1,
                Margin = _marginLine,
                IsVisible = IsVisibleLine,
            };

            radioButton = new SyrorelRadioButton
            {
                UnCheckedImageSource = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                CheckedImageSource = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png"),
                WidthRequest = 18,
                HeightRequest = 18,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = _marginIcon,
                IsVisible = true,
            };

            // The entry and the label share one stack, and only one of them is visible at a time.
            // IsEnableEntry is still at its default of true here, so the entry shows and the label
            // hides until OnIsEnableEntryChanged flips them.
            txtBoxData = new Entry { IsVisible = IsEnableEntry, Margin = _marginEntry, HeightRequest = 50 };

            lblData = new Label { IsVisible = !IsEnableEntry, Margin = _marginLabel, VerticalTextAlignment = TextAlignment.Center, HeightRequest = 50 };

            StackLayout stackLayout_txtBoxData_lblData = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };

            StackLayout stackLayout_radioButton_loading = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
            };

            radioButton.CheckChanged += RadioButton_CheckChanged;
            txtBoxData.TextChanged += TxtBoxData_TextChanged;

            lblData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            txtBoxData.SetDynamicResource(Entry.StyleProperty, "Style-Entry-MainBody");

            lblData.TextColor = BlackColor;
            txtBoxData.TextColor = BlackColor;

            txtBoxData.BindingContext = this;
            lblData.BindingContext = this;

            // Thickness is a struct, so this copy leaves _marginIcon untouched. Inside the
            // constructor HeightRequestEntry still returns its default of 50, so the top works out
            // as (50 - 50) / 2 + 6 = 6, with the right margin of 20 kept.
            var marginLoading = _marginIcon;
            marginLoading.Top = (HeightRequestEntry - 50) / 2 + 6;

            loading = new SyrorelImageAnimetion
            {
                WidthRequest = 20,
                HeightRequest = 10,
                IsVisible = false,
                Margin = marginLoading
            };

            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;

            stackLayout_txtBoxData_lblData.Children.Add(txtBoxData);
            stackLayout_txtBoxData_lblData.Children.Add(lblData);

            stackLayout_radioButton_loading.Children.Add(radioButton);
            stackLayout_radioButton_loading.Children.Add(loading);
            // Children.Add takes the column before the row, so the stacks go to row 0 in columns 0
            // and 1, and the line goes to row 1.
            Children.Add(stackLayout_txtBoxData_lblData, 0, 0);
            Children.Add(stackLayout_radioButton_loading, 1, 0);
            Children.Add(lineColorEntry, 0, 1);
            SetColumnSpan(lineColorEntry, 2);
        }

        /// <summary>
        /// The sender is the radio button itself, passed on unchanged to OnButtonClicked
        /// subscribers. IsChecked is updated first so that handlers can read the new state from
        /// this control.
        /// </summary>
        private void RadioButton_CheckChanged(object sender, EventArgs e)
        {
            IsChecked = radioButton.Checked;

            OnButtonClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Returns the underline to gray, replacing the yellow set on focus and also any red set by
        /// IsBadInput.
        /// </summary>
        private void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                //Chuyển Màu line xám
                lineColorEntry.Color = LineGray;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Focus paints the underline yellow, overwriting whatever IsBadInput set. For example, a
        /// red line turns yellow on focus and comes back gray, not red, on unfocus.
        /// </summary>
        private void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                //Chuyển màu line vàng
                lineColorEntry.Color = LineYellow;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A change is rejected only when the new text is non-empty, fails the filter, and the
        /// previous text was empty or passed it. The revert then returns early, so neither Text nor
        /// the public event sees the rejected value. Example with FilterData 1: old "12" and new
        /// "12a" fail because 'a' is not a digit, so the entry is set back to "12".
        /// </summary>
        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            string oldtext = e.OldTextValue;
            string newtext = e.NewTextValue;
            if (!string.IsNullOrEmpty(newtext) && !CHeckFilterData(FilterData, newtext)
                && (string.IsNullOrEmpty(oldtext) || CHeckFilterData(FilterData, oldtext)))
            {
                // Assigning the Entry's Text raises this handler again with old "12a" and new
                // "12", and that pass succeeds and does the syncing below. If the old text also
                // failed the filter, for instance after FilterData changed while the field held
                // disallowed text, the condition is false and the new text is accepted.
                txtBoxData.Text = oldtext;
                return;
            }
            // When the new text is null or empty, the label and Text are cleared to match.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                // Example with MaxLength 4: typing "12345" stores "1234" in the entry, the label
                // and Text. The entry assignment re-enters this handler with "1234", which is
                // within the limit and takes the else branch.
                if (e.NewTextValue.Length > MaxLength)
                {
                    txtBoxData.Text = e.NewTextValue.Substring(0, MaxLength);
                    lblData.Text = e.NewTextValue.Substring(0, MaxLength);
                    // Setting Text runs OnTextChanged, which writes the same string back to the
                    // entry.
                    Text = e.NewTextValue.Substring(0, MaxLength);
                }
                else
                {
                    txtBoxData.Text = e.NewTextValue;
                    lblData.Text = e.NewTextValue;
                    Text = e.NewTextValue;
                }
            }
            else
            {
                // The entry already holds the empty or null value, so only the label and Text are
                // updated to match it.
                lblData.Text = e.NewTextValue;
                Text = e.NewTextValue;
            }

            // The event is raised with the values from the entry's own event, so after truncation
            // subscribers still see the untruncated new text. When a truncation re-enters this
            // handler, the nested pass raises the event first and the outer pass raises it again
            // afterwards.
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldtext, newtext));
        }

        /// <summary>
        /// Returns true when every character of text is in the allowed set for modeFilter. The loop
        /// keeps scanning after a miss, but the result stays false. Modes other than 1 and 2 leave
        /// the result true, and any exception, such as a null text in mode 1 or 2, yields false.
        /// </summary>
        private bool CHeckFilterData(int modeFilter, string text)
        {
            bool kq = true;
            try
            {
                string filterStr = "";
                switch (modeFilter)
                {
                    case 1: //Số
                        filterStr = "0123456789";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!filterStr.Contains(item.ToString()))
                            {
                                kq = false;
                            }
                        }
                        break;
                    case 2: //Chữ và số
                        filterStr = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!filterStr.Contains(item.ToString()))
                            {
                                kq = false;
                            }
                        }
                        break;
                    case 3:
                        filterStr = "";
                        break;
                    case 4:
                        filterStr = "";
                        break;
                    case 5:
                        filterStr = "";
                        break;
                    case 6:
                        filterStr = "";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                kq = false;
            }

            return kq;
        }

        /// <summary>
        /// Pushes an outside Text value into the Entry, which then passes through
        /// TxtBoxData_TextChanged. A value that fails the filter while the old text passed is
        /// reverted there, and that revert also resets Text to the old value.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;

            string value = (string)newValue;

            entry.txtBoxData.Text = value;
        }

        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (ColorLineEntry)newValue;
        }

        /// <summary>
        /// True shows the editable Entry and hides the label, and false does the reverse. The label
        /// keeps the last text synced from the entry, so switching shows the same content.
        /// </summary>
        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (bool)newValue;

            entry.txtBoxData.IsVisible = value;
            entry.lblData.IsVisible = !value;
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (bool)newValue;

            entry.lineColorEntry.IsVisible = value;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (Style)newValue;

            entry.txtBoxData.Style = value;
        }

        /// <summary>
        /// Applies the same height to the entry and the label. The loading image's margin is not
        /// recalculated here; PaddingTopLoading sets that separately.
        /// </summary>
        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (double)newValue;

            entry.txtBoxData.HeightRequest = value;
            entry.lblData.HeightRequest = value;
        }

        /// <summary>
        /// Thickness is a struct, so the margin is copied, changed and assigned back. Only Top
        /// changes, so the right margin of 20 from the constructor stays.
        /// </summary>
        private static void OnPaddingTopLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (double)newValue;

            var marginLoading = entry.loading.Margin;
            marginLoading.Top = value;
            entry.loading.Margin = marginLoading;
        }

        /// <summary>
        /// The line is red when the flag is true and gray when it is false. A later focus or
        /// unfocus on the entry replaces this color with yellow or gray.
        /// </summary>
        private static void OnIsBadInputChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (SyrorelEntryWithCheckButton)bindable;
            var value = (bool)newValue;

            if (value)
            {
                entry.lineColorEntry.Color = entry.LineRed;
            }
            else
            {
                entry.lineColorEntry.Color = entry.LineGray;
            }
        }
    }
}
