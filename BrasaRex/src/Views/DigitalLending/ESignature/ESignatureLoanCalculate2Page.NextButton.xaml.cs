/*
 * Handles the Next tap on the loan-calculation page: shows a waiting sign, logs a tag event, saves
 * data, then runs gates that can stop the flow by clearing Continue. A customer status of "AU"
 * routes to an unsuccess page, and otherwise CheckDOPALimit decides whether the apply-loan steps
 * page opens. The waiting sign is removed on both the normal and the exception path.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;

using Rg.Plugins.Popup.Services;
using BrasaRex.DTO.DigitalLending.IFin;
using ZXing.Client.Result;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureLoanCalculate2Page : ContentPage
    {
        /// <summary>
        /// Being async void, errors cannot reach the caller, so everything is caught below.
        /// </summary>
        async void OnNext(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                IFinHelper.TagPostEvent("ClickSubmitApplyLoan", "Y");

                bool Continue = true;
                if (Continue)
                {
                    SaveData();
                }

                // The match ignores case, so "au" also counts.
                if (Continue && "AU".Equals(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status, StringComparison.OrdinalIgnoreCase))
                {
                    // Clearing Continue skips the limit check and the steps page.
                    Continue = false;
                    IFinHelper.TagPostEvent("FailAUSubsidiary", "FAIL");
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(new ResultEntity()
                    {
                        ErrorCode = "ErrorCodeAUCustomer",
                        ErrorMessage = IFinResources.ifin_calculation2_success2,
                        IsUnsuccessPage = true,
                    }, IFinResources.ifinsuccesspage_applyunsuccess_title));
                }

                if (Continue)
                {
                    Continue = await CheckDOPALimit();
                }

                if (Continue)
                {
                    // จอระบบกำลังดำเนินการ
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureApplyLoanStepsPage());
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Removing the sign here keeps it from staying on screen after a failure.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
        }
    }
}
