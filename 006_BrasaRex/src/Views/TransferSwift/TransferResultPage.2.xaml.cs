using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using BrasaRex.ViewModels;
using Xamarin.Essentials;

namespace BrasaRex.Views.TransferSwift
{
    public partial class TransferResultPage : ContentPage
    {
        TransferResultViewModel viewModel;

        public TransferResultPage()
        {
            InitializeComponent();
        }

        bool isFav;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SaveActionImage.Opacity = 1;
            FavoriteActionImage.Opacity = 1;
            ShareActionImage.Opacity = 1;

            ReceiptMainContent.IsVisible = true;
            lblCopy.IsVisible = false;

            // BindingContext must already be a TransferResultViewModel here, or the cast throws.
            viewModel = (TransferResultViewModel)this.BindingContext;
            // The favourite state is copied once per appearance; later changes to the view model
            // are not seen until the page appears again.
            isFav = viewModel.IsFavorite;

            if (isFav)
            {
                FavoriteActionImage.Source = "transfer_favorite.png";
            }
            else
            {
                FavoriteActionImage.Source = "transfer_not_favorite.png";
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Keeps the off-screen receipt as wide as the visible frame, so a capture matches what
            // the user sees.
            ReceiptView.WidthRequest = MainFrame.Width;
        }

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            App.MainUI.PopModal();
        }

        private void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            SaveActionImage.Source = "transfer_save_tapped.png";

            // Hides the header block and shows the copy label so the saved image is marked as a
            // copy; nothing here restores them, so only OnAppearing resets them.
            ReceiptMainContent.IsVisible = false;
            lblCopy.IsVisible = true;

            var height = ReceiptView.Height;
            var width = ReceiptView.Width;
            ReceiptView.WidthRequest = MainContent.Width;

            // The capture size is read before WidthRequest changes, so the image uses the layout's
            // current size; the new width applies on the next layout pass.
            var capture = ReceiptView.CaptureAsync(new Rectangle(Point.Zero, new Size(width, height)), 1);

            // Result blocks the UI thread until the capture finishes.
            ImageSource imageSource = capture.Result;

            // The yyyyMMddHHmmss stamp gives one file per second; two saves within the same second
            // write to the same path.
            string dateTimeText = DateTime.Now.ToSafetyDateTimeLocalFromThaiFormat("yyyyMMddHHmmss");

            string fileName = "transfer_receipt_" + dateTimeText + ".png";
            string filePath = Path.Combine(FileSystem.CacheDirectory, fileName);

            imageSource.SaveToFile(filePath);

            FileSystemExtension.SaveImage(App.MainUI, filePath);

            App.MainUI.alertPopupPage.ShowWithoutTitle("Alert", "download_image_alert_message");
        }

        private void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            ShareActionImage.Source = "transfer_share_tapped.png";

            ReceiptMainContent.IsVisible = false;
            lblCopy.IsVisible = true;

            var height = ReceiptView.Height;
            var width = ReceiptView.Width;
            ReceiptView.WidthRequest = MainContent.Width;

            var capture = ReceiptView.CaptureAsync(new Rectangle(Point.Zero, new Size(width, height)), 1);

            capture.Wait();

            ImageSource imageSource = capture.Result;

            string dateTimeText = DateTime.Now.ToSafetyDateTimeLocalFromThaiFormat("yyyyMMddHHmmss");

            string fileName = "transfer_receipt_" + dateTimeText + ".png";
            string filePath = Path.Combine(FileSystem.CacheDirectory, fileName);

            imageSource.SaveToFile(filePath);

            FileSystemExtension.ShareImage(filePath);
        }

        private void FavoriteActionImage_Tapped(object sender, EventArgs e)
        {

            // Tapping when already a favourite saves nothing and only sets the icon again.
            if (isFav)
            {

                FavoriteActionImage.Source = "transfer_favorite.png";

            }
            else
            {

                // Only the exact text "Scan" selects the scan save; any other value, null
                // included, saves a SWIFT favourite.
                if (viewModel.TransferType == "Scan")
                {
                    viewModel.SaveScanFavorite(App.AuthenTokenID);
                }
                else
                {
                    viewModel.SaveSwiftFavorite(App.AuthenTokenID);
                }

                FavoriteActionImage.Source = "transfer_not_favorite.png";
            }
        }


    }
}
