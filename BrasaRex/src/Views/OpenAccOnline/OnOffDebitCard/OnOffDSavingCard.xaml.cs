/*
 * Shows a page without a navigation bar for one card, bound to a view model built from the passed
 * on/off flag and card number, which handles toggle events and closing.
 */
using BrasaRex.Constants;
using BrasaRex.Models;
using BrasaRex.ViewModels.OpenAccOnline.OnOffDSavingCard;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.OnOffDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnOffDSavingCard : ContentPage
    {
        OnOffDSavingCardViewModel vm;

        public OnOffDSavingCard(bool onOffFlag, string cardNumber)
        {
            // Hidden Title
            NavigationPage.SetHasNavigationBar(this, false);

            // The view model is set as binding context before the XAML loads.
            vm = new OnOffDSavingCardViewModel(onOffFlag, cardNumber);
            BindingContext = vm;

            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from removing the page is ignored.
                Navigation.RemovePage(this);
            }
            catch (Exception) { }
        }

        public void OnToggled(object sender, ToggledEventArgs e)
        {
            // The toggled value in the event arguments is not passed on.
            vm.UpdateFlag();
        }
    }
}
