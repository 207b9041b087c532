/*
 * Builds and runs the app's login screen. The constructor sizes the header and ad area from the
 * screen dimensions, applies a cached server background image, and subscribes to messages that
 * change the language or the background. OnAppearing awaits the ad or banner load, then starts
 * device registration, config lookups and the jailbreak and announcement checks without awaiting
 * them. The loadJailBreak and loadAnnouncement flags keep each dialog from showing twice on one
 * page instance. cancelSource is recreated on every appearance and cancelled on disappearance, and
 * IsAdsLoading blocks overlapping ad loads.
 */
using BrasaRex.SAL;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using ZXing.Net.Mobile.Forms;
using ZXing;
using BrasaRex.DTO;
using BrasaRex.Views.CL;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.Xtra;
using BrasaRex.Views.Campaign;
using BrasaRex.Authen;
using static BrasaRex.Services.TransactionUtil;
using BrasaRex.Views.AppSecurity;
using System.Linq.Expressions;
using BrasaRex.Views.Notification;
using BrasaRex.Security;
using BrasaRex.Services.CampaignBanner;
using BrasaRex.Views.OpenAccOnline.New;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// URL currently applied to ServerBackgroundImage; the background-image message handler
        /// compares against it so the same URL is not loaded again.
        /// </summary>
        string loginBackgroundImageUrl;

        /// <summary>
        /// Starts at a fixed past date and is set to the current time only after ads or banners
        /// render without error.
        /// </summary>
        DateTime lastUpdateBanner = new DateTime(2012,01,01);
        int bannerExpiredinMinutes = 30;
        bool _isAdsLoading = false;
        /// <summary>
        /// Set true when DisplayJailBreak enters its try block, and back to false once a jailbreak
        /// page has been queued.
        /// </summary>
        bool isShowAnnoucement = false;
        /// <summary>
        /// A new source is created in every OnAppearing and cancelled in OnDisappearing.
        /// </summary>
        CancellationTokenSource cancelSource;
        /// <summary>
        /// Both flags start true and are cleared once their page or popup has been queued, so later
        /// calls on this instance skip the fetch.
        /// </summary>
        bool loadAnnouncement = true;
        bool loadJailBreak = true;
        bool _isBreakerMenuLoaded;
        bool _isJointBreakerMenuLoaded;
        /// <summary>
        /// Taken from the constructor argument; it is null when the parameterless constructor is
        /// used.
        /// </summary>
        string ManualFlow = "";
        /// <summary>
        /// Latest campaign banner list from LoadAds; it is passed to the CRM log call after the
        /// banners load.
        /// </summary>
        BannerCampaignList _bannerResult = new BannerCampaignList();

        /// <summary>
        /// Delegates to the main constructor with no manual flow.
        /// </summary>
        public LoginPage() : this(null) { }
        public LoginPage(string manualFlow)
        {
            // The language reset runs before InitializeComponent, so it happens before the XAML
            // controls are created.
            if (PrinoMex.Current.IsJHWChangeLanguage)
            {
                JHWUtils.ResetLanguage();
            }

            InitializeComponent();
            this.ManualFlow = manualFlow;

            NavigationPage.SetHasNavigationBar(this, false);
            if (PrinoMex.IsProductionBuild)
            {
                VersionLabel.IsVisible = false;
            }
            else
            {
                VersionLabel.Text = PrinoMex.BuildVersionInfo;
            }

            UpdateLanguageButton();


            // Defaults for narrow screens. For example, a 414-wide screen gives bodyWidth 414 - 75
            // = 339, and a 320-wide screen keeps 300.
            double bodyWidth = 300;
            double clientHeight = 149;

            if (DeviceInfo.Current.ScreenWidth >= 375)
            {
                bodyWidth = DeviceInfo.Current.ScreenWidth - 75;
            }
            // A screen narrower than 375 or shorter than 667 gets a 109-high header, and the
            // second welcome label is pulled up 20 by its negative top margin.
            if (DeviceInfo.Current.ScreenWidth < 375 || DeviceInfo.Current.ScreenHeight < 667)
            {
                clientHeight = 109;
                WelcomeLabel2.Margin = new Thickness(0, -20, 0, 20);
            }
            HeaderPart.WidthRequest = bodyWidth;
            HeaderPart.HeightRequest = clientHeight;
            AbsoluteLayout.SetLayoutBounds(HeaderPartLogo, new Rectangle(0.5f, 0, bodyWidth, clientHeight));

            // Places the 70x108 hidden area at the left edge of the centred header body. For
            // example, a 414 screen with bodyWidth 339 gives x = (414 - 339) / 2 = 37.5.
            var iconMenuHiddenGhost_x = (DeviceInfo.Current.ScreenWidth - bodyWidth) / 2;
            AbsoluteLayout.SetLayoutBounds(GhostHiddenMenu, new Rectangle(iconMenuHiddenGhost_x, 0, 70, 108));

            // With enlarged fonts on screens at least 414 wide, the welcome labels and the button
            // row are held to a fixed width of 340.
            if (PrinoMex.Current.EnlargeFont && DeviceInfo.Current.ScreenWidth >= 414)
            {
                int bodyWidthCustom = 340;

                WelcomeLabel1.WidthRequest = bodyWidthCustom;
                WelcomeLabel2.WidthRequest = bodyWidthCustom;
                ButtonsRow.WidthRequest = bodyWidthCustom;
            }

            loginBackgroundImageUrl = PrinoMex.Current.LoginBackgroundImageUrl;
            if (!string.IsNullOrEmpty(loginBackgroundImageUrl))
            {
                // new Uri throws on a malformed string, and the empty catch then leaves the XAML
                // default image in place. A valid image is cached for 90 days.
                try
                {
                    ServerBackgroundImage.Source = new UriImageSource
                    {
                        Uri = new Uri(loginBackgroundImageUrl),
                        CachingEnabled = true,
                        CacheValidity = TimeSpan.FromDays(90)
                    };
                }
                catch (Exception) { }
            }

            // Only messages sent by a SettingPage reach this handler, and it refreshes the page
            // text.
            MessagingCenter.Subscribe<SettingPage>(this, "setting-change-language", (obj) =>
            {
                UpdateUILanguage();
            });

            // Ignores empty paths and the URL already shown. The source is swapped on the main
            // thread because the message may be sent from any thread.
            MessagingCenter.Subscribe<object, BackgroundImageEntity>(this, "update-login-background-image", (sender, backgroundImageEntity) =>
            {
                var newUrl = backgroundImageEntity.ImagePath;
                if (!string.IsNullOrEmpty(newUrl) && loginBackgroundImageUrl != newUrl)
                {
                    loginBackgroundImageUrl = newUrl;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            ServerBackgroundImage.Source = new UriImageSource
                            {
                                Uri = new Uri(newUrl),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90)
                            };
                        }
                        catch (Exception) { }

                    });
                }
            });
            // Called with no height, so the layout height comes from the device screen height.
            UpdateAdsPosition();

            OverviewPagePopupUtils.Initialize();
        }

        /// <summary>
        /// Sets MainAbsoluteLayout's height from the given height or the screen height, minus 52
        /// for the bottom area. It returns early if any named control is null.
        /// </summary>
        void UpdateAdsPosition(double height = 0)
        {
            if (WhiteIconGrid == null)
            {
                return;
            }
            if (MainScrollView == null)
            {
                return;
            }
            if (MainAbsoluteLayout == null)
            {
                return;
            }

            double mainHeight = 0;

            // Android also subtracts 25. For example, an Android screen 640 high gives 640 - 52 -
            // 25 = 563, which the 570 minimum below then raises to 570.
            if (height > 0)
            {
                mainHeight = height - 52;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                mainHeight = DeviceInfo.Current.ScreenHeight - 52;
            }
            else
            {
                mainHeight = DeviceInfo.Current.ScreenHeight - 52 - 25;
            }

            double iPhoneTopDown = 0;
            // On iPhone X and iPhone 11 models a 26-high row is added to WhiteIconGrid, the height
            // shrinks by 26, and the scroll view's bottom margin grows to 78. For example, 812 -
            // 52 - 26 = 734.
            if (DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X")
                || DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone 11")
                )
            {
                iPhoneTopDown = 26;
                WhiteIconGrid.RowDefinitions.Add(new RowDefinition() { Height = iPhoneTopDown });
                mainHeight -= iPhoneTopDown;
                MainScrollView.Margin = new Thickness(0, 0, 0, 52 + iPhoneTopDown);
            }

            int minHeight = 570;
            if (mainHeight < minHeight)
            {
                mainHeight = minHeight;
            }

            MainAbsoluteLayout.HeightRequest = mainHeight;

            // Adding and then removing a throwaway label changes the children collection, which
            // makes the layout run again with the new HeightRequest.
            Label updateAdsPosition = new Label();
            MainAbsoluteLayout.Children.Add(updateAdsPosition);
            MainAbsoluteLayout.Children.Remove(updateAdsPosition);
        }

        private void AppTrackingTranparencyImplementation(Xamarin.Essentials.PermissionStatus status)
        {

        }

        protected override async void OnAppearing()
        {
            // The status bar is hidden on iOS while this page shows. It is restored in
            // OnDisappearing and hidden again on app resume.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }

            cancelSource = new CancellationTokenSource();

            base.OnAppearing();

            // Only the ad load is awaited. The calls below are started through discards, so they
            // run concurrently and their exceptions are not observed here.
            await LoadAds();

            //is not case loing with MDM
            if (!PrinoMex.Current.IsMDMLoginFlow)
            {
                // The location lookup is skipped in the MDM login flow.
                _ = MobileSecurityLib.GetLocationInfo();
            }
            _ = AddDeviceNotLogin();
            _ = LocalNotifierSYROREL.RegisterNotification();
            _ = SecurityBackgroundService.GetSecurityBGParams();

            MessagingCenter.Subscribe<object>(this, "app-resume", (sender) =>
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
                }
            });
            _ = GetUriDetechLoginPrivilege();
            _ = GetDefaultTimeCheck();
            // Unsubscribing first keeps repeated appearances from stacking several
            // OnAnnouncementRequested handlers.
            MessagingCenter.Unsubscribe<object>(this, "Set_IsShowAnnoucement_Login");
            MessagingCenter.Subscribe<object>(this, "Set_IsShowAnnoucement_Login", OnAnnouncementRequested);
            _ = ShowJailBreakAndAnnouncement();
        }

        /// <summary>
        /// Reads the B_SCAN_C config group and copies DEFAULT_TIME_CHECK into the static value. If
        /// the entry is absent, the previous value stays, and if it appears twice the last one
        /// wins.
        /// </summary>
        async Task GetDefaultTimeCheck()
        {
            var getConfig = await PrinoMex.Current.Connection.ListConfigByConfigName("B_SCAN_C");

            if (getConfig != null && getConfig.Configs != null && getConfig.Configs.Count > 0)
            {
                foreach (SystemConfigEntity config in getConfig.Configs)
                {
                    if (config.ConfigName == "DEFAULT_TIME_CHECK")
                    {
                        PrinoMex.DEFAULT_TIME_CHECK = config.ConfigValue;
                    }
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarHidden(false);
            }

            // Cancels the source created in OnAppearing, so OnAppearing must run first or
            // cancelSource is null here.
            cancelSource.Cancel();
            MessagingCenter.Unsubscribe<object>(this, "setting-change-language");
            MessagingCenter.Unsubscribe<object>(this, "update-login-background-image");
            MessagingCenter.Unsubscribe<object>(this, "app-resume");
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user cannot leave the login
        /// page that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Does nothing while a forced update is pending. It fetches the jailbreak announcement
        /// only while loadJailBreak and ShownJailBreak are both true, and checks the token before
        /// and after the network call. It then pushes a warning or a block page modally, and every
        /// exception is swallowed, including cancellation.
        /// </summary>
        public async Task DisplayJailBreak(CancellationToken cancelThead, string custid = null, string custIdMd5 = null, bool isRooting = false, bool iswarningaccept = false, bool isgetannounce = false
            )
        {
            if (PrinoMex.Current.IsForceShowUpdateApp.GetValueOrDefault(false))
            {
                return;
            }

            try
            {
                isShowAnnoucement = true;
                if (loadJailBreak && PrinoMex.Current.ShownJailBreak)
                {
                    (cancelThead).ThrowIfCancellationRequested();
                    AnnouncementEntity announce = await PrinoMex.Current.Connection.GetJailBreakDisplay(null, custIdMd5, null, isRooting, iswarningaccept, isgetannounce, false);

                    string announceMessage = "";

                    // A successful fetch clears ShownJailBreak, so later calls skip the request
                    // even on a new page instance.
                    if (!announce.IsError())
                    {
                        PrinoMex.Current.ShownJailBreak = false;
                    }

                    (cancelThead).ThrowIfCancellationRequested();

                    // The warning is shown when the stored date differs from today's, or whenever
                    // the device is rooted. DateOfJailBreak must hold a value, or .Value throws, and
                    // that exception is swallowed below.
                    if (PrinoMex.Current.DateOfJailBreak.Value.Date != DateTime.Now.Date || DeviceInfo.Current.IsDeviceRooted)
                    {
                        //Load Announce
                        if (announce != null && !announce.IsError() && !announce.AnnouncementEN.IsNullOrEmpty() && !announce.AnnouncementTH.IsNullOrEmpty())
                        {
                            // Only "en" selects the English text, and every other language value
                            // gets the Thai text.
                            if (PrinoMex.Current.Language == "en")
                            {
                                announceMessage = announce.AnnouncementEN;
                            }
                            else
                            {
                                announceMessage = announce.AnnouncementTH;
                            }
                        }

                        // If no message was chosen, nothing is shown and loadJailBreak stays true.
                        if (!string.IsNullOrEmpty(announceMessage))
                        {
                            // A warning opens JailBreakAlertPage with the rooted state and
                            // custIdMd5, and any other announcement opens JailBreakBlockPage.
                            if (announce.IsWarning)
                            {
                                (cancelThead).ThrowIfCancellationRequested();
                                // The flags are cleared before the push is queued, so a call
                                // arriving meanwhile does not queue a second page.
                                loadJailBreak = false;
                                isShowAnnoucement = false;
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                   await this.Navigation.PushModalAsync(new JailBreakAlertPage(announce, DeviceInfo.Current.IsDeviceRooted, custIdMd5, null, false, false));
                                });
                            }
                            else
                            {
                                (cancelThead).ThrowIfCancellationRequested();
                                loadJailBreak = false;
                                isShowAnnoucement = false;
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await this.Navigation.PushModalAsync(new JailBreakBlockPage(announce));
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns early when a forced update is pending, or when
        /// TransactionUtil.ExecuteCheckVersion returns true. Otherwise it shows at most one
        /// announcement by AnnounceType: 1 as a popup, 2 as a block popup, 3 as a top banner view.
        /// Any other type shows nothing and keeps loadAnnouncement true, and all exceptions are
        /// swallowed.
        /// </summary>
        public async Task DisplayAnnouncement(CancellationToken cancelThead)
        {
            if (PrinoMex.Current.IsForceShowUpdateApp.GetValueOrDefault(false))
            {
                return;
            }

            if (await TransactionUtil.ExecuteCheckVersion(this))
            {
                return;
            }

            try
            {
                if (loadAnnouncement)
                {
                    //Load Announce
                    AnnouncementContentEntity announceProperty = await PrinoMex.Current.Connection.GetAnnouncementMessageNew("");

                    if (announceProperty != null)
                    {
                        if (announceProperty.AnnounceType == 1)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // For types 1 and 2 the flag is cleared inside the main-thread
                                // callback. Type 3 clears it before queuing.
                                loadAnnouncement = false;
                                await PopupNavigation.Instance.PushAsync(new SystemAnnouncementPopup(announceProperty, true), false);
                            });
                        }
                        else if (announceProperty.AnnounceType == 2)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                loadAnnouncement = false;
                                await PopupNavigation.Instance.PushAsync(new BlockAnnouncementPage(announceProperty), false);
                            });
                        }
                        else if (announceProperty.AnnounceType == 3)
                        {
                            loadAnnouncement = false;
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TopAnnouncementView.ShowTopAnnouncement(this, announceProperty);
                            });
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fetches the BZB config group only while either privilege link is still empty. It stores
        /// DETECT_LOGIN_URL and DETECT_LOGIN_URL_2 on PrinoMex.Current, so once both hold values no
        /// more requests are made. If the config lacks either one, the fetch repeats on every
        /// appearance.
        /// </summary>
        public async Task GetUriDetechLoginPrivilege()
        {
            try
            {
                if (string.IsNullOrEmpty(PrinoMex.Current.LinkPrivilegeDetechLogin) || string.IsNullOrEmpty(PrinoMex.Current.LinkPrivilegeDetechLogin2))
                {
                    var getPrivilege = await PrinoMex.Current.Connection.ListConfigByConfigName("BZB");
                    if (getPrivilege != null && getPrivilege.Configs != null && getPrivilege.Configs.Count > 0)
                    {
                        foreach (SystemConfigEntity config in getPrivilege.Configs)
                        {
                            if (config.ConfigName == "DETECT_LOGIN_URL")
                            {
                                PrinoMex.Current.LinkPrivilegeDetechLogin = config.ConfigValue;
                            }
                            if (config.ConfigName == "DETECT_LOGIN_URL_2")
                            {
                                PrinoMex.Current.LinkPrivilegeDetechLogin2 = config.ConfigValue;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// พอเปิดแอพจะถาม คนที่ยังไม่ได้ login
        /// </summary>
        /// <returns></returns>
        public async Task AddDeviceNotLogin()
        {
            // Skipped in "sim" mode, and any error from the registration call is swallowed.
            if (PrinoMex.Current.Mode == "sim")
            {
                return;
            }
            try
            {

                await PrinoMex.Current.Connection.AddDeviceNotLogin();
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Acts only on a current push notification of type "5". A PushGoto of 1 or 2 sets
        /// IsFlowPushBannerDetail, and a missing PushGoto becomes -1 and sets nothing. The
        /// notification ID is sent only when it is positive, otherwise null.
        /// </summary>
        public async Task AddLogCampaignBanner()
        {
            try
            {
                if (PushNotificationInfo.Current != null)
                {
                    if (PushNotificationInfo.Current.NotificationType == "5")
                    {
                        if (PushNotificationInfo.Current.PushGoto.GetValueOrDefault(-1) == 1)
                        {
                            PrinoMex.Current.IsFlowPushBannerDetail = true;
                        }
                        if (PushNotificationInfo.Current.PushGoto.GetValueOrDefault(-1) == 2)
                        {
                            PrinoMex.Current.IsFlowPushBannerDetail = true;
                        }

                        await PrinoMex.Current.Connection.PushNoti_AddLogCampaignBanner(PushNotificationInfo.Current.ProductCode, PushNotificationInfo.Current.LeadRefNo, PushNotificationInfo.Current.NotificationID > 0 ? PushNotificationInfo.Current.NotificationID.ToString() : null);
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Raises a property change, so bindings on IsAdsLoading update when a load starts and
        /// ends.
        /// </summary>
        public bool IsAdsLoading
        {
            get { return _isAdsLoading; }
            set
            {
                _isAdsLoading = value;
                OnPropertyChanged("IsAdsLoading");
            }
        }

        public static string citizenId { get; set; }

        /// <summary>
        /// Returns at once if a load is already running. hasNDIDExistingApp is true in "sim" mode,
        /// or when a stored NDID transaction pair is checked without error and the result is true.
        /// Circuit breaker "47" chooses personalised campaign banners; otherwise published content
        /// is listed. IsAdsLoading is cleared after the network result arrives and before the UI is
        /// rebuilt.
        /// </summary>
        async Task LoadAds()
        {
            if (IsAdsLoading)
            {
                return;
            }

            IsAdsLoading = true;

            var hasNDIDExistingApp = false;
            if (PrinoMex.Current.Mode == "sim")
            {
                hasNDIDExistingApp = true;
            }

            if (PrinoMex.Current.NDIDTransactionID != null && PrinoMex.Current.NDIDGuidTransactionID != null)
            {
                var resultBool = await PrinoMex.Current.Connection.CheckRequestState(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                if (!resultBool.IsError())
                {
                    if (resultBool.Result)
                    {
                        hasNDIDExistingApp = true;
                    }
                }
            }

            if (PrinoMex.Current.isCircuitBreaker("47", this,false, "MENU"))
            {
                var result = await PrinoMex.Current.Connection.ListBannerCampaignPublishGenericAndPersonal(1, SyrorelIdentity.Current.CustIdMd5, DeviceInfo.Current.DeviceID);

                _bannerResult = result;

                IsAdsLoading = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A null or failed result replaces the ads with a single label sized to the
                    // screen width minus AdsLayout's horizontal padding.
                    if ((result == null) || result.IsError())
                    {
                        AdsLayout.Children.Clear();
                        this.AdsLayout.Children.Add(new Label
                        {
                            Text = "Could not load data",
                            WidthRequest = DeviceInfo.Current.ScreenWidth - this.AdsLayout.Padding.Left - this.AdsLayout.Padding.Right,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 90, 0, 0)
                        });
                    }
                    else
                    {
                        AdsLayout.Children.Clear();
                        int position = 0;
                        if (result != null)
                        {
                            if (result.BannerCampaigns != null && result.BannerCampaigns.Count > 0)
                            {
                                // One tap recognizer is shared by every banner. Positions start at
                                // 1 because of the pre-increment, so three banners get 1, 2 and 3.
                                var gesture = new TapGestureRecognizer();
                                gesture.Tapped += Ads_Tapped_New;

                                foreach (BannerCampaignEntity content in result.BannerCampaigns)
                                {
                                    var ads = new LoginAdsViewNew(content, hasNDIDExistingApp);

                                    ads.Position = ++position;
                                    ads.GestureRecognizers.Add(gesture);

                                    this.AdsLayout.Children.Add(ads);
                                }
                            }
                        }

                        lastUpdateBanner = System.DateTime.Now;
                    }
                });

                //Log ว่าโหลดเสร็จแล้ว
                if (PrinoMex.Current.isCircuitBreaker("50", this, false, "MENU") &&
                        PrinoMex.Current.isCircuitBreaker("54", this, false, "MENU"))
                {
                    if (result != null)
                    {
                        await CampaignLogHelper.AddLogBannerCampaignBannerCRM(11, 1, null, null, null, _bannerResult, SyrorelIdentity.Current.CustIdMd5);
                    }
                }
            }
            else
            {
                // The content path uses LoginAdsView and Ads_Tapped instead of the campaign
                // versions, but positions and fallback work the same way.
                Task<ContentList> taskGetContents = PrinoMex.Current.Connection.ListContentPublished(1, 8);

                ContentList result = await taskGetContents;

                IsAdsLoading = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if ((result == null) || result.IsError())
                    {
                        AdsLayout.Children.Clear();
                        this.AdsLayout.Children.Add(new Label
                        {
                            Text = "Could not load data",
                            WidthRequest = DeviceInfo.Current.ScreenWidth - this.AdsLayout.Padding.Left - this.AdsLayout.Padding.Right,
                            Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 90, 0, 0)
                        });
                    }
                    else
                    {
                        AdsLayout.Children.Clear();
                        int position = 0;
                        if (result != null && result.Contents != null)
                        {
                            var gesture = new TapGestureRecognizer();
                            gesture.Tapped += Ads_Tapped;

                            // Loop over all the ContentEntity returned in ContentList
                            foreach (ContentEntity content in result.Contents)
                            {
                                // Create Ads control for each ContentEntity
                                var ads = new LoginAdsView(content, hasNDIDExistingApp);

                                ads.Position = ++position;
                                ads.GestureRecognizers.Add(gesture);

                                this.AdsLayout.Children.Add(ads);
                            }
                        }

                        lastUpdateBanner = System.DateTime.Now;
                    }
                });
            }
        }

        /// <summary>
        /// Only "th" shows the Thai language image, and any other language shows the English one.
        /// </summary>
        private void UpdateLanguageButton()
        {
            if (PrinoMex.Current.Language == "th")
            {
                LanguageButton.Source = ImageSource.FromResource("BrasaRex.Images.Login.language_th.png");
            }
            else
            {
                LanguageButton.Source = ImageSource.FromResource("BrasaRex.Images.Login.language_en.png");
            }
        }
    }
}
