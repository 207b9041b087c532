/*
 * Handles the back and agree actions of the PDPA consent page in the debit card application flow.
 * On agree, it first checks that no required consent is left unticked and shows a warning alert if
 * one is. Otherwise it submits the whole consent map with the old card number from the customer
 * entity. On success it moves to the customer name and info page; on failure it shows an error
 * page.
 */
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.OpenAccOnline.ApplyDebitCard;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Views.Custom;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO.OpenAccOnline ;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard {
    public class ApplyDebitCardPDPAConsentCallback : IJHWPDPAConsentCallback {
        /// <summary>
        /// Customer entity given at construction; it supplies the old card number for submission
        /// and is passed on to the next page's view model.
        /// </summary>
        JHWValidateCustomerInfoEntity data;
        public ApplyDebitCardPDPAConsentCallback(JHWValidateCustomerInfoEntity data) {
            this.data = data;
        }
        public Task OnBackClicked(Page currentPage) {
            return currentPage.PopPage();
        }
        public Task OnAgreeClicked(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent) {
            return GoToNextPage(currentPage, allConsentValue, requireConsent);
        }
        async Task GoToNextPage(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent) {
            if (IsShowPopup(allConsentValue, requireConsent)) {
                await currentPage.DisplayAlert(JHWResources.pdpa_header_popup_warning,
                                               JHWResources.pdpa_header_body_warning,
                                               StringResources.button_ok);
            } else {
                FullWaitingSign.ShowWaitingSign(currentPage);
                var response = await PrinoMex.Current.Connection.SubmitPDPAConsentDCard(allConsentValue, data.OldCardNumber);
                // The waiting sign is removed before checking the response, so it is cleared on
                // both success and failure.
                FullWaitingSign.RemoveWaitingSign(currentPage);
                if (response != null && !response.IsError()) {
                    var nextViewModel = new JHWCustomerNameAndInfoViewModel(data);
                    await currentPage.PushPageWithoutTabBar(new ApplyDebitCardCustomerNameandInfo(nextViewModel));
                } else {
                    // A null response gets the generic unexpected-error text with the "(X12)"
                    // suffix; otherwise the server's error message is shown.
                    string error = response != null ? response.ErrorMessage : StringResources.error_message_unexpected + " (X12)";
                    string image = JHWResources.card_apply_alert_failed_image;
                    string buttonText = JHWResources.card_apply_retry;
                    await currentPage.PushAndRemoveNavigationStack (new ApplyDebitCardErrorPage (new JHWErrorPageViewModel (error, null, JHWResources.transaction_failed, buttonText, image, NextPage.ToOverview)), 1);
                }
            }
        }
        /// <summary>
        /// ตรวจสอบว่า PDPA มี Consent ที่ Required และไม่ได้กด Agree
        /// </summary>
        public bool IsShowPopup(IDictionary<string, bool> allConsentValue, List<string> requireConsent) {
            // If either collection is empty, no popup is shown.
            if (allConsentValue.Count > 0 && requireConsent.Count > 0) {
                foreach (var consent in allConsentValue) {
                    // For example, required ["a"] with values {a: false, b: true} returns true. A
                    // required key missing from the dictionary never triggers the popup.
                    if (requireConsent.Contains(consent.Key) && !consent.Value) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
