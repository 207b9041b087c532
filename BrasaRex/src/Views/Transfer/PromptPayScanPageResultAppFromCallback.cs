/*
 * Fills the result page shown after a PromptPay QR scan flow; pressing submit always returns to
 * the overview page. OnLoadPage gets the page's custom controls as a positional list. When the
 * result is a ResultEntity, it writes the same title and detail into both the success and failure
 * panels. It then hides both grids, clears the reference number and hides the save-picture
 * controls.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public class PromptPayScanPageResultAppFromCallback : ResultAppFromCallback
    {
        /// <summary>
        /// Ignores the page and any result state and goes straight to the overview page.
        /// </summary>
        public void OnSubmitClick(ResultAppFromPage page)
        {
            NavigationUtils.GoToOverviewPage();
        }

        public void OnLoadPage(ResultAppFromPage page, Object result, string userName, string ticketNo, object customControl)
        {
            page.Saved = true;
            SyrorelFlowComplated flowcompleted_seuccess = null;
            Grid gridSuccess = null;
            SyrorelFlowComplated flowcompleted_unSeuccess = null;
            Grid gridUnSuccess = null;
            // Controls are read by position: index 0 and 2 are the success and failure panels, 1
            // and 3 are their grids, and the list must hold at least five items. A null, non-list
            // or empty value leaves all four locals null.
            if (customControl != null && customControl is List<Object> && (customControl as List<Object>).Count > 0)
            {
                List<Object> CustomControlList = customControl as List<Object>;
                flowcompleted_seuccess = CustomControlList[0] as SyrorelFlowComplated;
                gridSuccess = CustomControlList[1] as Grid;
                flowcompleted_unSeuccess = CustomControlList[2] as SyrorelFlowComplated;
                gridUnSuccess = CustomControlList[3] as Grid;
                _ = CustomControlList[4];
            }

            if (result is ResultEntity)
            {
                var resultEntity = result as ResultEntity;
                // A null or empty ResultValue falls back to the register-unsuccessful text, so
                // both panels always get a title.
                if (!String.IsNullOrEmpty(resultEntity.ResultValue))
                {
                    flowcompleted_seuccess.MessageTitle = resultEntity.ResultValue;
                    flowcompleted_unSeuccess.MessageTitle = resultEntity.ResultValue;
                }
                else
                {
                    flowcompleted_seuccess.MessageTitle = RegisterPromptPayResources.regpp_register_unsuccessful;
                    flowcompleted_unSeuccess.MessageTitle = RegisterPromptPayResources.regpp_register_unsuccessful;
                }
                flowcompleted_seuccess.MessageDetail = resultEntity.ErrorMessage;
                flowcompleted_unSeuccess.MessageDetail = resultEntity.ErrorMessage;
                flowcompleted_seuccess.IsFlowAppform = false;
                flowcompleted_unSeuccess.IsFlowAppform = false;
                gridSuccess.IsVisible = false;
                gridUnSuccess.IsVisible = false;
                page.lblrefno = "";
                page.isShowSavePic = false;
                page.isShowSavelbl = false;
            }
        }
    }
}
