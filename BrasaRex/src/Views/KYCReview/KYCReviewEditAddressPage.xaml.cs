/*
 * Lets the user edit an address through cascading pickers for province, district, sub-district and
 * zip code, then hands the result back through a callback. Each selection handler passes the
 * chosen value to the view model and loads the next level's choices, so choices are made top-down.
 * Focus handlers ask the view model whether a lower picker may open, and close it if not. Saving
 * takes the full address from the view model; a null result keeps the page open, otherwise the
 * callback runs and the page is popped.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.KYCReview;
using BrasaRex.ViewModels.KYCReview;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.KYCReview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCReviewEditAddressPage : ContentPage
    {
        KYCReviewEditAddressPageViewModel vm;
        /// <summary>
        /// Receives the finished address on save; if it is null, saving only closes the page.
        /// </summary>
        System.Action<KYCAddress> callback;

        public KYCReviewEditAddressPage(string header, DGLProvinceList provinceList, System.Action<KYCAddress> callback)
        {
            vm = new KYCReviewEditAddressPageViewModel(header, provinceList);
            this.callback = callback;
            // The binding context is set before the XAML is loaded, so bindings find the view
            // model as the controls are built.
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Must run after InitializeComponent, because the picker controls it uses exist only
            // once the XAML is loaded.
            SetPickerEvent();
        }

        void SetPickerEvent()
        {
            // Hooks the inner ctrPicker focus event, so the check runs each time the user tries to
            // open a dependent picker.
            PickerDistrict.ctrPicker.Focused += PickerDistrict_Focused;
            PickerSubDistrict.ctrPicker.Focused += PickerSubDistrict_Focused;
            PickerZipCode.ctrPicker.Focused += PickerZipCode_Focused;
        }

        void PickerProvince_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            var pickers = PickerProvince.ItemsSource as List<PickerChoice>;
            // Only an index below the item count reaches the view model.
            if (pickers.Count > e.SelectedIndex)
            {
                vm.SelectProvince(pickers[e.SelectedIndex].Value);
                // Choosing a province reloads the district choices; the same pattern repeats down
                // to zip code, which loads nothing further.
                vm.LoadDistrictPicker();
            }
        }

        void PickerDistrict_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            var pickers = PickerDistrict.ItemsSource as List<PickerChoice>;
            if (pickers.Count > e.SelectedIndex)
            {
                vm.SelectDistrict(pickers[e.SelectedIndex].Value);
                vm.LoadSubDistrictPicker();
            }
        }

        void PickerSubDistrict_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            var pickers = PickerSubDistrict.ItemsSource as List<PickerChoice>;
            if (pickers.Count > e.SelectedIndex)
            {
                vm.SelectSubDistrict(pickers[e.SelectedIndex].Value);
                vm.LoadZipCode();
            }
        }

        void PickerZipCode_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            var pickers = PickerZipCode.ItemsSource as List<PickerChoice>;
            if (pickers.Count > e.SelectedIndex)
            {
                vm.SelectZipCode(pickers[e.SelectedIndex].Value);
            }
        }


        void PickerDistrict_Focused(object sender, FocusEventArgs e)
        {
            if (!vm.ValidatePicker(AddressPicker.District))
            {
                // Unfocusing closes the picker, so a district can't be chosen before the view
                // model allows it.
                PickerDistrict.ctrPicker.Unfocus();
            }

        }

        void PickerSubDistrict_Focused(object sender, FocusEventArgs e)
        {
            if (!vm.ValidatePicker(AddressPicker.SubDistrict))
            {
                PickerSubDistrict.ctrPicker.Unfocus();
            }

        }

        void PickerZipCode_Focused(object sender, FocusEventArgs e)
        {
            if (!vm.ValidatePicker(AddressPicker.ZipCode))
            {
                PickerZipCode.ctrPicker.Unfocus();
            }

        }

        private async void OnSaveButtonClicked(object sender, System.EventArgs args)
        {
            var data = vm.GetFullAddress();
            // Null means the view model returned no address, so the page stays open for more
            // input.
            if (data == null)
            {
                return;
            }

            callback?.Invoke(data);
            // The callback runs before the pop, so the caller already has the address when its
            // page shows again.
            await Navigation.PopAsync();
        }

    }
}
