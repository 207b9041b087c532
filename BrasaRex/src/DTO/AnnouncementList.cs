/*
 * Holds a list of AnnouncementEntity; Announcements stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class AnnouncementList : TotalRecords
    {
        public List<AnnouncementEntity> Announcements { get; set; }
    }
}
