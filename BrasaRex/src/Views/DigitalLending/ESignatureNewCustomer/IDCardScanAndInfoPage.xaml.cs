/*
 * Code-behind for a Xamarin.Forms page that collects a customer's ID card details. The constructor
 * builds a step bar and two date dropdowns (card expiry and date of birth), seeds them from the
 * shared IFinSaveDraftModel.Instance draft and binds the page to itself, so each property setter
 * raises OnPropertyChanged for the XAML. When an OCR scan result arrives,
 * HandleIDCardOCRServiceDelegate re-encodes the images and validates the citizen ID. It then
 * uploads the card image, the face image and the draft in that order, each step running only if
 * the previous one succeeded. It always ends with ShowLaserIDInfo, which calls ShowCustomerInfo to
 * decide whether the customer-info section is shown.
 */
#region Using
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Validators;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Popup;
using BrasaRexAppWS.CompleteIDCardOCR;
using BrasaRexAppWS.IDCardOCR;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Resources.IFinResources;
using BitmapExtensions = BrasaRex.Views.DigitalLending.Utility.BitmapExtensions;
#endregion
namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDCardScanAndInfoPage : ContentPage
    {
        /// <summary>
        /// Each of these read-only properties returns a constant string equal to its own name.
        /// </summary>
        public string PageIDCardScanAndInfoPage { get; } = "PageIDCardScanAndInfoPage";
        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string StkStatusBar { get; } = "StkStatusBar";
        public string ScrollPage { get; } = "ScrollPage";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblSubTitlePage { get; } = "LblSubTitlePage";
        public string ImgCitizenCard { get; } = "ImgCitizenCard";
        public string BtnImgCitizenCard { get; } = "BtnImgCitizenCard";
        public string LblCitizenCard { get; } = "LblCitizenCard";
        public string EtyCitizenId { get; } = "EtyCitizenId";
        public string StkExpDate { get; } = "StkExpDate";
        public string LblLaserId { get; } = "LblLaserId";
        public string EtyLaserId { get; } = "EtyLaserId";
        public string BoxViewSeparateLine { get; } = "BoxViewSeparateLine";
        public string LblTitleName { get; } = "LblTitleName";
        public string PkrTitleName { get; } = "PkrTitleName";
        public string LblFirstNameTH { get; } = "LblFirstNameTH";
        public string EtyFirstNameTH { get; } = "EtyFirstNameTH";
        public string LblFirstNameEN { get; } = "LblFirstNameEN";
        public string EtyFirstNameEN { get; } = "EtyFirstNameEN";
        public string LblLastNameTH { get; } = "LblLastNameTH";
        public string EtyLastNameTH { get; } = "EtyLastNameTH";
        public string LblLastNameEN { get; } = "LblLastNameEN";
        public string EtyLastNameEN { get; } = "EtyLastNameEN";
        public string StkDOB { get; } = "StkDOB";
        public string BtnVerifyIDCard { get; } = "BtnVerifyIDCard";
        /// <summary>
        /// Backing fields for the bindable properties below; each public setter writes the field
        /// and then raises OnPropertyChanged with the property's name.
        /// </summary>
        bool isNextButtonEnabled = false;
        bool isLoaded = false;
        string firstNameEN;
        string lastNameEN;
        string firstNameTH;
        string lastNameTH;
        bool isCustomerInfo;
        string idCardNumber;
        DateTime? idCardDOB;
        DateTime? idCardExpireDate;
        /// <summary>
        /// Created by the two Add_DateDropdownControl methods in the constructor; members that use
        /// them check with ?. before touching them.
        /// </summary>
        DateDropdownControl dateDropdownControlExpire, dateDropdownControlDOB;
        bool buttonPressed;
        bool isShowLaserIDInfo;
        string subTitle;
        /// <summary>
        /// True while the full-page waiting sign is on screen, so HandleIDCardOCRServiceDelegate
        /// shows it only once and clears the flag on every exit path.
        /// </summary>
        bool waitingSignRun;
        /// <summary>
        /// Save point sent with the draft save after the uploads; the call reassigns it to 2 as it
        /// passes it.
        /// </summary>
        int lastSavePoint = 2;
        object logLock = new object();
        /// <summary>
        /// Set by ShowLaserIDInfo to one of two resource strings, depending on whether both scanned
        /// images are present.
        /// </summary>
        public string SubTitle
        {
            get => subTitle; set
            {
                subTitle = value;
                OnPropertyChanged(nameof(SubTitle));
            }
        }
        public bool IsShowLaserIDInfo
        {
            get => isShowLaserIDInfo;
            set
            {
                isShowLaserIDInfo = value;
                OnPropertyChanged(nameof(IsShowLaserIDInfo));
            }
        }
        /// <summary>
        /// Besides notifying the binding, this setter calls CheckEnableButton, so every assignment
        /// re-evaluates the button, including the one that seeds it from the draft during
        /// construction.
        /// </summary>
        public DateTime? IdCardExpireDate
        {
            get => idCardExpireDate;
            set
            {
                idCardExpireDate = value;
                OnPropertyChanged(nameof(IdCardExpireDate));
                CheckEnableButton();
            }

        }

        /// <summary>
        /// Like IdCardExpireDate, each assignment here also runs CheckEnableButton after the change
        /// notification.
        /// </summary>
        public DateTime? IdCardDOB
        {
            get => idCardDOB;
            set
            {
                idCardDOB = value;
                OnPropertyChanged(nameof(IdCardDOB));
                CheckEnableButton();
            }
        }

        public string IDCardNumber
        {
            get => idCardNumber;
            set
            {
                idCardNumber = value;
                OnPropertyChanged(nameof(IDCardNumber));
            }
        }

        /// <summary>
        /// Written only by ShowCustomerInfo, and true only when the ID, the laser ID, the laser
        /// pattern and the expiry date all pass.
        /// </summary>
        public bool IsCustomerInfo
        {
            get => isCustomerInfo;
            set
            {
                isCustomerInfo = value;
                OnPropertyChanged(nameof(IsCustomerInfo));
            }
        }

        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        public string LastNameTH
        {
            get => lastNameTH;
            set
            {
                lastNameTH = value;
                OnPropertyChanged(nameof(LastNameTH));
            }
        }
        public string FirstNameTH
        {
            get => firstNameTH;
            set
            {
                firstNameTH = value;
                OnPropertyChanged(nameof(FirstNameTH));
            }
        }
        public string LastNameEN
        {
            get => lastNameEN;
            set
            {
                lastNameEN = value;
                OnPropertyChanged(nameof(LastNameEN));
            }
        }
        public string FirstNameEN
        {
            get => firstNameEN;
            set
            {
                firstNameEN = value;
                OnPropertyChanged(nameof(FirstNameEN));
            }
        }

        /// <summary>
        /// Runs InitializeComponent first because the later steps add children to the XAML-named
        /// StackStatusBar, StackIDCardExpireDate and StackDOB. The binding context is set last. Any
        /// exception is only logged, which can leave the page partly built.
        /// </summary>
        public IDCardScanAndInfoPage()
        {

            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // Six steps, with step 1 both active and current.
                Add_StepBarControl(6, 1, StepBarControl.StyleType.ActiveChecked);

                Add_DateDropdownControl_Expiredate();

                Add_DateDropdownControl_DOB();

                this.BindingContext = this;
            }
            catch (Exception ex)
            {

                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds one DataModel per step from 1 to totalStep. A step is active when its index is at
        /// most iActive, and only the step equal to iActive is current. With (6, 1) step 1 is
        /// active and current and steps 2 to 6 are neither. Every step gets the same title text.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            //Add Step Bar Control Dynamically

            List<StepBarControl.DataModel> dataModelList = new List<StepBarControl.DataModel>();

            var titleText = esig_idcardinfo;

            for (int stepIndex = 1; stepIndex <= totalStep; stepIndex++)
            {
                StepBarControl.DataModel dataModel = new StepBarControl.DataModel()
                {
                    IsActive = stepIndex <= iActive,
                    IsCurrentStep = stepIndex == iActive,
                    DisplayNumber = $"{stepIndex:#}",
                    DisplayTitle = titleText
                };
                dataModelList.Add(dataModel);

            }
            StackStatusBar.Children.Add(new StepBarControl(dataModelList, styleX));
            // A 10-unit spacer below the step bar.
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }


        /// <summary>
        /// Seeds the expiry date from the saved draft, so a returning user sees the stored value,
        /// and passes that value into the new dropdown.
        /// </summary>
        private void Add_DateDropdownControl_Expiredate()
        {
            IdCardExpireDate = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date;

            #region 1.1) Expire Date
            var titleText = esig_idcardexpiredate;
            dateDropdownControlExpire = new DateDropdownControl(
                titleText,
                IdCardExpireDate,
                true,
                DateDropdownControl.StyleType.Normal,
                DateDropdownControl.FormatDisplayType.Abbreviated,
                true, 0, 20,
                esig_field_validation_msg_please_specify
            );

            dateDropdownControlExpire.AutomationId = "PkrExpDate";
            // The control must be in the visual tree and wired to DateUnfocused and the messaging
            // subscriptions before any reset is applied.
            StackIDCardExpireDate.Children.Add(dateDropdownControlExpire);
            dateDropdownControlExpire.DateUnfocused += DateControlReceiveDate_DateUnfocused;
            SubscribeExpireDate(titleText);

            // With no stored expiry date the control is reset instead of being left with its
            // initial value.
            if (!IdCardExpireDate.HasValue)
            {
                dateDropdownControlExpire?.ReSetControl();
            }

            #endregion
        }

        /// <summary>
        /// Subscribes this page to three MessagingCenter messages named from the title text plus a
        /// day, month or year suffix. Each message posts a "Y" tag for the matching expiry part.
        /// Because the names are built from the title, the expiry and DOB subscriptions stay apart
        /// only while esig_idcardexpiredate and esig_dob differ.
        /// </summary>
        void SubscribeExpireDate(string titleText)
        {
            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerDay-action", (sender) =>
            {
                IFinHelper.TagPostElement("ExpiryDate", "Y");
            });

            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerMonth-action", (sender) =>
            {
                IFinHelper.TagPostElement("ExpiryMonth", "Y");
            });

            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerYear-action", (sender) =>
            {
                IFinHelper.TagPostElement("ExpiryYear", "Y");
            });

        }
        /// <summary>
        /// Mirrors the expiry setup for the date of birth, seeding from the draft's Birth_Date and
        /// wiring a separate DateUnfocused handler. It uses different numeric arguments for the
        /// control and enables it explicitly.
        /// </summary>
        private void Add_DateDropdownControl_DOB()
        {

            IdCardDOB = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
            var titleText = esig_dob;
            dateDropdownControlDOB = new DateDropdownControl(
                titleText,
                IdCardDOB,
                true,
                DateDropdownControl.StyleType.Normal,
                DateDropdownControl.FormatDisplayType.Abbreviated,
                true, 80, 20,
                esig_field_validation_msg_please_specify
            );

            dateDropdownControlDOB.IsEnabled = true;
            dateDropdownControlDOB.AutomationId = "PkrDOB";
            StackDOB.Children.Add(dateDropdownControlDOB);
            dateDropdownControlDOB.DateUnfocused += DateControlReceive_DateUnfocused;
            SubscribeDOB(titleText);

            if (!IdCardDOB.HasValue)
            {
                dateDropdownControlDOB?.ReSetControl();
            }

        }

        /// <summary>
        /// Same pattern as SubscribeExpireDate, keyed on the DOB title, posting DOBDate, DOBMonth
        /// and DOBYear tags.
        /// </summary>
        void SubscribeDOB(string titleText)
        {
            MessagingCenter.Subscribe<DateDropdownControl>(this, titleText + "-pickerDay-action", (sender) =>
            {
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

        #region Custom methods

        /// <summary>
        /// Handle IDCard Image
        /// </summary>
        void HandleIDCardOCRServiceDelegate(
            byte[] cardImageData,
            byte[] headImageData,
            string citizenID,
            string firstNameEN,
            string lastNameEN,
            string dateOfBirthEN,
            string dateOfBirthTH)
        {
            // The synchronous part re-encodes the images and validates the citizen ID. The uploads
            // are queued on the main thread, so this method returns before they finish. The outer
            // catch covers only the synchronous part, and the queued work has its own try/finally.
            try
            {
                // The flag prevents a second waiting sign from being stacked when a new scan
                // arrives while one is already showing.
                if (!waitingSignRun)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    waitingSignRun = true;
                }

                #region Try Read Source

                // Both images are re-encoded as JPEG through BitmapExtensions.Capture before being
                // stored in the shared draft.
                byte[] small_head_image = BitmapExtensions.Capture(headImageData, imageFormat: SKEncodedImageFormat.Jpeg);
                byte[] small_card_image = BitmapExtensions.Capture(cardImageData, imageFormat: SKEncodedImageFormat.Jpeg);

                //Only update IDCardSourceImage if resize is OK else use original
                IFinSaveDraftModel.Instance.IDcardHeadImageData = small_head_image ?? headImageData;
                IFinSaveDraftModel.Instance.IDcardImageData = small_card_image ?? cardImageData;
                #endregion

                #region Checking OCR IDCard
                // Dashes are stripped before FormatCitizenID, so an input that already has dashes
                // and one without them both produce the same formatted display value.
                IDCardNumber = Helper.FormatCitizenID(Helper.Trim(citizenID).Replace("-", ""));

                // The draft keeps the ID without dashes, while the entry shows the formatted form.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No = Helper.Trim(IDCardNumber).Replace("-", "");

                IDCardEntry.Text = IDCardNumber;

                // An empty ID means OCR could not read the number. The entry turns red, the
                // waiting sign is cleared and the method returns before any upload is queued.
                if (string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No))
                {
                    IDCardEntry.ModeLineColor = ColorLineEntry.Red;
                    IDCardEntry.ErrorMessage = esig_new_cannotread_ocr;
                    FullWaitingSign.RemoveWaitingSign(this);
                    waitingSignRun = false;
                    CheckEnableButton();
                    return;
                }
                else
                {
                    // A non-empty ID that fails ValidateCitizenID is rejected the same way, with
                    // the "incorrect" message, and nothing is uploaded.
                    if (!Helper.ValidateCitizenID(Helper.Trim(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No).Replace("-", "")))
                    {
                        IDCardEntry.ModeLineColor = ColorLineEntry.Red;
                        IDCardEntry.ErrorMessage = esig_field_validation_msg_citizenid_incorrect;
                        CheckEnableButton();
                        FullWaitingSign.RemoveWaitingSign(this);
                        waitingSignRun = false;
                        return;
                    }
                    else
                    {
                        // A valid ID clears any earlier red line and message left by a previous
                        // failed scan.
                        IDCardEntry.ResetColor();
                        IDCardEntry.ModeLineColor = ColorLineEntry.Gray;
                        IDCardEntry.ErrorMessage = "";
                    }

                }

                // The upload chain runs as an async lambda on the main thread. The waiting sign
                // stays up until its finally block runs.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // This single flag gates three steps in order: card image upload, face
                        // image upload, then the draft save. The first false skips the remaining
                        // steps. It starts true, so the card upload always runs.
                        bool passUploadImage = true;

                        //Upload IDCard image
                        if (passUploadImage)
                        {
                            int docType = 1;
                            string draft_id = IFinModel.Instance.DraftId;
                            byte[] doc = IFinSaveDraftModel.Instance.IDcardImageData;
                            string name = "PLNECDG001D0002";
                            string fileType = "jpg";

                            // Formatting with Helper.CultureInfoEng keeps the 14-digit
                            // yyyyMMddHHmmss timestamp independent of the device's culture and
                            // calendar.
                            string dateNow = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            // The file name is the draft id, the literal "_iFIN_", the timestamp,
                            // the document name and ".jpg", joined in that order.
                            string fileName = draft_id + "_iFIN_" + dateNow + "_" + name + "." + fileType.ToLower();

                            // The boolean result decides whether the face image upload runs next.
                            passUploadImage = await TryUploadDocToDestination(IFinModel.Instance.DraftId, docType, doc, name, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO, fileName);


                        }

                        if (passUploadImage)
                        {
                            int docType = 1;
                            string draft_id = IFinModel.Instance.DraftId;
                            // The second upload sends the face image from the draft under the name
                            // "IDFace", using the same docType and naming scheme.
                            byte[] doc = IFinSaveDraftModel.Instance.IDcardHeadImageData;
                            string name = "IDFace";
                            string fileType = "jpg";

                            string dateNow = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                            string fileName = draft_id + "_iFIN_" + dateNow + "_" + name + "." + fileType.ToLower();

                            passUploadImage = await TryUploadDocToDestination(IFinModel.Instance.DraftId, docType, doc, name, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO, fileName);
                        }

                        if (passUploadImage)
                        {
                            // The draft is saved only after both images uploaded. Its boolean
                            // result replaces the flag but no later step reads it.
                            passUploadImage = await IFinHelper.IFinSaveDraft(
                                 this,
                                 false,
                                 IFinModel.Instance.DraftId,
                                 (lastSavePoint = 2),
                                 IFinSaveDraftModel.Instance);
                        }

                        #region Valid ok Set Data

                        // The preview is shown whenever card image data exists, whether or not the
                        // uploads or the save succeeded. The stream factory creates a fresh
                        // MemoryStream each time the image source is read.
                        if (IFinSaveDraftModel.Instance.IDcardImageData != null)
                        {
                            ImageIDCard.Source = ImageSource.FromStream(() => new MemoryStream(IFinSaveDraftModel.Instance.IDcardImageData));
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                    finally
                    {
                        // This always runs, even after a failed upload or an exception. It
                        // refreshes the laser ID section, clears the waiting sign and marks the
                        // draft as holding a new OCR scan.
                        ShowLaserIDInfo();
                        FullWaitingSign.RemoveWaitingSign(this);
                        waitingSignRun = false;
                        IFinSaveDraftModel.Instance.IsNewScanOCR = true;
                    }
                });

                #endregion
            }
            catch (Exception ex)
            {
                // Failures before the uploads are queued also clear the waiting sign, so the page
                // is not left blocked.
                Helper.DebugError(this, ex);

                FullWaitingSign.RemoveWaitingSign(this);
                waitingSignRun = false;

            }
        }

        /// <summary>
        /// Maps three error codes to analytics events; any other code posts nothing. Age is the
        /// current year minus the birth year, so someone whose birthday has not yet come this year
        /// counts one year older. A null dob falls back to today's date, giving age 0.
        /// </summary>
        private void PostEventFail(string errorCode, DateTime? dob)
        {
            var nowdate = DateTime.Today;
            var age = nowdate.Year - (dob ?? DateTime.Now).Year;

            bool isFailAgeAndLoanTerm = errorCode == "M0560";
            bool isFailDOPALock = errorCode == "M0562";
            bool isFailBlackListWatchList = errorCode == "M0567";

            if (isFailAgeAndLoanTerm)
            {
                IFinHelper.TagPostEvent("FailAgeAndLoanTerm", "Age " + age);
            }
            else if (isFailDOPALock)
            {
                IFinHelper.TagPostEvent("FailDOPALock", "FAIL");
            }
            else if (isFailBlackListWatchList)
            {
                IFinHelper.TagPostEvent("FailBlacklistWatchlist", "FAIL");
            }
        }

        /// <summary>
        /// Sends the log summary for the draft's Transaction_ID. On an error result it queues a UI
        /// reaction on the main thread and returns false at once, without waiting for that
        /// navigation or alert. Any exception is logged and also returns false.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode)
        {
            try
            {
                var result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // IsUnsuccessPage is compared with true, so an error result without
                            // this flag shows the alert.
                            if (result.IsUnsuccessPage == true)
                            {
                                // Replaces the navigation stack with the unsuccess page so the
                                // user cannot go back to this page.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result);
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                    });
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
        /// An empty value returns false without changing the line color. Otherwise the result of
        /// IFinHelper's pattern check colors LaserEntry gray for a match or yellow for a mismatch,
        /// so calling this has a visible side effect.
        /// </summary>
        bool ValidateLaserIDPattern(string laserID)
        {
            if (IFinHelper.IsNoValue(laserID))
            {

                return false;
            }

            var validResult = IFinHelper.ValidateLaserIDPattern(laserID);
            if (validResult)
            {
                LaserEntry.ModeLineColor = ColorLineEntry.Gray;
                return true;
            }
            else
            {
                LaserEntry.ModeLineColor = ColorLineEntry.Yellow;
                return false;
            }
        }

        /// <summary>
        /// iOS gets the title list with an added empty entry, while other platforms get a list that
        /// includes the "please select" text.
        /// </summary>
        void SetPickerTitileName()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerTitleName.ItemsSource = IFinHelper.GetListLovNameAddEmpty("TITLE_NAME");
            }
            else
            {
                PickerTitleName.ItemsSource = IFinHelper.GetListLovName("TITLE_NAME", true, ifinpersonalinfopage1_pleaseselect_titlename);
            }
        }

        /// <summary>
        /// Decides whether the customer-info section is visible. Without an expiry date in the
        /// dropdown it hides the section and stops there.
        /// </summary>
        void ShowCustomerInfo()
        {
            try
            {

                if (dateDropdownControlExpire?.ReturnDate == null)
                {
                    IsCustomerInfo = false;
                    return;
                }
                // The expiry date is formatted with the Thai or English culture to match the
                // control's display mode. After the guard above, the empty branch is never taken.
                var expireDate = dateDropdownControlExpire?.ReturnDate == null ? string.Empty : dateDropdownControlExpire.ReturnDate.Value.ToString("yyyy-MM-dd", dateDropdownControlExpire.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng);

                // The && chain stops at the first failure, so ValidateLaserIDPattern runs, and
                // recolors the laser entry, only when both entries hold values.
                IsCustomerInfo = IFinHelper.ValidateNotNullWithoutRedLine(IDCardEntry)
                    && IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry)
                    && ValidateLaserIDPattern(LaserEntry.Text)
                    && !IFinHelper.IsNoValue(expireDate);


                // Reads the field just set through the property. The title is changed before
                // TagPostPageView receives this page.
                if (isCustomerInfo)
                {
                    //Change title when show customerInfo
                    Title = "IDCardInfo";
                    IFinHelper.TagPostPageView(this);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

            }
        }


        /// <summary>
        /// The laser ID section is shown only when both the face image and the card image are
        /// non-null and non-empty. A null or zero-length array for either one hides it and switches
        /// to the scan subtitle.
        /// </summary>
        void ShowLaserIDInfo()
        {
            try
            {
                if (IFinSaveDraftModel.Instance.IDcardHeadImageData == null || IFinSaveDraftModel.Instance.IDcardImageData == null)
                {
                    IsShowLaserIDInfo = false;
                    SubTitle = exiting_scanidcard_subtitle;
                }
                else if (IFinSaveDraftModel.Instance.IDcardHeadImageData.Length == 0 || IFinSaveDraftModel.Instance.IDcardImageData.Length == 0)
                {
                    IsShowLaserIDInfo = false;
                    SubTitle = exiting_scanidcard_subtitle;
                }
                else
                {
                    IsShowLaserIDInfo = true;
                    SubTitle = esig_idcardverify;
                }

                //Handle icon
                IDCardEntry.IsVisibleIcon = IsShowLaserIDInfo;

                // Runs whatever branch was taken above, so the customer-info state is re-evaluated
                // after every scan or refresh.
                ShowCustomerInfo();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

            }
        }

        /// <summary>
        /// Clears the names, both date dropdowns, the title picker selection and the laser ID. The
        /// ID entry and the image data in the draft are left as they are.
        /// </summary>
        private void ClearTextInputField()
        {
            FirstNameTH = string.Empty;
            LastNameTH = string.Empty;
            FirstNameEN = string.Empty;
            LastNameEN = string.Empty;
            dateDropdownControlExpire?.ReSetControl();
            dateDropdownControlDOB?.ReSetControl();

            // Selects the picker's first item; it assumes the list set by SetPickerTitileName is
            // non-empty.
            PickerTitleName.ctrPicker.SelectedIndex = 0;

            LaserEntry.Text = string.Empty;
        }

        #endregion
    }
}
