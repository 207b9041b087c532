/*
 * Displays a captured document image full-screen, lets the user move it with a pan gesture and
 * zoom it with a pinch, then reports the user's choice to the callback. The image bytes are read
 * lazily when the image source opens its stream. Each button posts an analytics event before
 * notifying the callback.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinApplicationSignPreviewFormPage : ContentPage
    {
        readonly IFinApplicationSignPreviewFormPageCallback _callback;
        readonly BrasaRex.DTO.Attachment _imageFile;
        double imageScale, startScale;
        double startX, startY;

        public IFinApplicationSignPreviewFormPage(BrasaRex.DTO.Attachment imageFile, IFinApplicationSignPreviewFormPageCallback callback)
        {
            _imageFile = imageFile;
            _callback = callback;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The stream factory prefers the in-memory Data bytes over the DataFile path, and
            // returns null when neither is set.
            FormImage.Source = ImageSource.FromStream(() =>
            {
                if (_imageFile.Data != null)
                    return new System.IO.MemoryStream(_imageFile.Data);
                else if (_imageFile.DataFile != null)
                    return DependencyService.Get<IFileService>().OpenFileInput(_imageFile.DataFile);
                return null;
            });
            SAL.PrinoMex.Current.PostPageView("iFinDocumentSigningPreview", "ApplyIFin");
        }

        void FormImage_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                switch (e.StatusType)
                {
                    // Pan totals are measured from the gesture's start, so the translation at
                    // Started is stored and each Running update adds TotalX/TotalY to it.
                    case GestureStatus.Started:
                        startX = FormImage.TranslationX;
                        startY = FormImage.TranslationY;
                        break;

                    case GestureStatus.Running:
                        FormImage.TranslationX = startX + e.TotalX;
                        FormImage.TranslationY = startY + e.TotalY;
                        break;
                }
            }
            catch
            {
                
            }
        }
        void FormImage_OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                switch (e.Status)
                {
                    case GestureStatus.Started:
                        startScale = FormImage.Scale;
                        imageScale = FormImage.Scale;
                        break;

                    case GestureStatus.Running:
                        // Each Running update adds its scale change weighted by the starting
                        // scale, for example start 2 and e.Scale 1.1 gives 2 + 0.1 × 2 = 2.2, and
                        // Max keeps the image from shrinking below 1.
                        imageScale += (e.Scale - 1) * startScale;
                        imageScale = System.Math.Max(1, imageScale);
                        FormImage.Scale = imageScale;
                        break;
                }
            }
            catch
            {
                
            }
        }
        public void RetakeButton_Clicked(object sender, System.EventArgs e)
        {
            SAL.PrinoMex.Current.PostEvent("ApplyIFin", "iFinDocumentSigningPreview", "OnRetake");
            // The attachment is disposed before OnRetake, which is given only the page.
            _imageFile.Dispose();
            _callback?.OnRetake(this);
        }
        public void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            SAL.PrinoMex.Current.PostEvent("ApplyIFin", "iFinDocumentSigningPreview", "OnSave");
            // On save the attachment is passed to OnSave without being disposed here.
            _callback?.OnSave(this, _imageFile);
        }
    }
}
