using System;
using System.Threading.Tasks;
using BrasaRex.SAL;

namespace BrasaRex.Services
{
    /// <summary>
    /// Statement files of loan accounts (IFinLoanStatementPage's download).
    /// </summary>
    public static class StatementServices
    {
        /// <summary>
        /// Link of the PDF statement of the account ending in accNoLast4 for the statement of
        /// statementDate; empty when the service returns no link or an error.
        /// </summary>
        public static async Task<string> GetLinkPDF(string accNoLast4, DateTime statementDate)
        {
            var result = await PrinoMex.Current.Connection.GetStatementLinkPDF(accNoLast4, statementDate);
            return result == null || result.IsError() ? "" : result.ResultValue;
        }
    }
}
