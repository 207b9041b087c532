/*
 * Shows a confirmation screen whose title, detail text and picture are bound to the page itself,
 * with one button to leave it. The optional page argument decides whether that button pops back or
 * goes to the overview page.
 */
using BrasaRex.Helpers;
using BrasaRex.Services;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionCorrectPage : ContentPage
    {
        /// <summary>
        /// Only null versus non-null matters here: any value, even an empty string, makes the
        /// confirm button pop this page instead of going to the overview page.
        /// </summary>
        private string _transferPage { get; set; }
        private ImageSource _showpicture;
      
        /// <summary>
        /// Setters raise change notifications so bound XAML elements refresh when a value is
        /// replaced after construction.
        /// </summary>
        public ImageSource showPicture
        {
            set
            {
                _showpicture = value;
                OnPropertyChanged(nameof(showPicture));
            }
            get { return _showpicture; }
        }
        private string _texttitle;
        public string textTitle
        {
            set
            {
                _texttitle = value;
                OnPropertyChanged(nameof(textTitle));
            }
            get { return _texttitle; }
        }
        private string _textdetail;
        public string textDetail
        {
            set
            {
                _textdetail = value;
                OnPropertyChanged(nameof(textDetail));
            }
            get { return _textdetail; }
        }

        /// <summary>
        /// Backing fields are set before InitializeComponent and BindingContext, so the first
        /// binding reads them without needing notifications.
        /// </summary>
        public TransactionCorrectPage(string texttitle, string textdetail,
            ImageSource showpicture, string page = null)
        {   _texttitle = texttitle;
            _textdetail = textdetail;
            _showpicture = showpicture;
            _transferPage = page;
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_transferPage != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopAsync();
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
            catch (Exception ) { }
        }
    }
}
