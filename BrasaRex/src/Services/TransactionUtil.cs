/*
 * Runs the final confirm step of many banking flows and decides, from the entity returned by
 * PrinoMex.Current.Connection, which page or dialog comes next. Most methods share one shape: show
 * the FullWaitingSign, await the server call, remove the sign, queue navigation with
 * Device.BeginInvokeOnMainThread, and return at once. Because of this, the returned bool reports
 * which branch was taken, not that the new page is already on screen. ClearUserOnDevice and
 * SetUserOnDevice manage the identity stored on the device, and ExecuteRegister and
 * ExecuteCancelDalviroMobile call them. Shared state lives in the PrinoMex.Current and
 * SyrorelIdentity.Current singletons, not in this class.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;
using BrasaRex.SAL;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Common;
using BrasaRex.Views.UnauthenOverview.AppFrom;
using BrasaRex.Resources;
using BrasaRex.Models;
using BrasaRex.Views.UserProfile.MyProfileEditing;
using BrasaRex.Views.UserProfile.LockPinCode;
using BrasaRex.ViewModels;
using BrasaRex.Models.Database;
using System.Linq;
using BrasaRex.Views.UserProfile.ChangeMobile;
using BrasaRex.Views.Apply.ATM;
using BrasaRex.Views.Apply.DebitCard;
using BrasaRex.Views.Apply.NCB;
using BrasaRex.Views.Apply.SMS;
using BrasaRex.Views.Loan.LoanManageAccount;
using System.Text.RegularExpressions;
using BrasaRex.Views.Settings;
using BrasaRex.Views.Loan;
using BrasaRex.Services.Interfaces;
using BrasaRex.ViewModels.Managers;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.EPayment;
using BrasaRex.Views.TermandConditions;
using System.Reflection;
using BrasaRex.Views.UserProfile.CancelUser;
using BrasaRex.Views.PDPA;
using Rg.Plugins.Popup.Extensions;

using BrasaRex.Views.Login;
using BrasaRex.Views.Register;
using BrasaRex.Views.Common.BillPayment;
using BrasaRex.ViewModels.Factory;
using BrasaRex.Views.RTP;
using BrasaRex.Views.CreditCard.GetCash;
using BrasaRex.Views.RTP.BillingManagement.ProxyManagement;
using BrasaRex.Views.UserProfile.LogSendDataOrDB2;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Common.EDonation;
using BrasaRex.Views.UnauthenOverview;
using BrasaRex.Views.MakeAPay;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.Loan.IFin;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Car4Cash;
using BrasaRex.Views.Overview;
using BrasaRex.Views.UserProfile.MyReferral;
using BrasaRex.Views.UserProfile.UpdateFatca;
using BrasaRex.Models.Storage;
using BrasaRex.Views.TA;
using BrasaRex.ViewModels.DataSource;
using BrasaRex.Views.UserProfile.CreditLimitRequest;

namespace BrasaRex.Services
{
  /// <summary>
  /// Every member is static, so callers invoke the helpers directly; all state they touch sits in
  /// PrinoMex.Current, SyrorelIdentity.Current and the static helpers they call.
  /// </summary>
  public class TransactionUtil
  {
    #region User On Device
    /// <summary>
    /// Wipes the signed-in user from the device: identity, profile settings, touch ID, drafts and
    /// cached images. ClearLoginUser and the popup daily-data clear are started first and awaited
    /// together only at the end. The synchronous cleanup in between runs while those two tasks are
    /// still in progress.
    /// </summary>
    public async static Task ClearUserOnDevice(string flowname = "TransactionUtil.cs-ClearUserOnDevice"){
            // LastUser is copied into a local before ClearLoginUser is started, and every later
            // step that needs the customer id uses this copy.
            string custId = SyrorelIdentity.Current.LastUser;
           
            Task taskClear = SyrorelIdentity.Current.ClearLoginUser();

            // Profile data and per-user settings are reset on PrinoMex.Current. ShownJailBreak is
            // set to true, and touch ID is turned off both in settings and through TouchIDService.
            PrinoMex.Current.RemoveProfileAccount();

            PrinoMex.Current.LastImageProfileUrl = null;
            PrinoMex.Current.IsTouchID = false;
            PrinoMex.Current.CustomMenuString = "";
            PrinoMex.Current.EnlargeFont = false;
            PrinoMex.Current.Connection.CustomerIDBZB = "";
            PrinoMex.Current.ShownJailBreak = true;
            PrinoMex.Current.IsJoint = false;
            TouchIDService.DisableTouchID();

            // The touch-ID log call runs fire-and-forget on the thread pool with the hashed id. It
            // is skipped when no last user was stored, so an empty id is never hashed or logged.
            if (!String.IsNullOrEmpty(custId)) {
                Task.Run(() => {
                    PrinoMex.Current.Connection.AddLogTouchID(custId.ToCustMD5(), false);
                });
            }
            
            Task taskClearPopup = OverviewPagePopupUtils.ClearPopupDailyData();
            var fileService = DependencyService.Get<IFileService>();
            // The user cover image is deleted only when CoverImageUtils reports that one exists.
            if (CoverImageUtils.HasImageCover) {
                fileService.DeleteFile(CoverImageUtils.UserCoverImage);
            }
            // Register drafts are deleted per customer only when an id exists. The IFin and
            // Car4Cash draft files below are removed with custId as it is, even when it is null or
            // empty.
            if (!string.IsNullOrEmpty(custId)) {
                RegisterDraftHelper.DeleteAllDraft(custId);
            }
            IFinHelper.DeleteAllDraft();
            IFinHelper.DeleteDraftFile(custId);
            Car4CashDraftHelper.DeleteDraftFile(custId);


            // The two corporate image files are checked by fixed name and deleted only if present,
            // so a missing file is not an error.
            if (fileService.HasFile("CorpImage.jpg")) {
                fileService.DeleteFile("CorpImage.jpg");
            }

            if (fileService.HasFile("CorpImage_ProfileUser.jpg")) {
                fileService.DeleteFile("CorpImage_ProfileUser.jpg");
            }

            // Waits for both clear tasks started above; an exception from either of them surfaces
            // here to the caller.
            await Task.WhenAll(taskClear, taskClearPopup);
        }

    /// <summary>
    /// Stores the customer and device credentials through SyrorelIdentity and returns (isSuccess,
    /// errorMessage). On failure it also reports the failed save with LogAppSaveDataError, shows a
    /// dialog, and returns the text shown. On success errorMessage stays empty; ExecuteRegister
    /// reads only isSuccess.
    /// </summary>
    public async static Task<(bool isSuccess, string errorMessage)> SetUserOnDevice(string custId, string custMd5, string deviceGuid, string dynamicToken) {
      // ConfigureAwait(false) means the rest may run off the UI thread; both dialogs below go
      // through TaskUtils.SafeInvoke.
      bool isSuccess = await SyrorelIdentity.Current.SetUserOnDevice(custId, custMd5, deviceGuid, dynamicToken).ConfigureAwait(false);
      string errorMessage = "";
      if (!isSuccess) {
        ResultEntity result = await PrinoMex.Current.Connection.LogAppSaveDataError(custId);
        // If the error-log call itself returns null or an error, that server result drives the
        // dialog. If the log call succeeded, the generic unexpected-error text is shown instead.
        if (result == null || result.IsError()) {
          errorMessage = await TaskUtils.SafeInvoke(() => ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), result));
        } else {
          errorMessage = ErrorUtils.GetUnexpectedErrorMessage();
          await TaskUtils.SafeInvoke(() => CustomActionAlert.DisplayAlert("", errorMessage, StringResources.error_button_ok));
        }
      }
      return (isSuccess, errorMessage);
    }

    #endregion

    #region Transfer
    /// <summary>
    /// Confirms a prepared fund transfer with the OTP and the transaction's RefNo. Returns true
    /// when the flow moves to a new page: the limit page, the unsuccess page, the result page or
    /// the Mobile at ATM result. Returns false only when a plain error dialog is shown over the
    /// current page, which stays in place.
    /// </summary>
    public async static Task<bool> ExecuteFundTransfer(ContentPage page, string otpReferenceNo, string otpPasword,
     TransactionEntity _transaction, bool _isFavorite, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);

      // For third-party transfers the caller's favourite flag is rechecked against the server's
      // favourite list. Any entry with the same bank code and account number marks the transfer as
      // a favourite, and that flag is passed to the result page. A null FavoriteTransfer list
      // leaves the flag false.
      if (_isFavorite == false) {
        if (_transaction.TransactionType == TransactionType.TransferFenlarex3rd || _transaction.TransactionType == TransactionType.TransferORFT3rd) {
          FavoriteTransferList favoriteList = await PrinoMex.Current.Connection.ListFavoriteTransfer();
          if (favoriteList.FavoriteTransfer != null) {
            foreach (FavoriteTransferEntity favorite in favoriteList.FavoriteTransfer) {
              if (favorite.BankCode == _transaction.ToBankCode && favorite.AccNo == _transaction.ToAccNo) {
                _isFavorite = true;
              }
            }
          }
        }
      }

      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.FundTransfer(otpReferenceNo, otpPasword, _transaction.RefNo);
      // These three error codes go to the TransactionLimit failure page before the general IsError
      // check. Here the waiting sign is removed inside the main-thread callback, so it stays
      // visible until that navigation starts. The method still returns true.
      if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537") {
        Device.BeginInvokeOnMainThread(async () => {
          string title = TransactionLimitResources.content_unsuccessful_transaction;
          string errMsg = response.ErrorMessage;
          ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
          FullWaitingSign.RemoveWaitingSign(page);
          await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.TransactionLimit.TransactionCorrectPage(title, errMsg, image));
        });
        return true;
      }
      // For every other outcome the sign is removed before any navigation is queued.
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        // IsUnsuccessPage is a nullable flag. Only an explicit true replaces the navigation stack
        // with TransferUnsuccessPage; null or false falls through to the error dialog.
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }
      // Mobile at ATM transactions get their own result page; every other successful type shares
      // TransferResultPage.
      if (_transaction.TransactionType == TransactionType.MobileAtATM) {
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(page, new MobileAtATMResult(response));
        });
      } else {
        // For PromptPay types the contact image path and name from the request are copied onto the
        // server response. TransferResultPage receives only the response, so this is how it gets
        // them.
        if (AccountUtils.CheckIsPromptpay(response.TransactionType) && !_transaction.PathimgProptPay.IsNullOrEmpty()) {
          response.PathimgProptPay = _transaction.PathimgProptPay;
          response.NameContact = _transaction.NameContact;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(
            page, new TransferResultPage(response, null, _isFavorite, fromAccountImageSource, toAccountImageSource));
        });
      }
      return true;
    }

    /// <summary>
    /// Sends the QR value for a Mobile at ATM withdrawal; the first two arguments are empty
    /// strings, so no OTP is passed. Returns false only for an error without IsUnsuccessPage, which
    /// shows an error dialog. Otherwise the stack is replaced with the unsuccess page or the result
    /// page and true is returned.
    /// </summary>
    public async static Task<bool> ExecuteMobileATM(ContentPage page, string qrvalue, TransactionEntity _transaction , bool isScanQRMobileATM) {
      FullWaitingSign.ShowWaitingSign(page);
      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.MobileAtATM("", "", qrvalue , isScanQRMobileATM);
      FullWaitingSign.RemoveWaitingSign(page);
      bool flowCompleted = true;
      if (response.IsError()) {
        if (response.IsUnsuccessPage== true) {
          flowCompleted = true;
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
        } else {
          flowCompleted = false;
          Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
          });
        }
      } else {
        flowCompleted = true;
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(page, new MobileAtATMResult(response));
        });
      }
      return flowCompleted;
    }

    /// <summary>
    /// Confirms a bill payment with the OTP and the transaction's RefNo and follows the same
    /// outcome rules as ExecuteFundTransfer. There is no favourite lookup, and the biller is passed
    /// to TransferResultPage.
    /// </summary>
    public async static Task<bool> ExecuteBillPayment(ContentPage page, string otpReferenceNo, string otpPasword,
      BillerEntity _biller, TransactionEntity _transaction, bool _isFavorite, ImageSource fromAccountImageSource = null,
      ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);
      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.BillPayment(otpReferenceNo, otpPasword, _transaction.RefNo);
      if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537") {
        Device.BeginInvokeOnMainThread(async () => {
          string title = TransactionLimitResources.content_unsuccessful_transaction;
          string errMsg = response.ErrorMessage;
          ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
          FullWaitingSign.RemoveWaitingSign(page);
          await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.TransactionLimit.TransactionCorrectPage(title, errMsg, image));
        });
        return true;
      }
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, _biller, _isFavorite, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }

    /// <summary>
    /// Bill payment for the Facebook entry point: there is no waiting sign and no page argument,
    /// and BillPayment is called with a null reference. Both the three specially handled codes and
    /// other errors show FBShowUnsuccessPage and return false. Its last argument is true unless the
    /// error code equals X03.
    /// </summary>
    public async static Task<bool> ExecuteFacebookBillPayment(string otpReferenceNo, string otpPasword,
      TransactionEntity _transaction, Action backCommandCallback = null) {
      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.BillPayment(otpReferenceNo, otpPasword, null);
      if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537") {
        bool isEnableRetryButton = response.ErrorCode == "X03";
        await ErrorUtils.FBShowUnsuccessPage("failure", null, null, response, backCommandCallback, !isEnableRetryButton);

        return false;
      }
      if (response.IsError()) {
        bool isEnableRetryButton = response.ErrorCode == "X03";
        await ErrorUtils.FBShowUnsuccessPage("failure", null, null, response, backCommandCallback, isEnableRetryButton == false);
        return false;
      }

      // On success the MVVM result page is opened. Its callback calls FBClearAndCloseApp with
      // "success" when the view model invokes it.
      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.NavigateToAsync<Views.Common.CommonTransferResultPage, ViewModels.CommonTransferResultViewModel>(
          new ViewModels.Parameters.TransferResultParam(response, null)
          , callback: vm => {
            PrinoMex.Current.FBClearAndCloseApp("success");
          }
        );
      });
      return true;
    }

    #region New BillPayment
    /// <summary>
    /// View-model version of the payment confirm, used for marketplace, mobile top-up and ordinary
    /// bills. It toggles vm.IsBusy around the server call instead of showing a waiting sign, and a
    /// null vm simply skips that flag. Every navigation starts from Application.Current.MainPage
    /// rather than from a passed page.
    /// </summary>
    public async static Task<bool> ExecuteBillPaymentNew(ViewModelBase vm, string otpReferenceNo, string otpPasword,
      BillerEntity _biller, TransactionEntity _transaction, bool _isFavorite) {
      if (vm != null) {
        vm.IsBusy = true;
      }
      var response = new TransactionEntity();
      // The endpoint is chosen by transaction type. MKP sends only the OTP password to
      // ConfirmMarketPlacePayment, the two top-up types use TopupPayment, and every other type
      // falls back to BillPayment. The last two send a null reference.
      if (_transaction.TransactionType == TransactionType.MKP) {
        response = await PrinoMex.Current.Connection.ConfirmMarketPlacePayment(otpPasword);
      } else if (_transaction.TransactionType == TransactionType.MobileTopup || _transaction.TransactionType == TransactionType.MobileTopupPackage) {
        response = await PrinoMex.Current.Connection.TopupPayment(otpReferenceNo, otpPasword, null);
      } else {
        response = await PrinoMex.Current.Connection.BillPayment(otpReferenceNo, otpPasword, null);
      }
      if (vm != null) {
        vm.IsBusy = false;
      }
      // The same three special codes as in the other payment methods open the TransactionLimit
      // failure page and return true.
      if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537") {
        Device.BeginInvokeOnMainThread(async () => {
          string title = TransactionLimitResources.content_unsuccessful_transaction;
          string errMsg = response.ErrorMessage;
          ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
          await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new Views.TransactionLimit.TransactionCorrectPage(title, errMsg, image));
        });
        return true;
      }
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            // Marketplace failures also post analytics. The provider label is ToAccNameEN with
            // spaces and underscores removed plus "Payment", so "Foo Bar_X" becomes
            // "FooBarXPayment". Codes are compared ignoring case: 00070 is tagged
            // IneligibleAccount, while M0490 and M0475 are tagged as purchase not successful, with
            // the server message as the event label.
            if (_transaction.TransactionType == TransactionType.MKP) {
                if (response.ErrorCode.Equals("00070", StringComparison.OrdinalIgnoreCase)) {
                    PrinoMex.Current.PostPageView("MarketPlaceErrorIneligibleAccount", response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
                    PrinoMex.Current.PostEvent(response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", "IneligibleAccount");
                }

                if (response.ErrorCode.Equals("M0490", StringComparison.OrdinalIgnoreCase)
                    || response.ErrorCode.Equals("M0475", StringComparison.OrdinalIgnoreCase)) {
                    PrinoMex.Current.PostPageView("MarketPlaceErrorPurchaseNotSuccess", response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
                    PrinoMex.Current.PostEvent(response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", response.ErrorMessage);
                }

                // After the unsuccess page replaces the stack, "remove_page_failed" is sent from
                // MainPage to any subscriber. Non-marketplace unsuccess pages do not send it.
                await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(response, true));
                MessagingCenter.Send<object>(Application.Current.MainPage, "remove_page_failed");
            } else {
              await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(response));
            }
          });
          return true;
        }
        // Errors without the unsuccess flag also go to TransferUnsuccessPage here, not to a
        // dialog, and return false. The message is sent right after the navigation is queued, so
        // it can arrive before the page is pushed.
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(response, true));
        });
        MessagingCenter.Send<object>(Application.Current.MainPage,"remove_page_failed");
        return false;
      }

      // Success opens the newer result page through NavigateToAsync, with a summary data source
      // built from the response. MKP_TokenId is cleared only when IsWriteLog is set, and only
      // after that navigation finishes.
      Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.NavigateToAsync<Views.Common.CommonNewTransferResultPage, ViewModels.CommonNewTransferResultViewModel>(
          new ViewModels.Parameters.TransferResultParam(new ViewModels.Factory.TransferResultSummaryDataSource(response))
          );
          if (PrinoMex.Current.IsWriteLog) {
              PrinoMex.Current.MKP_TokenId = null;
          }
        });
      return true;
    }

    #endregion

    /// <summary>
    /// Confirms a Make a Pay bill payment; every failure returns false, and how it is shown depends
    /// on the mode held in PrinoMex.Current. Push-payment mode shows the unsuccess page and then
    /// removes currentPage from MainPage's navigation stack. Notification mode shows the unsuccess
    /// page only. Otherwise MakeAPayShowUnsuccessPage is used, with its last argument true unless
    /// the code is X03.
    /// </summary>
    public async static Task<bool> ExecuteMakeAPayBillPayment(string otpReferenceNo, string otpPasword,
      TransactionEntity _transaction, AccountEntity account, Page currentPage, Action backCommandCallback = null) {
      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.MakeAPayBillPayment(otpReferenceNo, otpPasword);
      if (response.IsError()) {
        if (PrinoMex.Current.IsPushPaymentMode) {
          await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(response, true));
          Application.Current.MainPage.Navigation.RemovePage(currentPage);
          return false;
        }
        if (PrinoMex.Current.IsNotiPaymentMode) {
          await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new TransferUnsuccessPage(response));
          return false;
        }
        bool isEnableRetryButton = response.ErrorCode == "X03";
        await ErrorUtils.MakeAPayShowUnsuccessPage("failure", null, null, response, backCommandCallback, isEnableRetryButton == false);

        return false;
      }

      // On success the payee's circular image is built from account, and the result page is pushed
      // without the tab bar on top of the current page, with an empty BillerEntity. The stack is
      // not replaced.
      Device.BeginInvokeOnMainThread(async () => {
        ImageSource toimage = AccountUtils.GetCircleAccountImage(account);
        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(),
        new Views.MakeAPay.MakeAPayTransferResultPage(response, new BillerEntity(), true, toimage, null));
      });
      return true;
    }

    #endregion TransferPage

    #region GetCash
    /// <summary>
    /// Confirms a credit-card get-cash request using the card number, transaction type and OTP from
    /// the prepared transaction. Unlike the transfer methods, both failure kinds return false,
    /// including the case where an unsuccess result page is shown. True means the success page was
    /// pushed.
    /// </summary>
    public async static Task<bool> ExecuteGetCash(ContentPage page, string otpReferenceNo, string otpPassword, TransactionEntity _transaction, ImageSource fromAccountImageSource, ImageSource toAccountImageSource) {
      bool result = true;
      FullWaitingSign.ShowWaitingSign(page);
      var cardEntity = _transaction;
      TransactionEntity response = await PrinoMex.Current.Connection.GetCash(cardEntity.FrCardNo, cardEntity.TransactionType, otpPassword);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage.GetValueOrDefault(false)) {
          // The failure page reuses the credit-card result callback, and "getcash-completed" is
          // sent only after that page has been pushed.
          var newPage = new ResultAppFromPage(response, CreditCardResources.GetCash_result_label_failed_title, response.ErrorMessage, ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"), "", "", new Views.Overview.AccountDetailPage.ResultCreditCardPageCallback());
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushPageWithoutTabBar(page, newPage);
            MessagingCenter.Send<object>(page, "getcash-completed");
          });
          result = false;
        } else {
          Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
          });
          result = false;
        }
      } else {
        // Success pushes onto the existing stack instead of replacing it, then waits 300 ms after
        // the push before sending "getcash-completed".
        var newPage = new TransferResultPage(response, null, false, new GetCashResultCallBack(fromAccountImageSource, toAccountImageSource), null, null);
        Device.BeginInvokeOnMainThread(async () => {
          await page.Navigation.PushAsync(newPage);
          await Task.Delay(300);
          MessagingCenter.Send<object>(page, "getcash-completed");
        });
      }
      return result;
    }
    #endregion GetCash

    #region Check Book Bank and Consent
    /// <summary>
    /// Checks the account with CheckBookBankAndConsent, then either reports the failure or opens
    /// TransferPage for a revolving get-cash. The main tab bar is disabled only while the request
    /// runs and is re-enabled before any result is handled.
    /// </summary>
    public async static Task ExecuteCheckBookBankAndConsent(Page page, string accountNo) {
      FullWaitingSign.ShowWaitingSign(page);
      NavigationUtils.SetMainTabBarEnabled(false);
      TransactionEntity transData = await PrinoMex.Current.Connection.CheckBookBankAndConsent(accountNo);
      NavigationUtils.SetMainTabBarEnabled(true);
      FullWaitingSign.RemoveWaitingSign(page);
      // An error whose message contains "session" in any letter case gets the plain error dialog
      // instead of the failure result page. ErrorMessage must be non-null whenever IsError is
      // true, or ToLower throws.
      if (transData.IsError() && transData.ErrorMessage.ToLower().Contains("session")) {
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, transData);
        });
        return;
      }
      if (transData.IsError()) {
        var newPage = new ResultAppFromPage(transData, CreditCardResources.GetCash_result_label_failed_title, transData.ErrorMessage, ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"), "", "", new Views.Overview.AccountDetailPage.ResultCreditCardPageCallback());
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushPageWithoutTabBar(page, newPage);
        });
      } else {
        // The response describes the destination account. It is wrapped in a Saving AccountEntity,
        // the transaction type is set to ZENVAROGetCashRevolving, and TransferPage opens at
        // EnterAmount with FixedFromAccount set.
        transData.TransactionType = TransactionType.ZENVAROGetCashRevolving;
        var account = new AccountEntity();
        account.AccType = AccountType.Saving;
        account.AccNo = transData.ToAccNo;
        account.AccNickName = transData.ToAccNameEN;
        account.BankCode = transData.ToBankCode;

        var newPage = new TransferPage(null, StringResources.button_back, transData, account, null, new GetCashTransferPageCallback(), TransferPage.TransferPageState.EnterAmount,
          TransferPage.TransferPageState.EnterAmount, CreditCardResources.GetCash_label_header_amount);
        newPage.FixedFromAccount = true;
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushPageWithoutTabBar(page, newPage);
        });
      }
    }
    #endregion Check Book Bank and Consent

    #region Auto Debit Payment
    /// <summary>
    /// Executes the apply auto debit.
    /// </summary>
    /// <returns><c>true</c>, if apply auto debit was executed, <c>false</c> otherwise.</returns>
    /// <param name="page">Page.</param>
    /// <param name="otpReferenceNo">Otp reference no.</param>
    /// <param name="otpPassword">Otp password.</param>
    /// <param name="_transaction">Transaction.</param>
    /// <param name="_biller">Biller.</param>
    /// <param name="fromAccountImageSource">From account image source.</param>
    /// <param name="toAccountImageSource">To account image source.</param>
    public async static Task<bool> ExecuteApplyAutoDebit(ContentPage page, string otpReferenceNo, string otpPassword,
      TransactionEntity _transaction, BillerEntity _biller, ImageSource fromAccountImageSource, ImageSource toAccountImageSource) {

      // Only the OTP password is sent to ConfirmApplyAutoDebit; the reference number and the
      // transaction are not part of the call. Outcomes follow the usual split, and the result page
      // always gets the favourite flag true.
      FullWaitingSign.ShowWaitingSign(page);
      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.ConfirmApplyAutoDebit(otpPassword);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page,
          new TransferResultPage(response, _biller, true, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }
    #endregion

    #region Request Bureau
    public async static Task<bool> ExecuteRequestBureau(
        ContentPage page, string otpReferenceNo, string otpPassword, TransactionEntity _transaction, NCBRequest _request, ImageSource fromAccountImageSource, ImageSource toAccountImageSource) {

        // Confirms the bureau request with the OTP password only. On success ApplyNcbResultPage
        // receives the original request together with the response; otherwise the usual
        // unsuccess-page or dialog split applies.
        FullWaitingSign.ShowWaitingSign(page);
        var response = await PrinoMex.Current.Connection.ConfirmRequestBureau(otpPassword);
        FullWaitingSign.RemoveWaitingSign(page);
        if (response.IsError()) {
            if (response.IsUnsuccessPage == true) {
                Device.BeginInvokeOnMainThread(async () => {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
                });
                return true;
            }
            Device.BeginInvokeOnMainThread(async () => {
                await ErrorUtils.ShowErrorDialog(page, response);
            });
            return false;
        }

        Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page,
              new ApplyNcbResultPage(_request, response, fromAccountImageSource, toAccountImageSource));
        });
        return true;
    }
    #endregion

    #region Sms Banking
    /// <summary>
    /// Confirms SMS banking registration. Unlike most methods here, the waiting sign stays up until
    /// the navigation or the lock handling has been awaited, and is removed only at the end.
    /// Returns true only when the unsuccess or success page was shown; a null result, the M0293
    /// lock case and plain errors return false.
    /// </summary>
    public async static Task<bool> ExecuteRegisterSmsBanking(ContentPage page, string otpReferenceNo, string otpPassword) {
      FullWaitingSign.ShowWaitingSign(page);
      SMSBankingEntity result = await PrinoMex.Current.Connection.SmsBankingConfirmApply(otpReferenceNo, otpPassword);

      bool flowCompleted = false;
      if (result == null) {
        page.SafeShowErrorDialog(result);
      } else if (result.IsError()) {
        // M0293 is handed to SmsBankingHelper.HandleCaseOTPLock for the Apply flow. It is checked
        // before IsUnsuccessPage, so it takes effect even when that flag is set.
        if (result.ErrorCode == "M0293") {
          await SmsBankingHelper.HandleCaseOTPLock(page, result, SmsBankingFlow.Apply);
        } else if (result.IsUnsuccessPage == true) {
          await page.GoToUnsuccessPage(ApplyResources.apply_sms_result_title_unsuccessful, message: result.ErrorMessage);
          flowCompleted = true;
        } else {
          page.SafeShowErrorDialog(result);
        }
      } else {
        await page.SafePushAndRemoveNavigationStack(new ApplySmsBankingResultPage(result));
        flowCompleted = true;
      }

      FullWaitingSign.RemoveWaitingSign(page);
      return flowCompleted;
    }

    /// <summary>
    /// Mirror of ExecuteRegisterSmsBanking for cancellation, with the same branches and return
    /// rules. It calls SmsBankingConfirmCancel, passes SmsBankingFlow.Cancel to the lock handler
    /// and shows the cancel pages.
    /// </summary>
    public async static Task<bool> ExecuteCancelSmsBanking(ContentPage page, string otpReferenceNo, string otpPassword) {
      FullWaitingSign.ShowWaitingSign(page);
      SMSBankingEntity result = await PrinoMex.Current.Connection.SmsBankingConfirmCancel(otpReferenceNo, otpPassword);

      bool flowCompleted = false;
      if (result == null) {
        page.SafeShowErrorDialog(result);
      } else if (result.IsError()) {
        if (result.ErrorCode == "M0293") {
          await SmsBankingHelper.HandleCaseOTPLock(page, result, SmsBankingFlow.Cancel);
        } else if (result.IsUnsuccessPage == true) {
          await page.GoToUnsuccessPage(ApplyResources.apply_sms_cancel_result_title_unsuccessful, message: result.ErrorMessage);
          flowCompleted = true;
        } else {
          page.SafeShowErrorDialog(result);
        }
      } else {
        await page.SafePushAndRemoveNavigationStack(new CancelSmsBankingResultPage(result));
        flowCompleted = true;
      }

      FullWaitingSign.RemoveWaitingSign(page);
      return flowCompleted;
    }

    #endregion

    #region Dalviro Mobile
    /// <summary>
    /// Calls ConfirmCancelUser with the MD5 of the current CustomerID plus the OTP. Returns false
    /// only for an error without the unsuccess flag. An unsuccess error still pushes CompletedPage
    /// with the error response and sends "cancel-user-completed", but does not clear the device
    /// user.
    /// </summary>
    public async static Task<bool> ExecuteCancelDalviroMobile(ContentPage page, string otpReferenceNo, string otpPassword) {
      bool result = true;
      FullWaitingSign.ShowWaitingSign(page);
      CustInfoEntity response = await PrinoMex.Current.Connection.ConfirmCancelUser(
        PrinoMex.Current.Connection.CustomerID.ToCustMD5(), otpReferenceNo, otpPassword);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (!response.IsUnsuccessPage.GetValueOrDefault(false)) {
          Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
          });
          result = false;
        } else {
          var completePage = new CompletedPage(response);
          Device.BeginInvokeOnMainThread(async () => {
            await page.Navigation.PushAsync(completePage);
            MessagingCenter.Send<object>(page, "cancel-user-completed");
          });
        }
      } else {
        var completePage = new CompletedPage(response);
        Device.BeginInvokeOnMainThread(async () => {
          await page.Navigation.PushAsync(completePage);
          MessagingCenter.Send<object>(page, "cancel-user-completed");
        });
        // On success the device user is cleared as well. The returned task is not awaited, so the
        // clearing runs alongside the CompletedPage navigation and the method can return before it
        // ends.
        ClearUserOnDevice("TransactionUtil.cs-ExecuteCancelDalviroMobile");
      }
      return result;
    }

    /// <summary>
    /// Verifies the OTP for a mobile-number change and, on success, replaces the current page with
    /// a success result page. The unauthenticated flow calls one OTP endpoint and every other flow
    /// calls the authenticated one. Returns true only on success; an empty OTP shows a fixed alert
    /// without any server call.
    /// </summary>
    public async static Task<bool> ExecuteChangeMobileNo(ContentPage page, string otpReferenceNo, string otpPassword,
      EditMobilePage.ChangeMobileFlow flow, RegisterType? registerType, ConfirmOTPCallbackNew otpCallback,
      string changeMobileOnSubmitMessagingTag = null) {

      bool changeSuccess = false;
      FullWaitingSign.ShowWaitingSign(page);
      if (!string.IsNullOrEmpty(otpPassword)) {
        ResultEntity result = null;
        if (flow == EditMobilePage.ChangeMobileFlow.Unauthen) {
          result = await PrinoMex.Current.Connection.CheckOTPChangeMobileNo(otpReferenceNo, otpPassword);
        } else {
          result = await PrinoMex.Current.Connection.CheckOTPChangeMobileNoAuthen(otpReferenceNo, otpPassword);
        }
        if (result == null) {
          page.SafeShowErrorDialog(result);
        } else if (result.IsError()) {
          // M0293 passes the server's ResultID as the reference of the locked OTP. registerType
          // must have a value on this path, because .Value throws InvalidOperationException for a
          // null nullable.
          if (result.ErrorCode == "M0293") {
            string otpReferenceNoToLocked = result.ResultID;
            await ChangeMobileHelper.HandleOtpLockedChangeMobile(page, false, flow, registerType.Value, result, otpCallback, otpReferenceNoToLocked);
          } else {
            page.SafeShowErrorDialog(result);
          }
        } else {

          // Authenticated flows refresh the stored profile in the background after the change. The
          // task is not awaited and a null or error profile is ignored, so the stored profile may
          // be updated after the success page is already shown.
          if (flow != EditMobilePage.ChangeMobileFlow.Unauthen) {
            Task.Run(async() => {
              CustInfoBusEntity profile = await PrinoMex.Current.Connection.GetProfileAccountForChangeMobile();
                if (profile != null && profile.IsError() == false) {
                    PrinoMex.Current.SetProfileAccountForChangeMobile(profile);
                }
            });
          }

          var title = UserProfileResources.ChangeMobile_label_reset_success_online_titile;
          var detail = UserProfileResources.ChangeMobile_label_reset_success_online_detail;
          ImageSource imgSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigPhone.png");
          // The button callback carries the optional messaging tag. The result page then replaces
          // only the current page, not the whole stack.
          var buttonCallback = new ChangeMobileResultAppFromCallback(changeMobileOnSubmitMessagingTag);
          var newPage = new ResultAppFromPage(result,
            title,
            detail,
              imgSource, "", "", buttonCallback,true);
          await page.SafePushAndRemoveCurrentPage(newPage);
          changeSuccess = true;
        }
      } else {
        page.SafeDisplayAlert(null, "please enter otp password.", StringResources.button_ok);
      }
      FullWaitingSign.RemoveWaitingSign(page);
      return changeSuccess;
    }
    #endregion

    #region Change Card Setting
    /// <summary>
    /// Confirms the OTP for adding an account and opens ResultPage in ADD_ACCOUNT state. page must
    /// be a ConfirmOTPNewPage: otherwise the as-cast below yields null and ClearOTP throws. The OTP
    /// entry is cleared right after the server call, before the outcome is checked. A null response
    /// shows a load-failure alert but still returns true; only an error response returns false.
    /// </summary>
    public async static Task<bool> ExecuteAddAccount(ContentPage page, string otpReferenceNo, string otpPassword, AccountEntity entity, bool isrobo) {
      bool result = true;
      FullWaitingSign.ShowWaitingSign(page);
      var otpPwd = otpPassword;
      var response = await PrinoMex.Current.Connection.ConFirmOTP(otpReferenceNo, otpPwd);
      (page as ConfirmOTPNewPage).ClearOTP();
      FullWaitingSign.RemoveWaitingSign(page);
      if (response != null) {
        if (!response.IsError()) {
          Device.BeginInvokeOnMainThread(async () => {
            await page.Navigation.PushAsync(new ResultPage(response, entity, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, isrobo));
          });
        } else {
          Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
          });
          result = false;
        }
      } else {
        Device.BeginInvokeOnMainThread(async () => {
          await page.DisplayAlert(null, StringResources.message_cannot_load_data, NewLoanResources.loan_ok);
        });
      }
      return result;
    }
    #endregion

    #region Manual Voucher
    /// <summary>
    /// Same flow as ExecuteAddAccount for an insurance policy added by policy number and company
    /// code. The ResultPage gets a new AccountEntity typed InsuranceInfo, with isrobo false.
    /// </summary>
    public async static Task<bool> ExecuteAddPolicy(ContentPage page, string otpPassword, string policyNo, string companyCode) {
      bool result = true;
      FullWaitingSign.ShowWaitingSign(page);
      var otpPwd = otpPassword;
      var response = await PrinoMex.Current.Connection.ConfirmOtpManualAddPolicy(otpPwd, policyNo, companyCode);
      (page as ConfirmOTPNewPage).ClearOTP();
      FullWaitingSign.RemoveWaitingSign(page);
      if (response != null) {
        if (!response.IsError()) {
          Device.BeginInvokeOnMainThread(async () => {
            AccountEntity entity = new AccountEntity
            {
              AccType = AccountType.InsuranceInfo
            };
            await page.Navigation.PushAsync(new ResultPage(response, entity, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false));
          });
        } else {
          Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
          });
          result = false;
        }
      } else {
        Device.BeginInvokeOnMainThread(async () => {
          await page.DisplayAlert(null, StringResources.message_cannot_load_data, NewLoanResources.loan_ok);
        });
      }
      return result;
    }
    #endregion

    #region Redeem Point
    /// <summary>
    /// Executes the redeem point get card point by ac c no.
    /// </summary>
    /// <returns><c>true</c>, if redeem point get card point by ac c no was executed, <c>false</c> otherwise.</returns>
    /// <param name="page">Page.</param>
    /// <param name="entity">Entity.</param>
    public async static Task<bool> ExecuteRedeemPoint_GetCardPointByAccNo(Page page, AccountEntity entity) {
      // Loads the card's point balance and the redemption catalogues in parallel, lets the user
      // pick a catalogue from an action sheet, then fetches its products and opens RedeemPage. The
      // method returns true on every path; failures are reported through dialogs instead.
      bool result = true;
      var connection = PrinoMex.Current.Connection;
      FullWaitingSign.ShowWaitingSign(page);
      NavigationUtils.SetMainTabBarEnabled(false);
      AccountEntity accPoint = null; //uses for getting card point in account
      CataloguesList catRedeem = null; //uses for Catalogues

      var _taskRedeem = new List<Task>();
      // Awaiting StartNew with an async lambda yields the inner task, so the list holds the two
      // request tasks themselves and WaitAll waits on the actual calls.
      _taskRedeem.Add(await Task.Factory.StartNew(async () => { //task 1
        accPoint = await connection.GetCardPointByAccNo(entity.AccNo); //Get Card Point by AccNo
      }));
      _taskRedeem.Add(await Task.Factory.StartNew(async () => { //task 2
        catRedeem = await connection.ListCataloguesRedemption(entity.AccNo); //Get Catalogues
      }));
      // Blocks until both requests finish; the spin loop below then only exits when both results
      // are non-null. If either call returns null, an error dialog is shown instead.
      Task.WaitAll(_taskRedeem.ToArray());
      // A null result is passed to ShowErrorDialog as it is. The point balance is checked first,
      // so when both are null only the dialog for the point balance appears.
      if (accPoint == null || catRedeem == null) {
        NavigationUtils.SetMainTabBarEnabled(true);
        Device.BeginInvokeOnMainThread(async () => {
          FullWaitingSign.RemoveWaitingSign(page);
          if (accPoint == null) {
            await ErrorUtils.ShowErrorDialog(page, accPoint);
          } else {
            await ErrorUtils.ShowErrorDialog(page, catRedeem);
          }
        });
        return result;
      }
      var checkTask = true;
      while (checkTask) {
        if (accPoint != null && catRedeem != null) {
          checkTask = false; //Stop while
        }
      }

      NavigationUtils.SetMainTabBarEnabled(true);
      // Both requests succeeded; the catalogue names become the action-sheet options in the order
      // the server returned them.
      if ((!accPoint.IsError()
          && !catRedeem.IsError())) {
        List<string> subModes = new List<string>();
        foreach (var item in catRedeem.Catalogues) {
          subModes.Add(item.CatalogueName);
        }

        // The sheet must be shown on the main thread, so the choice comes back through a
        // TaskCompletionSource. Reading .Result blocks this thread until the user picks or
        // cancels.
        TaskCompletionSource<string> __choose = new TaskCompletionSource<string>();
        Device.BeginInvokeOnMainThread(async () => {
          var subMode = await page.DisplayActionSheet(null, StringResources.button_Cancel, null, subModes.ToArray());
          __choose.SetResult(subMode);
        });
        var subMode = __choose.Task.Result;

        // A dismissed sheet (null or empty) and the Cancel button both end in the else branch,
        // where only the waiting sign is removed.
        if (!string.IsNullOrEmpty(subMode) && subMode != StringResources.button_Cancel) {
          // The selection is matched back by name; if two catalogues share a name, the first one
          // is used.
          var catSelected = catRedeem.Catalogues.Find((item) => { return item.CatalogueName == subMode; });
          RedeemProductList products = await connection.ListProductRedemption(entity.AccNo, catSelected.CatalogueID,
              1, 99999999, 1, 20, null);
          if (!products.IsError()) {
            // The clone, not entity, receives the fetched CardPoint and is the account passed to
            // RedeemPage.
            AccountEntity _account = entity.Clone();
            _account.CardPoint = accPoint.CardPoint;
            // In Thai the trimmed catalogue name gets a leading space before it is placed into the
            // title format.
            if (PrinoMex.Current.Language == "th") {
              Regex regex = new Regex(@"\w*");
              if (regex.IsMatch(subMode.GetValueOrDefault("").Trim())) {
                subMode = " " + subMode.GetValueOrDefault("").Trim();
              }
            }

            string title = string.Format(CreditCardResources.Redeem_page_redeem_for, subMode);
            var newPage = new Views.CreditCard.Redeem.RedeemPage(title, StringResources.button_back, _account, products, "",
          new Views.CreditCard.Redeem.RedeemPageCallback(), Views.CreditCard.Redeem.RedeemPage.RedeemPageState.SelectGiftProduct,
          Views.CreditCard.Redeem.RedeemPage.RedeemPageState.SelectGiftProduct, CreditCardResources.Redeem_label_enter_unit, false);
            // The chosen catalogue's id is set on the page after construction. The waiting sign is
            // removed only after the push completes.
            newPage.CatalogueID = catSelected.CatalogueID;
            Device.BeginInvokeOnMainThread(async () => {
              await page.PushPageWithoutTabBar(newPage);
              FullWaitingSign.RemoveWaitingSign(page);
            });
          } else {
            Device.BeginInvokeOnMainThread(async () => {
              FullWaitingSign.RemoveWaitingSign(page);
              await ErrorUtils.ShowErrorDialog(page, products);
            });
          }
        } else {
          FullWaitingSign.RemoveWaitingSign(page);
        }
      } else {
        // At least one result is an error. The point-balance error is reported if present,
        // otherwise the catalogue error.
        Device.BeginInvokeOnMainThread(async () => {
          FullWaitingSign.RemoveWaitingSign(page);
          if (accPoint.IsError()) {
            await ErrorUtils.ShowErrorDialog(page, accPoint);
          } else {
            await ErrorUtils.ShowErrorDialog(page, catRedeem);
          }
        });
      }
      return result;
    }

    #endregion

    #region Bill Statement
    /// <summary>
    /// Executes the bill statement.
    /// </summary>
    /// <returns><c>true</c>, if bill statement was executed, <c>false</c> otherwise.</returns>
    /// <param name="page">Page.</param>
    /// <param name="entity">Entity.</param>
    public async static Task<bool> ExecuteBillStatement(Page page, AccountEntity entity) {
      // Loads the account's bill statement and opens it. A PDF statement opens in an external
      // viewer on Android and in the in-app ViewFile page on other platforms; otherwise
      // BillStatementPage shows it. Returns false only when the load fails.
      bool result = true;
      FullWaitingSign.ShowWaitingSign(page);
      StatementList statement = await PrinoMex.Current.Connection.ListBillStatement(entity.AccNo, 0);
      FullWaitingSign.RemoveWaitingSign(page);
      if (statement.IsError()) {
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, statement);
        });
        result = false;
      } else {
        Device.BeginInvokeOnMainThread(async () => {
          if (statement.IsViewPDF == true) {
            // Android needs an installed PDF viewer. Without one a fixed alert is shown; otherwise
            // IViewPDF downloads the file at UrlFile and opens it.
            if (Device.RuntimePlatform == "Android") {
              bool isPdfViewer = await DependencyService.Get<IViewPDF>().CheckPDFViewer();
              if (isPdfViewer == false) {
                Device.BeginInvokeOnMainThread(async () => {
                  await page.DisplayAlert(null, "no pdf reader, show error message.", StringResources.button_ok);
                });
              } else {
                await DependencyService.Get<IViewPDF>().PdfDownloadAndViewTask(statement.UrlFile);
              }
            } else {
              var viewFilePage = new ViewFile(new Views.CreditCard.BillStatementPDFFileCallback(statement.UrlFile));
              await NavigationUtils.PushPageWithoutTabBar(page, viewFilePage);
            }
          } else {
            var newPage = new Views.CreditCard.BillStatementPage(entity);
            await NavigationUtils.PushPageWithoutTabBar(page, newPage);
          }
        });
      }
      return result;
    }
    #endregion

    #region Tax Certificate
    /// <summary>
    /// Gets the customer's tax certificate and opens its file the way the bill statement PDF opens.
    /// </summary>
    public async static Task<bool> ExecuteTaxCertificate(Page page) {
      // Returns false only when the certificate request fails. Opening the file is queued
      // afterwards, so a missing PDF viewer still returns true.
      FullWaitingSign.ShowWaitingSign(page);
      StatementList certificate = await PrinoMex.Current.Connection.GetTaxCertificate();
      FullWaitingSign.RemoveWaitingSign(page);
      if (certificate.IsError()) {
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, certificate);
        });
        return false;
      }
      Device.BeginInvokeOnMainThread(async () => {
        if (Device.RuntimePlatform == "Android") {
          if (await DependencyService.Get<IViewPDF>().CheckPDFViewer() == false) {
            await page.DisplayAlert(null, "no pdf reader, show error message.", StringResources.button_ok);
          } else {
            await DependencyService.Get<IViewPDF>().PdfDownloadAndViewTask(certificate.UrlFile);
          }
        } else {
          await NavigationUtils.PushPageWithoutTabBar(page, new ViewFile(new Views.CreditCard.BillStatementPDFFileCallback(certificate.UrlFile)));
        }
      });
      return true;
    }
    #endregion

    #region Version
    /// <summary>
    /// Offers an update when the server version is newer than PrinoMex.Version. The check runs
    /// only on or after the next reminder date. It returns true when the update prompt is shown,
    /// and also when the server sends no version or an exception is thrown; it returns false
    /// otherwise.
    /// </summary>
    public async static Task<bool> ExecuteCheckVersion(ContentPage page) {
      bool result = true;
      ResultEntity entity;
      VersionEntity versionConfig;
      try {
        // A null NextRemindUpdate counts as today, so the server is asked when no reminder date is
        // stored. A reminder date in the future skips the check and returns false.
        if (PrinoMex.Current.NextRemindUpdate.GetValueOrDefault(DateTime.Now).Date <= DateTime.Now.Date) {
          entity = await PrinoMex.Current.Connection.GetConfigVersionApp();
          if (entity.IsError()) {
            result = false;
            return result;
          } else {
            if (string.IsNullOrEmpty(entity.ResultID)) {
              return result;
            }
            // Each version string is split on dots and up to three parts are kept, with missing
            // parts defaulting to "0". For example, server "3.2" gives 3, 2, 0 and device "3.1.9"
            // gives 3, 1, 9; parts beyond the third are ignored.
            var _latestVersion = entity.ResultID.Split('.').ToList();
            var _currentVersion = PrinoMex.Version.Split('.').ToList();
            string my1 = "0", my2 = "0", my3 = "0";
            string m1 = "0", m2 = "0", m3 = "0";
            if (_latestVersion != null && _latestVersion.Count > 0) {
              my1 = _latestVersion[0];
            }
            if (_latestVersion != null && _latestVersion.Count > 1) {
              my2 = _latestVersion[1];
            }
            if (_latestVersion != null && _latestVersion.Count > 2) {
              my3 = _latestVersion[2];
            }
            if (_currentVersion != null && _currentVersion.Count > 0) {
              m1 = _currentVersion[0];
            }
            if (_currentVersion != null && _currentVersion.Count > 1) {
              m2 = _currentVersion[1];
            }
            if (_currentVersion != null && _currentVersion.Count > 2) {
              m3 = _currentVersion[2];
            }
            versionConfig = new VersionEntity(my1, my2, my3);
            VersionEntity versionCurrent = new VersionEntity(m1, m2, m3);
            // The prompt opens when the server is newer at the first part that differs. Server
            // 3.2.0 against device 3.1.9 has an equal major and a greater minor, so it matches the
            // second clause. Server 3.1.9 against device 3.2.0 matches no clause and returns
            // false.
            if (versionConfig.MajorVersion > versionCurrent.MajorVersion
              || (versionConfig.MajorVersion >= versionCurrent.MajorVersion
                && versionConfig.MinorVersion > versionCurrent.MinorVersion)
              || (versionConfig.MajorVersion >= versionCurrent.MajorVersion
                && versionConfig.MinorVersion >= versionCurrent.MinorVersion
                && versionConfig.SubMinorVersion > versionCurrent.SubMinorVersion)) {
              Device.BeginInvokeOnMainThread(async () => {
                await page.Navigation.PushModalAsync(new UpdateVersionAlertPage(entity, versionConfig));
              });
              result = true;
              return result;
            } else {
              result = false;
              return result;
            }
          }
        } else {
          result = false;
          return result;
        }
      } catch (Exception) {
      }
      // Any exception thrown above, for example from a null entity or while building
      // VersionEntity, is swallowed, and the method returns the initial true.
      return result;
    }
    #endregion

    /// <summary>
    /// Sends an RTP request, passing the OTP password before the reference as RequestSendRTP takes
    /// them. On success TransferResultPage gets a RequestResultPageCallBack carrying both accounts
    /// and their images. Failures follow the usual unsuccess-page or dialog split.
    /// </summary>
    public async static Task<bool> ExecuteRequestSendRTP(
          ContentPage page, string otpReferenceNo, string otpPasword, RTPTransactionEntity _transaction, RTPRegisterInfoEntity _fromAccount, AccountEntity _toAccount,
            ImageSource fromAccountImageSource, ImageSource toAccountImageSource) {

      FullWaitingSign.ShowWaitingSign(page);
      RTPTransactionEntity response = new RTPTransactionEntity();
      response = await PrinoMex.Current.Connection.RequestSendRTP(otpPasword, otpReferenceNo);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page,
          new TransferResultPage(response, null, false, new Views.RTP.RequestResultPageCallBack(_fromAccount, _toAccount, fromAccountImageSource, toAccountImageSource)));
      });
      return true;
    }

    /// <summary>
    /// Pays an RTP request. The three special error codes go to the TransactionLimit failure page,
    /// as in the transfer methods. Unlike the other methods, an unsuccess result is pushed without
    /// the tab bar on top of the current stack instead of replacing it.
    /// </summary>
    public async static Task<bool> ExecuteRequestPaymentRTP(
          ContentPage page, string otpReferenceNo, string otpPasword, TransactionEntity _transaction, RTPRequest currentMode,
            ImageSource fromAccountImageSource, ImageSource toAccountImageSource) {

      FullWaitingSign.ShowWaitingSign(page);
      TransactionEntity response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.RequestPaymentRTP(otpPasword, otpReferenceNo);
      if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537") {
        Device.BeginInvokeOnMainThread(async () => {
          string title = TransactionLimitResources.content_unsuccessful_transaction;
          string errMsg = response.ErrorMessage;
          ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
          FullWaitingSign.RemoveWaitingSign(page);
          await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.TransactionLimit.TransactionCorrectPage(title, errMsg, image));
        });
        return true;
      }
      // For all other outcomes the sign is removed before navigating, and errors without the
      // unsuccess flag return false.
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushPageWithoutTabBar(page, new TransferUnsuccessPage(response, true));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }
      else {
        Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.RTP.RTPTransferResultPage(
            currentMode, response, fromAccountImageSource, toAccountImageSource));
        });
      }
      return true;
    }

    #region Pay Loan Partial or Full
    /// <summary>
    /// Starts paying a loan. iFin loans first ask whether to pay from a savings account or through
    /// another channel; KPC loans go straight to the amount page. Returns false for Cancel and for
    /// any other account type, and true otherwise, including when the barcode request fails.
    /// </summary>
    public async static Task<bool> ExecutePopulatePaymentLoan(Page page, AccountEntity account) {
      FullWaitingSign.ShowWaitingSign(page);
      if (account.AccType == AccountType.iFinLoan) {
        List<string> displayData = new List<string>();
        displayData.Add(NewLoanResources.LoanPayment_menu_payment_by_savings_account);
        displayData.Add(NewLoanResources.LoanPayment_menu_other_payment_channel);
        // The action sheet runs on the main thread and its choice comes back through a
        // TaskCompletionSource; .Result blocks the calling thread until the user answers. The
        // waiting sign is removed just before the sheet appears.
        TaskCompletionSource<string> __choose = new TaskCompletionSource<string>();
        Device.BeginInvokeOnMainThread(async () => {
                FullWaitingSign.RemoveWaitingSign(page);
                var actionResult = await page.DisplayActionSheet(null, StringResources.button_Cancel, null, displayData.ToArray());
            __choose.SetResult(actionResult);
        });
        var actionPopup = __choose.Task.Result;
        if (actionPopup == StringResources.button_Cancel) {
          return false;
        }
        if (actionPopup == NewLoanResources.LoanPayment_menu_payment_by_savings_account) {
            AccountEntity mainAccount = null;
            AccountEntity toAccount = account;
            // The source account comes from the carousel's already loaded accounts when the page
            // sits in an AccountDetailCarouselPage, otherwise from a fresh account-list request.
            // In both cases the primary Saving, Current, eSaving or DSaving account is chosen
            // first, then the first account of those types. If there is none, mainAccount stays
            // null and is passed as it is.
            if (page.Parent != null && page.Parent is AccountDetailCarouselPage
                    && (page.Parent as AccountDetailCarouselPage)._accounts != null) {
                var accountList = (page.Parent as AccountDetailCarouselPage)._accounts;
                if (accountList != null && accountList.Count > 0) {
                    mainAccount = accountList.Find((item) => {
                        return item.PrimaryAcc == true && (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                    });
                }
                if (mainAccount == null) {
                    mainAccount = accountList.Find((item) => {
                        return (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                    });
                }
            } else {
                //Get Main account to set as From account.
                var listAccount = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 3, false);
                if (listAccount != null && listAccount.Account != null && listAccount.Account.Count > 0) {
                    mainAccount = listAccount.Account.Find((item) => {
                        return item.PrimaryAcc == true && (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                    });
                    if (mainAccount == null) {
                        mainAccount = listAccount.Account.Find((item) => {
                            return (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                        });
                    }
                }
            }
            Device.BeginInvokeOnMainThread(async () => {
                var newPage = new Views.CreditCard.PaymentSelectAmountPage(toAccount, mainAccount);
                await NavigationUtils.PushPageWithoutTabBar(page, newPage);
            });
            return true;
        } else {
            // The other channel generates a payment barcode for MinimumPayment; a null barcode is
            // passed to the error dialog.
            FullWaitingSign.ShowWaitingSign(page);
            var barcode = await PrinoMex.Current.Connection.GenerateBarcodePaymentIFin(account.AccNo, account.MinimumPayment);
            FullWaitingSign.RemoveWaitingSign(page);
            if (barcode != null && !barcode.IsError()) {
                var newPage = new IFinLoanPaymentBarcodePage(account, barcode);
                Device.BeginInvokeOnMainThread(async () => {
                    await NavigationUtils.PushPageWithoutTabBar(page, newPage);
                });
            } else {
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(page, barcode);
                });
            }
            return true;
        }
      } else if (account.AccType == AccountType.KPCLoan) {
        // KPC loans skip the choice and use the same source-account lookup as the iFin savings
        // option.
        FullWaitingSign.RemoveWaitingSign(page);
          AccountEntity mainAccount = null;
          AccountEntity toAccount = account;
          if (page.Parent != null && page.Parent is AccountDetailCarouselPage
                  && (page.Parent as AccountDetailCarouselPage)._accounts != null) {
              var accountList = (page.Parent as AccountDetailCarouselPage)._accounts;
              if (accountList != null && accountList.Count > 0) {
                  mainAccount = accountList.Find((item) => {
                      return item.PrimaryAcc == true && (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                  });
              }
              if (mainAccount == null) {
                  mainAccount = accountList.Find((item) => {
                      return (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                  });
              }
          } else {
              //Get Main account to set as From account.
              var listAccount = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, 3, false);
              if (listAccount != null && listAccount.Account != null && listAccount.Account.Count > 0) {
                  mainAccount = listAccount.Account.Find((item) => {
                      return item.PrimaryAcc == true && (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                  });
                  if (mainAccount == null) {
                      mainAccount = listAccount.Account.Find((item) => {
                          return (item.AccType == AccountType.Saving || item.AccType == AccountType.Current || item.AccType == AccountType.eSaving || item.AccType == AccountType.DSaving);
                      });
                  }
              }
          }
          Device.BeginInvokeOnMainThread(async () => {
              var newPage = new Views.CreditCard.PaymentSelectAmountPage(toAccount, mainAccount);
              await NavigationUtils.PushPageWithoutTabBar(page, newPage);
          });
          return true;
      }
      // Any other account type reaches this point without navigating anywhere.
      return false;
    }
    #endregion

    #region Register
    /// <summary>
    /// Completes registration. It sets the PIN the user entered, stores the returned identity on
    /// the device, then logs in automatically with that same PIN. Returns true once the identity is
    /// stored, even if the automatic login fails; every failure before that point returns false.
    /// </summary>
    public async static Task<bool> ExecuteRegister(ConfirmOTPNewPage page, RegisterProduct registerProduct) {
      RegisterResultEntity result = await PrinoMex.Current.Connection.RegisterPin(page.FirstPin);

      // A null result or an error without the unsuccess flag shows a dialog, then removes the OTP
      // page itself from the stack and hides its waiting sign.
      if (result == null ||
          (result.IsError() && result.IsUnsuccessPage != true)) {
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, result);
          page.Navigation.RemovePage(page);
          page.UpdateWaitingSign(false);
        });
        return false;
      }
      // An error flagged for the unsuccess page shows RegisterResultPage with the server result
      // and returns false.
      if (result.IsError() == true &&
          result.IsUnsuccessPage == true) {
        GoToRegisterResultPage(page, new RegisterResultPage(result, registerProduct));
        return false;
      }

      //Register Success Result Page
      string guid = result.Guid;
      string token = result.Token;
      string custId = result.CustID;
      string custMd5 = result.CustMD5;

      //If something wrong, custId, custMd5: null, ...
      if (custId.IsNullOrWhiteSpace() ||
            custMd5.IsNullOrWhiteSpace() ||
                guid.IsNullOrWhiteSpace() ||
                    token.IsNullOrWhiteSpace()) {

        // If any of the four identity values is missing or blank, a local failure result with code
        // X9999 and the add_new_device_unsuccess text is shown on the register result page.
        // SetUserOnDevice is not called in that case.
        ResultEntity unsuccessResult = new ResultEntity() {
          Result = false,
          ErrorCode = "X9999",
          ErrorMessage = StringResources.add_new_device_unsuccess
        };
        Page nextPage = new RegisterResultPage(unsuccessResult, registerProduct);
        GoToRegisterResultPage(page, nextPage);
        return false;
      }

      // SetUserOnDevice already shows its own error, so here the user is only sent back to the
      // login page and the card-face flag is reset.
      if (!(await SetUserOnDevice(custId, custMd5, guid, token).ConfigureAwait(false))
            .isSuccess) {
        Device.BeginInvokeOnMainThread(async () => {
          await LoginLogoutUtils.BackToLoginPage();
        });
        RegisterHelper.cardFaceFromRegister = false;
        return false;
      }

      //Must Set here because login will read Cust. form Setting.
      PrinoMex.Current.Connection.CustomerID = custId;
      // The success page is built before login so it can serve either as the next page of the
      // touch ID setup or as the page shown directly.
      RegisterResultPage registerSuccessPage = new RegisterResultPage(new ResultEntity() { Result = true }
                                                               , registerProduct);
      // The automatic login uses the stored MD5 customer id and the PIN just registered, with no
      // waiting sign of its own and no next-page navigation.
      bool isLoginSuccess = await LoginLogoutUtils.LogIn(new LoginParam {
        CurrentPage = page,
        CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
        Password = page.FirstPin,
        LoginBy = LoginBy.Automatic,
        LoginType = LoginType.PIN,
        LoginForm = "Register",
        IsNextPage = false,
        UseWaitingSign = false
      });
      if (isLoginSuccess) {
        // When touch ID is available, the user goes through LoginTouchSetupPage first, and its
        // next page is the success page. Its two appearing events post register analytics for the
        // enable screen and the success screen.
        if (LoginLogoutUtils.IsTouchIDEnabled()) {
          var vmParameters = new ViewModels.Login.LoginTouchSetupParam {
            NextTouchIdPageParam = {
              NextPage = registerSuccessPage
            }
          };
          vmParameters.PageAppearing += (sender, e) => {
            RegisterAnalyticHelper.PostPageEnableTouchId(registerProduct);
          };
          vmParameters.ResultPageAppearing += (sender, e) => {
            RegisterAnalyticHelper.PostPageTouchIdSuccess(registerProduct);
          };

          Page nextPage = NavigationUtils.InitializePage<LoginTouchSetupPage, ViewModels.Login.LoginTouchSetupViewModel>(vmParameters);
          GoToRegisterResultPage(page, nextPage);
        } else {
          GoToRegisterResultPage(page, registerSuccessPage);
        }
      } else {
        // A failed login still shows the success page, flagged to go back to the login screen
        // afterwards.
        registerSuccessPage.IsBackToLoginAfterSuccess = true;
        GoToRegisterResultPage(page, registerSuccessPage);
      }
      return true;
    }

    /// <summary>
    /// Replaces the navigation stack with nextPage on the main thread, then resets
    /// RegisterHelper.cardFaceFromRegister and hides the OTP page's waiting sign. ExecuteRegister
    /// uses it for every result page, but not for the early error dialog or the SetUserOnDevice
    /// failure.
    /// </summary>
    private static void GoToRegisterResultPage(ConfirmOTPNewPage page, Page nextPage) {
      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page, nextPage);
        RegisterHelper.cardFaceFromRegister = false;
        page.UpdateWaitingSign(false);
      });
    }
    #endregion

    #region TA
    /// <summary>
    /// Confirms a TA payment through BillPayment with a null reference. On success
    /// SubmitPDPAConsentTA is awaited on the main thread before TAResult replaces the stack, so the
    /// result page appears only after the consent call returns.
    /// </summary>
    public async static Task<bool> ExecuteTAPayment(ContentPage page, string otpReferenceNo, string otpPasword, BillerEntity _biller,
      TransactionEntity _transaction, bool _isFavorite, ImageSource fromimage, ImageSource toimage) {
      FullWaitingSign.ShowWaitingSign(page);
      var response = new TransactionEntity();
      response = await PrinoMex.Current.Connection.BillPayment(otpReferenceNo, otpPasword, null);
      if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537") {
        Device.BeginInvokeOnMainThread(async () => {
          string title = TransactionLimitResources.content_unsuccessful_transaction;
          string errMsg = response.ErrorMessage;
          ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
          FullWaitingSign.RemoveWaitingSign(page);
          await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.TransactionLimit.TransactionCorrectPage(title, errMsg, image));
        });
        return true;
      }
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }
      new SubmitPolicyResultList();
      Device.BeginInvokeOnMainThread(async () => {
        await PrinoMex.Current.Connection.SubmitPDPAConsentTA();
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TAResult(response, _biller, _isFavorite, fromimage, toimage));
      });
      return true;
    }
    #endregion

    /// <summary>
    /// Confirms a BScanC payment with the token and verification key plus the OTP. Success shows
    /// TransferResultPage with the favourite flag true.
    /// </summary>
    public async static Task<bool> ExecuteBScanC(ContentPage page, string otpReferenceNo, string otpPasword, string tokenID, string keyVerify, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);
      TransactionEntity response = await PrinoMex.Current.Connection.BScanCPayment(tokenID, keyVerify, otpReferenceNo, otpPasword);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          // An unsuccess result is set to the BScanCPay type before TransferUnsuccessPage receives
          // it, whatever type the server returned.
          if(response.TransactionType != TransactionType.BScanCPay) {
            response.TransactionType = TransactionType.BScanCPay;
          }
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, null, true, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }

    #region Lend/Withdraw/Deposit - Transfer
    /// <summary>
    /// Confirms a coop loan transfer with the OTP password only. Outcomes follow the standard
    /// split, and the result page gets the favourite flag true.
    /// </summary>
    public async static Task<bool> ExecuteCoopLoanTranfer(ContentPage page, string otpPasword,ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);
      TransactionEntity response = await PrinoMex.Current.Connection.CoopLoan(otpPasword);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
            Device.BeginInvokeOnMainThread(async () => {
              await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
            await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, null, true, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }

    public async static Task<bool> ExecuteCoopLoanPayment(
        ContentPage page, string otpReferenceNo, string otpPasword, BillerEntity _biller, TransactionEntity _transaction, bool _isFavorite
          ,ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);
      // The destination names are copied from the request onto the response before the error
      // check, so both the unsuccess page and the result page receive them. _isFavorite is forced
      // to true on success.
      TransactionEntity response = await PrinoMex.Current.Connection.CoopLoanPayment(otpPasword);
      response.ToAccNameEN = _transaction.ToAccNameEN;
      response.ToAccNameTH = _transaction.ToAccNameTH;
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
          _isFavorite = true;
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, _biller, _isFavorite, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }

    /// <summary>
    /// Coop withdrawal has the same shape as ExecuteCoopLoanTranfer, calling CoopWithdraw.
    /// </summary>
    public async static Task<bool> ExecuteCoopWithdrawTranfer(ContentPage page, string otpPasword, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);
      TransactionEntity response = await PrinoMex.Current.Connection.CoopWithdraw(otpPasword);
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, null, true, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }

    public async static Task<bool> ExecuteCoopDeposit(
        ContentPage page, string otpReferenceNo, string otpPasword, BillerEntity _biller, TransactionEntity _transaction, bool _isFavorite
          ,ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) {
      FullWaitingSign.ShowWaitingSign(page);
      // Coop deposit has the same shape as ExecuteCoopLoanPayment: it copies the destination names
      // and forces the favourite flag.
      TransactionEntity response = await PrinoMex.Current.Connection.CoopDeposit(otpPasword);
      response.ToAccNameEN = _transaction.ToAccNameEN;
      response.ToAccNameTH = _transaction.ToAccNameTH;
      FullWaitingSign.RemoveWaitingSign(page);
      if (response.IsError()) {
        if (response.IsUnsuccessPage == true) {
          Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
          });
          return true;
        }
        Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(page, response);
        });
        return false;
      }

      Device.BeginInvokeOnMainThread(async () => {
          _isFavorite = true;
        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, _biller, _isFavorite, fromAccountImageSource, toAccountImageSource));
      });
      return true;
    }
    #endregion

    #region Direct Pay
        /// <summary>
        /// Links an account to Direct Pay with the token and the OTP password. Unsuccess results
        /// use the Direct Pay failure page and return true; it shows one button for M0293 and two
        /// otherwise. Other errors show a dialog and return false.
        /// </summary>
        public async static Task<bool> ExecuteDirectPayRegister(ContentPage page, string otpReferenceNo, string otpPasword, string directpayToken, AccountEntity _account) {
            FullWaitingSign.ShowWaitingSign(page);
            ResultEntity response = await PrinoMex.Current.Connection.RegisterDirectPayAsync(directpayToken, _account.AccNo, otpPasword);
            FullWaitingSign.RemoveWaitingSign(page);
            if (response.IsError()) {
                if (response.IsUnsuccessPage == true) {
                    bool _isShowTwoButton = true;
                    if(response.ErrorCode == "M0293") {
                        _isShowTwoButton = false;
                    }
                    Device.BeginInvokeOnMainThread(async () => {
            
                        await ErrorUtils.DirectPayShowUnsuccessPage("failure", response.ErrorCode, response.ErrorMessage, MakeAPayResources.directpay_error_title, false, _isShowTwoButton, true);
                    });
                    return true;
                }
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(page, response);
                });
                return false;
            }

            Device.BeginInvokeOnMainThread(async () => {
                await ErrorUtils.DirectPayShowSuccessPage("success", MakeAPayResources.directpay_success_title, false, false);
            });
            return true;
        }

    /// <summary>
    /// Starts the ePay authorisation flow for a deep link, push notification or QR source. It reads
    /// the ref key and authorisation type from PrinoMex.Current, asks PreTermPage about the source,
    /// and on success replaces the stack with the ePay terms page. It is async void, so callers
    /// cannot await it and its exceptions are not returned to them.
    /// </summary>
    public async static void ExecuteEPayAuthen(Page currentPage, string sourceForm)
    {
        FullWaitingSign.ShowWaitingSign(currentPage);
      ResultEntity preResult = new ResultEntity();
      string header = "";
      string refKey = "";
      int authenTypeParam = 0;
      bool CheckIsNumber = false;
      if (sourceForm == "deeplink")
      {
        refKey = PrinoMex.Current.EPayQrRefKey;
                // For deep links the stored type must already be a number string; the other two
                // sources parse it as an enum name or number.
                CheckIsNumber = int.TryParse(PrinoMex.Current.EPayAuthenType, out authenTypeParam);
      }
      if (sourceForm == "pushNoti")
      {
        refKey = PrinoMex.Current.EPayQrRefKey;
                AutherizeType item;
                // If Enum.TryParse fails, item keeps its default value and that number still
                // parses. CheckIsNumber is therefore true for these sources, and the value is
                // checked by IsDefined below.
                Enum.TryParse<AutherizeType>(PrinoMex.Current.EPayAuthenType, out item);
                CheckIsNumber = int.TryParse(((int)item).ToString(), out authenTypeParam);
      }
      else if(sourceForm == "qr")
      {
        refKey = PrinoMex.Current.EPayQrRefKey;
                AutherizeType item;
                Enum.TryParse<AutherizeType>(PrinoMex.Current.EPayAuthenType, out item);
                CheckIsNumber = int.TryParse(((int)item).ToString(), out authenTypeParam);
      }
      if (CheckIsNumber)
      {
        // Numbers outside the enum become INVALID_AUTH. That value reaches the default case, which
        // queues the unsuccess page with the still-empty preResult, and the method then goes on to
        // call PreTermPage anyway.
        if (!Enum.IsDefined(typeof(AutherizeType), authenTypeParam))
        {
          authenTypeParam = (int)AutherizeType.INVALID_AUTH;
        }
        AutherizeType parseAuthenType = (AutherizeType) authenTypeParam;
        switch (parseAuthenType)
        {
          case AutherizeType.REGISTER:
            header = EPayAuthenResources.tc_header_register;
            break;
          case AutherizeType.FORGOT_PASSWORD:
            header = EPayAuthenResources.tc_header_forgot;
            break;
          case AutherizeType.REGISTER_DIRECT:
            header = EPayAuthenResources.tc_header_direct;
            break;
          default:
            Device.BeginInvokeOnMainThread(async () => {
            await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new TransferUnsuccessPage(preResult, true));
            });
            break;
        }
        if (sourceForm == "deeplink")
        {
          ResultEntity deepLinkPre = await PrinoMex.Current.Connection.PreTermPage(sourceForm, refKey, (AutherizeType) authenTypeParam);
          preResult = deepLinkPre;
        }
        else if (sourceForm == "pushNoti")
        {
          ResultEntity deepLinkPre = await PrinoMex.Current.Connection.PreTermPage(sourceForm, refKey, (AutherizeType) authenTypeParam);
          preResult = deepLinkPre;
        }
        else if (sourceForm == "qr")
        {
          // QR requests send an empty ref key. Any source other than the three names queues the
          // unsuccess page and keeps the empty preResult.
          ResultEntity deepLinkPre = await PrinoMex.Current.Connection.PreTermPage(sourceForm, "", (AutherizeType) authenTypeParam);
          preResult = deepLinkPre;
        }
        else{
           Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new TransferUnsuccessPage(preResult, true));
          });
        }
      }
      else
      {
        Device.BeginInvokeOnMainThread(async () => {
        await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new TransferUnsuccessPage(preResult, true));
        }); 
      }
      FullWaitingSign.RemoveWaitingSign(currentPage);
      // The branch depends on preResult.IsError() for whatever preResult holds at this point,
      // including the initial new ResultEntity when no request was made.
      if (!preResult.IsError())
      {
            // The terms page is pushed with the register header set just before and with
            // EPayTermAndCondition as its callback. The push is awaited directly here rather than
            // queued on the main thread.
            FullWaitingSign.ShowWaitingSign(currentPage);
            header = EPayAuthenResources.tc_header_register;
        EPayTermAndCondition newPage = new EPayTermAndCondition();
        TermandConditionsPageCallBack tCCallBack = newPage;
        TermandConditionsPage termsNewPage = new TermandConditionsPage(SubTypeTermandConditions.EPayTermAndCon, tCCallBack, header, null, TermandConditionsPage.NavigationBarMode.Close);
        await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new TermandConditionsPage(SubTypeTermandConditions.EPayTermAndCon, tCCallBack, header, null, TermandConditionsPage.NavigationBarMode.Close));
                FullWaitingSign.RemoveWaitingSign(currentPage);
      }
      else
      {
        // A failed PreTermPage result shows the unsuccess page when flagged and an error dialog
        // otherwise; both are queued on the main thread.
        if (preResult.IsUnsuccessPage == true)
        {
          Device.BeginInvokeOnMainThread(async () => {
          await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new TransferUnsuccessPage(preResult, true));
          });
        }
        else
        {
          Device.BeginInvokeOnMainThread(async () => {
          await ErrorUtils.ShowErrorDialog(currentPage, preResult);
          });
        }
      }

    }

    #region Withdraw Consent
    /// <summary>
    /// Confirms withdrawal of consent, with an optional PIN. Returns true only when there is no
    /// error and WithdrawResult is true. An error-free response whose WithdrawResult is false or
    /// null shows the unexpected-error popup instead.
    /// </summary>
    public async static Task<bool> ExecuteConfirmWithdrawConsent(ContentPage page, string pin = null) {
      WithdrawResultEntity result = await PrinoMex.Current.Connection.ConfirmWithdrawConsent(pin);
      bool isSuccess = false;
      if (result == null) {
        page.SafeShowErrorDialog(result);
      } else {
        if (result.IsError()) {
          // M0293 goes to HandleCasePinLocked before the unsuccess flag is checked.
          if (result.ErrorCode == "M0293") {
            await HandleCasePinLocked(page, result);
          } else if (result.IsUnsuccessPage == true) {
            await page.SafePushAsync(new WithdrawConsentUnsuccessPage(result));
          } else {
            page.SafeShowErrorDialog(result);
          }
        } else {
          if (result.WithdrawResult != true) {
            ErrorUtils.PopupUnexcpectedError(page, result);
          } else {
            await page.SafePushAsync(new WithdrawConsentSuccessPage(result));
            isSuccess = true;
          }
        }
      }

      return isSuccess;
    }

    /// <summary>
    /// Starts the error dialog and removes the waiting sign while it is open, then waits for the
    /// dialog to be dismissed. It then shows the sign again while navigating to the unlock PIN
    /// setting page.
    /// </summary>
    private async static Task HandleCasePinLocked(ContentPage page, BaseEntity confirmResult) {
      var showErrorTask = page.SafeShowErrorDialog(confirmResult);
      FullWaitingSign.RemoveWaitingSign(page);
      await showErrorTask;
      FullWaitingSign.ShowWaitingSign(page);
      await PDPAHelper.GoToUnlockPinSettingPage(page);
      FullWaitingSign.RemoveWaitingSign(page);
    }
    #endregion

    #region <<Bill Alert>>
    /// <summary>
    /// Pays a bill alert through PaymentBillAlert with the OTP and the transaction's RefNo. The
    /// outcome rules match ExecuteBillPayment, including the three special codes routed to the
    /// TransactionLimit page.
    /// </summary>
    public async static Task<bool> ExecuteBillAlertPayment(ContentPage page, string otpReferenceNo, string otpPasword
        , BillerEntity _biller, TransactionEntity _transaction, bool _isFavorite, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null)
    {
        FullWaitingSign.ShowWaitingSign(page);
        var response = await PrinoMex.Current.Connection.PaymentBillAlert(otpReferenceNo, otpPasword, _transaction.RefNo);
        if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537")
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                string title = TransactionLimitResources.content_unsuccessful_transaction;
                string errMsg = response.ErrorMessage;
                ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                FullWaitingSign.RemoveWaitingSign(page);
                await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.TransactionLimit.TransactionCorrectPage(title, errMsg, image));
            });
            return true;
        }
        FullWaitingSign.RemoveWaitingSign(page);
        if (response.IsError())
        {
            if (response.IsUnsuccessPage == true)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(response));
                });
                return true;
            }
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ErrorUtils.ShowErrorDialog(page, response);
            });
            return false;
        }

        Device.BeginInvokeOnMainThread(async () =>
        {
            await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferResultPage(response, _biller, _isFavorite, fromAccountImageSource, toAccountImageSource));
        });
        return true;
    }
    #endregion

  }


    #endregion
}
