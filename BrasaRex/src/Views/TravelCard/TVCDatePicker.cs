/*
 * Builds a date field from a Grid: a nearly invisible native DatePicker sits over a set of labels
 * and an icon, with a thin underline below. When the user picks a date, DateDialog_DateSelected
 * writes the formatted text into the labels and then sets the Date bindable property. Date's
 * change handler, OnDateChanged, redraws the labels and underline, or clears them when Date
 * becomes null; the shared _isClear flag makes the first non-null Date after a clear skip one
 * redraw. Focus events switch ModeLineColor between yellow and gray, and the other bindable
 * properties pass their values to the inner controls through static change handlers. Dates later
 * than today are shown as today.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    /// <summary>
    /// Row 0 holds the field and row 1 the underline. Labels, icon, picker and line are created in
    /// the constructor, and the static handlers below assume they exist.
    /// </summary>
    public class TVCDatePicker : Grid
    {
        /// <summary>
        /// Restyles both the underline and the display label through OnModeLineColorChanged, which
        /// runs only when the value actually changes.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(propertyName: nameof(ModeLineColor),
            returnType: typeof(ColorLineEntry),
            declaringType: typeof(TVCDatePicker),
            defaultValue: ColorLineEntry.Gray,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnModeLineColorChanged
            );
        /// <summary>
        /// Forwarded to the inner DatePicker's IsEnabled only.
        /// </summary>
        public static readonly BindableProperty IsEnableDatePickerProperty = BindableProperty.Create(propertyName: nameof(IsEnableDatePicker),
            returnType: typeof(bool),
            declaringType: typeof(TVCDatePicker),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIsEnableDatePickerChanged
            );

        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create(propertyName: nameof(IsVisibleIcon),
            returnType: typeof(bool),
            declaringType: typeof(TVCDatePicker),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIsVisibleIconChanged
            );

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(propertyName: nameof(IsVisibleLine),
            returnType: typeof(bool),
            declaringType: typeof(TVCDatePicker),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIsVisibleLineChanged
            );

        /// <summary>
        /// The default is one ImageSource held in a static field, so every instance that leaves
        /// IconImage unset starts with that same object.
        /// </summary>
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(propertyName: nameof(IconImage),
            returnType: typeof(ImageSource),
            declaringType: typeof(TVCDatePicker),
            defaultValue: ImageSource.FromResource("BrasaRex.Images.Common.utility_select_date.png"),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnIconImageChanged
            );
        /// <summary>
        /// OneWayToSource by default: a binding pushes picks out to its source, but the source does
        /// not set the control unless the binding mode is overridden. Null means no date is chosen
        /// and shows the placeholder.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(propertyName: nameof(Date),
            returnType: typeof(DateTime?),
            declaringType: typeof(TVCDatePicker),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWayToSource, propertyChanged: OnDateChanged
            );
        /// <summary>
        /// Used with the current culture for the visible text. Changing it reformats the visible
        /// date through OnDateFormatChanged.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty = BindableProperty.Create(propertyName: nameof(DateFormat),
            returnType: typeof(string),
            declaringType: typeof(TVCDatePicker),
            defaultValue: "dd/MM/yyyy",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDateFormatChanged
            );
        /// <summary>
        /// Null lifts the picker's upper bound, as OnMaxDateChanged shows.
        /// </summary>
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(propertyName: nameof(MaxDate),
            returnType: typeof(DateTime?),
            declaringType: typeof(TVCDatePicker),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnMaxDateChanged
            );
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(propertyName: nameof(MinDate),
            returnType: typeof(DateTime?),
            declaringType: typeof(TVCDatePicker),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnMinDateChanged
            );

        /// <summary>
        /// Only a change to true has an effect: it copies the picker's current date into Date.
        /// </summary>
        public static readonly BindableProperty IsShowDefaultDateProperty = BindableProperty.Create(propertyName: nameof(IsShowDefaultDate),
            returnType: typeof(bool),
            declaringType: typeof(TVCDatePicker),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnIsShowDefaultDateChanged
            );

        /// <summary>
        /// Culture used to write lblDateData and to parse it back in OnDateFormatChanged, while
        /// lblDateDisplay is written with the current culture.
        /// </summary>
        CultureInfo cultureInfo = CultureInfo.DefaultThreadCurrentCulture;

        /// <summary>
        /// Public underline whose colour is set both by OnModeLineColorChanged and directly by
        /// OnDateChanged, so its colour can differ from what ModeLineColor says.
        /// </summary>
        public BoxView lineColorEntry;

        /// <summary>
        /// These lookups run in field initialisers, before the constructor body.
        /// Application.Current must exist and hold each key when the control is created, otherwise
        /// construction throws.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        Color PlaceHolderGrayColor = (Color)Application.Current.Resources["BlackTwoColor"];

        /// <summary>
        /// Stays hidden in normal use. Its text holds the chosen date written with cultureInfo, so
        /// OnDateFormatChanged can parse it back and reformat lblDateDisplay.
        /// </summary>
        Label lblDateData;
        /// <summary>
        /// The label the user actually sees once a date is set. It shares a grid cell with the
        /// placeholder, and only one of the two is shown at a time.
        /// </summary>
        public Label lblDateDisplay;
        Label lblPlaceHolderData;
        Image iconImage;
        DatePicker DateDialog;
        /// <summary>
        /// Set when Date becomes null. The next non-null Date then only clears the flag and leaves
        /// the labels and line as they are.
        /// </summary>
        bool _isClear = false;

        Thickness _marginLine = new Thickness(0d, 0d, 0d, 0d);
        Thickness _marginLabel = new Thickness(0d, 0d, 0d, 0d);
        Thickness _marginEntry = new Thickness(0d, 0d, 0d, 0d);
        /// <summary>
        /// The right inset keeps the icon 20 units from the field's right edge.
        /// </summary>
        Thickness _marginIcon = new Thickness(0d, 0d, 20d, 0d);

        public TVCDatePicker()
        {
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            this.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Starts gray with a height of 1, so it reads as an underline. Focus and date changes
            // recolour it later.
            lineColorEntry = new BoxView
            {
                IsVisible = IsVisibleLine,
                Color = LineGray,
                HeightRequest = 1,
                Margin = _marginLine
            };

            iconImage = new Image
            {
                IsVisible= IsVisibleIcon,
                Source = IconImage,
                WidthRequest = 24,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = _marginIcon
            };
            // Transparent text and 0.1 opacity leave the picker almost invisible. It still catches
            // taps because it is added to the same cell after gridEntry and so is drawn on top.
            DateDialog = new DatePicker
            {
                IsVisible = true,
                IsEnabled = true,
                TextColor = Color.Transparent,
                Opacity = 0.1
            };
            lblDateDisplay = new Label { Margin = _marginLabel, IsVisible = false };
            lblDateData = new Label { Margin = _marginLabel, IsVisible = false };
            // Visible at first because Date starts as null.
            lblPlaceHolderData = new Label { Margin = _marginLabel, IsVisible = true };
            StackLayout stackLayout = new StackLayout
            {
                Margin = new Thickness(0D),
                Padding = new Thickness(0D),
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };
            lblDateData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblDateDisplay.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblPlaceHolderData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            lblDateData.TextColor = BlackColor;
            lblDateDisplay.TextColor = BlackColor;
            lblPlaceHolderData.TextColor = PlaceHolderGrayColor;
            // The low opacity gives the placeholder a faded look, unlike the black text of a
            // chosen date.
            lblPlaceHolderData.Opacity = 0.3;
            Grid gridEntry = new Grid();
            gridEntry.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The star column lets the labels fill the width, and the auto column sizes to the
            // icon.
            gridEntry.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
            gridEntry.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            // This handler is the only path by which a user's pick reaches Date. OnDateChanged
            // detaches it briefly while it resets the picker.
            DateDialog.DateSelected += DateDialog_DateSelected;

            lblDateDisplay.VerticalTextAlignment = TextAlignment.Center;
            lblPlaceHolderData.VerticalTextAlignment = TextAlignment.Center;
            lblDateDisplay.HeightRequest = 50;
            lblPlaceHolderData.HeightRequest = 50;
            if (Date != null)
            {
                lblPlaceHolderData.IsVisible = false;
                lblDateData.IsVisible = true;
                lblDateData.Text = Date.Value.ToString(DateFormat, cultureInfo);
                lblDateDisplay.Text = Date.Value.ToString(DateFormat);
            }
            DateDialog.Focused += DateDialog_Focused;
            DateDialog.Unfocused += DateDialog_Unfocused;
            // All three labels overlap in cell 0,0. Visibility decides which one shows.
            gridEntry.Children.Add(lblDateData, 0, 0);
            gridEntry.Children.Add(lblDateDisplay, 0, 0);
            gridEntry.Children.Add(lblPlaceHolderData, 0, 0);
            gridEntry.Children.Add(iconImage, 1, 0);
            this.Children.Add(gridEntry, 0, 0);
            // Added after gridEntry so it sits above the labels and receives the tap that opens
            // the dialog.
            this.Children.Add(DateDialog, 0, 0);
            // Row 1 is auto height, so the 1-unit BoxView sets that row's height.
            this.Children.Add(lineColorEntry, 0, 1);
        }

        /// <summary>
        /// Returns the underline and text to the gray mode when the picker loses focus. Any
        /// exception from the property change is swallowed.
        /// </summary>
        private void DateDialog_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {                
                ModeLineColor = ColorLineEntry.Gray;

            }
            catch (Exception)
            {                

            }

        }

        /// <summary>
        /// Switches to the yellow focus mode, then forwards the event to subscribers with the inner
        /// DatePicker as sender, not this control.
        /// </summary>
        private void DateDialog_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ModeLineColor = ColorLineEntry.Yellow;

                EntryFocused?.Invoke(sender, e);
            }
            catch (Exception)
            {
               

            }

        }

        /// <summary>
        /// A picked date later than today is replaced by today. For example, picking the day three
        /// days after today shows today and sets Date to today. Earlier dates pass through
        /// unchanged.
        /// </summary>
        private void DateDialog_DateSelected(object sender, DateChangedEventArgs e)
        {
            var dateStrFormat = this.DateFormat;
            DatePicker databack = (DatePicker)sender;
            if (DateTime.Compare(e.NewDate, DateTime.Today) > 0)
            {
                // lblDateData always gets the fixed dd/MM/yyyy pattern here, while lblDateDisplay
                // follows DateFormat. OnDateChanged may then rewrite lblDateData using DateFormat.
                lblDateData.Text = DateTime.Today.ToString("dd/MM/yyyy", cultureInfo);
                lblDateDisplay.Text = DateTime.Today.ToString(dateStrFormat);

                lblDateDisplay.Text = DateTime.Today.ToString(dateStrFormat);
                if (!string.IsNullOrEmpty(lblDateDisplay.Text))
                {
                    lblDateDisplay.IsVisible = true;
                    lblPlaceHolderData.IsVisible = false;
                    // Assigning Date runs OnDateChanged only if the value differs from the current
                    // one. That handler then applies DateFormat and turns the line yellow, unless
                    // _isClear is set, in which case it only clears the flag.
                    Date = DateTime.Today;
                }
            }
            else
            {
                lblDateData.Text = e.NewDate.ToString("dd/MM/yyyy", cultureInfo);
                lblDateDisplay.Text = e.NewDate.ToString(dateStrFormat);

                lblDateDisplay.Text = e.NewDate.ToString(dateStrFormat);
                if (!string.IsNullOrEmpty(lblDateDisplay.Text))
                {
                    lblDateDisplay.IsVisible = true;
                    lblPlaceHolderData.IsVisible = false;
                    Date = e.NewDate;
                }
            }
            // The event args carry the picker's raw NewDate. A future pick therefore reports the
            // future date to subscribers even though Date was set to today.
            DateSelected?.Invoke(sender, e);
        }


        string ConvertDateTime(DateTime datetime)
        {
            string thang = "";
            switch (datetime.Month)
            {
                case 1:
                    thang = LandingResources.month_january;
                    break;
                case 2:
                    thang = LandingResources.month_february;
                    break;
                case 3:
                    thang = LandingResources.month_march;
                    break;
                case 4:
                    thang = LandingResources.month_april;
                    break;
                case 5:
                    thang = LandingResources.month_may;
                    break;
                case 6:
                    thang = LandingResources.month_june;
                    break;
                case 7:
                    thang = LandingResources.month_july;
                    break;
                case 8:
                    thang = LandingResources.month_august;
                    break;
                case 9:
                    thang = LandingResources.month_september;
                    break;
                case 10:
                    thang = LandingResources.month_october;
                    break;
                case 11:
                    thang = LandingResources.month_november;
                    break;
                case 12:
                    thang = LandingResources.month_december;
                    break;
                default:
                    thang = "";
                    break;
            }
            return datetime.Day.ToString() + " " + thang + " " + datetime.Year.ToString() + ", " + datetime.ToString("HH:mm");
        }

        #region evenhandler

        /// <summary>
        /// Yellow gives a yellow line with black text, Red colours both the line and the display
        /// text red, and Gray or any other value gives a gray line with black text.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            ColorLineEntry mode = (ColorLineEntry)newValue;
            switch (mode)
            {
                case ColorLineEntry.Yellow:
                    thisEntry.lineColorEntry.Color = thisEntry.LineYellow;
                    thisEntry.lblDateDisplay.TextColor = thisEntry.BlackColor;
                    break;
                case ColorLineEntry.Red:
                    thisEntry.lineColorEntry.Color = thisEntry.LineRed;
                    thisEntry.lblDateDisplay.TextColor = thisEntry.LineRed;
                    break;
                case ColorLineEntry.Gray:
                default:
                    thisEntry.lineColorEntry.Color = thisEntry.LineGray;
                    thisEntry.lblDateDisplay.TextColor = thisEntry.BlackColor;
                    break;
            }
        }

        /// <summary>
        /// Only the inner picker stops taking taps. The labels, icon and line keep their look.
        /// </summary>
        private static void OnIsEnableDatePickerChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            bool IsEnableDatePicker = (bool)newValue;
            thisEntry.DateDialog.IsEnabled = IsEnableDatePicker;
        }
        /// <summary>
        /// A non-null date is rendered into both labels unless a clear just happened. Null resets
        /// the picker and shows the placeholder.
        /// </summary>
        private static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            DateTime? Date = (DateTime?)newValue;
            if (Date != null)
            {
                if (!thisEntry._isClear)
                {
                    // Only the displayed text is capped at today; the stored Date keeps the later
                    // value. Setting Date to tomorrow shows today, but Date still returns
                    // tomorrow.
                    if (DateTime.Compare(Date.Value, DateTime.Today) > 0)
                    {
                        thisEntry.lblDateData.Text = DateTime.Today.ToString(thisEntry.DateFormat, thisEntry.cultureInfo);
                        thisEntry.lblDateDisplay.Text = DateTime.Today.ToString(thisEntry.DateFormat);
                    }
                    else
                    {
                        thisEntry.lblDateData.Text = Date.Value.ToString(thisEntry.DateFormat, thisEntry.cultureInfo);
                        thisEntry.lblDateDisplay.Text = Date.Value.ToString(thisEntry.DateFormat);
                    }
                    // A non-empty display text shows the date and marks the field yellow.
                    // Otherwise it falls back to the placeholder and gray.
                    if (!string.IsNullOrEmpty(thisEntry.lblDateDisplay.Text))
                    {
                        thisEntry.lblDateDisplay.IsVisible = true;
                        thisEntry.lblPlaceHolderData.IsVisible = false;
                        thisEntry.lineColorEntry.Color = thisEntry.LineYellow;
                    }
                    else
                    {
                        thisEntry.lblDateDisplay.IsVisible = false;
                        thisEntry.lblPlaceHolderData.IsVisible = true;
                        thisEntry.lineColorEntry.Color = thisEntry.LineGray;
                    }
                }
                // Cleared on every non-null value, so exactly one assignment after a clear is
                // skipped. After a clear, a user pick keeps the labels written by
                // DateDialog_DateSelected, and the line stays gray on that pass.
                thisEntry._isClear = false;
            }
            else
            {
                // Resetting the picker to now means the dialog opens on the current date after a
                // clear. The handler is detached so this assignment does not write Date back.
                thisEntry.DateDialog.DateSelected -= thisEntry.DateDialog_DateSelected;
                thisEntry.DateDialog.Date = DateTime.Now;
                thisEntry.DateDialog.DateSelected += thisEntry.DateDialog_DateSelected;
                // Both label texts are emptied so that OnDateFormatChanged finds nothing to
                // reformat until a new date is chosen.
                thisEntry.lblDateDisplay.IsVisible = false;
                thisEntry.lblPlaceHolderData.IsVisible = true;
                thisEntry.lblDateDisplay.Text = "";
                thisEntry.lblDateData.Text = "";
                thisEntry.lineColorEntry.Color = thisEntry.LineGray;
                thisEntry._isClear = true;
            }
        }

        /// <summary>
        /// By the time this runs, thisEntry.DateFormat already returns the new value. The date is
        /// recovered by parsing lblDateData with cultureInfo. If lblDateData is empty or fails to
        /// parse, lblDateDisplay keeps its old text, and lblDateData itself is never rewritten
        /// here.
        /// </summary>
        private static void OnDateFormatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            string DateFormat = (string)newValue;
            DateTime DateParse = DateTime.Now.Date;
            if (!string.IsNullOrEmpty(thisEntry.lblDateData.Text) && DateTime.TryParse(thisEntry.lblDateData.Text, thisEntry.cultureInfo, DateTimeStyles.None, out DateParse))
            {
                thisEntry.lblDateDisplay.Text = DateParse.ToString(thisEntry.DateFormat);
            }
        }

        /// <summary>
        /// Null maps to DateTime.MaxValue, which leaves the dialog with no practical upper bound.
        /// Display still caps future picks at today.
        /// </summary>
        private static void OnMaxDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            DateTime? MaxDate = (DateTime?)newValue;
            if (MaxDate != null)
            {
                thisEntry.DateDialog.MaximumDate = MaxDate.Value;
            }
            else
            {
                thisEntry.DateDialog.MaximumDate = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Null maps to DateTime.MinValue, which leaves the dialog with no practical lower bound.
        /// </summary>
        private static void OnMinDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            DateTime? MinDate = (DateTime?)newValue;
            if (MinDate != null)
            {
                thisEntry.DateDialog.MinimumDate = MinDate.Value;
            }
            else
            {
                thisEntry.DateDialog.MinimumDate = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Shows or hides the icon column's image. The auto-width column collapses when the image
        /// is hidden.
        /// </summary>
        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            bool isVisibleIcon = (bool)newValue;
            thisEntry.iconImage.IsVisible = isVisibleIcon;
        }

        /// <summary>
        /// Hides the underline without removing it. Its colour is still updated while hidden.
        /// </summary>
        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            bool isVisibleLine = (bool)newValue;
            thisEntry.lineColorEntry.IsVisible = isVisibleLine;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            Style style = (Style)newValue;
            if (style != null)
            {
                thisEntry.lblDateDisplay.Style = style;
            }
        }

        /// <summary>
        /// Replaces the icon source directly on the inner Image.
        /// </summary>
        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            ImageSource iconImage = (ImageSource)newValue;
            thisEntry.iconImage.Source = iconImage;
        }

        /// <summary>
        /// When set to true, copies whatever date the inner picker holds into Date, which then
        /// draws through OnDateChanged. Setting it to false leaves Date unchanged.
        /// </summary>
        private static void OnIsShowDefaultDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TVCDatePicker thisEntry = (TVCDatePicker)bindable;
            bool IsShowDefaultDate = (bool)newValue;
            if (IsShowDefaultDate)
            {
                thisEntry.Date = thisEntry.DateDialog.Date;
            }
        }

        #endregion

        #region event

        /// <summary>
        /// Raised after the labels and Date are updated from a pick.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> DateSelected;
        /// <summary>
        /// Raised on picker focus, after ModeLineColor has already switched to yellow.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> EntryUnFocused;

        #endregion

        #region property

        /// <summary>
        /// Nullable wrapper over DateProperty. Reading it gives the last stored value, which can be
        /// later than the date shown on screen.
        /// </summary>
        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime? MaxDate
        {
            get => (DateTime?)GetValue(MaxDateProperty);
            set => SetValue(MaxDateProperty, value);
        }

        public DateTime? MinDate
        {
            get => (DateTime?)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public bool IsEnableDatePicker
        {
            get => (bool)GetValue(IsEnableDatePickerProperty);
            set => SetValue(IsEnableDatePickerProperty, value);
        }

        /// <summary>
        /// Setting it reformats the visible text at once, as long as the hidden copy in lblDateData
        /// parses with cultureInfo.
        /// </summary>
        public string DateFormat
        {
            get => (string)GetValue(DateFormatProperty);
            set => SetValue(DateFormatProperty, value);
        }

        /// <summary>
        /// A plain property backed by the placeholder label rather than a bindable property, so
        /// XAML bindings cannot target it and it takes literal values only.
        /// </summary>
        public string PlaceHolder
        {
            get => lblPlaceHolderData.Text;
            set => lblPlaceHolderData.Text = value;
        }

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

        /// <summary>
        /// Writes go through OnModeLineColorChanged. Assigning the value it already holds does not
        /// recolour the line, even if OnDateChanged has since changed the colour directly.
        /// </summary>
        public ColorLineEntry ModeLineColor
        {
            get => (ColorLineEntry)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }

        /// <summary>
        /// Wrapper over IsShowDefaultDateProperty. Only a transition to true triggers the copy from
        /// the picker.
        /// </summary>
        public bool IsShowDefaultDate
        {
            get => (bool)GetValue(IsShowDefaultDateProperty);
            set => SetValue(IsShowDefaultDateProperty, value);
        }

        #endregion
    }
}
