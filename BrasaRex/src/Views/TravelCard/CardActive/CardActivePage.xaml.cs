/*
 * A Xamarin.Forms page for entering a travel card's number, CVV and expiry date, either to
 * activate the card or, in reset-PIN mode, to reset its PIN. The page is its own binding context.
 * Entry handlers mask the card number into groups of four and call ChangeColorButton, which
 * enables btnNext only when every field is complete. ConfirmButton_Clicked verifies the card
 * through the connection, requests an OTP reference and opens an OTP page with a MyOTPCallback
 * that holds the card details. The callback confirms the OTP and then opens the set-PIN page, an
 * error page or the OTP unlock flow. The _isResetPin flag chooses the activity type sent with
 * every call.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.CardActive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardActivePage : DisableDarkModePage
    {
        const string MSG_Close = "CLOSE_REG_FLOW";

        string txtAccountNo;
        /// <summary>
        /// Limits used by ChangeColorButton and the masking handler: 16 card digits, 3 CVV
        /// characters, and 4 expiry digits, which makes the full "MM/YY" text 5 characters.
        /// </summary>
        const int maxLengthCardNo = 16;
        const int maxLengthCardCvv = 3;
        const int maxLengthExpire = 4;
        /// <summary>
        /// Set once in the constructor. It chooses between the reset-PIN and activate-card activity
        /// types in every server call, and the next-page mode used on error pages.
        /// </summary>
        bool _isResetPin = false;

        #region Binding Properties

        string _Title;
        /// <summary>
        /// The card properties below raise OnPropertyChanged on every set, so code-behind writes
        /// such as the card-number mask reach the page through BindingContext = this.
        /// </summary>
        public string lblTitle
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged();
            }
        }

        string _txtCardNo;
        public string txtCardNo
        {
            get => _txtCardNo;
            set
            {
                _txtCardNo = value;
                OnPropertyChanged();
            }
        }

        string _txtCardCvv;
        public string txtCardCvv
        {
            get => _txtCardCvv;
            set
            {
                _txtCardCvv = value;
                OnPropertyChanged();
            }
        }

        string _expireDate;
        public string expireDate
        {
            get => _expireDate;
            set
            {
                _expireDate = value;
                OnPropertyChanged();
            }
        }

        string placeholder = string.Empty;
        /// <summary>
        /// Holds the raw text of the expiry entry as last reported by its TextChanged event. This
        /// value, not expireDate, is what goes into VerifyCardEntity and MyOTPCallback.
        /// </summary>
        string expireDateDigit = string.Empty;

        string _cardNumber;

        #endregion

        /// <summary>
        /// In reset-PIN mode the title and card image margin change, and the given card number is
        /// kept. Otherwise the activation title is shown.
        /// </summary>
        public CardActivePage(bool isResetPin = false, string cardNumber = null)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this;
            // Unfocus handlers are attached here in code. The card-number handlers are detached
            // and reattached at run time, so they are only referenced by name.
            EntryCvv.UnFocused += EntryCvv_UnFocused;
            EntryExpireDate.UnFocused += EntryExpiredDate_UnFocused;

            _isResetPin = isResetPin;
            if (isResetPin)
            {
                lblTitle = TravelCardResources.card_active_reset_pin;
                imageCard.Margin = new Thickness(0, 49, 0, 0);
                _cardNumber = cardNumber;
            }
            else
            {
                lblTitle = TravelCardResources.card_active_please_active_dalviro_tvc;
            }

        }


        /// <summary>
        /// When the page was opened from a push notification whose PushGoto is 39 and
        /// IsNewOverviewGridPage is set, it pushes a fresh main page and removes this one from the
        /// app's main navigation. It then clears both markers so the next close takes the plain
        /// path. In every other case it only removes this page from its own navigation.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page currentHomePage = Xamarin.Forms.Application.Current.MainPage;
                    // The waiting sign is shown on the application's MainPage, not on this page,
                    // and is removed from that same page once navigation is done.
                    FullWaitingSign.ShowWaitingSign(currentHomePage);
                    if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.PushGoto == 39 && PrinoMex.Current.IsNewOverviewGridPage)
                    {
                        if (currentHomePage != null)
                        {
                            await currentHomePage.Navigation.PushAsync(NavigationUtils.CreateMainPage());
                            currentHomePage.Navigation.RemovePage(this);
                        }
                        PrinoMex.Current.IsNewOverviewGridPage = false;
                        PushNotificationInfo.Current = null;
                    }
                    else
                    {
                        Navigation.RemovePage(this);
                    }
                    FullWaitingSign.RemoveWaitingSign(currentHomePage);
                });
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryExpireDate_TextChanged(object sender, TextChangedEventArgs e)
        {
            expireDateDigit = e.NewTextValue;
        }

        /// <summary>
        /// Despite the name, this returns false only when the expiry is acceptable. That means
        /// "MM/YY" form, month 01 to 12 and a date later than the current month. It returns true
        /// for a bad format, a past date or the current month. Callers treat true as an error. A
        /// thrown exception returns false.
        /// </summary>
        public bool IsExpireDate(string expireDate)
        {
            try
            {
                var isValidForm = Regex.Match(expireDate, @"^\d{2}/\d{2}$").Success;
                if (isValidForm)
                {
                    var splitExpireDate = Regex.Split(expireDate, @"/");
                    // The two-digit year is widened to "20yy" so it can be compared as a string
                    // with the four-digit current year.
                    expireDate = "20" + splitExpireDate[1];
                    var expireDateInDigit = splitExpireDate[0] + "/" + expireDate;
                    // Splitting "MM/yyyy" gives the current month at index 0 and the year at index
                    // 1.
                    var currentDate = Regex.Split(DateTime.Now.ToString("MM/yyyy", CultureInfo.InvariantCulture), @"/");
                    // Both fields have fixed width, so string comparison follows numeric order.
                    // With current month 05, an input of "06" in the current year gives diffDate 0
                    // and diffSpecYear 1, so it is accepted. Input "05" in the same year gives 0
                    // and 0, so it is rejected.
                    var diffDate = string.Compare(expireDate, currentDate[1]);
                    var diffSpecYear = string.Compare(splitExpireDate[0], currentDate[0]);
                    var isValid = Regex.Match(expireDateInDigit, @"^\d{2}/\d{4}$").Success && Regex.Match(splitExpireDate[0], @"^[0][1-9]|[1][0-2]$").Success;
                    if (isValid)
                    {
                        if (diffDate == 1 || (diffDate == 0 && diffSpecYear == 1))
                        {
                            return false;
                        }
                    }
                }
                // Reached for a wrong format, a month the regex rejects, an earlier year, or the
                // same year with a month that is not later.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// ChangeColorButton runs first so the expiry check can override it. If the expiry is
        /// rejected, the field's underline turns to the error colour and btnNext is disabled, even
        /// when the other fields would enable it.
        /// </summary>
        private void EntryExpiredDate_UnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                ChangeColorButton();
                var isValid = IsExpireDate(expireDate);
                if (isValid)
                {
                    EntryExpireDate.line.BackgroundColor = EntryExpireDate.ErrorLineColor;
                    btnNext.IsEnabled = false;
                }
                DependencyService.Get<Services.IKeyboardService>().HideKeyboard();
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Removes the dashes when the card field gains focus, so the user edits plain digits. The
        /// mask is put back by EntryCardNo_TextChanged on the next keystroke.
        /// </summary>
        private void EntryCardNo_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = (Entry)sender;
                // The masking handler is detached while txtCardNo is rewritten, so the rewrite is
                // not reformatted again by that handler.
                entry.TextChanged -= EntryCardNo_TextChanged;
                if (!string.IsNullOrEmpty(txtCardNo))
                {
                    var digitsOnly = string.Join("", txtCardNo.ToCharArray().Where(c => Char.IsDigit(c)));
                    txtCardNo = digitsOnly;
                }

                entry.TextChanged += EntryCardNo_TextChanged;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds a format mask from the digit count and writes the formatted text back to
        /// txtCardNo. For example, "123456" gives the mask "0000-00" and the text "1234-56". A null
        /// new text throws on ToCharArray, and the catch leaves txtCardNo unchanged.
        /// </summary>
        private void EntryCardNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var newValueLength = e.NewTextValue?.Length ?? 0;
                var oldValueLength = e.OldTextValue?.Length ?? 0;
                var mask = string.Empty;
                var digitsOnly = string.Join("", e.NewTextValue.ToCharArray().Where(c => Char.IsDigit(c)));
                var digitsOnlyLength = digitsOnly?.Length ?? 0;
                // Adds one "0" placeholder per digit and a dash after every fourth digit except
                // the last. Sixteen digits give "0000-0000-0000-0000".
                for (var i = 1; i <= digitsOnlyLength; i++)
                {
                    mask += "0";
                    if (i % 4 == 0 && i < digitsOnlyLength)
                    {
                        mask += "-";
                    }
                }

                if (digitsOnlyLength <= maxLengthCardNo)
                {
                    // Handles a backspace that leaves a trailing dash. Deleting "5" from "1234-5"
                    // gives "1234-": the new length 5 is less than the old length 6, there are 4
                    // digits, and 5 - 4 equals 4 / 4. The dash is then dropped, which leaves
                    // "1234".
                    if (newValueLength < oldValueLength && digitsOnlyLength != 0 && digitsOnlyLength > 0 && digitsOnlyLength % 4 == 0 && newValueLength - digitsOnlyLength == digitsOnlyLength / 4)
                    {
                        txtCardNo = e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                    }
                    else if (!digitsOnly.IsNullOrEmptyOrWhiteSpace())
                    {
                        // The "0" placeholders pad the number back to the digit count, so leading
                        // zeros lost by decimal.Parse return. For example, "0012" parses to 12 and
                        // is formatted as "0012".
                        txtCardNo = string.Format("{0:" + mask + "}", decimal.Parse(digitsOnly));
                    }
                    else
                    {
                        txtCardNo = e.NewTextValue;
                    }
                }
                else
                {
                    // More than 16 digits: the previous text is restored, so the extra input is
                    // discarded.
                    txtCardNo = e.OldTextValue;
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Detaches the masking handler around its work, the same way as on focus. It then
        /// re-evaluates btnNext and hides the keyboard through the platform keyboard service.
        /// </summary>
        private void EntryCardNo_UnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = (Entry)sender;
                entry.TextChanged -= EntryCardNo_TextChanged;
                var digitsOnly = string.Join("", txtCardNo?.ToCharArray().Where(c => Char.IsDigit(c)));
                if (!string.IsNullOrEmpty(digitsOnly) && digitsOnly.Length == maxLengthCardNo)
                {
                    var afterMask = string.Format("{0:0000-0000-0000-0000}", long.Parse(digitsOnly.ToString()));
                }
                entry.TextChanged += EntryCardNo_TextChanged;

                ChangeColorButton();
                DependencyService.Get<Services.IKeyboardService>().HideKeyboard();
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryCvv_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtCardCvv = e.NewTextValue;
            ChangeColorButton();
        }

        private void EntryCvv_UnFocused(object sender, FocusEventArgs e)
        {
            ChangeColorButton();
            DependencyService.Get<Services.IKeyboardService>().HideKeyboard();
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// The button is disabled while any field is missing or short: fewer than 16 card digits
        /// after removing dashes, fewer than 3 CVV characters, or expiry text under 5 characters.
        /// With exactly 5 characters, it is enabled only if the first two characters hold digits
        /// whose value is at most 12. Longer expiry text matches neither branch and leaves the
        /// button as it was.
        /// </summary>
        private void ChangeColorButton()
        {
            try
            {
                var cardNo = txtCardNo?.Replace("-", string.Empty);
                if (cardNo.IsNullOrEmptyOrWhiteSpace() || txtCardCvv.IsNullOrEmptyOrWhiteSpace() || cardNo?.Length < maxLengthCardNo || txtCardCvv?.Length < maxLengthCardCvv || expireDate == null || expireDate?.Length < maxLengthExpire + 1)
                {
                    btnNext.IsEnabled = false;
                }
                else if (expireDate?.Length == maxLengthExpire + 1)
                {
                    // Positions 0-1 are read as the month, which assumes the "MM/YY" layout with
                    // the separator at index 2.
                    var mm = expireDate.Substring(0, 2);
                    var yy = expireDate.Substring(3, 2);
                    var mmDigitsOnly = string.Join("", mm.ToCharArray().Where(c => Char.IsDigit(c)));
                    if (!mmDigitsOnly.IsNullOrEmptyOrWhiteSpace() && int.Parse(mmDigitsOnly) <= 12)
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
        /// Runs only when btnNext is enabled. expireDate then has 5 characters, so the substrings
        /// at 0 and 3 hold the month and the year.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            var mm = expireDate.Substring(0, 2);
            var yy = expireDate.Substring(3, 2);
            PrinoMex.Current.IsHistory = false;
            FullWaitingSign.ShowWaitingSign(this);
            var connection = PrinoMex.Current.Connection;
            var custName = PrinoMex.Current.CustomerFullName;
            var cardNumber = txtCardNo.Replace("-", string.Empty);
            VerifyCardEntity verifyEntity = new VerifyCardEntity(cardNumber, txtCardCvv, expireDateDigit, custName, yy, mm);
            // The first account number returned, if any, is attached to the verify request as
            // Casa. If the lookup fails or returns no accounts, Casa is left unset and
            // verification still goes ahead.
            var accInfo = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1);
            if (accInfo != null && !accInfo.IsError() && accInfo.Account != null)
            {
                verifyEntity.Casa = accInfo.Account.FirstOrDefault()?.AccNo;
            }
            var verify = await connection.VerifyCardAndActiveCard(verifyEntity, _isResetPin ? ActivityType._CardManagementResetPin : ActivityType._VerifyAndActiveTVCard);
            if (verify != null && !verify.IsError())
            {
                // The OTP reference request sends an empty first argument. Its ResultValue is
                // passed to the OTP page as the masked number shown to the user.
                var response = await connection.GetOTPRefTVC("", _isResetPin ? ActivityType._CardManagementResetPin : ActivityType._VerifyAndActiveTVCard);
                if (response != null && !response.IsError())
                {
                    MyOTPCallback callback = new MyOTPCallback(cardNumber, txtCardCvv, expireDateDigit, mm, yy, _isResetPin);
                    var headerOTP = StringResources.OTPPage_header_page;
                    var flow = SyrorelOTPBox.OTPFlow.Normal;
                    var maskingNumber = response.ResultValue;
                    await NavigationUtils.PushPageWithTabBar(this, new ConfirmOTPNewPage(
                        StringResources.button_back,
                        headerOTP, //page title
                        maskingNumber,
                        callback, flow));
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                }
            }
            else
            {
                // Error code "X03" gets no error page here. The waiting sign is removed before
                // returning, because the last line of this method is skipped on that path.
                if (verify?.ErrorCode == "X03")
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }
                else
                {
                    // The error page replaces the navigation stack from index 1. If the page was
                    // opened from a push notification with PushGoto 39, a CardActivePage left at
                    // the root of the main page's stack is also removed, and the notification is
                    // cleared.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new CardApplyErrorPage(new CardApplyErrorPageViewModel(verify != null ? verify.ErrorMessage : $"{StringResources.error_message_unexpected} (X12)",
                            null,
                            TravelCardResources.transaction_failed,
                            TravelCardResources.card_apply_retry,
                            TravelCardResources.card_apply_alert_failed_image, 
                            _isResetPin ? NextPageMode.CardManagementPageReload : NextPageMode.ReloadPage)), fromIndex: 1);
                        if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.PushGoto == 39)
                        {
                            Page currentHomePage = Xamarin.Forms.Application.Current.MainPage;
                            Page currentPage = currentHomePage.Navigation.NavigationStack[0];
                            if (currentPage != null && currentPage is CardActivePage)
                            {
                                currentHomePage.Navigation.RemovePage(currentPage);
                            }
                            PushNotificationInfo.Current = null;
                        }
                    });
                }
            }
            // The error-page navigation above is queued on the main thread, so the waiting sign
            // can be removed before that navigation runs.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        #region MyOTPCallback

        /// <summary>
        /// Carries the entered card details into the OTP page. After the OTP is confirmed, it moves
        /// to set-PIN or to an error route. Its connection is read from PrinoMex.Current when the
        /// callback is created.
        /// </summary>
        class MyOTPCallback : ConfirmOTPCallbackNew
        {
            string cardNumber;
            string cvv;
            string expiryDate;
            string custName;
            string mm;
            string yy;
            bool _isResetPin;
            SyrorelConnection connection = PrinoMex.Current.Connection;

            public MyOTPCallback(string cardNumber, string cvv, string expiryDate, string mm, string yy, bool isResetPin)
            {
                this.cardNumber = cardNumber;
                this.cvv = cvv;
                this.expiryDate = expiryDate;
                this.mm = mm;
                this.yy = yy;
                _isResetPin = isResetPin;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false only for error code "X03". Every other outcome returns true, including
            /// success, the handled error codes and a caught exception. The waiting sign is removed
            /// in finally on all paths.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    var verify = await connection.VerifyCardConfirmOTP(otpReferenceNo, otpPasword, string.Empty, _isResetPin ? ActivityType._CardManagementResetPin : ActivityType._VerifyAndActiveTVCard);
                    if (verify != null && !verify.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var currentPage = NavigationUtils.GetCurrentPage();
                            // The card number is reduced to digits again before the set-PIN page
                            // gets it. That page replaces the stack from index 1.
                            var digitsOnly = string.Join("", cardNumber.ToCharArray().Where(c => Char.IsDigit(c)));
                            CardActiveSetPinPage setPin = new CardActiveSetPinPage(digitsOnly, cvv, expiryDate, _isResetPin);
                            await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new CardActiveSetPinPage(digitsOnly, cvv, expiryDate, _isResetPin), fromIndex: 1);

                        });
                    }
                    else
                    {
                        if (verify != null)
                        {
                            if (verify.ErrorCode == "X03")
                            {
                                return false;
                            }
                            else if (verify.ErrorCode == "M0043" || verify.ErrorCode == "M0044" || verify.ErrorCode == "M0292")
                            {
                                // For codes M0043, M0044 and M0292 the OTP input is cleared and an
                                // error dialog is shown, and the user stays on the OTP page.
                                page.ClearOTP();

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(page, verify);
                                });
                            }
                            else if (verify.ErrorCode == "M0293" || verify.ErrorCode == "K0293")
                            {
                                // Codes M0293 and K0293 lead to UnlockOTPMethod instead of an
                                // error page.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await UnlockOTPMethod(page);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new CardApplyErrorPage(new CardApplyErrorPageViewModel(verify.ErrorMessage,
                                        null,
                                        TravelCardResources.transaction_failed,
                                        TravelCardResources.card_apply_retry,
                                        TravelCardResources.card_apply_alert_failed_image,
                                        _isResetPin ? NextPageMode.CardManagementPageReload : NextPageMode.ReloadPage)), fromIndex: 1);
                                    if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.PushGoto == 39)
                                    {
                                        Page currentHomePage = Xamarin.Forms.Application.Current.MainPage;
                                        Page currentPage = currentHomePage.Navigation.NavigationStack[0];
                                        if (currentPage != null && currentPage is CardActivePage)
                                        {
                                            currentHomePage.Navigation.RemovePage(currentPage);
                                        }
                                        PushNotificationInfo.Current = null;
                                    }
                                });
                            }
                        }
                        else
                        {
                            // A null response gets the generic unexpected-error message tagged
                            // X12, with the same stack replacement and push-notification cleanup
                            // as a failed response.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new CardApplyErrorPage(new CardApplyErrorPageViewModel($"{StringResources.error_message_unexpected} (X12)",
                                                                    null,
                                                                    TravelCardResources.transaction_failed,
                                                                    TravelCardResources.card_apply_retry,
                                                                    TravelCardResources.card_apply_alert_failed_image, 
                                                                    _isResetPin ? NextPageMode.CardManagementPageReload : NextPageMode.ReloadPage)), fromIndex: 1);
                                if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.PushGoto == 39)
                                {
                                    Page currentHomePage = Xamarin.Forms.Application.Current.MainPage;
                                    Page currentPage = currentHomePage.Navigation.NavigationStack[0];
                                    if (currentPage != null && currentPage is CardActivePage)
                                    {
                                        currentHomePage.Navigation.RemovePage(currentPage);
                                    }
                                    PushNotificationInfo.Current = null;
                                }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                return true;
            }

            /// <summary>
            /// Asks whether to unlock OTP. On confirm, it checks the customer through
            /// CheckExistCasa and opens one of three unlock routes. On cancel, it clears the OTP,
            /// logs out and returns to the login page.
            /// </summary>
            async Task UnlockOTPMethod(ConfirmOTPNewPage page)
            {
                bool isSuccess = true;
                int StateFlow = 1;
                var reminderMSG = UserProfileResources.UnlockOTP_confirm_unlock_desc;
                if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, reminderMSG, StringResources.button_ok, StringResources.button_Cancel))
                {
                    // Task.Run waits for the async lambda to finish its server call. The UI work
                    // after it is queued on the main thread, so this method can return before the
                    // navigation happens.
                    await Task.Run(async () =>
                    {
                        var response = new ResultEntity();
                        response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A null or failed response shows its error message, if there is one,
                            // and sets isSuccess to false, so no unlock page is pushed.
                            if (response == null || response.IsError())
                            {
                                isSuccess = false;
                                await page.DisplayAlert("", response?.ErrorMessage, StringResources.button_ok);
                            }
                            else
                            {
                                isSuccess = true;
                                // Result true maps to the unlock sub-menu (1), ResultID "-1" to
                                // the ZENVARO flow (2), and anything else to the BELNERIO flow
                                // (3).
                                if (response.Result)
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
                                    await page.PushPageWithoutTabBar(new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                }
                                else if (StateFlow == 3)
                                {
                                    await page.PushPageWithoutTabBar(new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                }
                                else
                                {
                                    await page.PushPageWithoutTabBar(new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false)));
                                }
                            }
                            // The OTP page is removed after every result, including failure, so
                            // the user does not come back to a locked OTP entry.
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
        }
        #endregion
    }
}
