/*
 * Plain data holders for one entry in a loan application's status list. ActionModel pairs an
 * action's text, time and status string with an APPLY_STATUS value and a CurrentStatus that
 * records the step and apply status.
 */
using System;

namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    public class ActionModel
    {
        public APPLY_STATUS ActionImageStatus { get; set; }

        public CurrentStatus Status { get; set; }

        public string Action
        {
            get; set;
        }

        /// <summary>
        /// Nullable, so an action may have no time recorded.
        /// </summary>
        public DateTime? ActionTime
        {
            get; set; 
        }

        public string ActionCurrentStatus { set; get; }
    }

    public class CurrentStatus
    {
        public APPLY_STEP CurrentStep;
        public APPLY_STATUS CurrentApplyStatus;

        public CurrentStatus()
        {

        }
    }
}
