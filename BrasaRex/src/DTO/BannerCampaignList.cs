/*
 * Holds a list of BannerCampaignEntity, either left null by the empty constructor or taken from
 * the caller.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class BannerCampaignList:TotalRecords
    {
        public List<BannerCampaignEntity> BannerCampaigns { get; set; }
        public BannerCampaignList() { }
        /// <summary>
        /// Stores the caller's list reference, so later changes to that list are seen here.
        /// </summary>
        public BannerCampaignList(List<BannerCampaignEntity> bannerCampaignEntities)
        {
            BannerCampaigns = bannerCampaignEntities;
        }
    }
}
