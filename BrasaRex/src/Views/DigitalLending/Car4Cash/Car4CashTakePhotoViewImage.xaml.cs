/*
 * Shows one image with a title and detail text on a full-screen page with no navigation bar,
 * binding the XAML to the page's own properties. The constructor fills the three properties,
 * builds the XAML, then makes the page its own binding context. The system back button is
 * swallowed, so the page closes only through its on-screen back button, which pops it.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashTakePhotoViewImage : ContentPage
    {
        private ImageSource _img;

        private string _txtTitle;
        private string _txtDetail;

        /// <summary>
        /// The setter raises change notification, so a replacement image set after construction
        /// reaches the bound view.
        /// </summary>
        public ImageSource ImageShow
        {
            get => _img;
            set
            {
                _img = value;
                OnPropertyChanged(nameof(ImageShow));
            }
        }

        public string TxtTitle
        {
            get => _txtTitle;
            set
            {
                _txtTitle = value;
                OnPropertyChanged(nameof(TxtTitle));
            }
        }

        public string TxtDetail
        {
            get => _txtDetail;
            set
            {
                _txtDetail = value;
                OnPropertyChanged(nameof(TxtDetail));
            }
        }

        public Car4CashTakePhotoViewImage(string txtTitle, string txtDetail, ImageSource image)
        {
            try
            {
                TxtTitle = txtTitle;
                TxtDetail = txtDetail;
                ImageShow = image;
                
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding the page to itself comes last, after the properties are filled, so each
                // binding reads its value when the context is attached.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // A construction failure is only logged, so the page can still show with missing
                // content.
                Helper.DebugError(this, ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the system back button never closes
            // this page.
            return true;
        }
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // A failed pop is logged and also shown to the user in an error dialog.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
