/*
 * Returns the English ordinal suffix for a day-of-month string. It gives an empty string when the
 * input is null or empty or the current language is not "en".
 */
using System;
using BrasaRex.SAL;

namespace BrasaRex.Views.RSPMutualFund
{
    public class OrdinalNumbersUtils
    {
        OrdinalNumbersUtils()
        {
        }

        public static string GetOrdinalNumbers(string monthlyDate)
        {
            string ordinalNumbers = string.Empty;
            if (!string.IsNullOrEmpty(monthlyDate) && PrinoMex.Current.Language == "en")
            {
                // The checks run in order, so "21" gives "st" and "22" gives "nd", while the exact
                // values "11", "12" and "13" skip their branch and end in "th".
                if (monthlyDate.ToUpperInvariant().EndsWith("1") && monthlyDate.ToUpperInvariant() != "11")
                {
                    ordinalNumbers = "st";
                }
                else if (monthlyDate.ToUpperInvariant().EndsWith("2") && monthlyDate.ToUpperInvariant() != "12")
                {
                    ordinalNumbers = "nd";
                }
                else if (monthlyDate.ToUpperInvariant().EndsWith("3") && monthlyDate.ToUpperInvariant() != "13")
                {
                    ordinalNumbers = "rd";
                }
                else if (monthlyDate.ToUpperInvariant().Contains("LAST"))
                {
                    ordinalNumbers = "";
                }
                else
                {
                    ordinalNumbers = "th";
                }
            }
            return ordinalNumbers;
        }
    }
}
