/*
 * Routes one menu code to the screen or flow for that feature, all inside the static ProcessMenu
 * of the partial MenuUtils class. A typical case logs an analytics event and may ask a
 * circuit-breaker check or a server call whether the feature can open. It shows a full-screen
 * waiting sign around that call and then pushes a page onto the navigation of currentPage. Several
 * cases share the _isProcessing field as a re-entry guard and must clear it on every path they
 * take. Some cases hand their work to local functions declared at the end of the method, either on
 * a background task or posted to the main thread; these functions receive currentPage and the
 * cancellation token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.DTO.Prime;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using BrasaRex.Views.Apply.AutoPay;
using BrasaRex.Views.Apply.NCB;
using BrasaRex.Views.Apply.SMS;
using BrasaRex.Views.Common;
using BrasaRex.Views.COOP;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using BrasaRex.Views.DigitalLending;
using Migrations = BrasaRex.Views.DigitalLending.Migrations;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignature.IConfirm;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DVP;
using BrasaRex.Views.EmailVerification;
using BrasaRex.Views.Insurance;
using BrasaRex.Views.Insurance.Banner;
using BrasaRex.Views.KSE.Feature;
using BrasaRex.Views.KSE.Feature.Model;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.MarketPlace;
using BrasaRex.Views.MoreTabComponent.ManageMyMenuAndPageSequence;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.NDID;
using BrasaRex.Views.Notification;
using BrasaRex.Views.OpenAccOnline;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Prime;
using BrasaRex.Views.Prime.ActivityBooking;
using BrasaRex.Views.Prime.Advisory;
using BrasaRex.Views.Prime.InformativeFlow;
using BrasaRex.Views.Prime.RedemptionFlow;
using BrasaRex.Views.Register;
using BrasaRex.Views.RegisterPromptPay;
using BrasaRex.Views.RTP;
using BrasaRex.Views.Schedule;
using BrasaRex.Views.Statement.FSS;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransferSwift;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.TravelCard.CardReplace;
using BrasaRex.Views.UniversalQR;
using BrasaRex.Views.UserProfile.EditProfile;
using BrasaRex.Views.WealthManagement;
using BrasaRex.Scanner;
using BrasaRex.QRCode;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public partial class MenuUtils
    {
        /// <summary>
        /// Opens the feature for one menu code on the given page. Codes the switch does not know
        /// (including null) fall through to the default branch, which offers the app store update,
        /// on the view that the menu list came from a newer app. Cases that start background work
        /// with Task.Run return at once without awaiting it, so the caller cannot tell when
        /// navigation has finished or whether it failed.
        /// </summary>
        public static async Task ProcessMenu(string menu, Page currentPage, CancellationToken cancelThead)
        {
            // The match is an ordinal, case-sensitive string comparison, so "02" or " 2" does not
            // match "2" and ends in the default branch. Each case ends with break or return. Both
            // leave the switch, and only local function declarations follow it, so the two have
            // the same effect here.
            switch (menu)
            {
                // Codes "1" through "5" all open the same TransferPage. Only the title resource
                // and the callback object change between them. previousPage and currentState both
                // start at SelectFromAccount, so the page opens on the source-account step.
                case "2":
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new TransferPage(TransferResources.transfer_transfer_to_other_account, StringResources.button_back,previousPage:TransferPage.TransferPageState.SelectFromAccount, currentState: TransferPage.TransferPageState.SelectFromAccount, 
                        callback: new OtherAccountTransferPageCallback()));
                    break;
                // PromptPay uses the same starting state as code "2"; only its title and its
                // TransferPromptPay callback differ.
                case "3":
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new TransferPage(TransferResources.transfer_promptpay, StringResources.button_back, previousPage: TransferPage.TransferPageState.SelectFromAccount, currentState: TransferPage.TransferPageState.SelectFromAccount,
                        callback: new TransferPromptPay()));
                    break;
                case "4":
                    // Named arguments let callback come before previousPage here. The call means
                    // the same as the positional-then-named style used for codes "2" and "3".
                    await NavigationUtilsExtension.PushPageWithoutTabBar(
                        currentPage,
                        new TransferPage(
                            TransferResources.transfer_topup,
                            StringResources.button_back,
                            callback: new BillPaymentTransferPageCallback
                            {
                                PaymentMode = BillPaymentTransferPageCallback.PaymentModes.TopUp,
                                ListV2Mode = true
                            },
                            previousPage: TransferPage.TransferPageState.SelectFromAccount,
                            currentState: TransferPage.TransferPageState.SelectFromAccount)
                    );
                    break;
                case "5":
                    // Pay-a-bill uses the same BillPaymentTransferPageCallback type as top-up in
                    // code "4". It differs only in its title and in not setting PaymentMode, so
                    // the callback keeps that property's default. Both codes set ListV2Mode.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(
                        currentPage,
                        new TransferPage(
                            TransferResources.transfer_pay_a_bill,
                            StringResources.button_back,
                            callback: new BillPaymentTransferPageCallback() { ListV2Mode = true },
                            previousPage: TransferPage.TransferPageState.SelectFromAccount,
                            currentState: TransferPage.TransferPageState.SelectFromAccount)
                    );
                    break;
                case "6":
                    // The analytics event is sent before the push, so the click is recorded even
                    // if navigation then throws. DateTime.Now stamps it with the local device
                    // time.
                    PrinoMex.Current.EvdemexEvent("menu.favourite", "Click menu", "", "Click menu icon favourite", DateTime.Now);
                    // Favourites pass true as a second constructor argument. The history case "7"
                    // below passes only the mode.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new SubMenuPage(ProcessMode.Favorite_FromTxn, true));
                    break;
                case "7":
                    PrinoMex.Current.EvdemexEvent("menu.transaction_history", "Click menu", "", "Click menu icon transaction history", DateTime.Now);
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new SubMenuPage(ProcessMode.Hisory_FromMore));
                    break;
                case "8":
                    // This menu sends two analytics events, a PostEvent under ApplyIFin and an
                    // EvdemexEvent, and both go out before the device check.
                    PrinoMex.Current.PostEvent("ApplyIFin", "ClickApplyLoanCreditCardMenu", "Y");
                    PrinoMex.Current.EvdemexEvent("menu.loan_creditcard", "Click menu", "", "Click menu icon loan and credit card", DateTime.Now);
                    // Three old iOS hardware strings are refused with a not-supported alert. On
                    // Android, or on an iPhone reporting any other string, the lending home page
                    // opens. Codes "41", "48" and "42" repeat the same check.
                    if (Device.RuntimePlatform == Device.iOS && (DeviceInfo.Current.DeviceModelHardwareString == "iPhone 4S" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5C"))
                    {
                        // The title argument is null, so the alert shows only the message and the
                        // OK button.
                        await currentPage.DisplayAlert(null, DigitalLendingResources.error_message_device_not_supported, StringResources.button_ok);
                    }
                    else {
                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DigitalLendingHomePage());
                    }
                    return;
                case "9":
                    PrinoMex.Current.EvdemexEvent("menu.cardless_withdraw", "Click menu", "", "Click menu icon cardless withdrawal", DateTime.Now);
                    // When IsEnableMobileATM is false, the case returns with nothing shown and no
                    // message, although the analytics event has already been sent.
                    if (PrinoMex.IsEnableMobileATM)
                    {
                        // The page is built first so that FixedToAccount and ShowEnterAmountButton
                        // are set before the push hands it to navigation.
                        var transferPage = new TransferPage(TransferResources.mobileatm, StringResources.button_back,previousPage:TransferPage.TransferPageState.SelectFromAccount, currentState: TransferPage.TransferPageState.SelectFromAccount,
                            callback: new CashWithdrawalTransferPageCallback());
                        transferPage.FixedToAccount = true;
                        transferPage.ShowEnterAmountButton = true;
                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, transferPage);
                    }        
                    return;
                case "10":
                    PrinoMex.Current.EvdemexEvent("menu.schedule_list", "Click menu", "", "Click menu icon schedule list", DateTime.Now);
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new ListSchedulePage());
                    return;
                case "11":
                    PrinoMex.Current.EvdemexEvent("menu.request_ncb", "Click menu", "", "Click menu icon request ncb", DateTime.Now);
                    // This case pushes through NavigationUtils rather than
                    // NavigationUtilsExtension. The NCB terms page receives an
                    // ApplyNcbTermCallback and a Close-style navigation bar, the same constructor
                    // shape used for codes "19", "1004" and "46".
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.NCB,new ApplyNcbTermCallback()
                        , RegisterResources.H_TermAndCond, navimode: TermandConditionsPage.NavigationBarMode.Close));
                    return;
                case "12":
                    // The "Not available" text is a literal, not a resource, so it shows the same
                    // words whatever language the app uses.
                    await currentPage.DisplayAlert(null, "Not available", StringResources.button_ok);
                    return;
                case "13":
                    // Code "13" opens the manage-account page directly, with no analytics event,
                    // no breaker check and no server call.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new ManageAccountPage());
                    return;
                case "14":
                    {
                        PrinoMex.Current.EvdemexEvent("menu.register_promptpay", "Click menu", "", "Click menu icon register promptpay", DateTime.Now);
                        // currentPage must be a ContentPage here. The direct cast throws for any
                        // other Page type, and this case has no try around it.
                        FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                        // The AnyID check result is passed whole to the terms callback, so the
                        // registration flow receives this server reply.
                        ResultEntity result = await PrinoMex.Current.Connection.CheckMenuAnyID();

                        // The sign is removed as soon as the call returns, before the result is
                        // read, so both the push and the error dialog run without it.
                        FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                        if (!result.IsError())
                        {
                            var termCallback = new RegisterPromptPayTermCallBack(result);
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.RegisterPromptpay,
                                termCallback
                                , RegisterResources.H_TermAndCond, navimode: TermandConditionsPage.NavigationBarMode.Close));
                        }
                        else {
                            // An error goes straight to the shared error dialog, which receives
                            // the whole result.
                            await ErrorUtils.ShowErrorDialog(currentPage, result);
                        }
                    }
                    return;
                case "15":
                    // Fire-and-forget: the token only stops the task from starting. Once it runs,
                    // cancellation is not seen and any exception stays on the unobserved task.
                    Task.Run(ProcessMenu15Async, cancellationToken: cancelThead);
                    return;

                case "16":
                    // As with code "15", the token only stops the task from starting. The wrapper
                    // lambda adds one await around the helper and nothing else.
                    Task.Run(async () => { await ProcessMenu16AsyncAsync(); }, cancelThead);
                    return;
                case "17":
                    // ConfigureAwait(false) only affects where the lambda resumes after the
                    // helper's task completes. Nothing follows that await, so the resuming thread
                    // does no further work.
                    Task.Run(async () => { await ProcessMenu17Async().ConfigureAwait(false); }, cancelThead);
                    return;
                case "18":
                    // Same shape as code "17", for the helper named OpenELVELIA.
                    Task.Run(async () => { await ProcessMenu18Async().ConfigureAwait(false); }, cancelThead);
                    return;
                case "19":
                    // Auto-debit opens its terms page with an ApplyAutoPayTermCallback, using the
                    // same constructor pattern as NCB in code "11".
                    PrinoMex.Current.EvdemexEvent("menu.auto_debit", "Click menu", "", "Click menu icon auto debit", DateTime.Now);
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.AutoDebit,
                       new ApplyAutoPayTermCallback()
                       , RegisterResources.H_TermAndCond, navimode: TermandConditionsPage.NavigationBarMode.Close));
                    return;
                case "20":
                    PrinoMex.Current.EvdemexEvent("menu.sms_banking", "Click menu", "", "Click menu icon sms banking", DateTime.Now);
                    // The SMS banking submenu passes a callback and false. The favourites call in
                    // code "6" passes true and no callback.
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new SubMenuPage(ProcessMode.Other, new SmsBankingSubMenuPageCallBack(), false));
                    return;
                case "21":
                    PrinoMex.Current.EvdemexEvent("menu.gift_priviledge", "Click menu", "", "Click menu icon gift and priviledge", DateTime.Now);
                    // Only this case pushes modally through currentPage.Navigation, so the
                    // privilege page sits above the navigation stack instead of on it.
                    await currentPage.Navigation.PushModalAsync(new AuthenPrivilegePage());
                    return;
                case "22":
                    // The as-cast gives null when the page is not a ContentPage, and the waiting
                    // sign then receives that null.
                    FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                    // The waiting sign above is left showing while this background task runs; this
                    // method never removes it, so the task is the only place that can.
                    Task.Run(async () => { await ProcessMenu22Async(); });
                    return;
                case "23":
                    PrinoMex.Current.EvdemexEvent("menu.check_promptpay", "Click menu", "", "Click menu icon check registration <promptpay>", DateTime.Now);
                    // Check-registration opens the inquiry page at once, with no server call
                    // first.
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new PromptPayInqPage());
                    return;
                case "25":
                    PrinoMex.Current.EvdemexEvent("menu.pay_alert", "Click menu", "", "Click menu icon pay alert", DateTime.Now);
                    // Code "25" raises the sign before it hands off, the same way as code "22", so
                    // the background helper is left to clear it.
                    FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                    // Code "25" runs ProcessMenu24Async and code "24" runs ProcessMenu25Async. The
                    // cross is how the switch maps them, so renaming or re-pairing them changes
                    // which feature each code opens.
                    Task.Run(async () => { await ProcessMenu24Async(); });
                    return;
                // Code "24" logs no analytics event and shows no waiting sign, unlike code "25"
                // above.
                case "24":
                    // Unlike the other Task.Run cases, this one is awaited, so the caller waits
                    // for it to finish and sees its exceptions.
                    await Task.Run(async () => { await ProcessMenu25Async(); });
                    break;
                case "26":
                    PrinoMex.Current.EvdemexEvent("menu.mutual_fund", "Click menu", "", "Click menu icon mutual fund", DateTime.Now);

                    // The sign is shown inside the try, so the finally always clears it, even
                    // after an exception from either server call.
                    try
                    {
                        // check App ready
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        // Both initial values are replaced by the awaited results before they are
                        // read.
                        var response = new ResultEntity();
                        var graphData = new GraphEntity();
                        // Runs the version check first; the graph data is only fetched when this
                        // check passes.
                        response = await PrinoMex.Current.Connection.CheckVersionMF();
                        // The version check decides three paths. Success opens the overview menu,
                        // error code M0671 offers an update, and any other error falls through to
                        // the menu management page.
                        if (!response.IsError())
                        {
                            // If GetGraphLandingDataMain throws, the empty catch below takes the
                            // exception and the finally clears the sign, so the user sees no page
                            // and no message.
                            graphData = await PrinoMex.Current.Connection.GetGraphLandingDataMain();
                            // On this path the sign is removed here, before the page is built, and
                            // then removed again in finally.
                            FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                            // The page is built with graphData and then gets the view model as its
                            // BindingContext, so it holds both before it is queued for the push.
                            var viewModel = new MutualFundPortfolioViewModel();
                            var page = new MutualFundNewOverviewMenu(graphData);
                            
                            page.BindingContext = viewModel;
                            // The last point where a cancel stops the push. After the post below,
                            // nothing checks the token again.
                            cancelThead.ThrowIfCancellationRequested();

                            // The push is only posted to the main thread and not awaited, so the
                            // finally block below can run before the page appears.
                            Device.BeginInvokeOnMainThread(() => {
                                // The Task returned by the push is dropped inside the main-thread
                                // action, so this method's catch blocks never see a failure from
                                // it.
                                NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, page);
                            });
                        }
                        else if (response.ErrorCode?.Trim().Equals("M0671") ?? false)
                        {
                            // Reached when ErrorCode, after Trim, equals "M0671". The ?. and ??
                            // turn a null ErrorCode into no match, which goes to the last branch.
                            // Trim lets " M0671 " match, but Equals is case-sensitive, so "m0671"
                            // does not.
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            // The prompt appears on NavigationUtils.GetCurrentPage() rather than
                            // currentPage, so it shows on whatever page is on top at that moment.
                            // OK returns true; Cancel returns false and leaves the user where they
                            // are.
                            var isConfirmUpdate = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                            if (isConfirmUpdate)
                            {
                                // After sending the user to the store, the app also resets to the
                                // overview or login page, so the stale menu is not left open.
                                NavigationUtils.GoToSyrorelAppStore();
                                NavigationUtils.GoToOverviewPageOrLoginPage();
                            }
                        }
                        else
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            // A cancel thrown here is swallowed by the empty catch; only the
                            // finally still runs.
                            cancelThead.ThrowIfCancellationRequested();
                            Device.BeginInvokeOnMainThread(() => {
                                // Any other error from the version check opens the menu management
                                // page instead of an error dialog.
                                NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new MyMenuPage(currentPage.Title));
                            });
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // always remove dialog before mutate view state
                        FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                    }

                    break;
                case "31":
                    // Code "31" shows the sign before the breaker check and has no try, so an
                    // exception from the version check goes straight to the caller.
                    PrinoMex.Current.EvdemexEvent("menu.open_mutual_fund", "Click menu", "", "Click menu icon open mutual fund account", DateTime.Now);

                    FullWaitingSign.ShowWaitingSign(currentPage);

                    // The circuit-breaker check runs while the waiting sign shows. Each path below
                    // must remove the sign itself, because this case has no finally.
                    if (PrinoMex.Current.isCircuitBreaker("31", currentPage, true, "MENU"))
                    {
                        // IsEnableAO is a static switch, read at the moment of the tap. When it is
                        // false, the sign is removed and nothing else happens.
                        if (PrinoMex.IsEnableAO)
                        {
                            // check App ready
                            var response = await PrinoMex.Current.Connection.CheckVersionMFNewWeal(CheckVersionMFNW.OA);
                            // The version check just above asks for the OA variant. Code "33"
                            // makes the same call with SMA and follows the same three branches.
                            if (!response.IsError())
                            {
                                // On success the sign is left up and the background task is
                                // expected to clear it.
                                Task.Run(async () => { await ProcessMenu33Async(); });
                            }
                            else if (response.ErrorCode?.Trim().Equals("M0671") ?? false)
                            {
                                // Same M0671 update prompt as code "26": OK opens the store and
                                // then resets to the overview or login page, and Cancel does
                                // nothing.
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                var isConfirmUpdate = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                                if (isConfirmUpdate)
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                            }
                            else
                            {
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                // This case has no try, so a cancel thrown here ends ProcessMenu
                                // as a cancelled task and the push below is never posted.
                                cancelThead.ThrowIfCancellationRequested();
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // Any error other than M0671 from the OA check opens the first
                                    // MFAO page instead of an error message, much as code "26"
                                    // falls back to the menu management page.
                                    NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new BrasaRex.Views.MFAO.MFAOFirstPage());
                                });
                            }
                        } else FullWaitingSign.RemoveWaitingSign(currentPage);
                    }else FullWaitingSign.RemoveWaitingSign(currentPage);
                    
                    break;
                case "33":
                    PrinoMex.Current.EvdemexEvent("menu.smart_advisor", "Click menu", "", "Click menu icon smart advisor", DateTime.Now);
                    // The sign goes up before the breaker check. Every branch below must either
                    // take it down or leave it to ProcessMenu34Async.
                    FullWaitingSign.ShowWaitingSign(currentPage);

                    if (PrinoMex.Current.isCircuitBreaker("33", currentPage, true, "MENU"))
                    {
                        // check App ready
                        var response = await PrinoMex.Current.Connection.CheckVersionMFNewWeal(CheckVersionMFNW.SMA);
                        // The result of this call is discarded; only the call in the next
                        // condition decides the branch.
                        response.IsError();
                        if (!response.IsError())
                        {
                            // Like code "31", a successful check hands off to a background task
                            // and leaves the waiting sign for it to clear.
                            Task.Run(async () => { await ProcessMenu34Async(); });
                        }
                        else if (response.ErrorCode?.Trim().Equals("M0671") ?? false)
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            var isConfirmUpdate = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                            if (isConfirmUpdate)
                            {
                                NavigationUtils.GoToSyrorelAppStore();
                                NavigationUtils.GoToOverviewPageOrLoginPage();
                            }
                        }
                        else
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            // As in code "31", a cancel here ends the method as a cancelled task
                            // before the welcome page is posted.
                            cancelThead.ThrowIfCancellationRequested();
                            // The push inside the lambda is not awaited; the page is only posted
                            // to the main thread.
                            Device.BeginInvokeOnMainThread(() =>
                                NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new BrasaRex.Views.Robo.RoboWelcomePage()));
                        }
                    }else FullWaitingSign.RemoveWaitingSign(currentPage);
                    
                    break;
                case "34":
                    // Code "34" is accepted and does nothing.
                    break;
                case "35":
                    // Code "35" is posted to the main thread instead of run on a background task,
                    // and its helper is a void local function, so nothing here can await it or see
                    // its result.
                    Device.BeginInvokeOnMainThread(() => { ProcessMenu35(); });
                    break;
                case "38":
                    PrinoMex.Current.EvdemexEvent("menu.insurance", "Click menu", "", "Click menu icon insurance", DateTime.Now);
                    // Insurance opens its selection page directly, with no breaker check or
                    // version check.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new InsuranceSelectionPage());
                    break;

                case "39":
                    {
                        PrinoMex.Current.EvdemexEvent("menu.boarding_card", "Click menu", "", "Click menu icon boarding card", DateTime.Now);
                        // Shared re-entry guard. It is a plain field with no lock, so it only
                        // stops repeat taps that arrive on the same thread while a case is
                        // running. Every path must clear it, which the finally block below does.
                        if (_isProcessing) return;
                        _isProcessing = true;
                        // page and currentPage are the same object. page is its ContentPage form,
                        // used for the second sign, the error dialog and the removal in finally.
                        var page = (ContentPage)currentPage;
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        try
                        {
                            // The same page gets the sign twice here, once as Page and once as
                            // ContentPage. The removal in the try and the one in the finally both
                            // run on success.
                            FullWaitingSign.ShowWaitingSign(page);
                            // When isCircuitBreaker returns false, the try skips to the removal
                            // below, so the sign is cleared and this case shows nothing more.
                            if (PrinoMex.Current.isCircuitBreaker("39", currentPage, true, "MENU"))
                            {
                                // The travel-card breaker list is cached on the settings object
                                // and refetched only when it is missing or holds an error.
                                if (PrinoMex.Current.TVCCircuitBreakers is null || PrinoMex.Current.TVCCircuitBreakers.IsError())
                                {
                                    // tvcCircuit is only another name for PrinoMex.Current. The
                                    // list stored on it below is what later taps read back.
                                    var tvcCircuit = PrinoMex.Current;
                                    var circuitBreaker = await PrinoMex.Current.Connection.GetTVCCircuitBreaker();
                                    tvcCircuit.TVCCircuitBreakers = circuitBreaker;
                                }

                                // Here a false result from CheckCircuitBreaker means the
                                // apply-card feature is open; a true result means it is blocked.
                                if (!PrinoMex.Current.Connection.CheckCircuitBreaker(PrinoMex.Current.TVCCircuitBreakers,
                                    TravelCardMenu.Apply_Card, currentPage, true))
                                {
                                    // CheckStatusApplyCard picks between replacing a card and a
                                    // new application. IsReplace true sends OldCard to the
                                    // replace-confirm page; otherwise a DetailPage opens with
                                    // null.
                                    var dataInfo = await PrinoMex.Current.Connection.CheckStatusApplyCard();

                                    if (dataInfo != null && !dataInfo.IsError())
                                    {
                                        if (dataInfo.IsReplace)
                                        {
                                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new CardReplaceConfirmPage(dataInfo.OldCard));
                                        }
                                        else
                                        {
                                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DetailPage(null));
                                        }
                                    }
                                    else
                                    {
                                        // dataInfo can be null here; the error dialog then gets a
                                        // null result.
                                        await ErrorUtils.ShowErrorDialog(page, dataInfo);
                                    }
                                }
                            }
                            // On success the sign is removed here through currentPage and again in
                            // finally through page. On an exception only the finally removal runs,
                            // because the empty catch ends the try.
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            // Clearing the guard in finally is what lets the next tap through,
                            // whether the case succeeded, threw or was blocked by a breaker.
                            _isProcessing = false;
                        }
                    }
                    break;
                case "37":

                    // Codes "37" and "43" share one helper; the menu code is passed on so the
                    // helper can tell them apart.
                    await GotoCar4CashPage(currentPage, menu);

                    break;
                case "40":
                    PrinoMex.Current.EvdemexEvent("menu.request_certificate", "Click menu", "", "Click menu icon request certificate", DateTime.Now);
                    // Here the breaker check comes before the waiting sign, so a blocked feature
                    // never shows the sign.
                    if (PrinoMex.Current.isCircuitBreaker("40", currentPage, true, "MENU"))
                    {
                        FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                        var fssPreValidationRes = await PrinoMex.Current.Connection.FSSPreValidationCheck();
                        // A null result and an error result take the same path, and in the null
                        // case ErrorUtils receives null.
                        if (fssPreValidationRes == null || fssPreValidationRes.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(currentPage, fssPreValidationRes);
                        }
                        else {
                            // Result is a business flag from the prevalidation service. False
                            // means the service replied without error but the user cannot
                            // continue, so a generic unexpected error is shown.
                            if (fssPreValidationRes.Result)
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new FSSProductDetailPage());
                            }
                            else
                            {
                                await currentPage.DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                            }
                        }
                        // The sign is removed only after the awaited dialog or push completes, so
                        // it stays up while the error or unexpected-error alert is open.
                        FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                    }
                    break;
                case "41":
                    // This tag goes through IFinHelper rather than PrinoMex.PostEvent, with the
                    // same event name that code "48" sends.
                    IFinHelper.TagPostEvent("ClickApplyLoanMenu", "Y");
                    // The device-model check matches exact hardware strings, so a model reported
                    // under any other string is allowed through.
                    if (Device.RuntimePlatform == Device.iOS && (DeviceInfo.Current.DeviceModelHardwareString == "iPhone 4S" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5C"))
                    {
                        await currentPage.DisplayAlert(null, DigitalLendingResources.error_message_device_not_supported, StringResources.button_ok);
                    }
                    else if (PrinoMex.Current.isCircuitBreaker(menu, currentPage, true, "MENU"))
                    {
                        // Reached only on a supported device with the breaker open. The menu code
                        // itself is passed as the breaker key.
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(currentPage);
                            // IFinCheckAppReady receives the page and returns a bool. This case
                            // adds no message of its own when the result is false.
                            bool isMigrationAppReady = await Migrations.AlertAndNotifySYRORELUser.IFinCheckAppReady((ContentPage)currentPage);
                            // Returning here skips the removal at the end of the try, but the
                            // finally block still clears the waiting sign.
                            if (!isMigrationAppReady) return;

                            // The IFIN upto model is fetched once and reused below for the block
                            // check and for all three recommend-message checks.
                            var modelIFINUpto = await Migrations.AlertAndNotifySYRORELUser.GetIFINUptoModel();
                            // The app is blocked only when the server both asks to block and says
                            // this app version is invalid.
                            if (modelIFINUpto.IsBlockApp && !modelIFINUpto.IsValidAppVersion)
                            {
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                // Shows a fixed Thai fallback when the server sends no block
                                // message.
                                var message = modelIFINUpto.BlockAppMessage.IsNoValue() ? "ขออภัย ซันไรส์โมบายแอพพลิเคชั่น ไม่รองรับการทำรายการนี้ กรุณาอัพเดท ซันไรส์โมบายแอพพลิเคชั่น ให้เป็นเวอร์ชั่นล่าสุด" :
                                    modelIFINUpto.BlockAppMessage;
                                // The block popup carries only the message. The recommend popups
                                // below also pass a page for the popup to take.
                                Migrations.AlertAndNotifySYRORELUser.ShowMessagePopup((ContentPage)currentPage, message);
                                return;
                            }

                            // The draft ID comes from local SQLite storage and is sent to the
                            // server so it can report the state of that draft.
                            IFinModel.Instance.DraftId = IFinHelper.GetDraftIDFromSQLite();
                            // The list request is sent the draft ID just stored on
                            // IFinModel.Instance, so the model and the request carry the same
                            // value.
                            var iFinListApp = await PrinoMex.Current.Connection.IFinListApplication(IFinModel.Instance.DraftId);
                            // A null list is replaced by an empty one, so the flag checks below
                            // never hit a null.
                            RegisterStatusDetailModel.Current.IFinApplicationList = iFinListApp ?? new ListIFinApplication();
                            
                            // if regist again and still have some draft -> show popup
                            if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 1 || RegisterStatusDetailModel.Current.IFinApplicationList.flag == 2)
                            {
                                // Availability is checked before downtime, and either error stops
                                // the flow before any page is built.
                                var serviceAvailableResult = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();
                                // The availability alert goes through IFinHelper with the full
                                // result, and then the case returns; the finally removes the sign
                                // again.
                                if (serviceAvailableResult.IsError())
                                {
                                    FullWaitingSign.RemoveWaitingSign(currentPage);
                                    await IFinHelper.ShowServiceAvailableDisplayAlert(currentPage, serviceAvailableResult);
                                    return;
                                }

                                var serviceDowntimeResult = await PrinoMex.Current.Connection.DGLLoan_CheckServiceDowntime();
                                if (serviceDowntimeResult.IsError())
                                {
                                    FullWaitingSign.RemoveWaitingSign(currentPage);
                                    // The final argument 1 removes one page from the stack along
                                    // with the push, so Back does not return to the menu.
                                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new ESignatureNDIDUnsuccessPage(serviceDowntimeResult), 1);
                                    return;
                                }

                                // pageGotoIFin starts null, and each branch below assigns it.
                                ContentPage pageGotoIFin = null;

                                // A pending push notification can force where the flow starts.
                                // With no notification, the flag alone decides.
                                var dglAppFlowParam = (PushNotificationInfo.Current?.DglAppFlow).ObjToStr();

                                // With no notification, flag 1 opens a fresh product page after
                                // all drafts are deleted, and flag 2 resumes from the save point
                                // read out of SQLite.
                                if (dglAppFlowParam.IsNoValue())
                                {
                                    if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 1)
                                    {
                                        // Starting fresh deletes every local draft before the
                                        // product page opens.
                                        IFinHelper.DeleteAllDraft();
                                        pageGotoIFin = new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD);
                                    }
                                    else
                                    {
                                        // The save point is loaded into IFinModel.Instance before
                                        // GetPageGotoDraft is called. The notification branch
                                        // below repeats the same pair of calls.
                                        IFinModel.Instance.LatestSavePoint = IFinPage.ReadDataFromSQLite();
                                        pageGotoIFin = IFinPage.GetPageGotoDraft();
                                    }
                                }
                                else
                                {
                                    // Notification flows are matched without regard to case, using
                                    // the invariant culture, so "ESIGN-ICONFIRM" also opens the
                                    // iConfirm page. Any other non-empty value resumes the draft,
                                    // as flag 2 does.
                                    if ("esign-iconfirm".Equals(dglAppFlowParam, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        pageGotoIFin = new ESignatureIConfirmPage();
                                    }
                                    else if ("esign-app-status".Equals(dglAppFlowParam, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        pageGotoIFin = new IFinApplicationListPage();
                                    }
                                    else
                                    {
                                        IFinModel.Instance.LatestSavePoint = IFinPage.ReadDataFromSQLite();
                                        pageGotoIFin = IFinPage.GetPageGotoDraft();
                                    }

                                    // CLEAR push notification data
                                    PushNotificationInfo.Current = null;
                                }

                                // check dropLead when user register again
                                if (pageGotoIFin is IFinProductDetailPage)
                                {
                                    // A fresh product page may first get a recommend popup. The
                                    // popup receives the page instead of this case pushing it, and
                                    // the case then returns.
                                    if (modelIFINUpto.IsShowRecommend && !modelIFINUpto.ShowRecommendMessage.IsNoValue())
                                    {
                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                        Migrations.AlertAndNotifySYRORELUser.ShowMessagePopup((ContentPage)currentPage, modelIFINUpto.ShowRecommendMessage, pageGotoIFin);
                                        return;
                                    }
                                    else
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, pageGotoIFin);
                                    }
                                }
                                else
                                {
                                    // Every target other than the fresh product page goes through
                                    // GetReConfirmPINPage, and the PIN page it returns is pushed
                                    // in place of the target.
                                    ContentPage reConfirmPinPage = await MenuUtils.GetReConfirmPINPage(currentPage, pageGotoIFin);
                                    // A null PIN page means nothing is opened and no message is
                                    // shown.
                                    if (reConfirmPinPage != null)
                                    {
                                        // flag is read again here after the notification branch
                                        // may have chosen another page, so a flag-1 user who
                                        // arrives through a notification still gets the
                                        // fresh-application message.
                                        if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 1)
                                        {
                                            if (modelIFINUpto.IsShowRecommend && !modelIFINUpto.ShowRecommendMessage.IsNoValue())
                                            {
                                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                                Migrations.AlertAndNotifySYRORELUser.ShowMessagePopup((ContentPage)currentPage, modelIFINUpto.ShowRecommendMessage, reConfirmPinPage);
                                                return;
                                            }
                                            else
                                            {
                                                await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, reConfirmPinPage);
                                            }
                                        }
                                        else
                                        {
                                            // The draft path uses its own recommend message,
                                            // separate from the fresh-application message.
                                            if (modelIFINUpto.IsShowRecommend && !modelIFINUpto.ShowRecommendMessageDraft.IsNoValue())
                                            {
                                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                                Migrations.AlertAndNotifySYRORELUser.ShowMessagePopup((ContentPage)currentPage, modelIFINUpto.ShowRecommendMessageDraft, reConfirmPinPage);
                                                return;
                                            }
                                            else
                                            {
                                                await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, reConfirmPinPage);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any flag other than 1 or 2 skips the service checks and the
                                // notification handling, and opens IFinPage directly.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new IFinPage());
                            }
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            // Releases the model reference held across the awaits.
                            modelIFINUpto = null;
                        }
                        catch (Exception e)
                        {
                            // Helper.DebugError receives the page and the exception. The sign is
                            // then removed here and once more in finally.
                            Helper.DebugError(currentPage, e);
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                    }
                    break;
                case "48":
                    // Code "48" runs the same device and breaker checks as code "41" but hands the
                    // rest of the flow to GotoNewCustomerFlowAsync.
                    IFinHelper.TagPostEvent("ClickApplyLoanMenu", "Y");
                    if (Device.RuntimePlatform == Device.iOS && (DeviceInfo.Current.DeviceModelHardwareString == "iPhone 4S" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5C"))
                    {
                        await currentPage.DisplayAlert(null, DigitalLendingResources.error_message_device_not_supported, StringResources.button_ok);
                    }
                    else if (PrinoMex.Current.isCircuitBreaker(menu, currentPage, true, "MENU"))
                    {
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(currentPage);
                            await IFinHelper.GotoNewCustomerFlowAsync(currentPage);
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        catch (Exception e)
                        {
                            Helper.DebugError(currentPage, e);
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                    }
                    break;
                case "42":
                    // The credit-card menu logs under ApplyCreditCard before the device check, so
                    // taps from refused devices are still counted.
                    PrinoMex.Current.PostEvent("ApplyCreditCard", "ClickApplyCreditCardMenu", "Y");
                    if (Device.RuntimePlatform == Device.iOS && (DeviceInfo.Current.DeviceModelHardwareString == "iPhone 4S" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5" || DeviceInfo.Current.DeviceModelHardwareString == "iPhone 5C"))
                    {
                        await currentPage.DisplayAlert(null, DigitalLendingResources.error_message_device_not_supported, StringResources.button_ok);
                    }
                    else if (PrinoMex.Current.isCircuitBreaker(menu, currentPage, true, "MENU"))
                    {
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(currentPage);
                            // The sign is removed right after the readiness call, so the update
                            // prompt shows without it. The deep-link branch raises it again for
                            // its own call.
                            var migrateFlowCheck = await PrinoMex.Current.Connection.CheckAppReadyPDPACC();

                            FullWaitingSign.RemoveWaitingSign(currentPage);

                            // The error code is compared in both letter cases, but only these two
                            // spellings. Cancel still resets to the overview or login page, unlike
                            // M0671 in the other cases.
                            if (migrateFlowCheck.IsError() && (migrateFlowCheck.ErrorCode == "M0612" || migrateFlowCheck.ErrorCode == "m0612"))
                            {
                                var isConfirmUpdate = await NavigationUtils.GetCurrentPage().DisplayAlert(null, migrateFlowCheck.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                                if (isConfirmUpdate)
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                                else {
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                            }
                            else
                            {
                                // syrorel deep link
                                FullWaitingSign.ShowWaitingSign(currentPage);
                                // CheckFlagDeeplinkUChoose chooses between an outside target and
                                // the in-app page. Result true with a non-null ResultValue opens
                                // that value through the platform launcher; otherwise
                                // DigitalLendingPage opens.
                                var result = await PrinoMex.Current.Connection.CheckFlagDeeplinkUChoose();
                                if (result.Result && result.ResultValue != null)
                                {
                                    // The external launch is not awaited, and it runs only when
                                    // the flag is set and a value is present.
                                    Xamarin.Essentials.Launcher.OpenAsync(result.ResultValue);
                                }
                                else
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DigitalLendingPage());
                                }
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                            }
                        }
                        catch (Exception e)
                        {
                            Helper.DebugError(currentPage, e);
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                    }
                    break;
                case "43":


                    await GotoCar4CashPage(currentPage, menu);


                    break;

                case "49":
                    // Code "49" checks the breaker before it raises the sign, so a blocked feature
                    // returns with no sign shown.
                    if (PrinoMex.Current.isCircuitBreaker(menu, currentPage, true, "MENU"))
                    {
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        // The debenture registration reply leads to one of four outcomes: the
                        // unsuccess page, the M0671 update prompt, a generic error dialog, or, on
                        // success, a page chosen by whether CustomerID is filled.
                        var debentureCust = await PrinoMex.Current.Connection.GetRegisterDebenture();
                        if (debentureCust.IsError())
                        {
                            // IsUnsuccessPage is a nullable flag. Only an explicit true opens the
                            // unsuccess page, which receives only the error message.
                            if (debentureCust.IsUnsuccessPage == true)
                            {
                                ResultEntity result = new ResultEntity();
                                result.ErrorMessage = debentureCust.ErrorMessage;
                                await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DebentureDOPAUnsuccessPage(result));
                            }
                            else if (debentureCust.ErrorCode == "M0671")
                            {
                                // Here ErrorCode must equal "M0671" exactly, because it is not
                                // trimmed as in codes "26", "31" and "33".
                                var isConfirmUpdate = await NavigationUtils.GetCurrentPage().DisplayAlert(null, debentureCust.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                                if (isConfirmUpdate)
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                            }
                            else
                            { ErrorUtils.ShowErrorDialog(currentPage, debentureCust); }
                        }
                        else if (debentureCust.CustomerID.IsNullOrEmptyOrWhiteSpace())
                        {
                            // On a successful reply, a null, empty or whitespace CustomerID opens
                            // the check-register page, and a filled one opens the debenture menu.
                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new CheckRegisterDebenturePage());
                        }
                        else
                        {
                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DebentureMenuPage());
                        }
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                    }
                    break;

                case "50":
                    // The guard is set before the breaker check, so the check itself counts as
                    // processing.
                    if (_isProcessing) return;
                    _isProcessing = true;
                    // Code "50" is checked against breaker key "45", not its own code.
                    if (PrinoMex.Current.isCircuitBreaker("45", currentPage, true, "MENU"))
                    {
                        // These two analytics events go out only after the breaker lets the
                        // feature through.
                        PrinoMex.Current.SendAnalyticsEvent("KSE", "ClickKSETabIcon", "KSE icon");
                        PrinoMex.Current.SendAnalyticsEvent("KSE", "ClickKSEPriviledge", "KSE Menu");

                        FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                        try
                        {
                            // The KSE version reply has three outcomes: an error message opens the
                            // red KSE screen, Data true opens the privilege page, and Data false
                            // offers an update.
                            var response = await PrinoMex.Current.Connection.CheckAppVersionKSEService();
                            // Any error message sends the user to the red final screen; the Data
                            // flag is read only when the message is empty.
                            if (!string.IsNullOrEmpty(response.ErrorMessage))
                            {
                                await NavigationUtils.PushPageWithoutTabBar(currentPage as ContentPage,
                                    new KSEFinalScreen(BrasaRex.Views.KSE.Feature.Mode.RED, KSEResources.kse_privilegePage_privilege, 
                                    KSEResources.kse_finalpage_information_not_ready_header,
                                    KSEResources.kse_error_message,
                                    KSEResources.kse_done));
                            }
                            else
                            {
                                // Data false means this app version is too old for the service.
                                if (response.Data)
                                {
                                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage,
                                        new Views.KSE.Feature.PrivilegePage());
                                }
                                else
                                {
                                    // Declining the update leaves the user on the current page.
                                    // Accepting only opens the store, with no reset to the
                                    // overview page as in code "26".
                                    var isConfirmUpdate = await currentPage.DisplayAlert("",
                                StringResources.Notification_Update, StringResources.button_ok,
                                StringResources.button_Cancel);
                                    if (isConfirmUpdate)
                                    {
                                        NavigationUtils.GoToSyrorelAppStore();
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A thrown exception ends on the same red KSE screen as a server error
                            // message, so both kinds of failure show one screen.
                            await NavigationUtils.PushPageWithoutTabBar(currentPage as ContentPage,
                                    new KSEFinalScreen(BrasaRex.Views.KSE.Feature.Mode.RED, KSEResources.kse_privilegePage_privilege,
                                    KSEResources.kse_finalpage_information_not_ready_header,
                                    KSEResources.kse_error_message,
                                    KSEResources.kse_done));
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                            _isProcessing = false;
                        }
                    }
                    else
                    {
                        // Clears the guard on the blocked path, since the finally block above only
                        // covers the try.
                        _isProcessing = false;
                    }
                    break;

                case "51":
                    if (_isProcessing) return;
                    // The guard is taken just before the try, so the finally that clears it covers
                    // everything after this point.
                    _isProcessing = true;
                    try
                    {
                        // The event is posted before the breaker check, so blocked taps are still
                        // counted.
                        PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftMenu", "Y");
                        if (PrinoMex.Current.isCircuitBreaker("51", currentPage, true, "MENU"))
                        {
                           await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new TransferSwiftLandingPage());
                        }
                    }
                    finally
                    {
                        // The guard is cleared even if the circuit check or the push throws.
                        _isProcessing = false;
                    }
                    break;

                case "46":
                    // The sign goes up before the breaker check and is removed after the if, so a
                    // blocked feature also clears it.
                    FullWaitingSign.ShowWaitingSign(currentPage);
                    if (PrinoMex.Current.isCircuitBreaker("46", currentPage, true, "MENU"))
                    {
                        try
                        {
                            bool isMigratedSavings = false, isMigratedLoan = false, isMigratedCommonLoan = false;
                            var accountList = new AccountList();
                            // The coop account list is the only source both for membership and for
                            // the three migration flags passed to the next page.
                            accountList = await PrinoMex.Current.Connection.GetCoopAccount();

                            if (!accountList.IsError())
                            {
                                bool isCoopMember = false;
                                // Goes through every account and sets each migration flag once any
                                // coop account has that type. A single coop account of any type is
                                // enough to make the user a member.
                                foreach (var account in accountList.Account)
                                {
                                    // Flags are only ever set, never cleared, so the order of the
                                    // accounts does not matter. For example, one coop deposit
                                    // account and one coop loan account give savings true, loan
                                    // true and common loan false.
                                    if (account.IsCoopAccount)
                                    {
                                        if (account.IsCoopDepositAccount)
                                            isMigratedSavings = true;

                                        if (account.IsCoopLoanAccount)
                                            isMigratedLoan = true;

                                        if (account.IsCoopCommonLoanAccount)
                                            isMigratedCommonLoan = true;

                                        isCoopMember = true;
                                    }
                                }

                                // A successful list with no coop account still goes to the error
                                // dialog, which receives the list itself.
                                if (isCoopMember)
                                {
                                    ResultEntity response = new ResultEntity();
                                    // The consent code is sent as the string form of the enum's
                                    // hash code, which for an enum is its underlying integer.
                                    response = await PrinoMex.Current.Connection.CheckCoopTermAndCondision(SubTypeTermandConditions.ConsentOpenSYROREL.GetHashCode().ToString());
                                    // A false Result opens the coop terms page with the three
                                    // flags; true skips it and opens the coop main page with the
                                    // same flags.
                                    if (!response.Result)
                                    {
                                        // The flags are passed in the order loan, savings, common
                                        // loan, which differs from the order in which they are
                                        // declared above.
                                        var coopTermAndCondition = new CoopTermAndCondition(isMigratedLoan, isMigratedSavings, isMigratedCommonLoan);
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.CoopTermAndCon, coopTermAndCondition, RegisterResources.H_TermAndCond, navimode: TermandConditionsPage.NavigationBarMode.Close));
                                    }
                                    else
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new CoopMainPage(isMigratedLoan, isMigratedSavings, isMigratedCommonLoan)); ;
                                    }
                                }
                                else await ErrorUtils.ShowErrorDialog(currentPage, accountList);
                            }
                            else
                            {
                                // Both branches show the same dialog; M0557 gets no special
                                // handling.
                                if (accountList.ErrorCode == "M0557")
                                {
                                    await ErrorUtils.ShowErrorDialog(currentPage, accountList);
                                }
                                else await ErrorUtils.ShowErrorDialog(currentPage, accountList);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception shows its raw message in a custom alert with a literal
                            // OK label rather than a resource.
                            await CustomActionAlert.DisplayAlert("", ex.Message, "OK");
                        }
                    }
                    // This removal runs on every path, blocked or not, because it sits outside
                    // both the breaker check and the try.
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    break;
                case "1001":
                    {
                        // The profile is fetched before the page is built, so the edit page opens
                        // with server data. No waiting sign is shown during this call.
                        var profileData = await PrinoMex.Current.Connection.GetProfileAccount();
                        if (profileData.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(currentPage, profileData);
                            return;
                        }
                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new EditProfilePage(profileData));
                    }
                    break;
                case "1002":
                    {
                        // LoadCompanyList takes the page and a lending type. Codes "1002" and
                        // "1003" differ only in CreditCard versus Loan.
                        var getListProduct = await DigitalLendingPage.LoadCompanyList(currentPage, DigitalLendingType.CreditCard);
                        // An empty list opens nothing. LoadCompanyList is expected to have told
                        // the user why.
                        if (getListProduct.Count > 0)
                        {
                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DigitalLendingOfProductPage(getListProduct)); ;
                        }
                    }
                    return;
                case "1003":
                    {
                        var getListLoanProduct = await DigitalLendingPage.LoadCompanyList(currentPage, DigitalLendingType.Loan);
                        if (getListLoanProduct.Count > 0)
                        {
                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new DigitalLendingOfProductPage(getListLoanProduct));
                        }
                    }
                    return;
                case "1004":
                    {
                        // The register terms page is typed as Page because it is only passed to
                        // Navigation.PushAsync, which accepts any Page.
                        Page registerPage = new TermandConditionsPage(SubTypeTermandConditions.Register,
                       new RegisterTermCallBack()
                       , RegisterResources.H_TermAndCond, navimode: TermandConditionsPage.NavigationBarMode.Close);
                        // Pushed on the normal navigation stack, unlike the other cases, so the
                        // tab bar stays visible.
                        await currentPage.Navigation.PushAsync(registerPage);
                    }
                    break;
                case "1005":
                    // Code "1005" switches the main tab instead of pushing a page, so currentPage
                    // is not used.
                    NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.SettingsTab);
                    break;
                case "36":
                    {
                        // The language is set before any NDID call in this case.
                        NDIDUtils.SetLanguage();
                        PrinoMex.Current.PostEvent("ApplyNewAccount", "ClickOpenNewAccountMenu", "Y");
                        FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);

                        bool process = true;
                        try
                        {
                            // The request-state check sends the two NDID transaction IDs kept on
                            // PrinoMex.Current.
                            var checkRequestState = await PrinoMex.Current.Connection.CheckRequestState(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                            // The state check is handled in a posted callback that is not awaited,
                            // and it writes the shared resultNDID field. The waiting sign below
                            // comes down before that callback runs, and the local process value it
                            // updates is never read after.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (!checkRequestState.IsError())
                                {
                                    // resultNDID is a shared field, so it keeps the flow from the
                                    // latest successful check after this method has returned.
                                    resultNDID = NDIDUtils.GetflowNDID_OpenAccount(checkRequestState.ResultValue);
                                }
                                else
                                {
                                    // Short-circuit: once process is false, ErrorHandle is not
                                    // called again.
                                    process = process && await NDIDUtils.ErrorHandle(4, checkRequestState, NDIDUtils.FUNC_CHECK_REQUEST_STATE);
                                }
                            });
                        }
                        catch (Exception) { }

                        FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                    }
                    break;
                case "52":
                    try
                    {
                        // The try covers only the event and the push, so any failure in them ends
                        // the case with no message.
                        PrinoMex.Current.EvdemexEvent("menu.open_saving", "Click menu", "", "Click menu icon open saving account", DateTime.Now);
                        // The product list page receives false. This case has no breaker check,
                        // unlike code "53".
                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new OpenAccProductListPage(false));
                    }
                    catch (Exception) { }

                    break;
                case "53":

                    // Code "53" follows the same request-state pattern as "36", but only behind
                    // the "53" breaker and without the SetLanguage call.
                    if (PrinoMex.Current.isCircuitBreaker("53", currentPage, true, "MENU"))
                    {
                        PrinoMex.Current.PostEvent("DSavingAccountApplyNewAccount", "ClickOpenNewAccountMenu", "Y");

                        FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);

                        bool processJHW = true;
                        try
                        {
                            var checkRequestState = await PrinoMex.Current.Connection.CheckRequestStateJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                            // Same posted pattern as code "36", using the JHW transaction IDs and
                            // the resultNDIDJHW field.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (!checkRequestState.IsError())
                                {
                                    resultNDIDJHW = NDIDUtils.GetflowNDID_OpenAccountJHW(checkRequestState.ResultValue);
                                }
                                else
                                {
                                    processJHW = processJHW && await NDIDUtils.ErrorHandle(4, checkRequestState, NDIDUtils.FUNC_CHECK_REQUEST_STATE_JHW);
                                }
                            });
                        }
                        catch (Exception) { }

                        FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                    }

                    break;
                case "66":
                    {
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        // Both calls run one after the other before either is checked. The AnyID
                        // result is only used if the RTP account list reports a missing PromptPay
                        // account.
                        var model = await PrinoMex.Current.Connection.ListPromptPayAccountForRTP();
                        var checkRespons = await PrinoMex.Current.Connection.CheckMenuAnyID();
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                        // A successful RTP list opens the RTP register terms page, and the AnyID
                        // result goes unused.
                        if (!model.IsError())
                        {
                            var termCallback = new RTPTermCallback(RTPRequest.Register);
                            await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.RTPRegister, termCallback, RTPResources.RTP_Term, navimode: TermandConditionsPage.NavigationBarMode.Close));
                        }
                        else if (model.ErrorCode == "M0302" || model.ErrorCode == "K0302")
                        {
                            // M0302 and K0302 are handled the same way. The dialog offers
                            // register-PromptPay or cancel, and cancel ends the case.
                            var isConfirmUpdate = await CustomActionAlert.DisplayAlert("", model.ErrorMessage, TransferResources.btn_register_promptpay, RegisterResources.CANCEL, true, DestructionPosition.Right, true);
                            if (isConfirmUpdate)
                            {
                                if (!checkRespons.IsError())
                                {
                                    var termCallback = new RegisterPromptPayTermCallBack(checkRespons);
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.RegisterPromptpay,
                                        termCallback
                                        , RegisterResources.H_TermAndCond, navimode: TermandConditionsPage.NavigationBarMode.Close));
                                }
                                else
                                {
                                    // When the AnyID check itself failed, a result page with a
                                    // failure image is pushed with the tab bar visible, carrying
                                    // that failed result.
                                    ResultAppFromCallback callback = new UniversalQRScanPageResultAppFromCallback();
                                    await NavigationUtils.PushPageWithTabBar(currentPage, new ResultAppFromPage(checkRespons, "", "", ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"), "", "", callback, false));
                                }
                            }
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(currentPage, model);
                        }
                    }
                    break;
                case "59":
                    // DVPRedirectPage is called without currentPage.
                    await DVPUtils.DVPRedirectPage();
                    break;
                case "67":
                    {
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        // The variable name aside, this lists mutual fund accounts. The one with
                        // the lowest AccID is passed to the search page.
                        var getListPromptpayInformation = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(AccountType.MutualFund.GetHashCode(), true);
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                        // A null list, a null Account collection or an empty one each lead to the
                        // not-available alert. For example, accounts with AccID 7 and AccID 3 pass
                        // the AccNo of AccID 3.
                        if (getListPromptpayInformation != null && getListPromptpayInformation.Account != null && getListPromptpayInformation.Account.Count > 0)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                new MutualFundSearchFund(getListPromptpayInformation.Account.OrderBy(c => c.AccID).First().AccNo));
                        }
                        else
                        {
                            await CustomActionAlert.DisplayAlert("", StringResources.KCC_All_Not_Available, null, RegisterResources.OK, false);
                        }
                    }
                    break;
                case "68":
                    {
                        // The email edit page receives the flags false and true as constructor
                        // arguments, and no server call happens first.
                        var editPage = new BrasaRex.Views.EmailVerification.EmailVerificationEditInfoPage(false, true);
                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, editPage);
                    }
                    break;
                
                case "69":
                    {
                        BrasaRex.DTO.SystemConfigList configLit = null;
                        // The marketplace settings are fetched by the config name "MKP", and
                        // MKP_CLOSE_MODE is picked out of that list below.
                        configLit = await PrinoMex.Current.Connection.ListConfigByConfigName("MKP");
                        if (configLit == null || configLit.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(currentPage, configLit);
                        }
                        else
                        {
                            // Throws if MKP_CLOSE_MODE is missing from the config list, and that
                            // exception is not caught here. Any value other than "0" closes the
                            // marketplace.
                            var mkpCloseMode = configLit.Configs.Where(x => x.ConfigName == "MKP_CLOSE_MODE").FirstOrDefault().ConfigValue;
                            // Ncb is a fixed "1" passed as the third argument to ListBanner; the
                            // other arguments are also fixed strings.
                            string Ncb = "1";
                            if (mkpCloseMode != "0")
                            {
                                // The error code is overwritten so the dialog shows the return
                                // message instead of the server's.
                                configLit.ErrorCode = DebentureHistoryResources.Error_Return;
                                await ErrorUtils.ShowErrorDialog(currentPage, configLit);
                                // This break leaves the switch straight from inside the nested
                                // blocks, so the banner fetch is skipped.
                                break;
                            }
                            var listbanner = await PrinoMex.Current.Connection.ListBanner("1", "1", Ncb, "1", "1", "0");

                            // Banners are used only when there is no error and Result is true. An
                            // error or a false Result ends the case with no message.
                            if (!listbanner.IsError() && listbanner.Result)
                            {
                                // Banners are ordered by sort order, then by newest publish date,
                                // and the QR scanner gets them in that order.
                                var banners = listbanner.Banners.OrderBy(x => x.SortOrder).ThenByDescending(x => x.PublishDate).ToList();
                                // An empty list after sorting is reported through the error
                                // dialog, which receives the banner reply.
                                if (banners.Count > 0)
                                {
                                    // The scanner push is posted to the main thread and not
                                    // awaited, so this method returns before the page appears.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                            new QRScanner(banners));
                                    });
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(currentPage, listbanner);
                                }
                            }
                        }
                    }
                    break;
                case "200":
                case "201":
                case "202":
                case "203":
                case "204":
                case "205":
                case "206":
                case "207":
                case "208":
                case "209":
                case "210":
                case "211":
                    {
                        // The product page is pushed first, so the message sent below reaches a
                        // page already listening. Code "200" sets no product and stops after the
                        // push.
                        var addProductPage = new AddProductPage();
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, addProductPage);
                        Account accountProduct = null;
                        // The nested switch reads the menu code again to pick the product. Each
                        // case builds a new Account with a label and an AccountType.
                        switch (menu)
                        {
                            case "201":
                                var Product1 = new Account();
                                Product1.AccountTypeSting = NewLoanResources.loan_savings;
                                Product1.AccountType = AccountType.Saving;
                                accountProduct = Product1;
                                break;
                            case "202":
                                var Product2 = new Account();
                                Product2.AccountTypeSting = NewLoanResources.loan_current;
                                Product2.AccountType = AccountType.Current;
                                accountProduct = Product2;
                                break;
                            case "203":
                                var Product3 = new Account();
                                Product3.AccountTypeSting = EWalletResource.EWallet_SelectAccount;
                                Product3.AccountType = AccountType.EWallet;
                                accountProduct = Product3;
                                break;
                            case "204":
                                var Product4 = new Account();
                                Product4.AccountTypeSting = NewLoanResources.loan_fixed;
                                Product4.AccountType = AccountType.Fixed;
                                accountProduct = Product4;
                                break;
                            case "205":
                                var Product5 = new Account();
                                Product5.AccountTypeSting = NewLoanResources.loan_mutual_fund;
                                Product5.AccountType = AccountType.MutualFund;
                                accountProduct = Product5;
                                break;
                            case "206":
                                var Product6 = new Account();
                                Product6.AccountTypeSting = NewLoanResources.loan_securities;
                                Product6.AccountType = AccountType.Securities;
                                accountProduct = Product6;
                                break;
                            case "207":
                                var Product7 = new Account();
                                Product7.AccountTypeSting = NewLoanResources.loan_credit_card;
                                Product7.AccountType = AccountType.CreditCard;
                                accountProduct = Product7;
                                break;
                            case "208":
                                var Product8 = new Account();
                                Product8.AccountTypeSting = NewLoanResources.loan_sale_finance;
                                Product8.AccountType = AccountType.CreditCard;
                                // Code "208" shows the sale-finance label but uses the credit-card
                                // account type.
                                accountProduct = Product8;
                                break;
                            case "209":
                                var Product9 = new Account();
                                Product9.AccountTypeSting = NewLoanResources.loan_personal_loan;
                                Product9.AccountType = AccountType.PersonalLoan;
                                accountProduct = Product9;
                                break;
                            case "210":
                                var Product10 = new Account();
                                Product10.AccountTypeSting = NewLoanResources.loan_home_loan;
                                Product10.AccountType = AccountType.HomeLoan;
                                accountProduct = Product10;
                                break;
                            case "211":
                                var Product11 = new Account();
                                Product11.AccountTypeSting = NewLoanResources.loan_auto_finance;
                                Product11.AccountType = AccountType.AutoLoan;
                                accountProduct = Product11;
                                break;
                            default:
                                break;
                        }
                        if (accountProduct == null)
                            break;
                        // "Product" is the MessagingCenter key, and the current page is the
                        // sender.
                        MessagingCenter.Send<object, Account>(currentPage, "Product", accountProduct);
                    }
                    break;
                case "97":
                case "98":
                case "99":
                case "100":
                case "101":
                case "102":
                case "103":
                case "104":
                    {
                        // Maps codes 97–104 to modes 1–8 in order. For example, "100" gives mode 4
                        // and id 100.
                        int mode = 0;
                        switch (menu)
                        {
                            case "97":
                                mode = 1;
                                break;
                            case "98":
                                mode = 2;
                                break;
                            case "99":
                                mode = 3;
                                break;
                            case "100":
                                mode = 4;
                                break;
                            case "101":
                                mode = 5;
                                break;
                            case "102":
                                mode = 6;
                                break;
                            case "103":
                                mode = 7;
                                break;
                            case "104":
                                mode = 8;
                                break;
                            default:
                                break;
                        }
                        // mode stays 0 only if the inner switch misses, which cannot happen for
                        // the eight codes routed here. The check still keeps a page from being
                        // built with mode 0.
                        if (mode == 0)
                        {
                            break;
                        }
                        // int.Parse succeeds for every code that reaches this point, because all
                        // are plain digits. For example, "97" gives mode 1 and id 97.
                        int? id = int.Parse(menu);
                        var page0 = new InsuranceBannerProductDetail(mode, id);
                        await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, page0);
                    }
                    break;
                case "72":
                case "73":
                    // Codes "72" to "77" each take the shared guard and show the waiting sign
                    // before the try, and the finally clears both whatever happens.
                    if (_isProcessing) return;
                    _isProcessing = true;
                    FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                    try
                    {
                        // Enum.Parse uses the code as the numeric value, so codes "72"–"77" must
                        // stay equal to their MenuType values.
                        var menuType = (MenuType)Enum.Parse(typeof(MenuType), menu);
                        // If the parsed value is neither of these two types, nothing is fetched
                        // and the finally clears the sign and the guard.
                        if (menuType == MenuType.PRIVILEGE_SPECIAL_FOR_YOU || menuType == MenuType.PRIVILEGE_MONTHLY)
                        {
                            // The menu item takes its ID and name from the shared Prime values on
                            // PrinoMex.Current, and its type from the tapped code.
                            var primeMenuItem = new PrimeMenuItem
                            {
                                MenuId = PrinoMex.Current.PrimeId,
                                MenuName = PrinoMex.Current.PrimeMenuName,
                                MenuType = menuType
                            };
                            // Both fetches run in turn and are sent the citizen ID. The list call
                            // also takes the Prime menu ID, and the history call takes the menu
                            // type.
                            var privilegeList = await PrinoMex.Current.Connection.GetPrivilegeList(primeMenuItem.MenuId, PrinoMex.Current.CitizenId);
                            var privilegeHistory = await PrinoMex.Current.Connection.GetPrivilegeHistory(menuType, PrinoMex.Current.CitizenId);
                            // An error message from either call is enough to show the red Prime
                            // screen. Both replies go to the list page only when both error
                            // messages are empty.
                            if (!string.IsNullOrEmpty(privilegeList.ErrorMessage) || !string.IsNullOrEmpty(privilegeHistory.ErrorMessage))
                            {
                                // The error screen replaces one page on the stack.
                                await NavigationUtils.PushAndRemoveNavigationStack(currentPage as ContentPage, new PrimeFinalScreen(BrasaRex.Views.Prime.Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, currentPage as ContentPage), 1);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new PrimePrivilegeListPage(primeMenuItem, privilegeList, privilegeHistory));
                            }
                            // This clear is repeated in the finally block, which always runs.
                            _isProcessing = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                        _isProcessing = false;
                    }
                    break;
                case "74":
                case "75":
                    if (_isProcessing) return;
                    _isProcessing = true;
                    FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                    try
                    {
                        // Same guard, parse and red-screen pattern as "72" and "73", with one
                        // informative list fetched for the Prime ID and the citizen ID.
                        var menuType = (MenuType)Enum.Parse(typeof(MenuType), menu);
                        if (menuType == MenuType.PRIVILEGE_FINANCIAL || menuType == MenuType.PRIVILEGE_NEWS)
                        {
                            var informativeList = await PrinoMex.Current.Connection.GetInformativeList(PrinoMex.Current.PrimeId, PrinoMex.Current.CitizenId);
                            if (!string.IsNullOrEmpty(informativeList.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(currentPage as ContentPage, new PrimeFinalScreen(BrasaRex.Views.Prime.Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, currentPage as ContentPage), 1);
                            }
                            else
                            {
                                // The informative list page receives the parsed menu type, so "74"
                                // and "75" open the same page type with different types.
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new InformativeListPage(menuType, PrinoMex.Current.PrimeMenuName, informativeList));
                            }
                            _isProcessing = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                        _isProcessing = false;
                    }
                    break;
                case "76":
                    if (_isProcessing) return;
                    _isProcessing = true;
                    FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                    try
                    {
                        // Code "76" parses and compares in one step, and GetAdvisory needs only
                        // the Prime ID.
                        if ((MenuType)Enum.Parse(typeof(MenuType), menu) == MenuType.PRIVILEGE_ADVISORY)
                        {
                            var advisory = await PrinoMex.Current.Connection.GetAdvisory(PrinoMex.Current.PrimeId);
                            if (!string.IsNullOrEmpty(advisory.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(currentPage as ContentPage, new PrimeFinalScreen(BrasaRex.Views.Prime.Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, currentPage as ContentPage), 1);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new AdvisoryPage(advisory));
                            }
                            _isProcessing = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                        _isProcessing = false;
                    }
                    break;
                case "77":
                    if (_isProcessing) return;
                    _isProcessing = true;
                    FullWaitingSign.ShowWaitingSign(currentPage as ContentPage);
                    try
                    {
                        var menuType = (MenuType)Enum.Parse(typeof(MenuType), menu);
                        // Unlike "72" and "73", the menu item is built here before the type check,
                        // so it exists even when the type does not match.
                        var primeMenuItem = new PrimeMenuItem
                        {
                            MenuId = PrinoMex.Current.PrimeId,
                            MenuName = PrinoMex.Current.PrimeMenuName,
                            MenuType = menuType
                        };
                        if (menuType == MenuType.PRIVILEGE_ACTIVITY)
                        {
                            // The two fetches run one after the other, and either error message
                            // leads to the red final screen.
                            var activityList = await PrinoMex.Current.Connection.GetActivityList(primeMenuItem.MenuId);
                            // GetActivityHistory takes no arguments, unlike the privilege history,
                            // which is sent the menu type and the citizen ID.
                            var activityHistory = await PrinoMex.Current.Connection.GetActivityHistory();
                            if (!string.IsNullOrEmpty(activityList.ErrorMessage) || !string.IsNullOrEmpty(activityHistory.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(currentPage as ContentPage, new PrimeFinalScreen(BrasaRex.Views.Prime.Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, currentPage as ContentPage), 1);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new ActivityListPage(primeMenuItem, activityList, activityHistory));
                            }
                            _isProcessing = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage as ContentPage);
                        _isProcessing = false;
                    }
                    break;
                case "95":
                    // Returns without awaiting anything and takes no page.
                    NavigationUtils.GotoDalviroPrimePage();
                    break;
                case "all":
                    // The all-menu entry logs two events, one of each kind, before it opens the
                    // full menu list.
                    PrinoMex.Current.EvdemexEvent("menu.all_menu", "Click menu", "", "Click menu icon all menu", DateTime.Now);
                    PrinoMex.Current.PostEvent("ChangeMenu", "ClickAllMenu", "Y");
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new AllMenuPage());
                    break;
                case "mkp_deeplink":
                    // The marketplace deep link is handled by MarketplaceUtility without
                    // currentPage.
                    await MarketplaceUtility.DeepLinkGoToMKPPage();
                    break;
                case "1":
                    // Own-account transfer opens the same TransferPage as codes "2" to "5", with
                    // an OwnAccountTransferPageCallback built with two true flags.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, new TransferPage(TransferResources.transfer_transfer_to_own_account, StringResources.button_back, previousPage: TransferPage.TransferPageState.SelectFromAccount, currentState: TransferPage.TransferPageState.SelectFromAccount,
                        callback: new OwnAccountTransferPageCallback(true, true)));
                    break;
                default:
                    {
                        // Accepting the prompt only opens the store. There is no reset to the
                        // overview page here, unlike the M0671 prompts.
                        var isConfirmUpdate = await currentPage.DisplayAlert("", StringResources.Notification_Update, StringResources.button_ok, StringResources.button_Cancel);
                        if (isConfirmUpdate)
                        {
                            NavigationUtils.GoToSyrorelAppStore();
                        }
                    }
                    break;
            }

            // The menus started above on a background task (or posted, for "35") run through these
            // local functions, which hand currentPage and cancelThead on to the feature's method.
            Task ProcessMenu15Async() => ShowCreditCardBillStatement(currentPage, cancelThead);
            // Because these are local functions, the cases above can pass them to Task.Run before
            // their declarations appear.
            Task ProcessMenu16AsyncAsync() => OpenCreditCardAccountDetail(currentPage, cancelThead);
            Task ProcessMenu17Async() => ShowCreditCardCheckBookBankAndConsent(currentPage, cancelThead);
            Task ProcessMenu18Async() => OpenELVELIA(currentPage, cancelThead);
            Task ProcessMenu22Async() => OpenScanQRUniversalCode(currentPage, cancelThead);
            Task ProcessMenu24Async() => OpenRequestToPayScan(currentPage, cancelThead);
            Task ProcessMenu25Async() => OpenEWalletRegister(currentPage, cancelThead);
            Task ProcessMenu33Async() => OpenMFAOV2(currentPage, cancelThead);
            Task ProcessMenu34Async() => OpenEasyRoboWakeUpPage(currentPage, cancelThead);
            // ProcessMenu35 is void, so it gives nothing back to the posted action that runs it.
            void ProcessMenu35() => OpenSendTon(currentPage, cancelThead);
        }
    }

}
