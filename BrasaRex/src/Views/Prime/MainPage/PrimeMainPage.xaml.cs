/*
 * Shows the Prime menu as a Xamarin.Forms view and opens a detail flow for the tapped entry.
 * LoadData clears the view model's menu list and fetches it on the main thread. If that fetch
 * returns an error message, it replaces the navigation stack with a red PrimeFinalScreen that
 * leads back to the overview main page. MenuOnTappedCommand chooses which view-model fetches to
 * run and which page to push from the item's MenuType, and on any error message shows the same red
 * screen with this page as its return target. A full-screen waiting sign covers each fetch, and
 * _isCilck keeps a second tap from starting while one is still being handled.
 */
using System;
using BrasaRex.Services;
using BrasaRex.ViewModels.Prime.MainPage;
using static BrasaRex.Views.Overview.MainPage;

using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.DTO.Prime;
using BrasaRex.Views.Prime.MainPage;
using BrasaRex.Views.Prime.RedemptionFlow;
using BrasaRex.Views.Prime.InformativeFlow;
using BrasaRex.Views.Prime.Advisory;
using BrasaRex.Views.Prime.ActivityBooking;
using static BrasaRex.DTO.Prime.PrimeMenuItem;
using BrasaRex.Resources;

namespace BrasaRex.Views.Prime.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrimeMainPage : ContentView, OnTabBarItemAppearing
    {
        /// <summary>
        /// Serves as the binding source and as the source of every fetch below; the constructor
        /// assigns a fresh instance again before binding it.
        /// </summary>
        private readonly MainPageViewModel _vm = new MainPageViewModel();
        /// <summary>
        /// True while a tap is being handled; it is cleared when the handler finishes normally or
        /// throws, and taps that arrive meanwhile are ignored.
        /// </summary>
        private bool _isCilck;
        public PrimeMainPage()
        {
            _vm = new MainPageViewModel();
            // BindingContext is set before InitializeComponent, so the XAML bindings resolve
            // against _vm as they are built.
            BindingContext = _vm;
            InitializeComponent();
        }

        public void OnAppearing()
        {
            // OnAppearing, the member exposed through OnTabBarItemAppearing, reloads the menu each
            // time it is called.
            LoadData();
        }

        public void LoadData()
        {
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
            try
            {
                // Task.Run only hands the work back to the main thread, because the work touches
                // the page and bound properties. The surrounding try/finally covers just this
                // queuing, so its finally runs right after queuing and the async block manages its
                // own waiting sign.
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Assigning an empty list drops entries from an earlier load before the
                        // new fetch runs.
                        _vm.PrimeMenuListItem = new ListPrimeMenuItem();
                        //menu แรก
                        FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                        var primeMenuList = await _vm.GetPrimeMenuList();
                        // A non-empty ErrorMessage marks a failed fetch.
                        if (!string.IsNullOrEmpty(primeMenuList.ErrorMessage))
                        {
                            // Replaces the navigation stack with the error screen, whose exit
                            // leads to a new overview main page rather than back here.
                            await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetPage(this),
                                new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, new BrasaRex.Views.Overview.MainPage()));
                        }
                        // Runs on both the success and the error path.
                        FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                    });
                });
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }

        protected async void MenuOnTappedCommand(object sender, ItemTappedEventArgs e)
        {
            try
            {
                //ถ้า tap อื่น ๆ ค้าง -> tap ไม่ได้
                if (!_isCilck)
                {
                    // Set before the first await, so a tap that arrives during the fetches finds
                    // the flag set and is skipped, though the finally still removes the waiting
                    // sign for it.
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                    // An item that is not a PrimeMenuItem gives null and falls through to clearing
                    // the flag, with no navigation.
                    var menuItem = e.Item as PrimeMenuItem;
                    if (menuItem != null)
                    {
                        //สิทธิพิเศษ - for you
                        if (menuItem.MenuType == MenuType.PRIVILEGE_SPECIAL_FOR_YOU || menuItem.MenuType == MenuType.PRIVILEGE_MONTHLY)
                        {
                            // The two fetches run one after the other, and an error in either
                            // sends the user to the error screen. For example, if the privileges
                            // load but the history returns an error message, the red screen is
                            // shown instead of the list page.
                            var previleges = await _vm.GetPrivilege(menuItem.MenuId);
                            var history = await _vm.GetHistory(menuItem.MenuType);
                            if (!string.IsNullOrEmpty(previleges.ErrorMessage) || !string.IsNullOrEmpty(history.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetPage(this),
                                    new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, NavigationUtils.GetPage(this)));
                            }
                            else
                            {
                                // The privilege list page receives the tapped item along with both
                                // fetched results.
                                await NavigationUtils.PushPageWithoutTabBar(this, new PrimePrivilegeListPage(menuItem, previleges, history));
                            }
                        }
                        //สิทธิพิเศษ - ข่าวสาร
                        if (menuItem.MenuType == MenuType.PRIVILEGE_FINANCIAL || menuItem.MenuType == MenuType.PRIVILEGE_NEWS)
                        {
                            var informative = await _vm.GetInformative(menuItem.MenuId);
                            if (!string.IsNullOrEmpty(informative.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetPage(this),
                                    new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, NavigationUtils.GetPage(this)));
                            }
                            else
                            {
                                // Type and name are passed along, so one list page serves both
                                // financial and news menus.
                                await NavigationUtils.PushPageWithoutTabBar(this, new InformativeListPage(menuItem.MenuType, menuItem.MenuName, informative));
                            }
                        }
                        //สิทธิพิเศษ - คำแนะนำ
                        if (menuItem.MenuType == MenuType.PRIVILEGE_ADVISORY)
                        {
                            var advisory = await _vm.GetAdvisory(menuItem.MenuId);
                            if (!string.IsNullOrEmpty(advisory.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetPage(this),
                                    new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, NavigationUtils.GetPage(this)));
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new AdvisoryPage(advisory));
                            }
                        }
                        //สิทธิพิเศษ - กิจกรรม
                        if (menuItem.MenuType == MenuType.PRIVILEGE_ACTIVITY)
                        {
                            var activities = await _vm.GetActivityList(menuItem.MenuId);
                            // The history call takes no menu id, unlike the activity list fetched
                            // above it.
                            var activityHistory = await _vm.GetActivityHistory();
                            if (!string.IsNullOrEmpty(activities.ErrorMessage) || !string.IsNullOrEmpty(activityHistory.ErrorMessage))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetPage(this),
                                    new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, NavigationUtils.GetPage(this)));
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ActivityListPage(menuItem, activities, activityHistory));
                            }
                        }
                    }
                    // Cleared only after navigation has been awaited, so the flag covers the whole
                    // flow.
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                // Clears the flag on failure too, so a thrown fetch does not block every later
                // tap.
                _isCilck = false;
            }
            finally
            {
                // Runs for every tap, including taps skipped because the flag was set.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }
    }
}
