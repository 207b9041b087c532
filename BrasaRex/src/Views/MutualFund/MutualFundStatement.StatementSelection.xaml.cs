/*
 * Applies a statement choice that arrives as positional values. It updates the fund, the account,
 * the date range and the open flag. It then raises change notifications so the bound labels
 * refresh, and calls BindData to reload the statement. RefreshStatement is a plain wrapper over
 * the same BindData call.
 */
using BrasaRex.Concern;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundStatement : ContentPage
    {
        private async Task RefreshStatement()
        {
            await BindData();
        }

        /// <summary>
        /// This is async void, so a FormatException from parsing a date or flag, or a failure in
        /// BindData, is not returned to the sender.
        /// </summary>
        private async void OnFundStatementSelected(MutualFundStatementSelect obj, object[] sandValue)
        {
            // Selection values are positional: code, name, account, start date, end date, open
            // flag; a shorter array leaves the later fields unchanged.
            if (sandValue != null && sandValue.Length > 0)
            {
                FundCode = sandValue[0].ToString();
            }
            if (sandValue != null && sandValue.Length > 1)
            {
                FundName = sandValue[1].ToString();
            }
            if (sandValue != null && sandValue.Length > 2)
            {
                MFAccno = sandValue[2].ToString();
            }
            if (sandValue != null && sandValue.Length > 3)
            {
                // DateTime.Parse uses the current culture, so the sender must format the dates to
                // match it.
                StartDate = DateTime.Parse(sandValue[3].ToString());
                StartDateString = StartDate.ToDateStringFormat(0);
            }
            if (sandValue != null && sandValue.Length > 4)
            {
                EndtDate = DateTime.Parse(sandValue[4].ToString());
                EndtDateString = EndtDate.ToDateStringFormat(0);
            }
            if (sandValue != null && sandValue.Length > 5)
            {
                // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
                // whitespace; any other text throws.
                Openstatematen = Boolean.Parse(sandValue[5].ToString());
            }

            // Set to true for every selection, even one without dates, so the row can show dates
            // kept from an earlier selection.
            ShowStartEnd = true;
            OnPropertyChanged("ShowStartEnd");
            OnPropertyChanged("FundCode");
            OnPropertyChanged("FundName");
            OnPropertyChanged("StartDate");
            OnPropertyChanged("EndtDate");
            OnPropertyChanged("StartDateString");
            OnPropertyChanged("EndtDateString");

            OnPropertyChanged("Openstatematen");

            OnPropertyChanged("isShowNull");
            // Runs after every field is assigned, so BindData reads the new fund code and date
            // range.
            await BindData();
        }
    }
}
