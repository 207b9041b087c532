/*
 * Defines two observable collections of AccountEntity that carry group header text for grouped
 * lists. The second collection also carries a header value alongside the header.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public class GroupAccountModel : System.Collections.ObjectModel.ObservableCollection<AccountEntity>
    {
        public string GroupHeader { get; set; }
    }
    public class GroupChangeAccountModel : System.Collections.ObjectModel.ObservableCollection<AccountEntity>
    {
        public string GroupHeader { get; set; }
        public string GroupHeaderValue { get; set; }
    }
}
