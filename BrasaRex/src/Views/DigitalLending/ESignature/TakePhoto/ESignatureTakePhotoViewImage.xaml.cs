/*
 * Shows a full-screen page with a title, detail text and an image supplied by the caller. The page
 * binds to its own properties, which are set before the XAML is loaded and then exposed as the
 * binding context. The hardware back button is ignored, so the on-screen back button is the only
 * way to leave, and it pops the page.
 */
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.TakePhoto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureTakePhotoViewImage : ContentPage
    {
        private ImageSource _img;
        public ImageSource ImageShow
        {
            get { return _img; }
            set
            {
                _img = value;
                // Change notification lets bound XAML elements refresh if the image is replaced
                // after construction.
                OnPropertyChanged("ImageShow");
            }
        }

        private string _txtTitle;
        private string _txtDetail;

        public string TxtTitle
        {
            get { return _txtTitle; }
            set
            {
                _txtTitle = value;
                OnPropertyChanged("TxtTitle");
            }
        }


        public string TxtDetail
        {
            get { return _txtDetail; }
            set
            {
                _txtDetail = value;
                OnPropertyChanged("TxtDetail");
            }
        }
        public ESignatureTakePhotoViewImage(string txtTitle, string txtDetail, ImageSource image)
        {
            try
            {
                TxtTitle = txtTitle;
                TxtDetail = txtDetail;
                ImageShow = image;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // XAML bindings resolve ImageShow, TxtTitle and TxtDetail against this page
                // itself.
                this.BindingContext = this;
            }
            catch (Exception x)
            {
                // A failure is only logged, so the page is still created, possibly without its
                // content.
                Helper.DebugError(this, x);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page stays open.
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Nothing awaits this async void handler, so any failure must be caught here
                // rather than thrown.
                await NavigationUtils.PopPage(this);
            }
            catch (Exception x)
            {
                Helper.DebugError(this, x);
                await ErrorUtils.ShowErrorDialog(this, x);
            }
        }
    }
}
