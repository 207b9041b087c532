/*
 * Wraps a list of C4CApplicationEntity rows together with an int flag.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class ListC4CApplication : BaseEntity
    {
        private List<C4CApplicationEntity> _listApplication;
        public ListC4CApplication()
        {
            // The constructor starts the list empty, so it is non-null until a caller assigns null
            // through the setter.
            _listApplication = new List<C4CApplicationEntity>();
        }

        public List<C4CApplicationEntity> ListApplication
        {
            get
            {
                return _listApplication;
            }
            set
            {
                _listApplication = value;
            }
        }
        /// <summary>
        /// flag has no initializer, so it is 0 unless set.
        /// </summary>
        public int flag { get; set; }
    }
}
