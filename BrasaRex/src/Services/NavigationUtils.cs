/*
 * Static helpers that move the app between pages, mostly by reading and changing the stacks of the
 * root NavigationPage in Application.Current.MainPage, so every caller shares that one global
 * navigation state. Going back to the tab host page (a TabbedPage or MainPage) unwinds modals and
 * stacked pages down to it and then selects a tab by sending a message. Pages are built by
 * InitializePage, which pairs a view with a fresh view model, links Appearing to a command and
 * starts the view model with its parameter before binding. Ticket and PIN pages are built that way
 * and handed to PushPage, whose NavigationParam chooses between a caller callback,
 * push-then-clear, replace-current and a plain push.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

using Xamarin.Forms.BehaviorsPack;

using BrasaRex.Views;
using BrasaRex.Views.Login;
using BrasaRex.Views.UserProfile.UnlockOTP;

using BrasaRex.DTO;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;

using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.Common;
using BrasaRex.Views.Overview;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.Exchange;
using BrasaRex.Views.Contact;
using BrasaRex.Views.Locate;
using BrasaRex.Views.RTP;
using BrasaRex.Views.Notification;
using BrasaRex.Views.MakeAPay;
using BrasaRex.Views.Custom;
using BrasaRex.Views.CustomPages;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.Views.TransferSwift;

namespace BrasaRex.Services
{
    public partial class NavigationUtils
    {
        /// <summary>
        /// Public mutable static, true unless some caller changes it; its value is shared
        /// process-wide.
        /// </summary>
        public static bool UseOverviewGridPage = true;

        /// <summary>
        /// Joins the type names of the root stack's pages, bottom first, e.g. "MainPage,
        /// TicketPage"; a root that is not a NavigationPage gives an empty string.
        /// </summary>
        public static void DumpMainNavigationStack()
        {
            StringBuilder output = new StringBuilder();
            if (Application.Current.MainPage is NavigationPage mainNavigationPage)
            {
                foreach (Page page in mainNavigationPage.Navigation.NavigationStack)
                {
                    // The separator goes only between names, so no leading comma is written.
                    if (output.Length > 0)
                    {
                        output.Append(", ");
                    }
                    output.Append(page.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Pushes newPage on the root stack, then removes the pages that were already on it from
        /// fromIndex upward (except tab hosts), then removes currentPage. The list is captured
        /// before the push, so newPage can never be among the removed pages. With the default
        /// fromIndex 1 the bottom page stays, while GoToOverviewPage passes 0 to clear everything.
        /// </summary>
        public static async Task PushAndRemoveNavigationStack(Page currentPage, Page newPage, int fromIndex = 1)
        {
            NavigationPage mainNavigationPage = Application.Current.MainPage as NavigationPage;
            List<Page> removingPages = new List<Page>();
            INavigation navigation = mainNavigationPage.Navigation;

            // Example: a stack [Login, A, B] with fromIndex 1 collects A and B, and Login at index
            // 0 is skipped by the start index.
            for (int i = fromIndex; i < navigation.NavigationStack.Count; i++)
            {
                Page page = navigation.NavigationStack[i];
                // Tab hosts are kept so GetTabbedPage can still find them after the clear.
                if (!(page is TabbedPage) && !(page is MainPage))
                {
                    removingPages.Add(page);
                }
            }
            await mainNavigationPage.Navigation.PushAsync(newPage);

            foreach (var page in removingPages)
            {
                try
                {
                    // Modals opened through a page's navigation are popped before that page is
                    // removed.
                    while (page.Navigation.ModalStack.Count > 0)
                    {
                        await page.Navigation.PopModalAsync();
                    }
                    navigation.RemovePage(page);
                }
                catch (Exception exp)
                {
                    // The exception is copied to a local that the background logging lambda
                    // captures.
                    var ex = exp;
                    Task.Run(() => PrinoMex.Current.Connection.MobileLogException(ex.GetType().Name + " : " + ex?.ToString()));
                }
            }

            try
            {
                // currentPage is often already in the removed list, so any exception here is only
                // logged and does not abort the call.
                currentPage.Navigation.RemovePage(currentPage);
            }
            catch (Exception exp)
            {
                var ex = exp;
                Task.Run(() => PrinoMex.Current.Connection.MobileLogException(ex.GetType().Name + " : " + ex?.ToString()));
            }

            DumpMainNavigationStack();
        }

        /// <summary>
        /// The same as the non-generic form; TPage is the type of the new page.
        /// </summary>
        public static Task PushAndRemoveNavigationStack<TPage>(Page currentPage, TPage newPage, int fromIndex = 1) where TPage : Page
        {
            // The cast makes the non-generic overload the better match, so this call delegates
            // instead of calling itself again.
            return PushAndRemoveNavigationStack(currentPage, (Page)newPage, fromIndex);
        }

        /// <summary>
        /// The numbers are tab positions carried by the "maintab-select" message. GoToOverviewPage
        /// casts a plain int to this enum, so 4 becomes SettingsTab, and a value outside 0 to 4
        /// still casts without error.
        /// </summary>
        public enum Tabs
        {
            OverviewTab = 0,
            MyAccountsTab = 1,
            KSExclusiveTab = 2,
            NotificationTab = 3,
            SettingsTab = 4
        }

        public static void SetSelectedMainTab(Tabs tab)
        {
            // Only subscribers registered for the sender type object, the argument type Tabs and
            // this exact message name receive it. With no subscriber, nothing happens.
            MessagingCenter.Send<object, Tabs>(Application.Current.MainPage, "maintab-select", tab);
        }

#pragma warning disable CA1054
        /// <summary>
        /// Pushes on currentPage's own Navigation, so the page lands in whatever stack currentPage
        /// belongs to, such as a tab's inner stack. PushPageWithoutTabBar always uses the root
        /// stack instead.
        /// </summary>
        public static async Task PushPageWithTabBar(VisualElement currentPage, Page newPage)
#pragma warning restore CA1054
        {
            await currentPage.Navigation.PushAsync(newPage);
            DumpMainNavigationStack();
        }

#pragma warning disable CA1054
        /// <summary>
        /// currentPage is not used: the page goes on the root stack, above the tab host. When the
        /// root is not a NavigationPage, nothing is pushed.
        /// </summary>
        public static async Task PushPageWithoutTabBar(VisualElement currentPage, Page newPage)
#pragma warning restore CA1054
        {
            if (Application.Current.MainPage is NavigationPage mainNavigationPage)
            {
                await mainNavigationPage.Navigation.PushAsync(newPage);
            }

            DumpMainNavigationStack();
        }

#pragma warning disable CA1054
        /// <summary>
        /// Same as the overload above, with the push animation chosen by animated.
        /// </summary>
        public static async Task PushPageWithoutTabBar(VisualElement currentPage, Page newPage, bool animated)
#pragma warning restore CA1054
        {
            if (Application.Current.MainPage is NavigationPage mainNavigationPage)
            {
                await mainNavigationPage.Navigation.PushAsync(newPage, animated);
            }
            DumpMainNavigationStack();
        }

        /// <summary>
        /// Tries, in order, the caller's modal stack, the caller's navigation stack, the root's
        /// modal stack and the root stack. Example: a page shown modally has ModalStack.Count 1, so
        /// the modal is dismissed rather than the page beneath it. When none applies, a completed
        /// task with a null page is returned.
        /// </summary>
        public static Task<Page> PopPage(VisualElement currentPage)
        {
            if (currentPage.Navigation.ModalStack.Count > 0)
            {
                return currentPage.Navigation.PopModalAsync();
            }

            // Any page placed in a stack sees a count of at least 1 here, so the root fallbacks
            // below are reached only for a page outside every navigation stack.
            if (currentPage.Navigation.NavigationStack.Count > 0)
            {
                return currentPage.Navigation.PopAsync();
            }

            if (Application.Current.MainPage is NavigationPage mainNavigationPage)
            {
                if (mainNavigationPage.Navigation.ModalStack.Count > 0)
                {
                    return mainNavigationPage.Navigation.PopModalAsync();
                }

                return mainNavigationPage.Navigation.PopAsync();
            }

            return Task.FromResult((Page)null);
        }

        /// <summary>
        /// Walks from the page just under the top down to index 1, removing pages until one is a
        /// TPage, and then pops the top page. Example: [Root, A, T, B, C] with T of type TPage
        /// removes B, stops at T and pops C, leaving [Root, A, T]. With no TPage present, only Root
        /// is left. Walking downward means a removal never shifts the indices still to be visited.
        /// The returned task is already complete with true, whatever the state of the pop.
        /// </summary>
        public static Task<bool> PopToPage<TPage>(INavigation navigation)
        {
            for (int i = navigation.NavigationStack.Count - 2; i > 0; i--)
            {
                Page page = navigation.NavigationStack[i];
                if (page is TPage)
                {
                    break;
                }
                else
                {
                    navigation.RemovePage(page);
                }
            }
            navigation.PopAsync();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Same walk as PopToPage&lt;TPage&gt;, but the callback decides where to stop: returning
        /// true keeps that page and ends the removals.
        /// </summary>
        public static Task<bool> PopToPage(INavigation navigation, Func<Page, bool> callback)
        {
            for (int i = navigation.NavigationStack.Count - 2; i > 0; i--)
            {
                Page page = navigation.NavigationStack[i];
                var isBreak = callback?.Invoke(page);
                if (isBreak.Value)
                {
                    break;
                }
                else
                {
                    navigation.RemovePage(page);
                }
            }
            navigation.PopAsync();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Scans the root stack from the bottom and returns the first TabbedPage or page of type
        /// MainPage, or null when there is none. Callers treat the result as the tab host.
        /// </summary>
        private static Page GetTabbedPage()
        {
            var mainpage = Application.Current.MainPage;
            if (mainpage.Navigation.NavigationStack != null)
            {
                foreach (var item in mainpage.Navigation.NavigationStack)
                {
                    if (item is TabbedPage || item is MainPage)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The page on top: the last modal page if any (a NavigationPage gives its current page),
        /// else the top of the main navigation stack, else MainPage itself.
        /// </summary>
        public static Page GetCurrentPage()
        {
            var mainPage = Application.Current.MainPage;
            var navigation = mainPage.Navigation;
            Page page = mainPage;
            if (navigation.ModalStack.Count > 0)
            {
                page = navigation.ModalStack[navigation.ModalStack.Count - 1];
            }
            else if (navigation.NavigationStack.Count > 0)
            {
                page = navigation.NavigationStack[navigation.NavigationStack.Count - 1];
            }
            // The loop repeats so that nested NavigationPages are unwrapped down to the page
            // actually shown.
            while (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
            {
                page = navigationPage.CurrentPage;
            }
            return page;
        }

        /// <summary>
        /// Closes the modal pages and every page above the tab host (a new MainPage is pushed when
        /// the stack holds none), closes an open account detail and selects tab tabIndex, a Tabs value.
        /// </summary>
        public static async void GoToOverviewPage(int tabIndex = 0, bool animated = true)
        {
            // The method is async void, so callers continue before the navigation ends and cannot
            // await it. It returns quietly when the root is not a NavigationPage.
            if (!(Application.Current.MainPage is NavigationPage mainNavigationPage))
            {
                return;
            }
            var navigation = mainNavigationPage.Navigation;
            // Modals are closed first so the tab host under them becomes the visible page.
            while (navigation.ModalStack.Count > 0)
            {
                await navigation.PopModalAsync(animated);
            }
            var tabHost = GetTabbedPage();
            if (tabHost == null)
            {
                // With no host on the stack, a fresh MainPage is pushed and everything from index
                // 0 is removed, so it becomes the whole stack. The lookup is then run again to get
                // it.
                await PushAndRemoveNavigationStack(GetCurrentPage(), CreateMainPage(), 0);
                tabHost = GetTabbedPage();
            }
            // Example: [Host, A, B, C] gives hostIndex 0. The loop removes B and then A, leaving
            // [Host, C], and the pop below then animates C away. As a result, only one page is
            // seen leaving.
            int hostIndex = navigation.NavigationStack.ToList().IndexOf(tabHost);
            for (int i = navigation.NavigationStack.Count - 2; i > hostIndex; i--)
            {
                navigation.RemovePage(navigation.NavigationStack[i]);
            }
            // The pop is skipped when the host is already the top page.
            if (navigation.NavigationStack.Count - 1 > hostIndex)
            {
                await navigation.PopAsync(animated);
            }
            (tabHost as MainPage)?.RemoveAccountDetail();
            SetSelectedMainTab((Tabs)tabIndex);
        }

        /// <summary>
        /// Goes back to the tab host on the accounts tab; with an account given, that account's
        /// detail is opened there instead.
        /// </summary>
        public static void GoToMyAccountsPage(AccountEntity selectedAccount = null)
        {
            if (selectedAccount != null)
            {
                // A one-element list means the detail carousel holds just the chosen account.
                GoToAccountDetailPage(new List<AccountEntity> { selectedAccount }, selectedAccount);
                return;
            }
            GoToOverviewPage((int)Tabs.MyAccountsTab);
        }

        /// <summary>Back to the tab host on the settings tab.</summary>
        public static void GoToSettingPage()
        {
            GoToOverviewPage((int)Tabs.SettingsTab);
        }

        /// <summary>Back to the tab host on the notifications tab.</summary>
        public static void GotoNotificationsPage()
        {
            GoToOverviewPage((int)Tabs.NotificationTab);
        }

        /// <summary>Back to the tab host on the exclusive (KSE / Dalviro) tab.</summary>
        public static void GotoDalviroExclusivePage()
        {
            GoToOverviewPage((int)Tabs.KSExclusiveTab);
        }

        /// <summary>
        /// Opens the edit page of a SWIFT favourite, as the SWIFT favourite list does.
        /// </summary>
        public static Task GoToFavoriteSwiftTransferDetailPage(FavoriteTransferSwiftEntity favorite)
        {
            return PushPageWithoutTabBar(GetCurrentPage(), new SwiftFavoriteEditPage(new SwiftFavoriteEditPageViewModel(favorite)));
        }

        /// <summary>Pushes on the caller's own navigation, like PushPageWithTabBar.</summary>
        public static Task PushAsync(VisualElement currentPage, Page newPage)
        {
            return PushPageWithTabBar(currentPage, newPage);
        }

        /// <summary>
        /// Chooses the destination from the login state of PrinoMex.Current.Connection. Neither
        /// branch is awaited here.
        /// </summary>
        public static void GoToOverviewPageOrLoginPage()
        {
            if (PrinoMex.Current.Connection.LoggedIn)
            {
                GoToOverviewPage();
            }
            else
            {
                LoginLogoutUtils.BackToLoginPage();
            }
        }

        /// <summary>
        /// Pushes a brand-new MainPage on top of the root stack without removing any existing host.
        /// The "prime" selection is set before the push, so the page appears on that tab.
        /// </summary>
        public static async void GotoDalviroPrimePage()
        {
            var mainNavigationPage = Application.Current.MainPage as NavigationPage;
            var mainPage = new MainPage();
            mainPage.SetSelectedTab("prime");
            await mainNavigationPage.Navigation.PushAsync(mainPage);
        }

        /// <summary>
        /// Has three routes. pushNewPage pushes a carousel on the root stack. Otherwise the root
        /// stack is popped to its bottom page, and then a TabbedPage host gets a carousel pushed
        /// above it, while a MainPage host shows the detail inside itself. With no host, nothing
        /// follows the pop.
        /// </summary>
        public static void GoToAccountDetailPage(List<AccountEntity> accounts, AccountEntity selectedAccount, bool pushNewPage = false)
        {
            if (pushNewPage)
            {
                PushPageWithoutTabBar(GetCurrentPage(), new AccountDetailCarouselPage(accounts, selectedAccount));
                return;
            }

            if (Application.Current.MainPage is NavigationPage mainNavigationPage)
            {
                // Popping to the root leaves the host on top, so the detail opens from the tab
                // host and not above other pages.
                mainNavigationPage.Navigation.PopToRootAsync();
            }

            var mainPage = GetTabbedPage();
            if (mainPage != null)
            {
                if (mainPage is TabbedPage tabbedpage)
                {
                    var accountDetailCarouselPage = new AccountDetailCarouselPage(accounts, selectedAccount);
                    PushPageWithoutTabBar(GetCurrentPage(), accountDetailCarouselPage);
                }
                else if (mainPage is MainPage newMainPage)
                {
                    (mainPage as MainPage).DisplayAccountDetail(accounts, selectedAccount);
                }
            }
        }

        /// <summary>
        /// userFlow is 2 when the back button should lead to the login page, and 0 otherwise. A
        /// null or error result only shows an alert. Result true opens the unlock menu. ResultID
        /// "-1" picks ZENVARO. Anything else picks BELNERIO.
        /// </summary>
        public static async Task GoToUnlockOTPPage(Page currentPage, ResultEntity checkCasaResult, bool removePageAfterPush = false, bool isBackButtonGotoLoginPage = false, bool useCustIdMd5 = false)
        {
            // Both callback types receive the same flow value and the same useCustIdMd5 flag.
            int userFlow = isBackButtonGotoLoginPage ? 2 : 0;

            if (checkCasaResult == null || checkCasaResult.IsError())
            {
                // For a null result the message is null as well. The early return also skips
                // removePageAfterPush, so currentPage stays.
                await currentPage.DisplayAlert("", checkCasaResult?.ErrorMessage, StringResources.button_ok);
                return;
            }
            else if (checkCasaResult.Result == true)
            {
                await currentPage.PushPageWithoutTabBar(new SubMenuPage(
                    ProcessMode.UserProfile_UnlockOTP,
                    new UnlockOTPMenuCallBack(userFlow, useCustIdMd5)));
            }
            else if (checkCasaResult.ResultID == "-1")
            {
                await currentPage.PushPageWithoutTabBar(new UnlockOTPPage(
                    AccountFlow.ZENVARO,
                    ModuleFlow.UnlockOTP,
                    new UnlockOTPPageCallBack(userFlow, useCustIdMd5)));
            }
            else
            {
                await currentPage.PushPageWithoutTabBar(new UnlockOTPPage(
                    AccountFlow.BELNERIO,
                    ModuleFlow.UnlockOTP,
                    new UnlockOTPPageCallBack(userFlow, useCustIdMd5)));
            }

            if (removePageAfterPush)
            {
                // The removal runs after the push, so currentPage is no longer the top page when
                // it is taken out.
                currentPage.Navigation.RemovePage(currentPage);
            }
        }

        /// <summary>
        /// Without a NavigationParam, the ticket page is pushed and the stack below it is cleared.
        /// A given param keeps its own flags, but its NextPage is overwritten with the ticket page.
        /// </summary>
        public static Task GoToTicketPage(Page currentPage, TicketParam ticketParam, NavigationParam navigationParam = null)
        {
            EnsureNavigationParamNotNull(ref navigationParam, true);

            navigationParam.NextPage = CreateTicketPage(ticketParam);

            return PushPage(currentPage, navigationParam);
        }

        /// <summary>
        /// Same behavior as the TicketParam overload, with the ticket built from plain text.
        /// messageDetail and onAppearingCallback are optional.
        /// </summary>
        public static Task GoToTicketPage(Page currentPage, string title, string message, string referenceNo,  IEnumerable<string> messageDetail = null, Action onAppearingCallback = null, NavigationParam navigationParam = null)
        {
            EnsureNavigationParamNotNull(ref navigationParam, true);

            navigationParam.NextPage = CreateTicketPage(title, message, referenceNo, messageDetail, onAppearingCallback);

            return PushPage(currentPage, navigationParam);
        }

        /// <summary>
        /// A null type stays null, and any other number is cast straight to RefNoType. The explicit
        /// nullable casts make the RefNoType? overload the target, so this does not call itself
        /// again.
        /// </summary>
        public static Task GoToTicketPage(Page page, string refNo, int? refNoType)
        {
            return GoToTicketPage(page, refNo, refNoType == null ? (RefNoType?)null : (RefNoType?)refNoType);
        }

        /// <summary>
        /// Shows the ticket matching refNoType, with ForgotPin, Activate and ForgotPinActivate also
        /// posting a page analytics event first. An empty refNo, a null type or a type without a
        /// case all end in the unexpected-error popup.
        /// </summary>
        public static Task GoToTicketPage(Page page, string refNo, RefNoType? refNoType)
        {
            bool valid = true;

            if (refNo.IsNullOrEmpty())
            {
                valid = false;
            }

            if (valid && refNoType != null)
            {
                switch (refNoType)
                {
                    case RefNoType.ForgotPin:
                        LoginAnalyticHelper.PostPageForgotPinNoDebitCardTicket();
                        return TaskUtils.SafeInvoke(() =>
                        {
                            return GoToTicketPage(page, LoginResources.request_for_forgot_pin_title, LoginResources.request_for_forgot_pin_detail, refNo);
                        });
                    case RefNoType.Activate:
                        LoginAnalyticHelper.PostPageActivateUserTicket();
                        return TaskUtils.SafeInvoke(() =>
                        {
                            return GoToTicketPage(page, LoginResources.request_for_activate_username_title, LoginResources.request_for_activate_username_detail, refNo);
                        });
                    case RefNoType.ForgotPinActivate:
                        LoginAnalyticHelper.PostPageActivateUserTicket();
                        return TaskUtils.SafeInvoke(() =>
                        {
                            return GoToTicketPage(page, LoginResources.request_for_activate_username_and_forgot_pin_title, LoginResources.request_for_activate_username_and_forgot_pin_detail, refNo);
                        });
                    case RefNoType.UnlockOTP:
                        return TaskUtils.SafeInvoke(() =>
                        {
                            return GoToTicketPage(page, LoginResources.request_for_unlock_otp,
                            LoginResources.request_for_unlock_otp_instruction, refNo);
                        });
                    // The two mobile-change tickets need an image and three body lines, which the
                    // text overload cannot set, so a full TicketParam is built.
                    case RefNoType.ChangeMobileNo:
                        {
                            var ticketParam = new TicketParam
                            {
                                Title = UserProfileResources.ChangeMobile_label_reset_success_app_titile,
                                Message = UserProfileResources.ChangeMobile_label_reset_success_app_detail,
                                ReferenceNoTitle = RegisterResources.result_reference_no,
                                ImageFileName = "display_bigphone.png",
                                ReferenceNo = refNo,
                                MessageDetail = new System.Collections.ObjectModel.ObservableCollection<string>
                                {
                                    RegisterResources.result_appform_body_1,
                                    RegisterResources.result_appform_body_2,
                                    RegisterResources.result_appform_body_3_change_mobile
                                }
                            };
                            return TaskUtils.SafeInvoke(() =>
                            {
                                return GoToTicketPage(page, ticketParam);
                            });
                        }

                    case RefNoType.ForgotPinChangeMobileNo:
                        {
                            var ticketParam = new TicketParam
                            {
                                Title = UserProfileResources.request_forgot_pin_and_change_mobile_title,
                                Message = UserProfileResources.request_forgot_pin_and_change_mobile_detail,
                                ReferenceNoTitle = RegisterResources.result_reference_no,
                                ImageFileName = "display_bigchangemobilepin.png",
                                ReferenceNo = refNo,
                                MessageDetail = new System.Collections.ObjectModel.ObservableCollection<string>
                                {
                                    RegisterResources.result_appform_body_1,
                                    RegisterResources.result_appform_body_2,
                                    RegisterResources.result_appform_body_3_change_mobile
                                }
                            };
                            return TaskUtils.SafeInvoke(() =>
                            {
                                return GoToTicketPage(page, ticketParam);
                            });
                        }
                    default:
                        break;
                }
            }
            // Reached for an empty refNo, a null refNoType or any RefNoType value not listed in
            // the switch.
            return ErrorUtils.PopupUnexcpectedError(page);
        }

        /// <summary>
        /// The default param is created with stack clearing off, so unlike tickets, the PIN
        /// instruction page does not clear the stack when no param is passed.
        /// </summary>
        public static Task GoToPinInstructionPage(Page currentPage, ConfirmOTPCallbackNew setPinCallback, Action onAppearingCallback = null, NavigationParam navigationParam = null)
        {
            EnsureNavigationParamNotNull(ref navigationParam, false);

            navigationParam.NextPage = CreatePinInstructionPage(setPinCallback, onAppearingCallback);

            return PushPage(currentPage, navigationParam);
        }

        /// <summary>
        /// The force-update alert is pushed modally on currentPage's navigation, not as a regular
        /// page.
        /// </summary>
        public static Task GoToForceUpdateAppPage(Page currentPage)
        {
            return TaskUtils.SafeInvoke(() =>
            {
                return currentPage.Navigation.PushModalAsync(new ForceUpdateAppAlertPage());
            });
        }

        /// <summary>
        /// Opens the app's store listing. On Android it first tries a market URI and falls back to
        /// the web listing when that call throws. Other platforms go straight to the web listing.
        /// </summary>
        public static void GoToSyrorelAppStore()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                try
                {
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri("market://details?id=com.example.mobileapp"));
                }
                catch (System.Exception)
                {
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.mobileapp"));
                }
            }
            else
            {
                Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://itunes.apple.com/app/apple-store/id000000000?mt=8"));
            }
        }

        /// <summary>
        /// Pops the root stack to its bottom page, but only when that page is a MainPage; otherwise
        /// it does nothing.
        /// </summary>
        public static void GoToMainPage()
        {
            var mainNavigationPage = Application.Current.MainPage as NavigationPage;
            var navigation = mainNavigationPage.Navigation;
            if (mainNavigationPage != null && navigation.NavigationStack != null && navigation.NavigationStack.Count > 0)
            {
                if (navigation.NavigationStack[0] is MainPage)
                {
                    mainNavigationPage.Navigation.PopToRootAsync();
                }
            }
        }

        /// <summary>
        /// Returns false for null, for each listed page type, for RTP and notification detail pages
        /// while the grid overview is on, and for any type whose name starts with "NDID" in any
        /// letter case. Example: a TicketPage gives true, and a type named NDIDConfirmPage gives
        /// false.
        /// </summary>
        public static bool IsBackable(Page page)
        {
            if (page != null)
            {
                if (!(page is LoginPage) &&
                        !(page is LoginReturningPage) &&
                        !(page is ExchangeRatePage) &&
                        !(page is ContactUsPage) &&
                        !(page is LocateUsPage) &&
                        !(page is MainPage) &&
                        !(page is LoginTouchSetupPage) &&
                        !((page is RTPDetailPage) && PrinoMex.Current.IsNewOverviewGridPage) &&
                        !((page is NotificationDetailPage) && PrinoMex.Current.IsNewOverviewGridPage) &&
                        !(page is DigitalLendingOfWaitingPage) &&
                        !(page is DigitalLendingOfPreviewFormBackPage) &&
                        !(page is MakeAPayTransferResultPage))
                {
                    return !page.GetType().Name.StartsWith("NDID", StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The change is queued on the main thread, because it touches a UI element and callers may
        /// be on any thread. With no host, nothing is changed.
        /// </summary>
        public static void SetMainTabBarEnabled(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var maintabbedPage = GetTabbedPage();
                if (maintabbedPage != null)
                {
                    maintabbedPage.IsEnabled = enabled;
                }
            });
        }

        /// <summary>
        /// The walk starts at the parent, so a ContentPage passed in returns the ContentPage
        /// enclosing it, or null.
        /// </summary>
        public static ContentPage GetContentPage(Element view)
        {
            while (view != null)
            {
                view = view.Parent;
                if (view is ContentPage)
                    return (ContentPage)view;
            }
            return null;
        }

        /// <summary>
        /// Returns a new MainPage on every call.
        /// </summary>
        public static Page CreateMainPage()
        {
            bool isUsePublicPromoPage = PrinoMex.IsUseNewMainPage;
            return new MainPage();
        }

        /// <summary>
        /// Builds a SetPinIntroParam with three handlers. Set PIN shows a waiting sign, pushes an
        /// OTP page in New_PIN mode carrying setPinCallback onto the intro page's own navigation,
        /// and then removes the sign. Cancel pops the intro page. Appearing runs the optional
        /// callback. The intro page and its view model are then made by InitializePage with this
        /// param.
        /// </summary>
        public static Page CreatePinInstructionPage(ConfirmOTPCallbackNew setPinCallback, Action onAppearingCallback = null)
        {
            var setPinIntroParam = new SetPinIntroParam();
            setPinIntroParam.SetPinClicked += async (page) =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                var newPage = new ConfirmOTPNewPageBuilder()
                    .SetTitlePageHeader(StringResources.OTPPage_header_page)
                    .SetCallback(setPinCallback)
                    .SetMode(SyrorelOTPBox.OTPFlow.New_PIN)
                    .Build();
                await page.Navigation.PushAsync(newPage);
                // The sign is removed only after the push has finished.
                FullWaitingSign.RemoveWaitingSign(page);
            };
            setPinIntroParam.CancelClicked += async (page) =>
            {
                await page.PopPage();
            };
            setPinIntroParam.PageAppearing += (sender, e) =>
            {
                onAppearingCallback?.Invoke();
            };
            return InitializePage<SetPinIntroPage, SetPinIntroViewModel>(setPinIntroParam);
        }

        /// <summary>
        /// A null messageDetail becomes an empty collection, and the reference-number title is
        /// always the standard one.
        /// </summary>
        public static Page CreateTicketPage(string title, string message, string referenceNo, IEnumerable<string> messageDetail = null, Action onAppearingCallback = null)
        {
            var tempParam = new TicketParam
            {
                Title = title,
                Message = message,
                ReferenceNoTitle = RegisterResources.result_reference_no,
                ReferenceNo = referenceNo,
                MessageDetail = new System.Collections.ObjectModel.ObservableCollection<string>(messageDetail ?? Enumerable.Empty<string>())
            };
            if (onAppearingCallback != null)
            {
                // The Appearing handler is attached only when a callback is given.
                tempParam.PageAppearing += (sender, e) =>
                {
                    onAppearingCallback.Invoke();
                };
            }
            return CreateTicketPage(tempParam);
        }

        public static Page CreateTicketPage(TicketParam param)
        {
            return InitializePage<TicketPage, TicketViewModel>(param);
        }

        /// <summary>
        /// Walks up the parents to the first Page of any kind, returning null when the chain ends
        /// first. GetContentPage, by contrast, only stops at a ContentPage.
        /// </summary>
        public static Page GetPage(ContentView view)
        {
            var parent = view.Parent;
            if (parent == null) return null;
            while (!(parent is Page))
            {
                parent = parent.Parent;
                if (parent == null) return null;
            }

            return parent as Page;
        }

        /// <summary>
        /// Creates the view and the view model through their public parameterless constructors. It
        /// then sets the modal flag, the callback and the page reference on the view model, and
        /// adds the Appearing behavior. Finally it starts InitializeAsync with param and binds the
        /// view model as BindingContext.
        /// </summary>
        public static Page InitializePage<TView, TViewModel>(object param = null, bool isModalPage = false, Action<object> callback = null) where TViewModel : ViewModelBase
        {
            // TView is not constrained to Page, so a type that is not a Page yields null here and
            // leads to the exception below.
            var page = Activator.CreateInstance<TView>() as Page;
            ViewModelBase viewModel = Activator.CreateInstance<TViewModel>();
            viewModel.IsModalPage = isModalPage;
            viewModel.ViewModelCallback = callback;
            viewModel.Page = page;

            if (page == null || viewModel == null)
            {
                throw new Exception("View or ViewModel is null");
            }

            SetupBehaviors(page);
            viewModel.InitializeAsync(param);
            page.BindingContext = viewModel;

            return page;
        }

        /// <summary>
        /// Removes every page of the root stack except the top one. Iterating a ToList snapshot
        /// keeps the removals from disturbing the enumeration. The returned task is already
        /// complete.
        /// </summary>
        public static Task RemoveBackStackAsync()
        {
            if (Application.Current.MainPage is NavigationPage mainNavigationPage)
            {
                var lastPage = mainNavigationPage.Navigation.NavigationStack.Last();
                foreach (var page in mainNavigationPage.Navigation.NavigationStack.ToList())
                {
                    if (page != lastPage)
                        mainNavigationPage.Navigation.RemovePage(page);
                }
            }
            return Task.FromResult(true);
        }

        public static Task<Page> NavigateToAsync<TView, TViewModel>(object param, bool removeBackStack = false, bool isModalPage = false, Action<object> callback = null) where TViewModel : ViewModelBase
        {
            // The page and view model are built by InitializePage with the same param, modal flag
            // and callback, and the result is then placed by the page overload.
            return NavigateToAsync(InitializePage<TView, TViewModel>(param, isModalPage, callback), removeBackStack, isModalPage);
        }

        /// <summary>
        /// Has three cases. When the root has modals, the page is pushed inside the bottom modal if
        /// that modal is a NavigationPage; otherwise nothing is pushed, but the page is still
        /// returned. A root NavigationPage without modals gets a modal push, hands the page to a
        /// top TransitionPage, or does a normal push. Any other root is replaced by a new
        /// NavigationPage wrapping the page.
        /// </summary>
        public static async Task<Page> NavigateToAsync(Page nextPage, bool removeBackStack = false, bool isModalPage = false)
        {
            if (Application.Current.MainPage is NavigationPage mainNavigationPage && mainNavigationPage.Navigation.ModalStack.Count > 0)
            {

                if (mainNavigationPage.Navigation.ModalStack[0] is NavigationPage navigationPage)
                {
                    await navigationPage.PushAsync(nextPage);
                    if (removeBackStack)
                    {
                        // RemoveBackStackAsync works on the root stack, so here it clears the
                        // pages under the modal, not the modal's own stack.
                        await RemoveBackStackAsync();
                    }
                }
            }
            else if (Application.Current.MainPage is NavigationPage mainNavPage)
            {
                // A modal push never clears the back stack, even when removeBackStack is set.
                if (isModalPage)
                {
                    await mainNavPage.Navigation.PushModalAsync(nextPage);
                }
                else
                {
                    if (mainNavPage.Navigation.NavigationStack.Last() is TransitionPage lastTransitionPage)
                    {
                        // A TransitionPage on top shows the next page inside itself instead of the
                        // page being pushed over it.
                        lastTransitionPage.PresentView(nextPage);
                    }
                    else
                    {
                        await mainNavPage.PushAsync(nextPage);
                    }
                    if (removeBackStack)
                    {
                        await RemoveBackStackAsync();
                    }
                }
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(nextPage);
            }

            return nextPage;
        }

        /// <summary>
        /// A null param does nothing. Otherwise the first match is used, in order: the caller's
        /// callback, push-then-clear from RemoveNavigationStackFromIndex, replace-current, or a
        /// plain push on currentPage's stack.
        /// </summary>
        public static async Task PushPage(Page currentPage, NavigationParam navigationParam)
        {
            if (navigationParam == null)
            {
                return;
            }

            if (navigationParam.GoToNextPageCallback != null)
            {
                await navigationParam.GoToNextPageCallback(currentPage);
            }
            else
            {
                if (navigationParam.IsPushAndRemoveNavigationStack)
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage, navigationParam.NextPage, navigationParam.RemoveNavigationStackFromIndex);
                }
                else if (navigationParam.IsRemoveCurrentPage)
                {
                    var navStack = currentPage.Navigation.NavigationStack;
                    // Replaces the top page. Example: [A, B] becomes [A, N, B] by insertion and
                    // [A, N] after the pop, so the back animation reveals N. This relies on
                    // currentPage's stack having B, the page to replace, on top.
                    currentPage.Navigation.InsertPageBefore(navigationParam.NextPage, navStack[navStack.Count - 1]);
                    await currentPage.Navigation.PopAsync();
                }
                else
                {
                    await currentPage.Navigation.PushAsync(navigationParam.NextPage);
                }
            }
        }

        public static Task PushAndRemoveCurrentPage(Page currentPage, Page nextPage)
        {
            // A shortcut for the replace-current route of PushPage.
            return PushPage(currentPage, new NavigationParam { NextPage = nextPage, IsRemoveCurrentPage = true });
        }

        private static void SetupBehaviors(Page page)
        {
            // Routes the page's Appearing event to the AppearingCommand found by binding path on
            // the behavior's BindingContext. The binding is TwoWay.
            var behavior = new EventToCommandBehavior();
            behavior.EventName = nameof(ContentPage.Appearing);
            behavior.BindingContext = page.BindingContext as ViewModelBase;
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding($"{nameof(ViewModelBase.AppearingCommand)}", BindingMode.TwoWay));

            page.Behaviors.Add(behavior);
        }

        /// <summary>
        /// Creates a param only when none was passed; the ref parameter hands the new instance back
        /// to the caller's variable. An existing param is left untouched, including its
        /// stack-clearing flag.
        /// </summary>
        private static void EnsureNavigationParamNotNull(ref NavigationParam navigationParam, bool isPushAndRemoveNavigationStack = false)
        {
            if (navigationParam == null)
            {
                navigationParam = new NavigationParam
                {
                    IsPushAndRemoveNavigationStack = isPushAndRemoveNavigationStack,
                };
            }
        }
    }
}
