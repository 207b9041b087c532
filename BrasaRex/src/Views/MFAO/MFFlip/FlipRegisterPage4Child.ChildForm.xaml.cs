/*
 * Validates and tidies the child-details step of a multi-page registration flow, then saves the
 * data and moves on to the address page. Text-changed handlers strip disallowed characters and cap
 * lengths as the user types. The CheckChild methods re-check each child's fields, paint the
 * offending controls red and show one alert. KeepInfoToEntity copies one child's fields into the
 * shared MFAOInfo.MFAODetail object, and GoNextPage sends that object with transactionID to the
 * server on a background task, choosing the next page from the returned statusTransactionState.
 * The RSChild value, set by the have/don't-have selectors, is the child count written back with
 * every copy.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Text;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using System.Linq;
using BrasaRex.Models.Service;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage4Child : ContentPage
    {
        /// <summary>
        /// Validates the first child's entries in a fixed order: required fields, the extra title
        /// text, then the length and Helper.ValidateCitizenID checks for card type "01", then
        /// duplicates against the applicant's and spouse's IDs. The first failing rule shows one
        /// alert and returns false, and only full success returns true. Though typed bool?, it
        /// never returns null here.
        /// </summary>
        private bool? CheckChild1()
        {
            // Any exception is caught and reported as false, so a throw before DisplayAlert gives
            // a failure with no alert shown.
            try
            {
                // Every missing field is marked red before returning, rather than stopping at the
                // first, so the user sees all empty fields after a single attempt.
                if(ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle1) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName1) || 
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname1) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTypeCard1) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1))
                {
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle1))
                        PickerTitle1.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName1))
                        EntryChildName1.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname1))
                        EntryChildLastname1.ModeLineColor = ColorLineEntry.Red;
                    if(ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard1))
                        PickerTypeCard1.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1))
                        EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;

                    // DisplayAlert is not awaited, so the method returns false straight away while
                    // the dialog is still open.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                // When the title code is "6", the free-text title field becomes required as well;
                // for any other code it is not checked.
                if(TxtChildTitle1 == "6" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle1Other))
                {
                    EntryChildTitle1Other.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                // The length rule applies only to card type "01"; other card types skip both this
                // and the ValidateCitizenID check below. The value tested is checkCitizenId1, not
                // TxtChildCitizenId1, whose text the ID handler formats with dashes.
                if (TxtChildTypeCard1 == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1) && checkCitizenId1.Length != 13)
                {
                    EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                // Reached only once the length is exactly 13, so for type "01"
                // Helper.ValidateCitizenID always receives a 13-character value.
                if (TxtChildTypeCard1 == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId1) && !Helper.ValidateCitizenID(checkCitizenId1))
                {
                    EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }
                // Runs for every card type, comparing the child's ID with the CitizenID and
                // SpouseCitizenID already held in MFAOInfo.MFAODetail; a match is rejected with
                // the same-ID message.
                if (checkCitizenId1 == MFAOInfo.MFAODetail.CitizenID || checkCitizenId1 == MFAOInfo.MFAODetail.SpouseCitizenID)
                {
                    EntryChildCitizenId1.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdSameError, RegisterResources.OK);
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Same rule order as CheckChild1 for the second child, plus a duplicate check against the
        /// first child's ID so two children cannot share a number.
        /// </summary>
        public bool? CheckChild2()
        {
            try
            {
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle2) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName2) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname2) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTypeCard2) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId2))
                {
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle2))
                        PickerTitle2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName2))
                        EntryChildName2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname2))
                        EntryChildLastname2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard2))
                        PickerTypeCard2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId2))
                        EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                if (TxtChildTitle2 == "6" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle2Other))
                {
                    EntryChildTitle2Other.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                if (TxtChildTypeCard2 == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId2) && checkCitizenId2.Length != 13)
                {
                    EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                if (TxtChildTypeCard2 == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId2) && !Helper.ValidateCitizenID(checkCitizenId2))
                {
                    EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }
                // checkCitizenId2 is known to be non-blank here, so an empty checkCitizenId1 can
                // never match it.
                if (checkCitizenId2 == checkCitizenId1 || checkCitizenId2 == MFAOInfo.MFAODetail.CitizenID || checkCitizenId2 == MFAOInfo.MFAODetail.SpouseCitizenID)
                {
                    EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdSameError, RegisterResources.OK);
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Third-child version of the same checks; its duplicate rule compares against both earlier
        /// children's IDs as well as the applicant and spouse.
        /// </summary>
        public bool? CheckChild3()
        {
            try
            {
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle3) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName3) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname3) || ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTypeCard3) ||
                    ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId3))
                {
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle2))
                        PickerTitle2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName2))
                        EntryChildName2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname2))
                        EntryChildLastname2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard2))
                        PickerTypeCard2.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId2))
                        EntryChildCitizenId2.ModeLineColor = ColorLineEntry.Red;

                    // The third child's own missing fields are marked here, and the single alert
                    // below covers every field marked red.
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle3))
                        PickerTitle3.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildName3))
                        EntryChildName3.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildLastname3))
                        EntryChildLastname3.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtChildTypeCard3))
                        PickerTypeCard3.ModeLineColor = ColorLineEntry.Red;
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId3))
                        EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;

                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                if (TxtChildTitle3 == "6" && ExtentionStaticClass.IsNullOrWhiteSpace(TxtChildTitle3Other))
                {
                    EntryChildTitle3Other.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return false;
                }
                
                if (TxtChildTypeCard3 == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId3) && checkCitizenId3.Length != 13)
                {
                    EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
                if (TxtChildTypeCard3 == "01" && !ExtentionStaticClass.IsNullOrWhiteSpace(checkCitizenId3) && !Helper.ValidateCitizenID(checkCitizenId3))
                {
                    EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdError, RegisterResources.OK);
                    return false;
                }
               
                // Example: if checkCitizenId2 and checkCitizenId3 hold the same 13 digits, the
                // second comparison matches, the third ID field turns red and false is returned,
                // even though each ID passed its own checks.
                if (checkCitizenId3 == checkCitizenId1 || checkCitizenId3 == checkCitizenId2 || checkCitizenId3 == MFAOInfo.MFAODetail.CitizenID || checkCitizenId3 == MFAOInfo.MFAODetail.SpouseCitizenID)
                {
                    EntryChildCitizenId3.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_CitizenIdSameError, RegisterResources.OK);
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies one child's entries, chosen by childno 1 to 3, into MFAOInfo.MFAODetail, the
        /// object GoNextPage sends to the server. Values are copied exactly as they stand; nothing
        /// here validates them, as those rules live in the CheckChild methods.
        /// </summary>
        private void KeepInfoToEntity(int childno)
        {
            try
            {
                // The child count is written on every call whatever childno is, so a childno
                // outside 1 to 3 updates only this count.
                MFAOInfo.MFAODetail.NoOfChildren = RSChild;
                if (childno == 1)
                {
                    MFAOInfo.MFAODetail.ChildTitleName1 = TxtChildTitle1;
                    // The free-text title is copied regardless of the title code held in
                    // TxtChildTitle1.
                    MFAOInfo.MFAODetail.ChildTitleName1Other = TxtChildTitle1Other;
                    MFAOInfo.MFAODetail.ChildName1 = TxtChildName1;
                    MFAOInfo.MFAODetail.ChildLastname1 = TxtChildLastname1;
                    MFAOInfo.MFAODetail.ChildTypeCard1 = TxtChildTypeCard1;
                    MFAOInfo.MFAODetail.ChildCitizenID1 = checkCitizenId1;
                }
                if (childno == 2)
                {
                    MFAOInfo.MFAODetail.ChildTitleName2 = TxtChildTitle2;
                    MFAOInfo.MFAODetail.ChildTitleName2Other = TxtChildTitle2Other;
                    MFAOInfo.MFAODetail.ChildName2 = TxtChildName2;
                    MFAOInfo.MFAODetail.ChildLastname2 = TxtChildLastname2;
                    MFAOInfo.MFAODetail.ChildTypeCard2 = TxtChildTypeCard2;
                    MFAOInfo.MFAODetail.ChildCitizenID2 = checkCitizenId2;

                }
                if (childno == 3)
                {
                    MFAOInfo.MFAODetail.ChildTitleName3 = TxtChildTitle3;
                    MFAOInfo.MFAODetail.ChildTitleName3Other = TxtChildTitle3Other;
                    MFAOInfo.MFAODetail.ChildName3 = TxtChildName3;
                    MFAOInfo.MFAODetail.ChildLastname3 = TxtChildLastname3;
                    MFAOInfo.MFAODetail.ChildTypeCard3 = TxtChildTypeCard3;
                    MFAOInfo.MFAODetail.ChildCitizenID3 = checkCitizenId3;
                }               
            }
            catch (Exception)
            {
              
            }
        }

        /// <summary>
        /// Saves MFAOInfo.MFAODetail for this transactionID and navigates according to the reply.
        /// The work runs inside Task.Run, so the method returns before the save finishes, and the
        /// detail object is sent as it stands when the task reads it.
        /// </summary>
        public void GoNextPage()
        {
            try
            {
                Task.Run(async () => {
                    // The waiting sign is shown before the call and removed on both the exception
                    // path and the reply path before any dialog or navigation is queued.
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                        // The reply is kept in the statusTransactionState field, which the
                        // branches below read to choose what happens next.
                        this.statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(this.transactionID, this.MFAOInfo.MFAODetail);
                    }
                    catch (Exception ex)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        // Code inside Task.Run is off the main thread, so every dialog and
                        // navigation here and below is marshalled through
                        // Device.BeginInvokeOnMainThread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, ex);
                        });
                        return;
                    }
                    FullWaitingSign.RemoveWaitingSign(this);

                    // On success the next page receives the same CustInfo, MFAOInfo, LOVData,
                    // FullAddress and AccountList objects this page holds, carrying the flow's
                    // state forward.
                    if (this.statusTransactionState.Result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage5Address(this.CustInfo, this.MFAOInfo, this.LOVData, this.FullAddress, this.AccountList));
                        });
                    }
                    else
                    {
                        // A failed reply splits two ways: IsUnsuccessPage equal to true opens a
                        // full error page showing the server's ErrorMessage, while any other value
                        // falls back to a plain alert about the transaction session state.
                        if (this.statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(this.statusTransactionState.ErrorMessage, MFAOResources.flip_message_unsuccess));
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
                });
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Handles the "has children" selector. Selecting it clears the opposite option, shows the
        /// STChildInfo panel and sets RSChild to 1; clearing it hides the panel but leaves RSChild
        /// unchanged.
        /// </summary>
        private void RSChildHave_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                // Each call reports the tap through PostElement with a control-specific key before
                // any state changes.
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildHave", "Y");

                if (RSChildHave.Selected)
                {
                    RSChildDontHave.Selected = false;
                    STChildInfo.IsVisible = true;                    
                    RSChild = 1;
                }
                // This branch also sets RSChildDontHave.Selected to false, so after deselection
                // neither option is selected.
                if (!RSChildHave.Selected)
                {
                    RSChildDontHave.Selected = false;
                    STChildInfo.IsVisible = false;                    
                }
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Mirror of the handler above for the "no children" selector: selecting it clears the
        /// other option, hides the child panel and sets RSChild to 0, the count KeepInfoToEntity
        /// stores. Deselecting it changes nothing but the tracking call.
        /// </summary>
        private void RSChildDontHave_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildDontHave", "Y");

                if (RSChildDontHave.Selected)
                {
                    RSChildHave.Selected = false;
                    STChildInfo.IsVisible = false;
                    RSChild = 0;
                }
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Filters the first child's free-text title as the user types, keeping only characters
        /// with codes 3585 to 3660 or 32 to 122 (space up to lowercase z), then caps the text at 20
        /// characters.
        /// </summary>
        private void EntryChildTitle1Other_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTitle1Other", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                // Example: "Ab{c" keeps A, b and c but drops '{' (code 123), so the filtered "Abc"
                // is shorter and replaces the entry.
                foreach (char c in TxtChildTitle1Other)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                // The text is reassigned only when a character was removed, so an already clean
                // value causes no extra write to the field.
                if (TxtChildTitle1Other.Length != FL_NM.Length)
                    TxtChildTitle1Other = FL_NM;

                // The filter runs before the cap, so the 20-character limit counts only characters
                // that survived filtering.
                if (TxtChildTitle1Other.Length > 20)
                    TxtChildTitle1Other = TxtChildTitle1Other.Remove(20);
            }
            catch (Exception)
            {
                
            }
          
        }

        /// <summary>
        /// Same character filter and 20-character cap for the second child's free-text title.
        /// </summary>
        private void EntryChildTitle2Other_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTitle2Other", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildTitle2Other)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildTitle2Other.Length != FL_NM.Length)
                    TxtChildTitle2Other = FL_NM;

                if (TxtChildTitle2Other.Length > 20)
                    TxtChildTitle2Other = TxtChildTitle2Other.Remove(20);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Same character filter and 20-character cap for the third child's free-text title.
        /// </summary>
        private void EntryChildTitle3Other_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTitle3Other", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildTitle3Other)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildTitle3Other.Length != FL_NM.Length)
                    TxtChildTitle3Other = FL_NM;

                if (TxtChildTitle3Other.Length > 20)
                    TxtChildTitle3Other = TxtChildTitle3Other.Remove(20);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Applies the same character filter to the first child's first name, with a 30-character
        /// limit instead of 20.
        /// </summary>
        private void EntryChildName1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildName1", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildName1)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildName1.Length != FL_NM.Length)
                    TxtChildName1 = FL_NM;

                // Example: a 35-character pasted name that passes the filter is cut by Remove(30)
                // to its first 30 characters.
                if (TxtChildName1.Length > 30)
                    TxtChildName1 = TxtChildName1.Remove(30);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Second child's first name: same filter, same 30-character cap.
        /// </summary>
        private void EntryChildName2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildName2", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildName2)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildName2.Length != FL_NM.Length)
                    TxtChildName2 = FL_NM;

                if (TxtChildName2.Length > 30)
                    TxtChildName2 = TxtChildName2.Remove(30);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Third child's first name: same filter, same 30-character cap.
        /// </summary>
        private void EntryChildName3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildName3", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildName3)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildName3.Length != FL_NM.Length)
                    TxtChildName3 = FL_NM;

                if (TxtChildName3.Length > 30)
                    TxtChildName3 = TxtChildName3.Remove(30);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// First child's last name: same filter, capped at 30 characters.
        /// </summary>
        private void EntryChildLastName1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildLastName1", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildLastname1)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildLastname1.Length != FL_NM.Length)
                    TxtChildLastname1 = FL_NM;

                if (TxtChildLastname1.Length > 30)
                    TxtChildLastname1 = TxtChildLastname1.Remove(30);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Second child's last name: same filter, capped at 30 characters.
        /// </summary>
        private void EntryChildLastName2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildLastName2", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildLastname2)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildLastname2.Length != FL_NM.Length)
                    TxtChildLastname2 = FL_NM;

                if (TxtChildLastname2.Length > 30)
                    TxtChildLastname2 = TxtChildLastname2.Remove(30);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Third child's last name: same filter, capped at 30 characters.
        /// </summary>
        private void EntryChildLastName3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildLastName3", "Y");

                StringBuilder INP_TXT = new StringBuilder();
                foreach (char c in TxtChildLastname3)
                {
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                        INP_TXT.Append(c);
                }
                var FL_NM = INP_TXT.ToString();
                if (TxtChildLastname3.Length != FL_NM.Length)
                    TxtChildLastname3 = FL_NM;

                if (TxtChildLastname3.Length > 30)
                    TxtChildLastname3 = TxtChildLastname3.Remove(30);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Reformats the first child's ID as it is typed, picking the rule by card type: type "01"
        /// keeps digits and lays them out with dashes, any other type keeps ASCII letters and
        /// digits up to 20 characters.
        /// </summary>
        private void EntryChildCitizenId1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildCitizenId1", "Y");

                // Writing TxtChildCitizenId1 below can raise this handler again; while
                // laserIdUpdating1 is true such a nested call skips all reformatting, so the text
                // is rewritten once per edit.
                if (!laserIdUpdating1)
                {
                    laserIdUpdating1 = true;


                    if (TxtChildTypeCard1 == "01")
                    {
                        StringBuilder INP_TXT = new StringBuilder(); ;
                        foreach (char c in TxtChildCitizenId1)
                        {
                            // Only codes 48 to 57, the digits 0 to 9, are kept, so dashes from
                            // earlier formatting are removed before the layout is rebuilt.
                            if (c >= 48 && c <= 57)
                                INP_TXT.Append(c);
                        }

                        var FL_NM = INP_TXT.ToString();
                        FL_NM = FL_NM.Replace("-", "");

                        // Digits beyond the thirteenth are dropped before any dash is added.
                        if (FL_NM.Length > 13)
                            FL_NM = FL_NM.Remove(13);
                        // Dashes go in from the highest position down so each Insert leaves the
                        // lower positions valid. Example: "1234567890123" becomes
                        // "123456789012-3", then "1234567890-12-3", "12345-67890-12-3" and finally
                        // "1-2345-67890-12-3"; shorter input gets only the dashes its length
                        // reaches, so "123456" becomes "1-2345-6".
                        if (FL_NM.Length > 12)
                            FL_NM = FL_NM.Insert(12, "-");
                        if (FL_NM.Length > 10)
                            FL_NM = FL_NM.Insert(10, "-");
                        if (FL_NM.Length > 5)
                            FL_NM = FL_NM.Insert(5, "-");
                        if (FL_NM.Length > 1)
                            FL_NM = FL_NM.Insert(1, "-");

                        // Assigns only when the formatted text differs, so input that already
                        // matches the layout causes no extra write.
                        if (FL_NM != TxtChildCitizenId1)
                            TxtChildCitizenId1 = FL_NM;
                    }
                    else
                    {
                        StringBuilder INP_TXT = new StringBuilder();;
                        foreach (char c in TxtChildCitizenId1)
                        {
                            // Codes 48 to 57, 65 to 90 and 97 to 122 are the ASCII digits,
                            // upper-case and lower-case letters; spaces, dashes and other symbols
                            // are dropped.
                            if ((c >= 48 && c <= 57) || (c >= 65 && c <= 90) || (c >= 97 && c <= 122))
                                INP_TXT.Append(c);
                        }
                        var FL_NM = INP_TXT.ToString();
                        if (TxtChildCitizenId1.Length != FL_NM.Length)
                            TxtChildCitizenId1 = FL_NM;

                        // As in the name handlers, the 20-character cap is applied after
                        // filtering.
                        if (TxtChildCitizenId1.Length > 20)
                            TxtChildCitizenId1 = TxtChildCitizenId1.Remove(20);
                    }

                    // The flag is cleared after all writes, so the next edit by the user is
                    // formatted again.
                    laserIdUpdating1 = false;
                }
            }
            catch (Exception)
            {
              
            }
        }
    }
}
