/*
 * Shows a list of mock entries fetched from the connection as tappable labels, and a tap submits
 * that entry's id as the selfie value for the current NDID transaction. On a match, the page opens
 * an account and navigates, using either the new-customer flow or the existing-customer flow
 * depending on the constructor flag. Network work runs in Task.Run or async lambdas, and every
 * page update is marshalled back through Device.BeginInvokeOnMainThread. Each service step makes
 * one call and, for certain error codes, polls an interval endpoint every 5 seconds until a
 * deadline 5 minutes after the first call. Transaction IDs are read from PrinoMex.Current, and the
 * two bindable flags switch the view between the list and the waiting sign.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.NDIDExistingCasa;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MockSelfie : ContentPage
    {
        /// <summary>
        /// Set once in the constructor, and read on each tap in SelectedData_Clicked to choose
        /// CallService or CallServiceExisting.
        /// </summary>
        bool _isExisting;
        private bool _isShowWaitingSign;
        private bool _isShowMock;

        /// <summary>
        /// The setter raises OnPropertyChanged so bindings on the page refresh, and it does so even
        /// when the value is unchanged. The code that starts a request sets it to true and sets
        /// IsShowMock to the opposite.
        /// </summary>
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged("IsShowWaitingSign");
            }
        }

        public bool IsShowMock
        {
            get => _isShowMock;
            set
            {
                _isShowMock = value;
                OnPropertyChanged("IsShowMock");
            }
        }
        


        /// <summary>
        /// The flags are set before InitializeComponent, so the page starts with the waiting sign
        /// hidden and the mock list shown.
        /// </summary>
        public MockSelfie(bool isExisting)
        {
            _isExisting = isExisting;
            IsShowWaitingSign = false;
            IsShowMock = !IsShowWaitingSign;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Runs on every appearance of the page, and each run builds and appends another grid to
        /// ListData.
        /// </summary>
        protected override void OnAppearing()
        {
            BindingData();
        }

        private void BindingData()
        {
            // The lambda starts on the UI thread, so the continuation after awaiting GetMockData
            // resumes there and the new controls are created and added on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var mockData = await PrinoMex.Current.Connection.GetMockData();
                var totalData = mockData.MockList.Count;

                Grid gridList = new Grid()
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Margin = new Thickness(0, 20, 0, 10)
                };
                // Adds one Auto-height row per entry. The loop runs from 1 to totalData inclusive,
                // so 3 entries give 3 rows, indexed 0 to 2.
                for (int i = 1; i <= totalData; i++)
                {
                    gridList.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = GridLength.Auto
                    });
                }

                int row = 0;
                // Each entry becomes one label, placed with the running row index, so the labels
                // stack in the same order as MockList.
                foreach (MockEntity data in mockData.MockList)
                {
                    Label label = new Label()
                    {
                        Text = data.nickname,
                        HeightRequest = 54,
                        Margin = new Thickness(0, 20, 0, 0),
                        BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowTwoColor"],
                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                    };

                    // The entity is stored as CommandParameter, and the Tapped event delivers it
                    // back as TappedEventArgs.Parameter in SelectedData_Clicked.
                    var gestureRecognizer = new TapGestureRecognizer();
                    gestureRecognizer.Tapped += SelectedData_Clicked;
                    gestureRecognizer.CommandParameter = data;
                    label.GestureRecognizers.Add(gestureRecognizer);

                    NDIDSelectChannelFrameHelper.AddChild(gridList, label, row, 0, 1, 1);
                    

                    row++;
                }

                ListData.Children.Add(gridList);
            });
        }

        /// <summary>
        /// New-customer flow: submit the selfie value, then open the account, then check whether
        /// user setup can be skipped, with each step's outcome deciding the next page.
        /// </summary>
        private void CallService(string id)
        {
            IsShowWaitingSign = true;
            IsShowMock = !IsShowWaitingSign;

            // Runs on a thread-pool thread, because the retry helpers can wait up to about 5
            // minutes. Each UI change below is posted back to the main thread.
            Task.Run(async () =>
            {
                var result =
                    await TrySaveRequestSelfie2(PrinoMex.Current.NDIDTransactionID,
                        PrinoMex.Current.NDIDGuidTransactionID, id);

                // There are three outcomes. An error shows the unsuccess page or an error dialog,
                // a non-error with Result false means the selfie did not match, and anything else
                // proceeds to opening the account.
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsShowWaitingSign = false;
                        // Only a true IsUnsuccessPage replaces the navigation stack with
                        // NDIDUnsuccessPage. Otherwise an error dialog is shown and the user stays
                        // on this page.
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        
                    });
                }
                else if (!result.Result)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsShowWaitingSign = false;
                        await DisplayAlert("", NDIDResources.selfie_error_does_not_matched, StringResources.button_ok);
                    });
                }
                else
                {
                    // Still on the background thread, so this second polling step also stays off
                    // the UI thread before the result is handed to the main thread.
                    var openAccResult = await TryOpenAccount(PrinoMex.Current.NDIDTransactionID,
                        PrinoMex.Current.NDIDGuidTransactionID);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (openAccResult.IsError())
                        {
                            if (openAccResult.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new NDIDUnsuccessPage(openAccResult), 0);
                            }
                            else
                            {
                                // After the dialog is dismissed, the stack is replaced with
                                // NDIDStatusPage, so the user does not return here.
                                await ErrorUtils.ShowErrorDialog(this, openAccResult);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDStatusPage(), 0);
                            }
                        }
                        else
                        {
                            // A non-empty CustID replaces the stack with the success page. An
                            // empty or null CustID pushes the set-PIN page on top of this one
                            // instead.
                            var accountResult = await PrinoMex.Current.Connection.CheckSkipSetupUser(
                                PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                            if (!string.IsNullOrEmpty(accountResult.CustID))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new NDIDOpenAccountSuccessPage(accountResult, true), 0);
                            }
                            else
                            {
                                await this.Navigation.PushAsync(new NDIDOpenAccountSetPinPage());
                            }
                        }


                        // Cleared only after the navigation above has been awaited.
                        IsShowWaitingSign = false;
                    });
                }
            });
        }

        /// <summary>
        /// Only an error with ErrorCode "X09" enters polling, and any other result from the first
        /// call is returned directly. Each iteration checks the deadline, waits 5 seconds, then
        /// polls the interval endpoint. ResultID "-1" triggers a fresh submission with the original
        /// arguments, and the loop ends only on ResultID "9" or when the deadline passes. With a
        /// 5-minute window and a 5-second delay, there are at most about 60 polls, fewer when the
        /// calls themselves take time.
        /// </summary>
        private async Task<ResultEntity> TrySaveRequestSelfie2(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            var expireTime = DateTime.Now.AddMinutes(5);

            var result = await PrinoMex.Current.Connection.SaveRequestSelfie2(transactionID, guidTransactionID, selfieFaceImage1);
            if (result.IsError() && result.ErrorCode == "X09")
            {
                while (true)
                {
                    // Past the deadline, the last result is replaced with a synthetic "X09" error
                    // that carries the network error message.
                    if (DateTime.Now > expireTime)
                    {
                        result = new ResultEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };

                        break;
                    }

                    await Task.Delay(5000);
                    // Polls with PrinoMex.Current.NDIDTransactionID, which is the same value
                    // CallService passes in as transactionID.
                    result = await PrinoMex.Current.Connection.SaveRequestSelfie2Interval(PrinoMex.Current.NDIDTransactionID);

                    if (result.ResultID == "-1")
                    {
                        result = await PrinoMex.Current.Connection.SaveRequestSelfie2(transactionID,
                            guidTransactionID, selfieFaceImage1);
                    }
                    else if (result.ResultID == "9")
                    {
                        //unsuccess
                        break;
                    }

                }

            }

            return result;
        }

        /// <summary>
        /// Unlike the selfie step, any error except "99999" enters polling, and "99999" is returned
        /// immediately without retrying. The loop ends on the deadline, on ErrorCode "M0503", or on
        /// ResultID "9". ResultID "-1" calls OpenAccount again.
        /// </summary>
        private async Task<ResultEntity> TryOpenAccount(int? transactionID, string guidTransactionID)
        {
            var expireTime = DateTime.Now.AddMinutes(5);
            // The transactionID and guidTransactionID parameters are not used here; the values are
            // read again from PrinoMex.Current.
            var result = await PrinoMex.Current.Connection.OpenAccount(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            if (result.IsError())
            {
                if (result.ErrorCode == "99999")
                    return result;

                while (true)
                {
                    if (DateTime.Now > expireTime)
                    {
                        result = new ResultEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };

                        break;
                    }

                    await Task.Delay(5000);
                    result = await PrinoMex.Current.Connection.OpenAccountInterval(PrinoMex.Current.NDIDTransactionID);

                    // Checked before ResultID, so "M0503" ends polling whatever ResultID the
                    // interval call returned.
                    if (result.ErrorCode == "M0503")
                        break;

                    if (result.ResultID == "-1")
                    {
                        result = await PrinoMex.Current.Connection.OpenAccount(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    }
                    else if (result.ResultID == "9")
                    {
                        //unsuccess
                        break;
                    }
                }

            }


            return result;
        }

        /// <summary>
        /// Only TappedEventArgs are handled. Parameter is the MockEntity attached in BindingData,
        /// and its numeric id is sent as a string in the selfie-image argument.
        /// </summary>
        private void SelectedData_Clicked(object sender, EventArgs eventArgs)
        {
            if (eventArgs is TappedEventArgs downTapped)
            {
                var mockData = downTapped.Parameter as MockEntity;

                if (!_isExisting)
                {
                    CallService(mockData.id.ToString());
                }
                else
                {
                    CallServiceExisting(mockData.id.ToString());
                }
            }
        }

        /// <summary>
        /// Existing-customer flow: the same three-way outcome as CallService, but with
        /// existing-customer endpoints and pages, and an event is posted when face verification
        /// fails.
        /// </summary>
        private void CallServiceExisting(string id)
        {
            IsShowWaitingSign = true;
            IsShowMock = !IsShowWaitingSign;

            Task.Run(async () =>
            {
                var result = await TrySaveRequestSelfieExisting(PrinoMex.Current.NDIDTransactionID,
                    PrinoMex.Current.NDIDGuidTransactionID, id);

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsShowWaitingSign = false;
                        if (result.IsUnsuccessPage == true)
                        {
                            // Posts the failure message as an event before the stack is replaced
                            // with NDIDExistingUnsuccessPage.
                            PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountVerifyFaceFail",
                                    result.ErrorMessage);

                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDExistingUnsuccessPage(result), 0);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }

                    });
                }
                else if (!result.Result)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsShowWaitingSign = false;
                        await DisplayAlert("", NDIDResources.selfie_error_does_not_matched, StringResources.button_ok);
                    });
                }
                else
                {
                    // Unlike CallService, the open-account polling runs inside a main-thread
                    // lambda. Its awaits release the UI thread, but each continuation runs there.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        #region Set PIN
                     
                        var openAccResult = await TryOpenAccountExisting(PrinoMex.Current.NDIDTransactionID,
                            PrinoMex.Current.NDIDGuidTransactionID);

                        // Only ErrorCode "0000" leads on to the success page, and this method
                        // shows no page or message for any other code.
                        if (openAccResult.ErrorCode.Equals("0000"))
                        {
                            // Null name and date fall back to "". The account number stays "" when
                            // AccNo is null or empty, and otherwise it is formatted by
                            // Helper.GetDisplayAccountNo.
                            var accountName = openAccResult.AccName ?? "";
                            var _accountType = BrasaRex.Services.AccountUtils.GetDisplayAccountType(openAccResult);

                            var transactionDate = openAccResult.RegisterDate ?? "";

                            var accountNo = "";
                            if (!string.IsNullOrEmpty(openAccResult.AccNo))
                            {
                               accountNo = Helper.GetDisplayAccountNo(openAccResult.AccNo);
                            }

                            // Stores the display-formatted number in the app-wide Properties
                            // dictionary under "OpenAccountSuccessNo", so it can be read outside
                            // this page.
                            Application.Current.Properties["OpenAccountSuccessNo"] = accountNo;

                            // Already on the main thread, so this queues the push to run after the
                            // current callback rather than immediately.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushAsync(new NDIDExistingOpenAccountSuccessPage(transactionDate,
                                    accountName, _accountType, accountNo));
                            });
                       }
                       #endregion Set PIN
                    });
                }
            });
        }


        /// <summary>
        /// Same polling rules as TrySaveRequestSelfie2: only "X09" starts polling, "-1" resubmits,
        /// and "9" or the 5-minute deadline stops the loop. It uses the existing-customer submit
        /// and interval endpoints.
        /// </summary>
        private async Task<ResultEntity> TrySaveRequestSelfieExisting(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            var expireTime = DateTime.Now.AddMinutes(5);

            var result = await PrinoMex.Current.Connection.SaveRequestSelfieExisting(transactionID, guidTransactionID, selfieFaceImage1);

            if (result.IsError() && result.ErrorCode == "X09")
            {
                while (true)
                {
                    if (DateTime.Now > expireTime)
                    {
                        result = new ResultEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };

                        break;
                    }

                    await Task.Delay(5000);
                    result = await PrinoMex.Current.Connection.SaveRequestSelfieExitsinginterval(PrinoMex.Current.NDIDTransactionID);

                    if (result.ResultID == "-1")
                    {
                        result = await PrinoMex.Current.Connection.SaveRequestSelfieExisting(transactionID,
                            guidTransactionID, selfieFaceImage1); //call req again
                    }
                    else if (result.ResultID == "9")
                    {
                        //unsuccess
                        break;
                    }

                }

            }

            return result;
        }


        /// <summary>
        /// Returns an AccountEntity and, instead of ResultID, reads IntervalCode from the interval
        /// calls. Any error except "99999" polls until the deadline, "M0503", or IntervalCode "9".
        /// The transaction ID is read from PrinoMex.Current rather than the parameters.
        /// Convert.ToInt32 on a null int? yields 0.
        /// </summary>
        private async Task<AccountEntity> TryOpenAccountExisting(int? transactionID, string guidTransactionID)
        {
            var expireTime = DateTime.Now.AddMinutes(5);

            var result = await PrinoMex.Current.Connection.CheckKYCLevelAndOpenAccount(Convert.ToInt32(PrinoMex.Current.NDIDTransactionID), PrinoMex.Current.NDIDGuidTransactionID);

            if (result.IsError())
            {
                if (result.ErrorCode == "99999")
                    return result;

                while (true)
                {
                    if (DateTime.Now > expireTime)
                    {
                        result = new AccountEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };

                        break;
                    }

                    await Task.Delay(5000);
                    result = await PrinoMex.Current.Connection.CheckKYCLevelAndOpenAccountInterval(Convert.ToInt32(PrinoMex.Current.NDIDTransactionID));

                    // Checked before IntervalCode, so "M0503" ends polling regardless of
                    // IntervalCode.
                    if (result.ErrorCode == "M0503")
                        break;

                    // IntervalCode "-1" calls CheckKYCLevelAndOpenAccount again with the current
                    // transaction values, and polling then continues.
                    if (result.IntervalCode == "-1")
                    {
                        result = await PrinoMex.Current.Connection.CheckKYCLevelAndOpenAccount(Convert.ToInt32(PrinoMex.Current.NDIDTransactionID), PrinoMex.Current.NDIDGuidTransactionID);
                    }
                    else if (result.IntervalCode == "9")
                    {
                        //unsuccess
                        break;
                    }
                }

            }


            return result;
        }
    }
}
