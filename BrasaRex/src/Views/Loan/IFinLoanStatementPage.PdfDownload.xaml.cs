/*
 * Opens a loan statement PDF from a URL. On Android, a platform service first checks that a PDF
 * viewer exists, then downloads and shows the file. On other platforms, it pushes a ViewFile page
 * whose callback loads the URL into a HybridWebView flagged as PDF.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Helpers;
using BrasaRex.Models.ScoreInformation;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinLoanStatementPage : ContentPage
    {
        async void OnClickDownload(string urlFile, bool firstReadWrite = true)
        {
            // A null or empty URL returns before any platform check, so nothing is shown.
            if (string.IsNullOrEmpty(urlFile))
                return;

            if (Device.RuntimePlatform == "Android")
            {
                bool pdfViewer = await DependencyService.Get<IViewPDF>().CheckPDFViewer();

                if (!pdfViewer)
                {
                    // The alert is queued on the main thread and the method returns at once, so no
                    // download starts when no viewer is found.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, "no pdf reader, show error message.", StringResources.button_ok);
                    });
                    return;
                }

                await DependencyService.Get<IViewPDF>().PdfDownloadAndViewTask(urlFile);

            }
            else
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new ViewFile(new DownloadStatementIFinPDFFileCallback(urlFile)));
            }
        }
    }
    public class DownloadStatementIFinPDFFileCallback : IViewFileCallback
    {
        /// <summary>
        /// OnLoadFile assigns this to the web view only when it is non-empty.
        /// </summary>
        private string UrlFile = "";

        public DownloadStatementIFinPDFFileCallback(string _urlFile)
        {
            UrlFile = _urlFile;
        }
        public override void OnLoadFile(ContentPage page, HybridWebView viewFile)
        {
            base.OnLoadFile(page, viewFile);
            // This flag is set on every load, even when no URL is assigned below.
            viewFile.IsPDF = true; //- set flag pdf

            if (!string.IsNullOrEmpty(UrlFile))
            {
                viewFile.Uri = UrlFile;
            }
        }

        public override void OnBackPage(ContentPage page)
        {
            base.OnBackPage(page);
        }
    }
}
