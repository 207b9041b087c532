/*
 * Holds the card number, CVV, expiry date and reset-PIN flag given at construction, and forwards
 * them unchanged to a new CardActiveSetPinNew page, pushed without the tab bar, when the button is
 * clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.CardActive
{
    public partial class CardActiveSetPinPage : ContentPage
    {
        private string cardNumber;
        private string cvv;
        private string expiryDate;
        private bool _isResetPin;
        public CardActiveSetPinPage(string cardNumber, string cvv, string expiryDate, bool isResetPin)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, so XAML bindings resolve against this instance.
            BindingContext = this;
            this.cardNumber = cardNumber;
            this.cvv = cvv;
            this.expiryDate = expiryDate;
            _isResetPin = isResetPin;
            InitializeComponent();
        }
        /// <summary>
        /// Async void because event handlers cannot return a Task.
        /// </summary>
        async void BTNGoToSetPin_Clicked(object o, EventArgs e)
        {
            await Services.NavigationUtils.PushPageWithoutTabBar(Services.NavigationUtils.GetCurrentPage(), new CardActiveSetPinNew(cardNumber, cvv, expiryDate, _isResetPin));
        }
    }
}
