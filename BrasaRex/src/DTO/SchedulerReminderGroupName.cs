/*
 * An observable collection of scheduled records under one group name, so list views receive change
 * notifications.
 */
using System.Collections.ObjectModel;

namespace BrasaRex.DTO
{
    public class SchedulerReminderGroupName : ObservableCollection<SchedulerReminderBusinessEntity>
    {
        public string SchedulerGroupName { get; set; }
    }
}
