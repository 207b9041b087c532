/*
 * Shows an item's PDF in a viewer, choosing the English or Thai path from the current language
 * setting each time the page appears. On iOS a full-screen waiting sign covers the page until the
 * viewer raises Navigated.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.InformativeFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPDFPage : ContentPage
    {
        private readonly InformativeDetailEntity _informativeInfo;
        public NewsPDFPage(InformativeDetailEntity informativeInfo)
        {
            _informativeInfo = informativeInfo;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Every language other than "en" uses the TH path.
            if (PrinoMex.Current.Language == "en")
            {
                PDFViewer.PdfUrl = _informativeInfo.PDFPathEN.Trim();
            }
            else
            {
                PDFViewer.PdfUrl = _informativeInfo.PDFPathTH.Trim();
            }

            if (Device.RuntimePlatform == "iOS")
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Delay(300);
                // The waiting sign is removed in the Navigated callback, which the viewer raises
                // once it finishes navigating to the PDF.
                PDFViewer.Navigated += (sender, e) =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                };
            }
        }
    }
}
