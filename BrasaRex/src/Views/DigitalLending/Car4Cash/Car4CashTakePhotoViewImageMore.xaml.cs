/*
 * Shows one image with a title and detail text on a full-screen page, with a back button that pops
 * the page. The constructor stores the three values in properties that raise change notifications.
 * It then builds the XAML, hides the navigation bar and makes the page its own binding context.
 * Failures are logged through Helper.DebugError, and only the back button also shows an error
 * dialog.
 */
using System;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoViewImageMore : ContentPage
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
                OnPropertyChanged(nameof(ImageShow));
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
                OnPropertyChanged(nameof(TxtTitle));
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
                OnPropertyChanged(nameof(TxtDetail));
            }
        }
        public Car4CashTakePhotoViewImageMore(string txtTitle, string txtDetail, ImageSource image)
        {
            try
            {
                // These are set before InitializeComponent and BindingContext, so bindings read
                // the final values when the context is assigned at the end.
                TxtTitle = txtTitle;
                TxtDetail = txtDetail;
                ImageShow = image;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Using the page itself as context lets bindings resolve against ImageShow,
                // TxtTitle and TxtDetail.
                BindingContext = this;
            }
            catch (Exception error)
            {
                // Setup failures are only logged, so the page can still be shown half-built.
                Helper.DebugError(this, error);
            }
        }

        // -------------------------------------------------------------------
        // [S] EVENT AREA
        // -------------------------------------------------------------------
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The pop is awaited so that navigation exceptions reach the catch below.
                await NavigationUtils.PopPage(this);
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }
        // -------------------------------------------------------------------
        // [E] EVENT AREA
        // -------------------------------------------------------------------
    }
}
