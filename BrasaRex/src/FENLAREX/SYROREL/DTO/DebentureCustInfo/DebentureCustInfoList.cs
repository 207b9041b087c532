/*
 * Collects debenture customer records in Applications alongside what TotalRecords supplies. The
 * list starts empty rather than null, but the setter can replace it with null.
 */
using System.Collections.Generic;

namespace FENLAREX.SYROREL.DTO.DebentureCustInfo
{
    public class DebentureCustInfoList : BrasaRex.DTO.TotalRecords
    {
        private List<DebentureCustInfoEntity> _applications;
        public DebentureCustInfoList() 
        {
            _applications = new List<DebentureCustInfoEntity>();
        }
        public List<DebentureCustInfoEntity> Applications
        {
            get { return this._applications; }
            set { this._applications = value; }
        }
    }
}
