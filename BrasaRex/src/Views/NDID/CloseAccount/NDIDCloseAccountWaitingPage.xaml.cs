/*
 * Waiting screen for closing an account. It puts the account into NDIDCloseAccountUtils' shared
 * state and runs the close-account check when it appears. On success it opens the how-to page;
 * otherwise it shows the unsuccess page or an error dialog. The result stays in
 * NDIDCloseAccountUtils.CloseAccountResult for later steps to reuse, and a flag stops the check
 * from running again once it has passed.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.CloseAccount
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NDIDCloseAccountWaitingPage : ContentPage
    {
        /// <summary>
        /// Set once a check succeeds; OnAppearing fires again when the how-to page is popped, and
        /// this flag keeps that from re-running the check and pushing another how-to page.
        /// </summary>
        private bool checkPassed;

        public NDIDCloseAccountWaitingPage(AccountEntity account)
        {
            // Must be set before OnAppearing, which reads closeAccount.AccNo.
            NDIDCloseAccountUtils.closeAccount = account;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (checkPassed)
            {
                return;
            }
            Task.Run(async () =>
            {
                // Task.Run only leaves the UI thread to post straight back to it, so the whole
                // check runs on the main thread with its server call awaited.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // This fetches the check result each time the page appears until a check has
                    // passed, and caches it, so GoToNextPage can skip a second server call.
                    NDIDCloseAccountUtils.CloseAccountResult = await PrinoMex.Current.Connection.CheckForCloseAccount(NDIDCloseAccountUtils.closeAccount.AccNo);
                    if (NDIDCloseAccountUtils.CloseAccountResult != null && !NDIDCloseAccountUtils.CloseAccountResult.IsError())
                    {
                        checkPassed = true;
                        FullWaitingSign.ShowWaitingSign(this);
                        await this.Navigation.PushAsync(new NDIDCloseAccountHowtoPage());
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        // A null result also reaches this branch; the error dialog then shows its
                        // unexpected-error message.
                        if (NDIDCloseAccountUtils.CloseAccountResult?.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDCloseAccountUnsuccessPage(NDIDCloseAccountUtils.CloseAccountResult.ErrorMessage, NDIDCloseAccountUtils.CloseAccountResult.ErrorCode), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, NDIDCloseAccountUtils.CloseAccountResult);
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            });
        }

        void Back_Clicked(System.Object sender, System.EventArgs eventArgs)
        {
            // Pops only when a page of this type is on top, so a tap that arrives after another
            // page has been pushed does not pop that page.
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is NDIDCloseAccountWaitingPage)
            {
                this.Navigation.PopAsync();
            }
        }
    }
}
