/*
 * Extension helpers used across the app: date and time formatters, string and number helpers,
 * hashing and Base64, page navigation and alerts, resource lookup and a task timeout. Most date
 * formatters first shift the value with ConvertToServerTimeZone. They then pick a format constant
 * and, when PrinoMex.Current.Language is "th" at call time, rebuild the year as year plus 543 by
 * swapping yyyy for a {0} placeholder. Each nullable overload returns an empty string for null and
 * otherwise calls its non-nullable twin. The navigation and alert helpers hand their work to
 * TaskUtils.SafeInvoke, and some also hide or reshow FullWaitingSign around the alert.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using SkiaSharp;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace BrasaRex
{
    public static class ExtentionStaticClass
    {
        /// <summary>
        /// Twelve month abbreviations read only by GetThaiMMM, at index month minus one, so index 0
        /// is month 1. They fill the {1} slot in the Thai-only formatters, so the month text does
        /// not depend on the device culture.
        /// </summary>
        public static readonly string[] arrMonth = new string[] { "ม.ค.", "ก.พ.", "มี.ค.", "เม.ย.", "พ.ค.", "มิ.ย.", "ก.ค.", "ส.ค.", "ก.ย.", "ต.ค.", "พ.ย.", "ธ.ค." };

        /// <summary>
        /// Service formats. A '/' in a custom date format prints the culture's date separator, so
        /// the output depends on the culture passed in or on the current culture.
        /// </summary>
        public const string _formatDateService = "dd/MM/yyyy";
        public const string _formatDateTimeService = "dd/MM/yyyy HH:mm";
        public const string _formatDateTimeService_and_sec = "dd/MM/yyyy HH:mm:ss";
        public const string _formatDateTimeService_and_sec_and_millisec = "dd/MM/yyyy HH:mm:ss.fff";

        /// <summary>
        /// Display formats. The Thai branches swap yyyy (or yy) for {0} and MMM for {1}, so these
        /// tokens must stay in any format you change here. A format without them prints without the
        /// 543-year or Thai month rewrite.
        /// </summary>
        public const string _formatDate = "dd MMM yyyy";
        public const string _formatDate3 = "dd MMMM yyyy";
        public const string _formatDate2 = "dd MMM";
        public const string _formatTime = "HH:mm";
        public const string _formatTime_and_sec = "HH:mm:ss";
        public const string _formatTime_and_sec_and_millisec = "HH:mm:ss.fff";
        public const string _formatDateTime = "dd MMM yyyy HH:mm";
        public const string _formatDateTime_and_sec = "dd MMM yyyy HH:mm:ss";
        public const string _formatDateTime_and_sec_and_millisec = "dd MMM yyyy HH:mm:ss.fff";
        public const string _formatGroupStatement = "MMM yyyy";
        public const string _formatDateShortYear = "dd MMM yy";
        public const string _formatDateTime_and_comma = "dd/MM/yyyy, HH:mm:ss";
        public const string _formatDateTime_and_sec_comma = "dd MMM yyyy, HH:mm:ss";
        #region DateTime Extension

        /// <summary>
        /// Formats the date[String].
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="flagFormat">Flag format. default =0.</param>
        /// - 0=normalFormat
        /// - 1=serviceFormat(dd/MM/yyyy)
        public static string ToDateStringFormat(this DateTime? value, int flagFormat = 0) // 0=normal / 1=service with dd/MM/yyyy
        {
            // Null gives an empty string; otherwise the non-nullable overload runs with thaiOnly
            // forced to false.
            if (value != null)
            {
                return value.Value.ToDateStringFormat(flagFormat, false);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Formats the date[String].
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="flagFormat">Flag format.  default =0.</param>
        /// - 0=normalFormat
        /// - 1=serviceFormat(dd/MM/yyyy)
        /// <param name="thaiOnly">If set to <c>true</c> thai only.</param>
        public static string ToDateStringFormat(this DateTime value, int flagFormat = 0, bool? thaiOnly = false) // 0=normal /
        {
            // When thaiOnly is true, flagFormat and the current language are ignored and the Thai
            // month and 543-year text is always built.
            if (thaiOnly == true)
            {
                return value.ToDateStringFormatThaiOnly();
            }

            string realValue = "";


            // Local or Utc values move to the server offset here. Unspecified values pass through
            // unchanged, so a value that ToServerDateTime has already shifted is not shifted
            // twice.
            value = ConvertToServerTimeZone(value);
            if (flagFormat == 1)
            {
                // en-AU pins the '/' separator and the Gregorian calendar, so the service string
                // does not follow the device culture.
                realValue = value.ToString(_formatDateService, new CultureInfo("en-AU"));
            }
            else
            {
                // The en-US text is the default. It stays the result when the language is not "th"
                // or when the Thai rebuild below throws.
                realValue = value.ToString(_formatDate, new CultureInfo("en-US"));
                
                try
                {
                    // Thai text takes the month name from the current culture and prints the year
                    // plus 543, so 2000 prints as 2543. Years above 9456 make AddYears throw, and
                    // the empty catch keeps the en-US text.
                    if (PrinoMex.Current.Language == "th")
                    {
                        string xx = _formatDate.Replace("yyyy", "{0}");
                        realValue = String.Format(value.ToString(xx), value.AddYears(543).Year);
                    }
                }
                catch
                {
                }
            }
            return realValue;
        }

        /// <summary>
        /// Formats the date[String] thai only.
        /// </summary>
        /// <param name="value">Value.</param>
        public static string ToDateStringFormatThaiOnly(this DateTime value)
        {
            string realValue = "";
            try
            {
                // The shift sits inside the try, so an overflow here falls back to th-TH
                // formatting of the unshifted value.
                value = ConvertToServerTimeZone(value);
                string xx = _formatDate.Replace("yyyy", "{0}").Replace("MMM", "{1}");

                // {0} becomes the year plus 543 and {1} the arrMonth entry, giving text such as
                // day, Thai month and a four-digit shifted year.
                realValue = string.Format(value.ToString(xx), value.AddYears(543).Year, GetThaiMMM(value.Month) );
            }
            catch
            {
                // Fallback formats the same pattern with the th-TH culture, whose default calendar
                // and month names are used instead of the manual rewrite.
                realValue = value.ToString(_formatDate, new CultureInfo("th-TH"));
            }
            return realValue;
        }

        /// <summary>
        /// Unlike most siblings, this overload applies no time-zone shift, so the value is
        /// formatted exactly as given.
        /// </summary>
        public static string ToDateShortYearStringFormat(this DateTime value, int flagFormat = 0)
        {
            string realValue = "";

            if (flagFormat == 1)
            {
                realValue = value.ToString(_formatDateService, new CultureInfo("en-AU"));
            }
            else
            {
                realValue = value.ToString(_formatDateShortYear, new CultureInfo("en-US"));
                try
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        // Two-digit shifted year: (Year + 543) % 100, padded to two digits, so
                        // 2000 gives 2543 and prints as 43.
                        realValue = String.Format(value.ToString(_formatDateShortYear.Replace("yy", "{0}")), ((value.Year + 543) % 100).ToString("00"));
                    }
                }
                catch
                {
                }
            }
            return realValue;
        }

        public static string ToDateStringFormat2(this DateTime? value)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToDateStringFormat2();
            }
            else
            {
                return "";
            }
        }

        public static string ToDateStringFormat2(this DateTime value)
        {
            string realValue = "";


            // Shifts to the server zone, then prints only day and month with the current culture.
            // The format has no year, so it needs no Thai rewrite.
            value = ConvertToServerTimeZone(value);
            try
            {
                realValue = value.ToString(_formatDate2);
            }
            catch
            {
            }

            return realValue;
        }

        public static string ToDateStringFormatDisplayOnlyAD(this DateTime? value)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToDateStringFormat2DisplayOnlyAD();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// No time-zone shift and no 543-year rewrite. The year comes from the current culture's
        /// calendar, and any exception leaves an empty string.
        /// </summary>
        public static string ToDateStringFormat2DisplayOnlyAD(this DateTime value) 
        {
            string realValue = "";
            try
            {
                realValue = value.ToString(_formatDate);
            }
            catch
            {
            }

            return realValue;
        }

        public static string ToDateStringFormatDisplayOnlyThaiBE(this DateTime? value)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToDateStringFormatDisplayOnlyThaiBE();
            }
            else
            {
                return "";
            }
        }
        public static string ToDateStringFormatDisplayOnlyThaiBE(this DateTime value) 
        {
            // The culture returned by PrinoMex.GetCultureThai supplies the month names. The year
            // is added by hand below.
            var culBuddist = PrinoMex.GetCultureThai();
            string realValue = "";
            try
            {
                // Year + 543 is placed into {0}, and no time-zone shift is applied. Any exception
                // returns an empty string.
                realValue = String.Format(value.ToString(_formatDate.Replace("yyyy", "{0}"), culBuddist), value.Year + 543);
            }
            catch
            {
            }

            return realValue;
        }

        public static string ToDateStringFullFormatDisplayOnlyThaiBE(this DateTime? value)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToDateStringFullFormatDisplayOnlyThaiBE();
            }
            else
            {
                return "";
            }
        }

        public static string ToDateStringFullFormatDisplayOnlyThaiBE(this DateTime value)
        {
            var culBuddist = PrinoMex.GetCultureThai();
            string realValue = "";
            try
            {
                // Same as the short form but with the full month name (MMMM). There is no
                // time-zone shift, and any exception returns an empty string.
                realValue = String.Format(value.ToString(_formatDate3.Replace("yyyy", "{0}"), culBuddist), value.Year + 543);
            }
            catch
            {
            }

            return realValue;
        }

        /// <summary>
        /// Formats the date[String] as month and year.
        /// </summary>
        /// <param name="value">Value.</param>
        public static string ToDateStringGroupStatementFormat(this DateTime? value)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToDateStringGroupStatementFormat();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Formats the date[String] as month and year.
        /// </summary>
        /// <param name="value">Value.</param>
        public static string ToDateStringGroupStatementFormat(this DateTime value)
        {
            string realValue = "";

            value = ConvertToServerTimeZone(value);

            try
            {
                // Month and year from the current culture. The outer catch keeps an empty string
                // if even this first format fails.
                realValue = value.ToString(_formatGroupStatement);
                try
                {
                    // For Thai, the year is replaced with year plus 543. The inner catch keeps the
                    // Gregorian month-year text if the rewrite throws.
                    if (PrinoMex.Current.Language == "th")
                    {
                        string xx = _formatGroupStatement.Replace("yyyy", "{0}");
                        realValue = String.Format(value.ToString(xx), value.AddYears(543).Year);
                    }
                }
                catch
                {
                }
            }
            catch
            {

            }
            return realValue;
        }

        /// <summary>
        /// Formats the time[String].
        /// </summary>
        /// <param name="value">Value.</param>
        public static string ToTimeStringFormat(this DateTime? value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToTimeStringFormat(isShowSecond, isShowMilliSecond);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Formats the time[String].
        /// </summary>
        /// <param name="value">Value.</param>
        public static string ToTimeStringFormat(this DateTime value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false)
        {
            // The millisecond flag is checked last, so it wins: with both flags true the format is
            // HH:mm:ss.fff.
            string format = _formatTime;
            if (isShowSecond)
            {
                format = _formatTime_and_sec;
            }

            if (isShowMilliSecond)
            {
                format = _formatTime_and_sec_and_millisec;
            }

            value = ConvertToServerTimeZone(value);
            // Formatted with the current culture after the zone shift.
            return value.ToString(format);
        }

        public static string ToDateTimeStringFormat(this DateTime? value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false, int flagFormat = 0)
        {
            // Null gives an empty string, and thaiOnly is forced to false.
            if (value != null)
            {
                return value.Value.ToDateTimeStringFormat(isShowSecond, isShowMilliSecond, flagFormat, false);
            }
            else
            {
                return "";
            }
        }

        public static string ToDateTimeStringFormat(this DateTime value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false, int flagFormat = 0, bool? thaiOnly = false)
        {
            // When thaiOnly is true, flagFormat and the current language are ignored.
            if (thaiOnly == true)
            {
                return value.ToDateTimeStringFormatThaiOnly(isShowSecond, isShowMilliSecond);
            }

            string realValue = "";

            string format = _formatDateTime;
            // flagFormat 1 chooses the slash service formats. For example, isShowSecond gives
            // dd/MM/yyyy HH:mm:ss, and isShowMilliSecond then switches to the .fff form.
            if (flagFormat == 1)
            {
                format = _formatDateTimeService;
                if (isShowSecond)
                {
                    format = _formatDateTimeService_and_sec;
                }

                if (isShowMilliSecond)
                {
                    format = _formatDateTimeService_and_sec_and_millisec;
                }
            }
            else
            {
                if (isShowSecond)
                {
                    format = _formatDateTime_and_sec;
                }

                if (isShowMilliSecond)
                {
                    format = _formatDateTime_and_sec_and_millisec;
                }
            }


            value = ConvertToServerTimeZone(value);

            // Only "en" pins en-US. Any other language uses the device's current culture for month
            // names and separators.
            if (PrinoMex.Current.Language == "en")
            {
                realValue = value.ToString(format, new CultureInfo("en-US"));
            }
            else
            {
                realValue = value.ToString(format);
            }


            try
            {
                // Only display formats (flag 0) get the 543-year rewrite, so service strings keep
                // the Gregorian year. The rewrite formats again with the current culture and
                // replaces the en-US text.
                if (flagFormat == 0 && PrinoMex.Current.Language == "th")
                {
                    string xx = format.Replace("yyyy", "{0}");
                    realValue = String.Format(value.ToString(xx), value.AddYears(543).Year);
                }
            }
            catch
            {
            }

            return realValue;
        }

        public static string ToDateTimeStringFormat_comma(this DateTime value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false, int flagFormat = 0, bool? thaiOnly = false)
        {
            if (thaiOnly == true)
            {
                return value.ToDateTimeStringFormatThaiOnly_comma(isShowSecond, isShowMilliSecond);
            }

            string realValue = "";

            string format = _formatDateTime;
            // With seconds, the service path uses dd/MM/yyyy, HH:mm:ss and the display path uses
            // dd MMM yyyy, HH:mm:ss. Milliseconds then switch both paths to their forms without
            // the comma.
            if (flagFormat == 1)
            {
                format = _formatDateTimeService;
                if (isShowSecond)
                {
                    format = _formatDateTime_and_comma;
                }

                if (isShowMilliSecond)
                {
                    format = _formatDateTimeService_and_sec_and_millisec;
                }
            }
            else
            {
                if (isShowSecond)
                {
                    format = _formatDateTime_and_sec_comma;
                }

                if (isShowMilliSecond)
                {
                    format = _formatDateTime_and_sec_and_millisec;
                }
            }


            value = ConvertToServerTimeZone(value);

            if (PrinoMex.Current.Language == "en")
            {
                realValue = value.ToString(format, new CultureInfo("en-US"));
            }
            else
            {
                realValue = value.ToString(format);
            }


            try
            {
                // Same rule as the non-comma version: only flag 0 under "th" gets year plus 543,
                // using the current culture's month names.
                if (flagFormat == 0 && PrinoMex.Current.Language == "th")
                {
                    string xx = format.Replace("yyyy", "{0}");
                    realValue = String.Format(value.ToString(xx), value.AddYears(543).Year);
                }
            }
            catch
            {
            }

            return realValue;
        }

        public static string ToDateTimeStringFormatThaiOnly(this DateTime value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false)
        {
            // Same Thai build as ToDateStringFormatThaiOnly, but with the time added. Milliseconds
            // override seconds.
            string realValue = "";
            string format = _formatDateTime;
            if (isShowSecond)
            {
                format = _formatDateTime_and_sec;
            }

            if (isShowMilliSecond)
            {
                format = _formatDateTime_and_sec_and_millisec;
            }

            value = ConvertToServerTimeZone(value);

            try
            {
                // {0} takes the shifted year and {1} the arrMonth entry, so a format without MMM
                // would silently drop the Thai month substitution.
                string xx = format.Replace("yyyy", "{0}").Replace("MMM", "{1}");

                realValue = string.Format(value.ToString(xx), value.AddYears(543).Year, GetThaiMMM(value.Month));
            }
            catch
            {
                // On failure, the same format is printed with the th-TH culture instead of the
                // manual rewrite.
                realValue = value.ToString(format, new CultureInfo("th-TH"));
            }

            return realValue;
        }

        public static string ToDateTimeStringFormatThaiOnly_comma(this DateTime value, Boolean isShowSecond = false, Boolean isShowMilliSecond = false)
        {
            string realValue = "";
            string format = _formatDateTime;
            if (isShowSecond)
            {
                // Only the seconds form carries the comma. The millisecond form chosen next has
                // none.
                format = _formatDateTime_and_sec_comma;
            }

            if (isShowMilliSecond)
            {
                format = _formatDateTime_and_sec_and_millisec;
            }

            value = ConvertToServerTimeZone(value);

            try
            {
                string xx = format.Replace("yyyy", "{0}").Replace("MMM", "{1}");

                // A throwing zone shift or rewrite falls to the th-TH catch below with the
                // unshifted value.
                realValue = string.Format(value.ToString(xx), value.AddYears(543).Year, GetThaiMMM(value.Month));
            }
            catch
            {
                realValue = value.ToString(format, new CultureInfo("th-TH"));
            }

            return realValue;
        }

        public static string ToDateString_FullMonthFormat(this DateTime? value)
        {
            if (value != null)
            {
                return value.Value.ToDateString_FullMonthFormat();
            }
            else
            {
                return "";
            }
        }

        public static string ToDateString_FullMonthFormat(this DateTime value)
        {
            string realValue = "";
            // Full month name pattern (MMMM). It follows the same en-US, current-culture and Thai
            // year rules as the other display formatters.
            string format = _formatDate3;

            value = ConvertToServerTimeZone(value);
            if (PrinoMex.Current.Language == "en")
            {
                realValue = value.ToString(format, new CultureInfo("en-US"));
            }
            else
            {
                realValue = value.ToString(format);
            }

            try
            {
                // For "th", the year is rewritten to year plus 543; on an exception the
                // culture-formatted text is kept.
                if (PrinoMex.Current.Language == "th")
                {
                    string xx = format.Replace("yyyy", "{0}");
                    realValue = String.Format(value.ToString(xx), value.AddYears(543).Year);
                }
            }
            catch
            {
            }

            return realValue;
        }

        public static string ToDateTimeStringCustomFormat(this DateTime? value, string customFormat, CultureInfo culture = null)
        {
            // Null gives an empty string.
            if (value != null)
            {
                return value.Value.ToDateTimeStringCustomFormat(customFormat, culture);
            }
            else
            {
                return "";
            }
        }

        public static string ToDateTimeStringCustomFormat(this DateTime value, string customFormat, CultureInfo culture = null)
        {
            // A null culture defaults to en-US. No time-zone shift is applied, so the value is
            // printed as given.
            if (culture == null)
            {
                culture = new CultureInfo("en-US");
            }
            return value.ToString(customFormat, culture.DateTimeFormat);
        }

        public static string ToDateTimeStringCustomFormat(this String value, string currentFomat, string customFormat, CultureInfo culture = null)
        {
            // A null culture defaults to en-US, which is used both to parse and to print.
            if (culture == null)
            {
                culture = new CultureInfo("en-US");
            }

            DateTime dt;
            // The input must match currentFomat exactly in that culture. A mismatch or a null
            // value returns an empty string instead of throwing.
            if (DateTime.TryParseExact(value, currentFomat, culture, DateTimeStyles.None, out dt))
            {
                return dt.ToString(customFormat, culture);
            }
            return "";
        }

        #endregion

        #region String Extension

        /// <summary>
        /// Gets the value or default.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="defaultValue">Default value.</param>
        public static string GetValueOrDefault(this string value, string defaultValue = "")
        {
            // Null or empty returns defaultValue; a whitespace-only string is returned as it is.
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            return value;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNullOrEmptyOrWhiteSpace(this string value)
        {
            // True for null, empty or whitespace-only text.
            return string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// "Y" for true, "N" for false: the consent action value the services take.
        /// </summary>
        public static string ToYN(this bool value)
        {
            return value ? "Y" : "N";
        }

        public static string RemoveChar(this string value, params char[] allCharToRemove)
        {
            // Null in, null out.
            if (value == null)
            {
                return null;
            }
            int len = value.Length;
            // Copies the string into a buffer, then moves each kept character to the front in one
            // pass. dstIdx counts the kept characters; for example, "1-2-3" with '-' removed keeps
            // three and returns "123".
            char[] src = new char[len];
            for (int i = 0; i < len; ++i)
            {
                src[i] = value[i];
            }
            int dstIdx = 0;
            for (int i = 0; i < len; ++i)
            {
                char ch = src[i];
                // With no characters passed, params gives an empty array, nothing matches, and the
                // result equals the input.
                if (Array.IndexOf(allCharToRemove, ch) == -1)
                {
                    src[dstIdx++] = ch;
                }
            }
            return new string(src, 0, dstIdx);
        }

        #endregion

        #region Double / Decimal Extension

        public static double Clamp(this double self, double min, double max)
        {
            // Max first raises the value to at least min, then Min caps it at max: 5 with 0..3
            // gives 3, and -1 gives 0. If min is greater than max, the result is always max.
            return Math.Min(max, Math.Max(self, min));
        }

        #endregion

        #region Exception Extension

        public static string GetErrorMessage(this Exception ex)
        {
            try
            {
                // Prefers the stack trace and falls back to the message only when the trace is
                // null or empty, as for an exception object that was never thrown.
                return String.IsNullOrEmpty(ex.StackTrace) ? ex.Message : ex.StackTrace;
            }
            catch
            {
                return ex.Message;
            }
        }

        #endregion

        #region PopPage

        /// <summary>
        /// Same as Navigation Extension
        /// </summary>
        public static Task<Page> PopPage(this VisualElement currentPage)
        {
            // Pops through NavigationUtils.PopPage and returns its task.
            return NavigationUtils.PopPage(currentPage);
        }

        /// <summary>
        /// Get Thai MMM
        /// </summary>
        public static string GetThaiMMM(this int month)
        {
            // month must be 1 to 12: 1 reads index 0, while 0 or 13 throws
            // IndexOutOfRangeException.
            return arrMonth[month - 1];
        }
        #endregion

        #region DisplayCurrency Extension
        public static string ToDisplayAmount(this decimal? amount)
        {
            // Null gives an empty string.
            if (amount != null)
            {
                return amount.Value.ToDisplayAmount();
            }
            else
            {
                return "";
            }
        }

        public static string ToDisplayAmount(this decimal amount)
        {
            // N2 gives two decimals with the current culture's group separator, rounding any extra
            // digits. For example, 1234.5 gives 1,234.50 under en-US.
            return string.Format("{0:N2}", amount);
        }

        public static string ToDisplayUnit(this decimal? amount)
        {
            if (amount != null)
            {
                // Null gives an empty string.
                return amount.Value.ToDisplayUnit();
            }
            else
            {
                return "";
            }
        }

        public static string ToDisplayUnit(this decimal amount)
        {
            // N4 gives four decimals, so 1234.5 gives 1,234.5000 under en-US.
            return string.Format("{0:N4}", amount);
        }

        public static string GetCardName(this AccountEntity account)
        {
            string realValue = "";

            try
            {
                // Only language "th" picks the Thai name. The English name is used when
                // PrinoMex.Current is null, when the language is anything else, or when the lookup
                // throws.
                if (PrinoMex.Current != null)
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        realValue = account.CardNameTH;
                    }
                    else
                    {
                        realValue = account.CardNameEN;
                    }
                }
                else
                {
                    realValue = account.CardNameEN;
                }
            }
            catch (Exception)
            {
                realValue = account.CardNameEN;
            }

            return realValue;
        }

        public static string GetCardNameDefault(this AccountEntity account)
        {
            string realValue = "";

            try
            {
                // Same rule for the default card names: Thai only under "th", English in every
                // other case, including a null PrinoMex.Current or an exception.
                if (PrinoMex.Current != null)
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        realValue = account.CardNameDefaultTH;
                    }
                    else
                    {
                        realValue = account.CardNameDefaultEN;
                    }
                }
                else
                {
                    realValue = account.CardNameDefaultEN;
                }
            }
            catch (Exception)
            {
                realValue = account.CardNameDefaultEN;
            }

            return realValue;
        }

        #endregion

        #region Clone

        public static T Clone<T>(this T source)
        {
            // Null source gives default(T) without serializing.
            if (source == null)
            {
                return default(T);
            }
            // Deep copy by a JSON round trip. The runtime object is written, but a new T is read
            // back, so only members Json.NET writes and T can read survive. Members that exist
            // only on a derived type are lost.
            var serialized = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject<T>(serialized);
        }

        #endregion

        #region ConvertDateTime

        private static DateTime ConvertToServerTimeZone(DateTime dateTime)
        {
            // Unspecified is treated as already being in the server zone and returned unchanged.
            // This also makes a second call on a result do nothing.
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                return dateTime;
            }
            // Local or Utc goes to UTC, then 252000000000 ticks are added, which is 7 hours at 100
            // ns per tick: Utc 10:00 becomes 17:00. Values within 7 hours of DateTime.MaxValue
            // make the constructor throw.
            var ticks = dateTime.ToUniversalTime().Ticks;
            long tickAdd = 252000000000;
            // The result is marked Unspecified so that later formatters do not shift it again.
            return new DateTime(ticks + tickAdd, DateTimeKind.Unspecified);
        }

        public static DateTime ToServerDateTime(this DateTime value)
        {
            return ConvertToServerTimeZone(value);

        }

        public static DateTime? ToServerDateTime(this DateTime? value)
        {
            // Null stays null; otherwise the value gets the same shift as the non-nullable
            // overload.
            if (value.HasValue == true)
            {
                return ConvertToServerTimeZone(value.Value);
            }

            return null;
        }

        #endregion

        #region LineBreak

        public static string[] SplitByNewLine(this string str)
        {
            // "\r\n" is listed first so that a CRLF line break splits once rather than leaving an
            // empty piece. None keeps empty lines, so "a\n\nb" gives three items with an empty one
            // in the middle. A null string throws.
            return str.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        }

        #endregion

        #region Array

        public static T GetValueOrDefault<T>(this T[] array, int index)
        {
            // An index at or past the end gives default(T); for example, length 2 with index 2. A
            // negative index or a null array still throws.
            if (array.Length <= index)
            {
                return default(T);
            }

            return array[index];
        }

        #endregion

        #region Cust MD5

        public static string ToCustMD5(this string str)
        {
            // Null or empty is returned unchanged, not hashed.
            if (String.IsNullOrEmpty(str)) return str;

            // Upper-cases with the current culture before hashing, so "abc" and "ABC" give the
            // same hash.
            string stPwd = str.ToUpper();
            return ToMD5Hex(stPwd);
        }

        #endregion

        #region MD5

        public static string ToMD5Hex(this string str)
        {
            if (String.IsNullOrEmpty(str)) return str;


            // UTF-8 bytes are hashed to 16 MD5 bytes. BitConverter writes dash-separated uppercase
            // pairs, and removing the dashes leaves 32 uppercase hex characters.
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(str);
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(inputBytes);

                // Convert the byte array to hexadecimal string
                return BitConverter.ToString(hash).Replace("-", String.Empty);
            }
        }

        #endregion

        #region Base64

        public static string ToBase64(this string text)
        {
            // Uses UTF-8 unless an encoding is passed to the other overload.
            return ToBase64(text, Encoding.UTF8);
        }

        public static string ToBase64(this string text, Encoding encoding)
        {
            // Null or empty is returned as given rather than encoded.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return Convert.ToBase64String(encoding.GetBytes(text));
        }

        #endregion

        #region Unsuccess Page

        public static Task GoToUnsuccessPage(this Page page, string title, string message, bool removeNavigationStack = true, int fromIndex = 1, Func<Page, Task> buttonCallback = null, bool isOverhaulVersion = false)
        {
            // Builds the page with ErrorUtils.GetUnsuccessPage. By default the stack is replaced
            // from fromIndex; passing false pushes the page on top instead.
            var unsuccessPage = ErrorUtils.GetUnsuccessPage(title, message, buttonCallback, isOverhaulVersion);
            if (removeNavigationStack == true)
            {
                return page.SafePushAndRemoveNavigationStack(unsuccessPage, fromIndex);
            }

            return page.SafePushAsync(unsuccessPage);
        }

        #endregion

        #region Safe Task

        public static Task SafeShowErrorDialog(this Page page, BaseEntity response)
        {
            // The error dialog call runs through TaskUtils.SafeInvoke rather than being awaited
            // directly.
            return TaskUtils.SafeInvoke(async () =>
            {
                await ErrorUtils.ShowErrorDialog(page, response);
            });
        }

        public static Task SafeShowErrorDialog(this Page page, Exception ex)
        {
            return TaskUtils.SafeInvoke(async () =>
            {
                await ErrorUtils.ShowErrorDialog(page, ex);
            });
        }

        public static Task SafeDisplayAlert(this Page page, string title, string message, string closeButton)
        {
            // Single-button alert, run through TaskUtils.SafeInvoke.
            return TaskUtils.SafeInvoke(async () =>
            {
                await page.DisplayAlert(title, message, closeButton);
            });
        }

        public static Task<Boolean> SafeDisplayAlert(this Page page, string title, string message, string acceptButton, string cancelButton)
        {
            // Two-button alert whose bool is the user's choice, returned through
            // TaskUtils.SafeInvoke.
            return TaskUtils.SafeInvoke<Boolean>(async () =>
            {
                return await page.DisplayAlert(title, message, acceptButton, cancelButton);
            });
        }

        public static Task SafeDisplayAlertNoWaitingSign(this Page page, string title, string message, string closeButton, bool continueWithWaitingSign = false)
        {
            // The waiting sign is removed before the alert task is created, so it is gone even if
            // the caller never awaits. With continueWithWaitingSign it is shown again only after
            // the alert closes.
            FullWaitingSign.RemoveWaitingSign(page);

            return TaskUtils.SafeInvoke(async () =>
            {
                await page.DisplayAlert(title, message, closeButton);
                if (continueWithWaitingSign == true)
                {
                    FullWaitingSign.ShowWaitingSign(page);
                }
            });
        }

        public static Task<Boolean> SafeDisplayAlertNoWaitingSign(this Page page, string title, string message, string acceptButton, string cancelButton, bool continueWithWaitingSign = false)
        {
            // The sign is removed before the alert; the user's answer is returned after the
            // optional reshow.
            FullWaitingSign.RemoveWaitingSign(page);

            return TaskUtils.SafeInvoke<Boolean>(async () =>
            {
                var result =  await page.DisplayAlert(title, message, acceptButton, cancelButton);             
                if (continueWithWaitingSign == true)
                {
                    FullWaitingSign.ShowWaitingSign(page);
                }

                return result;
            });
        }

        public static Task<Boolean> SafeCustomDisplayAlertNoWaitingSign(this Page page, string title, string message, string acceptButton, string cancelButton, bool isDestruction = false, DestructionPosition destructionPosition = DestructionPosition.Right, bool canceledOnTouchOutside = true, bool canceledOnPressBackButton = true, bool continueWithWaitingSign = false)
        {
            FullWaitingSign.RemoveWaitingSign(page);

            return TaskUtils.SafeInvoke<Boolean>(async () =>
            {
                // The alert comes from CustomActionAlert, not from the page. The page is used only
                // for the waiting sign.
                var result = await CustomActionAlert.DisplayAlert(title, message, acceptButton, cancelButton, isDestruction, destructionPosition, canceledOnTouchOutside, canceledOnPressBackButton);
                if (continueWithWaitingSign == true)
                {
                    FullWaitingSign.ShowWaitingSign(page);
                }

                return result;
            });
        }

        public static Task SafePushAndRemoveNavigationStack(this Page page, Page newPage, int fromIndex = 1)
        {
            return TaskUtils.SafeInvoke(async () =>
            {
                // Pushes newPage and trims the stack from fromIndex through NavigationUtils, run
                // through TaskUtils.SafeInvoke.
                await NavigationUtils.PushAndRemoveNavigationStack(page, newPage, fromIndex);
            });
        }

        public static Task SafePushAsync(this Page page, Page newPage)
        {
            return TaskUtils.SafeInvoke(async () =>
            {
                await page.Navigation.PushAsync(newPage);
            });
        }

        public static Task SafePushAndRemoveCurrentPage(this Page page, Page newPage)
        {
            return TaskUtils.SafeInvoke(async () =>
            {
                // Pushes newPage and removes the current page through NavigationUtils, run through
                // TaskUtils.SafeInvoke.
                await NavigationUtils.PushAndRemoveCurrentPage(page, newPage);
            });
        }

        public static Task SafePopPage(this Page page)
        {
            // The page returned by PopPage is not visible to callers, who get only a Task.
            return TaskUtils.SafeInvoke<Page>(async () =>
            {
                return await page.PopPage();
            });
        }
        #endregion

        #region Style
        public static Color ToAppColor(this string resourceKey)
        {
            // Casts the app-level resource; a missing key or a resource of another type throws.
            return (Color)Application.Current.Resources[resourceKey];
        }

        public static Style ToAppStyle(this string resourceKey)
        {
            return (Style)Application.Current.Resources[resourceKey];
        }

        public static Style ToAppFontStyle(this string resourceKey)
        {
            // Font styles are plain Style resources, looked up the same way as ToAppStyle.
            return resourceKey.ToAppStyle();
        }
        #endregion

        #region TimeOut

        public static async Task<(TResult result, bool isTimeout)> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout, bool continueOnCapturedContext = false)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                // Races the task against a cancellable delay. continueOnCapturedContext affects
                // only this await.
                var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token)).ConfigureAwait(continueOnCapturedContext);
                if (completedTask == task)
                {
                    // Cancels the delay that is still pending, so its timer is stopped before the
                    // source is disposed.
                    timeoutCancellationTokenSource.Cancel();
                    return (await task, false); // Very important in order to propagate exceptions
                }
                else
                {
                    // On timeout it returns default(TResult) with true. The original task is not
                    // cancelled and keeps running, and any exception it throws later is not seen
                    // here.
                    return (default(TResult), true);
                }
            }
        }
        #endregion

    }
}
