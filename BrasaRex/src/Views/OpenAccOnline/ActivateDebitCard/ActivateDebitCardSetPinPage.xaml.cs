/*
 * Holds the card number, CVV, expiry date and reset-PIN flag given to the constructor, and on a
 * button tap pushes the next PIN-setting page without a tab bar, passing all four values on
 * unchanged.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ActivateDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateDebitCardSetPinPage : ContentPage
    {
        private string cardNumber;
        private string cvv;
        private string expiryDate;
        /// <summary>
        /// The constructor always overwrites this, so the false initializer never takes effect.
        /// </summary>
        private bool _isResetPin = false;
        public ActivateDebitCardSetPinPage(string cardNumber, string cvv, string expiryDate,bool isResetPin)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so the XAML bindings resolve against this
            // page's members.
            BindingContext = this;
            this.cardNumber = cardNumber;
            this.cvv = cvv;
            this.expiryDate = expiryDate;
            this._isResetPin = isResetPin;
            InitializeComponent();
        }

        private async void BTNGoToSetPin_Clicked(object o, EventArgs e)
        {
            // The new page is built with the values stored at construction.
            await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new ActivateDebitCardSetPinNew(cardNumber, cvv, expiryDate,_isResetPin));
        }
    }
}
