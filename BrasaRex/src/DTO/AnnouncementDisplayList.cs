/*
 * Serializable wrapper around a list of AnnouncementDisplayEntity. The constructor starts the list
 * empty, so reading AnnouncementDisplayInfo returns an empty list rather than null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    [System.Serializable]
    public class AnnouncementDisplayList : BaseEntity
    {
        private List<AnnouncementDisplayEntity> _announcementDisplay;
        public AnnouncementDisplayList()
        {
            _announcementDisplay = new List<AnnouncementDisplayEntity>();
        }
        public List<AnnouncementDisplayEntity> AnnouncementDisplayInfo
        {
            get { return _announcementDisplay; }
            set
            {
                _announcementDisplay = value;
            }
        }
    }
}
