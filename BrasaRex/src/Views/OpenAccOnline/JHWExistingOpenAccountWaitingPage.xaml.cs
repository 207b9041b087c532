/*
 * Opens an account in the background while a waiting screen is shown, then navigates according to
 * the outcome. OnAppearing starts Process at most once per run, using the processing and processed
 * flags. Process awaits TryOpenAccount, which makes one open-account request and, on most errors,
 * polls a status endpoint every five seconds for up to five minutes. On success it stores the
 * display account number in App.Current.Properties and pushes the success page. On failure it
 * shows either an unsuccess page or an error dialog followed by a reset to the main page, with all
 * UI work marshalled to the main thread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingOpenAccountWaitingPage : ContentPage
    {
        /// <summary>
        /// Filled in by Process from the successful result and passed on to the success page.
        /// </summary>
        private string _accountType;

        /// <summary>
        /// True while a Process run is in flight; it is cleared after a success or an exception,
        /// but not on the other failure paths.
        /// </summary>
        private bool processing = false;
        /// <summary>
        /// Set only after a success, so showing this page again does not open a second account.
        /// </summary>
        private bool processed = false;

        public JHWExistingOpenAccountWaitingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(processing == false && processed == false)
            {
                processing = true;
                // Runs off the UI thread and is not awaited; Process catches its own exceptions.
                Task.Run(Process);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so the user cannot leave
            // mid-request.
            return true;
        }

        private async Task Process()
        {
            try
            {
                await Task.Run(async () => {

                    var openAccountResult = await TryOpenAccount(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);

                    // "0000" is the only code handled as success; every other code goes to the
                    // failure branch.
                    if (openAccountResult.ErrorCode.Equals("0000"))
                    {
                        var accountName = openAccountResult.AccName ?? "";

                        _accountType = AccountUtils.GetDisplayAccountType(openAccountResult);

                        var transactionDate = openAccountResult.RegisterDate ?? "";
                        var accountNo = "";
                        // Formatted only when present; otherwise the success page receives an
                        // empty string.
                        if (!string.IsNullOrEmpty(openAccountResult.AccNo))
                        {
                            accountNo = Helper.GetDisplayAccountNo(openAccountResult.AccNo);
                        }

                        // Stored so that code outside this page can read it.
                        App.Current.Properties["JHWOpenAccountSuccessNo"] = accountNo;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushAsync(new JHWExistingOpenAccountSuccessPage(transactionDate, accountName, _accountType,accountNo));
                            // Removed only after the push completes, so the spinner covers the
                            // transition.
                            FullWaitingSign.RemoveWaitingSign(this);
                        });

                        processed = true;
                        processing = false;
                    }
                    else
                    {
                        // The result's IsUnsuccessPage flag chooses a dedicated page instead of a
                        // dialog plus a return to the main page.
                        if (openAccountResult.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushAsync(new JHWExistingUnsuccessPage(openAccountResult));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, openAccountResult);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                            });
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception ex)
            {
                // Clearing this lets the next OnAppearing start a fresh attempt.
                processing = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                });
            }
        }

        /// <summary>
        /// Reads the transaction ID and GUID from PrinoMex.Current rather than from its arguments.
        /// </summary>
        private async Task<DTO.AccountEntity> TryOpenAccount(int? transactionID, string guidTransactionID)
        {
            // The deadline is checked only at the top of each loop pass, so the 5-second delay and
            // request time can carry the loop slightly past five minutes.
            DateTime expireTime = DateTime.Now.AddMinutes(5);

            var result = await PrinoMex.Current.Connection
                .CheckKYCLevelAndOpenAccountJHW(
                    Convert.ToInt32(PrinoMex.Current.JHWTransactionID),
                    PrinoMex.Current.JHWGuidTransactionID);

            if (result.IsError())
            {
                // Error "99999" is returned at once without polling.
                if (result.ErrorCode == "99999")
                {
                    // Do nothing
                }
                else
                {
                    // The loop exits only on timeout, "M0503", or IntervalCode "9"; any other
                    // outcome waits and polls again.
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            // A timeout replaces the last response with a synthesized "X09"
                            // network error.
                            result = new DTO.AccountEntity()
                            {
                                ErrorCode = "X09",
                                ErrorMessage = $"{StringResources.error_message_network} (X09)"
                            };
                            break;
                        }

                        await Task.Delay(5000);

                        result = await PrinoMex.Current.Connection
                                .CheckKYCLevelAndOpenAccountIntervalJHW(
                                    Convert.ToInt32(PrinoMex.Current.JHWTransactionID));

                        if (result.ErrorCode == "M0503")
                        {
                            break;
                        }
                        
                        // "-1" triggers a fresh full open-account call. Its result is overwritten
                        // by the next poll unless the deadline has passed, in which case the
                        // timeout error replaces it.
                        if (result.IntervalCode == "-1")
                        {
                            result = await PrinoMex.Current.Connection
                                .CheckKYCLevelAndOpenAccountJHW(
                                    Convert.ToInt32(PrinoMex.Current.JHWTransactionID),
                                    PrinoMex.Current.JHWGuidTransactionID);
                        }
                        else if (result.IntervalCode == "1")
                        {
                            // Do nothing
                        }
                        else if (result.IntervalCode == "9")
                        {
                            // Stops polling and returns the interval response as the final result.
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
