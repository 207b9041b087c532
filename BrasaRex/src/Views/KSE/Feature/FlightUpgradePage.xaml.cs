/*
 * Shows a list of flight upgrade privilege cards fetched once, when the page first appears.
 * Loading runs on a background task, stores the fetched list in Items, then hands
 * UpdateListViewContent to the main thread to build one card view per item. All the cards share
 * one tap recognizer that opens the flight detail page. A failure in either step replaces the
 * navigation stack with an error screen, and _exceptionFlag stops that screen being pushed more
 * than once.
 */
using BrasaRex.Views.RENVILIA.Feature.Model;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.KSE.Feature.Exceptions;
using BrasaRex.Views.KSE.Feature.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightUpgradePage : ContentPage
    {
        public List<PrivilegeBanner> Items { set; get; }
        /// <summary>
        /// Makes OnAppearing fetch only the first time, so coming back from the detail page keeps
        /// the cards already built.
        /// </summary>
        private bool _isFirstLoad = true;
        private KSEApi service;
        private TapGestureRecognizer tgr;
        /// <summary>
        /// Set just before the error screen is pushed, so any later failure callbacks return early;
        /// cleared on each appearance and each rebuild.
        /// </summary>
        private bool _exceptionFlag = false;
        public FlightUpgradePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            service = new KSEApi();
            tgr = new TapGestureRecognizer();
            tgr.Tapped += ContentTapped;
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _exceptionFlag = false;
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                // Keeps the service call off the UI thread; the task is not awaited, so Loading
                // must handle its own exceptions.
                Task.Run(Loading);
            }
        }

        private async Task Loading()
        {

            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var flight = await service.GetFlightUpgradeAsync();
                if (flight == null)
                {
                    // A null result goes through the same error path as a failed call.
                    throw new Exception("flight == null");
                }
                else
                {
                    Items = flight;
                    // Loading runs on the thread pool, so view changes must be sent to the main
                    // thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        UpdateListViewContent();
                    });
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag)
                    {
                        return;
                    }
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_flight_upgrade, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                // Runs whether the fetch succeeds or fails.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void UpdateListViewContent()
        {
            try
            {
                _exceptionFlag = false;
                // Clearing first means a repeated call replaces the cards instead of adding
                // duplicates.
                ContentItem.Children.Clear();
                // Select is lazy, so the cards are built inside the loop below; a constructor
                // exception, or a null Items, lands in this catch.
                IEnumerable<PrivilegeCardView> views = Items.Select((PrivilegeBanner c) => new PrivilegeCardView(3, PrivilegeCardViewMode.INSIDE_PAGE, c));
                foreach (var view in views)
                {
                    view.GestureRecognizers.Add(tgr);
                    ContentItem.Children.Add(view);
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag)
                    {
                        return;
                    }
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_flight_upgrade, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }

        }

        private async void ContentTapped(object sender, EventArgs eventArgs)
        {
            // Every card opens the same detail page, and nothing about the tapped card is passed
            // to it.
            if (sender is PrivilegeCardView)
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new FlightDetailPage());
            }
        }
    }
}
