/*
 * Handles three taps on a profile-confirmation error page: returning to the lending overview,
 * opening a branch-locations web page, and dialing a phone number. Each handler wraps its action
 * in try/catch, logs any exception and shows an error dialog, so a failure is reported on this
 * page and does not escape the async void handler.
 */
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.dialogs;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfConfirmProfileErrorPage : ContentPage
    {
        private async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                DigitalLendingPage.GoToOverviewPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }



        private async void BranchName_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // Hands the URL to the platform, which opens it outside the app.
                Device.OpenUri(new Uri("https://www.bank.example/bank/th/Bank-Locations-and-Branches/BranchLocations.html"));
            }
            catch(Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void LocalPhoneCallTappedAsync(object sender, EventArgs args)
        {
            try
            {
                // Hyphens are stripped before dialing, so "02-123-4567" becomes "021234567".
                string s = CallNumber.Replace("-", "");
                // Resolves the platform's IPhoneCall implementation; if none is registered, the
                // resulting exception is caught below.
                DependencyService.Get<IPhoneCall>().MakeCall(s);
            }
            catch(Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
