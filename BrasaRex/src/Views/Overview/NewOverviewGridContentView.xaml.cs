/*
 * Drives the post-login overview tab: it shows the first account, per-menu badges, optional KSE,
 * Prime and MKP sections, and popups, and it keeps them current as the tab reappears. The
 * constructor subscribes to MessagingCenter messages for language, font, profile and menu changes.
 * Some of those handlers defer the menu rebuild to the next OnAppearing through
 * _isMenuUpdateNeeded and _newMenu. OnAppearing creates a fresh cancellation source and starts
 * background loads, each guarded by its own flag. RefreshMenuUpdateCount fills
 * _menuBadgeDictionary from several requests, and UpdateMenuBadges copies it onto the menus in
 * _menuDictionary on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Cards;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Dashboard;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.HotMenu;
using BrasaRex.Views.Notification;
using BrasaRex.Views.MenuWebview;
using BrasaRex.Views.Onboarding;
using BrasaRex.Views.ServicesV4;
using BrasaRex.Views.Support;
using BrasaRex.Views.InsuranceRetirement;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Plugin.Permissions.Abstractions;
using BrasaRex.Utils;
using Xamarin.Essentials;
using Permissions = Xamarin.Essentials.Permissions;
using BrasaRex.Helpers;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewOverviewGridContentView : ContentView, MainPage.OnTabBarItemAppearing
    {
        /// <summary>
        /// Replaced with a new source on every OnAppearing; its token goes to RefreshData and the
        /// count refreshes started there.
        /// </summary>
        private CancellationTokenSource cancelSource;
        /// <summary>
        /// Guards work that OnAppearing does only once per instance: setting the cover image and
        /// choosing between coachmarks and the popup process.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// While true, OnAppearing does not start RefershNotiCount, and RefershNotiCount returns at
        /// once.
        /// </summary>
        private bool _isLoadNofiUpdateCount = false;
        /// <summary>
        /// Set at the start of RefreshMenuUpdateCount and cleared in its finally, so overlapping
        /// appearances start only one badge refresh.
        /// </summary>
        private bool _isLoadMenuUpdateCount = false;
        private bool _isWhatsNewLoading = false;
        public bool IsLoadNofiUpdateCount
        {
            get => _isLoadNofiUpdateCount;
            set => _isLoadNofiUpdateCount = value;
        }
        /// <summary>
        /// Each loading setter raises PropertyChanged with the property's exact name so bound XAML
        /// elements refresh; the string must match the property name.
        /// </summary>
        public bool IsWhatsNewLoading
        {
            get => _isWhatsNewLoading;
            set
            {
                _isWhatsNewLoading = value;
                this.OnPropertyChanged("IsWhatsNewLoading");
            }
        }
        private bool _isWhatsNewLoaded = false;
        private bool _isAdsLoading = false;
        public bool IsAdsLoading
        {
            get => _isAdsLoading;
            set
            {
                _isAdsLoading = value;
                this.OnPropertyChanged("IsAdsLoading");
            }
        }
        private bool _isAdsLoaded = false;
        private bool _isMKPLoading = false;
        public bool IsMKPLoading
        {
            get => _isMKPLoading;
            set
            {
                _isMKPLoading = value;
                this.OnPropertyChanged("IsMKPLoading");
            }
        }
        /// <summary>
        /// OnAppearing starts MKPLoad only while this is false.
        /// </summary>
        private bool _isMKPLoaded = false;
        private bool _isKSELoading = false;
        public bool IsKSELoading
        {
            get => _isKSELoading;
            set
            {
                _isKSELoading = value;
                this.OnPropertyChanged("IsKSELoading");
            }
        }
        /// <summary>
        /// OnAppearing makes KSESection visible and starts KSELoad only while this is false.
        /// </summary>
        private bool _isKSELoaded = false;
        private bool _isCELoading = false;
        public bool IsCELoading
        {
            get => _isCELoading;
            set
            {
                _isCELoading = value;
                this.OnPropertyChanged("IsCELoading");
            }
        }
        /// <summary>
        /// OnAppearing makes PrimeSection visible and starts PrimeLoad only while this is false.
        /// </summary>
        private bool _isCELoaded = false;
        /// <summary>
        /// OnAppearing starts InsuranceInfoLoad only while this is false.
        /// </summary>
        private bool _isInsuranceLoaded = false;
        /// <summary>
        /// On Android both values are fixed to 0 in the constructor, because no first scrolled
        /// event arrives there.
        /// </summary>
        private bool _initialScrollYSet = false;
        private double _initialScrollY = 0;
        /// <summary>
        /// Cleared when OnAppearing opens the privilege page; while false, OnAppearing does not
        /// open it again.
        /// </summary>
        private bool _IsOpenPrivilege = true;
        /// <summary>
        /// Set by the language, font and menu message handlers and consumed by the next
        /// OnAppearing. That call rebuilds the menu with UpdateMenu() when _newMenu is null, or
        /// with UpdateMenu(_newMenu) otherwise, and then resets both fields.
        /// </summary>
        private bool _isMenuUpdateNeeded = false;
        private string _newMenu = null;

        /// <summary>
        /// Menus keyed by id strings such as "8", "25", "35" and "all"; RefreshMenuUpdateCount
        /// requests the counts for "8", "25" and "35" only when that key is present here.
        /// </summary>
        private Dictionary<string, CustomMenu> _menuDictionary = new Dictionary<string, CustomMenu>();
        /// <summary>
        /// Badge text per menu key, where "N" marks new items and "25" holds an unread count as
        /// text; UpdateMenuBadges gives any menu without an entry a null badge.
        /// </summary>
        private Dictionary<string, string> _menuBadgeDictionary = new Dictionary<string, string>();
        private BannerCampaignList _bannerResult = new BannerCampaignList();

        /// <summary>
        /// Picks the OnAppearing branch: when true, it only clears queued badges; when false, it
        /// also requests card faces.
        /// </summary>
        private bool _loadCardFace;
        /// <summary>
        /// Static, so a single list is shared by every instance of this view.
        /// </summary>
        public static CardFaceList cardFaceListForDB = new CardFaceList();
        /// <summary>
        /// Menus whose BadgeText is set to null on the next OnAppearing, drained in first-in
        /// first-out order.
        /// </summary>
        private Queue<CustomMenu> _toBeClearedCustomMenu = new Queue<CustomMenu>();

        /// <summary>
        /// Makes the page-view and registration analytics calls in OnAppearing run once per
        /// instance.
        /// </summary>
        private bool _pageViewFired = false;

        public NewOverviewGridContentView()
        {
            this.InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                // in android, scrolled event is not fired when scroll view location first loaded, so default to 0
                _initialScrollY = 0;
                _initialScrollYSet = true;
                // Invokes the scroll handler by hand at offset (0, 0), so its position-dependent
                // setup also runs once on Android.
                MainScrollView_Scrolled(MainScrollView, new ScrolledEventArgs(0, 0));
            }

            this.ProfileImage.Source = PrinoMex.Current.CustomerImageProfile;

            // Updates the text now but defers the menu rebuild to the next appearance, with
            // _newMenu cleared so the default UpdateMenu() overload is used.
            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();

                _isMenuUpdateNeeded = true;
                _newMenu = null;

            });

            // The data must be an object[] whose third element, when present, is a boxed int. For
            // example, {a, b, 1} resets the cover image; {a, b, 0} or a two-element array updates
            // only the profile image.
            MessagingCenter.Subscribe<object, object>(this, "edit-profile-completed", (page, data) =>
            {
                this.ProfileImage.Source = PrinoMex.Current.CustomerImageProfile;

                object[] parameter = null;
                if (data != null) parameter = (object[])data;

                if (parameter != null &&
                   parameter.Length > 2 &&
                  (int)parameter[2] != 0)
                {
                    CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
                }
            });

            // Rebuilds the menu now and flags another rebuild with the default overload on the
            // next appearance.
            MessagingCenter.Subscribe<object> (this, "font-size-updated", (obj) =>
            {
                this.UpdateMenu();

                _isMenuUpdateNeeded = true;
                _newMenu = null;
            });

            // Call this when button menu change, don't call API
            MessagingCenter.Subscribe<object, string>(this, "mymenu-updated", (obj, newMenu) =>
            {
                this.UpdateMenu(newMenu);

                _isMenuUpdateNeeded = true;
                _newMenu = newMenu;
            });

            UpdateUILanguage();
            // Unsubscribing first stops a new instance from adding a second "overview-popup"
            // handler for _overviewPagePopupProcessSubscriber, which would run
            // OverviewPagePopupProcess twice per message.
            MessagingCenter.Unsubscribe<object>(_overviewPagePopupProcessSubscriber,"overview-popup");
            MessagingCenter.Subscribe<object>(_overviewPagePopupProcessSubscriber,"overview-popup", (obj) =>
            {
                Task.Run(OverviewPagePopupProcess);
            });

        }

        /// <summary>
        /// Called when the tab bar shows this tab. Work gated by flags runs once or only while not
        /// loaded; the rest runs on every appearance, mostly on thread-pool tasks that are not
        /// awaited, so OnAppearing returns before they finish.
        /// </summary>
        public void OnAppearing()
        {
            // Fetches the system config only while PrinoMex.Current.TTBConfig is null.
            if (PrinoMex.Current.TTBConfig == null) {
                GetSystemConfigIXNETEC();
            }
            if(!_isInsuranceLoaded) Task.Run(InsuranceInfoLoad);
            // Starts every appearance with a new, empty registration detail model.
            RegisterDetailModel.Current = new RegisterDetailModel();
            if (!_pageViewFired)
            {
                PrinoMex.Current.FirePageView("LandingAfterLogin", "Global", new string[] { });
                PrinoMex.Current.PostPageView("LandingAfterLogin", "Login");

                // Any exception from the registration call is caught, so the rest of OnAppearing
                // still runs.
                try
                {
                    var CustomerId = PrinoMex.Current.CustomerProfile?.CustomerID;
                    if (CustomerId != null)
                    {
                        PrinoMex.Current.FireRegistration(CustomerId, "", "", "", "", null);
                    }
                }catch(Exception e) { }
                _pageViewFired = true;
            }
            cancelSource = new CancellationTokenSource();

            if (!_initialized)
            {
                CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
                // When the coachmarks have not been shown, OverviewPagePopupProcess is not started
                // here; the "overview-popup" subscription is the other path that starts it.
                if (!PrinoMex.Current.HasShownCoachmarks("newoverviewgrid"))
                {
                    var coachmarkPopup = new NewOverviewGridCoachmarksHotMenuPopupPage();
                    PopupNavigation.Instance.PushAsync(coachmarkPopup,false);
                }
                else
                {
                    Task.Run(OverviewPagePopupProcess);
                }

                _initialized = true;
            }

            // RefreshData also checks loading itself; checking here avoids queuing a task that
            // would return at once.
            if (!loading)
            {
                Task.Run(async () =>
                {
                    await RefreshData(cancelSource.Token);
                }, cancelSource.Token);
            }

            // The check runs on a background thread and the modal push is marshalled to the main
            // thread. IsGotoPrivilege is cleared right after posting, before the push runs; the
            // query string is cleared only after the push completes.
            Task.Run(() =>
            {
                if (PrinoMex.Current.IsGotoPrivilege && _IsOpenPrivilege)
                {

                    _IsOpenPrivilege = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushModalAsync(new AuthenPrivilegePage(PrinoMex.Current.PrivilegeQueryString));
                        PrinoMex.Current.PrivilegeQueryString = "";


                    });
                    PrinoMex.Current.IsGotoPrivilege = false;
                }
            });


            if (!_isLoadNofiUpdateCount)
            {

                Task.Run(async () =>
                {
                    await RefershNotiCount(cancelSource.Token);
                });
            }

            if (!_isLoadMenuUpdateCount)
            {

                Task.Run(async () =>
                {
                    await RefreshMenuUpdateCount(cancelSource.Token);
                });
            }

            // The section shows only when circuit breaker "45" returns true. For example, if IsKSE
            // is true and "45" returns false, KSESection is hidden; if it returns true and
            // _isKSELoaded is false, the section is shown and KSELoad starts. If it is already
            // loaded, its visibility is left as it is.
            if (PrinoMex.Current.IsKSE || PrinoMex.Current.IsPB)
            {
                if(PrinoMex.Current.isCircuitBreaker("45", this)){
                    if (!_isKSELoaded) {
                        KSESection.IsVisible = true;
                        Task.Run(KSELoad);
                    }
                }else{
                    KSESection.IsVisible = false;
                }
            }
            
            // Same rule as the KSE block above, with circuit breaker "95" controlling
            // PrimeSection.
            if (PrinoMex.Current.IsCE)
            {
                if (PrinoMex.Current.isCircuitBreaker("95", this))
                {
                    if(!_isCELoaded){
                        PrimeSection.IsVisible = true;
                        Task.Run(PrimeLoad);
                    }
                }else{
                    PrimeSection.IsVisible = false;
                }
            }
            
            if(!_isMKPLoaded) Task.Run(MKPLoad);

            // Both branches empty _toBeClearedCustomMenu and set each queued menu's badge to null;
            // when _loadCardFace is false, a background request for card face images into
            // cardFaceList also starts.
            if (_loadCardFace)
            {
                while (_toBeClearedCustomMenu.Count > 0)
                {
                    _toBeClearedCustomMenu.Dequeue().BadgeText = null;
                }
            }
            else
            {
                hasNewCardFace = true;
                if (hasNewCardFace)
                {
                    Task.Run(async () =>
                    {
                        cardFaceList = await PrinoMex.Current.Connection.GetCardFaceImage();
                    });
                }
                else
                {
                    Task.Run(LoadCardFaceFromSQLite);
                }
                while (_toBeClearedCustomMenu.Count > 0)
                {
                    _toBeClearedCustomMenu.Dequeue().BadgeText = null;
                }
            }

            // Application.Current.MainPage must be a NavigationPage here. Pages are collected
            // first and removed afterwards, because removing them while walking NavigationStack
            // would change the list being indexed. TabbedPage and MainPage entries are kept.
            if (PrinoMex.Current.IsCheckClearOtherPage)
            {
                NavigationPage navPage = Application.Current.MainPage as NavigationPage;
                List<Page> pages = new List<Page>();

                INavigation navigation = navPage.Navigation;
                for (int i = 0; i < navigation.NavigationStack.Count; i++)
                {
                    var page = navigation.NavigationStack[i];
                    if (!(page is TabbedPage || page is MainPage))
                        pages.Add(page);
                }

                foreach (var page in pages)
                {
                    // Each page's modal stack is popped before the page is removed, and a failure
                    // on one page is caught so the remaining pages are still processed.
                    try
                    {
                        while (page.Navigation.ModalStack.Count > 0)
                        {
                            page.Navigation.PopModalAsync();
                        }

                        navigation.RemovePage(page);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                // Reset so that the stack is cleared only once for each time the flag is set.
                PrinoMex.Current.IsCheckClearOtherPage = false;
            }
            // Runs in the background and is not awaited; OnAppearing continues at once.
            Task.Run(async () =>
               {
                await PrinoMex.Current.Connection.UpdateNewLoanType();

               });
           


            // Applies a menu rebuild that a message handler deferred, then resets the request.
            if (_isMenuUpdateNeeded)
            {
                if (_newMenu == null)
                {
                    this.UpdateMenu();
                }
                else
                {
                    this.UpdateMenu(_newMenu);
                }

                _isMenuUpdateNeeded = false;
                _newMenu = null;
            }
        }

        /// <summary>
        /// Set while RefreshData runs and cleared in its finally, so a second call during a refresh
        /// returns without a request.
        /// </summary>
        private bool loading = false;
        private AccountEntity _account;
        private bool loggedOut;
        private IEnumerable<BannerCampaignEntity> bannerPersonalInfrom;
        private IEnumerable<BannerCampaignEntity> resultInfrom;
        /// <summary>
        /// Loads the account list and shows only the first account; for example, with three
        /// accounts only Account[0] is displayed. A null or empty list empties the four account
        /// labels. An error result opens an error dialog and leaves the labels unchanged.
        /// </summary>
        private async Task RefreshData(CancellationToken token)
        {
            if (loading)
            {
                return;
            }

            loading = true;
            try
            {
                Task<AccountList> accountTask = PrinoMex.Current.Connection.ListPortfolioSingleAccByCustID();
                var accountList = await accountTask;

                // The check after the network await stops stale results from being posted; the
                // OperationCanceledException it throws is caught below.
                token.ThrowIfCancellationRequested();

                if (accountList.IsError())
                {
                    // The token is checked again inside the posted action, because cancellation
                    // can happen between posting and running it on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        await Services.ErrorUtils.ShowErrorDialog(Services.NavigationUtils.GetPage(this), accountList);
                    });
                    return;
                }
                token.ThrowIfCancellationRequested();
                if (accountList.Account != null && accountList.Account.Count > 0)
                {
                    var account = accountList.Account[0];
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        UpdateAccountDisplay(account);
                    });
                }
                else
                {
                    // This branch posts the label reset without checking the token.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountTypeLabel.Text = "";
                        AccountAmountLabel.Text = "";
                        AccountCurrencyLabel.Text = "";
                        AccountNoLabel.Text = "";
                    });
                }
            }
            catch (OperationCanceledException)
            {

            }
            finally
            {
                // Cleared in finally, so a later OnAppearing can refresh again after an error or a
                // cancellation.
                loading = false;
            }
        }

        /// <summary>
        /// Updates the cached unread count and sends "set-notification-badge" only when the list is
        /// non-empty and not an error. For example, an empty MessageList sends nothing, so the
        /// earlier badge and cache stay.
        /// </summary>
        private async Task RefershNotiCount(CancellationToken token)
        {
            if (_isLoadNofiUpdateCount)
            {
                return;
            }
            

            try
            {
                var result = await PrinoMex.Current.Connection.ListNotificationSYROREL(null);
                token.ThrowIfCancellationRequested();

                if (result != null && result.MessageList != null && result.MessageList.Count > 0 && !result.IsError())
                {
                    var totalUnread = result.TotalUnreadMessage;

                    PrinoMex.Current.CacheUnreadNotiMessage = totalUnread;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Send<object, int>(this, "set-notification-badge", totalUnread);
                    });
                }
            }
            catch (TaskCanceledException e)
            {
            }
        }

        /// <summary>
        /// Builds _menuBadgeDictionary from up to four requests, then asks the main thread to apply
        /// it after each one. Awaiting StartNew with an async lambda yields the inner task once the
        /// lambda reaches its first await, so the requests overlap and Task.WaitAll blocks until
        /// every inner task finishes.
        /// </summary>
        private async Task RefreshMenuUpdateCount(CancellationToken token)
        {
            if (_isLoadMenuUpdateCount)
            {
                return;
            }
            _isLoadMenuUpdateCount = true;

            try
            {
                var tasks = new List<Task>();

                // Every message with a MenuID marks that menu id as "N"; for example, messages for
                // MenuIDs 12 and 40 add "12"="N" and "40"="N". A null, empty or error result
                // removes only the "8" entry.
                if (_menuDictionary?.ContainsKey("8") ?? false)
                {
                    tasks.Add(
                        await Task.Factory.StartNew(
                            async () =>
                            {
                                var result = await PrinoMex.Current.Connection.ListNotificationSYROREL("8");

                                if (result != null && result.MessageList != null && result.MessageList.Count > 0 && !result.IsError())
                                {
                                    foreach(var notification in result.MessageList)
                                    {
                                        if(notification.MenuID.HasValue)
                                        {
                                            var menuKey = Convert.ToString(notification.MenuID);
                                            var newDictEntry = "N";
                                            if(newDictEntry != null) {
                                                _menuBadgeDictionary[menuKey] = newDictEntry;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    _menuBadgeDictionary.Remove("8");
                                }

                                Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                            })
                        .ConfigureAwait(false)
                    );
                }

                // The badge shows the unread count as text; for example, TotalUnreadMessage 3
                // gives "3", and 0 removes the entry.
                if (_menuDictionary?.ContainsKey("25") ?? false)
                {
                    tasks.Add(
                        await Task.Factory.StartNew(
                            async () =>
                            {
                                var result = await PrinoMex.Current.Connection.ListNotificationSYROREL("25");

                                if (result != null && result.MessageList != null && result.TotalUnreadMessage > 0 && !result.IsError())
                                {
                                    _menuBadgeDictionary["25"] = Convert.ToString(result.TotalUnreadMessage);
                                }
                                else
                                {
                                    _menuBadgeDictionary.Remove("25");
                                }

                                Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                            })
                        .ConfigureAwait(false)
                    );
                }

                // Any non-empty ResultValue other than "0" gives "N"; for example, "2" sets the
                // badge, and "0" or "" removes it.
                if (_menuDictionary?.ContainsKey("35") ?? false)
                {
                    tasks.Add(
                        await Task.Factory.StartNew(
                            async () =>
                            {
                                var result = await PrinoMex.Current.Connection.IDPRequestStatusCount();

                                if (result != null && !string.IsNullOrEmpty(result.ResultValue) && result.ResultValue != "0")
                                {
                                    _menuBadgeDictionary["35"] = "N";
                                }
                                else
                                {
                                    _menuBadgeDictionary.Remove("35");
                                }

                                Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                            })
                        .ConfigureAwait(false)
                    );
                }

                // Runs whether or not a menu key is present. It sets or clears both "33" and "all"
                // together, so the "all" menu's new-items badge follows this result.
                tasks.Add(
                    await Task.Factory.StartNew(
                        async () =>
                        {
                            var result = await PrinoMex.Current.Connection.CheckNotiRobo();

                            if (result != null && result.notiShow)
                            {
                                _menuBadgeDictionary["33"] = "N";
                                // ContainsKey guards the Add call, because Dictionary.Add throws
                                // when the key already exists.
                                if (!_menuBadgeDictionary.ContainsKey("all"))
                                {
                                    _menuBadgeDictionary.Add("all", "N");
                                }

                            }
                            else
                            {
                                _menuBadgeDictionary.Remove("33");
                                if (_menuBadgeDictionary.ContainsKey("all"))
                                {
                                    _menuBadgeDictionary.Remove("all");
                                }
                            }

                            Device.BeginInvokeOnMainThread(UpdateMenuBadges);
                        })
                    .ConfigureAwait(false)
                );

                if (tasks.Count > 0 )
                {
                    Task.WaitAll(tasks.ToArray());
                }
            }
            catch (TaskCanceledException e)
            {
                return;
            }
            finally
            {
                // Cleared in finally, so later appearances can refresh the badges again even after
                // a cancellation.
                _isLoadMenuUpdateCount = false;
            }
        }

        /// <summary>
        /// Runs on the main thread. Every menu in _menuDictionary gets its text from
        /// _menuBadgeDictionary or null, so entries removed by RefreshMenuUpdateCount clear the
        /// matching badges. Any exception is caught, so a badge update never stops the caller.
        /// </summary>
        private void UpdateMenuBadges()
        {
            try
            {
                foreach (var menu in _menuDictionary)
                {
                    if (_menuBadgeDictionary.TryGetValue(menu.Key, out var badgeText))
                    {
                        menu.Value.BadgeText = badgeText;
                    }
                    else
                    {
                        menu.Value.BadgeText = null;
                    }
                }

                // "NEW" badge for all menu
                if (_menuBadgeDictionary.ContainsKey("all") && _menuDictionary.TryGetValue("all", out var allMenu))
                {
                    allMenu.BadgeText = "N";
                }
            }
            catch (Exception e)
            {

            }
        }
    }
}
