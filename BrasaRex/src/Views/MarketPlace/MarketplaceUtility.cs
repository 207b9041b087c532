/*
 * Helpers for entering the marketplace from a deep link. One records a marker on the shared
 * PrinoMex state. Another asks for location permission, loads banners and the marketplace terms
 * status in parallel, then opens either the terms page or the marketplace list. A debug logger
 * that does nothing in production builds writes timestamped lines through a platform file service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MarketPlace;
using BrasaRex.Views.TermandConditions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BrasaRex.Views.MarketPlace
{
    public class MarketplaceUtility
    {
        /// <summary>
        /// Only records the marker; it opens no page itself.
        /// </summary>
        public static void ProcessMKPDeeplink()
        {
            PrinoMex.Current.GoToMenuAfterLogin = "mkp_deeplink";
        }

        /// <summary>
        /// The permission prompt finishes before the waiting sign appears. Both server calls then
        /// run at once, and the sign is removed after both complete. Nothing is shown if the banner
        /// call errors or returns a false result.
        /// </summary>
        public static async Task DeepLinkGoToMKPPage()
        {
            String url = "";

            //Check Location Permission
            await CheckLocationPermission();

            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());

            var taskBanner = PrinoMex.Current.Connection.ListBanner("1", "1", "1", "1", "1", "0");
            var taskTerm = PrinoMex.Current.Connection.CheckTermAndCondMKP(SyrorelIdentity.Current.CustIdMd5);

            await Task.WhenAll(taskBanner, taskTerm);

            FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());
            if (!taskBanner.Result.IsError())
            {
                if (taskBanner.Result.Result)
                {
                    // set order both
                    var list = taskBanner.Result.Banners.OrderBy(x => x.SortOrder).ThenByDescending(x => x.PublishDate).ToList();
                    // Banners are sorted by SortOrder, with later PublishDate first when SortOrder
                    // ties. Each pass overwrites url, so it ends as the last sorted banner's link
                    // in the current language, null if that link is missing. It stays empty for a
                    // language other than en or th.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (PrinoMex.Current.Language == "en")
                        {
                            url = list[i].LinkToPageEN != null ? list[i].LinkToPageEN as string : null;
                        }
                        if (PrinoMex.Current.Language == "th")
                        {
                            url = list[i].LinkToPageTH != null ? list[i].LinkToPageTH as string : null;
                        }
                    }

                    // The terms page opens only when the terms check both reports an error and
                    // returns a false result; any other outcome goes straight to the list page.
                    if (taskTerm.Result.IsError() && !taskTerm.Result.Result)
                    {
                        // go term mkp
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The chosen banner url goes to the callback, presumably for use after
                            // the terms are accepted. The page opens in close mode.
                            var pageTermsAndCondition = new TermandConditionsPage(
                                SubTypeTermandConditions.MKP,
                                 callback: new MKPTermCallback(null, url, false),
                                 navimode: TermandConditionsPage.NavigationBarMode.Close
                            );
                            await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), pageTermsAndCondition);
                        });
                    }
                    else
                    {
                        // go mkp page 
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var mkpPage = new MKPViewAllPage(null, null);
                            await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), mkpPage);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Prompts only when location is not already granted. The answer is read but does not stop
        /// the caller, so deep-link navigation continues either way.
        /// </summary>
        public static async Task CheckLocationPermission()
        {
            var statusLocation = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            if (statusLocation != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });

                if (results.ContainsKey(Permission.Location))
                {
                    var status = results[Permission.Location];
                }
            }
        }

        /// <summary>
        /// Does nothing in production builds. Lines are prefixed with a local timestamp of day,
        /// full month name and year, then 24-hour time with milliseconds. Any exception from
        /// resolving or writing through the file service is swallowed, so logging never interrupts
        /// the caller.
        /// </summary>
        public static void WriteLogForDebugIos(string message)
        {
            if (PrinoMex.IsProductionBuild)
            {
                return;
            }

            message = DateTime.Now.ToString("dd-MMMM-yyyy HH:mm:ss.fff") + " => " + message;

            try
            {
                DependencyService.Get<IFileService>().WriteLog(message);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
