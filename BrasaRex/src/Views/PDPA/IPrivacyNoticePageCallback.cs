/*
 * Async back and OK callbacks for a privacy notice page, with the same shape as the e-signature
 * one.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.PDPA
{
    public interface IPrivacyNoticePageCallback
    {
        Task OnBackClicked(Page currentPage);
        Task OnOkClicked(Page currentPage);
    }
}
