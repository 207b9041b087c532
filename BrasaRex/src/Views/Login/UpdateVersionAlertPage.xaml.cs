/*
 * Shows a full-screen update prompt whose text depends on the platform and whose buttons depend on
 * the config result. When Result is true only the forcing button is visible; otherwise, including
 * when the config is null, the reminder button is shown instead. The update button calls
 * NavigationUtils.GoToSyrorelAppStore and closes this modal page only when the update is not
 * forced. The remind button postpones the next reminder, and the hardware back button is
 * swallowed.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.News;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateVersionAlertPage : ContentPage
    {
        /// <summary>
        /// A null value is treated the same as a Result of false: the update is optional.
        /// </summary>
        ResultEntity ConfigData;
        VersionEntity VersionData;
        public UpdateVersionAlertPage(ResultEntity _configData, VersionEntity _versionData)
        {
            ConfigData = _configData;
            VersionData = _versionData;
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            // Only an exact "Android" match picks the Android text; every other platform gets the
            // iOS text.
            if (Device.RuntimePlatform == "Android")
            {
                lblDetailLine1.Text = BrasaRex.Resources.StringResources.update_application_android_1;
                lblDetailLine2.Text = BrasaRex.Resources.StringResources.update_application_android_2;
                lblDetailLine3.Text = BrasaRex.Resources.StringResources.update_application_android_3;
            }
            else
            {
                lblDetailLine1.Text = BrasaRex.Resources.StringResources.update_application_ios_1;
                lblDetailLine2.Text = BrasaRex.Resources.StringResources.update_application_ios_2;
                lblDetailLine3.Text = BrasaRex.Resources.StringResources.update_application_ios_3;
            }

            // A null config stores null here, not false.
            PrinoMex.Current.IsForceShowUpdateApp = _configData?.Result;

            if (ConfigData != null)
            {
                if (ConfigData.Result)
                {
                    ButtonForce.IsVisible = true;
                    ButtonWithRemind.IsVisible = false;

                }
                else
                {
                    ButtonForce.IsVisible = false;
                    ButtonWithRemind.IsVisible = true;
                }
            }
            else
            {
                ButtonForce.IsVisible = false;
                ButtonWithRemind.IsVisible = true;
            }
        }
        private async void UpdateButton_Clicked(object sender, EventArgs e)
        {
            // This is called before the pop check, so in forced mode the page stays open after the
            // call.
            NavigationUtils.GoToSyrorelAppStore();
            if (ConfigData != null)
            {
                if (!ConfigData.Result)
                {
                    await Navigation.PopModalAsync();
                }
            }
            else
            {
                await Navigation.PopModalAsync();
            }

        }

        private async void RemindButton_Clicked(object sender, EventArgs e)
        {
            // Date drops the time of day. Pressing at 18:30 on a Monday stores midnight of
            // Saturday.
            PrinoMex.Current.NextRemindUpdate = DateTime.Now.AddDays(5).Date;
            await Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so back never closes this page.
            return true;
        }
    }
}
