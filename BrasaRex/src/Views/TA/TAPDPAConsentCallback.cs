/*
 * Handles the two buttons of a PDPA consent page during an insurance purchase. Back pops the page.
 * Agree first checks that every required consent is ticked; if one is not, it shows an alert and
 * stops. Otherwise it submits the consent values and writes the consent flags onto TAInfo and the
 * shared TADetailModel. It then stores TAInfo as a temporary transaction and, by the returned
 * status, opens a bill payment TransferPage to the insurance account or an error page. The waiting
 * sign covers each server round trip.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline;
using BrasaRex.SAL;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Pages;
using BrasaRex.DTO.RSPMutualFund;
using System.Linq;

namespace BrasaRex.Views.TA
{
    /// <summary>
    /// Keeps the consent flags and TAInfoEntity given by the caller; the consent page drives it
    /// through OnBackClicked and OnAgreeClicked.
    /// </summary>
    public class TAPDPAConsentCallback : IJHWPDPAConsentCallback
    {
        bool _healthInformation;
        bool _protection;
        /// <summary>
        /// Transaction ID under which KeepInfoToTemp stores TAInfo.
        /// </summary>
        int transactionID = 9;
        /// <summary>
        /// MODULE and ACCOUNT_NO_ALVAVIK are the module and config name passed to
        /// GetConfigByConfigName to fetch the payee account number.
        /// </summary>
        string MODULE = "BILLPAY";
        string BILLERID = "BILLER_ID_ALVAVIK";
        string REF = "REF_FOR_ALVAVIK";
        string ACCOUNT_NO_ALVAVIK = "ACCOUNT_NO_ALVAVIK";
        /// <summary>
        /// This initial instance is replaced by the constructor argument.
        /// </summary>
        TAInfoEntity TAInfo = new TAInfoEntity();

        /// <summary>
        /// healthInformation and protection are later copied onto each insured entry by
        /// KeepInfoToEntity.
        /// </summary>
        public TAPDPAConsentCallback(TAInfoEntity TAInfomation, bool healthInformation, bool protection)
        {
            TAInfo = TAInfomation;
            _healthInformation = healthInformation;
            _protection = protection;
        }

        public Task OnBackClicked(Page currentPage)
        {
            return ExtentionStaticClass.PopPage(currentPage);
        }

        public Task OnAgreeClicked(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            return GoToNextPage(currentPage, allConsentValue, requireConsent);
        }

        async Task GoToNextPage(JHWPDPAConsentPage currentPage, IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            // Any unticked required consent ends the method here, before anything is sent to the
            // server.
            if (IsShowPopup(allConsentValue, requireConsent))
            {
                await currentPage.DisplayAlert(null, "test", StringResources.button_ok);
                return;
            }
            else
            {
                FullWaitingSign.ShowWaitingSign(currentPage);
                
                // The whole dictionary is sent, optional consents included.
                var resultConsent = await PrinoMex.Current.Connection.PreSubmitPDPAConsentTA(allConsentValue);
                if (resultConsent != null && !resultConsent.IsError())
                {                        
                    // Must run before KeepInfoToTemp so the stored TAInfo already carries the
                    // consent flags.
                    KeepInfoToEntity();

                    var resKeepRT = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, TAInfo);
                    var statusTransactionState = resKeepRT;

                    // Removed before branching; only the success branch shows it again, so the
                    // error pages are pushed without a waiting sign.
                    FullWaitingSign.RemoveWaitingSign(currentPage);

                    if (statusTransactionState.Result == true)
                    {
                        FullWaitingSign.ShowWaitingSign(currentPage);
                        // The config lookup, page building and navigation run inside this
                        // main-thread block.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            SystemConfigEntity acoount_no_alvavik = new SystemConfigEntity();
                            acoount_no_alvavik = await PrinoMex.Current.Connection.GetConfigByConfigName(MODULE, ACCOUNT_NO_ALVAVIK);
                            BillerEntity toAccount = new BillerEntity();
                            AccountEntity fromAccount = null;
                            // ResultPre is cleared before a new transfer starts.
                            TADetailModel.Current.alvavikEntity.Submit.ResultPre = "";
                            toAccount.BillerName = TAResources.Insurance;
                            toAccount.BillerNickName = TAResources.Insurance;
                            toAccount.NameEN = TAResources.Insurance;
                            toAccount.NameTH = TAResources.Insurance;
                            toAccount.AccountNo = acoount_no_alvavik.ConfigValue;
                            // Amount is the first insured entry's Total times the traveler count;
                            // for example Total "500.00" and NumOfTraveler "3" give 1500.00.
                            toAccount.Amount = decimal.Parse(TADetailModel.Current.alvavikEntity.Insured[0].Total) * int.Parse(TAInfo.NumOfTraveler);
                            var callback = new TABillPaymentTransferPageCallback(TAInfo);
                            // With no source account and SelectFromAccount as the state, the page
                            // opens asking the user to choose the account to pay from.
                            var trans = new TransferPage(
                                TAResources.Insurance,
                                TAResources.btnBack,
                                fromAccount,
                                toAccount,
                                "",
                                callback,
                                TransferPage.TransferPageState.SelectFromAccount,
                                TransferPage.TransferPageState.SelectFromAccount, null, true);
                            trans.ForceAllowChangeFromAccount = true;

                            // We have to call this lately in different thread
                            // Since we'll get picker load error when after we transtionAction and done with animation.
                            // It's should load while animation is playing. so we have to load it after.
                            Task.Run(() =>
                            {
                                // The callback receives the same toAccount object that the page
                                // was built with.
                                callback.OnToAccountSelected(trans, toAccount);
                            });

                            // Queued behind the current main-thread block, so the push happens
                            // after the page and callback are set up.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, trans);
                            });
                        });
                    }
                    else if(statusTransactionState.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new TAErrorPage(statusTransactionState.ErrorMessage));
                        });
                    }
                    else
                    {
                        // Covers every other status, such as Result false with IsUnsuccessPage
                        // false, and shows the session state error text on TAAddUnitHolderPage.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                        });
                    }
                }
                else
                {
                    // Reached when the consent submit returns null or an error; with a null
                    // response, a null message is passed to TAErrorPage.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(currentPage);
                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new TAErrorPage(resultConsent?.ErrorMessage));
                    });
                }
            }
        }

        /// <summary>
        /// Returns true only when some key is in requireConsent and its value is false; for example
        /// {A:true, B:false} with required [B] gives true. Required names missing from the
        /// dictionary are not checked, and an empty collection gives false.
        /// </summary>
        public bool IsShowPopup(IDictionary<string, bool> allConsentValue, List<string> requireConsent)
        {
            if (allConsentValue.Count > 0 && requireConsent.Count > 0)
            {
                // state when user didn't check consents
                foreach (var item in allConsentValue)
                {
                    if (requireConsent.Contains(item.Key) && !item.Value)
                    {
                        return true;
                    }
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Resets the shared state to "0" and sets TAInfo's data protection consent to true and its
        /// health consent to the constructor flag. It then copies both flags to the first
        /// NumOfTraveler insured entries. An exception stops the copying where it occurs and does
        /// not reach GoToNextPage.
        /// </summary>
        void KeepInfoToEntity()
        {
            try
            {
                TADetailModel.Current.state = string.Empty;
                TADetailModel.Current.state = "0";
                TAInfo.ConsentDataProtection = true;
                TAInfo.ConsentHealthInformation = _healthInformation;
                for (int i = 0; i < int.Parse(TAInfo.NumOfTraveler); i++)
                {
                    TADetailModel.Current.alvavikEntity.Insured[i].ConsentHealthInformation = _healthInformation;
                    TADetailModel.Current.alvavikEntity.Insured[i].ConsentDataProtection = _protection;
                }
            }
            catch(Exception ex)
            {
            }
        }
    }
}
