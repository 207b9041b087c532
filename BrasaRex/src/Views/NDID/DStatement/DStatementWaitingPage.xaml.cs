/*
 * Confirms the statement for the current reference ID as soon as the page is built, then replaces
 * this page with the result page, or shows an error dialog when the error is not flagged for an
 * unsuccess page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using BrasaRex.DTO;
using BrasaRex.Services;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementWaitingPage : ContentPage
    {
        private bool isLoading;
        public DStatementWaitingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            GenerateData();
            BindingContext = this;
        }

        private void GenerateData()
        {
            // The guard covers only the synchronous part below.
            if (!isLoading)
            {
                isLoading = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    ResultEntity orgResult = await SAL.PrinoMex.Current.Connection.ConfirmDStatement(SAL.PrinoMex.Current.ReferenceID);
                    // Success and a flagged error both end on DStatementResultPage built from the
                    // result.
                    if(orgResult.IsError())
                    {
                        if (orgResult.IsUnsuccessPage == true)
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(orgResult), 1);
                        else
                            await ErrorUtils.ShowErrorDialog(this, orgResult);
                    }
                    else
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(orgResult), 1);
                });
                // The flag is cleared right after the lambda is queued, so it is false again
                // before ConfirmDStatement returns.
                isLoading = false;
            }
        }
    }
}
