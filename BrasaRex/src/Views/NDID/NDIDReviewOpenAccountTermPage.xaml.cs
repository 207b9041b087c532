/*
 * Shows a page of terms in a web view, with the navigation bar hidden and the hardware back button
 * consumed. Callers set TitlePage and Uri after construction. A Uri that begins with "~" is
 * resolved against the current connection's server URL and service path.
 */
using BrasaRex.SAL;
using BrasaRex.SAL.Services.Pages;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDReviewOpenAccountTermPage : ContentPage
    {
        public NDIDReviewOpenAccountTermPage()
        {
            InitializeComponent();


            NavigationPage.SetHasNavigationBar(this, false);
        }

        public String TitlePage
        {
            get { return TitleName.Text.ToString(); }
            // A null or empty title is ignored, so the label keeps its previous text.
            set { if (!String.IsNullOrEmpty(value)) { TitleName.Text = value; } }
        }
        public String Uri
        {
            set
            {
                if (value != null)
                {
                    // Only the leading tilde is dropped, so "~/terms" becomes ServerUrl +
                    // NDIDServicePath + "/terms".
                    if (value.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                        value = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + value.Substring(1);

                    webView.Uri = value;

                    webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it does not navigate away from
            // this page.
            return true;
        }
    }
}
