/*
 * Holds the accounts chosen on the account page, each one listed in the request.
 */
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.Views.Statement.FSS.Model
{
    public class FSSAccountPageModel
    {
        public List<AccountEntity> AllSelectedAccount { get; set; } = new List<AccountEntity>();
    }
}
