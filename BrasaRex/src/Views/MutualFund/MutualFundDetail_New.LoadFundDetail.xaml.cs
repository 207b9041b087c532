/*
 * Loads one mutual fund's details and the customer's holding in it, then fills the page's bound
 * properties, buttons and graph. LoadFundDetail shows a waiting sign and fills the shared fields
 * fundEntity, custfundEntity and hasFund. It then either hands off to ShowLoadErrorAndLeave, which
 * reads those same fields, or queues the UI update on the main thread. The finally block removes
 * the waiting sign once the awaits finish, which can happen before the queued main-thread work has
 * run.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Robo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundDetail_New : ContentPage
    {
        /// <summary>
        /// The three lookups are awaited one after another, and their results are stored in fields
        /// so the queued callback and the error path can read them later.
        /// </summary>
        private async Task LoadFundDetail()
        {
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            try
            {
                fundEntity = await connection.GetFundInfoByFundCode(FundCode);
                custfundEntity = await connection.GetFundCustomerByAccNo(FundCode, MFAccount);
                var ch = await MutualFundExtension.CheckHasFund(FundCode, MFAccount);
                hasFund = ch.Item1;
                var custfund = ch.Item2;
                // When the has-fund check returns no customer record, the fund record keeps its
                // own redeem figures.
                if (custfund != null)
                {
                    // Each figure is parsed in its own try, so an unparsable string leaves only
                    // that one field unchanged and the other two are still copied.
                    if (!custfund.AllowRedeem.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.AllowRedeem = decimal.Parse(custfund.AllowRedeem);
                        }
                        catch { }
                    }
                    if (!custfund.Redeemed.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.Redeemed = decimal.Parse(custfund.Redeemed);
                        }
                        catch { }
                    }
                    if (!custfund.BalanceRedeem.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.BalanceRedeem = decimal.Parse(custfund.BalanceRedeem);
                        }
                        catch { }
                    }
                }

                // Runs before the error check, so a robo access is logged even when the load then
                // fails.
                if (_isrobo)
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.FUNDDETAIL);
                // An error on either record takes priority. The null branch below is reached only
                // when neither record reports an error.
                if (fundEntity.IsError() || custfundEntity.IsError())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ShowLoadErrorAndLeave();
                    });
                }
                else if (fundEntity != null)
                {
                    fundEntity.IsRobo = _isrobo;
                    fundEntity.IsInvestingSup = _isInvestingSup;
                    fundEntity.FixAmount = _fixAmount;
                    fundEntity.moduleCode = _moduleCode;
                    // Portfolio value and unit balance come from the customer record only when the
                    // customer holds the fund. Otherwise they stay as the fund lookup returned
                    // them.
                    if (custfundEntity != null && hasFund)
                    {
                        fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                        fundEntity.UnitBAL = custfundEntity.UnitBAL;
                    }
                    fundEntity.MFAccountNo = MFAccount;
                    // With language "th", the Thai name is used and falls back to the English
                    // name, then to "". Other languages prefer English first. For example, "th"
                    // with no Thai name and English name "X" gives "X".
                    var fundname = PrinoMex.Current.Language.ToUpper() == "TH" ? fundEntity.FundNameTH.GetValueOrDefault(fundEntity.FundNameEN.GetValueOrDefault("")) : fundEntity.FundNameEN.GetValueOrDefault(fundEntity.FundNameTH.GetValueOrDefault(""));
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FundName = fundname.Trim();
                        OnPropertyChanged("FundName");
                        NAV = string.Format(BrasaRex.Resources.RoboResources.Robo_NAVASOF, fundEntity.FundDate.ToDateShortYearStringFormat());
                        OnPropertyChanged("NAV");
                        // For example, a NAV of 12345.6 is shown as "12,345.6000", and a missing
                        // NAV as "0.0000".
                        NAVValue = fundEntity.NAV.GetValueOrDefault(0).ToString("#,##0.0000");
                        OnPropertyChanged("NAVValue");
                        PortVal = fundEntity.PortfolioVal.GetValueOrDefault(0);
                        OnPropertyChanged("PortVal");
                        UnitVal = fundEntity.UnitBAL.GetValueOrDefault(0);
                        OnPropertyChanged("UnitVal");
                        // These parses run inside a fire-and-forget main-thread callback, outside
                        // the try block above, so a malformed risk, size or price string is shown
                        // as 0 instead of throwing.
                        RiskLevelVal = int.TryParse(fundEntity.RiskLevel.GetValueOrDefault("0"), out var rl) ? rl : 0;
                        OnPropertyChanged("RiskLevelVal");
                        SizeVal = decimal.TryParse(fundEntity.Size.GetValueOrDefault("0"), out var sz) ? sz : 0;
                        OnPropertyChanged("SizeVal");
                        OfferPriceVal = decimal.TryParse(fundEntity.Offer.GetValueOrDefault("0"), out var op) ? op : 0;
                        OnPropertyChanged("OfferPriceVal");
                        BidPriceVal = decimal.TryParse(fundEntity.BID.GetValueOrDefault("0"), out var bp) ? bp : 0;
                        OnPropertyChanged("BidPriceVal");
                        SwitchInPriceVal = decimal.TryParse(fundEntity.SwitchIn.GetValueOrDefault("0"), out var si) ? si : 0;
                        OnPropertyChanged("SwitchInPriceVal");
                        SwitchOutPriceVal = decimal.TryParse(fundEntity.SwitchOut.GetValueOrDefault("0"), out var so) ? so : 0;
                        OnPropertyChanged("SwitchOutPriceVal");
                        AboutVal = PrinoMex.Current.Language.ToUpper() == "TH" ? fundEntity.AboutTH : fundEntity.AboutEN;
                        OnPropertyChanged("AboutVal");
                        // When there is no about text, the vertical margin drops to zero so the
                        // empty section takes no space.
                        AboutFund.Margin = AboutVal.IsNullOrEmpty() ? new Thickness(20, 00, 20, 00) : new Thickness(20);
                        H1 = "Commercial banks start reserving cash for their ATMs";
                        OnPropertyChanged("H1");

                        // GainLoss shows the raw change string. The parsed value only picks the
                        // colour: "-0.0123" gives red, while a positive, zero or unparsable value
                        // leaves c at 0 or above and stays green.
                        GainLoss = fundEntity.NAVChange.GetValueOrDefault("0.0000");
                        decimal.TryParse(fundEntity.NAVChange.GetValueOrDefault("0"), out var c);
                        btnColor = (Color)Application.Current.Resources["GreenbtnColor"];
                        if (c < 0)
                        {
                            btnColor = (Color)Application.Current.Resources["RedColor"];
                        }
                        this.OnPropertyChanged("hasFund");
                        // The favourite lookup is awaited inside the callback, so the buttons are
                        // bound only after it returns.
                        isFav = await MutualFundExtension.CheckIsFav(FundCode);
                        OnPropertyChanged("isFav");
                        // In investing-sup mode the buttons are bound as if the fund were not
                        // held, whatever hasFund says.
                        if (fundEntity.IsInvestingSup)
                        {
                            BindBtnData(false, isFav);
                        }
                        else
                        {
                            BindBtnData(hasFund, isFav);
                        }

                        BindingGraph(AccountType.MutualFund, FundCode, monthGraph.ToString());
                    });
                }
                else
                {
                    // Reached only when the fund lookup returned null without reporting an error.
                    // The page shows the dialog and then returns to the overview.
                    await ErrorUtils.ShowErrorDialog(this, fundEntity);
                    NavigationUtils.GoToOverviewPage();
                }
            }
            catch (Exception) { }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Shows at most one dialog: the fund record's error first, and the customer record's error
        /// only when the fund record has none. Navigation follows whichever dialog is shown.
        /// </summary>
        private async void ShowLoadErrorAndLeave()
        {

            if (fundEntity.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, fundEntity);
            }
            else if (custfundEntity.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, custfundEntity);
            }

            // Robo users are popped back to the page they came from, and everyone else goes to the
            // overview.
            if (_isrobo)
            {

                // Investing-sup flows return to the subscription page, and other robo flows return
                // to the smart advisor page.
                if (_isInvestingSup)
                    await NavigationUtils.PopToPage<RoboInvestingSubscriptionPage>(Xamarin.Forms.Application.Current.MainPage.Navigation);
                else
                    await NavigationUtils.PopToPage<RoboSmartAdvisor_New>(Xamarin.Forms.Application.Current.MainPage.Navigation);
            }
            else
            {
                NavigationUtils.GoToOverviewPage();
            }

        }
    }
}
