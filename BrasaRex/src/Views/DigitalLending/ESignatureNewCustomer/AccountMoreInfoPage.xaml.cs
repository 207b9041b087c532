/*
 * Runs one data-entry step of a new-customer e-signature flow, where the user picks how many
 * approved loans they hold from a CREDIT_LOAN list. On first appearance the page fills the picker,
 * reads the customer status and restores any earlier answer from the shared IFinSaveDraftModel
 * singleton. Each picker change re-validates and toggles the bound Next button. Next writes the
 * answer back as a numeric code, saves the draft, captures the page as an image and uploads it,
 * and only if every step succeeds moves on to a FATCA page or an account page. The upload handles
 * a timeout code by polling a status call until it completes or a configured deadline passes.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.BO;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Util;
using BrasaRex.Values;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.Structures;
using BrasaRex.Template;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Fatca;
using BrasaRex.Values.DigitalLenGlobal;


namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountMoreInfoPage : ContentPage
    {
        /// <summary>
        /// Backing field for IsNextButtonEnabled; only CheckEnableButton changes it, and XAML reads
        /// it through the property.
        /// </summary>
        private bool isNextButtonEnabled;

        /// <summary>
        /// False until the first OnAppearing finishes its setup; it makes that setup run once and
        /// keeps CheckEnableButton from acting earlier.
        /// </summary>
        private bool isLoaded;

        private bool isAUCustomer;

        private bool isPayrollCustomer;

        /// <summary>
        /// Set after the first album save so that pressing Next again on the same page instance
        /// uploads without saving another copy to the album.
        /// </summary>
        private bool saveToPhotoAlbum1 = false;

        /// <summary>
        /// Each setter raises OnPropertyChanged so bindings on this page (BindingContext is the
        /// page itself) refresh.
        /// </summary>
        public bool IsPayrollCustomer
        {
            get => isPayrollCustomer;
            set
            {
                isPayrollCustomer = value;
                OnPropertyChanged(nameof(IsPayrollCustomer));
            }
        }

        public bool IsAUCustomer
        {
            get => isAUCustomer;
            set
            {
                isAUCustomer = value;
                OnPropertyChanged(nameof(IsAUCustomer));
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


        // UI Automation ----------------------------------
        public string PageAccountMoreInfoPage { get; } = "PageAccountMoreInfoPage";
        /// <summary>
        /// Each of these returns its own name as a fixed string, so the XAML can bind element
        /// identifiers to them.
        /// </summary>
        public string BtnNavigationClose { get; } = "BtnNavigationClose";
        public string StkStatusBar { get; } = "StkStatusBar";
        public string ScrollPage { get; } = "ScrollPage";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblSubTitlePage { get; } = "LblSubTitlePage";
        public string LblAmountLoan { get; } = "LblAmountLoan";
        public string PkrAmountLoan { get; } = "PkrAmountLoan";
        public string BtnNextPage { get; } = "BtnNextPage";

        // UI Automation ----------------------------------


        private int lastSavePoint = 7; // เป็นค่าล่าสุดของ Page นี้
        private int numberOfLoan = 3;

        /// <summary>
        /// Builds the XAML controls, hides the navigation bar and adds the step indicator before
        /// the page binds to itself.
        /// </summary>
        public AccountMoreInfoPage()
        {
            try
            {
                InitializeComponent();

                // hide navigation bar
                NavigationPage.SetHasNavigationBar(this, false);
                // With 6 steps and active index 2, steps 1 and 2 are marked active, step 2 is the
                // current one, and steps 3 to 6 stay inactive.
                this.Add_StepBarControl(6, 2, Custom.StepBarControl.StyleType.ActiveChecked);


                // Binding to the page itself is what lets the XAML read IsNextButtonEnabled,
                // IsAUCustomer and IsPayrollCustomer.
                BindingContext = this;
            }
            catch (Exception errMsg)
            {
                // Errors are only logged, so a failure here can leave the page partly built rather
                // than failing navigation.
                Helper.DebugError(this, errMsg);
            }
        }

        /// <summary>
        /// Builds totalStep step models, all with the same title text, and appends the resulting
        /// StepBarControl to StackStatusBar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, BrasaRex.Views.DigitalLending.Custom.StepBarControl.StyleType styleX)
        {
            List<BrasaRex.Views.DigitalLending.Custom.StepBarControl.DataModel> listStep = new List<Custom.StepBarControl.DataModel>();
            string strStepText = IFinResources.esig_candidateinfo3_4;
            // Runs from 1 to totalStep inclusive; the "#" format prints i as plain digits, so step
            // 3 shows "3".
            for (int i = 1; i <= totalStep; i++)
            {
                listStep.Add(new Custom.StepBarControl.DataModel
                {
                    IsActive = (i <= iActive),
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = strStepText
                });
            }

            StackStatusBar.Children.Add(new Custom.StepBarControl(listStep, styleX));
            // A 10-unit spacer placed after the step bar.
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });  // หลอกด้วย BoxView
        }


        /// <summary>
        /// Both branches load the CREDIT_LOAN list. iOS gets the list with an empty entry added,
        /// while other platforms pass a placeholder text and flags to GetListLovName.
        /// </summary>
        private void SetPickerLoanApprovedAmount()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerLoanApprovedAmount.ItemsSource = IFinHelper.GetListLovNameAddEmpty("CREDIT_LOAN");
            }
            else
            {
                PickerLoanApprovedAmount.ItemsSource = IFinHelper.GetListLovName("CREDIT_LOAN", true, "กรุณาเลือก", false);
            }
        }

        private void CheckAUCustomers()
        {
            // When the status has no value, IsAUCustomer keeps its previous value, which is false
            // on a new page. The match ignores case.
            if (!Helper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsAUCustomer = "AU".Equals(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status, StringComparison.OrdinalIgnoreCase);
            }
        }

        private void CheckPayrollCustomer()
        {
            // Uses string.IsNullOrEmpty, not Helper.IsNoValue as the AU check does; ToUpper makes
            // "payroll" or "Payroll" count as payroll too.
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsPayrollCustomer = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL";
            }
        }

        /// <summary>
        /// Turns the stored TotalApprovedLoan code into the picker label to preselect. For example,
        /// code 3 becomes "2" and code 4 becomes "3". Any code outside 0 to 5 leaves string.Empty.
        /// </summary>
        private void PrefillData()
        {
            string totalApprovedLoanStaus = string.Empty;
            switch (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan)
            {
                case 0:
                    // Code 0 selects a single space, not an empty string.
                    totalApprovedLoanStaus = " ";
                    break;
                case 1:
                    totalApprovedLoanStaus = "ไม่มี";
                    break;
                case 2:
                    totalApprovedLoanStaus = "1";
                    break;
                case 3:
                    totalApprovedLoanStaus = "2";
                    break;
                case 4:
                    totalApprovedLoanStaus = "3";
                    break;
                case 5:
                    totalApprovedLoanStaus = "มากกว่า 3";
                    break;
            }

            // prefill value
            PickerLoanApprovedAmount.ctrPicker.SelectedItem = totalApprovedLoanStaus;
        }

        /// <summary>
        /// Does nothing until isLoaded is true. It then clears the button and sets it again only if
        /// the picker passes validation.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                if (!isLoaded)
                {
                    return;
                }

                // true means valid, false means invalid
                IsNextButtonEnabled = false;

                // Starts true and is narrowed by each check in turn, so further checks can be
                // added as extra guarded blocks.
                bool valueEntryValid = true;

                // Check Entry Valid
                if (valueEntryValid)
                {
                    valueEntryValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerLoanApprovedAmount);
                    if (!valueEntryValid)
                    {
                        // A tracking event is posted each time validation fails, including on
                        // every appearance while the picker is still empty.
                        IFinHelper.TagPostEvent("FailCreditRiskObligation", "FAIL");
                    }
                }

                if (valueEntryValid)
                {
                    IsNextButtonEnabled = true;
                }
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
            }
        }


        /// <summary>
        /// Does the reverse of PrefillData, turning the selected label back into a code. For
        /// example, "1" gives 2 and "3" gives 4. Any label not listed here leaves 0.
        /// </summary>
        private void SaveData()
        {
            try
            {

                var totalApprovedLoan = 0;

                switch (Helper.ObjToStr(PickerLoanApprovedAmount.ctrPicker.SelectedItem))
                {
                    case "":
                        totalApprovedLoan = 0;
                        break;
                    case "ไม่มี":
                        totalApprovedLoan = 1;
                        break;
                    case "1":
                        totalApprovedLoan = 2;
                        break;
                    case "2":
                        totalApprovedLoan = 3;
                        break;
                    case "3":
                        totalApprovedLoan = 4;
                        break;
                    case "มากกว่า 3":
                        totalApprovedLoan = 5;
                        break;
                }

                // Writes into the shared draft singleton, which IFinSaveDraft sends to the back
                // end in NextButton_OnClicked.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan = totalApprovedLoan;
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
            }
        }

        /// <summary>
        /// Renders ScrollViewContent to bytes, passes them to ResizePhoto with 1080 and 6000, and
        /// saves a copy to the photo album once. It then names the file and uploads it, returning
        /// the upload result.
        /// </summary>
        private async Task<bool> CaptureScreenImage()
        {
            try
            {
                var fileBytesX = DependencyService.Get<ICaptureService>().ToImageData(ScrollViewContent);
                fileBytesX = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytesX, 1080, 6000);

                if (saveToPhotoAlbum1 == false)
                {
                    await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytesX, "Dalviro");
                    saveToPhotoAlbum1 = true;
                }

                // Upload to Destination
                string draftIdX = IFinModel.Instance.DraftId;
                var sequenceX = 1;
                byte[] fileBytesx = fileBytesX;
                string docCodeX = "PLNECDG001D0016";
                string cifNoX = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                string fileExtensionX = "jpg";
                // Formatted with Helper.CultureInfoEng, so the timestamp in the file name does not
                // follow the device's culture settings.
                string captureDateX = DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng);
                // The name follows the pattern draftId_iFIN_yyyyMMddHHmmss_docCode.jpg.
                string fileNameX = draftIdX + "_" + "iFIN" + "_" + captureDateX + "_" + docCodeX + "." + fileExtensionX.ToLower();

                return await TryUploadDocToDestination(draftIdX, sequenceX, fileBytesx, docCodeX, cifNoX, fileNameX);
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
                // Any failure during capture, resize or album save returns false, which stops the
                // Next flow.
                return false;
            }
        }

        /// <summary>
        /// Uploads the image once. Success gives true. Error M0507 shows a result page or an alert
        /// and gives false. Error X09 enters a polling loop bounded by a deadline. Any other error
        /// gives false without an alert here.
        /// </summary>
        private async Task<bool> TryUploadDocToDestination(string draftIdX, int sequenceX, byte[] fileBytesX, string docCodeX, string cifNoX, string fileNameX)
        {
            try
            {
                // The finally block removes this waiting sign on every exit, including the early
                // returns below.
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                // start: อัพโหลด screenshot ครั้งที่ 1
                string delayJsonDeclareCredit = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                // The deadline is now plus DELAY_TIMEOUT_MIN minutes. A config value of "3" gives
                // three minutes, and an unreadable one falls back to the 5 passed as default.
                var expireTimeDeclareCredit = DateTime.Now.AddMinutes(Helper.ObjToInt(delayJsonDeclareCredit, 5));

                string draftId = draftIdX;
                int sequence = sequenceX;
                byte[] fileBytes = fileBytesX;
                string docCode = docCodeX;
                string cifNo = cifNoX;
                string fileName = fileNameX;

                ResultEntity result;
                bool isRun = true;

                result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                if (isRun && !result.IsError())
                {
                    return true;
                }
                else if (isRun && result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                {
                    // IsUnsuccessPage is read through .Value, so this branch expects the server to
                    // fill it whenever it returns M0507.
                    if (result.IsUnsuccessPage.Value)
                    {
                        // The navigation is posted to the main thread and not awaited, so false is
                        // returned before the new page appears.
                        Device.BeginInvokeOnMainThread(async () => {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    isRun = false;
                    return false;
                }
                else if (isRun && result.IsError() && result.ErrorCode == "X09")
                {
                    // กรณี Time out โทรเช็คสถานะว่าระบบมีการทำงานเป็นอย่างไร
                    while (true)
                    {
                        // Checked before each wait. Once past the deadline, the result is replaced
                        // with a network error tagged X09, shown in a dialog, and the upload is
                        // reported as failed.
                        if (DateTime.Now > expireTimeDeclareCredit)
                        {
                            // แจ้ง Alert: ข้อความ Network Error แล้วออกจาก Process
                            result = new ResultEntity { ErrorCode = "X09", ErrorMessage = StringResources.error_message_network + " (X09)" };
                            Device.BeginInvokeOnMainThread(async () => {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            return false;
                        }

                        // Five seconds between status checks; with the default five-minute
                        // deadline that allows about sixty polls.
                        await Task.Delay(5000);

                        // The status call reports through ResultValue. "-1" triggers a fresh
                        // upload, values 1 to 9 mean still in progress, and "10" means done. Any
                        // other value simply loops again.
                        result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestinationInterval();
                        if (result.ResultValue == "-1")
                        {
                            result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                        }
                        else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
                        {
                            // still in progress
                            continue;
                        }
                        else if (result.ResultValue == "10")
                        {
                            // upload complete
                            break;
                        }
                    }

                    // Reached only through the break on status "10".
                    return true;
                }


                return false;
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
                return false;
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }


        /// <summary>
        /// Title and page-view tagging run on every appearance. The data setup runs only on the
        /// first.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Title = "DeclareCreditRiskObligation";
                IFinHelper.TagPostPageView(this);

                if (!isLoaded)
                {
                    // The item list must be set before PrefillData selects an item. isLoaded is
                    // set last, so selection events raised during setup reach CheckEnableButton
                    // and return early.
                    SetPickerLoanApprovedAmount();
                    CheckAUCustomers();
                    CheckPayrollCustomer();
                    PrefillData();
                    isLoaded = true;
                }

                // Runs on every appearance, so returning to this page re-evaluates the button
                // against the current selection.
                CheckEnableButton();

            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
            }

        }
        /// <summary>
        /// Returning true consumes the hardware back button, so leaving the page is possible only
        /// through BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Pops back when the page below is a WorkInfoPage. Otherwise it pushes a new WorkInfoPage
        /// and clears the stack. With only one page on the stack the index lookup throws, and the
        /// catch block also goes to WorkInfoPage.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is WorkInfoPage)
                {
                    await NavigationUtils.PopPage(this);
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new WorkInfoPage());
                }
            }
            catch (Exception errorX)
            {
                Helper.DebugError(this, errorX);
                await NavigationUtils.PushAndRemoveNavigationStack(this, new WorkInfoPage());
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Posts the whole Next sequence to the main thread, so this handler returns at once.
        /// </summary>
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        SaveData();

                        // Each step runs only if the one before returned true. The first false
                        // skips every later step and removes the waiting sign.
                        bool runVorNa = true;
                        // save to back-end before capture screenshot
                        BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                        if (runVorNa)
                        {
                            // The draft, holding the code just written by SaveData, is saved with
                            // lastSavePoint before the screenshot is taken and uploaded.
                            runVorNa = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                        }

                        if (runVorNa)
                        {
                            runVorNa = await CaptureScreenImage();
                        }

                        if (!runVorNa)
                        {
                            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        }

                        // DoFatcaFlag picks exactly one next page: this branch or the one below,
                        // never both, since each sets runVorNa to false.
                        if (runVorNa && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new FatcaQAPage());
                            runVorNa = false;
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        }

                        if (runVorNa && !IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new AccountInfoPage());
                            runVorNa = false;
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                    catch (Exception errMsg)
                    {
                        Helper.DebugError(this, errMsg);
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
            }
        }


        private void PickerLoanApprovedAmount_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                // Re-checks the button on every picker selection change.
                CheckEnableButton();
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
            }

        }

        private void PickerLoanApprovedAmount_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // A valid selection shows the selected value with a green line. An invalid one
                // hides it, shows the placeholder and removes the line colour.
                PickerLoanApprovedAmount.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerLoanApprovedAmount);
                PickerLoanApprovedAmount.ModeLineColor = (PickerLoanApprovedAmount.lblDisplayData.IsVisible) ? BrasaRex.Views.Custom.ColorLineEntry.Green : BrasaRex.Views.Custom.ColorLineEntry.None;
                PickerLoanApprovedAmount.lblDisplayPlaceholder.IsVisible = !PickerLoanApprovedAmount.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception errMsg)
            {
                Helper.DebugError(this, errMsg);
            }
        }
    }
}
