/*
 * Formats a card number for display, grouping it in fours with dashes and masking digits when the
 * current IsMask setting is on.
 */
using System;

namespace BrasaRex.Views.ManageAccount
{
    public class ManageAccountHelper : System.Object
    {
        public enum PageType : int
        {
            HoldCard = 0,
            HoldAccount = 1
        }

        ManageAccountHelper()
        { }

        public static string GetCardNoByMaskSetting(string cardNo)
        {
            if (SAL.PrinoMex.Current.IsMask)
            {
                // Masked 16-digit numbers keep the first six and last four digits:
                // 1234567812345678 gives 1234-56XX-XXXX-5678.
                if (cardNo.Length == 16)
                    return string.Format("{0}-{1}XX-XXXX-{2}", cardNo.Substring(0, 4), cardNo.Substring(4, 2), cardNo.Substring(12, 4));
            }
            else
            {
                if (cardNo.Length == 16)
                    return string.Format("{0}-{1}-{2}-{3}", cardNo.Substring(0, 4), cardNo.Substring(4, 4), cardNo.Substring(8, 4), cardNo.Substring(12, 4));
            }

            // Twelve-digit numbers are masked whatever the setting; other lengths come back
            // unchanged.
            if (cardNo.Length == 12)
                return string.Format("{0}-{1}-XXXX", cardNo.Substring(0, 4), cardNo.Substring(4, 4));
            else
                return cardNo;
        }
    }
}
