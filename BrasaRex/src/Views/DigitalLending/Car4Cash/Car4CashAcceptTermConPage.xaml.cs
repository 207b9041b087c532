/*
 * Shows the Car4Cash agreement page, where the user must tick three agreements before moving on
 * with the application. Each checkbox tap flips its flag, swaps the checkbox image and re-checks
 * whether NextButton may be enabled, which needs all three ticked. Next asks the server for a
 * draft ID using the customer and price data held in Car4CashDraftModel.Current, then saves the
 * draft at save point 1. Only when both calls succeed does it record the draft, copy the three
 * flags into the shared model and push the profile confirmation page. If either call fails, the
 * user gets an unsuccess page or an error dialog.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash {
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Car4CashAcceptTermConPage : ContentPage {
        /// <summary>
        /// Set to false only inside Loading's main-thread callback, so any OnAppearing before that
        /// callback runs starts Loading again.
        /// </summary>
        private Boolean _isFirstLoad = true;
        /// <summary>
        /// The three flags start false, so the first Loading pass leaves NextButton disabled; they
        /// reach the shared draft model only through SaveData after a successful Next.
        /// </summary>
        public Boolean IsCheckBox1 { get; set; }
        public Boolean IsCheckBox2 { get; set; }
        public Boolean IsCheckBox3 { get; set; }

        private bool _isIndicatorRunning;
        /// <summary>
        /// Raises a change notification so bindings to this page, which is its own BindingContext,
        /// refresh the activity indicator.
        /// </summary>
        public bool IsIndicatorRunning {
            get => _isIndicatorRunning;
            set {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        public Car4CashAcceptTermConPage() {
            try {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            } catch (Exception e) { Helper.DebugError(this, e); }
        }

        protected override void OnAppearing() {
            try {
                base.OnAppearing();   // ensure Page's OnAppearing is executed    
                PrinoMex.Current.PostPageView("Car4CashFenlarexAcceptTerm", "Car4CashApply");
                // Limits the image and button setup to the first appearance, so coming back from a
                // modal terms page or a pushed page keeps the current state.
                if (_isFirstLoad) {
                        // Not awaited, so OnAppearing returns at once; Loading posts its UI work
                        // to the main thread itself.
                        Task.Run(Loading);
                    }                
            } catch (Exception e) { Helper.DebugError(this, e); }
        }

        private async Task Loading() {
            try {
                // Loading runs on a pool thread, so bound UI properties are changed through the
                // main thread.
                Device.BeginInvokeOnMainThread(()=> { IsIndicatorRunning = true; });
                FullWaitingSign.ShowWaitingSign(this);

                // main thread
                Device.BeginInvokeOnMainThread(() => {
                    // With all flags false, each update shows the empty checkbox image, and
                    // checkacceptAgreeButton disables NextButton.
                    UpdateAgreeButton1();
                    UpdateAgreeButton2();
                    UpdateAgreeButton3();
                    _isFirstLoad = false;
                    IsIndicatorRunning = false;

                });
            } catch (Exception ex) {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            } finally {
                // The block above is posted and not awaited, so the waiting sign can be removed
                // before that block has run.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The handler awaits the draft calls, which run in the background, and removes the waiting
        /// sign once they and each result branch on the main thread have finished.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e) {
            try {
                FullWaitingSign.ShowWaitingSign(this);
                // Both start as non-null entities because they are assigned inside the lambdas
                // below and read after them.
                ResultEntity result1 = new ResultEntity();
                ResultEntity result2 = new ResultEntity();
                // The whole chain is awaited, so the removal after it runs only once every branch,
                // including the page pushes, has finished.
                await Task.Run(async () => {
                    // Reads the citizen ID, Thai names and the calculated amount, term,
                    // installment and rate from the shared model, which earlier steps must have
                    // filled.
                    result1 = await PrinoMex.Current.Connection.C4CGetDraftID(Car4CashDraftModel.Current.CustomerInfo.CitizenID,
                                                                            Car4CashDraftModel.Current.CustomerInfo.FirstNameTH,
                                                                            Car4CashDraftModel.Current.CustomerInfo.LastNameTH,
                                                                            Car4CashDraftModel.Current.CalculateCarPriceResult.CarRequestAmount,
                                                                            Car4CashDraftModel.Current.CalculateCarPriceResult.Term,
                                                                            Car4CashDraftModel.Current.CalculateCarPriceResult.Installment,
                                                                            Car4CashDraftModel.Current.CalculateCarPriceResult.InterestRate);

                    if (!result1.IsError()) {
                        await Device.InvokeOnMainThreadAsync(async () => {
                            string getDraftIdResult = result1.ResultValue;
                            // The save point is written to the model first and then passed to the
                            // save call, so the model and the server record the same value.
                            Car4CashDraftModel.Current.LatestSavePoint = 1;
                            result2 = await PrinoMex.Current.Connection.C4CSaveDraftData(getDraftIdResult, Car4CashDraftModel.Current.LatestSavePoint);
                            if (!result2.IsError()) {
                                FullWaitingSign.ShowWaitingSign(this);

                                // The draft ID and save time are stored only after both server
                                // calls succeed; SaveDateTime uses local device time.
                                Car4CashDraftModel.Current.DraftId = result1.ResultValue;
                                Car4CashDraftModel.Current.SaveDateTime = (DateTime?)DateTime.Now;
                                // The draft list is saved before SaveData copies the agreement
                                // flags into the model.
                                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                                SaveData();
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPersonalInfoPage1_ConfirmProfile());
                                FullWaitingSign.RemoveWaitingSign(this);


                            } else {
                                await Device.InvokeOnMainThreadAsync(async () => {
                                    FullWaitingSign.ShowWaitingSign(this);

                                    // When the server marks the result for an unsuccess page, its
                                    // error message is shown on the Car4Cash unsuccess page;
                                    // otherwise a general error dialog built from ListApplication
                                    // is shown.
                                    if (result2.IsUnsuccessPage == true) {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, result2.ErrorMessage, Car4CashResources.car4cashunsuccesspage_systemerror_title, true, true));
                                    } else {
                                        await ErrorUtils.ShowErrorDialog(this, Car4CashDraftModel.ListApplication);
                                    }
                                });
                                
                            }
                        });
                    } else {
                        await Device.InvokeOnMainThreadAsync(async () => {
                            FullWaitingSign.ShowWaitingSign(this);

                            // Same handling as the save-draft failure, but using the draft ID
                            // result.
                            if (result1.IsUnsuccessPage == true) {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, result1.ErrorMessage, Car4CashResources.car4cashunsuccesspage_systemerror_title, true, true));
                            } else {
                                await ErrorUtils.ShowErrorDialog(this, Car4CashDraftModel.ListApplication);
                            }
                        });
                      
                    }
                });
                FullWaitingSign.RemoveWaitingSign(this);
                                
            } catch (Exception ex) {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            } finally {
                // Clears the waiting sign on every path, including the success and failure
                // branches that showed it again.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // The on-screen back button is the way back, because OnBackButtonPressed consumes the
            // hardware back key.
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Maps the checkboxes in order: 1 to the sale agreement, 2 to the loan agreement and 3 to
        /// the leaseback agreement.
        /// </summary>
        private void SaveData()
        {
            Car4CashDraftModel.Current.AcceptTermConPage.IsAcceptSaleAgreement = IsCheckBox1;
            Car4CashDraftModel.Current.AcceptTermConPage.IsAcceptLoanAgreement = IsCheckBox2;
            Car4CashDraftModel.Current.AcceptTermConPage.IsAcceptLeasebackAgreement = IsCheckBox3;
        }

        private void OnCheckBoxClicked1(object sender, EventArgs e) {
            // Flips the flag, then refreshes both the checkbox image and NextButton's enabled
            // state.
            IsCheckBox1 = !IsCheckBox1;
            UpdateAgreeButton1();
        }

        async private void OnTermClicked1(object sender, EventArgs e) {
            // Each term handler opens the terms page for its own checkbox as a modal; a failure is
            // only logged, so the tap does nothing visible.
            try { var page = new Car4CashTermAndCon(Car4CashTermAndCon.TermAndCon.Car4CashAcceptTermConPage_checkbox1);
                await Navigation.PushModalAsync(page);

            } catch (Exception ex) {

                Helper.DebugError(this, ex);
            }
        }
        private void OnCheckBoxClicked2(object sender, EventArgs e) {
            IsCheckBox2 = !IsCheckBox2;
            UpdateAgreeButton2();
        }

        async private void OnTermClicked2(object sender, EventArgs e) {
            try {
                var page = new Car4CashTermAndCon(Car4CashTermAndCon.TermAndCon.Car4CashAcceptTermConPage_checkbox2);
                await Navigation.PushModalAsync(page);

            } catch (Exception ex) {

                Helper.DebugError(this, ex);
            }
        }
        private void OnCheckBoxClicked3(object sender, EventArgs e) {
            IsCheckBox3 = !IsCheckBox3;
            UpdateAgreeButton3();
        }

        async private void OnTermClicked3(object sender, EventArgs e) {
            try {
                var page = new Car4CashTermAndCon(Car4CashTermAndCon.TermAndCon.Car4CashAcceptTermConPage_checkbox3);
                await Navigation.PushModalAsync(page);

            } catch (Exception ex) {

                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The checkbox images are loaded as embedded resources by name, with the ticked image
        /// shown when the flag is true.
        /// </summary>
        public void UpdateAgreeButton1() {
            BtnCheckBox1.Source = IsCheckBox1
                ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            checkacceptAgreeButton();
        }
        public void UpdateAgreeButton2() {
            BtnCheckBox2.Source = IsCheckBox2
                ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            checkacceptAgreeButton();
        }
        public void UpdateAgreeButton3() {
            BtnCheckBox3.Source = IsCheckBox3
                ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            checkacceptAgreeButton();
        }

        /// <summary>
        /// NextButton is enabled only when all three are ticked; for example, true, true, false
        /// leaves it disabled.
        /// </summary>
        void checkacceptAgreeButton() {
            if (IsCheckBox1 && IsCheckBox2 && IsCheckBox3) {
                NextButton.IsEnabled = true;
            } else {
                NextButton.IsEnabled = false;
            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it never leaves the
            // page.
            return true;
        }
    }
}
