/*
 * Shows a photo with a title and detail text on a page without a navigation bar, where the
 * hardware back button is ignored and the on-screen back button closes the page. Each property
 * raises a change notification so the XAML bindings refresh when it is reassigned.
 */
using Newtonsoft.Json;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTakePhotoViewImage : ContentPage
    {
        private ImageSource _img;
        public ImageSource ImageShow
        {
            get
            {
                return _img;
            }
            set
            {
                _img = value;
                OnPropertyChanged("ImageShow");
            }
        }

        private string _txtTitle;
        public string TxtTitle
        {
            get
            {
                return _txtTitle;
            }
            set
            {
                _txtTitle = value;
                OnPropertyChanged("TxtTitle");
            }
        }

        private string _txtDetail;
        public string TxtDetail
        {
            get
            {
                return _txtDetail;
            }
            set
            {
                _txtDetail = value;
                OnPropertyChanged("TxtDetail");
            }
        }

        /// <summary>
        /// Properties are set before InitializeComponent and binding, and any exception is only
        /// logged, so a failure can leave the page partly built.
        /// </summary>
        public IFinTakePhotoViewImage(string txtTitle, string txtDetail, ImageSource image)
        {
            try
            {
                TxtTitle = txtTitle;
                TxtDetail = txtDetail;
                ImageShow = image;

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding the page to itself lets the XAML read ImageShow, TxtTitle and TxtDetail
                // directly.
                BindingContext = this;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Returning true cancels the hardware back press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Errors when popping are logged and shown in a dialog rather than rethrown from this
        /// async void handler.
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
