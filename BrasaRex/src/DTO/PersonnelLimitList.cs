/*
 * Wraps PersonnelLimitEntity records with the inherited record total; the list starts empty in the
 * constructor, but the setter may replace it with null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PersonnelLimitList : TotalRecords
    {
        public PersonnelLimitList()
        {
            this._personnel = new List<PersonnelLimitEntity>();
        }

        private List<PersonnelLimitEntity> _personnel;

        public List<PersonnelLimitEntity> Personnel
        {
            set { _personnel = value; }
            get { return _personnel; }
        }
    }
}
