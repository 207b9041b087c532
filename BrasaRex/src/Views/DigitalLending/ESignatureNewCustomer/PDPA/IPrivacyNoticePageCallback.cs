/*
 * Async callback for the back and OK buttons of a privacy notice page, each receiving that page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA
{
    public interface IPrivacyNoticePageCallback
    {
        Task OnBackClicked(Page currentPage);
        Task OnOkClicked(Page currentPage);
    }
}
