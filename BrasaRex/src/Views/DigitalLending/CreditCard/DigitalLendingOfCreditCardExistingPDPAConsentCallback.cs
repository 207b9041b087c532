/*
 * Handles the two buttons of a PDPA consent page. Agree with a required consent still unchecked
 * raises a warning alert: OK scrolls the page to the first such checkbox, while Cancel leaves for
 * the overview or login page. With every required consent checked, the consent values are
 * submitted with the current product's id. A good result moves on to the confirm-profile page and
 * a service error to an error result page. A full-screen waiting sign covers the submission and is
 * removed on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.LMPDGPromotionCode;
using BrasaRex.Views.OpenAccOnline;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
	public class DigitalLendingOfCreditCardExistingPDPAConsentCallback : IJHWPDPAConsentCallback
    {
        /// <summary>
        /// Selects the Thai resource strings for the warning alert and its buttons instead of the
        /// default ones.
        /// </summary>
        private bool thaiOnly;

		public DigitalLendingOfCreditCardExistingPDPAConsentCallback(bool thaiOnly = false)
		{
            this.thaiOnly = thaiOnly;
		}

		public async Task OnBackClicked(Page currentPage)
        {
			 await ExtentionStaticClass.PopPage(currentPage);
        }

		public async Task OnAgreeClicked(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
             await GoToNextPage(currentPage, allConsentValue,requireConsent);
        }

		private async Task GoToNextPage(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            try
            {
                // Example: consents {A: true, B: false} with B required gives true, so the alert
                // is shown and nothing is submitted.
                var IsShowPopup = this.IsShowPopup(allConsentValue, requireConsent);
                if (IsShowPopup)
                {
                    string message = thaiOnly ? CreditCardResources.pdpa_header_body_warning_th : CreditCardResources.pdpa_header_body_warning;
                    string okText = thaiOnly ? CreditCardResources.button_ok_th : CreditCardResources.button_ok;
                    string cancelText = thaiOnly ? CreditCardResources.button_Cancel_th : CreditCardResources.button_Cancel;
                    var confirm = await currentPage.DisplayAlert("", message, okText, cancelText);
                    // Cancel abandons the flow rather than returning the user to the form.
                    if (!confirm)
                    {
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                        return;
                    }
                    else
                    {
                        //redirect to first option required
                        if (allConsentValue.Count > 0 && requireConsent.Count > 0)
                        {
                            // Walks the consents in the dictionary's enumeration order and stops
                            // at the first unchecked required one the page can scroll to. If
                            // ScrollToCheckbox returns false, the next one is tried. Either way
                            // the method returns without submitting.
                            foreach (var keypair in allConsentValue)
                            {
                                if (requireConsent.Contains(keypair.Key) && !keypair.Value)
                                {
                                    var scrollResult = currentPage.ScrollToCheckbox(keypair.Key);
                                    if (scrollResult)
                                    {
                                        return;
                                    }
                                }
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // Shown only on the submit path; the finally block removes it after success, a
                    // service error, a null result or an exception.
                    FullWaitingSign.ShowWaitingSign(currentPage);
                    // The product id is read from the shared RegisterDetailModel.Current, so that
                    // model must already hold the selected product when Agree is pressed.
                    ResultEntity resultConsent = await PrinoMex.Current.Connection.SubmitPDPAConsentCC(allConsentValue, RegisterDetailModel.Current.Product.ProductId);

                    // A null result navigates nowhere, so the user stays on the consent page once
                    // the waiting sign is removed.
                    if (resultConsent != null)
                    {
                        if (resultConsent.IsError() == false)
                        {
                            await currentPage.Navigation.PushAsync(new DigitalLendingOfConfirmProfilePage());
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(currentPage,
                                                    new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, resultConsent.ErrorMessage),
                                                    1);
                            FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception from the alert, the submission or navigation stops here and does
                // not reach the caller.
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
        }

		/// <summary>
		/// True when at least one key listed in requireConsent is present in allConsentValue with
		/// the value false. A required key absent from the dictionary, an empty dictionary or an
		/// empty list gives false, and that input goes straight to submission.
		/// </summary>
		public bool IsShowPopup(IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
			if (allConsentValue.Count > 0 && requireConsent.Count > 0)
			{
				foreach (var keypair in allConsentValue)
				{
					if (requireConsent.Contains(keypair.Key))
					{
						if (!keypair.Value)
						{
							return true;
						}
					}
				}
			}
            return false;
        }
	}
}
