/*
 * Runs a two-row calculator page that converts between one foreign currency and THB, using an
 * ExchangeRateEntity's buy rate and denomination. Each numpad key goes through NumpadClicked,
 * which edits the shared input buffer updatedText. OnNumPadClicked then converts that buffer into
 * the other row and formats both rows, using AddComma for the row being typed.
 * IsTappedOnUpperCurrency decides which row owns the buffer, and the tap handlers reseed the
 * buffer from the other row's computed value when the active row changes. The page is its own
 * binding context, so the notifying properties refresh the XAML display.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.SAL;

namespace BrasaRex.Views.Exchange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExchangeRateCalculatorPage : ContentPage
    {
        /// <summary>
        /// Computed amounts per row: UnderDouble is written while the upper row is typed and
        /// UpperDouble while the lower row is typed; the tap handlers read them back as the new
        /// input.
        /// </summary>
        double _upperDouble;
        double _underDouble;
        string _upperValueString;
        string _underValueString;
        int _upperFontSize;
        int _underFontSize;

        /// <summary>
        /// Setters raise OnPropertyChanged because these values change after BindingContext is
        /// assigned, and the bound labels would otherwise keep stale text.
        /// </summary>
        public double UpperDouble
        {
            get { return _upperDouble; }
            set
            {
                _upperDouble = value;
                OnPropertyChanged("UpperDouble");
            }
        }
        public double UnderDouble
        {
            get { return _underDouble; }
            set
            {
                _underDouble = value;
                OnPropertyChanged("UnderDouble");
            }
        }
        public string UpperValueString
        {
            get { return _upperValueString; }
            set
            {
                _upperValueString = value;
                OnPropertyChanged("UpperValueString");
            }
        }
        public string UnderValueString
        {
            get { return _underValueString; }
            set
            {
                _underValueString = value;
                OnPropertyChanged("UnderValueString");
            }
        }
        public int UpperFontSize
        {
            get { return _upperFontSize; }
            set
            {
                _upperFontSize = value;
                OnPropertyChanged("UpperFontSize");
            }
        }
        public int UnderFontSize
        {
            get { return _underFontSize; }
            set
            {
                _underFontSize = value;
                OnPropertyChanged("UnderFontSize");
            }
        }
        /// <summary>
        /// These plain properties do not notify, so they are shown only because the constructor
        /// fills them before BindingContext is set.
        /// </summary>
        public string CurrencyDetailString { get; set; }
        public string ExchangeBuyRate { get; set; }
        public string ConvertToTHBText { get; set; }
        public string ConvertToAnyText { get; set; }
        public double ToAnyRate { get; set; }
        public ExchangeRateEntity FxRateEntity { get; set; }
        bool IsTappedOnUpperCurrency = true; //Define if tapped on upper or lower currency, Upper is by default
        string updatedText = "0"; //defalt text that's inputted into numpad

        
        public ExchangeRateCalculatorPage(ExchangeRateEntity FxRateEntity)
        {
            this.FxRateEntity = FxRateEntity;
            // With RateDenom 1 and XrateBuy 35.5 for "USD US Dollar", this gives "1 USD = 35.50
            // THB"; the code is the first three characters of CurrencyDetail.
            ConvertToTHBText = FxRateEntity.RateDenom.ToString() + " " + this.FxRateEntity.CurrencyDetail.Substring(0,3) + " = " + FxRateEntity.XrateBuy.ToString("0.00") + " THB";
            // Inverse rate, THB to the foreign currency: 1 / 35.5 ≈ 0.0282, shown as "0.03".
            ToAnyRate = FxRateEntity.RateDenom / Convert.ToDouble(FxRateEntity.XrateBuy);
            ConvertToAnyText = "1 THB = " + ToAnyRate.ToString("0.00 ") + this.FxRateEntity.CurrencyDetail.Substring(0, 3);

            //Initialize Text Values
            UpperValueString = "0";
            UnderValueString = "0";
            UpperFontSize = 35;
            UnderFontSize = 35;

            //re-Initialize sizes and strings to fit 320p display
            if (DeviceInfo.Current.ScreenWidth <= 320)
            {
                // Narrow screens get a smaller font, and the detail text is split after its
                // three-letter code.
                UpperFontSize = 26;
                UnderFontSize = 26;
                if (FxRateEntity.CurrencyDetail.Length > 3)
                {
                    // Skips the character at index 3, so "USD US Dollar" becomes "USD" and "US
                    // Dollar" on two lines.
                    CurrencyDetailString = FxRateEntity.CurrencyDetail.Substring(0, 3) + "\n" + FxRateEntity.CurrencyDetail.Substring(4).Trim();
                }
                else
                {
                    CurrencyDetailString = FxRateEntity.CurrencyDetail.Trim();
                }
            }
            else
            {
                UpperFontSize = 35;
                UnderFontSize = 35;
                // Wider screens keep the detail on one line, trimming only trailing space.
                CurrencyDetailString = FxRateEntity.CurrencyDetail.TrimEnd();
            }

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Assigned last, so bindings read the strings and sizes already computed above.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.SendAnalyticsScreen("Exchange Rate Calculator");
        }

        private void OnNumPadClicked(object sender, NumPadEventArgs ne)
        {
            // The buffer always holds the raw typed digits without commas; the display strings are
            // derived from it.
            updatedText = NumpadClicked(updatedText, ne.KeyValue);
            if (IsTappedOnUpperCurrency)
            {
                try
                {
                    // Upper row is the foreign amount: typing 100 with XrateBuy 35.5 and RateDenom
                    // 1 gives 3550, shown as "3,550.00".
                    UnderDouble = (Convert.ToDouble(updatedText) * Convert.ToDouble(FxRateEntity.XrateBuy)) / FxRateEntity.RateDenom;
                }
                catch(DivideByZeroException e)
                {
                    ErrorUtils.ShowErrorDialog(this, e);
                }
                // The typed row keeps the user's own decimals, while the computed row is fixed to
                // two decimals.
                UpperValueString = AddComma(updatedText);
                UnderValueString = UnderDouble.ToString("#,###0.00"); //#,###0.00 is to add comma every 3 digits and have 2 decimal places
            }
            else
            {
                try
                {
                    // Lower row is THB: typing 3550 gives 3550 × (1 / 35.5) = 100, shown as
                    // "100.00".
                    UpperDouble = Convert.ToDouble(updatedText) * (FxRateEntity.RateDenom / Convert.ToDouble(FxRateEntity.XrateBuy));
                }
                catch (DivideByZeroException e)
                {
                    ErrorUtils.ShowErrorDialog(this, e);
                }
                UpperValueString = UpperDouble.ToString("#,###0.00");
                UnderValueString = AddComma(updatedText);
            }
        }

        private string NumpadClicked(string CurrentText, string NewKey)
        {
            string Text = CurrentText;
            // "<" is backspace; the buffer never goes below "0".
            if (NewKey == "<")
            {
                //if Text is not already at minimum "0"
                if (Text != "0")
                {
                    //Create Text without the last character
                    string TempText = Text.Substring(0, Text.Length - 1);
                    //if removing last character made Text empty, set text back to "0"
                    if (TempText == "")
                    {
                        // For example, "5" or "0." shortened to an empty string falls back to "0".
                        TempText = "0";
                    }
                    //Set the Display text to the temp text
                    Text = TempText;
                }
            }
            else if (NewKey == ".")
            {
                //Set Text to current text + "."
                if (Text.Contains(".")==false)
                {
                    // Allows only one decimal point per entry.
                    Text = Text + NewKey;
                }
            }
            else
            {
                //Set Text to current text + key that was clicked
                if (Text.Length <= 9 && updatedText.Contains("."))
                {
                    // With a decimal point, digits may be added while the text is at most 9
                    // characters long, so it can reach 10 including the point.
                    if(Text == "0")
                    {
                        if(NewKey !="0")
                        {
                            Text = NewKey;
                        }

                    }
                    else
                    {
                        if (Text.Length > 6)
                        {
                            char[] textArr = Text.ToCharArray();
                            // A '.' six places from the end means five decimals already exist, so
                            // "12.34567" ignores further digits.
                            if (textArr[textArr.Length - 6] == '.')//ถ้ามันเป็น . จะไม่ให้ เพะ จะเพิ่มทศนิยม
                            {
                                return Text;
                            }
                        }
                        Text = Text + NewKey ;
                    }
                }
                else if (updatedText.Length < 9)
                {
                    // Without a decimal point, digits are added only while the text is shorter
                    // than 9, capping whole numbers at 9 digits. A leading "0" is replaced by the
                    // first non-zero key, and pressing 0 on "0" does nothing.
                    if (Text == "0")
                    {
                        if (NewKey != "0")
                        {
                            Text = NewKey;
                        }

                    }
                    else
                    {
                        if (Text.Length > 6)
                        {
                            char[] textArr = Text.ToCharArray();
                            if (textArr[textArr.Length - 6] == '.')//ถ้ามันเป็น . จะไม่ให้ เพะ จะเพิ่มทศนิยม
                            {
                                return Text;
                            }
                        }
                        Text = Text + NewKey ;
                    }
                }
            }
            return Text;
        }

        private string AddComma(string text)
        {
            long number;
            if (text.Contains("."))
            {
                string[] keyArr = text.Split('.');
                // Groups the integer part with commas and keeps the decimals as typed rather than
                // rounding them.
                number = Convert.ToInt64(keyArr[0]);
                int initlength = number.ToString().Length;
                int decilength = keyArr[1].Length;
                // Limits integer plus decimal digits to 9: "12345678.123" keeps 1 decimal and
                // becomes "12,345,678.1".
                int available = Math.Max(0, 9 - initlength);
                if (decilength > available)
                {
                    decilength = available;
                }
                // For "0." the decimal part is empty, so "0." is returned and the point stays
                // visible while typing.
                return number.ToString("#,###0") + "." + keyArr[1].Substring(0, decilength);
            }
            else
            {
                number = Convert.ToInt64(text);
                // For example, "1234567" becomes "1,234,567".
                return number.ToString("#,###0");
            }
        }

        private void OnTapUpperCurrency(object sender, EventArgs args)
        {
            if (IsTappedOnUpperCurrency == false)
            {
                try
                {
                    // Switching rows continues typing from the shown converted amount; "0.#####"
                    // keeps up to five decimals, matching the numpad's decimal limit. Tapping the
                    // row that is already active leaves the buffer unchanged.
                    updatedText = UpperDouble.ToString("0.#####");
                }
                catch (Exception e)
                {
                    ErrorUtils.ShowErrorDialog(this, e);
                }
            }
            IsTappedOnUpperCurrency = true;
        }
        private void OnTapUnderCurrency(object sender, EventArgs args)
        {
            if (IsTappedOnUpperCurrency == true)
            {
                try
                {
                    // Same reseeding for the lower row, for example UnderDouble 3550 becomes the
                    // buffer "3550".
                    updatedText = UnderDouble.ToString("0.#####");
                }
                catch (Exception e)
                {
                    ErrorUtils.ShowErrorDialog(this, e);
                }
            }
            IsTappedOnUpperCurrency = false;
        }
        private void OnTapFlag(object sender, EventArgs args)
        {
            // Tapping the flag leaves the calculator by popping this page from the navigation
            // stack.
            Navigation.PopAsync();
        }
        private void clearDisplay()
        {
            // Resets both computed values, both display strings and the input buffer together, so
            // the next keypress starts from "0".
            UpperDouble = 0.0;
            UnderDouble = 0.0;
            UpperValueString = "0";
            UnderValueString = "0";
            updatedText = "0";
        }
    }
}
