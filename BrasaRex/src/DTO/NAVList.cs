/*
 * Wraps a list of NAVEntity records with the record total inherited from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class NAVList:TotalRecords
    {
        private List<NAVEntity> _nav;

        public NAVList()
        {
            // Starting with an empty list lets callers add at once; the setter can still replace
            // it with null.
            this._nav = new List<NAVEntity>();
        }

        public List<NAVEntity> Nav
        {
            set { _nav  =value; }
            get { return _nav; }
        }
    }
}
