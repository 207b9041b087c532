/*
 * Page with its navigation bar hidden, bound to an OnOffViewModel built from the flag passed to
 * the constructor; switch toggles are forwarded to that view model, and the close button removes
 * the page from the navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using BrasaRex.ViewModels.TravelCard.OnOff;

namespace BrasaRex.Views.TravelCard.OnOffCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnOffCard : ContentPage
    {
        #region -- Private properties --
        private OnOffViewModel vm;
        #endregion

        public OnOffCard(bool onOffFlag)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            vm = new OnOffViewModel(onOffFlag);
            BindingContext = vm;
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from removal is swallowed, so a failed close leaves the page in
                // place.
                Navigation.RemovePage(this);
            }
            catch (Exception) { }
        }

        public void OnToggled(object sender, ToggledEventArgs e)
        {
            // The toggled value in the event args is not read; the view model updates its flag
            // itself.
            vm.UpdateFlag();
        }
    }
}
