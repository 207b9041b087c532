/*
 * Shows a Xamarin.Forms page that, each time it appears, appends a BELNERIOStatementRow filled
 * with fixed sample car data to mainStackLayout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.BELNERIO {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class testBELNERIOPage : ContentPage {
        public testBELNERIOPage() {
            InitializeComponent();
            // XAML bindings resolve against this page's own properties.
            BindingContext = this;
           
            
        }
        protected override void OnAppearing() {
            int x = 9999999;
            base.OnAppearing();
            var testSR = new BELNERIOStatementRow() {
                CarBrand = "Toyota",
                OutstandingInstallment = x,
                CarLicense = "BM1234",
                TaxExpireDate = DateTime.Today,
               
            };
            // Runs on every appearance, so returning to the page adds another row.
            mainStackLayout.Children.Add(testSR);
        }
    }
}
