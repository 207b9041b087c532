/*
 * Holds a reference number, a user name and an account number, with a list wrapper that starts
 * empty.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class RefBusEntity : BaseEntity
    {
        string username, accountNo, refNo;

        public string RefNo
        {
            get { return refNo; }
            set { refNo = value; }
        }

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// UserName and Username share the username field, so setting either one changes both; for
        /// example, Username = "a" makes UserName read "a".
        /// </summary>
        public string UserName { get => username; set => username = value; }
        public string AccNo
        {
            get { return accountNo; }
            set { accountNo = value; }
        }
    }
    public class RefBusList
    {
        public RefBusList()
        {
            _Ref = new List<RefBusEntity>();
        }

        private List<RefBusEntity> _Ref;
        public List<RefBusEntity> Ref { get { return _Ref; } set { _Ref = value; } }
    }
}
