/*
 * Retake, save and back callback for a preview page; same members as the like-named interfaces in
 * other namespaces, yet a separate type.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public interface IDigitalLendingOfPreviewFormBackPageCallback {
        void OnRetake(ContentPage page);
        void OnSave(ContentPage page);
        void OnBack(ContentPage page);
    }
}
