/*
 * A numeric entry sits between minimum and maximum labels, with minus and plus buttons that step
 * its value. Each bindable property's change callback copies the new value into a CLR property,
 * whose setter stores a private field, updates the matching label or entry, and raises
 * PropertyChanged. Only LimitValue keeps its value in the bindable store. Button clicks and typing
 * both write LimitValue, which sets the entry text and raises TextChanged. There the text is
 * checked against MaxLength, the range and the DPS rule, then reformatted or reverted, and since
 * the labels use DPS as it stands when set, DPS goes first.
 */
using System;
using System.Linq;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class LimitAdjustingBar : ContentView
    {
        /*컨트롤의 Left Text*/
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(
                "MinimumValue",
                typeof(decimal),
                typeof(LimitAdjustingBar),
                null,
                BindingMode.TwoWay,
                null,
                OnMinimumValueChanged,
                null,
                null,
                null);

        private decimal _minimumValue;
        public decimal MinimumValue
        {
            set
            {
                _minimumValue = value;
                // The "n" format adds current-culture group separators and DPS decimals: with DPS
                // 2, 1500 becomes "1,500.00" in an en-US culture. A later DPS change does not
                // reformat this label.
                MinimumText.Text = String.Format("{0:n" + DPS + "}", value);

                // A one-character label such as "0" keeps its markup margin, while "1,000" gets
                // the wider margin. Nothing restores the old margin if the text later shrinks.
                if (MinimumText.Text.Length > 1)
                {
                    MinimumText.Margin = new Thickness(20, 5, 0, 25);
                }
                OnPropertyChanged(MinimumValueProperty.PropertyName);
            }
            get
            {
                return _minimumValue;
            }
        }

        /// <summary>
        /// Runs when the bindable value changes through a binding or SetValue, and hands the value
        /// to the CLR setter, which updates the label.
        /// </summary>
        private static void OnMinimumValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitAdjustingBar = (LimitAdjustingBar)bindable;
            decimal value = (decimal)newValue;
            limitAdjustingBar.MinimumValue = value;
        }

        /*컨트롤의 Maximum Text*/
        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(
                "MaximumValue",
                typeof(decimal),
                typeof(LimitAdjustingBar),
                null,
                BindingMode.TwoWay,
                null,
                OnMaximumValueChanged,
                null,
                null,
                null);

        /// <summary>
        /// The CLR getter returns this starting value until one is set, and TextChanged rejects any
        /// typed value above it.
        /// </summary>
        private decimal _maximumValue = 100000;
        public decimal MaximumValue
        {
            set
            {
                _maximumValue = value;

                MaximumText.Text = String.Format("{0:n" + DPS + "}", value);

                OnPropertyChanged(MaximumValueProperty.PropertyName);
            }
            get
            {
                return _maximumValue;
            }
        }

        private static void OnMaximumValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitAdjustingBar = (LimitAdjustingBar)bindable;
            decimal value = (decimal)newValue;
            limitAdjustingBar.MaximumValue = value;
        }

        /*한버튼 당 조절할 값의 점점*/
        public static readonly BindableProperty ValueChangePerClickProperty =
            BindableProperty.Create(
                "ValueChangePerClick",
                typeof(decimal),
                typeof(LimitAdjustingBar),
                null,
                BindingMode.TwoWay,
                null,
                OnValueChangePerClickChanged,
                null,
                null,
                null);

        /// <summary>
        /// The amount each minus or plus click adds or subtracts.
        /// </summary>
        private decimal _valueChangePerClick = 1000;

        public decimal ValueChangePerClick
        {
            set
            {
                _valueChangePerClick = value;
                OnPropertyChanged(ValueChangePerClickProperty.PropertyName);
            }
            get
            {
                return _valueChangePerClick;
            }
        }

        private static void OnValueChangePerClickChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitAdjustingBar = (LimitAdjustingBar)bindable;
            decimal value = (decimal)newValue;
            limitAdjustingBar.ValueChangePerClick = value;
        }

        /*DPS*/
        public static readonly BindableProperty DPSProperty =
            BindableProperty.Create(
                "DPS",
                typeof(int),
                typeof(LimitAdjustingBar),
                null,
                BindingMode.TwoWay,
                null,
                OnDPSChanged,
                null,
                null,
                null);

        /// <summary>
        /// Sets the decimal places for every "n" format here and caps the digits typed after a dot.
        /// A value of 0 forbids the dot entirely.
        /// </summary>
        private int _dps;
        public int DPS
        {
            set
            {
                _dps = value;
                OnPropertyChanged(DPSProperty.PropertyName);
            }
            get
            {
                return _dps;
            }
        }

        private static void OnDPSChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitAdjustingBar = (LimitAdjustingBar)bindable;
            int value = (int)newValue;
            limitAdjustingBar.DPS = value;
        }

        /*Text Max Length*/
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(
                "MaxLength",
                typeof(int),
                typeof(LimitAdjustingBar),
                null,
                BindingMode.TwoWay,
                null,
                OnMaxLengthChanged,
                null,
                null,
                null);

        private int _maxLength = 10;
        public int MaxLength
        {
            set
            {
                _maxLength = value;
                // The entry caps its own length, and TextChanged checks the same limit on
                // formatted text, so separators count: "12,500" is six characters.
                LimitEntry.MaxLength = value;
                OnPropertyChanged(MaxLengthProperty.PropertyName);
            }
            get
            {
                return _maxLength;
            }
        }

        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitAdjustingBar = (LimitAdjustingBar)bindable;
            int value = (int)newValue;
            limitAdjustingBar.MaxLength = value;
        }

        /*Limit Value*/
        public static readonly BindableProperty LimitValueProperty =
            BindableProperty.Create(
                "LimitValue",
                typeof(string),
                typeof(LimitAdjustingBar),
                null,
                BindingMode.TwoWay,
                null,
                OnLimitValueChanged,
                null,
                null,
                null);
        /// <summary>
        /// The value lives in the bindable store, so bindings see what the buttons and typing
        /// write.
        /// </summary>
        public string LimitValue
        {
            set
            {
                SetValue(LimitValueProperty, value);
                // Setting the entry text raises TextChanged, which may reformat the text and write
                // LimitValue again.
                LimitEntry.Text = value;
            }
            get
            {
                return (string)GetValue(LimitValueProperty);
            }
        }

        private static void OnLimitValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LimitAdjustingBar limitAdjustingBar = (LimitAdjustingBar)bindable;
            string value = (string)newValue;
            // Re-enters the setter, which passes the same value to SetValue, so no further change
            // is raised.
            limitAdjustingBar.LimitValue = value;
        }

        /*마이너스 이벤트*/
        private void MinusClicked(object sender, EventArgs args)
        {
            // Default parsing accepts the group separators added by formatting, so "1,500" reads
            // as 1500. Unparseable text leaves output at 0.
            decimal.TryParse(LimitValue, out decimal output);

            decimal tmp = output - ValueChangePerClick;

            // A step that would go below MinimumValue is dropped, and the current value is written
            // back. With 500, a step of 1000 and a minimum of 0, the result would be -500, so 500
            // stays.
            bool isSuccess = tmp < MinimumValue ? false : true;

            LimitValue = string.Format("{0:n" + DPS + "}", isSuccess ? tmp : output);
        }

        /*플러스 이벤트*/
        private void PlusClicked(object sender, EventArgs args)
        {
            decimal.TryParse(LimitValue, out decimal output);

            decimal tmp = output + ValueChangePerClick;

            bool isSuccess = tmp < MinimumValue ? false : true;

            // With DPS 0, 1,500 and a step of 1000 give "2,500". The text then passes through
            // OnLimitEntryTextChanged like typed input.
            LimitValue = string.Format("{0:n" + DPS + "}", isSuccess ? tmp : output);
        }

        /*값 입력 or 수정 했을 경우*/
        private void OnLimitEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            string oldText = e.OldTextValue;
            string newText = e.NewTextValue;

            // A cleared entry is handled as "0", so the box shows "0" when 0 lies within range.
            newText = newText.IsNullOrEmptyOrWhiteSpace() ? "0" : newText;

            bool isSuccess = decimal.TryParse(newText, out decimal newValue);

            // && binds tighter than ||, so the length limit applies only when there was earlier
            // text, while both range checks always apply. A failed parse leaves newValue at 0 for
            // the range test.
            if (!oldText.IsNullOrEmptyOrWhiteSpace() && newText.Length > MaxLength || newValue > MaximumValue || newValue < MinimumValue)
            {
                // Writing the old text back raises TextChanged once more with that text.
                this.LimitValue = oldText;
                return;
            }

            // Blank input has already become "0" by this point, so this check only rejects a
            // second dot, too many fraction digits, or characters other than digits, dots and
            // commas.
            if (!string.IsNullOrEmpty(newText) && !CheckFilterData(newText))
            {
                this.LimitValue = oldText;
                return;
            }

            if (isSuccess)
            {
                // Accepted input is shown with group separators and the fraction digits as typed. Typing 12500
                // becomes "12,500", and the new text arrives back here through TextChanged.
                int dotIndex = newText.IndexOf('.');
                // The fraction digits are counted as typed: "12.5" gives 1 and "12." gives 0.
                int fractionDigits = dotIndex < 0 ? 0 : newText.Length - dotIndex - 1;
                // A trailing dot is added back so decimals can still be typed: "12." formats to
                // "12" and becomes "12." again. Reformatting text that is already formatted
                // returns the same string, so the round trip through TextChanged settles.
                newText = string.Format("{0:n" + fractionDigits + "}", newValue) + (fractionDigits == 0 && dotIndex >= 0 ? "." : "");
                LimitValue = newText;
            }
            else
            {
                LimitValue = oldText;
            }
        }

        /// <summary>
        /// With DPS 2, "1.234" fails the fraction length check, "1.5a" fails on the letter, and
        /// "1,200.5" passes.
        /// </summary>
        private bool CheckFilterData(string text)
        {
            bool isMatchFormat = true;

            var validString = "0123456789.,";

            string[] parsedString = text.Split('.');

            if (parsedString.Length > 2)
            {
                return false;
            }
            else if (parsedString.Length == 2 && parsedString[1].Length > DPS)
            {
                return false;
            }
            else
            {
                foreach (var x in text.ToCharArray())
                {
                    // With DPS 0, any dot fails, even though the split check above lets a single
                    // dot through.
                    if (x.ToString() == "." && DPS <= 0)
                        isMatchFormat = false;

                    if (!validString.Contains(x.ToString()))
                    {
                        isMatchFormat = false;
                    }
                }
                return isMatchFormat;
            }
        }

        public LimitAdjustingBar()
        {
            // This must run first, because the setters use MinimumText, MaximumText and
            // LimitEntry, which are created here.
            InitializeComponent();

            // On iOS the entry gets a fixed height. On other platforms a negative bottom margin
            // pulls it down instead.
            if (Device.RuntimePlatform == Device.iOS)
                LimitEntry.HeightRequest = 28;
            else
                LimitEntry.Margin = new Thickness(0, 0, 0, -8);
        }
    }
}
