/*
 * Shows a result screen with a title, message, icon and two button captions, taken from the
 * constructor arguments. The icon is always the green check. Each value sits in a property whose
 * setter raises a property-changed notice, so bound views pick up changes. The left button pops
 * this page, and first removes the photo document list if that page lies directly beneath it. The
 * right button leaves through NavigationUtils.GoToOverviewPage and then drops this page. The
 * hardware back button is swallowed.
 */
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashFeedbackSubmitDocSuccessPage : ContentPage
    {
        private string resultMessage;
        /// <summary>
        /// The setter passes the property name as a literal string, so renaming a property means
        /// changing that string too, or bindings stop updating.
        /// </summary>
        public string ResultTitle { get => resultTitle; set { resultTitle = value; OnPropertyChanged("ResultTitle"); } }
        public string ResultMessage { get => resultMessage; set { resultMessage = value; OnPropertyChanged("ResultMessage"); } }

        private string resultTitle;

        private ImageSource imageIcon;
        public ImageSource ImageIcon { get => imageIcon; set { imageIcon = value; 
                OnPropertyChanged("ImageIcon"); } 
        
        }

        private string rightButtonText;
        public string RightButtonText { get => rightButtonText; set { rightButtonText = value; OnPropertyChanged("RightButtonText"); } }

        private string leftButtonText;
        public string LeftButtonText { get => leftButtonText; set { leftButtonText = value; OnPropertyChanged("LeftButtonText"); } }
        private bool isEnableBackButton;
        public bool IsEnableBackButton { get => isEnableBackButton; set { isEnableBackButton = value; OnPropertyChanged("IsEnableBackButton"); } }

        bool isFirstLoad = true;
        /// <summary>
        /// These images are loaded from embedded resources, and only iconSuccess is ever assigned.
        /// </summary>
        ImageSource iconSuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
        ImageSource iconRedError = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        ImageSource iconUnsuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
        ImageSource iconWaiting = ImageSource.FromResource("BrasaRex.Images.DigitalLending.waiting.png");

        public Car4CashFeedbackSubmitDocSuccessPage(string _resultTitle, string _resultMessage,
            string _leftButtonText, string _rightButtonText,
            bool _isEnableBackButton)
        {
            InitializeComponent();
            IsEnableBackButton = _isEnableBackButton;
            ImageIcon = iconSuccess;
            ResultTitle = _resultTitle;
            ResultMessage = _resultMessage;
            RightButtonText = _rightButtonText;

            LeftButtonText = _leftButtonText;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        private void LeftButton_Clicked(object sender, EventArgs e)
        {
            // Takes the page just below the top of the stack, which is this page while it is showing.
            var currpage = Navigation.NavigationStack.Count > 1 ? Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] : null;
            // With a stack of [A, DocList, this], index Count-2 is DocList. It is removed first,
            // which leaves [A, this], and the pop then returns the user to A.
            if (currpage is Car4CashTakePhotoDocList)
            {
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }

            NavigationUtils.PopPage(this);
        }

        private void RightButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToOverviewPage();
            // This page is removed only after GoToOverviewPage returns, and it is removed by
            // reference, not popped.
            Navigation.RemovePage(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so only the page's buttons
            // can leave it.
            return true;
        }
    }
}
