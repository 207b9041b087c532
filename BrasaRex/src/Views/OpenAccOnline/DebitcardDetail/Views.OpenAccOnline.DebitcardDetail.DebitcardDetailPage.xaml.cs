/*
 * Shows a debit card account's details: a grid of card-action tiles and a status banner, both
 * driven by the view model's card status and on/off flag. The constructor binds the view model,
 * sets a six-month date filter, inflates the XAML and builds the tile grid once. OnAppearing (also
 * reached through OnSelected) starts an async status refresh through vm.UpdateDisplay. The result
 * rebuilds the banner and, when status or flag changed, the tiles. The view keeps the latest
 * CancellationTokenSource in _source so OnDisappearing and ScrollToTop can cancel a pending
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Xamarin.Forms;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.DTO;
using System.Threading;
using BrasaRex.Views.OpenAccOnline.Menu;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Overview;
using BrasaRex.ViewModels.Notification;
using Xamarin.Essentials;
using BrasaRex.Services;
using BrasaRex.DTO.History;
using BrasaRex.DTO.OpenAccOnline;
using System.Linq.Expressions;
using System.Reflection;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.OpenAccOnline.DebitcardDetail
{
    public partial class DebitcardDetailPage : Xamarin.Forms.ContentView, IDetailContentView
    {
        private readonly DebitcardAccountDetailViewModel vm;
        private string _textDetail;
        private bool _isAnimated;
        /// <summary>
        /// Re-entry guard for OnAppearing; it is cleared at the end of OnAppearing and again in
        /// OnDisappearing.
        /// </summary>
        private bool _isOnAppearing;
        /// <summary>
        /// Holds the token source of the most recent UpdateCardStatus call, so cancelling it only
        /// affects the refresh started last.
        /// </summary>
        private CancellationTokenSource _source;
        private DateFilterModel DateFilter;
        private AccountEntity _account;
        /// <summary>
        /// Raises a property change on set so XAML bindings to Account pick up the new entity.
        /// </summary>
        public AccountEntity Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }
        private int _pageIndex;
        private bool _historyLoaded;
        private bool _loadMF;
        private bool _statementLoading;
        private bool _isFirstLoad = true;
        private int _lastYYYYMM;
        private int _pageSize = 20;
        private bool _hasMorePage = true;
        private bool _isRowClicked;
        /// <summary>
        /// Menu values removed from the full enum list before tiles are built, so these four never
        /// get a tile.
        /// </summary>
        private JHWDebitcardMenu[] FilterMenus = new JHWDebitcardMenu[]
        {
            JHWDebitcardMenu.Apply_Card,
            JHWDebitcardMenu.Activate_Card,
            JHWDebitcardMenu.FX_Alert,
            JHWDebitcardMenu.History
        };
        public DebitcardDetailPage(DebitcardAccountDetailViewModel viewModel)
        {
            vm = viewModel;
            BindingContext = vm;
            Account = vm.Account;
            // The filter spans the six months ending at construction time, from now minus six
            // months up to now.
            var months = 6;
            DateFilter = new DateFilterModel
            {
                Months = months,
                StartDate = DateTime.Now.AddMonths(-months),
                EndDate = DateTime.Now
            };
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Builds the tiles with the status the view model holds at construction;
            // UpdateCardStatus may rebuild them later.
            UpdateMenu();
        }
        /// <summary>
        /// Builds one tile per remaining menu value, four per row in enum order, and binds taps to
        /// the view model's Clicked command depending on card status.
        /// </summary>
        void UpdateMenu()
        {
            var menus = Enum.GetValues(typeof(JHWDebitcardMenu)).OfType<JHWDebitcardMenu>().ToList();
            FilterMenu(ref menus);
            // UpdateMenu runs again after status refreshes, so old tiles are cleared first or the
            // new ones would stack on top of them.
            MenuGrid.Children.Clear();
            var CustomMenuDict = new Dictionary<JHWDebitcardMenu, ZENDEREXDebitcardCustomMenu>();
            int idx = 0;
            for (int i = 0; i < menus.Count; i++)
            {
                // Tiles fill row by row: with 6 menus, indices 0 to 3 go to row 0, columns 0 to 3,
                // and indices 4 and 5 go to row 1, columns 0 and 1.
                var Column = idx % 4;
                var Row = idx / 4;
                var allmenu = menus[i];

                // Only the row with index 1 is flagged as the second row; a third or later row
                // gets false.
                var isSecondRow = Row == 1;
                var frameDesign = new ZENDEREXDebitcardCustomMenu(allmenu, vm.CardStatus, 16, isSecondRow);
                // For any status other than TRACKING or NEW_CARD, every tile gets the Clicked
                // command. In those two states only the Card_Replace tile is tappable, and the
                // others get no command.
                if (vm.CardStatus != JHWCardStatus.TRACKING && vm.CardStatus != JHWCardStatus.NEW_CARD)
                {
                    frameDesign.TapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = BindingContext, Path = "Clicked" });
                }
                else
                {
                    if (allmenu == JHWDebitcardMenu.Card_Replace)
                    {
                        frameDesign.TapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = BindingContext, Path = "Clicked" });
                    }

                }
               
                MenuGrid.Children.Add(frameDesign, Column, Row);
                CustomMenuDict[allmenu] = frameDesign;
                idx += 1;
            }
        }
        /// <summary>
        /// Removes each value in FilterMenus from the caller's list in place; values not present
        /// are ignored by List.Remove.
        /// </summary>
        void FilterMenu(ref List<JHWDebitcardMenu> menus)
        {
            foreach (var menu in FilterMenus)
            {
                menus.Remove(menu);
            }
        }
        public void OnAppearing()
        {
            if (_isOnAppearing)
                return;
            _isOnAppearing = true;
            // isCircuitBreaker returns true here, so the refresh always proceeds.
            if (!isCircuitBreaker())
            {
                return;
            }
            // The number is hidden before the refresh starts. UpdateCardStatus runs until its
            // first await, then control returns here.
            vm.IsCardNumberVisible = false;
            UpdateCardStatus();
            vm.UpdateMaskCardNumber();
            // This visibility holds only until the refresh completes, because UpdateCardStatus
            // hides the number again after its await and only the OPEN_CARD/HOT_CARD branch shows
            // it again.
            vm.IsCardNumberVisible = ShowCardNumber();
            // The guard is released as soon as UpdateCardStatus hits its first await, not when the
            // refresh finishes, so a later OnAppearing can start a second refresh.
            _isOnAppearing = false;
        }

        public void OnDisappearing()
        {
            vm.IsIndicatorRunning = false;
            _isOnAppearing = false;
            // Cancels only the refresh started last; earlier sources were replaced in _source.
            _source?.Cancel();
        }

        public void PrepareBackgroundImage()
        {
        }

        /// <summary>
        /// Clamps scrolling to the content bounds, snapping back without animation.
        /// </summary>
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (MainScrollView.ScrollY <= 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
            }
            else
            {
                // Example: content 1200 high in an 800-high view gives maxScroll 400, so a
                // reported ScrollY of 420 snaps back to 400.
                var maxScroll = MainScrollView.ContentSize.Height - MainScrollView.Height;
                if (maxScroll <= e.ScrollY)
                {
                    MainScrollView.ScrollToAsync(0, maxScroll, false);
                }
            }
        }

        async void OnBackButtonClicked(object sender, EventArgs args)
        {
            // When hosted inside MainPage the detail panel is removed from it; otherwise the
            // current navigation page is popped.
            if (NavigationUtils.GetPage(this) is MainPage page)
            {
                page.RemoveAccountDetail();
            }
            else
            {
                NavigationUtils.PopPage(NavigationUtils.GetCurrentPage());
            }
        }

        public void OnSelected()
        {
            OnAppearing();
        }

        /// <summary>
        /// Leaving this tab resets scroll only when it has moved, then runs the same teardown as
        /// disappearing, which cancels any pending refresh.
        /// </summary>
        public void ScrollToTop(bool animate)
        {
           if(MainScrollView.ScrollY > 0)
                MainScrollView.ScrollToAsync(0, 0, animate);
            OnDisappearing();
        }
        /// <summary>
        /// The number is shown for OPEN_CARD, LOST_CARD and REPLACED_CARD; every other status,
        /// HOT_CARD included, returns false.
        /// </summary>
        public bool ShowCardNumber()
        {
            switch (vm.CardStatus)
            {
                case JHWCardStatus.OPEN_CARD:
                case JHWCardStatus.LOST_CARD:
                case JHWCardStatus.REPLACED_CARD:
                    return true;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Refreshes status through the view model, then rebuilds the banner and tiles only when
        /// the status or on/off flag differs from the values captured before the await.
        /// </summary>
        private async void UpdateCardStatus()
        {
            _source = new CancellationTokenSource();
            // Captured before the await so the comparison below sees the values from before
            // UpdateDisplay changed them.
            var oldStatus = vm.CardStatus;
            var oldOnOffFlag = vm.OnOffFlag;

            var hasUpdated = await vm.UpdateDisplay(_source);
            // Banner and number start hidden after every refresh, and each status branch re-shows
            // what it needs. If UpdateDisplay returns false, both stay hidden.
            CardStatusLayout.IsVisible = false;
            vm.IsCardNumberVisible = false;
            if (hasUpdated)
            {
                // Content counts as changed when the earlier status was not a defined enum value,
                // or when the status or the on/off flag changed. Otherwise the existing banner
                // children are kept and only visibility is set.
                var isContentUpdated = !Enum.IsDefined(typeof(JHWCardStatus), oldStatus) || oldStatus != vm.CardStatus || oldOnOffFlag != vm.OnOffFlag;
                if (isContentUpdated)
                {
                    CardStatusLayout.Children.Clear();
                }
                if (vm.CardStatus == JHWCardStatus.NEW_CARD || vm.CardStatus == JHWCardStatus.LOST_CARD)
                {
                    CardStatusLayout.IsVisible = true;
                    if (isContentUpdated)
                    {
                        CardStatusLayout.HeightRequest = 77;
                        if (vm.CardStatus == JHWCardStatus.NEW_CARD)
                        {
                            // Rebuilding the tiles here applies the NEW_CARD rule in UpdateMenu,
                            // so only Card_Replace stays tappable.
                            UpdateMenu();
                            _textDetail = JHWResources.waiting_for_card_activation;
                        }
                        else
                        {
                            _textDetail = JHWResources.account_detail_status_lost;
                        }
                        var detailLabel = new CustomLabel
                        {
                            Text = _textDetail,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };
                        CardStatusLayout.Children.Add(detailLabel);
                    }
                }
                else if (vm.CardStatus == JHWCardStatus.TRACKING)
                {
                    // This branch sets no HeightRequest, so the banner keeps whatever height it
                    // last had.
                    CardStatusLayout.IsVisible = true;
                    if (isContentUpdated)
                    {
                        var firstLabel = new CustomLabel
                        {
                            Text = JHWResources.account_detail_status_inactive_1,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                            TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.Start,
                            Margin = new Thickness(0, 15, 0, 0)
                        };
                        var secondLabel = new CustomLabel
                        {
                            Text = JHWResources.account_detail_status_inactive_2,
                            Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                            TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.Start,
                            Margin = new Thickness(0, 0, 0, 0)
                        };
                        var buttonTVCActive = new Button
                        {
                            Text = JHWResources.card_active_button,
                            Style = (Style)Application.Current.Resources["Style-Button-TVC-Activate"],
                            HeightRequest = 30,
                            WidthRequest = PrinoMex.Current.Language == "en" ? 100 : 86,
                            CornerRadius = 3,
                            Command = (this.BindingContext as DebitcardAccountDetailViewModel).Activate,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0, 5, 0, 0)
                        };

                        CardStatusLayout.Children.Add(firstLabel);
                        CardStatusLayout.Children.Add(secondLabel);
                        CardStatusLayout.Children.Add(buttonTVCActive);
                        // Rebuilds the tiles so only Card_Replace stays tappable while tracking.
                        UpdateMenu();
                    }
                }
                else if (vm.CardStatus == JHWCardStatus.OPEN_CARD || vm.CardStatus == JHWCardStatus.HOT_CARD)
                {
                    // For OPEN_CARD and HOT_CARD, the banner with a lock icon appears only when
                    // OnOffFlag is false; with the flag true it stays hidden.
                    if (!vm.OnOffFlag)
                    {
                        CardStatusLayout.IsVisible = true;
                        if (isContentUpdated)
                        {
                            CardStatusLayout.HeightRequest = 77;
                            var mainGrid = new Grid
                            {
                                RowSpacing = 0,
                                ColumnSpacing = 0,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.CenterAndExpand
                            };
                            // The grid has one auto-height row and two auto-width columns: icon in
                            // column 0, text in column 1.
                            mainGrid.RowDefinitions.Add(new RowDefinition
                            {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            mainGrid.ColumnDefinitions.Add(new ColumnDefinition
                            {
                                Width = new GridLength(1, GridUnitType.Auto)
                            });
                            mainGrid.ColumnDefinitions.Add(new ColumnDefinition
                            {
                                Width = new GridLength(1, GridUnitType.Auto)
                            });
                            var waitForActiveImage = new Image
                            {
                                Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.lock_icon.png"),
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HeightRequest = 17,
                                WidthRequest = 17,
                                Margin = new Thickness(0, 0, 10, 0),
                            };
                            var detailLabel = new CustomLabel
                            {
                                Text = JHWResources.account_detail_off_card,
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            };
                            mainGrid.Children.Add(waitForActiveImage, 0, 0);
                            mainGrid.Children.Add(detailLabel, 1, 0);

                            CardStatusLayout.Children.Add(mainGrid);

                        }
                    }
                    // Runs whether or not the flag is set, so returning from TRACKING or NEW_CARD
                    // restores the Clicked binding on every tile.
                    if (isContentUpdated)
                    {
                        UpdateMenu();
                    }
                    // Both OPEN_CARD and HOT_CARD show the card number after a successful refresh,
                    // even though ShowCardNumber returns false for HOT_CARD.
                    vm.IsCardNumberVisible = true;
                }
                else if (vm.CardStatus == JHWCardStatus.REPLACED_CARD)
                {
                    CardStatusLayout.IsVisible = true;
                    if (isContentUpdated)
                    {
                        var detailLabel = new CustomLabel
                        {
                            Text = JHWResources.account_detail_status_replaced,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            TextColor = (Color)Application.Current.Resources["WhiteBackgroundColor"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };
                        CardStatusLayout.Children.Add(detailLabel);
                    }
                    // A replaced card gets no action tiles: the menu row collapses to zero height
                    // and the grid is hidden.
                    MenuRow.Height = new GridLength(0, GridUnitType.Absolute);
                    MenuGrid.IsVisible = false;
                }
            }
        }

        public bool isCircuitBreaker()
        {
            return true;
        }
    }
}
