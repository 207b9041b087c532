/*
 * Shows airport lounge banners as tappable cards and opens a nested list or a detail page when one
 * is tapped. OnAppearing starts Loading once, on a background task. Loading fetches the list only
 * when no parent id was given, stores it in Items, and then has UpdateListViewContent build the
 * cards on the main thread. Any failure replaces this page with an error screen, and
 * _exceptionFlag ensures only one such screen is pushed per appearance. One shared
 * TapGestureRecognizer sends every card tap to ContentTapped.
 */
using BrasaRex.Views.RENVILIA.Feature.Model;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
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
    public partial class AirportLoungePage : ContentPage
    {
        private KSEApi service;
        /// <summary>
        /// A single recognizer is attached to every card, so ContentTapped uses the sender to tell
        /// which card was tapped.
        /// </summary>
        private TapGestureRecognizer tgr;
        public List<PrivilegeBanner> Items { get; set; }
        /// <summary>
        /// Makes OnAppearing load only once per page instance, so coming back from a pushed page
        /// does not fetch again.
        /// </summary>
        private bool _isFirstLoad = true;
        /// <summary>
        /// Null means the top-level list. Otherwise it holds the ContentId of the tapped card that
        /// created this page. Loading only fetches when this is null.
        /// </summary>
        private int? _parentId = null;
        /// <summary>
        /// Set when an error screen push is queued, so a second failure does not queue another
        /// push.
        /// </summary>
        private bool _exceptionFlag = false;

        public AirportLoungePage(int? parentId = null)
        {
            _parentId = parentId;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            service = new KSEApi();
            tgr = new TapGestureRecognizer();
            tgr.Tapped += ContentTapped;
            BindingContext = this;
        }

        /// <summary>
        /// On appearing -> fetch data
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cleared on each appearance so that a later failure can navigate to the error screen
            // again.
            _exceptionFlag = false;
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                // Runs off the UI thread because Loading blocks on the fetch's Result.
                Task.Run(Loading);
            }
        }

        /// <summary>
        /// Implementation function of On Appearing
        /// </summary>
        private async Task Loading()
        {
            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                if (_parentId == null)
                {
                    Task<List<PrivilegeBanner>> getTask = PrinoMex.Current.Connection.GetAirportLoungeListAsync();
                    // Result blocks this background thread until the fetch finishes. A fetch
                    // failure is rethrown here as an AggregateException and handled by the catch
                    // below.
                    var airportLounges = getTask.Result;
                    if (airportLounges != null && airportLounges.Count > 0)
                    {
                        Items = airportLounges;
                        // Child views may only be changed on the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            UpdateListViewContent();
                        });
                    }
                    else
                    {
                        // A null or empty list is treated as a failure, so the user sees the error
                        // screen instead of a blank page.
                        throw new Exception("AirportLoungePage Error: -> airport lounge null");
                    }
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag) { return; }
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                             KSEResources.kse_privilegePage_airport_lounge,
                             KSEResources.kse_finalpage_information_not_ready_header,
                             KSEResources.kse_error_message,
                             KSEResources.kse_done), 1);
                });
            }
            finally
            {
                // This runs after both success and failure, and it can run before the queued card
                // update or error navigation has executed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void UpdateListViewContent()
        {
            try
            {
                _exceptionFlag = false;
                // Clearing first keeps repeated calls from adding duplicate cards.
                ContentItem.Children.Clear();
                foreach (var airportLounge in Items.Select(c => new PrivilegeCardView(3, PrivilegeCardViewMode.INSIDE_PAGE, c)))
                {
                    airportLounge.GestureRecognizers.Add(tgr);
                    ContentItem.Children.Add(airportLounge);
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag) { return; }
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                             KSEResources.kse_privilegePage_airport_lounge,
                             KSEResources.kse_finalpage_information_not_ready_header,
                             KSEResources.kse_error_message,
                             KSEResources.kse_done), 1);
                });
            }
        }

        private async void ContentTapped(object sender, EventArgs eventArgs)
        {
            // Taps from any view that is not a card are ignored.
            if (!(sender is PrivilegeCardView content)) { return; }
            // A card with sub content opens another instance of this page scoped to its ContentId.
            // Any other card opens the detail page.
            if (content.HasSubContent)
            {
                PrinoMex.Current.SendAnalyticsEvent("KSEAirportLoungeList", "ClickKSEAirportLoungeAllDeal", "KSE");
                PrinoMex.Current.SendFbAnalyticsEvent("KSEAirportLoungeList", "ClickKSEAirportLoungeAllDeal", "KSE");
                await NavigationUtils.PushPageWithoutTabBar(this, new AirportLoungePage(content.ContentId));
            }
            else
            {
                PrinoMex.Current.SendAnalyticsEvent("KSEAirportLoungeDetail", "ClickKSEFlightUpgradeBanner", "KSE");
                PrinoMex.Current.SendFbAnalyticsEvent("KSEAirportLoungeDetail", "ClickKSEFlightUpgradeBanner", "KSE");
                await NavigationUtils.PushPageWithoutTabBar(this, new AirportDetailPage(content.ContentId));
            }
        }
    }
}
