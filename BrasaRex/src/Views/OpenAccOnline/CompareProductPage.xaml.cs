/*
 * Shows a PDF from the server in the page's WebContent view. The page builds the PDF address once
 * from the current connection's server URL, service path and a resource name. On iOS a full-screen
 * waiting sign covers the page until the web view reports that it has navigated. The back button
 * pops this page.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompareProductPage : ContentPage
    {
        /// <summary>
        /// Field initializers run when the page is constructed, so this instance keeps the address
        /// it built then.
        /// </summary>
        String url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.CompareProductPDFResource;
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public CompareProductPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            WebContent.PdfUrl = url.Trim();

            if (Device.RuntimePlatform == Device.iOS)
            {
                FullWaitingSign.ShowWaitingSign(this);
                System.Threading.Tasks.Task.Delay(300);
                // The waiting sign is removed only when this Navigated event fires.
                WebContent.Navigated += (s, e) =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                };
            }
        }

        async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await this.Navigation.PopAsync();
        }
    }
}
