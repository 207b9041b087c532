/*
 * Provides static helpers for the lending screens. They parse text into numbers and dates, falling
 * back to a default instead of throwing. They build image sources and small HTML pages that fall
 * back to bundled pictures, download the terms page and icon to local files, fill address and
 * option Pickers and find records in them, and check entry fields, setting a failing field's line
 * to Red except in the WithoutRedLine variants. Relative image and terms addresses all pass
 * through GetFullSourceUrl, which puts the connection's ServerUrl and ServicePath in front of
 * them. PreloadTerm and PreloadTermIcon write files named from a tag, and GetPreloadedTermContent
 * and GetPreloadedTermIcon read the same names back, so a screen must preload with a tag before it
 * reads with that tag. The address Picker loaders clear the Picker first and, when
 * isAddPleaseSelect is set, put a please-select row ahead of the data rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.Custom.Validations.Rules.Abstracts;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    //Helper Class ว่าด้วยเรื่อง function, variable or text
    public static class Helper
    {
        //Variables
        public const string TxtPleaseSelectID = "-1";
        /// <summary>
        /// These two texts are the please-select row the Picker loaders add, Thai or English by
        /// language. TxtPleaseSelectID marks the placeholder record inside province, district,
        /// sub-district, zip-code and list-of-values data, so the loaders can leave that record out
        /// of the data rows.
        /// </summary>
        public const string TxtPleaseSelectTh = "กรุณาเลือก";
        public const string TxtPleaseSelectEn = "Please select";
        /// <summary>
        /// These are embedded resource names, the kind ImageSource.FromResource takes, for example
        /// as the fallback in GetImageSourceByUrl. They are separate from the file-service asset
        /// URLs that GetDefaultImageNativeUrl builds for use inside WebView HTML.
        /// </summary>
        public const string PathImgDefaultProfile = "BrasaRex.Images.DigitalLending.profile_default.png";
        public const string PathImgDefaultCard = "BrasaRex.Images.DigitalLending.big_default_card.png";
        public const string PathImgDefaultPL = "BrasaRex.Images.DigitalLending.big_default_ploan.png";
        public const string PathImgDefaultCompany = "BrasaRex.Images.DigitalLending.dgl_company.png";
        public const string PathImgDefaultCompanyDalviro = "BrasaRex.Images.DigitalLending.dgl_company_dalviro.png";
        public const string PathImgDefaultCompanyFirstchioce = "BrasaRex.Images.DigitalLending.dgl_company_firstchioce.png";
        public const string PathImgDefaultCompanyTesco = "BrasaRex.Images.DigitalLending.dgl_company_tesco.png";
        public const string PathImgDefaultCompanyCentral = "BrasaRex.Images.DigitalLending.dgl_company_central.png";

        //Property in class
        public static bool IsFixTestMyDeviceGUID { get { return false; } }
        public static bool IsFixTestMyDeviceGUID_SkipProfile { get { return false; } }
        public static bool IsTestCapture { get { return false; } }
        /// <summary>
        /// Both compare the current language code exactly. Both are false for any other code, and
        /// the Picker loaders then use the Thai please-select text and Thai names.
        /// </summary>
        public static bool IsEngLanguage { get { return PrinoMex.Current.Language == "en"; } }          //Is English language
        public static bool IsThaiLanguage { get { return PrinoMex.Current.Language == "th"; } }          //Is Thai language
        /// <summary>
        /// A new instance is built on every read, so a caller that edits the returned option does
        /// not change the one that other lists receive. Key and Value both hold TxtPleaseSelectID,
        /// and NameTh and NameEn hold the two fixed texts.
        /// </summary>
        public static SelectOptionModel PleaseSelectOption
        {
            get
            {
                return new SelectOptionModel()
                {
                    Key = TxtPleaseSelectID,
                    Value = TxtPleaseSelectID,
                    NameTh = TxtPleaseSelectTh,
                    NameEn = TxtPleaseSelectEn
                };
            }
        }
        /// <summary>
        /// Chooses which bundled fallback picture GetDefaultImageNativeUrl returns. Error, Product
        /// and any value not listed there all resolve to the same error image.
        /// </summary>
        public enum ImageDefaultNativeUrlType
        {
            Error = 0,
            Loan = 1,
            CreditCard = 2,
            Product = 3,
            Company = 4,
            CompanyDalviro = 5,
            CompanyFirstchioce = 6,
            CompanyTesco = 7,
            CompanyCentral = 8,
            TabHeaderBarError = 9,
            TabHeaderBarEmpty = 10,
            TabHeaderBarDalviro = 11,
        }
        /// <summary>
        /// A fixed en-US culture for the ParseTimestamp parsers, so the Gregorian calendar and the
        /// expected date pattern are used whatever culture the device runs in.
        /// </summary>
        public static CultureInfo CultureInfoEng = new CultureInfo("en-US");
        /// <summary>
        /// HTML default ไว้ใช้สำหรับกรณีที่ดาวน์โหลด ภาพจากอินเตอร์เน็ตค่าอย่างเดียว แล้วถ้าดาวน์ไม่ได้จะเอา default แบบ native แทนที่ url ใน webview1 และ webview2
        /// </summary>
        private const string autoImageHtml = @"<html><head><meta name=""viewport"" content=""initial-scale=1.0"" /></head><body style=""background-color: transparent;""><img src=""{0}"" onerror=""this.src='{1}';"" style=""width: 100%;"" /></body></html>";

        //Function normal
        #region Function normal
        public static void PrintDebugJSON(string titleMsg, object obj)
        {
        }
        #endregion

        //Function of data type string
        #region Function of data type string
        /// <summary>
        /// Use to trim string from string null or empty
        /// </summary>
        public static string Trim(string str)
        {
            // Null becomes "" rather than null, so callers can chain Replace, Length or Equals on
            // the result without their own null check.
            if (str == null)
            {
                return "";
            }

            try
            {
                return str.Trim();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Strips the whitespace around a value read from the address master data, so it can be
        /// compared with a fixed text such as "Please select"; null becomes "".
        /// </summary>
        public static string RemoveWhitespace(string str)
        {
            return Trim(str);
        }
        //======================================================================================================================================================================
        /// <summary>
        /// Use to convert string to integer
        /// </summary>
        public static int StrToInt(string str)
        {
            // This form falls back to 0, so a result of 0 cannot tell a real zero from bad input.
            // Use the two-argument form with a sentinel such as -1 when the difference matters, as
            // GetSupCardPercentValue does.
            return StrToInt(str, 0);
        }
        /// <summary>
        /// Use to convert string to integer
        /// </summary>
        public static int StrToInt(string str, int defaultValue)
        {
            // Blank input returns defaultValue without a parse attempt. Commas and plus signs are
            // removed before int.Parse, so "1,234" gives 1234 and "+66" gives 66. Text with a
            // decimal point such as "12.5", or a value outside the int range, throws inside and
            // returns defaultValue.
            if (IsNoValue(str)) { return defaultValue; }

            try
            {
                return int.Parse(str.Trim().Replace(",", "").Replace("+", ""));
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Use to convert string to long
        /// </summary>
        public static long StrToLong(string str)
        {
            // Falls back to 0, with the same ambiguity as StrToInt(string).
            return StrToLong(str, 0);
        }
        /// <summary>
        /// Use to convert string to long
        /// </summary>
        public static long StrToLong(string str, long defaultValue)
        {
            // Uses the same cleaning and fallback rules as StrToInt, with the wider long range, so
            // digit strings longer than int allows still parse.
            if (IsNoValue(str)) { return defaultValue; }

            try
            {
                return long.Parse(str.Trim().Replace(",", "").Replace("+", ""));
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Use to convert string to decimal
        /// </summary>
        public static decimal StrToDecimal(string str)
        {
            // Falls back to decimal.Zero, so 0 cannot be told apart from unreadable input.
            return StrToDecimal(str, decimal.Zero);
        }
        /// <summary>
        /// Use to convert string to decimal
        /// </summary>
        public static decimal StrToDecimal(string str, decimal defaultValue)
        {
            // Commas are removed as thousands separators before decimal.Parse, which then reads
            // the decimal point by the current culture. "1,234.50" gives 1234.50 when that
            // culture's decimal point is a period. Blank or unreadable text returns defaultValue.
            if (IsNoValue(str)) { return defaultValue; }
            
            try
            {
                return decimal.Parse(str.Trim().Replace(",", "").Replace("+", ""));
            }
            catch
            {
                return defaultValue;
            }
        }
        #endregion

        //Function ของประเภท data type object
        #region Function ของประเภท data type object
        /// <summary>
        /// convert value from any object to string 
        /// </summary>
        public static string ObjToStr(this object obj)
        {
            // This is an extension on object, so any value, including null, can call it and get ""
            // back instead of an exception.
            return ObjToStr(obj, "");
        }
        /// <summary>
        /// convert value from any object to string 
        /// </summary>
        public static string ObjToStr(this object obj, string defaultStr)
        {
            try
            {
                // Only a null object yields defaultStr. An object whose ToString gives empty,
                // blank or null text yields "" through Trim instead, so defaultStr is not a
                // general fallback for empty values.
                if (obj == null)
                {
                    return defaultStr;
                }
                return Trim(obj.ToString());
            }
            catch
            {
                return defaultStr;
            }
        }
        /// <summary>
        /// convert value from any object to long 
        /// </summary>
        public static long ObjToLong(object obj)
        {
            try
            {
                // Wraps the two-argument form with 0 as the fallback. That form already catches
                // its own parse errors, so 0 comes back for null, blank or unreadable input.
                return ObjToLong(obj, 0);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// convert value from any object to long 
        /// </summary>
        public static long ObjToLong(object obj, long defaultValue)
        {
            // The object's text is cleaned the same way as in StrToLong, so a boxed number and the
            // text "1,234" both parse. A null object returns defaultValue before any ToString
            // call.
            if (obj == null)
            {
                return defaultValue;
            }
            try
            {
                return long.Parse(obj.ToString().Trim().Replace(",", "").Replace("+",""));
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// convert value from any object to integer 
        /// </summary>
        public static int ObjToInt(this object obj)
        {
            // An extension on object that falls back to 0, so ParseTimestamp can turn date pieces
            // into numbers without its own error handling.
            return ObjToInt(obj, 0);
        }
        /// <summary>
        /// convert value from any object to integer 
        /// </summary>
        public static int ObjToInt(this object obj, int defaultValue)
        {
            // A null object returns defaultValue. Anything else goes through ToString, and commas
            // and plus signs are removed before int.Parse, so "08" gives 8 and "x" gives
            // defaultValue.
            if (obj == null)
            {
                return defaultValue;
            }
            try
            {
                return int.Parse(obj.ToString().Trim().Replace(",", "").Replace("+", ""));
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// convert value from any object to double 
        /// </summary>
        public static double ObjToDouble(object obj)
        {
            return ObjToDouble(obj, 0);
        }
        /// <summary>
        /// convert value from any object to double 
        /// </summary>
        public static double ObjToDouble(object obj, int defaultValue)
        {
            // defaultValue is an int and widens to double on return. The object's text is cleaned
            // of commas and plus signs before double.Parse, which reads the decimal point by the
            // current culture.
            if (obj == null)
            {
                return defaultValue;
            }
            try
            {
                return double.Parse(obj.ToString().Trim().Replace(",", "").Replace("+", ""));
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// convert value from any object to decimal 
        /// </summary>
        public static decimal ObjToDecimal(object obj)
        {
            return ObjToDecimal(obj, decimal.Zero);
        }
        /// <summary>
        /// convert value from any object to decimal 
        /// </summary>
        public static decimal ObjToDecimal(object obj, decimal defaultValue)
        {
            // Same cleaning and null rule as ObjToLong, parsed as decimal, which keeps the
            // fraction digits that the long and int forms reject.
            if (obj == null)
            {
                return defaultValue;
            }
            try
            {
                return decimal.Parse(obj.ToString().Trim().Replace(",", "").Replace("+", ""));
            }
            catch
            {
                return defaultValue;
            }
        }
        #endregion

        //Function of data type DateTime or DateTime?
        #region Function of data type DateTime or DateTime?
        public static bool IsNoValue(this string str)
        {
            try
            {
                // True for null, empty and whitespace-only text such as "   ". The number and date
                // parsers in this class therefore treat blank input like missing input.
                return string.IsNullOrEmpty(str) || str.Trim() == "";
            }
            catch
            {
                return true;
            }
        }
        public static bool IsNoValue(DateTime? obj)
        {
            try
            {
                // Only a missing value counts as no value, so a held DateTime.MinValue is still a
                // value here.
                return !obj.HasValue;
            }
            catch
            {
                return true;
            }
        }
        public static DateTime? StrToDateTime(string str, string format, CultureInfo cultureInfo)
        {
            return StrToDateTime(str, format, cultureInfo, null);
        }
        public static DateTime? StrToDateTime(string str, string format, CultureInfo cultureInfo, DateTime? defaultDateTime)
        {
            try
            {
                // ParseExact needs the whole string to match format. A mismatch throws and returns
                // defaultDateTime, the same value blank input gets, so a caller cannot tell the
                // two apart.
                if (IsNoValue(str))
                {
                    return defaultDateTime;
                }

                return DateTime.ParseExact(str, format, cultureInfo);
            }
            catch
            {
                return defaultDateTime;
            }
        }
        /// <summary>
        /// Use to convert yyyy-MM-dd, yyyy-MM-dd HH:mm:ss, MM/dd/yyyy HH:mm:ss or UTC time (ends with Z) to DateTime object
        /// </summary>
        public static DateTime? ParseTimestamp(string strDateTime)
        {
            try
            {
                if (IsNoValue(strDateTime))
                {
                    return null;
                }

                // This is the plain-date pattern. The branches below either keep it, lengthen it
                // with a time part or use a different parser.
                string format = "yyyy-MM-dd";
                /* "Z" - หมายถึง "time zone" ZULU คือ GMT โดยใน Thailand จะ offset (+7 ชม.) เป็น "+07:00"
                  "ss.SSS" - หมายถึง millisecond 
                  "T" - ใน datetimeformat ต้องใส่ครอบ T ไว้ ไม่งั้นมันจะเอาตัวอักษร T อย่างเดียว */
                //กรณี DateTime is ZULU GMT -> 2021-12-08T10:29:50.485Z  => 2021-12-08 17:29:50.485
                if (strDateTime.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
                {
                    format = "yyyy-MM-dd'T'hh:mm:ss.SSSzzz";
                    // The trailing Z is replaced with a +07:00 offset so that DateTimeOffset.Parse
                    // accepts the text. The DateTime property then returns the clock reading as
                    // written, without converting by that offset, so the seven hours added to the
                    // result come only from AddHours.
                    strDateTime = strDateTime.Substring(0, strDateTime.Length - 1) + "+07:00";

                    return DateTimeOffset.Parse(strDateTime, CultureInfoEng).DateTime.AddHours(7);
                }
                else
                {
                    // Any slash sends the text here. Only the part before the first space is used,
                    // so the time of day is dropped and the result is at midnight. Text with a
                    // slash but no space makes Substring throw, and the method returns null.
                    if (strDateTime.Contains("/"))  //MM/dd/yyyy HH:mm:ss
                    {
                        string[] splitDate = Trim(strDateTime.Substring(0, strDateTime.IndexOf(' '))).Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                        // Rebuilds the date as year-month-day with month and day padded to two
                        // digits, so month 3 and day 5 become 03 and 05 and fit the yyyy-MM-dd
                        // pattern. Fewer than three slash-separated parts makes the array index
                        // throw, and the method returns null.
                        strDateTime = $"{ObjToInt(splitDate[2])}-{ObjToInt(splitDate[0]).ToString("0#")}-{ObjToInt(splitDate[1]).ToString("0#")}";

                        return StrToDateTime(strDateTime, format, CultureInfoEng);
                    }
                    else if (strDateTime.Length == $"{format} HH:mm:ss".Length)
                    {
                        format = $"{format} HH:mm:ss";
                        return StrToDateTime(strDateTime, format, CultureInfoEng);
                    }
                    else
                    {
                        return StrToDateTime(strDateTime, format, CultureInfoEng);
                    }
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion

        //Function ของ WebView, Browser, Image, Html
        #region Function ของ WebView, Browser, Image, Html
        public static string ToHtml(string str)
        {
            // Blank input comes back unchanged and untrimmed. Other input is trimmed, then <, >,
            // the double quote and & are replaced by their entities, so a<b & "c" becomes a&lt;b
            // &amp; &quot;c&quot;. Every other character is copied as it is.
            if (IsNoValue(str))
            {
                return str;
            }

            try
            {
                str = Trim(str);

                StringBuilder sbHTML = new StringBuilder();
                char cTemp;
                for (int i = 0; i < str.Length; i++)
                {
                    cTemp = str[i];
                    switch (cTemp)
                    {
                        case '<':
                            sbHTML.Append("&lt;");
                            break;

                        case '>':
                            sbHTML.Append("&gt;");
                            break;

                        case '\"':
                            sbHTML.Append("&quot;");
                            break;

                        case '&':
                            sbHTML.Append("&amp;");
                            break;

                        default:
                            sbHTML.Append(cTemp);
                            break;
                    }
                }

                return sbHTML.ToString();
            }
            catch
            {
                return str;
            }
        }
        public static string ToNewLine(string str)
        {
            // The two-character sequence backslash-n is replaced first and real line feeds second,
            // both with Environment.NewLine. Text that arrives with escaped breaks therefore shows
            // on separate lines. Blank input is returned as given.
            if (IsNoValue(str))
            {
                return str;
            }

            try
            {
                return Trim(str).Replace(@"\n", Environment.NewLine).Replace("\n", Environment.NewLine);
            }
            catch
            {
                return str;
            }
        }
        /// <summary>
        /// convert value from any object to boolean 
        /// </summary>
        public static bool ObjToBoolean(object obj)
        {
            return ObjToBoolean(obj, false);
        }
        /// <summary>
        /// convert value from any object to boolean 
        /// </summary>
        public static bool ObjToBoolean(object obj, bool defaultValue)
        {
            // Only true, yes, on and 1, in any letter case and after trimming, give true. Any
            // other text, including "false" or "2", gives false rather than defaultValue.
            // defaultValue is returned only for null or a failing ToString.
            if (obj == null)
            {
                return defaultValue;
            }
            try
            {
                string _tmp = obj.ToString().Trim();
                return _tmp.Equals("true", StringComparison.OrdinalIgnoreCase) ||
                       _tmp.Equals("yes", StringComparison.OrdinalIgnoreCase) ||
                       _tmp.Equals("on", StringComparison.OrdinalIgnoreCase) ||
                       _tmp.Equals("1", StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return defaultValue;
            }
        }
        public static string HiddenSomethingText(string txt, string replaceOfCharacter, int startIndex, int endIndex)
        {
            if (IsNoValue(txt))
            {
                return txt;
            }

            try
            {
                // A negative endIndex means up to the end. The range is inclusive at both ends,
                // and each covered character is replaced by the whole replaceOfCharacter string.
                // "0812345678" with "x", 3 and 6 gives "081xxxx678". Indexes past the end simply
                // cover nothing.
                endIndex = endIndex < 0 ? txt.Length : endIndex;

                string replacedText = "";
                char[] arrayChar = txt.ToCharArray();
                for (int i = 0; i < arrayChar.Length; i++)
                {
                    if (i >= startIndex && i <= endIndex)
                    {
                        replacedText += replaceOfCharacter;
                    }
                    else
                    {
                        replacedText += arrayChar[i];
                    }
                }

                return replacedText;
            }
            catch
            {
                return txt;
            }
        }
        public static string HiddenSomethingTextEnd(string txt, string replaceOfCharacter, int size)
        {
            if (IsNoValue(txt))
            {
                return txt;
            }

            try
            {
                string replacedText = "";
                char[] arrayChar = txt.ToCharArray();
                for (int i = 0; i < arrayChar.Length; i++)
                {
                    // When the text is no longer than size, every character is masked. Otherwise
                    // only the last size characters are, so "ABCDEFGH" with "*" and 3 gives
                    // "ABCDE***", and "AB" with size 3 gives "**".
                    if (arrayChar.Length <= size)
                    {
                        replacedText += replaceOfCharacter;
                    }
                    else if (i >= (arrayChar.Length - size))
                    {
                        replacedText += replaceOfCharacter;
                    }
                    else
                    {
                        replacedText += arrayChar[i];
                    }
                }

                return replacedText;
            }
            catch
            {
                return txt;
            }
        }
        public static string GetTextMaxLength(string txt, int maxLength)
        {
            if (IsNoValue(txt))
            {
                return txt;
            }

            try
            {
                // Keeps the first maxLength UTF-16 units. A negative maxLength makes Substring
                // throw, and the text is returned whole. Blank text is returned unchanged.
                if (txt.Length > maxLength)
                {
                    txt = txt.Substring(0, maxLength);
                }

                return txt;
            }
            catch
            {
                return txt;
            }
        }
        public static string GetException(object objClass, Exception exception)
        {
            return GetException(objClass, exception, false);
        }
        public static string GetException(object objClass, Exception exception, bool isForWeb)
        {
            // A null exception gives "". Otherwise each field goes on its own line, led by <br/>
            // when isForWeb is set or by Environment.NewLine when it is not. Only the first
            // InnerException level is added.
            string _sInfo = "";
            if (exception == null)
            {
                return _sInfo;
            }

            _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - File = [ " + (objClass != null && objClass.GetType() != null ? objClass.GetType().FullName : "") + " ]";
            _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - InnerException.GetType = [ " + (exception.GetType() != null ? exception.GetType().FullName : "") + " ]";
            _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - Message = [ " + exception.Message + " ]";
            _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - HelpLink = [ " + exception.HelpLink + " ]";
            _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - Source = [ " + exception.Source + " ]";
            _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - StackTrace = [ " + exception.StackTrace + " ]";

            //innerException (ถ้ามี)
            Exception innerException = exception.InnerException;
            if (innerException != null)
            {
                _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - InnerException.GetType = [ " + (innerException.GetType() != null ? innerException.GetType().FullName : "") + " ]";
                _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - InnerException.Message = [ " + innerException.Message + " ]";
                _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - InnerException.HelpLink = [ " + innerException.HelpLink + " ]";
                _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - InnerException.Source = [ " + innerException.Source + " ]";
                _sInfo += (isForWeb ? "<br/>" : Environment.NewLine) + " - InnerException.StackTrace = [ " + innerException.StackTrace + " ]";
            }

            return _sInfo;
        }
        public static void DebugError(this object objClass, Exception exception)
        {
            DebugError(objClass, "", exception);
        }
        public static void DebugError(this object objClass, string message, Exception exception)
        {
        }
        /// <summary>
        /// Writes to the debug output how long the named step took since start.
        /// </summary>
        public static void LogEndTimer(string name, DateTime start)
        {
            // The elapsed time is DateTime.Now minus start, so start must also be taken from
            // DateTime.Now, or the result shifts by the difference between the two clocks.
            System.Diagnostics.Debug.WriteLine(name + ": " + (DateTime.Now - start).TotalMilliseconds + " ms");
        }
        public static bool IsImageType(string txt)
        {
            txt = Trim(txt);
            // The trimmed text must end with a dot and one of these extensions, in any letter
            // case. "photo.JPG" matches, while "photo.jpg?x=1" or a bare "png" do not. Null
            // becomes "" through Trim and returns false.
            string[] arrayImageType = { "JPEG", "JPG", "PNG", "GIF", "BMP", "TIFF" };
            bool _result = false;
            foreach (var i in arrayImageType)
            {
                _result = txt.EndsWith("." + i, StringComparison.OrdinalIgnoreCase);
                if (_result)
                {
                    break;
                }
            }
            return _result;
        }
        /// <summary>
        /// กำหนดค่า Native default แบบ Image return WebViewSource; ให้แหล่งข้อมูลแบบ HTML
        /// </summary>
        public static WebViewSource GetWebViewSourceDefaulNative(ImageDefaultNativeUrlType type)
        {
            // Resolves the enum to an asset URL first, then builds the same page as the string
            // overload.
            return GetWebViewSourceDefaulNative(GetDefaultImageNativeUrl(type));
        }
        /// <summary>
        /// กำหนดค่า Native default แบบ Image return WebViewSource; ให้แหล่งข้อมูลแบบ HTML
        /// </summary>
        public static WebViewSource GetWebViewSourceDefaulNative(string urlNative)
        {
            // autoImageHtml takes the image address as {0} and the onerror fallback as {1}. Here
            // both hold the native asset URL, so the page shows the bundled picture directly,
            // stretched to the page width on a transparent background.
            return new HtmlWebViewSource() { Html = string.Format(autoImageHtml, urlNative, urlNative) };
        }
        /// <summary>
        /// image url (web only) return WebViewSource; ให้แหล่งข้อมูลแบบ HTML ให้ใช้รูป native แทนเมื่อมีค่าการดาวน์โหลด จาก image url ผิดพลาด
        /// </summary>
        public static WebViewSource GetWebViewSourceImage(string urlImage, ImageDefaultNativeUrlType typeDefault)
        {
            // Converts the enum fallback to an asset URL and defers to the string overload, which
            // decides between the remote and the bundled picture.
            return GetWebViewSourceImage(urlImage, GetDefaultImageNativeUrl(typeDefault));
        }
        /// <summary>
        /// image url (web only) return WebViewSource; ให้แหล่งข้อมูลแบบ HTML ให้ใช้รูป native แทนเมื่อมีค่าการดาวน์โหลด จาก image url ผิดพลาด
        /// </summary>
        public static WebViewSource GetWebViewSourceImage(string urlImage, string urlNativeDefault)
        {
            //ถ้าเป็น น่าจะเป็น null การโหลดรูปจะ err แน่นอน เในดังนั้น ให้เหมาว่าเป็น native แทนตลอดๆ
            if (IsNoValue(urlImage))
            {
                string _html = string.Format(autoImageHtml, urlNativeDefault, urlNativeDefault);
                return new HtmlWebViewSource() { Html = _html };
            }

            //ถ้าใส่รูปผิดพลาด มันก็จะเอา native แทน เพราะฉะนั้น ให้เหมาว่าเป็น native แทนตลอดๆ
            try
            {
                // A relative address is resolved against the server first. The page's onerror
                // handler, not this method, swaps in urlNativeDefault if the download later fails
                // inside the WebView.
                string uri = GetFullSourceUrl(urlImage);
                string _html = string.Format(autoImageHtml, uri, urlNativeDefault);
                return new HtmlWebViewSource() { Html = _html };
            }
            catch (Exception)
            {
                // Reached only if resolving the address or formatting the page throws. The native
                // picture then fills both slots, as it does for a blank address.
                string _html = string.Format(autoImageHtml, urlNativeDefault, urlNativeDefault);
                return new HtmlWebViewSource() { Html = _html };
            }
        }
        /// <summary>
        /// แหล่งภาพ url image กรณีมีค่า image uri มันจะแสดงรูป image ของ Url แต่ถ้าเป็น null ไม่มีค่า (โหลดขึ้น) จะเอา กำหนดตาม fileName ของภาพที่อยู่ใน assets แทน
        /// </summary>
        public static ImageSource GetImageSourceByUrl(string url, string defaultImageFromResource, bool isCaching)
        {
            try
            {
                // A blank url returns the embedded resource at once. With isCaching set,
                // UriImageSource keeps a downloaded picture for 90 days. Without it, FromUri is
                // used with its own default cache settings. A malformed address makes the Uri
                // constructor throw, and the embedded resource is returned instead.
                if (IsNoValue(url))
                {
                    return ImageSource.FromResource(defaultImageFromResource);
                }
                else
                {
                    if (isCaching)
                    {
                        return new UriImageSource
                        {
                            Uri = new Uri(GetFullSourceUrl(url)),
                            CachingEnabled = true,
                            CacheValidity = TimeSpan.FromDays(90),
                        };
                    }
                    else
                    {
                        return ImageSource.FromUri(new Uri(GetFullSourceUrl(url)));
                    }
                }
            }
            catch (Exception)
            {
                return ImageSource.FromResource(defaultImageFromResource);
            }
        }
        public static string GetFullSourceUrl(string url)
        {
            // A leading ~ is dropped. Text that contains http: or https: anywhere, in any letter
            // case, is returned as given. Anything else is appended to ServerUrl plus ServicePath,
            // adding one slash if missing, so "~/img/a.png" and "img/a.png" both become ServerUrl
            // + ServicePath + "/img/a.png". Blank or null input gives ServerUrl + ServicePath +
            // "/".
            string _Path = Trim(url);
            if (!IsNoValue(_Path))
            {
                _Path = _Path.GetValueOrDefault("").StartsWith("~", StringComparison.OrdinalIgnoreCase) ? _Path.Substring(1) : _Path;
            }

            string urlFullsource;

            //ถ้าไม่ใช่ https: หรือ http: ให้ต่อท้ายจาก ServerUrl และ ServicePath
            string str = Trim(_Path);
            if (!str.ToLower().Contains("https:") && !str.ToLower().Contains("http:"))
            {
                urlFullsource = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + (str.StartsWith("/", StringComparison.OrdinalIgnoreCase) ? _Path : "/" + _Path);
            }
            else
            {
                urlFullsource = _Path;
            }

            return urlFullsource;
        }
        /// <summary>
        /// ถ้าไม่ใช่ https: หรือ http: แสดง เป็น URL ต่อท้ายจาก ServerUrl และ DGLLoanServicePath
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetFullSourceUrl_IFin(string url)
        {
            // Applies the same tilde and http rules as GetFullSourceUrl, so the two methods
            // resolve an absolute address identically and differ only for relative ones.
            string _Path = Trim(url);
            if (!IsNoValue(_Path))
            {
                _Path = _Path.GetValueOrDefault("").StartsWith("~", StringComparison.OrdinalIgnoreCase) ? _Path.Substring(1) : _Path;
            }

            string urlFullsource;

            //ถ้าไม่ใช่ https: หรือ http: ให้ต่อท้ายจาก ServerUrl และ DGLLoanServicePath
            string str = Trim(_Path);
            if (!str.ToLower().Contains("https:") && !str.ToLower().Contains("http:"))
            {
                urlFullsource = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.DGLLoanServicePath + (str.StartsWith("/", StringComparison.OrdinalIgnoreCase) ? _Path : "/" + _Path);
            }
            else
            {
                urlFullsource = _Path;
            }

            return urlFullsource;
        }
        #endregion

        //Function ของ term
        #region Function ของ term
        public static async Task<bool> PreloadTerm(string tag, string url, int maxRetry = 5)
        {
            try
            {
                // Makes up to maxRetry attempts and waits 500 ms after each one that returns
                // false, including the last. Five failures therefore take at least 2.5 seconds
                // before false comes back, and a maxRetry of 0 or less returns false without any
                // request. True means the page is saved for GetPreloadedTermContent.
                string termUrl = GetFullSourceUrl(url);
                int retry = 0;

                while (retry < maxRetry)
                {
                    try
                    {
                        if (await TryLoadTerm(tag, termUrl))
                            return true;
                        await Task.Delay(500);
                    }
                    catch { }
                    retry++;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
        public static async Task<bool> PreloadTermIcon(string tag, string url, int maxRetry = 5)
        {
            try
            {
                // Uses the same retry loop and delays as PreloadTerm, but for the icon that
                // GetPreloadedTermIcon reads back.
                string termUrl = GetFullSourceUrl(url);
                int retry = 0;

                while (retry < maxRetry)
                {
                    try
                    {
                        if (await TryLoadTermIcon(tag, termUrl))
                            return true;
                        await Task.Delay(500);
                    }
                    catch { }
                    retry++;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
        static async Task<bool> TryLoadTerm(string tag, string url)
        {
            if (IsNoValue(url))
            {
                return false;
            }
            
            try
            {

                //Add param is time stamp ios caching
                string url2 = url;
                // The version value is the current local time down to the second, so each attempt
                // sends a different query string. It is joined with & when the address already has
                // a query and with ? when it does not.
                if (url2.Contains("?"))
                {
                    url2 += $"&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo(@"en-AU"));
                }
                else
                {
                    url2 += $"?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo(@"en-AU"));
                }

                // Prefetch term content
                byte[] rawTerm = await PrinoMex.Current.Connection.GetRawDataFromUrl(url2);
                // A null or empty body counts as a failed attempt, so PreloadTerm waits and tries
                // again.
                if (rawTerm == null || rawTerm.Length == 0)
                {
                    return false;
                }


                // Write file
                string termText = Encoding.UTF8.GetString(rawTerm, 0, rawTerm.Length);
                // The downloaded text is accepted only if it contains one of two fixed marker
                // phrases, one in Thai and one in English. Any other content is rejected, no file
                // is written and the attempt counts as failed.
                if (!termText.Contains("ข้อมูลเครดิตแห่งชาติ") && !termText.Contains("National Credit Bureau"))
                {
                    return false;
                }

                // The file name term-{tag}.html is the one GetPreloadedTermContent reads, so the
                // tag must be identical on both sides.
                DependencyService.Get<IFileService>().WriteFile($"term-{tag}.html", rawTerm);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        static async Task<bool> TryLoadTermIcon(string tag, string url)
        {
            if (IsNoValue(url))
            {
                return false;
            }

            try
            {

                //Add param is time stamp ios caching
                string url2 = url;
                if (url2.Contains("?"))
                {
                    // The icon request gets the same time-based version parameter as the terms
                    // page.
                    url2 += $"&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo(@"en-AU"));
                }
                else
                {
                    url2 += $"?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo(@"en-AU"));
                }

                // Prefetch term content
                byte[] rawTerm = await PrinoMex.Current.Connection.GetRawDataFromUrl(url2);
                // Unlike the terms page, the icon's bytes are not checked for any content; any
                // non-empty body is saved.
                if (rawTerm == null || rawTerm.Length == 0)
                {
                    return false;
                }

                
                // Write file
                try
                {
                    // The bytes are written as term-icon-{tag}.jpg and, only if that write throws,
                    // as .png. The name is chosen without looking at the image format, and
                    // GetPreloadedTermIcon reads in the same jpg-then-png order.
                    DependencyService.Get<IFileService>().WriteFile($"term-icon-{tag}.jpg", rawTerm);
                }
                catch
                {
                    DependencyService.Get<IFileService>().WriteFile($"term-icon-{tag}.png", rawTerm);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static byte[] GetPreloadedTermContent(string tag)
        {
            try
            {
                // Returns the bytes saved by TryLoadTerm for this tag. If the file service throws,
                // the result is null, so callers must handle null as not preloaded.
                return DependencyService.Get<IFileService>().ReadFile($"term-{tag}.html");
            }
            catch
            {
                return null;
            }
        }
        public static byte[] GetPreloadedTermIcon(string tag)
        {
            try
            {
                // Tries the .jpg name first and the .png name only if that read throws, the same
                // order TryLoadTermIcon writes in. null means neither read succeeded.
                return DependencyService.Get<IFileService>().ReadFile($"term-icon-{tag}.jpg");
            }
            catch
            {
                try
                {
                    return DependencyService.Get<IFileService>().ReadFile($"term-icon-{tag}.png");
                }
                catch
                {
                    return null;
                }
            }
        }
        public static byte[] ReadStream(Stream input)
        {
            // Copies the stream to its end in 16 KB chunks and returns all the bytes read. The
            // input stream is not closed here, so disposing it stays with the caller.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        #endregion

        //Function ของ image
        #region Function ของ image
        public static string GetDefaultCompanyImage(DGLProductCompanyEntity company)
        {
            // Maps the company code, case-sensitively, to an embedded resource path. Two codes
            // share one picture, and an unknown or null code gets the generic company image. The
            // company argument itself must not be null, because its code is read outside any try.
            switch (company.DGLCompanyCode)
            {
                case "PLOAN": return Helper.PathImgDefaultCompanyDalviro;
                case "KCC": return Helper.PathImgDefaultCompanyDalviro;
                case "ZENVARO": return Helper.PathImgDefaultCompanyFirstchioce;
                case "GCS": return Helper.PathImgDefaultCompanyCentral;
                case "TCS": return Helper.PathImgDefaultCompanyTesco;
                default: return Helper.PathImgDefaultCompany;
            }
        }
        public static string GetDefaultCardImage(DigitalLendingType type)
        {
            // None and any value not listed fall back to the loan picture, the same as Loan.
            switch (type)
            {
                case DigitalLendingType.Loan: return PathImgDefaultPL;
                case DigitalLendingType.CreditCard: return PathImgDefaultCard;
                default: return PathImgDefaultPL;
            }
        }
        public static string GetDefaultCardImage(int applyType)
        {
            // Converts the number first, so 1 gives the loan picture, 2 the card picture and any
            // other number the loan picture as well.
            return GetDefaultCardImage(ConvertToDigitalLendingType(applyType));
        }

        public static string GetDefaultCompanyImageNative(DGLProductCompanyEntity company)
        {
            // Uses the same code-to-picture table as GetDefaultCompanyImage, but returns
            // file-service asset URLs for WebView HTML instead of resource names. When a code is
            // added, both tables need the entry.
            switch (company.DGLCompanyCode)
            {
                case "PLOAN": return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.CompanyDalviro);
                case "KCC": return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.CompanyDalviro);
                case "ZENVARO": return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.CompanyFirstchioce);
                case "GCS": return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.CompanyCentral);
                case "TCS": return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.CompanyTesco);
                default: return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.Company);
            }
        }
        public static string GetDefaultCardImageNative(DigitalLendingType type)
        {
            switch (type)
            {
                // As in GetDefaultCardImage, None and unknown types get the loan picture.
                case DigitalLendingType.Loan: return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.Loan);
                case DigitalLendingType.CreditCard: return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.CreditCard);
                default: return Helper.GetDefaultImageNativeUrl(ImageDefaultNativeUrlType.Loan);
            }
        }
        public static string GetDefaultCardImageNative(int applyType)
        {
            return GetDefaultCardImageNative(ConvertToDigitalLendingType(applyType));
        }
        /// <summary>
        /// ชื่อรูปภาพ Default ที่ Set ให้ Url กรณี load image จาก Url ไม่สำเร็จ (งานฝาก collection ภาพ)
        /// </summary>
        public static string GetDefaultImageNativeUrl(ImageDefaultNativeUrlType type)
        {
            // Each call asks the registered IFileService for an asset URL. Product, Error and the
            // default branch share one file. These asset paths are separate from the embedded
            // resource constants at the top of the class, so changing one set does not change the
            // other.
            switch (type)
            {
                case ImageDefaultNativeUrlType.CreditCard: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_card.png");
                case ImageDefaultNativeUrlType.Loan: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_ploan.png");
                case ImageDefaultNativeUrlType.Product: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_error.png");
                case ImageDefaultNativeUrlType.Company: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_company.png");
                case ImageDefaultNativeUrlType.CompanyDalviro: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_company_dalviro.png");
                case ImageDefaultNativeUrlType.CompanyFirstchioce: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_company_firstchioce.png");
                case ImageDefaultNativeUrlType.CompanyTesco: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_company_tesco.png");
                case ImageDefaultNativeUrlType.CompanyCentral: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_company_central.png");
                case ImageDefaultNativeUrlType.TabHeaderBarError: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_iconBarDefault.png");
                case ImageDefaultNativeUrlType.TabHeaderBarEmpty: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/icon_bar_empty.png");                
                case ImageDefaultNativeUrlType.TabHeaderBarDalviro: return DependencyService.Get<IFileService>().GetAssetFileURL("Images/icon_bar_dalviro.png");
                default:
                    return DependencyService.Get<IFileService>().GetAssetFileURL("Images/dgl_error.png");
            }
        }
        #endregion

        //Function ของ ประเภท บัตรหรือสินเซื่อ
        #region Function ของ ประเภท บัตรหรือสินเซื่อ
        public static DigitalLendingType ConvertToDigitalLendingType(int applyType)
        {
            // Only 1 and 2 are known. 0, negative numbers and 3 upward all become None.
            switch (applyType)
            {
                case 1: return DigitalLendingType.Loan;
                case 2: return DigitalLendingType.CreditCard;
                default: return DigitalLendingType.None;
            }
        }
        public static DigitalLendingType ConvertToDigitalLendingType(this DGLProductCompanyEntity product)
        {
            // A positive ApplyType wins, even one that maps to None. Only when ApplyType is 0 or
            // negative does the company code decide: PLOAN in any letter case gives Loan, and
            // every other code, null included, gives CreditCard.
            if (product.ApplyType > 0)
            {
                return ConvertToDigitalLendingType(product.ApplyType);
            }

            return "PLOAN".Equals(product.DGLCompanyCode, StringComparison.OrdinalIgnoreCase) ? DigitalLendingType.Loan : DigitalLendingType.CreditCard;
        }
        public static DigitalLendingType ConvertToDigitalLendingType(DGLProductEntity product)
        {
            // Follows the same rule as the company overload, reading CompanyCode instead of
            // DGLCompanyCode.
            if (product.ApplyType > 0)
            {
                return ConvertToDigitalLendingType(product.ApplyType);
            }

            return "PLOAN".Equals(product.CompanyCode, StringComparison.OrdinalIgnoreCase) ? DigitalLendingType.Loan : DigitalLendingType.CreditCard;
        }
        #endregion

        //Function Picker ของ อำเภอ ตำบล และ ชื่อจังหวัด
        #region Function Picker ของ อำเภอ ตำบล และ ชื่อจังหวัด
        public static string GetSelectOptionCode(PickerPatching objPicker, Dictionary<string, string> appOptionList)
        {
            string _value = "";
            try
            {
                // Works as a reverse lookup. The selected row's text is trimmed and compared,
                // ignoring case, with each dictionary value in enumeration order, and the first
                // matching key is returned. No selection, an empty Picker or dictionary, or no
                // match all give "".
                if (objPicker != null && objPicker.Items != null && objPicker.Items.Count > 0 && appOptionList != null && appOptionList.Count > 0 && objPicker.SelectedIndex > -1 && objPicker.SelectedIndex < objPicker.Items.Count)
                {
                    string _strValue = Trim(objPicker.Items[objPicker.SelectedIndex]);
                    foreach (string key in appOptionList.Keys)
                    {
                        if (_strValue.Equals(appOptionList[key], StringComparison.OrdinalIgnoreCase))
                        {
                            _value = key;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ จะได้ค่าว่างออกไป
            }
            return _value;
        }
        public static string GetSelectOptionNameByKey(Dictionary<string, string> appOptionList, string key)
        {
            string _value = "";
            try
            {
                // The key is trimmed before the lookup, and any exception during the lookup leaves
                // the result as "".
                key = Helper.Trim(key);

                if (appOptionList != null && appOptionList.Count > 0)
                {
                    _value = Helper.Trim(appOptionList[key]);

                    if (IsNoValue(_value))
                    {
                        _value = Helper.Trim(appOptionList[key.ToUpper()]);
                    }
                }

            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ จะได้ค่าว่างออกไป
            }
            return _value;
        }
        public static int GetSelectOptionIndexByCode(PickerPatching objPicker, Dictionary<string, string> appOptionList, string code)
        {
            int _value = -1;
            try
            {
                // Turns the code into its display text through the dictionary, then finds that
                // text's row in the Picker. A blank code, a code missing from the dictionary or a
                // text not in the Picker all give -1, the value for no selection.
                if (!IsNoValue(code))
                {
                    _value = GetSelectOptionIndexByDisplay(objPicker, Helper.Trim(appOptionList[code]));
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ จะได้ค่าว่างออกไป
            }
            return _value;
        }
        public static int GetSelectOptionIndexByDisplay(PickerPatching objPicker, string strDisplay)
        {
            int _value = -1;
            try
            {
                // Each row is trimmed and compared with strDisplay ignoring case, and the first
                // matching index is returned. strDisplay itself is not trimmed, so a leading space
                // keeps it from matching.
                if (objPicker.Items.Count > 0 && !IsNoValue(strDisplay))
                {
                    for (int i = 0; i < objPicker.Items.Count; i++)
                    {
                        if (Trim(objPicker.Items[i]).Equals(strDisplay, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ จะได้ค่าว่างออกไป
            }
            return _value;
        }
        public static int GetSelectOptionIndexByDisplay(IList<string> dataItems, string strDisplay)
        {
            int _value = -1;
            try
            {
                // Runs the same search over a plain list. A null or empty list or a blank text
                // returns -1 without reaching the loop.
                if (dataItems != null && dataItems.Count > 0 && !IsNoValue(strDisplay))
                {
                    for (int i = 0; i < dataItems.Count; i++)
                    {
                        if (Trim(dataItems[i]).Equals(strDisplay, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ จะได้ค่าว่างออกไป
            }
            return _value;
        }
        /// <summary>
        /// ทำรายการ ตัวเลือก ใน Picker
        /// </summary>
        public static void LoadPickerSelectOption(PickerPatching objPicker, Dictionary<string, string> appOptionList)
        {
            try
            {
                // Replaces every row with the dictionary's values in enumeration order. No
                // please-select row is added here, and a null or empty dictionary leaves the
                // Picker empty.
                objPicker.Items.Clear();

                if (appOptionList != null && appOptionList.Count > 0)
                {
                    foreach (string key in appOptionList.Keys)
                    {
                        objPicker.Items.Add(appOptionList[key]);
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ ปุ่ม จะถูกล็อคและเป็นสีเทา อยู่แล้ว
            }
        }
        /// <summary>
        /// ทำรายการ จังหวัด ใน Picker
        /// </summary>
        public static void LoadPickerOfProvince(PickerPatching objPicker, List<DGLProvinceEntity> dataList, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();

                if (dataList == null || dataList.Count <= 0)
                {
                    // With no data, the Picker gets only the please-select text, if asked for:
                    // Thai when the registration is Thai-only, English when the app language is
                    // en, and Thai otherwise. The data rows below use the same three-way choice.
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    // A placeholder record with id TxtPleaseSelectID inside the data supplies its
                    // own NameDisplay for the first row. When the data has none, one is built from
                    // the fixed Thai and English texts.
                    DGLProvinceEntity pleaseOptionObj = dataList.FirstOrDefault(o => TxtPleaseSelectID.Equals(o.ProvinceId, StringComparison.OrdinalIgnoreCase));
                    pleaseOptionObj = pleaseOptionObj == null ? new DGLProvinceEntity() { ProvinceId = TxtPleaseSelectID, NameTh = TxtPleaseSelectTh, NameEn = TxtPleaseSelectEn } : pleaseOptionObj;
                    objPicker.Items.Add(pleaseOptionObj.NameDisplay);
                }

                // Rows with the placeholder id, or with id 99, are left out of the data rows.
                var provinceList = dataList.Where(o => !TxtPleaseSelectID.Equals(o.ProvinceId, StringComparison.OrdinalIgnoreCase) && !"99".Equals(o.ProvinceId, StringComparison.OrdinalIgnoreCase));
                var provinceNameList = new List<string>();

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    // Thai names keep the data order, while English names are sorted. Distinct
                    // drops repeated names, so two records with one name give a single row, and a
                    // later name search finds only the first of them.
                    var _result = provinceList.Select(o => o.NameTh).Distinct();
                    provinceNameList = _result.ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    var _result = provinceList.OrderBy(o => o.NameEn).Select(o => o.NameEn).Distinct();
                    provinceNameList = _result.ToList();
                }
                else
                {
                    var _result = provinceList.Select(o => o.NameTh).Distinct();
                    provinceNameList = _result.ToList();
                }

                foreach (var province in provinceNameList)
                {
                    objPicker.Items.Add(province);
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ อำเภอ จะ ล้างค่า
            }
        }
        /// <summary>
        /// ทำรายการ อำเภอ ใน Picker
        /// </summary>
        public static void LoadPickerOfDistrict(PickerPatching objPicker, DGLProvinceEntity provinceObj, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();

                // Follows the same layout as LoadPickerOfProvince, reading the province's
                // District.Districts. TotalRecord, not the list's own count, decides whether the
                // data counts as empty.
                if (provinceObj == null || provinceObj.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    DGLDistrictEntity pleaseOptionObj = provinceObj.District.Districts.FirstOrDefault(o => TxtPleaseSelectID.Equals(o.DistrictId, StringComparison.OrdinalIgnoreCase));
                    pleaseOptionObj = pleaseOptionObj == null ? new DGLDistrictEntity() { DistrictId = TxtPleaseSelectID, NameTh = TxtPleaseSelectTh, NameEn = TxtPleaseSelectEn } : pleaseOptionObj;
                    objPicker.Items.Add(pleaseOptionObj.NameDisplay);
                }

                // Only the placeholder id is filtered out here, so every real district appears.
                var districtList = provinceObj.District.Districts.Where(o => !TxtPleaseSelectID.Equals(o.DistrictId, StringComparison.OrdinalIgnoreCase));
                var districtNameList = new List<string>();

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    var _result = districtList.Select(o => o.NameTh).Distinct();
                    districtNameList = _result.ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    var _result = districtList.OrderBy(o => o.NameEn).Select(o => o.NameEn).Distinct();
                    districtNameList = _result.ToList();
                }
                else
                {
                    var _result = districtList.Select(o => o.NameTh).Distinct();
                    districtNameList = _result.ToList();
                }

                foreach (var district in districtNameList)
                {
                    objPicker.Items.Add(district);
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ อำเภอ จะ ล้างค่า
            }
        }
        /// <summary>
        /// ทำรายการ ตำบล ใน Picker
        /// </summary>
        public static void LoadPickerOfSubDistrict(PickerPatching objPicker, DGLDistrictEntity cityObj, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();

                // Follows the same layout again, one level down, reading the district's
                // SubDistrict.SubDistricts and judging emptiness by TotalRecord.
                if (cityObj == null || cityObj.SubDistrict == null || cityObj.SubDistrict.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    DGLSubDistrictEntity pleaseOptionObj = cityObj.SubDistrict.SubDistricts.FirstOrDefault(o => TxtPleaseSelectID.Equals(o.DistrictId, StringComparison.OrdinalIgnoreCase));
                    pleaseOptionObj = pleaseOptionObj == null ? new DGLSubDistrictEntity() { SubDistrictId = TxtPleaseSelectID, NameTh = TxtPleaseSelectTh, NameEn = TxtPleaseSelectEn } : pleaseOptionObj;
                    objPicker.Items.Add(pleaseOptionObj.NameDisplay);
                }

                var subDistrictList = cityObj.SubDistrict.SubDistricts.Where(o => !TxtPleaseSelectID.Equals(o.SubDistrictId, StringComparison.OrdinalIgnoreCase));
                var subDistrictNameList = new List<string>();

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    var _result = subDistrictList.Select(o => o.NameTh).Distinct();
                    subDistrictNameList = _result.ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    var _result = subDistrictList.OrderBy(o => o.NameEn).Select(o => o.NameEn).Distinct();
                    subDistrictNameList = _result.ToList();
                }
                else
                {
                    var _result = subDistrictList.Select(o => o.NameTh).Distinct();
                    subDistrictNameList = _result.ToList();
                }

                foreach (var subDistrict in subDistrictNameList)
                {
                    objPicker.Items.Add(subDistrict);
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ ตำบล จะ ล้างค่า
            }
        }
        /// <summary>
        /// ทำรายการ รหัสไปรษณีย์ ใน Picker
        /// </summary>
        public static void LoadPickerOfZipCode(PickerPatching objPicker, DGLSubDistrictEntity subDisObj, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();

                // The please-select row is added before the data check. A missing sub-district or
                // an empty zip-code list therefore still leaves that one row when
                // isAddPleaseSelect is set.
                if (isAddPleaseSelect)
                {
                    if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    {
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                    else if (Helper.IsEngLanguage)
                    {
                        objPicker.Items.Add(TxtPleaseSelectEn);
                    }
                    else
                    {
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                }

                if (subDisObj == null || subDisObj.ZipCode == null || subDisObj.ZipCode.TotalRecord <= 0)
                {
                    return;
                }

                // Zip codes are sorted as text and repeated codes collapse into one row. No
                // placeholder record is taken from the data, because the please-select row was
                // already added above.
                var zipcodeList = subDisObj.ZipCode.ZipCode.Where(o => !TxtPleaseSelectID.Equals(o.SubDistrictId, StringComparison.OrdinalIgnoreCase)).OrderBy(o => o.Zipcode).Select(o => o.Zipcode).Distinct();
                foreach (var zipcode in zipcodeList)
                {
                    objPicker.Items.Add(zipcode);
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร เพราะ รหัสไปรษณีย์ จะ ล้างค่า
            }
        }

        /// <summary>
        /// หา DGLProvinceEntity โดยตรวจสอบจาก ในลิสต์
        /// </summary>
        public static DGLProvinceEntity GetProvince(List<DGLProvinceEntity> dataList, string key, bool isByCode = false)
        {
            DGLProvinceEntity _value = null;
            try
            {
                if (dataList == null || dataList.Count <= 0)
                {
                    return null;
                }

                // In code mode, ProvinceId is compared with key ignoring case. In name mode, key
                // is compared with both NameEn and NameTh. The first match in list order is
                // returned. A null key in name mode, or a null ProvinceId in code mode, throws
                // inside and yields null.
                foreach (DGLProvinceEntity provinceObj in dataList)
                {
                    if (isByCode)
                    {
                        if (provinceObj.ProvinceId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = provinceObj;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(provinceObj.NameEn, StringComparison.OrdinalIgnoreCase) || key.Equals(provinceObj.NameTh, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = provinceObj;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร ค่าว่างออกไป
            }
            return _value;
        }
        /// <summary>
        /// หา DGLDistrictEntity โดยตรวจสอบจาก ในลิสต์
        /// </summary>
        public static DGLDistrictEntity GetDistrict(DGLProvinceEntity provinceObj, string key, bool isByCode = false)
        {
            DGLDistrictEntity _value = null;
            try
            {
                // Searches the same way as GetProvince within one province's districts. A
                // TotalRecord of 0 or less returns null without reading the list.
                if (provinceObj == null || provinceObj.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    return null;
                }

                foreach (DGLDistrictEntity districtObj in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (districtObj.DistrictId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = districtObj;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(districtObj.NameEn, StringComparison.OrdinalIgnoreCase) || key.Equals(districtObj.NameTh, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = districtObj;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร ค่าว่างออกไป
            }
            return _value;
        }
        /// <summary>
        /// หา DGLSubDistrictEntity โดยตรวจสอบจาก ในลิสต์
        /// </summary>
        public static DGLSubDistrictEntity GetSubDistrict(DGLDistrictEntity disObj, string key, bool isByCode = false)
        {
            DGLSubDistrictEntity _value = null;
            try
            {
                // Searches the same way within one district's sub-districts, comparing
                // SubDistrictId in code mode and either name otherwise.
                if (disObj == null || disObj.SubDistrict == null || disObj.SubDistrict.TotalRecord <= 0)
                {
                    return null;
                }

                foreach (DGLSubDistrictEntity subdistrictObj in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (subdistrictObj.SubDistrictId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = subdistrictObj;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(subdistrictObj.NameEn, StringComparison.OrdinalIgnoreCase) || key.Equals(subdistrictObj.NameTh, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = subdistrictObj;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร ค่าว่างออกไป
            }
            return _value;
        }
        /// <summary>
        /// หา DGLZipCodeEntity โดยตรวจสอบจาก ในลิสต์
        /// </summary>
        public static DGLZipCodeEntity GetZipCode(DGLSubDistrictEntity subdisObj, string key, bool isByCode = false)
        {
            DGLZipCodeEntity _value = null;
            try
            {
                // Code mode compares ZipcodeId. Name mode compares only the Zipcode text, because
                // a zip-code record has no Thai or English name.
                if (subdisObj == null || subdisObj.ZipCode == null || subdisObj.ZipCode.TotalRecord <= 0)
                {
                    return null;
                }

                foreach (DGLZipCodeEntity zipCodeObj in subdisObj.ZipCode.ZipCode)
                {
                    if (isByCode)
                    {
                        if (zipCodeObj.ZipcodeId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = zipCodeObj;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(zipCodeObj.Zipcode, StringComparison.OrdinalIgnoreCase))
                        {
                            _value = zipCodeObj;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //ไม่ต้องทำไร ค่าว่างออกไป
            }
            return _value;
        }

        /// <summary>
        /// หา DGLProvinceEntity จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLProvinceEntity GetProvinceMapping(DGLProvinceList list, string name)
        {
            if (list == null || list.Provinces == null || list.Provinces.Count <= 0)
            {
                return null;
            }

            // Matches by name only and returns the first hit. Each record needs a non-null NameTh,
            // because Equals is called on it, and NameEn is read only when NameTh does not match.
            return list.Provinces?.FirstOrDefault(o => o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) ||
                                                       o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// หา DGLDistrictEntity จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLDistrictEntity GetDistrictMapping(DGLDistrictList list, string name)
        {
            if (list == null || list.Districts == null || list.Districts.Count <= 0)
            {
                return null;
            }

            // Follows the same rule as GetProvinceMapping over the district list, with the same
            // need for a non-null NameTh on each record.
            return list.Districts?.FirstOrDefault(o => o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) ||
                                                       o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// หา DGLSubDistrictEntity จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLSubDistrictEntity GetSubDistrictMapping(DGLSubDistrictList list, string name)
        {
            if (list == null || list.SubDistricts == null || list.SubDistricts.Count <= 0)
            {
                return null;
            }

            // Follows the same rule again over sub-districts, returning the first record whose
            // Thai or English name matches ignoring case.
            return list.SubDistricts?.FirstOrDefault(o => o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) ||
                                                       o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// หา DGLZipCodeEntity จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLZipCodeEntity GetZipCodeMapping(DGLZipCodeList list, string name)
        {
            if (list == null || list.ZipCode == null || list.ZipCode.Count <= 0)
            {
                return null;
            }

            // Each record's Zipcode must be non-null for the same reason, since the comparison is
            // called on it.
            return list.ZipCode?.FirstOrDefault(o => o.Zipcode.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// get ข้อมูล Lov จาก data base
        /// </summary>
        public static List<DGLLovEntity> LoadLovList(DGLLovList list, string lovType, bool isAddPleaseSelect = true)
        {
            if (list == null || list.Lov == null || list.Lov.Count <= 0)
            {
                if (isAddPleaseSelect)
                {
                    // With no data, the result holds only the please-select entry from
                    // SelectOptionModel.GetPleaseSelect, or is empty when isAddPleaseSelect is
                    // false.
                    return new List<DGLLovEntity>() { SelectOptionModel.GetPleaseSelect(list) };
                }

                return new List<DGLLovEntity>();
            }


            DGLLovEntity ps = SelectOptionModel.GetPleaseSelect(list);
            // Keeps entries of the requested type, drops the one whose DglLovId equals the
            // please-select entry's id, and sorts by DglLovOrder. Wherever the data placed its own
            // placeholder, please-select ends up only at index 0.
            List<DGLLovEntity> _list = list.Lov?.Where(o => o.DglLovType.Equals(lovType, StringComparison.OrdinalIgnoreCase) && !o.DglLovId.Equals(ps.DglLovId, StringComparison.OrdinalIgnoreCase)).OrderBy(o => o.DglLovOrder).ToList();
            if (_list == null)
            {
                if (isAddPleaseSelect)
                {
                    return new List<DGLLovEntity>() { ps };
                }
                return new List<DGLLovEntity>();
            }

            // Insert at 0 and Add on an empty list give the same result, so with this flag set,
            // please-select is always the first entry.
            if (isAddPleaseSelect)
            {
                if (_list.Count > 0)
                {
                    _list.Insert(0, ps);
                }
                else
                {
                    _list.Add(ps);
                }
            }

            return _list;
        }
        /// <summary>
        /// get ข้อมูล Lov จาก data base
        /// </summary>
        public static List<string> LoadLovListOption(DGLLovList list, string lovType, bool isAddPleaseSelect)
        {
            // Produces the Picker texts from NameDisplay in the same order as LoadLovList, so a
            // row index in the Picker matches the entity index in that list.
            var _list = LoadLovList(list, lovType, isAddPleaseSelect)?.Select(o => o.NameDisplay);
            return _list == null ? new List<string>() : _list?.ToList();
        }
        /// <summary>
        /// หา DGLLovEntity จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLLovEntity GetLovMapping(DGLLovList list, string lovType, string name)
        {
            if (list == null || list.Lov == null || list.Lov.Count <= 0)
            {
                return null;
            }

            // With no match, this returns a new, empty DGLLovEntity rather than null, while a
            // missing or empty list returns null. Callers must handle both results.
            DGLLovEntity result = list.Lov?.FirstOrDefault(o => o.DglLovType.Equals(lovType, StringComparison.OrdinalIgnoreCase) && (o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) || o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase)));
            if (result == null)
            {
               result = new DGLLovEntity();
            }

            return result;
        }

        /// <summary>
        /// get ข้อมูล CycleCut จาก data base
        /// </summary>
        public static List<DGLCycleCutEntity> LoadCycleCutList(DGLCycleCutList list, string busClassId, bool isAddPleaseSelect)
        {
            if (list == null || list.CycleCut == null || list.CycleCut.Count <= 0)
            {
                if (isAddPleaseSelect)
                {
                    return new List<DGLCycleCutEntity>() { SelectOptionModel.GetPleaseSelect(list) };
                }

                return new List<DGLCycleCutEntity>();
            }


            DGLCycleCutEntity ps = SelectOptionModel.GetPleaseSelect(list);
            // Keeps entries for the given BusClassId, drops any whose ValueCycleDate equals the
            // please-select entry's value, and orders by ShowDueDate before please-select is put
            // first.
            List<DGLCycleCutEntity> _list = list.CycleCut?.Where(o => o.BusClassId.Equals(busClassId, StringComparison.OrdinalIgnoreCase) && o.ValueCycleDate != ps.ValueCycleDate).OrderBy(o => o.ShowDueDate).ToList();
            if (_list == null)
            {
                if (isAddPleaseSelect)
                {
                    return new List<DGLCycleCutEntity>() { ps };
                }
                return new List<DGLCycleCutEntity>();
            }

            if (isAddPleaseSelect)
            {
                if (_list.Count > 0)
                {
                    _list.Insert(0, ps);
                }
                else
                {
                    _list.Add(ps);
                }
            }

            return _list;
        }
        /// <summary>
        /// get ข้อมูล CycleCut จาก data base
        /// </summary>
        public static List<string> LoadCycleCutListOption(DGLCycleCutList list, string busClassId, bool isAddPleaseSelect)
        {
            // Uses DisplayDueDate as the row text. GetCycleCutMapping matches a picked text
            // against both DisplayDueDateTh and DisplayDueDateEn, so a row in either language
            // finds the same record.
            var _list = LoadCycleCutList(list, busClassId, isAddPleaseSelect)?.Select(o => o.DisplayDueDate);
            return _list == null ? new List<string>() : _list?.ToList();
        }
        /// <summary>
        /// หา DGLCycleCutEntity จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLCycleCutEntity GetCycleCutMapping(DGLCycleCutList list, string busClassId, string displayDueDate)
        {
            if (list == null || list.CycleCut == null || list.CycleCut.Count <= 0)
            {
                return null;
            }

            return list.CycleCut?.FirstOrDefault(o => o.BusClassId.Equals(busClassId, StringComparison.OrdinalIgnoreCase) && (o.DisplayDueDateTh.Equals(displayDueDate, StringComparison.OrdinalIgnoreCase) || o.DisplayDueDateEn.Equals(displayDueDate, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// get ข้อมูล SupCardPercent จาก data base
        /// </summary>
        public static List<SelectOptionModel> LoadSupCardPercentList(DGLSupCardPercentList list, string busClassId, bool isAddPleaseSelect = true)
        {
            if (list == null || list.SupCardPercent == null || list.SupCardPercent.Count <= 0)
            {
                if (isAddPleaseSelect)
                {
                    return new List<SelectOptionModel>() { PleaseSelectOption };
                }

                return new List<SelectOptionModel>();
            }

            // Only entries for the given BusClassId are kept, in data order. No placeholder is
            // filtered out, because the please-select row here comes from PleaseSelectOption
            // rather than from the data.
            List<DGLSupCardPercentEntity> dataList = list.SupCardPercent?.Where(o => o.BusClassId.Equals(busClassId, StringComparison.OrdinalIgnoreCase)).ToList();

            if (dataList == null || dataList.Count <= 0)
            {
                if (isAddPleaseSelect)
                {
                    return new List<SelectOptionModel>() { PleaseSelectOption };
                }
                return new List<SelectOptionModel>();
            }

            List<SelectOptionModel> newDataList = new List<SelectOptionModel>();

            // newDataList is still empty at this point, so please-select is always added as the
            // first row, ahead of the converted entries.
            if (isAddPleaseSelect)
            {
                if (newDataList.Count > 0)
                {
                    newDataList.Insert(0, PleaseSelectOption);
                }
                else
                {
                    newDataList.Add(PleaseSelectOption);
                }
            }

            foreach (DGLSupCardPercentEntity data in dataList)
            {
                newDataList.Add(ConvertSupCardPercentToSelectOptionModel(data));
            }

            return newDataList;
        }
        /// <summary>
        /// get ข้อมูล SupCardPercent จาก data base
        /// </summary>
        public static List<string> LoadSupCardPercentOption(DGLSupCardPercentList list, string busClassId, bool isAddPleaseSelect)
        {
            var _list = LoadSupCardPercentList(list, busClassId, isAddPleaseSelect)?.Select(o => o.NameDisplay);
            return _list == null ? new List<string>() : _list?.ToList();
        }
        /// <summary>
        /// หา SupCardPercent จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLSupCardPercentEntity GetSupCardPercentMapping(DGLSupCardPercentList list, string busClassId, string name)
        {
            if (list == null || list.SupCardPercent == null || list.SupCardPercent.Count <= 0)
            {
                return null;
            }

            // The picked text is turned back into a number and compared with SupCardPercent. Text
            // that does not parse gives the -1 sentinel, and null is returned before any search.
            int percent = GetSupCardPercentValue(name);
            if (percent == -1)
            {
                return null;
            }

            return list.SupCardPercent?.FirstOrDefault(o => o.BusClassId.Equals(busClassId, StringComparison.OrdinalIgnoreCase) && o.SupCardPercent == percent);
        }
        //=====================================================================================================================================
        public static SelectOptionModel ConvertSupCardPercentToSelectOptionModel(DGLSupCardPercentEntity obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            // The "#0" pattern writes the percent with at least one digit and no fraction digits.
            // A space and % are added for display, so 50 becomes Key "50" with the text "50 %".
            string key = obj.SupCardPercent.ToString("#0");
            return new SelectOptionModel()
            {
                Key = key,
                Value = key,
                NameTh = key + " %",
                NameEn = key + " %",
            };
        }
        public static int GetSupCardPercentValue(string displayTxt)
        {
            // Reverses ConvertSupCardPercentToSelectOptionModel. "50 %" loses the % and becomes
            // "50 ", which StrToInt trims and parses as 50. The please-select text, or anything
            // else not numeric, gives -1.
            return StrToInt(Helper.Trim(displayTxt).Replace("%", ""), -1);
        }

        /// <summary>
        /// get ข้อมูล PromotionZENVARO จาก data base
        /// </summary>
        public static List<SelectOptionModel> LoadPromotionZENVAROListOfTotalTerm(DGLPromotionZENVAROList list, string cardFace, decimal amount, bool isAddPleaseSelect)
        {
            if (list == null || list.Promotions == null || list.Promotions.Count <= 0)
            {
                if (isAddPleaseSelect)
                {
                    return new List<SelectOptionModel>() { PleaseSelectOption };
                }

                return new List<SelectOptionModel>();
            }

            // Entries for the card face are sorted by TotalTerm. Entries without a TotalTerm are
            // skipped in the loop below, and two entries with the same term both become rows.
            List<DGLPromotionZENVAROEntity> dataList = list.Promotions?.Where(o => o.CardFace.Equals(cardFace, StringComparison.OrdinalIgnoreCase)).OrderBy(o => o.TotalTerm).ToList();

            if (dataList == null || dataList.Count <= 0)
            {
                if (isAddPleaseSelect)
                {
                    return new List<SelectOptionModel>() { PleaseSelectOption };
                }
                return new List<SelectOptionModel>();
            }

            List<SelectOptionModel> newDataList = new List<SelectOptionModel>();

            if (isAddPleaseSelect)
            {
                if (newDataList.Count > 0)
                {
                    newDataList.Insert(0, PleaseSelectOption);
                }
                else
                {
                    newDataList.Add(PleaseSelectOption);
                }
            }

            foreach (DGLPromotionZENVAROEntity data in dataList)
            {
                try
                {
                    if (!data.TotalTerm.HasValue)
                    {
                        continue;
                    }
                    else
                    {
                        // MinAmount and MaxAmount are inclusive bounds, and a missing bound is
                        // open. With MinAmount 10000 and MaxAmount 50000, an amount of 50000 is
                        // offered and 50000.01 is not. With neither bound set, every amount is
                        // offered.
                        if (!data.MinAmount.HasValue && !data.MaxAmount.HasValue)
                        {
                            newDataList.Add(ConvertPromotionZenvaroToSelectOptionModel(data));
                        }
                        else if (data.MinAmount.HasValue && !data.MaxAmount.HasValue)
                        {
                            if (amount >= data.MinAmount.Value)
                            {
                                newDataList.Add(ConvertPromotionZenvaroToSelectOptionModel(data));
                            }
                        }
                        else if (!data.MinAmount.HasValue && data.MaxAmount.HasValue)
                        {
                            if (amount <= data.MaxAmount.Value)
                            {
                                newDataList.Add(ConvertPromotionZenvaroToSelectOptionModel(data));
                            }
                        }
                        else if (amount >= data.MinAmount.Value && amount <= data.MaxAmount.Value)
                        {
                            newDataList.Add(ConvertPromotionZenvaroToSelectOptionModel(data));
                        }
                    }
                }
                catch
                {
                    //ignore
                }

            }

            return newDataList;
        }
        /// <summary>
        /// get ข้อมูล PromotionZENVARO จาก data base
        /// </summary>
        public static List<string> LoadPromotionZENVAROOptionOfTotalTerm(DGLPromotionZENVAROList list, string cardFace, decimal amount, bool isAddPleaseSelect)
        {
            var _list = LoadPromotionZENVAROListOfTotalTerm(list, cardFace, amount, isAddPleaseSelect)?.Select(o => o.NameDisplay);
            return _list == null ? new List<string>() : _list?.ToList();
        }
        /// <summary>
        /// หา PromotionZENVARO จาก ชื่อ กรณีที่ ลูกค้ากรอกมาเอง และเป็นชื่อที่เหมือนกับที่มีอยู่ใน data base (เช่น ไม่แก้ไข)
        /// </summary>
        public static DGLPromotionZENVAROEntity GetPromotionZENVAROMappingOfTotalTerm(DGLPromotionZENVAROList list, string cardFace, string name)
        {
            if (list == null || list.Promotions == null || list.Promotions.Count <= 0)
            {
                return null;
            }

            // The picked text is read back as a number of months. Unreadable text gives -1, and
            // the search is skipped.
            int totalTerm = GetPromotionZENVAROOfTotalTermValue(name);
            if (totalTerm == -1)
            {
                return null;
            }

            // The condition reads as (card face matches and TotalTerm is present) ? TotalTerm
            // equals the number : false, so entries without a term never match. The first match in
            // data order is returned, whatever its amount range.
            return list.Promotions?.FirstOrDefault(o => o.CardFace.Equals(cardFace, StringComparison.OrdinalIgnoreCase) && o.TotalTerm.HasValue ? o.TotalTerm.Value == totalTerm : false);
        }
        //=====================================================================================================================================
        public static SelectOptionModel ConvertPromotionZenvaroToSelectOptionModel(DGLPromotionZENVAROEntity obj)
        {
            if (obj == null || !obj.TotalTerm.HasValue)
            {
                return null;
            }

            // Display text is the term plus "เดือน" or "Month".
            // GetPromotionZENVAROOfTotalTermValue removes either word to read the number back.
            // Example: "12 Month" gives 12.
            string key = obj.TotalTerm.Value.ToString("#0");
            return new SelectOptionModel()
            {
                Key = key,
                Value = key,
                NameTh = key + " เดือน",
                NameEn = key + " Month",
            };
        }
        public static int GetPromotionZENVAROOfTotalTermValue(string displayTxt)
        {
            // Lower-cases the text, removes the Thai month word and "month", and parses what
            // remains. "6 month" gives 6, but a plural such as "12 Months" leaves "12 s", which
            // does not parse and returns -1.
            return StrToInt(Helper.Trim(displayTxt).ToLower().Replace("เดือน", "").Replace("month", ""), -1);
        }
        #endregion

        //Function Mapping Data การกรอกภาษษอังกฤษเป็นภาษาไทย
        #region Function Mapping Data การกรอกภาษษอังกฤษเป็นภาษาไทย
        public static string GetMappingTitleEngToThai(string titleEng)
        {
            // Dots are removed before comparing, so "Mr." and "MR" both match, and Miss and Ms
            // share one Thai title. An unknown title comes back as the original argument,
            // untrimmed.
            string tmp = Helper.Trim(titleEng).Replace(".", "");
            if (IsNoValue(tmp))
            {
                return "";
            }

            if (tmp.Equals("Mr", StringComparison.OrdinalIgnoreCase)) { return "นาย"; }
            if (tmp.Equals("Mrs", StringComparison.OrdinalIgnoreCase)) { return "นาง"; }
            if (tmp.Equals("Miss", StringComparison.OrdinalIgnoreCase) || tmp.Equals("Ms", StringComparison.OrdinalIgnoreCase)) { return "นางสาว"; }

            return titleEng;
        }
        public static string GetMappingTitleThaiToEng(string titleTh)
        {
            string tmp = Helper.Trim(titleTh).Replace(".", "");
            if (IsNoValue(tmp))
            {
                return "";
            }

            // An unknown Thai title gives "", unlike the English-to-Thai direction. The results
            // keep a dot for Mr. and Mrs. but not for Miss, and passing any of them back through
            // GetMappingTitleEngToThai gives the same Thai title again.
            if (tmp.Equals("นาย", StringComparison.OrdinalIgnoreCase)) { return "Mr."; }
            if (tmp.Equals("นาง", StringComparison.OrdinalIgnoreCase)) { return "Mrs."; }
            if (tmp.Equals("นางสาว", StringComparison.OrdinalIgnoreCase)) { return "Miss"; }

            return "";
        }
        #endregion

        //Function ของ Entry
        #region Function ของ Entry
        public static bool ValidateEmail(SyrorelEntryLineColor lineColor)
        {
            // The trimmed text must be word characters, one @, and a domain with at least one dot,
            // with -, +, . or ' allowed between word runs. On failure, the line is set to Gray and
            // then Red, ending Red. On success, the colour is left as it was, so clearing an
            // earlier Red is up to the caller.
            Regex rgx = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            if (!rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateEmailZENVARO(SyrorelEntryLineColor lineColor)
        {
            //ตัด \u200B หรือ zero width space character ออกก่อนเสมอ (กรณีที่ paste บน iphone)
            lineColor.Text = lineColor.Text.Replace('\u200B'.ToString(), "");

            //เช็ค SpecialChar
            Regex rgx = new Regex(@"[กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืุู฿ฺเแโใไๅๆ็่้๋๊์ํ๎๏\/%\*:;\(\)\[\]\'\?&\+!=\""\\"";!฿#¥€\$\^,<>•]+");
            // The cleaned text has already been written back to the entry, so this validator
            // changes what the field shows. Any Thai letter or listed symbol anywhere fails the
            // field before the e-mail pattern is tried.
            if (rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            //เช็ค Email
            rgx = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            // Only text free of those characters reaches the same e-mail pattern that
            // ValidateEmail uses, with the same Red marking on failure.
            if (!rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateCompanyName(SyrorelEntryLineColor lineColor)
        {
            //หาก เป็น ? คือ น่าจะมีการปรับให้เลือก ภาษา มิฉนั้น ก็หา users พิเศษ
            Regex rgx = new Regex(@"[\?]+");
            // Any question mark fails the field. Nothing else about the text is checked, so empty
            // text passes here.
            if (rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateCompanyDepartment(SyrorelEntryLineColor lineColor)
        {
            //หาก เป็น ? คือ น่าจะมีการปรับให้เลือก ภาษา มิฉนั้น ก็หา users พิเศษ
            Regex rgx = new Regex(@"[\?]+");
            // Applies the same question-mark rule as ValidateCompanyName, to the department field.
            if (rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateLastName(SyrorelEntryLineColor lineColor)
        {
            //หาก เป็น ? คือ น่าจะมีการปรับให้เลือก ภาษา มิฉนั้น ก็หา users พิเศษ
            Regex rgx = new Regex(@"[\?]+");
            // Applies the same question-mark rule, to the last name.
            if (rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateFirstName(SyrorelEntryLineColor lineColor)
        {
            //หาก เป็น ? คือ น่าจะมีการปรับให้เลือก ภาษา มิฉนั้น ก็หา users พิเศษ
            Regex rgx = new Regex(@"[\?]+");
            // Applies the same question-mark rule, to the first name.
            if (rgx.IsMatch(Trim(lineColor.Text)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Length is measured after trimming, so surrounding spaces do not count and null text
        /// counts as 0. Both bounds are inclusive: with 16 and 10, texts of 10 and of 16 characters
        /// pass, and 9 or 17 fail.
        /// </summary>
        public static bool ValidateMaxLength(SyrorelEntryLineColor lineColor, int maxlength, int minlength)
        {
            //เช็คความยาว
            if (Trim(lineColor.Text).Length > maxlength || Trim(lineColor.Text).Length < minlength)
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Applies only the upper bound, so empty text passes here.
        /// </summary>
        public static bool ValidateMaxLength(SyrorelEntryLineColor lineColor, int maxlength)
        {
            //เช็คความยาว
            if ( Trim(lineColor.Text).Length > maxlength)
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateNotNull(this SyrorelEntryLineColor lineColor)
        {
            //เช็ค Null
            if (IsNoValue(lineColor.Text))
            {
                // Blank or whitespace-only text fails, using the same test as the number parsers.
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateNotNullWithoutRedLine(this SyrorelEntryLineColor lineColor)
        {
            return !IsNoValue(lineColor.Text);
        }
        /// <summary>
        /// A null selection becomes "" through ObjToStr before
        /// SelectOptionModel.IsOptionOfNullOrPleaseSelect judges the selected text.
        /// </summary>
        public static bool ValidateNotNull(this SyrorelBindablePicker lineColor)
        {
            //เช็ค Null
            if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(ObjToStr(lineColor.SelectedItem)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            return true;
        }
        public static bool ValidateNotNullWithoutRedLine(this SyrorelBindablePicker lineColor)
        {
            if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(ObjToStr(lineColor.SelectedItem)))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The Dgl controls are set straight to Red, without the Gray step used for the Syrorel
        /// controls.
        /// </summary>
        public static bool ValidateNotNull(this DglEntryLineColor lineColor)
        {
            if (IsNoValue(lineColor.Text))
            {
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }
            return true;
        }
        public static bool ValidateNotNullWithoutRedLine(this DglEntryLineColor lineColor)
        {
            return !IsNoValue(lineColor.Text);
        }
        public static bool ValidateNotNull(this DglBindablePicker lineColor)
        {
            if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(ObjToStr(lineColor.SelectedItem)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }
            return true;
        }
        public static bool ValidateNotNullWithoutRedLine(this DglBindablePicker lineColor)
        {
            return !SelectOptionModel.IsOptionOfNullOrPleaseSelect(ObjToStr(lineColor.SelectedItem));
        }
        /// <summary>
        /// Checks only the trimmed length, 10 to 16 characters inclusive, not that the characters
        /// are digits. A failure is marked Red by ValidateMaxLength.
        /// </summary>
        public static bool ValidateAccountNo(SyrorelEntryLineColor lineColor)
        {
            //เช็คความยาว
            if (!ValidateMaxLength(lineColor, 16, 10))
            {
                return false;
            }

            return true;
        }
        public static int FixLengthAddress(int max, int title)
        {
            // Returns the characters left after title, so max 120 and title 20 give 100. When
            // title reaches or passes max, max itself is returned rather than 0.
            if (title >= max)
            {
                return max;
            }

            return max - title;
        }
        #endregion

        //Function ของ Entry หมายเลขบัตรประชาชน (บัตรประจำตัวประชาชน) และ Passport
        #region Function ของ Entry หมายเลขบัตรประชาชน (บัตรประจำตัวประชาชน) และ Passport
        /// <summary>
        /// ตรวจสอบ เบอร์มือถือ ว่าถูกต้องตามรูปแบบเบอร์มือถือในประเทศไทย
        /// </summary>
        public static async Task<ResultEntity> CheckmobilenumberThai(SyrorelEntryLineColor lineColor)
        {
            //เช็ค Null
            if (IsNoValue(lineColor.Text))
            {
                // Colour changes go through Device.BeginInvokeOnMainThread because this method
                // awaits and may continue off the UI thread. A blank number fails without a
                // service call and with a null Message.
                Device.BeginInvokeOnMainThread(() =>
                {
                    lineColor.ModeLineColor = ColorLineEntry.Gray;
                    lineColor.ModeLineColor = ColorLineEntry.Red;
                });

                return new ResultEntity() { Result = false, Message = null };
            }


            // The trimmed number goes to CheckMobileNoThaiFormat with the fixed country code and
            // the country id parsed from its constant. The service's result is returned as it is,
            // and only its Result flag decides the Red line.
            ResultEntity result = await connectionforcheck.CheckMobileNoThaiFormat(Trim(lineColor.Text), _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID));
            Task.WaitAll();

            //ผลการตรวจสอบ
            if (!result.Result)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    lineColor.ModeLineColor = ColorLineEntry.Gray;
                    lineColor.ModeLineColor = ColorLineEntry.Red;
                });
            }

            return result;
        }
        /// <summary>
        /// Taken once, the first time Helper is used. A connection replaced later in PrinoMex is
        /// not seen by this field.
        /// </summary>
        private static SyrorelConnection connectionforcheck = PrinoMex.Current.Connection;
        /// <summary>
        /// Kept as text and parsed with int.Parse at each call of CheckmobilenumberThai.
        /// </summary>
        private const string _defaultThaiCountryID = "231";
        private const string _defaultThaiCountryCode = "66";

        public static string FormatCitizenID(this string citizen)
        {
            try
            {
                // Dashes are removed, then inserted from the right so that earlier positions do
                // not shift: "1234567890123" becomes "1-2345-67890-12-3". Shorter input gets only
                // the dashes that fit, and text that trims to nothing returns the original
                // argument.
                string value = Trim(citizen).Replace("-", "");
                if (value.Length > 0)
                {
                    if (value.Length > 12)
                    {
                        value = value.Insert(12, "-");
                    }
                    if (value.Length > 10)
                    {
                        value = value.Insert(10, "-");
                    }
                    if (value.Length > 5)
                    {
                        value = value.Insert(5, "-");
                    }
                    if (value.Length > 1)
                    {
                        value = value.Insert(1, "-");
                    }
                    return value;
                }
                else
                {
                    return citizen;
                }
            }
            catch (Exception exp)
            {
                Helper.DebugError(null, exp);

                return citizen;
            }
        }
        public static string FormatMobile(string mobile)
        {
            try
            {
                // Uses the same right-to-left insertion: "0812345678" becomes "081-234-5678", and
                // any extra digits stay in the last group.
                string value = Trim(mobile).Replace("-", "");
                if (value.Length > 0)
                {
                    if (value.Length > 6)
                    {
                        value = value.Insert(6, "-");
                    }
                    if (value.Length > 3)
                    {
                        value = value.Insert(3, "-");
                    }
                    return value;
                }
                else
                {
                    return mobile;
                }
            }
            catch (Exception exp)
            {
                Helper.DebugError(null, exp);

                return mobile;
            }
        }
        public static string FormatHome(string mobile)
        {
            try
            {
                // Groups a landline number 2-3-rest: "021234567" becomes "02-123-4567".
                string value = Trim(mobile).Replace("-", "");
                if (value.Length > 0)
                {
                    if (value.Length > 5)
                    {
                        value = value.Insert(5, "-");
                    }
                    if (value.Length > 2)
                    {
                        value = value.Insert(2, "-");
                    }
                    return value;
                }
                else
                {
                    return mobile;
                }
            }
            catch (Exception exp)
            {
                Helper.DebugError(null, exp);

                return mobile;
            }
        }

        public static string GetDisplayMobileNo(string mobile)
        {
            try
            {
                if (mobile == null)
                {
                    return "";
                }

                // Only a value of exactly 10 digits, after dashes are removed, is regrouped 3-3-4.
                // Any other length is returned exactly as passed in, dashes included.
                string _value = Trim(mobile).Replace("-", "");

                if (_value.Length == 10)
                {
                    return $"{_value.Substring(0, 3)}-{_value.Substring(3, 3)}-{_value.Substring(6)}";
                }

                return mobile;
            }
            catch (Exception exp)
            {
                Helper.DebugError(null, exp);

                return mobile;
            }
        }
        public static string GetDisplayAccountNo(string accNoX)
        {
            try
            {
                // Grouping depends on the length after dashes are removed. 10 digits become
                // 3-1-5-1, so "1234567890" gives "123-4-56789-0". 16 digits become four groups of
                // 4, and 13 digits become 1-4-5-2-1. Blank input gives "", and other lengths
                // return the input unchanged.
                string _value = Trim(accNoX).Replace("-", "");

                if (_value.Length <= 0) { return ""; }

                if (_value.Length == 10)
                {
                    return $"{_value.Substring(0, 3)}-{_value.Substring(3, 1)}-{_value.Substring(4, 5)}-{_value.Substring(9)}";
                }
                else if (_value.Length == 16)
                {
                    return $"{_value.Substring(0, 4)}-{_value.Substring(4, 4)}-{_value.Substring(8, 4)}-{_value.Substring(12)}";
                }
                else if (_value.Length == 13)
                {
                    return $"{_value.Substring(0, 1)}-{_value.Substring(1, 4)}-{_value.Substring(5, 5)}-{_value.Substring(10, 2)}-{_value.Substring(12)}";
                }

                return accNoX;
            }
            catch (Exception exp)
            {
                Helper.DebugError(null, exp);

                return accNoX;
            }
        }
        public static bool ValidateCitizenID(string PID)
        {
            // Every character must be numeric and the length must be 13. The first 12 digits are
            // weighted 13 down to 2, and the 13th must equal (11 minus sum mod 11) mod 10. For
            // 1234567890121 the sum is 352, 352 mod 11 is 0, so the check digit is 1 and the
            // number passes. A surrounding space already fails the digit test.
            if (
                !PID.ToCharArray().All(c => char.IsNumber(c))
                ) { return false; }

            if (PID.Trim().Length != 13) { return false; }

            int sum = 0;
            for (int i = 0; i < PID.Length - 1; i++)
            {
                sum += int.Parse(PID[i].ToString()) * (13 - i);
            }
            sum %= 11;

            int chksum;
            if (sum <= 1) { chksum = 1 - sum; }
            else { chksum = 11 - sum; }

            return PID[12].ToString() == chksum.ToString();
        }
        public static bool ValidateCitizenIDOrPassport(string PID)
        {
            // An all-digit string gets the same 13-digit checksum as ValidateCitizenID. Anything
            // else passes when it has 8 to 13 characters, all ASCII letters or digits, so
            // "AB1234567" passes and "AB-12345" fails on the dash.
            if (PID.ToCharArray().All(c => char.IsNumber(c)))
            {
                if (PID.Length != 13) { return false; }

                int sum = 0;
                for (int i = 0; i < PID.Length - 1; i++)
                {
                    sum += int.Parse(PID[i].ToString()) * (13 - i);
                }
                sum %= 11;

                int chksum;
                if (sum <= 1) { chksum = 1 - sum; }
                else { chksum = 11 - sum; }

                return PID[12].ToString() == chksum.ToString();
            }
            else
            {
                int length = PID.Length;
                if (length < 8 || length > 13)
                {
                    return false;
                }

                return PID.ToCharArray().All(c => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || char.IsNumber(c));
            }
        }
        #endregion
    }
}
