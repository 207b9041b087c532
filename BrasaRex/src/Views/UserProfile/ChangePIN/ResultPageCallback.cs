/*
 * Result-page callback that ends the change-PIN chain. OnLoadPage takes five controls from the
 * customControl list by position and sets app-form mode, user name, ticket visibility and error
 * text on both the done and failed views. OnSubmitClick first sends "change-pin-done" so the
 * remaining PIN pages remove themselves. It then pops back when the stored reply is an error, and
 * logs out and returns to the login page otherwise.
 */
using System.Collections.Generic;

using BrasaRex.Views.Loan.LoanManageAccount;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Views.Common;
using Rg.Plugins.Popup.Services;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.UserProfile.ManageAccount;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.UserProfile.ChangePIN
{
    public class ResultPageCallback : ResultAppFromCallback
    {
        CustInfoEntity custData;

        public ResultPageCallback(CustInfoEntity __data)
        {
            custData = __data;
        }

        public async void OnSubmitClick(ResultAppFromPage page)
        {
            // The done message is sent before any navigation, so subscribed PIN pages are removed
            // from the stack first.
            MessagingCenter.Send<object>(this, "change-pin-done");

            // A null reply counts as success here and takes the logout path.
            if (custData != null && custData.IsError()) {
                await page.Navigation.PopAsync();
            } else {
                LoginLogoutUtils.LogOut(page, true);
                await LoginLogoutUtils.BackToLoginPage();
            }
        }

        public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
        {
            SyrorelFlowComplated tmpChangePasswordDone = null; Grid gridTickectNo = null;
            SyrorelFlowComplated tmpChangePasswordFail = null; Grid gridTickectNoFail = null;
            AbsoluteLayout absBackground = null;

            page.Saved = true;
            // Entries are read by position: 0 the done view, 1 its ticket grid, 2 the failed view,
            // 3 its ticket grid, 4 the background layout.
            if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
            {
                List<object> controls = customControl as List<object>;
                tmpChangePasswordDone = controls[0] as SyrorelFlowComplated;
                gridTickectNo = controls[1] as Grid;
                tmpChangePasswordFail = controls[2] as SyrorelFlowComplated;
                gridTickectNoFail = controls[3] as Grid;
                absBackground = controls[4] as AbsoluteLayout;
            }

            // A null, empty or whitespace user name turns app-form mode off and shows both ticket
            // grids. Otherwise app-form mode is on, the grids are hidden and the name is set on
            // both views.
            if (userName.IsNullOrEmptyOrWhiteSpace())
            {
                tmpChangePasswordDone.IsFlowAppform = false;
                tmpChangePasswordFail.IsFlowAppform = false;
                gridTickectNo.IsVisible = true;
                gridTickectNoFail.IsVisible = true;
            }
            else
            {
                tmpChangePasswordDone.IsFlowAppform = true;
                tmpChangePasswordFail.IsFlowAppform = true;
                gridTickectNo.IsVisible = false;
                gridTickectNoFail.IsVisible = false;

                tmpChangePasswordDone.UsernameAppform = userName;
                tmpChangePasswordFail.UsernameAppform = userName;
            }

            // A missing ticket hides the grids and the background, overriding the previous step.
            // For example, the OTP step passes empty strings for both, so the grids are first
            // shown and then hidden.
            if (!ticketNo.IsNullOrEmptyOrWhiteSpace())
            {
                tmpChangePasswordDone.TicketAppform = ticketNo;
                tmpChangePasswordFail.TicketAppform = ticketNo;
            }
            else
            {
                gridTickectNo.IsVisible = false;
                gridTickectNoFail.IsVisible = false;
                absBackground.IsVisible = false;
            }

            // Only error replies overwrite MessageDetail, copying the server message into both
            // views; success leaves the detail as the page set it.
            var model = result as CustInfoEntity;
            if (model != null && model.IsError())
            {
                tmpChangePasswordDone.MessageDetail = model.ErrorMessage;
                tmpChangePasswordFail.MessageDetail = model.ErrorMessage;
            }
        }
    }
}
