/*
 * Shows the server's pending onboarding states as a vertical timeline and sends the user to the
 * screen for the current step. On first appearance it fetches the states on a background task,
 * then returns to the main thread to do one of three things: build the timeline grid, jump to
 * NDIDStepsPage when the list is empty, or show an error. The current state ID saved by a
 * successful load drives the switch in NextButton_OnClicked. Back confirms cancellation,
 * deactivates the request and clears the shared NDID data on PrinoMex.Current before leaving. Step
 * 1 starts the ID-card OCR service, whose callback uploads the captured images.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDStatusPage : ContentPage
    {
        /// <summary>
        /// Set only after a successful load, so showing the page again (for example, after a pushed
        /// page is popped) does not refetch and rebuild the grid. On an error it stays false, and
        /// the next appearance retries.
        /// </summary>
        private bool _dataLoaded = false;

        /// <summary>
        /// Backing field for the spinner flag; the setter raises OnPropertyChanged so bindings on
        /// the page update.
        /// </summary>
        private bool _isActivityIndicatorRunning;
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set { _isActivityIndicatorRunning = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// State ID from the last successful load. It stays null until then, and a null value falls
        /// to the default "Unknown state" alert in NextButton_OnClicked.
        /// </summary>
        private int? _currentStateID = null;
        /// <summary>
        /// OptionID of the state shown with the Yellow icon, assigned while the grid is built.
        /// </summary>
        private int? _currentOptionID = null;

        public NDIDStatusPage()
        {
            InitializeComponent();

            // Hides the navigation bar; OnBackButtonPressed also swallows the hardware back key,
            // so BackButton_Clicked is the way out.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                // The request runs on a thread-pool thread and is not awaited, so OnAppearing
                // returns at once. Every UI change after it has to go through
                // Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    StateList result = await PrinoMex.Current.Connection.GetPendingState(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    // Set on the main thread, before the result is handled there. The spinner
                    // stops even if the result is an error.
                    Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            // Errors flagged as unsuccess replace this page with
                            // NDIDUnsuccessPage. Any other error only shows a dialog and leaves
                            // _dataLoaded false, so the fetch runs again the next time the page
                            // appears.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        else
                        {
                            if (result.States != null && result.States.Count > 0)
                            {
                                // Two columns: a fixed 29-unit column that matches the 29x29
                                // icons, and a star column that gives the rest of the width to the
                                // labels. Each state gets one auto-height row.
                                Grid grid = new Grid()
                                {
                                    Margin = new Thickness(20),
                                    ColumnSpacing = 25,
                                    RowSpacing = 25
                                };

                                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = 29 });
                                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                                foreach (StateEntity state in result.States)
                                {
                                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                }

                                // The gray connecting line behind the icons. The BoxView is
                                // centred in column 0 and spans every row; for example, 4 states
                                // give a row span of 4. The 15-unit top and bottom margin keeps
                                // the line from running past the first and last icons.
                                AbsoluteLayout absoluteLayout = new AbsoluteLayout();
                                BoxView boxView = new BoxView()
                                {
                                    Margin = new Thickness(0, 15),
                                    Color = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"]
                                };
                                // With these flags, X 0.5 is proportional (horizontally centred),
                                // Y 0 and width 1 are absolute units, and height 1 is
                                // proportional, meaning the full height of the layout.
                                absoluteLayout.Children.Add(boxView, new Xamarin.Forms.Rectangle(0.5, 0, 1, 1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.HeightProportional);

                                // Added before any icon, so the icons added later in the same
                                // cells are drawn on top of the line.
                                grid.Children.Add(absoluteLayout, 0, 0);
                                Grid.SetRowSpan(absoluteLayout, result.States.Count);

                                int rowIndex = 0;
                                foreach (StateEntity state in result.States)
                                {
                                    string stateName = "";
                                    // Only "th" picks the Thai name; every other language value
                                    // uses the English name.
                                    if (PrinoMex.Current.Language == "th")
                                    {
                                        stateName = state.StateNameTH;
                                    }
                                    else
                                    {
                                        stateName = state.StateNameEN;
                                    }

                                    // Only a Yellow state is drawn at full opacity, marking it as
                                    // the active step. Green and Gray labels are dimmed to 0.3,
                                    // and any IconType not listed falls to the gray icon.
                                    float opacity = 0.3f;
                                    ImageSource imageSource = null;
                                    switch (state.IconType)
                                    {
                                        case NDIDStateIconType.Green:
                                        {
                                            imageSource = ImageSource.FromResource("BrasaRex.Images.NDID.status_green.png");
                                            opacity = 0.3f;
                                            break;
                                        }
                                        case NDIDStateIconType.Yellow:
                                        {
                                            imageSource = ImageSource.FromResource("BrasaRex.Images.NDID.status_yellow.png");
                                            opacity = 1.0f;
                                            // If more than one state is Yellow, the last one in
                                            // the list wins.
                                            _currentOptionID = state.OptionID;
                                            break;
                                        }
                                        case NDIDStateIconType.Gray:
                                        default:
                                        {
                                            imageSource = ImageSource.FromResource("BrasaRex.Images.NDID.status_gray.png");
                                            opacity = 0.3f;
                                            break;
                                        }
                                    }

                                    Image icon = new Image()
                                    {
                                        WidthRequest = 29,
                                        HeightRequest = 29,
                                        VerticalOptions = LayoutOptions.Center,
                                        Source = imageSource
                                    };

                                    Label label = new Label()
                                    {
                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBodyBold"],
                                        Opacity = opacity,
                                        VerticalOptions = LayoutOptions.Center,
                                        Text = stateName
                                    };

                                    grid.Children.Add(icon, 0, rowIndex);
                                    grid.Children.Add(label, 1, rowIndex);

                                    rowIndex++;
                                }

                                // Clearing first leaves the new grid as MainLayout's only child.
                                MainLayout.Children.Clear();
                                MainLayout.Children.Add(grid);
                            }
                            else
                            {
                                // An empty state list skips the timeline: NDIDOption is set to 1
                                // and NDIDStepsPage takes this page's place. The state ID and load
                                // flag below are still recorded.
                                PrinoMex.Current.NDIDOption = 1;

                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDStepsPage(), 1);
                            }

                            _currentStateID = result.CurrentStateID;
                            _dataLoaded = true;
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Asks for confirmation, then deactivates the pending request on the server and leaves the
        /// NDID flow.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // DisplayAlert returns true for the accept button (OK), which confirms the
            // cancellation; Cancel leaves the page untouched.
            bool cancel = await DisplayAlert(null, NDIDResources.status_cancel_message, StringResources.button_ok, StringResources.button_Cancel);
            if (cancel)
            {
                FullWaitingSign.ShowWaitingSign(this);
                await Task.Run(async () =>
                {
                    // Runs off the main thread while the full-screen waiting sign is shown; the
                    // result is handled on the main thread below.
                    ResultEntity result = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, 3);
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Tracks whether the normal exit navigation should still happen; an error
                        // or a missing profile turns it off.
                        bool process = true;
                        if (result.IsError())
                        {
                            process = false;
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }

                        // The language reset and the clearing of NDID data run even when the
                        // request failed and an error page or dialog was shown.
                        NDIDUtils.ResetLanguage(this);
                        PrinoMex.Current.ClearNDIDData();

                        // With no customer profile the app returns to login, and the CustomerID
                        // check below is skipped, so it never reads a null profile.
                        if (process && PrinoMex.Current.CustomerProfile == null)
                        {
                            process = false;
                            await LoginLogoutUtils.BackToLoginPage();
                        }

                        if (process)
                        {
                            // A customer with a non-empty CustomerID goes to a new main page;
                            // otherwise the app returns to login.
                            if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) || !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                                // After the main page is pushed, this page is removed explicitly
                                // so it does not stay in the stack beneath it.
                                Navigation.RemovePage(this);
                            }
                            else
                            {
                                await LoginLogoutUtils.BackToLoginPage();
                            }
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Returns true only when camera permission ends up Granted. If the status is not granted,
        /// it requests the permission and uses the returned status when the dictionary has an
        /// entry; otherwise the first status stands. On refusal it offers to open app settings and
        /// returns false either way, so the user has to tap Next again after enabling the camera.
        /// </summary>
        private async Task<bool> CheckCameraPermission()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });

                if (results.ContainsKey(Permission.Camera))
                {
                    cameraStatus = results[Permission.Camera];
                }
            }

            if (cameraStatus != PermissionStatus.Granted)
            {
                bool ok = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                if (ok)
                {
                    CrossPermissions.Current.OpenAppSettings();
                }

                return false;
            }

            return true;
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Does nothing while NDIDPersonalInfoPage is the top page (the OCR callback pushes
            // it), so a second step action cannot start on top of it.
            if (!(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDPersonalInfoPage))
            {
                // The ID comes from the last load; null or unlisted values reach the default
                // alert, which for null reads just "Unknown state ".
                switch (_currentStateID)
                {
                    case 1:
                    {
                        if (!await CheckCameraPermission())
                        {
                            return;
                        }

                        // The OCR service calls HandleIDCardOCRServiceDelegate with the captured
                        // images and the fields read from the card.
                        DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);

                        break;
                    }
                    case 2:
                    {
                        await Navigation.PushAsync(new NDIDSelfiePage());
                        break;
                    }
                    case 3:
                    {
                        // Personal Info
                        if (PrinoMex.IsProductionBuild)
                        {
                            await Navigation.PushAsync(new NDIDPersonalInfoPage());
                        }
                        else if (NDIDUtils.IsMockTest)
                        {
                            await Navigation.PushAsync(new MockOCR(false));
                        }
                        else
                        {
                            await Navigation.PushAsync(new NDIDPersonalInfoPage());
                        }
                        break;
                    }
                    case 4:
                    {
                        // Select IdP
                        await Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
                        break;
                    }
                    case 5:
                    {
                        // Open New Account Info
                        await Navigation.PushAsync(new NDIDOpenAccountFormPage());
                        break;
                    }
                    case 6:
                    {
                        // New Account Selfie
                        if (PrinoMex.IsProductionBuild)
                        {
                            await Navigation.PushAsync(new NDIDOpenAccountSelfiePage());
                        }
                        else if (NDIDUtils.IsMockTest)
                        {
                            await Navigation.PushAsync(new MockSelfie(false));
                        }
                        else
                        {
                            await Navigation.PushAsync(new NDIDOpenAccountSelfiePage());
                        }
                        break;
                    }
                    case 7:
                    {
                        // New Account Verify
                        await Navigation.PushAsync(new NDIDOpenAccountVerifySelfiePage());
                        break;
                    }
                    // The last state ends the flow: NDID data and language are reset before
                    // leaving. The navigation call is not awaited.
                    case 8:
                    {
                        NDIDUtils.ResetLanguage(this);
                        PrinoMex.Current.ClearNDIDData();
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                        break;
                    }
                    default:
                    {
                        await DisplayAlert("", "Unknown state " + _currentStateID, "OK");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Callback from the OCR service. Both images are needed for an upload; if either is null
        /// it only removes the waiting sign. The images are sent Base64-encoded, and refID_1 joins
        /// the English names with a space, so "Ann" and "Lee" give "Ann Lee".
        /// </summary>
        private void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (cardImageData != null && headImageData != null)
                {
                    // This task is not awaited, so the catch below only sees exceptions thrown
                    // before it is queued. The RemoveWaitingSign after the try runs as soon as the
                    // task is queued, not when the upload ends.
                    Task.Run(async () =>
                    {   
                        string refID_1 = firstNameEN + " " + lastNameEN;
                        ResultEntity result = await PrinoMex.Current.Connection.SaveRequestIDCard(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, citizenID, dateOfBirthEN, dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData), firstNameEN, lastNameEN, refID_1);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsError())
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    // Unsuccess errors replace this page with NDIDUnsuccessPage;
                                    // other errors show a dialog and stay on this page.
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            else
                            {
                                // On success it opens the personal info page, which is the page
                                // the Next-button guard checks for.
                                await Navigation.PushAsync(new NDIDPersonalInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });
                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                // The log line holds the exception type name and its full text. It is sent in the
                // background under the "NDID" category, and the generic alert is shown without
                // waiting for the send.
                string logData = string.Format("HandleIDCardOCRServiceDelegate NDIDStatusPage.HandleIDCardOCRServiceDelegate() error occurs : exception={0} : {1}", ex.GetType().Name, ex);
                Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "NDID"));
                DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user can only leave through
        /// BackButton_Clicked and its confirmation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
