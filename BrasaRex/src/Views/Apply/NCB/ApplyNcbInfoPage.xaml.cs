/*
 * Collects the applicant's name, mobile number and address for an NCB application, then passes
 * them to a transfer preview. The constructor prefills the fields from PrinoMex.Current. Each
 * handler that changes MobileNo or Address raises its property change and calls UpdateNextButton,
 * which keeps the Next button's state in step. The two address selections clear each other and
 * rebuild Address from the customer profile. The edit button loads provinces, registers a single
 * listener for "ncb-address-edited" and opens an edit page whose message replaces Address.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.NCB
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyNcbInfoPage : ContentPage
    {
        AccountEntity _account;

        public NCBEntity Ncb { get; set; }

        public String Name { get; set; }
        public String MobileNo { get; set; }
        public String Address { get; set; }

        public Boolean IsNextButtonEnabled { get; set; }

        public ApplyNcbInfoPage(AccountEntity account, NCBEntity ncb)
        {
            _account = account;
            Ncb = ncb;

            Name = PrinoMex.Current.CustomerFullName;
            MobileNo = PrinoMex.Current.MobileNoOTP;

            // Address is prefilled only when the profile exists and its AddressType is 1.
            // Otherwise it stays null, and UpdateNextButton keeps Next disabled.
            CustInfoBusEntity custInfo = PrinoMex.Current.CustomerProfile;
            if (custInfo != null)
            {
                if (custInfo.AddressType == 1)
                {
                    Address = custInfo.Address;
                }
            }

            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            UpdateNextButton();
        }

        public void MobileNoEntry_TextChanged(object sender, EventArgs e)
        {
            // remove non-number
            var numberOnly = new StringBuilder();
            // Keeps only the ASCII digits, so "08-1234-5678" becomes "0812345678". MobileNo is
            // read without a null check.
            foreach (Char c in MobileNo)
            {
                if (c >= '0' && c <= '9')
                {
                    numberOnly.Append(c);
                }
            }

            String result = numberOnly.ToString();
            // The property change is raised only when characters were actually dropped.
            if (MobileNo.Length != result.Length)
            {
                MobileNo = result;
                this.OnPropertyChanged("MobileNo");
            }

            // Truncates to the first ten digits, so "081234567890" becomes "0812345678".
            int maxLength = 10;
            if (MobileNo.Length > maxLength)
            {
                MobileNo = MobileNo.Remove(maxLength);
                this.OnPropertyChanged("MobileNo");
            }

            UpdateNextButton();
        }

        public void NameEntry_TextChanged(object sender, EventArgs e)
        {
            // do nothing
        }

        public void AddressSelectionCurrentAddress_SelectChanged(object sender, EventArgs e)
        {
            AddressSelectionWorkingAddress.Selected = false;

            // Address is cleared first, so a missing profile or an AddressType other than 1 leaves
            // it empty and disables Next.
            Address = "";
            CustInfoBusEntity custInfo = PrinoMex.Current.CustomerProfile;
            if (custInfo != null)
            {
                if (custInfo.AddressType == 1)
                {
                    Address = custInfo.Address;
                }
            }

            this.OnPropertyChanged("Address");

            UpdateNextButton();
        }

        public void AddressSelectionWorkingAddress_SelectChanged(object sender, EventArgs e)
        {
            AddressSelectionCurrentAddress.Selected = false;

            Address = "";
            CustInfoBusEntity custInfo = PrinoMex.Current.CustomerProfile;
            if (custInfo != null)
            {
                // The working address uses the Biz fields and appends the province and zip code
                // when they are present.
                if (custInfo.BizAddressType == 1)
                {
                    Address = custInfo.BizAddress;

                    if (!string.IsNullOrWhiteSpace(custInfo.BizProvince))
                    {
                        // BizProvince is split on '|'. When the language is "th" and there are at
                        // least two parts, the second part is used, so "A|B" gives B. In every
                        // other case the first part is used, so "A|B" gives A and "A" alone gives
                        // A.
                        String[] provinces = custInfo.BizProvince.Split('|');

                        String province;
                        if (PrinoMex.Current.Language == "th" && provinces.Length > 1)
                        {
                            province = provinces[1];
                        }
                        else
                        {
                            province = provinces[0];
                        }

                        Address += " " + province;
                    }

                    if (!string.IsNullOrWhiteSpace(custInfo.BizZipCode))
                    {
                        Address += " " + custInfo.BizZipCode;
                    }
                }
            }

            this.OnPropertyChanged("Address");

            UpdateNextButton();
        }

        /// <summary>
        /// Ensures the MessagingCenter handler is registered only once, even when Edit is tapped
        /// repeatedly. Without it, each tap would add another handler that updates Address again.
        /// </summary>
        bool subscribed = false;

        public async void EditButton_Tapped(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            ProvinceList provinceList = await PrinoMex.Current.Connection.ListProvince();

            FullWaitingSign.RemoveWaitingSign(this);

            // The waiting sign is already removed at this point. On an error the dialog is shown
            // and the edit page does not open.
            if (provinceList.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, provinceList);
                return;
            }

            if (!subscribed)
            {
                // The edit page sends the new address string, which replaces Address and triggers
                // a refresh of the Next button state.
                MessagingCenter.Subscribe<ApplyNcbAddressEditPage, String>(this, "ncb-address-edited", (sender2, address) =>
                {
                    Address = address;
                    this.OnPropertyChanged("Address");

                    UpdateNextButton();
                });
                subscribed = true;
            }

            await Navigation.PushModalAsync(new ApplyNcbAddressEditPage(provinceList));
        }

        public void CancelButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        public void UpdateNextButton()
        {
            // Next is enabled only for a mobile number of exactly ten characters and a non-empty
            // address. Because of the digit filter, this means ten digits.
            IsNextButtonEnabled = !String.IsNullOrEmpty(MobileNo) && MobileNo.Length == 10 && !String.IsNullOrEmpty(Address);
            this.OnPropertyChanged("IsNextButtonEnabled");
        }

        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            String addressType;
            // The request's address type is "1" for the current address and "2" for the working
            // address. If neither is selected, the tap does nothing.
            if (AddressSelectionCurrentAddress.Selected)
            {
                addressType = "1";
            }
            else if (AddressSelectionWorkingAddress.Selected)
            {
                addressType = "2";
            }
            else
            {
                return;
            }

            NCBRequest request = new NCBRequest()
            {
                NCB = Ncb,
                Account = _account,
                Name = Name,
                Address = Address,
                AddressType = addressType,
                MobileNo = MobileNo,
            };

            // The fee is formatted with "N2", so 1500 becomes "1,500.00" under a culture that uses
            // a comma group separator and a period decimal point. The page opens and continues in
            // the Preview state, and the request travels inside the callback.
            TransferPage page = new TransferPage(ApplyResources.apply_ncb_title, StringResources.button_back, _account, Ncb, string.Format("{0:N2}", Ncb.NCBFee), new ApplyNcbPreviewTransferPageCallback(request), TransferPage.TransferPageState.Preview, TransferPage.TransferPageState.Preview, null, false, null, false, false, null, false, null, null, null);
            page.HideSchedule();

            await NavigationUtils.PushPageWithoutTabBar(this, page);
        }
    }
}
