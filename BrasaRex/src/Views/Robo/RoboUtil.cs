/*
 * Static helpers that move from a page to robo-advisor screens. Each one shows a waiting sign,
 * awaits a connection request, then on the main thread either shows an error dialog or swaps in a
 * new page built from the response. The subscription path first tags the fund list with a case and
 * maps it into an AccountEntity, which is passed along with the list. The returned bool reports
 * only whether the awaited request threw, not whether the dialog or navigation succeeded.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Essentials;
using BrasaRex.Services;
using BrasaRex.Utils;
using Plugin.Permissions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Systems;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
	public class RoboUtil
	{
        public RoboUtil()
        {
        }

        public static async  Task<bool> GoToSmartAdvisorPage(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                var response = await PrinoMex.Current.Connection.GetCustomerData();
                // The lambda is queued rather than awaited, so the waiting sign below may be
                // removed before the dialog or navigation runs, and exceptions thrown inside the
                // lambda never reach this method's catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveCurrentPage(page, new SMAGraphRecommed(response));
                    }
                });
                FullWaitingSign.RemoveWaitingSign(page);
            }
            catch (Exception e)
            {
                FullWaitingSign.RemoveWaitingSign(page);
                // False comes only from showing the sign or from the awaited request throwing.
                return false;
            }
            // This returns false when an exception is caught above and true otherwise.
            return true;
        }

        public static async Task<bool> GoToRoboInvestingSubscriptionPage(ContentPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                var _fundList = await PrinoMex.Current.Connection.GetRecommendSubscription();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Exceptions from the dialog, mapping or navigation are caught here, because
                    // the outer catch does not see queued work.
                    try {
                        if (_fundList.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, _fundList);
                        }
                        else
                        {
                            // Case1 is chosen when sumMinSub is present and Case2 when it is null;
                            // the mapping below reads invesSelect, so it must be set first.
                            if(_fundList.sumMinSub != null)
                            {
                                _fundList.invesSelect = InvestingSelect.Case1;
                            }
                            else
                            {
                                _fundList.invesSelect = InvestingSelect.Case2;
                            }
                            AccountEntity accountItem = MappingMFEntityToAccountEntity(_fundList);
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new RoboInvestingSubscriptionPage(accountItem, _fundList),1);
                        }
                    }
                    catch (Exception e)
                    {
                        // On failure here the sign is removed, but no error dialog is shown.
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                    
                });
                FullWaitingSign.RemoveWaitingSign(page);
            }
            catch (Exception e)
            {
                FullWaitingSign.RemoveWaitingSign(page);
                return false;
            }
            return true;
        }
        /// <summary>
        /// With Case1, both balances take sumMinSub and isShowDisplayLeft is true; with any other
        /// case, both balances are null and the flag is false. The nickname uses the same resource
        /// in both cases.
        /// </summary>
        public static AccountEntity MappingMFEntityToAccountEntity(RoboFundList _fundList)
        {
            AccountEntity entity = new AccountEntity();
            try
        {
            entity.AvailBal = (_fundList.invesSelect == InvestingSelect.Case1) ? _fundList.sumMinSub : null;
            entity.AccNo = "";
            entity.LedgerBal = (_fundList.invesSelect == InvestingSelect.Case1) ? _fundList.sumMinSub : null;
            entity.AccType = AccountType.MutualFund;
            entity.AccNickName = (_fundList.invesSelect == InvestingSelect.Case1) ? RoboResources.Robo_Sub_Fund_Detail : RoboResources.Robo_Sub_Fund_Detail;
            entity.ErrorCode = "0000";
            entity.ErrorMessage = "Success";
            entity.isShowDisplayLeft = _fundList.invesSelect == InvestingSelect.Case1;
                entity.DisplayDetailRobo = RoboResources.Robo_Fund_Detail_Account;
        }
        catch (Exception e)
        {

        }
        // If an assignment throws, the fields after it keep their defaults, and the partly filled
        // entity is still returned.
        return entity;
	}
    }
}
