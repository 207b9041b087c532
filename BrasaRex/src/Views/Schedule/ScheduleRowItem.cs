/*
 * Holds one schedule row as text values, two Boolean flags and a reference to an
 * RSPMutualFundEntity, with no logic of its own.
 */
using System;

namespace BrasaRex.Views.Schedule
{
    public class ScheduleRowItem
    {
        public String FundCode { get; set; }
        public String FundName { get; set; }
        /// <summary>
        /// Amount is held as text, so nothing here checks or formats it as a number.
        /// </summary>
        public String Amount { get; set; }
        public String ScheduleDisplay { get; set; }
        public String AccountNo { get; set; }
        public String Datesuffix { get; set; }
        public String Unit { get; set; }
        public Boolean fund_code { get; set; }
        public Boolean fund_name { get; set; }
        public DTO.RSPMutualFund.RSPMutualFundEntity Entity { get; set; }
    }
}
