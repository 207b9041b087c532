/*
 * Callback for the consent page: back reports the page, and agree passes a map of consent keys to
 * bool values plus a list of keys named as required.
 */
using BrasaRex.DTO;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline
{
    public interface IJHWPDPAConsentCallback
    {
        System.Threading.Tasks.Task OnBackClicked(Page currentPage);
        System.Threading.Tasks.Task OnAgreeClicked(JHWPDPAConsentPage currentPage,
            IDictionary<string, bool> allConsentValue,
            List<string> requireConsent);
    }
}
