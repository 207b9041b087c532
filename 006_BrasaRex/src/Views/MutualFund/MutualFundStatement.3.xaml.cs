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
                Openstatematen = Boolean.Parse(sandValue[5].ToString());
            }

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
            await BindData();
        }

        async Task BindData()
        {
            // The collection is recreated only when missing or empty, so a filled list keeps its
            // instance and is cleared below instead.
            if (mutualfundStatementList == null || mutualfundStatementList.Count <= 0)
            {
                mutualfundStatementList = new ObservableCollection<MutualFundStatementEntity>();
            }

            FullWaitingSign.ShowWaitingSign(this);
            if (Openstatematen == true)
            {
                // Old rows and totals are cleared before the request, so the screen never shows
                // the previous statement next to a new range.
                mutualfundStatementList.Clear();
                SumAmount = null;
                SumUnitPrice = null;
                SumUnitBal = null;
                LastDate = null;
                OnPropertyChanged("SumUnitPrice");
                OnPropertyChanged("SumAmount");
                OnPropertyChanged("SumUnitBal");
                OnPropertyChanged("LastDate");
                OnPropertyChanged("LastDateString");

                // Both dates are read with .Value, so BindData must only run with Openstatematen
                // true after StartDate and EndtDate are set; a null date throws here.
                list = await connection.ListFundStatementByAccountNo(MFAccno, FundCode, StartDate.Value, EndtDate.Value);

                // Totals and rows are filled on the main thread because the bound collection and
                // properties drive the UI; the waiting sign may be removed before this block runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (list != null
                    && list.FundStatement != null && list.FundStatement.Count > 0)
                    {
                        isShowNull = false;

                        // Missing totals default to "0" so Decimal.Parse yields zero instead of
                        // failing.
                        SumAmount = Decimal.Parse(list.TotalAmount.GetValueOrDefault("0"));
                        SumUnitPrice = Decimal.Parse(list.TotalUnitPrice.GetValueOrDefault("0"));
                        SumUnitBal = Decimal.Parse(list.TotalUnitBal.GetValueOrDefault("0"));
                        LastDate = list.TotalStatementDate;
                        LastDateString = LastDate.ToDateStringFormat(0);


                        OnPropertyChanged("SumUnitPrice");
                        OnPropertyChanged("SumAmount");
                        OnPropertyChanged("SumUnitBal");
                        OnPropertyChanged("LastDate");
                        OnPropertyChanged("LastDateString");

                        OnPropertyChanged("isShowNull");

                        var id = 0;
                        foreach (var item in list.FundStatement)
                        {
                            if (item != null)
                            {
                                string StatusFlag = "";

                                // Only the "A" and "W" codes get a label; any other code is shown
                                // as an empty status.
                                if (item.StatusFlag == "A")
                                {
                                    StatusFlag = MutualFundResources.StatusFlagA;
                                }
                                else if (item.StatusFlag == "W")
                                {
                                    StatusFlag = MutualFundResources.StatusFlagW;
                                }

                                id++;
                                // TempID numbers the non-null rows from 1 in list order, so
                                // skipped null items leave no gaps.
                                item.TempID = id;
                                item.FundCode = item.FundCode.Trim();
                                // English uses FundNameEN and falls back to FundNameTH, any other
                                // language does the reverse; only the fallback is trimmed and an
                                // empty string is used when both are missing.
                                item.FundName = Language.ToUpper() == "EN" ? item.FundNameEN.GetValueOrDefault(item.FundNameTH.GetValueOrDefault("").Trim()) : item.FundNameTH.GetValueOrDefault(item.FundNameEN.GetValueOrDefault("").Trim());
                                // Amounts are reformatted with thousands separators and two
                                // decimals, for example "1234.5" becomes "1,234.50"; a non-numeric
                                // string makes decimal.Parse throw inside the main-thread
                                // callback.
                                item.Amount = !item.Amount.IsNullOrEmpty() ? decimal.Parse(item.Amount).ToString("#,##0.00") : "";
                                item.UnitPrice = !item.UnitPrice.IsNullOrEmpty() ? decimal.Parse(item.UnitPrice).ToString("#,##0.00") : "";
                                item.UnitIncDec = !item.UnitIncDec.IsNullOrEmpty() ? decimal.Parse(item.UnitIncDec).ToString("#,##0.00") : "";
                                item.UnitBal = !item.UnitBal.IsNullOrEmpty() ? decimal.Parse(item.UnitBal).ToString("#,##0.00") : "";
                                item.StatusFlag = StatusFlag;
                                item.IsVisible = false;
                                item.IsVisibleLine = true;
                                item.StatementDateString = item.StatementDate.ToDateStringFormat(0);
                                mutualfundStatementList.Add(item);
                            }
                        }
                    }
                    else
                    {
                        isShowNull = true;
                        OnPropertyChanged("isShowNull");
                        // An empty result turns Openstatematen off, so later refreshes do nothing
                        // until a new selection sets it again.
                        Openstatematen = false;
                        OnPropertyChanged("Openstatematen");
                    }


                    OnPropertyChanged("mutualfundStatementList");
                });
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
