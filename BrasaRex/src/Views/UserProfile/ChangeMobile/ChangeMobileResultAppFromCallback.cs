/*
 * Sets up the result page shown at the end of the change-mobile flow and handles its submit
 * button. OnLoadPage takes the page's controls from a list by position. It switches the username
 * and ticket parts on or off depending on whether userName and ticketNo are present. On success it
 * marks the page as saved; otherwise it writes an error message into both flow-complete controls.
 * OnSubmitClick either sends a MessagingCenter message under the stored tag or goes to the
 * overview or login page.
 */
using BrasaRex.DTO;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.Views.Loan;

namespace BrasaRex.Views.UserProfile.ChangeMobile
{
    public class ChangeMobileResultAppFromCallback : ResultAppFromCallback
    {
        /// <summary>
        /// When null, submit navigates to the overview or login page. When set, submit only sends
        /// the message, and navigation is left to whatever subscribes to it.
        /// </summary>
        private readonly string changeMobileOnSubmitMessagingTag;

        /// <param name="changeMobileOnSubmitMessagingTag">เมื่อกดปุ่มเสร็จสิ้น ให้ทำการ MessageCenter ก่อนการ GoToOverview เพื่อ trigger code ให้ทำการกลับไป refresh หน้าก่อนๆ</param>
        public ChangeMobileResultAppFromCallback(string changeMobileOnSubmitMessagingTag = null)
        {
            this.changeMobileOnSubmitMessagingTag = changeMobileOnSubmitMessagingTag;
        }

        public void OnSubmitClick(ResultAppFromPage page)
        {
            TaskUtils.SafeMutipleClickAction(() =>
            {
                if (changeMobileOnSubmitMessagingTag != null)
                {
                    // The result page is the sender, so only subscribers registered for
                    // ResultAppFromPage senders under this tag receive it. No navigation happens
                    // in this branch.
                    MessagingCenter.Send(page, changeMobileOnSubmitMessagingTag);
                }
                else
                {
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                }
            });
        }

        public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
        {
            SyrorelFlowComplated lastestSyrorelFlowComplated = null;
            Grid lastestGridUserPwd = null;

            SyrorelFlowComplated formSyrorelFlowComplated = null;
            Grid formGridUserPwd = null;

            AbsoluteLayout absLayoutTicket = null;

            page.messageNotification = UserProfileResources.UnlockOTP_result_message_saved_receipt;

            // The list is read by position: 0 latest flow control, 1 latest grid, 2 form flow
            // control, 3 form grid, 4 ticket layout, 5 submit label.
            if (null != customControl && customControl is List<object>
                && ((List<object>)customControl).Count > 0)
            {
                var customControlObjs = (List<object>)customControl;
                lastestSyrorelFlowComplated = customControlObjs[0] as SyrorelFlowComplated;
                lastestGridUserPwd = customControlObjs[1] as Grid;
                formSyrorelFlowComplated = customControlObjs[2] as SyrorelFlowComplated;
                formGridUserPwd = customControlObjs[3] as Grid;
                absLayoutTicket = customControlObjs[4] as AbsoluteLayout;

                // The pattern match sets the text only when item 5 is a Label.
                if (customControlObjs[5] is Label lblSubmitButton)
                {
                    lblSubmitButton.Text = StringResources.result_action_save_screen;
                }
            }

            // A blank username shows the user/password grids and turns off app-form mode. A
            // non-blank one hides the grids and writes the username into both flow controls.
            if (userName.IsNullOrEmptyOrWhiteSpace())
            {
                lastestSyrorelFlowComplated.IsFlowAppform = false;
                formSyrorelFlowComplated.IsFlowAppform = false;
                lastestGridUserPwd.IsVisible = true;
                formGridUserPwd.IsVisible = true;
            }
            else
            {
                lastestSyrorelFlowComplated.IsFlowAppform = true;
                formSyrorelFlowComplated.IsFlowAppform = true;
                lastestGridUserPwd.IsVisible = false;
                formGridUserPwd.IsVisible = false;

                lastestSyrorelFlowComplated.UsernameAppform = userName;
                formSyrorelFlowComplated.UsernameAppform = userName;
            }

            // A ticket number is written into both flow controls. Without one, the page is marked
            // saved and the grids and ticket layout are hidden, which overrides the visibility set
            // above. For example, userName "" and ticketNo "" first show the grids and then hide
            // them again.
            if (!ticketNo.IsNullOrEmptyOrWhiteSpace())
            {
                lastestSyrorelFlowComplated.TicketAppform = ticketNo;
                formSyrorelFlowComplated.TicketAppform = ticketNo;
            }
            else
            {
                page.Saved = true;
                lastestGridUserPwd.IsVisible = false;
                formGridUserPwd.IsVisible = false;
                absLayoutTicket.IsVisible = false;
            }

            // A result that is null or not a BaseEntity leaves baseEntity null and falls through
            // to the generic error message.
            var baseEntity = result as BaseEntity;

            // On success MessageDetail is left unchanged.
            if (baseEntity != null && !baseEntity.IsError())
            {
                // Detect for save button click
                page.Saved = true;
                return;
            }

            // Both flow controls get the same text: the server's ErrorMessage for an error
            // BaseEntity, otherwise the generic unexpected-error message.
            lastestSyrorelFlowComplated.MessageDetail
                = formSyrorelFlowComplated.MessageDetail
                = baseEntity != null? baseEntity.ErrorMessage : StringResources.error_message_unexpected;
        }
    }
}
