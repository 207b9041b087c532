/*
 * Lets a customer who is not continuing an application leave contact details and an address, which
 * are then sent as a drop lead. The constructor takes the reason as a SubChannel value along with
 * the cached customer info. On first appearance, Loading queues SetContactInfo, which fills name,
 * mobile and email and wires four cascading pickers (province, district, sub-district, zip code)
 * whose handlers store the matched entities in the SelectObj properties. Text handlers filter
 * input and, like the picker handlers, call checkEnabledButton, which enables Confirm only when
 * the required fields and all four address entities are set. Confirm checks the email pattern,
 * then GoNextPage copies the form into the draft's DropLead, sends it with C4CAddDropLead and
 * routes to a success page, an unsuccessful page or an error dialog.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashDropLead : ContentPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning; it changes only through the property so that
        /// bindings are notified.
        /// </summary>
        private bool _isIndicatorRunning = false;

        /// <summary>
        /// Customer info taken from the current draft in the constructor; SetContactInfo reads its
        /// Thai names, OTP mobile number and email to prefill the form.
        /// </summary>
        private DTO.CustInfoBusEntity custInfo = null;

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged. The
        /// constructor sets BindingContext to this page, so the XAML can bind to this property.
        /// </summary>
        public bool IsIndicatorRunning { get => _isIndicatorRunning; set { _isIndicatorRunning = value; OnPropertyChanged("IsIndicatorRunning"); } }

        /// <summary>
        /// Why the customer is sent to leave contact details instead of applying.
        /// </summary>
        public enum SubChannel
        {
            /// <summary>
            /// Posts its own page-view and element analytics, and is stored in the lead as
            /// "nonFenlarex". It is also the only reason that posts a confirm event in GoNextPage.
            /// </summary>
            NonFenlarex,
            /// <summary>
            /// Posts its own page-view and element analytics, and is stored in the lead as
            /// "incorrectInfo".
            /// </summary>
            IncorrectInformation,
            /// <summary>
            /// Has no analytics branch anywhere on this page, and SaveData writes a null SubChannel
            /// for it.
            /// </summary>
            NonQualification
        }

        /// <summary>
        /// Set once in the constructor; every analytics branch and SaveData switch on it.
        /// </summary>
        private Car4CashDropLead.SubChannel subChannel;

        /// <summary>
        /// Starts true so that OnAppearing starts Loading; it is cleared inside Loading's
        /// main-thread callback.
        /// </summary>
        private bool _isFirstLoad = true;

        private Regex _patternEmail = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

        /// <summary>
        /// Passed as the country code to CheckMobileNoThaiFormat in ValidateTelAdd.
        /// </summary>
        private const string _defaultThaiCountryCode = "66";
        /// <summary>
        /// Parsed to an int in ValidateTelAdd and passed there as the country ID.
        /// </summary>
        private const string _defaultThaiCountryID = "231";

        #region Get set address 
        /// <summary>
        /// The province entity matched from the picker text, or null when nothing matched. It feeds
        /// the district list, the district picker's enabled state, checkEnabledButton and SaveData.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        /// <summary>
        /// The district found within SelectObjProvince for the picked text. It gates the
        /// sub-district picker and is needed for Confirm.
        /// </summary>
        private DGLDistrictEntity SelectObjDistrict { get; set; }
        /// <summary>
        /// The sub-district found within SelectObjDistrict. It gates the zip code picker and is
        /// needed for Confirm.
        /// </summary>
        private DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        /// <summary>
        /// The zip code entity found within SelectObjSubDistrict; it is the last of the four
        /// entities Confirm requires.
        /// </summary>
        private DGLZipCodeEntity SelectObjZipCode { get; set; }

        #endregion
        /// <summary>
        /// Everything runs inside one try, so an exception at any step is only logged, and later
        /// steps such as hiding the navigation bar or setting the binding context are skipped.
        /// </summary>
        public Car4CashDropLead(Car4CashDropLead.SubChannel SubChannel)
        {
            try
            {
                // Read before InitializeComponent, so the customer info is already held when the
                // controls exist.
                custInfo = Car4CashDraftModel.Current.CustomerInfo;
                subChannel = SubChannel;
                InitializeComponent();
                // Has to run after InitializeComponent because it reads the entry controls. No
                // address is selected yet, so Confirm starts disabled.
                checkEnabledButton();

                NavigationPage.SetHasNavigationBar(this, false);

                // Makes the page its own binding source, which is what lets IsIndicatorRunning
                // drive the XAML.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Posts a page view on every appearance for the two named sub-channels, but starts loading
        /// only on the first appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (this.subChannel == SubChannel.NonFenlarex)
                {
                    PrinoMex.Current.PostPageView("Car4CashNonFenlarexContact", "Car4CashApply");
                }
                else if (this.subChannel == SubChannel.IncorrectInformation)
                {
                    PrinoMex.Current.PostPageView("Car4CashIncorrectInfoContact", "Car4CashApply");
                }

                if (_isFirstLoad)
                {
                    // Runs on a background thread. Loading pushes all UI work back through
                    // Device.BeginInvokeOnMainThread.
                    Task.Run(Loading);

                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Queues the indicator on, shows the waiting sign, then queues a callback that starts
        /// SetContactInfo and clears _isFirstLoad and the indicator. The finally removes the
        /// waiting sign right after the queueing, not after SetContactInfo completes.
        /// </summary>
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
                    // SetContactInfo itself queues its work back to the main thread, so this only
                    // starts it and does not wait for the pickers to be filled.
                    Task.Run(SetContactInfo);
                    // Cleared here rather than in OnAppearing, so any appearance before this
                    // callback runs still sees true.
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
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Queues all form setup on the main thread and returns true immediately. True therefore
        /// means only that the work was queued. The catch covers failures while queueing, not
        /// errors inside the queued lambda.
        /// </summary>
        private Task SetContactInfo()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Prefills the four text fields from the draft's customer info. This happens
                    // before any picker is set, so the text conditions in checkEnabledButton can
                    // already be met.
                    FirstNameInfo.Text = custInfo.FirstNameTH;
                    LastNameInfo.Text = custInfo.LastNameTH;
                    MobileInfo.Text = custInfo.MobileNoOTP;
                    EmailInfo.Text = custInfo.Email;


                    // When the address list response carries an error, the dialog is shown and
                    // setup stops here. No picker is loaded or wired, so all four SelectObj values
                    // stay null and Confirm stays disabled.
                    if (Car4CashDraftModel.Current.ResponseDataAddressList.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, Car4CashDraftModel.Current.ResponseDataAddressList);

                        return;
                    }

                    //===============Set Province==============
                    SelectObjProvince = null;
                    Car4CashHelper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, Car4CashDraftModel.Current.ResponseDataAddressList.Provinces);
                    // Handlers are added with +=, so each run of SetContactInfo attaches one more
                    // handler to each picker.
                    PickerAddressProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        var Selected = "";
                        try
                        {
                            BrasaRex.Views.Custom.UIPatching.PickerPatching picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                            // The index is bounds-checked against Items, so -1 or a stale index
                            // gives an empty string, and Car4CashHelper.GetProvince is then called
                            // with "".
                            Selected = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                            SelectObjProvince = Car4CashHelper.GetProvince(Car4CashDraftModel.Current.ResponseDataAddressList.Provinces, Selected);
                        }
                        catch (Exception) { return; }
                        finally
                        {
                            PickerAddressProvince.lblDisplayData.Text = Selected;
                            // Order matters: the district list is rebuilt and reset before the
                            // sub-district list is loaded, so any district handler run caused by
                            // the reset updates SelectObjDistrict before it feeds the next list.
                            Car4CashHelper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince);
                            PickerAddressDistrict.IsAddPleaseSelect = true;
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            // Loads from the current SelectObjDistrict, which this handler does
                            // not clear. The sub-district list depends on what the district step
                            // left there.
                            Car4CashHelper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, SelectObjDistrict);
                            PickerAddressSubDistrict.IsAddPleaseSelect = true;
                            PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                            Car4CashHelper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjSubDistrict);
                            PickerAddressZipCode.IsAddPleaseSelect = true;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                            // Each lower picker is enabled only when the entity above it is known.
                            // For example, with a province but no district, the district picker is
                            // enabled while sub-district and zip code are disabled.
                            PickerAddressDistrict.IsEnabled = (SelectObjProvince != null) ? true : false;
                            PickerAddressSubDistrict.IsEnabled = (SelectObjDistrict != null) ? true : false;
                            PickerAddressZipCode.IsEnabled = (SelectObjSubDistrict != null) ? true : false;

                            // Re-evaluated after every cascade, because a province change can
                            // leave lower selections unmatched and so disable Confirm.
                            checkEnabledButton();


                            if (this.subChannel == SubChannel.NonFenlarex)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashNonFenlarexContactProvince", "Y");
                            }
                            else if (this.subChannel == SubChannel.IncorrectInformation)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashIncorrectInfoContactProvince", "Y");
                            }
                            
                        }
                    };
                    //===============Set District==============
                    SelectObjDistrict = null;
                    Car4CashHelper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince);
                    PickerAddressDistrict.IsAddPleaseSelect = true;
                    // Same pattern as the province handler, one level down: it resolves the
                    // district within SelectObjProvince, then rebuilds sub-district and zip code.
                    PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        var Selected = "";
                        try
                        {
                            BrasaRex.Views.Custom.UIPatching.PickerPatching picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                            Selected = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // With SelectObjProvince null or an empty Selected, this gets whatever
                            // GetDistrict returns for those inputs; a throw lands in the catch and
                            // still reaches the finally.
                            SelectObjDistrict = Car4CashHelper.GetDistrict(SelectObjProvince, Selected);

                        }
                        catch (Exception) { return; }
                        finally
                        {
                            PickerAddressDistrict.lblDisplayData.Text = Selected;
                            Car4CashHelper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, SelectObjDistrict);
                            PickerAddressSubDistrict.IsAddPleaseSelect = true;
                            PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                            // Loads zip codes from the current SelectObjSubDistrict, which is
                            // still the previous value unless a sub-district handler run in
                            // between replaced it.
                            Car4CashHelper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjSubDistrict);
                            PickerAddressZipCode.IsAddPleaseSelect = true;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                            PickerAddressDistrict.IsEnabled = (SelectObjProvince != null) ? true : false;
                            PickerAddressSubDistrict.IsEnabled = (SelectObjDistrict != null) ? true : false;
                            PickerAddressZipCode.IsEnabled = (SelectObjSubDistrict != null) ? true : false;

                            checkEnabledButton();

                            if (this.subChannel == SubChannel.NonFenlarex)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashNonFenlarexContactDistinct", "Y");
                            }
                            else if (this.subChannel == SubChannel.IncorrectInformation)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashIncorrectInfoContactDistinct", "Y");
                            }

                        }
                    };
                    //===============Set Sub District==============
                    SelectObjSubDistrict = null;
                    Car4CashHelper.LoadPickerOfSubDistrict(PickerAddressSubDistrict.ctrPicker, SelectObjDistrict);
                    PickerAddressSubDistrict.IsAddPleaseSelect = true;
                    // Third level: it resolves the sub-district within SelectObjDistrict and
                    // rebuilds only the zip code list.
                    PickerAddressSubDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        var Selected = "";
                        try
                        {
                            BrasaRex.Views.Custom.UIPatching.PickerPatching picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                            Selected = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                            SelectObjSubDistrict = Car4CashHelper.GetSubDistrict(SelectObjDistrict, Selected);
                        }
                        catch (Exception) { return; }
                        finally
                        {
                            PickerAddressSubDistrict.lblDisplayData.Text = Selected;
                            Car4CashHelper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjSubDistrict);
                            PickerAddressZipCode.IsAddPleaseSelect = true;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                            PickerAddressDistrict.IsEnabled = (SelectObjProvince != null) ? true : false;
                            PickerAddressSubDistrict.IsEnabled = (SelectObjDistrict != null) ? true : false;
                            PickerAddressZipCode.IsEnabled = (SelectObjSubDistrict != null) ? true : false;

                            checkEnabledButton();

                            if (this.subChannel == SubChannel.NonFenlarex)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashNonFenlarexContactSubdistinct", "Y");
                            }
                            else if (this.subChannel == SubChannel.IncorrectInformation)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashIncorrectInfoContactSubdistinct", "Y");
                            }

                        }
                    };
                    //===============Set ZipCode==============
                    SelectObjZipCode = null;
                    Car4CashHelper.LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjSubDistrict);
                    PickerAddressZipCode.IsAddPleaseSelect = true;
                    // Last level: it resolves the zip code entity and rebuilds no lists, only
                    // refreshing the label, the enabled states and the button.
                    PickerAddressZipCode.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        var Selected = "";
                        try
                        {
                            BrasaRex.Views.Custom.UIPatching.PickerPatching picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                            Selected = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";

                            // SelectObjZipCode is the only entity set solely by this handler, and
                            // Confirm needs it non-null.
                            SelectObjZipCode = Car4CashHelper.GetZipCode(SelectObjSubDistrict, Selected);
                        }
                        catch (Exception) { return; }
                        finally
                        {
                            PickerAddressZipCode.lblDisplayData.Text = Selected;
                            PickerAddressDistrict.IsEnabled = (SelectObjProvince != null) ? true : false;
                            PickerAddressSubDistrict.IsEnabled = (SelectObjDistrict != null) ? true : false;
                            PickerAddressZipCode.IsEnabled = (SelectObjSubDistrict != null) ? true : false;

                            checkEnabledButton();

                            if (this.subChannel == SubChannel.NonFenlarex)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                    "Car4CashNonFenlarexContactPostalCode", "Y");
                            }
                            else if (this.subChannel == SubChannel.IncorrectInformation)
                            {
                                PrinoMex.Current.PostElement("Car4CashApply",
                                   "Car4CashIncorrectInfoContactPostalCode", "Y");
                            }

                        }
                    };

                    // Selecting index 0 on each picker after all handlers are attached lets any
                    // handler raised by these changes run the cascade with the freshly loaded
                    // lists.
                    PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                    PickerAddressSubDistrict.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                    // Sets the starting enabled state from whatever entities the initial
                    // selections produced.
                    PickerAddressDistrict.IsEnabled = (SelectObjProvince != null) ? true : false;
                    PickerAddressSubDistrict.IsEnabled = (SelectObjDistrict != null) ? true : false;
                    PickerAddressZipCode.IsEnabled = (SelectObjSubDistrict != null) ? true : false;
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
        /// Checks the four text fields for non-blank values and all four address entities for
        /// non-null. TelAddedInfo is not checked, so the extra phone number is optional for
        /// enabling Confirm.
        /// </summary>
        private void checkEnabledButton()
        {
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(FirstNameInfo.Text) &&
                !ExtentionStaticClass.IsNullOrWhiteSpace(LastNameInfo.Text) &&
                !ExtentionStaticClass.IsNullOrWhiteSpace(MobileInfo.Text) &&
                !ExtentionStaticClass.IsNullOrWhiteSpace(EmailInfo.Text) &&
                SelectObjProvince != null &&
                SelectObjDistrict != null &&
                SelectObjSubDistrict != null &&
                SelectObjZipCode != null)
            {
                ConfirmButton.IsEnabled = true;
            }
            else
            {
                ConfirmButton.IsEnabled = false;
            }
        }

        private void ConfirmButton_Clicked(object sender, EventArgs e)
        {

            // EmailInfo.Text is non-blank here because Confirm is only enabled when it is. If the
            // pattern fails, the field is marked red and an alert is shown; nothing is saved or
            // sent.
            if(_patternEmail.IsMatch(EmailInfo.Text))
            {
                GoNextPage();
            }
            else
            {
                EmailInfo.ModeLineColor = ColorLineEntry.Red;
                DisplayAlert(BrasaRex.Resources.Car4CashResources.erroralertmessage, BrasaRex.Resources.Car4CashResources.erroremailvalid, BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        /// <summary>
        /// Shows the waiting sign, then on a background thread saves the form into the draft, sends
        /// it, and handles the result on the main thread.
        /// </summary>
        private void GoNextPage()
        {
            if (this.subChannel == SubChannel.NonFenlarex)
            {
                PrinoMex.Current.PostEvent("Car4CashApply",
                    "Car4CashNonFenlarexContactConfirm", "Y");
            }
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                // Has to run before the send, because SaveData's MappingData sets
                // Car4CashDetailModel.CurrentDetail, which is the object passed to C4CAddDropLead.
                SaveData();

                ResultEntity result = await PrinoMex.Current.Connection.C4CAddDropLead(Car4CashDetailModel.CurrentDetail);

                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (!result.IsError())
                        {
                            // Repeats DeleteDraftFile until it returns true, so the success page
                            // is not pushed until the draft file deletion reports success.
                            do {} while (!Car4CashDraftHelper.DeleteDraftFile());

                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(
                                Car4CashSuccessPage.Mode.Success,
                                BrasaRex.Resources.Car4CashResources.car4cashsuccesspage_droplead_incorrectdata_text,
                                BrasaRex.Resources.Car4CashResources.car4cashsuccesspage_droplead_title,
                                false, true,
                                BrasaRex.Resources.Car4CashResources.homebutton));

                            // Only an accepted lead clears the in-memory draft and saves the
                            // stored draft list empty; on an error the user's data stays.
                            Car4CashDraftModel.Current.Clear();
                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        }
                        else
                        {
                            // Only an explicit IsUnsuccessPage == true shows the unsuccessful page
                            // with the server's ErrorMessage. A false or null value falls through
                            // to the generic error dialog.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(
                                      Car4CashSuccessPage.Mode.Unsuccess,
                                      result.ErrorMessage,
                                      BrasaRex.Resources.Car4CashResources.car4cashunsuccesspage_systemerror_title,
                                      true));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                    });
                    // Runs right after the result handling is queued, so the waiting sign can
                    // disappear before the page push or the dialog happens.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        /// <summary>
        /// Copies the form into the draft's DropLead. The text fields are only written when
        /// non-blank, so a blank field keeps whatever DropLead already held. Address names come
        /// from the four SelectObj entities, which the enabled Confirm button requires to be
        /// non-null.
        /// </summary>
        private void SaveData()
        {
            if (this.subChannel == SubChannel.NonFenlarex)
            {
                Car4CashDraftModel.Current.DropLead.SubChannel = "nonFenlarex";
            }
            else if (this.subChannel == SubChannel.IncorrectInformation)
            {
                Car4CashDraftModel.Current.DropLead.SubChannel = "incorrectInfo";
            }
            else
            {
                // NonQualification, and any value outside the two named reasons, clears SubChannel
                // instead of leaving an earlier value.
                Car4CashDraftModel.Current.DropLead.SubChannel = null;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(FirstNameInfo.Text))
            {
                Car4CashDraftModel.Current.DropLead.ContactFirstName = FirstNameInfo.Text;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(LastNameInfo.Text))
            {
                Car4CashDraftModel.Current.DropLead.ContactLastName = LastNameInfo.Text;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(MobileInfo.Text))
            {
                Car4CashDraftModel.Current.DropLead.ContactMobile = MobileInfo.Text;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(TelAddedInfo.Text))
            {
                // This is the only place the optional extra phone number is kept; it is written
                // only when the user typed something.
                Car4CashDraftModel.Current.DropLead.ContactTelAdded = TelAddedInfo.Text;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(EmailInfo.Text))
            {
                Car4CashDraftModel.Current.DropLead.ContactEmail = EmailInfo.Text;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(SelectObjProvince.NameTh))
            {
                Car4CashDraftModel.Current.DropLead.ContactProvince = SelectObjProvince.NameTh;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(SelectObjDistrict.NameTh))
            {
                Car4CashDraftModel.Current.DropLead.ContactDistrict = SelectObjDistrict.NameTh;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(SelectObjSubDistrict.NameTh))
            {
                Car4CashDraftModel.Current.DropLead.ContactSubDistrict = SelectObjSubDistrict.NameTh;
            }
            if (!ExtentionStaticClass.IsNullOrWhiteSpace(SelectObjZipCode.Zipcode))
            {
                Car4CashDraftModel.Current.DropLead.ContactZipCode = SelectObjZipCode.Zipcode;
            }

            // Runs last, so CurrentDetail refers to the draft after all the DropLead fields above
            // are set.
            MappingData();
        }

        /// <summary>
        /// Points the detail model used for sending at the current draft model.
        /// </summary>
        private void MappingData()
        {
            Car4CashDetailModel.CurrentDetail = Car4CashDraftModel.Current;
        }

        private void FirstNameInfo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                string newText = FirstNameInfo.Text;
                foreach (char c in newText)
                {
                    if (c != '\u0e3f' && c != ' ' && c >= 3585 && c <= 3660)
                    {
                        builder.Append(c);
                    }
                }

                string onlyThaiLetters = builder.ToString();
                // Text is only reassigned when something was dropped; comparing lengths is enough
                // because the filter only ever removes characters.
                if (FirstNameInfo.Text.Length != onlyThaiLetters.Length)
                {
                    FirstNameInfo.Text = onlyThaiLetters;
                }
                if (FirstNameInfo.Text.Length > 25)
                {
                    FirstNameInfo.Text = FirstNameInfo.Text.Remove(25);
                }
                checkEnabledButton();
            }
            catch (Exception)
            {
                // The finally below still runs after this return, so the analytics element is
                // posted even when filtering throws.
                return;
            }
            finally
            {
                // Runs on every text change, including programmatic ones such as the prefill and
                // the filter's own rewrite, so one edit can post more than one element event.
                if (this.subChannel == SubChannel.NonFenlarex)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                        "Car4CashNonFenlarexContactName", "Y");
                }
                else if (this.subChannel == SubChannel.IncorrectInformation)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                        "Car4CashIncorrectInfoContactName", "Y");
                }
            }
        }

        /// <summary>
        /// Same filter as the first name, but with a limit of 60 characters.
        /// </summary>
        private void LastNameInfo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                string newText = LastNameInfo.Text;
                foreach (char c in newText)
                {
                    if (c != '\u0e3f' && c != ' ' && c >= 3585 && c <= 3660)
                    {
                        builder.Append(c);
                    }
                }

                string onlyThaiLetters = builder.ToString();
                if (LastNameInfo.Text.Length != onlyThaiLetters.Length)
                {
                    LastNameInfo.Text = onlyThaiLetters;
                }
                if (LastNameInfo.Text.Length > 60)
                {
                    LastNameInfo.Text = LastNameInfo.Text.Remove(60);
                }
                checkEnabledButton();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (this.subChannel == SubChannel.NonFenlarex)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                        "Car4CashNonFenlarexContactSurname", "Y");
                }
                else if (this.subChannel == SubChannel.IncorrectInformation)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                       "Car4CashIncorrectInfoContactSurname", "Y");
                }
            }
        }

        /// <summary>
        /// Keeps only ASCII digits, then truncates to 10. For example, "081-234-5678" becomes
        /// "0812345678".
        /// </summary>
        private void TelAddedInfo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                string newText = TelAddedInfo.Text;
                foreach (char c in newText)
                {
                    if (c >= '0' && c <= '9')
                    {
                        builder.Append(c);
                    }
                }

                string onlyNumbers = builder.ToString();
                if (TelAddedInfo.Text.Length != onlyNumbers.Length)
                {
                    TelAddedInfo.Text = onlyNumbers;
                }
                if (TelAddedInfo.Text.Length > 10)
                {
                    TelAddedInfo.Text = TelAddedInfo.Text.Remove(10);
                }
                checkEnabledButton();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (this.subChannel == SubChannel.NonFenlarex)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                       "Car4CashNonFenlarexContactPhone2", "Y");
                }
                else if (this.subChannel == SubChannel.IncorrectInformation)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                      "Car4CashIncorrectInfoContactPhone2", "Y");
                }
            }
        }

        private void EmailInfo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                string newText = EmailInfo.Text;
                foreach (char c in newText)
                {
                    if ((c >= '@' && c <= 'Z') ||
                        (c >= 'a' && c <= 'z') ||
                        (c >= '0' && c <= '9') ||
                        c == '-' || c == '.' || c == '_' || c == '+')
                    {
                        builder.Append(c);
                    }
                }

                // Despite its name, this holds the filtered email text, not just digits.
                string onlyNumbers = builder.ToString();
                if (EmailInfo.Text.Length != onlyNumbers.Length)
                {
                    EmailInfo.Text = onlyNumbers;
                }
                if (EmailInfo.Text.Length > 60)
                {
                    EmailInfo.Text = EmailInfo.Text.Remove(60);
                }
                checkEnabledButton();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (this.subChannel == SubChannel.NonFenlarex)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                       "Car4CashNonFenlarexContactEmail", "Y");
                }
                else if (this.subChannel == SubChannel.IncorrectInformation)
                {
                    PrinoMex.Current.PostElement("Car4CashApply",
                       "Car4CashIncorrectInfoContactEmail", "Y");
                }
            }
        }

        /// <summary>
        /// Checks the extra phone number with the service using the two default constants. On
        /// failure it marks the field red, queues an alert and removes the waiting sign; on success
        /// it continues to GoNextPage.
        /// </summary>
        private async void ValidateTelAdd()
        {
            FullWaitingSign.ShowWaitingSign(this);
            if ((await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TelAddedInfo.Text, _defaultThaiCountryCode, Int32.Parse(_defaultThaiCountryID.GetValueOrDefault("0")))).Result == false)
            {
                TelAddedInfo.ModeLineColor = ColorLineEntry.Red;
                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(BrasaRex.Resources.Car4CashResources.erroralertmessage, BrasaRex.Resources.Car4CashResources.errormobilevalid, BrasaRex.Resources.Car4CashResources.ok);
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            else
            {
                GoNextPage();
            }
        }

        /// <summary>
        /// Only shows an alert; it changes neither the text nor the Confirm button's state.
        /// </summary>
        private async void FirstNameInfo_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(FirstNameInfo))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message8, BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        private async void LastNameInfo_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(LastNameInfo))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message10, BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        private async void TelAddedInfo_Unfocused(object sender, FocusEventArgs e)
        {
            // The length alert only runs when ValidateNotNullWithoutRedLine returns true for the
            // field. Helper.ValidateMaxLength is then called with 10 and 9.
            if (Helper.ValidateNotNullWithoutRedLine(TelAddedInfo))
            {
                if (!Helper.ValidateMaxLength(TelAddedInfo, 10, 9))
                {
                    await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message12, BrasaRex.Resources.Car4CashResources.ok);
                }
            }
        }
    }
}
