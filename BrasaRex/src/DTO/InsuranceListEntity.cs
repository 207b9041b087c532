/*
 * Wraps a list of insurance policies with a separate count. The constructor sets an empty list, so
 * the list is non-null until something assigns null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class InsuranceListEntity : BaseEntity
    {
        public int count { get; set; }

        private List<InsuranceEntity> _insuranceList;
        public InsuranceListEntity()
        {
            _insuranceList = new List<InsuranceEntity>();
        }
        public List<InsuranceEntity> InsuranceList
        {
            get { return this._insuranceList; }
            set { this._insuranceList = value; }
        }
    }
}
