/*
 * Moves the third registration page's data (address, phone, current and previous work, income and
 * assets) between the page's controls and the shared RegisterDetailModel.Current.Page3.
 * SetLayoutInitial fills the job-type and business-type pickers from the LOV list, wires province,
 * district, sub-district and zip-code pickers into a cascade, then restores every saved selection
 * and text from the model. SetRegisterModel goes the other way and copies the controls back into
 * Page3. The cascade handlers keep the chosen address objects in the SelectObjProvince,
 * SelectObjDistrict, SelectObjSubDistrict and SelectObjZipCode fields, which SetRegisterModel
 * later reads instead of the address pickers.
 */
using Syrorel.Library;
using Syrorel.Library.Business;
using Syrorel.Library.Utils;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
  public partial class DigitalLendingOfRegisterDetailPage3 : ContentPage
  {
    /// <summary>
    /// Copies the current UI state into RegisterDetailModel.Current.Page3. The two type pickers are
    /// resolved back to LOV entries by their selected text. The four address options come from the
    /// SelectObj fields set by the picker handlers, so they are null until those handlers have run
    /// after SetLayoutInitial reset them. When a lookup or field is null, the option becomes null
    /// rather than an empty SelectOptionModel.
    /// </summary>
    void SetRegisterModel()
    {
      // Looks up the JOB_TYPE LOV entry whose display matches the picker's selected item. Key and
      // Value both hold DglLovId, so the saved option carries the id twice plus both language
      // names.
      DGLLovEntity jobType = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "JOB_TYPE", Helper.ObjToStr(picker_current_work_job_type.SelectedItem));
      RegisterDetailModel.Current.Page3.JobTypeOption = jobType == null ? null : new SelectOptionModel
      {
        Key = jobType.DglLovId,
        Value = jobType.DglLovId,
        NameTh = jobType.NameTh,
        NameEn = jobType.NameEn
      };
      // Same mapping for the BUSINESS_TITLE list, using the business-type picker's selected text.
      DGLLovEntity businessType = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "BUSINESS_TITLE", Helper.ObjToStr(picker_current_work_business_type.SelectedItem));
      RegisterDetailModel.Current.Page3.BusinessTypeOption = businessType == null ? null : new SelectOptionModel
      {
        Key = businessType.DglLovId,
        Value = businessType.DglLovId,
        NameTh = businessType.NameTh,
        NameEn = businessType.NameEn
      };
      // Address options are built from the objects the cascade handlers resolved, not from the
      // picker text, so they stay in step with what the lower pickers were loaded from.
      RegisterDetailModel.Current.Page3.ProvinceOption = SelectObjProvince == null ? null : new SelectOptionModel
      {
        Key = SelectObjProvince.ProvinceId,
        Value = SelectObjProvince.ProvinceId,
        NameTh = SelectObjProvince.NameTh,
        NameEn = SelectObjProvince.NameEn
      };
      RegisterDetailModel.Current.Page3.DistrictOption = SelectObjDistrict == null ? null : new SelectOptionModel
      {
        Key = SelectObjDistrict.DistrictId,
        Value = SelectObjDistrict.DistrictId,
        NameTh = SelectObjDistrict.NameTh,
        NameEn = SelectObjDistrict.NameEn
      };
      RegisterDetailModel.Current.Page3.SubDistrictOption = SelectObjSubDistrict == null ? null : new SelectOptionModel
      {
        Key = SelectObjSubDistrict.SubDistrictId,
        Value = SelectObjSubDistrict.SubDistrictId,
        NameTh = SelectObjSubDistrict.NameTh,
        NameEn = SelectObjSubDistrict.NameEn
      };
      // Unlike the other options, only Key holds the zip-code id, while Value and both names hold
      // the zip code text itself. IndexOfDisplay later matches this option against that text.
      RegisterDetailModel.Current.Page3.ZipCodeOption = SelectObjZipCode == null ? null : new SelectOptionModel
      {
        Key = SelectObjZipCode.ZipcodeId,
        Value = SelectObjZipCode.Zipcode,
        NameTh = SelectObjZipCode.Zipcode,
        NameEn = SelectObjZipCode.Zipcode
      };
      // Every free-text entry is stored through Helper.Trim, so Page3 holds trimmed strings.
      // SetLayoutInitial writes the same fields back into the same entries.
      RegisterDetailModel.Current.Page3.AddressNumber = Helper.Trim(entry_address_number.Text);
      RegisterDetailModel.Current.Page3.AddressFloor = Helper.Trim(entry_address_floor.Text);
      RegisterDetailModel.Current.Page3.AddressGroup = Helper.Trim(entry_address_group.Text);
      RegisterDetailModel.Current.Page3.AddressVillage = Helper.Trim(entry_address_village.Text);
      // The alley entry maps to AddressSoi, and the phone "serial number" entry below maps to
      // AddressPhoneNumberExt. Keep these pairings identical in SetLayoutInitial.
      RegisterDetailModel.Current.Page3.AddressSoi = Helper.Trim(entry_address_alley.Text);
      RegisterDetailModel.Current.Page3.AddressRoad = Helper.Trim(entry_address_road.Text);
      RegisterDetailModel.Current.Page3.AddressPhoneNumber = Helper.Trim(entry_address_phone_number.Text);
      RegisterDetailModel.Current.Page3.AddressPhoneNumberExt = Helper.Trim(entry_address_phone_serial_number.Text);
      RegisterDetailModel.Current.Page3.DepartmentName = Helper.Trim(entry_current_work_department.Text);
      RegisterDetailModel.Current.Page3.CompanyName = Helper.Trim(entry_current_work_place_name.Text);
      RegisterDetailModel.Current.Page3.PositionName = Helper.Trim(entry_current_work_position.Text);
      RegisterDetailModel.Current.Page3.BusinessOther = Helper.Trim(entry_please_fill_business.Text);
      RegisterDetailModel.Current.Page3.SalaryPerMonth = Helper.Trim(entry_current_work_address_salary.Text);
      RegisterDetailModel.Current.Page3.OtherIncome = Helper.Trim(entry_current_work_address_other_income.Text);
      RegisterDetailModel.Current.Page3.OtherIncomeSource = Helper.Trim(entry_current_work_address_other_income_source.Text);
      RegisterDetailModel.Current.Page3.DurationWorkOfYear = Helper.Trim(entry_current_work_duration_work_time.Text);
      RegisterDetailModel.Current.Page3.DurationWorkOfMonth = Helper.Trim(entry_current_work_duration_month_work_time.Text);
      RegisterDetailModel.Current.Page3.ValueOfRealEstate = Helper.Trim(entry_asset_value_of_real_estate.Text);
      RegisterDetailModel.Current.Page3.ValueOfMovableProperty = Helper.Trim(entry_asset_value_of_movable_property.Text);
      RegisterDetailModel.Current.Page3.CompanyNameOld = Helper.Trim(entry_last_work_place_name.Text);
      // The previous-job "business type" entry is stored as JobNameOld, a plain text field, not a
      // LOV option.
      RegisterDetailModel.Current.Page3.JobNameOld = Helper.Trim(entry_last_work_business_type.Text);
      RegisterDetailModel.Current.Page3.PositionNameOld = Helper.Trim(entry_last_work_position.Text);
      RegisterDetailModel.Current.Page3.DepartmentNameOld = Helper.Trim(entry_last_work_department.Text);
      RegisterDetailModel.Current.Page3.DurationWorkOfYearOld = Helper.Trim(entry_last_work_duration_work_time.Text);
      RegisterDetailModel.Current.Page3.DurationWorkOfMonthOld = Helper.Trim(entry_last_work_duration_month_work_time.Text);
      RegisterDetailModel.Current.Page3.CompanyPhoneNumberOld = Helper.Trim(entry_last_work_phone_number.Text);
      RegisterDetailModel.Current.Page3.CompanyPhoneNumberExtOld = Helper.Trim(entry_last_work_phone_number_ext.Text);
      RegisterDetailModel.Current.Page3.SalaryPerMonthOld = Helper.Trim(entry_last_work_salary.Text);
    }

    /// <summary>
    /// Rebuilds the page from the model. It fills the two type pickers and restores their
    /// selections, then attaches the address cascade handlers. Only after that does it set the
    /// address picker indexes, so the handlers run and resolve the SelectObj fields. Last, it
    /// copies the saved text fields into the entries. Each call adds another SelectedIndexChanged
    /// handler to the four address pickers.
    /// </summary>
    void SetLayoutInitial()
    {
      // Load To UI
      JobTypeList.Clear();
      // JobTypeList holds only display strings. The picker selection is later mapped back to an
      // entry by that text in SetRegisterModel.
      foreach (DGLLovEntity item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "JOB_TYPE", true))
      {
        JobTypeList.Add(item.NameDisplay);
      }
      BusinessTypeList.Clear();
      // CheckBusinessType is emptied and refilled here. After the loop it contains only the
      // business-title entries whose id equals OTH, ignoring case.
      CheckBusinessType.Clear();
      foreach (DGLLovEntity item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "BUSINESS_TITLE", true))
      {
        BusinessTypeList.Add(item.NameDisplay);
        if ("OTH".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase))
        {
          CheckBusinessType.Add(item);
        }
      }

      // ItemsSource is set to null before being reassigned. Assigning the same list instance again
      // would leave the bindable property unchanged and the picker would not reload its items.
      picker_current_work_job_type.ctrPicker.ItemsSource = null;
      picker_current_work_job_type.ctrPicker.ItemsSource = JobTypeList;
      picker_current_work_job_type.lblDisplayData.Text = "";
      // Restores the saved job-type choice by finding the stored option's display text among the
      // picker's item strings.
      picker_current_work_job_type.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_current_work_job_type.ctrPicker.Items, RegisterDetailModel.Current.Page3.JobTypeOption);

      picker_current_work_business_type.ctrPicker.ItemsSource = null;
      picker_current_work_business_type.ctrPicker.ItemsSource = BusinessTypeList;
      picker_current_work_business_type.lblDisplayData.Text = "";
      picker_current_work_business_type.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_current_work_business_type.ctrPicker.Items, RegisterDetailModel.Current.Page3.BusinessTypeOption);

      // Load To UI (Address And Event)
      SelectObjProvince = null;
      Helper.LoadPickerOfProvince(picker_address_province.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces);
      // Province handler. It resolves the selected text to a province object, then in finally
      // reloads district, sub-district and zip-code pickers from their new parents and re-selects
      // each one from the saved Page3 option. When a re-selection changes a child's index, that
      // child's own handler runs first and updates its SelectObj field. The next load in this
      // block then reads that field.
      picker_address_province.ctrPicker.SelectedIndexChanged += (sender, e) =>
      {
        // القيمة ที่เลือก
        string name = "";
        try
        {
          BrasaRex.Views.Custom.UIPatching.PickerPatching pickerObj = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
          // An index of -1 (no selection) or one past the item count gives an empty name, so the
          // lookup runs with "". If sender is not a PickerPatching, the null dereference is caught
          // below. The finally block still runs with name "".
          name = (pickerObj.SelectedIndex < 0 || pickerObj.SelectedIndex >= pickerObj.Items.Count) ? "" : Helper.Trim(pickerObj.Items[pickerObj.SelectedIndex]);
          SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, name);
        }
        catch (Exception ex)
        {
          Helper.DebugError(this, ex);
        }
        finally
        {
          // The finally block runs even when the lookup threw, so the label and child pickers
          // always reflect the current SelectObj fields.
          picker_address_province.lblDisplayData.Text = name;
          // อำเภอ
          Helper.LoadPickerOfDistrict(picker_address_district.ctrPicker, SelectObjProvince);
          picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page3.DistrictOption);
          // ตำบล
          Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict);
          picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page3.SubDistrictOption);
          // รหัสไปรษณีย์
          Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict);
          picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption);

          // Each child picker is enabled only while its parent object is resolved. For example,
          // with no province chosen, district, sub-district and zip code are all disabled.
          picker_address_district.IsEnabled = SelectObjProvince != null;
          picker_address_canton.IsEnabled = SelectObjDistrict != null;
          picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
        }
      };

      // SelectObjProvince is still null here, because nothing after the handler was attached has
      // set the province index. The district picker is therefore first loaded from a null
      // province.
      SelectObjDistrict = null;
      Helper.LoadPickerOfDistrict(picker_address_district.ctrPicker, SelectObjProvince);
      // District handler. It works like the province handler but starts one level down and leaves
      // the province picker untouched.
      picker_address_district.ctrPicker.SelectedIndexChanged += (sender, e) =>
      {
        // القيمة ที่เลือก
        string name = "";
        try
        {
          BrasaRex.Views.Custom.UIPatching.PickerPatching pickerObj = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
          name = (pickerObj.SelectedIndex < 0 || pickerObj.SelectedIndex >= pickerObj.Items.Count) ? "" : Helper.Trim(pickerObj.Items[pickerObj.SelectedIndex]);
          // The district is looked up inside the currently resolved province, so the same district
          // name under another province is not matched.
          SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, name);
        }
        catch (Exception ex)
        {
          Helper.DebugError(this, ex);
        }
        finally
        {
          picker_address_district.lblDisplayData.Text = name;
          // ตำบล
          Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict);
          picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page3.SubDistrictOption);
          // รหัสไปรษณีย์
          Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict);
          picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption);

          picker_address_district.IsEnabled = SelectObjProvince != null;
          picker_address_canton.IsEnabled = SelectObjDistrict != null;
          picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
        }
      };

      SelectObjSubDistrict = null;
      Helper.LoadPickerOfSubDistrict(picker_address_canton.ctrPicker, SelectObjDistrict);
      // Sub-district handler. It resolves within SelectObjDistrict and then reloads only the
      // zip-code picker.
      picker_address_canton.ctrPicker.SelectedIndexChanged += (sender, e) =>
      {
        // القيمة ที่เลือก
        string name = "";
        try
        {
          BrasaRex.Views.Custom.UIPatching.PickerPatching pickerObj = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
          name = (pickerObj.SelectedIndex < 0 || pickerObj.SelectedIndex >= pickerObj.Items.Count) ? "" : Helper.Trim(pickerObj.Items[pickerObj.SelectedIndex]);
          SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, name);
        }
        catch (Exception ex)
        {
          Helper.DebugError(this, ex);
        }
        finally
        {
          picker_address_canton.lblDisplayData.Text = name;
          // รหัสไปรษณีย์
          Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict);
          picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption);

          picker_address_district.IsEnabled = SelectObjProvince != null;
          picker_address_canton.IsEnabled = SelectObjDistrict != null;
          picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
        }
      };

      SelectObjZipCode = null;
      Helper.LoadPickerOfZipCode(picker_address_postcode.ctrPicker, SelectObjSubDistrict);
      // Zip-code handler. This is the end of the cascade, so it only updates SelectObjZipCode, the
      // label and the enabled flags.
      picker_address_postcode.ctrPicker.SelectedIndexChanged += (sender, e) =>
      {
        // القيمة ที่เลือก
        string name = "";
        try
        {
          BrasaRex.Views.Custom.UIPatching.PickerPatching pickerObj = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
          name = (pickerObj.SelectedIndex < 0 || pickerObj.SelectedIndex >= pickerObj.Items.Count) ? "" : Helper.Trim(pickerObj.Items[pickerObj.SelectedIndex]);
          SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, name);
        }
        catch (Exception ex)
        {
          Helper.DebugError(this, ex);
        }
        finally
        {
          picker_address_postcode.lblDisplayData.Text = name;

          picker_address_district.IsEnabled = SelectObjProvince != null;
          picker_address_canton.IsEnabled = SelectObjDistrict != null;
          picker_address_postcode.IsEnabled = SelectObjSubDistrict != null;
        }
      };

      // Setting the province index now fires the cascade through the handlers above. The next
      // three lines set each child index again directly, so a saved choice is still restored when
      // a set raises no change event because the index did not change.
      picker_address_province.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_province.ctrPicker.Items, RegisterDetailModel.Current.Page3.ProvinceOption);
      picker_address_district.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_district.ctrPicker.Items, RegisterDetailModel.Current.Page3.DistrictOption);
      picker_address_canton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_canton.ctrPicker.Items, RegisterDetailModel.Current.Page3.SubDistrictOption);
      picker_address_postcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_address_postcode.ctrPicker.Items, RegisterDetailModel.Current.Page3.ZipCodeOption);

      // Initial enabled state comes from the saved Page3 options, not the SelectObj fields. Each
      // lower picker is enabled only when its parent option is not judged null-or-placeholder by
      // IsOptionOfNullOrPleaseSelect.
      picker_address_district.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page3.ProvinceOption);
      picker_address_canton.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page3.DistrictOption);
      picker_address_postcode.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.Page3.SubDistrictOption);

      // Load Detail To UI

      #region Address

      entry_address_number.Text = RegisterDetailModel.Current.Page3.AddressNumber;
      // Entry texts are restored from the same Page3 fields that SetRegisterModel fills, pairing
      // each entry with the same property.
      entry_address_floor.Text = RegisterDetailModel.Current.Page3.AddressFloor;
      entry_address_group.Text = RegisterDetailModel.Current.Page3.AddressGroup;
      entry_address_village.Text = RegisterDetailModel.Current.Page3.AddressVillage;
      entry_address_alley.Text = RegisterDetailModel.Current.Page3.AddressSoi;
      entry_address_road.Text = RegisterDetailModel.Current.Page3.AddressRoad;

      #endregion

      #region Telephone

      entry_address_phone_number.Text = RegisterDetailModel.Current.Page3.AddressPhoneNumber;
      entry_address_phone_serial_number.Text = RegisterDetailModel.Current.Page3.AddressPhoneNumberExt;

      #endregion

      #region Work Information

      // Current-work fields. entry_please_fill_business is stored as BusinessOther, and the salary
      // and income entries hold raw text that is not parsed here.
      entry_current_work_department.Text = RegisterDetailModel.Current.Page3.DepartmentName;
      entry_current_work_place_name.Text = RegisterDetailModel.Current.Page3.CompanyName;
      entry_current_work_position.Text = RegisterDetailModel.Current.Page3.PositionName;
      entry_please_fill_business.Text = RegisterDetailModel.Current.Page3.BusinessOther;
      entry_current_work_address_salary.Text = RegisterDetailModel.Current.Page3.SalaryPerMonth;
      entry_current_work_address_other_income.Text = RegisterDetailModel.Current.Page3.OtherIncome;
      entry_current_work_address_other_income_source.Text = RegisterDetailModel.Current.Page3.OtherIncomeSource;
      entry_current_work_duration_work_time.Text = RegisterDetailModel.Current.Page3.DurationWorkOfYear;
      entry_current_work_duration_month_work_time.Text = RegisterDetailModel.Current.Page3.DurationWorkOfMonth;

      #endregion

      #region Asset information

      // Asset values stay strings in the model, exactly as typed apart from trimming on save.
      entry_asset_value_of_real_estate.Text = RegisterDetailModel.Current.Page3.ValueOfRealEstate;
      entry_asset_value_of_movable_property.Text = RegisterDetailModel.Current.Page3.ValueOfMovableProperty;

      #endregion

      #region Work Information (Old)

      // Previous-work fields are restored from the properties ending in Old.
      entry_last_work_place_name.Text = RegisterDetailModel.Current.Page3.CompanyNameOld;
      entry_last_work_business_type.Text = RegisterDetailModel.Current.Page3.JobNameOld;
      entry_last_work_position.Text = RegisterDetailModel.Current.Page3.PositionNameOld;
      entry_last_work_department.Text = RegisterDetailModel.Current.Page3.DepartmentNameOld;
      entry_last_work_duration_work_time.Text = RegisterDetailModel.Current.Page3.DurationWorkOfYearOld;
      entry_last_work_duration_month_work_time.Text = RegisterDetailModel.Current.Page3.DurationWorkOfMonthOld;
      entry_last_work_phone_number.Text = RegisterDetailModel.Current.Page3.CompanyPhoneNumberOld;
      entry_last_work_phone_number_ext.Text = RegisterDetailModel.Current.Page3.CompanyPhoneNumberExtOld;
      entry_last_work_salary.Text = RegisterDetailModel.Current.Page3.SalaryPerMonthOld;

      #endregion


      // These two calls run last, after every picker and entry has been loaded from the model.
      SetUI_SelectUsedServiceOf();
      SetUI_SelectMailingAddressAt();

    }

    /// <summary>
    /// Pops this page off the navigation stack. As an async void handler, it catches any exception
    /// from the pop itself. It logs the exception and shows it in an error dialog instead of
    /// letting it escape the event.
    /// </summary>
    private async void BackButton_Clicked(System.Object sender, System.EventArgs e)
    {
      try
      {
        await NavigationUtils.PopPage(this);
      }
      catch (Exception ex)
      {
        Helper.DebugError(this, ex);
        await ErrorUtils.ShowErrorDialog(this, ex);
      }
    }
  }
}
