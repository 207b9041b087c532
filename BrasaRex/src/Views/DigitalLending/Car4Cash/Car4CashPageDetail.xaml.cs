/*
 * Shows a Car4Cash product description in a web view and, when the calculate button is pressed,
 * loads a vehicle brand list before opening the price calculation page. The page is its own
 * binding context, so IsIndicatorRunning drives a busy indicator in the XAML. Both loading and the
 * button work run in Task.Run background tasks. UI changes are queued to the main thread, and a
 * full-screen waiting sign is shown and removed around each task.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPageDetail : ContentPage
    {
        /// <summary>
        /// Cleared only inside the main-thread callback, after the web view source is set, so later
        /// appearances, such as returning from a pushed page, do not reload the content.
        /// </summary>
        private bool _isFirstLoad { get; set; } = true;

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            // Raising the change notification keeps the bound indicator in step with the value.
            set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); }
        }

        public Car4CashPageDetail()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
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

                // Runs on every appearance, not only on the first load.
                PrinoMex.Current.PostPageView("Car4CashProductDescription", "Car4CashApply");

                if (_isFirstLoad)
                {
                    // Not awaited, so OnAppearing returns at once and Loading handles its own
                    // exceptions.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button never pops
        /// this page; btnBack is the way out.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // disable back button functionality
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

                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A string assigned to Source is converted to a URL source, so the page loads
                    // whatever PathProductDetail holds.
                    WebViewHTML.Source = Car4CashDetailModel.CurrentDetail.C4CSystemConfig.PathProductDetail;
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
                // Runs even on failure; the main-thread callbacks above are only queued, so the
                // sign may be removed before they run.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void CalculateButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // On success, ResultValue holds a JSON list of strings that is stored as
                    // CarBrandData.
                    var resultService = await PrinoMex.Current.Connection.C4CGetVehicleData(1, null, null, null, null, null, null);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!resultService.IsError())
                        {
                            Car4CashDraftModel.Current.CarBrandData = JsonConvert.DeserializeObject<System.Collections.Generic.List<string>>(resultService.ResultValue);
                        }
                        else
                        {
                            // An unsuccess result opens a full-page red error screen with a home
                            // button instead of a dialog.
                            if (resultService.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(
                                    this,
                                    new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, resultService.ErrorMessage, BrasaRex.Resources.Car4CashResources.car4cashsuccesspage_applyunsuccess_title, false, true, BrasaRex.Resources.Car4CashResources.homebutton, false, null)
                                );
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, resultService);
                            }
                        }
                    });

                    // Queued after the callback above, so CarBrandData is stored before the route
                    // is set to NewApp and the calculation page is pushed.
                    if (!resultService.IsError())
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Car4CashDraftModel.Route = Car4CashDraftModel.C4CRoute.NewApp;
                        await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashCalculateCarPrice());
                    });

                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception)
            {
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage((VisualElement)this);
        }

    }
}
