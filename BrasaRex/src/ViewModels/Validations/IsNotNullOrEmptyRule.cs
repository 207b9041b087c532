/*
 * Validation rule that passes only for a string holding at least one non-whitespace character.
 */
using System.Threading.Tasks;
using BrasaRex.Models;
using BrasaRex.Services.Network.NHTTP;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.Common;
using BrasaRex.ViewModels.Base;
using Modals = Rg.Plugins.Popup.Services.PopupNavigation;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using BrasaRex.Views.Register;
using System.Linq.Expressions;
using BrasaRex.DTO;
using BrasaRex.Models.DTO;
using BrasaRex.Properties;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Services.Strings;
using BrasaRex.ViewModels.Cests;
using BrasaRex.Views.AppTutorial;
using BrasaRex.Views.Cests;
using BrasaRex.Views.CustomControls;
using BrasaRex.Views.Login;
using BrasaRex.Views.Parameters;
using BrasaRex.Views.UserProfile.Biometrics;
using BrasaRex.Views.UserProfile.ChangePassword;
using BrasaRex.Views.UserProfile.LoginSecurity;
using BrasaRex.Views.UserProfile.PinCode;

namespace BrasaRex.ViewModels.Validations
{
    public class IsNotNullOrEmptyRule : IValidationRule
    {
        /// <summary>
        /// Message that ValidatableObject collects when this check fails; each instance can set its
        /// own.
        /// </summary>
        public string ValidationMessage { get; set; } = "กรุณากรอกข้อมูล";
        public Task<bool> Check(object value)
        {
            // A null value fails right away.
            if (value == null)
            {
                return Task.FromResult(false);
            }

            // A value that is not a string becomes null through "as" and fails, so the integer 5
            // fails; " " fails because it is only whitespace.
            return Task.FromResult(!string.IsNullOrWhiteSpace(value as string));
        }
    }
}
