/*
 * Checks whether the user may register for a debenture and sends them on. The next button shows a
 * waiting sign around a connection call. It then either reports the error or, when the
 * circuit-breaker check passes, pushes a consent page or a terms page chosen by the result's ID.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Debenture;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckRegisterDebenturePage : ContentPage
    {
        public CheckRegisterDebenturePage()
        {
            InitializeComponent();
            // The system navigation bar is hidden, so the page's own back control, handled below,
            // pops it.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        private void NavigationBack_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            var result = await PrinoMex.Current.Connection.CheckRegisterDebentureCondition();
            // The sign is removed as soon as the call returns, before any alert is shown or page
            // is pushed.
            FullWaitingSign.RemoveWaitingSign(this);
            if (result.IsError())
            {
                // Error code M0580 gets its own alert; every other error goes to the shared error
                // dialog.
                if (result.ErrorCode == "M0580")
                {
                    var confirm = await CustomActionAlert.DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, result.ErrorMessage, BrasaRex.Resources.RegisterResources.OK);
                    // If the alert is dismissed without confirming, the user goes to the overview
                    // page; if confirmed, they stay on this page.
                    if (!confirm)
                    {
                        NavigationUtils.GoToOverviewPage();
                    }
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
            }
            else if (PrinoMex.Current.isCircuitBreaker("DOPA", this, true, "MENU"))
            {
                // Only a ResultID of "1" opens the consent page; any other value, including the
                // "0" default, opens the terms page.
                if (result.ResultID.GetValueOrDefault("0") == "1") //ไม่เคยยินยอมเปิดเผย
                {
                    DebentureConsentCallBack callback = new DebentureConsentCallBack();
                    // The consent page is given the result's ResultValue and a Close-mode
                    // navigation bar.
                    await NavigationUtils.PushPageWithoutTabBar(this, new DebentureConsentPage(SubTypeTermandConditions.DebenturePDPA, callback, true, result.ResultValue, null, null, DebentureConsentPage.NavigationBarMode.Close, false, false));
                    return;
                }
                else
                {
                    DebentureTermCallBack callback = new DebentureTermCallBack();
                    var title = BrasaRex.Resources.DebentureResources.title_term_condition_debenture;
                    await NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.TermandConditions.TermandConditionsPage(SubTypeTermandConditions.Debenture, callback, false, title, null, BrasaRex.Views.TermandConditions.TermandConditionsPage.NavigationBarMode.Close, true, false));
                    return;
                }
            }
        }
    }
}
