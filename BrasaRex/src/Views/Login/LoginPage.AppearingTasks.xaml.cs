/*
 * Handles login-page events and startup work: it passes tracking-permission results on, logs
 * campaign banners in the background on iOS, flags an announcement to be shown after the jailbreak
 * check, moves ads on Android size changes, builds the new-device terms page and loads
 * light-sensor settings once. ShowJailBreakAndAnnouncement shows the announcement only if
 * OnAnnouncementRequested has set isShowAnnoucement before it runs. The background announcement
 * task and its display call both get cancelSource's token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrasaRex.Actions;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Resources.Localize;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Helps;
using BrasaRex.Views.Login.Loading;
using BrasaRex.Views.MainPopup;
using BrasaRex.Views.Menu;
using BrasaRex.Views.Modals;
using BrasaRex.Views.Registration.Edits;
using BrasaRex.Views.Requests;
using BrasaRex.Views.ResetPassword.Privacies;
using BrasaRex.Views.Security_Communications.SecurityNotifications;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Services.FireBase;
using Xamarin.Essentials;
using ZXing;
using BrasaRex.Business;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.Views.Register;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Menu.Features.QrCodeLogin;
using BrasaRex.Business.QrCodeLogin;
using BrasaRex.OldPages;

namespace BrasaRex.Views.Login
{
	public partial class LoginPage : ContentPage
	{
        private void OnTrackingPermissionChecked(PermissionStatus status)
        {
            AppTrackingTranparencyImplementation(status);
        }
        private void OnCampaignBannerRequested(object sender)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // The task is not awaited, so the handler returns at once and any exception from
                // AddLogCampaignBanner is not seen here.
                Task.Run(async () =>
                {
                    await AddLogCampaignBanner();
                }).ConfigureAwait(false);
            }
        }
        private void OnAnnouncementRequested(object page)
        {
            isShowAnnoucement = true;
        }
        private async Task ShowJailBreakAndAnnouncement()
        {
            await DisplayJailBreak(cancelSource.Token, null, null, BrasaRex.SAL.DeviceInfo.Current.IsDeviceRooted, false, true);

            // The announcement check comes only after the jailbreak dialog call has completed, so
            // the two never start together.
            if (isShowAnnoucement)
            {
                // The task is discarded, so this method finishes without waiting for the
                // announcement to be shown.
                _ = Task.Run(async () =>
                {
                    await DisplayAnnouncement(cancelSource.Token);
                }, cancelSource.Token).ConfigureAwait(false);
            }
        }
        private async Task DetectLoginPrivilege()
        {
            await GetUriDetechLoginPrivilege();
        }
        private async Task LogDeviceNotLogin()
        {
            await AddDeviceNotLogin();
        }
        private async Task LogCampaignBanner()
        {
            await AddLogCampaignBanner();
        }
        private void OnAdsViewSizeChanged(object sender, EventArgs e)
        {
            // Only Android moves the ads when the size changes, using the page's current height.
            if (Device.RuntimePlatform == "Android")
            {
                UpdateAdsPosition(this.Height);
            }
        }
        internal static Page CreateNewDeviceTermsPage()
        {
            // This static callback is replaced on every call, so the most recently created terms
            // page decides which callback LoginHelper holds.
            LoginHelper.CurrentNewDeviceLoginCallback = new NewDeviceLoginCallback("NewDevice");
            var regisTermCallBack = new RegisterTermCallBack(RegisterProduct.NewDevice);
            return new TermandConditionsPage(SubTypeTermandConditions.PromoteTemp, regisTermCallBack, RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close);
        }
        private static async Task LoadLightSensorConfig()
        {
            // Any failure, including cancellation, is swallowed and leaves the stored settings
            // unchanged.
            try
            {
                // Zero means "not loaded yet": once a non-zero lux level is stored, later calls
                // skip the config request.
                if (PrinoMex.LightSensorValue == 0f)
                {
                    var configList = await PrinoMex.Current.Connection.ListConfigByConfigName("UNIVQR").ConfigureAwait(false);
                    if (configList != null)
                    {
                        if (configList.Configs?.Count > 0)
                        {
                            // TryParse leaves 0 when the entry is missing or not a number, so only
                            // a value of "1" turns auto light on; "2" or a missing entry gives
                            // false.
                            int.TryParse(configList?.Configs.Find(c => string.Equals(c.ConfigName, "Auto_TurnLight", StringComparison.OrdinalIgnoreCase))?.ConfigValue, out int autoTurnLight);
                            // A missing or unparsable Level_Lux stores 0, so the next call fetches
                            // the config again.
                            float.TryParse(configList?.Configs?.Find(c => string.Equals(c.ConfigName, "Level_Lux", StringComparison.OrdinalIgnoreCase))?.ConfigValue, out float levelLux);
                            PrinoMex.AutoTurnOn = autoTurnLight == 1;
                            PrinoMex.LightSensorValue = levelLux;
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
    }
}
