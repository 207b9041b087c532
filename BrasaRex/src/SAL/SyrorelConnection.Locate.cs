using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;

namespace BrasaRex.SAL
{
    /// <summary>
    /// Calls of the locate-us map (LocateUsPage.UpdateLocateDetailToSQLite), of the loan
    /// statement download (StatementServices) and of the log-in page's background security read
    /// (SecurityBackgroundService), written from those callers in the style of their sibling calls
    /// (ListLocateATM / ListLocateBranch, ListStatement).
    /// </summary>
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Every ATM and branch location (no version date, so the full lists), in one LocateList.
        /// The first failing list is returned as the error.
        /// </summary>
        public async Task<LocateList> GetNearBy()
        {
            LocateList atm = await ListLocateATM(null);
            if (atm == null || atm.IsError())
            {
                return atm;
            }
            LocateList branch = await ListLocateBranch(null);
            if (branch == null || branch.IsError())
            {
                return branch;
            }
            if (atm.Location == null)
            {
                atm.Location = new List<LocateEntity>();
            }
            if (branch.Location != null)
            {
                atm.Location.AddRange(branch.Location);
            }
            return atm;
        }

        /// <summary>
        /// Shows the failed call's message on the current page and lets the customer choose
        /// whether the call is tried again; true means retry.
        /// </summary>
        public async Task<bool> ErrorHandler(BaseEntity result)
        {
            var page = NavigationUtils.GetCurrentPage();
            if (page == null)
            {
                return false;
            }
            string message = string.IsNullOrEmpty(result?.ErrorMessage) ? StringResources.error_message_unexpected : result.ErrorMessage;
            return await page.DisplayAlert(StringResources.error_title, message, StringResources.button_ok, StringResources.button_Cancel);
        }

        /// <summary>
        /// Registers one stored location (its id and location type: 2 an ATM, 1 and 3 branches) with
        /// the landing-page service.
        /// </summary>
        public async Task<ResultEntity> PutLocate(int locateID, int locationType)
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "putlocate");
                queryString.Add("locateid", locateID.ToString(CultureInfo.InvariantCulture));
                queryString.Add("locationtype", locationType.ToString(CultureInfo.InvariantCulture));
                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Link (ResultValue) of the PDF statement of the account ending in accNoLast4 for the
        /// statement of statementDate, on the mobile service ListStatement uses.
        /// </summary>
        public async Task<ResultEntity> GetStatementLinkPDF(string accNoLast4, DateTime statementDate)
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "GetLinkPDF");
                param.Add("accno", accNoLast4);
                param.Add("statementdate", statementDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                var result = await SendRequestAsync(URL_MOBILE_SERVICE, param);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Security parameters the log-in page reads in the background (SecurityBackgroundService),
        /// on the mobile service.
        /// </summary>
        public async Task<ResultEntity> GetSecurityBGParams()
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "GetSecurityBGParams");
                var result = await SendRequestAsync(URL_MOBILE_SERVICE, param);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
