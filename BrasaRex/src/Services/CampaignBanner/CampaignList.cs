namespace BrasaRex.Services.CampaignBanner
{
    /// <summary>
    /// Action type logged by ContentUtils.AdsClickedNew for a tapped campaign banner: the banner's
    /// own action type, 3 when it opens the campaign information (content detail) and 4 when it
    /// runs an in-app action.
    /// </summary>
    public enum CampaignList
    {
        CampaignInformationList = 3,
        CampaignShortMinList = 4
    }
}
