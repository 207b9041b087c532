/*
 * Callback for an IFin sign preview page: retake with the page, or save with the page and an
 * Attachment.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    public interface IFinApplicationSignPreviewFormPageCallback
    {
        void OnRetake(ContentPage page);
        void OnSave(ContentPage page, Attachment attachment);
    }
}
