/*
 * Shows the result screen at the end of a Car4Cash flow, with an icon, title, message and buttons
 * chosen by a Mode value. A constructor stores the caller's arguments, SetLayoutInitial maps the
 * mode to an icon and, when _useMode is set, to resource text, and the page then binds to itself.
 * When a next page is given and the main button is hidden, OnAppearing starts
 * SetTimeoutToNextPage. That method sends the draft or an append request and then pushes either
 * the next page or a new error instance of this page. The class also offers a CRC-16 checksum over
 * UTF-8 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Views.MainPages;
using BrasaRex.Views.Onboardings;
using BrasaRex.Services;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashSuccessPage : ContentPage
    {
        /// <summary>
        /// Set only by the first constructor and only when showButton is false; while it is
        /// non-null, OnAppearing starts the server call that later navigates to it.
        /// </summary>
        private Page _nextPage = null;
        private Mode _mode;
        /// <summary>
        /// When false, SetLayoutInitial picks only the icon for most modes and keeps the caller's
        /// title, message and button wording.
        /// </summary>
        private bool _useMode;

        /// <summary>
        /// Controls both the visible back bar and whether the hardware back button and
        /// btnBack_Clicked may leave the page.
        /// </summary>
        private bool _isVisibleBackButton;
        private string _resultMessage;
        private ImageSource _imageIcon;
        private string _resultTitle;
        private bool isVisibleGridButton;

        public ImageSource ImageIcon
        {
            get => _imageIcon;
            set
            {
                _imageIcon = value;
                OnPropertyChanged("ImageIcon");
            }
        }
        public string ResultTitle
        {
            get => _resultTitle;
            set
            {
                _resultTitle = value;
                OnPropertyChanged("ResultTitle");
            }
        }
        /// <summary>
        /// Also compared against a fixed literal in Button_Clicked to choose between the drop-lead
        /// page and the overview page, so changing this text changes where the button goes.
        /// </summary>
        public string WordingButton
        {
            get => _wordingButton;
            set
            {
                _wordingButton = value;
                OnPropertyChanged("WordingButton");
            }
        }
        public string ResultMessage
        {
            get => _resultMessage;
            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }
        public bool IsVisibleGridButton
        {
            get => isVisibleGridButton;
            set
            {
                isVisibleGridButton = value;
                OnPropertyChanged("IsVisibleGridButton");
            }
        }

        /// <summary>
        /// Ensures Loading runs only on the first appearance; it is cleared on the main thread
        /// after the layout is set again.
        /// </summary>
        private bool _isFirstLoad = true;
        private string _wordingButton = Car4CashResources.homebutton;
        /// <summary>
        /// One embedded image per outcome; SetLayoutInitial assigns one of these to _imageIcon by
        /// mode, and ReSubmitSuccess reuses the success icon.
        /// </summary>
        ImageSource iconWaiting = ImageSource.FromResource("BrasaRex.Images.DigitalLending.waiting.png");
        ImageSource iconSuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
        ImageSource iconRedError = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        ImageSource iconUnsuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");

        /// <summary>
        /// Selects the icon and default texts in SetLayoutInitial; ReSubmitSuccess is also what the
        /// second constructor sets and what triggers the page-view event in OnAppearing.
        /// </summary>
        public enum Mode
        {
            Success,
            RedError,
            Unsuccess,
            Waiting,
            ReSubmitSuccess
        }

        /// <summary>
        /// A null or whitespace wordingButton keeps the default home wording. nextPage is kept only
        /// when showButton is false, so the automatic submit and forward happen only on pages
        /// without the main button.
        /// </summary>
        public Car4CashSuccessPage(Mode selectMode, string message = null, string title = null, bool useMode = true, bool showButton = true, string wordingButton = null, bool isVisibleBackButton = false, Page nextPage = null)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                _isVisibleBackButton = isVisibleBackButton;
                this._mode = selectMode;
                this._useMode = useMode;
                this._resultMessage = message;
                this._resultTitle = title;
                BackNavigationBar.IsVisible = _isVisibleBackButton;
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(wordingButton))
                {
                    this._wordingButton = wordingButton;
                }
                if (!showButton)
                {
                    GridButton.IsVisible = false;
                    if (!(nextPage is null))
                    {
                        this._nextPage = nextPage;
                    }
                }

                // The layout is applied before BindingContext is set, so the values written to
                // backing fields are read when the bindings attach, even though no change
                // notification is raised for them.
                SetLayoutInitial();

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds the resubmission result: caller text is kept because _useMode is false, only the
        /// second button grid is shown, and no next page is queued.
        /// </summary>
        public Car4CashSuccessPage(string message, string title)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                _mode = Mode.ReSubmitSuccess;
                _useMode = false;
                _nextPage = null;
                _resultMessage = message;
                _resultTitle = title;
                BackNavigationBar.IsVisible = false;
                GridButton.IsVisible = false;
                GridButton2.IsVisible = true;

                SetLayoutInitial();

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Reports a page view only for the resubmission result, on every appearance.
                if (_mode == Mode.ReSubmitSuccess)
                {
                    PrinoMex.Current.PostPageView("Car4CashAddMoreDocumentFinish", "Car4CashAddMore");
                }

                // Runs each time the page appears while a next page is set, not only on the first
                // appearance.
                if (!(_nextPage is null))
                {
                    SetTimeoutToNextPage(_nextPage);
                }
                if (_isFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread via Task.Run; the layout update and the flag change are
        /// marshalled to the main thread because they touch UI state.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();
                    this._isFirstLoad = false;
                });

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Writes backing fields directly rather than the properties, so calling it after binding
        /// does not notify the view. Example: Mode.Unsuccess with _useMode true sets the unsuccess
        /// icon, the system-error title and message, and the home wording; with _useMode false only
        /// the icon changes.
        /// </summary>
        private void SetLayoutInitial()
        {
            if (_mode == Mode.Success)
            {
                _imageIcon = iconSuccess;
                if (_useMode)
                {
                    this._resultTitle = Car4CashResources.car4cashsuccesspage_applysuccess_title;
                    this._resultMessage = Car4CashResources.car4cashsuccesspage_successnewapp_message;
                    this._wordingButton = Car4CashResources.homebutton;
                }
            }
            else if (_mode == Mode.RedError)
            {
                // RedError never loads resource text, so the title and message come only from the
                // constructor arguments.
                _imageIcon = iconRedError;
            }
            else if (_mode == Mode.Unsuccess)
            {
                _imageIcon = iconUnsuccess;
                if (_useMode)
                {
                    this._resultTitle = Car4CashResources.car4cashsuccesspage_systemerror_title;
                    this._resultMessage = Car4CashResources.car4cashsuccesspage_systemerror_message;
                    this._wordingButton = Car4CashResources.homebutton;
                }
            }
            else if (_mode == Mode.Waiting)
            {
                _imageIcon = iconWaiting;

                // Waiting sets its title even when _useMode is false, overriding any title the
                // caller passed.
                this._resultTitle = Car4CashResources.car4cashsuccespage_waiting_title;
            }
            else if (_mode == Mode.ReSubmitSuccess)
            {
                _imageIcon = iconSuccess;
                if (_useMode)
                {
                    this._resultMessage = Car4CashResources.car4cashsuccesspage_resubmit_message;
                    this._resultTitle = Car4CashResources.car4cashsuccesspage_feedbacksubmitapp_title;
                }
            }
        }

        /// <summary>
        /// The branch depends on the current button wording: one fixed value opens the drop-lead
        /// page with the IncorrectInformation sub-channel; any other value returns to the overview
        /// page and removes this page from the stack.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            if (this._wordingButton == "ถัดไป")
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashDropLead(Car4CashDropLead.SubChannel.IncorrectInformation));
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            else
            {
                NavigationUtils.GoToOverviewPage();
                Navigation.RemovePage(this);
            }

        }

        /// <summary>
        /// Pops the page only when the back bar was enabled through the constructor.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            if (_isVisibleBackButton)
            {
                await NavigationUtils.PopPage(this);
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, which keeps the user on this
        /// page; false lets Xamarin.Forms perform the normal back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_isVisibleBackButton)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The action depends on the shared draft route. NewApp submits the current detail and
        /// SubmitApp appends to the first entry of the application status list; any other route
        /// does nothing. Each network call runs off the UI thread, and navigation is then posted
        /// back to the main thread.
        /// </summary>
        private void SetTimeoutToNextPage(Page nextPage)
        {
            if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.NewApp)
            {
                Task.Run(async () =>
                {
                    // Uses the shared current detail and its Code, so this must run after that
                    // detail is filled for the application being submitted.
                    ResultEntity submitResult = await PrinoMex.Current.Connection.C4CSubmitApplication(Car4CashDetailModel.CurrentDetail, Car4CashDetailModel.CurrentDetail.Code);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // A call without an error whose Result is false shows the error
                            // page, like a call that returns an error.
                            if (!submitResult.IsError())
                            {
                                if (submitResult.Result)
                                {
                                    // The saved draft is cleared and persisted only after a
                                    // confirmed submit, so a failed submit keeps the draft for a
                                    // later attempt.
                                    Car4CashDraftModel.Current.Clear();
                                    Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                                    await NavigationUtils.PushPageWithoutTabBar(this, nextPage);
                                    // Removes this result page after pushing the next one so back
                                    // navigation skips it.
                                    DigitalLendingPage.RemovePage<Car4CashSuccessPage>(this);
                                }
                                else
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, Car4CashResources.car4cashsuccesspage_systemerror_message, Car4CashResources.car4cashsuccesspage_systemerror_title, true, true, Car4CashResources.homebutton, false, null));
                                }
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, Car4CashResources.car4cashsuccesspage_systemerror_message, Car4CashResources.car4cashsuccesspage_systemerror_title, true, true, Car4CashResources.homebutton, false, null));
                            }
                        }
                        catch (Exception)
                        {

                        }

                    });
                });
            }
            else if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.SubmitApp)
            {
                Task.Run(async () =>
                {
                    // Both references come from index 0 of the status list, so the list must hold
                    // at least one entry before this runs.
                    string cliRef = Car4CashApplicationStatusPage.Application.applicationStatus[0].clientReference;
                    string chanRef = Car4CashApplicationStatusPage.Application.applicationStatus[0].channelRefId;

                    ResultEntity result = await PrinoMex.Current.Connection.C4CApplicationAppend(cliRef, chanRef);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            if (!result.IsError())
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, nextPage);
                                DigitalLendingPage.RemovePage<Car4CashSuccessPage>(this);
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                // A failed append opens the Unsuccess variant with empty strings;
                                // because useMode is true, SetLayoutInitial replaces them with the
                                // system-error texts.
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, "", "", true));
                                FullWaitingSign.RemoveWaitingSign(this);
                            }

                        }
                        catch (Exception)
                        {

                        }

                    });
                });
            }

        }


        /// <summary>
        /// Looks at the page four levels down the stack; if it is the application list page, the
        /// two topmost entries are removed before popping. A stack with fewer than four pages
        /// throws here, and the exception is swallowed by the catch below.
        /// </summary>
        private void OnCheckStatusButtonClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var check = Navigation.NavigationStack[Navigation.NavigationStack.Count - 4];
                if (check is Car4CashApplicationListPage)
                {
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                }

                NavigationUtils.PopPage(this);
                FullWaitingSign.RemoveWaitingSign(this);

            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Computes a bitwise CRC-16 over the UTF-8 bytes, most significant bit first, with no
        /// final XOR. With the defaults this matches CRC-16/CCITT-FALSE, so input "123456789" gives
        /// "29B1".
        /// </summary>
        internal string CalcCRC16(string input, ushort polynominal = 0x1021, ushort initialValue = 0xFFFF)
        {
            try
            {
                ushort crc16 = initialValue;
                byte[] bytes = Encoding.UTF8.GetBytes(input);
                for (int j = 0; j < bytes.Length; j++)
                {
                    // Each byte is aligned with the high byte of the register before its eight
                    // shift steps.
                    crc16 ^= (ushort)(bytes[j] << 8);
                    for (int i = 0; i < 8; i++)
                    {
                        // If the top bit is set, it is shifted out and the polynomial is XORed in;
                        // otherwise only the shift is done. The cast back to ushort drops the bit
                        // shifted past bit 15.
                        if ((crc16 & 0x8000) > 0)
                        {
                            crc16 = (ushort)((crc16 << 1) ^ polynominal);
                        }
                        else
                        {
                            crc16 <<= 1;
                        }
                    }
                }
                // Formats as four uppercase hex digits with zero padding, so a value of 0xA3
                // becomes "00A3".
                return crc16.ToString("X4");
            }
            catch (Exception)
            {
                return "96300";
            }

        }

    }
}
