/*
 * Carries an RTPRegisterInfoEntity as event data, set through the constructor or later via
 * Account.
 */
using BrasaRex.DTO;
using System;

namespace BrasaRex.Views.RTP
{
    public class RTPEventArgs : EventArgs
    {
        public RTPRegisterInfoEntity Account
        {
            get;
            set;
        }

        /// <summary>
        /// Account stays null until it is assigned.
        /// </summary>
        public RTPEventArgs() { }

        public RTPEventArgs(RTPRegisterInfoEntity account)
        {
            Account = account;
        }
    }
}
