/*
 * Fills MutualFundGrid with the recommended funds from _robo, grouped by allocation group. Each
 * group gets one header label, followed by one FundPercentCompare row per fund in that group. Any
 * exception stops the binding without a message, and rows already added stay in the grid.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.PopupViews;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
	public partial class SMAYourInvestment : ContentPage
	{
		void BindFundList()
		{
			// An exception, such as a group ID that is not numeric or is outside 1 to 5, leaves
			// the grid partly filled.
			try
			{
				// With no _robo, nothing is added to the grid and DateFund is left as it was.
				if (_robo != null)
				{
					// An upper-cased language of "TH" selects the TH text for each asset class;
					// any other language selects EN.
					var localfixedIncome = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeLocalTH : _robo.FixedIncomeLocalEN;
					var foreignfixedIncome = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeForeignTH : _robo.FixedIncomeForeignEN;
					var locaEquity = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityLocalTH : _robo.EquityLocalEN;
					var foreignEquity = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityForeignTH : _robo.EquityForeignEN;
					var alternative = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.AlternativeTH : _robo.AlternativeEN;
					DateFund = string.Format(RoboResources.Robo_Date, ExtentionStaticClass.ToDateShortYearStringFormat(DateTime.Now, 0));
					var tempDataList = new decimal[5];
					if (_robo.FundCustomerList != null && _robo.FundCustomerList.RoboFundRecommends != null &&
						_robo.FundCustomerList.RoboFundRecommends.Count > 0)
					{
						// Each distinct AllocGroupID appears once, ordered by its string key.
						var fundList = _robo.FundCustomerList.RoboFundRecommends.GroupBy(p => p.AllocGroupID).OrderBy(g => g.Key).Select(g => g.Key);
						var fundColor = new string[]
							{

								"#5491F6","#1C3B7C","#FEC500","#FF9D25", "#D52121", "#3A3433"
							};
						// A group ID is parsed and reduced by one to index these arrays, so group
						// "3" gets the local-equity name and "#FEC500".
						var fundName = new string[] { RoboResources.SMA_Local_Fixed_Income, RoboResources.SMA_Foreign_fied_income, RoboResources.SMA_Local_equity, RoboResources.SMA_Forregn_eqity, RoboResources.SMA_Alternative };
						foreach (var group in fundList.ToList())
						{
							var headerCheck = true;
							foreach (var fund in _robo.FundCustomerList.RoboFundRecommends.FindAll(x => x.AllocGroupID == group))
							{
								if (fund != null)
								{
									// headerCheck is set false only after a non-null fund, so a
									// null fund never consumes its group's header.
									if (headerCheck)
									{
										Label lb = new Label
										{
											Text = fundName[int.Parse(group) - 1],
											Margin = new Thickness(19, 16, 0, 0),
											Style = (Style)Application.Current.Resources["Style-header-sma-17"]
										};

										MutualFundGrid.Children.Add(lb);
										// Both amounts are the same rounded PortfolioVal, so 12.25
										// becomes 12.3 and null becomes 0.
										MutualFundGrid.Children.Add(new FundPercentCompare(Math.Round(fund.PortfolioVal ?? 0, 1, MidpointRounding.AwayFromZero), Math.Round(fund.PortfolioVal ?? 0, 1, MidpointRounding.AwayFromZero), fund.FundCode, fundColor[int.Parse(group) - 1].ToString(), false, _roboDataList,fund));
										headerCheck = false;
									}
									else
									{
										MutualFundGrid.Children.Add(new FundPercentCompare(Math.Round(fund.PortfolioVal ?? 0, 1, MidpointRounding.AwayFromZero), Math.Round(fund.PortfolioVal ?? 0, 1, MidpointRounding.AwayFromZero), fund.FundCode, fundColor[int.Parse(group) - 1].ToString(), false,_roboDataList, fund));
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
