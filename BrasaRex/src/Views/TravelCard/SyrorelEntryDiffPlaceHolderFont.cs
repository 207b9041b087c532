/*
 * Provides a currency amount input that shows either an editable entry or a read-only label in the
 * same grid cell, switched by IsEnableEntry. As the user types, the entry's text-changed handler
 * regroups the whole-number part with separators and trims decimals to DPS places. It refuses
 * edits that break MaxLength, that overflow once multiplied by Rate, or that fail the FilterData
 * character set, and puts the previous text back instead. Accepted text is copied into the two-way
 * Text property and the label, then raised again through this control's TextChanged event. Gaining
 * focus strips a zero fraction and sets Lock, while losing focus reformats to DPS decimals and
 * clears Lock.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class SyrorelEntryDiffPlaceHolderFont : Grid
    {
        /// <summary>
        /// EntryKeyboard and IsPassword have no state of their own; they read and write this entry
        /// directly.
        /// </summary>
        public NoPaddingEntry txtBoxData;
        public CustomLabel labelData;
        /// <summary>
        /// Read from the application resources as each instance is created. Every colour reset in
        /// this class (ResetColor, ClearError, focus and unfocus) returns the entry to this colour.
        /// </summary>
        public Color BlackColor = (Color)Application.Current.Resources["BlackColor"];
        private Thickness _marginEntry = new Thickness(0, 0, 0, 0);
        private bool IsCommaEnabled = true;
        private bool IsEnableEntryClicked = false;
        /// <summary>
        /// Set while TxtBoxData_TextChanged runs. Entry text changes that the handler makes itself,
        /// directly or through the Text property callback, then return early instead of being
        /// processed again. The finally block clears it.
        /// </summary>
        private bool _textChanging = false;

        /// <summary>
        /// Raised with this control as sender, and only after an edit passes every check in
        /// TxtBoxData_TextChanged. Refused edits raise nothing.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>
        /// EntryFocused and Unfocused pass on the inner entry's sender and arguments, after the
        /// focus handlers have adjusted the text and Lock.
        /// </summary>
        public event EventHandler<FocusEventArgs> EntryFocused;
        public event EventHandler<FocusEventArgs> Unfocused;

        public static readonly BindableProperty IsEnableEntryProperty =
                BindableProperty.Create("IsEnableEntry",
                    typeof(bool),
                    typeof(SyrorelEntryDiffPlaceHolderFont),
                    true,
                    BindingMode.OneWay,
                    null,
                    new BindableProperty.BindingPropertyChangedDelegate(OnIsEnableEntryChanged));

        /// <summary>
        /// OnTextChanged copies each new value into the entry, which in turn raises the entry's
        /// TextChanged. Assigning Text from outside therefore goes through the same formatting and
        /// checks as typing.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text",
                typeof(string),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                null,
                BindingMode.TwoWay,
                null,
                new BindableProperty.BindingPropertyChangedDelegate(OnTextChanged));

        /// <summary>
        /// Defaults to 15. It is compared with the raw entry text, with the projected length of the
        /// formatted amount, and with the length of the Rate-converted amount.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength",
                typeof(int),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                15,
                BindingMode.OneWay);

        /// <summary>
        /// 0 turns character filtering off. Other values are matched against ModeFilter members in
        /// CheckFilterData, and a value that matches none of them accepts every character.
        /// </summary>
        public static readonly BindableProperty FilterDataProperty =
            BindableProperty.Create("FilterData",
                typeof(int),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                0,
                BindingMode.OneWay);

        /// <summary>
        /// Number of decimal places kept. With DPS 0, unfocus reformats with no fraction, and
        /// decimal-mode filtering refuses any '.'.
        /// </summary>
        public static readonly BindableProperty DPSProperty =
            BindableProperty.Create("DPS",
                typeof(int),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                0,
                BindingMode.OneWay);

        /// <summary>
        /// Set true by the focus handler and back to false by the unfocus handler. It is two-way,
        /// so a binding can observe whether the amount is being edited.
        /// </summary>
        public static readonly BindableProperty LockProperty =
            BindableProperty.Create("Lock",
                typeof(bool),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                false,
                BindingMode.TwoWay);

        /// <summary>
        /// The 50 default never reaches OnHeightRequestEntryChanged. Until a different value is
        /// set, the grid keeps the single Auto row from the constructor.
        /// </summary>
        public static readonly BindableProperty HeightRequestEntryProperty =
                BindableProperty.Create("HeightRequestEntry",
                    typeof(double),
                    typeof(SyrorelEntryDiffPlaceHolderFont),
                    50.0,
                    BindingMode.OneWay,
                null,
                new BindableProperty.BindingPropertyChangedDelegate(OnHeightRequestEntryChanged));

        public static readonly BindableProperty PlaceHolderProperty =
                BindableProperty.Create("PlaceHolder",
                    typeof(string),
                    typeof(SyrorelEntryDiffPlaceHolderFont),
                    "",
                    BindingMode.TwoWay,
                null,
                new BindableProperty.BindingPropertyChangedDelegate(OnPlaceholderChanged));

        /// <summary>
        /// When true, this also turns off the Rate length check in TxtBoxData_TextChanged.
        /// </summary>
        public static readonly BindableProperty IsTHBCheckProperty =
            BindableProperty.Create("IsTHBCheck",
                typeof(bool),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                null,
                BindingMode.OneWay,
                null,
                new BindableProperty.BindingPropertyChangedDelegate(OnIsTHBCheckChanged));

        /// <summary>
        /// When IsTHBCheck is false and Rate is above 1, an edit is refused if value × Rate,
        /// formatted with two decimals, is longer than MaxLength.
        /// </summary>
        public static readonly BindableProperty RateProperty =
            BindableProperty.Create("Rate",
                typeof(decimal),
                typeof(SyrorelEntryDiffPlaceHolderFont),
                decimal.One,
                BindingMode.OneWay,
                null,
                new BindableProperty.BindingPropertyChangedDelegate(OnRateChanged));

        public string PlaceHolder
        {
            get
            {
                return (string)GetValue(PlaceHolderProperty);
            }
            set
            {
                SetValue(PlaceHolderProperty, value);
            }
        }

        public Keyboard EntryKeyboard
        {
            get
            {
                return txtBoxData.Keyboard;
            }
            set
            {
                txtBoxData.Keyboard = value;
            }
        }
        public bool IsPassword
        {
            get
            {
                return txtBoxData.IsPassword;
            }
            set
            {
                txtBoxData.IsPassword = value;
            }
        }
        public bool IsEnableEntry
        {
            get
            {
                return (bool)GetValue(IsEnableEntryProperty);
            }
            set
            {
                SetValue(IsEnableEntryProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public int MaxLength
        {
            get
            {
                return (int)GetValue(MaxLengthProperty);
            }
            set
            {
                // Only assignments through this setter reach the entry's TextMaxLength. MaxLength
                // has no change callback, so a binding or SetValue updates only the bindable
                // value. The null check lets the setter run before txtBoxData exists.
                if (txtBoxData != null)
                {
                    txtBoxData.TextMaxLength = value;
                }
                SetValue(MaxLengthProperty, value);
            }
        }

        public int FilterData
        {
            get
            {
                return (int)GetValue(FilterDataProperty);
            }
            set
            {
                SetValue(FilterDataProperty, value);
            }
        }

        public double HeightRequestEntry
        {
            get
            {
                return (double)GetValue(HeightRequestEntryProperty);
            }
            set
            {
                SetValue(HeightRequestEntryProperty, value);
            }
        }

        public int DPS
        {
            get
            {
                return (int)GetValue(DPSProperty);
            }
            set
            {
                // As with MaxLength, only this setter forwards DPS to the entry, because there is
                // no change callback.
                if (txtBoxData != null)
                {
                    txtBoxData.DPS = value;
                }
                SetValue(DPSProperty, value);
            }
        }

        public bool IsTHBCheck
        {
            get
            {
                return (bool)GetValue(IsTHBCheckProperty);
            }
            set
            {
                if (txtBoxData != null)
                {
                    txtBoxData.IsTHB = value;
                }
                SetValue(IsTHBCheckProperty, value);
            }
        }

        public decimal Rate
        {
            get
            {
                return (decimal)GetValue(RateProperty);
            }
            set
            {
                if (txtBoxData != null)
                {
                    txtBoxData.Rate = value;
                }
                SetValue(RateProperty, value);
            }
        }

        public bool Lock
        {
            get
            {
                return (bool)GetValue(LockProperty);
            }
            set
            {
                SetValue(LockProperty, value);
            }
        }

        public SyrorelEntryDiffPlaceHolderFont()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The getters here return the bindable defaults ("" placeholder, MaxLength 15,
            // IsEnableEntry true). The entry therefore starts visible and enabled, with the label
            // hidden.
            txtBoxData = new NoPaddingEntry
            {
                Placeholder = PlaceHolder,
                VerticalOptions = LayoutOptions.Fill,
                DPS = 2,
                TextMaxLength = MaxLength,
                IsEnabled = IsEnableEntry,
                IsVisible = IsEnableEntry,
                Margin = _marginEntry,
            };
            txtBoxData.TextChanged += TxtBoxData_TextChanged;
            txtBoxData.TextColor = BlackColor;
            txtBoxData.Focused += TxtBoxData_Focused;
            txtBoxData.Unfocused += TxtBoxData_Unfocused;
            // This is the regular, non-bold style. TxtBoxData_TextChanged switches to the bold
            // variant once the entry has text.
            txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-Ccy-Amount");
            labelData = new CustomLabel
            {
                IsVisible = !IsEnableEntry,
                Margin = _marginEntry,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            labelData.TextColor = BlackColor;
            labelData.Text = "0.00";
            labelData.SetDynamicResource(StyleProperty, "Style-Label-Ccy-Amount");
            Lock = false;
            // Both children share row 0, column 0 and overlap. The visibility set from
            // IsEnableEntry keeps just one of them shown.
            Children.Add(txtBoxData, 0, 0);
            Children.Add(labelData, 0, 0);
        }

        public void ResetColor()
        {
            txtBoxData.TextColor = BlackColor;
        }

        /// <summary>
        /// Does the same as ResetColor, but any exception from the assignment is swallowed.
        /// </summary>
        public void ClearError()
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
            }
            catch (Exception ex)
            {
            }
        }

        public void TxtBoxData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                txtBoxData.TextColor = BlackColor;
                // An emptied entry goes back to the regular style: on iOS by swapping the style
                // resource, elsewhere by clearing FontAttributes.
                if (txtBoxData.Text.IsNullOrEmpty())
                {
                    if (Device.RuntimePlatform == "iOS")
                        txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-Ccy-Amount");
                    else
                        txtBoxData.FontAttributes = FontAttributes.None;
                }

                // Commas are removed before parsing, then the amount is reformatted with DPS
                // decimals. With DPS 2, "1,234.5" becomes "1234.5" and then "1,234.50". Setting
                // the entry text re-enters TxtBoxData_TextChanged, which keeps that form.
                var amountString = txtBoxData.Text?.Replace(",", string.Empty);
                if (!amountString.IsNullOrEmptyOrWhiteSpace())
                {
                    if (amountString.Split(new char[] { '.' }).Length < 2)
                    {
                        amountString.Replace(".", string.Empty);
                    }

                    // decimal.Parse throws on text it cannot read. The catch then skips the Lock
                    // reset and the Unfocused event.
                    txtBoxData.Text = string.Format("{0:n" + DPS.ToString() + "}", decimal.Parse(amountString));
                }

                Lock = false;
                Unfocused?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
            }
        }

        public void TxtBoxData_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                Lock = true;
                txtBoxData.TextColor = BlackColor;
                if (!txtBoxData.Text.IsNullOrEmptyOrWhiteSpace())
                {
                    // Whole amounts lose their fraction for editing. With DPS 2, "1,500.00" rounds
                    // to 1500, which leaves no remainder, so the text becomes "1,500"; "1,500.25"
                    // is left as it is. Text that fails to parse yields 0 and is also cut at its
                    // first '.'.
                    decimal.TryParse(txtBoxData.Text.Replace(",", string.Empty), out decimal outpuut);
                    if (Math.Round(outpuut, DPS) % decimal.One == decimal.Zero)
                    {
                        txtBoxData.Text = txtBoxData.Text.Split('.')[0];
                    }
                }

                EntryFocused?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Checks run in this order: raw and projected length, the Rate-converted length, then the
        /// FilterData characters. The first failure writes oldValue back to both Text and the entry
        /// and stops. Only an edit that passes all three is reformatted and reported.
        /// </summary>
        private void TxtBoxData_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (_textChanging) return; // Prevent recursion
                _textChanging = true;

                var oldValue = e.OldTextValue;
                var newValue = e.NewTextValue;
                string newText;
                int totalLength = 0;
                decimal value = default(decimal);

                if (!newValue.IsNullOrEmptyOrWhiteSpace())
                {
                    decimal.TryParse(newValue.Replace(",", string.Empty), out value);
                    // Trace with DPS 2, MaxLength 15 and FilterData 0: typing "1234567.891" parses
                    // to 1234567.891. Its whole part formats as "1,234,567" under a comma-grouping
                    // culture, and totalLength is 9 + 2 + 1 = 12. The fraction step below then
                    // appends ".89", giving "1,234,567.89".
                    newText = string.Format("{0:N0}", Math.Truncate(value));
                    // Reserves room for the decimal point and DPS fraction digits, even when none
                    // have been typed yet.
                    totalLength = newText.Length + DPS + 1;
                }
                else
                {
                    newText = string.Empty;
                }

                if (!newValue.IsNullOrEmptyOrWhiteSpace() && newValue.Contains("."))
                {
                    var substringDecimal = newValue.Split('.');
                    // The fraction is taken from the raw text, so typed trailing zeros are kept
                    // and extra digits beyond DPS are cut, not rounded.
                    var textDecimal = substringDecimal[1].Length > DPS ? "." + substringDecimal[1].Substring(0, DPS) : "." + substringDecimal[1];
                    newText += textDecimal;
                }

                if ((!e.NewTextValue.IsNullOrEmptyOrWhiteSpace() && e.NewTextValue.Length > MaxLength) || (totalLength > MaxLength))
                {
                    // Writing oldValue to Text and to the entry re-enters this handler.
                    // _textChanging makes that inner call return at once.
                    Text = oldValue;
                    ((Entry)sender).Text = oldValue;
                    _textChanging = false;
                    return;
                }

                // Example with Rate 35 and MaxLength 15: typing 100000000 passes the length check
                // (totalLength 14). However, "3,500,000,000.00" is 16 characters, so the edit is
                // refused.
                if (!IsTHBCheck && Rate > decimal.One && $"{(value * Rate):N2}".Length > MaxLength)
                {
                    Text = oldValue;
                    ((Entry)sender).Text = oldValue;
                    _textChanging = false;
                    return;
                }

                if (FilterData != 0 && !string.IsNullOrEmpty(newValue))
                {
                    // A lone "." becomes "0." only for the filter check and the raised event. The
                    // displayed text is already "0." from the formatting above.
                    if (newValue == "." && DPS > 0)
                    {
                        newValue = "0.";
                    }
                    if (!CheckFilterData(FilterData, newValue))
                    {
                        Text = oldValue;
                        ((Entry)sender).Text = oldValue;
                        _textChanging = false;
                        return;
                    }
                }

                // Text receives the formatted value. Its callback copies that value into the
                // entry, and the guard stops that from being processed again.
                Text = newText;
                labelData.Text = newText;
                if (!txtBoxData.Text.IsNullOrEmpty())
                {
                    if (Device.RuntimePlatform == "iOS")
                        txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-Ccy-Amount-Bold");
                    else
                        txtBoxData.FontAttributes = FontAttributes.Bold;
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS")
                        txtBoxData.SetDynamicResource(StyleProperty, "Style-Entry-Ccy-Amount");
                    else
                        txtBoxData.FontAttributes = FontAttributes.None;
                }

                // Passes newValue as checked, including any "." to "0." change, not the formatted
                // newText.
                TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                _textChanging = false;
            }
        }

        /// <summary>
        /// Returns true unless some character falls outside the mode's allowed set. The loops keep
        /// scanning after a miss, but the result stays false. Unknown modes return true, and any
        /// exception returns false. Only the decimal mode allows ',', which formatted text
        /// contains.
        /// </summary>
        private bool CheckFilterData(int modeFilter, string text)
        {
            bool valid = true;

            try
            {
                string checkText = "";

                switch (modeFilter)
                {
                    case (int)ModeFilter.CanNumber:
                        checkText = "0123456789";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!checkText.Contains(c.ToString()))
                            {
                                valid = false;
                            }
                        }
                        break;
                    case (int)ModeFilter.CanEngNum:
                        checkText = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!checkText.Contains(c.ToString()))
                            {
                                valid = false;
                            }
                        }
                        break;
                    // Allows digits, '.' and ','. With DPS 2, "12.345" fails because its fraction
                    // has 3 digits. When DPS is 0, any '.' fails.
                    case (int)ModeFilter.CanNumberDecimal:
                        checkText = "0123456789.,";
                        var filterspilt = text.Split('.');
                        if (filterspilt.Length > 2)//ห้ามใส่จุดเกิน 1 จุด
                        {
                            return false;
                        }

                        if (filterspilt.Length == 2 && filterspilt[1].Length > DPS)
                        {
                            return false;
                        }

                        foreach (char c in text.ToCharArray())
                        {
                            if (c.ToString() == "." && DPS <= 0)
                            {
                                valid = false;
                            }

                            if (!checkText.Contains(c.ToString()))
                            {
                                valid = false;
                            }
                        }
                        break;
                    case (int)ModeFilter.CanThaiEngNumMinus:
                        // Allows digits, ASCII letters, Thai characters, space, '-' and '_'.
                        checkText = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (char c in text.ToCharArray())
                        {
                            if (!checkText.Contains(c.ToString()))
                            {
                                valid = false;
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception)
            {
                valid = false;
            }

            return valid;
        }

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            string newValueString = (string)newValue;

            // The constructor copies only the "" default, so later placeholder values reach the
            // entry only through this callback.
            control.txtBoxData.Placeholder = newValueString;
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            string newValueString = (string)newValue;

            control.txtBoxData.Text = newValueString;
        }

        /// <summary>
        /// Decides which child shows in the shared cell. True shows the editable entry; false
        /// disables and hides it and shows the label, which TxtBoxData_TextChanged keeps in step
        /// with accepted text.
        /// </summary>
        private static void OnIsEnableEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            var newValueBool = (bool)newValue;

            control.txtBoxData.IsEnabled = newValueBool;
            control.txtBoxData.IsVisible = newValueBool;
            control.labelData.IsVisible = !newValueBool;
        }

        private static void OnEntryStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            var newValueStyle = (Style)newValue;

            control.txtBoxData.Style = newValueStyle;
        }

        /// <summary>
        /// Replaces the constructor's Auto row with a row of the requested height, plus a 1-unit
        /// row below it. It also sizes the entry to match.
        /// </summary>
        private static void OnHeightRequestEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            var newValueString = (double)newValue;
            control.RowDefinitions.Clear();
            control.RowDefinitions.Add(new RowDefinition { Height = newValueString });
            control.RowDefinitions.Add(new RowDefinition { Height = 1 });
            control.txtBoxData.HeightRequest = newValueString;
        }

        /// <summary>
        /// Assigns through the IsTHBCheck setter so that the entry's IsTHB is updated too. The
        /// setter stores the same value again, so this callback does not fire a second time.
        /// </summary>
        private static void OnIsTHBCheckChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            var newValueBool = (bool)newValue;

            control.IsTHBCheck = newValueBool;
        }

        /// <summary>
        /// Like OnIsTHBCheckChanged, this goes through the Rate setter so that the entry's Rate
        /// follows bindings as well.
        /// </summary>
        private static void OnRateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SyrorelEntryDiffPlaceHolderFont)bindable;
            var newValueDecimal = (decimal)newValue;

            control.Rate = newValueDecimal;
        }
    }
}
