/*
 * Holds one announcement as a set of get/set properties over private fields, with no validation or
 * logic. The text is kept in Thai and English pairs (header, button, message, skip text). The
 * entity also carries approval data and a nested AnnouncementDisplayList of display periods.
 * Setters store values as given, so callers must check ranges and nulls themselves.
 */
namespace BrasaRex.DTO
{
    public class AnnouncementContentEntity : BaseEntity
    {
        /// <summary>
        /// Each field backs exactly one public property below; nothing else in the class reads or
        /// writes them.
        /// </summary>
        private int _announceID;
        private string _announceCateRunningID;
        private int _announceType;
        private string _announceDescription;
        private string _announceHeaderTH;
        private string _announceButtonTH;
        private string _announceMessageTH;
        private string _announceHeaderEN;
        private string _announceButtonEN;
        private string _announceMessageEN;
        private string _announceIcon;
        private string _skipTextTH;
        private string _skipTextEN;
        private bool _isActive;
        /// <summary>
        /// Nullable, so null means no state has been assigned; AnnouncementDisplayEntity uses the
        /// same enum without the nullable wrapper.
        /// </summary>
        private AnnouncementState? _announceState;
        /// <summary>
        /// Both display limits are nullable ints; null means no value was set, and no range is
        /// enforced, so zero or negative numbers are stored as given.
        /// </summary>
        private int? _displayTimePerDay;
        private int? _displayTimePerUser;
        private string _approverID;
        private string _approverComment;
        private System.DateTime? _inputDate;
        private string _creatorID;
        /// <summary>
        /// Stays null until AnnounceDisplayPeriods is set, unlike AnnouncementDisplayList, whose
        /// own inner list starts empty.
        /// </summary>
        private AnnouncementDisplayList _announceDiplayList;

        public int AnnounceID
        {
            get { return _announceID; }
            set
            {
                _announceID = value;
            }
        }
        /// <summary>
        /// Stored as a string, while AnnounceID is an int; the two are separate values and neither
        /// is derived from the other.
        /// </summary>
        public string AnnounceCateRunningID
        {
            get { return _announceCateRunningID; }
            set
            {
                _announceCateRunningID = value;
            }
        }
        /// <summary>
        /// Plain int with no range check; any value is kept.
        /// </summary>
        public int AnnounceType
        {
            get
            {
                return _announceType;
            }

            set
            {
                _announceType = value;
            }
        }
        public string AnnounceDescription
        {
            get
            {
                return _announceDescription;
            }

            set
            {
                _announceDescription = value;
            }
        }
        /// <summary>
        /// Thai header; its English counterpart is AnnounceHeaderEN, and callers choose between the
        /// two because no language switch exists in this class.
        /// </summary>
        public string AnnounceHeaderTH
        {
            get
            {
                return _announceHeaderTH;
            }

            set
            {
                _announceHeaderTH = value;
            }
        }
        public string AnnounceButtonTH
        {
            get
            {
                return _announceButtonTH;
            }

            set
            {
                _announceButtonTH = value;
            }
        }
        public string AnnounceMessageTH
        {
            get
            {
                return _announceMessageTH;
            }

            set
            {
                _announceMessageTH = value;
            }
        }
        public string AnnounceHeaderEN
        {
            get
            {
                return _announceHeaderEN;
            }

            set
            {
                _announceHeaderEN = value;
            }
        }
        /// <summary>
        /// Stored flag only; nothing here filters inactive announcements.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }

            set
            {
                _isActive = value;
            }
        }
        public string AnnounceButtonEN
        {
            get
            {
                return _announceButtonEN;
            }

            set
            {
                _announceButtonEN = value;
            }
        }
        public string AnnounceMessageEN
        {
            get
            {
                return _announceMessageEN;
            }

            set
            {
                _announceMessageEN = value;
            }
        }
        public string AnnounceIcon
        {
            get
            {
                return _announceIcon;
            }

            set
            {
                _announceIcon = value;
            }
        }
        /// <summary>
        /// Thai skip text; the English version is kept separately in SkipTextEN.
        /// </summary>
        public string SkipTextTH
        {
            get
            {
                return _skipTextTH;
            }

            set
            {
                _skipTextTH = value;
            }
        }
        public string SkipTextEN
        {
            get
            {
                return _skipTextEN;
            }

            set
            {
                _skipTextEN = value;
            }
        }
        /// <summary>
        /// Reading it returns null when nothing has been assigned, so callers must check HasValue
        /// before using .Value.
        /// </summary>
        public AnnouncementState? AnnounceState
        {
            get
            {
                return _announceState;
            }

            set
            {
                _announceState = value;
            }
        }
        public int? DisplayTimePerDay
        {
            get
            {
                return _displayTimePerDay;
            }

            set
            {
                _displayTimePerDay = value;
            }
        }
        public int? DisplayTimePerUser
        {
            get
            {
                return _displayTimePerUser;
            }

            set
            {
                _displayTimePerUser = value;
            }
        }
        /// <summary>
        /// Approver ID and comment are free text with no link to AnnounceState; setting one does
        /// not change the state.
        /// </summary>
        public string ApproverID
        {
            get
            {
                return _approverID;
            }

            set
            {
                _approverID = value;
            }
        }

        public string ApproverComment
        {
            get
            {
                return _approverComment;
            }

            set
            {
                _approverComment = value;
            }
        }

        /// <summary>
        /// Nullable, so an entity built without a date reports null rather than DateTime.MinValue.
        /// </summary>
        public System.DateTime? InputDate
        {
            get
            {
                return _inputDate;
            }

            set
            {
                _inputDate = value;
            }
        }


        public string CreatorID
        {
            get
            {
                return _creatorID;
            }

            set
            {
                _creatorID = value;
            }
        }
        /// <summary>
        /// The property name differs from its backing field _announceDiplayList; both refer to the
        /// same AnnouncementDisplayList object.
        /// </summary>
        public AnnouncementDisplayList AnnounceDisplayPeriods
        {
            get { return _announceDiplayList; }
            set
            {
                _announceDiplayList = value;
            }
        }
    }
}
