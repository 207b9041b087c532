/*
 * Shows a waiting screen while an account is opened for the current NDID transaction, then moves
 * to a success page, an unsuccess page, or an error dialog followed by a reset to the main page.
 * OnAppearing starts Process on a background task, and Process gets its result from
 * TryOpenAccount, which makes one open request and on most errors polls every five seconds for up
 * to five minutes. All navigation and dialogs are queued onto the main thread. The processing and
 * processed flags keep the work from starting again each time the page reappears.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.NDID;
using Xamarin.Essentials;
using BrasaRex.SAL;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingOpenAccountWaitingPage : ContentPage
    {
        /// <summary>
        /// Display account type taken from a successful result and passed to the success page.
        /// </summary>
        string _accountType;

        /// <summary>
        /// processing is set before the work starts; on success processed becomes true and
        /// processing false, so later OnAppearing calls do nothing.
        /// </summary>
        bool processing = false;
        bool processed = false;

        public NDIDExistingOpenAccountWaitingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!processing && !processed)
            {
                processing = true;
                // The returned task is not awaited, so Process handles its own failures.
                Task.Run(Process);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, keeping the user on this page
            // while the request runs.
            return true;
        }

        private async Task Process()
        {
            try
            {
                 await Task.Run(async () =>
                 {
                    
                    var openAccountResult = await TryOpenAccount(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                    // "0000" is the success code; any other code leads to the unsuccess page or
                    // the error dialog.
                    if (openAccountResult.ErrorCode.Equals("0000"))
                    {
                        string accountName = openAccountResult.AccName ?? "";
                        _accountType = AccountUtils.GetDisplayAccountType(openAccountResult);
                        string transactionDate = openAccountResult.RegisterDate ?? "";
                        string accountNo = "";
                        if (!string.IsNullOrEmpty(openAccountResult.AccNo))
                        {
                            accountNo = Helper.GetDisplayAccountNo(openAccountResult.AccNo);
                        }
                      
                        // Empty when AccNo was null or empty.
                        App.Current.Properties["OpenAccountSuccessNo"] = accountNo;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushAsync(new NDIDExistingOpenAccountSuccessPage(transactionDate, accountName, _accountType, accountNo));
                            // Removed only after the push completes, so the sign stays up during
                            // navigation.
                            FullWaitingSign.RemoveWaitingSign(this);
                        });

                        processed = true;
                        processing = false;
                       
                    }
                    else
                    {
                        // A null IsUnsuccessPage counts as false and falls through to the generic
                        // error dialog.
                        if (openAccountResult.IsUnsuccessPage.GetValueOrDefault())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountVerifyFaceFail", openAccountResult.ErrorMessage);

                                await Navigation.PushAsync(new NDIDExistingUnsuccessPage(openAccountResult));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, openAccountResult);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                            });
                        }
                        // Runs on the background thread right after queueing, so it need not wait
                        // for the queued main-thread action.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }

                 });
            }
            catch (Exception ex)
            {
                // Any exception from the request or result handling ends here: the sign is
                // removed, the error shown, and the stack replaced with the main page.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                });
                
            }
        }


        private async Task<DTO.AccountEntity> TryOpenAccount(int? transactionID,string guidTransactionID)
        {
            // Deadline for the polling loop; at five-second spacing this allows at most about 60
            // interval polls.
            var expireTime = DateTime.Now.AddMinutes(5);
            var accountResult = await PrinoMex.Current.Connection.CheckKYCLevelAndOpenAccount(Convert.ToInt32(PrinoMex.Current.NDIDTransactionID), PrinoMex.Current.NDIDGuidTransactionID);

            if (accountResult.IsError())
            {
                // This test is true for every code except "99999", so only "99999" is returned
                // without polling.
                if (accountResult.ErrorCode != "99999" || accountResult.ErrorCode == "X09")
                {
                    while (true)
                    {

                        // Once past the deadline, a network error with code "X09" replaces
                        // whatever the last poll returned.
                        if (DateTime.Now > expireTime)
                        {
                            accountResult = new DTO.AccountEntity
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };

                            break;
                        }

                        await Task.Delay(TimeSpan.FromSeconds(5));

                        // The interval check takes only the transaction ID, not the GUID.
                        accountResult = await PrinoMex.Current.Connection.CheckKYCLevelAndOpenAccountInterval(Convert.ToInt32(PrinoMex.Current.NDIDTransactionID));

                        // "M0503" ends polling and is returned as it stands.
                        if (accountResult.ErrorCode == "M0503")
                        {
                            break;
                        }

                        // "-1" sends the full open request again, and polling continues with that
                        // result held in accountResult; "1" just polls again.
                        if (accountResult.IntervalCode == "-1")
                        {
                            accountResult = await PrinoMex.Current.Connection.CheckKYCLevelAndOpenAccount(Convert.ToInt32(PrinoMex.Current.NDIDTransactionID), PrinoMex.Current.NDIDGuidTransactionID);                            
                        }
                        else if (accountResult.IntervalCode == "1") //interval

                        {
                        }
                        else if (accountResult.IntervalCode =="9") // interval 
                        {
                            // "9" ends polling and returns the interval result.
                            break;
                        }
                    }
                }
            }

            return accountResult;

        }
    }
}
