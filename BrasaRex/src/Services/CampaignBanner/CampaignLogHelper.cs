/*
 * Sends one campaign banner log entry to the server through the shared connection, skipping it in
 * "sim" mode and swallowing every failure.
 */
namespace BrasaRex.Services.CampaignBanner
{
    using System;
    using System.Threading.Tasks;
    using BrasaRex.DTO;
    using BrasaRex.SAL;
    public static class CampaignLogHelper
    {
        public static async Task AddLogBannerCampaignBannerCRM(int? actionType, int? campaignPage, int? callActionType, string callActionDetail, string buttonName, BannerCampaignList campaignList, string custMd5)
        {
            try
            {
                // In "sim" mode nothing is sent and the task completes at once.
                if (PrinoMex.Current.Mode == "sim")
                {
                    return;
                }
                // Any exception raised in this block, cancellation included, is caught below, so
                // awaiting this method never fails.
                await PrinoMex.Current.Connection.CRM_AddLogCampaignBanner(actionType, campaignPage, callActionType, callActionDetail, buttonName, campaignList, custMd5);
            }
            catch (OperationCanceledException)
            {
                //Cancel request
            }
            catch (Exception)
            {
                //connect server fail
            }
        }

    }
}
