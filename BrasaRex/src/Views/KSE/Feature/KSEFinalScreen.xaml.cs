/*
 * Shows a full-screen result page with a status icon, a title, a header, a message and one button,
 * and binds the XAML to the page itself. The constructor picks the icon from the mode, fills the
 * texts and stores an optional next page. Tapping the button pushes that page through
 * NavigationUtils, or opens the exclusive page when none was given.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KSEFinalScreen : ContentPage
	{
        private ImageSource _currentImageIcon;
        /// <summary>
        /// Each setter raises a change notice under its property name, so bound XAML elements
        /// refresh when the value changes.
        /// </summary>
        public ImageSource CurrentImageIcon
        {
            get { return _currentImageIcon; }
            set
            {
                _currentImageIcon = value;
                OnPropertyChanged("CurrentImageIcon");
            }
        }

        private string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        private string _messageText;
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                OnPropertyChanged("MessageText");
            }
        }

        private string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                _buttonText = value;
                OnPropertyChanged("ButtonText");
            }
        }

        /// <summary>
        /// All three icons are loaded from embedded resources for each new page; the constructor
        /// shows one of them based on the mode.
        /// </summary>
        private ImageSource _greenImage = ImageSource.FromResource("BrasaRex.Images.KSE.kse_success_icon.png");
        private ImageSource _redImage = ImageSource.FromResource("BrasaRex.Images.KSE.kse_failed_icon.png");
        private ImageSource _grayImage = ImageSource.FromResource("BrasaRex.Images.KSE.kse_unsuccessful_icon.png");

        /// <summary>
        /// A null value makes the button open the exclusive page instead of pushing a page.
        /// </summary>
        private Page _nextPage;

        public KSEFinalScreen(Mode mode, string navTitle, string header, string message, string buttonText = "", Page nextPage = null)
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Only RED and GRAY are matched, so every other mode value shows the green success
            // icon.
            switch(mode)
            {
                case Mode.RED:
                    {
                        CurrentImageIcon = _redImage;
                        break;
                    }
                case Mode.GRAY:
                    {
                        CurrentImageIcon = _grayImage;
                        break;
                    }
                default:
                    {
                        CurrentImageIcon = _greenImage;
                        break;
                    }
            }

            NavigationBar.Text = navTitle;
            HeaderText = header;
            MessageText = message;
            // When the default empty buttonText is passed, the button shows the main-menu text
            // from KSEResources.
            ButtonText = buttonText.IsNullOrEmpty() ? KSEResources.kse_main_menu : buttonText;
            _nextPage = nextPage;

            // The properties are set before this line, so the bindings pick up their values when
            // the context is attached.
            BindingContext = this;
		}

        async void BackButtonTapped(System.Object sender, System.EventArgs e)
        {
            if (_nextPage != null)
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, _nextPage, 1);
            }
            else
            {
                // This branch runs when no next page was given, and the call is not awaited.
                NavigationUtils.GotoDalviroExclusivePage();
            }
        }
    }
}
