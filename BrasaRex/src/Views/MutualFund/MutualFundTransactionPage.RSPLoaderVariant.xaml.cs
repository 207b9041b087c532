/*
 * Turns the RSP schedule records held in RSPMutualFundList into ScheduleRowItem rows for the
 * page's list views, and reloads or clears the fund lists grouped by asset company or by fund.
 * LoadDataRSP walks every record, rewrites its day-of-week and day-of-month fields in place from
 * RSPMasterModel lookups, stages display values in the instance fields rspFundname, rspToFundName,
 * rspFundCode, rspDatesuffix and rspUnit, and appends rows to rspList. The two group loaders fetch
 * fund info through MutualFundSAL, then clear and refill the shared group collection and the
 * MutualFundUtils cache; on a null result they fall back to ClearAllData. View changes go through
 * Device.BeginInvokeOnMainThread, so they run on the UI thread after the posting code has moved
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrasaRex.DTO;
using System.Text.RegularExpressions;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.DTO.RSPMutualFund;
using System.Runtime.CompilerServices;
using System.Drawing;
using BrasaRex.DTO.SchduleList;
using static BrasaRex.SAL.SchduleListSAL;
using BrasaRex.Views.MutualFundMasterModel;
using System.Timers;
using static BrasaRex.DTO.SchduleList.orderCalendar;

using System.Diagnostics;


using Device = Xamarin.Forms.Device;
using BoxView = Xamarin.Forms.BoxView;
using ActivityIndicator = Xamarin.Forms.ActivityIndicator;
using KeyboardHelper = BrasaRex.SAL.KeyboardHelper;
using Image = Xamarin.Forms.Image;
using static BrasaRex.SAL.AccountSAL;
using BrasaRex.Views.Topup;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Services;
using BrasaRex.DTO.Topup;
using Rg.Plugins.Popup.Pages;
using BrasaRex.Views.Base;
using BrasaRex.DTO.Transfer;
using BrasaRex.Views.Dialog;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Ofa;
using BrasaRex.ControlTemplates.MutualFund;
using static BrasaRex.SAL.UserTransactionSAL;
using Xamarin.Forms;
using BrasaRex.Models;
using BrasaRex.Constants;
using BrasaRex.ViewModels;
using BrasaRex.DTO.MFSwitchingTransaction;
using static BrasaRex.Services.MutualFundUtils;
using static BrasaRex.ViewModels.MutualFundTransactionVM;
using BrasaRex.MainPage_Inbox;
using BrasaRex.DTO.MFPaymentType;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        /// <summary>
        /// Builds rspList from RSPMutualFundList.RSPMutualFund and shows it, or shows the no-data
        /// label and add button when no row qualifies; nothing happens when the source list is
        /// null. Each case filters by TranCode: Buy keeps SubsTR and SubsCreditCard records, Sell
        /// keeps Redeem records and Switch keeps Switch records. Other records are still normalized
        /// in place but yield no row.
        /// </summary>
        private void LoadDataRSP() {
			// groupType is assigned Buy here, so the switch below takes the Buy case; the Sell and
			// Switch cases repeat the same normalization with different row layouts.
			var groupType = MFFlowType.Buy;

			if (RSPMutualFundList.RSPMutualFund != null) {

				switch (groupType) {
					case MFFlowType.Buy:
						this.CurrentGroupFolwType = MFFlowType.groupFund_Fund;

						Device.BeginInvokeOnMainThread(() => {
							// The hide is queued rather than run at once, so the loop below starts
							// before the list is actually hidden.
							this.CheckIsVisible("listDataFundRSP", false);
						});

						foreach (var record in RSPMutualFundList.RSPMutualFund) {

							//DayOfWeek
							if (record.ScheduleType == "W") {
								// Maps the stored weekday to its display ValueName by a
								// case-insensitive match on ListOfValueName; when no entry
								// matches, DayOfWeek keeps its original text. The record itself is
								// changed, so GetScheduleDisplay below sees the mapped value.
								var itemFindlov = RSPMasterModel.Current.ListOfWeek.ListOfValues.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
								if (itemFindlov != null) {
									record.DayOfWeek = itemFindlov.ValueName;
								}
							}



							// rspFundname and rspToFundName are instance fields overwritten for
							// each record. English names are used only when the language is
							// exactly "en", otherwise the TH names; a null name gives an empty
							// string and any other value is trimmed.
							if (PrinoMex.Current.Language == "en") {
								if (record.FundNameEN == null) {
									rspFundname = "";
								} else {
									rspFundname = record.FundNameEN.Trim();
								}
							} else {
								if (record.FundNameTH == null) {
									rspFundname = "";
								} else {
									rspFundname = record.FundNameTH.Trim();
								}
							}

							if (PrinoMex.Current.Language == "en") {
								if (record.ToFundNameEN == null) {
									rspToFundName = "";
								} else {
									rspToFundName = record.ToFundNameEN.Trim();
								}
							} else {
								if (record.ToFundNameTH == null) {
									rspToFundName = "";
								} else {
									rspToFundName = record.ToFundNameTH.Trim();
								}
							}

							if (record.FundCode == null) {
								rspFundCode = "";
							} else {
								rspFundCode = record.FundCode;
							}

							// Only monthly records whose DayOfMonth is all digits are remapped,
							// and the && keeps Regex.IsMatch from running on non-monthly records.
							// Every other record gets an empty suffix.
							if (record.ScheduleType == "M" && Regex.IsMatch(record.DayOfMonth, "^\\d+$")) {

								// Days 28 to 31 all collapse to the code "99", so they share one
								// ListOfMonth entry: "30" becomes "99", while "5" stays "5".
								if (record.DayOfMonth == "28" || record.DayOfMonth == "29" || record.DayOfMonth == "30" || record.DayOfMonth == "31") {
									record.DayOfMonth = "99";
								}

								// Replaces DayOfMonth with the ValueName of the ListOfMonth entry
								// whose Order equals the parsed number, so "05" and "5" both match
								// Order 5. ListOfMonth needs an entry for every number that
								// reaches here, including 99, because FirstOrDefault returns null
								// on no match and reading ValueName then throws a
								// NullReferenceException.
								record.DayOfMonth = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth)).ValueName.ToString();



								// Get Suffix Number 
								rspDatesuffix = BrasaRex.Views.RSPMutualFund.OrdinalNumbersUtils.GetOrdinalNumbers(record.DayOfMonth);
							} else {
								rspDatesuffix = "";
							}


							// Four channel codes, compared after ToUpper, are normalized to
							// StringResources.channel_KSAM, so the checks below compare against
							// that one value.
							if (record.AddChannel.GetValueOrDefault("").ToUpper() == "KSAM" || record.AddChannel.GetValueOrDefault("").ToUpper() == "ACCESS" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMMOB" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMNET") {
								record.AddChannel = StringResources.channel_KSAM;
							}



							// isRSPIFA starts true and turns false only for a Redeem record on the
							// normalized channel whose WithdrawBank is not "025"; it feeds the
							// row's fund_code and fund_name flags.
							bool isRSPIFA = true;

							if (record.TranCode == RSPTranCode.Redeem && record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025") {
								isRSPIFA = false;
							}

						


							// Buy rows come only from SubsTR and SubsCreditCard records, and
							// rspUnit is set to the literal "THB" for them.
							if (record.TranCode == RSPTranCode.SubsTR || record.TranCode == RSPTranCode.SubsCreditCard ) {
								rspUnit = "THB";


								string strAcctRSP = "";
								// For the normalized channel with a WithdrawBank other than "025",
								// the source is shown unmasked: the CreditCard when PaymentType is
								// "C", else WithdrawAcct. Every other record shows WithdrawAcct
								// through AccountUtils.GetTypeMaskAccount.
								if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025") {

									if (record.PaymentType == "C") {
										strAcctRSP = $"{MutualFundResources.RSP_From}: {record.CreditCard}";
									} else {
										strAcctRSP = $"{MutualFundResources.RSP_From}: {record.WithdrawAcct}";
									}

								} else {
									strAcctRSP = $"{MutualFundResources.RSP_From}: {AccountUtils.GetTypeMaskAccount(record.WithdrawAcct)}";
								}


								// Amount is parsed as a decimal and shown with two decimals and
								// the unit, so "1500" gives "1,500.00 THB" under a culture that
								// groups with commas; a null or non-numeric Amount makes
								// decimal.Parse throw.
								var ss = new ScheduleRowItem() {
									FundCode = this.rspFundCode,
									FundName = this.rspFundname,
									fund_code = isRSPIFA,
									fund_name = isRSPIFA,
									Amount = "",
									ScheduleDisplay = this.GetScheduleDisplay(record),
									AccountNo = strAcctRSP,
									Datesuffix = this.rspDatesuffix,
									Unit = $"{string.Format("{0:N2}", decimal.Parse(record.Amount))} {this.rspUnit}",
									UriImage = MutualFundUtils.GetAssetCompImage(record.AMCCode),
									Entity = record,
									MFAccountNo = $"{MutualFundResources.RSP_UnitHolder}: {AccountUtils.GetTypeMaskAccount(record.MFAccountNo)}"
								};
								// When no image comes back for the AMCCode, the row falls back to
								// the "iconDefault" image.
								if (ss.UriImage == null) {
									ss.UriImage = MutualFundUtils.GetAssetCompImage("iconDefault");
								}
								rspList.Add(ss);

							}
						} //End loop RSPMutualFund

						// With no qualifying record, the list stays hidden and the no-data label
						// and add button appear; otherwise the list is shown and bound on the UI
						// thread.
						if (rspList.Count == 0) {

							Device.BeginInvokeOnMainThread(() => {
								this.CheckIsVisible("listDataFundRSP", false);
								this.CheckIsVisible("btnAddRSP", true);
								this.CheckIsVisible("LblNoDataTabBuy", true);
								this.LblNoDataTabBuy.Text = ScheduleListResource.NullValue;
							});
						} else {


							Device.BeginInvokeOnMainThread(() => {
								this.CheckIsVisible("listDataFundRSP", true);
								listDataFundRSP.ItemsSource = rspList;
							});
						}



						break;

					case MFFlowType.Sell:
						this.CurrentGroupFolwType = MFFlowType.groupFund_Fund;
						Device.BeginInvokeOnMainThread(() => {
							this.CheckIsVisible("listDataFundRSP", false);
							rspList = new ObservableCollection<ScheduleRowItem>();
						});

						foreach (var record in RSPMutualFundList.RSPMutualFund) {

							//DayOfWeek
							if (record.ScheduleType == "W") {
								var itemFindlov = RSPMasterModel.Current.ListOfWeek.ListOfValues.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
								if (itemFindlov != null) {
									record.DayOfWeek = itemFindlov.ValueName;
								}
							}



							if (PrinoMex.Current.Language == "en") {
								if (record.FundNameEN == null) {
									rspFundname = "";
								} else {
									rspFundname = record.FundNameEN.Trim();
								}
							} else {
								if (record.FundNameTH == null) {
									rspFundname = "";
								} else {
									rspFundname = record.FundNameTH.Trim();
								}
							}

							if (PrinoMex.Current.Language == "en") {
								if (record.ToFundNameEN == null) {
									rspToFundName = "";
								} else {
									rspToFundName = record.ToFundNameEN.Trim();
								}
							} else {
								if (record.ToFundNameTH == null) {
									rspToFundName = "";
								} else {
									rspToFundName = record.ToFundNameTH.Trim();
								}
							}

							if (record.FundCode == null) {
								rspFundCode = "";
							} else {
								rspFundCode = record.FundCode;
							}

							if (record.ScheduleType == "M" && Regex.IsMatch(record.DayOfMonth, "^\\d+$")) {

								if (record.DayOfMonth == "28" || record.DayOfMonth == "29" || record.DayOfMonth == "30" || record.DayOfMonth == "31") {
									record.DayOfMonth = "99";
								}

								record.DayOfMonth = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth)).ValueName.ToString();



								// Get Suffix Number 
								rspDatesuffix = BrasaRex.Views.RSPMutualFund.OrdinalNumbersUtils.GetOrdinalNumbers(record.DayOfMonth);
							} else {
								rspDatesuffix = "";
							}


							if (record.AddChannel.GetValueOrDefault("").ToUpper() == "KSAM" || record.AddChannel.GetValueOrDefault("").ToUpper() == "ACCESS" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMMOB" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMNET") {
								record.AddChannel = StringResources.channel_KSAM;
							}



							bool isRSPIFA = true;

							if (record.TranCode == RSPTranCode.Redeem && record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025") {
								isRSPIFA = false;
							}

							// Sell rows come only from Redeem records. FundName and FundCode show
							// the masked withdraw account and its display account type, while the
							// source line shows the record's FundCode.
							if (record.TranCode == RSPTranCode.Redeem) {

								string rspFundNameRedeem = AccountUtils.GetTypeMaskAccount(record.WithdrawAcct);
								string rspFundCodeRedeem = AccountUtils.GetDisplayAccountType(record.WithdrawAcct);

								// For the normalized channel with a WithdrawBank other than "025",
								// both account fields are left null instead.
								if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025") {
									rspFundNameRedeem = null;
									rspFundCodeRedeem = null;
								}

								//If Redeem By Amount
								if (record.RedeemSwitchType == "B") {
									// When RedeemSwitchType is "B", the row shows Amount with two
									// decimals and schedule_THB; any other value shows Unit with
									// four decimals and schedule_Unit, so Unit "12.5" gives
									// "12.5000". Both layouts use the GetBankImage image for "025"
									// rather than an AMC image.
									rspUnit = ScheduleListResource.schedule_THB;
									var ssB = new ScheduleRowItem() {
										FundCode = rspFundCodeRedeem,

										FundName = rspFundNameRedeem,
										fund_code = isRSPIFA,
										fund_name = isRSPIFA,
										Amount = "",
										ScheduleDisplay = this.GetScheduleDisplay(record),
										AccountNo = MutualFundResources.From + ": " + rspFundCode,
										Datesuffix = this.rspDatesuffix,
										Unit = $"{string.Format("{0:N2}", decimal.Parse(record.Amount))} {this.rspUnit}",
										UriImage = MutualFundUtils.GetBankImage("025", false),
										Entity = record,
										MFAccountNo = $"{MutualFundResources.RSP_UnitHolder}: {AccountUtils.GetTypeMaskAccount(record.MFAccountNo)}"
									};
									rspList.Add(ssB);
								} else {
									rspUnit = ScheduleListResource.schedule_Unit;

								



									var ssU = new ScheduleRowItem() {
										FundCode = rspFundCodeRedeem,

										FundName = rspFundNameRedeem,
										fund_code = isRSPIFA,
										fund_name = isRSPIFA,
										Amount = "",
										ScheduleDisplay = this.GetScheduleDisplay(record),
										AccountNo = MutualFundResources.From + ": " + rspFundCode,
										Datesuffix = this.rspDatesuffix,
										Unit = $"{string.Format("{0:N4}", decimal.Parse(record.Unit))} {this.rspUnit}",
										UriImage = MutualFundUtils.GetBankImage("025", false),
										Entity = record,
										MFAccountNo = $"{MutualFundResources.RSP_UnitHolder}: {AccountUtils.GetTypeMaskAccount(record.MFAccountNo)}"
									};
									rspList.Add(ssU);
								}



							}


						} //End loop RSPMutualFund


						// The empty case here also hides listDataFundRSPSwitch. In the non-empty
						// case, ItemsSource is set on the calling thread and only the visibility
						// change is queued.
						if (rspList.Count == 0) {

							Device.BeginInvokeOnMainThread(() => {
								this.CheckIsVisible("listDataFundRSP", false);
								this.CheckIsVisible("LblNoDataTabBuy", true);
								this.CheckIsVisible("btnAddRSP", true);
								this.CheckIsVisible("listDataFundRSPSwitch", false);
								this.LblNoDataTabBuy.Text = ScheduleListResource.NullValue;
							});
						} else {


							listDataFundRSP.ItemsSource = rspList;

							Device.BeginInvokeOnMainThread(() => {
								this.CheckIsVisible("listDataFundRSP", true);
							});



						}
						break;
					case MFFlowType.Switch:

						this.CurrentGroupFolwType = MFFlowType.groupFund_Fund;
						Device.BeginInvokeOnMainThread(() => {
							this.CheckIsVisible("listDataFundRSP", false);
							rspList = new ObservableCollection<ScheduleRowItem>();
						});

						foreach (var record in RSPMutualFundList.RSPMutualFund) {

							//DayOfWeek
							if (record.ScheduleType == "W") {
								var itemFindlov = RSPMasterModel.Current.ListOfWeek.ListOfValues.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
								if (itemFindlov != null) {
									record.DayOfWeek = itemFindlov.ValueName;
								}
							}



							if (PrinoMex.Current.Language == "en") {
								if (record.FundNameEN == null) {
									rspFundname = "";
								} else {
									rspFundname = record.FundNameEN.Trim();
								}
							} else {
								if (record.FundNameTH == null) {
									rspFundname = "";
								} else {
									rspFundname = record.FundNameTH.Trim();
								}
							}

							if (PrinoMex.Current.Language == "en") {
								if (record.ToFundNameEN == null) {
									rspToFundName = "";
								} else {
									rspToFundName = record.ToFundNameEN.Trim();
								}
							} else {
								if (record.ToFundNameTH == null) {
									rspToFundName = "";
								} else {
									rspToFundName = record.ToFundNameTH.Trim();
								}
							}

							if (record.FundCode == null) {
								rspFundCode = "";
							} else {
								rspFundCode = record.FundCode;
							}

							if (record.ScheduleType == "M" && Regex.IsMatch(record.DayOfMonth, "^\\d+$")) {

								if (record.DayOfMonth == "28" || record.DayOfMonth == "29" || record.DayOfMonth == "30" || record.DayOfMonth == "31") {
									record.DayOfMonth = "99";
								}

								record.DayOfMonth = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth)).ValueName.ToString();



								// Get Suffix Number 
								rspDatesuffix = BrasaRex.Views.RSPMutualFund.OrdinalNumbersUtils.GetOrdinalNumbers(record.DayOfMonth);
							} else {
								rspDatesuffix = "";
							}


							if (record.AddChannel.GetValueOrDefault("").ToUpper() == "KSAM" || record.AddChannel.GetValueOrDefault("").ToUpper() == "ACCESS" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMMOB" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMNET") {
								record.AddChannel = StringResources.channel_KSAM;
							}



							bool isRSPIFA = true;

							// In this case isRSPIFA stays true for every row built, because rows
							// come only from the else-if branch, which runs only when the Redeem
							// condition above was false.
							if (record.TranCode == RSPTranCode.Redeem && record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025") {
								isRSPIFA = false;
							} else if (record.TranCode == RSPTranCode.Switch ) {
								//If Switch By Amount
								if (record.RedeemSwitchType == "B") {
									// Switch rows show the destination fund: FundCode is
									// ToFundCode or an empty string, and FundName is
									// rspToFundName. The source line is the record's FundCode
									// joined with a space rather than a colon. Amount rows use two
									// decimals and schedule_THB, unit rows use four decimals and
									// schedule_Unit, and neither sets MFAccountNo.
									rspUnit = ScheduleListResource.schedule_THB;
									var ssB = new ScheduleRowItem() {
										FundCode = (!string.IsNullOrEmpty(record.ToFundCode) ? record.ToFundCode : ""),
										FundName = rspToFundName,
										fund_code = isRSPIFA,
										fund_name = isRSPIFA,
										Amount = "",
										ScheduleDisplay = this.GetScheduleDisplay(record),
										AccountNo = MutualFundResources.From + " " + record.FundCode,
										Datesuffix = this.rspDatesuffix,
										Unit = $"{string.Format("{0:N2}", decimal.Parse(record.Amount))} {this.rspUnit}",
										UriImage = MutualFundUtils.GetAssetCompImage(record.AMCCode),
										Entity = record
									};
									// Same iconDefault fallback as the Buy rows.
									if (ssB.UriImage == null) {
										ssB.UriImage = MutualFundUtils.GetAssetCompImage("iconDefault");
									}
									rspList.Add(ssB);

								} else {
									rspUnit = ScheduleListResource.schedule_Unit;


									var ssU = new ScheduleRowItem() {
										FundCode = (!string.IsNullOrEmpty(record.ToFundCode) ? record.ToFundCode : ""),
										FundName = rspToFundName,
										fund_code = isRSPIFA,
										fund_name = isRSPIFA,
										Amount = "",
										ScheduleDisplay = this.GetScheduleDisplay(record),
										AccountNo = MutualFundResources.From + " " + record.FundCode,
										Datesuffix = this.rspDatesuffix,
										Unit = $"{string.Format("{0:N4}", decimal.Parse(record.Unit))} {this.rspUnit}",
										UriImage = MutualFundUtils.GetAssetCompImage(record.AMCCode),
										Entity = record
									};
									if (ssU.UriImage == null) {
										ssU.UriImage = MutualFundUtils.GetAssetCompImage("iconDefault");
									}
									rspList.Add(ssU);
								}



							}


						} //End loop RSPMutualFund


						// Non-empty results bind to listDataFundRSPSwitch and hide
						// listDataFundRSP, so switch rows never share the list used by the other
						// cases.
						if (rspList.Count == 0) {

							Device.BeginInvokeOnMainThread(() => {
								this.CheckIsVisible("listDataFundRSP", false);
								this.CheckIsVisible("listDataFundRSPSwitch", false);
								this.CheckIsVisible("LblNoDataTabBuy", true);
								this.CheckIsVisible("btnAddRSP", true);
								this.LblNoDataTabBuy.Text = ScheduleListResource.NullValue;
							});
						} else {


							listDataFundRSPSwitch.ItemsSource = rspList;

							Device.BeginInvokeOnMainThread(() => {
								this.CheckIsVisible("listDataFundRSP", false);
								this.CheckIsVisible("listDataFundRSPSwitch", true);
							});



						}



						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Empties mutualfundList and group, hides both fund lists and shows the no-data label with
		/// MutualFundResources.NullValue. setClearCache records whether either collection held
		/// items, so MutualFundUtils.ClearCache runs only when something was removed; on
		/// already-empty lists the call only updates the views.
		/// </summary>
		private void ClearAllData() {
			bool setClearCache = false;

			if (mutualfundList.Count>0) {
				setClearCache = true;
				mutualfundList.Clear();
			}

			if (group.Count>0) {
				setClearCache = true;
				group.Clear();
			}

			if (GroupFundType == MFFlowType.groupFund_Fund) {
				this.CheckIsVisible("listDataGroupAsset", false);
				this.CheckIsVisible("listDataFund", false);
			} else {
				this.CheckIsVisible("listDataGroupAsset", false);
				this.CheckIsVisible("listDataFund", false);
			}

			this.LblNoDataTabBuy.Text = MutualFundResources.NullValue;
			this.CheckIsVisible("LblNoDataTabBuy", true);

			if (setClearCache) {
				// :: Clear Cache :: 
				MutualFundUtils.ClearCache();
			}


		}
		/// <summary>
		/// Fetches fund info for the current MfFlowType and rebuilds group as asset-company groups
		/// with headers. As an async void method, it returns to its caller at the first await, and
		/// the caller cannot await its completion or its failures. A null result leads to
		/// ClearAllData on the UI thread.
		/// </summary>
		private async void LoadGroupFundNameInfoByAssetCompany() {
			var result = await MutualFundSAL.GetAsyncMFInfoV2(this.ErrorPanel, DialogService.ShowNoDataErrorMessage, this.MfFlowType);

			if (result != null) {

				// All collection changes and the regrouping run in one queued UI-thread action.
				// The list is hidden, group and the cache are cleared and the flow type is
				// switched to groupFund_AssetMng; only then are the grouped items added and
				// CheckExpand applied for that flow type.
				Device.BeginInvokeOnMainThread(async () => {
					this.CheckIsVisible("listDataGroupAsset", false);

					(group as IList).Clear();

					MutualFundUtils.ClearCache();

					this.CurrentGroupFolwType = MFFlowType.groupFund_AssetMng;

					var datalists = await MutualFundUtils.GetFundInfoGroupByAssetCompanyWithHeader(result.FundInfo);
					foreach (var item in datalists) {
						group.Add(item);
					}

					// ::CheckExpand::
					CheckExpand(CurrentGroupFolwType);

				});

			} else {
				Device.BeginInvokeOnMainThread(() => {
					ClearAllData();
				});

			}


		}

		/// <summary>
		/// Same shape as the asset-company loader, but the fetch omits the MfFlowType argument, and
		/// the result is grouped per fund with the flow type set to groupFund_Fund.
		/// </summary>
		private async void LoadGroupFundInfoByFund() {
			var result = await MutualFundSAL.GetAsyncMFInfoV2(this.ErrorPanel, DialogService.ShowNoDataErrorMessage);

			if (result != null) {

				// Clearing is posted as its own UI-thread action ahead of the rebuild action
				// below, so mutualfundList, group and the cache are emptied before the new groups
				// are added.
				Device.BeginInvokeOnMainThread(() => {
					// Clear Collection
					mutualfundList.Clear();
					group.Clear();

					// Clear Cache
					MutualFundUtils.ClearCache();
				});


				Device.BeginInvokeOnMainThread(async () => {
					this.CheckIsVisible("listDataFund", false);

					this.CurrentGroupFolwType = MFFlowType.groupFund_Fund;

					// After this await, the lambda adds each grouped item to group, and
					// CheckExpand runs once all of them are in.
					var datalists = await MutualFundUtils.GetGroupFundInfoListByFund(result.FundInfo);
					foreach (var item in datalists) {
						group.Add(item);
					}
					// ::CheckExpand::
					CheckExpand(CurrentGroupFolwType);



				});
			} else {
				Device.BeginInvokeOnMainThread(() => {
					ClearAllData();
				});
			}


		}
	}
}
