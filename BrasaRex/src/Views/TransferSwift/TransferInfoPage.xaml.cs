/*
 * Gathers sender and beneficiary details for a SWIFT transfer, checks them, saves the address
 * through the view model and then opens the next transfer page. The constructor builds a
 * TransferInfoViewModel from the given info, purpose list and country list, binds it, and fills
 * the prefix picker. It then runs any preset country, purpose and prefix through the same handlers
 * the pickers use. Chosen countries and purposes come back from pushed selection pages through the
 * CountrySelected and PurposeSelected delegates, which write into vm.TransferInfo. Text-changed
 * handlers cap field lengths as the user types, and NextButton_Clicked validates everything before
 * calling updateAddress.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.ViewModels.TransferSwift;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using Color = Xamarin.Forms.Color;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferInfoPage : Custom.DisableDarkModePage
    {
        /// <summary>
        /// Set before InitializeComponent and used as BindingContext; every handler reads and
        /// writes vm.TransferInfo, so it must exist before SetLayoutInitial runs.
        /// </summary>
        TransferInfoViewModel vm;
        List<string> prefixList;
        ResultEntity resultEntity;

        /// <summary>
        /// Passed to the selection pages as their callbacks; the constructor points them at
        /// CountryChanged and PurposeChanged.
        /// </summary>
        public Func<CountrySwiftEntity, Task> CountrySelected;
        public Func<TransferObjectiveSwiftEntity, Task> PurposeSelected;

        List<CountrySwiftEntity> countries;
        /// <summary>
        /// Characters the chosen prefix adds to the beneficiary name: the prefix length plus one,
        /// or 0 when no prefix is set. NextButton_Clicked adds it to the name length.
        /// </summary>
        int prefixLength = 0;
        List<TransferObjectiveSwiftEntity> purposes;

        /// <summary>
        /// Name and address are capped at 66 characters and city at 29 while typing; 33 is the
        /// per-line limit checked in NextButton_Clicked.
        /// </summary>
        const int MAX_LENGTH_BENEFICIARY_NAME = 66;
        const int MAX_LENGTH_BENEFICIARY_ADDRSS = 66;
        const int MAX_LENGTH_BENEFICIARY_CITY = 29;
        const int MAX_LENGTH_EACH_LINE = 33;

        public TransferInfoPage(TransferSwiftInfoEntity info, ListTransferObjectSwift listTransferObject, List<CountrySwiftEntity> listCountrySwift)
        {
            // When PrinoMex.Current.Mode is "sim", the passed purpose list, country list and info
            // are replaced with fixed in-code values before the view model is built.
            if(PrinoMex.Current.Mode == "sim")
            {
                listTransferObject = new ListTransferObjectSwift()
                {
                    TransferObject = new List<TransferObjectiveSwiftEntity>()
                    {
                        new TransferObjectiveSwiftEntity(){ObjID = 1, ObjTH = "วัตถุประสงค์อื่น ๆ นอกเหนือจากที่กำหนด", ObjEN = "Transfer of money for purposes Other than listed above", ObjOrder = "1"},
                        new TransferObjectiveSwiftEntity(){ObjID = 2, ObjTH = "ชำระค่าสินค้าเข้า หรือที่สั่งจากประเทศหนึ่งส่งไปอีกประเทศหนึ่ง", ObjEN = "Payment of Goods", ObjOrder = "1"},
                        new TransferObjectiveSwiftEntity(){ObjID = 3, ObjTH = "ชำระค่าขนส่งสินค้า เช่น ค่าระวางสินค้า", ObjEN = "Freight Charges", ObjOrder = "1"},
                        new TransferObjectiveSwiftEntity(){ObjID = 4, ObjTH = "", ObjEN = "Freight Charges", ObjOrder = "9999"},
                        new TransferObjectiveSwiftEntity(){ObjID = 5, ObjTH = "", ObjEN = "Other", ObjOrder = "9999"}
                    }
                };

                listCountrySwift = new List<CountrySwiftEntity>()
                {
                    new CountrySwiftEntity()
                    {
                        CountryName = "JAPAN",
                        CountryCode = "JPY",
                        FlagImagePath = "https://uat.example/TVC.Service/resource/TVC/Currency/JPY.png"
                    },
                    new CountrySwiftEntity()
                    {
                        CountryName = "LAOS",
                        CountryCode = "VTE",
                        FlagImagePath = "https://uat.example/TVC.Service/resource/TVC/Currency/JPY.png"
                    },
                };

                info = new TransferSwiftInfoEntity()
                {
                    SenderEmail = "Test1234@gmail",
                    SenderName = "Sample Sender",
                    SenderAccNo = "2222333344445555",
                    BeneficiaryAccNo = "777888999000",
                    SenderAddress = "100 Sample Road, Sample District, Sample City 10000",
                };
            }


            NavigationPage.SetHasNavigationBar(this, false);
            // The view model must exist before SetLayoutInitial, which reads vm.PrefixGroup, and
            // SetLayoutInitial must follow InitializeComponent, because it touches the
            // PickerPrefix controls.
            vm = new TransferInfoViewModel(info, listTransferObject, listCountrySwift);
            InitializeComponent();
            BindingContext = vm;
            SetLayoutInitial();
            this.countries = new List<CountrySwiftEntity>();
            this.countries = listCountrySwift;
            this.purposes = listTransferObject.TransferObject;
            CountrySelected = CountryChanged;
            PurposeSelected = PurposeChanged;
            // If info already carries a beneficiary name, the name element is posted up front, as
            // if the user had filled that field.
            if(!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(info.BeneficiaryName))
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverName", "Y");
            }
            // Reuses the picker callbacks to show the preset country and purpose. A null lookup
            // leaves the search placeholders visible, because both handlers ignore null. Neither
            // handler contains an await, so both finish before the constructor goes on.
            CountryChanged(vm.GetCountryByCountryCode(info.CountryCode));
            PurposeChanged(vm.GetPurposeByPurposeID(info.SenderPurposeID,info.PurposeOrderID));
            // If the index differs from the current one, this fires the SelectedIndexChanged
            // handler from SetLayoutInitial, which sets Prefix and prefixLength and trims the
            // name.
            PickerPrefix.SelectedIndex = vm.GetPrefixIndex(info.Prefix);
        }

        /// <summary>
        /// Centers the prefix label, copies vm.PrefixGroup into the picker, sets a starting
        /// prefixLength and attaches the selection handler that keeps the name within its limit.
        /// </summary>
        public void SetLayoutInitial()
        {
            PickerPrefix.lblDisplayData.HorizontalTextAlignment = TextAlignment.Center;

            prefixList = vm.PrefixGroup;
            // An empty first PrefixGroup entry gives 0. Otherwise the value is the label's current
            // text length plus one.
            prefixLength = ExtentionStaticClass.IsNullOrEmpty(vm.PrefixGroup[0]) ? 0 : PickerPrefix.lblDisplayData.Text.Length + 1;
            foreach (var prefix in prefixList)
            {
                PickerPrefix.ctrPicker.Items.Add(prefix);
            }

            PickerPrefix.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                var prefix = "";
                try
                {
                    var picker = sender as Picker;
                    // An index outside the item range, such as -1 when nothing is selected, yields
                    // an empty prefix.
                    prefix = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                    PickerPrefix.lblDisplayData.Text = prefix;
                    // The "--" item means no prefix. It is stored as null, so prefixLength falls
                    // to 0 on the next line.
                    vm.TransferInfo.Prefix = prefix == "--" ? null : prefix;
                    prefixLength = ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.Prefix) ? 0 : vm.TransferInfo.Prefix.Length + 1;
                    // Example: prefix "MR" gives prefixLength 3 and maxLength 66 − 3 = 63, so a
                    // 70-character name is cut to its first 63 characters.
                    var maxLength = MAX_LENGTH_BENEFICIARY_NAME - prefixLength;
                    if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.BeneficiaryName))
                    {
                        if (vm.TransferInfo.BeneficiaryName?.Length > maxLength)
                        {
                            vm.TransferInfo.BeneficiaryName = vm.TransferInfo.BeneficiaryName.Remove(maxLength);
                        }
                    }
                    PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverTitle", "Y");
                }
                catch (Exception ex)
                {
                }
            };
        }

        /// <summary>
        /// Resets the country line to gray, clearing the red that NextButton_Clicked may have set,
        /// then pushes the country list with CountrySelected as the callback.
        /// </summary>
        public async void CountrySearchClicked(System.Object sender, System.EventArgs e)
        {
            CountryLine.BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"];

            await NavigationUtils.PushPageWithoutTabBar(this, new TransferSwiftSelectCountryPage(countries, CountrySelected, TransferSwiftResources.swift_transfer_info_please_select_country));
        }

        /// <summary>
        /// Copies the trimmed country name and code into TransferInfo and swaps the search
        /// placeholder for the flag and name. A null country changes nothing.
        /// </summary>
        public async Task CountryChanged(CountrySwiftEntity country)
        {
            if (country != null)
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverCountry", "Y");
                vm.TransferInfo.BeneficiaryCountry = country.CountryName.Trim();
                vm.TransferInfo.CountryCode = country.CountryCode.Trim();
                SearchLabel.IsVisible = false;
                CountryLabel.IsVisible = true;
                CountryIcon.IsVisible = true;
                CountryIcon.Source = country.FlagImage;
                CountryLabel.Text = country.CountryName;
            }
        }

        /// <summary>
        /// Resets the purpose line to gray and pushes the purpose list with PurposeSelected as the
        /// callback.
        /// </summary>
        public async void PurposeSearchClicked(System.Object sender, System.EventArgs e)
        {
            PurposeLine.BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"];

            await NavigationUtils.PushPageWithoutTabBar(this, new TransferSwiftSelectPurposePage(purposes, PurposeSelected));
        }

        /// <summary>
        /// Stores the English purpose text and calls vm.FindObjectID with it. vm.PurposeOrderID
        /// then decides whether the free-text purpose entry is shown.
        /// </summary>
        public async Task PurposeChanged(TransferObjectiveSwiftEntity purpose)
        {
            if (purpose != null)
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverObjective", "Y");
                vm.TransferInfo.SenderPurpose = purpose.ObjEN;
                vm.FindObjectID(purpose.ObjEN, typeof(TransferObjectiveSwiftEntity));
                PurposeSearchLabel.IsVisible = false;
                PurposeLabel.IsVisible = true;
                this.PurposeLabel.Text = purpose.ObjEN;
                // For order "9999" the free-text entry is shown. For any other order it is hidden
                // and SenderPurposeOther is cleared, so text typed for an earlier choice does not
                // stay in TransferInfo.
                if (vm.PurposeOrderID == "9999")
                {
                    this.EntryPurpose.IsVisible = true;
                }
                else
                {
                    this.EntryPurpose.IsVisible = false;
                    this.vm.TransferInfo.SenderPurposeOther = null;
                }
            }
        }

        /// <summary>
        /// Takes this page out of the navigation stack directly instead of popping it.
        /// </summary>
        public void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                Navigation.RemovePage(this);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs on every edit and trims the bound name to the limit left after the prefix. Example:
        /// with no prefix the limit is 66; with prefix "MRS" it is 66 − 3 − 1 = 62.
        /// </summary>
        private void BeneficiaryNameEntry_TextChanged(object sender, EventArgs args)
        {
            if (string.IsNullOrEmpty(vm.TransferInfo.BeneficiaryName))
            {
                return;
            }
            int maxLength;
            if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.Prefix))
            {
                // Same formula as the picker handler, so both paths agree on the limit for a given
                // prefix.
                maxLength = MAX_LENGTH_BENEFICIARY_NAME - vm.TransferInfo.Prefix.Length - 1;
            }
            else
            {
                maxLength = MAX_LENGTH_BENEFICIARY_NAME;
            }
            if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.BeneficiaryName))
            {
                if (vm.TransferInfo.BeneficiaryName?.Length > maxLength)
                {
                    vm.TransferInfo.BeneficiaryName = vm.TransferInfo.BeneficiaryName.Remove(maxLength);
                }
            }
        }

        /// <summary>
        /// Copies the new text into TransferInfo first, then cuts it to 29 characters. A
        /// 35-character city keeps its first 29.
        /// </summary>
        private void EntryCity_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TransferInfo.BeneficiaryCity = e.NewTextValue;
            var maxLength = MAX_LENGTH_BENEFICIARY_CITY;
            if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.BeneficiaryCity) && vm.TransferInfo.BeneficiaryCity.Length > maxLength)
            {
                vm.TransferInfo.BeneficiaryCity = vm.TransferInfo.BeneficiaryCity.Remove(maxLength);
            }
        }

        /// <summary>
        /// Same pattern as the city handler, with the 66-character address limit.
        /// </summary>
        private void EntryBeneficiaryAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TransferInfo.BeneficiaryAddress = e.NewTextValue;
            var maxLength = MAX_LENGTH_BENEFICIARY_ADDRSS;
            if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.BeneficiaryAddress) && vm.TransferInfo.BeneficiaryAddress.Length > maxLength)
            {
                vm.TransferInfo.BeneficiaryAddress = vm.TransferInfo.BeneficiaryAddress.Remove(maxLength);
            }
        }

        /// <summary>
        /// Any match of the emoji pattern rejects the email outright. Otherwise the email must
        /// match the email-format pattern. Regex.IsMatch throws on null input, and the catch turns
        /// that or any other exception into false.
        /// </summary>
        private bool IsValidEmail(string email)
        {
            try
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(email, RegularExpresstionResources.Emoji_Pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    return false;
                }
                else
                {
                    return System.Text.RegularExpressions.Regex.IsMatch(email, RegularExpresstionResources.Email_Format_New, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts the click event, then either marks missing fields or runs the length check, email
        /// check and address update in order. Only the last step leads to SwiftTransferPage.
        /// </summary>
        public async void NextButton_Clicked(System.Object sender, System.EventArgs e)
        {
            PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferReceiverNext", "Y");
            var errorColor = (Color)Application.Current.Resources["RedColor"];
            var normalColor = (Color)Application.Current.Resources["GrayColor"];
            // Combined name length. Example: prefix "MR" (prefixLength 3) with a 32-character name
            // gives 35.
            var totalLength = ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.BeneficiaryName) ? prefixLength : vm.TransferInfo.BeneficiaryName.Length + prefixLength;
            if (vm.TransferInfo != null)
            {
                // Enters the error branch if any required value is blank, or if the purpose order
                // is "9999" and the free-text purpose is blank.
                if ((vm.PurposeOrderID == "9999" && ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderPurposeOther)) ||
                    (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.PurposeOrderID) || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderName) || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderAddress)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderEmail) || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.PurposeOrderID) || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryName)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryCountry) || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryCity)
                    || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryAddress)))
                {
                    // Each field is tested separately, so every blank one turns red at once rather
                    // than only the first.
                    if (vm.PurposeOrderID == "9999" && ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderPurposeOther))
                    {
                        this.EntryPurpose.ModeLineColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderName))
                    {
                        EntryTransferName.ModeLineColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderAddress))
                    {
                        EntryTransferorAddress.ModeLineColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.SenderEmail))
                    {
                        EntryTransferorEmail.ModeLineColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.PurposeOrderID))
                    {
                        PurposeLine.BackgroundColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryCountry))
                    {
                        CountryLine.BackgroundColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryCity))
                    {
                        EntryCity.ModeLineColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryAddress))
                    {
                        EntryBeneficiaryAddress.ModeLineColor = errorColor;
                    }
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.TransferInfo.BeneficiaryName))
                    {
                        // The name entry takes the Custom.ColorLineEntry.Red value rather than the
                        // errorColor resource used above.
                        this.BeneficiaryNameEntry.ModeLineColor = Custom.ColorLineEntry.Red;
                    }
                }
                else
                {
                    // Both conditions must hold: the combined name over 33 and the address over
                    // 33. Example: totalLength 35 with a 40-character address shows the alert and
                    // stops; with a 30-character address it continues.
                    if (totalLength > MAX_LENGTH_EACH_LINE)
                    {
                        if (vm.TransferInfo.BeneficiaryAddress?.Length > MAX_LENGTH_EACH_LINE)
                        {
                            PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", TransferSwiftResources.swift_transfer_name_over_length);
                            await DisplayAlert(null, TransferSwiftResources.swift_transfer_name_over_length, StringResources.error_button_ok);
                            return;
                        }
                    }
                    // The email is checked only after all required fields are present and the
                    // length check has passed.
                    if (!IsValidEmail(vm.TransferInfo.SenderEmail))
                    {
                        PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", TransferSwiftResources.swift_invalid_email_format);
                        await DisplayAlert(null, TransferSwiftResources.swift_invalid_email_format, StringResources.error_button_ok);
                        return;
                    }
                    try
                    {
                        resultEntity = new ResultEntity();
                        // The waiting sign goes up before the awaited update. The finally block
                        // removes it on every exit, including the early return and any exception.
                        FullWaitingSign.ShowWaitingSign(this);
                        resultEntity = await vm.updateAddress();
                        if (resultEntity == null || resultEntity.IsError())
                        {
                            // A null result is logged as the unexpected-error message tagged
                            // "(X12)". Otherwise the server's ErrorMessage is logged.
                            var log = resultEntity == null ? StringResources.error_message_unexpected + " (X12)" : resultEntity.ErrorMessage;
                            PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", log);
                            // Error code "9999" gets its own duplicate-data alert on the main
                            // page. Every other error goes to ErrorUtils.ShowErrorDialog.
                            if (resultEntity?.ErrorCode == "9999")
                            {
                                await Application.Current.MainPage.DisplayAlert("Update Fail", "data duplicate", TravelCardResources.card_cancel_confirm);
                            }
                            else
                                await ErrorUtils.ShowErrorDialog(this, resultEntity);
                            FullWaitingSign.RemoveWaitingSign(this);
                            return;
                        }
                        // The same TransferInfo instance, now holding all entered values, is
                        // handed to the next page.
                        await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SwiftTransferPage(new SwiftTransferPageCallback(), vm.TransferInfo));
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Posts the page view each time the page appears, including when it returns from the
        /// country and purpose selection pages.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView("SwiftTransferReceiver", "SwiftTransfer");
        }

        /// <summary>
        /// Each unfocus handler posts one element record for its own field, so leaving a field is
        /// recorded even if its text has not changed.
        /// </summary>
        private void BeneficiaryNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverName", "Y");
        }

        private void EntryCity_UnFocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverCity", "Y");
        }

        private void EntryBeneficiaryAddress_UnFocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverAddress", "Y");
        }

        /// <summary>
        /// Uses the same element name that PurposeChanged posts, so choosing a purpose and typing a
        /// custom one are recorded the same way.
        /// </summary>
        private void EntryPurpose_UnFocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverObjective", "Y");
        }

        private void EntryTransferorAddress_UnFocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverTransferorAddress", "Y");
        }

        private void EntryTransferorEmail_UnFocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferReceiverTransferorEmail", "Y");
        }
    }
}
