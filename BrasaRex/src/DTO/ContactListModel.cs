/*
 * Wraps a list of ContactEntity items on top of TotalRecords.
 */
using System.Collections.Generic;
namespace BrasaRex.DTO
{
    public class ContactListModel:TotalRecords
    {

        private List<ContactEntity> _contactList;

        public List<ContactEntity> ContactList
        {
            get { return _contactList; }
            set { _contactList = value; }
        }

        public ContactListModel()
        {
            // Starting with an empty list lets callers add contacts without a null check;
            // assigning null through the setter undoes that.
            ContactList = new List<ContactEntity>();
        }
    }

}
