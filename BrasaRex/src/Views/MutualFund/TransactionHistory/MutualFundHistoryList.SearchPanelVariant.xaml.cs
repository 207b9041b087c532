/*
 * Loads a unit holder's mutual fund transaction history into the page and sets up the unit-holder
 * selector and account extension data. DataListHistory maps the current HistoryFlow to a page type
 * and fetches one page of server history. On the first page only, it also pulls two RSP history
 * lists, turns the entries that match the mode into TransactionHisEntity rows, sorts the merged
 * rows newest first and appends them to the shared mutualfundHistory collection. PanelSearch is
 * disabled while a load runs and re-enabled from a finally block. GetUnitholderList chooses
 * between a single-name label and a dropdown, and GetListExtension copies extension fields into
 * _extCollection.
 */
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.LanguageExtension;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund.ModeSearch;
using BrasaRex.Views.MutualFund.Sell;
using BrasaRex.Views.MutualFund.Sell.SellReview;
using BrasaRex.Views.MutualFund.Switch;
using BrasaRex.Views.MutualFund.Switch.SwitchReview;
using BrasaRex.Views.MutualFund.TransactionAllHistory;
using BrasaRex.Views.MutualFund.UnitHolder;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MutualFundHistoryList : ContentPage
	{
		/// <summary>
		/// pageIndex 0 acts as a reset: it clears the collection and cache and merges RSP rows,
		/// while later pages only append server rows. An exception from any step lands in the
		/// catch, which only removes the waiting sign, so rows already appended stay in the list.
		/// </summary>
		async Task DataListHistory(int pageSize, int pageIndex)
		{
			try
			{
				var width = DeviceInfo.Current.ScreenWidth;
				// The mode picks the page type sent as the first argument to
				// ListTransactionHistoryV2: BuyFund sends 7, SellFund 8, SwitchFund 9, and any
				// other mode 1.
				int pageType = 1;
				switch (currentMode)
				{
					case HistoryFlow.BuyFund:
						pageType = 7;
						break;
					case HistoryFlow.SellFund:
						pageType = 8;
						break;
					case HistoryFlow.SwitchFund:
						pageType = 9;
						break;
					default:
						pageType = 1;
						break;
				}
				
				// Disabling search during the load stops a second request from starting on top of
				// this one, and the finally block re-enables it on every path.
				Device.BeginInvokeOnMainThread(() => {
					PanelSearch.IsEnabled = false;
				});
				// The collection is created here if missing, so the Clear and Add calls below
				// never run on null.
				if (mutualfundHistory == null)
				{
					mutualfundHistory = new ObservableCollection<TransactionHisEntity>();
				}

				// A selected unit holder takes priority; without one the main MFAccount number is
				// queried.
				String acc = null;
				if(SelectedUnitHolder == null)
				{
					acc = MFAccount.AccNo;
				}
				else
                {
					acc = SelectedUnitHolder.AccNo;
				}
				TransactionHisList historyList = new TransactionHisList();				
				// The first page clears earlier results and the cache and shows the list instead
				// of the no-data label before the request goes out.
				if (pageIndex == 0)
				{
					mutualfundHistory.Clear();
					MutualFundUtils.ClearCache();
					LblNoDataTabBuy.IsVisible = false;
					listDataHistory.IsVisible = true;
				}
				// The waiting sign is shown before the await and removed on both the success path
				// and in the catch.
				FullWaitingSign.ShowWaitingSign(this);
				historyList = await PrinoMex.Current.Connection.ListTransactionHistoryV2(pageType, pageIndex, pageSize, acc);

				// RSP rows are merged only with the first page, so paging further does not add
				// them again.
				if (pageIndex == 0)
				{
					RSPMutualFundHisList = new RSPMutualFundList();
					RSPMutualFundHisList.RSPMutualFund = new List<RSPMutualFundEntity>();
					RSPMutualFundList HistoryRspListFrom = new RSPMutualFundList();
					RSPMutualFundList HistoryRspListTo = new RSPMutualFundList();

					// Both RSP requests cover the same window, from two months before now up to
					// now, formatted yyyyMMdd. They differ only in the "F" and "S" code and run
					// concurrently, so after WhenAll the two awaits just read the finished
					// results.
					Task<RSPMutualFundList> historyRspFromTask = connection.ListRSPTransactionHistory(acc, "F", DateTime.Now.AddMonths(-2).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));
					Task<RSPMutualFundList> historyRspToTask = connection.ListRSPTransactionHistory(acc, "S", DateTime.Now.AddMonths(-2).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd"));
					await Task.WhenAll(historyRspFromTask, historyRspToTask);
					HistoryRspListFrom = await historyRspFromTask;
					HistoryRspListTo = await historyRspToTask;

					// If either response reports a different account from the one requested, no
					// RSP rows are merged and only the server page is shown.
					if (HistoryRspListFrom.MFAccountReturn != acc || HistoryRspListTo.MFAccountReturn != acc)
					{
						Device.BeginInvokeOnMainThread(() => {
							PanelSearch.IsEnabled = true;
						});
					}
					else
					{
						// Each mode keeps only entries with its own TranCode: SubsTR for buy,
						// Redeem for sell, Switch for switch. Entries from the "F" list are marked
						// IsFailed, which later becomes TransactionState.PreTran. Entries from the
						// "S" list are added with their IsFailed value untouched.
						if (currentMode == HistoryFlow.BuyFund)
						{
							foreach (var i in HistoryRspListFrom.RSPMutualFund)
							{
								if (i.TranCode == RSPTranCode.SubsTR)
								{
									i.IsFailed = true;
									RSPMutualFundHisList.RSPMutualFund.Add(i);
								}
							}
							foreach (var j in HistoryRspListTo.RSPMutualFund)
							{									
								if (j.TranCode == RSPTranCode.SubsTR)
								{										
									RSPMutualFundHisList.RSPMutualFund.Add(j);
								}
							}
						}
						else if (currentMode == HistoryFlow.SellFund)
						{
							foreach (var i in HistoryRspListFrom.RSPMutualFund)
							{
								if (i.TranCode == RSPTranCode.Redeem)
								{
									i.IsFailed = true;
									RSPMutualFundHisList.RSPMutualFund.Add(i);
								}
							}
							
							foreach (var j in HistoryRspListTo.RSPMutualFund)
							{									
								if (j.TranCode == RSPTranCode.Redeem)
								{										
									RSPMutualFundHisList.RSPMutualFund.Add(j);
								}
							}
						}
						else if (currentMode == HistoryFlow.SwitchFund)
						{
							foreach (var i in HistoryRspListFrom.RSPMutualFund)
							{
								if (i.TranCode == RSPTranCode.Switch)
								{
									i.IsFailed = true;
									RSPMutualFundHisList.RSPMutualFund.Add(i);
								}
							}
							foreach (var j in HistoryRspListTo.RSPMutualFund)
							{									
								if (j.TranCode == RSPTranCode.Switch)
								{										
									RSPMutualFundHisList.RSPMutualFund.Add(j);
								}
							}
						}

						// Because of the filtering above, every item in the loop matches one of
						// the three TranCode branches, so type is always set for the current item.
						TransactionType type = TransactionType.None;

						if (RSPMutualFundHisList.RSPMutualFund.Count > 0)
						{								
							foreach (var item in RSPMutualFundHisList.RSPMutualFund)
							{									
								string fromAcc = "";
								string fromAccName = "";
								string ToAccName = "";
								string ToAcc = "";
								decimal? amt = null;
								decimal? unitAmount = null;
								string currencyCode = "";
								DateTime tTimeDebitDate;
								DateTime? DebitDate = null;
								DateTime t3;									
								DateTime? TimeT3 = null;

								if (item.TranCode == RSPTranCode.SubsTR) {
									type = TransactionType.BuyFund;
									
									// For payment type "C", the withdraw account is trimmed,
									// left-padded to 16 characters and masked. For example,
									// "12345" gains eleven leading zeros before masking. Other
									// payment types keep the raw account, and only the display
									// type uses a 10-character padding.
									if (item.PaymentType.GetValueOrDefault("").ToUpperInvariant() == "C") {
										fromAcc = AccountUtils.GetTypeMaskAccountNoHyphen(item.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(16, '0'), TransactionType.None);
										fromAccName = AccountUtils.GetDisplayAccountType(item.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(16, '0'));
									} else {
										fromAcc = item.WithdrawAcct;
										fromAccName = AccountUtils.GetDisplayAccountType(item.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'));
									}
									ToAcc = item.FundCode;
									ToAccName = PrinoMex.Current.Language == "en" ? item.FundNameEN.GetValueOrDefault("").Trim() : item.FundNameTH.GetValueOrDefault("").Trim();
									// decimal.Parse throws on a null or non-numeric Amount, which
									// ends the whole load in the catch block after the list was
									// already cleared.
									amt = decimal.Parse(item.Amount);
									currencyCode = TransferResources.history_list_default_currency_thb;
									// For buys, a missing or "0" EffectiveDate gives
									// DateTime.MinValue, while a value that fails to parse leaves
									// the date null.
									if (item.EffectiveDate != null && item.EffectiveDate != "0")
									{
										if (DateTime.TryParseExact(item.EffectiveDate, "yyyyMMdd", theCultureInfo, System.Globalization.DateTimeStyles.None, out tTimeDebitDate))
										{
											DebitDate = tTimeDebitDate;
										}
									}
									else
									{
										DebitDate = DateTime.MinValue;
									}
								}
								else if (item.TranCode == RSPTranCode.Redeem)
								{
									type = TransactionType.SellFund;
									
									ToAcc = item.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0');
									ToAccName = AccountUtils.GetDisplayAccountType(item.WithdrawAcct.GetValueOrDefault("").Trim().PadLeft(10, '0'));
									fromAcc = item.FundCode;
									fromAccName = PrinoMex.Current.Language == "en" ? item.FundNameEN.GetValueOrDefault("").Trim() : item.FundNameTH.GetValueOrDefault("").Trim();

									// "B" records a baht amount and "U" records a unit count with
									// the unit label. Any other value leaves both amounts null and
									// the currency code empty.
									if (item.RedeemSwitchType == "B")
									{
										amt = decimal.Parse(item.Amount);
										currencyCode = TransferResources.history_list_default_currency_thb;
									}
									else if (item.RedeemSwitchType == "U")
									{											
										unitAmount = decimal.Parse(item.Unit);											
										currencyCode = TransferResources.history_detail_unit;
									}
									// For sells, the settlement date goes into DebitDate and the
									// effective date into TimeT3; a missing or "0" value gives
									// null.
									if (item.DateSattlement != null && item.DateSattlement != "0")
									{
										if (DateTime.TryParseExact(item.DateSattlement, "yyyyMMdd", theCultureInfo, System.Globalization.DateTimeStyles.None, out tTimeDebitDate))
										{
											DebitDate = tTimeDebitDate;
										}
									}
									else
									{
										DebitDate = null;
									}
									if (item.EffectiveDate != null && item.EffectiveDate != "0")
									{
										if (DateTime.TryParseExact(item.EffectiveDate, "yyyyMMdd", theCultureInfo, System.Globalization.DateTimeStyles.None, out t3))
										{
											TimeT3 = t3;
										}

									}
									else
									{											
										TimeT3 = null;
									}
								}

								// For switches, the allotment-in date fills DebitDate and the
								// allotment-out date fills TimeT3, using the same null-or-"0" rule
								// as sells.
								if (item.TranCode == RSPTranCode.Switch) {
									type = TransactionType.SwitchFund;
									
									fromAcc = item.FundCode;
									fromAccName = PrinoMex.Current.Language == "en" ? item.FundNameEN : item.FundNameTH;
									ToAcc = item.ToFundCode;
									ToAccName = PrinoMex.Current.Language == "en" ? item.ToFundNameEN.GetValueOrDefault("").Trim() : item.ToFundNameTH.GetValueOrDefault("").Trim();
									if (item.RedeemSwitchType == "B")
									{
										amt = decimal.Parse(item.Amount);
										currencyCode = TransferResources.history_list_default_currency_thb;
									}
									else if (item.RedeemSwitchType == "U")
									{											
										unitAmount = decimal.Parse(item.Unit);
										currencyCode = TransferResources.history_detail_unit;
									}
									if (item.AllotmentDateIn != null && item.AllotmentDateIn != "0")
									{
										if (DateTime.TryParseExact(item.AllotmentDateIn, "yyyyMMdd", theCultureInfo, System.Globalization.DateTimeStyles.None, out tTimeDebitDate))
										{
											DebitDate = tTimeDebitDate;
										}

									}
									else
									{
										DebitDate = null;
									}
									if (item.AllotmentDateOut != null && item.AllotmentDateOut != "0")
									{
										if (DateTime.TryParseExact(item.AllotmentDateOut, "yyyyMMdd", theCultureInfo, System.Globalization.DateTimeStyles.None, out t3))
										{
											TimeT3 = t3;
										}

									}
									else
									{											
										TimeT3 = null;
									}
								}

								// Rewrites AddChannel on the shared entity: "SYROREL" becomes "1"
								// and anything else becomes "2". This mutates the item in
								// RSPMutualFundHisList.
								if (item.AddChannel == "SYROREL")
								{
									item.AddChannel = "1";
								}
								else
								{
									item.AddChannel = "2";
								}

								// A missing error description becomes an empty string, so the
								// entity never carries null here.
								string ErrDesc = item.errDescTrans.GetValueOrDefault("");

								// The local DebitDate is stored as the entity's EffectiveDate and
								// TimeT3 as its DebitDate. The holder account is trimmed, padded
								// to 10 characters and masked. Items flagged IsFailed get status
								// PreTran and all others get TranFinish.
								ObservableCollection<TransactionHisEntity> add = new ObservableCollection<TransactionHisEntity>
								{
                                	new TransactionHisEntity
                                	{
                                    	TransactionType = type,
                                    	ToAccNo = ToAcc,
                                    	ToAccName = ToAccName,
                                    	FundHolderAccNo = AccountUtils.GetTypeMaskAccountNoHyphen(item.MFAccountNo.GetValueOrDefault("").Trim().PadLeft(10, '0'), TransactionType.None),
                                    	FrAccNo = fromAcc,
                                    	FrAccName = fromAccName,
                                    	Amount = amt,
                                    	UnitAmount = unitAmount,
										TranStatus = item.IsFailed == true?(int)TransactionState.PreTran:(int)TransactionState.TranFinish,
                                    	TranDateTime = item.TransactionDate,
										CurrencyCode = currencyCode,
                                    	EffectiveDate = DebitDate,
                                    	DebitDate = TimeT3,
                                    	Channel = item.AddChannel,
                                    	ErrDesc = ErrDesc,
										Ref2 = item.AMCCode
                                	}
								};

								historyList.TransactionLog.AddRange(add.ToList());
							}
							// The sort runs only when at least one RSP row was added, ordering
							// server and RSP rows together by TranDateTime, newest first;
							// otherwise the server order is kept.
							historyList.TransactionLog = historyList.TransactionLog.OrderByDescending(x => x.TranDateTime).ToList();
						}
					}
					HistoryRspListFrom = null;
					HistoryRspListTo = null;
				}
				List<TransactionHisEntity> _tempHistory = new List<TransactionHisEntity>();

				if((mutualfundHistory != null) && mutualfundHistory.Count > 0) {
					_tempHistory.AddRange(mutualfundHistory.ToList());
				}
				// New rows are appended after the existing ones, so each later page follows the
				// rows of earlier pages.
				foreach (var entry in historyList.TransactionLog)
				{
					mutualfundHistory.Add(entry);
				}
				TaskCompletionSource<int> _valueTemp = new TaskCompletionSource<int>();
				Device.BeginInvokeOnMainThread(() => {
					PanelSearch.IsEnabled = true;
				});
				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception)
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
			finally
			{
				Device.BeginInvokeOnMainThread(() => {
					PanelSearch.IsEnabled = true;
				});
				if (currentPageSize < 0)
				{
					currentPageIndex = 0;
				}
			}
		}

		/// <summary>
		/// When the user is relogging in, the page switches back to the mode-search frame and
		/// resets the transaction state index and FilterChange to 0. Otherwise the product listing
		/// page is pushed without being awaited.
		/// </summary>
		void OnButtonNoRegister(object sender, EventArgs e)
		{
			if (PrinoMex.Current.ReloginStatus == ReloginStatus.Yes)
			{
				FrameModeSearch.IsVisible = true;
				FrameHistory.IsVisible = false;
				CurrentModeSearch = false;
				PrinoMex.Current.CurrentMFTransactionStateIndex = 0;
				FilterChange = 0;
			}
			else
            {
                this.Navigation.PushAsync(new MutualFundProductListing());
			}
		}

		/// <summary>
		/// Works from _unitholderList, which must already be loaded before this runs. On an error
		/// result it shows the result message, falling back to the general error text. Exceptions
		/// are swallowed, leaving the UI as it was.
		/// </summary>
		private async Task GetUnitholderList()
		{
			try
			{
				if (_unitholderList.IsError())
				{
					Device.BeginInvokeOnMainThread(() => {
						PanelSearch.IsEnabled = true;
						LbNoData.IsVisible = true;
						LbNoData.Text = _unitholderList?.result?.message ?? Languages.ErrorMsgGeneral;
					});
					return;
				}
				allUnitHolderList = _unitholderList;                
                // With one account or fewer, the name label is shown without the dropdown.
                // The first account is read here, and an empty account list leaves the name empty.
                if (_unitholderList.Account.Count <= 1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblUnitholder.Text = PrinoMex.Current.Language == "en" ? allUnitHolderList.Account.FirstOrDefault()?.NameEN.GetValueOrDefault("").Trim() : allUnitHolderList.Account.FirstOrDefault()?.NameTH.GetValueOrDefault("").Trim();
                        unitholder.IsVisible = false;
						panelAccountNo.IsVisible = true;
						PanelSearch.IsEnabled = true;
                    });
                    return;
                }
                else
                {
					// Automation ids are numbered from 1, so the first account gets
					// lbl_unitholder1_mutualfund and ddl_unitholder1_mutualfund, the second gets
					// 2, and so on.
					int type = 0;
					foreach (AccountEntity item in _unitholderList.Account)
					{
						type++;
						string lbl = $"lbl_unitholder{type}_mutualfund";
						string ddl = $"ddl_unitholder{type}_mutualfund";
						item.AutomationIdSetLabelUnitHolder = lbl;
						item.AutomationIdSetDropDownUnitHolder = ddl;
					}
                    Device.BeginInvokeOnMainThread(() => {
						
						// In dropdown mode, the first account's name is shown as the starting
						// label, and the single-account panel is hidden.
						lblUnitholder.Text = PrinoMex.Current.Language == "en" ? allUnitHolderList.Account[0].NameEN.GetValueOrDefault("").Trim() : allUnitHolderList.Account[0].NameTH.GetValueOrDefault("").Trim();
						LbNoData.IsVisible = false;
						panelAccountNo.IsVisible = false;
                        unitholder.IsVisible = true;                       
                    });
                } 

            }
            catch (Exception)
			{
			}
		}

		/// <summary>
		/// Stays null until a successful fetch; a failed or throwing fetch leaves any earlier value
		/// in place.
		/// </summary>
		private ExtensionCollection _extCollection;
		private async Task GetListExtension()
		{
			try
			{
				// The request uses MainPage._refID and _mToken. Only a successful result replaces
				// _extCollection, with a new instance filled field by field from the response.
				ExtensionCollection listExtension = await MutualFundUtils.GetListExtension(MainPage._refID, MainPage._mToken);
				
				if (listExtension.IsSuccess)
				{
					_extCollection = new ExtensionCollection();
					var model = (ExtensionCollection)listExtension;

					_extCollection.CurrencyCode = model.CurrencyCode;
					_extCollection.BankServ = model.BankServ;
					_extCollection.AddChannel = model.AddChannel;
					_extCollection.TranType = model.TranType;
					_extCollection.TranCom = model.TranCom;
					_extCollection.PClientBrkAcc = model.PClientBrkAcc;
					_extCollection.PClientGrpAcc = model.PClientGrpAcc;
					_extCollection.PClientDealer = model.PClientDealer;
					_extCollection.PClientCountry = model.PClientCountry;
					_extCollection.PClientEmp = model.PClientEmp;
					_extCollection.PClientAgent = model.PClientAgent;
					_extCollection.PClientIOcode = model.PClientIOcode;
					_extCollection.AMLPEP = model.AMLPEP;
					_extCollection.AMLPEPReason = model.AMLPEPReason;
					_extCollection.AMLHR = model.AMLHR;
					_extCollection.AMLHRReason = model.AMLHRReason;
					_extCollection.AMLRadical = model.AMLRadical;
					_extCollection.CustID = model.CustID;
					_extCollection.CustName = model.CustName;
					_extCollection.ApplicantType = model.ApplicantType;
					_extCollection.Nationality = model.Nationality;
					_extCollection.Language = model.Language;
					_extCollection.Segment = model.Segment;
					_extCollection.AMLIndNatureBus = model.AMLIndNatureBus;
					_extCollection.AMLIndNatureBusReason = model.AMLIndNatureBusReason;
				}
			}
			catch (Exception)
			{
			}
        }
    }
}
