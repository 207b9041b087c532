/*
 * Renders ReceiptView to an image, then either hands it to the platform share sheet or saves it as
 * Receipt.png in the app data directory and shows a toast with the result. Both paths force native
 * rescaling to 2.0 before rendering and reset it afterwards, but only when EnableReScaling returns
 * true.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ValueConverters;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Common;
using ZXing.Mobile;


namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundHistoryDetail : ContentPage
    {
        private async void ShowShareView()
        {
            // This result decides both whether the scale is forced here and whether it is reset at
            // the end.
            var wasReScale = DependencyService.Get<INativeService>().EnableReScaling();
            if (wasReScale)
            {
                DependencyService.Get<INativeService>().ForceReScaling(2.0f);
            }

            var receiptRenderer = new Renderer
            {
                Source = ReceiptView
            };
            // The value RenderImage returns is passed directly to ShareFile as the file to share.
            var renderedReceipt = receiptRenderer.RenderImage();

            await Share.RequestAsync(new ShareFileRequest
            {
                Title = "Share image",
                File = new ShareFile(renderedReceipt)
            });

            if (wasReScale) DependencyService.Get<INativeService>().ResetReScaling();
        }

        private async void ShowSaveView()
        {
          var SToast = DependencyService.Get<IKMA365Services>().toast();

            var wasReScale = DependencyService.Get<INativeService>().EnableReScaling();
            if (wasReScale)
            {
                DependencyService.Get<INativeService>().ForceReScaling(2.0f);
            }

            var receiptRenderer = new Renderer
            {
                Source = ReceiptView
            };

            // The file name is fixed, so every save writes to the same path in the app data
            // directory.
            var isSaved = receiptRenderer.SaveImage(FileSystem.AppDataDirectory, "Receipt.png");
            // A true result shows the plain toast, and a false result shows the two-part action
            // toast.
            if (isSaved)
            {
                SToast.SMToast("บันทึกรูปใบเสร็จเรียบร้อย");
            }
            else
            {
                SToast.SMactionToast("เกิดความผิดพลาด", "API มีปัญหา");
            }

            if (wasReScale) DependencyService.Get<INativeService>().ResetReScaling();
        }

    }
}
