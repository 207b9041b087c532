/*
 * Carries data for a performance line graph: a period, a percentage, a date, an image URL and a
 * list of dated performance points, plus public error fields.
 */
using BrasaRex.SAL;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class LineGraphEntity : BaseEntity
    {
        public string errorCode;
        public string errorMessage;
        public List<AccountPerformance> PerformanceList { get; set; }
        public string Period { get; set; }
        public decimal? PercentPerformance { get; set; }
        public DateTime? DateGraph { get; set; }
        public string UrlLineGraph { get; set; }
    }

    public class AccountPerformance : BaseEntity
    {
        private decimal? perfValue;
        /// <summary>
        /// Held as a string, not a DateTime, so no date parsing happens in this type.
        /// </summary>
        private string perfDate;

        public decimal? PerfValue {
            get { return this.perfValue; }
            set { this.perfValue = value; }
        }
        public string PerfDate {
            get { return this.perfDate; }
            set { this.perfDate = value; }
        }
    }
}
