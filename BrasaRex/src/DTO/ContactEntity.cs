/*
 * A contact record with its sub-contacts, ID, group type, names in two variants and a logo path.
 * The name properties just wrap backing fields, and ContactName checks the current language each
 * time it is read.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
    public class ContactEntity : BaseEntity
    {
        private List<SubContactEntity> _subContact;
        public List<SubContactEntity> SubContact
        {
            get
            {
                return _subContact;
            }
            set
            {
                _subContact = value;
            }
        }
        public int ContactID { get; set; }
        public int GroupType { get; set; }

        private string _contactNameTH;
        public string ContactNameTH
        {
            get
            {
                return _contactNameTH;
            }
            set
            {
                _contactNameTH = value;
            }
        }
        private string _contactNameEN;
        public string ContactNameEN
        {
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
        /// Read-only: gives the TH name only when PrinoMex.Current.Language is exactly "th"; any
        /// other value, a different letter case included, gives the EN name.
        /// </summary>
        public string ContactName
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return _contactNameTH;
                }
                else
                {
                    return _contactNameEN;
                }
            }
        }
        public string LogoPath { get; set; }

        /// <summary>
        /// Returns the same list reference that SubContact holds, not a copy.
        /// </summary>
        public List<SubContactEntity> GetSubContact()
        {
            return SubContact;
        }
    }
}
