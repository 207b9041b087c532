/*
 * Drives the e-signature step where a scanned ID card is shown, checked and saved, and the page
 * binds its own properties as the XAML binding context. The constructor builds a six-step progress
 * bar and two date dropdowns seeded from the shared IFinSaveDraftModel.Instance. When the OCR
 * callback delivers images, the page re-encodes and stores them in that singleton and validates
 * the citizen number. It then, on the main thread, saves the draft, uploads the card image and
 * then the face image, and writes SQLite, with each step running only if the one before succeeded.
 * ValidateIDCard and InsertLogSummary call the server and, on error, either push the unsuccess
 * page or show an alert and return false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Utility;
using static BrasaRex.Views.DigitalLending.Custom.DateDropdownControl;
using static BrasaRex.Views.DigitalLending.Custom.StepBarControl;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureIDCardScanAndInfoPage : ContentPage
    {

        #region Define properties

        /// <summary>
        /// Every property below raises change notification under a literal name, so renaming a
        /// property without also changing its string breaks its XAML binding.
        /// </summary>
        public string SubTitle
        {
            get => subTitle;
            set
            {
                subTitle = value;
                OnPropertyChanged("SubTitle");
            }
        }
        public bool IsShowLaserIDInfo
        {
            get => isShowLaserIDInfo;
            set
            {
                isShowLaserIDInfo = value;
                OnPropertyChanged("IsShowLaserIDInfo");
            }
        }
        /// <summary>
        /// Setting this also calls CheckEnableButton, and so does the assignment made in
        /// Add_DateDropdownControl_Expiredate while the constructor runs.
        /// </summary>
        public DateTime? IdCardExpireDate
        {
            get => idCardExpireDate;
            set
            {
                idCardExpireDate = value;
                OnPropertyChanged("IdCardExpireDate");
                CheckEnableButton();
            }
        }
        /// <summary>
        /// Like IdCardExpireDate, every assignment here also calls CheckEnableButton, including the
        /// seeding from the draft model in Add_DateDropdownControl_DOB.
        /// </summary>
        public DateTime? IdCardDOB
        {
            get => idCardDOB;
            set
            {
                idCardDOB = value;
                OnPropertyChanged("IdCardDOB");
                CheckEnableButton();
            }
        }
        public string IDCardNumber
        {
            get => idCardNumber;
            set
            {
                idCardNumber = value;
                OnPropertyChanged("IDCardNumber");
            }
        }
        public bool IsAUCustomer
        {
            get => isAUCustomer;
            set
            {
                isAUCustomer = value;
                OnPropertyChanged("IsAUCustomer");
            }
        }
        public bool IsCustomerInfo
        {
            get => isCustomerInfo;
            set
            {
                isCustomerInfo = value;
                OnPropertyChanged("IsCustomerInfo");
            }
        }
        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }
        public string LastNameTH
        {
            get => lastNameTH;
            set
            {
                lastNameTH = value;
                OnPropertyChanged("LastNameTH");
            }
        }
        public string FirstNameTH
        {
            get => firstNameTH;
            set
            {
                firstNameTH = value;
                OnPropertyChanged("FirstNameTH");
            }
        }
        public string LastNameEN
        {
            get => lastNameEN;
            set
            {
                lastNameEN = value;
                OnPropertyChanged("LastNameEN");
            }
        }
        public string FirstNameEN
        {
            get => firstNameEN;
            set
            {
                firstNameEN = value;
                OnPropertyChanged("FirstNameEN");
            }
        }
        private bool isNextButtonEnabled;
        private bool isLoaded;
        private string firstNameEN;
        private string lastNameEN;
        private string firstNameTH;
        private string lastNameTH;
        private bool isAUCustomer;
        private bool isCustomerInfo;
        private string idCardNumber;
        private DateTime? idCardDOB, idCardExpireDate;
        /// <summary>
        /// Both controls are created in the constructor and kept so that ClearTextInputField can
        /// reset them later; the null-conditional calls allow for a constructor that failed before
        /// creating them.
        /// </summary>
        private DateDropdownControl dateDropdownControlExpire, dateDropdownControlDOB;
        private bool buttonPressed = false;
        private bool isShowLaserIDInfo;
        private string subTitle;
        /// <summary>
        /// Set when the full-screen waiting sign is shown, so that a second OCR callback does not
        /// show a second one. Every exit path of the OCR handler clears it again.
        /// </summary>
        private bool waitingSignRun = false;

        #endregion Define properties

        #region Define variables
        /// <summary>
        /// Passed as the save point both to the draft save and to the SQLite save, so the two
        /// records carry the same step number.
        /// </summary>
        int lastSavePoint = 2;
        readonly object logLock = new object();
        #endregion Define variables

        #region Constructor
        /// <summary>
        /// The order matters: InitializeComponent creates the named containers (StackStatusBar,
        /// StackIDCardExpireDate, StackDOB) that the Add_ methods fill. Any exception is logged and
        /// not rethrown, so a failure leaves a partly built page on screen.
        /// </summary>
        public ESignatureIDCardScanAndInfoPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                Add_StepBarControl(totalStep: 6, iActive: 1, StepBarControl.StyleType.ActiveChecked);
                Add_DateDropdownControl_Expiredate();
                Add_DateDropdownControl_DOB();

                // The setters have already fired during the Add_ calls. Bindings read the current
                // values once the context is assigned here.
                BindingContext = this; // Very Important !!
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion Constructor

        #region Setup StepBar
        /// <summary>
        /// Builds one DataModel per step from 1 to totalStep. With totalStep 6 and iActive 1, step
        /// 1 is both active and current and steps 2 to 6 are inactive. Every step gets the same
        /// display title.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            var dModels = new List<DataModel>();

            string stepDisplayTitle = BrasaRex.Resources.IFinResources.esig_idcardinfo;

            for (int i = 1; i <= totalStep; i++)
            {
                // The format "{i:#}" turns 1 into "1". Because the loop starts at 1, the empty
                // text that "#" gives for zero never occurs.
                dModels.Add(new DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = stepDisplayTitle
                });
            }

            StackStatusBar.Children.Add(new StepBarControl(dModels, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 }); // Add gap from StepBar
        }
        #endregion

        #region Setup DateDropdownControl
        /// <summary>
        /// Seeds the expiry date from the draft model through the property, which also calls
        /// CheckEnableButton, and passes 0 and 20 as the year bounds, against 80 and 20 for the
        /// birth date.
        /// </summary>
        private void Add_DateDropdownControl_Expiredate()
        {
            string headerName = BrasaRex.Resources.IFinResources.esig_idcardexpiredate;
            IdCardExpireDate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date;

            dateDropdownControlExpire = new DateDropdownControl(
                                            headerName,
                                            IdCardExpireDate,
                                            isEnable: true,
                                            DateDropdownControl.StyleType.Normal,
                                            FormatDisplayType.Abbreviated,
                                            isShowValidateText: true,
                                            minYear: 0,
                                            maxYear: 20,
                                            errorMessage: BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify
                                            );

            // The control has to be in the visual tree before the handler is attached, because the
            // unfocus event carries the final value back to the page.
            StackIDCardExpireDate.Children.Add(dateDropdownControlExpire); // Add it !!

            // Unfocus event occurred, it's the last event which updates the result
            dateDropdownControlExpire.DateUnfocused += dateDropdownControlExpire_Unfocused;

            // If no expiry date was saved, the control is reset to null so that it starts in its
            // empty state instead of showing a default date.
            if (IdCardExpireDate == null)
            {
                dateDropdownControlExpire?.ReSetControl(null);
            }
        }
        private void Add_DateDropdownControl_DOB()
        {
            string headerName = BrasaRex.Resources.IFinResources.esig_dob;
            IdCardDOB = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;

            dateDropdownControlDOB = new DateDropdownControl(
                                            headerName,
                                            IdCardDOB,
                                            isEnable: true,
                                            DateDropdownControl.StyleType.Normal,
                                            FormatDisplayType.Abbreviated,
                                            isShowValidateText: true,
                                            minYear: 80,
                                            maxYear: 20,
                                            errorMessage: BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify
                                            );
            dateDropdownControlDOB.IsEnabled = false;
            StackDOB.Children.Add(dateDropdownControlDOB); // Add it !!
            dateDropdownControlDOB.DateUnfocused += dateDropdownControlDOB_Unfocused;

            SubscribeDOB(headerName);

            if (IdCardDOB == null)
            {
                dateDropdownControlDOB?.ReSetControl(null);
            }
        }
        /// <summary>
        /// Each message key joins the header text with a picker suffix. A message is received only
        /// if the control sends it under that same header text, so changing the resource string
        /// changes the keys.
        /// </summary>
        private void SubscribeDOB(string titleText)
        {
            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerDay-action", (sender) =>
            {
                // Each picker action posts a tag for its part of the date with the value "Y"; the
                // message sender is not used.
                IFinHelper.TagPostElement("DOBDate", "Y");
            });
            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerMonth-action", (sender) =>
            {
                IFinHelper.TagPostElement("DOBMonth", "Y");
            });
            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerYear-action", (sender) =>
            {
                IFinHelper.TagPostElement("DOBYear", "Y");
            });
        }
        #endregion

        #region Define action events or tasks or methods
        /// <summary>
        /// The ID number shown and validated below is read from the draft model's Id_No and not
        /// from the citizenID argument. The other text arguments are not used here either.
        /// </summary>
        void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            try
            {
                // This check stops a second waiting sign from being stacked while a previous
                // callback still has one on screen.
                if (!waitingSignRun)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    waitingSignRun = true;
                }

                var headImageDataNew = headImageData.Capture(SKEncodedImageFormat.Jpeg, 100);
                var cardImageDataNew = cardImageData.Capture(SKEncodedImageFormat.Jpeg, 100);

                IFinSaveDraftModel.Instance.IDcardHeadImageData = headImageDataNew ?? headImageData;
                IFinSaveDraftModel.Instance.IDcardImageData = cardImageDataNew ?? cardImageData;
                // The number is formatted and shown before it is validated, so an invalid number
                // is still visible next to its error message.
                IDCardEntry.Text = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);

                //Validate input
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No))
                {
                    IDCardEntry.ModeLineColor = ColorLineEntry.Red;
                    IDCardEntry.ErrorMessage = BrasaRex.Resources.IFinResources.esig_new_cannotread_ocr;
                    CheckEnableButton();
                    FullWaitingSign.RemoveWaitingSign(this);
                    waitingSignRun = false;
                    return;
                }
                // Trims the number and strips dashes before the check, so "1-2345-67890-12-3" is
                // checked as "1234567890123".
                if (!Helper.ValidateCitizenID(Helper.Trim(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No).Replace("-", "")))
                {
                    IDCardEntry.ModeLineColor = ColorLineEntry.Red;
                    IDCardEntry.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_citizenid_incorrect;
                    CheckEnableButton();
                    FullWaitingSign.RemoveWaitingSign(this);
                    waitingSignRun = false;
                    return;
                }
                // On success, any red line and error text left by an earlier failed scan are
                // cleared.
                IDCardEntry.ResetColor();
                IDCardEntry.ModeLineColor = ColorLineEntry.Gray;
                IDCardEntry.ErrorMessage = "";

                // Save draft
                Device.BeginInvokeOnMainThread(new Action(async () =>
                {
                    try
                    {
                        bool result = true;

                        if (result)
                        {
                            // The first link in the chain saves the whole draft model under the
                            // current draft id and save point. A false result skips every later
                            // step, but the preview and the finally block still run.
                            result = await IFinHelper.IFinSaveDraft(
                                this, true,
                                IFinModel.Instance.DraftId, lastSavePoint,
                                IFinSaveDraftModel.Instance, null, null, null, null);
                        }

                        if (result)
                        {
                            string draft_id = IFinModel.Instance.DraftId;
                            int doc_round = 1;
                            byte[] doc_file_src = IFinSaveDraftModel.Instance.IDcardImageData;
                            string doc_type_id = "PLNECDG001D0002";
                            string doc_file_ext = "jpg";
                            // Helper.CultureInfoEng keeps the 14-digit timestamp in the same
                            // calendar and digits whatever the device culture is.
                            string datetime_now = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            // The card image name is draft id, the literal "_iFIN_", timestamp and
                            // document type, with a lower-cased "jpg" extension.
                            string destination_file_name = $"{draft_id}_iFIN_{datetime_now}_{doc_type_id}.{doc_file_ext.ToLower()}";

                            result = await TryUploadDocToDestination
                                           (draft_id,
                                           doc_round,
                                           doc_file_src,
                                           doc_type_id,
                                           IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO,
                                           destination_file_name);
                        }

                        if (result)
                        {
                            string draft_id = IFinModel.Instance.DraftId;
                            int doc_round = 1;
                            // The face upload runs only after the card image upload succeeded. Its
                            // name uses the quantity "1" where the card name had "_iFIN_".
                            byte[] doc_file_src = IFinSaveDraftModel.Instance.IDcardHeadImageData;
                            string doc_type_id = "IDFace";
                            string doc_file_ext = "jpg";
                            string datetime_now = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            string doc_quantity = "1";
                            string destination_file_name = $"{draft_id}_{doc_quantity}_{datetime_now}_{doc_type_id}.{doc_file_ext.ToLower()}";
                            result = await TryUploadDocToDestination
                                            (draft_id,
                                            doc_round,
                                            doc_file_src,
                                            doc_type_id,
                                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO,
                                            destination_file_name);
                        }

                        if (result)
                        {
                            // The local SQLite copy is written only after the draft save and both
                            // uploads succeed, so a failure anywhere leaves the previous local
                            // record as it was.
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                        }

                        // The preview is shown whenever card image bytes exist, even if a save or
                        // upload failed.
                        if (IFinSaveDraftModel.Instance.IDcardImageData != null)
                        {
                            ImageIDCard.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(IFinSaveDraftModel.Instance.IDcardImageData));
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                    finally
                    {
                        // The finally block always recomputes the subtitle and laser-info
                        // visibility from the stored images, then hides the waiting sign. It marks
                        // a new OCR scan even when the chain failed.
                        ShowLaserIDInfo();
                        FullWaitingSign.RemoveWaitingSign(this);

                        waitingSignRun = false;
                        IFinSaveDraftModel.Instance.IsNewScanOCR = true;
                    }
                }));
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);

                waitingSignRun = false;
            }
        }
        /// <summary>
        /// Maps three error codes to their fail tag events and ignores any other code. The caller
        /// upper-cases the code first, so an input of "m0562" also matches.
        /// </summary>
        private void PostEventFail(string errorCode)
        {
            switch (errorCode)
            {
                case "M0562":
                    IFinHelper.TagPostEvent("FailDOPALock", "FAIL");
                    break;
                case "M0567":
                    IFinHelper.TagPostEvent("FailBlacklistWatchlist", "FAIL");
                    break;
                case "M0507":
                    IFinHelper.TagPostEvent("FailDOPANotRespond", "FAIL");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Sends the draft's citizen number, Thai names, birth date and draft id along with the
        /// laser number. Returns true only when the server result is not an error. On error, the
        /// navigation or alert is queued on the main thread, so the caller gets false before the
        /// screen changes.
        /// </summary>
        private async Task<bool> ValidateIDCard()
        {
            BrasaRex.DTO.ResultEntity ValidateIDCardResult;
            try
            {
                var citizenId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                var fname_T = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
                var lname_T = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
                var birthDate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
                // The laser number is lower-cased and its dashes are removed, so "AB1-2345678-90"
                // is sent as "ab1234567890".
                var laserId = LaserEntry.Text.ToLower()?.Replace("-", "");
                var draftId = IFinModel.Instance.DraftId;


                var result = await PrinoMex.Current.Connection.IFinESignatureValidateIDCard(citizenId, fname_T, lname_T, birthDate, laserId, draftId);

                ValidateIDCardResult = result;
                if (ValidateIDCardResult.IsError())
                {
                    // This page view is posted on every error before the unsuccess and alert cases
                    // split.
                    PrinoMex.Current.PostPageView("iFinESigValidateIDCardResult", "ValidateIDCard");
                    if (ValidateIDCardResult.IsUnsuccessPage.Value) // go to unsuccess page
                    {
                        Device.BeginInvokeOnMainThread(new Action(async () =>
                        {
                            try
                            {
                                // The fail tag is posted before navigation, and the new page
                                // replaces this one on the navigation stack, with 1 passed to the
                                // helper.
                                PostEventFail(ValidateIDCardResult.ErrorCode.ToUpper());
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(ValidateIDCardResult, null), 1);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        }));
                    }
                    else // show errorCode and message
                    {
                        Device.BeginInvokeOnMainThread(new Action(async () =>
                        {
                            try
                            {
                                // When the server gives no message, a fixed Thai message is put in
                                // its place and the generic FailDOPA tag is posted before the
                                // alert is shown.
                                if (string.IsNullOrEmpty(ValidateIDCardResult.ErrorMessage))
                                {
                                    IFinHelper.TagPostEvent("FailDOPA", "FAIL");
                                    ValidateIDCardResult.ErrorMessage = "กรุณาตรวจสอบข้อมูลของบัตรประชาชนใหม่อีกครั้ง เพื่อความปลอดภัย หากกรอกข้อมูลไม่ถูกต้องครบ 3 ครั้ง ระบบจะงดให้บริการท่านเป็นเวลา 1 ชม.";
                                }
                                await IFinHelper.ShowErrorDisplayAlert(this, ValidateIDCardResult, false);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        }));
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }
        /// <summary>
        /// Logs a summary entry for the draft's Transaction_ID with the given code and the flag
        /// "Y". It handles errors like ValidateIDCard but posts no tags.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode)
        {
            BrasaRex.DTO.ResultEntity result;
            try
            {
                result = new BrasaRex.DTO.ResultEntity();
                var apiResult = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");
                result = apiResult;
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(new Action(async () =>
                    {
                        try
                        {
                            // Comparing with true treats a null IsUnsuccessPage as false, so the
                            // result then shows an alert instead of navigating.
                            if (result.IsUnsuccessPage == true) // go to unsuccess page
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null), 1);
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                    }));
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }
        /// <summary>
        /// Returns false for an empty value without touching the line color. A value that matches
        /// the pattern gives a gray line and one that does not gives a yellow line, so the check
        /// also changes what the user sees.
        /// </summary>
        private bool ValidateLaserIDPattern(string laserID)
        {
            if (IFinHelper.IsNoValue(laserID))
            {
                return false;
            }

            var isPatternValid = IFinHelper.ValidateLaserIDPattern(laserID);
            if (isPatternValid)
            {
                LaserEntry.ModeLineColor = ColorLineEntry.Gray;
                return true;
            }
            else if (!isPatternValid)
            {
                LaserEntry.ModeLineColor = ColorLineEntry.Yellow;
                return false;
            }

            return false;
        }
        /// <summary>
        /// iOS gets the title-name list with an empty entry added, while other platforms get a list
        /// built with the "please select" resource text.
        /// </summary>
        private void SetPickerTitileName()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerTitleName.ItemsSource = IFinHelper.GetListLovNameAddEmpty("TITLE_NAME");
            }
            else
            {
                PickerTitleName.ItemsSource = IFinHelper.GetListLovName("TITLE_NAME", true, BrasaRex.Resources.IFinResources.ifinpersonalinfopage1_pleaseselect_titlename, false);
            }
        }
        /// <summary>
        /// IsAUCustomer is updated only when Customer_Status has a value; otherwise it keeps its
        /// earlier value. The comparison ignores case, so "au" also counts.
        /// </summary>
        void CheckAUCustomers()
        {
            if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Customer_Status))
            {
                IsAUCustomer = "AU".Equals(IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Customer_Status, StringComparison.OrdinalIgnoreCase);
            }
        }
        /// <summary>
        /// The &amp;&amp; chain stops early, so the laser pattern check and its line recoloring run
        /// only when both entries pass the not-null check.
        /// </summary>
        void ShowCustomerInfo()
        {
            try
            {
                IsCustomerInfo = IFinHelper.ValidateNotNullWithoutRedLine(IDCardEntry) &&
                                 IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry) &&
                                 ValidateLaserIDPattern(LaserEntry.Text);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Both images present and non-empty shows the laser section and the verify subtitle.
        /// Either image null, or either array empty, hides it and shows the scan subtitle. The ID
        /// entry icon follows the same flag, and the customer info flag is then recomputed.
        /// </summary>
        void ShowLaserIDInfo()
        {
            try
            {
                if (IFinSaveDraftModel.Instance.IDcardHeadImageData == null || IFinSaveDraftModel.Instance.IDcardImageData == null)
                {
                    IsShowLaserIDInfo = false;
                    SubTitle = BrasaRex.Resources.IFinResources.exiting_scanidcard_subtitle;
                }
                else if (IFinSaveDraftModel.Instance.IDcardHeadImageData.Length > 0 && IFinSaveDraftModel.Instance.IDcardImageData.Length > 0)
                {
                    IsShowLaserIDInfo = true;
                    SubTitle = BrasaRex.Resources.IFinResources.esig_idcardverify;
                }
                else
                {
                    IsShowLaserIDInfo = false;
                    SubTitle = BrasaRex.Resources.IFinResources.exiting_scanidcard_subtitle;
                }
                IDCardEntry.IsVisibleIcon = IsShowLaserIDInfo;
                ShowCustomerInfo();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Resets the name fields, both date controls, the title picker to its first item and the
        /// laser entry. It does not assign IdCardExpireDate or IdCardDOB directly; those change
        /// only through the controls' own events.
        /// </summary>
        void ClearTextInputField()
        {
            FirstNameTH = string.Empty;
            LastNameTH = string.Empty;
            FirstNameEN = string.Empty;
            LastNameEN = string.Empty;
            dateDropdownControlExpire?.ReSetControl(null);
            dateDropdownControlDOB?.ReSetControl(null);
            PickerTitleName.ctrPicker.SelectedIndex = 0;
            LaserEntry.Text = string.Empty;
        }
        #endregion Define actions

    }

}
