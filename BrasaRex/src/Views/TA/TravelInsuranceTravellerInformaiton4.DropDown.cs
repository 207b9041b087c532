using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton4 : ContentPage
    {
        /// <summary>
        /// Fills the title, beneficiary title and tax-address option lists and the province list,
        /// as the first traveller's page does, and restores the tax type this traveller chose
        /// before. It runs on the main thread after AfterInitialForm on every appearance, so each
        /// list is filled only while it is still empty.
        /// </summary>
        private Task SetDropDownList()
        {
            if (BenefitTitleOptionList.Count == 0)
            {
                BenefitTitleOptionList.Add($"{TAResources.Sir}");
                BenefitTitleOptionList.Add($"{TAResources.Lady}");
            }

            if (TitleOptionList.Count == 0 && MasterDataList?.title != null)
            {
                foreach (var item in MasterDataList.title)
                {
                    TitleOptionList.Add($"{item}");
                }
            }

            // Index 0 is the please-select placeholder, so index 0 means no tax type is chosen.
            if (TaxAddressOptionList.Count == 0)
            {
                TaxAddressOptionList.Add($"{TxtPleaseSelectTh}");
                TaxAddressOptionList.Add("คณะบุคคล");
                TaxAddressOptionList.Add("บุคคลธรรมดา");
            }

            PersonalBenefit.ItemsSource = TAInfo.Title4.IsNullOrEmpty() ? BenefitTitleOptionList : BenefitOptionList;
            // The pickers read a list when it is set: the filled lists are set anew for their bindings.
            TitleOptionList = new ObservableCollection<string>(TitleOptionList);
            BenefitTitleOptionList = new ObservableCollection<string>(BenefitTitleOptionList);
            TaxAddressOptionList = new ObservableCollection<string>(TaxAddressOptionList);
            OnPropertyChanged(nameof(TitleOptionList));
            OnPropertyChanged(nameof(BenefitTitleOptionList));
            OnPropertyChanged(nameof(TaxAddressOptionList));

            // Every address picker starts with the placeholder item at index 0.
            var province = new List<ProvinceAlvavikEntity>();
            province.Add(new ProvinceAlvavikEntity { Name = "กรุณาเลือก" });
            if (MasterAddress?.Provinces != null)
            {
                province.AddRange(MasterAddress.Provinces);
            }
            PickerAddressProvince.ItemsSource = province;
            PickerAddressProvince2.ItemsSource = province;

            // A tax type of "1" is the company option and anything else the individual option; a
            // value containing "-1" counts as not chosen.
            var taxTraveller = TADetailModel.Current.TaxTraverller4;
            if (taxTraveller?.Taxtype != null && !taxTraveller.Taxtype.ToLower().Contains(TxtPleaseSelectID))
            {
                TaxAddressPicker.SelectedItem = taxTraveller.Taxtype == "1" ? TAResources.Company : TAResources.Individual;
                Taxtype = taxTraveller.Taxtype;
                _taxtype = Taxtype;
            }
            return Task.CompletedTask;
        }
    }
}
