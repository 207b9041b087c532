/*
 * Drives the result screen shown at the end of the unlock-OTP flow. OnLoadPage sets up the page's
 * completion controls from the user name, ticket number and a customer-info result. OnSubmitClick
 * sends completion messages and then leaves the page along the path chosen by State at
 * construction: 0 pops one page, 3 calls NavigationUtils.GoToOverviewPageOrLoginPage, and any
 * other value logs out and returns to the login page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile.UnlockOTP
{
    public class ResultPageCallback : ResultAppFromCallback
    {
        /// <summary>
        /// Selects the exit path in OnSubmitClick; the parameterless constructor uses 0.
        /// </summary>
        private int State;

        public ResultPageCallback() : this(0) { }

        public ResultPageCallback(int state)
        {
            State = state;
        }

        public async void OnSubmitClick(ResultAppFromPage page)
        {
            // All three messages go out before the waiting sign and navigation; the first has this
            // callback as sender, the other two the page.
            MessagingCenter.Send((object)this, "unlock-otp-done");
            MessagingCenter.Send((object)page, "unlock-otp-appform");
            MessagingCenter.Send((object)page, "unlock-otp-online");
            FullWaitingSign.ShowWaitingSign(page);
            // isProcess lets at most one branch run; for example, State 3 clears it, so the logout
            // block below is skipped.
            bool isProcess = true;

            if (isProcess && State == 0)
            {
                isProcess = false;
                await page.Navigation.PopAsync();
            }

            if (isProcess && State == 3)
            {
                isProcess = false;
                NavigationUtils.GoToOverviewPageOrLoginPage();
            }

            if (isProcess)
            {
                isProcess = false;
                LoginLogoutUtils.LogOut(page, false);
                await LoginLogoutUtils.BackToLoginPage();
            }
        }

        public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
        {
            page.messageNotification = UserProfileResources.UnlockOTP_result_message_saved_receipt;
            SyrorelFlowComplated appform_complated = null;
            Grid grViewAppForm = null;
            SyrorelFlowComplated save_complated = null;
            Grid grViewSave = null;
            AbsoluteLayout absLayoutSave = null;
            Label lbGuidSave = null;

            // The list is read by position, so a non-empty list must hold at least six entries in
            // this order: app-form control, its grid, save control, its grid, save layout and
            // guide label.
            if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
            {
                List<object> controls = (customControl as List<object>);
                appform_complated = controls[0] as SyrorelFlowComplated;
                grViewAppForm = controls[1] as Grid;
                save_complated = controls[2] as SyrorelFlowComplated;
                grViewSave = controls[3] as Grid;
                absLayoutSave = controls[4] as AbsoluteLayout;
                lbGuidSave = controls[5] as Label;
                if (lbGuidSave != null)
                {
                    lbGuidSave.Text = StringResources.result_action_save_screen;
                }
            }

            // The controls used here and below come only from customControl above. A blank user
            // name turns the app-form flow off and shows both grids; otherwise the grids are
            // hidden and the name goes to both controls.
            if (((string)userName).IsNullOrEmptyOrWhiteSpace())
            {
                appform_complated.IsFlowAppform = false;
                save_complated.IsFlowAppform = false;
                grViewAppForm.IsVisible = true;
                grViewSave.IsVisible = true;
            }
            else
            {
                appform_complated.IsFlowAppform = true;
                save_complated.IsFlowAppform = true;
                grViewAppForm.IsVisible = false;
                grViewSave.IsVisible = false;
                appform_complated.UsernameAppform = userName;
                save_complated.UsernameAppform = userName;
            }

            // With no ticket number, the page counts as saved and both grids and the save layout
            // are hidden, overriding the visibility set above.
            if (!((string)ticketNo).IsNullOrEmptyOrWhiteSpace())
            {
                appform_complated.TicketAppform = ticketNo;
                save_complated.TicketAppform = ticketNo;
            }
            else
            {
                page.Saved = true;
                grViewAppForm.IsVisible = false;
                grViewSave.IsVisible = false;
                absLayoutSave.IsVisible = false;
            }

            // The result must be a CustInfoEntity: success marks the page saved, and an error puts
            // its message on both completion controls.
            CustInfoEntity entity = result as CustInfoEntity;

            if (entity.IsError() == false)
            {
                page.Saved = true;
            }
            else
            {
                appform_complated.MessageDetail = entity.ErrorMessage;
                save_complated.MessageDetail = entity.ErrorMessage;
            }
        }
    }
}
