/*
 * Display model for one activity row, with no JSON mapping and wrapped by ListActivityItem; its
 * Color field ties it to Xamarin.Forms.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BrasaRex.DTO.Prime
{
    public class ActivityItem
    {
        public int PrivilegeId { get; set; }

        public string PrivilegeCode { get; set; }

        public string IconImgPath { get; set; }

        public string PrivilegeName { get; set; }

        public string SpeakerName { get; set; }

        public string SeminarDateTime { get; set; }

        public string SeminarLocation { get; set; }

        /// <summary>
        /// Nullable like the JSON status; SeminarStatusText and ColorStatusText hold the label and
        /// colour shown for it.
        /// </summary>
        public SeminarStatus? SeminarStatus { get; set; }
        public string SeminarStatusText { get; set; }

        public Color ColorStatusText { get; set; }
    }

    public class ListActivityItem
    {
        public ListActivityItem()
        {
            this.ActivityItems = new ObservableCollection<ActivityItem>();
        }

        public ObservableCollection<ActivityItem> ActivityItems { get; set; }
    }
}
