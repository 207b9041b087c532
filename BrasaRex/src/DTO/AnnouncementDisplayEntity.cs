/*
 * Holds one display period of an announcement: an ID, an announcement ID, nullable begin and end
 * times and a state. Nothing checks that Begin comes before End, and a missing bound stays null.
 */
using System;

namespace BrasaRex.DTO
{
    public class AnnouncementDisplayEntity : BaseEntity
    {
        private int _announceDisplayID;
        private int _announceID;
        private DateTime? _announceDisplayBegin;
        private DateTime? _announceDisplayEnd;
        /// <summary>
        /// Non-nullable here, so a new entity reports the enum's zero value until it is set.
        /// </summary>
        private AnnouncementState _announceState;
        public int AnnounceDisplayID
        {
            get { return _announceDisplayID; }
            set
            {
                _announceDisplayID = value;
            }
        }
        public int AnnounceID
        {
            get { return _announceID; }
            set
            {
                _announceID = value;
            }
        }
        /// <summary>
        /// Begin and End are stored independently; either may be null and neither is compared with
        /// the other.
        /// </summary>
        public DateTime? AnnounceDisplayBegin
        {
            get { return _announceDisplayBegin; }
            set
            {
                _announceDisplayBegin = value;
            }
        }
        public DateTime? AnnounceDisplayEnd
        {
            get { return _announceDisplayEnd; }
            set
            {
                _announceDisplayEnd = value;
            }
        }
        public AnnouncementState AnnounceState
        {
            get { return _announceState; }
            set
            {
                _announceState = value;
            }
        }
    }
}
