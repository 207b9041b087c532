/*
 * A wrapper carrying a list of scheduled transaction records, based on BaseEntity rather than on
 * TotalRecords like the other list types.
 */
using System.Collections.Generic;
using BrasaRex.Services;

namespace BrasaRex.DTO
{
    public class SchedulerReminderBusinessList: BaseEntity
    {
        List<SchedulerReminderBusinessEntity> _schedulers;

        public SchedulerReminderBusinessList() : base()
        {
            // The constructor creates the list, so SchedulerReminder starts empty rather than
            // null.
            _schedulers = new List<SchedulerReminderBusinessEntity>();
        }

        public List<SchedulerReminderBusinessEntity> SchedulerReminder
        {
            get { return _schedulers; }
            set { _schedulers = value; }
        }
    }
}
