using System;

namespace BrasaRex.Services
{
    /// <summary>
    /// Age in whole years, months and days between a birth date and a given day (today by
    /// default), counted the way a calendar does: 15 March to 14 April is 0 months 30 days.
    /// </summary>
    public class Age
    {
        public int Years { get; set; }
        public int Months { get; set; }
        public int Days { get; set; }

        public Age()
        {
        }

        public Age(DateTime birthDate) : this(birthDate, DateTime.Now.Date)
        {
        }

        public Age(DateTime birthDate, DateTime toDate)
        {
            birthDate = birthDate.Date;
            toDate = toDate.Date;
            int months = (toDate.Year - birthDate.Year) * 12 + toDate.Month - birthDate.Month;
            if (toDate.Day < birthDate.Day)
            {
                months--;
            }
            var anchor = birthDate.AddMonths(months);
            Years = months / 12;
            Months = months % 12;
            Days = (toDate - anchor).Days;
        }
    }
}
