/*
 * Fills the signed-in overview screen and handles its taps. LoadAds and LoadWhatsNew fetch their
 * data off the UI thread, then rebuild AdsLayout or NewGrid on the main thread and set loading and
 * loaded flags. The Add…Menu helpers each place one menu tile in a grid, and the tap handlers log
 * an event and route a menu id through MenuUtils.ExecuteMenu. A static card face cache, shared by
 * every instance, is written from the server list into a local SQLite table and then read back
 * into cardFaceList. OverviewPagePopupProcess runs its popup checks together and shows at most one
 * popup.
 */
using BrasaRex.DTO;
using BrasaRex.Models.Feature;
using BrasaRex.Models.Request;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.CampaignBanner;
using BrasaRex.Services.OverviewPopup;
using BrasaRex.Views.Custom;
using BrasaRex.Views.EmailVerification;
using BrasaRex.Views.Feature;
using BrasaRex.Views.Home;
using BrasaRex.Views.KSE.Feature.Component;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.Login;
using BrasaRex.Views.MarketPlace;
using BrasaRex.Views.OneConsent;
using BrasaRex.Views.Prime.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Transfer;
using SQLite;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.BehaviorsPack;
using SYRORELMenu = BrasaRex.Views.KSE.Feature.Component.KSECustomMenu;
using Xamarin.RangeSlider.Forms;
using static BrasaRex.Views.Transfer.TransferPage;
using Xamarin.Essentials;
using Image = Xamarin.Forms.Image;
using BrasaRex.Views.CreditCard;

namespace BrasaRex.Views.Overview
{
    public partial class NewOverviewGridContentView : ContentView, MainPage.OnTabBarItemAppearing
    {
        /// <summary>
        /// Picks one of two ad sources with circuit breaker "47": campaign banners shown as
        /// LoginAdsViewNew with Ads_Tapped_New, or published content shown as LoginAdsView with
        /// Ads_Tapped. On a null or error result either path shows one "Could not load data" label
        /// and leaves _isAdsLoaded as it was.
        /// </summary>
        private async Task LoadAds()
        {
            // IsAdsLoading is cleared right after the fetch and before the UI update is queued, so
            // it only covers the network wait.
            IsAdsLoading = true;

            // Every ad view built below receives this flag.
            var hasNDIDExistingApp = false;
            // The flag is true only when both NDID ids are present and CheckRequestState returns
            // no error and a true Result. If either id is null, no request is made.
            if (PrinoMex.Current.NDIDTransactionID != null && PrinoMex.Current.NDIDGuidTransactionID != null)
            {
                var res = await PrinoMex.Current.Connection.CheckRequestState(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                if (!res.IsError() && res.Result)
                {
                    hasNDIDExistingApp = true;
                }
            }

            if (PrinoMex.Current.isCircuitBreaker("47", this))
            {
                // Asks for campaign banners with 3, the hashed customer id and the device id.
                var result = await PrinoMex.Current.Connection.ListBannerCampaignPublishGenericAndPersonal(3, BrasaRex.SAL.SyrorelIdentity.Current.CustIdMd5, BrasaRex.SAL.DeviceInfo.Current.DeviceID);

                // Kept in a field so the logging step after the UI block can use the same result.
                _bannerResult = result;

                IsAdsLoading = false;

                // The awaited call may resume off the UI thread, so all changes to AdsLayout are
                // queued to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {

                    if (result == null || result.IsError())
                    {
                        // The label's width is the screen width minus AdsLayout's left and right
                        // padding, which centres the text across the usable area.
                        AdsLayout.Children.Clear();
                        AdsLayout.Children.Add(
                            new Label
                            {
                                Text = "Could not load data",
                                WidthRequest = SAL.DeviceInfo.Current.ScreenWidth - AdsLayout.Padding.Left - AdsLayout.Padding.Right,
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Margin = new Thickness(0, 90, 0, 0)
                            });
                    }
                    else
                    {
                        AdsLayout.Children.Clear();

                        // An empty or missing banner list leaves the layout cleared but still
                        // marks the ads as loaded.
                        if (result != null && result.BannerCampaigns != null && result.BannerCampaigns.Count > 0)
                        {
                            // One recognizer is shared by every banner. Ads_Tapped_New tells
                            // banners apart by the sender.
                            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                            tapGestureRecognizer.Tapped += Ads_Tapped_New;

                            foreach (BannerCampaignEntity BannerEntity in result.BannerCampaigns)
                            {
                                var loginAdsView = new LoginAdsViewNew(BannerEntity, hasNDIDExistingApp);
                                loginAdsView.GestureRecognizers.Add(tapGestureRecognizer);
                                AdsLayout.Children.Add(loginAdsView);
                            }
                        }
                        _isAdsLoaded = true;
                    }
                });

                // Logging needs both "50" and "54" to pass. It runs after the UI update is queued
                // and does not wait for that update to finish.
                if (PrinoMex.Current.isCircuitBreaker("50", this) && PrinoMex.Current.isCircuitBreaker("54", this))
                {

                    if (_bannerResult != null) {
                        int? campaignSource = 11;
                        int? campaignType = 3;
                        int? campaignStatus = null;
                        await CampaignLogHelper.AddLogBannerCampaignBannerCRM(campaignSource, campaignType, campaignStatus, null, null, _bannerResult, SyrorelIdentity.Current.CustIdMd5);
                    }
                }
            }
            else
            {
                // The content path asks ListContentPublished with 3 and 8 and uses LoginAdsView
                // with Ads_Tapped.
                var result = await PrinoMex.Current.Connection.ListContentPublished(3, 8);

                IsAdsLoading = false;

                Device.BeginInvokeOnMainThread(() =>
                {

                    if (result == null || result.IsError())
                    {
                        AdsLayout.Children.Clear();
                        AdsLayout.Children.Add(
                            new Label
                            {
                                Text = "Could not load data",
                                WidthRequest = SAL.DeviceInfo.Current.ScreenWidth - AdsLayout.Padding.Left - AdsLayout.Padding.Right,
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Margin = new Thickness(0, 90, 0, 0)
                            });
                    }
                    else
                    {
                        AdsLayout.Children.Clear();

                        // Unlike the banner path, a null Contents is the only case skipped. An
                        // empty list simply adds nothing, and either way _isAdsLoaded becomes
                        // true.
                        if (result.Contents != null)
                        {
                            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                            tapGestureRecognizer.Tapped += Ads_Tapped;

                            foreach (ContentEntity content in result.Contents)
                            {
                                var loginAdsView = new LoginAdsView(content, hasNDIDExistingApp);
                                loginAdsView.GestureRecognizers.Add(tapGestureRecognizer);
                                AdsLayout.Children.Add(loginAdsView);
                            }
                        }

                        _isAdsLoaded = true;
                    }
                });
            }
        }

        /// <summary>
        /// Only taps from a LoginAdsView act. FlagFlowNew is reset to false before
        /// ContentUtils.AdsClicked handles the content.
        /// </summary>
        private async void Ads_Tapped(object sender, EventArgs eventArgs)
        {
            var loginAdsView = sender as LoginAdsView;

            if (loginAdsView != null)
            {
                var content = loginAdsView.Content;
                PrinoMex.Current.FlagFlowNew = false;
                await ContentUtils.AdsClicked(NavigationUtils.GetPage(this), content);
            }
        }

        /// <summary>
        /// Posts a click event whose label looks like "adspos=2&amp;bannerid=" plus the banner
        /// name, then optionally logs the click, then opens the ad.
        /// </summary>
        private async void Ads_Tapped_New(object sender, EventArgs eventArgs)
        {
            var loginAdsView = sender as LoginAdsViewNew;
            if (loginAdsView != null)
            {
                var content = loginAdsView.Content;
                PrinoMex.Current.PostEvent("AdsBannerAfterLogin", "ClickAdsBanner", "adspos=" + loginAdsView.Position + "&bannerid=" + content.BannerName);
                // Wraps the single tapped banner in a BannerCampaignList so the log helper gets
                // the same shape as the list logged in LoadAds.
                var resultApi = new BannerCampaignList(new List<BannerCampaignEntity> { content });
                // Uses the Thai button name when the language is "th" and the English one for any
                // other language.
                var buttonnameLog = PrinoMex.Current.Language == "th" ? content.ButtonNameTH1 : content.ButtonNameEN1;

                // The CRM log, sent with 13, 3, 3 and "Click Button", is awaited, so it finishes
                // before AdsClickedNew opens the ad.
                if (PrinoMex.Current.isCircuitBreaker("50", this))
                {
                    int? campaignSourceType = 13;
                    int? campaignType = 3;
                    int? campaignStatus = 3;
                    string boundButtonTypeName = "Click Button";
                    await CampaignLogHelper.AddLogBannerCampaignBannerCRM(campaignSourceType, campaignType, campaignStatus, boundButtonTypeName, buttonnameLog, resultApi, SyrorelIdentity.Current.CustIdMd5);
                }

                await ContentUtils.AdsClickedNew(NavigationUtils.GetPage(this), 3, content);
            }
        }


        /// <summary>
        /// Asks WhatNewMenu with 9 but reads only the first returned entity, which holds four fixed
        /// menu slots.
        /// </summary>
        private async Task LoadWhatsNew()
        {
            IsWhatsNewLoading = true;

            var result = await PrinoMex.Current.Connection.WhatNewMenu(9);

            IsWhatsNewLoading = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                if (result == null || result.IsError())
                {
                    NewGrid.Children.Clear();
                    var label = new Label
                    {
                        Text = "Could not load data",
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    };

                    NewGrid.Children.Add(label);
                    // Spans the error label over four columns to match the four menu slots.
                    Grid.SetColumnSpan(label, 4);
                }
                else
                {
                    NewGrid.Children.Clear();

                    if (result.Contents != null && result.Contents.Count > 0)
                    {
                        // Any entities after the first are ignored.
                        var contentEntity = result.Contents[0];
                        // Slots whose id is null or removed are skipped, so fewer than four tiles
                        // can appear. AddWhatsNewMenu packs the remaining tiles left to right.
                        AddWhatsNewMenu(contentEntity.MenuID1, contentEntity.ProductCode1, contentEntity.IsnewMenu1);
                        AddWhatsNewMenu(contentEntity.MenuID2, contentEntity.ProductCode2, contentEntity.IsnewMenu2);
                        AddWhatsNewMenu(contentEntity.MenuID3, contentEntity.ProductCode3, contentEntity.IsnewMenu3);
                        AddWhatsNewMenu(contentEntity.MenuID4, contentEntity.ProductCode4, contentEntity.IsnewMenu4);
                    }
                    _isWhatsNewLoaded = true;
                }
            });
        }

        /// <summary>
        /// Adds one tile to row 0 of ExclusiveGrid, with its column taken from the current child
        /// count. Under IsPB the column is shifted by one: with two children already there, the new
        /// tile goes to column 3 instead of column 2.
        /// </summary>
        private void AddExclusiveMenu(int? menuId, string productCode, bool? isNew)
        {
            // A missing id or a menu that MenuUtils reports as removed adds nothing.
            if (menuId == null)
                return;

            var menu = Convert.ToString(menuId.Value);

            if (MenuUtils.IsRemoved(menu))
                return;

            var kseMenu = new KSECustomMenu(menu);
            kseMenu.Clicked += ExclusiveMenuButton_Tapped;
            kseMenu.ProductCode = productCode;

            // A null isNew counts as not new. The "New" badge shows only when the menu is new and
            // has not yet been clicked according to HasClickedWhatNewMenu.
            if (isNew == true && PrinoMex.Current.HasClickedWhatNewMenu(menu) == false)
            {
                kseMenu.BadgeText = "New";
            }

            if (PrinoMex.Current.IsPB)
            {
                ExclusiveGrid.Children.Add(kseMenu, ExclusiveGrid.Children.Count + 1, 0);
            }
            else
            {
                ExclusiveGrid.Children.Add(kseMenu, ExclusiveGrid.Children.Count, 0);
            }
        }

        /// <summary>
        /// The tile is built for any menu id that exists and is not removed, but it is placed in
        /// PrimeGrid only when IsCE is set.
        /// </summary>
        private void AddPrimeMenu(int? menuId, string menuName, int primeId, string productCode, bool? isNew)
        {
            if (menuId == null)
                return;

            var menu = Convert.ToString(menuId.Value);

            if (MenuUtils.IsRemoved(menu))
                return;

            var primeMenu = new PRIMECustomMenu(menu, menuName, primeId);
            primeMenu.Clicked += PrimeMenuButton_Tapped;
            primeMenu.ProductCode = productCode;

            if (isNew == true && PrinoMex.Current.HasClickedWhatNewMenu(menu) == false)
            {
                primeMenu.BadgeText = "New";
            }

            if (PrinoMex.Current.IsCE)
            {
                // The first four tiles fill row 0, columns 0 to 3. Later tiles go to row 1 at
                // column count minus 4. For example, with four children the fifth tile goes to row
                // 1, column 0, and the sixth to row 1, column 1.
                if (PrimeGrid.Children.Count >= 4)
                {
                    PrimeGrid.Children.Add(primeMenu, PrimeGrid.Children.Count - 4, 1);
                }
                else {
                    PrimeGrid.Children.Add(primeMenu, PrimeGrid.Children.Count, 0);
                }
            }
        }

        /// <summary>
        /// Appends one tile to row 0 of NewGrid at the next free column, with the same null,
        /// removed and badge rules as the other menu helpers.
        /// </summary>
        private void AddWhatsNewMenu(int? menuId, string productCode, bool? isNew)
        {
            if (menuId == null)
                return;

            var menu = Convert.ToString(menuId.Value);

            if (MenuUtils.IsRemoved(menu))
                return;

            var customMenu = new CustomMenu(menu);
            customMenu.Clicked += WhatNewMenuButton_Tapped;
            customMenu.ProductCode = productCode;

            if (isNew == true && PrinoMex.Current.HasClickedWhatNewMenu(menu) == false)
            {
                customMenu.BadgeText = "New";
            }

            NewGrid.Children.Add(customMenu, NewGrid.Children.Count, 0);
        }

        /// <summary>
        /// The loggedOut flag turns any tap after the first into a no-op.
        /// </summary>
        private async void LogOutButton_Clicked(object sender, EventArgs e)
        {
            if (loggedOut)
                return;
            loggedOut = true;

            // The server logout runs on the thread pool and is not awaited, so returning to the
            // login page does not wait for it. Any error it raises is not observed here.
            var _ = Task.Run(() =>
            {
                PrinoMex.Current.Connection.LogOut();
            });

            await LoginLogoutUtils.BackToLoginPage();
        }

        private async void ShowAllButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToMyAccountsPage();
        }

        private void Account_Tapped(object sender, EventArgs e)
        {
            // Pushes the account management page without the tab bar.
            NavigationUtilsExtension.PushPageWithoutTabBar(this, new ManageAccountPage());
        }

        private void TopMenuTransfer_Tapped(object sender, EventArgs eventArgs)
        {
            PrinoMex.Current.EvdemexEvent("menu.transfer", "Click menu", "", "Click menu icon transfer", DateTime.Now);

            var page = NavigationUtils.GetPage(this);
            // Opens the transfer page with its initial state and fallback state both set to
            // selecting the source account.
            var transferPage = new TransferPage(BrasaRex.Resources.TransferResources.transfer_title, BrasaRex.Resources.StringResources.button_back, null, null, null, new NewTransferPageCallback(), TransferPageState.SelectFromAccount, TransferPageState.SelectFromAccount);
            NavigationUtilsExtension.PushPageWithoutTabBar(this, transferPage);

        }

        /// <summary>
        /// Shows a waiting sign, asks for location permission when it is not yet granted, then
        /// opens either the marketplace terms page or the view-all page. The sign is removed only
        /// after that push is awaited.
        /// </summary>
        private async void MKPViewAll_Tapped(object sender, EventArgs e)
        {
            var page = NavigationUtils.GetPage(this);
            FullWaitingSign.ShowWaitingSign(page);

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var result = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
                // The permission result is read only when the returned map contains the location
                // entry.
                if (result.ContainsKey(Plugin.Permissions.Abstractions.Permission.Location))
                {
                    status = result[Plugin.Permissions.Abstractions.Permission.Location];
                }
            }


            var result2 = await PrinoMex.Current.Connection.CheckTermAndCondMKP(SyrorelIdentity.Current.CustIdMd5);
            // The terms page opens only when the check reports an error and a false Result. Every
            // other outcome opens MKPViewAllPage.
            if (result2.IsError() && result2.Result == false)
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.MKP, new MKPTermCallback(null, null, false), false));
            }
            else
            {
                var MKPViewAllpage = new MKPViewAllPage();
                await NavigationUtilsExtension.PushPageWithoutTabBar(this, MKPViewAllpage);


            }
            FullWaitingSign.RemoveWaitingSign(page);

        }

        /// <summary>
        /// Logs the click, then runs menu "5" only if its circuit breaker passes. The other top
        /// shortcuts follow the same pattern with their own ids.
        /// </summary>
        private void TopMenuPayBills_Tapped(object sender, EventArgs eventArgs)
        {
            PrinoMex.Current.EvdemexEvent("menu.bill_pay", "Click menu", "", "Click menu icon bill pay", DateTime.Now);

            var page = NavigationUtils.GetPage(this);
            if (PrinoMex.Current.isCircuitBreaker("5", page, true, "MENU"))
            {
                // A new CancellationTokenSource is made for each tap and not kept, so nothing here
                // can cancel this run.
                MenuUtils.ExecuteMenu(page, "5", new CancellationTokenSource().Token);
            }
        }

        private void TopMenuQRPay_Tapped(object sender, EventArgs eventArgs)
        {
            PrinoMex.Current.EvdemexEvent("menu.scan_qr", "Click menu", "", "Click menu icon scan qr", DateTime.Now);

            var page = NavigationUtils.GetPage(this);
            if (PrinoMex.Current.isCircuitBreaker("22", page, true, "MENU"))
            {
                MenuUtils.ExecuteMenu(page, "22", new CancellationTokenSource().Token);
            }
        }

        private void TopMenuTopUp_Tapped(object sender, EventArgs eventArgs)
        {
            PrinoMex.Current.EvdemexEvent("menu.top_up", "Click menu", "", "Click menu icon top up", DateTime.Now);

            var page = NavigationUtils.GetPage(this);
            if (PrinoMex.Current.isCircuitBreaker("4", page, true, "MENU"))
            {
                MenuUtils.ExecuteMenu(page, "4", new CancellationTokenSource().Token);
            }
        }

        /// <summary>
        /// Accepts taps from SYRORELMenu, the alias for KSECustomMenu, or from CustomMenu. Other
        /// senders are ignored. Both branches use the shared cancelSource token.
        /// </summary>
        private void ExclusiveMenuButton_Tapped(object sender, EventArgs e)
        {
            if (sender is SYRORELMenu)
            {
                var button = sender as SYRORELMenu;
                string Menu = button.Menu;
                MenuUtils.ExecuteMenu(NavigationUtils.GetPage(this), Menu, cancelSource.Token);
            }
            else if (sender is CustomMenu)
            {
                var button = sender as CustomMenu;
                string Menu = button.Menu;
                MenuUtils.ExecuteMenu(NavigationUtils.GetPage(this), Menu, cancelSource.Token);
            }
        }


        /// <summary>
        /// For prime tiles, PrimeId and MenuName are stored in the global state before ExecuteMenu
        /// runs, so the opened menu can read them.
        /// </summary>
        private void PrimeMenuButton_Tapped(object sender, EventArgs e)
        {
            if (sender is PRIMECustomMenu)
            {
                var button = sender as PRIMECustomMenu;
                string Menu = button.Menu;
                PrinoMex.Current.PrimeId = button.PrimeId;
                PrinoMex.Current.PrimeMenuName = button.MenuName;
                MenuUtils.ExecuteMenu(NavigationUtils.GetPage(this), Menu, cancelSource.Token);
            }
            else if (sender is CustomMenu)
            {
                var button = sender as CustomMenu;
                string Menu = button.Menu;
                MenuUtils.ExecuteMenu(NavigationUtils.GetPage(this), Menu, cancelSource.Token);
            }
        }

        /// <summary>
        /// Card faces shared by every instance of this view; GetCardFaceImage fills it from the
        /// server and LoadCardFaceFromSQLite from the local table.
        /// </summary>
        public static CardFaceList cardFaceList = new CardFaceList();

        /// <summary>
        /// Set when the server list should be written to the local table by LoadCardFaceToSQLite.
        /// </summary>
        public static bool hasNewCardFace;

        /// <summary>
        /// Backing field for CFdatabase, so that property can create the connection only when it is
        /// first needed.
        /// </summary>
        private static SQLiteConnection _cfDatabase;

        /// <summary>
        /// The local card face table's connection, opened on first use.
        /// </summary>
        private static SQLiteConnection CFdatabase
        {
            get
            {
                if (_cfDatabase == null)
                {
                    _cfDatabase = DependencyService.Get<ISQLite>().GetConnection();
                }
                return _cfDatabase;
            }
        }

        /// <summary>
        /// One subscriber object for all instances, so the "overview-popup" message has a single
        /// handler however often the view is built.
        /// </summary>
        private static readonly object _overviewPagePopupProcessSubscriber = new object();

        /// <summary>
        /// Replaces the local card face table with the server list in cardFaceListForDB. It then
        /// records the list's update date, clears hasNewCardFace and AddProductPage.addCreditCard,
        /// and refreshes cardFaceList from the table. When the list is null or empty, the table is
        /// still emptied but the flags and date stay unchanged.
        /// </summary>
        public async static Task LoadCardFaceToSQLite()
        {
            try
            {
                
                // In sqlite-net, CreateTable creates the table only when it does not exist yet.
                CFdatabase.CreateTable<CardFaceEntity>();
                

                if (CFdatabase != null)
                {
                    var table = CFdatabase.DeleteAll<CardFaceEntity>();
                }
                CardFaceEntity cardFace = CFdatabase.Table<CardFaceEntity>().FirstOrDefault();
                if (cardFaceListForDB != null && cardFaceListForDB.CardFaceListResult != null && cardFaceListForDB.CardFaceListResult.Count > 0)
                {
                    // Rows are sorted with BinnoComparer before they are written.
                    cardFaceListForDB.CardFaceListResult.Sort(new BrasaRex.Views.Common.BinnoComparer());
                    if (cardFace == null)
                    {
                        // The true argument makes InsertAll run as one transaction, so the batch
                        // is written as a whole.
                        CFdatabase.InsertAll(cardFaceListForDB.CardFaceListResult, true);
                        PrinoMex.Current.LastUpdateCardFace = cardFaceListForDB.UpdateDateCardFace;
                        hasNewCardFace = false;
                        AddProductPage.addCreditCard = false;
                        // cardFaceList is reloaded only after the table write, so readers see the
                        // new rows.
                        await Task.Run(async () => await LoadCardFaceFromSQLite());
                    }
                    else
                    {
                        // Rows are picked by ActionType. "DELETE" removes rows by BinNo, "INSERT"
                        // adds rows, and any other action type is ignored.
                        List<CardFaceEntity> listRemoveCardFace = cardFaceListForDB.CardFaceListResult.FindAll(item => item.ActionType == "DELETE");
                        List<CardFaceEntity> listInsertCardFace = cardFaceListForDB.CardFaceListResult.FindAll(item => item.ActionType == "INSERT");

                        if (listRemoveCardFace != null && listRemoveCardFace.Count > 0)
                        {
                            foreach (var item in listRemoveCardFace)
                            {
                                CFdatabase.Table<CardFaceEntity>().Delete(x => x.BinNo == item.BinNo);
                            }
                        }
                        if (listInsertCardFace != null && listInsertCardFace.Count > 0)
                        {
                            CFdatabase.InsertAll(listInsertCardFace, true);
                        }
                        PrinoMex.Current.LastUpdateCardFace = cardFaceListForDB.UpdateDateCardFace;
                        hasNewCardFace = false;
                        AddProductPage.addCreditCard = false;
                        await Task.Run(async () => await LoadCardFaceFromSQLite());
                    }
                }
            }
            catch (Exception e) { }

        }

        /// <summary>
        /// Swaps cardFaceList's result for a new list holding every row in the table. The method
        /// contains no await, so it completes synchronously.
        /// </summary>
        public async static Task LoadCardFaceFromSQLite()
        {
            var listCardFace = CFdatabase.Table<CardFaceEntity>().ToList();
            cardFaceList.CardFaceListResult = listCardFace;
        }


        /// <summary>
        /// Runs only when IsLoginToOverviewPage is set. Each popup's PopupId maps to its callback,
        /// so an id used twice would throw in Add and be caught below.
        /// </summary>
        private async Task OverviewPagePopupProcess()
        {
            
                try
                {
                    if (PrinoMex.Current.IsLoginToOverviewPage)
                    {
                        List<IOverviewPagePopupCallback> popupCallbackList = new List<IOverviewPagePopupCallback> {
                                                                             new EmailVerifyPopupCallback(),
                                                                             new MarketConductPopupCallback()
                                                                             };
                        Dictionary<string, IOverviewPagePopupCallback> popupCallbackDict = new Dictionary<string, IOverviewPagePopupCallback>();
                        foreach (IOverviewPagePopupCallback popupCallback in popupCallbackList)
                        {
                            popupCallbackDict.Add(popupCallback.PopupId, popupCallback);
                        }

                        Page page = NavigationUtils.GetCurrentPage();
                        // The waiting sign stays up until a popup has been shown, or until the
                        // checks find that none is needed.
                        FullWaitingSign.ShowWaitingSign(page);

                        Dictionary<string, Task<bool>> checkShouldShowTasks = new Dictionary<string, Task<bool>>();
                        foreach (IOverviewPagePopupCallback popupCallback in popupCallbackList)
                        {
                            // All checks are started before any is awaited, so they run
                            // concurrently.
                            checkShouldShowTasks.Add(popupCallback.PopupId, OverviewPagePopupUtils.CheckShouldShowPopup(popupCallback));
                        }

                        // ConfigureAwait(false) means the code after this line may run off the UI
                        // thread, which is why the popup is shown through BeginInvokeOnMainThread.
                        await Task.WhenAll(checkShouldShowTasks.Values).ConfigureAwait(false);

                        // GetFirstPopupToShow chooses at most one popup from the check results, so
                        // only one popup appears per visit.
                        var popupToShow = await OverviewPagePopupUtils.GetFirstPopupToShow(checkShouldShowTasks, popupCallbackDict).ConfigureAwait(false);

                        if (popupToShow != null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                
                                    await OverviewPagePopupUtils.ShowPopupAndStampDisplay(page, popupToShow);
                                    FullWaitingSign.RemoveWaitingSign(page);
                                
                            });
                        }
                        else
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    }

                    // This event is logged whether or not the login flag was set, but it is
                    // skipped if an earlier step threw.
                    PrinoMex.Current.EvdemexEvent("overview.page_display", "Active page", "", "Active overview page after log in", DateTime.Now);
                }
                catch (Exception exception)
                {
                }
            
        }

    /// <summary>
    /// This is async void, so callers cannot await it. Every failure, including a date that cannot
    /// be parsed, is swallowed.
    /// </summary>
    public async void GetSystemConfigIXNETEC()
        {
            try
            {
                DateTime dateToday = DateTime.Now;
                // The config is fetched only once; after it is cached, later calls neither fetch
                // again nor re-check the date, so isIXNETEC stays as first set.
                if (PrinoMex.Current.TTBConfig == null)
                {
                    var resultConfig = await PrinoMex.Current.Connection.GetConfigByConfigName("SYROREL", "DATE_CHANGE_IXNETEC_LOGO");
                    if (resultConfig != null)
                    {
                        // TTBConfig is stored before the value is parsed, so a value that fails to
                        // parse still counts as fetched.
                        PrinoMex.Current.TTBConfig = resultConfig.ConfigValue;
                        DateTime changeLogoDate = DateTime.Parse(resultConfig.ConfigValue);

                        // Only the calendar dates are compared. isTTB becomes true on the change
                        // date itself or any later day, and it is never set back to false here.
                        if(dateToday.Date >= changeLogoDate.Date)
                        {
                            PrinoMex.Current.isTTB = true;
                        }
                    }
                }
            }
            catch(Exception e) { }
        }
    }
}
