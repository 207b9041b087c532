/*
 * Turns taps on notifications, content items and campaign banners into navigation. AdsClicked and
 * AdsClickedNew read an item's action type and action code. For NDID or JHW items they may first
 * ask the server about a pending request, then either open a detail page or pass the action code
 * to DoSyrorelAction. DoSyrorelAction branches on that code. Some codes submit an application
 * request and route on the returned error code. The rest run a menu through MenuUtils.ExecuteMenu,
 * or, when the user is logged out, store the code in PrinoMex.Current.GoToMenuAfterLogin and start
 * sign-in on the top login page. Transaction IDs, product IDs and flow flags are written to
 * PrinoMex.Current and NDIDPDPAHelper before the next page is pushed.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.Login;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Popup;
using Newtonsoft.Json.Converters;
using System.Threading;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.NDID;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Share;
using BrasaRex.Views.NDIDExistingCasa;
using BrasaRex.Views.OpenAccOnline;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.EmailVerification;
using BrasaRex.Views.Content;
using BrasaRex.Services.CampaignBanner;

namespace BrasaRex.Services
{
    /// <summary>
    /// Has only static methods and no fields; the state it reads and writes lives on
    /// PrinoMex.Current, NDIDPDPAHelper, PushNotificationInfo and the model singletons.
    /// </summary>
    public class ContentUtils
    {
        #region Notification
        /// <summary>
        /// Returns actionDetail unchanged when it has text, and the localized unknown-detail string
        /// for null or empty input. For example, "Pay bill" gives "Pay bill", while "" gives
        /// NotificationDetail_Unknown.
        /// </summary>
        public static string GetActionButtonDisplayText(string actionDetail)
        {
            string displayText = "";
            if (!String.IsNullOrEmpty(actionDetail))
            {
                displayText = actionDetail;
            }
            else
            {
                displayText = StringResources.NotificationDetail_Unknown;
            }

            return displayText;
        }

        /// <summary>
        /// Picks the notification button image embedded in this assembly under the
        /// BrasaRex.Images.Notification prefix, named by actionDetail. For example, "btn_pay.png"
        /// looks up "BrasaRex.Images.Notification.btn_pay.png".
        /// </summary>
        public static ImageSource GetActionButtonDisplayImage(string actionDetail)
        {
            ImageSource image = null;
            // Probes the manifest first so that only a resource name that exists is handed to
            // ImageSource.FromResource. A null actionDetail concatenates as empty text, so the
            // probe then looks up the bare prefix; the null check below rejects that case anyway.
            var test = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrasaRex.Images.Notification." + actionDetail);
            if (!String.IsNullOrEmpty(actionDetail) && test != null)
            {
                image = ImageSource.FromResource("BrasaRex.Images.Notification." + actionDetail);
            }
            else
            {
                // Fallback for an empty actionDetail or a name with no embedded resource.
                image = ImageSource.FromResource("BrasaRex.Images.Notification.btn_more_detail.png");
            }

            return image;
        }

        /// <summary>
        /// Runs a notification's menu command between showing and removing the full-screen waiting
        /// sign on the page. ExecuteMenu is called without await, so the sign is removed as soon as
        /// that call returns. The method returns true in every case.
        /// </summary>
        public static async Task<bool> GotoPage(ContentPage page, string actionDetail, CancellationTokenSource cancelSource)
        {
            FullWaitingSign.ShowWaitingSign(page);
            bool resUpdateNotificationStatus = true;

            //execute menu command
            MenuUtils.ExecuteMenu(page, actionDetail, cancelSource.Token);

            FullWaitingSign.RemoveWaitingSign(page);

            return resUpdateNotificationStatus;
        }
        #endregion

        /// <summary>
        /// Dispatches an action code. Code 34 applies through the NDID new-customer path and 36
        /// through the NDID existing-account path. Codes 53 and 56 run the JHW apply paths behind a
        /// circuit-breaker check. Codes 41 and 48 start the IFin e-signature flow. Any other code
        /// opens a menu, first sending the user to login unless the code is 1004.
        /// </summary>
        public static async Task DoSyrorelAction(Page page, string actionDetail, string productCode = null)
        {
           
            // Code 34: submits an apply request for the fixed product ID 430 against the stored
            // NDID transaction, then routes on the returned error code.
            if(actionDetail == "34")
            {
                NDIDUtils.SetLanguage();
                FullWaitingSign.ShowWaitingSign(page);
                PrinoMex.Current.EvdemexEvent("mtd.interest", "MTD Online", "", "Click apply now butoon in product info page", DateTime.Now);

                int productID = 430;
                ResultEntity result = await PrinoMex.Current.Connection.SaveRequestApply(PrinoMex.Current.NDIDTransactionID, productID);
                result.ErrorCode.ToUpper();
                // The switch matches the code exactly as returned. 0000, M0444 and M0612 each have
                // their own case, and anything else falls to the default.
                switch (result.ErrorCode)
                {
                    case "0000":
                        // Pushing the page is queued on the main thread and not awaited, so the
                        // waiting sign below can be removed before the terms page appears. IsError
                        // is checked again inside, even for code 0000.
                        Device.BeginInvokeOnMainThread(async () => {
                            if (result.IsError()) {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            }
                            else {
                                // Stores the new transaction's numeric and GUID IDs, the product
                                // and a zeroed expire count before pushing the terms page.
                                // Convert.ToInt32 gives 0 for a null ResultID and throws for a
                                // non-numeric one, inside the queued lambda.
                                NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.NewCustomer;
                                PrinoMex.Current.NDIDTransactionID = Convert.ToInt32(result.ResultID);
                                PrinoMex.Current.NDIDGuidTransactionID = result.ResultValue;
                                PrinoMex.Current.NDIDProductID = productID;
                                PrinoMex.Current.NDIDExpireCount = 0;
                                await page.Navigation.PushAsync(new NDIDOpenAccountTermPage());
                            }
                        });
                        break;
                    // M0444: records the product, the NDID flag and this menu code, shows the
                    // server message, and only after the dialog closes opens the
                    // email-verification edit page.
                    case "M0444":
                        PrinoMex.Current.NDIDProductID = productID;
                        PrinoMex.Current.IsNDIDFlow = true;
                        PrinoMex.Current.NDIDMenuID = actionDetail;
                        await ErrorUtils.ShowErrorDialog(page, result);
                        await page.Navigation.PushAsync(new EmailVerificationEditInfoPage(false, true));
                        break;
                    case "M0612":
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(result), 1);
                        break;
                    // Other codes show NDIDUnsuccessPage only when IsUnsuccessPage compares equal
                    // to true; if the flag is nullable, null takes the error-dialog path.
                    default:
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                        }
                        break;
                }
                // Runs after whichever case completed. For 0000 that is right after the push was
                // queued, not after it finished.
                FullWaitingSign.RemoveWaitingSign(page);
            }
            else if(actionDetail == "36")
            {
                // Code 36: clears the NDIDExistingModel singleton. A logged-out user is then sent
                // to login with 36 kept in GoToMenuAfterLogin. A logged-in user gets the
                // existing-account apply request, routed on its error code.
                NDIDUtils.SetLanguage();
                FullWaitingSign.ShowWaitingSign(page);
                PrinoMex.Current.EvdemexEvent("mtd.interest", "MTD Online", "", "Click apply now butoon in product info page", DateTime.Now);
                NDIDExistingModel.Instance.ClearInstance();

                if (actionDetail != "1004" && !PrinoMex.Current.Connection.LoggedIn)
                {
                    PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
                    await LoginLogoutUtils.BackToLoginPage();
                    // After BackToLoginPage, the top of the main page's navigation stack is
                    // checked. Sign-in starts by calling that login page's button handler directly
                    // with null sender and arguments. If the top page is neither login type,
                    // nothing further happens.
                    var lastPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                    if (lastPage is LoginPage)
                    {
                        (lastPage as LoginPage).SignIn_Clicked(null, null);
                    }
                    else if (lastPage is LoginReturningPage)
                    {
                        (lastPage as LoginReturningPage).LoginViaPINButton_Clicked(null, null);
                    }
                }
                else if (true)
                {
                    
                    // No transaction or product ID is passed for this request, unlike the code 34
                    // request.
                    ResultEntity result = await PrinoMex.Current.Connection.SaveApplyExistingCASA();
                    result.ErrorCode.ToUpper();
                    switch (result.ErrorCode)
                    {
                        case "0000":
                            // The queued lambda shows its own waiting sign around the push,
                            // because the outer sign is removed right after the lambda is
                            // scheduled.
                            Device.BeginInvokeOnMainThread(async () => {
                                if (result.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(page, result);
                                }
                                else
                                {
                                    FullWaitingSign.ShowWaitingSign(page);
                                    NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.ExistingCasa;
                                    PrinoMex.Current.NDIDTransactionID = Convert.ToInt32(result.ResultID);
                                    PrinoMex.Current.NDIDGuidTransactionID = result.ResultValue;
                                    PrinoMex.Current.PostPageView("ApplyPdPaTerm", "ApplyNewAccount");
                                    await page.Navigation.PushAsync(new NDIDExistingOpenAccountTermAndAgreePage_new());
                                    FullWaitingSign.RemoveWaitingSign(page);
                                }
                            });
                            break;
                        case "M0444":
                            // Unlike code 34, M0444 here sets NDIDFlow to ExistingCasa and stores
                            // no product ID.
                            NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.ExistingCasa;
                            PrinoMex.Current.IsNDIDFlow = true;
                            PrinoMex.Current.NDIDMenuID = actionDetail;
                            await ErrorUtils.ShowErrorDialog(page, result);
                            await page.Navigation.PushAsync(new EmailVerificationEditInfoPage(false, true));
                            break;
                        case "M0612":
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(result), 1);
                            break;
                        default:
                            // The default case pushes NDIDExistingUnsuccessPage normally. M0612
                            // instead shows NDIDUnsuccessPage through
                            // PushAndRemoveNavigationStack.
                            if (result.IsUnsuccessPage == true)
                            {
                                await page.Navigation.PushAsync(new NDIDExistingUnsuccessPage(result));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            }
                            break;
                    }
                }
                FullWaitingSign.RemoveWaitingSign(page);
            }
            else if(actionDetail == "53")
            {
                // Code 53: the flow runs only when isCircuitBreaker("53", page, true) returns
                // true. When it returns false, nothing else happens here, not even the waiting
                // sign.
                JHWUtils.SetLanguage();

                if(PrinoMex.Current.isCircuitBreaker("53", page, true))
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    // Clears the JHWExistingModel singleton before either the login path or the
                    // request path runs.
                    JHWExistingModel.Instance.ClearInstance();

                    if (actionDetail != "1004" && !PrinoMex.Current.Connection.LoggedIn)
                    {
                        PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
                        await LoginLogoutUtils.BackToLoginPage();
                        var lastPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                        if (lastPage is LoginPage)
                        {
                            (lastPage as LoginPage).SignIn_Clicked(null, null);
                        }
                        else if (lastPage is LoginReturningPage)
                        {
                            (lastPage as LoginReturningPage).LoginViaPINButton_Clicked(null, null);
                        }
                    }
                    else if (true)
                    {
                        // Same routing as code 36, but against the JHW request. A 0000 result
                        // stores the JHW transaction IDs instead of the NDID ones, and sets no
                        // NDIDFlow.
                        ResultEntity result = await PrinoMex.Current.Connection.SaveApplyExistingCASAJHW();
                        result.ErrorCode.ToUpper();
                        switch (result.ErrorCode)
                        {
                            case "0000":
                                Device.BeginInvokeOnMainThread(async () => {
                                    if (result.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(page, result);
                                    }
                                    else
                                    {
                                        FullWaitingSign.ShowWaitingSign(page);
                                        PrinoMex.Current.JHWTransactionID = Convert.ToInt32(result.ResultID);
                                        PrinoMex.Current.JHWGuidTransactionID = result.ResultValue;
                                        await page.Navigation.PushAsync(new JHWExistingOpenAccountTermAndConAgreePage_new());
                                        FullWaitingSign.RemoveWaitingSign(page);
                                    }
                                });
                                break;
                            case "M0444":
                                // M0444 sets the same NDID flags as the NDID branches, with 53 as
                                // the stored menu code.
                                PrinoMex.Current.IsNDIDFlow = true;
                                PrinoMex.Current.NDIDMenuID = actionDetail;
                                await ErrorUtils.ShowErrorDialog(page, result);
                                await page.Navigation.PushAsync(new EmailVerificationEditInfoPage(false, true));
                                break;
                            case "M0612":
                                // M0612 asks on the current navigation page, not on the page
                                // passed in. OK opens the app store and then goes to the overview
                                // or login page, while Cancel leaves the user where they are.
                                if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, result.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                                break;
                            default:
                                if (result.IsUnsuccessPage == true)
                                {
                                    await page.Navigation.PushAsync(new JHWExistingUnsuccessPage(result));
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(page, result);
                                }
                                break;
                        }
                    }

                    FullWaitingSign.RemoveWaitingSign(page);
                }                
            }
            else if (actionDetail == "56")
            {
                // Code 56: behind the 56 circuit breaker, applies for the fixed product ID 436
                // against the stored JHW transaction. Unlike the other apply branches, it routes
                // on IsError first and on the error code second. Its success path also pushes
                // directly instead of queuing on the main thread.
                JHWUtils.SetLanguage();
                if (PrinoMex.Current.isCircuitBreaker("56", page, true))
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    int productID = 436;
                    ResultEntity result = await PrinoMex.Current.Connection.SaveRequestApply(PrinoMex.Current.JHWTransactionID, productID);
                    if (result.IsError())
                    {
                        // Within the error path, the IsUnsuccessPage flag is checked before the
                        // code. So an M0612 result flagged as unsuccessful shows JHWUnsuccessPage
                        // instead of the app-store prompt.
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new JHWUnsuccessPage(result), 1);
                        }
                        else if (result.ErrorCode == "M0612")
                        {
                            if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, result.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                            {
                                NavigationUtils.GoToSyrorelAppStore();
                                NavigationUtils.GoToOverviewPageOrLoginPage();
                            }
                        }
                        else if (result.ErrorCode == "M0444")
                        {
                            PrinoMex.Current.IsNDIDFlow = true;
                            PrinoMex.Current.NDIDMenuID = actionDetail;
                            await ErrorUtils.ShowErrorDialog(page, result);
                            await page.Navigation.PushAsync(new EmailVerificationEditInfoPage(false, true));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                        }
                    }
                    else
                    {
                        // Success: stores the JHW transaction IDs, product 436 and a zero expire
                        // count, then opens the JHW terms page.
                        PrinoMex.Current.JHWTransactionID = Convert.ToInt32(result.ResultID);
                        PrinoMex.Current.JHWGuidTransactionID = result.ResultValue;
                        PrinoMex.Current.JHWProductID = productID;
                        PrinoMex.Current.JHWExpireCount = 0;
                        await page.Navigation.PushAsync(new JHWOpenAccountTermPage());
                    }

                    FullWaitingSign.RemoveWaitingSign(page);
                }
                
            }
            else if (actionDetail == "41" || actionDetail == "48")
            {
                
                // Codes 41 and 48 share one try block. The waiting sign is removed in finally on
                // every exit, and an exception goes to Helper.DebugError instead of reaching the
                // caller.
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    // Deep Link From Notifications
                    if (actionDetail == "48")
                    {
                        // Code 48 clears the pending push-notification info when it carries a
                        // DglAppFlow value.
                        if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                        {
                            PushNotificationInfo.Current = null;
                        }

                        // In the existing-customer e-signature flow, 48 is rewritten to 41 and
                        // stored as the after-login menu, so the login check below now applies to
                        // it. A 48 in any other flow stays 48 and skips that check.
                        if(IFinModel.Instance.EsigFlow == ESignatureFlow.ExistingCustomer)
                        {
                            actionDetail = "41";
                            PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
                        }
                    }

                    // Only a logged-out 41 reaches the deep-link login hand-off, using the iOS
                    // variant on iOS. For example, a logged-out 48 in the new-customer flow goes
                    // straight to GotoNewCustomerFlowAsync.
                    if (actionDetail != "48" && !PrinoMex.Current.Connection.LoggedIn)
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            await DoSyrorelActionForDeeplinkIos(actionDetail, "");
                        }
                        else
                        {
                            await DoSyrorelActionForDeeplink(actionDetail, "");
                        }
                    }
                    else
                    {
                        // If EsigFlow is neither NewCustomer nor ExistingCustomer, nothing runs
                        // here and only the waiting sign is removed.
                        if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                        {
                            await IFinHelper.GotoNewCustomerFlowAsync(page);
                        }
                        else if(IFinModel.Instance.EsigFlow == ESignatureFlow.ExistingCustomer)
                        {
                            // The token comes from a new source that is not kept, so nothing here
                            // can cancel this menu call.
                            MenuUtils.ExecuteMenu(page, "41", new CancellationTokenSource().Token);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Helper.DebugError(page, ex);
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
            }
            else
            {
                // Any other code needs a login unless it is 1004. A 57 is rewritten to 53 first:
                // when logged out, 53 is stored as the after-login menu; when logged in, menu 53
                // runs through ExecuteMenu, not through the 53 branch above.
                bool isLogedIn = actionDetail != "1004";
                if (actionDetail == "57") {
                    actionDetail = "53";
                    isLogedIn = true; // first enter login
                }

                //deep link do Login
                if (isLogedIn && !PrinoMex.Current.Connection.LoggedIn)
                {
                    // When the given page is itself a login page, its sign-in handler is called
                    // without navigating. Otherwise the app returns to login first and then uses
                    // the new top page.
                    PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
                    if (page is LoginPage) {
                        ((LoginPage)page).SignIn_Clicked(null, null);
                    } else if(page is LoginReturningPage) {
                        ((LoginReturningPage)page).LoginViaPINButton_Clicked(null, null);
                    } else { // notification
                        await LoginLogoutUtils.BackToLoginPage();
                        var lastPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                        if (lastPage is LoginPage)
                        {
                            (lastPage as LoginPage).SignIn_Clicked(null, null);
                        }
                        else if (lastPage is LoginReturningPage)
                        {
                            (lastPage as LoginReturningPage).LoginViaPINButton_Clicked(null, null);
                        }
                    }
                }
                else
                {
                    // Reached when logged in, or for code 1004 regardless of login state.
                    MenuUtils.ExecuteMenu(page, actionDetail, new CancellationTokenSource().Token);
                }
            }
        }

        /// <summary>
        /// Starts sign-in for a deep link, storing actionDetail as the after-login menu first. If
        /// the top page is already a login page, its handler is called. Otherwise the app returns
        /// to login and the new top page is tried once, doing nothing if it is neither login type.
        /// An empty navigation stack makes the index -1 and throws.
        /// </summary>
        public static async Task DoSyrorelActionForDeeplink(string actionDetail, string productCode)
        {
            PrinoMex.Current.GoToMenuAfterLogin = actionDetail;

            var lastPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
            if (lastPage is LoginPage)
            {
                (lastPage as LoginPage).SignIn_Clicked(null, null);
            }
            else if (lastPage is LoginReturningPage)
            {
                (lastPage as LoginReturningPage).LoginViaPINButton_Clicked(null, null);
            }
            else
            {
                await LoginLogoutUtils.BackToLoginPage();
                lastPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
                if (lastPage is LoginPage)
                {
                    (lastPage as LoginPage).SignIn_Clicked(null, null);
                }
                else if (lastPage is LoginReturningPage)
                {
                    (lastPage as LoginReturningPage).LoginViaPINButton_Clicked(null, null);
                }
            }
        }

        /// <summary>
        /// iOS variant. It sets the after-login menu only on the path it takes. After
        /// BackToLoginPage it calls no sign-in handler, unlike DoSyrorelActionForDeeplink, and it
        /// writes the menu code only after that navigation completes.
        /// </summary>
        public static async Task DoSyrorelActionForDeeplinkIos(string actionDetail, string productCode)
        {
            var lastPage = Application.Current.MainPage.Navigation.NavigationStack[Application.Current.MainPage.Navigation.NavigationStack.Count - 1];
            if (lastPage is LoginPage)
            {
                PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
                (lastPage as LoginPage).SignIn_Clicked(null, null);
            }
            else if (lastPage is LoginReturningPage)
            {
                PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
                (lastPage as LoginReturningPage).LoginViaPINButton_Clicked(null, null);
            }
            else
            {
                await LoginLogoutUtils.BackToLoginPage();
                PrinoMex.Current.GoToMenuAfterLogin = actionDetail;
            }
        }

        /// <summary>
        /// Handles a tap on an old-style content item. For NDID content, the pending-request check
        /// comes first and may end the tap early. After that, action type 2 or 3 opens the detail
        /// page, type 4 runs DoSyrorelAction, and any other type does nothing.
        /// </summary>
        public static async Task AdsClicked(Page page, ContentEntity content)
        {
            // Only the first action slot is read. A null ActionType1 matches none of the 2, 3 or 4
            // checks below, so such a tap does nothing beyond the NDID part.
            int? actionType = content.ActionType1;
            string actionDetail = content.ActionURL1;
            string productCode = content.ProductCode;

            //NDID and Already has pending Picker
            if (content.IsNDID == true)
            {
                NDIDUtils.SetLanguage();
                int? productID = null;
                // A non-empty ProductCode must be numeric, or Convert.ToInt32 throws. A null or
                // empty one leaves productID null, and that null is what NDIDProductDetailPage
                // receives.
                if (!String.IsNullOrEmpty(productCode))
                {
                    productID = Convert.ToInt32(productCode);
                }

                FullWaitingSign.ShowWaitingSign(page);
                int? transactionID = PrinoMex.Current.NDIDTransactionID;
                string transactionGuid = PrinoMex.Current.NDIDGuidTransactionID;
                // Checks whether the stored NDID transaction already has a pending request, using
                // whatever ID and GUID are currently held on PrinoMex.Current. The waiting sign
                // covers only this call.
                ResultEntity checkState = await PrinoMex.Current.Connection.CheckRequestState(transactionID, transactionGuid);
                FullWaitingSign.RemoveWaitingSign(page);

                if (checkState.IsError())
                {
                    if (checkState.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(checkState), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, checkState);
                    }
                    return;
                }
                else
                {
                    NDIDUtils.SetLanguage();
                    // A true Result opens the existing-application page. Otherwise only a type-4
                    // action with code 34 is redirected to the product detail page, and every
                    // other NDID item continues to the type dispatch below.
                    if (checkState.Result == true)
                    {
                        await page.Navigation.PushAsync(new NDIDExistingApplicationPage());
                        return;
                    }
                    else if (content.ActionType1 == 4 && content.ActionURL1 == "34")
                    {
                        await page.Navigation.PushAsync(new NDIDProductDetailPage(productID));
                        return;
                    }
                }
            }

            if (actionType == 2)
            {
                await page.Navigation.PushAsync(new ContentDetailPage(content));
            }
            else if (actionType == 3)
            {
                await page.Navigation.PushAsync(new ContentDetailPage(content));
            }
            else if (actionType == 4)
            {
                await DoSyrorelAction(page, actionDetail, productCode);
            }

        }

        /// <summary>
        /// Campaign-banner counterpart of AdsClicked. After an NDID or JHW pending-request check,
        /// type 2 opens NewContentDetailPage. Type 3 logs a banner click in the background and
        /// opens the same page. Type 4 logs and then runs DoSyrorelAction. Other types do nothing.
        /// campaignPage goes both to the detail page and to the log.
        /// </summary>
        public static async Task AdsClickedNew(Page page,int campaignPage, BannerCampaignEntity content)
        {
            int actionType = content.ActionType1;
            string actionDetail = content.ActionURL1;
            // The banner's name is what is later forwarded to DoSyrorelAction as productCode.
            string productCode = content.BannerName;
            // Wraps the single tapped banner in a one-item BannerCampaignList for the click log.
            List<BannerCampaignEntity> resultlog = new List<BannerCampaignEntity>();
            resultlog.Add(content);
            BannerCampaignList objContent = new BannerCampaignList(resultlog);
            // The logged button name follows the app language: "th" picks the Thai field, and any
            // other value picks the English one.
            string buttonName = (PrinoMex.Current.Language == "th") ? content.ButtonNameTH1 : content.ButtonNameEN1;
            //NDID and Already has pending Picker
            if (content.IsNDID == true)
            {
                NDIDUtils.SetLanguage();
                int? productID = null;

                FullWaitingSign.ShowWaitingSign(page);
                int? transactionID = PrinoMex.Current.NDIDTransactionID;
                string transactionGuid = PrinoMex.Current.NDIDGuidTransactionID;
                ResultEntity checkState = await PrinoMex.Current.Connection.CheckRequestState(transactionID, transactionGuid);
                FullWaitingSign.RemoveWaitingSign(page);

                if (checkState.IsError())
                {
                    if (checkState.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(checkState), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, checkState);
                    }
                    return;
                }
                else
                {
                    if (checkState.Result == true)
                    {
                        await page.Navigation.PushAsync(new NDIDExistingApplicationPage());
                        return;
                    }
                    else if (content.ActionType1 == 4 && content.ActionURL1 == "34")
                    {
                        await page.Navigation.PushAsync(new NDIDProductDetailPage(productID));
                        return;
                    }
                }
            }
            //JHW and Already has pending Picker
            else if (content.IsJHW == true)
            {
                // JHW banners check the stored JHW transaction. An error flagged IsUnsuccessPage
                // pushes JHWUnsuccessPage normally instead of replacing the stack as the NDID path
                // does.
                JHWUtils.SetLanguage();
                int productID_JHW = 436;

                FullWaitingSign.ShowWaitingSign(page);
                int? transactionID = PrinoMex.Current.JHWTransactionID;
                string transactionGuid = PrinoMex.Current.JHWGuidTransactionID;
                ResultEntity checkState = await PrinoMex.Current.Connection.CheckRequestStateJHW(transactionID, transactionGuid);
                FullWaitingSign.RemoveWaitingSign(page);

                if (checkState.IsError())
                {
                    if (checkState.IsUnsuccessPage == true)
                    {
                        await page.Navigation.PushAsync(new JHWUnsuccessPage(checkState));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, checkState);
                    }
                    return;
                }
                else
                {
                    // Without a pending request, code 56 in any of the three action slots opens
                    // ContentDetailPage for product 436. For example, ActionType2 of 4 with
                    // ActionURL2 of "56" matches even when slot 1 holds something else. Other JHW
                    // banners fall through to the dispatch, which reads only slot 1.
                    if (checkState.Result == true)
                    {
                        await page.Navigation.PushAsync(new JHWExistingApplicationPage());
                        return;
                    }
                    else if ((
                        content.ActionType1 == 4 && content.ActionURL1 == "56")
                        || (content.ActionType2 == 4 && content.ActionURL2 == "56")
                        || (content.ActionType3 == 4 && content.ActionURL3 == "56")
                        )
                    {
                        await page.Navigation.PushAsync(new ContentDetailPage(productID_JHW));
                        return;
                    }
                }
            }

            if (actionType == 2)
            {
                await page.Navigation.PushAsync(new NewContentDetailPage(campaignPage, content));

            }
            else if (actionType == 3)
            {
                // The click is logged only when isCircuitBreaker("50", page, false) is true; the
                // detail page opens either way.
                if (PrinoMex.Current.isCircuitBreaker("50", page, false))
                {
                    // The log runs on a discarded thread-pool task, so navigation does not wait
                    // for it and its failures are not observed here. Type 3 logs with
                    // CampaignInformationList and 1, and type 4 with CampaignShortMinList and 2,
                    // passing the customer's CustIdMd5.
                    _ = Task.Run(async () =>
                    {
                        await CampaignLogHelper.AddLogBannerCampaignBannerCRM(
                               (int)CampaignList.CampaignInformationList,
                               campaignPage,
                               1,
                               content.ActionURL1,
                                buttonName,
                               objContent,
                               BrasaRex.SAL.SyrorelIdentity.Current.CustIdMd5
                              
                            );
                    }).ConfigureAwait(false);
                }
                await page.Navigation.PushAsync(new NewContentDetailPage(campaignPage, content));
            }
            else if (actionType == 4)
            {
                if (PrinoMex.Current.isCircuitBreaker("50", page, false))
                {
                    _ = Task.Run(async () =>
                    {
                        await CampaignLogHelper.AddLogBannerCampaignBannerCRM(
                                (int)CampaignList.CampaignShortMinList,
                                campaignPage,
                                2,
                               content.ActionURL1,
                                buttonName,
                                objContent,
                                BrasaRex.SAL.SyrorelIdentity.Current.CustIdMd5
                            );
                    }).ConfigureAwait(false);
                }
                // The banner's action starts right after the log task is launched, without waiting
                // for that task to finish.
                await DoSyrorelAction(page, actionDetail, productCode);
            }

        }


    }
}
