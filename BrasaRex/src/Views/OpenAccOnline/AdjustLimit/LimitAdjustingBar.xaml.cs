/*
 * A Xamarin.Forms control for choosing a numeric limit, with an entry between minus and plus
 * buttons and labels for the minimum and maximum. Each bindable property has a changed callback
 * that copies the new value into a plain field through the CLR setter, and some setters also
 * update the named XAML elements. LimitValue is the two-way bound string behind LimitEntry's text,
 * and the button and text-changed handlers all write through it. Each new entry text is checked
 * for length, range and allowed characters, and a rejected edit puts the old text back.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.AdjustLimit
{
    public partial class LimitAdjustingBar : ContentView
    {
        #region Properties

        /// <summary>
        /// Setting this bindable property runs OnMinimumValueChanged, which forwards the value to
        /// the MinimumValue setter so the label is refreshed.
        /// </summary>
        public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create(propertyName: "MinimumValue",
                                returnType: typeof(decimal),
                                declaringType: typeof(LimitAdjustingBar),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay,
                                propertyChanged: OnMinimumValueChanged);

        private decimal _minimumValue;
        public decimal MinimumValue
        {
            get
            {
                return _minimumValue;
            }
            set
            {
                _minimumValue = value;
                // DPS is read only here, so set it before the minimum if the label should show
                // decimals. For example, DPS 2 and value 5000 give "5,000.00" in a culture that
                // groups with commas. Changing DPS later does not reformat this label.
                MinimumText.Text = string.Format("{0:n" + DPS.ToString() + "}", value);
                // A single-character label such as "0" keeps its XAML margin. Longer text such as
                // "1,000" gets this margin instead.
                if (MinimumText.Text.Length > 1)
                    MinimumText.Margin = new Thickness(20, 5, 0, 25);
                OnPropertyChanged(nameof(MinimumValue));
            }
        }

        /// <summary>
        /// Until a binding sets it, 100000 is the upper bound that OnLimitEntryTextChanged checks
        /// typed values against.
        /// </summary>
        private decimal _maximumValue = new decimal(100000);
        public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create(propertyName: "MaximumValue",
                                returnType: typeof(decimal),
                                declaringType: typeof(LimitAdjustingBar),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay,
                                propertyChanged: OnMaximumValueChanged);

        public decimal MaximumValue
        {
            get
            {
                return _maximumValue;
            }
            set
            {
                _maximumValue = value;
                MaximumText.Text = string.Format("{0:n" + DPS.ToString() + "}", value);
                OnPropertyChanged(nameof(MaximumValue));
            }
        }

        private static void OnMaximumValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitBar = (LimitAdjustingBar)bindable;
            decimal val = (decimal)newValue;
            limitBar.MaximumValue = val;
        }

        /// <summary>
        /// This is the step that the minus and plus buttons add or subtract. It defaults to 1000
        /// until bound.
        /// </summary>
        private decimal _valueChangePerClick = 1000;
        public static readonly BindableProperty ValueChangePerClickProperty = BindableProperty.Create(propertyName: "ValueChangePerClick",
                                returnType: typeof(decimal),
                                declaringType: typeof(LimitAdjustingBar),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay,
                                propertyChanged: OnValueChangePerClickChanged);

        public decimal ValueChangePerClick
        {
            get
            {
                return _valueChangePerClick;
            }
            set
            {
                _valueChangePerClick = value;
                OnPropertyChanged(nameof(ValueChangePerClick));
            }
        }

        private static void OnValueChangePerClickChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitBar = (LimitAdjustingBar)bindable;
            decimal val = (decimal)newValue;
            limitBar.ValueChangePerClick = val;
        }

        /// <summary>
        /// Defaults to 0, so values are formatted with "n0", and CheckFilterData rejects any '.'
        /// until this is raised.
        /// </summary>
        int _dps;
        public static readonly BindableProperty DPSProperty = BindableProperty.Create(propertyName: "DPS",
                                returnType: typeof(int),
                                declaringType: typeof(LimitAdjustingBar),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay,
                                propertyChanged: OnDPSChanged);

        public int DPS
        {
            get
            {
                return _dps;
            }
            set
            {
                _dps = value;
                OnPropertyChanged(nameof(DPS));
            }
        }

        private static void OnDPSChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitBar = (LimitAdjustingBar)bindable;
            int val = (int)newValue;
            limitBar.DPS = val;
        }

        private static void OnMinimumValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitBar = (LimitAdjustingBar)bindable;
            decimal val = (decimal)newValue;
            limitBar.MinimumValue = val;
        }

        /// <summary>
        /// The handler compares text length against this field from the start. LimitEntry.MaxLength
        /// itself is only changed once the setter runs.
        /// </summary>
        int _maxLength = 10;
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(propertyName: "MaxLength",
                                returnType: typeof(int),
                                declaringType: typeof(LimitAdjustingBar),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.OneWay,
                                propertyChanged: OnMaxLengthChanged);

        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                _maxLength = value;
                LimitEntry.MaxLength = value;
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitBar = (LimitAdjustingBar)bindable;
            int val = (int)newValue;
            limitBar.MaxLength = val;
        }

        /// <summary>
        /// TwoWay binding lets the values this control formats or restores flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty LimitValueProperty =
                                BindableProperty.Create(propertyName: "LimitValue",
                                returnType: typeof(string),
                                declaringType: typeof(LimitAdjustingBar),
                                defaultValue: null,
                                defaultBindingMode: BindingMode.TwoWay,
                                propertyChanged: OnLimitValueChanged);

        /// <summary>
        /// SetValue raises OnLimitValueChanged only when the value differs, and that callback calls
        /// this setter again. The second SetValue is then a no-op, which ends the loop. Writing
        /// LimitEntry.Text also raises the entry's text change, so every assignment is checked
        /// again.
        /// </summary>
        public string LimitValue
        {
            get { return (string)GetValue(LimitValueProperty); }
            set
            {
                SetValue(LimitValueProperty, value);
                LimitEntry.Text = value;
            }
        }

        private static void OnLimitValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitBar = (LimitAdjustingBar)bindable;
            string val = (string)newValue;
            limitBar.LimitValue = val;
        }

        #endregion
        #region Event

        /// <summary>
        /// If parsing fails, current stays 0. Example: LimitValue "5,000", step 1000, minimum 3000
        /// gives 4000, shown as "4,000" with DPS 0. If the result would fall below the minimum, the
        /// current value is written back unchanged.
        /// </summary>
        private void MinusClicked(object sender, EventArgs args)
        {
            decimal current;
            decimal.TryParse(LimitValue, out current);
            decimal minus = current - ValueChangePerClick;
            LimitValue = string.Format("{0:n" + DPS.ToString() + "}", minus < MinimumValue ? current : minus);
        }

        /// <summary>
        /// Only the minimum is checked here. The maximum is applied afterwards, when the new text
        /// reaches LimitEntry and OnLimitEntryTextChanged restores the old text if it is over the
        /// bound.
        /// </summary>
        private void PlusClicked(object sender, EventArgs args)
        {
            decimal current;
            decimal.TryParse(LimitValue, out current);
            decimal plus = current + ValueChangePerClick;
            LimitValue = string.Format("{0:n" + DPS.ToString() + "}", plus < MinimumValue ? current : plus);
        }

        void OnLimitEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            string oldText = e.OldTextValue;
            string newText = e.NewTextValue;
            // An emptied entry is treated as "0". It survives only if MinimumValue is 0 or less,
            // and it then displays as "0".
            newText = newText.IsNullOrEmptyOrWhiteSpace() ? "0" : newText;
            bool isNumerical;
            decimal val;
            isNumerical = decimal.TryParse(newText, out val);

            // The length check is skipped when there was no old text, for example on the first
            // value. Grouping separators count toward the length: "1,000,000" is 9 characters.
            if (!oldText.IsNullOrEmptyOrWhiteSpace() && newText.Length > MaxLength)
            {
                LimitValue = oldText;
                return;
            }
            // Text that does not parse leaves val at 0, so the range check sees 0 and not the
            // typed value.
            if (val > MaximumValue || val < MinimumValue)
            {
                LimitValue = oldText;
                return;
            }
            // newText is never empty here, because of the "0" substitution above.
            if (!string.IsNullOrEmpty(newText) && !CheckFilterData(newText))
            {
                LimitValue = oldText;
                return;
            }

            if (isNumerical)
            {
                // This always formats with zero decimal places, ignoring DPS. For example, 1234.56
                // becomes "1,235". Writing it back raises another text change, which settles
                // because the formatted text reproduces itself.
                newText = string.Format("{0:n" + 0.ToString() + "}", val);
                LimitValue = newText;
            }
            else
            {
                LimitValue = oldText;
            }
        }

        /// <summary>
        /// Returns false for more than one '.', for more fraction digits than DPS, for any '.' when
        /// DPS is 0 or less, or for any character other than digits, '.' and ','. For example, with
        /// DPS 2, "12.345" splits into "12" and "345", and 3 &gt; 2 fails.
        /// </summary>
        bool CheckFilterData(string text)
        {
            bool haveByte = true;
            string contains = "0123456789.,";
            string[] hehe = text.Split('.');
            if (hehe.Length > 2)
            {
                return false;
            }
            if (hehe.Length == 2 && hehe[1].Length > DPS)
            {
                return false;
            }
            // The loop keeps scanning after a failure. The result is false if any character
            // failed.
            foreach (var dotHehe in text.ToCharArray())
            {
                if (dotHehe.ToString() == "." && DPS <= 0)
                {
                    haveByte = false;
                }
                if (!contains.Contains(dotHehe.ToString()))
                {
                    haveByte = false;
                }
            }
            return haveByte;
        }

        #endregion

        public LimitAdjustingBar()
        {
            InitializeComponent();
            // iOS gets a fixed entry height, and other platforms get a negative bottom margin
            // instead.
            if (Device.RuntimePlatform == "iOS")
            {
                LimitEntry.HeightRequest = 28;
            }
            else
            {
                LimitEntry.Margin = new Thickness(0, 0, 0, -8);
            }
        }
    }
}
