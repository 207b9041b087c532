/*
 * Shows the progress of an online account-opening transaction as a vertical list of states fetched
 * from the server, then routes the user onward from whichever state the server reports as current.
 * OnAppearing loads the states once, builds an icon-and-label grid into MainLayout, and stores the
 * current state and option IDs in page fields. NextButton_OnClicked branches on the stored state
 * ID. Server calls run on background tasks, and layout and navigation work is marshalled back with
 * Device.BeginInvokeOnMainThread. Transaction identifiers come from shared PrinoMex.Current state,
 * which the back button and the final state clear.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Modules.Online;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Converter;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWStatusPage : ContentPage
    {
        #region Properites

        /// <summary>
        /// Limits OnAppearing to loading until one load succeeds. It is set only on a non-error
        /// response, so after an error it stays false and the request repeats the next time the
        /// page appears.
        /// </summary>
        private bool _dataLoaded = false;

        private bool _isActivityIndicatorRunning;

        /// <summary>
        /// Raises PropertyChanged on every set so anything bound to it updates. OnAppearing turns
        /// it on before the status request and off when the response arrives.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the CurrentStateID from the last successful status response, and
        /// NextButton_OnClicked switches on it. While it is still null, that switch falls to the
        /// default alert.
        /// </summary>
        private int? _currentStateID = null;
        /// <summary>
        /// Taken from the OptionID of a Yellow-icon state while the grid is built. If several
        /// states are Yellow, the last one in the list wins.
        /// </summary>
        private int? _currentOptionID = null;

        #endregion

        #region Constructor

        public JHWStatusPage()
        {
            this.InitializeComponent();

            // With the bar hidden and OnBackButtonPressed swallowing the hardware key,
            // BackButton_Clicked is the way off this page.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        #endregion

        #region Method

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                // The request runs off the UI thread. Its result is applied inside
                // BeginInvokeOnMainThread because the grid and navigation must be touched on the
                // main thread.
                Task.Run(async () =>
                {
                    var response = await PrinoMex.Current.Connection.GetPendingState(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                    IsActivityIndicatorRunning = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response.IsError())
                        {
                            // An error flagged IsUnsuccessPage replaces this page with
                            // JHWUnsuccessPage. Any other error only shows a dialog and leaves
                            // _dataLoaded false.
                            if (response.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(response), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                            }
                        }
                        else
                        {
                            if (response.States != null && response.States.Count > 0)
                            {
                                // Column 0 is a fixed 29 units wide to match the 29x29 icons, and
                                // the star column gives the labels the remaining width.
                                var grid = new Grid
                                {
                                    Margin = new Thickness(20),
                                    ColumnSpacing = 25,
                                    RowSpacing = 25
                                };

                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(29, GridUnitType.Absolute) });
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                                // Adds one auto-height row per state, so three states give rows 0
                                // to 2.
                                foreach (var state in response.States)
                                {
                                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                }

                                // Builds the connector line behind the icons. Rectangle(0.5, 0, 1,
                                // 1) with these flags centres the BoxView horizontally, makes it 1
                                // unit wide and gives it the full height. The 15-unit vertical
                                // margins keep it from running past the first and last icons, and
                                // the row span covers every state row.
                                var absoluteLayout = new AbsoluteLayout();
                                var boxView = new BoxView { Margin = new Thickness(0, 15, 0, 15), Color = (Color)App.Current.Resources["PinkishGrayColor"] };
                                absoluteLayout.Children.Add(boxView, new Rectangle(0.5, 0, 1, 1), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.HeightProportional);
                                grid.Children.Add(absoluteLayout, 0, 0);
                                Grid.SetRowSpan(absoluteLayout, response.States.Count);

                                var rowIndex = 0;
                                foreach (var state in response.States)
                                {
                                    // Uses the Thai name only when the language is "th", and the
                                    // English name otherwise.
                                    var labelText = PrinoMex.Current.Language == "th" ? state.StateNameTH : state.StateNameEN;
                                    float opacity;
                                    ImageSource imageSource;

                                    // Only the Yellow type gives a fully opaque label and records
                                    // an OptionID. Green and every other type are drawn at 0.3
                                    // opacity, so the yellow row stands out.
                                    switch (state.IconType)
                                    {
                                        case NDIDStateIconType.Green:
                                            imageSource = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.status_green.png");
                                            opacity = 0.3f;
                                            break;
                                        case NDIDStateIconType.Yellow:
                                            imageSource = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.status_yellow.png");
                                            opacity = 1.0f;
                                            _currentOptionID = state.OptionID;
                                            break;
                                        default:
                                            imageSource = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.status_gray.png");
                                            opacity = 0.3f;
                                            break;
                                    }

                                    var image = new Image
                                    {
                                        WidthRequest = 29,
                                        HeightRequest = 29,
                                        VerticalOptions = LayoutOptions.Center,
                                        Source = imageSource
                                    };
                                    var label = new Label { Style = (Style)App.Current.Resources["Style-Label-MainBodyBold"], Opacity = opacity, VerticalOptions = LayoutOptions.Center, Text = labelText };

                                    grid.Children.Add(image, 0, rowIndex);
                                    grid.Children.Add(label, 1, rowIndex);
                                    rowIndex++;
                                }

                                // Clears MainLayout first so the grid replaces whatever it held
                                // rather than being added beside it.
                                MainLayout.Children.Clear();
                                MainLayout.Children.Add(grid);
                            }
                            else
                            {
                                // A null or empty state list sets JHWOption to 1 and replaces this
                                // page with JHWStepsPage. The state ID and _dataLoaded are still
                                // recorded afterwards.
                                PrinoMex.Current.JHWOption = 1;
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWStepsPage(), 1);
                            }

                            _currentStateID = response.CurrentStateID;
                            _dataLoaded = true;
                        }
                    });
                });
            }
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Asks for confirmation, then sends InActiveRequestRegister for the current transaction
        /// with the argument 3. The destination depends on the outcome: an error leads to the
        /// unsuccess page or a dialog. On success, a missing profile leads to login, a non-empty
        /// CustomerID leads to the main page, and anything else leads to login.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            var answer = await DisplayAlert(null, JHWResources.status_cancel_message, StringResources.button_ok, StringResources.button_Cancel);
            if (answer)
            {
                FullWaitingSign.ShowWaitingSign(this);

                await Task.Run(async () =>
                {
                    var response = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, 3);

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Turns false on the first branch that has already navigated or reported,
                        // so the later checks do not navigate again.
                        var process = true;
                        if (response.IsError())
                        {
                            process = false;
                            if (response.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(response), 0);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                            }
                        }

                        // Runs whether or not the call failed, so the language and transaction
                        // data are reset even after an error dialog.
                        JHWUtils.ResetLanguage();
                        PrinoMex.Current.ClearJHWData();

                        if (process)
                        {
                            // A null profile sends the user to login. Setting process to false
                            // also keeps the next block from dereferencing CustomerProfile.
                            if (PrinoMex.Current.CustomerProfile == null)
                            {
                                process = false;
                                await LoginLogoutUtils.BackToLoginPage();
                            }
                        }

                        if (process)
                        {
                            // A whitespace-only ID such as "  " passes the first test, because it
                            // is not empty, so it goes to the main page.
                            if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) || !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                                // Removes this page after the main page has been pushed, so it is
                                // not left in the stack.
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
        /// Returns true only if the camera permission ends up granted. If it is not granted, it
        /// requests the permission and reads the result when the camera entry is present. If it is
        /// still not granted, it offers to open app settings and returns false whichever button is
        /// chosen.
        /// </summary>
        private async Task<bool> CheckCameraPermission()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var response = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                if (response.ContainsKey(Permission.Camera))
                {
                    cameraStatus = response[Permission.Camera];
                }
            }

            if (cameraStatus != PermissionStatus.Granted)
            {
                if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }

                return false;
            }

            return true;
        }

        async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Does nothing while a JHWPersonalInfoPage is on top of the navigation stack.
            if (!(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is JHWPersonalInfoPage))
            {
                // Each state ID from 1 to 8 maps to its step. A null ID or any ID outside that
                // range only shows an alert naming the value.
                switch (_currentStateID)
                {
                    case 1: //เลือกการยืนยันและอนุญาตคำร้อง
                        {
                            if (await CheckCameraPermission())
                            {
                                // The platform OCR service is resolved through DependencyService
                                // and reports its capture to HandleIDCardOCRServiceDelegate.
                                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
                            }
                        }
                        break;
                    case 2: //ถ่ายภาพหน้าตรง
                        this.Navigation.PushAsync(new JHWSelfiePage());
                        break;
                    case 3: //ขอข้อมูลลูกค้าส่วนตัว
                        this.Navigation.PushAsync(new JHWPersonalInfoPage());
                        break;
                    case 4: //ยืนยันตัวตนบนเอกสาร
                        await this.Navigation.PushAsync(new JHWConfirmIdentitySelectPage(false));
                        break;
                    case 5: //รอกรอกแบบฟอร์มเปิดบัญชี
                        this.Navigation.PushAsync(new JHWOpenAccountFormPage());
                        break;
                    case 6: //ถ่ายภาพถือบัตร ปชช.
                        this.Navigation.PushAsync(new JHWOpenAccountSelfiePage());
                        break;
                    case 7: //ยืนยันตัวตน เซลฟี รับบริการ
                        this.Navigation.PushAsync(new JHWOpenAccountVerifySelfiePage());
                        break;
                    case 8: //เปิดบัญชีเสร็จสมบูรณ์
                        // The final state clears the language and transaction data before leaving,
                        // just as a confirmed cancel does.
                        JHWUtils.ResetLanguage();
                        PrinoMex.Current.ClearJHWData();
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                        break;
                    default:
                        DisplayAlert("", $"Unknown state {_currentStateID}", "OK");
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the OCR capture to the server. Both images are Base64-encoded, and the full name
        /// is the first and last names joined by one space, so "A" and "B" give "A B". On success
        /// it pushes JHWPersonalInfoPage. On error it shows the unsuccess page or a dialog, in the
        /// same way as the status load.
        /// </summary>
        private void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                var fullName = firstNameEN + " " + lastNameEN;
                var result = await PrinoMex.Current.Connection.SaveRequestIDCard(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, citizenID, dateOfBirthEN, dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData), firstNameEN, lastNameEN, fullName);

                // Removes the waiting sign before marshalling to the main thread, so it is gone on
                // both the success and error paths.
                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    }
                    else
                    {
                        await this.Navigation.PushAsync(new JHWPersonalInfoPage());
                    }
                });
            });
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so it neither pops the page nor closes
        /// the app.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #endregion
    }
}
