/*
 * Helpers over a customer's account list for a debit card application: one returns the first
 * DSaving account number, or null if there is none, and the other checks whether any account can
 * cover the fee.
 */
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.DTO;
using BrasaRex.SAL;
using System.Collections.Generic;
using BrasaRex.Services;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    public class CheckHaveAvailableAccountJHW
    {
        public static string GetDSavingAccountNo(List<AccountEntity> accounts)
        {
            foreach(var account in accounts)
            {
                if (account.AccType == AccountType.DSaving)
                {
                    return account.AccNo;
                }
            }
            return null;
        }

        public static bool CheckBalance(List<AccountEntity> accounts)
        {
			if (PrinoMex.Current.Mode == "sim")
			{
				return true;
			}
			// In sim mode the check always passes. Otherwise one account at or above the fee is
			// enough: a balance of 400 passes and 399.99 fails.
			int dcIssueFees = 400;
			foreach (var account in accounts)
            {
                if (account.AvailBal >= dcIssueFees)
				{
                    return true;
				}
            }
            return false;
        }
    }
}
