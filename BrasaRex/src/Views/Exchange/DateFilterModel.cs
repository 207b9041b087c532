/*
 * Holds a date range and a flag telling whether filtering by it is on.
 */
using System;

namespace BrasaRex.Views.Exchange
{
    public class DateFilterModel
    {
        public bool IsFilter { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }


    }
}
