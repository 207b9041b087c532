/*
 * Shows an error screen whose title and message come from the caller. The page is its own binding
 * source. The hardware back button is swallowed, so the only way out is the back button, which
 * replaces the navigation stack with the main page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Services;
using System;

namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoopErrorPage : ContentPage
    {
        public string TxtBtnBack { get; set; } = MFAOResources.btnFinish;
        public string TxtTitle { get; set; } = TAResources.payment_unsuccess;
        public string TxtMessage { get; set; } = TAResources.payment_unsuccess;

        bool _IsVisibleStack = false;

        public CoopErrorPage(string textTitle, string textMassge)
        {
            InitializeComponent();
            TxtTitle = textTitle;
            TxtMessage = textMassge;
            IsVisibleStack = IsVisibleStack;
            TxtMessage = TxtMessage;
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after the text properties, which raise no change notification, so the bindings
            // read the constructor values on their first evaluation.
            BindingContext = this;
        }

        public bool IsVisibleStack
        {
            get
            {
                return _IsVisibleStack;
            }
            set
            {
                _IsVisibleStack = value;
                // Notifies the binding so the XAML visibility updates; the plain text properties
                // above do not notify.
                OnPropertyChanged("IsVisibleStack");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }
        private async void Back_Clicked(object sender, EventArgs args)
        {
            try
            {
                // Disabling the button stops repeated taps from starting several navigations at
                // once.
                btnBack.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                        btnBack.IsEnabled = true;
                        Navigation.RemovePage(this);
                    }
                    catch (Exception ex)
                    {
                        // This inner catch is needed because the outer try returns before the
                        // queued lambda runs, so it cannot catch these errors.
                        Helper.DebugError(this, ex);
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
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
