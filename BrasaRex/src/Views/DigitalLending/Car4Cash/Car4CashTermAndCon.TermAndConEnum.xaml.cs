/*
 * Nested enum choosing which terms-and-conditions document the Car4CashTermAndCon page shows; its
 * loading switch handles each member as a separate case.
 */
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashTermAndCon : ContentPage
    {
        public enum TermAndCon
        {
            Car4CashAcceptTermConPage_checkbox1 = 0,
            Car4CashAcceptTermConPage_checkbox2 = 1,
            Car4CashAcceptTermConPage_checkbox3 = 2,
            Car4CashConfirmInformation_termCon = 3
        }
    }
}
