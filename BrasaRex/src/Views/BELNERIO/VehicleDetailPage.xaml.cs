/*
 * Shows the details of one vehicle loan: each time the page appears it looks up a debit account
 * for the customer, may add a single pay-bill quick action, fetches the loan statement and turns
 * it into up to three lists of label rows. LoadingData drives this flow. SetData copies the
 * statement into private nullable fields, and the three Add methods read those fields, adding a
 * row only for each non-null value. Flags on the page make sure the button, the biller names and
 * the statement rows are built only once per page instance. Tapping the pay-bill button offers the
 * loaded billers and opens a TransferPage for the one chosen.
 */
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using static BrasaRex.Views.Transfer.TransferPage;

namespace BrasaRex.Views.BELNERIO
{
	public partial class VehicleDetailPage : ContentPage
	{
		/// <summary>
		/// Once-only guards, because OnAppearing runs LoadingData on every appearance. Without them
		/// the quick action bar and the statement rows would be appended again each time.
		/// </summary>
		private bool _isCreatePaymentButton = false;
		private bool _isLoadList = false;
		/// <summary>
		/// Nullable so GetValueOrDefault(true) can treat null as already loaded. It starts as
		/// false, so the first qualifying pass fetches the billers. It only becomes true after a
		/// fetch without error, so a failed fetch is tried again on the next appearance.
		/// </summary>
		private bool? _isBillerLoaded = false;

		/// <summary>
		/// Last biller response. The tap handler checks it for errors and matches the user's choice
		/// against its Biller entries.
		/// </summary>
		private BillerList responseBillerList;
		/// <summary>
		/// Debit account passed to TransferPage. It is resolved once and kept across appearances,
		/// because the lookup is skipped while it is non-null.
		/// </summary>
		AccountEntity FromAccount;
		/// <summary>
		/// Display names in the same order as responseBillerList.Biller. They are filled only on a
		/// successful fetch, so they feed the action sheet without duplicates.
		/// </summary>
		private List<string> list = new List<string>();
		/// <summary>
		/// Statement that the rows are built from. It starts with the value passed to the
		/// constructor and is replaced when a fetch succeeds.
		/// </summary>
		private StatementAutoEntity _statement;


		/// <summary>
		/// Chooses the product-specific header texts in the *HeaderText helpers. It comes from the
		/// loan, but the "sim" branch of LoadingData can overwrite it.
		/// </summary>
		private string _productCode;

		private bool _isShowWaitingSign;

		/// <summary>
		/// Raises OnPropertyChanged so bindings against this page refresh. This works because the
		/// constructor makes the page its own BindingContext.
		/// </summary>
		public bool IsShowWaitingSign
		{
			get => _isShowWaitingSign;
			set
			{
				_isShowWaitingSign = value;
				OnPropertyChanged(nameof(IsShowWaitingSign));
			}
		}

		private string _carBrand;
		public string CarBrand
		{
			get => _carBrand;
			set
			{
				_carBrand = value;
				OnPropertyChanged(nameof(CarBrand));
			}
		}

		private string _carLicense;
		public string CarLicense
		{
			get => _carLicense;
			set
			{
				_carLicense = value;
				OnPropertyChanged(nameof(CarLicense));
			}
		}

		private int _rowHeight;
		/// <summary>
		/// Set to 50 when the pay-bill bar is shown and to 0 when it is hidden, paired with
		/// quickActionBarRow.IsVisible.
		/// </summary>
		public int RowHeight
		{
			get => _rowHeight;
			set
			{
				_rowHeight = value;
				OnPropertyChanged(nameof(RowHeight));
			}
		}

		private string _remark;
		public string Remark
		{
			get => _remark;
			set
			{
				_remark = value;
				OnPropertyChanged(nameof(Remark));
			}
		}

		private AutoLoanEntity _autoLoan;

		private string _accNo;

		/// <summary>
		/// Only stores inputs and sets bindable values. All network work waits for OnAppearing.
		/// When a statement is supplied, it is what gets displayed if the later statement fetch
		/// reports an error.
		/// </summary>
		public VehicleDetailPage(String accNo, AutoLoanEntity autoLoan,StatementAutoEntity statement = null)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			_autoLoan = autoLoan;
			_productCode = autoLoan.ProductCode;
            _accNo = accNo;

            CarBrand = autoLoan.AutoBrand;
            CarLicense = autoLoan.AutoRegistration;

			if (statement != null)
			{
				_statement = statement;
			}

			// Makes the page its own binding source, so CarBrand, CarLicense, RowHeight, Remark
			// and IsShowWaitingSign can bind directly.
			BindingContext = this;
		}

        /// <summary>
        /// Order matters here: the account and biller work comes first, then the "sim" overrides of
        /// _productCode and _accNo, then the statement fetch that uses those values, and finally
        /// the row building that reads them through the header helpers.
        /// </summary>
        private async System.Threading.Tasks.Task LoadingData()
        {
			IsShowWaitingSign = true;
            

			// Outside "sim" mode, the quick action bar appears only when a usable debit account is
			// found. In "sim" mode the bar is always added and no account or biller lookup is
			// done.
			if (PrinoMex.Current.Mode != "sim")
			{ 
                try
                {
                    // Looks up the account only while none is known, so later appearances reuse
                    // the earlier result.
                    if (FromAccount == null)
                    {
                        var responseAccount = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1);
                        if (responseAccount != null && responseAccount.Account != null && responseAccount.Account.Count > 0)
                        {
                            // Prefers the primary account and falls back to the first Saving,
                            // eSaving or Current account. For example, with a Current account
                            // followed by a primary eSaving account, the eSaving one is chosen.
                            FromAccount = responseAccount.Account.Find(item => item.PrimaryAcc == true);
                            if (FromAccount == null)
                            {
                                FromAccount = responseAccount.Account.Find(item => item.AccType == AccountType.Saving || item.AccType == AccountType.eSaving || item.AccType == AccountType.Current);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                       
                }

                // If the lookup threw or found nothing, FromAccount stays null and the bar is
                // hidden on this pass; the next appearance tries again.
                if (FromAccount != null)
				{
                    // A primary account of any other type is still kept and hides the bar, even
                    // when a Saving account also exists, because the fallback search runs only
                    // when no primary account is found.
                    if (FromAccount.AccType == AccountType.Saving || FromAccount.AccType == AccountType.eSaving || FromAccount.AccType == AccountType.Current)
					{
                        RowHeight = 50;
						// The QuickActionBar fills quickActionBarRow through proportional bounds
						// (0, 0, 1, 1 with AbsoluteLayoutFlags.All), and its button is wired to
						// PayBillTgr_Tapped.
						if (!_isCreatePaymentButton)
						{
							var quickActionItems = new List<QuickActionButton>();
							var payBillButton = new QuickActionButton(
								ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"),
								BrasaRex.Resources.BELNERIOResources.belnerio_payment,
								16, 16, "", "");
							quickActionItems.Add(payBillButton);

							TapGestureRecognizer payBillTgr = new TapGestureRecognizer();
							payBillTgr.Tapped += PayBillTgr_Tapped;
							payBillButton.GestureRecognizers.Add(payBillTgr);

							quickActionBarRow.Children.Add(new QuickActionBar(quickActionItems),
								new Rectangle(0, 0, 1d, 1d), AbsoluteLayoutFlags.All);

							_isCreatePaymentButton = true;
						}

						// Fetches the "Leasing" billers for this account and sub-account. Each
						// display name is copied into list for the action sheet.
						if (!_isBillerLoaded.GetValueOrDefault(true))
						{
							responseBillerList = await PrinoMex.Current.Connection.ListBillerByCategory("Leasing", _accNo, _autoLoan.SubAccNo);
							if (!responseBillerList.IsError())
							{
								foreach (var item in responseBillerList.Biller)
								{
									list.Add(item.BillerNameDisplay);
								}
								_isBillerLoaded = true;
							};
						}
					}
					else
					{
                        // Hiding the row and zeroing RowHeight together collapses the space the
                        // bar would take.
                        quickActionBarRow.IsVisible = false;
                        RowHeight = 0;
                    }
				} 
				else
                {
                    quickActionBarRow.IsVisible = false;
                    RowHeight = 0;
                }
			}
			else
			{
                // Same button construction as the branch above, without needing an account.
                RowHeight = 50;

                 if (!_isCreatePaymentButton)
                 {
                     var quickActionItems = new List<QuickActionButton>();
                     var payBillButton = new QuickActionButton(
                         ImageSource.FromResource("BrasaRex.Images.Overview.quick_paybill.png"),
                         BrasaRex.Resources.BELNERIOResources.belnerio_payment,
                         16, 16, "", "");
                     quickActionItems.Add(payBillButton);

                     TapGestureRecognizer payBillTgr = new TapGestureRecognizer();
                     payBillTgr.Tapped += PayBillTgr_Tapped;
                     payBillButton.GestureRecognizers.Add(payBillTgr);

                     quickActionBarRow.Children.Add(new QuickActionBar(quickActionItems),
                         new Rectangle(0, 0, 1d, 1d), AbsoluteLayoutFlags.All);

                     _isCreatePaymentButton = true;
                 }
			}


			// In "sim" mode, null SubAccNo and AutoRegistration are replaced with empty strings
			// before they are passed to ListAutoLoanStatement. The brand also picks both the
			// product code and the account number. For example, "Yamaha" gives "MC" for each, so
			// the MC header texts are used. Any other brand keeps the values from the constructor.
			if (PrinoMex.Current.Mode == "sim")
			{
                if (_autoLoan.SubAccNo == null)
				{
					_autoLoan.SubAccNo = "";
				}

				if(_autoLoan.AutoRegistration == null)
				{
					_autoLoan.AutoRegistration = "";
				}
				
				if (CarBrand == "Toyota")
				{
					_productCode = "HP";
					_accNo = "HP";
				}
				else if (CarBrand == "Yamaha")
				{
					_productCode = "MC";
					_accNo = "MC";
				}
				else if (CarBrand == "Mazda")
				{
					_productCode = "AL";
					_accNo = "AL";
				}
			}

			// Runs on every appearance, even when the rows were already built, so _statement stays
			// current while _isLoadList stops the rows from being rebuilt.
			var responseStatement = await PrinoMex.Current.Connection.ListAutoLoanStatement(_accNo, _autoLoan.SubAccNo, _autoLoan.AutoRegistration);

			// On error a dialog is shown and _statement keeps its earlier value, which may be the
			// one passed to the constructor. That value is still used to build rows below.
			if (!responseStatement.IsError())
			{
				if (responseStatement != null)
				{
					_statement = responseStatement;
				}
			}
			else
			{
				await ErrorUtils.ShowErrorDialog(this, responseStatement);
			}
			

			// The rows are built once. The Add methods append to the stack layouts without
			// clearing them, so a second run would duplicate every row.
			if (!_isLoadList)
			{
				if (_statement != null)
				{
					// SetData must run first, because the Add methods read only the fields it
					// fills. If any step throws, the remaining sections are skipped, the exception
					// is dropped, and _isLoadList is still set, so the sections are not retried on
					// a later appearance.
					try
					{
						SetData();

						AddBillingStatementDetail();

						AddCustomerPaymentDetial();

						AddClosingBalance();
					}
					catch (Exception ex)
					{

					}
					_isLoadList = true;
				}
			}

			IsShowWaitingSign = false;
		}

		/// <summary>
		/// Posts LoadingData to the main thread because it changes layout children and bindable
		/// values. The async lambda means OnAppearing returns before loading finishes.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			Device.BeginInvokeOnMainThread(async () =>
			{
				await LoadingData();
			});
		}

		/// <summary>
		/// Shows the biller names in an action sheet. Every biller whose display name equals the
		/// choice gets a TransferPage pushed, so two billers with the same name would push two
		/// pages. Cancel, or a dismissed sheet, matches no biller and does nothing.
		/// </summary>
		private async void PayBillTgr_Tapped(object sender, EventArgs e)
        {
			if (!responseBillerList.IsError())
			{
				// An empty name list means no successful biller fetch has added names, so the tap
				// does nothing.
				if (list.Count > 0)
				{
					
					string action = await DisplayActionSheet(null, BrasaRex.Resources.LandingResources.contact_cancel, null, list.ToArray());

					foreach (var item in responseBillerList.Biller)
					{
						if (action == item.BillerNameDisplay)
						{
							try
							{
								// The biller's minimum amount pre-fills the amount shown on the
								// transfer page, which opens on the EnterAmount state.
								var amount = item.AmtMin;
								var data = new BillPaymentTransferPageCallback();
								var state = TransferPageState.EnterAmount;
								var transferPage = new TransferPage(
									 BrasaRex.Resources.TransferResources.transfer_pay_a_bill,
									 BrasaRex.Resources.StringResources.button_back,
									 FromAccount,
                                     item,
									 amount.ToDisplayAmount(),
									 data,
									 state,
									 state);
								await Navigation.PushAsync(transferPage);
							}
							catch (Exception ex)
							{

							}
						}
					}
				}
			} else
			{
				// Shows the error held in the last biller response.
				await ErrorUtils.ShowErrorDialog(this, responseBillerList);
			}
			
        }

		#region data set
		/// <summary>
		/// Values for the first section, built by AddBillingStatementDetail into listStackLayout. A
		/// null value means the row is left out.
		/// </summary>
		private DateTime? _issueDate;
		private DateTime? _dueDate;
		private decimal? _previousPayment;
		private decimal? _bFOuntstandingBalance;
		private int? _remaining;
		private decimal? _overdueAmount;
		private int? _overduePeriod;
		private decimal? _latePaymentFee;
		private decimal? _otherPanalties;
		private decimal? _pPI;
		private decimal? _collectionFee;
		private decimal? _repossesionFee;
		private decimal? _prePaymentFee;
		private decimal? _installmentAmount;
		private decimal? _totalAmountDue;
		private string _billingPeriod;

		/// <summary>
		/// Values for the second section, built by AddCustomerPaymentDetial into listStackLayout2.
		/// </summary>
		private DateTime? _lastPaymentDate;
		private DateTime? _dataDate;
		private DateTime? _dateOfPaymentDate;
		private decimal? _amountForPaymentDate;
		private decimal? _outstandingBalance;
		private decimal? _remainingInstallmentAmount;
		private decimal? _unsuccessfulDebitCharge;
		private decimal? _bankFee;
		private decimal? _chequeReturnFee;
		private decimal? _latePaymentFee2;
		private decimal? _collectionFee2;
		private decimal? _otherCollectionFee;
		private decimal? _repossesionFee2;
		private decimal? _pPI2;
		private decimal? _prePaymentFee2;
		private decimal? _paidInstallment;
		private decimal? _remainingInstallment;

		/// <summary>
		/// Values for the closing-balance section, built by AddClosingBalance into
		/// listStackLayout3.
		/// </summary>
		private decimal? _closingBalance;
		private DateTime? _asOfDate;
		private decimal? _remainingInstallmentAmount3;
		private decimal? _pPI3;
		private decimal? _unsuccessfulDebitCharge3;
		private decimal? _bankFee3;
		private decimal? _chequeReturnFee3;
		private decimal? _latePaymentFee3;
		private decimal? _collectionFee3;
		private decimal? _otherCollectionFee3;
		private decimal? _repossesionFee3;
		private decimal? _prePaymentFee3;
		private decimal? _discount;
		private decimal? _amountDueAfterDiscount;

		/// <summary>
		/// Pure copy from _statement into the section fields, with no null handling. Nulls pass
		/// through and later decide which rows are skipped. Some fields share a source, such as
		/// BalanceAmt1, which feeds both the outstanding and closing balances.
		/// </summary>
		private void SetData()
		{
			_issueDate = _statement.InvoiceDate;
			_dueDate = _statement.DueDate;
			_previousPayment = _statement.BillingAmt1;
			_bFOuntstandingBalance = _statement.BillingAmt2;
			_remaining = _statement.BillingBalancePeriod;
			_overdueAmount = _statement.BillingAmt4;
			_overduePeriod = _statement.OverduePeriod;
			_latePaymentFee = _statement.BillingAmt5;
			_otherPanalties = _statement.BillingAmt6;
			_pPI = _statement.BillingAmt7;
			_collectionFee = _statement.BillingAmt9;
			_repossesionFee = _statement.BillingAmt10;
			_prePaymentFee = _statement.BillingAmt21;
			_installmentAmount = _statement.InstallmentAmt;
			_totalAmountDue = _statement.TotalAmtDue;
			_billingPeriod = _statement.BillingPeriod;

			_dataDate = _statement.DataDate;
			_lastPaymentDate = _statement.LastPaymentDate;
			_dateOfPaymentDate = _statement.LastPaymentDate;
			_amountForPaymentDate = _statement.LastPaidAmount;
			_outstandingBalance = _statement.BalanceAmt1;
			_remainingInstallmentAmount = _statement.OSBalanceIncVat;
			_unsuccessfulDebitCharge = _statement.InsufficientFund;
			_bankFee = _statement.BankCharge;
			_chequeReturnFee = _statement.ChequeReturnFee;
			_latePaymentFee2 = _statement.PenaltyFee;
			_collectionFee2 = _statement.CollectionFee;
			_otherCollectionFee = _statement.FollowupFeeExpenseOs;
			_repossesionFee2 = _statement.FollowupFeeLtd;
			_pPI2 = _statement.PPIInstallment;
			_prePaymentFee2 = _statement.EarlySettlement;
			_paidInstallment = _statement.NoPeriodReceipt;
			_remainingInstallment = _statement.BalancePeriod;

			_closingBalance = _statement.BalanceAmt1;
			_asOfDate = _statement.DataDate;
			_remainingInstallmentAmount3 = _statement.OSBalanceIncVat2;
			_pPI3 = _statement.PPIInstallment2;
			_unsuccessfulDebitCharge3 = _statement.InsufficientFund2;
			_bankFee3 = _statement.BankCharge2;
			_chequeReturnFee3 = _statement.ChequeReturnFee2;
			_latePaymentFee3 = _statement.PenaltyFee2;
			_collectionFee3 = _statement.CollectionFee2;
			_otherCollectionFee3 = _statement.FollowupFeeExpenseOs2;
			_repossesionFee3 = _statement.FollowupFeeLtd2;
			_prePaymentFee3 = _statement.EarlySettlement2;
			_discount = _statement.RebateAmt;
			_amountDueAfterDiscount = _statement.NetEarlySettlement;

			// The check is case-insensitive and null-safe: "AY" or "ay" selects the ay remark. A
			// null loan or entity code falls through to the ka remark.
			if (_autoLoan?.EntityCode?.ToLower() == "ay")
			{
				Remark = BrasaRex.Resources.BELNERIOResources.belnerio_vehicle_detail_remark_ay;
			}
			else
			{
				Remark = BrasaRex.Resources.BELNERIOResources.belnerio_vehicle_detail_remark_ka;
			}

		}

		/// <summary>
		/// Rows appear in this fixed order, not the order SetData assigns the fields. For example,
		/// installment amount comes before overdue amount. Each row is added only when its value is
		/// non-null.
		/// </summary>
		private void AddBillingStatementDetail()
		{
			if (_issueDate != null)
			{
				var dateLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_issuing_date,
					SubTextText = _issueDate.Value.ToDateStringFormat(),
					IsHasSeparateLine = true
				};
				listStackLayout.Children.Add(dateLabel);
			}

			if (_dueDate != null)
			{
				var dateLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_due_date,
					SubTextText = _dueDate.Value.ToDateStringFormat(),
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(dateLabel);
			}

			if (_previousPayment != null)
			{
				var paymentLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_previous_payment,
					SubTextNumber = _previousPayment.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(paymentLabel);
			}

			if (_bFOuntstandingBalance != null)
			{
				var paymentLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_bf_outstanding_balance,
					SubTextNumber = _bFOuntstandingBalance.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(paymentLabel);
			}

			if (_remaining != null)
			{
				var remainingLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_remaining,
					SubTextText = _remaining.Value + " " + BrasaRex.Resources.BELNERIOResources.belnerio_period,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(remainingLabel);
			}

			if (_installmentAmount != null)
			{
				var installmentAmountOfLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = InstallmentAmountOfHeaderText(),
					SubTextNumber = _installmentAmount.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(installmentAmountOfLabel);
			}

			if (_overdueAmount != null)
			{
				var installmentAmountOfLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = OverdueBalanceHeaderText(),
					SubTextNumber = _overdueAmount.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(installmentAmountOfLabel);
			}

			if (_overduePeriod != null)
			{
				var overduePeriodLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_overdue_period,
					SubTextText = _overduePeriod.GetValueOrDefault(0) + " " + BrasaRex.Resources.BELNERIOResources.belnerio_period,
					IsHasCurrency = false,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(overduePeriodLabel);
			}

			if (_latePaymentFee != null)
			{
				var latePaymentFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_late_payment_fee,
					SubTextNumber = _latePaymentFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(latePaymentFeeLabel);
			}


			if (_otherPanalties != null)
			{
				var othersPanaltyLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_others_panalty,
					SubTextNumber = _otherPanalties.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(othersPanaltyLabel);
			}

			if (_pPI != null)
			{
				var ppiLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_ppi,
					SubTextNumber = _pPI.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(ppiLabel);
			}

			if (_collectionFee != null)
			{
				var collectionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = CollectionFeeHeaderText(),
					SubTextNumber = _collectionFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(collectionFeeLabel);
			}

			if (_repossesionFee != null)
			{
				var repossesionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = ReposessionFeeHeaderText(),
					SubTextNumber = _repossesionFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(repossesionFeeLabel);
			}

			if (_prePaymentFee != null)
			{
				var prepaymentFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_prepayment_fee,
					SubTextNumber = _prePaymentFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(prepaymentFeeLabel);
			}

			if (_totalAmountDue != null)
			{
				var totalamountDueLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = TotalAmountDueHeaderText(),
					SubTextNumber = _totalAmountDue.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout.Children.Add(totalamountDueLabel);
			}

			// The section is shown only when it holds more than one child. With zero or one child
			// it is hidden.
			if (listStackLayout.Children.Count > 1)
			{
				listStackLayout.IsVisible = true;
			}
			else
			{
				listStackLayout.IsVisible = false;
			}
		}



		/// <summary>
		/// Rows are added to listStackLayout2 under the same rule: only non-null values become
		/// rows.
		/// </summary>
		private void AddCustomerPaymentDetial()
        {
			// Only the date is checked. If LastPaidAmount is null while LastPaymentDate is set,
			// GetValueOrDefault shows the amount as 0.
			if (_dateOfPaymentDate != null)
			{
				var dateOfPaymentDateLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_date_of_payment + " " + _dateOfPaymentDate.Value.ToDateStringFormat(),
					SubTextNumber = _amountForPaymentDate.GetValueOrDefault(),
					IsHasSeparateLine = true,
					IsHasCurrency = true
				};
				listStackLayout2.Children.Add(dateOfPaymentDateLabel);
			}

			// The header adds the statement's DataDate to the label text, while the row itself
			// depends only on the balance being non-null.
			if (_outstandingBalance != null)
			{
				var dataDateLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_outstanding_balance + " " + _dataDate.ToDateStringFormat(),
					SubTextNumber = _outstandingBalance.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};
				listStackLayout2.Children.Add(dataDateLabel);
			}

			if (_remainingInstallmentAmount != null)
			{
				var remaingAmountLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_remaining_installment_amount,
					SubTextNumber = _remainingInstallmentAmount.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};
				listStackLayout2.Children.Add(remaingAmountLabel);
			}

			if (_unsuccessfulDebitCharge != null)
			{
				var unsuccessfulDebitLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_unsuccessful_debit_charge,
					SubTextNumber = _unsuccessfulDebitCharge.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(unsuccessfulDebitLabel);
			}

			if (_bankFee != null)
			{
				var bankFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_bank_fee,
					SubTextNumber = _bankFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(bankFeeLabel);
			}

			if (_chequeReturnFee != null)
			{
				var chequeReturnFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_cheque_return_fee,
					SubTextNumber = _chequeReturnFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(chequeReturnFeeLabel);
			}

			if (_latePaymentFee2 != null)
			{
				var latePaymentFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_late_payment_fee,
					SubTextNumber = _latePaymentFee2.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(latePaymentFeeLabel);
			}
			
			if (_collectionFee2 != null)
			{
				var collectionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = CollectionFeeHeaderText(),
					SubTextNumber = _collectionFee2.GetValueOrDefault()
,
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(collectionFeeLabel);
			}

			if (_otherCollectionFee != null)
			{
				var otherCollectionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = OtherCollectionFeeHeaderText(),
					SubTextNumber = _otherCollectionFee.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(otherCollectionFeeLabel);
			}

			if (_repossesionFee2 != null)
			{
				var repossesionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = ReposessionFeeHeaderText(),
					SubTextNumber = _repossesionFee2.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(repossesionFeeLabel);
			}

			if (_pPI2 != null)
			{
				var ppiLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_ppi,
					SubTextNumber = _pPI2.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(ppiLabel);
			}

			if (_prePaymentFee2 != null)
			{
				var prePaymentLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_prepayment_fee,
					SubTextNumber = _prePaymentFee2.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(prePaymentLabel);
			}

			if (_paidInstallment != null)
			{
				var paidinstallmentLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_paid_installments,
					SubTextText = ((int)_paidInstallment.GetValueOrDefault()) + " " + BrasaRex.Resources.BELNERIOResources.belnerio_period,
					IsHasCurrency = false,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(paidinstallmentLabel);
			}

			if (_remainingInstallment != null)
			{
				var remainingInstallmentLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_remaining_installments,
					SubTextText = ((int)_remainingInstallment.GetValueOrDefault(0)) + " " + BrasaRex.Resources.BELNERIOResources.belnerio_period,
					IsHasSeparateLine = true
				};

				listStackLayout2.Children.Add(remainingInstallmentLabel);
			}

			// Same visibility rule as the first section: more than one child is needed for the
			// section to show.
			if (listStackLayout2.Children.Count > 1)
			{
				listStackLayout2.IsVisible = true;
			}
			else
			{
				listStackLayout2.IsVisible = false;
			}
		}

		/// <summary>
		/// Builds the closing-balance rows into listStackLayout3. The first row's header appends
		/// the as-of date.
		/// </summary>
		private void AddClosingBalance()
		{
			if (_closingBalance != null)
			{
				// The header reads _asOfDate.Value, so a null DataDate with a non-null closing
				// balance throws here. The catch in LoadingData then stops this section.
				var closingBalanceLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_closing_balance + " " + BrasaRex.Resources.BELNERIOResources.belnerio_as_of + " " + _asOfDate.Value.ToDateStringFormat(),
					SubTextNumber = _closingBalance.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};
				listStackLayout3.Children.Add(closingBalanceLabel);
			}

			if (_remainingInstallmentAmount3 != null)
			{
				var remainingInstallmentAmountLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_remaining_installment_amount,
					SubTextNumber = _remainingInstallmentAmount3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(remainingInstallmentAmountLabel);
			}

			if (_pPI3 != null)
			{
				var ppiLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_ppi_premium,
					SubTextNumber = _pPI3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(ppiLabel);
			}

			if (_unsuccessfulDebitCharge3 != null)
			{
				var unsuccessFulDebitChargeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_unsuccessful_debit_charge,
					SubTextNumber = _unsuccessfulDebitCharge3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(unsuccessFulDebitChargeLabel);
			}

			if (_bankFee3 != null)
			{
				var bankFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_bank_fee,
					SubTextNumber = _bankFee3.GetValueOrDefault(3),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(bankFeeLabel);
			}

			if (_chequeReturnFee3 != null)
			{
				var chequeReturnFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_cheque_return_fee,
					SubTextNumber = _chequeReturnFee3.GetValueOrDefault(3),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(chequeReturnFeeLabel);
			}

			if (_latePaymentFee3 != null)
			{
				var latePaymentFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_late_payment_fee,
					SubTextNumber = _latePaymentFee3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(latePaymentFeeLabel);
			}

			if (_collectionFee3 != null)
			{
				var collectionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_collection_fee_2_closing,
					SubTextNumber = _collectionFee3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(collectionFeeLabel);
			}

			if (_otherCollectionFee3 != null)
			{
				var otherCollectionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = OtherCollectionFeeHeaderText(),
					SubTextNumber = _otherCollectionFee3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(otherCollectionFeeLabel);
			}

			if (_repossesionFee3 != null)
			{
				var repossesionFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = ReposessionFeeHeaderText(),
					SubTextNumber = _repossesionFee3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(repossesionFeeLabel);
			}

			if (_prePaymentFee3 != null)
			{
				var prePaymentFeeLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_prepayment_fee,
					SubTextNumber = _prePaymentFee3.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(prePaymentFeeLabel);
			}

			if (_discount != null)
			{
				var discountLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_discount,
					SubTextNumber = _discount.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(discountLabel);
			}

			if (_amountDueAfterDiscount != null)
			{
				var amountDueAfterDiscountLabel = new DoubleLabel()
				{
					Margin = new Thickness(20, 15, 0, 0),
					HeaderText = BrasaRex.Resources.BELNERIOResources.belnerio_amount_due_after_discount,
					SubTextNumber = _amountDueAfterDiscount.GetValueOrDefault(),
					IsHasCurrency = true,
					IsHasSeparateLine = true
				};

				listStackLayout3.Children.Add(amountDueAfterDiscountLabel);
			}

			// Same visibility rule as the other sections.
			if (listStackLayout3.Children.Count > 1)
			{
				listStackLayout3.IsVisible = true;
			}
			else
			{
				listStackLayout3.IsVisible = false;
			}
		}

		/// <summary>
		/// HP and MC headers append the billing period text. For example, with _productCode "HP"
		/// and _billingPeriod set, the result is the HP text, a space, then that period. Any other
		/// code, including null, gets the AL text with no period.
		/// </summary>
		private string InstallmentAmountOfHeaderText()
		{
			if(_productCode == "HP")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_installment_amount_of_2_hp + " " + _billingPeriod;
			}
			else if(_productCode == "MC")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_installment_amount_of_2_mc + " " + _billingPeriod;
			}
			else 
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_installment_amount_of_2_al;
			}
		}

		/// <summary>
		/// The helpers below share one pattern: "HP" and "MC" get their own text, and every other
		/// code falls back to the AL variant.
		/// </summary>
		private string OverdueBalanceHeaderText()
		{
			if (_productCode == "HP")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_overdue_balance_2_hp;
			}
			else if (_productCode == "MC")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_overdue_balance_2_mc;
			}
			else
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_overdue_balance_2_al;
			}
		}

		private string CollectionFeeHeaderText()
		{
			if (_productCode == "HP")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_collection_fee_2_hp;
			}
			else if (_productCode == "MC")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_collection_fee_2_mc;
			}
			else
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_collection_fee_2_al;
			}
		}

		private string ReposessionFeeHeaderText()
		{
			if (_productCode == "HP")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_repossession_fee_2_hp;
			}
			else if (_productCode == "MC")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_repossession_fee_2_mc;
			}
			else
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_repossession_fee_2_al;
			}
		}

		private string TotalAmountDueHeaderText()
		{
			if (_productCode == "HP")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_total_amount_due_2_hp;
			}
			else if (_productCode == "MC")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_total_amount_due_2_mc;
			}
			else
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_total_amount_due_2_al;
			}
		}

		private string OtherCollectionFeeHeaderText()
		{
			if (_productCode == "HP")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_other_collection_fee_2_hp;
			}
			else if (_productCode == "MC")
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_other_collection_fee_2_mc;
			}
			else
			{
				return BrasaRex.Resources.BELNERIOResources.belnerio_other_collection_fee_2_al;
			}
		}

		#endregion
	}
}
