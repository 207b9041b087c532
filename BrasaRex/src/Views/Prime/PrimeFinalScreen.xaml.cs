/*
 * Shows a full-screen result page with a status icon, a header, two message lines and one button,
 * and binds its XAML to its own properties. The constructor picks the icon from the mode, fills
 * the text properties and stores an optional next page. Tapping the button shows a waiting sign,
 * then pushes the stored page through NavigationUtils, or goes to the Dalviro exclusive page when
 * none was given. The _isCilck flag is set while that navigation is awaited.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Prime
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrimeFinalScreen : ContentPage
	{
        #region Property
        /// <summary>
        /// Each setter raises OnPropertyChanged with its property name, so bindings on this page
        /// pick up the new value.
        /// </summary>
        ImageSource _currentImageIcon;
        public ImageSource CurrentImageIcon
        {
            get { return _currentImageIcon; }
            set
            {
                _currentImageIcon = value;
                OnPropertyChanged("CurrentImageIcon");
            }
        }

        string _headerText;
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        string _messageText;
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                OnPropertyChanged("MessageText");
            }
        }

        string _message2Text;
        public string Message2Text
        {
            get { return _message2Text; }
            set
            {
                _message2Text = value;
                OnPropertyChanged("Message2Text");
            }
        }

        string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                _buttonText = value;
                OnPropertyChanged("ButtonText");
            }
        }
        #endregion

        #region Field
        /// <summary>
        /// Each page instance loads all three icons from embedded resources, and the constructor
        /// assigns one of them to CurrentImageIcon.
        /// </summary>
        ImageSource _greenImage = ImageSource.FromResource("BrasaRex.Images.RENVILIA.renvilia_success_icon.png");
        ImageSource _redImage = ImageSource.FromResource("BrasaRex.Images.RENVILIA.renvilia_failed_icon.png");
        ImageSource _grayImage = ImageSource.FromResource("BrasaRex.Images.RENVILIA.renvilia_unsuccessfull_icon.png");
        #endregion
        /// <summary>
        /// Page the button navigates to; null selects the Dalviro exclusive page instead.
        /// </summary>
        Page _nextPage;
        bool _isCilck;

        public PrimeFinalScreen (Mode mode, string header, string message, string message2, string buttonText="", Page nextPage=null)
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
            // Any mode other than RED or GRAY, including unlisted values, shows the green icon.
            switch (mode)
            {
                case Mode.RED:
                    CurrentImageIcon = _redImage;
                    break;
                case Mode.GRAY:
                    CurrentImageIcon = _grayImage;
                    break;
                default:
                    CurrentImageIcon = _greenImage;
                    break;
            }
            HeaderText = header;
            MessageText = message;
            Message2Text = message2;
            // For example, omitting buttonText leaves it as "", so the button reads "DONE".
            ButtonText = buttonText.IsNullOrEmpty() ? "DONE" : buttonText;
            _nextPage = nextPage;
            
            // The properties were set before this line, so the bindings read their current values
            // when the context is attached.
            BindingContext = this;
        }

        async void BackButtonTapped(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            if (!_isCilck)
            {
                if (_isCilck)
                    return;
                _isCilck = true;
                if (_nextPage != null)
                    await NavigationUtils.PushAndRemoveNavigationStack(this, _nextPage, fromIndex: 1);
                else
                    NavigationUtils.GotoDalviroExclusivePage();
                // Cleared after navigation so that later taps on this page are handled again.
                _isCilck = false;
            }
            // The waiting sign is removed on every path through the handler.
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
