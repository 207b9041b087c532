/*
 * Shows a mutual fund buy, sell or switch as a from/to header with fund figures, then sends the
 * user on to the next step of that flow. The constructors fill the display properties from the
 * passed MutualFundInfoEntity according to its tranType, then call GetAssetCompImage,
 * GetCurrencyAccountLabel and CheckAccList. CheckAccList loads the customer's accounts
 * asynchronously and sets BindingContext to the page last, so the bindings read whatever the
 * properties hold at that moment. The button handlers push TransferPage, MutualFundRedemptionBy or
 * MutualFundSearchFundSwitchTransfer, and pages in the flow close by removing themselves from
 * navigation when a MessagingCenter message named MSG_Close arrives.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.DTO.WM;
using BrasaRex.Interface;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.PromptPay;
using BrasaRex.Views.Robo;
using BrasaRex.Views.Transfer;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MutualFundTransfer : ContentPage
	{
		/// <summary>
		/// Header texts: for a buy the "To" side is the fund and the "From" side is the bank
		/// account, for a sell they are swapped, and for a switch "From" is the held fund while
		/// "To" shows the SelectFund prompt.
		/// </summary>
		public string displayAccountTypeTo { get; set; }
		public string displayAccountNoTo { get; set; }
		public string displayAccountTypeFrom { get; set; }
		public string displayAccountNoFrom { get; set; }
		public Image imageTo { get; set; }
		public Image imageFrom { get; set; }
		public Image imageDefaultFrom { get; set; }
		public Image imageDefaultTo { get; set; }
		/// <summary>
		/// Formatted figures under the current culture: NAV and unit balance use four decimals
		/// (1234.5 gives "1,234.5000") and portfolio value uses two ("1,234.50").
		/// </summary>
		public string navVal { get; set; }
		public string riskLevelVal { get; set; }
		public string portfolioValueVal { get; set; }
		public string unitBLVal { get; set; }
		public string unitHolderVal { get; set; }
		/// <summary>
		/// Both flags start true in the constructors and are set false only for a switch, where no
		/// target fund has been chosen yet.
		/// </summary>
		public bool IsShowNav { get; set; }
		public bool IsShowRiskLevel { get; set; }
		/// <summary>
		/// Set only by the RoboFundEntity constructor; it changes which TransferPage arguments the
		/// From-image tap uses and enables the RecMinSub amount fallback in Button_Clicked.
		/// </summary>
		public bool isSMA { get; set; }

		/// <summary>
		/// Available balance text in "N2" invariant format, or empty for a credit card whose entity
		/// reports an error.
		/// </summary>
		public string displayAccAvailBal { get; set; }

		/// <summary>
		/// Assigned only when the buy flow has more than one eligible account, so the template
		/// shows the selector icon only then.
		/// </summary>
		public Image displayMultiAccIcon { get; set; }

		/// <summary>
		/// Message name shared by every page in this flow; a page removes itself from navigation
		/// when it receives it.
		/// </summary>
		private const string MSG_Close = "CLOSE_MF_FLOW";
		private const string RELOAD_DATA = "RELOAD_DATA";
		private const string fomatDec = "#,##0.0000";
		private const string fomatDec2 = "#,##0.00";

		/// <summary>
		/// Holds the most recently pushed TransferPage; the MSG_Close handlers read this field when
		/// they run, not at the moment they subscribe.
		/// </summary>
		public TransferPage page { get; set; }
		public MutualFundInfoEntity _funEntity { get; set; }
		public AccountEntity _accEntity { get; set; }
		public MutualFundInfoEntity _mutualFundInfoEntityTo { get; set; }

		/// <summary>
		/// Filled by CheckAccList once the account request completes.
		/// </summary>
		public AccountList _accList { get; set; }

		/// <summary>
		/// Defaults to an empty entity and is replaced by the second constructor's argument, which
		/// may be null; Button_Clicked checks for null before reading it.
		/// </summary>
		public RoboFundEntity fundInfo { get; set; } = new RoboFundEntity();
		/// <summary>
		/// When funEntity is null nothing is filled and CheckAccList never runs, so BindingContext
		/// stays unset. A buy or sell needs accEntity and a switch needs mutualFundInfoEntityTo;
		/// without them the display values stay null, but the three helper calls still run.
		/// </summary>
		public MutualFundTransfer(MutualFundInfoEntity funEntity)
		{
			_funEntity = funEntity;
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			IsShowNav = true;
			IsShowRiskLevel = true;
			if (funEntity is not null)
			{
				if (funEntity.tranType == TransactionType.BuyFund && funEntity.accEntity is not null)
				{
					this._accEntity = funEntity.accEntity;
					displayAccountTypeTo = ExtentionStaticClass.GetValueOrDefault(funEntity.FundCode, "").Trim();
					// With "TH" as the app language the Thai name is used and falls back to the
					// English one, otherwise the reverse; when both are missing the result is "".
					displayAccountNoTo = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, "")).Trim();
					var accEnt = funEntity.accEntity;
					displayAccountTypeFrom = AccountUtils.GetDisplayAccountType(accEnt);
					displayAccountNoFrom = AccountUtils.GetTypeMaskAccount(accEnt.AccNo);
					if (!string.IsNullOrEmpty(accEnt.AccNickName))
					{
						displayAccountTypeFrom = accEnt.AccNickName;
					}
					// The source of a buy is a bank account, so it always gets the bank image for
					// code "025".
					imageFrom = new Image { Source = MutualFundUtils.GetBankImage("025",false) };
					imageDefaultTo = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					navVal = (funEntity.NAV ?? 0).ToString(fomatDec);
					riskLevelVal = ExtentionStaticClass.GetValueOrDefault(funEntity.RiskLevel, "0");
					portfolioValueVal = (funEntity.PortfolioVal ?? 0).ToString(fomatDec2);
					unitBLVal = (funEntity.UnitBAL ?? 0).ToString(fomatDec);
					// The holder number is trimmed, then masked without hyphens.
					unitHolderVal = AccountUtils.GetTypeMaskAccountNoHyphen(funEntity.MFAccountNo.Trim(), TransactionType.None);
				}
					

				else if (funEntity.tranType == TransactionType.SellFund && funEntity.accEntity is not null)
				{
					this._accEntity = funEntity.accEntity;
					displayAccountTypeFrom = ExtentionStaticClass.GetValueOrDefault(funEntity.FundCode, "").Trim();
					displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, "")).Trim();
					// For a sell the fund is the source, so it shows the asset company's image,
					// with a default icon beside it.
					imageFrom = new Image { Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany) };
					imageDefaultFrom = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					var accEnt = funEntity.accEntity;
					// The destination of a sell is the linked bank account, labelled by its
					// nickname when one is set.
					displayAccountTypeTo = ExtentionStaticClass.GetValueOrDefault(AccountUtils.GetDisplayAccountType(accEnt), "").Trim();
					displayAccountNoTo = AccountUtils.GetTypeMaskAccount(accEnt.AccNo);
					if (!string.IsNullOrEmpty(accEnt.AccNickName))
					{
						displayAccountTypeTo = accEnt.AccNickName;
					}
					navVal = (funEntity.NAV ?? 0).ToString(fomatDec);
					riskLevelVal = ExtentionStaticClass.GetValueOrDefault(funEntity.RiskLevel, "0");
					portfolioValueVal = (funEntity.PortfolioVal ?? 0).ToString(fomatDec2);
					unitBLVal = (funEntity.UnitBAL ?? 0).ToString(fomatDec);
					unitHolderVal = AccountUtils.GetTypeMaskAccountNoHyphen(funEntity.MFAccountNo.Trim(), TransactionType.None);
				}
					

				else if (funEntity.tranType == TransactionType.SwitchFund && funEntity.mutualFundInfoEntityTo is not null)
				{
					// Keeps the chosen target fund; Button_Clicked checks it to decide whether a
					// fresh target entity is needed.
					this._mutualFundInfoEntityTo = funEntity.mutualFundInfoEntityTo;
					displayAccountTypeFrom = ExtentionStaticClass.GetValueOrDefault(funEntity.FundCode, "").Trim();
					displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, "")).Trim();
					imageFrom = new Image { Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany) };
					imageDefaultFrom = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					imageDefaultTo = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					displayAccountTypeTo = MutualFundResources.SelectFund;
					portfolioValueVal = (funEntity.PortfolioVal ?? 0).ToString(fomatDec2);
					unitBLVal = (funEntity.UnitBAL ?? 0).ToString(fomatDec);
					unitHolderVal = AccountUtils.GetTypeMaskAccountNoHyphen(funEntity.MFAccountNo.Trim(), TransactionType.None);

					// NAV and risk level are hidden because they would describe a target fund that
					// is not chosen yet; navVal and riskLevelVal stay null.
					IsShowNav = false;
					IsShowRiskLevel = false;
				}
				// The first two helpers run synchronously, but CheckAccList is async void, so the
				// constructor returns before the accounts are loaded and before BindingContext is
				// set.
				GetAssetCompImage();
				GetCurrencyAccountLabel();
				CheckAccList();
			}


		}

		/// <summary>
		/// Same setup as the first constructor, except that it stores the RoboFundEntity and sets
		/// isSMA before InitializeComponent.
		/// </summary>
		public MutualFundTransfer(MutualFundInfoEntity funEntity, RoboFundEntity _fundInfo)
		{
			fundInfo = _fundInfo;
			_funEntity = funEntity;
			isSMA = true;
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			IsShowNav = true;
			IsShowRiskLevel = true;
			if (funEntity is not null)
			{
				if (funEntity.tranType == TransactionType.BuyFund && funEntity.accEntity is not null)
				{
					this._accEntity = funEntity.accEntity;
					displayAccountTypeTo = ExtentionStaticClass.GetValueOrDefault(funEntity.FundCode, "").Trim();
					displayAccountNoTo = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, "")).Trim();
					var accEnt = funEntity.accEntity;
					displayAccountTypeFrom = AccountUtils.GetDisplayAccountType(accEnt);
					displayAccountNoFrom = AccountUtils.GetTypeMaskAccount(accEnt.AccNo);
					if (!string.IsNullOrEmpty(accEnt.AccNickName))
					{
						displayAccountTypeFrom = accEnt.AccNickName;
					}
					imageFrom = new Image { Source = MutualFundUtils.GetBankImage("025",false) };
					imageDefaultTo = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					navVal = (funEntity.NAV ?? 0).ToString(fomatDec);
					riskLevelVal = ExtentionStaticClass.GetValueOrDefault(funEntity.RiskLevel, "0");
					portfolioValueVal = (funEntity.PortfolioVal ?? 0).ToString(fomatDec2);
					unitBLVal = (funEntity.UnitBAL ?? 0).ToString(fomatDec);
					unitHolderVal = AccountUtils.GetTypeMaskAccountNoHyphen(funEntity.MFAccountNo.Trim(), TransactionType.None);
				}


				else if (funEntity.tranType == TransactionType.SellFund && funEntity.accEntity is not null)
				{
					this._accEntity = funEntity.accEntity;
					displayAccountTypeFrom = ExtentionStaticClass.GetValueOrDefault(funEntity.FundCode, "").Trim();
					displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, "")).Trim();
					imageFrom = new Image { Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany) };
					imageDefaultFrom = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					var accEnt = funEntity.accEntity;
					displayAccountTypeTo = ExtentionStaticClass.GetValueOrDefault(AccountUtils.GetDisplayAccountType(accEnt), "").Trim();
					displayAccountNoTo = AccountUtils.GetTypeMaskAccount(accEnt.AccNo);
					if (!string.IsNullOrEmpty(accEnt.AccNickName))
					{
						displayAccountTypeTo = accEnt.AccNickName;
					}
					navVal = (funEntity.NAV ?? 0).ToString(fomatDec);
					riskLevelVal = ExtentionStaticClass.GetValueOrDefault(funEntity.RiskLevel, "0");
					portfolioValueVal = (funEntity.PortfolioVal ?? 0).ToString(fomatDec2);
					unitBLVal = (funEntity.UnitBAL ?? 0).ToString(fomatDec);
					unitHolderVal = AccountUtils.GetTypeMaskAccountNoHyphen(funEntity.MFAccountNo.Trim(), TransactionType.None);
				}


				else if (funEntity.tranType == TransactionType.SwitchFund && funEntity.mutualFundInfoEntityTo is not null)
				{
					this._mutualFundInfoEntityTo = funEntity.mutualFundInfoEntityTo;
					displayAccountTypeFrom = ExtentionStaticClass.GetValueOrDefault(funEntity.FundCode, "").Trim();
					displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameEN, ExtentionStaticClass.GetValueOrDefault(funEntity.FundNameTH, "")).Trim();
					imageFrom = new Image { Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany) };
					imageDefaultFrom = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					imageDefaultTo = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
					displayAccountTypeTo = MutualFundResources.SelectFund;
					portfolioValueVal = (funEntity.PortfolioVal ?? 0).ToString(fomatDec2);
					unitBLVal = (funEntity.UnitBAL ?? 0).ToString(fomatDec);
					unitHolderVal = AccountUtils.GetTypeMaskAccountNoHyphen(funEntity.MFAccountNo.Trim(), TransactionType.None);

					IsShowNav = false;
					IsShowRiskLevel = false;
				}
				GetAssetCompImage();
				GetCurrencyAccountLabel();
				CheckAccList();
			}


		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs each time the page appears; the subscribe helper unsubscribes first, so
			// handlers do not pile up.
			SubscribeMessagingCenterClose();
		}


		/// <summary>
		/// In a robo flow, Back pops the stack to the subscription page or the advisor page, and
		/// exceptions from the pop are swallowed. Otherwise the page broadcasts MSG_Close and
		/// removes itself.
		/// </summary>
		private async void SyrorelTransactionHeaderView_BackButtonClicked(object sender, EventArgs e)
		{
			if (_funEntity.IsRobo)
			{
				if (_funEntity.IsInvestingSup)
				{
					try
					{
						await NavigationUtils.PopToPage<RoboInvestingSubscriptionPage>(Application.Current.MainPage.Navigation);
					}
					catch (Exception)
					{
					}
				}
				else
				{
					try
					{
						await NavigationUtils.PopToPage<RoboSmartAdvisor_New>(Application.Current.MainPage.Navigation);
					}
					catch (Exception)
					{
					}

				}
			}
			else
			{
				SendMessagingCenterClose();
			}
		}
		/// <summary>
		/// Only a buy acts on the From tap: it opens TransferPage at account selection, then amount
		/// entry, with the destination account fixed.
		/// </summary>
		private async void SyrorelTransactionHeaderView_FromAccountImageClicked(object sender, EventArgs e)
		{
			if (_funEntity.tranType == TransactionType.BuyFund)
			{
				// A positive FixAmount is pre-filled in "0.##" form (1500.5 gives "1500.5", 1000
				// gives "1000"); otherwise no amount is passed.
				string amount = _funEntity.FixAmount > 0 ? _funEntity.FixAmount.ToString("0.##") : null;

				if (isSMA)
				{
					page = new TransferPage(MutualFundResources.TitleTransfer_Subscribe, MutualFundResources.MFBack
					, _accEntity, _funEntity, amount, new MutualFundTransferPageCallback(_funEntity), TransferPage.TransferPageState.SelectFromAccount, TransferPage.TransferPageState.NewWealthEnterAmount, fundinfoSMA: fundInfo) { FixedToAccount = true };
				}
				else
				{

					page = new TransferPage(MutualFundResources.TitleTransfer_Subscribe, MutualFundResources.MFBack
					, _accEntity, _funEntity, amount, new MutualFundTransferPageCallback(_funEntity), TransferPage.TransferPageState.SelectFromAccount, TransferPage.TransferPageState.NewWealthEnterAmount) { FixedToAccount = true };
				}

				// The pushed page is the subscriber, so the handler stays registered for that page
				// and removes it from navigation when MSG_Close arrives from any sender.
				MessagingCenter.Subscribe<object>(page, MutualFundTransfer.MSG_Close, (s) => {
					page.Navigation.RemovePage(page);
				});
				await Navigation.PushAsync(page);
			}
		}
		private async void SyrorelTransactionHeaderView_ToAccountImageClicked(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Main action button: a buy goes to amount entry, a sell to redemption, and a switch to
		/// target fund search.
		/// </summary>
		private async void Button_Clicked(object sender, EventArgs e)
		{
			if (_funEntity.tranType == TransactionType.BuyFund)
			{
				string amount = _funEntity.FixAmount > 0 ? _funEntity.FixAmount.ToString("0.##") : null;
				if (isSMA)
				{
					// For SMA with no fixed amount, a positive recommended minimum becomes the
					// default amount; RecMinSub 500 gives "500".
					if (string.IsNullOrEmpty(amount) && fundInfo != null)
					{
						if( fundInfo.RecMinSub > 0)
							amount = fundInfo.RecMinSub.Value.ToString("0.##");
					}
				}
				// The waiting sign covers page construction and the push, and is removed after
				// PushAsync completes.
				FullWaitingSign.ShowWaitingSign(this);
				// The state order here is the reverse of the From-image tap: amount entry first,
				// then account selection. The amount is fixed and the source account can still
				// change, and fundInfo goes both to the callback and to TransferPage even when
				// isSMA is false.
				page = new TransferPage(MutualFundResources.TitleTransfer_Subscribe, MutualFundResources.MFBack
				, _accEntity, _funEntity, amount, new MutualFundTransferPageCallback(_funEntity,fundInfo), TransferPage.TransferPageState.NewWealthEnterAmount, TransferPage.TransferPageState.SelectFromAccount, fundinfoSMA:fundInfo) { FixedAmount = true };
				page.FixedFromAccount = false;
				MessagingCenter.Subscribe<object>(page, MutualFundTransfer.MSG_Close, (s) => {
					page.Navigation.RemovePage(page);
				});
				await Navigation.PushAsync(page);
				FullWaitingSign.RemoveWaitingSign(this);

			}
			else if (_funEntity.tranType == TransactionType.SellFund)
			{
				FullWaitingSign.ShowWaitingSign(this);
				var pageRedeemBy = new MutualFundRedemptionBy(_funEntity);
				MessagingCenter.Subscribe<object>(pageRedeemBy, MutualFundTransfer.MSG_Close, (s) => {
					pageRedeemBy.Navigation.RemovePage(pageRedeemBy);
				});
				await Navigation.PushAsync(pageRedeemBy);
				FullWaitingSign.RemoveWaitingSign(this);
			}
			else if (_funEntity.tranType == TransactionType.SwitchFund)
			{
				FullWaitingSign.ShowWaitingSign(this);
				// With no target fund, or one without a FundCode, a blank target entity is placed
				// on _funEntity before the search page opens; otherwise the existing choice is
				// passed along.
				if (_mutualFundInfoEntityTo is null || string.IsNullOrEmpty(_mutualFundInfoEntityTo.FundCode))
				{
					_funEntity.mutualFundInfoEntityTo = new MutualFundInfoEntity();
					var pageRedeemBy = new MutualFundSearchFundSwitchTransfer(_funEntity);
					MessagingCenter.Subscribe<object>(pageRedeemBy, MutualFundTransfer.MSG_Close, (s) => {
						pageRedeemBy.Navigation.RemovePage(pageRedeemBy);
					});
					await Navigation.PushAsync(pageRedeemBy);
				}
				else
				{
					var pageRedeemBy = new MutualFundSearchFundSwitchTransfer(_funEntity);
					MessagingCenter.Subscribe<object>(pageRedeemBy, MutualFundTransfer.MSG_Close, (s) => {
						pageRedeemBy.Navigation.RemovePage(pageRedeemBy);
					});
					await Navigation.PushAsync(pageRedeemBy);
				}
				FullWaitingSign.RemoveWaitingSign(this);

			}

		}
		/// <summary>
		/// Broadcasts MSG_Close with this page as the sender, then removes this page from the
		/// navigation stack.
		/// </summary>
		private void SendMessagingCenterClose()
		{
			MessagingCenter.Send(this, MutualFundTransfer.MSG_Close);
			Navigation.RemovePage(this);
		}
		/// <summary>
		/// This page closes itself when any of the five listed page types sends MSG_Close. Each
		/// Unsubscribe comes before its Subscribe so that repeated OnAppearing calls leave a single
		/// handler per sender type.
		/// </summary>
		private void SubscribeMessagingCenterClose()
		{
			MessagingCenter.Unsubscribe<TransferPage>(this, MutualFundTransfer.MSG_Close);
			MessagingCenter.Unsubscribe<WebViewPage>(this, MutualFundTransfer.MSG_Close);
			MessagingCenter.Unsubscribe<MutualFundResult>(this, MutualFundTransfer.MSG_Close);
			MessagingCenter.Unsubscribe<MutualFundRedemptionBy>(this, MutualFundTransfer.MSG_Close);
			MessagingCenter.Unsubscribe<MutualFundRiskAssesment>(this, MutualFundTransfer.MSG_Close);
			MessagingCenter.Subscribe<TransferPage>(this, MutualFundTransfer.MSG_Close, (s) => {
				Navigation.RemovePage(this);
			});
			MessagingCenter.Subscribe<WebViewPage>(this, MutualFundTransfer.MSG_Close, (s) => {
				Navigation.RemovePage(this);
			});
			MessagingCenter.Subscribe<MutualFundResult>(this, MutualFundTransfer.MSG_Close, (s) => {
				Navigation.RemovePage(this);
			});
			MessagingCenter.Subscribe<MutualFundRedemptionBy>(this, MutualFundTransfer.MSG_Close, (s) => {
				Navigation.RemovePage(this);
			});
			MessagingCenter.Subscribe<MutualFundRiskAssesment>(this, MutualFundTransfer.MSG_Close, (s) => {
				Navigation.RemovePage(this);
			});
		}
		/// <summary>
		/// Applies only to a buy with an account. A credit card shows AvailCreditLimit, where a
		/// null limit becomes 0.00 and an entity error blanks the text. Other account types show
		/// GetDisplayBalance (12345.6 gives "12,345.60"); if that returns null, .Value throws, the
		/// catch swallows it, and the text stays unset.
		/// </summary>
		public void GetCurrencyAccountLabel()
		{
			try
			{
				if (_funEntity.tranType == TransactionType.BuyFund && _funEntity.accEntity is not null)
				{
					decimal? balance = AccountUtils.GetDisplayBalance(_accEntity);
					if (_accEntity.AccType == AccountType.CreditCard)
					{
						balance = _accEntity.AvailCreditLimit ?? 0.00M;
						if (!balance.HasValue || _accEntity.IsError())
						{
							displayAccAvailBal = "";
						}
						else
						{
							displayAccAvailBal = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
						}
					}
					else
					{
						displayAccAvailBal = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public void GetAssetCompImage()
		{
			try
			{
				// The asset company code "PHA" is swapped for another code only when the icon name
				// is built.
				var AssetCompany = _funEntity.AssetCompany == "PHA" ? "KKP" : _funEntity.AssetCompany;
				if (_funEntity.tranType == TransactionType.BuyFund)
				{
					// A buy loads the fund company's icon from the server: server URL plus service
					// path plus icon path, then "/" + code + ".png", cached for six hours.
					string uri = (PrinoMex.Current.Connection.ServerUrl +
						PrinoMex.Current.Connection.ServicePath +
						ServerResources.ServiceMFAssetIcon + "/" +
						AssetCompany + ".png");
					imageTo = new Image
					{
						Source = new UriImageSource
						{
							Uri = new Uri(uri),
							CachingEnabled = true,
							CacheValidity = new TimeSpan(6, 0, 0)
						}
					};
				}
				else if (_funEntity.tranType == TransactionType.SellFund)
				{
					// A sell shows the receiving bank's image, using "025" when the account has no
					// bank code.
					imageTo = new Image { Source = MutualFundUtils.GetBankImage(ExtentionStaticClass.GetValueOrDefault(_funEntity.accEntity.BankCode, "025"), false) };
				}
				else
				{
					imageTo = new Image { Source = MutualFundUtils.GetAssetCompImage("iconDefault") };
				}

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Counts the accounts allowed to fund a purchase. Normally Saving, Current and eSaving
		/// qualify. With BuyFromCreditCard, CreditCard is added, Saving and eSaving are dropped,
		/// and a manual-entry KeyinCC entry is appended. Example: Saving, Current and CreditCard
		/// give 2 normally and 3 with credit card. Any exception gives 0.
		/// </summary>
		public static int GetAccountList(AccountList accountList, MutualFundInfoEntity mutualFundInfoEntity)
		{
			var accountLists = new List<AccountEntity>();
			var allowAccType = new List<AccountType>();
			var count = 0;

			try
			{
				allowAccType.AddRange(new[] {
					AccountType.Saving,
					AccountType.Current,
					AccountType.eSaving,
				}
				);
				if(mutualFundInfoEntity.BuyFromCreditCard)
				{
					allowAccType.Add(AccountType.CreditCard);
					// DSaving is never in the starting list, so removing it has no effect here.
					allowAccType.Remove(AccountType.Saving);
					allowAccType.Remove(AccountType.eSaving);
					allowAccType.Remove(AccountType.DSaving);
				}
				accountLists = accountList.Account.Where(acc => allowAccType.Contains(acc.AccType)).ToList();
				if (mutualFundInfoEntity.BuyFromCreditCard)
				{
					// The synthetic KeyinCC entry is counted as an owner account even though the
					// customer holds no such account.
					accountLists.Add(new AccountEntity
					{
						AccType = AccountType.KeyinCC,
						AccGroup = AccountGroup.Owner
					});
				}
				count = accountLists.Count ;

			}
			catch (Exception)
			{
			}
			return count;
		}

		private async void CheckAccList()
		{
			FullWaitingSign.ShowWaitingSign(this);
			// The fourth argument is 6 when buying from a credit card and 5 otherwise. The waiting
			// sign is shown only for the duration of this request.
			var accList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, _funEntity.BuyFromCreditCard ? 6 : 5, false);
			_accList = accList;
			FullWaitingSign.RemoveWaitingSign(this);
			// The selector icon appears only for a buy with at least two eligible accounts.
			if (GetAccountList(_accList, _funEntity) > 1 && _funEntity.tranType == TransactionType.BuyFund)
			{
				displayMultiAccIcon = new Image { Source = ImageSource.FromResource("BrasaRex.Images.Transfer.MF_selectAcc.png") };
			}

			// The properties are plain auto-properties that raise no change notifications, so they
			// must all be assigned before this line for the bindings to show their values.
			BindingContext = this;
		}
	}
}
