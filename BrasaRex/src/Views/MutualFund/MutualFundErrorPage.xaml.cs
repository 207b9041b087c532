/*
 * Full-screen error page that shows a title and message bound to its own properties, blocks the
 * hardware back button, and leaves only through its button, which navigates to a newly created
 * main page.
 */
using System;
using System.Runtime.CompilerServices;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundErrorPage : ContentPage
    {
        public String ResultTitle { get; set; }
        public String ResultMessage { get; set; }
        public String TxtBtnBack { get; set; } = BrasaRex.Resources.MFAOResources.btnFinish;

        /// <summary>
        /// Leaves ResultTitle null, so only the message is given a value.
        /// </summary>
        public MutualFundErrorPage(string txtmessage)
        {
            InitializeComponent();
            ResultMessage = txtmessage;
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after the properties are assigned, because these plain properties raise no
            // change notification and bindings read them only when the context is set.
            BindingContext = this;

        }

        public MutualFundErrorPage(string title, string txtmessage)
        {
            InitializeComponent();
            ResultTitle = title;
            ResultMessage = txtmessage;
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the button is the only way out.
            return true;
        }

        private async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Disabled so repeated taps cannot start several navigations at once.
                btnBack.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    btnBack.IsEnabled = true;

                    // Runs only after the awaited navigation completes.
                    Navigation.RemovePage(this);
                });

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }

        }
    }
}
