/*
 * Picks a composite format string for a signed amount plus two other values, using the Thai layout
 * only when the language is exactly "th"; both properties return the same pair of strings.
 */
using BrasaRex.SAL.Themes;
using Xamarin.Forms;

namespace BrasaRex.DTO.Struct
{
    public struct Amount
    {
        public static string FormatAmountServiceFee
        {
            get
            {
                // The amount always shows a sign and two decimals: string.Format(format, 1234.5m,
                // a, b) gives "b +1,234.50 a" for Thai and "+1,234.50 a b" otherwise, and zero
                // shows as "+0.00".
                string formatAmountService_TH = "{2} {0:+#,##0.00;-#,##0.00;+0.00} {1}";
                string formatAmountService_EN = "{0:+#,##0.00;-#,##0.00;+0.00} {1} {2}";

                if (SAL.PrinoMex.Current.Language == "th")
                    return formatAmountService_TH;
                else
                    return formatAmountService_EN;
            }
        }
        public static string FormatAmountTransactionFee
        {
            get
            {
                string formatAmountService_TH = "{2} {0:+#,##0.00;-#,##0.00;+0.00} {1}";
                string formatAmountService_EN = "{0:+#,##0.00;-#,##0.00;+0.00} {1} {2}";

                if (SAL.PrinoMex.Current.Language == "th")
                    return formatAmountService_TH;
                else
                    return formatAmountService_EN;
            }
        }
    }
}
