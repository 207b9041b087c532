using System;
using System.IO;
using System.Security.Cryptography;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.ModelDatas.ModelDatasTransaction;
using BrasaRex.ViewModels.Resx;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.History
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryDetailPage : ContentPage
	{
		public HistoryDetailPage ()
		{
			InitializeComponent();
		}

		// Function to get the path to the folder where the file should be saved.
        private string GetPhotoPath()
        {
            // Each save gets a new GUID file name in the Pictures folder, so a receipt never
            // overwrites an earlier one.
            return Path.Combine(
                 Environment.GetFolderPath(
                 Environment.SpecialFolder.MyPictures), Guid.NewGuid() + ".png");
        }

        // Function to bitmap as snapshot.
        private void GetScreenShort(SKSurface surface)
        {
            var image = surface.Snapshot();
            // PNG is lossless, so Skia ignores the quality value of 100 here.
            var data = image.Encode(SKEncodedImageFormat.Png, 100);
            string address = GetPhotoPath();
            using (var stream = new FileStream(address, FileMode.OpenOrCreate))
            {
                data.SaveTo(stream);
            }
        }
        
        // To create the snapshot for the receipt and then save the image.
        private void SaveReceiptButton_OnClicked(object sender, EventArgs e)
        {
	        var image = new SKBitmap((int)ReceiptView.Width, (int)ReceiptView.Height);
	        var useTemp = SKBitmap.Decode("bitmaps/receipt_bg_new.png");
	        image = SKBitmap.FromImage(SKImage.FromEncodedData(GetImageStream(useTemp)));
	        
	        // The surface draws straight into the pixel memory of image, and its size comes from
	        // the width and height of image.
	        var surface = SKSurface.Create(new SKImageInfo( 
		                image.Width,
		                image.Height,
		                SKColorType.Rgba8888,
		                SKAlphaType.Premul), image.GetPixels());
	        
	        using (SKCanvas canvas = surface.Canvas)
	        {
		        canvas.Clear(SKColors.White);
		        canvas.DrawBitmap(SKBitmap.Decode(DependencyService.Get<ICaptureService>().ToImageData(ReceiptView)), 0, 0);
	        }

	        // The snapshot is taken only after the canvas has been filled with white and the receipt drawn on it.
	        GetScreenShort(surface);
        }

        // Function to get byte array of NativeImage.
        private byte[] GetImageStream(SKBitmap myBitmap)
        {
	        // The image and the encoded data are disposed once the bytes have been copied out.
	        using (var image = SKImage.FromBitmap(myBitmap))
	        using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
	        {
		        return data.ToArray();
	        }
        }
        
        private void RepleatTransaction_OnClicked(object sender, EventArgs e)
        {
	        // This does nothing unless the sender is a Button bound to a DoingTaskViewModel.
	        if (sender is Button)
	        {
		        Button button = (Button) sender;
		        DoingTaskViewModel vm = button.BindingContext as DoingTaskViewModel;
		        if (vm != null)
		        {
			        DoingTaskBaseModel model = vm.DoingTaskBase;
			        // The shared instance gets the task model before navigating, so the page
			        // opened by type can read it.
			        vm.Instance.DoingTask = model;
			        vm.NavigateToDoingTaskByType(model.DoingTaskType);
		        }
	        }
        }
        
        // Click to navigate back to TransactionHistoryPageV2.
        private void BackButton_OnClicked(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                Button button = (Button)sender;
                DoingTaskViewModel vm = button.BindingContext as DoingTaskViewModel;

                if (vm != null)
                {
                    // Back pushes a new history page with a fresh view model instead of popping
                    // this one.
                    TransactionHistoryPageVM transactionHistoryPageVm = new TransactionHistoryPageVM();
                    vm.navigation.PushAsync(new TransactionHistoryPageV2(transactionHistoryPageVm));
                }
            }
        }
	}
}
