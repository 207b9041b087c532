/*
 * Keeps a list of CountryTAEntity items with TotalRecords; the constructor creates an empty list,
 * so Countrys is non-null until a caller assigns null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class CountryTAList : TotalRecords
    {
        string errorCode;
        string errorMessage;

        private List<CountryTAEntity> _country;

        public CountryTAList(){
            this._country = new List<CountryTAEntity>();
        }

        /// <summary>
        /// The getter returns the stored list itself, so changes a caller makes to it change this
        /// object's contents.
        /// </summary>
        public List<CountryTAEntity> Countrys
        {
            get { return this._country; }
            set { this._country = value; }
        }
    }
}
