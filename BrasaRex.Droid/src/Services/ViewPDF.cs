using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Plugin.CurrentActivity;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.ViewPDF))]
namespace BrasaRex.Droid.Services
{
    /// <summary>
    /// Shows a PDF in the PDF reader app of the device: the document is downloaded into the app's
    /// external cache folder and handed to the reader.
    /// </summary>
    public class ViewPDF : IViewPDF
    {
        const string PdfMimeType = "application/pdf";

        /// <summary>
        /// True when an app on the device opens PDF files.
        /// </summary>
        public Task<bool> CheckPDFViewer()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(activity.ExternalCacheDir, "statement.pdf")), PdfMimeType);
            return Task.FromResult(activity.PackageManager.QueryIntentActivities(intent, 0).Count > 0);
        }

        /// <summary>
        /// False when the download fails or no reader takes the file.
        /// </summary>
        public async Task<bool> PdfDownloadAndViewTask(string __pdfUrl)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            try
            {
                byte[] pdf;
                using (var client = new HttpClient())
                {
                    pdf = await client.GetByteArrayAsync(__pdfUrl);
                }
                var file = new Java.IO.File(activity.ExternalCacheDir, "statement.pdf");
                File.WriteAllBytes(file.AbsolutePath, pdf);
                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(Android.Net.Uri.FromFile(file), PdfMimeType);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
                activity.StartActivity(intent);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
