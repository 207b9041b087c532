/*
 * Callback a preview page uses to report retake, save and back actions, each call receiving the
 * ContentPage that raised it.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public interface IDigitalLendingOfPreviewFormBackPageCallback {
        void OnRetake(ContentPage page);
        void OnSave(ContentPage page);
        void OnBack(ContentPage page);
    }
}
