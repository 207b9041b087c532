/*
 * Shows an error page from a ResultEntity: the constructor fills the title, message and button
 * text it binds to, and Done returns to the overview page behind a waiting overlay.
 */
using System;
using BrasaRex.Services;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureDOPAUnsuccessPage : ContentPage
    {
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string DoneBTT { get; set; }
        //====================== set data ==================================
        private ResultEntity dataResult { get; set; }
        public DebentureDOPAUnsuccessPage(ResultEntity dataDopa)
        {
            dataResult = dataDopa;
            ResultTitle = DebentureSuitResources.risk_suit_error_title;
            // dataDopa and its ErrorMessage must be non-null, or the constructor throws before the
            // page is built.
            ResultMessage = dataResult.ErrorMessage.ToString();
            DoneBTT = DebentureSuitResources.risk_suit_exprie_ok;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The XAML bindings read these properties once this is assigned, and their setters
            // raise no change notification, so later assignments would not reach the view.
            BindingContext = this;
        }
        //===================== go to overview page ================================
        private void Done_Clicked(object sender, EventArgs eventArgs)
        {
            // The overlay and the navigation touch the UI, so they are queued on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                NavigationUtils.GoToOverviewPage();
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }
    }
}
