/*
 * Drives the login screen for a returning user. The constructor applies language, background
 * image, profile image and header sizing from stored app state, then listens for background-image
 * updates. OnAppearing starts background work: the jailbreak check and optional announcement,
 * login privilege, campaign logging, profile image refresh, and light and time-check config. It
 * reloads the ad strip when the banner cache has expired. LoadAds fetches either banner campaigns
 * or published content depending on circuit breaker 47, then rebuilds AdsLayout on the main
 * thread. Flags such as IsAdsLoading, lastUpdateBanner and isImageProfileLoaded keep repeat
 * appearances from refetching work that already finished.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.ServiceRef;
using BrasaRex.Services;
using BrasaRex.Services.CampaignBanner;
using BrasaRex.Views.Announcements;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login.LoginPriority;
using BrasaRex.Views.Login.SSO;
using BrasaRex.Views.OpenAccOnline.New;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;
using DeviceInfo = BrasaRex.SAL.DeviceInfo;

namespace BrasaRex.Views.Login
{
    public partial class LoginReturningPage : ContentPage
    {

        /// <summary>
        /// URL currently applied to ServerBackgroundImage; the update-login-background-image
        /// handler compares against it so the image is only replaced when the URL actually changes.
        /// </summary>
        private string loginBackgroundImageUrl;

        /// <summary>
        /// Set by the "Set_IsShowAnnoucement_Returning" message and read only after the jailbreak
        /// check finishes, to decide whether announcements are shown.
        /// </summary>
        private bool isShowAnnoucement;
        /// <summary>
        /// Recreated on every OnAppearing; its token is passed to the jailbreak/announcement task
        /// and to UpdateImageProfile.
        /// </summary>
        private CancellationTokenSource cancelSource;

        private string _resultId;
        private bool loadAnnouncement = true;
        private bool loadJailBreak = true;
        /// <summary>
        /// Starts far in the past so the elapsed-minutes check in OnAppearing is already over
        /// bannerExpiredinMinutes on the first appearance, which forces the first ad load.
        /// </summary>
        private DateTime lastUpdateBanner = new DateTime(2012, 1, 1);
        /// <summary>
        /// Minutes an ad load stays fresh; e.g. if ads loaded 20 minutes ago, 20 &lt; 30 and
        /// OnAppearing skips the reload, while at 31 minutes it reloads.
        /// </summary>
        private int bannerExpiredinMinutes = 30;

        /// <summary>
        /// Becomes true after a successful profile URL fetch, so later UpdateImageProfile calls
        /// return without calling the server.
        /// </summary>
        private bool isImageProfileLoaded = false;

        private bool _isAdsLoading = false;
        private bool _isAdsLoaded = false;
        private bool _isBreakerMenuLoaded = false;
        private bool _isJointBreakerMenuLoaded = false;

        public string Password { get; set; }
        /// <summary>
        /// Raises a property change for bindings, and doubles as the guard LoadAds checks so two
        /// loads do not overlap.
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

        private const string QUERY_SELETED_STRING = "select * from BannerCampaignEntity";
        /// <summary>
        /// Keeps the latest campaign result so it can be logged to CRM after the UI callback has
        /// been posted.
        /// </summary>
        private BannerCampaignList _bannerResult = new BannerCampaignList();
        private global::SQLite.SQLiteConnection database = Xamarin.Forms.DependencyService.Get<ISQLite>().GetConnection();
        public LoginReturningPage()
        {


            // The language reset runs before InitializeComponent so the controls are built with
            // the reset language.
            if (PrinoMex.Current.IsJHWChangeLanguage)
            {
                JHWUtils.ResetLanguage();
            }

            PrinoMex.Current.JHWFlow = 4;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);


            if (PrinoMex.IsProductionBuild)
            {
                VersionLabel.IsVisible = false;
            }
            else
            {
                VersionLabel.Text = PrinoMex.BuildVersionInfo;
            }

            // The three checks run in sequence and each overwrites the previous one, so if several
            // flags are true the last matching one (CE) wins.
            if (PrinoMex.Current.LastKSE)
            {
                LocalBackgroundImage.Source = "bg_login_kse.jpg";
            }
            if (PrinoMex.Current.LastPB)
            {
                LocalBackgroundImage.Source = "bg_login_pb.jpg";
            }

            if (PrinoMex.Current.LastCE)
            {
                LocalBackgroundImage.Source = "bg_login_ce.jpg";
            }

            UpdateLanguageButton();

            // Wide screens get a header 75 narrower than the screen, e.g. 414 wide gives 339;
            // narrower screens keep the XAML width.
            if (DeviceInfo.Current.ScreenWidth >= 375)
            {
                HeaderPart.WidthRequest = DeviceInfo.Current.ScreenWidth - 75;
            }

            // Small screens (under 375 wide or under 667 tall) get a shorter fixed header of 109.
            if (DeviceInfo.Current.ScreenWidth < 375f || DeviceInfo.Current.ScreenHeight < 667f)
            {
                HeaderPart.HeightRequest = 109;
            }

            loginBackgroundImageUrl = PrinoMex.Current.LoginBackgroundImageUrl;
            if (!string.IsNullOrEmpty(loginBackgroundImageUrl))
            {
                // new Uri throws on a malformed stored URL; the exception is swallowed so the page
                // still builds with the local background image.
                try
                {
                    ServerBackgroundImage.Source = new UriImageSource
                    {
                        Uri = new Uri(loginBackgroundImageUrl),
                        CachingEnabled = true,
                        CacheValidity = TimeSpan.FromDays(90)
                    };
                }
                catch (Exception)
                {
                }
            }

            // The KSE image path replaces the general one only when the last login was KSE and a
            // KSE path exists. Only the KSE path is also persisted to LoginBackgroundImageUrl
            // here. The Source is set on the main thread because the message may be sent from a
            // background thread.
            MessagingCenter.Subscribe<object, BackgroundImageEntity>(this, "update-login-background-image", (sender, backgroundImageEntity) =>
            {
                var newUrl = backgroundImageEntity.ImagePath;

                if (PrinoMex.Current.LastKSE && (!string.IsNullOrEmpty(backgroundImageEntity.KSEImagePath)))
                {
                    newUrl = backgroundImageEntity.KSEImagePath;
                    PrinoMex.Current.LoginBackgroundImageUrl = backgroundImageEntity.KSEImagePath;
                }
                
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
                        catch (Exception)
                        {
                        }
                    });
                }
            });
            // Shows the cached profile image immediately; UpdateImageProfile may later refresh it
            // from the server.
            if (!string.IsNullOrEmpty(PrinoMex.Current.LastImageProfileUrl))
            {
                try
                {
                    ProfileImage.Source = new UriImageSource
                    {
                        Uri = new Uri(PrinoMex.Current.LastImageProfileUrl),
                        CachingEnabled = true,
                        CacheValidity = TimeSpan.FromDays(90)
                    };
                }
                catch (Exception)
                {
                }
            }


            UpdateUILanguage();
            UpdateAdsPosition();
            OverviewPagePopupUtils.Initialize();
        }

        /// <summary>
        /// Only Android recomputes with the real allocated height. iOS relies on the constructor's
        /// call, which uses screen height instead.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Device.RuntimePlatform == Device.Android)
            {
                UpdateAdsPosition(height);
            }

        }

        /// <summary>
        /// Sizes MainAbsoluteLayout to the usable height. It returns silently if any of the three
        /// named elements has not been created yet.
        /// </summary>
        private void UpdateAdsPosition(double height = 0)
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

            // 52 is reserved below the layout. Example: an allocated height of 800 gives 748. With
            // no height, iOS uses screen height minus 52 and Android subtracts a further 25.
            double maindHeight = 0;

            if (height > 0)
            {
                maindHeight = height - 52;
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {

                    maindHeight = BrasaRex.SAL.DeviceInfo.Current.ScreenHeight - 52;

                }
                else
                {
                    maindHeight = BrasaRex.SAL.DeviceInfo.Current.ScreenHeight - 52 - 25;
                }
            }


            // On these models a 26-high row is added to WhiteIconGrid. The layout height shrinks
            // by 26 and the scroll view's bottom margin grows to 78.
            if (BrasaRex.SAL.DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X")
                || BrasaRex.SAL.DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone 11"))
            {

                int plusH = 26;

                WhiteIconGrid.RowDefinitions.Add(new RowDefinition { Height = plusH });

                maindHeight = maindHeight - plusH;

                MainScrollView.Margin = new Thickness(0, 0, 0, 52 + plusH);
            }

            // The height never drops below 590, e.g. a 640 screen on iOS gives 588, which is
            // raised to 590.
            var minimumSize = 590;
            if (maindHeight < minimumSize)
            {
                maindHeight = minimumSize;
            }

            MainAbsoluteLayout.HeightRequest = maindHeight;

            // Adding and removing a throwaway child changes the children collection, which makes
            // the layout run again with the new HeightRequest.
            Label testLabel = new Label();
            MainAbsoluteLayout.Children.Add(testLabel);
            MainAbsoluteLayout.Children.Remove(testLabel);
        }
        private void AppTrackingTranparencyImplementation(PermissionStatus status)
        {

        }
        protected override async void OnAppearing()
        {
            LoginAnalyticHelper.PostPageRevisitLogin();

            
            


            base.OnAppearing();
            try
            {
                //Personalised Campaign Implement
                var tracker = Xamarin.Forms.DependencyService.Get<Services.IAppTrackingTransparencyPermission>();

                // The tracking status is read on every platform, but permission is only requested
                // on iOS. Any failure in this block is swallowed so the page still appears.
                var currentTrackingStatus = tracker.CheckStatusAsync().Result;
                if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    if (currentTrackingStatus != PermissionStatus.Granted)
                    {
                        tracker.RequestAsync(s =>
                        {
                            AppTrackingTranparencyImplementation(s);
                        });
                    }
                    else
                    {
                        AppTrackingTranparencyImplementation(currentTrackingStatus);
                    }

                }
            }
            catch (Exception)
            {

            }

            PrinoMex.Current.IsOverviewPage = true;

            // Unsubscribing first keeps repeated appearances from stacking duplicate app-resume
            // handlers.
            MessagingCenter.Unsubscribe<object>(this, "app-resume");
            MessagingCenter.Subscribe<object>(this, "app-resume", (sender) =>
            {
                UpdateUILanguage();
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Task.Run(async () => { await AddLogCampaignBanner(); }).ConfigureAwait(false);
                }
            });

            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }

            // A fresh source is created on each appearance, so tokens from earlier appearances are
            // not reused.
            cancelSource = new CancellationTokenSource();
            MessagingCenter.Subscribe<object>(this, "Set_IsShowAnnoucement_Returning", (page) =>
            {
                isShowAnnoucement = true;
            });

            // The announcement task is started only after DisplayJailBreak completes, and only if
            // the announcement message set the flag.
            Task.Run(async () =>
                {
                    await DisplayJailBreak(cancelSource.Token, null, null, DeviceInfo.Current.IsDeviceRooted);

                    if (isShowAnnoucement)
                    {
                        Task.Run(async () => { await DisplayAnnouncement(cancelSource.Token); }, cancelSource.Token).ConfigureAwait(false);
                    }

                }, cancelSource.Token)
            .ConfigureAwait(true);



            Task.Run(async () =>
            {
                await GetUriDetechLoginPrivilege();
            }).ConfigureAwait(false);

            Task.Run(async () => { await this.AddLogCampaignBanner(); }).ConfigureAwait(false);

            Task.Run(async () =>
                {
                    await UpdateImageProfile(cancelSource.Token);

                }, cancelSource.Token)
            .ConfigureAwait(false);

            Task.Run(async () => { await this.GetAutoTurnOnlightAsync(); }).ConfigureAwait(false);
            Task.Run(async () => { await this.GetDefaultTimeCheck(); }).ConfigureAwait(false);
            try
            {
                // The Android token deletion runs whenever the stored version differs from the
                // current app version.
                if (Device.RuntimePlatform == Device.Android && PrinoMex.Current.ForceDeletedTokenAppVersion != PrinoMex.Version)
                {
                    Xamarin.Forms.DependencyService.Get<IFireBaseService>().DoForceDeleteToken();
                }

                // This runs only on iOS for version 3.0.7 with IsClearTouchID set. Clearing both
                // flags means the Touch ID reset is not repeated on later appearances.
                if (Device.RuntimePlatform == Device.iOS && PrinoMex.Current.IsClearTouchID && PrinoMex.Version == "3.0.7")
                {
                    TouchIDService.DisableTouchID();
                    PrinoMex.Current.IsTouchID = false;
                    PrinoMex.Current.IsClearTouchID = false;
                }
            }
            catch (Exception)
            {
            }


            PrinoMex.Current.SendAnalyticsScreen("Login Returning");


            if (!_isBreakerMenuLoaded)
            {
                await LoadBreakerMenu();
            }

            // Ads reload only when the last successful load is at least bannerExpiredinMinutes old
            // and no load is already running.
            if ((DateTime.Now - lastUpdateBanner).TotalMinutes >= bannerExpiredinMinutes)
            {
                if (_isAdsLoading == false)
                {
                    Task.Run(LoadAds);
                }
            }

            if (!_isBreakerMenuLoaded)
            {
                Task.Run(LoadBreakerMenu);
            }


        }
        /// <summary>
        /// Reads the B_SCAN_C config group. If several entries are named DEFAULT_TIME_CHECK, the
        /// last one wins. A null or empty result leaves PrinoMex.DEFAULT_TIME_CHECK unchanged.
        /// </summary>
        private async Task GetDefaultTimeCheck()
        {
            var configs = await PrinoMex.Current.Connection.ListConfigByConfigName("B_SCAN_C");

            if (configs != null && configs.Configs != null && configs.Configs.Count > 0)
            {
                foreach (var g in configs.Configs)
                {
                    if (g.ConfigName == "DEFAULT_TIME_CHECK")
                    {
                        PrinoMex.DEFAULT_TIME_CHECK = g.ConfigValue;
                    }
                }
            }
        }

        private async Task LoadAds()
        {

            // Returns early when a load is already in progress, so overlapping callers such as
            // OnAppearing and bindings do not rebuild the strip twice.
            if (IsAdsLoading)
            {
                return;
            }

            IsAdsLoading = true;

            var hasNDIDExistingApp = false;


            // Sim mode always treats the device as having an existing NDID app.
            if (PrinoMex.Current.Mode == "sim")
            {
                hasNDIDExistingApp = true;
            }

            // The server request-state check runs only when both NDID transaction IDs are stored.
            // An error or false result leaves the flag unchanged. The flag is passed to every ad
            // view.
            if (PrinoMex.Current.NDIDTransactionID != null && PrinoMex.Current.NDIDGuidTransactionID != null)
            {
                var requestState = await PrinoMex.Current.Connection.CheckRequestState(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                if (!requestState.IsError())
                {
                    if (requestState.Result == true)
                    {
                        hasNDIDExistingApp = true;
                    }
                }
            }
            // Circuit breaker 47 chooses the personalised banner campaign path. Otherwise
            // published content is shown through LoginAdsView.
            if (PrinoMex.Current.isCircuitBreaker("47", this, false, "MENU"))
            {

                var result = await PrinoMex.Current.Connection.ListBannerCampaignPublishGenericAndPersonal(2, SyrorelIdentity.Current.CustIdMd5, DeviceInfo.Current.DeviceID);
                _bannerResult = result;
                // The loading flag is cleared as soon as the fetch returns, before the UI rebuild
                // posted below has run.
                IsAdsLoading = false;
                Device.BeginInvokeOnMainThread(() =>
                {

                    // On a failed fetch the strip shows a centred error label. lastUpdateBanner is
                    // not updated, so the next appearance retries without waiting for the expiry.
                    if (result == null || result.IsError())
                    {
                        AdsLayout.Children.Clear();
                        AdsLayout.Children.Add(new Label
                        {
                            Text = "Could not load data",
                            WidthRequest = DeviceInfo.Current.ScreenWidth - AdsLayout.Padding.Left - AdsLayout.Padding.Right,
                            Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 90, 0, 0)
                        }
                        );
                        return;
                    }

                    AdsLayout.Children.Clear();
                    var count = 0;

                    if (result != null && result.BannerCampaigns != null)
                    {
                        if (result.BannerCampaigns.Count > 0)
                        {
                            var tapGestureRecognizer = new TapGestureRecognizer();
                            tapGestureRecognizer.Tapped += Ads_Tapped_New;

                            foreach (var item in result.BannerCampaigns)
                            {
                                var adsView = new LoginAdsViewNew(item, hasNDIDExistingApp);
                                // Positions are 1-based in list order, e.g. three campaigns get 1,
                                // 2 and 3. All views share one tap recognizer.
                                adsView.Position = ++count;
                                adsView.GestureRecognizers.Add(tapGestureRecognizer);
                                AdsLayout.Children.Add(adsView);
                            }


                        }
                    }
                    // Only a successful rebuild marks ads loaded and restarts the expiry window.
                    _isAdsLoaded = true;
                    lastUpdateBanner = DateTime.Now;
                });

                // CRM logging needs breakers 50 and 54. It reads _bannerResult and runs without
                // waiting for the posted UI update.
                if (PrinoMex.Current.isCircuitBreaker("50", this, false, "MENU")
                    && PrinoMex.Current.isCircuitBreaker("54", this, false, "MENU")
                    && _bannerResult != null)
                {
                    await CampaignLogHelper.AddLogBannerCampaignBannerCRM(11, 2, null, null, null, _bannerResult, SyrorelIdentity.Current.CustIdMd5);
                }
            }
            else
            {

                // The fallback path mirrors the campaign path: the same error label and the same
                // Position numbering, but LoginAdsView views and the Ads_Tapped handler.
                var result = await PrinoMex.Current.Connection.ListContentPublished(2, 8);
                IsAdsLoading = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (result == null || result.IsError())
                    {
                        AdsLayout.Children.Clear();
                        AdsLayout.Children.Add(new Label
                        {
                            Text = "Could not load data",
                            WidthRequest = DeviceInfo.Current.ScreenWidth - AdsLayout.Padding.Left - AdsLayout.Padding.Right,
                            Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBody"],
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 90, 0, 0)
                        }
                        );
                        return;
                    }

                    AdsLayout.Children.Clear();

                    var count = 0;
                    // A successful result with no Contents still clears the strip and counts as
                    // loaded.
                    if (result.Contents != null)
                    {
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += Ads_Tapped;

                        foreach (ContentEntity item in result.Contents)
                        {
                            var adsView = new LoginAdsView(item, hasNDIDExistingApp);
                            adsView.Position = ++count;
                            adsView.GestureRecognizers.Add(tapGestureRecognizer);
                            AdsLayout.Children.Add(adsView);
                        }
                    }

                    _isAdsLoaded = true;
                    lastUpdateBanner = DateTime.Now;
                });
            }
        }

        /// <summary>
        /// Fetches the profile image URL once per page instance. The token is checked before and
        /// after the server call, and cancellation returns quietly. Any other exception is
        /// swallowed and leaves isImageProfileLoaded false, so a later appearance retries.
        /// </summary>
        public async Task UpdateImageProfile(CancellationToken cancelThead)
        {
            try
            {
                if (isImageProfileLoaded == false)
                {
                    cancelThead.ThrowIfCancellationRequested();
                    var result = await PrinoMex.Current.Connection.GetURLImageProfile();
                    if (!result.IsError())
                    {
                        cancelThead.ThrowIfCancellationRequested();
                        // The stored URL and the image are updated only when the server value
                        // differs. An empty value is stored but sets no image.
                        if (PrinoMex.Current.LastImageProfileUrl != result.ResultValue)
                        {
                            PrinoMex.Current.LastImageProfileUrl = result.ResultValue;
                            if (!string.IsNullOrEmpty(result.ResultValue))
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        ServerProfileImage.Source = new UriImageSource
                                        {
                                            Uri = new Uri(result.ResultValue),
                                            CachingEnabled = true,
                                            CacheValidity = TimeSpan.FromDays(90)
                                        };
                                    }
                                    catch (Exception)
                                    {
                                    }
                                });
                            }
                        }
                        // Set after any successful response, including an unchanged URL, so no
                        // further fetches happen for this page.
                        isImageProfileLoaded = true;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception)
            {
            }
        }
    }
}
