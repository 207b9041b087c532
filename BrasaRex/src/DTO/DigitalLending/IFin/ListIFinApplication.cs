/*
 * Wraps a list of IFinApplicationEntity rows with a flag that defaults to 1.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending.IFin
{
    public class ListIFinApplication : BaseEntity
    {
        private List<IFinApplicationEntity> _listApplication = null;
        public int flag { get; set; } = 1;


        public ListIFinApplication()
        {
            // The field initializer sets null, so this constructor is what makes the list
            // non-null. A null later assigned through the setter is kept.
            _listApplication = new List<IFinApplicationEntity>();
        }

        public List<IFinApplicationEntity> ListApplication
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
    }
}
