/*
 * A single e-signature form step that asks how many loans the customer already has approved and
 * binds this page to its own XAML. On first appearance it fills the picker's options, sets the
 * customer-status flags and pre-selects the choice stored in the shared draft model; later
 * appearances only re-check the Next button. Next runs a fixed chain: write the choice back to the
 * draft model, save the draft at this step's save point, capture the form as a JPEG and upload it,
 * then push ESignatureAccountInfoPage. Each stage runs only if the previous one succeeded. An
 * upload that reports error X09 is polled until it finishes or a configured timeout passes.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureAccountMoreInfoPage : ContentPage
    {

        private bool isNextButtonEnabled = false;
        /// <summary>
        /// Guards the one-time setup in OnAppearing, so returning to this page keeps the user's
        /// current selection instead of reloading it from the draft model. It also makes
        /// CheckEnableButton do nothing until that setup has finished.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Raises change notification by name because the page is its own BindingContext, so XAML
        /// bindings on this flag refresh when it is set.
        /// </summary>
        public bool IsPayrollCustomer
        {
            get => isPayrollCustomer; set
            {
                isPayrollCustomer = value;
                OnPropertyChanged("IsPayrollCustomer");
            }
        }
        public bool IsAUCustomer
        {
            get => isAUCustomer; set
            {
                isAUCustomer = value;
                OnPropertyChanged("IsAUCustomer");
            }
        }
        private Boolean isAUCustomer = false;
        private Boolean isPayrollCustomer = false;

        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled; set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }
        private int lastSavePoint = 6 + 1;   //ล่าสุด Step7
        private int numberOfLoan = 2 + 1;   //ล่าสุด Step3

        public ESignatureAccountMoreInfoPage()
        {
            try
            {
                InitializeComponent();
                {   //Status Bar
                    NavigationPage.SetHasNavigationBar(this, false);
                    // Builds a 6-step bar with step 2 as the current step.
                    Add_StepBarControl(6, 2, StepBarControl.StyleType.ActiveChecked);
                }
                // The page binds to itself, so the Is... properties above are what the XAML
                // bindings read.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Adds one DataModel per step from 1 to totalStep, and every step gets the same title. For
        /// totalStep 6 and iActive 2, steps 1 and 2 are active, only step 2 is current, and steps 3
        /// to 6 are inactive. "{0:#}" prints each number as plain digits ("1".."6"), which is safe
        /// here because i starts at 1. A 10-unit spacer is added under the bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            var stepBarDataModel = new System.Collections.Generic.List<StepBarControl.DataModel>();

            string stepTitle = BrasaRex.Resources.IFinResources.esig_candidateinfo3_4;

            for (int i = 1; i <= totalStep; i++)
            {
                stepBarDataModel.Add(new StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = String.Format("{0:#}", i),
                    DisplayTitle = stepTitle
                });
            }
            StackStatusBar.Children.Add(new StepBarControl(stepBarDataModel, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = nameof(BrasaRex.Resources.IFinResources.DeclareCreditRiskObligation);
                IFinHelper.TagPostPageView(this);
                // The order matters: the picker needs its items before PrefillData selects one.
                // isLoaded is set only after the prefill, so selection-change handlers that fire
                // during setup return early from CheckEnableButton. The button state is then
                // computed once, after the if block.
                if (!isLoaded)
                {
                    SetPickerLoanApprovedAmount();
                    CheckAUCustomers();
                    CheckPayrollCustomer();
                    PrefillData();
                    isLoaded = true;
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so BackButton_Clicked is the only way
        /// back from this page.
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
                // If the previous page on the stack is already the work-info page, it is popped
                // back to. Otherwise a new work-info page is pushed and the stack is trimmed
                // through PushAndRemoveNavigationStack.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureWorkInfoPage)
                {
                    await BrasaRex.Services.NavigationUtils.PopPage(this);
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureWorkInfoPage(), 0);
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Makes the photo-album copy happen at most once per page instance, even if Next is
        /// pressed again after a failed upload.
        /// </summary>
        private bool saveToPhotoAlbum1 = false;

        /// <summary>
        /// Renders ScrollViewContent to image bytes and passes them through ResizePhoto with 1080
        /// and 6000. The upload file name is draftId + "_iFIN_" + a yyyyMMddHHmmss timestamp in the
        /// English culture + "_" + docCode + ".jpg". Returns the upload result, or false if any
        /// step throws.
        /// </summary>
        private async Task<bool> CaptureScreenImage()
        {
            try
            {
                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(ScrollViewContent);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                if (!saveToPhotoAlbum1)
                {
                    await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                    saveToPhotoAlbum1 = true;
                }


                //Upload To Doc
                string draftId = IFinModel.Instance.DraftId;
                int sequence = 1;
                var docCode = "PLNECDG001D0016";
                var cifNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                var extension = "jpg";
                var fileName = draftId + "_iFIN_" + DateTime.Now.ToString("yyyyMMddHHmmss", Helper.CultureInfoEng) + "_" + docCode + "." + extension.ToLower();
                return await TryUploadDocToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);


            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }
        /// <summary>
        /// Makes one upload call, then branches on the result. No error returns true. Error M0507
        /// either replaces the stack with the unsuccess page or shows an alert, and returns false.
        /// Error X09 starts the polling loop below. Any other error returns false. The finally
        /// block removes the waiting sign on every path, including exceptions.
        /// </summary>
        private async Task<bool> TryUploadDocToDestination(string draftIdX, int sequenceX, byte[] fileBytesX, string docCodeX, string cifNoX, string fileNameX)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                string delayTimeoutMinConfig = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
                // The polling deadline is now plus DELAY_TIMEOUT_MIN minutes from system config; 5
                // is the fallback value passed to ObjToInt. For example, a config value of "3"
                // gives a deadline three minutes from now.
                DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(delayTimeoutMinConfig, 5));
                string draftId = draftIdX;
                int sequence = sequenceX;
                byte[] fileBytes = fileBytesX;
                var docCode = docCodeX;
                var cifNo = cifNoX;
                var fileName = fileNameX;
                ResultEntity result;

                do
                {
                    result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                    break;
                } while (false);

                if (!result.IsError())
                {
                    return true;
                }
                else if (result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                {
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1)
                        );
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                            await IFinHelper.ShowErrorDisplayAlert(this, result)
                        );
                    }

                    return false;
                }
                else if (result.IsError() && result.ErrorCode == "X09")
                {
                    // Polls every 5 seconds through IFinUploadDocumentToDestinationInterval. A
                    // ResultValue of "-1" re-sends the same file, 1 to 9 keeps waiting, and "10"
                    // ends the loop and counts as success. The deadline is checked before each
                    // wait, so the last poll can start up to 5 seconds before it expires. Once
                    // past the deadline, a network error tagged X09 is shown and the method
                    // returns false.
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity
                            {
                                ErrorCode = "X09",
                                ErrorMessage = BrasaRex.Resources.StringResources.error_message_network + " (X09)"
                            };

                            Device.BeginInvokeOnMainThread(async () =>
                                await ErrorUtils.ShowErrorDialog(this, result)
                            );
                            return false;
                        }

                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.IFinUploadDocumentToDestinationInterval();
                        if (result.ResultValue == "-1")
                        {
                            result = await PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                        }
                        else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9)
                        {
                            continue;
                        }
                        else if (result.ResultValue == "10")
                        {
                            break;
                        }
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The work runs inside BeginInvokeOnMainThread, so the handler returns at once. Exceptions
        /// in the async body are caught by the inner try, not the outer one.
        /// </summary>
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // SaveData runs first so the draft saved next already holds the picker's
                        // choice.
                        SaveData();
                        bool isSuccess = true;
                        FullWaitingSign.ShowWaitingSign(this);
                        if (isSuccess)
                        {
                            // lastSavePoint records which step the draft has reached.
                            isSuccess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                        }
                        if (isSuccess)
                        {
                            isSuccess = await CaptureScreenImage();
                        }
                        if (isSuccess)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureAccountInfoPage());

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                        }

                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// iOS gets the CREDIT_LOAN names with an empty entry added. Other platforms use
        /// GetListLovName with the "กรุณาเลือก" text and two flags.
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

        /// <summary>
        /// A Customer_Status that is null or empty leaves IsAUCustomer unchanged. Otherwise the
        /// flag is true only for "AU", compared case-insensitively through ToUpper.
        /// </summary>
        void CheckAUCustomers()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU")
                {
                    IsAUCustomer = true;
                }
                else
                {
                    IsAUCustomer = false;
                }
            }
        }

        /// <summary>
        /// Works the same way as CheckAUCustomers, but matches "PAYROLL".
        /// </summary>
        void CheckPayrollCustomer()
        {
            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL")
                {
                    IsPayrollCustomer = true;
                }
                else
                {
                    IsPayrollCustomer = false;
                }
            }
        }

        /// <summary>
        /// Turns the stored TotalApprovedLoan code into the picker label, in the reverse direction
        /// of SaveData. For example, 3 selects "2". A code of 0 selects a single space. A code
        /// outside 0 to 5 leaves the empty string, so no listed item matches.
        /// </summary>
        private void PrefillData()
        {
            var prefetchData = string.Empty;

            switch (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan)
            {
                case 0:
                    prefetchData = " ";
                    break;
                case 1:
                    prefetchData = "ไม่มี";
                    break;
                case 2:
                    prefetchData = "1";
                    break;
                case 3:
                    prefetchData = "2";
                    break;
                case 4:
                    prefetchData = "3";
                    break;
                case 5:
                    prefetchData = "มากกว่า 3";
                    break;
            }

            PickerLoanApprovedAmount.ctrPicker.SelectedItem = prefetchData;
        }

        /// <summary>
        /// Clears the button first, so it is re-enabled only when the picker passes validation. A
        /// failed check also sends the FailCreditRiskObligation analytics event.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                if (!isLoaded)
                {
                    return;
                }

                IsNextButtonEnabled = false;
                bool isPass = true;

                if (isPass)
                {
                    isPass = IFinHelper.ValidateNotNullWithoutRedLine(PickerLoanApprovedAmount);
                    if (!isPass) IFinHelper.TagPostEvent("FailCreditRiskObligation", "FAIL");
                }
                if (isPass)
                {
                    IsNextButtonEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Turns the selected label back into a code from 1 to 5. For example, "มากกว่า 3" becomes
        /// 5. Any other value becomes 0, including no selection and the single space PrefillData
        /// uses for 0.
        /// </summary>
        private void SaveData()
        {
            try
            {
                int approvedLoanIndex = 0;
                switch (Helper.ObjToStr(PickerLoanApprovedAmount.ctrPicker.SelectedItem))
                {
                    case "ไม่มี": approvedLoanIndex = 1; break;
                    case "1": approvedLoanIndex = 2; break;
                    case "2": approvedLoanIndex = 3; break;
                    case "3": approvedLoanIndex = 4; break;
                    case "มากกว่า 3": approvedLoanIndex = 5; break;
                    default: approvedLoanIndex = 0; break;
                }

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan = approvedLoanIndex;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void PickerLoanApprovedAmount_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// After the picker loses focus, a valid selection shows the data label with a green line.
        /// An invalid one shows a red line and the placeholder instead. The button state is then
        /// re-checked.
        /// </summary>
        private void PickerLoanApprovedAmount_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerLoanApprovedAmount.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerLoanApprovedAmount);
                PickerLoanApprovedAmount.ModeLineColor = PickerLoanApprovedAmount.lblDisplayData.IsVisible
                    ? ColorLineEntry.SelectionGreen
                    : ColorLineEntry.SelectionRed;
                PickerLoanApprovedAmount.lblDisplayPlaceholder.IsVisible = !PickerLoanApprovedAmount.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
