/*
 * Event handlers and helpers for the login page's buttons. Most button handlers clear the
 * privilege detail on PrinoMex.Current, post an analytics event, and then push a page, skipping
 * the push when that page is already on top of the navigation or modal stack. Several handlers
 * turn a control's IsEnabled off while a push is awaited and turn it back on afterwards, so a
 * double tap cannot push the same page twice. UpdateUILanguage is called after the language
 * changes, and LoadLoginBackgroundImage and LoadBreakerMenu fetch remote data into shared state on
 * PrinoMex.Current.
 */
using BrasaRex.Services;
using BrasaRex.Services.Caching;
using BrasaRex.ViewModels.UserProfile.RequestTemp;
using BrasaRex.Views.Maintenance;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.Notification;
using BrasaRex.SAL;
using BrasaRex.Views.Register;
using BrasaRex.Views.Exchange;
using BrasaRex.Views.Locate;
using BrasaRex.Views.Contact;
using BrasaRex.ViewModels.UserProfile.Helps;
using BrasaRex.Views.Common;
using BrasaRex.DTO;
using BrasaRex.Views.UserProfile.Helps;
using BrasaRex.Views.UserProfile.RequestTemp;
using BrasaRex.Models;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Services.CampaignBanner;
using BrasaRex.ViewModels.Login;
using DeviceInfo = BrasaRex.SAL.DeviceInfo;

namespace BrasaRex.Views.Login
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Re-reads every visible label from LoginResources; LanguageButton_Clicked calls it right
        /// after changing PrinoMex.Current.Language.
        /// </summary>
        private void UpdateUILanguage()
        {        
            UpdateLanguageButton();
            WelcomeLabel1.Text = LoginResources.login_label_welcome1;
            WelcomeLabel2.Text = LoginResources.login_label_welcome2;

            WhiteContactButtonLabel.Text        = LoginResources.login_button_contact;
            WhiteLocationButtonLabel.Text       = LoginResources.login_button_location;
            WhitePrivilegesButtonLabel.Text     = LoginResources.login_button_privileges;
            WhiteFxRatesButtonLabel.Text        = LoginResources.login_button_fxrates;

            NewRegisterButtonLabel.Text         = LoginResources.login_newbutton_register;
            OrLabel.Text                        = LoginResources.login_newbutton_or;
            NewSignInButtonLabel.Text           = LoginResources.login_newbutton_signin;
            RequestAndLoginTempPasswordLabelButton.Text = LoginResources.lbl_login_button_request_and_login_temp_password;
        }

        public async void HiddenMenu_Clicked(object sender, EventArgs e)
        {
            // This entry is mixed into the mode list, so the sheet shows it among the modes, but
            // choosing it displays the device token instead of switching mode.
            string debugToken = "DEBUG_TOKEN";
            if (PrinoMex.IsProductionBuild) return;
            string[] modeArray = { "prod", "dev", "devsit", "dev1", "dev2",
                "dev3", "dev4", "devkma1", "devkma2", "fixprodmicro", "MicroDevProd", "MicroDev1", "MicroDev2", "MicroDev3", "MicroDev4", "MicroDev5", "MicroSITSI", "MicroSIT1", "MicroSIT2", "MicroSIT3", "MicroSIT4", "MicroSIT5",
                "MicroSIT6", "MicroSIT7", "MicroSIT8", "MicroSIT10", "MicroSIT11", "MicroSIT16", "MicroSIT15", "MicroSIT17", "SIT17", "MicroSIT18", "MicroSIT19", "MicroSIT20", "MicroSIT21", "MicroSIT24",
                "MicroSIT25", "Wealth1s", "MicroUATSI", "MicroUAT1", "MicroUAT2", "MicroUAT3", "MicroUAT4", "MicroUAT5", "MicroUAT6", "MicroUAT7", "MicroUAT8", "MicroUAT23", "MicroSIT23", "Wealth1", "MicroUAT10", "MicroUATAA", "MicroSITAA",
                "MicroUAT11", "MicroUAT15", "MicroUAT16", "MicroUAT17", "MicroUAT18", "MicroUAT19", "MicroUAT20", "MicroUAT22","MicroUAT21", "MicroUAT24", "MicroUAT25", "UAT17",
                "Scarlet", "Groot", "sim", "devtvc", "sit1", "uat1", "MicroSIT14", "MicroUAT14", "Wealth2", "NewTech", "CaptainMarvel", "POCFED", "Mainregular", "Mainregular2", "Mainregular3", "POCFED", "MicroSIT12", "MicroUAT12", "MicroUAT9", "MicroSIT9" , "Thanos", "MK01", debugToken };
            // Sorts in place with the default string comparer, so the sheet lists the modes in
            // alphabetical order rather than in the order written above.
            Array.Sort(modeArray);
            string mode = await DisplayActionSheet("Please select mode", "Cancel", null, modeArray);

            // A null result from the sheet leaves the mode unchanged.
            if (mode != null)
            {
                if (mode == debugToken)
                {
                    // Clipboard failures are swallowed so that the alert below is still shown.
                    try
                    {
                        if (!string.IsNullOrEmpty(DeviceInfo.Current.DeviceToken))
                        {
                            DependencyService.Get<ICaptureService>().CopyTextToClipboard(DeviceInfo.Current.DeviceToken);
                        }
                    }
                    catch { }
                    // The string "null" is passed as the fallback for when no token is set.
                    await DisplayAlert(debugToken, DeviceInfo.Current.DeviceToken.GetValueOrDefault("null"), StringResources.button_ok);
                }
                else
                {
                    // The privilege detail is cleared before the mode switch.
                    PrinoMex.Current.ClearPrivilegeDetail();
                    PrinoMex.Current.Mode = mode;
                }                
            } 
        }

        public async void LanguageButton_Clicked(object sender, EventArgs e)
        {
            string[] languages = { LoginResources.login_language_english, LoginResources.login_language_thai };

            string lang = await DisplayActionSheet(LoginResources.login_language_select_language, LoginResources.login_language_cancel, null, languages);       
            // The choice is matched by its localized text, so cancelling or dismissing the sheet
            // matches neither branch and changes nothing.
            if (lang == languages[0])
            {
                PrinoMex.Current.Language = "en";
                UpdateUILanguage();
                // Ads reload on a thread-pool task that is not awaited, so the labels update at
                // once and the banners follow later.
                _ = Task.Run(LoadAds);
            }
            else if (lang == languages[1])
            {
                PrinoMex.Current.Language = "th";
                UpdateUILanguage();
                _ = Task.Run(LoadAds);
            }
        }

        public async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                // The frame's IsEnabled flag guards against re-entry: a second tap while the push
                // is being awaited finds it false and does nothing.
                if (NewRegisterButtonFrame.IsEnabled)
                {
                    NewRegisterButtonFrame.IsEnabled = false;
                    Page registerTermPage = new TermandConditionsPage(SubTypeTermandConditions.Register, new RegisterTermCallBack(), RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close);
                    await Navigation.PushAsync(registerTermPage);
                    NewRegisterButtonFrame.IsEnabled = true;
                }              
            }
            catch (Exception)
            {
                // Re-enables the frame if the page construction or the push throws, so the button
                // is not left dead.
                NewRegisterButtonFrame.IsEnabled = true;
            }
        }

        public async void ContactButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginNewUser ", "ClickContactUs", "Y");
            // Posts the event on every tap, but pushes only when the modal stack is empty or its
            // top page is not already a ContactUsPage. For example, tapping twice while the
            // contact page is still on top logs two events and opens one page.
            if (Navigation.ModalStack.Count == 0 ||
            !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is ContactUsPage))
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                var contactNavPage = new NavigationPage(new ContactUsPage());
                await Navigation.PushModalAsync(contactNavPage);
            }
        }

        public async void LocationButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginNewUser  ", "ClickLocation", "Y");
            if (Navigation.ModalStack.Count == 0 ||
                 !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is LocateUsPage))
            {
                
                // The permission is requested only when it is not yet granted, and the page is
                // pushed whatever the user answers.
                PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }
                    
                PrinoMex.Current.ClearPrivilegeDetail();
                var locationNavPage = new NavigationPage(new LocateUsPage());
                
                await Navigation.PushModalAsync(locationNavPage);
            }
        }

        public async void PrivilegesButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginNewUser  ", "ClickDalviroGift", "Y");
            if (Navigation.ModalStack.Count == 0 ||
                 !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is PrivilegePage))
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                // Called before the page is built and pushed.
                GetUriDetechLoginPrivilege();
                // Unlike the contact, location and rates pages, this page is pushed without a
                // NavigationPage wrapper.
                await Navigation.PushModalAsync(new PrivilegePage());
            }
        }

        public async void FxRatesButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("NotLoginNewUser  ", "ClickExchangeRate", "Y");
            if (Navigation.ModalStack.Count == 0 ||
                 !(Navigation.ModalStack[Navigation.ModalStack.Count - 1] is ExchangeRatePage))
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                var fxRatesNavPage = new NavigationPage(new ExchangeRatePage());
                await Navigation.PushModalAsync(fxRatesNavPage);
            }
        }



        private async void Ads_Tapped(object sender, EventArgs eventArgs)
        {
            // Taps from any other sender type are ignored.
            if (sender is LoginAdsView view)
            {
                var content = view.Content;
                // The event detail has the form "adspos=<position>&bannerid=<content name>".
                PrinoMex.Current.PostEvent("AdsBannerNewUser", "ClickAdsBanner", "adspos=" + view.Position + "&bannerid=" + content.ContentName);
                // These two flags are set before the click is handed to ContentUtils.AdsClicked.
                PrinoMex.Current.FlagFlowNew = true;
                PrinoMex.Current.JHWFlow = 1;
                await ContentUtils.AdsClicked(this, content);
            }
        }

        private async void Ads_Tapped_New(object sender, EventArgs eventArgs)
        {
            if (sender is LoginAdsViewNew view)
            {
                var content = view.Content;
                PrinoMex.Current.PostEvent("AdsBannerNewUser", "ClickAdsBanner", "adspos=" + view.Position + "&bannerid=" + content.BannerName);
                // Wraps the single tapped banner in a one-item campaign list for the log call.
                var campaignName = new BannerCampaignList(new List<BannerCampaignEntity>() { content });
                // The Thai button name is used only when the language is exactly "th"; any other
                // value falls back to English.
                var button = PrinoMex.Current.Language == "th" ? content.ButtonNameTH1 : content.ButtonNameEN1;
                // The campaign log is written only when isCircuitBreaker("50", this) returns true,
                // and the click is handled either way.
                if (PrinoMex.Current.isCircuitBreaker("50", this))
                {
                    await CampaignLogHelper.AddLogBannerCampaignBannerCRM(13, 1, 3, "Click Button", button, campaignName, SyrorelIdentity.Current.CustIdMd5);
                }
                await ContentUtils.AdsClickedNew(this, 1, content);
            }
        }

        public async void SignIn_Clicked(object sender, EventArgs eventArgs)
        {
            // A factory rather than an instance, so that the Wi-Fi alert page can build the login
            // page later, and only if it is needed.
            Page CreateLoginCustIdPage() => new LoginCustIdPage(new LoginByCustIdViewModel(), pagedirection.loginpage);

            // Disabled for the whole attempt; the finally block turns it back on on every path,
            // including the early returns.
            LoginFrame.IsEnabled = false;
            try
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                // In "sim" mode, login runs directly with fixed parameters and returns without
                // showing the customer ID page.
                if (PrinoMex.Current.Mode == "sim")
                {
                    LoginParam loginParam = new LoginParam
                    {
                        CurrentPage = this,
                        CustIdMd5 = "", // login use only
                        Password = "123456",
                        LoginBy = LoginBy.Button,
                        LoginType = LoginType.PIN,
                        LoginForm = "Returning-PIN",
                        UseWaitingSign = false,
                        IsRemovePageAfterLogin = true
                    };
                    await LoginLogoutUtils.LogIn(loginParam);
                    return;
                }

                // The Wi-Fi check runs in production builds or when IsCheckWifiOnLogin is set.
                // When Wi-Fi is on, the alert page is pushed with the factory instead of the login
                // page.
                if (true == PrinoMex.IsCheckWifiOnLogin || PrinoMex.IsProductionBuild)
                {
                    if (ConnectivityUtils.IsWifiEnabled())
                    {
                        await Navigation.PushAsync(new TurnOffWifiAlertPage(StringResources.turn_off_wifi_desc_new_device, CreateLoginCustIdPage, true));
                        return;
                    }
                }

                await Navigation.PushAsync(CreateLoginCustIdPage());
            }
            catch(Exception)
            {
            }
            finally
            {
                LoginFrame.IsEnabled = true;
            }
        }

        public async void RequestAndLoginTempPasswordLabelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.ClearPrivilegeDetail();
                // Returns early if the temp-password page is already on top. An empty navigation
                // stack would make this index throw, which the catch below absorbs.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is RequestAndLoginTempPasswordPage)
                {
                    return;
                }

                RequestAndLoginTempPasswordLabelButton.IsEnabled = false;
                // Builds the page through NavigationUtils.InitializePage, which is given both the
                // page type and the view-model type.
                await Navigation.PushAsync(NavigationUtils.InitializePage<RequestAndLoginTempPasswordPage, RequestAndLoginTempPasswordViewModel>());
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Runs after the early returns too, so the button is always re-enabled.
                RequestAndLoginTempPasswordLabelButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Static, so it can be called without a page instance. It does nothing when the result
        /// reports an error.
        /// </summary>
        public static async Task LoadLoginBackgroundImage()
        {
            var result = await PrinoMex.Current.Connection.GetBackgroundLogin();
            var background = result;
            if (false == background.IsError())
            {
                // The shared URL is stored and the message is sent on the main thread. Subscribers
                // must listen with an Application sender and the "update-login-background-image"
                // message to receive the result.
                Device.BeginInvokeOnMainThread(() =>
                {
                    PrinoMex.Current.LoginBackgroundImageUrl = background.ImagePath;
                    MessagingCenter.Send((object)Application.Current, "update-login-background-image", background);
                });
            }
        }

        private async void HelpsButton_Clicked(object sender, EventArgs e)
        {
            // IsEnabled acts as a re-entry guard; the finally block restores it even if the push
            // throws.
            if (HelpsButton.IsEnabled)
            {
                PrinoMex.Current.ClearPrivilegeDetail();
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

        async Task LoadBreakerMenu()
        {
            // All three breaker caches are cleared first, so code that reads them while
            // GetBreakerMenu is awaited sees null rather than stale values.
            PrinoMex.Current.TVCCircuitBreakers = null;
            PrinoMex.Current.DCardCircuitBreakers = null;
            PrinoMex.Current.BreakerMenuList = null;
            PrinoMex.Current.BreakerMenuList = await PrinoMex.Current.Connection.GetBreakerMenu();
            // Set only after the fetch completes; if GetBreakerMenu throws, the flag keeps its
            // previous value.
            _isBreakerMenuLoaded = true;
        }
    }    
}
