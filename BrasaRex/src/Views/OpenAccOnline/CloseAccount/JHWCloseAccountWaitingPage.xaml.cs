/*
 * Runs the close-account eligibility check for the given account as soon as the page appears, then
 * leaves this waiting page. Success opens the how-to page with the service result, a flagged
 * failure opens the unsuccess page, and anything else shows an error dialog and pops back.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWCloseAccountWaitingPage : ContentPage
    {
        AccountEntity closeAccount = new AccountEntity();
        public JHWCloseAccountWaitingPage(AccountEntity account)
        {
            closeAccount = account;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The callback is marshalled back to the main thread because every branch touches
            // navigation and UI.
            Task.Run(async () =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var service = await PrinoMex.Current.Connection.CheckForCloseAccount(closeAccount.AccNo);
                    // A null result fails both tests and falls through to the error branch.
                    if (service != null && !service.IsError())
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // Pushing before removing this page means Back on the how-to page skips
                        // the waiting screen.
                        await Navigation.PushAsync(new JHWCloseAccountHowtoPage(closeAccount, service));
                        Navigation.RemovePage(this);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else if (service != null && service.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(service.ErrorMessage, service.ErrorCode), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, service);
                        Navigation.PopAsync();
                    }
                });
            });
        }

        private void Back_Clicked(object sender, EventArgs eventArgs)
        {
            // The last entry of NavigationStack is the page currently on top.
            var lastPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (lastPage is JHWCloseAccountWaitingPage)
                Navigation.PopAsync();
        }
    }
}
