/*
 * Shows a debenture registration result full-screen, binding its title, detail text and image to
 * the page itself, then routes the user onward when they confirm. The constructor fills the fields
 * before InitializeComponent and sets BindingContext to the page, so the bindings read the initial
 * values. The confirm handler uses the isCorrect flag to choose the next page.
 */
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRegisterResultPage : ContentPage
    {
        #region -- Public properties --

        private ImageSource _showpicture;
        private string _texttitle;
        private string _textdetail;
        /// <summary>
        /// Set only by the constructor, and it decides where the confirm button leads.
        /// </summary>
        private bool _isCorrect;

        public ImageSource showPicture
        {
            get { return _showpicture; }
            set
            {
                _showpicture = value;
                // The name string must match the property name, or bound XAML views won't refresh.
                OnPropertyChanged("showPicture");
            }
        }

        public string textTitle
        {
            get { return _texttitle; }
            set
            {
                _texttitle = value;
                OnPropertyChanged("textTitle");
            }
        }

        public string textDetail
        {
            get { return _textdetail; }
            set
            {
                _textdetail = value;
                OnPropertyChanged("textDetail");
            }
        }
        #endregion

        #region -- Constructor --
        public DebentureRegisterResultPage(string texttitle, string textdetail, ImageSource showpicture, bool isCorrect)
        {
            // Writing the fields directly raises no notifications, which is enough here because
            // BindingContext is assigned afterwards.
            _texttitle = texttitle;
            _textdetail = textdetail;
            _showpicture = showpicture;
            _isCorrect = isCorrect;

            InitializeComponent();

            BindingContext = this;

            // Hides the navigation bar, so the page shows no back button.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        #endregion

        #region -- Public helper methods --

        void ConfirmButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The try only covers queuing the work, because the lambdas run later on the main
            // thread.
            try
            {
                if (_isCorrect)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // On success, pushes DebentureMenuPage through NavigationUtils, passing
                        // this page and the count 1.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureMenuPage(), 1);
                    });

                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationUtils.GoToOverviewPage();
                    });
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion
    }
}
