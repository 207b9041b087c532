/*
 * Checks, cleans and stores the details of up to three children on one form page, then saves the
 * collected data and moves on by the server's answer. The TextChanged handlers filter each title,
 * name and ID entry as the user types and cap its length; card type "01" IDs are also regrouped
 * with hyphens. The picker handlers turn a chosen title into its list-of-values ID and show the
 * free-text title entry only for ID "6". CheckChild2 and CheckChild3 mark bad fields red and show
 * one alert for the first rule that fails. KeepInfoToEntity copies one child's values and the
 * child count into the shared MFAOInfo object, and GoNextPage sends MFAOInfo to the server and
 * then pushes MFAOInfo3Address, an error page or an alert.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using static Xamarin.Forms.MessagingCenter;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;




namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo2Child : ContentPage
    {
        #region Check
        /// <summary>
        /// Tries the rules for child 2 in a fixed order and stops at the first failure: all five
        /// fields filled, free-text title present when the title ID is "6", then for card type "01"
        /// a 13-character length and a ValidateCitizenID pass, and last an ID that differs from the
        /// other known IDs. A failure marks the field red, shows one alert and returns false; true
        /// means every rule passed. Any exception also gives false, so null is never returned
        /// despite the bool? type.
        /// </summary>
        public bool? CheckChild2()
        {
            try
            {
                // The required check comes first, so an empty ID never reaches the length,
                // checksum or duplicate checks below. Every empty field is marked in one pass, not
                // only the first one found.
                if (TxtChildTitle2.IsNullOrWhiteSpace() || TxtChildName2.IsNullOrWhiteSpace() || TxtChildLastname2.IsNullOrWhiteSpace() || TxtChildTypeCard2.IsNullOrWhiteSpace() || checkCitizenId2.IsNullOrWhiteSpace())
                {
                    if (TxtChildTitle2.IsNullOrWhiteSpace())
                        PickerTitle2.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildName2.IsNullOrWhiteSpace())
                        EntryChildName2.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildLastname2.IsNullOrWhiteSpace())
                        EntryChildLastname2.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildTypeCard2.IsNullOrEmptyOrWhiteSpace())
                        PickerTypeCard2.ModeLineColor = ColorLineEntry.Red;
                    if (checkCitizenId2.IsNullOrWhiteSpace())
                        EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    // DisplayAlert is not awaited, so false is returned while the alert is still
                    // open.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtChildTitle2 == "6" && TxtChildTitle2Other.IsNullOrWhiteSpace())
                {
                    // Title ID "6" needs the free-text title, so only that entry is marked here.
                    EntryChildTitle2Other.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtChildTypeCard2 == "01" && !checkCitizenId2.IsNullOrWhiteSpace() && checkCitizenId2.Length != 13)
                {
                    // Length is tested before the checksum, so for card type "01" a 5-character ID
                    // gets the length message and never reaches ValidateCitizenID.
                    EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                else if (TxtChildTypeCard2 == "01" && !checkCitizenId2.IsNullOrWhiteSpace() && !DigitalLending.Helper.ValidateCitizenID(checkCitizenId2))
                {
                    // Reached only by a card type "01" ID of exactly 13 characters that the helper
                    // rejects.
                    EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }
                else if (checkCitizenId2 == checkCitizenId1 || checkCitizenId2 == MFAOInfo.CitizenID || checkCitizenId2 == MFAOInfo.SpouseCitizenID)
                {
                    // Applies to every card type: child 2's ID may not equal child 1's ID, the
                    // applicant's CitizenID or the SpouseCitizenID held in MFAOInfo.
                    EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdSameError, RegisterResources.OK);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the helper, counts as a failure and shows no
                // alert.
                return false;
            }
        }

        /// <summary>
        /// Same rule order and return values as CheckChild2, applied to child 3's fields. When a
        /// required field is empty it marks child 2's empty fields red as well as child 3's before
        /// the single alert, and its duplicate check also covers child 2's ID.
        /// </summary>
        public bool? CheckChild3()
        {
            try
            {
                if (TxtChildTitle3.IsNullOrWhiteSpace() || TxtChildName3.IsNullOrWhiteSpace() || TxtChildLastname3.IsNullOrWhiteSpace() || TxtChildTypeCard3.IsNullOrWhiteSpace() || checkCitizenId3.IsNullOrWhiteSpace())
                {
                    if (TxtChildTitle2.IsNullOrWhiteSpace())
                        PickerTitle2.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildName2.IsNullOrWhiteSpace())
                        EntryChildName2.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildLastname2.IsNullOrWhiteSpace())
                        EntryChildLastname2.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildTypeCard2.IsNullOrEmptyOrWhiteSpace())
                        PickerTypeCard2.ModeLineColor = ColorLineEntry.Red;
                    if (checkCitizenId2.IsNullOrWhiteSpace())
                        EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    if (TxtChildTitle3.IsNullOrWhiteSpace())
                        PickerTitle3.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildName3.IsNullOrWhiteSpace())
                        EntryChildName3.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildLastname3.IsNullOrWhiteSpace())
                        EntryChildLastname3.ModeLineColor = ColorLineEntry.Red;
                    if (TxtChildTypeCard3.IsNullOrEmptyOrWhiteSpace())
                        PickerTypeCard3.ModeLineColor = ColorLineEntry.Red;
                    if (checkCitizenId3.IsNullOrWhiteSpace())
                        EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;

                    // One alert covers all the fields marked above, whichever child they belong
                    // to.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtChildTitle3 == "6" && TxtChildTitle3Other.IsNullOrWhiteSpace())
                {
                    // Title ID "6" for child 3 requires its free-text title entry.
                    EntryChildTitle3Other.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                else if (TxtChildTypeCard3 == "01" && !checkCitizenId3.IsNullOrWhiteSpace() && checkCitizenId3.Length != 13)
                {
                    // Card type "01" length check for child 3; it runs before the checksum so the
                    // two failures get different messages.
                    EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                else if (TxtChildTypeCard3 == "01" && !checkCitizenId3.IsNullOrWhiteSpace() && !DigitalLending.Helper.ValidateCitizenID(checkCitizenId3))
                {
                    // Only a 13-character card type "01" ID reaches this checksum test.
                    EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }
                else if (checkCitizenId3 == checkCitizenId1 || checkCitizenId3 == checkCitizenId2 || checkCitizenId3 == MFAOInfo.CitizenID || checkCitizenId3 == MFAOInfo.SpouseCitizenID)
                {
                    // Child 3's ID must differ from both earlier children's IDs, the applicant's
                    // and the spouse's, whatever its card type.
                    EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdSameError, RegisterResources.OK);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions give false without an alert, as in CheckChild2.
                return false;
            }
        }
        #endregion Check

        #region Keep
        /// <summary>
        /// Writes the child count and one child's fields into MFAOInfo. childno 1, 2 or 3 picks the
        /// set of fields; any other value updates NoOfChildren alone. Exceptions are caught and
        /// dropped, so the method never throws.
        /// </summary>
        private void KeepInfoToEntity(int childno)
        {
            try
            {
                // Set on every call, even when childno matches no child, so the stored count
                // follows the have/don't-have choice.
                MFAOInfo.NoOfChildren = RSChild;

                if (childno == 1)
                {
                    MFAOInfo.ChildTitleName1 = TxtChildTitle1;
                    MFAOInfo.ChildTitleName1Other = TxtChildTitle1Other;
                    MFAOInfo.ChildName1 = TxtChildName1;
                    MFAOInfo.ChildLastname1 = TxtChildLastname1;
                    MFAOInfo.ChildTypeCard1 = TxtChildTypeCard1;
                    // The ID stored is checkCitizenId1, not the entry text TxtChildCitizenId1 that
                    // the TextChanged handler formats.
                    MFAOInfo.ChildCitizenID1 = checkCitizenId1;
                }

                if (childno == 2)
                {
                    MFAOInfo.ChildTitleName2 = TxtChildTitle2;
                    MFAOInfo.ChildTitleName2Other = TxtChildTitle2Other;
                    MFAOInfo.ChildName2 = TxtChildName2;
                    MFAOInfo.ChildLastname2 = TxtChildLastname2;
                    MFAOInfo.ChildTypeCard2 = TxtChildTypeCard2;
                    // Child 2 gets the same six values; the CheckChild2 rules apply to these same
                    // page values.
                    MFAOInfo.ChildCitizenID2 = checkCitizenId2;
                }

                if (childno == 3)
                {
                    MFAOInfo.ChildTitleName3 = TxtChildTitle3;
                    MFAOInfo.ChildTitleName3Other = TxtChildTitle3Other;
                    MFAOInfo.ChildName3 = TxtChildName3;
                    MFAOInfo.ChildLastname3 = TxtChildLastname3;
                    MFAOInfo.ChildTypeCard3 = TxtChildTypeCard3;
                    // Child 3's values, written only when childno is 3.
                    MFAOInfo.ChildCitizenID3 = checkCitizenId3;
                }
            }
            catch (Exception ex) { }
        }
        #endregion Keep

        #region GoToNextPage
        /// <summary>
        /// Sends MFAOInfo to temporary server storage under transactionID and moves on by the
        /// result. The work runs in a Task.Run body, so the method returns before the save ends,
        /// and this try block only sees exceptions raised while the task is being started.
        /// </summary>
        public void GoNextPage()
        {
            try
            {
                Task.Run(async () =>
                {
                    // The waiting sign covers the page during the server call and is removed
                    // before any navigation or alert.
                    FullWaitingSign.ShowWaitingSign(this);

                    // The result is kept in statusTransactionState; a null result is treated as a
                    // failure below.
                    this.statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);

                    FullWaitingSign.RemoveWaitingSign(this);

                    // Success needs a non-null result whose Result flag is true.
                    if (this.statusTransactionState != null && this.statusTransactionState.Result)
                    {
                        // Navigation is sent to the main thread because this code runs inside the
                        // Task.Run body.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The next page gets this same MFAOInfo instance together with the
                            // customer, LOV, address and account data this page holds.
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOInfo3Address(this.CustInfo, MFAOInfo, this.LOVData, this.FullAddress, this.AccountList));
                        });
                    }
                    else
                    {
                        // A failed result flagged IsUnsuccessPage opens an error page with its
                        // ErrorMessage; every other failure, a null result included, only shows an
                        // alert and the user stays on this page.
                        if (this.statusTransactionState?.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(this.statusTransactionState.ErrorMessage));
                            });
                        }
                        else
                        {
                            // Fallback for a null result or a failure without IsUnsuccessPage.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    }
                });
            }
            catch (Exception ex) { }
        }
        #endregion GoToNextPage

        #region Event,Select
        /// <summary>
        /// RSChildHave and RSChildDontHave work as a pair of exclusive choices. Selecting "have"
        /// clears the other choice, shows the child section and sets RSChild to 1, the value
        /// KeepInfoToEntity later writes to NoOfChildren.
        /// </summary>
        private void RSChildHave_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                if (RSChildHave.Selected)
                {
                    RSChildDontHave.Selected = false;
                    STChildInfo.IsVisible = true;

                    RSChild = 1;
                }
                // On deselection the section is hidden and RSChildDontHave is cleared too, leaving
                // neither choice selected; RSChild keeps its last value.
                if (!RSChildHave.Selected)
                {
                    RSChildDontHave.Selected = false;
                    STChildInfo.IsVisible = false;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Selecting "don't have" clears the other choice, hides the child section and sets RSChild
        /// to 0. Deselecting it changes nothing.
        /// </summary>
        private void RSChildDontHave_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                if (RSChildDontHave.Selected)
                {
                    RSChildHave.Selected = false;
                    STChildInfo.IsVisible = false;

                    RSChild = 0;
                }
            }
            catch (Exception ex) { }
        }
        #endregion Event,Select


        #region Event,TextChanged
        /// <summary>
        /// Keeps only characters whose code is 3585 to 3660 or lies from space to 'z' (digits,
        /// ASCII letters and most ASCII punctuation), then cuts the text to 20 characters. For
        /// example "Dr.{x}" becomes "Dr.x", because '{' and '}' lie above 'z'.
        /// </summary>
        private void EntryChildTitle1Other_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                // A null text makes this loop throw; the catch drops the exception and nothing
                // changes.
                foreach (char c in TxtChildTitle1Other)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                // The filter only ever removes characters, so comparing lengths is enough to spot
                // a change, and the entry is assigned only when one happened.
                if (TxtChildTitle1Other.Length != result.Length)
                {
                    TxtChildTitle1Other = result;
                }

                // The cap runs after filtering: 25 typed characters with 3 rejected leave 22, and
                // then 20.
                if (TxtChildTitle1Other.Length > 20)
                {
                    TxtChildTitle1Other = TxtChildTitle1Other.Remove(20);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same filter and 20-character cap as EntryChildTitle1Other_TextChanged, applied to child
        /// 2's free-text title.
        /// </summary>
        private void EntryChildTitle2Other_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildTitle2Other)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildTitle2Other.Length != result.Length)
                {
                    TxtChildTitle2Other = result;
                }

                if (TxtChildTitle2Other.Length > 20)
                {
                    TxtChildTitle2Other = TxtChildTitle2Other.Remove(20);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same filter and 20-character cap, applied to child 3's free-text title.
        /// </summary>
        private void EntryChildTitle3Other_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildTitle3Other)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildTitle3Other.Length != result.Length)
                {
                    TxtChildTitle3Other = result;
                }

                if (TxtChildTitle3Other.Length > 20)
                {
                    TxtChildTitle3Other = TxtChildTitle3Other.Remove(20);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Uses the same character filter as the title handlers but caps child 1's name at 30
        /// characters, so 35 kept characters are cut to 30.
        /// </summary>
        private void EntryChildName1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildName1)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildName1.Length != result.Length)
                {
                    TxtChildName1 = result;
                }

                if (TxtChildName1.Length > 30)
                {
                    TxtChildName1 = TxtChildName1.Remove(30);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Child 2's name: same filter and 30-character cap.
        /// </summary>
        private void EntryChildName2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildName2)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildName2.Length != result.Length)
                {
                    TxtChildName2 = result;
                }

                if (TxtChildName2.Length > 30)
                {
                    TxtChildName2 = TxtChildName2.Remove(30);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Child 3's name: same filter and 30-character cap.
        /// </summary>
        private void EntryChildName3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildName3)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildName3.Length != result.Length)
                {
                    TxtChildName3 = result;
                }

                if (TxtChildName3.Length > 30)
                {
                    TxtChildName3 = TxtChildName3.Remove(30);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Child 1's last name: same filter as the name handlers, also capped at 30 characters.
        /// </summary>
        private void EntryChildLastName1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildLastname1)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildLastname1.Length != result.Length)
                {
                    TxtChildLastname1 = result;
                }

                if (TxtChildLastname1.Length > 30)
                {
                    TxtChildLastname1 = TxtChildLastname1.Remove(30);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Child 2's last name: same filter and 30-character cap.
        /// </summary>
        private void EntryChildLastName2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildLastname2)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildLastname2.Length != result.Length)
                {
                    TxtChildLastname2 = result;
                }

                if (TxtChildLastname2.Length > 30)
                {
                    TxtChildLastname2 = TxtChildLastname2.Remove(30);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Child 3's last name: same filter and 30-character cap.
        /// </summary>
        private void EntryChildLastName3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (char c in TxtChildLastname3)
                {
                    if (c >= 3585 && c <= 3660 || c >= ' ' && c <= 'z')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                if (TxtChildLastname3.Length != result.Length)
                {
                    TxtChildLastname3 = result;
                }

                if (TxtChildLastname3.Length > 30)
                {
                    TxtChildLastname3 = TxtChildLastname3.Remove(30);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Reformats child 1's ID entry as the user types, by the card type chosen in
        /// TxtChildTypeCard1. laserIdUpdating1 guards re-entry: assigning TxtChildCitizenId1 below
        /// can raise this handler again, and that nested call returns at once instead of processing
        /// the text again.
        /// </summary>
        private void EntryChildCitizenId1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!this.laserIdUpdating1)
                {
                    this.laserIdUpdating1 = true;

                    // Card type "01" keeps digits only, caps them at 13 and groups them 1-4-5-2-1
                    // with hyphens.
                    if (TxtChildTypeCard1 == "01") //citizenid
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                        //match length item
                        foreach (char c in TxtChildCitizenId1)
                        {
                            if (c >= '0' && c <= '9')
                            {
                                stringBuilder.Append(c);
                            }
                        }

                        string result = stringBuilder.ToString();
                        result = result.Replace("-", "");

                        // Digits past the 13th are dropped before any hyphen is added, so
                        // "12345678901234" keeps "1234567890123".
                        if (result.Length > 13)
                        {
                            result = result.Remove(13);
                        }

                        // insert "-" back
                        if (result.Length > 12)
                        {
                            // Hyphens go in from the right so earlier positions stay valid:
                            // "1234567890123" becomes "123456789012-3", then "1234567890-12-3",
                            // "12345-67890-12-3" and finally "1-2345-67890-12-3".
                            result = result.Insert(12, "-");
                        }

                        if (result.Length > 10)
                        {
                            result = result.Insert(10, "-");
                        }

                        // Partial input gets only the hyphens its length reaches: six digits
                        // "123456" pass the 12 and 10 tests untouched, then become "12345-6" and
                        // "1-2345-6".
                        if (result.Length > 5)
                        {
                            result = result.Insert(5, "-");
                        }

                        if (result.Length > 1)
                        {
                            result = result.Insert(1, "-");
                        }

                        //assign value
                        if (result != TxtChildCitizenId1) 
                        {
                            // Written back only when the formatted text differs, so text already
                            // in this format is not assigned again.
                            TxtChildCitizenId1 = result;
                        }
                    }
                    else // other id format
                    {
                        // Every other card type keeps only ASCII letters and digits, adds no
                        // hyphens and is capped at 20 characters.
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                        //match length item
                        foreach (char c in TxtChildCitizenId1)
                        {
                            if (c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z')
                            {
                                stringBuilder.Append(c);
                            }
                        }

                        string result = stringBuilder.ToString();

                        //assign value
                        if (TxtChildCitizenId1.Length != result.Length)
                        {
                            // Only dropped characters change the length, so equal lengths mean
                            // nothing was filtered out.
                            TxtChildCitizenId1 = result;
                        }

                        if (TxtChildCitizenId1.Length > 20)
                        {
                            // The cap comes after the filtered text is written, so one call can
                            // assign the entry twice; both assignments happen while the flag is
                            // set.
                            TxtChildCitizenId1 = TxtChildCitizenId1.Remove(20);
                        }
                    }
                    
                    // Cleared only after every assignment, so nested calls raised by them have
                    // already returned without work.
                    this.laserIdUpdating1 = false;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same as EntryChildCitizenId1_TextChanged for child 2, with its own flag laserIdUpdating2
        /// and card type TxtChildTypeCard2.
        /// </summary>
        private void EntryChildCitizenId2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!this.laserIdUpdating2)
                {
                    this.laserIdUpdating2 = true;

                    if (TxtChildTypeCard2 == "01") //citizenid
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                        //match length item
                        foreach (char c in TxtChildCitizenId2)
                        {
                            if (c >= '0' && c <= '9')
                            {
                                stringBuilder.Append(c);
                            }
                        }

                        string result = stringBuilder.ToString();
                        result = result.Replace("-", "");

                        if (result.Length > 13)
                        {
                            result = result.Remove(13);
                        }

                        // insert "-" back
                        if (result.Length > 12)
                        {
                            result = result.Insert(12, "-");
                        }

                        if (result.Length > 10)
                        {
                            result = result.Insert(10, "-");
                        }

                        if (result.Length > 5)
                        {
                            result = result.Insert(5, "-");
                        }

                        if (result.Length > 1)
                        {
                            result = result.Insert(1, "-");
                        }

                        //assign value
                        if (result != TxtChildCitizenId2)
                        {
                            TxtChildCitizenId2 = result;
                        }
                    }
                    else // other id format
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                        //match length item
                        foreach (char c in TxtChildCitizenId2)
                        {
                            if (c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z')
                            {
                                stringBuilder.Append(c);
                            }
                        }

                        string result = stringBuilder.ToString();

                        //assign value
                        if (TxtChildCitizenId2.Length != result.Length)
                        {
                            TxtChildCitizenId2 = result;
                        }

                        if (TxtChildCitizenId2.Length > 20)
                        {
                            TxtChildCitizenId2 = TxtChildCitizenId2.Remove(20);
                        }
                    }

                    // Releases child 2's guard once all writes to its ID entry are done.
                    this.laserIdUpdating2 = false;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same as EntryChildCitizenId1_TextChanged for child 3, with its own flag laserIdUpdating3
        /// and card type TxtChildTypeCard3.
        /// </summary>
        private void EntryChildCitizenId3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!this.laserIdUpdating3)
                {
                    this.laserIdUpdating3 = true;

                    if (TxtChildTypeCard3 == "01") //citizenid
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                        //match length item
                        foreach (char c in TxtChildCitizenId3)
                        {
                            if (c >= '0' && c <= '9')
                            {
                                stringBuilder.Append(c);
                            }
                        }

                        string result = stringBuilder.ToString();
                        result = result.Replace("-", "");

                        if (result.Length > 13)
                        {
                            result = result.Remove(13);
                        }

                        // insert "-" back
                        if (result.Length > 12)
                        {
                            result = result.Insert(12, "-");
                        }

                        if (result.Length > 10)
                        {
                            result = result.Insert(10, "-");
                        }

                        if (result.Length > 5)
                        {
                            result = result.Insert(5, "-");
                        }

                        if (result.Length > 1)
                        {
                            result = result.Insert(1, "-");
                        }

                        //assign value
                        if (result != TxtChildCitizenId3)
                        {
                            TxtChildCitizenId3 = result;
                        }
                    }
                    else // other id format
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                        //match length item
                        foreach (char c in TxtChildCitizenId3)
                        {
                            if (c >= '0' && c <= '9' || c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z')
                            {
                                stringBuilder.Append(c);
                            }
                        }

                        string result = stringBuilder.ToString();

                        //assign value
                        if (TxtChildCitizenId3.Length != result.Length)
                        {
                            TxtChildCitizenId3 = result;
                        }

                        if (TxtChildCitizenId3.Length > 20)
                        {
                            TxtChildCitizenId3 = TxtChildCitizenId3.Remove(20);
                        }
                    }
                    // Releases child 3's guard once all writes to its ID entry are done.
                    this.laserIdUpdating3 = false;
                }
            }
            catch (Exception ex) { }
        }
        #endregion Event,TextChanged


        #region Event,SelectedItem
        /// <summary>
        /// Turns the picked title into its list-of-values ID. Index 0 counts as no choice; any
        /// other index reads the display text at that position in TitleOptionList, finds the master
        /// entry with MasterDataID "8", looks the text up by ValueName there and stores its
        /// ListOfValueID. If either lookup finds nothing, the exception ends the handler before the
        /// free-text visibility below is updated.
        /// </summary>
        private void ChildTitle1_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Without usable master data the title is cleared, just as for index 0.
                if (e.SelectedIndex > 0 & this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    var titleMaster = this.LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    var titleSelected = this.TitleOptionList[e.SelectedIndex];
                    var titleItemSelected = titleMaster.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);

                    TxtChildTitle1 = titleItemSelected.ListOfValueID;
                }
                else
                {
                    TxtChildTitle1 = null;
                }

                // special case
                if (TxtChildTitle1 == "6") // other
                {
                    STChildTitle1Other.IsVisible = true;
                }
                else
                {
                    STChildTitle1Other.IsVisible = false;
                    TxtChildTitle1Other = "";
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same as ChildTitle1_OnSelectedIndexChanged for child 2, with one more branch for a title
        /// already held in MFAOInfo.
        /// </summary>
        private void ChildTitle2_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    var titleMaster = this.LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    var titleSelected = this.TitleOptionList[e.SelectedIndex];
                    var titleItemSelected = titleMaster.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);

                    TxtChildTitle2 = titleItemSelected.ListOfValueID;
                }
                else if (MFAOInfo.ChildTitleName2 != null)
                {
                    // At index 0 or without master data, when MFAOInfo already has a child 2
                    // title, the picker index is set from the numeric value of TxtChildTitle2
                    // instead of clearing the title. Setting the index can raise this handler
                    // again with that index. A null TxtChildTitle2 converts to 0; text that is not
                    // a number throws and ends the handler.
                    this.PickerTitle2.SelectedIndex = Convert.ToInt32(TxtChildTitle2);
                }
                else
                {
                    TxtChildTitle2 = null;
                }

                // special case
                if (TxtChildTitle2 == "6") // other
                {
                    STChildTitle2Other.IsVisible = true;
                }
                else
                {
                    // Any title other than "6" hides child 2's free-text entry and empties it.
                    STChildTitle2Other.IsVisible = false;
                    TxtChildTitle2Other = "";
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same as ChildTitle2_OnSelectedIndexChanged for child 3, reading a title already stored
        /// in MFAOInfo.ChildTitleName3.
        /// </summary>
        private void ChildTitle3_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    var titleMaster = this.LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    var titleSelected = this.TitleOptionList[e.SelectedIndex];
                    var titleItemSelected = titleMaster.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);

                    TxtChildTitle3 = titleItemSelected.ListOfValueID;
                }
                else if (MFAOInfo.ChildTitleName3 != null)
                {
                    // Picker index set from TxtChildTitle3's numeric value when MFAOInfo already
                    // holds a child 3 title; a value that is not a number throws and ends the
                    // handler.
                    this.PickerTitle3.SelectedIndex = Convert.ToInt32(TxtChildTitle3);
                }
                else
                {
                    TxtChildTitle3 = null;
                }

                // special case
                if (TxtChildTitle3 == "6") // other
                {
                    STChildTitle3Other.IsVisible = true;
                }
                else
                {
                    // Any title other than "6" hides child 3's free-text entry and empties it.
                    STChildTitle3Other.IsVisible = false;
                    TxtChildTitle3Other = "";
                }
            }
            catch (Exception ex) { }
        }
        #endregion Event,SelectedItem
    } 
}
