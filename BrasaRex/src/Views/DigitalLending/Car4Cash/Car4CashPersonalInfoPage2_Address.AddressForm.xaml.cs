/*
 * Handles the address step of the Car4Cash form. The user either keeps the address held in the
 * _…FromCustInfo fields or types a new one with an address line and province, district,
 * sub-district and zip-code pickers. Each change handler calls ValidateForm, which switches
 * NextButton on only when the fields required by the active mode are filled; the checkbox, picker
 * and phone handlers also post an element through PrinoMex.Current.PostElement. Focus-loss
 * handlers only show alerts. On Next, SaveData writes the choice into Car4CashDraftModel.Current,
 * and the draft is sent, stored locally and followed by navigation.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashPersonalInfoPage2_Address : ContentPage
    {
        /// <summary>
        /// Toggles between the same-address and new-address layouts. The element is posted with "Y"
        /// on every click, whichever way the box is turned.
        /// </summary>
        void OnCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply",
                    "Car4CashFenlarexCustomerAddressSameAsCitizen",
                    "Y");

                // The state is flipped before the branch, so the branch shows the layout for the
                // new state.
                IsUseRegisterAddress = !IsUseRegisterAddress;
                if (IsUseRegisterAddress == true)
                {
                    ImageCheckBoxIcon = ImageSource.FromResource(PathCheckBoxTick);
                    SameAddressStack.IsVisible = true;
                    NewAddressStack.IsVisible = false;
                }
                else
                {
                    // Leaving same-address mode clears the new-address inputs and nulls the
                    // SelectObj fields, so ValidateForm keeps Next off until every picker is
                    // chosen again.
                    ClearAllField();
                    ImageCheckBoxIcon = ImageSource.FromResource(PathCheckBoxEmpty);
                    SameAddressStack.IsVisible = false;
                    NewAddressStack.IsVisible = true;
                }
                // Revalidation is needed because the two modes require different fields:
                // same-address needs only the status picker.
                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void OnAddressLineTextChange(object sender, EventArgs e)
        {
          
            try
            {
                // The counter shows the current length out of 50, e.g. 12 characters gives
                // "(12/50)". If Text is null, Length throws, the catch logs it, and validation is
                // skipped for that change.
                RegisterNewAddressLabelCount.Text = $"({EntryRegisterNewAddress.Text.Length}/50)";
                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The picker handlers differ only in the element name they post. None reads the selection;
        /// ValidateForm relies on the SelectObj fields instead.
        /// </summary>
        void OnProvinceIndexChanged(object sender, EventArgs e)
        {
          
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply",
                    "Car4CashFenlarexCustomerAddressProvince",
                    "Y");

                ValidateForm(sender, e);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void OnDistrictIndexChanged(object sender, EventArgs e)
        {
          
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply",
                    "Car4CashFenlarexCustomerAddressDistrict",
                    "Y");

                ValidateForm(sender, e);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void OnSubDistrictIndexChamged(object sender, EventArgs e)
        {
           
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply",
                    "Car4CashFenlarexCustomerAddressSubDistrict",
                    "Y");

                ValidateForm(sender, e);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void OnZipCodeIndexChanged(object sender, EventArgs e)
        {
          
            try
            {
                PrinoMex.Current.PostElement("Car4CashApply",
                    "Car4CashFenlarexCustomerAddressPostalCode",
                    "Y");

                ValidateForm(sender, e);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void OnAddPhoneLineChanged(object sender, EventArgs e)
        {

            try
            {
                PrinoMex.Current.PostElement("Car4CashApply",
                    "Car4CashFenlarexCustomerAddressPhone2",
                    "Y");

                // ValidateForm never inspects EntryAddPhone, so this call only re-checks the other
                // fields.
                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Nulls all four SelectObj fields and empties the address line. Only the province picker
        /// has its index and label reset.
        /// </summary>
        void ClearAllField()
        {
            this.SelectObjProvince = null;
            this.SelectObjDistrict = null;
            this.SelectObjSubDistrict = null;
            this.SelectObjZipCode = null;

            this.EntryRegisterNewAddress.Text = "";
            this.PickerRegisterProvince.ctrPicker.SelectedIndex = 0;
            // The label is refreshed after the index change so the shown text matches the item now
            // at index 0.
            this.PickerRegisterProvince.lblDisplayData.Text = Helper.ObjToStr(PickerRegisterProvince.SelectedItem);
        }

        /// <summary>
        /// Copies the page state into Car4CashDraftModel.Current.Page2AddressInfo. The mode flag,
        /// the customer-info phone and the added phone are stored in both modes, and only the
        /// address source changes.
        /// </summary>
        void SaveData()
        {
            Car4CashDraftModel.Current.Page2AddressInfo.IsUseRegisterAddress = this.IsUseRegisterAddress;
            Car4CashDraftModel.Current.Page2AddressInfo.PhoneNo = this._phoneFromCustInfo;
            Car4CashDraftModel.Current.Page2AddressInfo.AddedPhoneNo = this.EntryAddPhone.Text;

            if (IsUseRegisterAddress == true)
            {
                // The address status is read from the picker in both branches, because it is
                // required in both modes.
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterAddressStatus = Helper.ObjToStr(this.PickerRegisterAddressStatus.SelectedItem);
                // In same-address mode the stored address comes from the _…FromCustInfo fields,
                // not from any input on this page.
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterAddress = this._addressLineFromCustInfo;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterProvince = this._provinceFromCustInfo;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterDistrict = this._districtFromCustInfo;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterSubDistrict = this._subDistrictFromCustInfo;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterZipCode = this._zipCodeFromCustInfo;
            }
            else
            {
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterAddressStatus = Helper.ObjToStr(this.PickerRegisterAddressStatus.SelectedItem);
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterAddress = this.EntryRegisterNewAddress.Text;
                // In new-address mode the pickers' display-label texts are saved, not the
                // SelectObj objects.
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterProvince = this.PickerRegisterProvince.lblDisplayData.Text;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterDistrict = this.PickerRegisterDistrict.lblDisplayData.Text;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterSubDistrict = this.PickerRegisterSubDistrict.lblDisplayData.Text;
                Car4CashDraftModel.Current.Page2AddressInfo.RegisterZipCode = this.PickerRegisterZipCode.lblDisplayData.Text;
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure disables NextButton and returns. For example,
        /// in new-address mode a whitespace-only address line disables Next whatever the pickers
        /// hold.
        /// </summary>
        public void ValidateForm(object sender, EventArgs e)
        {
            // While IsUseRegisterAddress is null, the button is left in whatever state it already
            // has.
            if (this.IsUseRegisterAddress != null)
            {
                if (this.IsUseRegisterAddress == false)
                {
                    if (EntryRegisterNewAddress.Text.IsNullOrWhiteSpace() == true)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                    if (PickerRegisterAddressStatus.SelectedIndex < 0)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                    if (this.SelectObjProvince == null)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                    if (this.SelectObjDistrict == null)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                    if (this.SelectObjSubDistrict == null)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                    if (this.SelectObjZipCode == null)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                }
                else
                {
                    if (PickerRegisterAddressStatus.SelectedIndex < 0)
                    {
                        NextButton.IsEnabled = false;
                        return;
                    }
                }
                // This line is reached only after every check for the active mode has passed.
                NextButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Saves the page, posts the Next event, then sends the draft from a background task so the
        /// waiting sign can show during the server call.
        /// </summary>
        void NextButton_Clicked(object sender, EventArgs e)
        {
            // SaveData runs on the UI thread before Task.Run, so the draft already holds this
            // page's values when it is sent.
            SaveData();
            PrinoMex.Current.PostEvent("Car4CashApply",
                                            "Car4CashFenlarexCustomerAddressNext",
                                            "Y");

            Task.Run(async () =>
            {
                // The save point and timestamp are set before the call, because LatestSavePoint is
                // passed to C4CSaveDraftData.
                Car4CashDraftModel.Current.LatestSavePoint = 3;
                Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;

                FullWaitingSign.ShowWaitingSign(this);

                var result = await PrinoMex.Current.Connection.C4CSaveDraftData(
                Car4CashDraftModel.Current.DraftId,
                Car4CashDraftModel.Current.LatestSavePoint);

                try
                {
                    // Local storage and navigation are sent to the main thread because they touch
                    // pages. The draft list is saved locally whether or not the server result is
                    // an error.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        //save request in local db
                        Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        if (!result.IsError())
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPersonalInfoPage3_Income());
                        }
                        else
                        {
                            // A server error sends the user to Car4CashSuccessPage in Unsuccess
                            // mode instead of the income page.
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess,String.Empty,String.Empty,true,true, null));
                        }
                    });
                    // BeginInvokeOnMainThread only schedules the delegate, so this removal runs
                    // without waiting for the local save or navigation.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }

                finally
                {

                }
            });
        }

        /// <summary>
        /// Going back calls no SaveData, so edits made on this page are not written to the draft.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Each focus-loss validator below only shows its alert when the field is empty. It neither
        /// changes NextButton nor blocks leaving the field.
        /// </summary>
        async void PickerRegisterAddressStatus_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (Car4CashHelper.ValidateNotNull(PickerRegisterAddressStatus) == false)
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message19, Car4CashResources.ok);
            }
        }

        async void EntryRegisterNewAddress_Unfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNull(EntryRegisterNewAddress) == false)
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message20, Car4CashResources.ok);
            }
        }

        async void PickerRegisterAddressProvince_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (Car4CashHelper.ValidateNotNull(PickerRegisterProvince) == false)
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message15, Car4CashResources.ok);
            }
        }

        async void PickerRegisterAddressDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (Car4CashHelper.ValidateNotNull(PickerRegisterDistrict) == false)
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message16, Car4CashResources.ok);
            }
        }

        async void PickerRegisterAddressSubDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNull(PickerRegisterSubDistrict) == false)
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message17, Car4CashResources.ok);
            }
        }

        async void PickerRegisterAddressZipCode_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (Car4CashHelper.ValidateNotNull(PickerRegisterZipCode) == false)
            {
                await DisplayAlert("", Car4CashResources.car4cash_alert_message18, Car4CashResources.ok);
            }
        }

        /// <summary>
        /// The extra phone is optional: its length is checked only when the entry is not empty, and
        /// an empty entry raises no alert.
        /// </summary>
        async void EntryAddPhone_Unfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNull(EntryAddPhone) == true)
            {
                if (Helper.ValidateMaxLength(EntryAddPhone, 10,
                   9) == false)
                {
                    await DisplayAlert("", Car4CashResources.car4cash_alert_message12, Car4CashResources.ok);
                }
            }
        }
    }
}
