/*
 * Holds a date filter as a month count plus optional start and end dates, and wraps it in an
 * EventArgs so it can travel with an event; ToString lists all three values in one string.
 */
using System;

namespace BrasaRex
{
    public class DateFilterModel
    {
        public int Months { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public override string ToString()
        {
            return string.Format("[DateFilterModel: Months={0}, StartDate={1}, EndDate={2}]", Months, StartDate, EndDate);
        }
    }

    public class DateFilterEventArgs : EventArgs
    {
        public DateFilterEventArgs(DateFilterModel filter)
        {
            this.DateFilter = filter;
        }

        public DateFilterModel DateFilter { get; set; }
    }
}
