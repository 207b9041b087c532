/*
 * Shows annual privilege cards in four tabbed categories: health, dining, travel and gift voucher.
 * On the first appearance it fetches four banner lists in the background. It then fills one stack
 * per category with card views that share a single tap recognizer, and the tab handlers switch
 * which stack is visible. If loading or filling fails, a red KSEFinalScreen is pushed through
 * PushAndRemoveNavigationStack, and _exceptionFlag stops a second one being pushed. Tapping a card
 * sends analytics events and opens AnnualDetailPage for that card's ContentId.
 */
using BrasaRex.Views.RENVILIA.Feature.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.KSE.Feature.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnualPrivilegePage
    {
        private KSEApi service;
        /// <summary>
        /// One recognizer is attached to every card; ContentTapped works out which card was tapped
        /// from the sender.
        /// </summary>
        private TapGestureRecognizer tgr;

        /// <summary>
        /// Tab index: 0 health, 1 dining, 2 travel, 3 gift voucher. It starts at 0, so
        /// ClearSelectedTabColor treats health as the current tab until another tab is chosen.
        /// </summary>
        private int _selectedCategoryTab;

        /// <summary>
        /// Makes the data load run once per page instance; returning to the page does not fetch
        /// again.
        /// </summary>
        private bool _isFirstLoad = true;
        /// <summary>
        /// Set when an error screen has been queued so that Loading and UpdateListViewContent push
        /// at most one. It is reset on each appearance and at the start of every rebuild.
        /// </summary>
        private bool _exceptionFlag;

        private readonly Color _unselectedColor = Color.White;

        /// <summary>
        /// The resource lookup and cast run when the page is constructed, so a missing key fails
        /// construction.
        /// </summary>
        private readonly Color _selectedColor =
            ((Color)Application.Current.Resources["SunflowerYellowColor"]);

        /// <summary>
        /// Each category has a selected and an unselected icon; the tab handlers and
        /// ClearSelectedTabColor swap between them.
        /// </summary>
        private readonly ImageSource healthUnselected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_health_unselected.png");

        private readonly ImageSource healthSelected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_health_selected.png");

        private readonly ImageSource diningUnselected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_dining_unselected.png");

        private readonly ImageSource diningSelected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_dining_selected.png");

        private readonly ImageSource travelUnselected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_travel_unselected.png");

        private readonly ImageSource travelSelected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_travel_selected.png");

        private readonly ImageSource giftVoucherUnselected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_gift_voucher_unselected.png");

        private readonly ImageSource giftVoucherSelected =
            ImageSource.FromResource("BrasaRex.Images.KSE.kse_gift_voucher_selected.png");

        public AnnualPrivilegePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            service = new KSEApi();
            tgr = new TapGestureRecognizer();
            // Subscribed once here, so each card shares this handler instead of having its own.
            tgr.Tapped += ContentTapped;
            // The page is its own binding context, so the XAML can reach the four item list
            // properties.
            BindingContext = this;
        }

        public List<PrivilegeBanner> HealthItems { get; set; }
        public List<PrivilegeBanner> DiningItems { get; set; }
        public List<PrivilegeBanner> TravelItems { get; set; }
        public List<PrivilegeBanner> GiftVoucherItems { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _exceptionFlag = false;
            // Later appearances only reset the error guard and keep the cards already built.
            if (!_isFirstLoad) return;
            _isFirstLoad = false;

            // Loading runs off the UI thread; all view changes it makes are posted back with
            // BeginInvokeOnMainThread.
            Task.Run(Loading);
        }

        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                var annualResult = await PrinoMex.Current.Connection.GetAnnualPrivilegeListAsync();
                // The response must hold exactly four lists, taken by index in the order health,
                // dining, travel, gift voucher. A null result or, for example, three lists throws
                // into the catch below and shows the error screen.
                if (annualResult != null && annualResult.Count == 4)
                {
                    HealthItems = annualResult[0];
                    DiningItems = annualResult[1];
                    TravelItems = annualResult[2];
                    GiftVoucherItems = annualResult[3];

                    // The lists are assigned on the background thread, but rebuilding the stacks
                    // touches view children and so is posted to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        UpdateListViewContent();
                    });
                }
                else throw new Exception("annualResult == null or annualResult.count != 4");
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // If an error screen is already queued, this one is skipped.
                    if (_exceptionFlag) return;
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new KSEFinalScreen(Mode.RED,
                            KSEResources.kse_privilegePage_annual, KSEResources.kse_finalpage_information_not_ready_header,
                            KSEResources.kse_error_message,
                            KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                // This runs once the UI work has been queued, so the waiting sign can be removed
                // before the cards are actually built.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Rebuilds each category stack from its item list, one PrivilegeCardView per banner.
        /// Clearing each stack first means repeated calls never duplicate cards. A null list throws
        /// during enumeration and leads to the error screen; stacks filled before that point keep
        /// their cards.
        /// </summary>
        private void UpdateListViewContent()
        {
            try
            {
                // A fresh rebuild clears the guard so that a failure here can still report once.
                _exceptionFlag = false;
                HealthContentStack.Children.Clear();
                foreach (var view in from c1 in HealthItems
                                     select new PrivilegeCardView(2, PrivilegeCardViewMode.INSIDE_PAGE
                                     , c1))
                {
                    // Every card gets the shared recognizer, so taps reach ContentTapped with the
                    // card as sender.
                    view.GestureRecognizers.Add(tgr);
                    HealthContentStack.Children.Add(view);
                }

                // The dining stack is built exactly like the health stack above.
                DinigContentStack.Children.Clear();
                foreach (var view in from c1 in DiningItems
                                     select new PrivilegeCardView(2, PrivilegeCardViewMode.INSIDE_PAGE
                                     , c1))
                {
                    view.GestureRecognizers.Add(tgr);
                    DinigContentStack.Children.Add(view);
                }

                TravelContentStack.Children.Clear();
                foreach (var view in from c1 in TravelItems
                                     select new PrivilegeCardView(2, PrivilegeCardViewMode.INSIDE_PAGE
                                     , c1))
                {
                    view.GestureRecognizers.Add(tgr);
                    TravelContentStack.Children.Add(view);
                }

                GiftVoucherContentStack.Children.Clear();
                foreach (var view in from c1 in GiftVoucherItems
                                     select new PrivilegeCardView(2, PrivilegeCardViewMode.INSIDE_PAGE
                                     , c1))
                {
                    view.GestureRecognizers.Add(tgr);
                    GiftVoucherContentStack.Children.Add(view);
                }
            }
            catch (Exception)
            {
                // Same error path and guard as in Loading, so a failure in either place pushes
                // only one screen until the flag is reset.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag) return;
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                            new KSEFinalScreen(Mode.RED,
                            KSEResources.kse_privilegePage_annual, KSEResources.kse_finalpage_information_not_ready_header,
                            KSEResources.kse_error_message,
                            KSEResources.kse_done, null), 1);
                });
            }
        }

        //open detail
        private async void ContentTapped(object sender, EventArgs eventArgs)
        {
            // Only taps whose sender is a card are handled; any other sender is ignored.
            if (!(sender is PrivilegeCardView privilegeCardView)) return;

            // The same event names go to both analytics calls.
            PrinoMex.Current.SendAnalyticsEvent(
                "KSEAnnualPrivilegesDetail",
                "ClickKSEAnnualPrivilegesDealBanner",
                "KSE");
            PrinoMex.Current.SendFbAnalyticsEvent(
                "KSEAnnualPrivilegesDetail",
                "ClickKSEAnnualPrivilegesDealBanner",
                "KSE");

            // The detail page is chosen by the tapped card's ContentId.
            await NavigationUtils.PushPageWithoutTabBar(this,
                new AnnualDetailPage(privilegeCardView.ContentId));
        }

        private void OnHealthTabTapper(object sender, EventArgs e)
        {
            // Tapping the tab that is already selected does nothing.
            if (_selectedCategoryTab == 0)
                return;
            // This must run before _selectedCategoryTab changes, because the reset targets the tab
            // that index currently names. If the index were updated first, the new tab would be
            // cleared instead of the old one.
            ClearSelectedTabColor();
            HealthTabUnderline.IsVisible = true;
            HealthLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"];
            HealthLabel.TextColor = _selectedColor;
            HealthContentStack.IsVisible = true;
            HealthTabIcon.Source = healthSelected;
            // Recorded last, after the new tab's label, underline, stack and icon are shown.
            _selectedCategoryTab = 0;
        }

        private void OnDiningTabTapped(object sender, EventArgs e)
        {
            if (_selectedCategoryTab == 1)
                return;
            ClearSelectedTabColor();
            DiningTabUnderline.IsVisible = true;
            DiningLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"];
            DiningLabel.TextColor = _selectedColor;
            DinigContentStack.IsVisible = true;
            DiningTabIcon.Source = diningSelected;
            _selectedCategoryTab = 1;
        }

        private void OnTravelTabTapped(object sender, EventArgs e)
        {
            if (_selectedCategoryTab == 2)
                return;
            ClearSelectedTabColor();
            TravelTabUnderline.IsVisible = true;
            TravelLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"];
            TravelLabel.TextColor = _selectedColor;
            TravelContentStack.IsVisible = true;
            TravelTabIcon.Source = travelSelected;
            _selectedCategoryTab = 2;
        }

        private void OnGiftVoucherTabTapped(object sender, EventArgs e)
        {
            if (_selectedCategoryTab == 3)
                return;
            ClearSelectedTabColor();
            GiftVoucherTabUnderline.IsVisible = true;
            GiftVoucherLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"];
            GiftVoucherLabel.TextColor = _selectedColor;
            GiftVoucherContentStack.IsVisible = true;
            GiftVoucherTabIcon.Source = giftVoucherSelected;
            _selectedCategoryTab = 3;
        }

        /// <summary>
        /// Resets whichever tab _selectedCategoryTab names: white text, the non-bold style, the
        /// unselected icon, and a hidden underline and stack. For example, moving from dining (1)
        /// to travel clears the dining tab here, then the travel handler shows its own.
        /// </summary>
        private void ClearSelectedTabColor()
        {
            Label label;
            BoxView underline;
            StackLayout layout;
            switch (_selectedCategoryTab)
            {
                case 0:
                    label = HealthLabel;
                    underline = HealthTabUnderline;
                    layout = HealthContentStack;
                    HealthTabIcon.Source = healthUnselected;
                    break;

                case 1:
                    label = DiningLabel;
                    underline = DiningTabUnderline;
                    layout = DinigContentStack;
                    DiningTabIcon.Source = diningUnselected;
                    break;

                case 2:
                    label = TravelLabel;
                    underline = TravelTabUnderline;
                    layout = TravelContentStack;
                    TravelTabIcon.Source = travelUnselected;
                    break;

                // The default case covers index 3 and any other value, so it always resets the
                // gift voucher tab.
                default:
                    label = GiftVoucherLabel;
                    underline = GiftVoucherTabUnderline;
                    layout = GiftVoucherContentStack;
                    GiftVoucherTabIcon.Source = giftVoucherUnselected;
                    break;
            }
            label.TextColor = _unselectedColor;
            label.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
            underline.IsVisible = false;
            layout.IsVisible = false;
        }
    }
}
