/*
 * Two confirm actions for the CASAWOCard registration path, each run after the personal-info page
 * passes validation. The new-device action asks the service for a ticket and, on success, opens
 * the ticket page with its reference number in activate mode. The register action submits the
 * email and profile image. On failure it posts an analytic and shows either an unsuccessful page
 * or an error dialog. On success it builds a ticket page whose detail lines depend on the result.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Register;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register.PersonalConfirmation
{
    public class CASAWOCardPersonalConfirmNewDeviceAction : IPersonalConfirmAction
    {
        public async Task ConfirmRegisterPersonal(Page page, RegisterPersonalViewModel personalViewModel)
        {
            // A null response and an error response both go to the error dialog, and the dialog
            // helper is handed userStatus even when it is null.
            UserStatusEntity userStatus = await PrinoMex.Current.Connection.GenTicketCASAwoCard();
            if (userStatus == null || userStatus.IsError())
            {
                await ErrorUtils.ShowErrorDialog(page, userStatus);
            }
            else
            {
                await NavigationUtils.GoToTicketPage(page, userStatus.RefNo, RefNoType.Activate);
            }
        }
    }
    public class CASAWOCardPersonalConfirmRegisterAction : IPersonalConfirmAction
    {
        public async Task ConfirmRegisterPersonal(Page page, RegisterPersonalViewModel personalViewModel)
        {
            // Sends the email typed on the personal page and the base64 of the cropped profile
            // image. The image is null if the user kept or restored the default photo.
            ResultEntity regisResult = await PrinoMex.Current.Connection.ConfirmRegisterAccount(personalViewModel.Param.Email, personalViewModel.ProfileImageBase64);
            if (regisResult == null || regisResult.IsError())
            {
                // The failure analytic is posted before choosing a screen, so it fires on both the
                // unsuccessful-page route and the dialog route.
                RegisterAnalyticHelper.PostEventVerifyAccountInfoOrPersonalFail(RegisterType.CASAWOCard, regisResult);
                // The null-conditional comparison keeps a null result out of this branch, so a
                // null result falls through to the dialog.
                if (regisResult?.IsUnsuccessPage == true)
                {
                    await RegisterHelper.GoToRegisterUnsuccessfulPage(page, regisResult.ErrorCode, regisResult.ErrorMessage, RegisterProduct.Account);
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(page, regisResult);
                }
            }
            else
            {
                // On success the ticket shows ResultID as the reference number, with two fixed
                // detail lines.
                TicketParam param = new TicketParam
                {
                    Title = RegisterResources.result_appform_title,
                    Message = RegisterResources.result_appform_body,
                    ReferenceNoTitle = RegisterResources.result_reference_no,
                    ReferenceNo = regisResult.ResultID,
                    MessageDetail = new System.Collections.ObjectModel.ObservableCollection<string>()
                    {
                        RegisterResources.result_appform_body_1,
                        RegisterResources.result_appform_body_2,
                    }
                };
                // A ResultValue of exactly "1" appends a third detail line, giving three lines
                // instead of two. Any other value, including null, keeps two.
                if (regisResult.ResultValue == "1")
                {
                    param.MessageDetail.Add(RegisterResources.result_appform_body_3);
                }

                // The analytic is attached to the ticket parameter, so it is posted when the
                // ticket page appears rather than here.
                param.PageAppearing += (sender, e) =>
                {
                    RegisterAnalyticHelper.PostPageNoDebitCardTicket();
                };
                await NavigationUtils.GoToTicketPage(page, param);
            }
        }
    }
}
