/*
 * Collects a debit card's number, CVV and expiry for activation or PIN reset, formats and checks
 * them as the user types, and then sends them through an OTP step. The page is its own binding
 * context, so the properties txtCardNo, txtCardCvv and expireDate carry the entry text. Each text
 * or focus handler ends by calling ChangeColorButton, which decides whether btnNext is enabled. On
 * confirm, the card data and the first listed account number go into a VerifyDSavingCardEntity, an
 * OTP reference is requested, and a nested MyOTPCallback is handed to the OTP page. That callback
 * verifies the OTP and, depending on the result or error code, routes to the set-PIN page, an
 * error dialog or error page, or the OTP unlock flow.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using Xamarin.Forms;
using BrasaRex.Views.OpenAccOnline;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.OpenAccOnline;
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.Views.OpenAccOnline.ActivateDebitCard
{
    public partial class ActivateDebitCardPage : BrasaRex.Views.Custom.DisableDarkModePage
    {
        string txtAccountNo;
        private const int maxLengthCitizenNo = 13;
        /// <summary>
        /// Digit count of a card number. EntryCardNo_TextChanged rejects input with more digits
        /// than this, and EntryCardNo_UnFocused applies the full dash mask only at exactly this
        /// count.
        /// </summary>
        private const int maxLengthCardNo = 16;
        /// <summary>
        /// CVV length that ChangeColorButton requires before it enables btnNext.
        /// </summary>
        private const int maxLengthCardCvv = 3;
        /// <summary>
        /// Digits in an expiry. ChangeColorButton adds one for the slash, so it expects the
        /// five-character MM/YY text.
        /// </summary>
        private const int maxLengthExpire = 4;
        /// <summary>
        /// Set once from the constructor argument. It picks the title, the activity type of the OTP
        /// request and verification, and the error page's retry target.
        /// </summary>
        bool _isResetPin = false;
        string placeholder = string.Empty;
		/// <summary>
		/// Raw text of the expiry entry as last reported by its TextChanged event. This value goes
		/// to VerifyDSavingCardEntity and the set-PIN page as the expiry, while mm and yy are cut
		/// from the bound expireDate.
		/// </summary>
		string expireDateDigit = string.Empty;

        string _Title;
        /// <summary>
        /// Bound title text. The setter raises OnPropertyChanged so that bindings on this page, its
        /// own BindingContext, pick up the new value.
        /// </summary>
        public string lblTitle
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                this.OnPropertyChanged("lblTitle");
            }
        }
        string _txtCardNo;

        /// <summary>
        /// Card number as shown, dashes included. The card handlers rewrite it, and
        /// ConfirmButton_Clicked strips the dashes before sending.
        /// </summary>
        public string txtCardNo
        {
            get
            {
                return _txtCardNo;
            }
            set
            {
                _txtCardNo = value;
                this.OnPropertyChanged("txtCardNo");
            }
        }

        string _txtCardCvv;

        public string txtCardCvv
        {
            get
            {
                return _txtCardCvv;
            }
            set
            {
                _txtCardCvv = value;
                this.OnPropertyChanged("txtCardCvv");
            }
        }

        string _expireDate;
        /// <summary>
        /// Expiry as bound text in MM/YY form. ChangeColorButton and ConfirmButton_Clicked read the
        /// month from positions 0-1 and the year from positions 3-4.
        /// </summary>
        public string expireDate
        {
            get
            {
                return _expireDate;
            }
            set
            {
                _expireDate = value;
                this.OnPropertyChanged("expireDate");
            }
        }

        string _cardNumber;

        /// <summary>
        /// In reset-PIN mode, cardNumber pre-fills the card entry; otherwise that argument is
        /// ignored.
        /// </summary>
        public ActivateDebitCardPage(bool isResetPin = false, string cardNumber = null)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.InitializeComponent();
            this.BindingContext = this;
            // UnFocused is an event of the custom entry controls. These subscriptions need the
            // controls that InitializeComponent creates, so they must stay after it.
            this.EntryCvv.UnFocused += EntryCvv_UnFocused;
            this.EntryExpireDate.UnFocused += EntryExpiredDate_UnFocused;
            _isResetPin = isResetPin;

            if (isResetPin)
            {
                this.lblTitle = JHWResources.card_active_reset_pin;
                this.imageCard.Margin = new Thickness(0, 49, 0, 0);
                this.txtCardNo = cardNumber;
            }
            else
            {
                this.lblTitle = JHWResources.card_active_header;
            }
        }

		/// <summary>
		/// Keeps the raw expiry text in expireDateDigit, separately from the expireDate binding.
		/// </summary>
		private void EntryExpireDate_TextChanged(object sender, TextChangedEventArgs e)
        {
			expireDateDigit = e.NewTextValue;
		}

		/// <summary>
		/// Returns true when the text is not a future expiry: a shape other than MM/YY, a month
		/// failing the pattern, a past year, or the current year with a month not later than the
		/// current one. Returns false for a later date or when an exception is thrown. For example,
		/// with the clock in month 05 of this year, "06/" plus this year's two digits gives false,
		/// while "05/" plus them gives true.
		/// </summary>
		public bool IsExpireDate(string expireDate)
		{
			try
			{
				if (Regex.Match(expireDate, @"^\d{2}/\d{2}$").Success)
				{
					// The two-digit year is widened to 20YY so it can be compared, as a string,
					// with the four-digit current year.
					string[] strCheckDate = Regex.Split(expireDate, "/");
					expireDate = "20" + strCheckDate[1];
					string newExpireDate = strCheckDate[0] + "/" + expireDate;

					// The current month and year come from the device clock in the same digit
					// layout, so each comparison is between strings of equal length.
					string[] now = Regex.Split(DateTime.Now.ToString("MM/yyyy"), "/");

					// The branches below test only for a result of exactly 1 (later) or 0 (equal);
					// every other result falls through to true.
					var checkYear = string.Compare(expireDate, now[1]);
					var checkMonth = string.Compare(strCheckDate[0], now[0]);

					if (Regex.Match(newExpireDate, @"^\d{2}/\d{4}$").Success && Regex.Match(strCheckDate[0], @"^[0][1-9]|[1][0-2]$").Success)
					{
						if (checkYear == 1)
						{
							return false;
						}
						else if (checkYear == 0)
						{
							if (checkMonth == 1)
							{
								return false;
							}
						}
					}
				}

				// Reached for a bad shape or a past or current date, so true is the "reject"
				// answer to callers.
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Runs ChangeColorButton first and then may override it. When IsExpireDate rejects the
		/// bound expiry, the entry line takes its error colour and btnNext is disabled.
		/// </summary>
		private void EntryExpiredDate_UnFocused(object sender, FocusEventArgs e)
        {
			try
			{
				ChangeColorButton();

				if (IsExpireDate(expireDate))
				{
					EntryExpireDate.line.BackgroundColor = EntryExpireDate.ErrorLineColor;
					btnNext.IsEnabled = false;
				}

				DependencyService.Get<IKeyboardService>().HideKeyboard();
			}
			catch (Exception ex)
			{
			}
		}

        /// <summary>
        /// Strips the dashes so the user edits bare digits. The TextChanged handler is detached
        /// while txtCardNo is rewritten, so a text change raised by that write does not run the
        /// dash formatter. It is attached again afterwards.
        /// </summary>
        private void EntryCardNo_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = (Entry)sender;
                entry.TextChanged -= EntryCardNo_TextChanged;

                if (!string.IsNullOrEmpty(txtCardNo))
                {
                    var txtCardNoCurrent = string.Join("", txtCardNo.ToCharArray().Where(char.IsDigit));
                    txtCardNo = txtCardNoCurrent;
                }

                entry.TextChanged += EntryCardNo_TextChanged;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Re-inserts a dash after every fourth digit as the user types and refuses more than 16
        /// digits. The mask is built from the digit count: 6 digits give "0000-00", and 8 give
        /// "0000-0000" with no trailing dash, because a dash is added only while i is below the
        /// count.
        /// </summary>
        void EntryCardNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var newvalue = e.NewTextValue;
                var oldvalue = e.OldTextValue;
                var newLength = newvalue?.Length ?? 0;
                var oldLength = oldvalue?.Length ?? 0;

                string format = string.Empty;
                var strNumber = string.Join("", e.NewTextValue.ToCharArray().Where(char.IsDigit));
                var lengthStrNumber = strNumber?.Length ?? 0;

				for (int i = 1; i <= lengthStrNumber; i++)
                {
                    format += "0";

                    if (i % 4 == 0 && i < lengthStrNumber)
                    {
                        format += "-";
                    }
                }

                // Check maxlength
                if (lengthStrNumber <= maxLengthCardNo)
                {
                    // Handles a backspace over a group boundary. Deleting the 5 from "1234-5"
                    // leaves "1234-", which has 4 digits and one extra character, equal to
                    // digits/4. The dangling dash is then trimmed, leaving "1234".
                    if (newLength < oldLength && lengthStrNumber != 0 && lengthStrNumber > 0 && lengthStrNumber % 4 == 0 && (newLength - lengthStrNumber) == lengthStrNumber / 4)
                    {
                        txtCardNo = newvalue.Remove(newvalue.Length - 1);
                    }
                    else if(!(ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(strNumber)))
                    {
                        // The custom numeric format puts one digit into each 0 placeholder, so
                        // "12345678" becomes "1234-5678". Because the mask has one 0 per digit,
                        // leading zeros are kept.
                        txtCardNo = string.Format("{0:" + format + "}", decimal.Parse(strNumber));
                    }
                    else
                    {
                        // Text with no digits at all, such as empty text or only dashes, is left
                        // as typed.
                        txtCardNo = newvalue;
                    }
                }
                else
                {
                    // Input with more than 16 digits restores the previous text, which acts as the
                    // length limit.
                    txtCardNo = e.OldTextValue;
                }

                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// When the user leaves the entry, a complete 16-digit number gets the full mask, e.g.
        /// 1234567812345678 becomes 1234-5678-1234-5678. Shorter input keeps whatever the typing
        /// handler produced. The handler is detached around the write for the same reason as in the
        /// focus handler.
        /// </summary>
        private void EntryCardNo_UnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = (Entry)sender;
                entry.TextChanged -= EntryCardNo_TextChanged;

                var currentEntry = string.Join("", (txtCardNo ?? string.Empty).ToCharArray().Where(char.IsDigit));

                if (!string.IsNullOrEmpty(currentEntry))
                {
                    if (currentEntry.Length == maxLengthCardNo)
                    {
                        txtCardNo = string.Format("{0:0000-0000-0000-0000}", long.Parse(currentEntry));
                    }
                }

                entry.TextChanged += EntryCardNo_TextChanged;
                ChangeColorButton();

                DependencyService.Get<IKeyboardService>().HideKeyboard();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The CVV text is copied straight into the property, then the button state is recomputed.
        /// </summary>
        void EntryCvv_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCardCvv = e.NewTextValue;
            ChangeColorButton();
        }

        private void EntryCvv_UnFocused(object sender, FocusEventArgs e)
        {
            ChangeColorButton();
            DependencyService.Get<IKeyboardService>().HideKeyboard();
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Recomputes btnNext.IsEnabled from the bound fields. The button is disabled while the
        /// card text (dashes counted) is under 16 characters, the CVV is under 3, or the expiry is
        /// missing or under 5 characters. At exactly 5 characters, the first two are read as the
        /// month, and the button is enabled only if they hold digits with a value of at most 12. An
        /// expiry longer than 5 characters leaves the button state unchanged.
        /// </summary>
        private void ChangeColorButton()
        {
            try
            {
                if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(this.txtCardNo) ||
                ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(this.txtCardCvv) ||
                this.txtCardNo?.Length < maxLengthCardNo ||
                this.txtCardCvv?.Length < maxLengthCardCvv ||
                this.expireDate == null ||
                this.expireDate?.Length < maxLengthExpire + 1)
                {
                    btnNext.IsEnabled = false;
                }
                else if (this.expireDate?.Length == maxLengthExpire + 1)
                {
                    var monthStr = this.expireDate.Substring(0, 2);
                    var yearStr = this.expireDate.Substring(3, 2);
                    // Non-digits are dropped first, so a month text of "1/" is read as 1 instead
                    // of failing int.Parse.
                    var strMonth = string.Join("", monthStr.ToCharArray().Where(char.IsDigit));

                    if (!(ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(strMonth)) && int.Parse(strMonth) <= 12)
                    {
                        btnNext.IsEnabled = true;
                    }
                    else
                    {
                        btnNext.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads mm and yy by position, so expireDate must already be in MM/YY form;
        /// ChangeColorButton enables the button only at five characters. The waiting sign stays up
        /// through the account lookup and the OTP request, and is removed after either the
        /// navigation or the error dialog.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            string mm = expireDate.Substring(0, 2), yy = expireDate.Substring(3, 2);
            PrinoMex.Current.IsHistory = false;

            FullWaitingSign.ShowWaitingSign(this);
            var connection = PrinoMex.Current.Connection;
            var custName = PrinoMex.Current.CustomerFullName;
            var cardNumber = txtCardNo.Replace("-", string.Empty);

            // The entity receives the dash-free card number, the CVV, the raw expiry text, the
            // customer's full name, and the split year and month.
            VerifyDSavingCardEntity verifyEntity = new VerifyDSavingCardEntity(cardNumber, txtCardCvv, expireDateDigit, custName ,yy, mm);

			// req Casano
			var dataByIDList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1);
			// When the account lookup returns accounts, the first account's AccNo becomes the
			// entity's Casa. Otherwise Casa keeps whatever the constructor set.
			if (dataByIDList != null && !dataByIDList.IsError() && dataByIDList.Account != null && dataByIDList.Account.Any())
			{
				verifyEntity.Casa = dataByIDList.Account.FirstOrDefault().AccNo;
			}

			// The OTP request uses the activity type for the current mode, and the callback
			// verifies with the same type.
			var otpRef = await connection.GetOTPRefDSaving(string.Empty, _isResetPin ? ActivityType.JHW_ActivateDebitCard_ResetPin_OTP : ActivityType.JHW_ActivateDebitCard_OTP);
            if (otpRef != null && !otpRef.IsError())
            {
                // The callback carries the entity and the card values into the OTP page, so
                // verification can run after the user enters the code.
                var newCallBack = new MyOTPCallback(verifyEntity, cardNumber, txtCardCvv, expireDateDigit, mm, yy, _isResetPin);
                var otpPage = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPPage_header_page, otpRef.ResultValue, newCallBack);
                await NavigationUtils.PushPageWithTabBar(this, otpPage);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, otpRef);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Work runs on the main thread. The waiting sign is shown on the application's main page
        /// rather than this page, because this page is removed from the navigation stack between
        /// showing and removing the sign.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var main = Application.Current.MainPage;
                    FullWaitingSign.ShowWaitingSign(main);
                    Navigation.RemovePage(this);
                    FullWaitingSign.RemoveWaitingSign(main);
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Receives events from ConfirmOTPNewPage: back navigation, and OTP confirmation, which
        /// verifies the card with the OTP and picks the next screen from the result.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private string cardNumber;
            private string cvv;
            private string expiryDate;
            private string custName;
            private string mm;
            private string yy;
            bool _isResetPin = false;

            /// <summary>
            /// Read from PrinoMex.Current when the callback is created, then reused for both
            /// verification and the CASA check.
            /// </summary>
            private SyrorelConnection connection = PrinoMex.Current.Connection;
            VerifyDSavingCardEntity verifyEntity;

            public MyOTPCallback(VerifyDSavingCardEntity verifyEntity, string cardNumber, string cvv, string expiryDate, string mm, string yy, bool isResetPin)
            {
                this.verifyEntity = verifyEntity;
                this.cardNumber = cardNumber;
                this.cvv = cvv;
                this.expiryDate = expiryDate;
                this.mm = mm;
                this.yy = yy;
                _isResetPin = isResetPin;
            }

            /// <summary>
            /// Back pops the OTP page without awaiting the pop.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Verifies the card with the OTP reference and password. On success the current page
            /// is replaced by the set-PIN page. M0043, M0044 and M0292 clear the OTP and show a
            /// dialog, so the user can retry on the same page. M0293 and K0293 start the unlock
            /// flow. Any other error, or a null result, replaces the OTP page with an error page
            /// that offers a retry. Navigation is queued on the main thread, so the finally block
            /// can remove the waiting sign before it happens.
            /// </summary>
            public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    var result = await  connection.VerifyDSavingCardConfirmOTP(verifyEntity, otpReferenceNo, otpPasword, string.Empty, _isResetPin ? ActivityType.JHW_ActivateDebitCard_ResetPin_OTP : ActivityType.JHW_ActivateDebitCard_OTP);
                    if (result != null && !result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {                                      
                            var currentPage = NavigationUtils.GetCurrentPage();
                            // The set-PIN page receives the card number as digits only, together
                            // with the CVV and the raw expiry text.
                            string cardNumberStr = string.Join("", cardNumber.ToCharArray().Where(char.IsDigit));

                            await NavigationUtils.PushAndRemoveNavigationStack(currentPage ,new ActivateDebitCardSetPinPage(cardNumberStr, cvv, expiryDate, _isResetPin), 1);
                            
                        });
                    }
                    else if (result != null)
                    {
                        if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            page.ClearOTP();

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            });
                        }
                        else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            // Lock otp
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await UnlockOTPMethod(page);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var errorData = new JHWErrorPageViewModel(result.ErrorMessage, null, JHWResources.transaction_failed, JHWResources.card_apply_retry, JHWResources.card_apply_alert_failed_image, _isResetPin ? NextPage.ActivateDebitCardResetPin : NextPage.ActivateDebitCard, null, 1);
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ApplyDebitCardErrorPage(errorData), 1);
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A null result carries no message of its own, so a generic
                            // unexpected-error text with a fixed suffix is shown.
                            var errorData = new JHWErrorPageViewModel(StringResources.error_message_unexpected + " (X12)", null, JHWResources.transaction_failed, JHWResources.card_apply_retry, JHWResources.card_apply_alert_failed_image, _isResetPin ? NextPage.ActivateDebitCardResetPin : NextPage.ActivateDebitCard, null, 1);
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new ApplyDebitCardErrorPage(errorData), 1);
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions during verification show a dialog on the OTP page instead of
                    // navigating. The method still returns true afterwards.
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }

                return true;
            }

            #region Unlock OTP
            /// <summary>
            /// After the user confirms, the CheckExistCasa result chooses the unlock screen. Result
            /// true leads to the unlock submenu; ResultID "-1" leads to the ZENVARO flow; anything
            /// else leads to the BELNERIO flow. If the user cancels, they are logged out and
            /// returned to login.
            /// </summary>
            private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
            {
                // isSuccess and StateFlow are captured by the lambdas below. StateFlow 1, the
                // submenu, is also the default.
                bool isSuccess = true;
                int StateFlow = 1;
                if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel) == true)
                {
                    // The CASA check runs on a pool thread, and its result is handed back to the
                    // main thread for alerts and navigation. The awaited Task.Run finishes once
                    // that work is queued, not when the navigation is done.
                    await Task.Run(async () =>
                    {
                        var response = new ResultEntity();
                        var result = await connection.CheckExistCasa(connection.CustomerID);
                        response = result;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A null or error response shows an alert and skips navigation, but
                            // the OTP page is still removed below.
                            if (response == null || response.IsError())
                            {
                                isSuccess = false;
                                await page.DisplayAlert("", response?.ErrorMessage ?? StringResources.error_message_unexpected, StringResources.button_ok);
                            }
                            else
                            {
                                isSuccess = true;
                                if (response.Result == true)
                                {
                                    StateFlow = 1;
                                }
                                else if (response.ResultID == "-1")
                                {
                                    StateFlow = 2;
                                }
                                else
                                {
                                    StateFlow = 3;
                                }
                            }

                            if (isSuccess)
                            {
                                if (StateFlow == 2)
                                {
                                    await page.PushPageWithoutTabBar(new BrasaRex.Views.UserProfile.UnlockOTP.UnlockOTPPage(Views.Common.AccountFlow.ZENVARO, Views.Common.ModuleFlow.UnlockOTP, new Views.UserProfile.UnlockOTPPageCallBack(state: 1, false)));
                                }
                                else if (StateFlow == 3)
                                {
                                    await page.PushPageWithoutTabBar(new BrasaRex.Views.UserProfile.UnlockOTP.UnlockOTPPage(Views.Common.AccountFlow.BELNERIO, Views.Common.ModuleFlow.UnlockOTP, new Views.UserProfile.UnlockOTPPageCallBack(state: 1, false)));
                                }
                                else
                                {
                                    await page.PushPageWithoutTabBar(new BrasaRex.Views.Common.SubMenuPage(BrasaRex.Views.Common.ProcessMode.UserProfile_UnlockOTP, new BrasaRex.Views.UserProfile.UnlockOTPMenuCallBack(state: 1, false)));
                                }
                            }
                            // Runs after every outcome, success or failure, so the OTP page leaves
                            // the stack once the user has accepted the unlock prompt.
                            page.Navigation.RemovePage(page);
                        });
                    });
                    
                }
                else
                {
                    page.ClearOTP();
                    await LoginLogoutUtils.LogOut(page, true);
                    await LoginLogoutUtils.BackToLoginPage();
                }
            }
            #endregion
        }
    }
}
