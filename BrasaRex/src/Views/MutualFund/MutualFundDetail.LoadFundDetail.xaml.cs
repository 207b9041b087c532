/*
 * Loads one mutual fund's details for this page, merges them with the customer's holding in that
 * fund, and publishes the results to bound properties. LoadFundDetail fetches the fund info and
 * the customer's fund record and picks the action button text from FlowType. It then asks
 * MutualFundExtension whether the account holds the fund and copies any redeem figures from that
 * answer onto the fund entity. If either fetch reports an error, ShowLoadError runs on the main
 * thread and leaves the page. Otherwise each display value is set and announced, and
 * BindDetailData wires the buttons and graph on the main thread, while a waiting sign covers the
 * page until the finally block removes it.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundDetail : ContentPage
    {
        /// <summary>
        /// Shows the fact sheet button only when the fund entity is loaded and has at least one
        /// fact sheet URL; an English URL with an empty Thai URL still shows it.
        /// </summary>
        private void SetFactSheetButtonVisibility()
        {
            fundFactSheetButton.IsVisible = fundEntity != null && (!string.IsNullOrEmpty(fundEntity.FundFactSheetUrlEN) || !string.IsNullOrEmpty(fundEntity.FundFactSheetUrlTH));
        }

        private async Task LoadFundDetail()
        {
            try
            {
                // Shown before the awaits so the page stays covered during the network calls; the
                // finally block removes it on every exit, including the early return.
                Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                fundEntity = await connection.GetFundInfoByFundCode(FundCode);
                custfundEntity = await connection.GetFundCustomerByAccNo(FundCode, MFAccount);
                // Only Buy, Sell and Switch set btntxt; any other flow type leaves its previous
                // value.
                if (FlowType == MFFlowType.Buy)
                {
                    btntxt = MFAOResources.btnBuyFund;
                }
                else if (FlowType == MFFlowType.Sell)
                {
                    btntxt = MFAOResources.btnSellFund;
                }
                else if (FlowType == MFFlowType.Switch)
                {
                    btntxt = MFAOResources.btnSwitchFund;
                }

                // Item1 tells whether the account holds this fund; Item2, when not null, carries
                // the redeem figures as strings.
                var HasFund = await MutualFundExtension.CheckHasFund(FundCode, MFAccount);

                // Queued to the main thread because it changes a view, and it runs after
                // fundEntity has been assigned above.
                Device.BeginInvokeOnMainThread(SetFactSheetButtonVisibility);

                hasFund = HasFund.Item1;
                if(HasFund.Item2 != null)
                {
                    // Each redeem field is parsed on its own, so text that fails to parse leaves
                    // only that field unchanged and does not stop the others.
                    if(!HasFund.Item2.AllowRedeem.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.AllowRedeem = decimal.Parse(HasFund.Item2.AllowRedeem);
                        }
                        catch
                        {

                        }
                    }


                    if (!HasFund.Item2.Redeemed.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.Redeemed = decimal.Parse(HasFund.Item2.Redeemed);
                        }
                        catch
                        {

                        }
                    }


                    if (!HasFund.Item2.BalanceRedeem.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.BalanceRedeem = decimal.Parse(HasFund.Item2.BalanceRedeem);
                        }
                        catch
                        {

                        }
                    }
                }

                // Checked after the redeem copies above; either error hands control to
                // ShowLoadError, which picks the dialog and navigation.
                if (fundEntity.IsError() || custfundEntity.IsError())
                {
                    Device.BeginInvokeOnMainThread(ShowLoadError);
                    return;
                }


                if (fundEntity != null)
                {
                    // Customer values overwrite fund values only when the account holds the fund.
                    // The customer's AllowRedeem replaces the one from CheckHasFund only when it
                    // parses, so "1500.50" becomes 1500.50 and "abc" keeps the earlier value.
                    if (custfundEntity != null && hasFund)
                    {
                        fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                        fundEntity.UnitBAL = custfundEntity.UnitBAL;

                        decimal custAllowRedeem = 0;
                        if (!custfundEntity.AllowRedeem.GetValueOrDefault("").IsNullOrEmpty() && decimal.TryParse(custfundEntity.AllowRedeem, out custAllowRedeem))
                            fundEntity.AllowRedeem = custAllowRedeem;
                    }

                    fundEntity.MFAccountNo = MFAccount;

                    // In Thai the Thai name is preferred with the English name as fallback;
                    // otherwise the reverse. Either way an empty string is the last fallback.
                    var fundName = PrinoMex.Current.Language.ToUpper() == "TH" ? fundEntity.FundNameTH.GetValueOrDefault(fundEntity.FundNameEN.GetValueOrDefault("")) : fundEntity.FundNameEN.GetValueOrDefault(fundEntity.FundNameTH.GetValueOrDefault(""));
                    FundName = fundName.Trim();
                    OnPropertyChanged(nameof(FundName));
                    NAV = String.Format(MutualFundResources.NAVASOF, fundEntity.FundDate.ToDateStringFormat());
                    OnPropertyChanged(nameof(NAV));
                    // Four decimals with thousands separators, so 12345.6 shows as "12,345.6000".
                    NAVValue = fundEntity.NAV.GetValueOrDefault(0).ToString("#,##0.0000");
                    OnPropertyChanged(nameof(NAVValue));

                    PortVal = fundEntity.PortfolioVal.GetValueOrDefault(0);
                    OnPropertyChanged(nameof(PortVal));

                    UnitVal = fundEntity.UnitBAL.GetValueOrDefault(0);
                    OnPropertyChanged(nameof(UnitVal));

                    // Missing values default to "0", but non-numeric text makes these parses
                    // throw, which ends the load in the outer catch with the waiting sign still
                    // removed.
                    RiskLevelVal = int.Parse(fundEntity.RiskLevel.GetValueOrDefault("0"));
                    OnPropertyChanged(nameof(RiskLevelVal));

                    SizeVal = decimal.Parse(fundEntity.Size.GetValueOrDefault("0"));
                    OnPropertyChanged(nameof(SizeVal));

                    OfferPriceVal = decimal.Parse(fundEntity.Offer.GetValueOrDefault("0"));
                    OnPropertyChanged(nameof(OfferPriceVal));

                    BidPriceVal = decimal.Parse(fundEntity.BID.GetValueOrDefault("0"));
                    OnPropertyChanged(nameof(BidPriceVal));

                    SwitchInPriceVal = decimal.Parse(fundEntity.SwitchIn.GetValueOrDefault("0"));
                    OnPropertyChanged(nameof(SwitchInPriceVal));

                    SwitchOutPriceVal = decimal.Parse(fundEntity.SwitchOut.GetValueOrDefault("0"));
                    OnPropertyChanged(nameof(SwitchOutPriceVal));

                    AboutVal = PrinoMex.Current.Language.ToUpper() == "TH" ? fundEntity.AboutTH : fundEntity.AboutEN;
                    OnPropertyChanged(nameof(AboutVal));

                    H1 = "Commercial banks start reserving cash for their ATMs";
                    OnPropertyChanged(nameof(H1));
                    // GainLoss keeps the trimmed text for display, while calc parses the same
                    // field to pick the colour: green for zero or positive, red for negative, so
                    // "-0.0125" gives red.
                    GainLoss = fundEntity.NAVChange.GetValueOrDefault("0.0000").Trim();
                    decimal calc = decimal.Parse(fundEntity.NAVChange.GetValueOrDefault("0"));
                    btnColor = (Color)App.Current.Resources["GreenbtnColor"];
                    if(calc < 0)
                    {
                        btnColor = (Color)App.Current.Resources["RedColor"];
                    }
                    // hasFund was set earlier but is announced here along with the other values.
                    OnPropertyChanged(nameof(hasFund));

                    isFav = await MutualFundExtension.CheckIsFav(FundCode);
                    OnPropertyChanged(nameof(isFav));

                    if (custfundEntity != null && hasFund)
                    {
                        // The group code is trimmed and compared without case, so " ltf " also
                        // matches; IsLTF_FundCode is only ever set to true here.
                        if(fundEntity.FundGroupCode.GetValueOrDefault("").Trim().Equals("LTF", StringComparison.OrdinalIgnoreCase)
                            || fundEntity.FundGroupCode.GetValueOrDefault("").Trim().Equals("SSF", StringComparison.OrdinalIgnoreCase)
                            || fundEntity.FundGroupCode.GetValueOrDefault("").Trim().Equals("SSFX", StringComparison.OrdinalIgnoreCase))
                        {
                            IsLTF_FundCode = true;
                            OnPropertyChanged(nameof(IsLTF_FundCode));
                        }

                        // Uses the BalanceRedeem copied from CheckHasFund's answer, or zero when
                        // it is absent.
                        ReadyToRedeem = fundEntity.BalanceRedeem.GetValueOrDefault(0.0000M);
                        OnPropertyChanged(nameof(ReadyToRedeem));
                    }

                    // Buttons and graph are bound last, on the main thread, once hasFund and isFav
                    // are known.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindDetailData();
                    });    
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, fundEntity);
                    NavigationUtils.GoToOverviewPage();
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// async void because it is queued as an Action through Device.BeginInvokeOnMainThread.
        /// Fund errors are handled before customer errors. The M0671 customer code removes the
        /// waiting sign first and offers an OK/Cancel alert, where OK calls GoToSyrorelAppStore and
        /// then GoToOverviewPageOrLoginPage. Every branch then ends with GoToOverviewPage.
        /// </summary>
        private async void ShowLoadError()
        {
            if (fundEntity.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, fundEntity);

            }
            else if (custfundEntity.ErrorCode == "M0671")
            {
                FullWaitingSign.RemoveWaitingSign(this);
                if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, custfundEntity.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                {
                    NavigationUtils.GoToSyrorelAppStore();
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                }
            }
            else if (custfundEntity.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, custfundEntity);
            }
            
            NavigationUtils.GoToOverviewPage();
        }

        private void BindDetailData()
        {

            // Relies on hasFund and isFav set during LoadFundDetail, so it must run after that
            // load.
            BindBtnData(hasFund, isFav);
            BindingGraph(AccountType.MutualFund, FundCode, "3");

        }
    }
}
