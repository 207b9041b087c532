/*
 * Handles the term-choice submit on the loan calculation page. It records a tag event and saves
 * the entered data, then checks the saved customer status. An AU status leads to an
 * unsuccessful-result page; any other status leads to the mobile phone entry page under the OTP
 * views.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.HttpService.RestClient;
using BrasaRex.Resources;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.DTO;
using BrasaRex.DTO.Rabbit;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.NCB;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class LoanCalculate2Page : ContentPage
    {
        /// <summary>
        /// As an async void event handler, it catches all exceptions itself; a failure removes the
        /// waiting sign and is only logged.
        /// </summary>
        private async void SavePickTerm(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                IFinHelper.TagPostEvent("ClickSubmitApplyLoan", "Y");

                bool isPass = true;

                if (isPass)
                {
                    SaveData();
                }

                // Runs after SaveData and compares case-insensitively, so "au" also matches.
                if (isPass && "AU".Equals(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status, StringComparison.OrdinalIgnoreCase))
                {
                    // Clearing isPass stops the phone entry page from also being pushed.
                    isPass = false;
                    ResultEntity resultEntity = new ResultEntity
                    {
                        ErrorCode = "ErrorCodeAUCustomer",
                        ErrorMessage = BrasaRex.Resources.IFinResources.ifin_calculation2_success2,
                        IsUnsuccessPage = true
                    };
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(resultEntity, BrasaRex.Resources.IFinResources.ifinsuccesspage_applyunsuccess_title));
                }

                if (isPass)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureNewCustomer.OTP.EnterMobilePhoneNoPage(false));
                }

                // Runs only after the awaited push finishes, so the sign stays up during
                // navigation.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
        }
    }
}
