/*
 * Manages the address step of the e-signature loan form. It builds a one-line office address
 * summary and restores the mailing-address radio choice when the page first appears, then keeps
 * that choice consistent as the user taps. It also opens an address editor for the ID-card,
 * current and office addresses, and handles back and next navigation. All values are read from and
 * written to the shared IFinSaveDraftModel.Instance.ESignSaveAllDataModel. The isLoaded flag makes
 * the restore and summary-building run once per page instance, and saving the draft must succeed
 * before SaveData runs and the work-info page is pushed.
 */
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Services.Api;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class AddressInfoPage : ContentPage
    {
        /// <summary>
        /// Hides the office block unless the phone, business type, name, address, province,
        /// district, sub-district and zipcode are all non-empty. Otherwise it writes the combined
        /// address back into Office_AddressFull, binds it to OfficeAddress, and sets the business
        /// type and phone labels.
        /// </summary>
        private void ShowOfficeAddressFull()
        {
            if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des) ||
                string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des)
                )
            {
                IsShowOfficeAddress = false;
                return;
            }

            // The default prefixes are the Bangkok forms for sub-district, district and province.
            // For every other province the sub-district and district prefixes are swapped for the
            // provincial forms, and the province prefix stays the same.
            string subDistrictName = "แขวง";
            string dictrictName = "เขต";
            string provinceName = "จังหวัด";
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des != "กรุงเทพมหานคร")
            {
                subDistrictName = "ตำบล";
                dictrictName = "อำเภอ";
            }

            string address = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address.Trim() ?? string.Empty;
            string moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo?.Trim() ?? string.Empty;
            string building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building?.Trim() ?? string.Empty;
            string soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi?.Trim() ?? string.Empty;
            string road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road?.Trim() ?? string.Empty;
            string province = $"{provinceName}{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des}";
            string district = $"{dictrictName}{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des}";
            string subdistrict = $"{subDistrictName}{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des}";
            string zipcode = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des}";

            // Optional parts get their Thai label prefix only when present, so a missing moo,
            // building, soi or road adds no stray label.
            if (!string.IsNullOrEmpty(moo))
            {
                moo = "หมู่" + moo;
            }

            if (!string.IsNullOrEmpty(building))
            {
                building = "อาคาร/หมู่บ้าน" + building;
            }

            if (!string.IsNullOrEmpty(soi))
            {
                soi = "ซอย" + soi;
            }

            if (!string.IsNullOrEmpty(road))
            {
                road = "ถนน" + road;
            }

            // Empty optional parts leave runs of spaces in the interpolated string, and the regex
            // collapses each run of whitespace to one space. For example, name "ABC", address
            // "12/3", soi "5" and nothing else, in Bangkok, gives "ABC 12/3 ซอย5 แขวง… เขต…
            // จังหวัดกรุงเทพมหานคร 10110".
            var value = Regex.Replace($"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name} {address} {moo} {building} {soi} {road} {subdistrict} {district} {province} {zipcode}", @"\s+", " ");
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_AddressFull = value;
            OfficeAddress = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_AddressFull;
            BusinessType = $"ประเภทกิจการ - {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des ?? string.Empty}";

            var telephone = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 ?? string.Empty;
            var telephoneTo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To ?? string.Empty;

            var formatTelephone = IFinHelper.GetFormatTelephone(telephone);

            // Phone1_To holds an extension. When present it is appended after "ต่อ", giving e.g.
            // "<formatted Phone1> ต่อ 123". Otherwise only the formatted main number is shown.
            if (string.IsNullOrEmpty(telephoneTo))
            {
                OfficeTelephone = formatTelephone;
            }
            else
            {
                OfficeTelephone = $"{formatTelephone} ต่อ {telephoneTo}";
            }

            IsShowOfficeAddress = true;
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = "AddressInfo";
                IFinHelper.TagPostPageView(this);

                // The radio restore and the three address summaries run only on the first
                // appearance. Later appearances, such as after returning from the address editor,
                // skip to the button-state check.
                if (!this.isLoaded == true)
                {
                    // isNext makes the "01" and "02" checks mutually exclusive. A Mailing_Address
                    // of "01" selects the current address, "02" selects the office address, and
                    // empty falls back to current. Any other value leaves the radio buttons as
                    // they are.
                    var isNext = true;

                    if (isNext == true && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address == "01")
                    {
                        MailingIsCurrentAddress = true;
                        RadioButtonCurrentAddress.Checked = true;
                        RadioButtonOfficeAddress.Checked = false;
                        isNext = false;
                    }

                    if (isNext == true && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address == "02")
                    {
                        MailingIsCurrentAddress = false;
                        RadioButtonOfficeAddress.Checked = true;
                        RadioButtonCurrentAddress.Checked = false;
                        isNext = false;
                    }

                    if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address))
                    {
                        MailingIsCurrentAddress = true;
                        RadioButtonCurrentAddress.Checked = true;
                        RadioButtonOfficeAddress.Checked = false;
                        isNext = false;
                    }

                    CheckAUCustomers();
                    CheckPayrollCustomer();
                    ShowIDCardAddressFull();
                    ShowCurrentAddressFull();
                    ShowOfficeAddressFull();
                    this.isLoaded = true;
                }

                // Runs on every appearance, so the button state reflects any address edited in the
                // popup since the last visit.
                CheckEnableButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the hardware back press is handled, so the device
        /// back button does nothing. Leaving the page goes through BackButton_Clicked instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Takes the page just below this one on the navigation stack. If that is
                // PersonalInfoPage, a plain pop returns to it. Otherwise a fresh PersonalInfoPage
                // is pushed and the stack is rewritten.
                var pushPage = Navigation.NavigationStack.ToList()[Navigation.NavigationStack.Count - 2];
                var pushPopPage = pushPage is PersonalInfoPage;
                if (pushPopPage)
                {
                    await NavigationUtils.PopPage(this);
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new PersonalInfoPage());
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a stack too short to index, falls back to pushing a new
                // PersonalInfoPage.
                Helper.DebugError(this, ex);
                await NavigationUtils.PushAndRemoveNavigationStack(this, new PersonalInfoPage());
            }
            finally
            {
                // The waiting overlay is removed in every outcome, so a failed navigation does not
                // leave the page blocked.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        ///  go to page Work Info Page
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var isNext = true;
                if (isNext == true)
                {
                    // The draft is saved to the server first, and a false result stops the chain.
                    // SaveData then runs only after a successful save, and navigation happens only
                    // after both.
                    isNext = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }

                if (isNext == true)
                {
                    SaveData();
                }

                if (isNext == true)
                {
                    // The push to WorkInfoPage is queued on the UI thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new WorkInfoPage());
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// เปิดหน้าต่ำง IdCardAddressPopup
        /// </summary>
        private async void IDCardAddress_Tapped(object sender, EventArgs e)
        {
            // Returns early if an address editor is already the current page, so a repeated tap
            // does not stack a second editor. The first argument selects the address: 0 is the
            // ID-card address, 1 is current and 2 is office.
            var currentPage = NavigationUtils.GetCurrentPage();
            if (currentPage is AddressFormPopupPage)
            {
                return;
            }

            var page = new AddressFormPopupPage(0, "ที่อยู่ตามบัตรประชาชน");
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// เปิดหน้าต่ำง CurrentAddressPopup
        /// </summary>
        private async void CurrentAddress_Tapped(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            if (currentPage is AddressFormPopupPage)
            {
                return;
            }

            var page = new AddressFormPopupPage(1, "ที่อยู่ปัจจุบัน");
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// เปิดหน้าต่ำง OfficeAddressPopup
        /// </summary>
        private async void OfficeAddress_Tapped(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            if (currentPage is AddressFormPopupPage)
            {
                return;
            }

            var page = new AddressFormPopupPage(2, "ที่อยู่ที่ทำงาน");
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// MailingIsCurrentAddress holds the last settled choice, and the handler forces exactly
        /// one radio button to be checked. With exactly one checked, it adopts that one. With both
        /// checked, the flag tells which was already selected, so that one is cleared and the newly
        /// tapped one wins. With both cleared, the previous choice is checked again. Each branch
        /// posts the matching analytics tag and refreshes the button state.
        /// </summary>
        private void OnRadioButtonMaillingAddress_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonCurrentAddress.Checked == true && RadioButtonOfficeAddress.Checked == false)
            {
                IFinHelper.TagPostElement("CurrentAddress", "Y");
                MailingIsCurrentAddress = true;
                CheckEnableButton();
            }
            else if (RadioButtonCurrentAddress.Checked == false && RadioButtonOfficeAddress.Checked == true)
            {
                IFinHelper.TagPostElement("WorkAddress", "Y");
                MailingIsCurrentAddress = false;
                CheckEnableButton();
            }

            else if (RadioButtonCurrentAddress.Checked == true && RadioButtonOfficeAddress.Checked == true && MailingIsCurrentAddress == true)
            {
                IFinHelper.TagPostElement("WorkAddress", "Y");
                RadioButtonCurrentAddress.Checked = false;
                RadioButtonOfficeAddress.Checked = true;
                MailingIsCurrentAddress = false;
                CheckEnableButton();
            }
            else if (RadioButtonCurrentAddress.Checked == true && RadioButtonOfficeAddress.Checked == true && MailingIsCurrentAddress == false)
            {
                IFinHelper.TagPostElement("CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
                MailingIsCurrentAddress = true;
                CheckEnableButton();
            }
            else if (RadioButtonCurrentAddress.Checked == false && RadioButtonOfficeAddress.Checked == false && MailingIsCurrentAddress == true)
            {
                IFinHelper.TagPostElement("CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
                MailingIsCurrentAddress = true;
                CheckEnableButton();
            }
            else if (RadioButtonCurrentAddress.Checked == false && RadioButtonOfficeAddress.Checked == false && MailingIsCurrentAddress == false)
            {
                IFinHelper.TagPostElement("WorkAddress", "Y");
                RadioButtonCurrentAddress.Checked = false;
                RadioButtonOfficeAddress.Checked = true;
                MailingIsCurrentAddress = false;
                CheckEnableButton();
            }
        }

        /// <summary>
        /// เปิดหน้าต่ำง IdCardAddressPopup
        /// </summary>
        private async void LabelEditIdCardAddress_Tapped(object sender, EventArgs e)
        {
            // The edit labels open the same editors as the address rows, with the same index and
            // title, including the guard against opening a second editor.
            var currentPage = NavigationUtils.GetCurrentPage();
            if (currentPage is AddressFormPopupPage)
            {
                return;
            }

            var page = new AddressFormPopupPage(0, "ที่อยู่ตามบัตรประชาชน");
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// เปิดหน้าต่ำง CurrentAddressPopup
        /// </summary>
        private async void LabelEditCurrentAddress_Tapped(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            if (currentPage is AddressFormPopupPage)
            {
                return;
            }

            var page = new AddressFormPopupPage(1, "ที่อยู่ปัจจุบัน");
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// เปิดหน้าต่ำง OfficeAddressPopup
        /// </summary>
        private async void LabelEditOfficeAddress_Tapped(object sender, EventArgs e)
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            if (currentPage is AddressFormPopupPage)
            {
                return;
            }

            var page = new AddressFormPopupPage(2, "ที่อยู่ที่ทำงาน");
            await Navigation.PushAsync(page);
        }
    }
}
