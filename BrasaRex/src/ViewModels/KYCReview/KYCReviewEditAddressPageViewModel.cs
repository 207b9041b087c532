/*
 * Drives a cascading Thai address form. A province list given at construction feeds the district,
 * sub-district and postcode pickers, and each of those is filled from the entry chosen at the
 * level above. The view calls a Select method with the chosen picker value, then the matching Load
 * method for the next level. Selecting a level clears every level below it and cuts each of their
 * lists back to the single placeholder choice. ValidatePicker lets the view refuse to open a
 * picker whose parents are unset. GetFullAddress checks all required inputs, colours the missing
 * ones red, and builds a KYCAddress with a one-line address in Thai or English form.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.KYCReview;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using static BrasaRex.Resources.KYCReviewResources;

namespace BrasaRex.ViewModels.KYCReview
{
    public class KYCReviewEditAddressPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Prefixes written before the Moo, Soi, road, sub-district and district parts of the
        /// joined address. The B variants are used instead when the province is Bangkok. The EN
        /// constants also serve as change-notification names for the Moo, Soi and Road properties.
        /// </summary>
        private const string PREFIX_MOO_TH = "หมู่";
        private const string PREFIX_MOO_EN = "Moo";
        private const string PREFIX_SOI_TH = "ซ.";
        private const string PREFIX_SOI_EN = "Soi";
        private const string PREFIX_ROAD_TH = "ถนน";
        private const string SUFFIX_ROAD_EN = "Road";
        private const string PREFIX_SUB_DISTRICT_TH = "ต.";
        private const string PREFIX_SUB_DISTRICT_B_TH = "แขวง";
        private const string PREFIX_DISTRICT_TH = "อ.";
        private const string PREFIX_DISTRICT_B_TH = "เขต";

        /// <summary>
        /// Read once when the view model is created, so a later language change does not affect
        /// picker sorting or the address language of this instance.
        /// </summary>
        private bool isThai = PrinoMex.Current.Language == "th";

        //-----------------Notify------------------

        private string headerLbl;
        public string HeaderLbl
        {
            get { return headerLbl; }
            set
            {
                headerLbl = value;
                OnPropertyChanged("HeaderLbl");
            }
        }

        private string number;
        public string Number
        {
            get { return number; }
            set
            {
                number = value;
                OnPropertyChanged("Number");
            }
        }

        private string moo;
        public string Moo
        {
            get { return moo; }
            set
            {
                moo = value;
                // Notifies with PREFIX_MOO_EN, whose text equals the property name Moo; if that
                // constant changes, bound views stop seeing updates to this property.
                OnPropertyChanged(PREFIX_MOO_EN);
            }
        }

        private string buildingVillage;
        public string BuildingVillage
        {
            get { return buildingVillage; }
            set
            {
                buildingVillage = value;
                OnPropertyChanged("BuildingVillage");
            }
        }

        private string soi;
        public string Soi
        {
            get { return soi; }
            set
            {
                soi = value;
                OnPropertyChanged(PREFIX_SOI_EN);
            }
        }

        private string road;
        public string Road
        {
            get { return road; }
            set
            {
                road = value;
                // SUFFIX_ROAD_EN holds "Road", which is this property's name, so it doubles as the
                // notification name.
                OnPropertyChanged(SUFFIX_ROAD_EN);
            }
        }

        /// <summary>
        /// Once filled by the Load methods, each picker list starts with the shared placeholder
        /// choice at index 0.
        /// </summary>
        private List<PickerChoice> provinces;
        public List<PickerChoice> Provinces
        {
            get { return provinces; }
            set
            {
                provinces = value;
                OnPropertyChanged("Provinces");
            }
        }

        private List<PickerChoice> districts;
        public List<PickerChoice> Districts
        {
            get { return districts; }
            set
            {
                districts = value;
                OnPropertyChanged("Districts");
            }
        }

        private List<PickerChoice> subDistricts;
        public List<PickerChoice> SubDistricts
        {
            get { return subDistricts; }
            set
            {
                subDistricts = value;
                OnPropertyChanged("SubDistricts");
            }
        }

        private List<PickerChoice> zipCodes;
        public List<PickerChoice> ZipCodes
        {
            get { return zipCodes; }
            set
            {
                zipCodes = value;
                OnPropertyChanged("ZipCodes");
            }
        }

        /// <summary>
        /// The number line uses a Color taken from the application resources, while the four picker
        /// lines use ColorLineEntry values.
        /// </summary>
        private Color numberLineColor;
        public Color NumberLineColor
        {
            get { return numberLineColor; }
            set
            {
                numberLineColor = value;
                OnPropertyChanged("NumberLineColor");
            }
        }

        private ColorLineEntry provinceLineColor;
        public ColorLineEntry ProvinceLineColor
        {
            get { return provinceLineColor; }
            set
            {
                provinceLineColor = value;
                OnPropertyChanged("ProvinceLineColor");
            }
        }

        private ColorLineEntry districtLineColor;
        public ColorLineEntry DistrictLineColor
        {
            get { return districtLineColor; }
            set
            {
                districtLineColor = value;
                OnPropertyChanged("DistrictLineColor");
            }
        }

        private ColorLineEntry subDistrictLineColor;
        public ColorLineEntry SubDistrictLineColor
        {
            get { return subDistrictLineColor; }
            set
            {
                subDistrictLineColor = value;
                OnPropertyChanged("SubDistrictLineColor");
            }
        }

        private ColorLineEntry zipCodeLineColor;
        public ColorLineEntry ZipCodeLineColor
        {
            get { return zipCodeLineColor; }
            set
            {
                zipCodeLineColor = value;
                OnPropertyChanged("ZipCodeLineColor");
            }
        }

        //-----------------Var------------------

        private DGLProvinceList provinceList;
        /// <summary>
        /// The current choice at each level. Each one is looked up inside the level above, so it
        /// stays null while its parent is null.
        /// </summary>
        private DGLProvinceEntity selectedProvince;
        private DGLDistrictEntity selectedDistrict;
        private DGLSubDistrictEntity selectedSubDistrict;
        private DGLZipCodeEntity selectedZipCode;

        /// <summary>
        /// Placeholder with value "999". It is the first entry of every filled picker, and on its
        /// own it is the whole content of a cleared picker. Every list shares this one PickerChoice
        /// instance.
        /// </summary>
        private List<PickerChoice> pleaseSelectPicker = new List<PickerChoice>
        {
            new PickerChoice
            {
                LabelEN = kyc_please_select,
                LabelTH = kyc_please_select,
                Value = "999"
            }
        };

        /// <summary>
        /// A public field, not a notifying property. It is replaced by each GetFullAddress call
        /// that gets past the required-input checks.
        /// </summary>
        public KYCAddress Address;

        //-----------------Method------------------

        public KYCReviewEditAddressPageViewModel(string header, DGLProvinceList provinceList) : base(null)
        {
            // Only the province list is built here. The district, sub-district and postcode lists
            // stay null until the view selects and loads them.
            this.provinceList = provinceList;
            HeaderLbl = header;
            NumberLineColor = (Color)Xamarin.Forms.Application.Current.Resources["LightGrayColor"];
            LoadProvincePicker();
        }

        public void LoadProvincePicker()
        {
            if (provinceList != null && provinceList.Provinces != null)
            {
                // Provinces is first set to the placeholder alone, which raises a change, and is
                // then replaced by the full list below.
                Provinces = new List<PickerChoice>(pleaseSelectPicker);

                var source = provinceList.Provinces.Distinct();
                // Thai keeps the source order. English sorts choices by their English name.
                if (!isThai)
                {
                    source = source.OrderBy(o => o.NameEn);
                }
                var source2 = source.Select(provinces => new PickerChoice
                {
                    LabelEN = provinces.NameEn,
                    LabelTH = provinces.NameTh,
                    Value = provinces.ProvinceId
                }).ToList();

                // The placeholder goes at index 0 so the picker opens on "please select". Choosing
                // it sets selectedProvince to null unless some province has id "999".
                source2.Insert(0, pleaseSelectPicker.FirstOrDefault());
                Provinces = source2;
            }
        }

        public void LoadDistrictPicker()
        {
            // Does nothing when no province is selected or it has no districts. Districts then
            // stays as SelectProvince left it: the placeholder alone.
            if (selectedProvince != null && selectedProvince.District != null && selectedProvince.District.Districts != null)
            {
                var source = selectedProvince.District.Districts.Distinct();
                if (!isThai)
                {
                    source = source.OrderBy(o => o.NameEn);
                }
                var source2 = source.Select(districts => new PickerChoice
                {
                    LabelEN = districts.NameEn,
                    LabelTH = districts.NameTh,
                    Value = districts.DistrictId
                }).ToList();

                source2.Insert(0, pleaseSelectPicker.FirstOrDefault());
                Districts = source2;
            }
        }

        public void LoadSubDistrictPicker()
        {
            if (selectedDistrict != null && selectedDistrict.SubDistrict != null && selectedDistrict.SubDistrict.SubDistricts != null)
            {
                var source = selectedDistrict.SubDistrict.SubDistricts.Distinct();
                if (!isThai)
                {
                    source = source.OrderBy(o => o.NameEn);
                }
                var source2 = source.Select(districts => new PickerChoice
                {
                    LabelEN = districts.NameEn,
                    LabelTH = districts.NameTh,
                    Value = districts.SubDistrictId
                }).ToList();

                source2.Insert(0, pleaseSelectPicker.FirstOrDefault());
                SubDistricts = source2;
            }
        }

        public void LoadZipCode()
        {
            if (selectedSubDistrict != null && selectedSubDistrict.ZipCode != null && selectedSubDistrict.ZipCode.ZipCode != null)
            {
                // Postcodes are sorted by code text in both languages, since both labels hold the
                // same code.
                var source = selectedSubDistrict.ZipCode.ZipCode.OrderBy(o => o.Zipcode).Distinct();
                var source2 = source.Select(zipcodes => new PickerChoice
                {
                    LabelEN = zipcodes.Zipcode,
                    LabelTH = zipcodes.Zipcode,
                    Value = zipcodes.ZipcodeId
                }).Distinct().ToList();

                source2.Insert(0, pleaseSelectPicker.FirstOrDefault());
                ZipCodes = source2;
            }
        }

        /// <summary>
        /// Clears every lower level before looking up the new province, so a district, sub-district
        /// or postcode from the previous province cannot stay selected. The caller then needs
        /// LoadDistrictPicker to fill Districts. An id that matches no province leaves
        /// selectedProvince null.
        /// </summary>
        public void SelectProvince(string provinceId)
        {
            selectedDistrict = null;
            selectedSubDistrict = null;
            selectedZipCode = null;
            Districts = new List<PickerChoice>(pleaseSelectPicker);
            SubDistricts = new List<PickerChoice>(pleaseSelectPicker);
            ZipCodes = new List<PickerChoice>(pleaseSelectPicker);

            selectedProvince = provinceList?.Provinces?.Where(p => p.ProvinceId == provinceId)?.FirstOrDefault();
        }

        /// <summary>
        /// Same pattern one level down: clears the sub-district and postcode, then looks up the
        /// district only within the selected province.
        /// </summary>
        public void SelectDistrict(string districtId)
        {
            selectedSubDistrict = null;
            selectedZipCode = null;
            SubDistricts = new List<PickerChoice>(pleaseSelectPicker);
            ZipCodes = new List<PickerChoice>(pleaseSelectPicker);

            selectedDistrict = selectedProvince?.District?.Districts?.Where(d => d.DistrictId == districtId)?.FirstOrDefault();
        }

        public void SelectSubDistrict(string subDistrictId)
        {
            selectedZipCode = null;
            ZipCodes = new List<PickerChoice>(pleaseSelectPicker);

            selectedSubDistrict = selectedDistrict?.SubDistrict?.SubDistricts?.Where(s => s.SubDistrictId == subDistrictId)?.FirstOrDefault();
        }

        /// <summary>
        /// Looks only within the selected sub-district; with no sub-district the result is null.
        /// </summary>
        public void SelectZipCode(string zipCodeId)
        {
            selectedZipCode = selectedSubDistrict?.ZipCode?.ZipCode?.Where(p => p.ZipcodeId == zipCodeId)?.FirstOrDefault();
        }

        /// <summary>
        /// Called before a picker opens. It returns false when a higher level is unset and colours
        /// each parent red or none. Example: opening the postcode picker with a province and
        /// district but no sub-district sets SubDistrictLineColor to Red and the other two to None.
        /// The Province picker, and any value not listed here, always returns true.
        /// </summary>
        public bool ValidatePicker(AddressPicker picker)
        {
            switch (picker)
            {
                case AddressPicker.ZipCode:
                    if (selectedProvince == null ||
                        selectedDistrict == null ||
                        selectedSubDistrict == null)
                    {
                        SubDistrictLineColor = selectedSubDistrict != null ? ColorLineEntry.None : ColorLineEntry.Red;
                        DistrictLineColor = selectedDistrict != null ? ColorLineEntry.None : ColorLineEntry.Red;
                        ProvinceLineColor = selectedProvince != null ? ColorLineEntry.None : ColorLineEntry.Red;
                        return false;
                    }
                    break;
                case AddressPicker.SubDistrict:
                    if (selectedProvince == null ||
                        selectedDistrict == null)
                    {
                        DistrictLineColor = selectedDistrict != null ? ColorLineEntry.None : ColorLineEntry.Red;
                        ProvinceLineColor = selectedProvince != null ? ColorLineEntry.None : ColorLineEntry.Red;
                        return false;
                    }
                    break;
                case AddressPicker.District:
                    if (selectedProvince == null)
                    {
                        ProvinceLineColor = selectedProvince != null ? ColorLineEntry.None : ColorLineEntry.Red;
                        return false;
                    }
                    break;
            }
            return true;
        }
        
        public KYCAddress GetFullAddress()
        {
            // Moo, BuildingVillage, Soi and Road are optional; the other five inputs are required.
            // Every missing one is coloured red, not just the first, and null is returned. Lines
            // for inputs that are present keep whatever colour they already had.
            if (selectedProvince == null ||
                selectedDistrict == null ||
                selectedSubDistrict == null ||
                selectedZipCode == null ||
                Number.IsNullOrEmptyOrWhiteSpace())
            {
                if (Number.IsNullOrEmptyOrWhiteSpace())
                {
                    NumberLineColor = (Color)Xamarin.Forms.Application.Current.Resources["RedColor"];
                }

                if (selectedProvince == null)
                {
                    ProvinceLineColor = ColorLineEntry.Red;
                }

                if (selectedDistrict == null)
                {
                    DistrictLineColor = ColorLineEntry.Red;
                }

                if (selectedSubDistrict == null)
                {
                    SubDistrictLineColor = ColorLineEntry.Red;
                }

                if (selectedZipCode == null)
                {
                    ZipCodeLineColor = ColorLineEntry.Red;
                }

                return null;
            }

            // Bangkok is detected from the English name in either language. It switches the Thai
            // sub-district and district prefixes to the B variants.
            var isBangkok = selectedProvince.NameEn?.ToLower() == "bangkok";
            Address = new KYCAddress();

            // The house number always starts the line, and each later part is added with a leading
            // space.
            StringBuilder fullAddress = new StringBuilder(Number);

            Address.AddressNo = Number;

            // Moo is kept only when it parses to a positive integer. The joined text uses the
            // parsed number, so "03" appears as 3 while Address.Moo keeps "03". Values such as
            // "abc", "0" or "-1" are dropped.
            int.TryParse(Moo, out int iMoo);
            if (iMoo > 0)
            {
                Address.Moo = Moo;
                if (isThai)
                {
                    fullAddress.AppendFormat(" {0}{1}", PREFIX_MOO_TH, iMoo);
                }
                else
                {
                    fullAddress.AppendFormat(" {0} {1}", PREFIX_MOO_EN, iMoo);
                }
            }

            // A lone "-" counts as empty here, as it does for Soi and Road.
            if (!BuildingVillage.IsNullOrEmptyOrWhiteSpace() && BuildingVillage != "-")
            {
                Address.BuildingVillage = BuildingVillage;
                fullAddress.AppendFormat(" {0}", BuildingVillage);
            }

            if (!Soi.IsNullOrEmptyOrWhiteSpace() && Soi != "-")
            {
                Address.Soi = Soi;
                if (isThai)
                {
                    fullAddress.AppendFormat(" {0}{1}", PREFIX_SOI_TH, Soi);
                }
                else
                {
                    fullAddress.AppendFormat(" {0} {1}", PREFIX_SOI_EN, Soi);
                }
            }

            if (!Road.IsNullOrEmptyOrWhiteSpace() && Road != "-")
            {
                Address.Road = Road;
                if (isThai)
                {
                    fullAddress.AppendFormat(" {0}{1}", PREFIX_ROAD_TH, Road);
                }
                else
                {
                    // English puts the suffix after the road name, so Road "Sukhumvit" gives "
                    // Sukhumvit Road". Thai puts the prefix before the name with no space.
                    fullAddress.AppendFormat(" {0} {1}", Road, SUFFIX_ROAD_EN);
                }
            }

            // Sub-district, district and province use the name in the display language. If that
            // name is blank, null is returned, and by then Address already holds the partly filled
            // new object.
            if ((isThai && !selectedSubDistrict.NameTh.IsNullOrEmptyOrWhiteSpace()) || 
                (!isThai && !selectedSubDistrict.NameEn.IsNullOrEmptyOrWhiteSpace()))
            {
                var subDistrict = isThai ? selectedSubDistrict.NameTh : selectedSubDistrict.NameEn;
                Address.SubDistrict = subDistrict;
                if (isThai)
                {
                    // Thai joins prefix and name with no space, taking the Bangkok prefix when
                    // isBangkok is true.
                    fullAddress.AppendFormat(" {0}{1}", isBangkok ? PREFIX_SUB_DISTRICT_B_TH : PREFIX_SUB_DISTRICT_TH, subDistrict);
                }
                else
                {
                    fullAddress.AppendFormat(" {0}", subDistrict);
                }
            }
            else
            {
                return null;
            }

            if ((isThai && !selectedDistrict.NameTh.IsNullOrEmptyOrWhiteSpace()) || 
                (!isThai && !selectedDistrict.NameEn.IsNullOrEmptyOrWhiteSpace()))
            {
                var district = isThai ? selectedDistrict.NameTh : selectedDistrict.NameEn;
                Address.District = district;
                if (isThai)
                {
                    fullAddress.AppendFormat(" {0}{1}", isBangkok ? PREFIX_DISTRICT_B_TH : PREFIX_DISTRICT_TH, district);
                }
                else
                {
                    fullAddress.AppendFormat(" {0}", district);
                }
            }
            else
            {
                return null;
            }

            if ((isThai && !selectedProvince.NameTh.IsNullOrEmptyOrWhiteSpace()) || 
                (!isThai && !selectedProvince.NameEn.IsNullOrEmptyOrWhiteSpace()))
            {
                var province = isThai ? selectedProvince.NameTh : selectedProvince.NameEn;
                Address.Province = province;
                // ProvinceCode comes from ProvinceIDTB31, not from the ProvinceId used as the
                // picker value.
                Address.ProvinceCode = selectedProvince.ProvinceIDTB31;
                fullAddress.AppendFormat(" {0}", province);
            }
            else
            {
                return null;
            }

            if (!selectedZipCode.Zipcode.IsNullOrEmptyOrWhiteSpace())
            {
                Address.PostCode = selectedZipCode.Zipcode;
                fullAddress.AppendFormat(" {0}", selectedZipCode.Zipcode);
            }
            else
            {
                return null;
            }

            // English example: Number "12", Moo "3", Soi "5", Road "Sukhumvit", sub-district and
            // district both "Khlong Toei", province "Bangkok", postcode "10110" give "12 Moo 3 Soi
            // 5 Sukhumvit Road Khlong Toei Khlong Toei Bangkok 10110".
            Address.FullAddress = fullAddress.ToString();
            Address.CountryCode = "TH";

            return Address;
        }
    }
}
