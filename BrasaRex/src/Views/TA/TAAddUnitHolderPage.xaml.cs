/*
 * A result screen that binds its own title, message and button caption to the XAML, blocks
 * hardware back, and leaves only through its button, which navigates to a new main page via
 * NavigationUtils and then removes itself.
 */
#pragma warning disable CA1416

using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TAAddUnitHolderPage : ContentPage
    {
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        /// <summary>
        /// The property initializer runs before either constructor body, so this caption is already
        /// set when the bindings first read it.
        /// </summary>
        public string TxtBtnBack { get; set; } = MFAOResources.btnFinish;
        /// <summary>
        /// Message-only variant that leaves ResultTitle null; BindingContext is set last so the
        /// bindings see the values assigned above.
        /// </summary>
        public TAAddUnitHolderPage(string txtmessage)
        {
            InitializeComponent();
            this.ResultMessage = txtmessage;
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
        }

        public TAAddUnitHolderPage(string title, string txtmessage)
        {
            InitializeComponent();
            this.ResultTitle = title;
            this.ResultMessage = txtmessage;
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
        }

        protected override bool OnBackButtonPressed()
        {
            return true; // true = ปิดการกดย้อนกลับของหน้าจอ
        }

        private async void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Disabled before navigating so repeated taps cannot start several navigations;
                // both success and failure re-enable it.
                btnBack.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                        btnBack.IsEnabled = true;
                        // Runs only after the awaited push finishes, taking this page off the
                        // stack.
                        Navigation.RemovePage(this);
                    }
                    catch (Exception ex)
                    {
                        btnBack.IsEnabled = true;
                        Helper.DebugError(this, ex);
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Reached only by exceptions thrown before the lambda is queued; errors inside the
                // lambda go to its own catch.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
