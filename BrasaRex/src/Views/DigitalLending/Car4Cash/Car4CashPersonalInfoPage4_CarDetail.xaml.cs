/*
 * Shows the car details for a Car4Cash application, asks for a license number and a province, and
 * saves the draft before moving to the bank account page. On first appearance, Loading reloads the
 * draft list, BindingData merges draft and price-calculation values into the _car fields and
 * labels, and BindingDropdown fills the province picker. CheckEnabledButton turns the Next button
 * on only when every required label has text and a province is chosen. NextButton_Clicked copies
 * the values into Car4CashDraftModel.Current.Page4CarInfo through SaveData, stores the draft at
 * save point 5, and then pushes the next page. The hardware back button is swallowed.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.Car4Cash;
using BrasaRex.DTO.DigitalLending.CMD;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Services.DigitalLending.CMD;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage4_CarDetail : ContentPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning. The setter raises OnPropertyChanged so that XAML
        /// bindings update, which works because BindingContext is this page.
        /// </summary>
        bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning
        {
            get
            {
                return this._isIndicatorRunning;
            }
            set
            {
                this._isIndicatorRunning = value;
                this.OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Created before InitializeComponent but added to STStatusBar after it, because
        /// STStatusBar exists only once the XAML is loaded.
        /// </summary>
        private CustomStatusBar StatusBar;
        /// <summary>
        /// Set only by the picker's SelectedIndexChanged handler. The saved province is restored
        /// before that handler is attached, so a restored selection leaves this null.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        /// <summary>
        /// Cleared at the end of Loading, so returning to this page from the next one does not
        /// reload the draft over values the user has entered.
        /// </summary>
        private bool _isFirstLoad = true;
        public Car4CashPersonalInfoPage4_CarDetail()
        {
            try
            {
                // Reads Car4CashDraftModel.Current, so Current must be set before this page is
                // constructed.
                this.StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 1);
                this.InitializeComponent();

                STStatusBar.Children.Add(this.StatusBar);

                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        #region DefaultEvent
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Logged on every appearance, not only the first.
                PrinoMex.Current.PostPageView("Car4CashFenlarexCarDetail", "Car4CashApply");

                if (_isFirstLoad)
                {
                    // Not awaited, so OnAppearing returns at once. Loading catches its own
                    // exceptions.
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
            // Returning true consumes the hardware back press, so the page can be left only
            // through BackButton or Next.
            return true;
        }
        #endregion

        #region CustomFunction
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                // Called from the background thread started in OnAppearing.
                FullWaitingSign.ShowWaitingSign(this);

                // BeginInvokeOnMainThread returns without waiting, so the finally block below can
                // run before this work is done. DraftData is reloaded first because BindingData
                // reads DraftData.Page4CarInfo.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();

                    // BindingDropdown posts its work back to the main thread, which is still busy
                    // with this block. Its picker code therefore runs after BindingData has set
                    // _carProvince.
                    Task.Run(BindingDropdown);

                    BindingData();
                    CheckEnabledButton();

                    this.BindingContext = this;
                    this._isFirstLoad = false;
                    IsIndicatorRunning = false;
                });
            }
            catch (Exception ex)
            {
                // Only exceptions thrown outside the queued main-thread blocks reach this handler.
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Merged values written by BindingData. SaveData and BindingDropdown read them later.
        /// </summary>
        private string _carBrand;
        private string _carModel;
        private string _carYear;
        private string _carGear;
        private string _carEngineSize;
        private string _carSubModel;
        private int _carInsurance;
        private int _carDebt;
        private string _carNumber;
        private string _carProvince;
        /// <summary>
        /// Each text field takes the draft value when it is not blank and otherwise falls back to
        /// CalculateCarPrice. For example, a blank draft CarBrand with a calculated CarBrand of "X"
        /// gives "X".
        /// </summary>
        private void BindingData()
        {
            //Binding data by priority
            _carBrand = !Car4CashDraftModel.DraftData.Page4CarInfo.CarBrand.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarBrand : Car4CashDraftModel.Current.CalculateCarPrice.CarBrand;
            _carModel = !Car4CashDraftModel.DraftData.Page4CarInfo.CarModel.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarModel : Car4CashDraftModel.Current.CalculateCarPrice.CarModel;
            _carYear = !Car4CashDraftModel.DraftData.Page4CarInfo.CarYear.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarYear : Car4CashDraftModel.Current.CalculateCarPrice.CarYear;
            _carGear = !Car4CashDraftModel.DraftData.Page4CarInfo.CarGear.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarGear : Car4CashDraftModel.Current.CalculateCarPrice.CarGear;
            _carEngineSize = !Car4CashDraftModel.DraftData.Page4CarInfo.CarEngineSize.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarEngineSize : Car4CashDraftModel.Current.CalculateCarPrice.CarEngineSize;
            _carSubModel = !Car4CashDraftModel.DraftData.Page4CarInfo.CarSubModel.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarSubModel : Car4CashDraftModel.Current.CalculateCarPrice.CarSubModel;
            // For the two ints, 0 means unset, so a stored 0 falls back to the calculated value.
            _carInsurance = Car4CashDraftModel.DraftData.Page4CarInfo.CarInsurance != 0 ? Car4CashDraftModel.DraftData.Page4CarInfo.CarInsurance : Car4CashDraftModel.Current.CalculateCarPrice.CarInsurance;
            _carDebt = Car4CashDraftModel.DraftData.Page4CarInfo.CarDebt != 0 ? Car4CashDraftModel.DraftData.Page4CarInfo.CarDebt : Car4CashDraftModel.Current.CalculateCarPrice.CarDebt;
            // Number and province have no fallback and stay null when the draft has none.
            _carNumber = !Car4CashDraftModel.DraftData.Page4CarInfo.CarNumber.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarNumber : null;
            _carProvince = !Car4CashDraftModel.DraftData.Page4CarInfo.CarProvince.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page4CarInfo.CarProvince : null;

            //Display binding data
            ETLCarBrand.Text = _carBrand;
            ETLCarModel.Text = _carModel;
            ETLCarYear.Text = _carYear;
            // Gear, engine size and sub-model show txtNoData when blank. Brand, model and year are
            // shown as they are, and if any is empty CheckEnabledButton keeps Next disabled.
            ETLCarGear.Text = !_carGear.IsNullOrWhiteSpace() ? _carGear : Car4CashResources.txtNoData;
            ETLCarEngineSize.Text = !_carEngineSize.IsNullOrWhiteSpace() ? _carEngineSize : Car4CashResources.txtNoData;
            ETLCarSubmobel.Text = !_carSubModel.IsNullOrWhiteSpace() ? _carSubModel : Car4CashResources.txtNoData;
            // Only 1 shows the under-6 text. Any other value, 0 included, shows the over-6 text;
            // installment is handled the same way.
            ETLCarInsurance.Text = _carInsurance == 1 ? Car4CashResources.car4cashradioinsuranceunder6 : Car4CashResources.car4cashradioinsuranceover6;
            ETLCarInstallment.Text = _carDebt == 1 ? Car4CashResources.car4cashradioinstallment : Car4CashResources.car4cashradioinstallmentcompleted;
            ETLCarNumber.Text = _carNumber;
        }

        /// <summary>
        /// Returns a completed task at once because the real work is only queued on the main
        /// thread. A true result means only that the queueing did not throw.
        /// </summary>
        private Task BindingDropdown()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // On an error response a dialog is shown, and the picker is left unfilled with
                    // no handler attached.
                    if (Car4CashDraftModel.Current.ResponseDataAddressList.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, Car4CashDraftModel.Current.ResponseDataAddressList);

                        return;
                    }

                    SelectObjProvince = null;
                    // Picker index 0 is treated as no selection, and the province at list position
                    // i sits at picker index i + 1.
                    Car4CashHelper.LoadPickerOfProvince(PickerCarProvince.ctrPicker, Car4CashDraftModel.Current.ResponseDataAddressList.Provinces, true);

                    if (!_carProvince.IsNullOrWhiteSpace())
                    {
                        // Matches on NameTh exactly. A saved province at list index 3 selects
                        // picker index 4; no match gives -1 and so index 0.
                        var index = Car4CashDraftModel.Current.ResponseDataAddressList.Provinces.FindIndex(x => x.NameTh == _carProvince);
                        PickerCarProvince.ctrPicker.SelectedIndex = index >= 0 ? index + 1 : 0;
                        // Restoring a province can enable Next. SelectObjProvince is still null
                        // here, so the check passes through SelectedIndex > 0.
                        CheckEnabledButton();
                    }
                    else
                    {
                        PickerCarProvince.ctrPicker.SelectedIndex = 0;
                    }

                    // Attached after the initial selection, so restoring a province triggers no
                    // analytics and does not set SelectObjProvince.
                    PickerCarProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string selectedItem = "";
                        try
                        {
                            var picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                            // An index of -1 or one out of range gives "", which is then passed to
                            // GetProvince. Any exception is swallowed, and the finally block still
                            // runs.
                            selectedItem = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            SelectObjProvince = Car4CashHelper.GetProvince(Car4CashDraftModel.Current.ResponseDataAddressList.Provinces, selectedItem);
                        }
                        catch (Exception) { }
                        finally
                        {
                            // Shows the trimmed item text, or "" when the lookup failed.
                            PickerCarProvince.lblDisplayData.Text = selectedItem;
                            CheckEnabledButton();
                            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCarDetailProvince", "Y");
                        }
                    };
                });

                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Called after loading, after a province change and after every license edit. Gear, engine
        /// size and sub-model are not checked, because they always show at least txtNoData.
        /// </summary>
        private void CheckEnabledButton()
        {
            if (!ETLCarBrand.Text.IsNullOrEmpty()
                && !ETLCarModel.Text.IsNullOrEmpty()
                && !ETLCarYear.Text.IsNullOrEmpty()
                && !ETLCarInsurance.Text.IsNullOrEmpty()
                && !ETLCarInstallment.Text.IsNullOrEmpty()
                && !ETLCarNumber.Text.IsNullOrEmpty())
            {
                // Either a province picked by the user or a restored picker index above 0 counts
                // as chosen.
                if (SelectObjProvince != null || PickerCarProvince.ctrPicker.SelectedIndex > 0)
                {
                    NextButton.IsEnabled = true;
                    return;
                }
            }

            NextButton.IsEnabled = false;
        }
        #endregion

        #region UIEvent
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            //back to previous page
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// SaveData runs on the UI thread before the background task starts, so Page4CarInfo holds
        /// the current screen values.
        /// </summary>
        private void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexCarDetailNext", "Y");

            FullWaitingSign.ShowWaitingSign(this);

            //Save data for use in next page or submit data
            SaveData();

            Task.Run(async () =>
            {
                // Start time for the SaveDraft timer logged in the finally block.
                var dtNow = DateTime.Now;
                //Save data for next open
                Car4CashDraftModel.Current.LatestSavePoint = 5;
                Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                // Passes only the draft id and save point 5, both set just above.
                ResultEntity result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

            try
            {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // On failure the server message is shown and the page stays open. On
                        // success the local draft list is saved first, then the bank account page
                        // is pushed.
                        if (!result.IsSuccessCode)
                        {
                            await ErrorUtils.ShowErrorDialog(this, new Exception(result.Message));
                        }
                        else
                        {
                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPersonalInfoPage5_BankAccount());
                        }
                });

                    //Remove full waiting message
                    FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                //Remove full waiting message
                FullWaitingSign.RemoveWaitingSign(this);
            }
                finally
                {
                    // Logs the elapsed time whether or not the main-thread work succeeded.
                    Helper.LogEndTimer("SaveDraft", dtNow);
                }
        });
        }
        #endregion

        #region Usecase
        /// <summary>
        /// Writes to Current.Page4CarInfo, while BindingData read from DraftData.Page4CarInfo.
        /// Blank strings and zero ints are skipped, so they never overwrite values already in
        /// Current.
        /// </summary>
        private void SaveData()
        {
            //Save data to object
            if (!Car4CashDraftModel.Current.CalculateCarPrice.CarBrandMakeCode.IsNullOrWhiteSpace())
            {
                // The make code comes only from the price calculation; it is never shown on this
                // page.
                Car4CashDraftModel.Current.Page4CarInfo.CarBrandMakeCode = Car4CashDraftModel.Current.CalculateCarPrice.CarBrandMakeCode;
            }
            if (!_carBrand.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarBrand = _carBrand;
            }
            if (!_carModel.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarModel = _carModel;
            }
            if (!_carYear.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarYear = _carYear;
            }
            if (!_carGear.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarGear = _carGear;
            }
            if (!_carEngineSize.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarEngineSize = _carEngineSize;
            }
            if (!_carSubModel.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarSubModel = _carSubModel;
            }
            if (_carInsurance != 0)
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarInsurance = _carInsurance;
            }
            if (_carDebt != 0)
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarDebt = _carDebt;
            }
            // Read from the entry rather than from _carNumber, because the user edits the entry.
            if (!ETLCarNumber.Text.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarNumber = ETLCarNumber.Text;
            }

            // A province picked by the user wins. Otherwise the draft's province is written back,
            // and this can set it to null.
            if (SelectObjProvince != null && !SelectObjProvince.NameTh.IsNullOrWhiteSpace())
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarProvince = SelectObjProvince.NameTh;
            }
            else
            {
                Car4CashDraftModel.Current.Page4CarInfo.CarProvince = _carProvince;
            }
        }

       

        /// <summary>
        /// Keeps only code points U+0E01 to U+0E2E (Thai consonants) and ASCII digits, then caps
        /// the text at 10 characters. For example, "1กข 234-" becomes "1กข234". Exceptions are
        /// swallowed, and the analytics post in finally runs on every change.
        /// </summary>
        private void CarNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var _strNewLicense = new System.Text.StringBuilder();
                foreach (var _c in ETLCarNumber.Text)
                {
                    //checking input action on unicode
                    if ((_c >= 0x0E01 && _c <= 0x0E2E)
                        || (_c >= '0' && _c <= '9'))
                    {
                        _strNewLicense.Append(_c);
                    }
                }
                string convStr = _strNewLicense.ToString();
                // Reassigns only when something was removed. The TextChanged event raised by the
                // reassignment finds nothing more to strip, so the loop stops there.
                if (ETLCarNumber.Text.Length != convStr.Length)
                {
                    ETLCarNumber.Text = convStr;
                }

                if (ETLCarNumber.Text.Length > 10)
                {
                    // Twelve characters become their first 10.
                    ETLCarNumber.Text = ETLCarNumber.Text.Remove(10);
                }

                CheckEnabledButton();
            }
            catch (Exception)
            { }
            finally
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCarDetailLicense", "Y");
            }
        }
        /// <summary>
        /// Alerts when the license entry fails Helper.ValidateNotNull. The alert does not block
        /// Next; CheckEnabledButton handles that.
        /// </summary>
        private async void ETLCarNumber_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(this.ETLCarNumber))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message30, Car4CashResources.ok);
            }
        }
        /// <summary>
        /// The same check for the province picker, using Car4CashHelper.ValidateNotNull.
        /// </summary>
        private async void PickerCarProvince_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(this.PickerCarProvince))
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message15, Car4CashResources.ok);
            }
        }

        #endregion
    }
}
