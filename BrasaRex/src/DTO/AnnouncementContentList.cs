/*
 * Serializable wrapper around a list of AnnouncementContentEntity. The constructor starts the list
 * empty, so it is null only if a caller assigns null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    [System.Serializable]
    public class AnnouncementContentList : BaseEntity
    {
        private List<AnnouncementContentEntity> _announcementContent;
        public AnnouncementContentList()
        {
            _announcementContent = new List<AnnouncementContentEntity>();
        }
        public List<AnnouncementContentEntity> AnnouncementContent
        {
            get { return _announcementContent; }
            set
            {
                // Replaces the whole list reference; the previous list is not merged with the new
                // one.
                _announcementContent = value;
            }
        }
    }
}
