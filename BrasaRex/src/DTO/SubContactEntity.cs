/*
 * Contact record that can point to a parent through ParentContactID, with Thai and English names
 * and descriptions, web, social, phone and logo strings, and audit fields. Properties are plain
 * wrappers over private fields. The one derived value, ContactName, chooses a language on each
 * read from BrasaRex.SAL.PrinoMex.Current.Language, and GetContactName, GetTelNO and GetLogoPath
 * simply return ContactName, TelNO and LogoPath.
 */
using System;
namespace BrasaRex.DTO {

    public class SubContactEntity : BaseEntity {
        #region variable
        /// <summary>
        /// Both IDs are ints, so a contact with no parent reads ParentContactID as 0.
        /// </summary>
        private int _contactID, _parentContactID;

        private Int32 _contactType;
        private Int32 _groupType;
        private string _contactNameTH;
        private string _contactNameEN;
        private string _contactDescTH;
        private string _contactDescEN;
        private string _email, _twitter, _faceBook, _webSite, _telNO, _logoPath;
        private string _createBy;
        /// <summary>
        /// CreateDate and UpdateDate are not nullable and read as DateTime.MinValue until set.
        /// </summary>
        private DateTime _createDate;
        private string _updateBy;
        private DateTime _updateDate;
        #endregion

        #region Property
        public int ContactID { get { return _contactID; } set { _contactID = value; } }
        public int ParentContactID { get { return _parentContactID; } set { _parentContactID = value; } }
        public Int32 ContactType {
            get { return _contactType; }
            set { _contactType = value; }
        }
        public Int32 GroupType {
            get { return _groupType; }
            set { _groupType = value; }
        }
        public string ContactNameTH {
            get
            {
                return _contactNameTH;
            }
            set
            {
                _contactNameTH = value;
            }
        }

        public string ContactNameEN {
            get
            {
                return _contactNameEN;
            }

            set
            {
                _contactNameEN = value;
            }
        }

        /// <summary>
        /// Read-only and evaluated on every read: only a Language value equal to "th" returns the
        /// Thai name, and any other value, such as "en", "TH" or null, returns the English name.
        /// The same object can therefore give different names if the current language changes
        /// between reads.
        /// </summary>
        public string ContactName {
            get
            {
                if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                {
                    return _contactNameTH;
                }
                return _contactNameEN;
            }
        }
        /// <summary>
        /// Exposes the Thai description under the name ContactDestTH, while the English one is
        /// ContactDescEN; callers and bindings must use these names as written.
        /// </summary>
        public string ContactDestTH {
            get
            {
                return _contactDescTH;
            }
            set
            {
                _contactDescTH = value;
            }
        }

        public string ContactDescEN {
            get
            {
                return _contactDescEN;
            }

            set
            {
                _contactDescEN = value;
            }
        }
        public string Email {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }
        public string Twitter {
            get
            {
                return _twitter;
            }
            set
            {
                _twitter = value;
            }
        }
        public string FaceBook {
            get
            {
                return _faceBook;
            }
            set
            {
                _faceBook = value;
            }
        }
        public string WebSite {
            get
            {
                return _webSite;
            }
            set
            {
                _webSite = value;
            }
        }
        public string TelNO {
            get
            {
                return _telNO;
            }
            set
            {
                _telNO = value;
            }
        }
        public string LogoPath {
            get
            {
                return _logoPath;
            }
            set
            {
                _logoPath = value;
            }
        }
        public string CreateBy {
            get
            {
                return _createBy;
            }
            set
            {
                _createBy = value;
            }
        }
        public DateTime CreateDate {
            get
            {
                return _createDate;
            }
            set
            {
                _createDate = value;
            }
        }
        public string UpdateBy {
            get
            {
                return _updateBy;
            }
            set
            {
                _updateBy = value;
            }
        }
        public DateTime UpdateDate {
            get
            {
                return _updateDate;
            }
            set
            {
                _updateDate = value;
            }
        }
        #endregion
        /// <summary>
        /// Returns ContactName, so it follows the same rule: the Thai name only when the current
        /// Language is "th", otherwise the English one.
        /// </summary>
        public string GetContactName()
        {
            return this.ContactName;
        }
        public string GetTelNO()
        {
            return this.TelNO;
        }
        public string GetLogoPath()
        {
            return this.LogoPath;
        }
    }
}
