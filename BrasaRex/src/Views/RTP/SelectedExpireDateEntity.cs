/*
 * Plain data holder: a string, a date, an icon flag and a Xamarin.Forms style, with no logic.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.RTP
{
    public class SelectedExpireDateEntity
    {
        public string LastSelect { get; set; }
        /// <summary>
        /// Reads as DateTime.MinValue until assigned, because DateTime is a value type.
        /// </summary>
        public DateTime LastValue { get; set; }
        public bool IsShowIcon { get; set; }
        public Style LblStyle { get; set; }
    }
}
