/*
 * Validates and stores the beneficiary-owner part of a form page, and filters each beneficiary
 * entry as it is typed. The text-changed and picker handlers remove disallowed characters, cap
 * lengths, reformat the ID and show or hide sections, writing back to the shared Txt properties.
 * CheckOtherBenefitInfo later reads those same properties, stops at the first failed rule and may
 * await a server check of the mobile number. GoNextPage sends MFAOInfo to temporary storage, asks
 * the server for a FATCA status and opens the next page from the answer. SetDataBenefitInfo clears
 * the beneficiary fields on MFAOInfo, and most handlers post a "Y" element under ApplyMf on each
 * change.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo6Benefit : ContentPage
    {
        /// <summary>
        /// Returns false at the first failed rule after marking the field red and showing an alert;
        /// any exception thrown here also returns false. The answer from the server-side mobile
        /// check is awaited and is this method's return value.
        /// </summary>
        private async System.Threading.Tasks.Task<bool?> CheckOtherBenefitInfo()
        {         

            // The outer try turns any exception during validation into a false result, including
            // one from the awaited server call.
            try
            {
                // Dashes added by the ID formatter are removed so the rules below see bare
                // characters, e.g. "1-2345-67890-12-3" becomes "1234567890123" with length 13.
                // When the text is null, checkCitizenId keeps whatever value it held before.
                if (TxtBenefitCitizenId != null)
                {
                    //ลบ "-" ออกจาก string ก่อนนำไปตรวจสอบ
                    checkCitizenId = TxtBenefitCitizenId.Replace("-", "");
                }

                // The address is not part of this group. It is checked only once all of these
                // fields are filled.
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitTitle) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitName) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitLastname) ||
                    ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtBenefitTypeCard) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitRelation) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitEmail)
                   )
                {
                    // Each empty field is marked on its own, so every missing one turns red at
                    // once rather than only the first.
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitTitle)) { PickerTitle.ModeLineColor = ColorLineEntry.Red; }
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitName)) { EntryBenefitName.ModeLineColor = ColorLineEntry.Red; }
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitLastname)) { EntryBenefitLastname.ModeLineColor = ColorLineEntry.Red; }
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitTypeCard)) { PickerTypeCard.ModeLineColor = ColorLineEntry.Red; }
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId)) { EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red; }
                    // An empty relation picker marks the picker. Only when the picker has a value
                    // and relationship type is "3" is the free-text relation entry marked instead.
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitRelation))
                    {
                        PickerBenefitRelation.ModeLineColor = ColorLineEntry.Red;
                    }
                    else if (MFAOInfo.BnfRelationshipType == "3" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitRelation2))
                    {
                        EntryBenefitRelation.ModeLineColor = ColorLineEntry.Red;
                    }
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitEmail)) { EntryBenefitEmail.ModeLineColor = ColorLineEntry.Red; }

                    // The alert is not awaited, so false is returned while it is still on screen.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitAddress))
                {
                    // The address has no field to mark, so only the alert is shown.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Address, RegisterResources.OK);
                    return false;
                }

                // From here each else-if chain stops at its first match, so at most one title or
                // type-card rule is reported per call. Title code "6" needs the other-title text.
                if (TxtBenefitTitle == "6" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitTitleOther))
                {
                    EntryBenefitTitleOther.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtBenefitTypeCard == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId) && checkCitizenId.Length != 13)
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                //ตรวจสอบข้อมูล checkCitizenId ว่าถูกต้องตาม Format หรือไม่
                else if (TxtBenefitTypeCard == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId) && !Helper.ValidateCitizenID(checkCitizenId))
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }
                else if (TxtBenefitTypeCard == "01" && !ChooseDate1.Checked && !ChooseDate2.Checked)
                {
                    linecid.Color = Color.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtBenefitTypeCard == "01" && ChooseDate1.Checked)
                {
                    if (TxtPersonalCitizenExpiredDate == null)
                    {
                        DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                }
                else if (TxtBenefitTypeCard == "06" && ExtentionStaticClass.IsNullOrWhiteSpace(MFAOInfo.BnfCountry))
                {
                    DatePickerCountryExpired.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtBenefitTypeCard == "06")
                {
                    if(TxtPersonalCitizenExpiredDate == null)
                    {
                        DatePickerPassportExpired.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                }
                else if (TxtBenefitTypeCard == "06" && ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId))
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtBenefitTypeCard == "02")
                {
                    if (TxtPersonalCitizenExpiredDate == null)
                    {
                        DatePickerCitizenExpired2.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                }
                else if (TxtBenefitTypeCard == "02" && ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId))
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }

                // A second chain runs after the type-card rules. It checks, in order, the
                // free-text relation for type "3", then the mobile length, then the email against
                // _patternEmail.
                if (MFAOInfo.BnfRelationshipType == "3" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitRelation2))
                {
                    EntryBenefitRelation.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitMobileTel) && TxtBenefitMobileTel.Length != 10)
                {
                    EntryBenefitMobileTel.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                    return false;
                }
                else if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitEmail) && !_patternEmail.IsMatch(TxtBenefitEmail))  // Check email Inavlid Format.
                {
                    EntryBenefitEmail.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                    return false;
                }

                // Only a full 10-character mobile goes to the server. An empty mobile skips the
                // call, and the method returns true at the end.
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtBenefitMobileTel) && TxtBenefitMobileTel.Length == 10)
                {
                    // The server call runs in a Task.Run delegate whose bool becomes this method's
                    // result. UI changes inside it are queued through
                    // Device.BeginInvokeOnMainThread.
                    return await System.Threading.Tasks.Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // The number is sent with _defaultThaiCountryCode and a country ID parsed
                        // as an int, with "0" passed to GetValueOrDefault as its default. The
                        // waiting sign is removed before the result is read.
                        resultMobile = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtBenefitMobileTel, _defaultThaiCountryCode, int.Parse(ExtentionStaticClass.GetValueOrDefault(_defaultThaiCountryID, "0")));
                        FullWaitingSign.RemoveWaitingSign(this);

                        try
                        {
                            // A null resultMobile throws here, and the catch returns false without
                            // marking the field.
                            if (!resultMobile.Result)
                            {
                                // Marking the field and the alert are queued to the main thread
                                // while false is returned straight away, so the caller has its
                                // answer before the alert closes.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    EntryBenefitMobileTel.ModeLineColor = ColorLineEntry.Red;
                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                                });
                                return false;
                            }
                            else return true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }
                // Reached when every rule passed and no mobile number was entered.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs as a fire-and-forget task, so the caller returns before the save finishes.
        /// Navigation and alerts inside are queued to the main thread because this code runs on a
        /// worker task.
        /// </summary>
        private void GoNextPage()
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The save is awaited before the FATCA status is requested, and the status is
                // requested whatever the save returned. The waiting sign stays until both calls
                // have returned.
                statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);
                checkFATCAstatus = await PrinoMex.Current.Connection.CheckFATCAStatus();
                FullWaitingSign.RemoveWaitingSign(this);

                try
                {
                    // Only a successful save leads to routing by FATCA status.
                    if (statusTransactionState.Result)
                    {
                        // The status value is copied before its Result is tested, so MFAOInfo
                        // carries it into whichever page opens next, even after a failed status
                        // call.
                        MFAOInfo.FatcaStatus = checkFATCAstatus.ResultValue;

                        if (checkFATCAstatus.Result && checkFATCAstatus.ResultValue == "0") //ได้ออก fatcaainhparttrans จาก API แล้ว >> ไปสู่หน้าถัดไป
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The next page receives the same MFAOInfo, LOVData, FullAddress
                                // and AccountList this page holds.
                                await this.PushPageWithoutTabBar(new MFAOFatca(MFAOInfo, LOVData, FullAddress, AccountList));
                            });
                        }
                        else if (checkFATCAstatus.Result && checkFATCAstatus.ResultValue == "1")//ยังไม่ได้ออก fatcaainhparttrans จาก API
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.PushPageWithoutTabBar(new MFAOSelectAccount(MFAOInfo, LOVData, FullAddress, AccountList));
                            });
                        }
                        else //fail
                        {
                            // Any other outcome, including a failed status call or an unknown
                            // value, opens the generic unsuccessful page. It also records a page
                            // view and an event named ApplyMfResultFail.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.PushPageWithoutTabBar(new MFAOErrorPage(MFAOResources.account_opening_unsuccess_body, null, null, true, false, null));
                            });

                            PrinoMex.Current.PostPageView("ApplyMfResultFail", "ApplyMf");
                            PrinoMex.Current.PostEvent("ApplyMf", "ApplyMfResultFail", MFAOResources.account_opening_unsuccess_body);

                        }
                    }
                    else //fail
                    {
                        // A failed save either opens an error page with the server's message, when
                        // IsUnsuccessPage is true, or shows a session-state alert and stays on
                        // this page.
                        if (statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.PushPageWithoutTabBar(new MFAOErrorPage(statusTransactionState.ErrorMessage, null, null, false, false, null));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Only delegates to SetMFAOInfo2.
        /// </summary>
        private async void KeepInfoToEntity()
        {
            SetMFAOInfo2();
        }
        
        /// <summary>
        /// Clears every beneficiary field and each field with suffix 5 on MFAOInfo. It then copies
        /// the current address text into FullAddress.FullAddressBenefits.
        /// </summary>
        private void SetDataBenefitInfo()
        {
            MFAOInfo.BnfTitleName = null;
            MFAOInfo.BnfTitleNameOther = null;
            MFAOInfo.BnfName = null;
            MFAOInfo.BnfLastname = null;
            MFAOInfo.BnfTypeCard = null;
            MFAOInfo.BnfCitizenID = null;
            MFAOInfo.BnfRelationship = null;
            MFAOInfo.BnfMobileNo = null;
            MFAOInfo.BnfEmail = null;
            MFAOInfo.BnfCountry = null;
            MFAOInfo.BuildingNo5 = null;
            MFAOInfo.Moo5 = null;
            MFAOInfo.Building5 = null;
            MFAOInfo.Floor5 = null;
            MFAOInfo.Alley5 = null;
            MFAOInfo.Road5 = null;
            MFAOInfo.Province5 = null;
            MFAOInfo.District5 = null;
            MFAOInfo.SubDistrict5 = null;
            MFAOInfo.ZipCode5 = null;
            MFAOInfo.ProvinceCode5 = null;

            FullAddress.FullAddressBenefits = TxtBenefitAddress;
        }
        

        #region BenefitOwner
        /// <summary>
        /// Owner and other act as one pair. Selecting owner deselects other, hides STBenefitDes and
        /// sets RSBenefit to 0. The element is posted on every change, including a deselect.
        /// </summary>
        private void RSBenefitOwner_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75

                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialOwn", "Y");
                if (RSBenefitOwner.Selected == true)
                {
                    RSBenefitOther.Selected = false;
                    STBenefitDes.IsVisible = false;
                    RSBenefit = 0;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Selecting other deselects owner, shows STBenefitDes, clears the address text and sets
        /// RSBenefit to 1.
        /// </summary>
        private void RSBenefitOther_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75

                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialOther", "Y"); //ลูกค้ากดเลือก บุคคลอื่นดำเนินการแทนตนเอง
                if (RSBenefitOther.Selected == true)
                {
                    RSBenefitOwner.Selected = false;
                    STBenefitDes.IsVisible = true;
                    TxtBenefitAddress = "";
                    RSBenefit = 1;
                }
                // On deselect both choices end unselected, the section hides and the address
                // clears, while RSBenefit keeps its previous value.
                if (RSBenefitOther.Selected == false)
                {
                    RSBenefitOwner.Selected = false;
                    STBenefitDes.IsVisible = false;
                    TxtBenefitAddress = "";
                }
            }
            catch (Exception) { }
        }

        private void EntryBenefitTitleOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialTitleOther", "Y");

                // The filter keeps the Thai range 3585 to 3660 and ASCII 32 to 122. The ASCII
                // range runs from space to 'z' and takes in digits, capitals and symbols such as
                // '_' and '@'. Characters such as '{', '~', emoji or Thai digits (3664 and up) are
                // dropped.
                StringBuilder stringBuilder = new StringBuilder();

                // A null TxtBenefitTitleOther throws at the foreach, and the catch leaves the text
                // as it is.
                foreach (char c in TxtBenefitTitleOther)
                {
                    //ตัวอักษร ก-ฮ , ตัวเลข 0-9 ,ตัวอักษร a-z ,ช่องว่าง ' ' , '.'
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        stringBuilder.Append(c);
                }
                string output = stringBuilder.ToString();

                // The property is reassigned only when something was removed, so unchanged text is
                // not written back.
                if (TxtBenefitTitleOther.Length != output.Length)
                {
                    TxtBenefitTitleOther = output;
                }

                // Truncation runs after filtering and caps the other-title at 40 characters: 45
                // allowed characters keep the first 40.
                if (TxtBenefitTitleOther.Length > 40)
                {
                    TxtBenefitTitleOther = TxtBenefitTitleOther.Remove(40);
                }
            }
            catch (Exception) { }
        }

        private void EntryBenefitName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialFirstName", "Y");

                // Uses the same character rule as the other-title. A null name throws at the
                // foreach and is left unchanged by the catch.
                StringBuilder stringBuilder = new StringBuilder();

                foreach (char c in TxtBenefitName)
                {
                    //ตัวอักษร ก-ฮ , ตัวเลข 0-9 ,ตัวอักษร a-z ,ช่องว่าง ' ' , '.'
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        stringBuilder.Append(c);
                }
                string output = stringBuilder.ToString();

                if (TxtBenefitName.Length != output.Length)
                {
                    TxtBenefitName = output;
                }

                // First names are capped at 30 characters after filtering.
                if (TxtBenefitName.Length > 30)
                {
                    TxtBenefitName = TxtBenefitName.Remove(30);
                }
            }
            catch (Exception) { }
        }

        private void EntryBenefitLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialLastName", "Y");

                // Uses the same filter as the first name, with the same null behaviour.
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtBenefitLastname)
                {
                    //ตัวอักษร ก-ฮ , ตัวเลข 0-9 ,ตัวอักษร a-z ,ช่องว่าง ' ' , '.'
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        stringBuilder.Append(c);
                }
                string output = stringBuilder.ToString();
                if (TxtBenefitLastname.Length != output.Length)
                {
                    TxtBenefitLastname = output;

                }
                // Last names are capped at 30 characters, the same as first names.
                if (TxtBenefitLastname.Length > 30)
                {
                    TxtBenefitLastname = TxtBenefitLastname.Remove(30);
                }

            }
            catch (Exception) { }
        }

        private void EntryBenefitCitizenId_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialCitizenId", "Y");

                // laserIdUpdating blocks reformatting while this handler is already running. If
                // the assignment below raises the handler again, the nested call only posts the
                // element.
                if (!laserIdUpdating)
                {
                    laserIdUpdating = true;

                    // Type "01" keeps ASCII digits and regroups them with dashes. Any other type
                    // keeps only ASCII letters and digits, up to 20 characters.
                    if (TxtBenefitTypeCard == "01")
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        foreach (char c in TxtBenefitCitizenId)
                        {
                            //ตัวอักษร 0-9
                            if (c >= '0' && c <= '9')
                                stringBuilder.Append(c);
                        }
                        string output = stringBuilder.ToString();
                        output = output.Replace("-", "");

                        // Digits past the 13th are dropped before any dashes go in.
                        if (output.Length > 13)
                        {
                            output = output.Remove(13);
                        }

                        // Dashes go in from the right first, so the earlier positions do not
                        // shift. For example, "1234567890123" becomes "123456789012-3", then
                        // "1234567890-12-3", then "12345-67890-12-3", and finally
                        // "1-2345-67890-12-3". A partial "123456" ends as "1-2345-6".
                        if (output.Length > 12)
                        {
                            output = output.Insert(12, "-");
                        }
                        if (output.Length > 10)
                        {
                            output = output.Insert(10, "-");
                        }
                        if (output.Length > 5)
                        {
                            output = output.Insert(5, "-");
                        }
                        if (output.Length > 1)
                        {
                            output = output.Insert(1, "-");
                        }
                        // Writes back only when the formatted text differs, so text that is
                        // already formatted is not assigned again.
                        if (output != TxtBenefitCitizenId)
                        {
                            TxtBenefitCitizenId = output;
                        }
                    }
                    else
                    {
                        // For non-"01" types, dashes, spaces and non-ASCII characters are all
                        // removed.
                        StringBuilder stringBuilder = new StringBuilder();                   
                        foreach (char c in TxtBenefitCitizenId)
                        {                       
                            //ตัวเลข 0-9 ,ตัวอักษร a-z , A-Z
                            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') )
                                stringBuilder.Append(c);
                        }
                        string output = stringBuilder.ToString();
                        if (TxtBenefitCitizenId.Length != output.Length)
                        {
                            TxtBenefitCitizenId = output;
                        }
                        // The cap of 20 applies after filtering, e.g. 25 letters and digits keep
                        // the first 20.
                        if (TxtBenefitCitizenId.Length > 20)
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId.Remove(20);
                        }
                    }
                    laserIdUpdating = false;
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Filters the free-text relation that is required when relationship type is "3". It uses
        /// the same character rule as the name fields.
        /// </summary>
        private void EntryBenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75

                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialRelation", "Y");

                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtBenefitRelation2)
                {
                    //ตัวอักษร ก-ฮ , ตัวเลข 0-9 ,ตัวอักษร a-z ,ช่องว่าง ' ' , '.'
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        stringBuilder.Append(c);
                }
                string output = stringBuilder.ToString();
                if (TxtBenefitRelation2.Length != output.Length)
                {
                    TxtBenefitRelation2 = output;
                }
                // The free-text relation is capped at 30 characters, the same as the names.
                if (TxtBenefitRelation2.Length > 30)
                {
                    TxtBenefitRelation2 = TxtBenefitRelation2.Remove(30);
                }

            }
            catch (Exception) { }
        }
        /// <summary>
        /// Keeps ASCII digits only and caps them at 10, matching the exact length
        /// CheckOtherBenefitInfo requires. For example, "081-234-5678" becomes "0812345678".
        /// </summary>
        private void EntryBenefitMobileTel_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialPhone", "Y");
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtBenefitMobileTel)
                {
                    //ตัวอักษร 0-9
                    if (c >= '0' && c <= '9')
                        stringBuilder.Append(c);
                }
                string output = stringBuilder.ToString();
                if (TxtBenefitMobileTel.Length != output.Length)
                {
                    TxtBenefitMobileTel = output;
                }
                if (TxtBenefitMobileTel.Length > 10)
                {
                    TxtBenefitMobileTel = TxtBenefitMobileTel.Remove(10);
                }

            }
            catch (Exception) { }
        }
        /// <summary>
        /// The range '-' to 'z' keeps '-', '.', '@', '_', digits and letters, and also '/', ':' to
        /// '?' and '[' to '`'. Characters such as '+', space or '!' are removed.
        /// </summary>
        private void EntryBenefitEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialEmail", "Y");

                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtBenefitEmail)
                {               
                    if((c >= '-' && c <= 'z'))
                        stringBuilder.Append(c);
                }
                string output = stringBuilder.ToString();
                if (TxtBenefitEmail.Length != output.Length)
                {
                    TxtBenefitEmail = output;
                }
                // Emails are capped at 40 characters after filtering.
                if(TxtBenefitEmail.Length > 40)
                {
                    TxtBenefitEmail = TxtBenefitEmail.Remove(40);
                }

            }
            catch (Exception) { }
        }

        // Picker Dropdown List
        private void BenefitTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                //post data to element ApplyMf Por.75
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBeneficialTitle", "Y");

                // Index 0 counts as no selection. A real choice looks up master data "8" and maps
                // the shown name TitleOptionList[index] back to its ListOfValueID.
                if (e.SelectedIndex > 0 && LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    var title = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    var titleSelected = TitleOptionList[e.SelectedIndex];
                    // If no value matches the name, the null selectedTitle throws. The catch then
                    // leaves TxtBenefitTitle and the other-title section unchanged.
                    var selectedTitle = title.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    TxtBenefitTitle = selectedTitle.ListOfValueID;
                }
                else
                {
                    TxtBenefitTitle = null;
                }

                // Only code "6" shows the other-title entry. Any other code, or no title, hides it
                // and clears its text so no old value remains.
                if (TxtBenefitTitle == "6") { STBenefitTitleOther.IsVisible = true; }
                else
                {
                    STBenefitTitleOther.IsVisible = false;
                    TxtBenefitTitleOther = "";
                }
            }
            catch (Exception) { }
        }

        private void BenefitTypeCard_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Uses the same lookup pattern on master data "12". The ID text is kept or cleared
                // by comparing the new type with MFAOInfo.BnfTypeCard, the saved type, not with
                // the previous picker choice.
                if (e.SelectedIndex > 0 && LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    var typeCard = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    var typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    var selectedTypeCard = typeCard.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtBenefitTypeCard = selectedTypeCard.ListOfValueID;

                    // Type "01" shows choosecid, switches the ID entry to a numeric keyboard and
                    // clears BnfCountry. The ID text is kept only if the saved type was also "01".
                    if (TxtBenefitTypeCard == "01")
                    {
                        choosecid.IsVisible = true;
                        choosenocid.IsVisible = false;
                        choosepassport.IsVisible = false;
                        EntryBenefitCitizenId.EntryKeyborad = Keyboard.Numeric;
                        MFAOInfo.BnfCountry = "";

                        if (MFAOInfo.BnfTypeCard == "01")
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId;
                        }
                        else
                        {
                            TxtBenefitCitizenId = "";
                        }
                    }
                    else if (TxtBenefitTypeCard == "06")
                    {
                        // Type "06" shows choosepassport with the default keyboard. Unless the
                        // saved type was "06", both the ID and BnfCountry are cleared; otherwise
                        // BnfCountry stays as saved.
                        choosecid.IsVisible = false;
                        choosenocid.IsVisible = false; 
                        choosepassport.IsVisible = true;
                        EntryBenefitCitizenId.EntryKeyborad = Keyboard.Default;
                        
                        if (MFAOInfo.BnfTypeCard == "06")
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId;
                        }
                        else
                        {
                            TxtBenefitCitizenId = "";
                            MFAOInfo.BnfCountry = "";
                        }
                    }
                    else
                    {
                        // Any other type shows choosenocid and clears BnfCountry. The ID is
                        // cleared only when the saved type was "01", so IDs entered under any
                        // other type carry over.
                        choosecid.IsVisible = false;
                        choosepassport.IsVisible = false;
                        choosenocid.IsVisible = true;
                        EntryBenefitCitizenId.EntryKeyborad = Keyboard.Default;
                        MFAOInfo.BnfCountry = "";

                        if (MFAOInfo.BnfTypeCard != "01")
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId;
                        }
                        else
                        {
                            TxtBenefitCitizenId = "";
                        }
                    }
                }
                else if (MFAOInfo.BnfTypeCard != null)
                {
                    // Index 0 with a saved type restores section visibility from the saved type.
                    // Any saved type other than "01" shows choosenocid.
                    if (MFAOInfo.BnfTypeCard == "01")
                    {
                        choosecid.IsVisible = true;
                        choosenocid.IsVisible = false;
                        choosepassport.IsVisible = false;
                    }
                    else
                    {
                        choosecid.IsVisible = false;
                        choosenocid.IsVisible = true;
                        choosepassport.IsVisible = false;
                    }
                    // The picker index comes from the numeric value of the type code, e.g. "02"
                    // gives index 2, and a null code converts to 0. Setting it raises
                    // SelectedIndexChanged again when the index changes.
                    PickerTypeCard.SelectedIndex = Convert.ToInt32(TxtBenefitTypeCard);
                }
                else
                {
                    // With no selection and no saved type, all three sections are hidden and both
                    // the type and the country are cleared.
                    choosecid.IsVisible = false;
                    choosenocid.IsVisible = false;
                    choosepassport.IsVisible = false;
                    TxtBenefitTypeCard = null;
                    MFAOInfo.BnfCountry = "";
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
