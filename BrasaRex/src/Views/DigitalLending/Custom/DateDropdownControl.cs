/*
 * Keeps a date as three picker indices. ReturnDate turns them into a DateTime when read. The
 * constructor fixes the year range and fills the pickers with culture-specific text. It adds the
 * header, the pickers and a hidden error label, wires the pickers' focus events, and lastly
 * applies the starting date through ReSetControl. Losing focus on any picker checks the error
 * label first and then raises DateUnfocused, so listeners see the label already updated.
 */
using BrasaRex.SAL;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    /// <summary>
    /// A date chosen with three pickers (day, month, year) under a header. The years run from
    /// minYear years before this year to maxYear years after it, shown in the Buddhist era when
    /// the app language is Thai. ReturnDate holds the date once all three parts are chosen. Each
    /// picker sends "header-pickerDay-action" (Month, Year) through MessagingCenter when it is
    /// used.
    /// </summary>
    public class DateDropdownControl : Grid
    {
        public enum StyleType
        {
            Normal
        }

        public enum FormatDisplayType
        {
            Normal,
            Abbreviated
        }

        /// <summary>
        /// Used only for the month names; the year text gets the era offset applied by hand.
        /// </summary>
        public static readonly CultureInfo CultureInfoThai = new CultureInfo("th-TH");
        public static readonly CultureInfo CultureInfoEng = new CultureInfo("en-US");

        private readonly string headerName;
        private readonly bool isShowValidateText;
        /// <summary>
        /// Gregorian years in ascending order, where picker index i stands for years[i].
        /// </summary>
        private readonly int[] years;
        private readonly Picker pickerDay = new Picker();
        private readonly Picker pickerMonth = new Picker();
        private readonly Picker pickerYear = new Picker();
        private readonly Label labelError;

        public event EventHandler<FocusEventArgs> DateUnfocused;

        public bool IsThaiDisplay { get; }

        public DateTime? ReturnDate
        {
            get
            {
                if (pickerDay.SelectedIndex < 0 || pickerMonth.SelectedIndex < 0 || pickerYear.SelectedIndex < 0)
                {
                    return null;
                }
                int year = years[pickerYear.SelectedIndex];
                int month = pickerMonth.SelectedIndex + 1;
                // The day picker always offers 31 days, so the day is clamped to the month. Day 31
                // with April and any year gives April 30.
                int day = Math.Min(pickerDay.SelectedIndex + 1, DateTime.DaysInMonth(year, month));
                return new DateTime(year, month, day);
            }
        }

        public DateDropdownControl(string headerName, DateTime? date, bool isEnable, StyleType styleType, FormatDisplayType formatDisplay,
            bool isShowValidateText, int minYear, int maxYear, string errorMessage = null)
        {
            this.headerName = headerName;
            this.isShowValidateText = isShowValidateText;
            // The language is read once. A later language change does not relabel an existing
            // control.
            IsThaiDisplay = PrinoMex.Current.Language == "th";
            IsEnabled = isEnable;
            CultureInfo culture = IsThaiDisplay ? CultureInfoThai : CultureInfoEng;

            int thisYear = DateTime.Now.Year;
            // With minYear 5 and maxYear 2 this is Range(Y - 5, 8), giving Y-5 through Y+2. A
            // negative sum below -1 makes the count negative, and Range throws.
            years = Enumerable.Range(thisYear - minYear, minYear + maxYear + 1).ToArray();
            // Only the shown year strings shift by 543; years and ReturnDate stay Gregorian.
            int eraOffset = IsThaiDisplay ? 543 : 0;

            pickerDay.ItemsSource = Enumerable.Range(1, 31).Select(d => d.ToString()).ToList();
            // The .NET month-name arrays have 13 entries, the last empty, so Take(12) drops the
            // blank one.
            pickerMonth.ItemsSource = formatDisplay == FormatDisplayType.Abbreviated
                ? culture.DateTimeFormat.AbbreviatedMonthNames.Take(12).ToList()
                : culture.DateTimeFormat.MonthNames.Take(12).ToList();
            pickerYear.ItemsSource = years.Select(y => (y + eraOffset).ToString()).ToList();

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            // The header spans all three columns in row 0. The error label does the same in row 2.
            Children.Add(new Label { Text = headerName }, 0, 3, 0, 1);
            Children.Add(pickerDay, 0, 1);
            Children.Add(pickerMonth, 1, 1);
            Children.Add(pickerYear, 2, 1);
            labelError = new Label { Text = errorMessage, TextColor = Color.Red, IsVisible = false };
            Children.Add(labelError, 0, 3, 2, 3);

            Hook(pickerDay, "-pickerDay-action");
            Hook(pickerMonth, "-pickerMonth-action");
            Hook(pickerYear, "-pickerYear-action");

            ReSetControl(date);
        }

        private void Hook(Picker picker, string action)
        {
            // The message name is the header plus the suffix, so a header "Birth" sends
            // "Birth-pickerDay-action", with this control as the sender.
            picker.Focused += (s, e) => MessagingCenter.Send(this, headerName + action);
            picker.Unfocused += (s, e) =>
            {
                ShowValidate();
                DateUnfocused?.Invoke(this, e);
            };
        }

        private void ShowValidate()
        {
            // Shown only when validation text is enabled, a message exists, and at least one part
            // is still unchosen.
            labelError.IsVisible = isShowValidateText && !string.IsNullOrEmpty(labelError.Text) && !ReturnDate.HasValue;
        }

        /// <summary>
        /// Shows the given date, or clears the three pickers when it is null or outside the years.
        /// </summary>
        public void ReSetControl(DateTime? date = null)
        {
            // A date whose year lies outside the range clears all three pickers, even though its
            // day and month are valid.
            int yearIndex = date.HasValue ? Array.IndexOf(years, date.Value.Year) : -1;
            // When yearIndex is 0 or more the date has a value, so reading date.Value here cannot
            // fail.
            pickerDay.SelectedIndex = yearIndex < 0 ? -1 : date.Value.Day - 1;
            pickerMonth.SelectedIndex = yearIndex < 0 ? -1 : date.Value.Month - 1;
            pickerYear.SelectedIndex = yearIndex;
            // The error is always hidden after a reset, including when the pickers were just
            // cleared.
            labelError.IsVisible = false;
        }
    }
}
