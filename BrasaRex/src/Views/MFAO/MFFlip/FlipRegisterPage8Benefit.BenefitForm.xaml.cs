/*
 * Validates and records the beneficiary part of a registration step, then saves the collected
 * detail to the server and picks the next page from the reply. The entry handlers filter and cap
 * what is typed into the Txt properties as it changes. The selection handlers switch between the
 * owner and other choices and show or hide the free-text title entry. CheckOtherBenefitInfo reads
 * those same properties, paints the failing control red, shows an alert and answers false at the
 * first failure, with a server check of the mobile number last. GoNextPage saves
 * MFAOInfo.MFAODetail under transactionID and routes by the FATCA status it gets back, while
 * SetDataBenefitInfo nulls the beneficiary fields of that detail and keeps only the address text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Modules;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.MFAO;
using BrasaRex.Views.Custom;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage8Benefit : ContentPage
    {
        /// <summary>
        /// Runs the beneficiary checks in a fixed order and yields true only when every one passes;
        /// each failure marks a control, shows an alert and yields false, and any exception also
        /// yields false. The paths shown never yield null despite the nullable return type. A
        /// nonblank 10-digit mobile number is the only case that calls the server, which is why
        /// that check comes last.
        /// </summary>
        async Task<bool?> CheckOtherBenefitInfo()
        {
            try
            {
                if (TxtBenefitCitizenId != null)
                {
                    // Dashes are stripped so the length and validity tests below see bare digits,
                    // e.g. "1-2345-67890-12-3" becomes "1234567890123", which is 13 characters.
                    checkCitizenId = TxtBenefitCitizenId.Replace("-", "");
                }
                // Gate for the always-required fields. Inside it every blank field is marked
                // before the single alert, so the user sees all of them at once rather than one
                // per attempt.
                if (TxtBenefitTitle.IsNullOrWhiteSpace()
                    || TxtBenefitName.IsNullOrWhiteSpace()
                    || TxtBenefitLastname.IsNullOrWhiteSpace()
                    || TxtBenefitTypeCard.IsNullOrEmptyOrWhiteSpace()
                    || checkCitizenId.IsNullOrWhiteSpace()
                    || TxtBenefitRelation.IsNullOrWhiteSpace()
                    || TxtBenefitEmail.IsNullOrWhiteSpace())
                {
                    if (TxtBenefitTitle.IsNullOrWhiteSpace()) { PickerTitle.ModeLineColor = ColorLineEntry.Red; }
                    if (TxtBenefitName.IsNullOrWhiteSpace()) { EntryBenefitName.ModeLineColor = ColorLineEntry.Red; }
                    if (TxtBenefitLastname.IsNullOrWhiteSpace()) { EntryBenefitLastname.ModeLineColor = ColorLineEntry.Red; }
                    if (TxtBenefitTypeCard.IsNullOrWhiteSpace()) { PickerTypeCard.ModeLineColor = ColorLineEntry.Red; }
                    if (checkCitizenId.IsNullOrWhiteSpace()) { EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red; }

                    // The free-text relation is demanded only when BnfRelationshipType is "3"; the
                    // same rule is checked again further down for the case where every gate field
                    // was filled.
                    if (TxtBenefitRelation.IsNullOrWhiteSpace()) { PickerBenefitRelation.ModeLineColor = ColorLineEntry.Red; }
                    else
                    {
                        if (MFAOInfo.MFAODetail.BnfRelationshipType == "3" && TxtBenefitRelation2.IsNullOrWhiteSpace()) { EntryBenefitRelation.ModeLineColor = ColorLineEntry.Red; }
                    }


                    if (TxtBenefitEmail.IsNullOrWhiteSpace()) { EntryBenefitEmail.ModeLineColor = ColorLineEntry.Red; }

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                // The address is checked only after the gate passes, with its own message and no
                // highlighted control.
                if (TxtBenefitAddress.IsNullOrWhiteSpace())
                {
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Address, RegisterResources.OK);
                    return false;
                }

                // Title "6" is the value that reveals the other-title entry in
                // BenefitTitle_OnSelectedIndexChanged, so only then is that text required.
                if (TxtBenefitTitle == "6" && TxtBenefitTitleOther.IsNullOrWhiteSpace())
                {
                    EntryBenefitTitleOther.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }

                // For card type "01" the digit count is tested before Helper.ValidateCitizenID, so
                // a number of the wrong length gets the length message rather than the validity
                // one.
                if (TxtBenefitTypeCard == "01" && !checkCitizenId.IsNullOrWhiteSpace() && checkCitizenId.Length != 13)
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }

                if (TxtBenefitTypeCard == "01" && !checkCitizenId.IsNullOrWhiteSpace() && !Helper.ValidateCitizenID(checkCitizenId))
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }

                // Card type "01" needs one of the two date choices ticked; the only control marked
                // here is the line linecid.
                if(TxtBenefitTypeCard == "01")
                {
                    if(!ChooseDate1.Checked && !ChooseDate2.Checked)
                    {
                        linecid.Color = Xamarin.Forms.Color.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                    
                }

                // Ticking ChooseDate1 makes the expiry date required; ChooseDate2 needs no date.
                if (TxtBenefitTypeCard == "01" && ChooseDate1.Checked == true)
                {
                    if (!TxtPersonalCitizenExpiredDate.HasValue)
                    {
                        DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                }
                // For card type "06" an empty BnfCountry fails here, and the control marked is
                // DatePickerCountryExpired.
                if (TxtBenefitTypeCard == "06" && MFAOInfo.MFAODetail.BnfCountry.IsNullOrWhiteSpace())
                {
                    DatePickerCountryExpired.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                // Card types "06" and "02" both test the same TxtPersonalCitizenExpiredDate value
                // but mark different pickers.
                if (TxtBenefitTypeCard == "06")
                {
                    if (!TxtPersonalCitizenExpiredDate.HasValue)
                    {
                        DatePickerPassportExpired.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                }
                if (TxtBenefitTypeCard == "06" && checkCitizenId.IsNullOrWhiteSpace())
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }

                if (TxtBenefitTypeCard == "02")
                {
                    if (!TxtPersonalCitizenExpiredDate.HasValue)
                    {
                        DatePickerCitizenExpired2.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                        return false;
                    }
                }
                if (TxtBenefitTypeCard == "02" && checkCitizenId.IsNullOrWhiteSpace())
                {
                    EntryBenefitCitizenId.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }

                if (MFAOInfo.MFAODetail.BnfRelationshipType == "3" && TxtBenefitRelation2.IsNullOrWhiteSpace())
                {
                    EntryBenefitRelation.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }

                // The mobile number is optional; when given it must be exactly 10 characters, and
                // the typing filter already keeps it to digits only.
                if (!TxtBenefitMobileTel.IsNullOrWhiteSpace() && TxtBenefitMobileTel.Length != 10)
                {
                    EntryBenefitMobileTel.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                    return false;
                }

                // Format check against _patternEmail; a blank email was already rejected by the
                // gate, so this test always runs on text.
                if (!TxtBenefitEmail.IsNullOrWhiteSpace() && !_patternEmail.IsMatch(TxtBenefitEmail))
                {
                    EntryBenefitEmail.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                    return false;
                }

                // Only a full 10-digit number gets here, since any other nonblank length returned
                // false above.
                if (!TxtBenefitMobileTel.IsNullOrWhiteSpace() && TxtBenefitMobileTel.Length == 10)
                {
                    // The lookup runs on a worker task whose bool becomes this method's result, so
                    // a caller awaiting this method waits for the server answer.
                    return await Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // The country ID comes from _defaultThaiCountryID with "0" passed as the
                        // fallback; if int.Parse throws, the exception surfaces through the await
                        // into the outer catch and the method yields false.
                        resultMobile = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtBenefitMobileTel, _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID.GetValueOrDefault("0")));
                        FullWaitingSign.RemoveWaitingSign(this);
                        try
                        {
                            if (!resultMobile.Result)
                            {
                                // The colour change and alert are sent to the main thread because
                                // this code runs on a worker thread; false is returned without
                                // waiting for the alert to be closed.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    EntryBenefitMobileTel.ModeLineColor = ColorLineEntry.Red;
                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                                });
                                return false;
                            }
                            return true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }

                // Reached when no mobile number was given and every other check passed.
                return true;

            }
            catch (Exception ex)
            {
                return false;
            }
        }


        /// <summary>
        /// Fire-and-forget: returns at once while a worker task saves the detail, fetches the FATCA
        /// status and then navigates or alerts on the main thread.
        /// </summary>
        void GoNextPage()
        {
            Task.Run(async () => 
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The detail is stored under transactionID first, and the FATCA status is fetched
                // afterwards whether or not the save succeeded.
                statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);
                checkFATCAstatus = await PrinoMex.Current.Connection.FlipCheckFATCAStatus();

                FullWaitingSign.RemoveWaitingSign(this);
                try
                {
                    if (statusTransactionState.Result)
                    {
                        // FatcaStatus is stored before Result is tested, so it holds ResultValue
                        // even when the FATCA call reports failure.
                        MFAOInfo.MFAODetail.FatcaStatus = checkFATCAstatus.ResultValue;
                        // Status "0" leads to the FATCA page, passing on the same MFAOInfo,
                        // LOVData, FullAddress and AccountList.
                        if (checkFATCAstatus.Result && checkFATCAstatus.ResultValue =="0")//ยังไม่เคย
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage9Fatca(MFAOInfo, LOVData, FullAddress, AccountList));
                            });
                            return;
                        }
                        else if (checkFATCAstatus.Result && checkFATCAstatus.ResultValue == "1")//เคยแต่ไม่เกิน 1 ปี
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage10SelectAccount(MFAOInfo, LOVData, FullAddress, AccountList));
                            });
                            return;
                        }

                        // Any other status, or a FATCA call that reports failure, ends on the
                        // error page with flip_message_unsuccess.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(MFAOResources.flip_message_unsuccess, null, null, true, false, null));
                        });
                        return;
                    }
                    // The save failed: IsUnsuccessPage chooses between a full error page showing
                    // the server's ErrorMessage and a plain alert that leaves the user on this
                    // page.
                    if (statusTransactionState.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, MFAOResources.flip_message_unsuccess, null, false, false, null));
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
                catch (Exception ex)
                {
                }
            });
        }
        /// <summary>
        /// Sets every beneficiary field of MFAODetail to null, namely title, name, card type, ID,
        /// relationship, mobile, email, the address parts ending in 5, and country, and keeps only
        /// TxtBenefitAddress, copied into FullAddress.FullAddressBenefits. Anything those fields
        /// held before the call is gone afterwards.
        /// </summary>
        void SetDataBenefitInfo()
        {
            try
            {
                MFAOInfo.MFAODetail.BnfTitleName = null;
                MFAOInfo.MFAODetail.BnfTitleNameOther = null;
                MFAOInfo.MFAODetail.BnfName = null;
                MFAOInfo.MFAODetail.BnfLastname = null;
                MFAOInfo.MFAODetail.BnfTypeCard = null;
                MFAOInfo.MFAODetail.BnfCitizenID = null;
                MFAOInfo.MFAODetail.BnfRelationship = null;
                MFAOInfo.MFAODetail.BnfMobileNo = null;
                MFAOInfo.MFAODetail.BnfEmail = null;
                MFAOInfo.MFAODetail.BuildingNo5 = null;
                MFAOInfo.MFAODetail.Moo5 = null;
                MFAOInfo.MFAODetail.Building5 = null;
                MFAOInfo.MFAODetail.Floor5 = null;
                MFAOInfo.MFAODetail.Alley5 = null;
                MFAOInfo.MFAODetail.Road5 = null;
                MFAOInfo.MFAODetail.Province5 = null;
                MFAOInfo.MFAODetail.District5 = null;
                MFAOInfo.MFAODetail.SubDistrict5 = null;
                MFAOInfo.MFAODetail.ZipCode5 = null;
                MFAOInfo.MFAODetail.ProvinceCode5 = null;
                MFAOInfo.MFAODetail.BnfCountry = null;
                FullAddress.FullAddressBenefits = TxtBenefitAddress;
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Posts the event on every change, including deselection. Selecting the owner clears the
        /// other choice, hides STBenefitDes and sets RSBenefit to 0; deselecting changes nothing
        /// else.
        /// </summary>
        void RSBenefitOwner_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialOwn", "Y");
                if (RSBenefitOwner.Selected)
                {
                    // If clearing RSBenefitOther.Selected raises its handler, that handler takes
                    // its deselected branch and also empties TxtBenefitAddress.
                    RSBenefitOther.Selected = false;
                    STBenefitDes.IsVisible = false;
                    RSBenefit = 0;
                }
            }
            catch(Exception ex)
            {
            }
        }
        /// <summary>
        /// Selecting the other choice shows STBenefitDes, empties the address and sets RSBenefit to
        /// 1. Deselecting hides the section and empties the address but leaves RSBenefit unchanged.
        /// </summary>
        void RSBenefitOther_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialOther", "Y");
                if (RSBenefitOther.Selected)
                {
                    RSBenefitOwner.Selected = false;
                    STBenefitDes.IsVisible = true;
                    TxtBenefitAddress = "";
                    RSBenefit = 1;
                }
                if(!RSBenefitOther.Selected)
                {
                    // In this branch neither choice is left selected.
                    RSBenefitOwner.Selected = false;
                    STBenefitDes.IsVisible = false;
                    TxtBenefitAddress = "";
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Same filter-then-cap pattern as the name handlers below, with a cap of 40 characters.
        /// </summary>
        void EntryBenefitTitleOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialTitleOther", "Y");
                var filteredStr = new StringBuilder();
                foreach (char c in TxtBenefitTitleOther)
                {
                    // Keeps code points 3585 through 3660 and 32 through 122, which is space
                    // through 'z' and includes digits and ASCII punctuation such as '!' and '[';
                    // anything else is dropped, e.g. "Dr.\t" becomes "Dr." because tab is 9.
                    if ((c >= (char)3585 && c <= (char)3660) || (c >= (char)32 && c <= (char)122))
                        filteredStr.Append(c);
                }
                var s = filteredStr.ToString();
                // Written back only when something was dropped; if the assignment raises this
                // handler again, the nested pass finds the same length and makes no further
                // change.
                if (TxtBenefitTitleOther.Length != s.Length)
                    TxtBenefitTitleOther = s;
                // The cap applies after filtering, so 45 allowed characters leave the first 40.
                if (TxtBenefitTitleOther.Length > 40)
                {
                    TxtBenefitTitleOther = TxtBenefitTitleOther.Remove(40);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same filter as the other-title handler, with the cap at 30 characters.
        /// </summary>
        void EntryBenefitName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialName", "Y");
                var filteredStr = new StringBuilder();
                foreach (char c in TxtBenefitName)
                {
                    if ((c >= (char)3585 && c <= (char)3660) || (c >= (char)32 && c <= (char)122))
                        filteredStr.Append(c);
                }
                var s = filteredStr.ToString();
                if (TxtBenefitName.Length != s.Length)
                    TxtBenefitName = s;
                if (TxtBenefitName.Length > 30)
                {
                    TxtBenefitName = TxtBenefitName.Remove(30);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same filter and 30-character cap, applied to the last name.
        /// </summary>
        void EntryBenefitLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialLastName", "Y");
                var filteredStr = new StringBuilder();
                foreach (char c in TxtBenefitLastname)
                {
                    if ((c >= (char)3585 && c <= (char)3660) || (c >= (char)32 && c <= (char)122))
                        filteredStr.Append(c);
                }
                var s = filteredStr.ToString();
                if (TxtBenefitLastname.Length != s.Length)
                    TxtBenefitLastname = s;
                if (TxtBenefitLastname.Length > 30)
                {
                    TxtBenefitLastname = TxtBenefitLastname.Remove(30);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reformats the ID as it is typed; the rules depend on TxtBenefitTypeCard at the time of
        /// the change.
        /// </summary>
        void EntryBenefitCitizenId_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialCitizenId", "Y");
                // Re-entry guard: if the assignment below raises this handler again before the
                // flag is cleared, the nested call does nothing.
                if (!laserIdUpdating)
                {
                    laserIdUpdating = true;
                    // Card type "01" keeps digits only, at most 13 of them, and shows them with
                    // dashes in groups of 1-4-5-2-1.
                    if (TxtBenefitTypeCard == "01")
                    {
                        var filteredStr = new StringBuilder();
                        foreach (char c in TxtBenefitCitizenId)
                        {
                            if (c >= '0' && c <= '9')
                                filteredStr.Append(c);
                        }
                        var s = filteredStr.ToString();
                        s = s.Replace("-", "");
                        if (s.Length > 13) { s = s.Remove(13); }
                        // Dashes are inserted from the highest position down so earlier positions
                        // stay valid: "1234567890123" becomes "123456789012-3", then
                        // "1234567890-12-3", then "12345-67890-12-3", then "1-2345-67890-12-3". A
                        // partial "123456" becomes "1-2345-6".
                        if (s.Length > 12) { s = s.Insert(12, "-"); }
                        if (s.Length > 10) { s = s.Insert(10, "-"); }
                        if (s.Length > 5) { s = s.Insert(5, "-"); }
                        if (s.Length > 1) { s = s.Insert(1, "-"); }
                        if (s != TxtBenefitCitizenId)
                            TxtBenefitCitizenId = s;
                    }
                    else
                    {
                        // Other card types keep ASCII digits and letters, add no dashes and are
                        // capped at 20 characters.
                        var filteredStr = new StringBuilder();
                        foreach (char c in TxtBenefitCitizenId)
                        {
                            if ((c >= '0' && c <= '9') || (c >= 65 && c <= 90 || c >= 97 && c <= 122))
                                filteredStr.Append(c);
                        }
                        var s = filteredStr.ToString();
                        if (TxtBenefitCitizenId.Length != s.Length)
                            TxtBenefitCitizenId = s;
                        if (TxtBenefitCitizenId.Length > 20)
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId.Remove(20);
                        }
                    }
                    laserIdUpdating = false;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Posts the event and caps TxtBenefitRelation at 30 characters.
        /// </summary>
        void EntryBenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialRelation", "Y");
                var filteredStr = new StringBuilder();
                foreach (char c in TxtBenefitLastname)
                {
                    if ((c >= (char)3585 && c <= (char)3660) || (c >= (char)32 && c <= (char)122))
                        filteredStr.Append(c);
                }
                var s = filteredStr.ToString();
                if (TxtBenefitLastname.Length != s.Length)
                    TxtBenefitLastname = s;
                if (TxtBenefitRelation.Length > 30)
                {
                    TxtBenefitRelation = TxtBenefitRelation.Remove(30);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Keeps digits only and caps them at 10, the exact length CheckOtherBenefitInfo requires,
        /// e.g. "012-345-6789" becomes "0123456789".
        /// </summary>
        void EntryBenefitMobileTel_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialPhone", "Y");
                var filteredStr = new StringBuilder();
                foreach (char c in TxtBenefitMobileTel)
                {
                    if (c >= '0' && c <= '9')
                        filteredStr.Append(c);
                }
                var s = filteredStr.ToString();
                if (TxtBenefitMobileTel.Length != s.Length)
                    TxtBenefitMobileTel = s;
                if (TxtBenefitMobileTel.Length > 10)
                {
                    TxtBenefitMobileTel = TxtBenefitMobileTel.Remove(10);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Keeps code points 45 ('-') through 122 ('z'), which drops spaces and '+' but keeps '.',
        /// '@', '_' and digits; the result is capped at 40 characters, and its format is checked
        /// later against _patternEmail.
        /// </summary>
        void EntryBenefitEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfBeneficialEmail", "Y");
                var filteredStr = new StringBuilder();
                foreach (char c in TxtBenefitEmail)
                {
                    if (c >= 45 && c <= 122)
                        filteredStr.Append(c);
                }
                var s = filteredStr.ToString();
                if (TxtBenefitEmail.Length != s.Length)
                    TxtBenefitEmail = s;
                if (TxtBenefitEmail.Length > 40)
                {
                    TxtBenefitEmail = TxtBenefitEmail.Remove(40);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Index 0 is taken as no choice and sets the title to null. Any other index looks up
        /// master data entry "8", finds the list value whose ValueName equals TitleOptionList at
        /// that index, and stores that value's ListOfValueID.
        /// </summary>
        private void BenefitTitle_OnSelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 && LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity title = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    string titleSelected = TitleOptionList[e.SelectedIndex];
                    // Matching is by display text, so TitleOptionList must hold the same names as
                    // ListOfValues. With no match the exception is caught, and both the title and
                    // the other-title visibility stay as they were.
                    ListOfValueEntity titleValue = title.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    TxtBenefitTitle = titleValue.ListOfValueID;
                }
                else
                    TxtBenefitTitle = null;


                // Title "6" shows the other-title entry. Any other value hides it and empties its
                // text, so CheckOtherBenefitInfo never sees text left over from an earlier "6"
                // choice.
                if (TxtBenefitTitle == "6")
                {
                    STBenefitTitleOther.IsVisible = true;
                }
                else
                {
                    STBenefitTitleOther.IsVisible = false;
                    TxtBenefitTitleOther = "";
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
