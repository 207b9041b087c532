/*
 * Shows a help page in a URL-driven control, for either the login flow or the signed-in flow. On
 * appearing, the URL is built on a worker thread from the connection settings, the current
 * language and the login flag. Every UI change is posted back to the main thread. The close button
 * pops the modal stack, so the page is meant to be shown modally.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.Helps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpsPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and sent to the server as the login query parameter.
        /// </summary>
        bool __IsPageLogin = false;
        public HelpsPage(bool isPageLogin)
        {
            __IsPageLogin = isPageLogin;

            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs off the UI thread, which is why OnLoadTerms posts its waiting sign and Uri
            // changes through Device.BeginInvokeOnMainThread.
            Task.Run(() => 
            {
                OnLoadTerms();
            });
        }

        private void OnLoadTerms()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                });

                string termUrl = "";

                string parameters = string.Empty;

                if (!string.IsNullOrEmpty(parameters))
                {
                    parameters += "&";
                }

                parameters += "lang=" + (PrinoMex.Current.Language).GetValueOrDefault("EN").ToUpper(); 

                if (!string.IsNullOrEmpty(parameters))
                {
                    parameters += "&";
                }

                // bool.ToString yields "True" or "False", so a page opened from login sends
                // "login=True".
                parameters += "login=" + __IsPageLogin.ToString();

                termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceHelp;
                // Example: with the flag false the URL ends in "?lang=" plus the uppercased
                // language, then "&login=False", appended to server URL, service path and help
                // resource.
                if (!string.IsNullOrEmpty(parameters)) termUrl += "?" + parameters;

                Device.BeginInvokeOnMainThread(() =>
                {
                    ctlUrlPrivilege.Uri = termUrl;
                });
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // The finally block runs even after the catch returns, so the waiting sign is
                // removed on failure too.
                Device.BeginInvokeOnMainThread(() =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }
    }
}
