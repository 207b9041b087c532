/*
 * Provides a PIN keypad view in which every button passes a one-character key to a single handler.
 * That handler edits the two-way bound KeyDigit string, either appending up to MaxLength or
 * removing the last character, then raises Clicked with the key. HasDotButton shows or hides the
 * dot key.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public partial class PINNumPadControl : ContentView
    {
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength),
            typeof(int), typeof(PINCircleControl), 6);

        public static readonly BindableProperty KeyDigitProperty = BindableProperty.Create(nameof(KeyDigit),
            typeof(string), typeof(PINCircleControl), "", BindingMode.TwoWay);

        public static readonly BindableProperty HasDotButtonProperty = BindableProperty.Create(nameof(HasDotButton),
            typeof(bool), typeof(PINCircleControl), false,
            propertyChanged: OnHasDotButtonChanged);

        public bool HasDotButton
        {
            set => SetValue(HasDotButtonProperty, value);
            get => (bool)GetValue(HasDotButtonProperty);
        }

        public string KeyDigit
        {
            set => SetValue(KeyDigitProperty, value);
            get => (string)GetValue(KeyDigitProperty);
        }

        public int MaxLength
        {
            set => SetValue(MaxLengthProperty, value);
            get => (int)GetValue(MaxLengthProperty);
        }

        public event EventHandler<NumPadEventArgs> Clicked;

        public PINNumPadControl()
        {
            InitializeComponent();
            // Set here because the change callback runs only on an actual change, not for the
            // default false.
            setPinDot.IsVisible = HasDotButton;

            setPinBtn1.Clicked += (sender, e) => { OnNumPadClicked("1"); };

            setPinBtn2.Clicked += (sender, e) => { OnNumPadClicked("2"); };

            setPinBtn3.Clicked += (sender, e) => { OnNumPadClicked("3"); };

            setPinBtn4.Clicked += (sender, e) => { OnNumPadClicked("4"); };

            setPinBtn5.Clicked += (sender, e) => { OnNumPadClicked("5"); };

            setPinBtn6.Clicked += (sender, e) => { OnNumPadClicked("6"); };

            setPinBtn7.Clicked += (sender, e) => { OnNumPadClicked("7"); };

            setPinBtn8.Clicked += (sender, e) => { OnNumPadClicked("8"); };

            setPinBtn9.Clicked += (sender, e) => { OnNumPadClicked("9"); };

            setPinBtn0.Clicked += (sender, e) => { OnNumPadClicked("0"); };

            setPinDot.Clicked += (sender, e) => { OnNumPadClicked("."); };

            // Delete is sent as "<", which the handler treats as remove-last instead of appending.
            deleteButton.Clicked += (sender, e) => { OnNumPadClicked("<"); };
        }

        /// <summary>
        /// Raises Clicked on every press, even when KeyDigit is left unchanged; with MaxLength 6
        /// and "123456", pressing 7 keeps the text but still reports "7".
        /// </summary>
        private void OnNumPadClicked(string number)
        {
            // Any exception is discarded, including one from a Clicked handler or from a null
            // KeyDigit, so that press makes no edit and may raise no event.
            try
            {
                switch (number)
                {
                    case "<":
                        // Deleting leaves "" unchanged and turns "123" into "12".
                        if (KeyDigit.Length > 0)
                            KeyDigit = KeyDigit.Substring(0, KeyDigit.Length - 1);
                        break;
                    default:
                        if (KeyDigit.Length < MaxLength)
                            KeyDigit += number;
                        break;
                }

                Clicked?.Invoke(this, new NumPadEventArgs(number));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Keeps the dot button's visibility in step with each later HasDotButton change.
        /// </summary>
        private static void OnHasDotButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as PINNumPadControl).setPinDot.IsVisible = (bool)newValue;
        }
    }
}
