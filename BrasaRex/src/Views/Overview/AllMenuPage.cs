/*
 * Builds a menu screen of tappable buttons in five grids, four per row, from fixed lists of menu
 * IDs, and shows notification badges on some of them. The constructor fills the grids once and
 * registers each button in _menuDictionary. Each appearance starts a background refresh that
 * fetches counts through the server connection, stores them in _menuBadgeDictionary under a lock
 * and pushes them to the buttons on the main thread. Taps pass a circuit-breaker check before
 * MenuUtils runs the menu with the page's cancellation token. Three broadcast messages, or the
 * back action, remove the page and unsubscribe it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllMenuPage : ContentPage
    {

        public AllMenuPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The grids must be built before OnAppearing runs, because the badge refresh only
            // queries IDs that UpdateMenu put into _menuDictionary.
            UpdateMenu();

            // Each of these handlers removes this page from the navigation stack and drops all
            // three subscriptions, so whichever message arrives first ends the page and later
            // messages no longer reach it.
            MessagingCenter.Subscribe<Object, String>(this, "mymenu-updated", (obj, newMenu) => {
                OnMenuUpdated();
                UnsubscribeMessages();
            });

            MessagingCenter.Subscribe<Object>(this, "redeem-done", (obj) => {
                // BeginInvokeOnMainThread runs the removal on the main thread whatever thread sent
                // the message; the "mymenu-updated" handler instead removes the page on the
                // sender's thread.
                Device.BeginInvokeOnMainThread(() => {
                    UnsubscribeMessages();
                    Navigation.RemovePage(this);
                });
            });

            MessagingCenter.Subscribe<Object>(this, "getcash-completed", (obj) => {
                Device.BeginInvokeOnMainThread(() => {
                    UnsubscribeMessages();
                    Navigation.RemovePage(this);
                });
            });

            // One token source serves the whole page: tapped menus and the badge refresh get its
            // token, and the back action cancels it.
            cancelSource = new CancellationTokenSource();
        }

        CancellationTokenSource cancelSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Skips starting a refresh while one is still running, e.g. when the page reappears
            // quickly; RefreshMenuUpdateCount checks the same flag again itself.
            if (!_isLoadMenuUpdateCount)
            {
                // Runs on the thread pool and is not awaited, so OnAppearing returns at once.
                Task task = Task.Run(async () => {
                    await RefreshMenuUpdateCount(cancelSource.Token);
                });
            }

            PrinoMex.Current.PostPageView("AllMenu", "AllMenu");

            // The coachmark popup is considered only on the first appearance, and only if it has
            // not been shown before for the "allmenu" key.
            if (!initialized)
            {
                if (!PrinoMex.Current.HasShownCoachmarks("allmenu"))
                {
                    PopupNavigation.Instance.PushAsync(new AllMenuCoachmarksPopupPage(), false);
                }

                initialized = true;
            }
        }

        /// <summary>
        /// Set after the first OnAppearing so later appearances skip the coachmark check.
        /// </summary>
        bool initialized;

        void OnMenuUpdated()
        {
            Navigation.RemovePage(this);
        }

        private void UnsubscribeMessages()
        {
            MessagingCenter.Unsubscribe<Object, String>(this, "mymenu-updated");
            MessagingCenter.Unsubscribe<Object>(this, "redeem-done");
            MessagingCenter.Unsubscribe<Object>(this, "getcash-completed");
        }

        void UpdateMenu()
        {
            // Each string lists menu IDs in display order; both branches fill the same five grids
            // and differ only in the common and apply lists. An ID may appear in at most one list,
            // because AddMenuToGrid adds every ID to _menuDictionary with Add, which throws on a
            // duplicate key; clearing the grid children does not clear that dictionary, so a
            // second call would throw on the first repeated ID.
            if (PrinoMex.IsUseNewOverviewGridPage)
            {
                CommonGrid.Children.Clear();
                var menulist = "9,7,6,21,10,11,35,40,49,46,51".Split(',');
                AddMenuToGrid(CommonGrid, menulist);

                PromptPayGrid.Children.Clear();
                menulist = "14,23,25".Split(',');
                AddMenuToGrid(PromptPayGrid, menulist);

                CreditCardGrid.Children.Clear();
                menulist = "15,16,17,18".Split(',');
                AddMenuToGrid(CreditCardGrid, menulist);

                ApplyGrid.Children.Clear();
                menulist = "19,20,8,52,37,38,39".Split(',');
                AddMenuToGrid(ApplyGrid, menulist);

                MutualFundGrid.Children.Clear();
                menulist = "26,33,31".Split(',');
                AddMenuToGrid(MutualFundGrid, menulist);
            }
            else
            {
                CommonGrid.Children.Clear();
                var menulist = "1,2,3,4,5,6,7,9,10,11,21,22,35,40,51".Split(',');
                AddMenuToGrid(CommonGrid, menulist);

                PromptPayGrid.Children.Clear();
                menulist = "14,23,25".Split(',');
                AddMenuToGrid(PromptPayGrid, menulist);

                CreditCardGrid.Children.Clear();
                menulist = "15,16,17,18".Split(',');
                AddMenuToGrid(CreditCardGrid, menulist);

                ApplyGrid.Children.Clear();
                menulist = "19,20,8,34,52,37,39".Split(',');
                AddMenuToGrid(ApplyGrid, menulist);

                MutualFundGrid.Children.Clear();
                menulist = "26,33,31".Split(',');
                AddMenuToGrid(MutualFundGrid, menulist);
            }
        }

        public void MenuButton_Tapped(object sender, EventArgs e)
        {
            // Only CustomMenu buttons carry a menu ID; any other sender is ignored.
            if (!(sender is CustomMenu))
            {
                return;
            }

            var smenu = (sender as CustomMenu).Menu;
            // When the circuit-breaker check returns false the menu is not run.
            if (!PrinoMex.Current.isCircuitBreaker(smenu, this, true, "MENU")) 
            {
                return;
            }

            // Menu "31" also records an analytics event before it runs.
            if (smenu.Equals("31"))
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfMenu", "Y");
            }

            // Passing the page's token lets the back action cancel work the menu starts.
            MenuUtils.ExecuteMenu(this, smenu, cancelSource.Token);
        }

        /// <summary>
        /// Drops IDs that MenuUtils reports as removed, then places the rest left to right, four
        /// per row: index 5 goes to column 1, row 1.
        /// </summary>
        void AddMenuToGrid(Grid grid, string[] menuArray)
        {
            var menuList = new List<string>();
            foreach (var syrorel in menuArray)
            {
                if (!MenuUtils.IsRemoved(syrorel))
                {
                    menuList.Add(syrorel);
                }
            }

            menuArray = menuList.ToArray();

            if (grid == CommonGrid)
            {
                // Only the common grid gets explicit rows of height 85, one per started group of
                // four: 11 remaining IDs give Ceiling(11 / 4.0) = 3 rows.
                var rowCount = Math.Ceiling((double)menuArray.Length / 4);
                for (int index = 0; index < rowCount; ++index)
                {
                    CommonGrid.RowDefinitions.Add(new RowDefinition { Height = 85 });
                }
            }

            for (int index = 0; index < menuArray.Length; ++index)
            {
                var col = index % 4;
                var row = index / 4;
                var menu = menuArray[index];
                var button = new CustomMenu(menu, 16, false, false);
                button.Clicked += MenuButton_Tapped;
                grid.Children.Add(button, col, row);

                // Registering the button by ID is what lets the badge refresh decide which counts
                // to fetch and lets UpdateMenuBadges find the button.
                _menuDictionary.Add(menu, button);
            }
        }

        /// <summary>
        /// Buttons by menu ID, filled only during construction.
        /// </summary>
        private Dictionary<string, CustomMenu> _menuDictionary = new Dictionary<string, CustomMenu>();
        /// <summary>
        /// Badge text by menu ID; written by background fetches and read on the main thread, so
        /// every access locks the dictionary itself. An absent key means no badge.
        /// </summary>
        private Dictionary<string, string> _menuBadgeDictionary = new Dictionary<string, string>();
        /// <summary>
        /// True while a refresh is in progress; the finally block clears it even when a fetch is
        /// cancelled.
        /// </summary>
        private bool _isLoadMenuUpdateCount;

        /// <summary>
        /// Starts one fetch per badge-capable menu present on the page; menus dropped by
        /// MenuUtils.IsRemoved are never queried.
        /// </summary>
        async Task RefreshMenuUpdateCount(CancellationToken token)
        {
            if (_isLoadMenuUpdateCount)
            {
                return;
            }

            _isLoadMenuUpdateCount = true;

            try
            {
                List<Task> tasks = new List<Task>();

                if (_menuDictionary?.ContainsKey("8") ?? false)
                {
                    // StartNew with an async lambda yields a task of a task; awaiting it returns
                    // the inner task once the lambda reaches its first await, so the fetches
                    // overlap and the inner tasks are what gets collected for WaitAll.
                    var task = await Task.Factory.StartNew(async () =>
                    {
                        var notiSYRORELModel = await PrinoMex.Current.Connection.ListNotificationSYROREL("8");
                        // Every message with a MenuID sets an "N" badge under that ID, so one call
                        // can flag several buttons; when there is nothing to show only key "8" is
                        // cleared.
                        if (notiSYRORELModel != null && notiSYRORELModel.MessageList != null && notiSYRORELModel.MessageList.Count > 0 && !notiSYRORELModel.IsError())
                        {
                            foreach (var messageEntity in notiSYRORELModel.MessageList)
                            {
                                if (messageEntity.MenuID != null)
                                {
                                    var key = Convert.ToString(messageEntity.MenuID);
                                    var value = "N";
                                    if (value != null)
                                    {
                                        lock (_menuBadgeDictionary) { _menuBadgeDictionary[key] = value; }
                                    }
                                }
                            }
                        }
                        else
                        {
                            lock (_menuBadgeDictionary) { _menuBadgeDictionary.Remove("8"); }
                        }

                        // Each fetch refreshes all badges as soon as its own result is stored,
                        // without waiting for the others.
                        Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                    }).ConfigureAwait(false);
                    tasks.Add(task);
                }

                if (_menuDictionary?.ContainsKey("25") ?? false)
                {
                    var task = await Task.Factory.StartNew(async () =>
                    {
                        var notiSYRORELModel = await PrinoMex.Current.Connection.ListNotificationSYROREL("25");
                        // The badge shows the unread count as text, e.g. 3 unread becomes "3";
                        // zero, no result or an error removes it.
                        if (notiSYRORELModel != null && notiSYRORELModel.MessageList != null && notiSYRORELModel.TotalUnreadMessage > 0 && !notiSYRORELModel.IsError())
                        {
                            lock (_menuBadgeDictionary) { _menuBadgeDictionary["25"] = Convert.ToString(notiSYRORELModel.TotalUnreadMessage); }
                        }
                        else
                        {
                            lock (_menuBadgeDictionary) { _menuBadgeDictionary.Remove("25"); }
                        }

                        Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                    }).ConfigureAwait(false);
                    tasks.Add(task);
                }

                if (_menuDictionary?.ContainsKey("35") ?? false)
                {
                    var task = await Task.Factory.StartNew(async () =>
                    {
                        var requestCountEntity = await PrinoMex.Current.Connection.IDPRequestStatusCount();
                        // A non-empty result other than "0" shows the "N" marker, not the number.
                        if (requestCountEntity != null && !String.IsNullOrEmpty(requestCountEntity.ResultValue) && requestCountEntity.ResultValue != "0")
                        {
                            lock (_menuBadgeDictionary) { _menuBadgeDictionary["35"] = "N"; }
                        }
                        else
                        {
                            lock (_menuBadgeDictionary) { _menuBadgeDictionary.Remove("35"); }
                        }

                        Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                    }).ConfigureAwait(false);
                    tasks.Add(task);
                }

                if (_menuDictionary?.ContainsKey("33") ?? false)
                {
                    var task = await Task.Factory.StartNew(async () =>
                    {
                        var robonoti = await PrinoMex.Current.Connection.CheckNotiRobo();
                        // The badge on "33" follows the notiShow flag of the returned object.
                        if (robonoti != null && robonoti.notiShow)
                        {
                            var key = "33";
                            var value = "N";
                            if (value != null)
                            {
                                lock (_menuBadgeDictionary) { _menuBadgeDictionary[key] = value; }
                            }
                        }
                        else
                        {
                            lock (_menuBadgeDictionary) { _menuBadgeDictionary.Remove("33"); }
                        }

                        Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                    }).ConfigureAwait(false);
                    tasks.Add(task);
                }

                if (tasks.Count > 0)
                {
                    // Blocks this thread-pool thread until every inner fetch finishes, so the
                    // in-progress flag stays set until all badges are stored.
                    Task.WaitAll(tasks.ToArray());
                }
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                _isLoadMenuUpdateCount = false;
            }
        }

        /// <summary>
        /// Runs on the main thread; copies each button's entry into BadgeText and sets null for
        /// buttons with no entry, which clears a badge that a later fetch removed. Any exception
        /// stops the loop and is discarded.
        /// </summary>
        void UpdateMenuBadges()
        {
            try
            {
                foreach (var item in _menuDictionary)
                {
                    string notiKind;
                    bool hasBadge;
                    lock (_menuBadgeDictionary) { hasBadge = _menuBadgeDictionary.TryGetValue(item.Key, out notiKind); }
                    if (hasBadge)
                    {
                        item.Value.BadgeText = notiKind;
                    }
                    else
                    {
                        item.Value.BadgeText = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void EditButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ChangeMenu", "ClickEditInAllMenu", "Y");
            // The edit page is pushed without a tab bar; this page stays subscribed to
            // "mymenu-updated" and removes itself when that message arrives.
            this.PushPageWithoutTabBar(new MyMenuPage(OverviewResources.allmenu_title));
        }

        async void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            // Cancelling first signals running menu work and badge fetches before the page leaves;
            // unsubscribing stops the broadcasts from trying to remove a page that is already
            // popped.
            cancelSource.Cancel();
            UnsubscribeMessages();
            await Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Routes the hardware back button through the same cleanup; returning true tells
            // Xamarin.Forms the press was handled, so its default pop does not also run.
            SyrorelBackNavigationBar_Clicked(this, null);
            return true;
        }
    }
}
