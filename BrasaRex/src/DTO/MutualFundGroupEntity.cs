/*
 * Describes one fund group of an asset company with English and Thai names, an optional sort order
 * and active status, and three places for its funds (mutualFundList, custList and FundInfo), none
 * created here, so each is null until assigned.
 */
using Newtonsoft.Json;
namespace BrasaRex.DTO
{
    public class MutualFundGroupEntity : BaseEntity
    {
        #region NewSetting
        public string AssetCompany { get; set; }
		public string FundGroupCode { get; set; }
		public string FundGroupNameEN { get; set; }
		public string FundGroupNameTH { get; set; }
		public string FundType { get; set; }
		public string FundTypeNameTH { get; set; }
		public string FundTypeNameEN { get; set; }
		public int? SortOrder { get; set; }
		public int? ActiveStatus { get; set; }
		public string UriImageSourece { get; set; }
		public MutualFundInfoList mutualFundList { get; set; }
        public MutualFundCutomerList custList { get; set; }

        #endregion

        public System.Collections.Generic.List<MutualFundInfoEntity> FundInfo { get; set; }
    }
}
