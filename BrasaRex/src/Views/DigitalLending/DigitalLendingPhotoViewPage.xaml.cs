/*
 * Shows a full-screen page with a title, detail text and image passed to its constructor, binding
 * the XAML to the page's own properties; its back button pops the page off the navigation stack.
 * Construction errors are only logged, while errors when going back are logged and shown in a
 * dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfPhotoViewPage : ContentPage
    {
        #region Binding Properties
        private ImageSource _img;
        public ImageSource ImageShow
        {
            get => _img;
            set
            {
                _img = value;
                // Each setter raises a change notice under the property's own name, so a bound
                // view refreshes when a value is replaced.
                OnPropertyChanged("ImageShow");
            }
        }

        private string _txtTitle;
        public string TxtTitle
        {
            get => _txtTitle;
            set
            {
                _txtTitle = value;
                OnPropertyChanged("TxtTitle");
            }
        }
        private string _txtDetail;
        public string TxtDetail
        {
            get => _txtDetail;
            set
            {
                _txtDetail = value;
                OnPropertyChanged("TxtDetail");
            }
        }
        #endregion

        public DigitalLendingOfPhotoViewPage(string txtTitle, string txtDetail, ImageSource image)
        {
            try
            {
                // Values are set before BindingContext is assigned, so bindings read them as soon
                // as the context attaches.
                TxtTitle = txtTitle;
                TxtDetail = txtDetail;
                ImageShow = image;
                InitializeComponent();                
                // With the bar hidden, the page's own back button is the way to leave it.
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch(Exception ex)
            {
                // A failure is only logged, so the page may still be shown partly set up.
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// The handler is async void, so every exception is caught here rather than left to escape.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

    }
}
