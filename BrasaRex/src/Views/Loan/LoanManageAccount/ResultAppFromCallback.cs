/*
 * Callback for ResultAppFromPage: OnLoadPage gives the page its result, user name, ticket number
 * and a custom control, and OnSubmitClick reports the submit.
 */
using BrasaRex.Views.Loan.LoanManageAccount;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public interface ResultAppFromCallback
    {
        void OnSubmitClick(ResultAppFromPage page);
        void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl);
    }
}
