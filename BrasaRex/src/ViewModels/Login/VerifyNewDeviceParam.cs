/*
 * Carries the flow and citizen ID for a new-device verification; Flow uses a type nested in
 * VerifyNewDeviceViewModel.
 */
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.Views;
using BrasaRex.Views.Login;
using BrasaRex.Views.Login.Callback;
using CallbackNew = BrasaRex.Views.Common.ConfirmOTPCallbackNew;

namespace BrasaRex.ViewModels.Login
{
    public class VerifyNewDeviceParam
    {
        public VerifyNewDeviceViewModel.Flow Flow { get; set; }
        public string CitizenID { get; set; }
    }
}
