/*
 * Shows a two-tab page listing activities and activity history from an ActivityListViewModel.
 * Tapping an item in either list shows a waiting sign, fetches that item's details through the
 * view model, and then opens a detail page or a red error screen. Both tap handlers share one
 * flag, so only one fetch runs at a time.
 */
using BrasaRex.Localization;
using BrasaRex.Resources;
using BrasaRex.Resources.Localization;
using BrasaRex.Services;
using BrasaRex.Validators.ActivityBooking;
using BrasaRex.ViewModels.Prime.ActivityBooking;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityListPage : ContentPage
    {
        /// <summary>
        /// Built from the constructor arguments and used as the page's binding context.
        /// </summary>
        private readonly ActivityListViewModel _vm;
        /// <summary>
        /// Shared by both tap handlers. While it is true, further taps on either list are ignored.
        /// It is cleared when a handler completes or throws.
        /// </summary>
        private bool _isCilck;
        /// <summary>
        /// Kept so it can be passed on to whichever detail page is opened.
        /// </summary>
        private readonly DTO.Prime.PrimeMenuItem _menuItem;

        public ActivityListPage(DTO.Prime.PrimeMenuItem menuItem, DTO.Prime.ListActivity listActivity, DTO.Prime.ListActivityHistory listActivityHistory)
        {

            _vm = new ActivityListViewModel(menuItem, listActivity, listActivityHistory);
            _menuItem = menuItem;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // This is set after InitializeComponent, so the XAML bindings resolve against the view
            // model.
            BindingContext = _vm;          
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the tab layouts and labels are assigned again whenever
            // the page shows.
            SetLayoutInitial();
        }

        private void SetLayoutInitial()
        {
            PageTab.Tab1Layout = ActivityStack;
            PageTab.Tab1Label = PrimeResources.activity_tab;
            PageTab.Tab2Layout = HistoryStack;
            PageTab.Tab2Label = PrimeResources.activity_history_tab;
        }

        /// <summary>
        /// Fetches the tapped activity's details by PrivilegeId and routes to ActivityDetailPage or
        /// the error screen.
        /// </summary>
        private async void ActivityOnTappedCommand(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    // If the tapped item is not an ActivityItem, the cast gives null. Nothing is
                    // fetched and the flag is simply released.
                    var list = e.Item as DTO.Prime.ActivityItem;
                    if (list != null)
                    {
                        var result = await _vm.GetActivityDetail(list.PrivilegeId);
                        // Any error message on the outer or inner result, or an empty
                        // PrivilegeCode, counts as a failure.
                        if (!String.IsNullOrEmpty(result.ActivityDetailData.ErrorMessage) || !String.IsNullOrEmpty(result.ErrorMessage) || String.IsNullOrEmpty(result.ActivityDetailData.PrivilegeCode))
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime,
                             PrimeResources.handle_error_message_prime, null, PrimeResources.done, this), 1);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new ActivityDetailPage(_menuItem, result));
                        }
                    }
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                // An exception releases the flag without showing any error. The finally block
                // still removes the waiting sign.
                _isCilck = false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Works like the activity handler, but only history items whose CodeStatus is VIEW_CODE
        /// trigger a fetch.
        /// </summary>
        private async void HistoryOnTappedCommand(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    var list = e.Item as DTO.Prime.ActivityHistoryItem;
                    if (list != null)
                    {
                        // Items with any other status do nothing beyond releasing the flag.
                        if (list.CodeStatus == DTO.Prime.HistoryStatus.VIEW_CODE)
                        {
                            var result = await _vm.GetActivityHistoryById(list.HistId);
                            // Here success also requires a non-empty PrivilegeNameTH.
                            if (!String.IsNullOrEmpty(result.ActivityResponseDetail.ErrorMessage) || !String.IsNullOrEmpty(result.ErrorMessage) || String.IsNullOrEmpty(result.ActivityResponseDetail.PrivilegeNameTH))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime,
                                 PrimeResources.handle_error_message_prime, null, PrimeResources.done, this), 1);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ActivityHistoryPage(_menuItem, result));
                            }
                        }
                    }
                    _isCilck = false;

                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
