using System;
using BrasaRex.Services;

namespace BrasaRex.Views.TA
{
    /// <summary>
    /// (Written for this build from its uses in TravelInsuranceTravellerInformaiton1.)
    /// </summary>
    internal static class TADateExtensions
    {
        /// <summary>
        /// Time from today back to the birth date, as a negative whole number: mode 1 in days,
        /// 2 in months, 3 in years. The callers compare the years with -7 ("&gt; -7" is under
        /// seven years old), so the value is the birth date minus today. No date gives 0.
        /// </summary>
        public static int dateOfBirthCalculate(this DateTime? dateOfBirth, int mode)
        {
            if (!dateOfBirth.HasValue)
            {
                return 0;
            }

            var age = new Age(dateOfBirth.Value);
            switch (mode)
            {
                case 1:
                    return -(int)(DateTime.Now.Date - dateOfBirth.Value.Date).TotalDays;
                case 2:
                    return -(age.Years * 12 + age.Months);
                default:
                    return -age.Years;
            }
        }
    }
}
