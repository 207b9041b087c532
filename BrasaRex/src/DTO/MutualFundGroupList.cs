/*
 * Wraps a list of fund groups in a TotalRecords type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;



namespace BrasaRex.DTO

{
    public class MutualFundGroupList : TotalRecords
    {
        private List<MutualFundGroupEntity> _fundGroupInfo;
        /// <summary>
        /// The constructor creates an empty list, so FundGroupInfo reads as empty rather than null
        /// until the setter replaces it.
        /// </summary>
        public MutualFundGroupList()
        {
            _fundGroupInfo = new List<MutualFundGroupEntity>();
        }
        public List<MutualFundGroupEntity> FundGroupInfo
        {
            get { return _fundGroupInfo; }
            set { _fundGroupInfo = value; }
        }


    }
}
