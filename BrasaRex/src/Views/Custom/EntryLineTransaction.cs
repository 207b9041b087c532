/*
 * A Grid that puts an editable entry and a read-only label in the same cell, with an optional icon
 * to the right and a one-unit coloured underline below. Bindable properties pass their values to
 * these child views through static change callbacks. In the other direction, the entry's
 * TextChanged handler writes typed text back to Text, enforces MaxLength and the character
 * filters, and raises the control's own TextChanged. Focus, blur, ResetColor and ClearError set
 * the underline and text colours together with ModeLineColor; the property callback itself paints
 * only the Red mode. The _textChanging flag stops the two-way sync between Text and the inner
 * entry from re-entering itself.
 */
using BrasaRex.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class EntryLineTransaction : Grid
    {
        #region "Color"

        /// <summary>
        /// Field initializers run before the constructor body, so Application.Current.Resources
        /// must already contain these four keys when the control is built; a missing key throws
        /// from the indexer and the control cannot be created.
        /// </summary>
        public Color LineYellow = (Color)Application.Current.Resources["YellowColor"];
        public Color LineGray = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineRed = (Color)Application.Current.Resources["RedColor"];
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];

        #endregion "Color"

        #region "Margin properties"

        private Thickness _marginLine = new Thickness(0, 0, 0, 0);
        private Thickness _marginLabel = new Thickness(0, 0, 0, 0);
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        /// <summary>
        /// Only the icon has a non-zero margin: 20 units on its right, which keeps it clear of the
        /// control's right edge.
        /// </summary>
        private Thickness _marginIcon = new Thickness(0, 0, 20, 0);

        #endregion "Margin properties"

        /// <summary>
        /// Builds the layout. Row 0 holds the content and is 50 high; row 1 is the 1-unit
        /// underline. Column 0 stretches and column 1 sizes to the icon.
        /// </summary>
        public EntryLineTransaction()
        {
            base.RowSpacing = 0;
            base.ColumnSpacing = 0;

            base.RowDefinitions.Add(new RowDefinition() { Height = 50 });
            base.RowDefinitions.Add(new RowDefinition() { Height = 1 });
            base.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            base.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            // The bindable properties read here still hold their defaults (IsVisibleLine true,
            // IsVisibleIcon true, IconImage null, PlaceHolder empty). Later XAML or binding values
            // reach the children only through the change callbacks. The line also starts Yellow
            // even though ModeLineColor defaults to Gray.
            this.lineColorEntry = new BoxView() { Color = LineYellow, HeightRequest = 1, Margin = _marginLine, IsVisible = IsVisibleLine };
            this.iconImage = new Image() { Source = IconImage, WidthRequest = (18), HeightRequest = (18), HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit, Margin = _marginIcon, IsVisible = IsVisibleIcon };

            // txtBoxData is typed as Entry, so RefEntry must derive from Entry. The entry and the
            // label always get opposite visibility from IsEnableEntry, which defaults to true, so
            // the entry is the one shown at first.
            this.txtBoxData = new RefEntry() { IsVisible = IsEnableEntry, Placeholder = PlaceHolder, VerticalOptions = LayoutOptions.Fill, Margin = _marginEntry };
            this.lblData = new Label() { IsVisible = !IsEnableEntry, Margin = _marginLabel, VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Fill };

            // Events
            this.txtBoxData.TextChanged += TxtBoxData_TextChanged;

            // The text colour is set as a local value after the style resource, so it overrides
            // any colour the style provides.
            this.lblData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            this.lblData.TextColor = BlackColor;

            txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            txtBoxData.TextColor = BlackColor;

            //Event check change color line
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;

            //Add to view
            base.Children.Add(txtBoxData, 0, 0);
            // The entry and the label share cell (0,0). Only the visibility toggle in
            // OnIsEnableEntryChanged decides which one the user sees.
            base.Children.Add(lblData, 0, 0);

            base.Children.Add(iconImage, 1, 0);
            base.Children.Add(lineColorEntry, 0, 1);

            // The underline spans both columns so that it also runs under the icon.
            Grid.SetColumnSpan(lineColorEntry, 2);
        }

        /// <summary>
        /// lineColorEntry and txtBoxData are public fields, so outside code can change colours or
        /// text directly and bypass ModeLineColor and Text.
        /// </summary>
        public BoxView lineColorEntry;
        public Entry txtBoxData;
        private Image iconImage;
        private Label lblData;

        public static readonly BindableProperty PlaceHolderProperty =
        BindableProperty.Create(nameof(PlaceHolder),
                                typeof(string),
                                typeof(EntryLineTransaction),
                                string.Empty, propertyChanged: OnPlaceholderChanged);

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create(nameof(ModeLineColor),
                                                               typeof(ColorLineEntry),
                                                               typeof(EntryLineTransaction),
                                                               ColorLineEntry.Gray, BindingMode.TwoWay, propertyChanged: OnModeLineColorChanged);

        public static readonly BindableProperty IsEnableEntryProperty = BindableProperty.Create(nameof(IsEnableEntry),
                                                               typeof(bool),
                                                               typeof(EntryLineTransaction),
                                                               true, BindingMode.TwoWay, propertyChanged: OnIsEnableEntryChanged);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
                                                              typeof(string),
                                                              typeof(EntryLineTransaction),
                                                              null, BindingMode.TwoWay, propertyChanged: OnTextChanged);

        /// <summary>
        /// The default of int.MaxValue means no length limit; TxtBoxData_TextChanged compares every
        /// new text against this value.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength),
                                                              typeof(int),
                                                              typeof(EntryLineTransaction),
                                                              int.MaxValue, BindingMode.TwoWay);

        public static readonly BindableProperty IsVisibleIconProperty = BindableProperty.Create(nameof(IsVisibleIcon),
                                                                  typeof(bool),
                                                                  typeof(EntryLineTransaction),
                                                                  true, BindingMode.TwoWay, propertyChanged: OnIsVisibleIconChanged);

        public static readonly BindableProperty IsVisibleLineProperty = BindableProperty.Create(nameof(IsVisibleLine),
                                                                 typeof(bool),
                                                                 typeof(EntryLineTransaction),
                                                                 true, BindingMode.TwoWay, propertyChanged: OnIsVisibleLineChanged);

        public static readonly BindableProperty EntryStyleProperty = BindableProperty.Create(nameof(EntryStyle),
                                                                typeof(Style),
                                                                typeof(EntryLineTransaction),
                                                                null, BindingMode.TwoWay, propertyChanged: OnEntryStyleChanged);

        public static readonly BindableProperty IconImageProperty = BindableProperty.Create(nameof(IconImage),
                                                                typeof(ImageSource),
                                                                typeof(EntryLineTransaction),
                                                                null, BindingMode.TwoWay, propertyChanged: OnIconImageChanged);

        public static readonly BindableProperty FilterDataProperty = BindableProperty.Create(nameof(FilterData),
                                                                typeof(int),
                                                                typeof(EntryLineTransaction),
                                                                0, BindingMode.TwoWay);  // 0 =Default ,1=number Only

        /// <summary>
        /// The default of 50 matches the row height set in the constructor. The callback runs only
        /// when a different value is set.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty = BindableProperty.Create(nameof(HeightRequestEntry),
                                               typeof(double),
                                               typeof(EntryLineTransaction),
                                               50d, BindingMode.TwoWay, propertyChanged: OnHeightRequestEntryChanged);

        private bool _textChanging;
        /// <summary>
        /// Raised only for edits that pass the length and filter checks, with this control as
        /// sender, not the inner entry.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<FocusEventArgs> EntryFocused;

        /// <summary>
        /// This declaration hides the Unfocused event inherited from VisualElement. Handlers
        /// subscribed through this type receive the inner entry's blur events, forwarded with the
        /// entry as sender.
        /// </summary>
        public event EventHandler<FocusEventArgs> Unfocused;

        public Style EntryStyle
        {
            get => (Style)GetValue(EntryStyleProperty);
            set => SetValue(EntryStyleProperty, value);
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
        /// Not bindable: the value is passed straight to the inner entry and is not stored on this
        /// control.
        /// </summary>
        public Keyboard EntryKeyborad
        {
            get => (Keyboard)txtBoxData.Keyboard;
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

        public int FilterData
        {
            get => (int)GetValue(FilterDataProperty);
            set => SetValue(FilterDataProperty, value);
        }

        public double HeightRequestEntry
        {
            get => (double)GetValue(HeightRequestEntryProperty);
            set => SetValue(HeightRequestEntryProperty, value);
        }

        /// <summary>
        /// Sets the line colour directly before setting ModeLineColor to Gray.
        /// OnModeLineColorChanged reacts only to Red, so assigning Gray alone would leave a red
        /// line red.
        /// </summary>
        public void ResetColor()
        {
            txtBoxData.TextColor = BlackColor;
            this.lineColorEntry.Color = LineGray;
            this.ModeLineColor = ColorLineEntry.Gray;
        }
        /// <summary>
        /// Does the same as ResetColor, except that any exception is swallowed.
        /// </summary>
        public void ClearError()
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                this.lineColorEntry.Color = LineGray;
                this.ModeLineColor = ColorLineEntry.Gray;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blur paints the line Yellow, just like focus. A caller that wants an error to show after
        /// leaving the field has to set ModeLineColor to Red after this handler runs.
        /// </summary>
        public void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                this.lineColorEntry.Color = LineYellow;
                this.ModeLineColor = ColorLineEntry.Yellow;

                Unfocused?.Invoke(sender, e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Focus clears a red error state: it sets the colours directly, because moving
        /// ModeLineColor from Red to Yellow runs no painting code. It then forwards the event
        /// through EntryFocused.
        /// </summary>
        public void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                this.lineColorEntry.Color = LineYellow;
                this.ModeLineColor = ColorLineEntry.Yellow;

                EntryFocused?.Invoke(sender, e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Every path back to the user's text writes this.Text or the entry's Text, and both raise
        /// this handler again. The flag makes those nested calls return at once, and it is cleared
        /// only after the writes.
        /// </summary>
        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_textChanging)
            {
                return;
            }
            _textChanging = true;
            string oldValue = e.OldTextValue;
            string newValue = e.NewTextValue;

            // Length check. Example: with MaxLength 5 and old text "12345", typing "6" gives
            // "123456", which is 6 long and greater than 5. Text, the label and the entry are all
            // set back to "12345", and no TextChanged is raised.
            if (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0 && e.NewTextValue.Length > MaxLength)
            {
                this.Text = oldValue;
                this.lblData.Text = oldValue;
                ((Entry)sender).Text = oldValue;

                _textChanging = false;
                return;
            }
            else
            {
                // The filter runs only for a non-zero FilterData and non-empty text, so clearing
                // the field is always allowed. A rejected edit is reverted the same way as an
                // over-long one.
                if (FilterData != 0)
                {
                    if (!string.IsNullOrEmpty(newValue))
                    {
                        if (!CHeckFilterData(FilterData, newValue))
                        {
                            this.Text = oldValue;
                            this.lblData.Text = oldValue;
                            ((Entry)sender).Text = oldValue;
                            _textChanging = false;
                            return;
                        }
                    }
                }

                // Compare factor
                if (!string.IsNullOrWhiteSpace(newValue) && decimal.TryParse(newValue, out var TempAmount))
                {
                    var showNewValues = TempAmount.ToString("N2", CultureInfo.CurrentCulture);

                    if (this.Text == showNewValues)
                    {
                        newValue = this.Text;
                    }
                }


                // Text is set before the label. If the value differs, OnTextChanged pushes it back
                // into the entry; the flag is still set, so the nested handler call returns at
                // once.
                this.Text = newValue;
                this.lblData.Text = newValue;
                // The final value is Center, the same as in the constructor. Setting Start first
                // makes both assignments real value changes instead of one no-op set.
                this.lblData.VerticalTextAlignment = TextAlignment.Start;
                this.lblData.VerticalTextAlignment = TextAlignment.Center;

                // New event args are built from the values computed here, so subscribers see the
                // N2-adjusted newValue rather than the entry's raw text.
                TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
            }

            _textChanging = false;
        }

        /// <summary>
        /// Returns true when every character of text is in the mode's allowed set. The loop does
        /// not stop at the first bad character, but any one of them makes the result false. Modes
        /// 3, 4, 5 and unknown modes accept all text, and any exception counts as a rejection.
        /// </summary>
        private bool CHeckFilterData(int modeFilter, string text)
        {
            bool result = true;
            try
            {
                string allowChar = "";
                switch (modeFilter)
                {
                    case 1:
                        // Mode 1 allows digits plus comma and period, which lets formatted numbers
                        // such as "1,234.50" through. It does not check where the separators are.
                        allowChar = "0123456789,.";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!allowChar.Contains(c.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;

                    case 2:
                        // Mode 2 allows ASCII letters and digits only, so spaces and punctuation
                        // are rejected.
                        allowChar = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!allowChar.Contains(c.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;

                    case 3:
                        allowChar = "";
                        break;

                    case 4:
                        allowChar = "";
                        break;

                    case 5:
                        allowChar = "";
                        break;

                    case 6:
                        // Mode 6 extends mode 2 with Thai characters, space, hyphen and
                        // underscore.
                        allowChar = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!allowChar.Contains(c.ToString()))
                            {
                                result = false;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;

            var newTextValue = (string)newValue;

            maskedEntry.txtBoxData.Placeholder = newTextValue;
        }

        /// <summary>
        /// Pushes the bound value into the inner entry. A change from outside therefore raises the
        /// entry's TextChanged, which applies the length and filter checks and then raises this
        /// control's TextChanged.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;

            var newTextValue = (string)newValue;

            // Set the Entry's Text property
            maskedEntry.txtBoxData.Text = newTextValue;
        }

        /// <summary>
        /// Only Red paints anything: it turns both the underline and the entry text red. Other
        /// modes leave the colours alone, which is why ResetColor and the focus handlers set the
        /// colours themselves.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var editor = (EntryLineTransaction)bindable;

            if ((ColorLineEntry)newValue == ColorLineEntry.Red)
            {
                editor.lineColorEntry.Color = editor.LineRed;
                editor.txtBoxData.TextColor = editor.LineRed;
            }
        }

        /// <summary>
        /// Switches between the editable entry and the read-only label in the shared cell. The
        /// label shows the text copied into lblData by the entry's TextChanged handler.
        /// </summary>
        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;
            bool _newValue = (bool)newValue;
            maskedEntry.txtBoxData.IsVisible = _newValue;
            maskedEntry.lblData.IsVisible = !_newValue;
        }

        private static void OnIsVisibleIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;
            bool _newValue = (bool)newValue;
            maskedEntry.iconImage.IsVisible = _newValue;
        }

        private static void OnIsVisibleLineChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;
            bool _newValue = (bool)newValue;
            maskedEntry.lineColorEntry.IsVisible = _newValue;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;
            Style _newValue = (Style)newValue;
            // Assigns the style directly to the inner entry. The colour set locally in the
            // constructor still takes precedence over a colour given by this style.
            maskedEntry.txtBoxData.Style = _newValue;
        }

        /// <summary>
        /// Rebuilds both rows, because RowDefinitions holds the only row heights. Children keep
        /// their row indices, so the content stays in row 0 and the underline in row 1, still 1
        /// unit high.
        /// </summary>
        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;
            double _newValue = (double)newValue;

            maskedEntry.RowDefinitions.Clear();
            maskedEntry.RowDefinitions.Add(new RowDefinition() { Height = _newValue });
            maskedEntry.RowDefinitions.Add(new RowDefinition() { Height = 1 });

            // Both the entry and the label get the same height, so switching IsEnableEntry does
            // not change the row layout.
            maskedEntry.txtBoxData.HeightRequest = _newValue;
            maskedEntry.lblData.HeightRequest = _newValue;
        }

        private static void OnIconImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var maskedEntry = (EntryLineTransaction)bindable;
            ImageSource _newValue = (ImageSource)newValue;
            // A null source clears the icon's image but leaves the Image visible; hiding it is
            // done through IsVisibleIcon.
            maskedEntry.iconImage.Source = _newValue;
        }
    }
}
