/*
 * Account states numbered 1 to 3, leaving the default value 0 without a name.
 */
namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public enum LOAN_MANAGE_ACCOUNT_STATE { ADD_ACCOUNT = 1, DELETE_ACCOUNT = 2, EDIT_ACCOUNT = 3 }
}
