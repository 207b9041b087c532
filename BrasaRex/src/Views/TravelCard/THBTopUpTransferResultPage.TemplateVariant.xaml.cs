/*
 * Shows the result of a top-up transfer and lets the user save or share the receipt as an image.
 * Save and share each hide the action bar, rearrange the receipt grid into a plain white layout,
 * and render the receipt views to image files through the platform ISaveAndLoadFile service from
 * DependencyService. Saving then shows the file name in an alert, and sharing opens the system
 * share sheet. The action bar is shown again at the end of each.
 */
using BrasaRex.Models;
using BrasaRex.Services.Authentication;
using BrasaRex.Services.Navigation;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class THBTopUpTransferResultPage : ContentPage
    {
        public THBTopUpTransferResultPage()
        {
            InitializeComponent();
        }
        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            NavigationService nav = new NavigationService();
            // The navigation call is not awaited, so the handler returns before the push to the
            // TabbedViewModel page completes.
            nav.NavigateToAsync<TabbedViewModel>(null, NavigationType.PushAsync);
        }

        private void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            // The hidden action bar acts as a guard, so a second tap during a save is ignored.
            if (MainAction.IsVisible == true)
            {
                MainAction.IsVisible = false;
                SavedImage();
            }

        }

        private void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            if (MainAction.IsVisible == true)
            {
                MainAction.IsVisible = false;
                ShareImage();
            }
        }
        
        private void SavedImage()
        {
            // The grid rows and columns are moved and the decorative images are hidden before
            // rendering, so the image shows the receipt on a plain white page. None of these
            // changes are undone afterwards.
            MainFrame.SetValue(Grid.RowProperty, 1);
            MainFrame.SetValue(Grid.RowSpanProperty, 1);
            HeaderLabel.SetValue(Grid.RowProperty, 1);
            TransactionDateLabel.SetValue(Grid.RowProperty, 2);
            FromToGrid.SetValue(Grid.RowProperty, 0);
            FromToGrid.SetValue(Grid.RowSpanProperty, 1);
            FromToGrid.SetValue(Grid.ColumnProperty, 0);
            lblCopy.IsVisible = false;
            headerBackgroundImage.IsVisible = false;
            serverBackgroundImage.IsVisible = false;
            FromLabel.TextColor = Color.FromHex("#202020");
            ToLabel.TextColor = Color.FromHex("#202020");
            this.BackgroundColor = Color.White;
            this.BackgroundImageSource = null;
            string PathShow;
            PathShow = DependencyService.Get<ISaveAndLoadFile>().SaveImageWalletRedeem(ref ReceiptView);
            PathShow = DependencyService.Get<ISaveAndLoadFile>().SaveImageThumbnailWalletRedeem(ref ReceiptMainContent);
            // The second call overwrites PathShow, so the name shown comes from the thumbnail
            // path. For example, "/files/receipt_01.png" splits on either slash to
            // "receipt_01.png", and the text before the first dot gives "receipt_01".
            string ImageName = PathShow.Split(new[] { '\\', '/' }).Last().Split('.')[0];
            ReceiptView.IsVisible = false;

            // The alert is not awaited, so the action bar reappears while the alert is still open.
            DisplayAlert("Image Saved", ImageName, "Done");
            MainAction.IsVisible = true;
        }
        private async void ShareImage()
        {
            //Save Image to local
            MainFrame.SetValue(Grid.RowProperty, 1);
            MainFrame.SetValue(Grid.RowSpanProperty, 1);
            HeaderLabel.SetValue(Grid.RowProperty, 1);
            TransactionDateLabel.SetValue(Grid.RowProperty, 2);
            // For sharing, the transaction image covers two rows and two columns, and the from/to
            // block is hidden.
            MainImageTransaction.SetValue(Grid.RowProperty, 3);
            MainImageTransaction.SetValue(Grid.RowSpanProperty, 2);
            MainImageTransaction.SetValue(Grid.ColumnProperty, 0);
            MainImageTransaction.SetValue(Grid.ColumnSpanProperty, 2);
            lblCopy.IsVisible = false;
            headerBackgroundImage.IsVisible = false;
            FromToGrid.IsVisible = false;
            serverBackgroundImage.IsVisible = false;
            MainImageTransaction.IsVisible = true;
            this.BackgroundColor = Color.White;
            this.BackgroundImageSource = null;
            string PathShow;
            PathShow = DependencyService.Get<ISaveAndLoadFile>().SaveImageOnly(ref ReceiptView);
            // The share request uses the thumbnail path returned here.
            PathShow = DependencyService.Get<ISaveAndLoadFile>().SaveImageThumbnailOnly(ref ReceiptMainContent);
            ReceiptView.IsVisible = false;

            //Action Share
            ShareFileRequest shareFileRequest = new ShareFileRequest
            {
                Title = "Image Shared",
                File = new ShareFile(PathShow)
            };
             // The action bar is only restored after the share sheet returns.
             await Share.RequestAsync(shareFileRequest);
            MainAction.IsVisible = true;
        }
    }
}
