/*
 * Shows a searchable list of countries and, on the first tapped item, awaits the caller's callback
 * with that country and then calls PopPage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.ViewModels.TransferSwift;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    public partial class TransferSwiftSelectCountryPage : BrasaRex.Views.Custom.DisableDarkModePage
    {
        private Func<CountrySwiftEntity, Task> countrySelected;
        private TransferSwiftSelectCountryPageViewModel vm;
        /// <summary>
        /// Set on the first tap and not cleared in this class, so later taps return early and the
        /// callback runs at most once per page instance.
        /// </summary>
        private bool isSelected;

        public TransferSwiftSelectCountryPage(List<CountrySwiftEntity> countries, Func<CountrySwiftEntity,Task> countrySelected, string pageName)
        {
            vm = new TransferSwiftSelectCountryPageViewModel(countries, pageName);
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.countrySelected = countrySelected;
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = txtSearch.Text;
            // Queries shorter than three characters, such as "Br", are replaced by an empty filter
            // text.
            if(text.Length < 3)
            {
                text = "";
            }
            vm.FilterData(text);
        }       

        private async void OnSelection(Object sender, ItemTappedEventArgs e)
        {
            if (isSelected)
            {
                return;
            }
            isSelected = true;
            CountrySwiftEntity data = e.Item as CountrySwiftEntity;

            // Awaited before popping, so the caller's handling finishes before the page closes.
            await countrySelected.Invoke(data);

            await this.PopPage();
        }

    }
}
