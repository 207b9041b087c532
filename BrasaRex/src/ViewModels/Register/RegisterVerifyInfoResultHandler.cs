/*
 * Handles the result of the service call that verifies registration info. Errors split three ways:
 * the force-update code opens the update page, results flagged for an unsuccessful page go there,
 * and the rest show an error dialog. A failure analytic is posted on the first and last routes. On
 * success it builds the personal-info page and wires that page parameter's success event to
 * PersonalConfirmCallback. The remark and email are read when the page is built, and the callback
 * only when the user confirms.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ViewModels.Register.PersonalConfirmation;
using BrasaRex.Views.Register;
using BrasaRex.Views.RSA;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register
{
    public class RegisterVerifyInfoResultHandler
    {
        public string PersonalPageRemark { get; set; }
        public string PersonalPageEmail { get; set; }
        public IPersonalConfirmAction PersonalConfirmCallback { get; set; }

        /// <summary>
        /// May be null. It is passed to analytics, to the unsuccessful page and to the page-view
        /// event.
        /// </summary>
        private readonly RegisterProduct? registerProduct;

        public RegisterVerifyInfoResultHandler(RegisterProduct? registerProduct = null)
        {
            this.registerProduct = registerProduct;
        }

        public async Task HandleVerifyInfoResult(CustInfoBusEntity custInfo, Page page)
        {
            // Exceptions from navigation or dialogs are caught here and not passed to the caller.
            try
            {
                if (custInfo == null || custInfo.IsError())
                {
                    if (custInfo?.ErrorCode == "M0363") //Force update version
                    {
                        // The analytic post runs on a worker task and is not awaited, so
                        // navigation does not wait for it.
                        Task.Run(() => RegisterAnalyticHelper.PostEventVerifyAccountInfoOrPersonalFail(registerProduct.ToRegisterType(), custInfo));
                        await NavigationUtils.GoToForceUpdateAppPage(page);
                    }
                    else if (custInfo != null && custInfo.IsUnsuccessPage == true)
                    {   
                        // No failure analytic is posted on this route.
                        await RegisterHelper.GoToRegisterUnsuccessfulPage(page, custInfo.ErrorCode, custInfo.ErrorMessage, registerProduct);
                    }
                    else
                    {
                        Task.Run(() => RegisterAnalyticHelper.PostEventVerifyAccountInfoOrPersonalFail(registerProduct.ToRegisterType(), custInfo));
                        await ErrorUtils.ShowErrorDialog(page, custInfo);
                    }

                }
                else
                {
                    var registerPersonalPage = NavigationUtils.InitializePage<RegisterPersonalPage, RegisterPersonalViewModel>(
                        GetRegisterPersonalParam(custInfo));

                    await page.Navigation.PushAsync(registerPersonalPage);
                }
            }
            catch (Exception)
            {

            }
        }

        private RegisterPersonalParam GetRegisterPersonalParam(CustInfoBusEntity custInfo)
        {
            // The name and masked mobile number come from the verified customer info. The remark
            // and email come from this handler's properties at the time the page is built.
            var registerPersonalParam = new RegisterPersonalParam
            {
                CustomerName = RegisterHelper.GetFullName(custInfo),
                MobileNo = AccountUtils.GetDisplayMobileNoMask(custInfo.MobileNoOTP.GetValueOrDefault("")),
                RemarkText = this.PersonalPageRemark,
                Email = this.PersonalPageEmail,
            };
            registerPersonalParam.AfterValidateDataSuccess += async (personalPage, personalViewModel) =>
            {
                // An email typed on the page overwrites the one on the customer info. An empty
                // entry leaves the customer's email unchanged.
                if (!personalViewModel.Param.Email.IsNullOrEmpty())
                {
                    custInfo.Email = personalViewModel.Param.Email;
                }
                // The confirm action is read when the user confirms, so it can be set after this
                // page is created.
                await PersonalConfirmCallback?.ConfirmRegisterPersonal(personalPage, personalViewModel);
            };
            // Page-view analytic for the personal page, tagged with the product given to the
            // constructor.
            registerPersonalParam.PageAppearing += (sender, e) =>
            {
                RegisterAnalyticHelper.PostPagePersonalInfo(registerProduct);
            };
            return registerPersonalParam;
        }
    }
}
