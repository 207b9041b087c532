/*
 * Drives the close-account flow through shared static state. GoToNextPage records the account and
 * runs the close-account check, reusing a cached result when there is one. Some result values
 * route the user to an ID-card OCR scan first, whose saved data then leads to CheckAccount. Other
 * values go straight to CheckAccount, which opens a transfer page whose callback type depends on
 * which of its two lists are non-empty. Waiting signs wrap the server calls, and navigation and
 * dialogs are posted to the main thread. ClearCloseAccountData has to run before a later
 * GoToNextPage will ask the server again.
 */
using System;
using BrasaRex.Services;
using BrasaRex.SAL;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.DTO;
using System.Threading.Tasks;
using BrasaRex.Views.Transfer;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.NDID.CloseAccount
{
    public class NDIDCloseAccountUtils
    {
        /// <summary>
        /// Set by CheckAccount: true when only the account list has entries, false when only the
        /// PromptPay list does; left unchanged when both do, and not reset by
        /// ClearCloseAccountData.
        /// </summary>
        public static bool? IsOnlyOwnAccount;
        /// <summary>
        /// Account being closed, shared with NDIDCloseAccountWaitingPage, whose constructor also
        /// sets it; GoToNextPage reads its AccNo and CheckAccount uses it as the transfer source.
        /// </summary>
        public static AccountEntity closeAccount;
        /// <summary>
        /// Cached CheckForCloseAccount result; while it is non-null GoToNextPage reuses it instead
        /// of calling the server, so a check already stored by the waiting page is not repeated,
        /// and only ClearCloseAccountData sets it back to null.
        /// </summary>
        public static ResultEntity CloseAccountResult;
        public static void GoToNextPage(AccountEntity account)
        {
            closeAccount = account;
            var page = NavigationUtils.GetCurrentPage();
            // The waiting sign is shown from a worker thread, but the check and all navigation are
            // posted to the main thread, where the awaited server call does not block the UI.
            Task.Run(() =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (CloseAccountResult == null)
                    {
                        CloseAccountResult = await PrinoMex.Current.Connection.CheckForCloseAccount(closeAccount.AccNo);
                    };
                    if (CloseAccountResult != null && !CloseAccountResult.IsError())
                    {
                        // Result values "2" and "3" send the user through the ID-card scan first;
                        // any other successful value goes directly to CheckAccount.
                        if (CloseAccountResult.ResultValue == "2" || CloseAccountResult.ResultValue == "3")
                        {
                            OCRIDCard();
                        }
                        else
                        {
                            CheckAccount();
                        }
                    }
                    else
                    {
                        // This branch is also reached when the result is null; the error dialog
                        // then shows its unexpected-error message.
                        if (CloseAccountResult?.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountUnsuccessPage(CloseAccountResult.ErrorMessage, CloseAccountResult.ErrorCode), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, CloseAccountResult);
                        }
                    }
                    // OCRIDCard and CheckAccount both return before their own work finishes, so in
                    // those branches this sign goes away while that work is still running;
                    // CheckAccount shows its own sign.
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            });
        }
        /// <summary>
        /// Loads the transfer-account data and opens a transfer page that starts from closeAccount
        /// with no destination account and no amount.
        /// </summary>
        public static void CheckAccount()
        {
            var page = NavigationUtils.GetCurrentPage();

            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                var _ListData = await PrinoMex.Current.Connection.GetListTransferAccount();
                var ListData = _ListData;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (ListData != null && !ListData.IsError())
                    {
                        TransferPage transferPage = null;
                        // Both parts must be present and error-free; otherwise the flow ends on
                        // the unsuccess page with the outer error message and no error code.
                        if (ListData.Item1 != null && ListData.Item2 != null && !ListData.Item1.IsError() && !ListData.Item2.IsError())
                        {
                            // With, say, 2 accounts and no PromptPay entries, the one-tab callback
                            // is used and IsOnlyOwnAccount becomes true; with no account list and
                            // 1 PromptPay entry, the one-tab callback is used with
                            // IsOnlyOwnAccount false.
                            if (ListData.Item1.Account != null && ListData.Item1.Account.Count > 0 && (ListData.Item2.PromptPays == null || ListData.Item2.PromptPays.Count == 0))
                            {
                                IsOnlyOwnAccount = true;
                                transferPage = new TransferPage(TransferResources.tranfer_closeaccount_title,
                            StringResources.button_back,
                            fromAccount: closeAccount, toAccount: null,
                            amount: null, callback: new NDIDCloseAccount1TabTransferPageCallBack());
                            }
                            else if (ListData.Item1.Account == null && ListData.Item2.PromptPays != null && ListData.Item2.PromptPays.Count > 0)
                            {
                                IsOnlyOwnAccount = false;
                                transferPage = new TransferPage(TransferResources.tranfer_closeaccount_title,
                            StringResources.button_back,
                            fromAccount: closeAccount, toAccount: null,
                            amount: null, callback: new NDIDCloseAccount1TabTransferPageCallBack());
                            }
                            else if (ListData.Item1.Account != null && ListData.Item1.Account.Count > 0 && ListData.Item2.PromptPays != null && ListData.Item2.PromptPays.Count > 0)
                            {
                                // With both lists non-empty the two-tab callback is chosen, and
                                // IsOnlyOwnAccount is not assigned.
                                transferPage = new TransferPage(TransferResources.tranfer_closeaccount_title,
                            StringResources.button_back,
                            fromAccount: closeAccount, toAccount: null,
                            amount: null, callback: new NDIDCloseAccount2TabTransferPageCallBack());
                            }
                            await NavigationUtils.PushPageWithoutTabBar(page, transferPage);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountUnsuccessPage(ListData.ErrorMessage, null), 1);
                        }
                    }
                    else
                    {
                        // ListData may be null here, hence the null-conditional; the page then
                        // gets a null message.
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountUnsuccessPage(ListData?.ErrorMessage, null), 1);
                    }
                });
                // Runs on the worker thread right after the main-thread work is queued, so it does
                // not wait for the navigation to finish.
                FullWaitingSign.RemoveWaitingSign(page);
            });
        }

        /// <summary>
        /// Being async void, callers cannot await it or observe its exceptions, and it returns to
        /// the caller at its first await.
        /// </summary>
        public static async void OCRIDCard()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });

                // If the request result has no camera entry, the earlier non-granted status stands
                // and the settings prompt follows.
                if (results.ContainsKey(Permission.Camera))
                {
                    cameraStatus = results[Permission.Camera];
                }
            }

            if (cameraStatus == PermissionStatus.Granted)
            {
                // HandleIDCardOCRServiceDelegate is passed as the callback that receives the
                // scanned images and card fields.
                DependencyService.Get<IIDCardOCRService>()
                                     .StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
            }
            else
            {
                var page = NavigationUtils.GetCurrentPage();
                // DisplayAlert returns true for the accept button, so only OK opens the app
                // settings; Cancel leaves the flow where it is.
                if (await page.DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }
            }
        }

        /// <summary>
        /// Submits the scan output with SaveRequestIDCardCloseAccount and, on success, continues to
        /// CheckAccount.
        /// </summary>
        public static void HandleIDCardOCRServiceDelegate(byte[] cardImageData,
                                                         byte[] headImageData,
                                                         string citizenID,
                                                         string firstNameEN,
                                                         string lastNameEN,
                                                         string dateOfBirthEN,
                                                         string dateOfBirthTH)
        {
            var page = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(page);
            Task.Run(async () =>
            {
                try
                {
                    // Built from the English names joined by one space, e.g. "A" and "B" give "A
                    // B", and sent as the full-name argument.
                    var fullNameTH = firstNameEN + " " + lastNameEN;
                    // Convert.ToBase64String throws ArgumentNullException if either image array is
                    // null; the catch blocks below then only remove the waiting sign and show
                    // nothing.
                    var result = await PrinoMex.Current.Connection.SaveRequestIDCardCloseAccount(citizenID,
                                                                                                    dateOfBirthEN,
                                                                                                    dateOfBirthTH,
                                                                                                    Convert.ToBase64String(cardImageData),
                                                                                                    Convert.ToBase64String(headImageData),
                                                                                                    firstNameEN,
                                                                                                    lastNameEN,
                                                                                                    fullNameTH);
                    // The sign comes down before the result is handled, so it does not cover the
                    // error dialog or the next page.
                    FullWaitingSign.RemoveWaitingSign(page);
                    // Exceptions thrown inside this main-thread callback fall outside the
                    // surrounding try, because the callback runs later on another thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountUnsuccessPage(result.ErrorMessage, null), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(page, result);
                            }
                        }
                        else
                        {
                            CheckAccount();
                        }
                    });
                }
                catch (NullReferenceException)
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
            });
        }

        /// <summary>
        /// Resets the shared account and cached check result so a later GoToNextPage calls the
        /// server again; IsOnlyOwnAccount keeps its value.
        /// </summary>
        public static void ClearCloseAccountData()
        {
            closeAccount = null;
            CloseAccountResult = null;
        }
    }
}
