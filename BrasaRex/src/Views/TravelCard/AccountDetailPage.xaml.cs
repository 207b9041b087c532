/*
 * Shows a travel card's account detail screen, with a status banner, a grid of card menu actions
 * and a bottom tab bar, all bound to AccountDetailPageViewModel. The constructor builds the menu
 * grid and tabs, and each OnAppearing reloads card status through UpdateCardStatus, which redraws
 * the banner and may start the view model's refresh timer. OnDisappearing, the back handlers and
 * tab taps cancel that timer. A shared CancellationTokenSource lets a pending status load see that
 * the page has gone and skip its UI updates. Tapping any tab leaves this page for the overview
 * page instead of switching content here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrasaRex.Constants;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Models.TravelCard;
using BrasaRex.Models.TravelCard.Request;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature;
using BrasaRex.Views.Notification;
using BrasaRex.Views.Overview;
using BrasaRex.Views.TravelCard.Activation;
using BrasaRex.Views.TravelCard.LossReport;
using BrasaRex.Views.TravelCard.Menu;
using BrasaRex.Views.TravelCard.RegisterNotification;
using BrasaRex.Views.TravelCard.TopUp;
using BrasaRex.Views.TravelCard.Withdraw;
using BrasaRex.Views.UserProfile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DeviceInfo = BrasaRex.SAL.DeviceInfo;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountDetailPage : DisableDarkModePage
    {
        /// <summary>
        /// The view model passed in by the caller; it is also the BindingContext, and the menu
        /// bindings and the activate button command read it from there.
        /// </summary>
        private readonly AccountDetailPageViewModel vm;
        /// <summary>
        /// Lets OnAppearing skip ResetTimer on the first appearance and reset the timer on every
        /// later one.
        /// </summary>
        private bool _isFirstLoad = true;

        public AccountDetailPage(AccountDetailPageViewModel viewModel, bool isAnimated = false)
        {
            // BindingContext must be set before UpdateMenu runs, because UpdateMenu binds each
            // menu's tap command with the BindingContext as its source.
            vm = viewModel;
            BindingContext = vm;

            _isAnimated = isAnimated;

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled() && isAnimated && Device.RuntimePlatform != "Android")
            {
                // On non-Android platforms with animation on, the scroll view starts one screen
                // width to the right, and OnAppearing slides it back to 0.
                MainScrollView.TranslationX = DeviceInfo.Current.ScreenWidth;
            }

            if (DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X"))
            {
                // The tab bar grows from 52 to 78 (52 + 26), and the scroll view gets the same
                // bottom margin so its content ends above the taller bar.
                var padding = 26;
                AbsoluteLayout.SetLayoutBounds(TabBarGrid, new Rectangle(0, 1, 1, 52 + padding));
                MainScrollView.Margin = new Thickness(0, 0, 0, 52 + padding);
            }

            if (PrinoMex.Current.Language == "en")
            {
                // Widens the THB withdraw and top-up buttons to 80 for English text.
                THBWithdrawButton.WidthRequest = 80;
                THBWithdrawButton.Margin = new Thickness(0, 0, 7, 0);
                THBTopUpButton.WidthRequest = 80;
            }

            UpdateMenu();

            SetListView();


            // Tabs are added in a fixed order: overview, my accounts, then exclusive when IsKSE
            // and private when IsPB, then notifications and settings. Each tab item is paired with
            // the content view at the same list index.
            try
            {
                List<TabBarItem> items = new List<TabBarItem>();

                List<ContentView> contents = new List<ContentView>();
                items.Add(new TabBarItem
                {
                    Tag = "overview",
                    Text = OverviewResources.tabbar_overview,
                    InactiveImage = "newtab_overview.png",
                    ActiveImage = "newtab_overview_active.png"
                });
                contents.Add(new NewOverviewGridContentView());
                items.Add(new TabBarItem
                {
                    Tag = "myacc",
                    Text = OverviewResources.tabbar_my_accounts,
                    InactiveImage = "newtab_myacc.png",
                    ActiveImage = "newtab_myacc_active.png"
                });
                contents.Add(new OverviewContentView());
                if (PrinoMex.Current.IsKSE)
                {
                    items.Add(new TabBarItem
                    {
                        Tag = "exclusive",
                        Text = OverviewResources.tabbar_exclusive,
                        InactiveImage = "newtab_exclusive.png",
                        ActiveImage = "newtab_exclusive_active.png"
                    });
                    contents.Add(new DalviroExclusiveContentView());
                }
                if (PrinoMex.Current.IsPB)
                {
                    items.Add(new TabBarItem
                    {
                        Tag = "private",
                        Text = OverviewResources.tabbar_private,
                        InactiveImage = "newtab_exclusive.png",
                        ActiveImage = "newtab_exclusive_active.png"
                    });
                    contents.Add(new DalviroExclusiveContentView());
                }

                items.Add(new TabBarItem
                {
                    Tag = "noti",
                    Text = OverviewResources.tabbar_notifications,
                    InactiveImage = "newtab_noti.png",
                    ActiveImage = "newtab_noti_active.png"
                });
                contents.Add(new NotificationContentView());
                items.Add(new TabBarItem
                {
                    Tag = "settings",
                    Text = OverviewResources.tabbar_more,
                    InactiveImage = "newtab_settings.png",
                    ActiveImage = "newtab_settings_active.png"
                });
                contents.Add(new SettingContentView());

                // Initialize throws if the two lists differ in length, so each add to items must
                // be matched by an add to contents.
                Initialize(items, contents);
                // The first two tabs are always added, so index 1 is always my accounts.
                SetSelectedTab(1); // show my accounts
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Starts a new CancellationTokenSource for this load. The local copy is the one checked
        /// after each await, so a later call that replaces _source does not change the result of
        /// this call's checks.
        /// </summary>
        private async void UpdateCardStatus()
        {
            _source = new CancellationTokenSource();
            var source = _source;
            // When the page disappears during this await, OnDisappearing cancels the token, and
            // the method returns before touching any views.
            var prvRead = await vm.UpdateDisplay(_source);
            if (source.IsCancellationRequested)
            {
                return;
            }
            // Resets the banner, card number and menu to their defaults before the status
            // branches. A status with no branch, or a result that is not true, leaves the banner
            // hidden, the menu shown and the card number hidden.
            CardStatusLayout.IsVisible = false;
            vm.IsCardNumberVisible(false);
            MenuRow.Height = 192;
            MenuGrid.IsVisible = true;
            CardStatusLayout.Children.Clear();
            if (prvRead == true)
            {
                if (vm.CardStatus == CardStatus.NEW_CARD || vm.CardStatus == CardStatus.LOST_CARD)
                {
                    // New and lost cards show a single centered message in a banner 77 high.
                    CardStatusLayout.HeightRequest = 77;
                    if (vm.CardStatus == CardStatus.NEW_CARD)
                    {
                        _textDetail = TravelCardResources.account_detail_status_waiting;
                    }
                    else
                    {
                        _textDetail = TravelCardResources.account_detail_status_lost;
                    }
                    CardStatusLayout.Children.Add(new CustomLabel
                    {
                        Text = _textDetail,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    });

                    CardStatusLayout.IsVisible = true;
                }
                else if (vm.CardStatus == CardStatus.TRACKING)
                {
                    // For the TRACKING status, the banner shows two lines of text and a button
                    // bound to the view model's Activate command. In English the button is 100
                    // wide instead of 86.
                    CardStatusLayout.Children.Add(new CustomLabel
                    {
                        Text = TravelCardResources.account_detail_status_inactive_1,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                        TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 15, 0, 0),
                    });
                    CardStatusLayout.Children.Add(new CustomLabel
                    {
                        Text = TravelCardResources.account_detail_status_inactive_2,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 0, 0, 0),
                    });
                    CardStatusLayout.Children.Add(new Button
                    {
                        Text = TravelCardResources.account_detail_status_inactive_3,
                        Style = (Style)Application.Current.Resources["Style-Button-TVC-Activate"],
                        HeightRequest = 30,
                        WidthRequest = PrinoMex.Current.Language == "en" ? 100 : 86,
                        CornerRadius = 3,
                        Command = (BindingContext as AccountDetailPageViewModel).Activate,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 5, 0, 0),
                    });

                    CardStatusLayout.IsVisible = true;
                }
                else if (vm.CardStatus == CardStatus.OPEN_CARD)
                {
                    // An open card shows the coach marks popup whenever
                    // HasShownCoachmarks("TravelCard") returns false.
                    if (!PrinoMex.Current.HasShownCoachmarks("TravelCard"))
                    {
                        await PopupNavigation.Instance.PushAsync(new CoachMarksPopupPage(), false);
                    }

                    // When OnOffFlag is false, the banner shows a two-column grid with a lock icon
                    // on the left and the card-off text on the right.
                    if (vm.OnOffFlag == false)
                    {
                        CardStatusLayout.HeightRequest = 77;
                        Grid gridCardOnOff = new Grid { RowSpacing = 0, ColumnSpacing = 0, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
                        gridCardOnOff.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        gridCardOnOff.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        gridCardOnOff.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        gridCardOnOff.Children.Add(new Image
                        {
                            Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.lock_icon.png"),
                            HeightRequest = 17,
                            WidthRequest = 17,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Margin = new Thickness(0, 0, 10, 0)
                        }, 0, 0);

                        gridCardOnOff.Children.Add(new CustomLabel
                        {
                            Text = TravelCardResources.account_detail_off_card,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        }, 1, 0);
                        CardStatusLayout.Children.Add(gridCardOnOff);
                        CardStatusLayout.IsVisible = true;
                    }
                    // Of all the statuses, only an open card makes the card number visible.
                    vm.IsCardNumberVisible(true);
                }
                else if (vm.CardStatus == CardStatus.REPLACED_CARD)
                {
                    CardStatusLayout.Children.Add(new CustomLabel
                    {
                        Text = TravelCardResources.account_detail_status_replaced,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    });
                    CardStatusLayout.IsVisible = true;
                    // A replaced card hides the menu entirely by collapsing its row to 0 and
                    // hiding the grid.
                    MenuRow.Height = 0;
                    MenuGrid.IsVisible = false;
                }
            }
            vm.IsShowConfigError = false;
            // The same refresh rate is passed to StartTimer for both of its arguments. A rate of 0
            // or less, or a cancelled load, starts no timer.
            int refreshrate = await vm.GetRefreshRateTime();
            if (refreshrate > 0 && !source.IsCancellationRequested)
            {
                vm.StartTimer(refreshrate, refreshrate);
            }
        }

        /// <summary>
        /// Lays out one menu tile per TravelCardMenu value in a four-column grid, filling rows left
        /// to right. For example, the sixth value (i = 5) lands in column 1 of row 1. The third
        /// constructor argument is true only for tiles in row 1.
        /// </summary>
        private void UpdateMenu()
        {
            TravelCardMenu[] menus = Enum.GetValues(typeof(TravelCardMenu)).Cast<TravelCardMenu>()
                .Select(x => x).ToArray();
            MenuGrid.Children.Clear();
            Dictionary<TravelCardMenu, TravelCardCustomMenu> _menuDictionary = new Dictionary<TravelCardMenu, TravelCardCustomMenu>();
            var i = 0;
            for (var m = 0; m < menus.Length; m++)
            {
                var column = i % 4;
                var row = i / 4;
                var menu = menus[m];
                var custom_menu = new TravelCardCustomMenu(menu, 16, row == 1);
                // Every tile's tap is bound to the view model's Clicked command, and each tile is
                // built for its own enum value.
                custom_menu.TapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding()
                {
                    Source = this.BindingContext,
                    Path = nameof(AccountDetailPageViewModel.Clicked)
                });
                MenuGrid.Children.Add(custom_menu, column, row);

                _menuDictionary[menu] = custom_menu;
                i++;
            }
        }

        /// <summary>
        /// Grays out every tile except exceptMenu. It changes the background and text colors, swaps
        /// in the tile's gray icon resource and clears the tile's first gesture recognizer.
        /// </summary>
        private void DisableMenu(TravelCardMenu exceptMenu)
        {
            foreach (var child in MenuGrid.Children)
            {
                if (child is TravelCardCustomMenu customMenu && customMenu.Menu != exceptMenu)
                {
                    customMenu.BackgroundColor = Color.FromRgb(212, 212, 212);
                    customMenu.GestureRecognizers[0] = null;
                    customMenu.Text.TextColor = Color.FromRgb(153, 153, 153);
                    customMenu.Icon.Source = ImageSource.FromResource($"BrasaRex.Images.TravelCard.Menu.menu_{customMenu.Menu}_gray.png");
                }
            }
        }

        /// <summary>
        /// Clears the selection right after each selection, so no row stays highlighted. The
        /// handler fires again with a null item when this happens.
        /// </summary>
        private void SetListView()
        {
            listView.ItemSelected += (sender, e) =>
            {
                (sender as ListView).SelectedItem = null;
            };
        }

        /// <summary>
        /// Slides the content in when the constructor placed it off screen, clears the view model
        /// status and resets the timer on appearances after the first. It then starts the status
        /// load without awaiting it.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled() && _isAnimated && Device.RuntimePlatform != "Android")
            {
                await MainScrollView.TranslateTo(0, 0, 150, Easing.SinIn);
            }

            vm.ClearStatus();
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
            }
            else
            {
                vm.ResetTimer();
            }
            UpdateCardStatus();
        }

        /// <summary>
        /// Stops the refresh timer and cancels any status load still in flight, so that load skips
        /// its UI updates and timer start.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            vm.CancelTimer();
            _source?.Cancel();
        }

        /// <summary>
        /// Keeps the scroll position between 0 and the maximum offset. For example, with content
        /// 1000 high in a view 600 high, maxY is 400, and a scroll to 420 snaps back to 400.
        /// </summary>
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (MainScrollView.ScrollY <= 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
            }
            else
            {
                var maxY = MainScrollView.ContentSize.Height - MainScrollView.Height;
                if (maxY <= e.ScrollY)
                {
                    MainScrollView.ScrollToAsync(0, maxY, false);
                }
            }
        }

        #region TabBar

        /// <summary>
        /// Holds the banner text chosen for new or lost cards in UpdateCardStatus.
        /// </summary>
        private string _textDetail;
        /// <summary>
        /// Tab items and their content views, paired by list index.
        /// </summary>
        private List<TabBarItem> _tabBarItems;
        private List<ContentView> _contents;

        /// <summary>
        /// Set from the constructor argument; it controls the slide-in and slide-out animations.
        /// </summary>
        private bool _isAnimated;

        /// <summary>
        /// The token source of the most recent status load, cancelled in OnDisappearing.
        /// </summary>
        CancellationTokenSource _source;

        /// <summary>
        /// Copies the tabs into the fields, builds one equal-width column per tab and places each
        /// tab in the next column. The column index is the current child count, which grows by one
        /// per add. All content views start hidden until SetSelectedTab shows one.
        /// </summary>
        void Initialize(List<TabBarItem> items, List<ContentView> contents)
        {
            _tabBarItems = new List<TabBarItem>();
            _contents = new List<ContentView>();

            if (items.Count != contents.Count)
            {
                throw new ArgumentException("items and contents size must be equal");
            }

            // Setup the tab bar grid
            TabBarGrid.Children.Clear();
            var columns = new ColumnDefinitionCollection();
            foreach (var item in items)
            {
                columns.Add(new ColumnDefinition { Width = GridLength.Star });
                _tabBarItems.Add(item);
            }

            TabBarGrid.ColumnDefinitions = columns;
            // One tap recognizer is shared by every tab item; the tapped item arrives as the
            // sender.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TabBarItem_Tapped;

            foreach (var item in items)
            {
                TabBarGrid.Children.Add(item, TabBarGrid.Children.Count, 0);
                item.GestureRecognizers.Add(tapGesture);
            }

            foreach (var content in contents)
            {
                _contents.Add(content);
                content.IsVisible = false;
            }
        }

        /// <summary>
        /// Leaves this page for the overview page at the tapped tab's index rather than switching
        /// content here. When neither IsKSE, HasChatPage nor IsPB is set, any index past my
        /// accounts is raised by one, so tapping notifications (position 2 here) passes 3.
        /// </summary>
        private async void TabBarItem_Tapped(object sender, System.EventArgs e)
        {
            var tabItem = sender as TabBarItem;
            if (tabItem != null)
            {
                var index = _tabBarItems.IndexOf(tabItem);
                if (index > 1 && !PrinoMex.Current.IsKSE && !PrinoMex.HasChatPage && !PrinoMex.Current.IsPB)
                {
                    index += 1;
                }

                // The slide-out runs whenever animation is enabled and the page was created
                // animated, on Android as well.
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled() && _isAnimated)
                {
                    await MainScrollView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 150, Easing.SinIn);
                }

                NavigationUtils.GoToOverviewPage(index, animated: false);
            }
        }

        /// <summary>
        /// Ignores an index outside 0 to the tab count minus 1.
        /// </summary>
        public void SetSelectedTab(int tabIndex)
        {
            if (tabIndex < 0)
            {
                return;
            }
            if (tabIndex >= _tabBarItems.Count)
            {
                return;
            }
            var selectedTab = _tabBarItems[tabIndex];
            SetSelectedTab(selectedTab);
        }

        /// <summary>
        /// Marks only the given item active and shows only the content view at the same index.
        /// Nothing changes when the item is not one of the page's tabs.
        /// </summary>
        void SetSelectedTab(TabBarItem selectedItem)
        {
            var selectedIndex = _tabBarItems.IndexOf(selectedItem);
            if (selectedIndex >= 0)
            {
                for (var i = 0; i < _tabBarItems.Count; i++)
                {
                    var item = _tabBarItems[i];
                    var isActive = item == selectedItem;
                    item.IsActive = isActive;
                }

                for (var x = 0; x < _contents.Count; x++)
                {
                    var content = _contents[x];
                    var isVisible = selectedIndex == x;
                    content.IsVisible = isVisible;
                }
            }
        }

        #endregion

        /// <summary>
        /// Slides the content out when animated, stops the timer and returns to the overview page's
        /// my accounts tab (index 1).
        /// </summary>
        private async void OnBackButtonClicked(object sender, EventArgs args)
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled() && _isAnimated)
            {
                await MainScrollView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 150, Easing.SinIn);
            }

            vm.CancelTimer();
            NavigationUtils.GoToOverviewPage(1, animated: false);
        }

        /// <summary>
        /// The hardware back button also stops the refresh timer, then keeps the default back
        /// behavior.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            vm.CancelTimer();

            return base.OnBackButtonPressed();
        }
    }
}
