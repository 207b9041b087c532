/*
 * Routes menu codes chosen in the app's menus to their actions and holds helpers that those
 * actions share. ExecuteMenu handles the charge-bill sticker popup and the tax certificate itself
 * and passes every other code to ProcessMenu. GotoCar4CashPage loads Car4Cash settings and the
 * user's applications, then opens the page that matches the server's flag. IsRemoved decides which
 * codes are hidden, SortAccountForAccountDetail orders accounts by group, and GetReConfirmPINPage
 * picks between a PIN page and the requested page. The private credit-card helpers share one
 * pattern: fetch accounts under a waiting sign, let the user pick a card through ChooseCreditCard,
 * then run a TransactionUtil action or show a no-card alert.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.Core;
using BrasaRex.ServiceProxy;
using BrasaRex.Views;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Car4Cash;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public partial class MenuUtils
    {
        /// <summary>
        /// Static, so one value is shared by every caller of this partial class.
        /// </summary>
        static bool _isProcessing;
        /// <summary>
        /// The open-account flows that menus "36" and "53" last read from the request state
        /// (NDIDUtils.GetflowNDID_OpenAccount / GetflowNDID_OpenAccountJHW); written, never read.
        /// </summary>
        static object resultNDID, resultNDIDJHW;
        /// <summary>
        /// This is async void, so the caller cannot await it, and exceptions that escape it are not
        /// returned to the caller. Menus "1" and "21" are handled here; every other code goes to
        /// ProcessMenu.
        /// </summary>
        public static async void ExecuteMenu(Page currentPage, string menu, CancellationToken cancelThead = default)
        {
            switch (menu)
            {

                #region chargebills
                case "1":

                    // Reads the general system config list; if it is null, has no Configs, or
                    // lacks PATH_CHARGE_BILL_STICKER, path stays empty and the popup still opens
                    // with that empty path.
                    SystemConfigList systemConfig = await PrinoMex.Current.Connection.GetSystemConfig();
                    string path = "";
                    if (systemConfig != null)
                    {
                        if (systemConfig.Configs != null)
                        {
                            // If the key appears more than once, the last entry wins because each
                            // match overwrites path.
                            foreach (SystemConfigEntity config in systemConfig.Configs)
                            {
                                switch (config.ConfigName)
                                {
                                    case SyrorelConstants.PATH_CHARGE_BILL_STICKER:
                                        path = config.ConfigValue;
                                        break;
                                }
                            }
                        }

                    }
                    // The current page's class name is passed as the popup's third argument.
                    await currentPage.DisplayWebPopUp(StringResources.Sticker_and_Chargebills_Display_MainFunc_path_DetailsTitle, path, currentPage.GetType().Name);

                    break;
                #endregion

                #region Query tax certificate

                case "21":

                    // Menu 21 goes straight to the tax-certificate flow with no config lookup and
                    // no waiting sign here.
                    TransactionUtil.ExecuteTaxCertificate(currentPage);

                    break;
                #endregion

                #region more menu page -----------
                default:
                    // Every code other than 1 and 21 ends here, with the cancellation token passed
                    // on.
                    await ProcessMenu(menu, currentPage, cancelThead);
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// Steps run in this order: post an analytics event, reject three listed iPhone models,
        /// check the circuit breaker for this menu, load Car4Cash config into
        /// Car4CashDetailModel.CurrentDetail, then load the application list into
        /// Car4CashDraftModel.ListApplication and navigate by its flag. Once the waiting sign is
        /// shown, the finally block removes it on every exit, including the early returns.
        /// </summary>
        public static async Task GotoCar4CashPage(Page currentPage, string menu)
        {
            // Posted before any check, so the event is recorded even when the device is rejected
            // or the breaker stops the menu.
            PrinoMex.Current.PostEvent("ApplyCar4Cash", "ClickApplyCar4CashMenu", "Y");

            if (Device.RuntimePlatform == Device.iOS)
            {
                var temp = DeviceInfo.Current.DeviceModelHardwareString;
                // Compares the hardware string exactly; any other model, including an unrecognised
                // string, continues.
                if (temp == "iPhone 4S" || temp == "iPhone 5" || temp == "iPhone 5C")
                {
                    await currentPage.DisplayAlert(null, Resources.DigitalLendingResources.error_message_device_not_supported, StringResources.button_ok);
                    return;
                }
            }

            // The whole flow runs only when this returns true; on false the method ends without
            // showing anything itself.
            if (PrinoMex.Current.isCircuitBreaker(menu, currentPage, true, "MENU"))
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(currentPage);

                    SystemConfigList systemConfig4C = await PrinoMex.Current.Connection.C4CListSystemConfig();
                    if (!systemConfig4C.IsError())
                    {
                        if (systemConfig4C.Configs != null)
                        {
                            foreach (SystemConfigEntity config in systemConfig4C.Configs)
                            {
                                switch (config.ConfigName)
                                {
                                    case "PATH_PRODUCT_DETAIL":
                                        Car4CashDetailModel.CurrentDetail.C4CSystemConfig.PathProductDetail = config.ConfigValue;
                                        break;
                                    case "C4C_APPLY_MIN":
                                        Car4CashDetailModel.CurrentDetail.C4CSystemConfig.C4CApplyMin = Convert.ToDouble(config.ConfigValue);
                                        break;
                                    case "CAR_INTEREST_INSURANCE":
                                        Car4CashDetailModel.CurrentDetail.C4CSystemConfig.CarInterestInsurance = Convert.ToDouble(config.ConfigValue);
                                        break;
                                    case "CAR_INTEREST_DEBT":
                                        Car4CashDetailModel.CurrentDetail.C4CSystemConfig.CarInterestDebt = Convert.ToDouble(config.ConfigValue);
                                        break;
                                    case "C4C_MIN_INCOME":
                                        Car4CashDetailModel.CurrentDetail.C4CSystemConfig.C4CMinIncome = Convert.ToDouble(config.ConfigValue);
                                        break;
                                }
                            }
                        }
                    }
                    else //error or unsuccess link
                    {
                        //มาตรการด่านแรกถ้าพัง URL
                        if (systemConfig4C.IsUnsuccessPage == true)
                        {
                            // An unsuccess-page result shows Car4CashSuccessPage in Unsuccess mode
                            // with the server's message, and the flow ends.
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, systemConfig4C.ErrorMessage, Car4CashResources.car4cashsuccesspage_applyunsuccess_title, false, true, Car4CashResources.homebutton));
                            return;
                        }
                        else//error case อื่นๆ
                        {
                            //Re-download App from App Store
                            if (systemConfig4C.ErrorCode == "M0612")
                            {
                                // The alert is shown on the navigation's current page rather than
                                // on currentPage; only OK leads to the store and then back to the
                                // overview or login page.
                                if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, systemConfig4C.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage(); //After redirecting to AppStore, BrasaRex should back to overview page
                                }
                                // Cancel also ends the flow; the finally block still removes the
                                // waiting sign.
                                return;
                            }
                            else //error service อื่นๆ
                            {
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                await ErrorUtils.ShowErrorDialog(currentPage, systemConfig4C);
                                return;
                            }
                        }


                    }

                    // Stored in a static model so the Car4Cash pages opened below can read the
                    // same list.
                    Car4CashDraftModel.ListApplication = await PrinoMex.Current.Connection.C4CListApplication();
                    if (!Car4CashDraftModel.ListApplication.IsError())
                    {
                        // Flag values 1 to 5 pick the start screen; any other value matches no
                        // case, so nothing is pushed and only the waiting sign is cleared.
                        switch (Car4CashDraftModel.ListApplication.flag)

                        {

                            case 1:
                                // Case 1 checks a second circuit breaker, for menu code 43, before
                                // opening the detail page.
                                if (PrinoMex.Current.isCircuitBreaker("43", currentPage, true, "MENU"))
                                {
                                    await currentPage.PushPageWithoutTabBar(new Car4CashPageDetail());
                                }
                                break;

                            case 2://โชว์หน้า จากเคส draft ต้องดึงมาโชว์ที่หน้า 2

                                Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                                // Opens page 2 only if the locally saved draft's DraftId matches
                                // some draftID in the server list; Find returns null when nothing
                                // matches, and then nothing is pushed.
                                if (Car4CashDraftModel.ListApplication.ListApplication.Find(x => x.draftID == Car4CashDraftModel.DraftData.DraftId) != null)
                                {
                                    await currentPage.PushPageWithoutTabBar(new Car4CashPage(2));
                                }
                                break;

                            case 3://โชว์หน้า จากเคส pending ดึงทั้งหมดมาแสดงที่หน้า 3
                                // Unlike the other cases, this push is queued to the main thread
                                // and not awaited, so the waiting sign can be removed before page
                                // 3 appears.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.PushPageWithoutTabBar(new Car4CashPage(3));
                                });
                                break;

                            case 4:
                                Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                                // Takes the first application whose flagCase is "Draft"; page 4
                                // opens only if its draftID equals the local draft's DraftId.
                                var flagcase = Car4CashDraftModel.ListApplication.ListApplication.Find(x => x.flagCase == "Draft");
                                if (flagcase != null && Car4CashDraftModel.DraftData.DraftId == flagcase.draftID)
                                {
                                    await currentPage.PushPageWithoutTabBar(new Car4CashPage(4));
                                }
                                break;

                            case 5://โชว์หน้า อะไรก็ได้ที่ไม่ใช่ทั้งสี่เคส 

                                await currentPage.PushPageWithoutTabBar(new Car4CashPage(5));

                                break;
                        }
                    }
                    else //error or unsuccess link
                    {
                        //มาตรการด่านแรกถ้าพัง URL
                        if (Car4CashDraftModel.ListApplication.IsUnsuccessPage == true)
                        {
                            // Unlike the config branch, no return follows, so execution continues
                            // to the waiting-sign removal below.
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, Car4CashDraftModel.ListApplication.ErrorMessage, Car4CashResources.car4cashsuccesspage_applyunsuccess_title, false, true, Car4CashResources.homebutton));
                        }
                        else//error case อื่นๆ
                        {
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            await ErrorUtils.ShowErrorDialog(currentPage, Car4CashDraftModel.ListApplication);
                            return;
                        }

                    }
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                }
                catch (Exception ex)
                {
                    // Any exception is passed to DebugError; the sign is removed here and again in
                    // finally.
                    BrasaRex.Views.DigitalLending.Helper.DebugError(currentPage, ex);
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                }
            }
        }

        /// <summary>
        /// Returns true for menu codes that should be hidden. Example: with the new overview grid
        /// on, code 3 returns true; with it off, code 3 returns false. Code 12 returns true in
        /// every case.
        /// </summary>
        public static bool IsRemoved(string menu)
        {

            if (menu == "12") //debt collection
            {
                return true;
            }

            if (PrinoMex.IsUseNewOverviewGridPage)
            {
                if (menu == "1" || menu == "2" || menu == "3" || menu == "4" || menu == "5" || menu == "22")
                {
                    //remove home, contacts, activity, notification, move, ฝาก ไปอยู่ tabbar เเล้ว
                    return true;
                }
            }

            // Code 31 is hidden only while the AO flag is off, and code 9 only while the mobile
            // ATM flag is off.
            if (!PrinoMex.IsEnableAO && menu == "31")
            {
                return true;
            }

            if (!PrinoMex.IsEnableMobileATM && menu == "9")
            {
                return true; //remove CashOut ฝาก ไปอยู่ tabbar เเล้ว
            }

            return false;
        }

        /// <summary>
        /// Builds a new list grouped in the order deposit, mutualfund, securities, creditcard,
        /// loan, keeping the input order within each group; accounts with any other group code are
        /// left out. Example: [loan A, deposit B, creditcard C, deposit D] becomes [B, D, C, A].
        /// The input list itself is not reordered.
        /// </summary>
        public static List<AccountEntity> SortAccountForAccountDetail(
            List<AccountEntity> response)
        {
            List<AccountEntity> listAccounts = new List<AccountEntity>();

            // TrueForAll serves only as a loop here: the lambda returns true for every item, so
            // each pass visits the whole list, five passes in all.
            response.TrueForAll(itemAcc =>
            {
                if (AccountUtils.GetAccountGroupCode(itemAcc) == "deposit")
                {
                    listAccounts.Add(itemAcc);
                }

                return true;
            });

            response.TrueForAll(itemAcc =>
            {
                if (AccountUtils.GetAccountGroupCode(itemAcc) == "mutualfund")
                {
                    listAccounts.Add(itemAcc);
                }

                return true;
            });

            response.TrueForAll(itemAcc =>
            {
                if (AccountUtils.GetAccountGroupCode(itemAcc) == "securities")
                {
                    listAccounts.Add(itemAcc);
                }

                return true;
            });

            response.TrueForAll(itemAcc =>
            {
                if (AccountUtils.GetAccountGroupCode(itemAcc) == "creditcard")
                {
                    listAccounts.Add(itemAcc);
                }

                return true;
            });

            response.TrueForAll(itemAcc =>
            {
                if (AccountUtils.GetAccountGroupCode(itemAcc) == "loan")
                {
                    listAccounts.Add(itemAcc);
                }

                return true;
            });

            return listAccounts;
        }

        /// <summary>
        /// Asks the server whether the e-signature transaction needs the login PIN again. Returns
        /// an unsuccess page, or null after an error dialog, or a ConfirmOTPNewPage when
        /// ResultValue is "2", or nextToPage itself for any other value, so callers must handle
        /// null.
        /// </summary>
        public static async Task<ContentPage> GetReConfirmPINPage(Page currentPage, ContentPage nextToPage)
        {
            // The id comes from the shared iFin draft model and is nullable, as its type is long?.
            long? txId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
            ResultEntity resultEntity = await PrinoMex.Current.Connection.ESignatureCheckCustomerLoginPIN(txId);

            if (resultEntity.IsError())
            {
                if (resultEntity.IsUnsuccessPage == true)
                {
                    return new ESignatureNDIDUnsuccessPage(resultEntity, "สมัครบริการไม่สำเร็จ");
                }

                await ErrorUtils.ShowErrorDialog(currentPage, resultEntity);
                return null;
            }

            if (resultEntity.ResultValue == "2")
            {
                // nextToPage is handed to the callback instead of being returned directly.
                ESignatureApplyLoanConfirmPinCallback otpCallback = new ESignatureApplyLoanConfirmPinCallback(nextToPage);

                return new ConfirmOTPNewPage(
                     StringResources.button_back,
                     StringResources.OTPBox_LoginPin,
                     "",
                     otpCallback,
                     SyrorelOTPBox.OTPFlow.PIN
                );
            }

            return nextToPage;
        }

        /// <summary>
        /// Shows an action sheet of card names and returns the chosen card, or null on Cancel. The
        /// sheet runs on the main thread while this method reads the TaskCompletionSource's Result,
        /// which blocks the calling thread until the user answers.
        /// </summary>
        private static AccountEntity ChooseCreditCard(Page currentPage, List<AccountEntity> creditCards)
        {
            List<string[]> cardItems = new List<string[]>();
            List<string> displayData = new List<string>();
            foreach (AccountEntity card in creditCards)
            {
                string cardName = "";
                // A card with no name falls back to its masked account number.
                cardName += ExtentionStaticClass.GetCardName(card);
                if (string.IsNullOrEmpty(cardName))
                {
                    cardName = AccountUtils.GetTypeMaskAccountNoHyphen(card.AccNo);
                }
                // Each label is paired with its AccID as text so the chosen label can be mapped
                // back to a card.
                cardItems.Add(new string[] { cardName, card.AccID.ToString() });
                displayData.Add(cardName);
            }

            TaskCompletionSource<string> chooseSource = new TaskCompletionSource<string>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                string result = await currentPage.DisplayActionSheet(null, StringResources.button_Cancel, null, displayData.ToArray());
                chooseSource.SetResult(result);
            });
            string choose = chooseSource.Task.Result;
            if (choose == StringResources.button_Cancel)
            {
                return null;
            }

            // Find returns the first match, so when two cards share a label the first of them is
            // chosen.
            int accID = int.Parse(cardItems.Find(item => item[0] == choose)[1]);
            return creditCards.Find(item => item.AccID == accID);
        }

        private static void ShowNoCreditCardAlert(Page currentPage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await currentPage.DisplayAlert(null, StringResources.KCC_No_Account, StringResources.button_ok);
            });
        }

        /// <summary>
        /// Lists credit-card accounts, lets the user choose one and opens its bill statement; with
        /// no cards it shows the no-account alert. The sign is removed before the choice is shown,
        /// and the finally block removes it again on every exit.
        /// </summary>
        private static async Task ShowCreditCardBillStatement(Page currentPage, CancellationToken cancelThead)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                // GetHashCode on this enum gives its underlying integer value, which is passed as
                // the account-type code.
                AccountList accountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(AccountType.CreditCard.GetHashCode(), true);
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

                List<AccountEntity> creditCards = new List<AccountEntity>();
                if (accountList != null && accountList.Account != null && accountList.Account.Count > 0)
                {
                    // The response is filtered again by AccType so only credit cards remain.
                    creditCards = accountList.Account.FindAll(item => item.AccType == AccountType.CreditCard);
                }

                if (creditCards != null && creditCards.Count > 0)
                {
                    AccountEntity selectedCard = ChooseCreditCard(currentPage, creditCards);
                    if (selectedCard == null)
                    {
                        return;
                    }

                    // Cancellation is checked only after the choice; the
                    // OperationCanceledException it raises is caught by the general catch below,
                    // so the method ends without a message.
                    cancelThead.ThrowIfCancellationRequested();
                    await TransactionUtil.ExecuteBillStatement((ContentPage)currentPage, selectedCard);
                }
                else
                {
                    cancelThead.ThrowIfCancellationRequested();
                    ShowNoCreditCardAlert(currentPage);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
            }
        }

        /// <summary>
        /// Follows the bill-statement flow, but fetches all the customer's accounts, so the detail
        /// page receives the chosen card together with the full list sorted by
        /// SortAccountForAccountDetail.
        /// </summary>
        private static async Task OpenCreditCardAccountDetail(Page currentPage, CancellationToken cancelThead)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                AccountList response = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, null, null, false);
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

                List<AccountEntity> creditCards = new List<AccountEntity>();
                if (response != null && response.Account != null && response.Account.Count > 0)
                {
                    creditCards = response.Account.FindAll(item => item.AccType == AccountType.CreditCard);
                }

                if (creditCards != null && creditCards.Count > 0)
                {
                    AccountEntity entity = ChooseCreditCard(currentPage, creditCards);
                    if (entity == null)
                    {
                        return;
                    }

                    FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                    cancelThead.ThrowIfCancellationRequested();
                    // Yields once before sorting, giving the UI a turn after the sign is shown.
                    await Task.Yield();
                    List<AccountEntity> listAccounts = SortAccountForAccountDetail(response.Account);
                    // Navigation and sign removal run together on the main thread; because this
                    // block is only queued, the finally block may remove the sign before
                    // navigation happens.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationUtils.GoToAccountDetailPage(listAccounts, entity, true);
                        FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
                    });
                }
                else
                {
                    cancelThead.ThrowIfCancellationRequested();
                    ShowNoCreditCardAlert(currentPage);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
            }
        }

        /// <summary>
        /// Follows the bill-statement flow, but passes the chosen card's AccNo to the
        /// check-book-bank-and-consent action.
        /// </summary>
        private static async Task ShowCreditCardCheckBookBankAndConsent(Page currentPage, CancellationToken cancelThead)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign((ContentPage)currentPage);
                AccountList accountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(AccountType.CreditCard.GetHashCode(), true);
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);

                List<AccountEntity> creditCards = new List<AccountEntity>();
                if (accountList != null && accountList.Account != null && accountList.Account.Count > 0)
                {
                    creditCards = accountList.Account.FindAll(item => item.AccType == AccountType.CreditCard);
                }

                if (creditCards != null && creditCards.Count > 0)
                {
                    AccountEntity selectedCard = ChooseCreditCard(currentPage, creditCards);
                    if (selectedCard == null)
                    {
                        return;
                    }

                    cancelThead.ThrowIfCancellationRequested();
                    await TransactionUtil.ExecuteCheckBookBankAndConsent((ContentPage)currentPage, selectedCard.AccNo);
                }
                else
                {
                    cancelThead.ThrowIfCancellationRequested();
                    ShowNoCreditCardAlert(currentPage);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit, including the return taken when the card choice is
                // cancelled.
                FullWaitingSign.RemoveWaitingSign((ContentPage)currentPage);
            }
        }
    }
}
