/*
 * A page with its own navigation bar that goes back, and a next button that fetches prefill data.
 * On success it resets the shared FSS model, stores the fetched authorization and currency lists
 * in it, and pushes the information page with the same result. On a null or error result it shows
 * an error dialog and stays on this page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Custom;
using BrasaRex.DTO.Statement.FSS;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.Model;

namespace BrasaRex.Views.Statement.FSS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FSSProductDetailPage : ContentPage
    {
        public FSSProductDetailPage()
        {
            InitializeComponent();
            // Hides the standard bar; the page's custom navigation bar handles going back instead.
            NavigationPage.SetHasNavigationBar(this, false);

        }

        async void CustomNavigationBar_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        async void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            FSSPreFillEntity result = await PrinoMex.Current.Connection.FSSGetPreFill();
            if (result == null || result.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }
            else
            {
                // The reset comes before the two assignments, so it cannot clear the lists just
                // stored.
                FSSModel.ResetModel();
                FSSModel.Current.OfficialAuthList = result.OfficialAuthList;
                FSSModel.Current.CurrencyList = result.CurrencyList;
                await NavigationUtils.PushPageWithoutTabBar(this, new FSSInformationPage(result));
            }
            // Reached after either branch, so the waiting sign is removed after the error dialog
            // or after the push.
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
