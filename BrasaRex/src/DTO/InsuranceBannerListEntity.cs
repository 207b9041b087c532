/*
 * Wraps a list of insurance banners with a count field. The list starts empty rather than null,
 * and count is a separate value that is never taken from the list.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class InsuranceBannerListEntity : BaseEntity
    {
        public int count { get; set; }

        private List<InsuranceBannerEntity> _insuranceBannerList;
        public InsuranceBannerListEntity()
        {
            _insuranceBannerList = new List<InsuranceBannerEntity>();
        }
        public List<InsuranceBannerEntity> InsuranceBannerList
        {
            get { return this._insuranceBannerList; }
            set { this._insuranceBannerList = value; }
        }
    }
}
