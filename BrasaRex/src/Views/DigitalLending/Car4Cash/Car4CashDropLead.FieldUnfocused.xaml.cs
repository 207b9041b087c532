/*
 * Checks the lead form's fields as each loses focus, in this part of the page class. Every handler
 * passes its control to a helper check. When the check fails, it awaits a modal alert with a
 * resource message and an OK button. Nothing is stored or blocked, so the field keeps its value
 * and focus moves on. The page also consumes hardware back presses.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.Models.DigitalLending.Car4Cash;
using BrasaRex.Models.DigitalLending.Car4Cash.RequestModel;
using BrasaRex.Models.DigitalLending.Car4Cash.ResponseModel;
using BrasaRex.Services;
using BrasaRex.Services.Http;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode.Internal;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashDropLead : ContentPage
    {
       
        /// <summary>
        /// Runs two checks in order. The emptiness check comes first, so an empty field gets only
        /// the missing-value message and never the format message as well.
        /// </summary>
        private async void EmailInfo_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(EmailInfo))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message13,
                    BrasaRex.Resources.Car4CashResources.ok);
            }
            else if (!Helper.ValidateEmailZENVARO(EmailInfo))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message14,
                    BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        /// <summary>
        /// The four address pickers share this pattern, using Car4CashHelper rather than Helper.
        /// Only the message resource differs, one per picker.
        /// </summary>
        private async void PickerAddressProvince_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(PickerAddressProvince))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message15,
                    BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        private async void PickerAddressDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(PickerAddressDistrict))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message16,
                    BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        private async void PickerAddressSubDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(PickerAddressSubDistrict))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message17,
                    BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        private async void PickerAddressZipCode_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(PickerAddressZipCode))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message18,
                    BrasaRex.Resources.Car4CashResources.ok);
            }
        }
        
        /// <summary>
        /// Returning true tells Xamarin.Forms the back press was handled, so the hardware back
        /// button does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
    
}
