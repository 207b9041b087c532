/*
 * Handles the Next tap on the NDID open-account form. It posts a submit tracking event for the
 * current flow, checks the lengths of the address fields, then runs three server calls in a chain
 * (email check, KYC level check, KYC save) and navigates according to the result. Three shared
 * values on PrinoMex.Current choose the flow: NDIDAltTrustSource, CurrentFlowName and
 * CurrentFlowNameALTTS. The same branching picks the tracking call for the submit and for each
 * kind of failure. Each server call runs only if the one before it returned no error, and all
 * three use the transaction ID pair read once per tap; a waiting spinner covers the page from
 * validation until a result branch removes it.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDOpenAccountFormPage
    {
        /// <summary>
        /// Declared async void so it can serve as a Clicked handler. It returns early with an alert
        /// at the first address field that is too long. Otherwise it starts the server chain in a
        /// Task that it does not await, so the handler returns while the chain is still running.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // The submit event is posted before IsNextPage and the length checks, so it is
            // recorded even for a tap that is then rejected. Without the alternate trust source,
            // ALTTS 6 selects the existing-NDID flow through PostElement, and any other ALTTS
            // value uses the plain NDID or new-user event through PostEvent. A CurrentFlowName
            // other than 1 or 2 posts nothing.
            if(!PrinoMex.Current.NDIDAltTrustSource){
                if(PrinoMex.Current.CurrentFlowName == 1){
                    if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                        PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID","SelectApplyNewAccountWithExistingNDIDInformationSubmit","Y");
                    }else{
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidAccountInformationSubmit", "Y");
                    }
                }else if(PrinoMex.Current.CurrentFlowName == 2){
                    if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                        PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDInformationSubmit", "Y");
                    }else{
                        PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserAccountInformationSubmit", "Y");
                    }
                }
            }else{
                // With the alternate trust source, only ALTTS values 3, 4 and 5 map to an event
                // (IConfirm, 711, ExistingDipChip). Any other value, 6 included, posts nothing
                // here.
                if(PrinoMex.Current.CurrentFlowName == 1){
                    if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmAccountInformationSubmit", "Y");
                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                        PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711AccountInformationSubmit", "Y");
                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountWithExistingDipChipAccountInformationSubmit", "Y");
                    }
                }else if(PrinoMex.Current.CurrentFlowName == 2){
                    if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                        PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmAccountInformationSubmit", "Y");
                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                        PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711AccountInformationSubmit", "Y");
                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                        PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserWithExistingDipChipAccountInformationSubmit", "Y");
                    }
                }
            }
            
            // IsNextPage gates everything after the tracking call. When it returns false, this
            // method shows no alert and makes no server call.
            if (IsNextPage())
            {
                // A null field gives a null Length, and comparing a null int? with 15 yields
                // false, so a field that was never set passes. A 16-character house number fails:
                // the placeholders {address}, {field} and {length} in the template become the
                // identity-address label, the address-number label and "15". The checks run in a
                // fixed order (identity, then contact, then office), and the first failure shows
                // one alert and returns, so later fields are not reported on the same tap.
                if(FormData.IDCardAddressAddrNo?.Length > 15) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_identityaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_addressno)
                        .Replace("{length}", "15");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }
                
                // The building field uses the village label in its message and allows 40
                // characters, so 41 or more fails.
                if(FormData.IDCardAddressBuilding?.Length > 40) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_identityaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_village)
                        .Replace("{length}", "40");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }
                
                // The road field allows 25 characters, so a 26-character road name is the shortest
                // one that shows the alert.
                if(FormData.IDCardAddressRoad?.Length > 25) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_identityaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_road)
                        .Replace("{length}", "25");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }

                // The contact address repeats the same three limits (15, 40, 25), with the
                // current-address label in place of the identity-address label.
                if(FormData.ContactAddressAddrNo?.Length > 15) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_currentaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_addressno)
                        .Replace("{length}", "15");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }
                
                if(FormData.ContactAddressBuilding?.Length > 40) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_currentaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_village)
                        .Replace("{length}", "40");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }
                
                if(FormData.ContactAddressRoad?.Length > 25) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_currentaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_road)
                        .Replace("{length}", "25");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }

                // The office address uses the same three limits with the office-address label.
                // Passing this last check is what lets the server chain start.
                if(FormData.OfficeAddressAddrNo?.Length > 15) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_officeaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_addressno)
                        .Replace("{length}", "15");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }
                
                if(FormData.OfficeAddressBuilding?.Length > 40) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_officeaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_village)
                        .Replace("{length}", "40");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }
                
                if(FormData.OfficeAddressRoad?.Length > 25) {
                    var message = NDIDResources.openaccountform_error_field_length
                        .Replace("{address}", NDIDResources.openaccountform_officeaddress)
                        .Replace("{field}", NDIDResources.addressformpopup_road)
                        .Replace("{length}", "25");
                    await DisplayAlert(null, message, StringResources.button_ok);
                    return;
                }

                // The spinner is shown here, on the UI thread, before the background task starts.
                // Every result branch below removes it, so any new branch must also call
                // RemoveWaitingSign or the page stays covered.
                FullWaitingSign.ShowWaitingSign(this);

                // The returned Task is not awaited. The handler returns at this point and the rest
                // of the work continues on its own, first on a thread-pool thread and then on the
                // main thread.
                Task.Run(async () =>
                {
                    // The transaction ID pair is copied into locals that the closures below
                    // capture. As a result, the email check, the KYC level check and the KYC save
                    // all send the same pair.
                    var transactionId = PrinoMex.Current.NDIDTransactionID;
                    var guidTransactionId = PrinoMex.Current.NDIDGuidTransactionID;

                    // The entered email goes to the server with the transaction pair. The result
                    // exposes IsError, ErrorMessage and IsUnsuccessPage, which the failure branch
                    // reads.
                    var checkEmailExistingSYROREL =
                        await PrinoMex.Current.Connection.CheckEmailExistingSYROREL(transactionId, guidTransactionId,
                            EmailEntry.Text);

                    // Everything after the email check is marshalled to the main thread because it
                    // touches the spinner, alerts and navigation. The KYC level check and the save
                    // are awaited one after the other inside this main-thread lambda.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Email check failure: remove the spinner, post a fail event carrying the
                        // server's ErrorMessage, then either push the unsuccess page or show an
                        // error dialog.
                        if (checkEmailExistingSYROREL.IsError())
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            // This uses the same flow selection as the submit event. Here, though,
                            // the existing-NDID fail names begin with Select, while the KYC level
                            // and save failures below use names of the form
                            // ...VerificationAccountInformationFail.
                            if(!PrinoMex.Current.NDIDAltTrustSource){
                                if(PrinoMex.Current.CurrentFlowName == 1){
                                    if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                                        PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID","SelectApplyNewAccountWithExistingNDIDInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }else{
                                        PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidVerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }
                                }else if(PrinoMex.Current.CurrentFlowName == 2){
                                    if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                                        PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID","SelectApplyNewUserWithExistingNDIDInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }else{
                                        PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserVerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }
                                }
                            }else{
                                if(PrinoMex.Current.CurrentFlowName == 1){
                                    if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                                        PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmVerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                                        PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711VerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                                        PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountWithExistingDipChipVerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }
                                }else if(PrinoMex.Current.CurrentFlowName == 2){
                                    if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                                        PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmVerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                                        PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711VerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                                        PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserWithExistingDipChipVerificationAccountInformationFail", checkEmailExistingSYROREL.ErrorMessage);
                                    }
                                }
                            }
                            // IsUnsuccessPage is compared with true, so a null value takes the
                            // error-dialog branch.
                            if (checkEmailExistingSYROREL.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new NDIDUnsuccessPage(checkEmailExistingSYROREL),
                                    1);
                            }
                            else
                            {
                                // No navigation happens on this branch, so a later tap on Next
                                // posts the submit event again and reruns the chain from the email
                                // check.
                                await ErrorUtils.ShowErrorDialog(this, checkEmailExistingSYROREL);
                            }
                        }
                        else
                        {
                            // The same business type string is sent to CheckKYCLevel and then
                            // written into FormData.OccupationType before the save, so the check
                            // and the saved record carry the same value.
                            string BUSINESS_TYPE = "001064";
                            // The full name is title, first name and last name joined by single
                            // spaces: TitleTH "Mr", FirstNameTH "A" and LastNameTH "B" give "Mr A
                            // B". The occupation and income codes are the ListOfValueID of the
                            // list entry at each picker's SelectedIndex, so both pickers need a
                            // selection within their list's bounds when this line runs.
                            var checkKYCLevel = await PrinoMex.Current.Connection.CheckKYCLevel(transactionId,
                                guidTransactionId, FormData.FirstNameTH, FormData.CitizenID,
                                string.Format("{0} {1} {2}", FormData.TitleTH, FormData.FirstNameTH, FormData.LastNameTH), FormData.LastNameTH, BUSINESS_TYPE,
                                OCCUPATIONList[JobPicker.ctrPicker.SelectedIndex].ListOfValueID, SOURCE_OF_INCOMEList[IncomePicker.ctrPicker.SelectedIndex].ListOfValueID, FormData.Nationality);

                            // KYC level failure follows the same pattern as the email failure:
                            // spinner off, fail event, then unsuccess page or error dialog.
                            // FormData is not modified on this path.
                            if (checkKYCLevel.IsError())
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                // In the non-alternate flows with ALTTS 6, this fail still goes
                                // through PostElement, but under a
                                // VerificationAccountInformationFail name rather than the Select
                                // name used for the email failure.
                                if(!PrinoMex.Current.NDIDAltTrustSource){
                                    if(PrinoMex.Current.CurrentFlowName == 1){
                                        if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                                            PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "ApplyNewAccountWithExistingNDIDVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }else{
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }
                                    }else if(PrinoMex.Current.CurrentFlowName == 2){
                                        if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                                            PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "ApplyNewUserWithExistingNDIDVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }else{
                                            PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }
                                    }
                                }else{
                                    if(PrinoMex.Current.CurrentFlowName == 1){
                                        if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711VerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountWithExistingDipChipVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }
                                    }else if(PrinoMex.Current.CurrentFlowName == 2){
                                        if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                                            PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                                            PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711VerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                                            PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserWithExistingDipChipVerificationAccountInformationFail", checkKYCLevel.ErrorMessage);
                                        }
                                    }
                                }
                                // As before, a null IsUnsuccessPage falls through to the error
                                // dialog.
                                if (checkKYCLevel.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                                        new NDIDUnsuccessPage(checkKYCLevel),
                                        1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, checkKYCLevel);
                                }
                            }
                            else
                            {
                                // This is set only after the KYC level check passes, so a failed
                                // check leaves OccupationType unchanged.
                                FormData.OccupationType = BUSINESS_TYPE;
                                // The whole FormData object is sent with the transaction pair. On
                                // success, the result supplies ResultID and DoFatcaFlag.
                                var result = await PrinoMex.Current.Connection.SaveOpenAccKYC(transactionId, guidTransactionId, FormData);
                                // A save failure posts the same fail event names as a KYC level
                                // failure, so only ErrorMessage tells the two apart in tracking.
                                if (result.IsError())
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    if(!PrinoMex.Current.NDIDAltTrustSource){
                                        if(PrinoMex.Current.CurrentFlowName == 1){
                                            if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                                                PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "ApplyNewAccountWithExistingNDIDVerificationAccountInformationFail", result.ErrorMessage);
                                            }else{
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidVerificationAccountInformationFail", result.ErrorMessage);
                                            }
                                        }else if(PrinoMex.Current.CurrentFlowName == 2){
                                            if(PrinoMex.Current.CurrentFlowNameALTTS == 6){
                                                PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "ApplyNewUserWithExistingNDIDVerificationAccountInformationFail", result.ErrorMessage);
                                            }else{
                                                PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserVerificationAccountInformationFail", result.ErrorMessage);
                                            }
                                        }
                                    }else{
                                        if(PrinoMex.Current.CurrentFlowName == 1){
                                            if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmVerificationAccountInformationFail", result.ErrorMessage);
                                            }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711VerificationAccountInformationFail", result.ErrorMessage);
                                            }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountWithExistingDipChipVerificationAccountInformationFail", result.ErrorMessage);
                                            }
                                        }else if(PrinoMex.Current.CurrentFlowName == 2){
                                            if(PrinoMex.Current.CurrentFlowNameALTTS == 3){
                                                PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmVerificationAccountInformationFail", result.ErrorMessage);
                                            }else if(PrinoMex.Current.CurrentFlowNameALTTS == 4){
                                                PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711VerificationAccountInformationFail", result.ErrorMessage);
                                            }else if(PrinoMex.Current.CurrentFlowNameALTTS == 5){
                                                PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserWithExistingDipChipVerificationAccountInformationFail", result.ErrorMessage);
                                            }
                                        }
                                    }
                                    // The same choice between the unsuccess page and the error
                                    // dialog as for the earlier failures.
                                    if (result.IsUnsuccessPage == true)
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                                            new NDIDUnsuccessPage(result),
                                            1);
                                    }
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                }
                                else
                                {
                                    // The saved KYC's ResultID is stored on PrinoMex.Current, and
                                    // the NDID start and expiry times there are cleared before
                                    // leaving this page.
                                    PrinoMex.Current.NDIDKycID = result.ResultID;
                                    PrinoMex.Current.NDIDStartDateTime = null;
                                    PrinoMex.Current.NDIDExpireDateTime = null;
                                    
                                    // The spinner is removed before the push. PushAsync leaves
                                    // this form on the navigation stack under the next page,
                                    // unlike the failure path, which goes through
                                    // PushAndRemoveNavigationStack.
                                    FullWaitingSign.RemoveWaitingSign(this);

                                    // DoFatcaFlag is read through .Value. True leads to the FATCA
                                    // question page, and false goes straight to the review page.
                                    if (result.DoFatcaFlag.Value)
                                    {
                                        await Navigation.PushAsync(new NDIDFatcaQAPage());
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new NDIDReviewOpenAccountFormPage());
                                    }
                                }
                            }
                        }
                    });
                });
            }
        }
        
        /// <summary>
        /// Returning true tells Xamarin.Forms the back press was handled, so the hardware back
        /// button does not pop this form.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
