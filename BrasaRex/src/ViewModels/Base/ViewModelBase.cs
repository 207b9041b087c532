/*
 * Base view model for pages, holding bindable state such as the busy flag, header, button titles
 * and error text. It also offers back, previous, next, appearing and disappearing commands that
 * route to virtual hooks for subclasses to override. Most setters store the value and raise change
 * notification by expression, while IsFirstTimeAppearing and Page use SetProperty. Each command
 * property builds a new Command on every read and keeps only the latest in its backing field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Parameters;

using Xamarin.Forms;

namespace BrasaRex.ViewModels.Base
{
    public class ViewModelBase : ExtendedBindableObject
    {
        public IViewModelCallback Callback { get; set; }
        public Action<object> ViewModelCallback { get; set; }

        /// <summary>
        /// Starts true, and nothing in this class clears it.
        /// </summary>
        private bool _isFirstTimeAppearing = true;

        public bool IsFirstTimeAppearing
        {
            get
            {
                return _isFirstTimeAppearing;
            }
            set
            {
                SetProperty(ref _isFirstTimeAppearing, value);
            }
        }

        private bool _isBusy;
        private bool _isModalPage;
        private string _errorMessage;
        private ImageSource _statusImage;
        private double _widthRequest;
        protected BaseViewParam _parameters;

        /// <summary>
        /// Read once from PrinoMex.Current when the instance is constructed, because field
        /// initializers run before the constructor body.
        /// </summary>
        public SyrorelConnection connection = PrinoMex.Current.Connection;

        public BaseViewParam Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
                // GetMemberInfo parses the lambda to get the name Parameters, so renaming the
                // property keeps the notification in step.
                RaisePropertyChanged(() => Parameters);
            }
        }

        public bool IsModalPage
        {
            get
            {
                return _isModalPage;
            }
            set
            {
                _isModalPage = value;
                RaisePropertyChanged(() => IsModalPage);
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public ImageSource StatusImage
        {
            get
            {
                return _statusImage;
            }
            set
            {
                _statusImage = value;
                RaisePropertyChanged(() => StatusImage);
            }
        }

        public double WidthRequest
        {
            get
            {
                return _widthRequest;
            }
            set
            {
                _widthRequest = value;
                RaisePropertyChanged(() => WidthRequest);
            }
        }

        private ICommand _backToPrevious;
        private ICommand _appearingCommand;
        private ICommand _disappearingCommand;

        private ICommand _previouseCommand;
        private ICommand _nextCommand;

        private string _pageHeader;
        /// <summary>
        /// Default titles come from localized resources; the previous and next buttons start with
        /// the terms disagree and agree labels.
        /// </summary>
        private string _backTitle = StringResources.button_back;
        private string _previousButtonTitle = LoginResources.terms_button_disagree;
        private string _nextButtonTitle = LoginResources.terms_button_agree;
        private Page page;

        public string PageHeader
        {
            get { return _pageHeader; }
            set
            {
                _pageHeader = value;
                RaisePropertyChanged(() => PageHeader);
            }
        }

        public string BackTitle
        {
            get { return _backTitle; }
            set
            {
                _backTitle = value;
                RaisePropertyChanged(() => BackTitle);
            }
        }

        public string PreviousButtonTitle
        {
            get { return _previousButtonTitle; }
            set
            {
                _previousButtonTitle = value;
                RaisePropertyChanged(() => PreviousButtonTitle);
            }
        }

        public string NextButtonTitle
        {
            get { return _nextButtonTitle; }
            set
            {
                _nextButtonTitle = value;
                RaisePropertyChanged(() => NextButtonTitle);
            }
        }

        public ICommand BackToPrevious
        {
            get
            {
                // A new Command is created on each read, so bindings that read the property twice
                // receive different objects.
                _backToPrevious = new Command(async () => await BackToPreviousExecute());
                return _backToPrevious;
            }
        }

        public ICommand PreviousCommand
        {
            get
            {
                // CanExecute calls the virtual CanPreviousExecute. This class never calls
                // ChangeCanExecute, so the enabled state is only evaluated when the command is
                // queried.
                _previouseCommand = new Command(() => PreviousExecute(), () => CanPreviousExecute());
                return _previouseCommand;
            }
        }

        public ICommand NextCommand
        {
            get
            {
                _nextCommand = new Command(() => NextExecute(), () => CanNextExecute());
                return _nextCommand;
            }
        }

        public ICommand AppearingCommand
        {
            get
            {
                _appearingCommand = new Command(AppearingExecute);
                return _appearingCommand;
            }
        }

        public ICommand DisAppearingCommand
        {
            get
            {
                _disappearingCommand = new Command(DisappearingExecute);
                return _disappearingCommand;
            }
        }

        public bool ShowNavigationBar
        {
            get
            {
                // Computed on each read: true when BackTitle is non-empty, so a null or empty
                // BackTitle hides the bar. The BackTitle setter raises only BackTitle.
                return !BackTitle.IsNullOrEmpty();
            }
        }

        public ViewModelBase(string header = null)
        {
            // Goes through the PageHeader setter, so a change notification is raised during
            // construction, even for a null header.
            PageHeader = header;
        }

        public virtual async Task BackToPreviousExecute()
        {
            try
            {
                // Any exception from popping the page is caught and dropped, so a failed back
                // navigation surfaces no error.
                await NavigationUtils.PopPage(Application.Current.MainPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Empty hooks that subclasses override to act on the matching command.
        /// </summary>
        public virtual void NextExecute()
        {
        }

        public virtual void PreviousExecute()
        {
        }

        public virtual void AppearingExecute()
        {
        }

        public virtual void DisappearingExecute()
        {
        }

        /// <summary>
        /// Both can-execute hooks default to true, which keeps the previous and next commands
        /// enabled unless overridden.
        /// </summary>
        public virtual bool CanNextExecute()
        {
            return true;
        }

        public virtual bool CanPreviousExecute()
        {
            return true;
        }

        public Page Page
        {
            get
            {
                return page;
            }
            set
            {
                SetProperty(ref page, value);
            }
        }

        public virtual Task InitializeAsync(object navigationData)
        {
            // Completes at once with no work; overrides receive the navigation data.
            return Task.FromResult(true);
        }
    }
}
