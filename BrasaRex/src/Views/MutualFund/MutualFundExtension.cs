/*
 * Static async helpers that query PrinoMex.Current.Connection for accounts, mutual fund holdings,
 * favourites and fund info, and reduce each reply to one entity, a list, a flag or a name.
 * GetMainAccount and GetAccount follow the same path: fetch the account list, drop accounts
 * flagged IsFCD, pick a match, then fall back to the first remaining account or a new empty
 * entity. GetMainAccount also calls GetSellAccNoByMFAccNo so that the account linked to a given
 * fund account wins over the primary one. The two list helpers return null rather than an empty
 * list when the reply has no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;

namespace BrasaRex.Views.MutualFund
{
    /// <summary>
    /// Static helpers shared by the mutual fund screens; every call goes through the current
    /// connection in PrinoMex.
    /// </summary>
    class MutualFundExtension
    {
        /// <summary>
        /// Shared display patterns: under a culture using ',' and '.', 1234.5 shows as "1,234.50"
        /// with fomatAmount and "1,234.5000" with fomatUnit, and the date pattern gives day, short
        /// month, four-digit year and 24-hour time.
        /// </summary>
        public static string fomatDate = "dd MMM yyyy HH:mm";
        public static string fomatAmount = "#,##0.00";
        public static string fomatUnit = "#,##0.0000";

        /// <summary>
        /// Picks the primary account by default, or the sell account mapped to mfAccount when the
        /// service returns one that is still in the filtered list; if the account call reports an
        /// error, the new empty AccountEntity created below is returned.
        /// </summary>
        public static async System.Threading.Tasks.Task<AccountEntity> GetMainAccount(string mfAccount = null)
        {
            var result = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1);

            var Account = new AccountEntity();

            if (!result.IsError())
            {
                if (result == null)
                    result = new AccountList();
                if (result.Account == null)
                    result.Account = new List<AccountEntity>();
                // Accounts flagged IsFCD are removed before any selection, so neither the primary
                // search, the mfAccount match nor the fallback can return one.
                result.Account.RemoveAll(c => c.IsFCD == true);
                // Find yields null when no primary account remains, which the fallback below
                // handles.
                Account = result.Account.Find(item => item.PrimaryAcc== true);

                if (mfAccount != null)
                {
                    // A failed lookup, or a sell account absent from the filtered list, leaves the
                    // primary-account choice in place.
                    var defaultAccount = await GetSellAccNoByMFAccNo(mfAccount);
                    if (!defaultAccount.IsError())
                    {
                        var selectedAccount = result.Account.Where(x => x.AccNo == defaultAccount.AccNo).FirstOrDefault();
                        if (selectedAccount != null)
                        {
                            Account = selectedAccount;
                        }
                    }
                }

                // An empty entity is returned when no non-FCD accounts remain.
                if (Account == null)
                    Account = result.Account.FirstOrDefault() ?? new AccountEntity();
            }
            return Account;
        }

        /// <summary>
        /// The flag is true exactly when a holding for accno has a FundCode equal to fundcode after
        /// trimming both; the comparison is ordinal and case-sensitive, and the second item is that
        /// holding or null.
        /// </summary>
        public static async System.Threading.Tasks.Task<Tuple<bool, MutualFundCutomerEntity>> CheckHasFund(string fundcode, string accno)
        {
            bool result = false;

            MutualFundCutomerEntity resultObj = null;
            var fundlist = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(accno);
            if (fundlist != null && fundlist.Fund != null && fundlist.Fund.Count > 0)
            {
                var matchfund = fundlist.Fund.Find(x => x.FundCode.Trim().Equals(fundcode.Trim()));
                if (matchfund != null)
                {
                    result = true;
                }

                resultObj = matchfund;
            }

            return new Tuple<bool, MutualFundCutomerEntity>(result, resultObj);
        }

        /// <summary>
        /// Requests favourites with an empty customer argument and reports whether any entry's
        /// trimmed FundCode equals the trimmed fundcode.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> CheckIsFav(string fundcode)
        {
            bool result = false;
            var list = await PrinoMex.Current.Connection.ListFavoriteFundByCustID("");
            if (list != null && list.Fevorite != null && list.Fevorite.Count > 0)
            {
                if (list.Fevorite.Find(x => x.FundCode.Trim().Equals(fundcode.Trim())) != null)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Prefers the holding whose linked account is primary, else the first holding; returns
        /// null when the reply has no holdings.
        /// </summary>
        public static async System.Threading.Tasks.Task<MutualFundCutomerEntity> GetMainMutualFundCutomerByAccNo(string accno)
        {
            MutualFundCutomerEntity temp = null;
            var list = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(accno);
            if (list != null && list.Fund != null && list.Fund.Count > 0)
            {
                temp = list.Fund.Find(x => x.accEntity != null && x.accEntity.PrimaryAcc == true);
                if (temp == null)
                {
                    temp = list.Fund.First();
                }
            }
            return temp;
        }

        /// <summary>
        /// Returns the service's own list instance, or null when it is missing or empty.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<MutualFundCutomerEntity>> GetMutualFundCutomerByAccNo(string accno)
        {
            List<MutualFundCutomerEntity> temp = null;
            var list = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(accno);
            if (list != null && list.Fund != null && list.Fund.Count > 0)
            {
                temp = list.Fund;
            }
            return temp;
        }

        /// <summary>
        /// Requests fund info with a null name filter, returning null for a missing or empty reply.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<MutualFundInfoEntity>> GetMutualFundInfo()
        {
            List<MutualFundInfoEntity> temp = null;
            var list = await PrinoMex.Current.Connection.ListFundInfoByFundName(null, true);
            if (list != null && list.FundInfo != null && list.FundInfo.Count > 0)
            {
                temp = list.FundInfo;
            }
            return temp;
        }

        public static async System.Threading.Tasks.Task<AccountEntity> GetSellAccNoByMFAccNo(string mfaccno)
        {
            return await PrinoMex.Current.Connection.GetSellAccNoByMFAccNo(mfaccno);
        }
        /// <summary>
        /// Same filtering as GetMainAccount but matches the exact account number; an unknown number
        /// falls back to the first non-FCD account, then to an empty entity.
        /// </summary>
        public static async System.Threading.Tasks.Task<AccountEntity> GetAccount(string accountNo)
        {
            var result = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1);

            var Account = new AccountEntity();
            if (!result.IsError())
            {
                if (result == null)
                    result = new AccountList();
                if (result.Account == null)
                    result.Account = new List<AccountEntity>();
                result.Account.RemoveAll(c => c.IsFCD == true);
                Account = result.Account.Find(item => item.AccNo == accountNo);

                if (Account == null)
                    Account = result.Account.FirstOrDefault() ?? new AccountEntity();
            }
            return Account;
        }

        /// <summary>
        /// Uses the nickname when it is not blank, else the account name, and turns a blank result,
        /// or a null reply, into null.
        /// </summary>
        public static async Task<string> GetAccountNameByAccNo(string AccNo)
        {
            string AccNickName = string.Empty;

            var ax = new AccountEntity();
            ax = await PrinoMex.Current.Connection.GetAccInfoByAccNo(AccNo);
            if (ax != null)
            {
                AccNickName = !string.IsNullOrWhiteSpace(ax.AccNickName) ? ax.AccNickName : ax.AccName;
            }

            return string.IsNullOrWhiteSpace(AccNickName) ? null : AccNickName;
        }
    }
}
