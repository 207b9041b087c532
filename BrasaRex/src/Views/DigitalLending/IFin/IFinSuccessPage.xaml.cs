/*
 * Shows the result screen at the end of an iFin application or e-signature step, with an icon, a
 * title, a message and one or two button rows. A Mode value chosen by the caller drives both
 * SetLayoutInitial, which picks the icon and texts and posts page views and events through
 * PrinoMex.Current, and Button_Clicked, which picks where the primary button leads. The first
 * constructor can carry a follow-up page; in that case OnAppearing runs Loading once to redo the
 * layout. The second constructor shows a two-button row instead, and CallBackButton_Clicked routes
 * by the stored IFinDropLeadType. The page is its own BindingContext, so the XAML binds to the
 * four public properties.
 */
using System;
using System.Text;
using BrasaRex.DTO;
using BrasaRex.LocalObject;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using System.Threading.Tasks;
using BrasaRex.SAL;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinSuccessPage : ContentPage
    {
        /// <summary>
        /// Cleared by Loading on the main thread, so OnAppearing starts Loading only on the first
        /// appearance that finds a follow-up page.
        /// </summary>
        private bool _isFirstLoad = true;
        /// <summary>
        /// Follow-up page for the "back contact" and ESigSuccess click paths; only the first
        /// constructor sets it.
        /// </summary>
        private Page _nextPage = null;
        private Mode _mode;
        private bool _useMode;
        private bool _isVisibleBackButton;
        /// <summary>
        /// Set only by the second constructor, and only when both buttons are requested;
        /// CallBackButton_Clicked switches on it.
        /// </summary>
        private IFinDropLeadType _caseDropLeadType;
        /// <summary>
        /// Starts as the home label and is also the key Button_Clicked compares against the
        /// back-contact text, so it decides navigation as well as display.
        /// </summary>
        private string _wordingButton = IFinResources.homebutton;
        private ImageSource _imageIcon;
        private string _resultTitle;
        private string _resultMessage;

        /// <summary>
        /// These setters raise PropertyChanged, but SetLayoutInitial writes the backing fields
        /// directly, so its changes reach the UI only through the binding that happens when
        /// BindingContext is assigned.
        /// </summary>
        public string WordingButton { get { return _wordingButton; } set { _wordingButton = value; OnPropertyChanged(nameof(WordingButton)); } }
        public ImageSource ImageIcon { get { return _imageIcon; } set { _imageIcon = value; OnPropertyChanged(nameof(ImageIcon)); } }
        public string ResultTitle { get { return _resultTitle; } set { _resultTitle = value; OnPropertyChanged(nameof(ResultTitle)); } }
        public string ResultMessage { get { return _resultMessage; } set { _resultMessage = value; OnPropertyChanged(nameof(ResultMessage)); } }

        /// <summary>
        /// Each instance loads these embedded images, and SetLayoutInitial picks one of them per
        /// mode.
        /// </summary>
        private ImageSource iconSuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
        private ImageSource iconRedError = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        private ImageSource iconUnsuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
        private ImageSource iconWaiting = ImageSource.FromResource("BrasaRex.Images.DigitalLending.waiting.png");


        /// <summary>
        /// Drives the icon, the texts and the posted page or event names in SetLayoutInitial, and
        /// the primary-button action in Button_Clicked.
        /// </summary>
        public enum Mode
        {
            Success,
            RedError,
            Unsuccess,
            Waiting,
            ReSubmitSuccess,
            ESigSuccess,
            ESigUnsuccess,
            ESigReSubmitSuccess
        }

        /// <summary>
        /// Single-button layout. With useMode false, Unsuccess keeps the caller's title and message
        /// instead of the system-error texts. Exceptions are only logged, so a failure here leaves
        /// a partly set-up page.
        /// </summary>
        public IFinSuccessPage(Mode selectMode, string message, string title = null, bool useMode = true, bool showButton = true, string wordingButton = null, bool isVisibleBackButton = false, Page nextPage = null)
        {

            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                _isVisibleBackButton = isVisibleBackButton;
                _mode = selectMode;
                _useMode = useMode;
                _resultMessage = message;
                _resultTitle = title;

                BackNavigationBar.IsVisible = _isVisibleBackButton;

                // A supplied wording replaces the default home label. SetLayoutInitial then
                // overwrites it again for Success, ESigSuccess, ESigUnsuccess,
                // ESigReSubmitSuccess, and for Unsuccess when useMode is true.
                if(!ExtentionStaticClass.IsNullOrWhiteSpace(wordingButton))
                {
                    _wordingButton = wordingButton;
                }

                // Both branches store nextPage, so showButton only toggles the visibility of the
                // button row.
                if (!showButton)
                {
                    GridButton.IsVisible = false;

                    if (nextPage != null)
                    {
                        _nextPage = nextPage;
                    }
                }
                if (showButton)
                {
                    GridButton.IsVisible = true;

                    if (nextPage != null)
                    {
                        _nextPage = nextPage;
                    }
                }

                // This runs before BindingContext is assigned, so the bindings read the field
                // values as SetLayoutInitial leaves them.
                SetLayoutInitial();
                this.BindingContext = this;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Two-button layout. The top back bar is always hidden, but _isVisibleBackButton is still
        /// stored, so the hardware back key and btnBack_Clicked keep honouring it.
        /// </summary>
        public IFinSuccessPage(Mode selectMode, string message, string title = null, bool showLeftButton = true, bool showRightButton = true, bool isVisibleBackButton = false, IFinDropLeadType caseDropLeadType = IFinDropLeadType.NOT_DROPLEAD)
        {

            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                _isVisibleBackButton = isVisibleBackButton;
                _mode = selectMode;
                // Forced off, so an Unsuccess page built here shows the caller's title and
                // message.
                _useMode = false;
                _resultMessage = message;
                _resultTitle = title;

                BackNavigationBar.IsVisible = false;

                // When either flag is false, both button grids stay as the XAML declares them and
                // the drop-lead type is left at its default.
                if (showLeftButton & showRightButton)
                {
                    GridButton.IsVisible = false;
                    GridButton2.IsVisible = true;
                    _caseDropLeadType = caseDropLeadType;
                }

                SetLayoutInitial();
                this.BindingContext = this;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Loading runs only when the first constructor gave a follow-up page and this is the first
        /// appearance. It runs on a pool thread through Task.Run and is not awaited.
        /// </summary>
        protected override void OnAppearing()
        {

            try
            {
                base.OnAppearing();

                if (_nextPage != null && _isFirstLoad)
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
        /// Runs off the UI thread, so the layout refresh and the first-load flag are queued to the
        /// main thread. The waiting sign is shown before that work is queued and is removed in the
        /// finally block.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();
                    _isFirstLoad = false;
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
        /// Calling this again also repeats its page-view and event posts, so a page with a
        /// follow-up page posts them twice: once from the constructor and once from Loading.
        /// </summary>
        private void SetLayoutInitial()
        {
            switch (_mode)
            {
                case Mode.Success:
                    {
                        _imageIcon = iconSuccess;
                        _resultTitle = IFinResources.ifinsuccesspage_applysuccess_title;
                        _wordingButton = IFinResources.homebutton;

                        PrinoMex.Current.PostPageView("iFinSuccess", "ApplyIFin");

                        break;
                    }

                // Keeps the caller's title and message and logs the trimmed message with the error
                // event.
                case Mode.RedError:
                    {
                        _imageIcon = iconRedError;
                        
                        PrinoMex.Current.PostPageView("iFinSuccessError", "ApplyIFin");
                        PrinoMex.Current.PostEvent("ApplyIFin", "iFinSuccessError", Helper.Trim(_resultMessage));

                        break;
                    }

                case Mode.Unsuccess:
                    {
                        _imageIcon = iconUnsuccess;
                        // The event below logs _resultMessage after this block runs, so with
                        // useMode it carries the system-error message rather than the caller's
                        // text.
                        if (_useMode)
                        {
                            _resultTitle = IFinResources.ifinsuccesspage_systemerror_title;
                            _resultMessage = IFinResources.ifinsuccesspage_systemerror_message;
                            _wordingButton = IFinResources.homebutton;
                        }

                        PrinoMex.Current.PostPageView("iFinSuccessError", "ApplyIFin");
                        PrinoMex.Current.PostEvent("ApplyIFin", "iFinSuccessError", Helper.Trim(_resultMessage));

                        break;
                    }

                // Only the title is replaced; the caller's message stays, and an event is posted
                // without a page view.
                case Mode.Waiting:
                    {
                        _imageIcon = iconWaiting;
                        _resultTitle = IFinResources.ifinsuccespage_waiting_title;

                        PrinoMex.Current.PostEvent("ApplyIFin", "iFinSuccessWaiting", Helper.Trim(_resultMessage));

                        break;
                    }

                // Replaces both the title and the message, so the caller's message is not shown in
                // this mode.
                case Mode.ReSubmitSuccess:
                    {
                        _imageIcon = iconSuccess;
                        _resultMessage = IFinResources.ifinsuccesspage_resubmit_message;
                        _resultTitle = IFinResources.ifinsuccesspage_resubmit_title;
                        PrinoMex.Current.PostPageView("iFinSuccess", "ApplyIFin");
                        break;
                    }

                case Mode.ESigSuccess:
                    {
                        _imageIcon = iconSuccess;
                        _wordingButton = IFinResources.nextbutton;

                        PrinoMex.Current.PostPageView("ESigiFinSuccess", "ApplyIFin");

                        break;
                    }

                case Mode.ESigUnsuccess:
                    {
                        _imageIcon = iconUnsuccess;
                        _wordingButton = IFinResources.homebutton;

                        PrinoMex.Current.PostPageView("ESigiFinSuccessError", "ESigApplyIFin");
                        PrinoMex.Current.PostEvent("ESigApplyIFin", "ESigiFinSuccessError", Helper.Trim(_resultMessage));

                        break;
                    }

                // Posts neither a page view nor an event.
                case Mode.ESigReSubmitSuccess:
                    {
                        _imageIcon = iconSuccess;
                        _wordingButton = IFinResources.homebutton;
                        break;
                    }

            }
        }

        /// <summary>
        /// The back-contact wording takes priority over the mode. When it matches, the button goes
        /// to the follow-up page if one exists, otherwise to the overview, and the mode switch is
        /// skipped.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", _wordingButton);
            // The comparison is ordinal and ignores case, so "Back" and "BACK" both match a
            // back-contact text of "back".
            if (string.Equals(_wordingButton, IFinResources.backcontacttext, StringComparison.OrdinalIgnoreCase))
            {
                if (_nextPage == null)
                {
                    NavigationUtils.GoToOverviewPage();
                    return;
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The push is queued on the main thread, and this method returns without
                        // waiting for it.
                        await NavigationUtils.PushPageWithoutTabBar(this, _nextPage);
                    });

                    FullWaitingSign.RemoveWaitingSign(this);
                }
                return;
            }

            switch (_mode)
            {
                case Mode.Success:
                    {
                        NavigationUtils.GoToOverviewPage();
                        // The overview is opened first, and then this result page is removed from
                        // the stack so it cannot be reached again by going back.
                        Navigation.RemovePage(this);

                        break;
                    }
                case Mode.Unsuccess:
                    {
                        NavigationUtils.GoToOverviewPage();
                        Navigation.RemovePage(this);
                        break;
                    }
                case Mode.ESigSuccess:
                    {
                        // Without a follow-up page, ESigSuccess falls back to the overview and
                        // leaves this page on the stack.
                        if (_nextPage == null)
                        {
                            NavigationUtils.GoToOverviewPage();
                            return;
                        }
                        else
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, _nextPage);
                            });

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        break;
                    }
                case Mode.ESigUnsuccess:
                    {
                        NavigationUtils.GoToOverviewPage();
                        Navigation.RemovePage(this);
                        break;
                    }
                case Mode.ESigReSubmitSuccess:
                    {
                        NavigationUtils.GoToOverviewPage();
                        Navigation.RemovePage(this);
                        break;
                    }
                // These three modes post the click event and then stay on this page.
                case Mode.RedError:
                    {
                        break;
                    }
                case Mode.Waiting:
                    {
                        break;
                    }
                case Mode.ReSubmitSuccess:
                    {
                        break;
                    }
                default:
                    {
                        NavigationUtils.GoToOverviewPage();
                        Navigation.RemovePage(this);
                        break;
                    }
            }
        }

        /// <summary>
        /// Pops the page only when the back bar was enabled by the first constructor.
        /// </summary>
        async void btnBack_Clicked(object sender, EventArgs e)
        {
            if (_isVisibleBackButton)
                await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so back is blocked unless the
        /// back button was enabled; returning false lets the default back navigation run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_isVisibleBackButton)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Computes CRC-16 over the UTF-8 bytes with the given polynomial and initial value,
        /// shifting left from the most significant bit with no reflection or final XOR. With the
        /// defaults, "123456789" gives "29B1", and an empty string returns the initial value as
        /// "FFFF".
        /// </summary>
        internal string CalcCRC16(string input, ushort polynominal = 0x1021, ushort initialValue = 0xFFFF)
        {
            try
            {
                ushort checksum = initialValue;
                byte[] bytes = Encoding.UTF8.GetBytes(input);

                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte is XORed into the high 8 bits of the register, and its 8 bits are
                    // then processed one shift at a time.
                    checksum ^= (ushort)(bytes[i] << 8);
                    for (int j = 0; j < 8; j++)
                    {
                        // When the top bit is set, the left shift would drop it, so the polynomial
                        // is XORed in. Otherwise the register is only shifted.
                        if ((checksum & 0x8000) > 0)
                        {
                            checksum = (ushort)((checksum << 1) ^ polynominal);
                        }
                        else
                        {
                            checksum <<= 1;
                        }
                    }
                }
                // Formats the result as four uppercase hex digits with leading zeros, for example
                // 0x0A3 gives "00A3".
                return checksum.ToString("X4");
            }
            catch (Exception)
            {
                // A null input makes GetBytes throw, and the method returns this fixed string
                // instead of a computed checksum.
                return "96300";
            }
        }

        /// <summary>
        /// Always posts the home-button label as the click value, whatever _wordingButton currently
        /// holds, then leaves for the overview and removes this page.
        /// </summary>
        void MenuButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", IFinResources.homebutton);
            NavigationUtils.GoToOverviewPage();
            Navigation.RemovePage(this);
        }

        /// <summary>
        /// The waiting sign stays up across the awaited push and is removed once navigation has
        /// completed.
        /// </summary>
        async void CallBackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            switch (_caseDropLeadType)
            {
                case IFinDropLeadType.NONBAY:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess","NONBAY");
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(_caseDropLeadType));
                        break;
                    }
                case IFinDropLeadType.RM_FAIL:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "RM_FAIL");
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(_caseDropLeadType));
                        break;
                    }
                case IFinDropLeadType.DOPA_LASER:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "DOPA_LASER");
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinDropLeadPage(_caseDropLeadType));
                        break;
                    }
                case IFinDropLeadType.DOPA_ABNORMAL:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "DOPA_ABNORMAL");
                        // After three or more recorded DOPA errors the user goes to the drop-lead
                        // page; with fewer, the user is sent back to product details. For example,
                        // a count of 2 leads to IFinProductDetailPage, and a count of 3 leads to
                        // IFinDropLeadPage.
                        if (IFinModel.Instance.countErrorDopa >= 3)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinDropLeadPage(_caseDropLeadType));
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(_caseDropLeadType));
                        }
                        break;
                    }
                case IFinDropLeadType.INCORRECTINFO:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "INCORRECTINFO");
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinProductDetailPage(_caseDropLeadType));
                        break;
                    }
                case IFinDropLeadType.NOTNCB:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "NOTNCB");
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinDropLeadPage(_caseDropLeadType));
                        break;
                    }
                case IFinDropLeadType.DOPA_ERROR:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "DOPA_ERROR");
                        // Unlike the single-button paths, this page is not removed from the stack
                        // after going to the overview.
                        NavigationUtils.GoToOverviewPage();
                        break;
                    }
                default:
                    {
                        PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinSuccess", "Default");
                        NavigationUtils.GoToOverviewPage();
                        break;
                    }
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
