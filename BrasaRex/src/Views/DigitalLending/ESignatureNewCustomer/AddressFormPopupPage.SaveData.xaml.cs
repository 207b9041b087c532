/*
 * Writes the address typed into this popup into the shared draft model singleton
 * IFinSaveDraftModel.Instance.ESignSaveAllDataModel, in one of three field groups chosen by
 * addressType: 0 for IDCard_ fields, 1 for Current_ fields and 2 for Office_ fields. SaveData
 * copies the on-screen entries and the selected sub-district, district, province and zipcode
 * objects. The two SaveIDCardAddressTo methods instead copy the IDCard_ fields already held in the
 * model. Same-as-ID-card flags are kept on PrinoMex.Current, and OnAppearing reads one of them
 * back during its one-time setup guarded by _loaded. ChangeStyle switches the form between a
 * dimmed state with emptied pickers and an editable state with reloaded pickers, according to
 * IsSameIDCardAddress.
 */
using Newtonsoft.Json;
using BrasaRex.Model.DigitalLending.ESignatureNewCustomer.NewCustomerForm.CustomerFormList;
using BrasaRex.ORM.SQLite.HistoricalEntiry;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESign;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.PopupForm;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Copies the form into the draft model under the prefix picked by addressType. A value
        /// other than 0, 1 or 2 matches no case and writes nothing. Every case reads properties of
        /// SelectObjSubDistrict, SelectObjDistrict, SelectObjProvince and SelectObjZipCode, so all
        /// four must be non-null when this runs, or the property read throws.
        /// </summary>
        private void SaveData()
        {
            switch (this.addressType)
            {
                case 0:
                    {
                        // Entry text is stored as it stands, so an empty entry stores an empty
                        // string and a null Text stores null.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address = this.AddressNoEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo = this.MooEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village = this.VillageEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi = this.SoiEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road = this.RoadEntry.Text;
                        // Each location level is stored as a pair: the _Des field takes the
                        // readable value (NameTh, or Zipcode for the zipcode) and the plain field
                        // takes the object's id.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des = this.SelectObjSubDistrict.NameTh;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District = this.SelectObjSubDistrict.SubDistrictId;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des = this.SelectObjDistrict.NameTh;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District = this.SelectObjDistrict.DistrictId;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des = this.SelectObjProvince.NameTh;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province = this.SelectObjProvince.ProvinceId;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des = this.SelectObjZipCode.Zipcode;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode = this.SelectObjZipCode.ZipcodeId;
                        break;
                    }
                case 1:
                    {
                        // Same mapping as case 0, written to the Current_ fields instead.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address = this.AddressNoEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo = this.MooEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village = this.VillageEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi = this.SoiEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road = this.RoadEntry.Text;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des = this.SelectObjSubDistrict.NameTh;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District = this.SelectObjSubDistrict.SubDistrictId;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des = this.SelectObjDistrict.NameTh;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District = this.SelectObjDistrict.DistrictId;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des = this.SelectObjProvince.NameTh;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province = this.SelectObjProvince.ProvinceId;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des = this.SelectObjZipCode.Zipcode;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode = this.SelectObjZipCode.ZipcodeId;

                        // Records the checkbox state on PrinoMex.Current. OnAppearing reads this
                        // flag back to initialise the checkbox for address types 0 and 1.
                        PrinoMex.Current.IsCurrentAddressSameIDCardAddress = this.IsSameIDCardAddress;
                        // The status is stored twice: as the id that GetLovId finds for the
                        // picker's display text in the ADDRESS_STATUS list, and as the display
                        // text itself.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status = BrasaRex.Views.DigitalLending.IFin.IFinHelper.GetLovId(Helper.ObjToStr(this.PickerRegisterAddressStatus.ctrPicker.SelectedItem), "ADDRESS_STATUS");
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des = Helper.ObjToStr(this.PickerRegisterAddressStatus.ctrPicker.SelectedItem);

                        // The owned-home test accepts the code HOME_PERSONAL in any letter case or
                        // the Thai label compared exactly. It reads the wrapper's SelectedItem,
                        // while the status fields above read ctrPicker.SelectedItem.
                        // IsInstallmentCompleted then picks BURDEN_FREE or BETWEEN_INSTALLMENT,
                        // each paired with its own Thai description.
                        if ("HOME_PERSONAL".Equals(Helper.ObjToStr(this.PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) || "บ้านตนเอง".Equals(Helper.ObjToStr(this.PickerRegisterAddressStatus.SelectedItem)))
                        {
                            if (IsInstallmentCompleted)
                            {
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "ปลอดภาระ";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BURDEN_FREE";
                            }
                            else
                            {
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "อยู่ระหว่างผ่อนชำระ";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BETWEEN_INSTALLMENT";
                            }
                        }
                        else
                        {
                            // Any other status empties both home-ownership fields, so a value from
                            // an earlier owned-home choice is not carried forward.
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = string.Empty;
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = string.Empty;
                        }

                        break;
                    }
                case 2:
                    {
                        // The company name comes from its own entry. Unlike cases 0 and 1, the
                        // VillageEntry text is stored as Office_Building.
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = this.CompanyNameEntry.Text;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address = this.AddressNoEntry.Text;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo = this.MooEntry.Text;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building = this.VillageEntry.Text;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi = this.SoiEntry.Text;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road = this.RoadEntry.Text;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des = this.SelectObjSubDistrict.NameTh;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District = this.SelectObjSubDistrict.SubDistrictId;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des = this.SelectObjDistrict.NameTh;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District = this.SelectObjDistrict.DistrictId;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des = this.SelectObjProvince.NameTh;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province = this.SelectObjProvince.ProvinceId;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des = this.SelectObjZipCode.Zipcode;
                        BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode = this.SelectObjZipCode.ZipcodeId;

                        // Records the office flag on PrinoMex.Current. OnAppearing does not read
                        // this flag back, because the office form always starts unchecked.
                        PrinoMex.Current.IsOfficeAddressSameIDCardAddress = this.IsSameIDCardAddress;
                        // The office title pair is written only when ValidateNotNullWithoutRedLine
                        // returns true for the picker. Otherwise Office_Title and Office_Title_Des
                        // keep whatever they held before.
                        if (IFinHelper.ValidateNotNullWithoutRedLine(this.PickerOfficeAddressStatus))
                        {
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des = Helper.ObjToStr(this.PickerOfficeAddressStatus.ctrPicker.SelectedItem);
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title = BrasaRex.Views.DigitalLending.IFin.IFinHelper.GetLovId(Helper.ObjToStr(this.PickerOfficeAddressStatus.ctrPicker.SelectedItem), "OFFICE_TITLE");
                        }

                        // Both phone values pass through Helper.ObjToStr before they are stored.
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 = Helper.ObjToStr(this.EntryOfficeAddPhone.Text);
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To = Helper.ObjToStr(this.EntryOfficeExtensionPhone.Text);
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills the Current_ fields from the model's IDCard_ fields, not from the screen, so the
        /// result is whatever those fields hold at call time. Null text fields become "", while the
        /// province and zipcode pairs fall back to "0". For example, a null IDCard_Province gives
        /// "0" in both Current_Province and Current_Province_Des only if IDCard_Province_Des is
        /// also null.
        /// </summary>
        private void SaveIDCardAddressToCurrentAddress()
        {
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District ?? "";
            // Province and zipcode, both description and id, default to "0" rather than "" when
            // the source is null.
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des ?? "0";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province ?? "0";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des ?? "0";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode ?? "0";

            // The flag and the address status still come from this page's checkbox state and
            // picker, not from the ID-card data.
            PrinoMex.Current.IsCurrentAddressSameIDCardAddress = this.IsSameIDCardAddress;
            // The address status id and its display text are both written here. The home-ownership pair
            // below is set only for an owned home; for any other status the earlier pair is left
            // as it was.
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status = BrasaRex.Views.DigitalLending.IFin.IFinHelper.GetLovId(Helper.ObjToStr(this.PickerRegisterAddressStatus.ctrPicker.SelectedItem), "ADDRESS_STATUS");
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des = Helper.ObjToStr(this.PickerRegisterAddressStatus.ctrPicker.SelectedItem) ?? string.Empty;

            // Same owned-home test as in SaveData: the code in any case, or the exact Thai label.
            if ("HOME_PERSONAL".Equals(Helper.ObjToStr(this.PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) || "บ้านตนเอง".Equals(Helper.ObjToStr(this.PickerRegisterAddressStatus.SelectedItem)))
            {
                if (IsInstallmentCompleted)
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "ปลอดภาระ";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BURDEN_FREE";
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "อยู่ระหว่างผ่อนชำระ";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BETWEEN_INSTALLMENT";
                }
            }
        }

        /// <summary>
        /// Fills the Office_ fields from the model's IDCard_ fields. Office_Name is the one address
        /// field still taken from the screen, and a null entry is stored as an empty string.
        /// IDCard_Village is copied into Office_Building, matching the entry mapping in SaveData
        /// case 2.
        /// </summary>
        private void SaveIDCardAddressToOfficeAddress()
        {
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = this.CompanyNameEntry.Text ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des ?? "";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District ?? "";
            // As in the current-address copy, the province and zipcode pairs default to "0" and
            // the text fields default to "".
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des ?? "0";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province ?? "0";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des ?? "0";
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode ?? "0";

            // The office title, phone and extension below are read from this page's controls,
            // exactly as in SaveData case 2.
            PrinoMex.Current.IsOfficeAddressSameIDCardAddress = this.IsSameIDCardAddress;
            if (IFinHelper.ValidateNotNullWithoutRedLine(this.PickerOfficeAddressStatus))
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des = Helper.ObjToStr(this.PickerOfficeAddressStatus.ctrPicker.SelectedItem);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title = BrasaRex.Views.DigitalLending.IFin.IFinHelper.GetLovId(Helper.ObjToStr(this.PickerOfficeAddressStatus.ctrPicker.SelectedItem), "OFFICE_TITLE");
            }
            
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 = Helper.ObjToStr(this.EntryOfficeAddPhone.Text);
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To = Helper.ObjToStr(this.EntryOfficeExtensionPhone.Text);
        }

        /// <summary>
        /// Empties the six text entries and moves the four location pickers to index 0. Index 0
        /// selects the first item; it does not clear the selection, which in Xamarin.Forms would be
        /// -1.
        /// </summary>
        private void ClearData()
        {
            this.CompanyNameEntry.Text = string.Empty;
            this.AddressNoEntry.Text = string.Empty;
            this.MooEntry.Text = string.Empty;
            this.VillageEntry.Text = string.Empty;
            this.SoiEntry.Text = string.Empty;
            this.RoadEntry.Text = string.Empty;

            ProvincePicker.ctrPicker.SelectedIndex = 0;
            SubdistrictPicker.ctrPicker.SelectedIndex = 0;
            DistrictPicker.ctrPicker.SelectedIndex = 0;
            ZipcodePicker.ctrPicker.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the waiting sign while the form is restyled. When IsSameIDCardAddress is true,
        /// labels are dimmed, every input gets IsDashleLine and the pickers are emptied. Otherwise
        /// the styling is reversed and the pickers are rebuilt. The sign is removed after either
        /// branch.
        /// </summary>
        private async Task ChangeStyle()
        {
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            var grayColor = (Color)Application.Current.Resources["GrayColor"];
            // Labels are set to 0.35 opacity for the same-as-ID-card state and back to 1 for the
            // editable state.
            double opacityLabel = 0.35;
            double opacityNormal = 1;

            // change style to disable
            if (IsSameIDCardAddress == true)
            {
                AddressNoLabel.Opacity = opacityLabel;
                MooLabel.Opacity = opacityLabel;
                VillageLabel.Opacity = opacityLabel;
                SoiLabel.Opacity = opacityLabel;
                RoadLabel.Opacity = opacityLabel;
                ProvinceLabel.Opacity = opacityLabel;
                SubdistrictLabel.Opacity = opacityLabel;
                DistrictLabel.Opacity = opacityLabel;
                ZipcodeLabel.Opacity = opacityLabel;

                // IsDashleLine is switched on all nine inputs together, the five entries and the
                // four pickers, and the else branch switches the same nine back.
                AddressNoEntry.IsDashleLine = true;
                MooEntry.IsDashleLine = true;
                VillageEntry.IsDashleLine = true;
                SoiEntry.IsDashleLine = true;
                RoadEntry.IsDashleLine = true;
                ProvincePicker.IsDashleLine = true;
                SubdistrictPicker.IsDashleLine = true;
                DistrictPicker.IsDashleLine = true;
                ZipcodePicker.IsDashleLine = true;

                // Clearing the items removes every location choice. The else branch restores them
                // through SetLayoutInitial and the type-specific picker setup.
                ProvincePicker.ctrPicker.Items.Clear();
                DistrictPicker.ctrPicker.Items.Clear();
                SubdistrictPicker.ctrPicker.Items.Clear();
                ZipcodePicker.ctrPicker.Items.Clear();
            }
            else
            {
                AddressNoLabel.Opacity = opacityNormal;
                MooLabel.Opacity = opacityNormal;
                VillageLabel.Opacity = opacityNormal;
                SoiLabel.Opacity = opacityNormal;
                RoadLabel.Opacity = opacityNormal;
                ProvinceLabel.Opacity = opacityNormal;
                SubdistrictLabel.Opacity = opacityNormal;
                DistrictLabel.Opacity = opacityNormal;
                ZipcodeLabel.Opacity = opacityNormal;

                AddressNoEntry.IsDashleLine = false;
                MooEntry.IsDashleLine = false;
                VillageEntry.IsDashleLine = false;
                SoiEntry.IsDashleLine = false;
                RoadEntry.IsDashleLine = false;
                ProvincePicker.IsDashleLine = false;
                SubdistrictPicker.IsDashleLine = false;
                DistrictPicker.IsDashleLine = false;
                ZipcodePicker.IsDashleLine = false;

                // Awaited so the base layout is rebuilt before SetPickerCurrentAddress or
                // SetPickerOfficeAddress runs. Address type 0 gets only the base layout.
                await this.SetLayoutInitial();

                if (this.addressType == 1)
                {
                    this.SetPickerCurrentAddress();
                }

                if (this.addressType == 2)
                {
                    this.SetPickerOfficeAddress();
                }
            }

            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Runs each time the page appears. The title and page tag are set on every appearance,
        /// while the form setup runs only until it first completes.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // flagTag becomes false in the first block that matches, so at most one title is
                // set and TagPostPageView is called at most once per appearance. An addressType
                // outside 0 to 2 leaves the title unchanged and makes no call.
                bool flagTag = true;

                if (flagTag && this.addressType == 0)
                {
                    flagTag = false;
                    this.Title = "IDCardAddress";
                    BrasaRex.Views.DigitalLending.IFin.IFinHelper.TagPostPageView(this);
                }

                if (flagTag && this.addressType == 1)
                {
                    flagTag = false;
                    this.Title = "CurrentAddress";
                    BrasaRex.Views.DigitalLending.IFin.IFinHelper.TagPostPageView(this);
                }

                if (flagTag && this.addressType == 2)
                {
                    flagTag = false;
                    this.Title = "WorkAddress";
                    BrasaRex.Views.DigitalLending.IFin.IFinHelper.TagPostPageView(this);
                }

                // Called on every appearance, before the one-time setup.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                // _loaded is set true only after the setup finishes. If SetLayoutInitial or a
                // later step throws, the catch skips that assignment, so the next appearance runs
                // the setup again.
                if (this._loaded == false)
                {
                    // Awaited on the UI thread, so the type-specific setup below runs after the
                    // layout is ready.
                    await this.SetLayoutInitial();

                    if (this.addressType == 0)
                    {
                        this.IsIdCardAddress = true;
                        // The ID-card form also reads IsCurrentAddressSameIDCardAddress.
                        // GetValueOrDefault gives false when the flag was never set.
                        // IsNotSameIDCardAddress is always kept as the inverse of
                        // IsSameIDCardAddress.
                        this.IsSameIDCardAddress = PrinoMex.Current.IsCurrentAddressSameIDCardAddress.GetValueOrDefault();
                        this.CheckBoxAddress.IsChecked = this.IsSameIDCardAddress;
                        this.IsNotSameIDCardAddress = !this.IsSameIDCardAddress;
                    }

                    if (this.addressType == 1)
                    {
                        this.IsCurrentAddress = true;
                        this.IsSameIDCardAddress = PrinoMex.Current.IsCurrentAddressSameIDCardAddress.GetValueOrDefault();
                        this.CheckBoxAddress.IsChecked = this.IsSameIDCardAddress;
                        this.IsNotSameIDCardAddress = !this.IsSameIDCardAddress;

                        // The pickers are loaded only after the flags and checkbox are set.
                        this.SetPickerCurrentAddress();
                    }

                    if (this.addressType == 2)
                    {
                        this.IsOfficeAddress = true;
                        this.CheckboxTerm.IsVisible = false;
                        // The office form always starts unchecked and hides CheckboxTerm.
                        // IsEnableFieldInput is therefore true.
                        this.IsSameIDCardAddress = false;
                        this.CheckBoxAddress.IsChecked = this.IsSameIDCardAddress;
                        this.IsNotSameIDCardAddress = !this.IsSameIDCardAddress;

                        this.IsEnableFieldInput = this.IsSameIDCardAddress == false;
                        this.SetPickerOfficeAddress();
                    }

                    this._loaded = true;
                }



                // Runs on every appearance, not only the first, so the next button reflects the
                // current state each time the page returns.
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                // Because OnAppearing is async void, no caller can await it to observe a failure.
                // This catch sends every exception from the tagging, layout or setup steps to
                // DebugError.
                BrasaRex.Views.DigitalLending.Helper.DebugError(this, ex);
            }
        }
    }
}
