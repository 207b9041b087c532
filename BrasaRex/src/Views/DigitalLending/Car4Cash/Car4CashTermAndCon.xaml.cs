/*
 * Displays a terms-and-conditions document in a web view, selected by the TermAndCon value passed
 * to the constructor. The constructor stores that value and makes the page its own binding
 * context, so the XAML can bind to IsIndicatorRunning. On the first appearance, OnAppearing starts
 * Loading on a background task. Loading shows the indicator and waiting sign, then on the main
 * thread maps the stored value to a web view source and clears the first-load flag. The hardware
 * back button is consumed, so the page is left through btnBack.
 */
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTermAndCon : ContentPage
    {
        private bool _isIndicatorRunning = false;

        /// <summary>
        /// Set once in the constructor and read only by Loading's switch.
        /// </summary>
        private TermAndCon _termandcon { get; set; }
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                // The notification lets bindings on this page, whose binding context is itself,
                // refresh the indicator.
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        private bool _isFirstLoad = true;

        public Car4CashTermAndCon(TermAndCon selectTerm)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                _termandcon = selectTerm;
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (_isFirstLoad)
                {
                    // Not awaited, so appearance continues while Loading runs off the UI thread;
                    // this is why Loading posts its UI changes back through
                    // BeginInvokeOnMainThread.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the system does not pop the page.
            return true;
        }

        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
               

                Device.BeginInvokeOnMainThread(() =>
                {
                    switch (_termandcon)
                    {
                        case TermAndCon.Car4CashAcceptTermConPage_checkbox1:
                            WebViewHTML.Source = "https://www.bank.example/bank/th/lending/car4cash1.html";
                            break;
                        case TermAndCon.Car4CashAcceptTermConPage_checkbox2:
                            WebViewHTML.Source = "https://www.bank.example/bank/th/lending/car4cash2.html";
                            break;
                        case TermAndCon.Car4CashAcceptTermConPage_checkbox3:
                            WebViewHTML.Source = "https://www.bank.example/bank/th/lending/car4cash3.html";
                            break;
                        case TermAndCon.Car4CashConfirmInformation_termCon:
                            WebViewHTML.Source = "";
                            break;
                    }

                    // Cleared once the source is set, so later appearances of the page skip
                    // Loading and keep the current document.
                    _isFirstLoad = false;
                    IsIndicatorRunning = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
    }
}
