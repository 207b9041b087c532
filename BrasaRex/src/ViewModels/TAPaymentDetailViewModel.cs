/*
 * Runs the credit card payment for a TA purchase in two steps tracked by Flow: a detail form that
 * collects the cardholder name, email, CVV and expiry, then a review step. Next on the form checks
 * the email and moves to review. Next on review sends the card request and, when the server
 * returns HTML, opens it in a modal web view whose outcome arrives in WebViewCallBack. That
 * callback polls transaction history by reference number until a record appears, then shows either
 * the result page or the unsuccessful page. Back on review returns to the form instead of leaving.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TA;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    public class TAPaymentDetailViewModel : ViewModelBase
    {
		#region Constant

		/// <summary>
		/// Matched case-insensitively against OwnerEmail in NextExecute, with a 250 ms match
		/// timeout.
		/// </summary>
		const string emailRegex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

		#endregion

		#region Members

		AccountEntity _InfoEntity;
        TransactionEntity _transactionEntity;
        BillerEntity _biller;
        string _accept;
        MutualFundCreditFlow _flow;
        string _reviewPageHeader;
        string _displayCardNumber;
        string _cardNumber;
        string _cvv;
        string _month;
        string _year;
        string _expireDate;
        string _displayAmount;
        decimal _amount;
        HtmlWebViewSource _htmlString;
		string _ownerFirstName;
		string _ownerLastName;
		string _ownerEmail;

        ColorLineEntry _ownerFirstNameRequireLineColor;
        ColorLineEntry _ownerLastNameRequireLineColor;
        ColorLineEntry _ownerEmailRequireLineColor;

		public MutualFundCreditFlow Flow
		{
			set
			{
				_flow = value;
				RaisePropertyChanged(() => Flow);
			}
			get => _flow;
		}

		public string ReviewPageHeader
		{
			set
			{
				_reviewPageHeader = value;
				RaisePropertyChanged(() => ReviewPageHeader);
			}
			get => _reviewPageHeader;
		}

		public string DisplayCardNumber
		{
			set
			{
				_displayCardNumber = value;
				RaisePropertyChanged(() => DisplayCardNumber);
			}
			get => _displayCardNumber;
		}

		public string CardNumber
		{
			set
			{
				_cardNumber = value;
				RaisePropertyChanged(() => CardNumber);
			}
			get => _cardNumber;
		}

		public string Cvv
		{
			set
			{
				_cvv = value;
				RaisePropertyChanged(() => Cvv);
				// Each input setter re-queries NextCommand and raises its change so the bound Next
				// button re-checks CanNextExecute; the month, year, expiry, owner name and email
				// setters do the same.
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _cvv;
		}

		public string Month
		{
			set
			{
				_month = value;
				RaisePropertyChanged(() => Month);
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _month;
		}

		public string Year
		{
			set
			{
				_year = value;
				RaisePropertyChanged(() => Year);
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _year;
		}

		public string ExpireDate
		{
			set
			{
				_expireDate = value;
				RaisePropertyChanged(() => ExpireDate);
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _expireDate;
		}

		public string DisplayAmount
		{
			set
			{
				_displayAmount = value;
				RaisePropertyChanged(() => DisplayAmount);
			}
			get => _displayAmount;
		}

		public decimal Amount
		{
			set
			{
				_amount = value;
				RaisePropertyChanged(() => Amount);
			}
			get => _amount;
		}

		public HtmlWebViewSource HtmlString
		{
			set
			{
				_htmlString = value;
				RaisePropertyChanged(() => HtmlString);
			}
			get => _htmlString;
		}

		public string OwnerFirstName
		{
			set
			{
				_ownerFirstName = value;
				RaisePropertyChanged(() => OwnerFirstName);
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _ownerFirstName;
		}

		public string OwnerLastName
		{
			set
			{
				_ownerLastName = value;
				RaisePropertyChanged(() => OwnerLastName);
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _ownerLastName;
		}

		public string OwnerEmail
		{
			set
			{
				_ownerEmail = value;
				RaisePropertyChanged(() => OwnerEmail);
				NextCommand.CanExecute(null);
				RaisePropertyChanged(() => NextCommand);
			}
			get => _ownerEmail;
		}

		public ColorLineEntry OwnerFirstNameRequireLineColor
		{
			set
			{
				_ownerFirstNameRequireLineColor = value;
				RaisePropertyChanged(() => OwnerFirstNameRequireLineColor);
			}
			get => _ownerFirstNameRequireLineColor;
		}

		public ColorLineEntry OwnerLastNameRequireLineColor
		{
			set
			{
				_ownerLastNameRequireLineColor = value;
				RaisePropertyChanged(() => OwnerLastNameRequireLineColor);
			}
			get => _ownerLastNameRequireLineColor;
		}

		public ColorLineEntry OwnerEmailRequireLineColor
		{
			set
			{
				_ownerEmailRequireLineColor = value;
				RaisePropertyChanged(() => OwnerEmailRequireLineColor);
			}
			get => _ownerEmailRequireLineColor;
		}

        #endregion

        /// <summary>
        /// Number of extra history lookups after the first; with a 5 second pause before each one,
        /// a missing record is awaited for about 50 seconds plus request time.
        /// </summary>
        int RETRY_MAX = 10;

        /// <summary>
        /// The paying account's number fills CardNumber and the transaction amount fills Amount, so
        /// the transaction must carry an amount because Value is read. DisplayAmount uses two
        /// decimals with grouping, so 1234.5 shows as 1,234.50 in an en-US culture.
        /// </summary>
        public TAPaymentDetailViewModel(AccountEntity fundInfoEntity, TransactionEntity transactionFundEntity, BillerEntity biller, string accept) : base(MutualFundResources.PaymentDetail)
        {
            this._InfoEntity = fundInfoEntity;
            this._transactionEntity = transactionFundEntity;
            this._accept = accept;
            this._biller = biller;

            this.CardNumber = this._InfoEntity.AccNo;
            this.Amount = this._transactionEntity.Amount.Value;
            this.DisplayCardNumber = AccountUtils.GetDisplayAccountNo(CardNumber);
            this.DisplayAmount = string.Format("{0:N2}", Amount);
            this.ReviewPageHeader = MutualFundResources.ReviewOrder;
        }

        #region Commands

        public async override Task BackToPreviousExecute()
        {
            try
            {
                // From the review step this only switches back to the detail form; the page is
                // left only from the detail step.
                if (Flow != MutualFundCreditFlow.PaymentDetail)
                {
                    Flow = MutualFundCreditFlow.PaymentDetail;
                }
                else
                {
                    await base.BackToPreviousExecute();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public async override void NextExecute()
        {
            try
			{
				// Any Flow other than ReviewOrder is treated as the detail form.
				if (Flow != MutualFundCreditFlow.ReviewOrder){

					// An email that does not match turns the email line red, shows an alert and
					// keeps the user on the form.
					if (Regex.IsMatch(OwnerEmail, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)) == false) {                        
						OwnerEmailRequireLineColor = ColorLineEntry.Red;
						await Application.Current.MainPage.DisplayAlert("", UserProfileResources.EditProfile_email_error_format, StringResources.button_ok);
						return;
					}
					
					// Joined as month-year, so "07" and "2027" give "07-2027"; the request later
					// sends the same form.
					ExpireDate = Month + "-" + Year;
					Flow = MutualFundCreditFlow.ReviewOrder;
				}
				else
				{
					// Ignores repeated taps while a payment request is in flight.
					if (IsBusy)
						return;
					
					IsBusy = true;

    				// A transaction that already carries an error skips payment, and that error is
    				// shown on the unsuccessful page instead.
    				if (_transactionEntity.IsError() == false)
    				{
    					// The customer name is the trimmed first and last names joined by one
    					// space; the card data comes straight from the form fields.
    					var creditcardparam = new ParamCBSRequest()
						{
							FundAccNo = "",
							Email = this.OwnerEmail, 
							FromAccNo = _InfoEntity.AccNo,
							Reference = this._transactionEntity.RefNo,
							CustName = OwnerFirstName.Trim() + " " + OwnerLastName.Trim(), 
							CardNo = CardNumber,
							ExpireDate = Month + "-" + Year,
							CVV = Cvv,
							Amount = Amount
						};

    					var requestPaymentResult = await connection.TARequestPayment(creditcardparam);
    					// Payment goes ahead only when the response is not an error and Result is
    					// true; an HTML body in ResultValue is shown in a modal web view whose
    					// outcome reaches WebViewCallBack.
    					if (requestPaymentResult.IsError() == false && requestPaymentResult.Result)
    					{
    						if (!string.IsNullOrEmpty(requestPaymentResult.ResultValue))
    						{
    							var viewmodel = new TACreditCardWebViewModel(requestPaymentResult.ResultValue, WebViewCallBack);
    							await Application.Current.MainPage.Navigation.PushModalAsync(new TACreditCardWebViewPage { BindingContext = viewmodel });
    						}
    						else
    						{
    							// A successful response that carries no HTML is reported as an
    							// invalid response code.
    							var unsuccessEntity = new TransactionEntity();
                                unsuccessEntity.ErrorMessage = StringResources.error_message_invalid_response_code; 
    							unsuccessEntity.TransactionType = TransactionType.ApplyTravelInsurance;
    							await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(unsuccessEntity), fromIndex: 1);
    						}
    					}
    					else
    					{
    						var unsuccessEntity = new TransactionEntity();
                            unsuccessEntity.ErrorMessage = requestPaymentResult.ErrorMessage;
    						unsuccessEntity.TransactionType = TransactionType.ApplyTravelInsurance;
    						await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(unsuccessEntity), fromIndex: 1);
    					}
    				}
    				else if(_transactionEntity != null)
    				{
    					//-- Error from popup enquiry
    					TransactionEntity transferTransEntity = new TransactionEntity();
    					transferTransEntity.ErrorCode = _transactionEntity.ErrorCode;
    					transferTransEntity.ErrorMessage = _transactionEntity.ErrorMessage;
    					transferTransEntity.TransactionType = _transactionEntity.TransactionType;

    					await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(transferTransEntity), fromIndex: 1);
    				}
					
					// Reached after every review-step path that does not throw, so the flag is
					// cleared before the web view outcome arrives; WebViewCallBack sets it again
					// while it polls.
					IsBusy = false;
				}

            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
		}

		/// <summary>
		/// All three owner fields must be non-empty, and CVV, year and month must be exactly 3, 4
		/// and 2 characters long; month "7" blocks Next while "07" allows it. The characters are
		/// not checked to be digits.
		/// </summary>
		public override bool CanNextExecute()
		{
            return (!string.IsNullOrEmpty(OwnerFirstName) && 
                !string.IsNullOrEmpty(OwnerLastName) && 
                !string.IsNullOrEmpty(OwnerEmail) && 
                !string.IsNullOrEmpty(Cvv) && 
                Cvv.Length == 3 && !string.IsNullOrEmpty(Year) && 
                Year.Length == 4 && !string.IsNullOrEmpty(Month) && 
                Month.Length == 2);
		}


        #endregion


        #region CALLBACK

        /// <summary>
        /// Acts only on a successful web flow; a failed or cancelled one does nothing here.
        /// </summary>
        private async void WebViewCallBack(bool isSuccess)
        {
            if (isSuccess)
            {
                IsBusy = true;

                TransactionEntity result = null;
                int retryCount = 0;

                // Looks the transaction up by its reference number; a null result means no record
                // is available yet.
                result = await PrinoMex.Current.Connection.GetTransactionHistoryByRefNo(_transactionEntity.RefNo, 126); 

                if (result == null)
                {
                    while (retryCount < RETRY_MAX)
                    {
                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.GetTransactionHistoryByRefNo(_transactionEntity.RefNo, 126);
                        
                        if (result == null)
                        {
                            retryCount++;

                        }
                        else
                        {
                            // Pushing the counter beyond RETRY_MAX ends the loop as soon as a
                            // record is found.
                            retryCount = RETRY_MAX + 10;
                        }
                    }
                }
               

                if ((result == null) || result.IsError())
                {
                    // If every retry returned null, an empty entity typed as travel insurance goes
                    // to the unsuccessful page; an error result is shown as received.
                    if (result == null) { 
                        result = new TransactionEntity();  
                        result.TransactionType = TransactionType.ApplyTravelInsurance;
                    }
                    await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(result), fromIndex: 1);
                }
                else
                {
					// If building the logo or header fails, these empty image sources are kept so
					// the result page still opens.
					ImageSource logo = ""; 
					ImageSource backgoundHeader = "";

					try
                    {
						logo = AccountUtils.GetCircleAccountImage(this._InfoEntity);
						backgoundHeader = ImageSource.FromResource("BrasaRex.Images.TA.default_TA_Bill.png");

                        // Source account names that are missing in either language are filled with
                        // the account's display nickname.
                        if(result.FrAccNameEN.IsNullOrEmpty())
                        {
                            result.FrAccNameEN = AccountUtils.GetDisplayAccountNickName(_InfoEntity); 
                        }

                        if (result.FrAccNameTH.IsNullOrEmpty())
                        {
                            result.FrAccNameTH = AccountUtils.GetDisplayAccountNickName(_InfoEntity) ;
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // The result page receives the transaction, the biller, the account logo and
                    // the header image.
                    await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TAResult(result, this._biller, false, logo, backgoundHeader), fromIndex: 1);
                }

                IsBusy = false;
            }
        }

        #endregion
    }
}
