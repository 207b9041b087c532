/*
 * Handles the Back and Agree actions of the Car4Cash consent page. On Agree, IsShowPopup checks
 * whether any required consent is still false. If one is, a confirmation dialog offers Cancel,
 * which leaves for the overview or login page, or OK, which scrolls the page to the first
 * unanswered required question it can reach. With nothing required missing, it shows a waiting
 * sign and submits all consent values. It then opens either the terms page or an error result
 * page, and the finally block removes the waiting sign whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.ClientEntity;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public class Car4CashPDPAConsentCallback : IJHWPDPAConsentCallback
    {
        public Car4CashPDPAConsentCallback() { }

        public Task OnBackClicked(Page currentPage)
        {
            return currentPage.PopPage();
        }

        public Task OnAgreeClicked(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            return GoToNextPage(currentPage, allConsentValue, requireConsent);
        }

        /// <summary>
        /// Nothing is submitted while a required consent is false; the user must answer and press
        /// Agree again.
        /// </summary>
        private async Task GoToNextPage(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            try
            {
                if (IsShowPopup(allConsentValue, requireConsent))
                {
                    // DisplayAlert returns true for the OK button, which keeps the user on this
                    // page to complete the answers.
                    bool response = await currentPage.DisplayAlert("", Car4CashResources.pdpa_header_body_warning, Car4CashResources.button_ok, Car4CashResources.button_Cancel);
                    if (!response)
                    {
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                        return;
                    }
                    else
                    {
                        if (allConsentValue.Count > 0 && requireConsent.Count > 0)
                        {
                            foreach (var consent in allConsentValue)
                            {
                                if (requireConsent.Contains(consent.Key))
                                {
                                    if (!consent.Value)
                                    {
                                        // Scroll to incompleted Yes/No question 
                                        bool isScrollSuccess = currentPage.ScrollToCheckbox(consent.Key);
                                        // If Scroll fail, then perform checking the question that is not checked
                                        if (!isScrollSuccess)
                                        {
                                            // The loop stops at the first question the page can
                                            // scroll to. For example, if required keys A and B are
                                            // both false and scrolling to A fails, the page
                                            // scrolls to B.
                                            continue;
                                        }
                                        break;
                                    }
                                }

                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(currentPage);
                    // The whole dictionary is sent, including optional consents, not only the
                    // required keys.
                    ResultEntity responseData = await PrinoMex.Current.Connection.SubmitPDPAConsentC4C(allConsentValue);
                    if (responseData != null)
                    {
                        if (!responseData.IsError())
                        {
                            // The waiting sign is removed only after the next page has been
                            // pushed. The finally block calls the removal again on every exit.
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new Car4CashAcceptTermConPage());
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                            return;
                        }
                        else
                        {
                            // This result page shows the server's error message, so the user does
                            // not reach the terms page.
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError, responseData.ErrorMessage, Car4CashResources.car4cashsuccesspage_applyunsuccess_title, false, true, Car4CashResources.homebutton, false, null));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is swallowed, so the user stays on the consent page with no
                // message.
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
        }

        /// <summary>
        /// Returns true only when a key in allConsentValue is listed in requireConsent and its
        /// value is false. Required keys absent from the dictionary are not counted. For example,
        /// with {A:true, B:false} and required [B], this returns true. If either collection is
        /// empty, it returns false, so submission goes ahead.
        /// </summary>
        public bool IsShowPopup(IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            if (allConsentValue.Count > 0 && requireConsent.Count > 0)
            {
                foreach (var consent in allConsentValue)
                {
                    if (requireConsent.Contains(consent.Key))
                    {
                        if (!consent.Value)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
    }
}
