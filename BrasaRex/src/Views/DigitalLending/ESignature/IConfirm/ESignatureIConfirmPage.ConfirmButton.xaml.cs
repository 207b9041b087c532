/*
 * Handles the confirm tap for ESignatureIConfirmPage: it resets the page's isError flag and then
 * closes this page's DglDisplayAlert.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature.ESignatureIConfirmTagConfirmModel;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Common;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage;
using static BrasaRex.Views.DigitalLending.IFin.IFinConstants;
using static BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel;

namespace BrasaRex.Views.DigitalLending.ESignature.IConfirm
{
    public partial class ESignatureIConfirmPage : ContentPage
    {
        private async void BtnConfirm_Tapped(object sender, EventArgs e)
        {
            try
            {
                isError = false;
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
            }
            finally
            {
                // Closing the alert in finally means it is dismissed whether or not the try block
                // throws. Errors are only logged through Helper.DebugError and are not rethrown.
                DglDisplayAlert.Close(this);
            }
        }
    }
}
