/*
 * Shows a list of mock entries fetched from the shared connection, each as a tappable label, and
 * turns a tap into a chain of server calls followed by navigation that depends on the results. The
 * constructor flag decides which chain runs. When the flag is false, SaveRequestIDCard is followed
 * by CheckAndSaveCustomerProfile and CheckValidateData. When it is true, SaveRequestIDCardExisting
 * is followed by SaveLaserIDAndCheckDOPA. Server calls run inside Task.Run, and page and dialog
 * work is posted back with Device.BeginInvokeOnMainThread. Transaction ids and flow state come
 * from PrinoMex.Current, and some of that state is written back along the way.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MockOCR : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards. SelectedData_Clicked uses it to
        /// choose between the two chains.
        /// </summary>
        private bool _isExisting;

        public MockOCR(bool isExisting)
        {
            _isExisting = isExisting;

            InitializeComponent();

            // Hides the navigation bar for this page only.
            NavigationPage.SetHasNavigationBar(this, false);

        }

        protected override void OnAppearing()
        {
            // Runs each time the page appears. Each run fetches the list again and appends a new
            // grid to ListData.
            BindingData();
        }

        private void BindingData()
        {
            // The whole body runs on the main thread because it creates controls and adds them to
            // ListData. The code after the awaited fetch also resumes there.
            Device.BeginInvokeOnMainThread(async () =>
            {
                MockDataList stepData = await PrinoMex.Current.Connection.GetMockData();

                // An empty MockList gives zero rows, and an empty grid is still added.
                var totalCount = stepData.MockList.Count;

                var grid = new Grid() { Margin = new Thickness(0, 20, 0, 10), ColumnSpacing = 0, RowSpacing = 0 };

                // Adds one auto-height row per entry. With 3 entries the grid gets rows 0, 1 and
                // 2.
                for (int i = 1; i <= totalCount; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Starts at 0 and rises by one per entry, so it keeps pace with the rows added
                // above.
                var indexNDID = 0;

                foreach (var data in stepData.MockList)
                {
                    Label btnLabel = new Label { Text = data.nickname, HeightRequest = 54, Margin = new Thickness(0, 20, 0, 0),BackgroundColor =(Color)Application.Current.Resources["SunflowerYellowTwoColor"], Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"], HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                    TapGestureRecognizer btnBuyTicket = new TapGestureRecognizer();
                    btnBuyTicket.Tapped += SelectedData_Clicked;
                    // Attaches the entry itself to the gesture, and SelectedData_Clicked reads it
                    // back from TappedEventArgs.Parameter. Every label uses the same handler, so
                    // this parameter is the only thing that tells one tap from another.
                    btnBuyTicket.CommandParameter = data;
                    btnLabel.GestureRecognizers.Add(btnBuyTicket);
                    // The counter passed here takes the values 0, 1, 2 for three entries, which is
                    // the same range as the rows defined above.
                    NDIDSelectChannelFrameHelper.AddChild(grid, btnLabel, indexNDID, 0, 1, 1);
                    indexNDID++;
                }
                ListData.Children.Add(grid);
            });
        }


        /// <summary>
        /// Acts only on TappedEventArgs. The try/catch covers starting the chain, for example when
        /// the parameter is not a MockEntity: the cast then yields null and reading data.id throws.
        /// Failures inside the started tasks are not caught here, because CallService and
        /// CalServiceExisting return as soon as their Task.Run is scheduled.
        /// </summary>
        private void SelectedData_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (e is TappedEventArgs ev)
                {
                    MockEntity data = ev.Parameter as MockEntity;
                    if (!_isExisting)
                    {
                        CallService(data.id.ToString());
                    }
                    else
                    {
                        CalServiceExisting(data.id.ToString());
                    }
                }
                
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Shows the waiting sign and submits the selected id with empty strings for the other
        /// fields. The result is then handled on the main thread. An error opens NDIDUnsuccessPage
        /// when IsUnsuccessPage is true and an error dialog otherwise. Success starts
        /// CallCheckDopa.
        /// </summary>
        private void CallService(string id)
        {
            Task.Run(async () =>
            {
                Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                var result = await PrinoMex.Current.Connection.SaveRequestIDCard(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, id, "", "", "", "", "", "", "");

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result),1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    }
                    else
                    {
                        // CallCheckDopa starts its own task and returns at once. The sign is
                        // removed on the next line and shown again by that task.
                        CallCheckDopa(id);
                    }
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                });
            });
        }

        /// <summary>
        /// Sends the profile check for the id. On error, flow 1 or 2 posts its own analytics event
        /// and any other flow value posts none. The error code then picks the page: M0387 goes to
        /// NDIDExistingCustomerPage, and other errors go to the unsuccess page or an error dialog.
        /// On success, CheckValidateData decides which page opens next.
        /// </summary>
        private void CallCheckDopa(string id)
        {
            Task.Run(async () =>
            {
                Custom.FullWaitingSign.ShowWaitingSign(this);

                var result = await PrinoMex.Current.Connection.CheckAndSaveCustomerProfile(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, id, "", "", "", "", "", "");

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Removed before any branch runs, so dialogs and navigation below appear
                    // without the sign.
                    Custom.FullWaitingSign.RemoveWaitingSign(this);

                    if (result.IsError())
                    {
                        if (PrinoMex.Current.CurrentFlowName == 1)
                        {
                            PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidDopaVerificationFail", result.ErrorMessage);
                        }
                        else if (PrinoMex.Current.CurrentFlowName == 2)
                        {
                            PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserDopaVerificationFail", result.ErrorMessage);
                        }

                        if (result.ErrorCode == "M0387")
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDExistingCustomerPage(),1);
                        }
                        else
                        {
                            if (result?.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result),1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);

                                // Reached only after the dialog is closed, because ShowErrorDialog
                                // is awaited first.
                                if (result.ErrorCode == "M0386")
                                {
                                    // Read before ClearNDIDData runs, so the navigation below does
                                    // not depend on what the clear leaves in NDIDProductID.
                                    var productId = PrinoMex.Current.NDIDProductID;

                                    NDIDUtils.ResetLanguage(this);
                                    PrinoMex.Current.ClearNDIDData();

                                    if (PrinoMex.Current.CurrentFlowName == 1)
                                    {
                                        PrinoMex.Current.FlagFlowNew = false;
                                    }
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new Views.Content.ContentDetailPage(productId),1);
                                }
                            }

                        }
                    }
                    else
                    {
                        // Runs only after the profile check succeeded. A false Result opens
                        // NDIDConfirmIdentitySelectPage. A true Result with a value other than
                        // "ALTTS" or "AS" opens nothing.
                        var checkValidateData = await PrinoMex.Current.Connection.CheckValidateData(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                        if (checkValidateData.Result)
                        {
                            if (checkValidateData.ResultValue == "ALTTS")
                            {
                                if (PrinoMex.Current.CurrentFlowName == 1)
                                {
                                    PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountUseExistingDipChip", "Y");
                                }
                                else if (PrinoMex.Current.CurrentFlowName == 2)
                                {
                                    PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserUseExistingDipChip", "Y");
                                }

                                // Both flags are set before UpdateApproveStatusByrefNo. They
                                // therefore stay set even when the update fails and
                                // NDIDConfirmIdentitySelectPage opens instead.
                                PrinoMex.Current.NDIDAltTrustSource = true;
                                PrinoMex.Current.CurrentFlowNameALTTS = 5;

                                // Success here opens the account form. Any error falls back to
                                // choosing an identity method again.
                                var resultUpdate = await PrinoMex.Current.Connection.UpdateApproveStatusByrefNo(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                                if (!resultUpdate.IsError())
                                {
                                    await Navigation.PushAsync(new NDIDOpenAccountFormPage());
                                }
                                else
                                {
                                    await Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
                                }
                            }
                            else if (checkValidateData.ResultValue == "AS")
                            {
                                if (PrinoMex.Current.CurrentFlowName == 1)
                                {
                                    PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID", "ApplyNewAccountUseExistingNDID", "Y");
                                }
                                else if (PrinoMex.Current.CurrentFlowName == 2)
                                {
                                    PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID", "ApplyNewUserUseExistingNDID", "Y");
                                }

                                // The "AS" branch clears the trust-source flag, writes 6 instead
                                // of 5, and goes straight to the form without an update call.
                                PrinoMex.Current.NDIDAltTrustSource = false;
                                PrinoMex.Current.CurrentFlowNameALTTS = 6;

                                await Navigation.PushAsync(new NDIDOpenAccountFormPage());
                            }
                        }
                        else
                        {

                            await Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
                        }
                    }
                });
            });
        }


        /// <summary>
        /// Unlike CallService, this never shows a waiting sign. It removes the sign from the
        /// background task before the result is handled. Error handling matches CallService, and
        /// success starts CallCheckDopaExisting.
        /// </summary>
        private void CalServiceExisting(string id)
        {
            Task.Run(async () =>
            {

                var result = await PrinoMex.Current.Connection.SaveRequestIDCardExisting(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, id, "", "", "", "", "", "", "");

                Custom.FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {

                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result),1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    }
                    else
                    {
                        CallCheckDopaExisting(id);
                    }
                });
            });
        }

        /// <summary>
        /// ToUpper makes the code match case-insensitive. "0000" is the only code that allows
        /// further pages. M0385, M0386 and every other code behave the same:
        /// NDIDExistingUnsuccessPage when IsUnsuccessPage is true, otherwise an error dialog. No
        /// waiting sign is shown or removed here.
        /// </summary>
        private void CallCheckDopaExisting(string id)
        {
            Task.Run(async () =>
            {
                var result = await PrinoMex.Current.Connection.SaveLaserIDAndCheckDOPA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, id);

                Device.BeginInvokeOnMainThread(async () =>
                {

                    var isProcess = false;

                    switch (result.ErrorCode.ToUpper())
                    {
                        case "0000":
                            isProcess = true;
                            break;
                        case "M0385":
                            isProcess = false;
                            if (result.IsUnsuccessPage == true)
                            {
                                await Navigation.PushAsync(new Views.NDIDExistingCasa.NDIDExistingUnsuccessPage(result));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                            break;
                        case "M0386":
                            isProcess = false;
                            if (result.IsUnsuccessPage == true)
                            {
                                await Navigation.PushAsync(new Views.NDIDExistingCasa.NDIDExistingUnsuccessPage(result));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);                            
                            }
                            break;
                        default:
                            isProcess = false;
                            if (result.IsUnsuccessPage == true)
                            {
                                await Navigation.PushAsync(new Views.NDIDExistingCasa.NDIDExistingUnsuccessPage(result));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                            break;
                    }

                    // A "0000" code with a false Result leaves the page in place with no message.
                    if (isProcess == true && result.Result == true)
                    {
                        // Reached only on the "0000" path with a true Result. A missing
                        // DoFatcaFlag opens neither page.
                        if (result.DoFatcaFlag == true)
                        {
                            await Navigation.PushAsync(new NDIDExistingFatcaQAPage());
                            // Resetting the flag stops the next block from also pushing the
                            // customer-info page after the FATCA page was pushed.
                            isProcess = false;
                        }
                    }

                    if (isProcess == true && result.Result == true)
                    {
                        // Needs an explicit false, so a missing flag pushes nothing.
                        if (result.DoFatcaFlag == false)
                        {
                            await Navigation.PushAsync(new NDIDExistingOpenAccountCusInfoPage());
                            isProcess = false;
                        }
                    }
                });
            });
        }
    }
}
