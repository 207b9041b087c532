/*
 * Picks up deferred deep-link data from clipboard text or from a server check, and stores the
 * transaction id, target page code and a deferred flag on the shared PrinoMex.Current state. Both
 * check methods return at once, and their work runs later on the main thread, so callers cannot
 * await the outcome. The code then routes by page code and by whether
 * PrinoMex.Current.IsReturning() is true. Some codes navigate straight away, and others are left
 * set on the shared state. ClearDeepLinkData resets all three shared fields together.
 */
using BrasaRex.SAL;
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.Views.Menu;
using System.Linq;
using BrasaRex.Controls;
using System;
using Xamarin.Essentials;
using BrasaRex.Views.Content;
using BrasaRex.DTO;

namespace BrasaRex.Views.Login
{
    public class DeferredDeeplink
    {
        public enum DeeplinkStatus
        {
            OpenDeeplink = 1,
            Apply = 11,
            OpenAccount = 12,
            ApplyDebit = 21,
            OpenDebit = 22,
            ApplyIFin = 31,
            ApplyIFinSuccess = 32,
        }

        // Check dữ liệu hẹn lát sẽ vào trong clipboard khi mở app
        public static void CheckDeferredDeeplink()
        {
            // The clipboard text must be exactly "kmapage=<page>&tracking_id=<id>"; for example,
            // "kmapage=36&tracking_id=9" yields page "36" and id "9".
            string[] pattern = new string[2] { "kmapage", "tracking_id" };
            Device.BeginInvokeOnMainThread(async () =>
            {
                string text = await Clipboard.GetTextAsync();
                if (!ExtentionStaticClass.IsNullOrEmpty(text))
                {
                    var split = text.Split(new char[1] { '&' });
                    // Text with no '&' or with more than one '&' is ignored, and the clipboard is
                    // left untouched.
                    if (split.Count() == 2)
                    {
                        // Only the segment after the first '=' is used, so "kmapage=a=b" yields
                        // page "a".
                        var kmapagedata = split[0].Split(new char[1] { '=' });
                        var trackingiddata = split[1].Split(new char[1] { '=' });
                        // If the pair has no '=', tranID is null, but the key check below then
                        // rejects the text anyway.
                        var tranID = trackingiddata.Length > 1 ? trackingiddata[1] : null;

                        if (kmapagedata.Length > 1 && trackingiddata.Length > 1 && kmapagedata[0] == pattern[0] && trackingiddata[0] == pattern[1])
                        {
                            // The server is told the link was opened, and local state is stored
                            // only if the response is non-null with Result true.
                            var deeplinkUpdateStatus = await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaign(tranID, DeeplinkStatus.OpenDeeplink);
                            if (deeplinkUpdateStatus != null && deeplinkUpdateStatus.Result)
                            {
                                PrinoMex.Current.DeepLinkTranID = tranID;
                                PrinoMex.Current.GoToMenuAfterLogin = kmapagedata[1];
                                PrinoMex.Current.IsDeferredDeepLink = true;

                                // For a returning user, code "34" clears everything at once; any
                                // other code stays set on PrinoMex.Current.
                                if (PrinoMex.Current.IsReturning())
                                {
                                    // Cuối cùng về đúng trang detail trả lời ngay thì clear hết
                                    if (PrinoMex.Current.GoToMenuAfterLogin == "34")
                                    {
                                        ClearDeepLinkData();
                                    }
                                }
                                else
                                {
                                    // "36" is rewritten to "34", so both codes open
                                    // ContentDetailPage.
                                    if (PrinoMex.Current.GoToMenuAfterLogin == "36")
                                    {
                                        PrinoMex.Current.GoToMenuAfterLogin = "34";
                                    }

                                    if (PrinoMex.Current.GoToMenuAfterLogin == "34")
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new ContentDetailPage());
                                    }
                                }
                            }

                            // The clipboard is emptied whenever both keys match, even if the
                            // server update failed, so a later call finds nothing to process.
                            await Clipboard.SetTextAsync("");
                        }
                    }
                }
            });
        }

        public static void CheckDeeplinkNewVersion()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The whole server check is skipped unless isCircuitBreaker returns true for "61".
                if (PrinoMex.Current.isCircuitBreaker("61", NavigationUtils.GetCurrentPage(), true, "MENU"))
                {
                    var deeplinkJson = await PrinoMex.Current.Connection.CheckDeeplink();
                    // A null response or an error response leaves the shared state unchanged.
                    if (deeplinkJson != null && !deeplinkJson.IsError())
                    {
                        if (deeplinkJson.Result)
                        {
                            PrinoMex.Current.DeepLinkTranID = deeplinkJson.TransId.ToString();
                            PrinoMex.Current.GoToMenuAfterLogin = deeplinkJson.SyrorelPage;
                            PrinoMex.Current.IsDeferredDeepLink = true;

                            // Codes "41" and "48" are handed to DoSyrorelAction and skip the
                            // returning and new-user routing, with the stored state left set.
                            if (PrinoMex.Current.GoToMenuAfterLogin == "41" || PrinoMex.Current.GoToMenuAfterLogin == "48")
                            {
                                await ContentUtils.DoSyrorelAction(NavigationUtils.GetCurrentPage(), PrinoMex.Current.GoToMenuAfterLogin);
                                return;
                            }
                            else if (PrinoMex.Current.IsReturning())
                            {
                                // Cuối cùng về đúng trang detail trả lời ngay thì clear hết
                                if (PrinoMex.Current.GoToMenuAfterLogin == "34")
                                {
                                    ClearDeepLinkData();
                                }

                                // On iOS with a logged-in connection, the menu runs immediately
                                // and only GoToMenuAfterLogin is cleared, so the flag and
                                // transaction id remain.
                                if (PrinoMex.Current.GoToMenuAfterLogin != null && Device.RuntimePlatform == Device.iOS && PrinoMex.Current.Connection.LoggedIn)
                                {
                                    MenuUtils.ExecuteMenu(NavigationUtils.GetCurrentPage(), PrinoMex.Current.GoToMenuAfterLogin);
                                    PrinoMex.Current.GoToMenuAfterLogin = null;
                                }
                            }
                            else
                            {
                                if (PrinoMex.Current.GoToMenuAfterLogin == "36")
                                {
                                    PrinoMex.Current.GoToMenuAfterLogin = "34";
                                }

                                // Codes other than "34", "36" and "53" cause no navigation here
                                // and remain stored.
                                if (PrinoMex.Current.GoToMenuAfterLogin == "34")
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new ContentDetailPage());
                                }
                                else if (PrinoMex.Current.GoToMenuAfterLogin == "53") // JadHaiDRegisterNewCustomer
                                {
                                    Views.OpenAccOnline.New.JHWUtils.GoToJadHaiDRegisterNewCustomer();
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// This is called when routing ends on code "34" for a returning user.
        /// </summary>
        public static void ClearDeepLinkData()
        {
            PrinoMex.Current.IsDeferredDeepLink = false;
            PrinoMex.Current.DeepLinkTranID = null;
            PrinoMex.Current.GoToMenuAfterLogin = null;
        }
    }
}
