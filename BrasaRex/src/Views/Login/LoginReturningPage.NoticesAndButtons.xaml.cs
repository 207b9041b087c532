using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Util;
using BrasaRex.Views.Contact;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Exchange;
using BrasaRex.Views.Locate;
using BrasaRex.Views.Menu;
using BrasaRex.Views.Notification;
using BrasaRex.Views.UserProfile.WiFi;
using BrasaRex.Views.Welcome;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ServicesChart;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Notification.Break;
using Newtonsoft.Json;
using Permissions = Xamarin.Essentials.Permissions;
using BrasaRex.Helpers;
using BrasaRex.DTO;
using BrasaRex.Views.Menu.Tools;
using BrasaRex.Services;
using BrasaRex.Views.UserProfile.Helps;
#if __ANDROID__
using BrasaRex.Droid;
#endif
#if __IOS__
using BrasaRex.iOS;
#endif

namespace BrasaRex.Views.Login
{
    public partial class LoginReturningPage : ContentPage
    {
        public async Task DisplayJailBreak(CancellationToken cancelThead,string custid = null,string custIdMd5 = null, bool isRooting = false, bool iswarningaccept = false,bool isgetannounce = false)
        {
            if (!PrinoMex.Current.IsForceShowUpdateApp.GetValueOrDefault(false))
            {
                try
                {
                    isShowAnnoucement = true;
                    string deviceguid = "";
                    if (!string.IsNullOrWhiteSpace(SyrorelIdentity.Current.LastUser) && !string.IsNullOrWhiteSpace(SyrorelIdentity.Current.MyDeviceGuid))
                    {
                        custIdMd5 = SyrorelIdentity.Current.LastUser;
                        deviceguid = SyrorelIdentity.Current.MyDeviceGuid;
                    }

                        if (loadJailBreak && (PrinoMex.Current.ShownJailBreak))
                        {
                            cancelThead.ThrowIfCancellationRequested();
                            var announce = await PrinoMex.Current.Connection.GetJailBreakDisplay(null, custIdMd5, deviceguid, isRooting, iswarningaccept, isgetannounce, false);
                            string message = "";
                            if (!announce.IsError())
                            {
                                PrinoMex.Current.ShownJailBreak = false;
                            }
                            cancelThead.ThrowIfCancellationRequested();
                            if (PrinoMex.Current.DateOfJailBreak.Value.Date != DateTime.Now.Date || DeviceInfo.Current.IsDeviceRooted)
                            {
                                if (announce != null && !announce.IsError() && !announce.AnnouncementEN.IsNullOrEmpty() && !announce.AnnouncementTH.IsNullOrEmpty())
                                {
                                    if (PrinoMex.Current.Language == "en")
                                    {
                                        message = announce.AnnouncementEN;
                                    }
                                    else
                                    {
                                        message = announce.AnnouncementTH;
                                    }
                                }
                                if (!string.IsNullOrEmpty(message) && announce.IsWarning)
                                {
                                cancelThead.ThrowIfCancellationRequested();
                                loadJailBreak = false;
                                isShowAnnoucement = false;
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushModalAsync(new JailBreakAlertPage(announce, DeviceInfo.Current.IsDeviceRooted, custIdMd5, deviceguid, DeviceInfo.Current.IsDeviceRooted,false));
                                });

                                }
                                else if (!string.IsNullOrEmpty(message) && !announce.IsWarning)
                                {
                                    cancelThead.ThrowIfCancellationRequested();
                                    loadJailBreak = false;
                                    isShowAnnoucement = false;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PushModalAsync(new JailBreakBlockPage(announce));
                                    });
                                }
                            }

                        }
                }
                catch (Exception ex)
                {
                }
            }
        }

        public async Task DisplayAnnouncement(CancellationToken cancelThead)
        {
            if (!PrinoMex.Current.IsForceShowUpdateApp.GetValueOrDefault(false))
            {
                bool isForceUpdate = await TransactionUtil.ExecuteCheckVersion(this);
                if (!isForceUpdate)
                {
                    try
                    {
                        if (loadAnnouncement)
                        {
                            var announceProperty = await PrinoMex.Current.Connection.GetAnnouncementMessageNew(SyrorelIdentity.Current.LastUser);
                            if (announceProperty != null)
                            {

                                if (announceProperty.AnnounceType == 1)
                                {
                                    Device.BeginInvokeOnMainThread(async () => {
                                        loadAnnouncement = false;
                                        await PopupNavigation.Instance.PushAsync(new SystemAnnouncementPopup(announceProperty, false), false);
                                    });
                                }
                                else if (announceProperty.AnnounceType == 2)
                                {
                                    Device.BeginInvokeOnMainThread(async () => {
                                        loadAnnouncement = false;
                                        await PopupNavigation.Instance.PushAsync(new BlockAnnouncementPage(announceProperty), false);
                                    });
                                }
                                else if (announceProperty.AnnounceType == 3)
                                {
                                    loadAnnouncement = false;
                                    Device.BeginInvokeOnMainThread(() => {
                                        TopAnnouncementView.ShowTopAnnouncement(this, announceProperty);
                                    });
                                }
                            }
                        }
                    }
                    catch (OperationCanceledException ex)
                    {
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }

        public async Task GetUriDetechLoginPrivilege()
        {
            try
            {
                if (string.IsNullOrEmpty(PrinoMex.Current.LinkPrivilegeDetechLogin) || string.IsNullOrEmpty(PrinoMex.Current.LinkPrivilegeDetechLogin2))
                {
                    var result = await BrasaRex.SAL.PrinoMex.Current.Connection.ListConfigByConfigName("BZB");
                    if (result != null && result.Configs != null && result.Configs.Count >  0)
                    {
                        foreach (SystemConfigEntity Detect_login in result.Configs)
                        {
                            if (Detect_login.ConfigName == "DETECT_LOGIN_URL")
                            {
                                PrinoMex.Current.LinkPrivilegeDetechLogin = Detect_login.ConfigValue;
                            }
                            if (Detect_login.ConfigName == "DETECT_LOGIN_URL_2")
                            {
                                PrinoMex.Current.LinkPrivilegeDetechLogin2 = Detect_login.ConfigValue;
                            }
                        }

                    }
                }
            }
            catch (OperationCanceledException ex)
            {
            }
            catch (Exception ex)
            {
            }
        }

        public async Task AddLogCampaignBanner()
        {
            try
            {
                if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.NotificationType == "5")
                {
                    if (PushNotificationInfo.Current.PushGoto == 1) // privilege
                    {
                        PrinoMex.Current.IsFlowPushBannerDetail = true;
                    }
                    else if (PushNotificationInfo.Current.PushGoto == 2) // fxrate
                    {
                        PrinoMex.Current.IsFlowPushBannerDetail = true;
                    }
                    // เพิ่ม Log
                    await PrinoMex.Current.Connection.PushNoti_AddLogCampaignBanner(PushNotificationInfo.Current.ProductCode, PushNotificationInfo.Current.LeadRefNo, PushNotificationInfo.Current.NotificationID > 0 ? PushNotificationInfo.Current.NotificationID.ToString() : null);
                }       
            }
            catch (OperationCanceledException ex)
            {
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(false);
            }
            cancelSource.Cancel();
            MessagingCenter.Unsubscribe<object>(this, "update-login-background-image");
            MessagingCenter.Unsubscribe<object>(this, "app-resume");
        }

        void AnimateButtonTap(View v)
        {
        }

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

        private void UpdateUILanguage()
        {
            UpdateLanguageButton();
            string ThaiName = "";
            if (PrinoMex.Current.Language == "th")
            {
                ThaiName = SyrorelIdentity.Current.DecryptName(PrinoMex.Current.LastFirstNameTH);
            }
            else
            {
                ThaiName = SyrorelIdentity.Current.DecryptName(PrinoMex.Current.LastFirstNameEN);
            }
            if (string.IsNullOrEmpty(ThaiName))
            {
                if (PrinoMex.Current.Language == "en")
                {
                    ThaiName = SyrorelIdentity.Current.DecryptName(PrinoMex.Current.LastFirstNameTH);
                }
                else
                {
                    ThaiName = SyrorelIdentity.Current.DecryptName(PrinoMex.Current.LastFirstNameEN);
                }
            }
            WelcomeLabel.Text = LoginResources.returning_label_hello + " " + ThaiName;
            LoginViaPINButton.Text = LoginResources.returning_button_login_via_pin;
            LoginByTempPINButton.Text = LoginResources.login_with_temporary_pin;

            WhiteContactButtonLabel.Text = LoginResources.login_button_contact;
            WhiteLocationButtonLabel.Text = LoginResources.login_button_location;
            WhitePrivilegesButtonLabel.Text = LoginResources.login_button_privileges;
            WhiteFxRatesButtonLabel.Text = LoginResources.login_button_fxrates;
        }

        public async void HiddenMenu_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.IsProductionBuild)
                return;
            if (!PrinoMex.IsEnablePush)
                return;

            string debugToken = "DEBUG_TOKEN";

            var debugMenu = new string[] { debugToken };

            var mode = await DisplayActionSheet("Please select mode", "Cancel", destruction: null, buttons: debugMenu);
            if (mode == null)
                return;

            if (mode == debugToken)
            {
                try
                {
                    if (!string.IsNullOrEmpty(DeviceInfo.Current.DeviceToken))
                    {
                        DependencyService.Get<ICaptureService>().CopyTextToClipboard(DeviceInfo.Current.DeviceToken);
                    }
                }
                catch
                {
                }
                await DisplayAlert(debugToken,
                    DeviceInfo.Current.DeviceToken.GetValueOrDefault("null"),
                    StringResources.button_ok);
            }
        }

        public async void LanguageButton_Clicked(object sender, EventArgs e)
        {
            AnimateButtonTap(LanguageButton);
            var languages = new string[] { LoginResources.login_language_english, LoginResources.login_language_thai };
            var action = await DisplayActionSheet(LoginResources.login_language_select_language, LoginResources.login_language_cancel,
                 destruction: null, buttons: languages);

            if (action == languages[0])
            {
                PrinoMex.Current.Language = "en";
                UpdateUILanguage();
                Task.Run(LoadAds);
            }

            else if (action == languages[1])
            {
                PrinoMex.Current.Language = "th";
                UpdateUILanguage();
                Task.Run(LoadAds);
            }
        }

        public async void ContactButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginReturnUser ", "ClickContactUs", "Y");

            if (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is ContactUsPage))
            {
                PrinoMex.Current.ClearPrivilegeDetail();
               
                    var page1 =  new NavigationPage(new ContactUsPage());

                

                   await Navigation.PushModalAsync(page1);

            }
        }


        public async void LocationButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginReturnUser ", "ClickLocation", "Y");

            if (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is LocateUsPage))
            {
                var permission = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (permission != Xamarin.Essentials.PermissionStatus.Granted)
                {
                    var status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }

                PrinoMex.Current.ClearPrivilegeDetail();


                var page1 = new NavigationPage(new LocateUsPage());

                await Navigation.PushModalAsync(page1);
            }
        }

        public async void PrivilegesButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginReturnUser ", "ClickDalviroGift", "Y");

            // prevent crash when device acts too fast
            if (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is PrivilegePage))
            {
                PrinoMex.Current.ClearPrivilegeDetail();

                GetUriDetechLoginPrivilege();
                await Navigation.PushModalAsync(new PrivilegePage());
            }
        }

        public async void FxRatesButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginReturnUser ", "ClickExchangeRate", "Y");

            // prevent crash when device acts too fast
            if (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is ExchangeRatePage))
            {
                PrinoMex.Current.ClearPrivilegeDetail();

                var page1 = new NavigationPage(new ExchangeRatePage());

                await Navigation.PushModalAsync(page1);
            }
        }

        private async void Ads_Tapped(object sender, EventArgs eventArgs)
        {
            var view = sender as LoginAdsView;

            if (view != null)
            {
                var content = view.Content;
                PrinoMex.Current.PostEvent("AdsBannerReturnUser",
                    "ClickAdsBanner",
                    "adspos=" + view.Position.ToString() + "&bannerid=" + content.ContentName);

                PrinoMex.Current.FlagFlowNew = false;
                await ContentUtils.AdsClicked(this, content);
            }
        }

        private async void Ads_Tapped_New(object sender, EventArgs eventArgs)
        {
            var view = sender as LoginAdsViewNew;

            if (view != null)
            {
                var content = view.Content;
                PrinoMex.Current.PostEvent("AdsBannerReturnUser",
                    "ClickAdsBanner",
                    "adspos=" + view.Position.ToString() + "&bannerid=" + content.BannerName);


                List<BannerCampaignEntity> List = new List<BannerCampaignEntity>() { content };
                var BannerCampaignListObj = new BannerCampaignList(List);
                string buttonname = PrinoMex.Current.Language == "th" ? content.ButtonNameTH1 : content.ButtonNameEN1;
                if (PrinoMex.Current.isCircuitBreaker("50", this, false, "MENU"))
                {
                    await Services.CampaignBanner.CampaignLogHelper.AddLogBannerCampaignBannerCRM(13, 2, 3, "Click Button", buttonname, BannerCampaignListObj, SyrorelIdentity.Current.CustIdMd5);
                }
                    
                await ContentUtils.AdsClickedNew(this, 2, content);
                
            }
        }

        public async void LoginViaPINButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.SendAnalyticsEvent("syrorel_login_via_pin", "click", "Login via PIN");

                var page = new ConfirmOTPNewPage("", StringResources.OTPPage_header_page, "", new LoginPINPageCallback(this, cancelSource), Custom.SyrorelOTPBox.OTPFlow.LoginPIN);
                await Navigation.PushAsync(page);

            }
            catch (Exception ex)
            { 
            }
        }

        public async void LoginByTempPINButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // prevent crash when device acts too fast
                PrinoMex.Current.ClearPrivilegeDetail();

                if (LoginByTempPINButton.IsEnabled)
                {
                    LoginByTempPINButton.IsEnabled = false;
                    await LoginHelper.GoToTermLoginTempPin(this);

                    LoginByTempPINButton.IsEnabled = true;
                }
            }
            catch 
            {
                LoginByTempPINButton.IsEnabled = true;
            }
        }

        private async void HelpsButton_Clicked(object sender, EventArgs e)
        {
            if (HelpsButton.IsEnabled)
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                AnimateButtonTap(HelpsButton);

                try
                {
                    HelpsButton.IsEnabled = false;

                    await Navigation.PushModalAsync(new HelpsPage(false));
                }
                finally
                {
                    HelpsButton.IsEnabled = true;
                }
            }
        }



        private async Task LoadBreakerMenu()
        {
            PrinoMex.Current.TVCCircuitBreakers = null;
            PrinoMex.Current.DCardCircuitBreakers = null;
            PrinoMex.Current.BreakerMenuList = null;


            PrinoMex.Current.BreakerMenuList = await PrinoMex.Current.Connection.GetBreakerMenu();



            _isBreakerMenuLoaded = true;
        }

        private async Task GetAutoTurnOnlightAsync()
        {
            string result = await PrinoMex.Current.Connection.GetAutoApproveVer3ByKey("TURNONLIGHT");
            if (!string.IsNullOrEmpty(result) && result == "true")
                PrinoMex.Current.IsTurnOnLight = true;
            else
                PrinoMex.Current.IsTurnOnLight = false;
        }
    }
}
