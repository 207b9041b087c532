/*
 * Drives the address and reference-person part of the fifth registration detail page, whose values
 * live in RegisterDetailModel.Current.Page5. SetUI_Address copies stored text into the address
 * entries and wires a four-level picker cascade (province, district, sub-district, zip code): each
 * selection reloads the lists below it and reselects the stored options by display text. The tap
 * handlers flip paired flags and redraw the radio images, and choosing the owner's address also
 * wipes the stored custom address. NextButton_Clicked validates fields in a fixed order, then on a
 * background task checks phone formats with the server, saves a draft, makes sure NCB terms are
 * loaded and navigates on the main thread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO; 
using BrasaRex.Models;
using BrasaRex.SAL; 
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services; 
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRegisterDetailPage5 : ContentPage
    {
        #region "UI Bind"

        /// <summary>
        /// Set once all four SelectedIndexChanged handlers have been added. SetUI_Address runs
        /// again on every address-choice tap, and without this guard each run would stack another
        /// copy of every handler, so one selection would run the cascade several times.
        /// </summary>
        private bool addressPickerHandlersAttached;

        /// <summary>
        /// Rebuilds the whole address section from the model: text entries first, then each picker
        /// top-down (reset its selected object, load its list from the parent's selected object,
        /// attach its handler once), then it reselects the stored options. The top-down order
        /// matters because each list is filled from the object chosen one level up.
        /// </summary>
        private void SetUI_Address()
        {
            // Only the free-text fields are filled here; picker values are restored at the end,
            // once every list has been loaded.
            entry_address_number.Text = RegisterDetailModel.Current.Page5.AddressNumber;
            entry_address_floor.Text = RegisterDetailModel.Current.Page5.AddressFloor;
            entry_address_group.Text = RegisterDetailModel.Current.Page5.AddressGroup;
            entry_address_village.Text = RegisterDetailModel.Current.Page5.AddressVillage;
            entry_address_alley.Text = RegisterDetailModel.Current.Page5.AddressSoi;
            entry_address_road.Text = RegisterDetailModel.Current.Page5.AddressRoad;

            // Clears any province left from an earlier run, so the district list below is not
            // loaded from a stale province. On the first call the handler is attached only after
            // this load, so the load itself does not run the cascade.
            SelectObjProvince = null;
            Helper.LoadPickerOfProvince(this.picker_address_province.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
            // This braceless if covers only the following += statement; the same pattern guards
            // each of the four handlers.
            if (!addressPickerHandlersAttached)
            this.picker_address_province.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) =>
            {
                string selItem = "";
                try
                {
                    BrasaRex.Views.Custom.UIPatching.PickerPatching ctrSender = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    // The range check turns a missing or out-of-range selection into an empty
                    // string. For example, SelectedIndex -1 after the list is emptied gives
                    // selItem "" instead of an index error.
                    selItem = ctrSender.SelectedIndex > -1 && ctrSender.SelectedIndex < ctrSender.Items.Count ? Helper.Trim(ctrSender.Items[ctrSender.SelectedIndex]) : "";
                    // The province object is found by its trimmed display text within the full
                    // province list held on the model.
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, selItem, false);
                }
                catch (Exception ex) { Helper.DebugError(this, ex); }
                finally
                {
                    // Runs even if the lookup above threw, so the label and the lower pickers are
                    // always refreshed to match whatever SelectObjProvince now holds.
                    this.picker_address_province.lblDisplayData.Text = selItem;
                    Helper.LoadPickerOfDistrict(this.picker_address_district.ctrPicker, SelectObjProvince, true);
                    // Tries to restore the stored district by display text in the newly loaded
                    // list. If this assignment changes the index, the district handler runs at
                    // once and updates SelectObjDistrict before the next line uses it; if not, the
                    // previous SelectObjDistrict is used.
                    picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page5.DistrictOption);
                    Helper.LoadPickerOfSubDistrict(this.picker_address_canton.ctrPicker, SelectObjDistrict, true);
                    picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page5.SubDistrictOption);
                    Helper.LoadPickerOfZipCode(this.picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                    picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page5.ZipCodeOption);
                    // In the handlers, each lower picker is enabled only when the object one level
                    // up was resolved, so a province that is not found locks district,
                    // sub-district and zip code.
                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            });

            // Same reset-then-load step one level down; the district list comes from
            // SelectObjProvince as it stands after the steps above.
            SelectObjDistrict = null;
            Helper.LoadPickerOfDistrict(this.picker_address_district.ctrPicker, SelectObjProvince, true);
            if (!addressPickerHandlersAttached)
            this.picker_address_district.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) =>
            {
                string selItem = "";
                try
                {
                    BrasaRex.Views.Custom.UIPatching.PickerPatching ctrSender = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    selItem = ctrSender.SelectedIndex > -1 && ctrSender.SelectedIndex < ctrSender.Items.Count ? Helper.Trim(ctrSender.Items[ctrSender.SelectedIndex]) : "";
                    // Districts are looked up inside the current province, so this handler relies
                    // on SelectObjProvince already being up to date.
                    SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, selItem, false);
                }
                catch (Exception ex) { Helper.DebugError(this, ex); }
                finally
                {
                    this.picker_address_district.lblDisplayData.Text = selItem;
                    // Only the levels below the district are reloaded; the province picker and its
                    // selection are left untouched.
                    Helper.LoadPickerOfSubDistrict(this.picker_address_canton.ctrPicker, SelectObjDistrict, true);
                    picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page5.SubDistrictOption);
                    Helper.LoadPickerOfZipCode(this.picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                    picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page5.ZipCodeOption);
                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            });

            SelectObjSubDistrict = null;
            Helper.LoadPickerOfSubDistrict(this.picker_address_canton.ctrPicker, SelectObjDistrict, true);
            if (!addressPickerHandlersAttached)
            this.picker_address_canton.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) =>
            {
                string selItem = "";
                try
                {
                    BrasaRex.Views.Custom.UIPatching.PickerPatching ctrSender = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    selItem = ctrSender.SelectedIndex > -1 && ctrSender.SelectedIndex < ctrSender.Items.Count ? Helper.Trim(ctrSender.Items[ctrSender.SelectedIndex]) : "";
                    // Sub-districts are resolved inside SelectObjDistrict, and the result feeds
                    // only the zip code list.
                    SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, selItem, false);
                }
                catch (Exception ex) { Helper.DebugError(this, ex); }
                finally
                {
                    this.picker_address_canton.lblDisplayData.Text = selItem;
                    Helper.LoadPickerOfZipCode(this.picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
                    picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page5.ZipCodeOption);
                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            });

            SelectObjZipCode = null;
            Helper.LoadPickerOfZipCode(this.picker_address_postcode.ctrPicker, SelectObjSubDistrict, true);
            if (!addressPickerHandlersAttached)
            this.picker_address_postcode.ctrPicker.SelectedIndexChanged += new EventHandler((object sender, EventArgs e) =>
            {
                string selItem = "";
                try
                {
                    BrasaRex.Views.Custom.UIPatching.PickerPatching ctrSender = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    selItem = ctrSender.SelectedIndex > -1 && ctrSender.SelectedIndex < ctrSender.Items.Count ? Helper.Trim(ctrSender.Items[ctrSender.SelectedIndex]) : "";
                    // The zip code is the last level, so this handler reloads nothing and only
                    // updates its label and the enabled states.
                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, selItem, false);
                }
                catch (Exception ex) { Helper.DebugError(this, ex); }
                finally
                {
                    this.picker_address_postcode.lblDisplayData.Text = selItem;
                    picker_address_district.IsEnabled = (SelectObjProvince != null);
                    picker_address_canton.IsEnabled = (SelectObjDistrict != null);
                    picker_address_postcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            });
            // Set only after all four handlers are attached, so a later call skips all four +=
            // statements together.
            addressPickerHandlersAttached = true;

            // Restores the stored choices from the top down. Each assignment that changes an index
            // fires that picker's handler, which reloads the levels below before their own stored
            // values are applied on the following lines.
            picker_address_province.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_province.ctrPicker.Items, RegisterDetailModel.Current.Page5.ProvinceOption);
            picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page5.DistrictOption);
            picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page5.SubDistrictOption);
            picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page5.ZipCodeOption);
            // Unlike the handlers, these final enabled states come from the stored option strings:
            // a picker is enabled when the level above holds a real option and not null or the
            // please-select entry.
            picker_address_district.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page5.ProvinceOption);
            picker_address_canton.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page5.DistrictOption);
            picker_address_postcode.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page5.SubDistrictOption);
        }

        /// <summary>
        /// Wipes only the stored address values. The on-screen controls change when SetUI_Address
        /// runs afterwards and reloads from these emptied fields, with the picker options set to
        /// null.
        /// </summary>
        private void ClearAddress()
        {
            RegisterDetailModel.Current.Page5.AddressNumber = "";
            RegisterDetailModel.Current.Page5.AddressFloor = "";
            RegisterDetailModel.Current.Page5.AddressGroup = "";
            RegisterDetailModel.Current.Page5.AddressVillage = "";
            RegisterDetailModel.Current.Page5.AddressSoi = "";
            RegisterDetailModel.Current.Page5.AddressRoad = "";
            RegisterDetailModel.Current.Page5.ProvinceOption = null;
            RegisterDetailModel.Current.Page5.DistrictOption = null;
            RegisterDetailModel.Current.Page5.SubDistrictOption = null;
            RegisterDetailModel.Current.Page5.ZipCodeOption = null;
        }

        /// <summary>
        /// Pops this page; a failure is logged and shown in an error dialog instead of being thrown
        /// from the event handler.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Services.NavigationUtils.PopPage(this);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }





        /// <summary>
        /// Runs the local checks in a fixed order and stops at the first failure with an alert.
        /// After that the server work runs on a background task, and every UI update made from it
        /// is posted back to the main thread.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The reference person's title, first name, surname, relation and phone number are
                // always required, and their order decides which message the user sees first.
                if (Helper.ValidateNotNull(this.picker_reference_person_name_title) == false)
                {
                    await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_married_name_title_title, BrasaRex.Resources.DigitalLendingResources.accept);
                    return;
                }
                if (Helper.ValidateNotNull(this.entry_reference_person_fullname) == false)
                {
                    await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_reference_person_fullname_title, BrasaRex.Resources.DigitalLendingResources.accept);
                    return;
                }
                if (Helper.ValidateNotNull(this.entry_reference_person_surname) == false)
                {
                    await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_reference_person_surname_title1, BrasaRex.Resources.DigitalLendingResources.accept);
                    return;
                }
                if (Helper.ValidateNotNull(this.picker_reference_person_relative) == false)
                {
                    await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_reference_person_relative_title, BrasaRex.Resources.DigitalLendingResources.accept);
                    return;
                }
                if (Helper.ValidateNotNull(this.entry_reference_person_phone_number) == false)
                {
                    await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_reference_person_phone_number_title, BrasaRex.Resources.DigitalLendingResources.accept);
                    return;
                }
                // The debt-acceptor person is optional but all-or-nothing: if the title, first
                // name or surname has any value, all three are required. For example, a surname
                // alone makes this condition true and then fails the title check.
                if (!SelectOptionModel.IsOptionOfNullOrPleaseSelect(Helper.ObjToStr(picker_person_accept_to_debt_name_title.SelectedItem)) || !string.IsNullOrEmpty(entry_person_accept_to_debt_fullname.Text) || !string.IsNullOrEmpty(entry_person_accept_to_debt_surname.Text))
                {
                    if (Helper.ValidateNotNull(this.picker_person_accept_to_debt_name_title) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_married_name_title_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    if (Helper.ValidateNotNull(this.entry_person_accept_to_debt_fullname) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_reference_person_fullname_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    if (Helper.ValidateNotNull(this.entry_person_accept_to_debt_surname) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_reference_person_surname_title1, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                }
                // The address fields are checked only when a custom address is chosen; with the
                // owner's address they were cleared and hidden.
                if (RegisterDetailModel.Current.Page5.IsAddressOfIdentify)
                {
                    if (Helper.ValidateNotNull(this.entry_address_number) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_address_number_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    // At least one of group or road is needed; the check fails only when both are
                    // empty.
                    if ((Helper.ValidateNotNull(this.entry_address_group) == false) && (Helper.ValidateNotNull(this.entry_address_road) == false))
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_textbox + BrasaRex.Resources.DigitalLendingResources.register_detail_validate_address_group_or_road, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    if (Helper.ValidateNotNull(this.picker_address_province) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_address_province_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    if (Helper.ValidateNotNull(this.picker_address_district) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_address_district_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    if (Helper.ValidateNotNull(this.picker_address_canton) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_address_canton_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                    if (Helper.ValidateNotNull(this.picker_address_postcode) == false)
                    {
                        await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.validate_message_picker + BrasaRex.Resources.DigitalLendingResources.register_detail_address_postcode_title, BrasaRex.Resources.DigitalLendingResources.accept);
                        return;
                    }
                }

                // Runs only after every local check has passed and before any server call.
                SetRegisterModel();

                // Records the completed reference-person step before the slow work starts.
                PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinReferencePersonDone", "Y");
                // The waiting sign covers the whole background task. Each return path inside the
                // task removes it, and the catch below removes it if the task throws.
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                await Task.Run(async () =>
                {
                    // The reference person's phone is checked first, and the task stops on the
                    // first phone that fails, so the draft save below never runs with a rejected
                    // phone.
                    var phonenumberreferenceperson = await PrinoMex.Current.Connection.CheckFormatPhoneNumber(entry_reference_person_phone_number.Text);
                    if (phonenumberreferenceperson.IsError())
                    {
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        // Error codes starting with "X" are shown as general errors through the
                        // error dialog. Any other error is treated as a bad number: the entry's
                        // line turns red and the phone-format message appears.
                        if (phonenumberreferenceperson.ErrorCode.StartsWith("X"))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, phonenumberreferenceperson);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                this.entry_reference_person_phone_number.ModeLineColor = ColorLineEntry.Red;
                                await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.registerdetail_validatemsg_phonenumber_error, BrasaRex.Resources.DigitalLendingResources.accept);
                            });
                        }

                        return;
                    }

                    // The debt-acceptor phone is checked only when it was entered.
                    if (!string.IsNullOrEmpty(entry_person_accept_to_debt_phone_number.Text))
                    {
                        var phonenumbeResultEntity = await PrinoMex.Current.Connection.CheckFormatPhoneNumber(entry_person_accept_to_debt_phone_number.Text);
                        if (phonenumbeResultEntity.IsError())
                        {
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                            if (phonenumbeResultEntity.ErrorCode.StartsWith("X"))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, phonenumbeResultEntity);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    this.entry_person_accept_to_debt_phone_number.ModeLineColor = ColorLineEntry.Red;
                                    await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.registerdetail_validatemsg_phonenumber_error, BrasaRex.Resources.DigitalLendingResources.accept);
                                });
                            }

                            return;
                        }
                    }

                    // Save point 8 is stored before the save call. On error M0361 it is set back
                    // to 3 below.
                    RegisterDetailModel.Current.LatestSavePoint = 8;
                    // The save result is not inspected here but later in the main-thread block, so
                    // loading the NCB terms goes ahead even when this save failed.
                    var responseSaveDraftData = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);

                    NCBEntity responseData;
                    // NCB terms are fetched only once per registration and kept on the model;
                    // later visits reuse NCBTerms and NCBRefNo.
                    if (string.IsNullOrEmpty(RegisterDetailModel.Current.NCBTerms))
                    {
                        responseData = await PrinoMex.Current.Connection.DigitalLending_GetNCBData();
                        if (responseData.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, responseData);
                            });
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                            return;
                        }

                        RegisterDetailModel.Current.NCBRefNo = Helper.Trim(responseData.NCBRunningID);
                        RegisterDetailModel.Current.NCBTerms = Helper.Trim(responseData.NCBTerms);
                    }

                    // The result of this preload decides later whether the confirm page or an
                    // error result page follows.
                    bool termLoaded = await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.NCBTerms, 5);
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Save errors are handled only after the terms step, on the main thread,
                        // and they end the flow before any draft id is read.
                        if (responseSaveDraftData.IsError())
                        {
                            // M0361 sends the user back to the document request page with save
                            // point 3 and a local draft, instead of showing a plain error.
                            if (responseSaveDraftData.ErrorCode == "M0361")
                            {
                                RegisterDetailModel.Current.LatestSavePoint = 3;
                                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                                await DisplayAlert(null, BrasaRex.Resources.DigitalLendingResources.register_document_not_completed_thaionly, BrasaRex.Resources.DigitalLendingResources.accept);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRequestDocumentPage(), 2);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, responseSaveDraftData);
                            }
                            return;
                        }

                        // ResultValue holds values separated by a pipe. For example, "123|AB9"
                        // splits into draft id "123" and apply code "AB9"; a missing part becomes
                        // an empty string.
                        string[] arrayResult = Helper.Trim(responseSaveDraftData.ResultValue).Split('|');
                        var _draftId = arrayResult != null && arrayResult.Length > 0 ? Helper.Trim(arrayResult[0]) : "";
                        var _applyCode = arrayResult != null && arrayResult.Length > 1 ? Helper.Trim(arrayResult[1]) : "";

                        // The draft id from the server is kept only when none is stored yet, so
                        // the first id handed out is kept for later saves.
                        if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                        {
                            RegisterDetailModel.Current.DraftId = _draftId;
                        }
                        // The local draft file is written after the draft id is set, so it
                        // includes that id.
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);


                        // If the terms could not be loaded, the user goes to an error result page
                        // with a back-to-main option instead of the confirm page.
                        if (termLoaded == false)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png")
                                                                                                                          , BrasaRex.Resources.DigitalLendingResources.register_result_error_title
                                                                                                                          , BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message1
                                                                                                                          , null
                                                                                                                          , BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message3
                                                                                                                          , BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message4
                                                                                                                          , BrasaRex.Resources.DigitalLendingResources.register_result_back_to_main_page
                                                                                                                          , false), 1);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailConfirmPage());
                        }
                    });


                });

            }
            catch (Exception ex)
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }





        /// <summary>
        /// The tap is recorded before the try, so it is logged even if setting the flags fails. The
        /// finally block redraws the section in every case.
        /// </summary>
        private async void LabelIsAddressOfOwner_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressAsApplicantAddress", "Y");
            try
            {
                RegisterDetailModel.Current.Page5.IsAddressOfOwner = true;
                RegisterDetailModel.Current.Page5.IsAddressOfIdentify = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally { SetUI_SelectAddressOf(); }
        }

        /// <summary>
        /// Mirror of the owner handler: it selects the custom address and sets the owner flag to
        /// false, so exactly one of the two flags is true after a tap.
        /// </summary>
        private async void LabelIsAddressOfIdentify_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressCustom", "Y");
            try
            {
                RegisterDetailModel.Current.Page5.IsAddressOfOwner = false;
                RegisterDetailModel.Current.Page5.IsAddressOfIdentify = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally { SetUI_SelectAddressOf(); }
        }

        /// <summary>
        /// Redraws the two address radio images from IsAddressOfOwner alone, shows or hides the
        /// custom address form, then rebuilds the address controls through SetUI_Address.
        /// </summary>
        private void SetUI_SelectAddressOf()
        {
            if (RegisterDetailModel.Current.Page5.IsAddressOfOwner)
            {
                imgYes0 = ImageSource.FromResource(PathImgtick);
                imgNo0 = ImageSource.FromResource(PathImgOvel);
                filladdress.IsVisible = false;
                // Choosing the owner's address discards any custom address already typed, so it
                // cannot be sent by mistake.
                ClearAddress();
            }
            else
            {
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgtick);
                filladdress.IsVisible = true;
            }
            // Runs in both branches, so the pickers and entries always match the model after a
            // tap; in the owner case they reload empty.
            SetUI_Address();
        }

        /// <summary>
        /// Sets the pair of relation flags so that only the No flag is true, after recording the
        /// tap; the finally block redraws the images.
        /// </summary>
        private async void LabelIsRelativeDalviroOfNo_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "RelationToFenlarexNo", "Y");
            try
            {
                RegisterDetailModel.Current.Page5.IsRelativeDalviroOfNo = true;
                RegisterDetailModel.Current.Page5.IsRelativeDalviroOfYes = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally { SetUI_SelectRelativeDalviroOf(); }
        }

        private async void LabelIsRelativeDalviroOfYes_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "RelationToFenlarexYesAsMarried", "Y");
            try
            {
                RegisterDetailModel.Current.Page5.IsRelativeDalviroOfNo = false;
                RegisterDetailModel.Current.Page5.IsRelativeDalviroOfYes = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally { SetUI_SelectRelativeDalviroOf(); }
        }

        /// <summary>
        /// The images follow IsRelativeDalviroOfNo alone, so the two flags must be kept as a pair
        /// by the tap handlers.
        /// </summary>
        private void SetUI_SelectRelativeDalviroOf()
        {
            if (RegisterDetailModel.Current.Page5.IsRelativeDalviroOfNo)
            {
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);
            }
            else
            {
                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);
            }
        }

        /// <summary>
        /// Resets the road entry, not the group entry, to a gray line and black text. Because Next
        /// accepts group or road, a value in one meets the rule for both, so the other's error
        /// styling no longer applies.
        /// </summary>
        public void OnTextChangeCancelValidateGroup(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => 
            {
                entry_address_road.lineColorEntry.Color = entry_address_road.LineGray;
                entry_address_road.txtBoxData.TextColor = entry_address_road.BlackColor;
            });
        }

        /// <summary>
        /// Counterpart of the method above: it resets the group entry to a gray line and black
        /// text, on the main thread.
        /// </summary>
        public void OnTextChangeCancelValidateRoad(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                entry_address_group.lineColorEntry.Color = entry_address_group.LineGray;
                entry_address_group.txtBoxData.TextColor = entry_address_group.BlackColor;
            });
        }
        #endregion
    }
}
