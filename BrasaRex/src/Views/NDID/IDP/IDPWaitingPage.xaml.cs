/*
 * After a three-second pause, a background task asks the connection to cancel the NDID request,
 * then the main thread replaces this page with a failure or cancel-success page. A static flag is
 * shared by all instances of the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPWaitingPage : ContentPage
    {
        /// <summary>
        /// Set true once the delay ends and reset after navigation, so a page built in that window
        /// starts no second request.
        /// </summary>
        private static bool isLoaded = false;
        public IDPWaitingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            if (!isLoaded)
            {
                this.ConfirmCancelNDID();
            }
        }

        private void ConfirmCancelNDID()
        {
            // The task is discarded, so the constructor never observes its exceptions.
            _ = Task.Run(async () =>
            {
                await Task.Delay(3000);
                isLoaded = true;

                var result = await PrinoMex.Current.Connection.UpdateCancelNDIDV5();

                // Page navigation must run on the UI thread, not the thread-pool thread this task
                // runs on.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPCancelSuccessPage(result.ResultValue), 1);
                    }
                    isLoaded = false;
                });
            });
        }
    }
}
