/*
 * Wraps a list of PersonalEntity records with the inherited record total; the constructor starts
 * the list empty, and the setter can replace it with null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PersonalList : TotalRecords
    {
        public PersonalList()
        {
            this._personal = new List<PersonalEntity>();
        }

        private List<PersonalEntity> _personal;

        public List<PersonalEntity> Personal
        {
            set { _personal = value; }
            get { return _personal; }
        }
    }
}
