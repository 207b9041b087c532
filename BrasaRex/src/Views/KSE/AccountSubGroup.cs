/*
 * Groups the accounts of one account type for display, totals their display balances and picks a
 * hex colour for the type. Each total first checks whether every account has a null display
 * balance or an error, and if so returns null, so an empty group yields null rather than zero.
 * Otherwise it adds every non-null balance from AccountUtils.GetDisplayBalance, including balances
 * of accounts that report an error. The asset total and the liability total use the same test and
 * the same summation.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    public class AccountSubGroup
    {
        public AccountType AccType;

        public string DisplayAccType;

        public List<AccountEntity> Accounts;

        /// <summary>
        /// Accounts has no initializer, so this always starts the group with an empty list rather
        /// than null.
        /// </summary>
        public AccountSubGroup()
        {
            if (Accounts == null)
            {
                Accounts = new List<AccountEntity>();
            }
        }

        public bool CheckSumAssetIsNullOrError()
        {
            // Starts true and ANDs in each account, so it stays true only when every account is
            // null or in error, and also when the list is empty; one account with a balance and no
            // error makes it false.
            bool isNullOrError = true;
            foreach (var acc in Accounts)
            {
                bool isNull = false;
                if ((AccountUtils.GetDisplayBalance(acc)) == null || acc.IsError())
                {
                    isNull = true;
                }
                else
                {
                    isNull = false;
                }
                isNullOrError &= isNull;
            }
            return isNullOrError;
        }

        /// <summary>
        /// Applies exactly the same per-account test as CheckSumAssetIsNullOrError.
        /// </summary>
        public bool CheckSumLiabilityIsNullOrError()
        {
            bool isNullOrError = true;
            foreach (var acc in Accounts)
            {
                bool isNull = false;
                if ((AccountUtils.GetDisplayBalance(acc)) == null || acc.IsError())
                {
                    isNull = true;
                }
                else
                {
                    isNull = false;
                }
                isNullOrError &= isNull;
            }
            return isNullOrError;
        }

        public decimal? GetSumAvaiBal()
        {
            // Null here tells callers there is nothing usable to total, which is different from a
            // real zero.
            if (CheckSumAssetIsNullOrError())
            {
                return null;
            }
            else
            {
                decimal sum = 0;
                foreach (var acc in Accounts)
                {
                    // Only the balance is checked, so an account in error with a non-null balance
                    // still counts: balances 100, null and 20.5 give 120.5.
                    if ((AccountUtils.GetDisplayBalance(acc)) != null)
                    {
                        sum = sum + (decimal)AccountUtils.GetDisplayBalance(acc);
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// Same as GetSumAvaiBal except that it goes through the liability check, which gives the
        /// same result.
        /// </summary>
        public decimal? GetSumOutsPrinc()
        {
            if (CheckSumLiabilityIsNullOrError())
            {
                return null;
            }
            else
            {
                decimal sum = 0;
                foreach (var acc in Accounts)
                {
                    if ((AccountUtils.GetDisplayBalance(acc)) != null)
                    {
                        sum = sum + (decimal)AccountUtils.GetDisplayBalance(acc);
                    }
                }
                return sum;
            }
        }

        public string GetDisplayColorCode()
        {
            // Black is kept for any account type that has no colour of its own.
            string displayColorCode = "#000000";
            switch (AccType)
            {
                case AccountType.Saving:
                case AccountType.eSaving:
                case AccountType.DSaving:
                    displayColorCode = "#A2F3B6";
                    break;
                case AccountType.EWallet:
                    displayColorCode = "#E4F2A2";
                    break;
                case AccountType.Current:
                    displayColorCode = "#00E7AC";
                    break;
                case AccountType.MutualFund:
                    displayColorCode = "#007C6E";
                    break;
                case AccountType.Fixed:
                    displayColorCode = "#0F61A1";
                    break;
                case AccountType.Securities:
                    displayColorCode = "#00C2B9";
                    break;
                case AccountType.CreditCard:
                    displayColorCode = "#DC9234 ";
                    break;
                case AccountType.PersonalLoan:
                    displayColorCode = "#F85F22";
                    break;
                case AccountType.HomeLoan:
                    displayColorCode = "#AD1D18";
                    break;
                case AccountType.AutoLoan:
                    displayColorCode = "#E43737";
                    break;
                // These types are named only to fall through to the default, so they keep black.
                case AccountType.NoCASAHaveATM:
                case AccountType.NoCASANoATM:
                case AccountType.SMELoan:
                case AccountType.MRTALoan:
                case AccountType.PromissoryNote:
                case AccountType.LoanOther:
                case AccountType.CorpLoan:
                case AccountType.iFinLoan:
                case AccountType.KPCLoan:
                case AccountType.SmileCashLine2:
                default:
                    break;
            }
            return displayColorCode;
        }
    }
}
