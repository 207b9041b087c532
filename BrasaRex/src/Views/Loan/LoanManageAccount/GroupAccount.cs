/*
 * Defines an account entry holding a type, a text field and an insurance group, plus an observable
 * list of entries under a header.
 */
using BrasaRex.DTO;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public class Account
    {
        public AccountType AccountType { get; set; }
        public string AccountTypeSting { get; set; }
        public InsuranceGroup policyType { get; set; }
    }
    public class GroupAccount : ObservableCollection<Account>
    {
        /// <summary>
        /// The constructor leaves this unset, so it stays null until assigned.
        /// </summary>
        public string AccountGroupHeader { get; set; }
        public GroupAccount()
        {
        }
    }
}
