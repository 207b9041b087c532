/*
 * Runs an address step of a multi-page form with two four-level picker cascades (province,
 * district, sub-district, zip code), one for the registered address and one for the office. It
 * also has entries for address text, phones and email, and a checkbox that swaps a same-address
 * section for a new-address section. Loading fetches the province tree into the shared
 * IFinModel.Instance.IFinProvinceData and wires every picker. Choosing a level resolves that
 * level's entity into a SelectObj field, rebuilds each lower picker from it, and enables a lower
 * picker only when the level above resolved. Saved draft values in
 * IFinSaveDraftModel.Instance.saveAllPageDataModel preselect pickers and fill entries. Next saves
 * the page, stores the draft for this step and pushes the revenue page.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Models.DigitalLending.IFin;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.PopUp;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPage2_AddressPage : ContentPage
    {
        /// <summary>
        /// Resolved entities behind the pickers, four for the registered address and four for the
        /// office. Each change handler writes one of them and reads the one a level up, so the
        /// lower lists are always built from these fields, not from picker text. A null field means
        /// that level has no match, and the picker below it is disabled.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjDistrict { get; set; }
        private DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }
        private DGLProvinceEntity SelectObjOfficeProvince { get; set; }
        private DGLDistrictEntity SelectObjOfficeDistrict { get; set; }
        private DGLSubDistrictEntity SelectObjOfficeSubDistrict { get; set; }
        private DGLZipCodeEntity SelectObjOfficeZipCode { get; set; }
        /// <summary>
        /// Where mail is sent: "01" current address, "02" office address, with its description.
        /// </summary>
        private string mailingAddress;
        private string mailingAddressDes;
        /// <summary>
        /// Guards BackButton_Clicked against repeat taps; starts true so the first tap always goes
        /// through.
        /// </summary>
        private bool _isBackButtonEnabled = true;
        /// <summary>
        /// Set while saved values are put back into the pickers, so the change handlers leave the
        /// lower levels alone.
        /// </summary>
        private bool RegisterAddressInitializing;
        /// <summary>
        /// Same role as RegisterAddressInitializing, but only for the office cascade. The two flags
        /// are separate, so restoring one address never silences the other address's handlers.
        /// </summary>
        private bool officeAddressInitializing;
        /// <summary>
        /// Which fields currently hold a valid value; Next is enabled when all do.
        /// </summary>
        private bool isCheckEntryMobile;
        private bool isCheckEntryOfficeAddress;
        private bool isCheckEntryOfficeName;
        private bool isCheckEntryRegisterNewAddress;
        private bool isCheckOfficeAddPhone;
        private bool isCheckOfficeTelephone;
        private bool isCheckPickerOfficeAddressStatus;
        private bool isCheckPickerOfficeDistrict;
        private bool isCheckPickerOfficeProvince;
        private bool isCheckPickerOfficeSubDistrict;
        private bool isCheckPickerOfficeZipCode;
        private bool isCheckPickerRegisterDistrict;
        private bool isCheckPickerRegisterProvince;
        private bool isCheckPickerRegisterSubDistrict;
        private bool isCheckPickerRegisterZipCode;
        private bool isCheckRadioButtonInstallment;
        private bool isCheckRadioButtonPost;
        private bool isCheckpickerRegisterAddressStatus;

        /// <summary>
        /// InitializeComponent must run first because every later step touches named XAML controls.
        /// The navigation bar is hidden because the page supplies its own back button. Loading then
        /// builds both cascades.
        /// </summary>
        public IFinPersonalInfoPage2_AddressPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            Loading();
        }

        /// <summary>
        /// Blocks on Task.Run(...).Wait() until the province tree is fetched and stored in
        /// IFinModel.Instance.IFinProvinceData, and every handler below reads that shared object.
        /// The two cascades are then built in separately queued main-thread blocks. Any exception
        /// is caught here, including the AggregateException that Wait raises when the fetch fails.
        /// In that case no cascade is queued and the waiting sign is still removed in finally.
        /// </summary>
        void Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Region - Load Data [IFinProvinceData]

                Task.Run(async () =>
                {
                    return IFinModel.Instance.IFinProvinceData = await SAL.PrinoMex.Current.Connection.IFinListAddressValue();

                }).Wait();

                // End Region - Load Data [IFinProvinceData]

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The four names that the restore step at the end of this block looks up; the
                    // condition there needs all four to be non-null.
                    string RegisterProvince = null;
                    string RegisterDistrict = null;
                    string RegisterSubDistrict = null;
                    string RegisterZipCode = null;

                    // Each level follows the same order: clear its entity, fill its picker from
                    // the level above, then attach its SelectedIndexChanged handler. Attaching
                    // after filling means the initial fill does not run the handler.
                    SelectObjProvince = null;
                    IFinHelper.LoadPickerOfProvince(PickerRegisterProvince.ctrPicker, IFinModel.Instance.IFinProvinceData.Provinces);
                    PickerRegisterProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (RegisterAddressInitializing)
                        {
                            return;
                        }

                        // Stays "" unless a valid item is read. The finally block always has a
                        // value to show, even when the lookup throws.
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            // Reads the item text only when the index is inside the list. For
                            // example, index -1 (nothing picked) or an index past a list that was
                            // just shortened gives "", so the lookup runs with an empty name.
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? Helper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Resolves the province by its trimmed display text. If nothing
                            // matches, the province field is left as GetProvince returns it, and
                            // the district picker below is disabled.
                            SelectObjProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            // Runs even when the lookup threw, so the label and the lower pickers
                            // always match the province field as it now stands.
                            PickerRegisterProvince.lblDisplayData.Text = SelectedItem;
                            // Setting a picker's SelectedIndex to 0 raises that picker's
                            // SelectedIndexChanged synchronously when the index actually changes.
                            // So the district handler may already have updated SelectObjDistrict
                            // before the sub-district list is built from it on the next line. When
                            // the index does not change, the older district entity is used.
                            IFinHelper.LoadPickerOfDistrict(PickerRegisterDistrict.ctrPicker, SelectObjProvince);
                            PickerRegisterDistrict.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                            PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                            PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                            // Enable rule shared by every handler: a picker is usable only when
                            // the entity one level up resolved. For example, a province with no
                            // match disables district, sub-district and zip.
                            PickerRegisterDistrict.IsEnabled = (SelectObjProvince != null);
                            PickerRegisterSubDistrict.IsEnabled = (SelectObjDistrict != null);
                            PickerRegisterZipCode.IsEnabled = (SelectObjSubDistrict != null);

                            // Passes the draft's saved district description to
                            // Helper.GetSelectOptionIndexByDisplay against the freshly loaded
                            // district list. The result goes on the wrapper's SelectedIndex, not
                            // on ctrPicker's.
                            PickerRegisterDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.District_Des);

                        }
                        // Runs after finally, so validation sees the rebuilt lower pickers and
                        // their enabled state.
                        ValidateData();
                    };

                    SelectObjDistrict = null;
                    IFinHelper.LoadPickerOfDistrict(PickerRegisterDistrict.ctrPicker, SelectObjProvince);
                    PickerRegisterDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (RegisterAddressInitializing)
                        {
                            return;
                        }

                        // District level: the same pattern as the province handler, but it
                        // resolves against SelectObjProvince and rebuilds only the sub-district
                        // and zip pickers.
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Looks up the district inside the currently resolved province, so the
                            // result depends on the province handler having run first.
                            SelectObjDistrict = IFinHelper.GetDistrict(SelectObjProvince, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            PickerRegisterDistrict.lblDisplayData.Text = SelectedItem;
                            IFinHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                            PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                            PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                            // The province enable state is recomputed here too, even though this
                            // handler does not change the province field.
                            PickerRegisterDistrict.IsEnabled = (SelectObjProvince != null);
                            PickerRegisterSubDistrict.IsEnabled = (SelectObjDistrict != null);
                            PickerRegisterZipCode.IsEnabled = (SelectObjSubDistrict != null);

                            // Reapplies the saved sub-district description once the sub-district
                            // list has been rebuilt from the new district.
                            PickerRegisterSubDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterSubDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District_Des);

                        }
                        ValidateData();
                    };

                    SelectObjSubDistrict = null;
                    IFinHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                    PickerRegisterSubDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (RegisterAddressInitializing)
                        {
                            return;
                        }
                        // Sub-district level: it reloads only the zip picker, because zip is the
                        // only level below it.
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Resolves within SelectObjDistrict; a null district makes the lookup
                            // throw or return nothing, and either way the finally block still
                            // runs.
                            SelectObjSubDistrict = IFinHelper.GetSubDistrict(SelectObjDistrict, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            PickerRegisterSubDistrict.lblDisplayData.Text = SelectedItem;
                            IFinHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                            PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;

                            PickerRegisterDistrict.IsEnabled = (SelectObjProvince != null);
                            PickerRegisterSubDistrict.IsEnabled = (SelectObjDistrict != null);
                            PickerRegisterZipCode.IsEnabled = (SelectObjSubDistrict != null);

                            // Reapplies the saved zip description to the rebuilt zip list.
                            PickerRegisterZipCode.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterZipCode.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode_Des);

                        }
                        ValidateData();
                    };

                    SelectObjZipCode = null;
                    IFinHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                    PickerRegisterZipCode.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (RegisterAddressInitializing)
                        {
                            return;
                        }
                        // Zip is the last level, so this handler only records the zip entity and
                        // refreshes the label and enabled states. It rebuilds no list.
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Looks up the zip inside the resolved sub-district by its trimmed
                            // text.
                            SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            PickerRegisterZipCode.lblDisplayData.Text = SelectedItem;
                            PickerRegisterDistrict.IsEnabled = (SelectObjProvince != null);
                            PickerRegisterSubDistrict.IsEnabled = (SelectObjDistrict != null);
                            PickerRegisterZipCode.IsEnabled = (SelectObjSubDistrict != null);
                        }
                        ValidateData();
                    };

                    // The handlers are attached by now, so each assignment that moves an index
                    // (for example from -1 to 0) runs that level's handler. Province item 0 is
                    // resolved, districts are rebuilt, and so on down to zip, in this top-down
                    // order.
                    PickerRegisterProvince.ctrPicker.SelectedIndex = 0;
                    PickerRegisterDistrict.ctrPicker.SelectedIndex = 0;
                    PickerRegisterSubDistrict.ctrPicker.SelectedIndex = 0;
                    PickerRegisterZipCode.ctrPicker.SelectedIndex = 0;
                    // Restore path: it picks each level by stored name instead of by index,
                    // walking down only while each level resolves.
                    if (RegisterProvince != null && RegisterDistrict != null && RegisterSubDistrict != null && RegisterZipCode != null)
                    {
                        try
                        {
                            // Set before any SelectedItem assignment below so that none of the
                            // four handlers reloads a list the restore is about to select from.
                            // The finally clears it, even on an exception, so user picks are
                            // handled normally afterwards.
                            RegisterAddressInitializing = true;
                            // Passes true as the third argument; the zip level below retries with
                            // false when the first lookup finds nothing.
                            SelectObjProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, RegisterProvince, true);
                            if (SelectObjProvince != null)
                            {
                                // Picks the Thai or English name by the current language before
                                // assigning it as SelectedItem. The label is then copied from
                                // whatever SelectedItem the picker accepted.
                                PickerRegisterProvince.ctrPicker.SelectedItem = SAL.PrinoMex.Current.Language == "th" ? SelectObjProvince.NameTh : SelectObjProvince.NameEn;
                                // The handlers are silenced here, so the lower list must be loaded
                                // by hand before the next level can be selected.
                                IFinHelper.LoadPickerOfDistrict(PickerRegisterDistrict.ctrPicker, SelectObjProvince);
                                PickerRegisterProvince.lblDisplayData.Text = PickerRegisterProvince.ctrPicker.SelectedItem as string;

                                SelectObjDistrict = IFinHelper.GetDistrict(SelectObjProvince, RegisterDistrict, true);
                                if (SelectObjDistrict != null)
                                {
                                    PickerRegisterDistrict.ctrPicker.SelectedItem = SAL.PrinoMex.Current.Language == "th" ? SelectObjDistrict.NameTh : SelectObjDistrict.NameEn;
                                    IFinHelper.LoadPickerOfSubDistrict(PickerRegisterSubDistrict.ctrPicker, SelectObjDistrict);
                                    PickerRegisterDistrict.lblDisplayData.Text = PickerRegisterDistrict.ctrPicker.SelectedItem as string;

                                    SelectObjSubDistrict = IFinHelper.GetSubDistrict(SelectObjDistrict, RegisterSubDistrict, true);
                                    if (SelectObjSubDistrict != null)
                                    {
                                        PickerRegisterSubDistrict.ctrPicker.SelectedItem = SAL.PrinoMex.Current.Language == "th" ? SelectObjSubDistrict.NameTh : SelectObjSubDistrict.NameEn;
                                        IFinHelper.LoadPickerOfZipCode(PickerRegisterZipCode.ctrPicker, SelectObjSubDistrict);
                                        PickerRegisterSubDistrict.lblDisplayData.Text = PickerRegisterSubDistrict.ctrPicker.SelectedItem as string;

                                        // Tries the zip lookup with true, then repeats it with
                                        // false if nothing matched. The picker is set only when
                                        // one of the two calls found an entry.
                                        SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, RegisterZipCode, true);
                                        if (SelectObjZipCode == null)
                                        {
                                            SelectObjZipCode = IFinHelper.GetZipCode(SelectObjSubDistrict, RegisterZipCode, false);
                                        }
                                        if (SelectObjZipCode != null)
                                        {
                                            PickerRegisterZipCode.ctrPicker.SelectedItem = SelectObjZipCode.Zipcode;
                                            PickerRegisterZipCode.lblDisplayData.Text = PickerRegisterZipCode.ctrPicker.SelectedItem as string;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            RegisterAddressInitializing = false;
                        }

                    }
                    // Recomputes enabled states from the final entity fields, whether the restore
                    // ran, stopped part way, or was skipped.
                    PickerRegisterDistrict.IsEnabled = (SelectObjProvince != null);
                    PickerRegisterSubDistrict.IsEnabled = (SelectObjDistrict != null);
                    PickerRegisterZipCode.IsEnabled = (SelectObjSubDistrict != null);
                });

                // Office cascade: the same steps as the registered-address block, using the office
                // pickers, the office SelectObj fields and officeAddressInitializing.
                Device.BeginInvokeOnMainThread(() =>
                {
                    string OfficeProvince = null;
                    string OfficeDistrict = null;
                    string OfficeSubDistrict = null;
                    string OfficeZipCode = null;

                    // Clears the office province, then fills the office province picker from the
                    // same shared province list the registered cascade uses.
                    SelectObjOfficeProvince = null;
                    IFinHelper.LoadPickerOfProvince(PickerOfficeProvince.ctrPicker, IFinModel.Instance.IFinProvinceData.Provinces);
                    PickerOfficeProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (officeAddressInitializing)
                        {
                            return;
                        }

                        // Defaults to "" for the same reason as in the registered handlers:
                        // finally must always have a value for the label.
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Resolves the office province by trimmed display text. When nothing
                            // is found, the office district picker ends up disabled.
                            SelectObjOfficeProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            // As with the registered province, setting each lower index to 0 can
                            // fire that lower handler before the next level is loaded.
                            PickerOfficeProvince.lblDisplayData.Text = SelectedItem;
                            IFinHelper.LoadPickerOfDistrict(PickerOfficeDistrict.ctrPicker, SelectObjOfficeProvince);
                            PickerOfficeDistrict.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfSubDistrict(PickerOfficeSubDistrict.ctrPicker, SelectObjOfficeDistrict);
                            PickerOfficeSubDistrict.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(PickerOfficeZipCode.ctrPicker, SelectObjOfficeSubDistrict);
                            PickerOfficeZipCode.ctrPicker.SelectedIndex = 0;

                            PickerOfficeDistrict.IsEnabled = (SelectObjOfficeProvince != null);
                            PickerOfficeSubDistrict.IsEnabled = (SelectObjOfficeDistrict != null);
                            PickerOfficeZipCode.IsEnabled = (SelectObjOfficeSubDistrict != null);

                            // Reapplies the draft's Office_District_Des to the rebuilt office
                            // district list.
                            PickerOfficeDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_District_Des);

                        }
                        // Validation runs after every office pick, just as it does for the
                        // registered address.
                        ValidateData();
                    };

                    SelectObjOfficeDistrict = null;
                    IFinHelper.LoadPickerOfDistrict(PickerOfficeDistrict.ctrPicker, SelectObjOfficeProvince);
                    PickerOfficeDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (officeAddressInitializing)
                        {
                            return;
                        }

                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Looks up within SelectObjOfficeProvince, which the office province
                            // handler must already have set.
                            SelectObjOfficeDistrict = IFinHelper.GetDistrict(SelectObjOfficeProvince, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            PickerOfficeDistrict.lblDisplayData.Text = SelectedItem;
                            IFinHelper.LoadPickerOfSubDistrict(PickerOfficeSubDistrict.ctrPicker, SelectObjOfficeDistrict);
                            PickerOfficeSubDistrict.ctrPicker.SelectedIndex = 0;
                            IFinHelper.LoadPickerOfZipCode(PickerOfficeZipCode.ctrPicker, SelectObjOfficeSubDistrict);
                            PickerOfficeZipCode.ctrPicker.SelectedIndex = 0;

                            PickerOfficeDistrict.IsEnabled = (SelectObjOfficeProvince != null);
                            PickerOfficeSubDistrict.IsEnabled = (SelectObjOfficeDistrict != null);
                            PickerOfficeZipCode.IsEnabled = (SelectObjOfficeSubDistrict != null);

                            // Reapplies the saved office sub-district description after the
                            // reload.
                            PickerOfficeSubDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeSubDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Sub_District_Des);

                        }
                        ValidateData();
                    };

                    SelectObjOfficeSubDistrict = null;
                    IFinHelper.LoadPickerOfSubDistrict(PickerOfficeSubDistrict.ctrPicker, SelectObjOfficeDistrict);
                    PickerOfficeSubDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (officeAddressInitializing)
                        {
                            return;
                        }
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            // Resolves the office sub-district, which drives the office zip list
                            // rebuilt just below.
                            SelectObjOfficeSubDistrict = IFinHelper.GetSubDistrict(SelectObjOfficeDistrict, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            PickerOfficeSubDistrict.lblDisplayData.Text = SelectedItem;
                            IFinHelper.LoadPickerOfZipCode(PickerOfficeZipCode.ctrPicker, SelectObjOfficeSubDistrict);
                            PickerOfficeZipCode.ctrPicker.SelectedIndex = 0;

                            PickerOfficeDistrict.IsEnabled = (SelectObjOfficeProvince != null);
                            PickerOfficeSubDistrict.IsEnabled = (SelectObjOfficeDistrict != null);
                            PickerOfficeZipCode.IsEnabled = (SelectObjOfficeSubDistrict != null);

                            // Reapplies the saved office zip description to the rebuilt office zip
                            // list.
                            PickerOfficeZipCode.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeZipCode.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Zipcode_Des);

                        }
                        ValidateData();
                    };

                    SelectObjOfficeZipCode = null;
                    IFinHelper.LoadPickerOfZipCode(PickerOfficeZipCode.ctrPicker, SelectObjOfficeSubDistrict);
                    PickerOfficeZipCode.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        if (officeAddressInitializing)
                        {
                            return;
                        }
                        // Office zip is the last level: this handler records the entity, refreshes
                        // the label and enabled states, and reloads nothing.
                        string SelectedItem = "";
                        try
                        {
                            var PickerSelectItem = sender as PickerPatching;
                            SelectedItem = (PickerSelectItem.SelectedIndex > -1) && (PickerSelectItem.SelectedIndex < PickerSelectItem.Items.Count) ? IFinHelper.Trim(PickerSelectItem.Items[PickerSelectItem.SelectedIndex]) : "";
                            SelectObjOfficeZipCode = IFinHelper.GetZipCode(SelectObjOfficeSubDistrict, SelectedItem);
                        }
                        catch (Exception)
                        {
                            /* Nothing to Do */
                        }
                        finally
                        {
                            PickerOfficeZipCode.lblDisplayData.Text = SelectedItem;
                            PickerOfficeDistrict.IsEnabled = (SelectObjOfficeProvince != null);
                            PickerOfficeSubDistrict.IsEnabled = (SelectObjOfficeDistrict != null);
                            PickerOfficeZipCode.IsEnabled = (SelectObjOfficeSubDistrict != null);
                        }
                        ValidateData();
                    };

                    // Selects the first entry at each level while the handlers are attached, so
                    // the office lists cascade from the top.
                    PickerOfficeProvince.ctrPicker.SelectedIndex = 0;
                    PickerOfficeDistrict.ctrPicker.SelectedIndex = 0;
                    PickerOfficeSubDistrict.ctrPicker.SelectedIndex = 0;
                    PickerOfficeZipCode.ctrPicker.SelectedIndex = 0;
                    // Office restore by stored names; it needs all four office names to be
                    // non-null.
                    if (OfficeProvince != null && OfficeDistrict != null && OfficeSubDistrict != null && OfficeZipCode != null)
                    {
                        try
                        {
                            // Silences only the office handlers while office values are assigned;
                            // the registered cascade is not affected.
                            officeAddressInitializing = true;
                            SelectObjOfficeProvince = IFinHelper.GetProvince(IFinModel.Instance.IFinProvinceData.Provinces, OfficeProvince, true);
                            if (SelectObjOfficeProvince != null)
                            {
                                PickerOfficeProvince.ctrPicker.SelectedItem = SAL.PrinoMex.Current.Language == "th" ? SelectObjOfficeProvince.NameTh : SelectObjOfficeProvince.NameEn;
                                IFinHelper.LoadPickerOfDistrict(PickerOfficeDistrict.ctrPicker, SelectObjOfficeProvince);
                                PickerOfficeProvince.lblDisplayData.Text = PickerOfficeProvince.ctrPicker.SelectedItem as string;

                                SelectObjOfficeDistrict = IFinHelper.GetDistrict(SelectObjOfficeProvince, OfficeDistrict, true);
                                if (SelectObjOfficeDistrict != null)
                                {
                                    PickerOfficeDistrict.ctrPicker.SelectedItem = SAL.PrinoMex.Current.Language == "th" ? SelectObjOfficeDistrict.NameTh : SelectObjOfficeDistrict.NameEn;
                                    IFinHelper.LoadPickerOfSubDistrict(PickerOfficeSubDistrict.ctrPicker, SelectObjOfficeDistrict);
                                    PickerOfficeDistrict.lblDisplayData.Text = PickerOfficeDistrict.ctrPicker.SelectedItem as string;

                                    SelectObjOfficeSubDistrict = IFinHelper.GetSubDistrict(SelectObjOfficeDistrict, OfficeSubDistrict, true);
                                    if (SelectObjOfficeSubDistrict != null)
                                    {
                                        PickerOfficeSubDistrict.ctrPicker.SelectedItem = SAL.PrinoMex.Current.Language == "th" ? SelectObjOfficeSubDistrict.NameTh : SelectObjOfficeSubDistrict.NameEn;
                                        IFinHelper.LoadPickerOfZipCode(PickerOfficeZipCode.ctrPicker, SelectObjOfficeSubDistrict);
                                        PickerOfficeSubDistrict.lblDisplayData.Text = PickerOfficeSubDistrict.ctrPicker.SelectedItem as string;

                                        // Same two-pass zip lookup as the registered address: true
                                        // first, then false when nothing matched.
                                        SelectObjOfficeZipCode = IFinHelper.GetZipCode(SelectObjOfficeSubDistrict, OfficeZipCode, true);
                                        if (SelectObjOfficeZipCode == null)
                                        {
                                            SelectObjOfficeZipCode = IFinHelper.GetZipCode(SelectObjOfficeSubDistrict, OfficeZipCode, false);
                                        }
                                        if (SelectObjOfficeZipCode != null)
                                        {
                                            PickerOfficeZipCode.ctrPicker.SelectedItem = SelectObjOfficeZipCode.Zipcode;
                                            PickerOfficeZipCode.lblDisplayData.Text = PickerOfficeZipCode.ctrPicker.SelectedItem as string;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            officeAddressInitializing = false;
                        }

                    }
                    // Final office enable states, taken from whatever office entities were
                    // resolved.
                    PickerOfficeDistrict.IsEnabled = (SelectObjOfficeProvince != null);
                    PickerOfficeSubDistrict.IsEnabled = (SelectObjOfficeDistrict != null);
                    PickerOfficeZipCode.IsEnabled = (SelectObjOfficeSubDistrict != null);
                });

                // The waiting sign is removed here on success, and removed again in finally on
                // every path.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            return;
        }

        /// <summary>
        /// Fills both status pickers and copies saved draft values into the entries and pickers.
        /// </summary>
        private void InitialData()
        {
            // Both status pickers take their items from IFinHelper.GetListLovName, keyed by
            // "ADDRESS_STATUS" and "OFFICE_TITLE", with a resource string passed as the third
            // argument.
            PickerRegisterAddressStatus.ItemsSource = IFinHelper.GetListLovName("ADDRESS_STATUS", true, IFinResources.txtaddselect_addressstatus);
            IFinHelper.GetLovId(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), "ADDRESS_STATUS");

            PickerOfficeAddressStatus.ItemsSource = IFinHelper.GetListLovName("OFFICE_TITLE", true, IFinResources.ifinpersonalinfopage2_pleaseselect_officestatus);
            IFinHelper.GetLovId(Helper.ObjToStr(PickerOfficeAddressStatus.SelectedItem), "OFFICE_TITLE");

            // The address entry is set only when the draft holds a non-empty address; a trailing
            // space is appended in either language.
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Address))
            {
                EntryRegisterNewAddress.Text = Helper.IsEngLanguage ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Address + " " : IFinSaveDraftModel.Instance.saveAllPageDataModel.Address + " ";
            }

            EntryMobile.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone;
            EntryEmail.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Email;
            // A null Phone_Other becomes "" so the entry never holds null; Phone and Email are
            // copied as they are.
            EntryAddPhone.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone_Other ?? "";

            // The order province, district, sub-district, zip matters. Each assignment can fire
            // its handler, which rebuilds the next picker's list before the next line searches
            // that list for the saved description. Run bottom-up, each lookup would search a stale
            // list.
            Device.BeginInvokeOnMainThread(() =>
            {
                PickerRegisterProvince.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterProvince.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Province_Des);
                PickerRegisterDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.District_Des);
                PickerRegisterSubDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterSubDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District_Des);
                PickerRegisterZipCode.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerRegisterZipCode.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode_Des);

                PickerOfficeProvince.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeProvince.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Province_Des);
                PickerOfficeDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_District_Des);
                PickerOfficeSubDistrict.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeSubDistrict.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Sub_District_Des);
                PickerOfficeZipCode.SelectedIndex = Helper.GetSelectOptionIndexByDisplay(PickerOfficeZipCode.ctrPicker, IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Zipcode_Des);
            });
        }

        /// <summary>
        /// Clears all eight resolved entities and the new-address text, then sets the registered
        /// province picker back to its first entry.
        /// </summary>
        private void ClearAllField()
        {
            SelectObjProvince = null;
            SelectObjDistrict = null;
            SelectObjSubDistrict = null;
            SelectObjZipCode = null;
            SelectObjOfficeProvince = null;
            SelectObjOfficeDistrict = null;
            SelectObjOfficeSubDistrict = null;
            SelectObjOfficeZipCode = null;
            EntryRegisterNewAddress.Text = "";

            // If this moves the index, the province handler runs and rebuilds the lower registered
            // pickers from item 0. The label is then copied from the wrapper's SelectedItem.
            PickerRegisterProvince.ctrPicker.SelectedIndex = 0;
            PickerRegisterProvince.lblDisplayData.Text = Helper.ObjToStr(PickerRegisterProvince.SelectedItem);
        }
        /// <summary>
        /// Returning true marks the hardware back press as handled, so it never pops this page;
        /// leaving goes through BackButton_Clicked or Next.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// The back event is posted before the guard, so taps that are then ignored are still
        /// logged.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            SAL.PrinoMex.Current.PostEvent("ApplyIFin", "iFinCustomerAddressBack", "Y");
            // On iOS a tap returns early while the flag is false. On Android the first tap clears
            // the flag and continues.
            if ((Device.RuntimePlatform == Device.iOS) && (_isBackButtonEnabled == false))
            {
                return;
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    _isBackButtonEnabled = false;
                }
            }

            // The waiting sign covers the awaited pop and is removed once PopPage completes.
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PopPage(this);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// SaveData runs first, then the draft is stored under this page's step, and only then is
        /// the revenue page pushed. The waiting sign stays up through the awaited push.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {

            SAL.PrinoMex.Current.PostEvent("ApplyIFin", "iFinCustomerAddressSubmit", "Y");
            FullWaitingSign.ShowWaitingSign(this);

            SaveData();
            //SaveDraftCurrentStep
            IFinHelper.SaveDraftData(DraftStepData_item.PersonalPage2_addressPage);

            await NavigationUtils.PushPageWithoutTabBar(this, new IFinPersonalInfoPage3_RevenuePage());

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Checked shows the same-address section and the installment option and hides the
        /// new-address section; unchecked does the reverse. ValidateData runs afterwards because
        /// the visible fields have changed.
        /// </summary>
        private void OnCheckBoxIDCardAddressChecked(object sender, EventArgs e)
        {
            if (CheckBoxAddress.IsChecked)
            {
                StackLayoutSameAddressStack.IsVisible = true;
                StackLayoutNewAddressStack.IsVisible = false;
                StackLayoutInstallmentOption.IsVisible = true;
            }
            else
            {
                StackLayoutSameAddressStack.IsVisible = false;
                StackLayoutNewAddressStack.IsVisible = true;
                StackLayoutInstallmentOption.IsVisible = false;
            }

            ValidateData();
        }

    }
}
