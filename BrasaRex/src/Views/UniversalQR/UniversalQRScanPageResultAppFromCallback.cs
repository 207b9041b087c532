/*
 * When the result page loads, fills paired success and fail result views from a ResultEntity, and
 * the submit action returns to the overview page. The control list arrives by position, and both
 * views get the same title and detail text. Whichever view the page later shows, its message is
 * identical. The page is also flagged as saved, and its reference number and save-picture options
 * are cleared.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Enums;
using BrasaRex.Helpers;
using BrasaRex.Models;
using BrasaRex.Properties;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Sqlite;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.UniversalQR
{
    public class UniversalQRScanPageResultAppFromCallback : ResultAppFromCallback
    {

        /// <summary>
        /// The page argument is not used; submit always navigates to the overview page.
        /// </summary>
        public void OnSubmitClick(ResultAppFromPage page)
        {
            NavigationUtils.GoToOverviewPage();
        }

        /// <summary>
        /// 資料載入
        /// </summary>
        /// <param name="page"></param>
        public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
        {
            //標記為已載入。供系統詢問是否離開頁面呼叫。
            page.Saved = true;

            SyrorelFlowComplated KFC_Success = null;
            Grid GridResultProgress_Success = null;
            SyrorelFlowComplated KFC_Fail = null;
            Grid GridResultProgress_Fail = null;
            // Entries are read by index: 0 success view, 1 its progress grid, 2 fail view, 3 its
            // progress grid, 4 option grid, so callers must pass at least five in this order.
            if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
            {
                List<object> objControl = customControl as List<object>;
                KFC_Success = objControl[0] as SyrorelFlowComplated;
                GridResultProgress_Success = objControl[1] as Grid;
                KFC_Fail = objControl[2] as SyrorelFlowComplated;
                GridResultProgress_Fail = objControl[3] as Grid;
                Grid gridOption = objControl[4] as Grid;
            }
            // Only a ResultEntity result updates the views; any other result leaves them
            // unchanged.
            if (result is ResultEntity)
            {
                ResultEntity resultEntity = result as ResultEntity;
                // A null or empty ResultValue falls back to the localized
                // unsuccessful-registration text; for example, "" gives both titles that resource
                // string.
                if (!string.IsNullOrEmpty(resultEntity.ResultValue))
                {
                    KFC_Success.MessageTitle = resultEntity.ResultValue;
                    KFC_Fail.MessageTitle = resultEntity.ResultValue;
                }
                else
                {
                    KFC_Success.MessageTitle = RegisterPromptPayResources.regpp_register_unsuccessful;
                    KFC_Fail.MessageTitle = RegisterPromptPayResources.regpp_register_unsuccessful;
                }
                KFC_Success.MessageDetail = resultEntity.ErrorMessage;
                KFC_Fail.MessageDetail = resultEntity.ErrorMessage;
                KFC_Success.IsFlowAppform = false;
                KFC_Fail.IsFlowAppform = false;

                // Both progress grids are hidden, so the result shows only the message.
                GridResultProgress_Success.IsVisible = false;
                GridResultProgress_Fail.IsVisible = false;

                page.lblrefno = "";
                page.isShowSavePic = false;
                page.isShowSavelbl = false;
            }
        }
    }
}
