/*
 * Collects a Thai-style address on a Xamarin.Forms page and fills a province picker from the
 * supplied list, showing Thai or English names depending on the current language. Each field
 * handler calls UpdateDoneButton, which recomputes the done flag from the public properties and
 * raises a property change for it. On done, fields are checked in form order, and the first blank
 * or invalid one has its line turned red. When every field passes, the parts are joined with
 * AccountUtils.SetFullThailandAddress, sent on MessagingCenter as "ncb-address-edited", and the
 * page is popped.
 */
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Apply.NCB
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyNcbAddressEditPage : ContentPage
    {
        /// <summary>
        /// Holds the entities in picker order without the blank entry, so picker index i maps to
        /// ProvinceList[i - 1].
        /// </summary>
        private List<ProvinceEntity> ProvinceList;

        /* Street */
        public string Street { get; set; }
        /* Road */
        public string Road { get; set; }
        /* SubDistrict */
        public string SubDistrict { get; set; }
        /* District */
        public string District { get; set; }
        /* Province */
        public int SelectedProvinceIndex { get; set; }
        public string Province { get; set; }
        /* PostalCode */
        public string PostalCode { get; set; }
        /* IsDoneButtonEnabled */
        public bool IsDoneButtonEnabled { get; set; }

        public ProvinceEntity ProvinceEntity { get; set; }

        /// <summary>
        /// Picker display names, with a blank placeholder at index 0 ahead of one name per entity.
        /// </summary>
        private List<string> Provinces = new List<string>();

        public ApplyNcbAddressEditPage(ProvinceList provinceList)
        {
            ProvinceList = new List<ProvinceEntity>();
            foreach (ProvinceEntity i in provinceList.Provinces)
            {
                ProvinceList.Add(i);
            }

            // Choosing this blank entry sets Province to " ", which IsNullOrWhiteSpace counts as
            // empty, so done stays disabled.
            Provinces.Add(" ");
            foreach (ProvinceEntity i in ProvinceList)
            {
                string province;
                if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                {
                    province = i.ProvinceName;
                }
                else
                {
                    province = i.ProvinceNameEnglish;
                }
                Provinces.Add(province);
            }

            // The picker items are added after this call because ProvincePicker is only usable
            // once the XAML has loaded.
            InitializeComponent();

            foreach (String i in Provinces)
            {
                ProvincePicker.Items.Add(i);
            }
        }

        private void UpdateDoneButton()
        {
            // Done needs all six fields non-blank and a postal code of exactly five characters;
            // with the others filled, "1050" disables it and "10500" enables it.
            IsDoneButtonEnabled = !string.IsNullOrWhiteSpace(Street) && !string.IsNullOrWhiteSpace(Road) && !string.IsNullOrWhiteSpace(SubDistrict) && !string.IsNullOrWhiteSpace(District) && !string.IsNullOrWhiteSpace(Province) && !string.IsNullOrWhiteSpace(PostalCode) && PostalCode.Length == 5;
            OnPropertyChanged("IsDoneButtonEnabled");
        }

        /// <summary>
        /// The method stops at the first failure, so a tap marks at most one field red.
        /// </summary>
        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Street))
            {
                StreetEntry.ModeLineColor = ColorLineEntry.Red;
                return;
            }
            if (string.IsNullOrWhiteSpace(Road))
            {
                RoadEntry.ModeLineColor = ColorLineEntry.Red;
                return;
            }
            if (string.IsNullOrWhiteSpace(SubDistrict))
            {
                SubDistrictEntry.ModeLineColor = ColorLineEntry.Red;
                return;
            }
            if (string.IsNullOrWhiteSpace(District))
            {
                DistrictEntry.ModeLineColor = ColorLineEntry.Red;
                return;
            }
            if (string.IsNullOrWhiteSpace(Province))
            {
                ProvinceEntry.ModeLineColor = ColorLineEntry.Red;
                return;
            }
            if (string.IsNullOrWhiteSpace(PostalCode) || PostalCode.Length != 5)
            {
                PostalCodeEntry.ModeLineColor = ColorLineEntry.Red;
                return;
            }
            // The null arguments are address parts this page does not collect.
            string address = AccountUtils.SetFullThailandAddress(Street, null, null, null, null, null, Road, SubDistrict, District, Province, PostalCode, null, null);
            MessagingCenter.Send<ApplyNcbAddressEditPage, string>(this, "ncb-address-edited", address);
            NavigationUtils.PopPage(this);
        }

        public void StreetEntry_TextChanged(object sender, EventArgs e)
        {
            UpdateDoneButton();
        }

        public void RoadEntry_TextChanged(object sender, EventArgs e)
        {
            UpdateDoneButton();
        }

        public void SubDistrictEntry_TextChanged(object sender, EventArgs e)
        {
            UpdateDoneButton();
        }

        public void DistrictEntry_TextChanged(object sender, EventArgs e)
        {
            UpdateDoneButton();
        }

        public void ProvincePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips -1 (no selection) and any index outside the name list.
            if (SelectedProvinceIndex >= 0 && SelectedProvinceIndex < Provinces.Count)
            {
                Province = Provinces[SelectedProvinceIndex];
                OnPropertyChanged("Province");
                // At index 0 (blank), ProvinceEntity keeps its earlier value; otherwise the index
                // is shifted by one, so index 3 gives ProvinceList[2].
                if (SelectedProvinceIndex > 0)
                {
                    ProvinceEntity = ProvinceList[SelectedProvinceIndex - 1];
                }
                UpdateDoneButton();
            }
        }

        public void ProvincePicker_Focused(object sender, EventArgs e)
        {
            ProvinceEntry.ModeLineColor = ColorLineEntry.Yellow;
        }

        public void ProvincePicker_Unfocused(object sender, EventArgs e)
        {
            ProvinceEntry.ModeLineColor = ColorLineEntry.Gray;
        }

        public void ProvinceEntry_TextChanged(object sender, EventArgs e)
        {
            UpdateDoneButton();
        }

        public void PostalCodeEntry_TextChanged(object sender, EventArgs e)
        {
            // Keeps only ASCII digits (character codes 48 to 57), so "10-50a0" becomes "10500".
            StringBuilder numbers = new StringBuilder();
            foreach (Char c in PostalCode)
            {
                if (c >= 48 && c <= 57)
                {
                    numbers.Append(c);
                }
            }

            string newPostalCode = numbers.ToString();
            // Reassigns and notifies only when characters were removed, which avoids a change
            // event when nothing changed.
            if (PostalCode.Length != newPostalCode.Length)
            {
                PostalCode = newPostalCode;
                OnPropertyChanged("PostalCode");
            }

            // Cuts extra digits so at most five remain, so "1050012" becomes "10500".
            int len = 5;
            if (PostalCode.Length > len)
            {
                PostalCode = PostalCode.Remove(len);
                OnPropertyChanged("PostalCode");
            }

            UpdateDoneButton();
        }
    }
}
