/*
 * Shows a given list of insurance companies as one grouped list under a localized header and hands
 * the tapped company back to subscribers. The constructor fills InsuranceCompanyOb before binding
 * the page to itself; a tap sends the entity through MessagingCenter under
 * "insuranceCompanyEntity" and closes the modal page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectInsuranceCompanyPage : ContentPage
    {
        /// <summary>
        /// One list section: the companies plus the header text shown above them.
        /// </summary>
        public class GroupInsurance : ObservableCollection<InsuranceCompanyEntity>
        {
            public string InsuranceHeader { get; set; }
        }

        public ObservableCollection<GroupInsurance> InsuranceCompanyOb { get; set; }

        private bool _isSelected = false;
        private readonly SyrorelConnection connection;

        public SelectInsuranceCompanyPage(List<InsuranceCompanyEntity> ListinsuranceCompanyEntities)
        {
            connection = PrinoMex.Current.Connection;
            // Must run before BindingContext is set, because the property setter raises no change
            // notification for bindings.
            GetInsuranceData(ListinsuranceCompanyEntities);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        public void Selected(object sender, ItemTappedEventArgs e)
        {
            // The flag is never cleared, so only the first tap is handled.
            if (!_isSelected)
            {
                _isSelected = true;
                productSelect((InsuranceCompanyEntity)e.Item);
                companylistView.SelectedItem = null;
            }
        }
        private async void productSelect(InsuranceCompanyEntity insuranceCompanyEntity)
        {
            MessagingCenter.Send(this, "insuranceCompanyEntity", insuranceCompanyEntity);
            await Navigation.PopModalAsync();
        }

        private void GetInsuranceData(List<InsuranceCompanyEntity> insuranceCompanyEntities)
        {
            InsuranceCompanyOb = new ObservableCollection<GroupInsurance>();

            var groups = new GroupInsurance
            {
                InsuranceHeader = InsuranceResources.Manualadd_Select_Company_Header
            };

            // An empty list still yields one group showing just the header.
            foreach (var item in insuranceCompanyEntities)
            {
                groups.Add(item);
            }
            InsuranceCompanyOb.Add(groups);
        }
    }
}
