/*
 * Drives the ID-card step of an e-signature flow, after an OCR scan has filled a shared draft
 * singleton. On first appearance, PrefillData copies the scanned ID number, title and names into
 * the page's fields. If the scan is new, a queued task saves the draft, uploads the card image and
 * then the face image, and finally writes a local copy. Focus changes and laser-code edits re-run
 * CheckEnableButton, which enables Next only when every field passes its check. Verify writes the
 * fields back through SaveData, validates, saves the draft at save point 3, logs, and moves to the
 * personal-info page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomPopup;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureIDCardScanAndInfoPage : ContentPage
    {
        private void PrefillData()
        {
            try
            {
                // The image control is UI state, so it is set on the main thread. The stream
                // factory builds a new MemoryStream over the same bytes each time the source is
                // read.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (IFinSaveDraftModel.Instance.IDcardImageData != null)
                        {
                            ImageIDCard.Source = ImageSource.FromStream(() =>
                                new MemoryStream(IFinSaveDraftModel.Instance.IDcardImageData));
                        }
                    }
                    catch (Exception e)
                    {
                        Helper.DebugError(this, e);
                    }
                });

                // The entry shows the formatted number. The checks below use the raw Id_No,
                // trimmed and with dashes removed, so a value that has already been formatted with
                // dashes still validates.
                IDCardNumber = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)
                    ? Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)
                    : string.Empty;
                IDCardEntry.Text = IDCardNumber;
                // There are three outcomes: no number read by OCR gives a red line with the
                // cannot-read message; a number that fails the citizen-ID check gives a red line
                // with the incorrect message; otherwise the entry is reset to its gray,
                // message-free state.
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No))
                {
                    IDCardEntry.ModeLineColor = ColorLineEntry.Red;
                    IDCardEntry.ErrorMessage = IFinResources.esig_new_cannotread_ocr;
                }
                else if (!Helper.ValidateCitizenID(Helper
                                                       .Trim(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)
                                                       .Replace("-", "")))
                {
                    IDCardEntry.ModeLineColor = ColorLineEntry.Red;
                    IDCardEntry.ErrorMessage = IFinResources.esig_field_validation_msg_citizenid_incorrect;
                }
                else
                {
                    IDCardEntry.ResetColor();
                    IDCardEntry.ModeLineColor = ColorLineEntry.Gray;
                    IDCardEntry.ErrorMessage = "";
                }

                // The flag is cleared just before it is tested, so the branch below runs only when
                // IsAUCustomer is false. AU customers get no prefilled title or names.
                IFinSaveDraftModel.Instance.IsSharingDataAccept = false;
                if (!IsAUCustomer || IFinSaveDraftModel.Instance.IsSharingDataAccept)
                {
                    if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name))
                    {
                        // Four abbreviated spellings of one title are mapped to its full form,
                        // which is the form the picker holds. Any other stored title is selected
                        // as-is.
                        if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "นส" ||
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "น.ส." ||
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "นส." ||
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "น.ส")
                            PickerTitleName.ctrPicker.SelectedItem = "นางสาว";
                        else
                            PickerTitleName.ctrPicker.SelectedItem =
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name;
                    }

                    FirstNameTH = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name)
                        ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name
                        : string.Empty;
                    LastNameTH = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name)
                        ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name
                        : string.Empty;
                    FirstNameEN = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name)
                        ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name
                        : string.Empty;
                    LastNameEN = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name)
                        ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name
                        : string.Empty;
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Disables Next first and re-enables it only in the finally block when isValid is still
        /// true. The checks are chained, so the first failure skips every later check and its log
        /// line. For example, a bad laser code means the name and date checks never run.
        /// </summary>
        private void CheckEnableButton()
        {
            IsNextButtonEnabled = false;
            bool isValid = true;
            try
            {
                if (isValid)
                    if (IFinSaveDraftModel.Instance.IDcardHeadImageData == null ||
                        IFinSaveDraftModel.Instance.IDcardImageData == null)
                        isValid = false;

                // The finally block still runs on this early return.
                if (!isLoaded) return;

                if (isValid)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(IDCardEntry);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(IDCardEntry): " +
                             isValid);
                }

                if (isValid)
                {
                    // The laser entry must be non-empty and must also match the pattern checked by
                    // ValidateLaserIDPattern.
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry) &&
                              ValidateLaserIDPattern(LaserEntry.Text);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") +
                             "ValidateNotNullWithoutRedLine(LaserEntry) && Validate : " + isValid);
                }

                if (isValid)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") +
                             "ValidateNotNullWithoutRedLine(PickerTitleName) : " + isValid);
                }

                if (isValid)
                {
                    // The Thai name fields pass true to IsLanguageName and the English fields pass
                    // false, so each field is checked against its own language.
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntryFirstNameTH) &&
                              IFinHelper.IsLanguageName(EntryFirstNameTH.Text, true);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") +
                             "ValidateNotNullWithoutRedLine(EntryFirstNameTH) && Validate : " + isValid);
                }

                if (isValid)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntryLastNameTH) &&
                              IFinHelper.IsLanguageName(EntryLastNameTH.Text, true);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") +
                             "ValidateNotNullWithoutRedLine(EntryLastNameTH) && Validate : " + isValid);
                }

                if (isValid)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntryFirstNameEN) &&
                              IFinHelper.IsLanguageName(EntryFirstNameEN.Text, false);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") +
                             "ValidateNotNullWithoutRedLine(EntryFirstNameEN) && Validate : " + isValid);
                }

                if (isValid)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(EntryLastNameEN) &&
                              IFinHelper.IsLanguageName(EntryLastNameEN.Text, false);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") +
                             "ValidateNotNullWithoutRedLine(EntryLastNameEN) && Validate : " + isValid);
                }

                // An expiry date is required only for AU customers. Only whether the formatted
                // string is empty matters, so the Thai or English culture choice does not change
                // the outcome.
                if (isValid && IsAUCustomer)
                {
                    var expireDate = dateDropdownControlExpire?.ReturnDate.HasValue == true
                        ? dateDropdownControlExpire?.ReturnDate.Value.ToString("yyyy-MM-dd",
                            dateDropdownControlExpire.IsThaiDisplay
                                ? DateDropdownControl.CultureInfoThai
                                : DateDropdownControl.CultureInfoEng)
                        : string.Empty;
                    isValid = !IFinHelper.IsNoValue(expireDate);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "dateDropdownControlExpire?.DateUnfocused : " +
                             dateDropdownControlExpire?.ReturnDate);
                }

                if (isValid)
                {
                    var dateOfBirth = dateDropdownControlDOB?.ReturnDate.HasValue == true
                        ? dateDropdownControlDOB?.ReturnDate.Value.ToString("yyyy-MM-dd",
                            dateDropdownControlDOB.IsThaiDisplay
                                ? DateDropdownControl.CultureInfoThai
                                : DateDropdownControl.CultureInfoEng)
                        : string.Empty;
                    // This string is built only for the log line below and has no effect on
                    // isValid.
                    var returnDateLog = "ReturnDate: " + (dateDropdownControlDOB?.ReturnDate.HasValue == true
                        ? dateDropdownControlDOB?.ReturnDate.Value.ToString("yyyy-MM-dd",
                            dateDropdownControlDOB.IsThaiDisplay
                                ? DateDropdownControl.CultureInfoThai
                                : DateDropdownControl.CultureInfoEng)
                        : "-");
                    isValid = !IFinHelper.IsNoValue(dateOfBirth);
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "dateDropdownControlDOB?.DateUnfocused : " +
                             dateDropdownControlDOB?.ReturnDate + " : " + returnDateLog);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
            finally
            {
                if (isValid)
                {
                    IsNextButtonEnabled = true;
                    WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "IsNextButtonEnabled : " +
                             IsNextButtonEnabled);
                }
                // Runs whether or not validation passed or threw.
                ShowLaserIDInfo();
            }
        }

        /// <summary>
        /// Copies the page's inputs back into the shared draft model, which VerifyButton_OnClicked
        /// then validates and saves.
        /// </summary>
        private void SaveData()
        {
            try
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date =
                    dateDropdownControlExpire?.ReturnDate;
                // An expiry date the control cannot supply falls back to the current time, so
                // ID_Card_Expire_Date is never left null by this method.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date =
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date != null
                        ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date.Value
                        : DateTime.Now;
                // Unlike the expiry date, a missing birth date keeps whatever value the model
                // already held.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date = dateDropdownControlDOB?.ReturnDate != null
                    ? dateDropdownControlDOB?.ReturnDate
                    : IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name =
                    Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem);
                // The code is looked up from the selected title text in the TITLE_NAME list.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Code =
                    IFinHelper.GetLovId(Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem), "TITLE_NAME");
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name =
                    FirstNameTH ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name =
                    LastNameTH ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name =
                    FirstNameEN ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name =
                    LastNameEN ?? string.Empty;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Returns true when the upload succeeds at once, or when a later poll reports completion.
        /// The wait covers the whole call and is removed in finally. The X09 path polls until a
        /// deadline taken from the DELAY_TIMEOUT_MIN setting, with 5 passed as the fallback.
        /// </summary>
        private async Task<bool> TryUploadDocToDestination(string draftIdX, int sequenceX, byte[] fileBytesX,
            string docCodeX, string cifNoX, string fileNameX)
        {
            try
            {
                if (waitingSignRun == false)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    waitingSignRun = true;
                }

                var minCountdown = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                // With DELAY_TIMEOUT_MIN set to 3, the deadline is three minutes from now. At 5
                // seconds between polls, that allows at most about 36 polls.
                var expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(minCountdown, 5));

                var draftId = draftIdX;
                var sequence = sequenceX;
                var fileBytes = fileBytesX;
                var docCode = docCodeX;
                var cifNo = cifNoX;
                var fileName = fileNameX;

                var isContinue = true;
                var result =
                    await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes,
                        docCode, cifNo, fileName);

                if (isContinue && (!result.IsError())) return true;
                else if (isContinue && result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                {
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this,
                                new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                        });
                    }

                    isContinue = false;
                    return false;
                }
                else if (isContinue && result.IsError() && result.ErrorCode == "X09")
                {
                    //5 วิ, 60 วิ

                    while (true)
                    {
                        // After the deadline, a network-error result tagged X09 replaces whatever
                        // the last poll returned, and the dialog shows it.
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            return false;
                        }
                        else
                        {
                            await Task.Delay(5000);
                            result = await PrinoMex.Current.Connection.IFinUploadDocumentToDestinationInterval();
                            // Only ResultValue is read from each poll. A value of "-1" sends the
                            // same file again, "10" ends the loop as a success, and any other
                            // value waits and polls again.
                            if (result.ResultValue == "-1")
                                result =
                                    await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence,
                                        fileBytes, docCode, cifNo, fileName);
                            else if (result.ResultValue == "10")
                                break;
                        }
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs on every return path, so the waiting sign is removed even when this method
                // did not show it.
                FullWaitingSign.RemoveWaitingSign(this);
                waitingSignRun = false;
            }

            return false;
        }

        /// <summary>
        /// Writes a debug log line only in non-production builds with file logging switched on. The
        /// lock makes concurrent callers write one at a time, and any write error is swallowed.
        /// </summary>
        private void WriteLog(string message)
        {
            if (PrinoMex.IsProductionBuild) return;
            if (!PrinoMex.IsWriteLogFile) return;
            lock (logLock)
            {
                try
                {
                    DependencyService.Get<IFileService>().WriteLog(message);
                }
                catch (Exception e)
                {
                    Helper.DebugError(this, e);
                }
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = "IDCardScan";
                IFinHelper.TagPostPageView(this);
                // Set Picker title name
                if (!isLoaded)
                {
                    SetPickerTitileName();
                    CheckAUCustomers();
                    PrefillData();
                    isLoaded = true;
                }

                ShowLaserIDInfo();

                // These handlers are attached each time OnAppearing runs.
                EntryFirstNameTH.Unfocused += (sender, e) => { CheckEnableButton(); };
                EntryFirstNameEN.Unfocused += (sender, e) => { CheckEnableButton(); };
                EntryLastNameEN.Unfocused += (sender, e) => { CheckEnableButton(); };
                EntryLastNameTH.Unfocused += (sender, e) => { CheckEnableButton(); };
                LaserEntry.Unfocused += (sender, e) => { CheckEnableButton(); };

                // The flag is cleared right after the task is queued, not after it finishes, so
                // appearing again does not repeat the save and uploads.
                if (IFinSaveDraftModel.Instance.IsNewScanOCR)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var isSuccess = true;
                        if (isSuccess)
                            isSuccess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint,
                                IFinSaveDraftModel.Instance);
                        if (isSuccess)
                        {
                            var draftId = IFinModel.Instance.DraftId;
                            var sequence = 1;
                            var fileBytes = IFinSaveDraftModel.Instance.IDcardImageData;
                            var docCode = "PLNECDG001D0002";
                            var extensionName = "jpg";
                            var nowStr = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            // The name has the form draftId_iFIN_timestamp_PLNECDG001D0002.jpg,
                            // with the timestamp written as yyyyMMddHHmmss in the English culture.
                            var fileNameConcat = draftId + "_iFIN_" + nowStr + "_" + docCode + "." + (extensionName.ToLower());
                            isSuccess = await TryUploadDocToDestination(draftId, sequence, fileBytes, docCode,
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO, fileNameConcat);
                        }

                        if (isSuccess)
                        {
                            var draftId = IFinModel.Instance.DraftId;
                            var sequence = 1;
                            var fileBytes = IFinSaveDraftModel.Instance.IDcardHeadImageData;
                            var docCode = "IDFace";
                            var extensionName = "jpg";
                            var nowStr = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            var runNo = "1";
                            // The face image uses the run number instead of the iFIN marker,
                            // giving the form draftId_1_timestamp_IDFace.jpg.
                            var fileNameConcat = draftId + "_" + runNo + "_" + nowStr + "_" + docCode + "." + (extensionName.ToLower());
                            isSuccess = await TryUploadDocToDestination(draftId, sequence, fileBytes, docCode,
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO, fileNameConcat);
                        }

                        if (isSuccess) IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    });
                    IFinSaveDraftModel.Instance.IsNewScanOCR = false;
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
            finally
            {
                // The button state is re-evaluated even if the setup above threw.
                CheckEnableButton();
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so BackButton_Clicked is the only way
        /// this page navigates back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                var isProcess = true;
                // If the page below this one is the terms page, this page is popped. Otherwise the
                // stack is rebuilt around a new terms page. Clearing isProcess keeps the
                // single-page case below from running as well.
                if (isProcess && Navigation.NavigationStack.Count > 1)
                {
                    isProcess = false;
                    if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureTermPage)
                        await NavigationUtils.PopPage(this);
                    else await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureTermPage(), 0);
                }

                // Reached only when this page is alone on the stack.
                if (isProcess)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureTermPage(), 0);
                }
            }
            catch (Exception exception)
            {
                Helper.DebugError(this, exception);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void VerifyButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // buttonPressed is cleared when the queued work finishes, not when it is queued.
                if (buttonPressed) return;
                // BtnNext is focused so that focus leaves the entry being edited before the queued
                // work runs.
                buttonPressed = true;
                BtnNext.Focus();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var headingMessage = IFinResources.full_waiting_card_view_title;
                        var desMessage = string.Empty;
                        FullWaitingProcessing.ShowWaiting(this, new FullWaitingCardView(headingMessage, desMessage));

                        Title = "DOPALoading";
                        IFinHelper.TagPostPageView(this);

                        var isProcess = true;
                        // SaveData runs before validation, so ValidateIDCard sees the values
                        // currently on screen. Each later step runs only if the one before it
                        // succeeded.
                        SaveData();
                        if (isProcess) isProcess = await ValidateIDCard();
                        if (isProcess)
                            isProcess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId,
                                lastSavePoint = 3, IFinSaveDraftModel.Instance);
                        if (isProcess)
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint,
                                IFinSaveDraftModel.Instance);
                        if (isProcess) isProcess = await InsertLogSummary("EIFIN004");

                        if (isProcess)
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignaturePersonalInfoPage());
                    }
                    catch (Exception exception)
                    {
                        Helper.DebugError(this, exception);
                    }
                    finally
                    {
                        FullWaitingProcessing.RemoveWaiting(this);
                        buttonPressed = false;
                    }
                });
            }
            catch (Exception exception)
            {
                // This path covers a failure while queuing, where the inner finally would never
                // run, so the waiting view and the guard are reset here too.
                Helper.DebugError(this, exception);
                FullWaitingProcessing.RemoveWaiting(this);
                buttonPressed = false;
            }
        }

        private void LaserEntry_TextChanged(object sender, TextChangedEventArgs eventArgs)
        {
            try
            {
                // An empty laser entry disables Next without running the full check.
                if (!IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry))
                {
                    IsNextButtonEnabled = false;
                    return;
                }

                // A shorter new text means a deletion. Next is disabled and the full check is
                // deferred until the entry loses focus.
                if (eventArgs.OldTextValue != null && eventArgs.NewTextValue.Length < eventArgs.OldTextValue.Length)
                {
                    IsNextButtonEnabled = false;
                    return;
                }

                // The laser code is upper-cased as the user types, before the validation below
                // reads it.
                LaserEntry.Text = LaserEntry.Text.ToUpper();
                CheckEnableButton();
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Strips the display dashes so the user edits the bare 12-character code. The second check
        /// runs on the already-shortened text. For example, ABC-1234567-89 becomes ABC1234567-89
        /// after the first removal, and the dash now at index 10 is then removed, leaving
        /// ABC123456789.
        /// </summary>
        private void LaserEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(LaserEntry.Text))
                {
                    if (LaserEntry.Text.Length > 3 && LaserEntry.Text[3] == '-')
                        LaserEntry.Text = LaserEntry.Text.Remove(3, 1);
                    if (LaserEntry.Text.Length > 10 && LaserEntry.Text[10] == '-')
                        LaserEntry.Text = LaserEntry.Text.Remove(10, 1);
                }

                // Twelve characters fits the code once both dashes are removed.
                LaserEntry.MaxLength = 12;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
