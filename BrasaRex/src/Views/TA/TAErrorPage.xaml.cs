/*
 * Shows a full-screen error page with a caller-supplied message and fixed resource texts, binding
 * its XAML to its own properties. The hardware back button is blocked, so the button handler,
 * which clears the stack to the main page, is the way out.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Services;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TAErrorPage : ContentPage
    {
        private string CallNumber { get; set; } = BrasaRex.Resources.MFAOResources.brancePhone;
        bool _IsVisibleStack;
        public TAErrorPage(string TxtMessage, bool IsVisibleStack = false)
        {
            InitializeComponent();
            this.IsVisibleStack = IsVisibleStack;
            this.TxtMessage = TxtMessage;
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after TxtMessage is assigned, since that plain property raises no change notice
            // and the bindings read it only here.
            BindingContext = this;
        }
        public string TxtBtnBack { get; set; } = BrasaRex.Resources.MFAOResources.btnFinish;
        public string TxtTitle { get; set; } = BrasaRex.Resources.TAResources.payment_unsuccess;
        public string TxtMessage { get; set; } = BrasaRex.Resources.TAResources.payment_unsuccess;
        public string TxtBranchPhone { get; set; } = BrasaRex.Resources.MFAOResources.Hotline_1572;
        public string TxtBranchName { get; set; } = BrasaRex.Resources.MFAOResources.Dalviro_Branchs_List;
        public bool IsVisibleStack
        {
            get => _IsVisibleStack;
            set
            {
                _IsVisibleStack = value;
                // Notifies with the name IsVisibleStack, so bindings update when it changes after
                // load.
                OnPropertyChanged();
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press.
            return true;
        }
        async void Back_Clicked(object sender, EventArgs args)
        {
            try
            {
                // Disabled so repeated taps cannot start several navigations before the first
                // finishes.
                btnBack.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    btnBack.IsEnabled = true;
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
