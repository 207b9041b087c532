/*
 * Handles the exit and subscribe buttons on the smart advisor page. The exit tap posts an
 * analytics event and asks for confirmation. If confirmed, it logs a logout activity in the
 * background and then returns to the overview page on the main thread. The subscribe tap posts an
 * event, then fetches the recommended subscription and logs an access activity in the background.
 * On the main thread it chooses the next page from the unit holder count and the fetched result. A
 * full-screen waiting sign covers the background work in both paths.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;

namespace BrasaRex.Views.Robo
{
    public partial class SMAGraphRecommed : ContentPage
    {
        #region External Method
        /// <summary>
        /// As an async void event handler, it swallows any failure from the event post or the alert
        /// in the outer catch, so a failed tap simply does nothing.
        /// </summary>
        private async void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorBackToMain", "Y");
                bool answer = await DisplayAlert("", BrasaRex.Resources.RoboResources.Roobo_Smart_Advisor_Exit, BrasaRex.Resources.RoboResources.Robo_OK, BrasaRex.Resources.RoboResources.Robo_Cancel);
                // Only a confirmed answer continues; cancelling leaves the page unchanged.
                if (answer == true)
                {
                    // The task is discarded, so the handler returns before logging finishes, and
                    // failures inside the task are not observed here.
                    _ = Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.LOGOUT, PageCode.DASHBOARD);

                        FullWaitingSign.RemoveWaitingSign(this);

                        try
                        {
                            // Navigation touches the UI, so it is sent back to the main thread
                            // after the background log call.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                NavigationUtils.GoToOverviewPage();

                            });
                        }
                        catch (Exception)
                        {
                            FullWaitingSign.RemoveWaitingSign(this);

                        }
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns at once after starting background work; every result reaches the UI through the
        /// main-thread callback.
        /// </summary>
        private void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            // แนะนำการลงทุน
            _ = Task.Run(async () =>
            {
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorStartInvestment", "Y");
                try
                {
                    RoboFundList _fundList = new RoboFundList();
                    FullWaitingSign.ShowWaitingSign(this);

                    // The fund list is fetched before the unit holder check, so it is fetched even
                    // when the user is routed to add a unit holder.
                    _fundList = await PrinoMex.Current.Connection.GetRecommendSubscription();
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.RECOMMEND_INVESTMENT);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // _robo is a field of this partial class. A count of zero or less routes
                        // to adding a unit holder before any investment page; for example, a count
                        // of 0 opens RoboAddUnitHolderPage.
                        if (_robo.UnitHolderList.Count <= default(int))
                        {
                            await NavigationUtils.PushPageWithTabBar(this, new RoboAddUnitHolderPage(_roboCust, true));
                        }
                        else
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            // error from service
                            if (_fundList.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, _fundList);
                            }
                            else if (_fundList.HasTrnRecSub)
                            {
                                //ผู้ใช้เคยซื้อ เอาค่าที่ใส่ไว้รอบที่แล้วเข้าเบจเดิม
                                _fundList.invesSelect = _fundList.sumMinSub.HasValue ? InvestingSelect.PERSISTED : InvestingSelect.GUARANTEE;
                                // Converts the fund list into the account shape that the
                                // subscription page takes alongside the list itself.
                                AccountEntity _acct = RoboUtil.MappingMFEntityToAccountEntity(_fundList);
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestingSubscriptionPage(_acct, _fundList));
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestingSelectPage(_fundList));
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception ex)
                {

                    // Any failure in the fetch or logging only clears the sign, and no error is
                    // shown to the user.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
        #endregion

    }
}
