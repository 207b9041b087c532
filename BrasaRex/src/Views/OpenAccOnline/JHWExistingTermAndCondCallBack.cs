/*
 * Handles the three buttons of a terms-and-conditions page shown to an existing customer. Agree
 * acts only for the ConsentLoginByPin subtype: it records on the server that the customer accepted
 * the page's terms version for login, then on the UI thread replaces the navigation history with
 * the app's main page. Disagree and Close both push the returning-login page, but only when the
 * app's main page is a NavigationPage. The subtype is fixed at construction, and the parameterless
 * constructor leaves it unset.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Cif;
using BrasaRex.Views.Login;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.TPinCode;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline
{
    public class JHWExistingTermAndCondCallBack : TermandConditionsPageCallBack
    {
        private SubTypeTermandConditions _subtype { get; set; }
        public JHWExistingTermAndCondCallBack()
        {
        }

        public JHWExistingTermAndCondCallBack(SubTypeTermandConditions subtype)
        {
            _subtype = subtype;
        }

        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            base.AgreeButtonClick(page);
            var MainPage = Application.Current.MainPage;
            if (_subtype == SubTypeTermandConditions.ConsentLoginByPin) 
            {
                try
                {
                    // Navigation happens only after this server call completes; if it throws, the
                    // exception is caught and the customer stays on the terms page.
                    await PrinoMex.Current.Connection.AcceptTempAndCond(PrinoMex.Current.Connection.CustomerID,
                    page.TCVersion, ActivityType.Login);
                    // After the await, work may not be on the UI thread, so page changes are
                    // marshalled back to it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var mainPage = NavigationUtils.CreateMainPage();
                        page.Navigation.PushAsync(mainPage);
                        page.Navigation.RemovePage(page);
                        Page currentPage = Application.Current.MainPage;

                        // With the terms page removed, the two oldest pages in the root navigation
                        // stack are dropped, so Back from the main page cannot reach them.
                        Page page1 = currentPage.Navigation.NavigationStack[0];
                        Page page2 = currentPage.Navigation.NavigationStack[1];

                        if (page1 != null)
                        {
                            currentPage.Navigation.RemovePage(page1);
                        }

                        if (page2 != null)
                        {
                            currentPage.Navigation.RemovePage(page2);
                        }
                    });

                }
                catch (Exception ex)
                {

                } 
            }
        }

        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            base.DisagreeButtonClick(page);

            if (Application.Current.MainPage is NavigationPage navigationPage)
                await navigationPage.Navigation.PushAsync(new LoginReturningPage());
        }

        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            base.CloseButtonClick(page);

            if (Application.Current.MainPage is NavigationPage navigationPage)
                await navigationPage.Navigation.PushAsync(new LoginReturningPage());
        }
    }
}
