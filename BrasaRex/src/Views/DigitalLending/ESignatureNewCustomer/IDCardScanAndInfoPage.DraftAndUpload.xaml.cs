/*
 * Fills an ID-card and name form from the shared draft singleton, validates it to enable the Next
 * button, writes the edited values back, and uploads the scanned card and face images.
 * IFinSaveDraftModel.Instance carries state across pages: OnAppearing prefills the controls once
 * per page instance (guarded by isLoaded). When IsNewScanOCR is set, it uploads the card image,
 * then the face image, then saves the draft, stopping at the first failure. CheckEnableButton
 * reruns whenever an entry loses focus. Uploads share the waitingSignRun flag with the full-screen
 * wait overlay, and WriteLog output only happens in non-production builds with file logging on.
 */
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Aeon;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Semi;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.General;
using BrasaRex.Views.DigitalLending.IFin.IFinDataClicking;
using System.Security.Cryptography;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature.MasterESignatureModels;
using BrasaRex.Views.DigitalLending.ESignature.MasterESignaturePage;
using BrasaRex.Views.DigitalLending.ESignature.PackageESignatureMasterModels;
using BrasaRex.Views.DigitalLending.ESignature.PackageESignaturePage;
using BrasaRex.Views.DigitalLending.ESignature.SubPackageESignaturePage;
using BrasaRex.Views.DigitalLending.ESignature.SubPackageESignature;
using BrasaRex.DTO;
using BrasaRex.SAL;


namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class IDCardScanAndInfoPage : ContentPage
    {
        /// <summary>
        /// Copies the scanned card image and ID number from the draft singleton into the page
        /// controls, and flags the ID entry red when the number is missing or fails checksum
        /// validation.
        /// </summary>
        private void PrefillData()
        {
            try
            {
                // The image source is set on the main thread; the factory builds a new
                // MemoryStream over the stored bytes each time the source is read.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (IFinSaveDraftModel.Instance.IDcardImageData != null)
                            ImageIDCard.Source = FileImageSource.FromStream(() => new MemoryStream(IFinSaveDraftModel.Instance.IDcardImageData));
                    }
                    catch (Exception ex) { Helper.DebugError(this, ex); }
                });

                // The entry shows the formatted number, but the checks below test the raw stored
                // Id_No.
                IDCardNumber = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No) ? Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No) : string.Empty;
                IDCardEntry.Text = IDCardNumber;
                // An empty Id_No gets the "OCR could not read" message, while a present but
                // invalid one gets the "citizen ID incorrect" message.
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No))
                {
                    IDCardEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    IDCardEntry.ErrorMessage = BrasaRex.Resources.IFinResources.esig_new_cannotread_ocr;
                }
                else
                {
                    // Dashes are stripped and the value trimmed before validation, so a stored
                    // "1-2345-..." style value is checked as plain digits.
                    if (!Helper.ValidateCitizenID(Helper.Trim(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No).Replace("-", "")))
                    {
                        IDCardEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        IDCardEntry.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_citizenid_incorrect;
                    }
                    else
                    {
                        // Valid numbers clear any earlier red state and error text, so
                        // re-prefilling after a correction leaves no stale message.
                        IDCardEntry.ResetColor();
                        IDCardEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                        IDCardEntry.ErrorMessage = "";
                    }
                }
                

                IFinSaveDraftModel.Instance.IsSharingDataAccept = false; // ไม่ใช้เช็คผู้ใช้ถาม Y/N แล้ว
                if (IFinSaveDraftModel.Instance.IsSharingDataAccept)
                {
                    if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name))
                    {
                        if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "นส" ||
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "น.ส." ||
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "นส." ||
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "น.ส")
                        {
                            PickerTitleName.ctrPicker.SelectedItem = "นางสาว";
                        }
                        else
                        {
                            PickerTitleName.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name;
                        }
                    }
                    FirstNameTH = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name : string.Empty;
                    LastNameTH = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name : string.Empty;
                    FirstNameEN = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name : string.Empty;
                    LastNameEN = !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name : string.Empty;
                }
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }

        /// <summary>
        /// Enables the Next button only when every check passes in order: both images present, ID
        /// number, 12-digit laser ID pattern, title, Thai first and last names, English first and
        /// last names, expiry date, then birth date. The first failing check stops the rest, since
        /// each later block runs only while validate is still true.
        /// </summary>
        private void CheckEnableButton()
        {
            // The button is disabled up front, so any exception or failed check leaves it
            // disabled.
            IsNextButtonEnabled = false;
            bool validate = true;
            try
            {
                if (validate)
                {
                    // Both the full card image and the face crop must exist; either one missing
                    // fails validation before any field is inspected.
                    if (IFinSaveDraftModel.Instance.IDcardHeadImageData == null || IFinSaveDraftModel.Instance.IDcardImageData == null)
                    {
                        validate = false;
                    }
                }
                // This return still runs the finally block, so the button state and laser-ID info
                // are settled from whatever validate holds at this point.
                if (!isLoaded)
                    return;
                if (validate)
                {
                    // Each check logs its outcome with a month-day and millisecond timestamp so
                    // the order of validation can be followed in the log file.
                    validate = IFinHelper.ValidateNotNullWithoutRedLine(IDCardEntry);
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(IDCardEntry): " + validate);
                }

                if (validate)
                {
                    // The laser ID must be non-empty and also match ValidateLaserIDPattern.
                    validate = IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry) && ValidateLaserIDPattern(LaserEntry.Text);
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(LaserEntry) && Validate : " + validate);
                }

                if (validate)
                {
                    validate = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(PickerTitleName) : " + validate);
                }

                if (validate)
                {
                    // The second argument of IsLanguageName is true for the Thai name fields and
                    // false for the English ones.
                    validate = (IFinHelper.ValidateNotNullWithoutRedLine(EntryFirstNameTH) && IFinHelper.IsLanguageName(EntryFirstNameTH.Text, true));
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(EntryFirstNameTH) && Validate : " + validate);
                }

                if (validate)
                {
                    validate = (IFinHelper.ValidateNotNullWithoutRedLine(EntryLastNameTH) && IFinHelper.IsLanguageName(EntryLastNameTH.Text, true));
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(EntryLastNameTH) && Validate : " + validate);
                }

                if (validate)
                {
                    validate = (IFinHelper.ValidateNotNullWithoutRedLine(EntryFirstNameEN) && IFinHelper.IsLanguageName(EntryFirstNameEN.Text, false));
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(EntryFirstNameEN) && Validate : " + validate);
                }

                if (validate)
                {
                    validate = (IFinHelper.ValidateNotNullWithoutRedLine(EntryLastNameEN) && IFinHelper.IsLanguageName(EntryLastNameEN.Text, false));
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "ValidateNotNullWithoutRedLine(EntryLastNameEN) && Validate : " + validate);
                }

                if (validate)
                {
                    // A null ReturnDate yields an empty string, so validation fails; a set date is
                    // formatted as yyyy-MM-dd in the control's Thai or English culture before the
                    // emptiness check.
                    var dateOn = dateDropdownControlExpire?.ReturnDate != null ? dateDropdownControlExpire?.ReturnDate?.ToString("yyyy-MM-dd", dateDropdownControlExpire.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng) : string.Empty;
                    validate = !IFinHelper.IsNoValue(dateOn);
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "dateDropdownControlExpire?.DateUnfocused : " + dateDropdownControlExpire?.ReturnDate.ToString());
                }
                if (validate)
                {
                    var dateOn = dateDropdownControlDOB?.ReturnDate != null ? dateDropdownControlDOB?.ReturnDate?.ToString("yyyy-MM-dd", dateDropdownControlDOB.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng) : string.Empty;
                    var returndate = "ReturnDate: " + (dateDropdownControlDOB?.ReturnDate != null ? dateDropdownControlDOB?.ReturnDate?.ToString("yyyy-MM-dd", dateDropdownControlDOB.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng) : "-");
                    validate = !IFinHelper.IsNoValue(dateOn);
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "dateDropdownControlDOB?.DateUnfocused : " + dateDropdownControlDOB?.ReturnDate.ToString() + " : " + returndate);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // The button is only switched on here, after all checks, and ShowLaserIDInfo runs
                // whether or not validation passed or threw.
                if (validate)
                {
                    IsNextButtonEnabled = true;
                    DateTime dt = DateTime.Now;
                    WriteLog(dt.ToString("MM-dd HH:mm:ss.fff ") + "IsNextButtonEnabled : " + IsNextButtonEnabled);
                }
                ShowLaserIDInfo();
            }
        }
        /// <summary>
        /// Writes the form values back into ESignSaveAllDataModel and derives gender, title code
        /// and English title from the chosen Thai title.
        /// </summary>
        private void SaveData()
        {
            try
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date = dateDropdownControlExpire?.ReturnDate;
                // A missing expiry date falls back to the current time rather than staying null.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date ?? DateTime.Now;
                // Unlike the expiry date, a missing birth date keeps the value already stored in
                // the model.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date = dateDropdownControlDOB?.ReturnDate ?? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name = Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name = FirstNameTH ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name = LastNameTH ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name = FirstNameEN ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name = LastNameEN ?? string.Empty;
                // Only the title "นาย" gives "M"; every other title, including an empty one, gives
                // "F".
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "นาย" ? "M" : "F";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Code = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name, "TITLE_NAME");
                // Only the three listed Thai titles set En_Title_Name to MR., MRS. or MISS; any
                // other title leaves the previous English title untouched.
                switch (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name)
                {
                    case "นาย":
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name = "MR.";
                        break;
                    case "นาง":
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name = "MRS.";
                        break;
                    case "นางสาว":
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name = "MISS";
                        break;
                }
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }
        /// <summary>
        /// Requests a draft ID from the server only when IFinModel has none yet, and stores it in
        /// both IFinModel and the save model. It returns true when an ID exists or was obtained,
        /// and false on a server error or an exception.
        /// </summary>
        private async Task<Boolean> GetDraftID()
        {
            try
            {

                // A non-empty DraftId short-circuits to true, so repeated calls do not create new
                // drafts.
                if (string.IsNullOrEmpty(IFinModel.Instance.DraftId))
                {
                    var id_no = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                    var th_First_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
                    var th_Last_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
                    var birth_Date = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
                    var request_amt = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt;
                    var request_term = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term;
                    var request_Installment = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment;
                    var request_interest = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest;
                    var transaction_Id = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                    // The call sends the customer's ID number, Thai names, requested amount, term,
                    // installment, interest and transaction ID from the save model.
                    var resultGetDraftID = await PrinoMex.Current.Connection.NewESignatureGetDraftID(id_no, th_First_Name, th_Last_Name, request_amt, request_term, request_Installment, request_interest, transaction_Id);
                    // On error the user sees either the NDID unsuccess page (which replaces part
                    // of the navigation stack) or an alert, chosen by IsUnsuccessPage, and the
                    // method returns false without waiting for the UI work.
                    if (resultGetDraftID.IsError())
                    {
                        if (resultGetDraftID.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultGetDraftID), 1);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, resultGetDraftID);
                            });
                        }
                        return false;
                    }
                    else
                    {
                        // Both singletons receive the same ID so later draft saves and uploads
                        // reference it.
                        IFinModel.Instance.DraftId = resultGetDraftID.ResultValue;
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DraftId = IFinModel.Instance.DraftId;
                        return true;
                    }
                }
                else return true;
            }
            catch (Exception)
            {
                // Any exception is swallowed and reported only as false, without showing an error
                // to the user.
                return false;
            }
        }
        /// <summary>
        /// Uploads one document, returning true on success. Error code M0507 shows an unsuccess
        /// page or alert and returns false. Error X09 switches to polling the interval endpoint
        /// every 5 seconds until it reports "10" or the configured timeout passes. Any other error
        /// returns false silently.
        /// </summary>
        private async Task<Boolean> TryUploadDocToDestination(String draftIdX, int sequenceX, byte[] fileBytesX, String docCodeX, String cifNoX, String fileNameX)
        {
            try
            {
                // The wait overlay is shown only if not already up; the finally block always
                // removes it, so each call shows and clears it on its own.
                if (!waitingSignRun)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    waitingSignRun = true;
                }

                // The timeout comes from the DELAY_TIMEOUT_MIN system setting, with 5 minutes as
                // the fallback. With 5 minutes and a 5-second delay per round, the loop makes
                // roughly 60 polls at most before giving up.
                var delaytimeoutmin = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                int delaytimeoutminint = Helper.ObjToInt(delaytimeoutmin, 5);
                var expireTime = DateTime.Now.AddMinutes(delaytimeoutminint);
                String draftId = draftIdX;
                int sequence = sequenceX;
                Byte[] fileBytes = fileBytesX;
                String docCode = docCodeX;
                String cifNo = cifNoX;
                String fileName = fileNameX;

                bool doing = true;

                // The first attempt uploads directly; only its error code decides whether to
                // alert, poll or fail.
                var result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                if (doing && !result.IsError())
                {
                    return true;
                }
                else if (doing && result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                {
                    // M0507 is matched case-insensitively through ToUpper, while X09 below is
                    // matched exactly.
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    doing = false;
                    return false;
                }
                else if (doing && result.IsError() && result.ErrorCode == "X09")
                {
                    // The loop only exits by timeout (false) or by the interval result "10"
                    // (true).
                    while (true)
                    {
                        // Once the deadline passes, a network error tagged X09 is shown and the
                        // upload counts as failed.
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity { ErrorCode = "X09", ErrorMessage = BrasaRex.Resources.StringResources.error_message_network + " (X09)" };
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            return false;
                        }

                        // The 5-second pause happens before each poll, including the first one
                        // after the initial X09.
                        await Task.Delay(5000);

                        result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestinationInterval();

                        // "-1" from the interval endpoint triggers a full re-upload of the same
                        // bytes and file name. Values 1 to 9 keep polling, and any other value
                        // also falls through to another round.
                        if (result.ResultValue == "-1")
                        {
                            result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                        }
                        else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9) { } // retry
                        else if (result.ResultValue == "10") break; // success
                    }
                    // Reached only after the interval endpoint returned "10".
                    return true;
                }
                // Any error code other than M0507 or X09 ends here with no message to the user.
                return false;
            }
            catch (Exception)
            {
                var th = this.GetType().Name;
                return false;
            }
            finally
            {
                // Resetting waitingSignRun lets the next upload show the overlay again.
                FullWaitingSign.RemoveWaitingSign(this);
                waitingSignRun = false;
            }
        }
        /// <summary>
        /// Appends a line to the platform log file through IFileService. It does nothing in
        /// production builds or when file logging is off, and logLock serialises concurrent writes.
        /// </summary>
        private void WriteLog(String message)
        {
            if (SAL.PrinoMex.IsProductionBuild)
                return;
            if (!SAL.PrinoMex.IsWriteLogFile)
                return;
            lock (logLock)
            {
                try
                {
                    DependencyService.Get<IFileService>().WriteLog(message);
                }
                catch (Exception ex) { Helper.DebugError(this, ex); }
            }
        }
        /// <summary>
        /// On the first appearance, sets up the title picker and prefills from the draft. It then
        /// wires focus-loss handlers that re-run validation and, after a fresh OCR scan, uploads
        /// both images and saves the draft. The finally block re-evaluates the Next button every
        /// time.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {

                Title = "IDCardScan";

                IFinHelper.TagPostPageView(this);

                // The picker items must exist before PrefillData can select a title, hence this
                // order.
                if (!isLoaded)
                {
                    SetPickerTitileName();
                    PrefillData();
                    isLoaded = true;
                }

                ShowLaserIDInfo();

                // These subscriptions are added on every appearance, not just the first, and each
                // one tags an analytics element before revalidating.
                EntryFirstNameTH.Unfocused += (object sender, FocusEventArgs e) =>
                {
                    IFinHelper.TagPostElement("NameTH", "Y");
                    CheckEnableButton();
                };
                EntryFirstNameEN.Unfocused += (object sender, FocusEventArgs e) =>
                {
                    IFinHelper.TagPostElement("NameEN", "Y");
                    CheckEnableButton();
                };
                EntryLastNameEN.Unfocused += (object sender, FocusEventArgs e) =>
                {
                    IFinHelper.TagPostElement("SurnameEN", "Y");
                    CheckEnableButton();
                };
                EntryLastNameTH.Unfocused += (object sender, FocusEventArgs e) =>
                {
                    IFinHelper.TagPostElement("SurnameTH", "Y");
                    CheckEnableButton();
                };
                LaserEntry.Unfocused += (object sender, FocusEventArgs e) =>
                {
                    IFinHelper.TagPostElement("12DigitLaserID", "Y");
                    CheckEnableButton();
                };

                // The upload chain is queued on the main thread and IsNewScanOCR is cleared right
                // after queuing, so a later appearance does not upload the same scan again even if
                // the chain fails.
                if (IFinSaveDraftModel.Instance.IsNewScanOCR)
                {
                    // The card image goes up first, then the face crop, both with sequence 1. File
                    // names follow "<draftId>_iFIN_<yyyyMMddHHmmss>_<docCode>.jpg", for example
                    // "<draftId>_iFIN_<timestamp>_IDFace.jpg" for the face image.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool process = true;
                        if (process)
                        {
                            int sequence = 1;
                            String draftId = IFinModel.Instance.DraftId;
                            Byte[] fileBytes = IFinSaveDraftModel.Instance.IDcardImageData;
                            String docCode = "PLNECDG001D0002";
                            String fileType = "jpg";
                            String timeStr = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            String fileName = String.Format("{0}_iFIN_{1}_{2}.{3}", draftId, timeStr, docCode, fileType.ToLower());
                            String cifNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                            process = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes, docCode, cifNo, fileName);
                        }
                        // The face image is uploaded only if the card image upload returned true.
                        if (process)
                        {
                            int sequence = 1;
                            String draftId = IFinModel.Instance.DraftId;
                            Byte[] fileBytes = IFinSaveDraftModel.Instance.IDcardHeadImageData;
                            String docCode = "IDFace";
                            String fileType = "jpg";
                            String timeStr = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            String fileName = String.Format("{0}_iFIN_{1}_{2}.{3}", draftId, timeStr, docCode, fileType.ToLower());
                            String cifNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                            process = await TryUploadDocToDestination(IFinModel.Instance.DraftId, sequence, fileBytes, docCode, cifNo, fileName);
                        }

                        if (process)
                        {
                            // The argument expression sets the lastSavePoint field to 2 before the
                            // draft is saved with the whole save model.
                            process = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint = 2, IFinSaveDraftModel.Instance);
                        }

                    });
                    IFinSaveDraftModel.Instance.IsNewScanOCR = false;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs even if setup threw, so the button reflects the current data on every
                // appearance.
                CheckEnableButton();
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so leaving this page goes only through
        /// BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// Returns to the terms page: it pops if the terms page is directly beneath this one,
        /// otherwise it pushes a new terms page and trims the stack through
        /// PushAndRemoveNavigationStack with 0.
        /// </summary>
        async private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool process = true;
                // Clearing process inside this branch keeps the fallback below from navigating a
                // second time.
                if (process && Navigation.NavigationStack.Count > 1)
                {
                    process = false; if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is TermAndCondition.TermPage)
                        await NavigationUtils.PopPage(this);
                    else await NavigationUtils.PushAndRemoveNavigationStack(this, new TermAndCondition.TermPage(), 0);
                }
                // Reached only when this page is alone on the stack, in which case a new terms
                // page is pushed.
                if (process)
                {
                    process = false; await NavigationUtils.PushAndRemoveNavigationStack(this, new TermAndCondition.TermPage(), 0);
                }
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
            finally { FullWaitingSign.RemoveWaitingSign(this); }
        }
    }
}
