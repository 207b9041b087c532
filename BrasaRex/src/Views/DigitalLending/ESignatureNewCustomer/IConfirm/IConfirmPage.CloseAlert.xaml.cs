/*
 * Clears the page's isError flag, then passes the page to DglDisplayAlert.Close, sending any
 * exception raised along the way to Helper.DebugError.
 */
using BrasaRex.Views.DigitalLending.Custom;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm
{
    public partial class IConfirmPage : ContentPage
    {
        private async void CloseAlert_Confirm_DalviroNewCustomer()
        {
            try
            {
                this.isError = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // This sits in finally, so DglDisplayAlert.Close still runs with this page even if
                // clearing the flag throws.
                DglDisplayAlert.Close(this);
            }
        }
    }
}
