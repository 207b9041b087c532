/*
 * Configures a result page after a temporary-password request and handles its submit button.
 * OnLoadPage takes five controls from the page and gives two flow-completed views the same
 * username, ticket number and error text, showing or hiding grids by which inputs are present.
 * OnSubmitClick broadcasts "request-temp-password" through MessagingCenter and then pops the page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.RequestTemp
{
    public class ResultPageCallback : ResultAppFromCallback
    {

        public async void OnSubmitClick(ResultAppFromPage page)
        {
            // MessagingCenter.Send invokes subscribers synchronously, so they run before the pop
            // begins.
            MessagingCenter.Send<object>(this, "request-temp-password");
            await page.Navigation.PopAsync();
        }

        public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
        {
            SyrorelFlowComplated flowCompletedRequest = null;
            Grid flowCompletedRequestGrid = null;
            SyrorelFlowComplated flowCompleted = null;
            Grid flowCompletedRequestGridSpacing = null;
            AbsoluteLayout flowCompletedGridSpacing = null;

            // customControl must be a list of at least five items in this order: flow view,
            // request grid, flow view, request spacing grid, spacing layout; a null or empty list
            // leaves every local null for the steps below.
            if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
            {
                List<object> customs = (customControl as List<object>);
                flowCompletedRequest = customs[0] as SyrorelFlowComplated;
                flowCompletedRequestGrid = customs[1] as Grid;

                flowCompleted = customs[2] as SyrorelFlowComplated;
                flowCompletedRequestGridSpacing = customs[3] as Grid;
                flowCompletedGridSpacing = customs[4] as AbsoluteLayout;
            }

            // With no username both views leave appform mode and the request grid and its spacing
            // show; otherwise they are hidden and the name is passed on.
            if (userName.IsNullOrEmptyOrWhiteSpace())
            {
                flowCompletedRequest.IsFlowAppform = false;
                flowCompleted.IsFlowAppform = false;
                flowCompletedRequestGrid.IsVisible = true;
                flowCompletedRequestGridSpacing.IsVisible = true;
            }
            else
            {
                flowCompletedRequest.IsFlowAppform = true;
                flowCompleted.IsFlowAppform = true;
                flowCompletedRequestGrid.IsVisible = false;
                flowCompletedRequestGridSpacing.IsVisible = false;

                flowCompletedRequest.UsernameAppform = userName;
                flowCompleted.UsernameAppform = userName;
            }

            // Runs after the username branch, so a missing ticket hides the request grid and
            // spacing even when no username was given.
            if (!ticketNo.IsNullOrEmptyOrWhiteSpace())
            {
                flowCompletedRequest.TicketAppform = ticketNo;
                flowCompleted.TicketAppform = ticketNo;
            }
            else
            {
                flowCompletedRequestGrid.IsVisible = false;
                flowCompletedRequestGridSpacing.IsVisible = false;
                flowCompletedGridSpacing.IsVisible = false;
            }

            // The as cast yields null when result is not a CustInfoEntity.
            CustInfoEntity info = result as CustInfoEntity;
            if (info.IsError())
            {
                flowCompletedRequest.MessageDetail = info.ErrorMessage;
                flowCompleted.MessageDetail = info.ErrorMessage;
            }

            // Saved is set whether or not the result carried an error.
            page.Saved = true;
        }
    }
}
