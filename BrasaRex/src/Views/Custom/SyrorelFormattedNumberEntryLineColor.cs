/*
 * Wraps a FormattedNumberEntry in a two-row grid that adds a read-only label, an optional icon and
 * a one-unit colored underline, and exposes them through bindable properties. Each
 * property-changed callback copies its new value onto the matching child, so the constructor seeds
 * the children from the property defaults and later changes arrive only through those callbacks.
 * What the user types flows from the entry into Text and out through TextChanged. A change of the
 * entry's numeric Value is copied into both Text and Value. Focus, unfocus and ClearError repaint
 * the underline yellow or gray, and setting ModeLineColor to Red paints the underline and the text
 * red.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelFormattedNumberEntryLineColor : Grid
    {
        #region Color
        /// <summary>
        /// These are read from the application resources while the control is being created, so
        /// Application.Current and all four keys must already exist; a missing key makes the
        /// ResourceDictionary indexer throw, and construction fails.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        #endregion

        #region Fail
        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        public BoxView lineColorEntry;

        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// The editable input; it shares cell (0,0) with lblData, and IsEnableEntry keeps exactly
        /// one of the two visible.
        /// </summary>
        public FormattedNumberEntry txtBoxData;
        private Label lblData;

        /// <summary>
        /// All the margins start at zero except the icon's 20-unit right inset, which holds the
        /// icon away from the right edge of column 1.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);
        private Image iconImage;
        #endregion

        #region Bindable Properties
        /// <summary>
        /// The callback acts only on Red; Gray and Yellow are stored, but the colors for those
        /// states are applied directly by the focus handlers and ClearError.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(
            "ModeLineColor",
            typeof(ColorLineEntry),
            typeof(SyrorelFormattedNumberEntryLineColor),
            ColorLineEntry.Gray,
            BindingMode.TwoWay,
            propertyChanged: OnModeLineColorChanged);

        public static readonly BindableProperty IsEnableEntryProperty = BindableProperty.Create(
            "IsEnableEntry",
            typeof(bool),
            typeof(SyrorelFormattedNumberEntryLineColor),
            true,
            BindingMode.TwoWay,
            propertyChanged: OnIsEnableEntryChanged);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            "Text",
            typeof(string),
            typeof(SyrorelFormattedNumberEntryLineColor),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnTextChanged);
        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create(
            "IsVisibleIcon",
            typeof(bool),
            typeof(SyrorelFormattedNumberEntryLineColor),
            true,
            BindingMode.TwoWay,
            propertyChanged: OnIsVisibleIconChanged);
        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(
            "IsVisibleLine",
            typeof(bool),
            typeof(SyrorelFormattedNumberEntryLineColor),
            true,
            BindingMode.TwoWay,
            propertyChanged: OnIsVisibleLineChanged);
        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(
            "IconImage",
            typeof(ImageSource),
            typeof(SyrorelFormattedNumberEntryLineColor),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnIconImageChanged);
        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(
            "FilterData",
            typeof(int),
            typeof(SyrorelFormattedNumberEntryLineColor),
            0,
            BindingMode.TwoWay,
            null,
             null);
        /// <summary>
        /// The default of 50 matches the first row height set in the constructor, because the
        /// callback does not run for the default value.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty = BindableProperty.Create(
            "HeightRequestEntry",
            typeof(double),
            typeof(SyrorelFormattedNumberEntryLineColor),
            50d,
            BindingMode.TwoWay,
            null,
            propertyChanged: OnHeightRequestEntryChanged);
        /// <summary>
        /// OneWay, so the placeholder only flows from a binding source into the inner entry.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(
            "PlaceHolder",
            typeof(string),
            typeof(SyrorelFormattedNumberEntryLineColor),
            "",
            BindingMode.OneWay,
            propertyChanged: OnPlaceholderChanged);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            "Value",
            typeof(int),
            typeof(SyrorelFormattedNumberEntryLineColor),
            null,
            BindingMode.TwoWay,
            null,
            null);
        #endregion
        /// <summary>
        /// Raised with this control as the sender, after Text has been updated from what was typed.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// EntryFocused and Unfocused pass on the inner entry as the sender, not this control.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> Unfocused;

        #region Get Set
        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }
        public ImageSource IconImage
        {
            get { return (ImageSource)GetValue(IconImageProperty); }
            set { SetValue(IconImageProperty, value); }
        }
        public bool IsVisibleLine
        {
            get { return (bool)GetValue(IsVisibleLineProperty); }
            set { SetValue(IsVisibleLineProperty, value); }
        }
        public bool IsVisibleIcon
        {
            get { return (bool)GetValue(IsVisibleIconProperty); }
            set { SetValue(IsVisibleIconProperty, value); }
        }
        /// <summary>
        /// Not bindable: it reads and writes the inner entry directly, so it has no default beyond
        /// the entry's own.
        /// </summary>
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
        /// <summary>
        /// Setting Text pushes the string into both the entry and the label; BindableObject ignores
        /// an equal value, so the round trip from typing (entry to Text to entry) stops after one
        /// pass.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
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

        #endregion

        public SyrorelFormattedNumberEntryLineColor()
        {
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;

            // Row 0 holds the input at 50 units and row 1 is the 1-unit underline;
            // OnHeightRequestEntryChanged rebuilds the rows in this same order, so the children's
            // row indices stay valid.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(50d) });
            RowDefinitions.Add(new RowDefinition { Height = 1 });

            // Column 0 takes the remaining width for the input; column 1 sizes to the 18-unit icon
            // plus its 20-unit right margin, 38 units when the icon is shown.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // No binding has applied yet, so IsVisibleLine, IconImage, IsVisibleIcon,
            // IsEnableEntry and PlaceHolder return their defaults (true, null, true, true, empty)
            // at this point.
            lineColorEntry = new BoxView { Color = LineGray, HeightRequest = 1, Margin = _marginLine, IsVisible = IsVisibleLine };
            iconImage = new Image
            {
                Source = IconImage,
                WidthRequest = 18,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = _marginIcon,
                IsVisible = IsVisibleIcon
            };

            txtBoxData = new FormattedNumberEntry
            {
                IsVisible = IsEnableEntry,
                Placeholder = PlaceHolder,
                Margin = _marginEntry,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                Keyboard = Keyboard.Numeric,
                Length = 8
            };

            // A read-only view of Text that shows while IsEnableEntry is false; OnTextChanged
            // keeps its text in step with the entry.
            lblData = new Label
            {
                IsVisible = !IsEnableEntry,
                Margin = _marginLabel,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill
            };

            // Listens for the inner entry's Value, so numeric changes reach this control's Text
            // and Value as well as text edits.
            txtBoxData.PropertyChanged += FormattedEntry_PropertyChanged;
            // What the user types becomes this control's Text and raises its TextChanged.
            txtBoxData.TextChanged += (s, e) => { Text = e.NewTextValue; TextChanged?.Invoke(this, e); };
            // The styles are dynamic resources, so they follow resource changes at runtime; the
            // explicit TextColor values take precedence over any color the styles set.
            lblData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            lblData.TextColor = BlackColor;
            txtBoxData.SetDynamicResource(Entry.StyleProperty, "Style-Entry-MainBody");
            txtBoxData.TextColor = BlackColor;
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;

            // The entry and the label overlap in column 0 of row 0, the icon sits in column 1, and
            // the underline spans both columns of row 1, so it also runs under the icon.
            Children.Add(txtBoxData, 0, 0);
            Children.Add(lblData, 0, 0);
            Children.Add(iconImage, 1, 0);
            Children.Add(lineColorEntry, 0, 1);
            SetColumnSpan(lineColorEntry, 2);
        }
        /// <summary>
        /// Returns the control to its idle look: black text, a gray underline and Gray mode. The
        /// colors are set directly because the ModeLineColor callback reacts only to Red. Storing
        /// Gray also lets a later assignment of Red fire the callback again, since an unchanged
        /// value raises no change.
        /// </summary>
        public void ClearError()
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineGray;
                ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// When focus is lost, restores the black text and gray underline just as ClearError does,
        /// then raises Unfocused.
        /// </summary>
        public void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineGray;
                ModeLineColor = ColorLineEntry.Gray;

                if (Unfocused != null)
                    Unfocused(sender, e);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// When focus arrives, shows a yellow underline and resets the text to black; a field
        /// marked Red turns yellow with black text once tapped, then gray after unfocus.
        /// </summary>
        public void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                lineColorEntry.Color = LineYellow;
                ModeLineColor = ColorLineEntry.Yellow;

                if (EntryFocused != null)
                    EntryFocused(sender, e);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Copies the entry's numeric Value outward. Text is set first, so OnTextChanged writes the
        /// plain ToString form into the entry and the label; a Value of 1500 sets Text to "1500"
        /// before Value becomes 1500.
        /// </summary>
        private void FormattedEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                this.Text = txtBoxData.Value.ToString();
                this.Value = txtBoxData.Value;
            }
        }
        private bool CHeckFilterData(int modeFilter, string text)
        {
            bool check = true;
            try
            {
                string cFilter = "";
                switch (modeFilter)
                {
                    case 1:
                        cFilter = "0123456789";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!cFilter.Contains(item.ToString()))
                            {
                                check = false;
                            }
                        }
                        break;
                    case 2:
                        cFilter = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!cFilter.Contains(item.ToString()))
                            {
                                check = false;
                            }
                        }
                        break;
                    case 3:
                        cFilter = "";
                        break;
                    case 4:
                        cFilter = "";
                        break;
                    case 5:
                        cFilter = "";
                        break;
                    case 6:
                        cFilter = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (var item in text.ToCharArray())
                        {
                            if (!cFilter.Contains(item.ToString()))
                            {
                                check = false;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                check = false;
            }
            return check;
        }
        #region Changed Event
        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (string)newValue;
            control.txtBoxData.Placeholder = value;
        }
        /// <summary>
        /// Runs both for outside assignments and for the echo from typing; it writes the same
        /// string into the entry and the label, so whichever of the two is visible shows it.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (string)newValue;
            control.txtBoxData.Text = value;
            control.lblData.Text = value;
        }
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (ColorLineEntry)newValue;
            // Red recolors both the underline and the text, and other modes leave the colors as
            // they are. Setting Gray after Red therefore keeps the red look until ClearError or a
            // focus change.
            if (value == ColorLineEntry.Red)
            {
                control.lineColorEntry.Color = control.LineRed;
                control.txtBoxData.TextColor = control.LineRed;
            }
        }

        /// <summary>
        /// Switches between editable and read-only display by setting the entry and the label to
        /// opposite visibility.
        /// </summary>
        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (bool)newValue;
            control.txtBoxData.IsVisible = value;
            control.lblData.IsVisible = !value;
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (bool)newValue;
            control.iconImage.IsVisible = value;
        }

        /// <summary>
        /// The underline's row keeps its 1-unit height even when the line is hidden.
        /// </summary>
        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (bool)newValue;
            control.lineColorEntry.IsVisible = value;
        }
        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (Style)newValue;
            control.txtBoxData.Style = value;
        }

        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (double)newValue;
            // Rebuilds both rows in their original order: a value of 40 gives a 40-unit row 0 and
            // a 1-unit row 1, 41 units in all, and the entry and the label are each given a height
            // of 40.
            control.RowDefinitions.Clear();
            control.RowDefinitions.Add(new RowDefinition { Height = value });
            control.RowDefinitions.Add(new RowDefinition { Height = 1 });
            control.txtBoxData.HeightRequest = value;
            control.lblData.HeightRequest = value;
        }

        /// <summary>
        /// Copies the source to the icon; whether the icon shows is controlled separately by
        /// IsVisibleIcon.
        /// </summary>
        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (ImageSource)newValue;
            control.iconImage.Source = value;
        }
        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (int)newValue;
            control.txtBoxData.Length = value;
        }
        private static void OnKeyBoradChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelFormattedNumberEntryLineColor)bindable;
            var value = (Keyboard)newValue;
            control.txtBoxData.Keyboard = value;
        }
        #endregion Changed Event
    }
}
