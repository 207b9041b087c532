/*
 * Builds and refreshes the overview tab: the account summary card, the quick menu grid, the
 * localized labels, the collapsing header, and the KSE, Prime and marketplace sections, which are
 * loaded from PrinoMex.Current.Connection. UpdateUILanguage is the hub. It sets all static text,
 * rebuilds the menu through UpdateMenu, starts section loaders with Task.Run, and re-renders the
 * stored _account through UpdateAccountDisplay. The section loaders run off the UI thread. They
 * wrap their network call in an Is...Loading flag and push view changes back through
 * Device.BeginInvokeOnMainThread. Shared state includes _account, _menuDictionary,
 * _menuBadgeDictionary and the scroll fields _initialScrollY and _initialScrollYSet.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Content;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MarketPlace;
using BrasaRex.Views.Prime;
using BrasaRex.Views.TermandConditions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public partial class NewOverviewGridContentView : ContentView, MainPage.OnTabBarItemAppearing
    {
        /// <summary>
        /// Works out the type, masked number, balance and currency strings on the calling thread
        /// and marshals only the four label assignments to the main thread. That lets it be called
        /// from a background load or from UpdateUILanguage.
        /// </summary>
        private void UpdateAccountDisplay(AccountEntity account)
        {
            var displayAccountType = AccountUtils.GetDisplayAccountType(account);
            var displayAccountNo = AccountUtils.GetTypeMaskAccount(account.AccNo);
            var displayAccountBalance = AccountUtils.GetDisplayBalance(account);

            string tempDisplayAccountBalance;
            string tempDisplayCurrency;
            // This is the fallback branch, taken when there is no balance or the account reports
            // an error. A mutual fund with no balance and no error shows "0.00" THB. Any errored
            // account, including a mutual fund, shows the not-available text with an empty
            // currency.
            if (!displayAccountBalance.HasValue || account.IsError())
            {
                if (account.AccType == AccountType.MutualFund &&
                    !account.IsError())
                {
                    tempDisplayAccountBalance = "0.00";
                    tempDisplayCurrency = "THB";
                }
                else
                {
                    tempDisplayAccountBalance = OverviewResources.overview_not_available;
                    tempDisplayCurrency = "";
                }

                // The maintenance alert appears only while MainPage is current with the "overview"
                // tab selected. IsOverviewPage is cleared before the alert is queued, so repeated
                // refreshes do not stack more dialogs until something sets the flag true again.
                if (account.IsMaintenance && 
                    PrinoMex.Current.IsOverviewPage &&
                    NavigationUtils.GetCurrentPage() is MainPage && 
                    ((MainPage)NavigationUtils.GetCurrentPage()).GetSelectedTabTag() == "overview")
                {
                    PrinoMex.Current.IsOverviewPage = false;
                    Device.BeginInvokeOnMainThread(async () => {
                            await CustomActionAlert.DisplayAlert(
                            StringResources.title_error_message,
                            account.ErrorMessage,
                            StringResources.button_ok,
                            false,
                            true);
                    });
                }
            }
            else
            {
                // The invariant culture keeps grouping and decimal marks independent of the device
                // locale. For example, 1234.5 becomes "1,234.50". A null CurrencyCode falls back
                // to the default THB resource.
                tempDisplayAccountBalance = displayAccountBalance.Value
                                .ToString("N2", CultureInfo.InvariantCulture);
                tempDisplayCurrency = account.CurrencyCode ?? StringResources.default_currency_THB;

                // This is the same maintenance gate as in the fallback branch, but here the
                // account still has a balance, and the alert uses the risk-suit error title.
                if (account.IsMaintenance &&
                    PrinoMex.Current.IsOverviewPage &&
                    NavigationUtils.GetCurrentPage() is MainPage &&
                    ((MainPage)NavigationUtils.GetCurrentPage()).GetSelectedTabTag() == "overview")
                {
                    PrinoMex.Current.IsOverviewPage = false;
                    Device.BeginInvokeOnMainThread(async () => {
                            await CustomActionAlert.DisplayAlert(
                            DebentureSuitResources.risk_suit_error_title,
                            account.ErrorMessage,
                            StringResources.button_ok,
                            false,
                            true);
                    });
                }

            }

            // The account is kept so that UpdateUILanguage can redraw the card with the new
            // language resources.
            _account = account;

            Device.BeginInvokeOnMainThread(() => {
                AccountTypeLabel.Text = displayAccountType;
                AccountAmountLabel.Text = tempDisplayAccountBalance;
                AccountCurrencyLabel.Text = tempDisplayCurrency;
                AccountNoLabel.Text = displayAccountNo;
            });
        }

        /// <summary>
        /// Re-applies localized text after a language change, rebuilds the menu grid and restarts
        /// the section loads. The surrounding catch swallows any exception, so a failure part-way
        /// leaves the later labels unchanged.
        /// </summary>
        private void UpdateUILanguage()
        {
            try
            {
            WelcomeLabel.Text = OverviewResources.overview_welcome;
            GreetingLabel.Text = CoverImageUtils.GetGreetingText();

            TopMenuTransferLabel.Text = OverviewResources.overview_menu_top_transfer;
            TopMenuPayBillsLabel.Text = OverviewResources.overview_menu_top_paybills;
            TopMenuQRPayLabel.Text = OverviewResources.overview_menu_top_qrpay;
            TopMenuTopUpLabel.Text = OverviewResources.overview_menu_top_topup;

            UpdateMenu();

            WhatsNewSectionTitle.Text = OverviewResources.overview_section_whatsnew;
                    // LoadWhatsNew and LoadAds run on the thread pool without being awaited, so
                    // this method returns before they finish.
                    Task.Run(LoadWhatsNew);

                    RecommendationSectionTitle.Text = OverviewResources.overview_section_recommendation;
                    RecommendationViewAllButton.Text = OverviewResources.overview_view_all;
                    Task.Run(LoadAds);

                    // The KSE section applies to KSE or PB customers, and isCircuitBreaker decides
                    // whether it is open. When the check fails, the section is hidden instead of
                    // loaded.
                    if (PrinoMex.Current.IsKSE || PrinoMex.Current.IsPB) {
                        if (PrinoMex.Current.isCircuitBreaker("45", this))
                        {
                            // Old tiles are cleared before KSELoad starts, so tiles from the
                            // previous language do not linger while the request runs.
                            this.ExclusiveGrid.Children.Clear();
                            Task.Run(KSELoad);
                        }
                        else
                        {
                            this.KSESection.IsVisible = false;
                        }
                    }

                    // The Prime section applies to CE customers and goes through the same kind of
                    // gate, using its own code.
                    if (PrinoMex.Current.IsCE)
                    {
                        if (PrinoMex.Current.isCircuitBreaker("95", this))
                        {
                            Task.Run(PrimeLoad);
                        }
                        else
                        {
                            this.PrimeSection.IsVisible = false;
                        }
                    }

            MarketPlaceSectionTitle.Text = OverviewResources.overview_section_marketplace;
            MarketPlaceViewAllButton.Text = OverviewResources.overview_view_all;

            ShowAllButton.Text = OverviewResources.grid_button_show_all_accounts;
            LogOutButton.Text = OverviewResources.grid_button_logout;

            // The card is redrawn only once an account has been set. Before the first account
            // arrives, _account is null and the card is left as is.
            if (_account != null)
            {
                UpdateAccountDisplay(_account);
            }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the quick menu grid from a comma-separated list of menu codes. It uses newMenu if
        /// given, otherwise the saved CustomMenuString, otherwise the built-in default. Removed
        /// codes are dropped, the list is cut to seven, and "all" is appended, so at most eight
        /// tiles fill two rows of four.
        /// </summary>
        private void UpdateMenu(string newMenu = null)
        {
            int maxMenus = 7;

            string menuString = newMenu ?? PrinoMex.Current.CustomMenuString;
            if (string.IsNullOrEmpty(menuString))
            {
                menuString = "9,7,6,26,21,10,35";
            }
            string[] menus = menuString.Split(',');
            List<string> allMenus = new List<string>();
            foreach (var m in menus)
            {
                if (!MenuUtils.IsRemoved(m))
                    allMenus.Add(m);
            }
            // For example, nine surviving codes give RemoveRange(7, 2), which keeps the first
            // seven. Adding "all" then makes eight tiles.
            if (allMenus.Count > maxMenus)
            {
                allMenus.RemoveRange(maxMenus, allMenus.Count - maxMenus);
            }

            allMenus.Add("all");
            menus = allMenus.ToArray();

            MenuGrid.Children.Clear();
            var tmpMenus = new Dictionary<string, CustomMenu>();
            // i walks the array, while j counts only the tiles actually placed, so a skipped code
            // leaves no gap. For example, the sixth placed tile (j = 5) lands in column 1, row 1.
            // This IsRemoved check also applies to the appended "all" entry.
            for (int i = 0, j = 0; i < menus.Length; i++)
            {
                var xPos = (j % 4);
                var yPos = (j / 4);

                var menu = menus[i];
                if (MenuUtils.IsRemoved(menu))
                    continue;

                var customMenu = new CustomMenu(menu);
                if (yPos == 0)
                {
                    // Only the first row gets vertical margin. The second row sits directly below
                    // it.
                    customMenu.Margin = new Thickness(0, 12, 0, 12); // Because there is no Y spacing in the Grid
                }
                customMenu.Clicked += MenuButton_Tapped;
                customMenu.LongClicked += MenuButton_LongClick;
                string badgeText;
                // Badges are looked up by menu code, and a code with no entry gets no badge.
                if (_menuBadgeDictionary.TryGetValue(menu, out badgeText))
                {
                    customMenu.BadgeText = badgeText;
                }

                MenuGrid.Children.Add(customMenu, xPos, yPos);
                // The new dictionary is built aside and swapped in at the end, so _menuDictionary
                // keeps the old tiles until the grid is complete. A duplicated code maps to its
                // last tile.
                tmpMenus[menu] = customMenu;

                j++;
            }
            _menuDictionary = tmpMenus;
        }

        /// <summary>
        /// Runs the tapped menu only if the circuit-breaker check passes for the page hosting this
        /// view. It passes a fresh token that nothing in this code cancels.
        /// </summary>
        private void MenuButton_Tapped(object sender, EventArgs e)
        {
            if (sender is CustomMenu)
            {
                var name = (sender as CustomMenu).Menu;
                var currentPage = NavigationUtils.GetPage(this);
                if (PrinoMex.Current.isCircuitBreaker(name, currentPage, true, "MENU"))
                {
                    MenuUtils.ExecuteMenu(currentPage, name, new CancellationTokenSource().Token);
                }
            }
        }

        /// <summary>
        /// The circuit-breaker gate runs first. A tile with a badge then records the click and
        /// loses its badge. A tile with a product code opens published content. Any other tile runs
        /// as an ordinary menu.
        /// </summary>
        private void WhatNewMenuButton_Tapped(object sender, EventArgs e)
        {
            if (sender is CustomMenu)
            {
                var customMenuTapped = sender as CustomMenu;
                var name = customMenuTapped.Menu;
                var productCode = customMenuTapped.ProductCode;
                if (!PrinoMex.Current.isCircuitBreaker(name, NavigationUtils.GetPage(this), true, "MENU"))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(customMenuTapped.BadgeText))
                {
                    PrinoMex.Current.SetClickedWhatNewMenu(name, true);
                    customMenuTapped.BadgeText = null;
                }
                if (!string.IsNullOrEmpty(productCode))
                {
                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                    // The content is fetched on the thread pool and the waiting sign is removed
                    // before the result is checked. A null or errored response shows the error
                    // dialog; otherwise the detail page is pushed on the main thread.
                    Task.Run(async () =>
                    {
                        var content = await PrinoMex.Current.Connection.GetContentPublishedByProductCode(productCode);
                        FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (content == null || content.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), content);
                                return;
                            }
                            await this.Navigation.PushAsync(new ContentDetailPage(content));
                        });
                    });
                    return;
                }

                MenuUtils.ExecuteMenu(NavigationUtils.GetPage(this), name, cancelSource.Token);
            }
        }

        /// <summary>
        /// Posts an analytics event for the long press and another for the user's answer, then
        /// opens MyMenuPage only when the user confirms. It is async void because it is an event
        /// handler.
        /// </summary>
        private async void MenuButton_LongClick(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ChangeMenu", "LongClickMenu", "Y");
            var confirmChangeMenu = await NavigationUtils.GetPage(this).DisplayAlert(null, OverviewResources.grid_customize_question, OverviewResources.grid_customize_answer_yes, OverviewResources.grid_customize_answer_no);
            PrinoMex.Current.PostEvent("ChangeMenu", "ClickConfirmChangeMenu", confirmChangeMenu ? "Y" : "N");
            if (confirmChangeMenu)
            {
                PrinoMex.Current.PostPageView("CustomizeMenuConfirm", "CustomizeMenuConfirm");
                await this.PushPageWithoutTabBar(new MyMenuPage(OverviewResources.overview_title));
            }
        }

        private void MainScrollView_Scrolled(object sender, ScrolledEventArgs eventArgs)
        {

            var currentScroll = eventArgs.ScrollY;

            // Implement iOS-style parallax effect where the top of the header background image
            // moves lower than the top of the header itself when the user drags the screen down
            if (currentScroll < 0 && _initialScrollYSet)
            {
                // When the user pulls down past the top (negative scroll), the header stretches.
                // For example, ScrollY -60 moves both images down 10, scales them by about 1.035
                // (1 + 0.15 × 60 / 256), and lays the header out at 266 high.
                headerBackgroundImage.TranslateTo(0, -currentScroll / 6, 100);
                serverBackgroundImage.TranslateTo(0, -currentScroll / 6, 100);
                headerBackgroundImage.ScaleTo(1 + 0.15 * (-currentScroll / 256), 100);
                serverBackgroundImage.ScaleTo(1 + 0.15 * (-currentScroll / 256), 100);
                StickyHeader.LayoutTo(new Rectangle(0, 0, DeviceInfo.Current.ScreenWidth, 256 - currentScroll / 6), 100);
            }

            // Move the main scroll view content under the sticky header
            if (!_initialScrollYSet)
            {
                // The first scroll event records the starting offset and pads the content by 256
                // plus that offset, so the content begins below the 256-high sticky header. Later
                // offsets are measured relative to this start.
                _initialScrollY = currentScroll;
                _initialScrollYSet = true;
                MainLayout.Padding = new Thickness(0, 256 + _initialScrollY, 0, 0);
            }

            // Height is clamped between 192 and 256, and both opacities follow the header's
            // shrink. For example, an adjusted scroll of 32 gives height 224, dark overlay 0.4 and
            // welcome opacity 0.5. At 64 or more, the height is 192, the overlay 0.5 and the
            // welcome text hidden. At 0 or less, the height is 256, the overlay 0.3 and the
            // welcome text 1.
            currentScroll += _initialScrollY;
            var height = Math.Max(Math.Min(256 - currentScroll, 256), 192);
            var opacity = 0.3 + 0.2 * (1 - (height - 192) / 64);
            var opacity2 = (height - 192) / 64;

            if (currentScroll > 0)
            {
                StickyHeader.LayoutTo(new Rectangle(0, 0, DeviceInfo.Current.ScreenWidth, height), 100);
                // On Android, the two background images' bounds are also set to the new header
                // height.
                if (Device.RuntimePlatform == Device.Android)
                {
                    AbsoluteLayout.SetLayoutBounds(headerBackgroundImage, new Rectangle(0, 0, 1, height));
                    AbsoluteLayout.SetLayoutBounds(serverBackgroundImage, new Rectangle(0, 0, 1, height));
                }
            }

            DarkBackgroundView.Opacity = opacity;
            WelcomeHeader.Opacity = opacity2;
        }

        /// <summary>
        /// Stores shouldDisplayTC only when a response came back, but marks the insurance data as
        /// loaded even when the response is null.
        /// </summary>
        private async Task InsuranceInfoLoad()
        {
            var insurance = await PrinoMex.Current.Connection.CheckTermAndCondInsurance();
            if (insurance != null)
            {
                PrinoMex.Current.CheckTermInsuranceInfo = insurance.shouldDisplayTC;
            }
            _isInsuranceLoaded = true;
        }
        private async Task KSELoad()
        {
            // PB customers see the PB banner image and no KSE header banner.
            // Started through Task.Run, so the views are set on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (PrinoMex.Current.IsPB)
                {
                    KseSectionBanner.Source = ImageSource.FromResource("BrasaRex.Images.Overview.pb_banner.png");
                    this.KseHeaderBanner.IsVisible = false;
                }

                this.KSESection.IsVisible = true;
            });
            // IsKSELoading is true only for the duration of the ExclusiveMenu request.
            IsKSELoading = true;
            var contentList = await PrinoMex.Current.Connection.ExclusiveMenu(9);
            IsKSELoading = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                // An errored response replaces the tiles with a message spanning all four columns
                // and leaves _isKSELoaded unset.
                if (contentList.IsError())
                {
                    ExclusiveGrid.Children.Clear();
                    var loadingLabel = new Label() { Text = "Could not load data" };
                    loadingLabel.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
                    loadingLabel.HorizontalOptions = LayoutOptions.Center;
                    loadingLabel.HorizontalTextAlignment = TextAlignment.Center;
                    ExclusiveGrid.Children.Add(loadingLabel);
                    Grid.SetColumnSpan(loadingLabel, 4);
                    return;
                }
                else
                {
                    ExclusiveGrid.Children.Clear();
                    // Each content entry adds one tile from its menu id, product code and new-menu
                    // flag.
                    foreach (var menu in contentList.Contents)
                    {
                        AddExclusiveMenu(menu.MenuID1, menu.ProductCode1, menu.IsnewMenu1);
                    }
                    _isKSELoaded = true;
                }
            });
        }

        private async Task PrimeLoad()
        {
            // Started through Task.Run, so the section is shown on the main thread.
            Device.BeginInvokeOnMainThread(() => this.PrimeSection.IsVisible = true);
            // IsCELoading is true only while GetPrimeMenuList runs for the customer's CitizenID.
            IsCELoading = true;
            var contentList = await PrinoMex.Current.Connection.GetPrimeMenuList(PrinoMex.Current.CustomerProfile.CitizenID);
            IsCELoading = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                // A non-empty ErrorMessage counts as a failure even when IsError() is false.
                if (contentList.IsError() || !string.IsNullOrEmpty(contentList.ErrorMessage))
                {
                    PrimeGrid.Children.Clear();
                    var loadingLabel = new Label() { Text = "Could not load data", TextColor = Color.White };
                    loadingLabel.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
                    loadingLabel.HorizontalOptions = LayoutOptions.Center;
                    loadingLabel.VerticalOptions = LayoutOptions.Center;
                    loadingLabel.HorizontalTextAlignment = TextAlignment.Center;
                    loadingLabel.VerticalTextAlignment = TextAlignment.Center;
                    PrimeGrid.Children.Add(loadingLabel);
                    Grid.SetColumnSpan(loadingLabel, 4);
                    return;
                }
                else
                {
                    PrimeGrid.Children.Clear();
                    foreach (var menu in contentList.Menus)
                    {
                        var menuType = (int)menu.MenuType;
                        var menuString = string.Empty;
                        // Only "en" uses the English label. Every other language value falls back
                        // to the Thai label.
                        if (PrinoMex.Current.Language == "en")
                        {
                            menuString = menu.MenuEN;
                        }
                        else
                        {
                            menuString = menu.MenuTH;
                        }

                        // Each Prime tile is built from the menu type as an int, the localized
                        // label and the menu id, with no product code and no new-menu flag.
                        AddPrimeMenu(menuType, menuString, menu.MenuId, null, false);
                    }
                    _isCELoaded = true;
                }
            });
        }

        /// <summary>
        /// Reads the MKP config, shows or hides the marketplace section based on MKP_CLOSE_MODE,
        /// then lists banners and turns each one into a tappable image. A failed config or banner
        /// call, an empty banner list, or any exception replaces the layout with a "Could not load
        /// data" label.
        /// </summary>
        private async Task MKPLoad()
        {
            try
            { 
                IsMKPLoading = true;
                var sysConfig = await PrinoMex.Current.Connection.ListConfigByConfigName("MKP");
                
                if (sysConfig == null || sysConfig.IsError())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MarketPlaceLayout.Children.Clear();
                        MarketPlaceLayout.Children.Add(new Label()
                        {
                            Text = "Could not load data",
                            WidthRequest = DeviceInfo.Current.ScreenWidth - MarketPlaceLayout.Padding.Left - AdsLayout.Padding.Right,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 20, 0, 0)
                        });
                    });
                    return;
                }

                // Only the value "0" makes the title and the layout visible. Banners are still
                // requested when the section is hidden.
                var hasMKP = sysConfig.Configs.Where(x => (x.ConfigName == "MKP_CLOSE_MODE")).FirstOrDefault().ConfigValue;
                var closeMode = "1";

                Device.BeginInvokeOnMainThread(() =>
                {
                    mkpTitle.IsVisible = hasMKP == "0" ? true : false;
                    mkpMainLayout.IsVisible = hasMKP == "0" ? true : false;
                });

                var banner = await PrinoMex.Current.Connection.ListBanner("1", "1", closeMode, "1", "1", "0");



                if (!banner.IsError() && banner.Result)
                {
                    // Banners are ordered by SortOrder, and ties go newest first by PublishDate.
                    // For example, two banners with SortOrder 1 show the more recently published
                    // one first.
                    var banners = banner.Banners.OrderBy(x => x.SortOrder).ThenByDescending(x => x.PublishDate).ToList();
                    if (banners.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            MarketPlaceLayout.Children.Clear();
                            for (var i = 0; i < banners.Count; i++)
                            {
                                var appImage = new Image()
                                {
                                    Aspect = Aspect.Fill,
                                    HeightRequest = 80
                                };
                                MarketPlaceLayout.Children.Add(appImage);
                                var causeUrl = "";
                                var causePath = "";

                                // The "en" and "th" languages pick their own link and image path.
                                // Any other language leaves both as empty strings.
                                if (PrinoMex.Current.Language == "en")
                                {
                                    causeUrl = banners[i].LinkToPageEN != null ? banners[i].LinkToPageEN as string : null;
                                    causePath = banners[i].BannerPathEN != null ? (string)banners[i].BannerPathEN : null;
                                }

                                if (PrinoMex.Current.Language == "th")
                                {
                                    causeUrl = banners[i].LinkToPageTH != null ? banners[i].LinkToPageTH as string : null;
                                    causePath = banners[i].BannerPathTH != null ? (string)banners[i].BannerPathTH : null;
                                }

                                var causeTapGesture = new TapGestureRecognizer();
                                // Each banner gets its own handler that captures that banner's
                                // causeUrl. It requests location permission if it is not granted
                                // and continues whatever the answer, then checks the marketplace
                                // terms.
                                causeTapGesture.Tapped += async (sender,eventArgs) =>
                                {
                                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));

                                    if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != PermissionStatus.Granted)
                                    {
                                        await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                                    }
                                        
                                    var result = await PrinoMex.Current.Connection.CheckTermAndCondMKP(SyrorelIdentity.Current.CustIdMd5);
                                    // Terms not yet accepted come back as an error with a false
                                    // Result (as in MenuUtils and MarketplaceUtility); then the
                                    // terms page opens and carries the banner link in its
                                    // callback. Otherwise the marketplace list opens.
                                    if (result.IsError() & !result.Result)
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.MKP, new MKPTermCallback(null, causeUrl), false, navimode: TermandConditionsPage.NavigationBarMode.Close));
                                    }

                                    else
                                    {
                                        var mKPViewAllPage = new MKPViewAllPage(null);
                                        
                                        await this.PushPageWithoutTabBar(mKPViewAllPage);
                                    }
                                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                                };
                                // The path string is converted to an image source implicitly by
                                // Xamarin.Forms.
                                appImage.Source = (string)causePath;


                                appImage.GestureRecognizers.Add(causeTapGesture);
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MarketPlaceLayout.Children.Clear();
                            MarketPlaceLayout.Children.Add(new Label()
                            {
                                Text = "Could not load data",
                                WidthRequest = DeviceInfo.Current.ScreenWidth - MarketPlaceLayout.Padding.Left - AdsLayout.Padding.Right,
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Margin = new Thickness(0, 20, 0, 0)
                            });
                        });
                    } 

                    // The section counts as loaded after any successful banner response, even one
                    // with zero banners.
                    IsMKPLoading = false;
                    _isMKPLoaded = true;
                }
                else
                {
                    // An errored banner response or a false Result clears the loading flag and
                    // shows the failure label, leaving _isMKPLoaded unset.
                    IsMKPLoading = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MarketPlaceLayout.Children.Clear();
                        MarketPlaceLayout.Children.Add(new Label()
                        {
                            Text = "Could not load data",
                            WidthRequest = DeviceInfo.Current.ScreenWidth - MarketPlaceLayout.Padding.Left - AdsLayout.Padding.Right,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 20, 0, 0)
                        });
                    });
                }
            }
            catch(Exception)
            {
                // The catch also covers exceptions raised while reading the config list, and it
                // shows the same failure label.
                IsMKPLoading = false;

                Device.BeginInvokeOnMainThread(() =>
                {
                    MarketPlaceLayout.Children.Clear();
                    MarketPlaceLayout.Children.Add(new Label()
                    {
                        Text = "Could not load data",
                        WidthRequest = DeviceInfo.Current.ScreenWidth - MarketPlaceLayout.Padding.Left - AdsLayout.Padding.Right,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Margin = new Thickness(0, 20, 0, 0)
                    });
                });
            }
        }
   }
}
