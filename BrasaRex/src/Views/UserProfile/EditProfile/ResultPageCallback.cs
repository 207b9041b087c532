/*
 * Handles the result page after a form is submitted. The submit handler pops the page off the
 * navigation stack. The load handler marks the page as saved, then reads five controls from a
 * positional list. It sets their flow flag, user name, ticket number and loading visibility from
 * its arguments. It then copies any service error message onto both flow controls.
 */
using BrasaRex.DTO;
using BrasaRex.Views;
using BrasaRex.Views.Loan;
using BrasaRex.Views.Loan.LoanManageAccount;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile.EditProfile
{
    public class ResultPageCallback : ResultAppFromCallback
    {
        /// <summary>
        /// Because the method is async void, the caller cannot await the pop or catch its
        /// exceptions.
        /// </summary>
        public async void OnSubmitClick(ResultAppFromPage page)
        {
            await page.Navigation.PopAsync();
        }

        public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
        {
            Custom.SyrorelFlowComplated syrorelFlowSubmit = null;
            Grid loadingGridBefore = null;

            Custom.SyrorelFlowComplated syrorelFlowComfirmd = null;
            Grid loadingGridConfrimd = null;

            AbsoluteLayout absButton = null;

            page.Saved = true;

            // Expects at least five entries in this fixed order: submit flow, its loading grid,
            // confirm flow, its loading grid, button layout.
            if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
            {
                List<object> arrCustom = customControl as List<object>;
                syrorelFlowSubmit = arrCustom[0] as Custom.SyrorelFlowComplated;
                loadingGridBefore = arrCustom[1] as Grid;
                syrorelFlowComfirmd = arrCustom[2] as Custom.SyrorelFlowComplated;
                loadingGridConfrimd = arrCustom[3] as Grid;
                absButton = arrCustom[4] as AbsoluteLayout;
            }


            // A blank user name turns the app-form flow off and shows both loading grids.
            // Otherwise the flow is turned on, the grids are hidden and the name is given to both
            // flows.
            if (userName.IsNullOrEmptyOrWhiteSpace())
            {
                syrorelFlowSubmit.IsFlowAppform = false; syrorelFlowComfirmd.IsFlowAppform = false;
                loadingGridBefore.IsVisible = true;
                loadingGridConfrimd.IsVisible = true;
            }
            else
            {
                syrorelFlowSubmit.IsFlowAppform = true; syrorelFlowComfirmd.IsFlowAppform = true;
                loadingGridBefore.IsVisible = false;
                loadingGridConfrimd.IsVisible = false;

                syrorelFlowSubmit.UsernameAppform = userName; syrorelFlowComfirmd.UsernameAppform = userName;
            }

            // Without a ticket, this overrides the visibility set above: a blank user name and a
            // blank ticket still end with both grids and the button hidden.
            if (!(ticketNo.IsNullOrEmptyOrWhiteSpace())) { syrorelFlowSubmit.TicketAppform = ticketNo; syrorelFlowComfirmd.TicketAppform = ticketNo; }
            else
            {
                loadingGridBefore.IsVisible = false;
                loadingGridConfrimd.IsVisible = false;
                absButton.IsVisible = false;
            }

            var resultServices = result as ResultEntity;

            // The error text is copied only when the result reports an error.
            if (resultServices.IsError())
            {
                syrorelFlowSubmit.MessageDetail = resultServices.ErrorMessage;
                syrorelFlowComfirmd.MessageDetail = resultServices.ErrorMessage;
            }

        }
    }
}
