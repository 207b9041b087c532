/*
 * Drives one step of the e-signature loan flow, where the customer reviews the loan figures, picks
 * a payment due date and a mailing address and ticks two term checkboxes. On first appearance the
 * page fills the due-date picker, loads the saved draft values into bound properties and restores
 * the checkbox and radio states. CheckEnableButton keeps the Next button off until both terms are
 * ticked, a due date is chosen and one address is selected. Next submits the consent and then runs
 * a chain of remote steps in a fixed order, stopping at the first failure. The page then opens the
 * review page, and Back picks the previous page from the saved draft.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Fatca;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.Custom;
using static BrasaRex.Views.DigitalLending.Custom.StepBarControl;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountInfoPage : ContentPage
    {
        /// <summary>
        /// Each of these properties returns its own name as a constant string.
        /// </summary>
        public string PageAccountInfoPage { get; } = "PageAccountInfoPage";
        public string BtnNavigationBack { get; } = "BtnNavigationBack";

        public string StkStatusBar { get; } = "StkStatusBar";
        public string ScrollPage { get; } = "ScrollPage";

        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblSubTitlePage { get; } = "LblSubTitlePage";

        public string LblLoanInfo { get; } = "LblLoanInfo";
        public string LblLoanEdit { get; } = "LblLoanEdit";
        public string BtnLoanEdit { get; } = "BtnLoanEdit";

        public string LblLoanRequest { get; } = "LblLoanRequest";
        public string EtyLoanRequest { get; } = "EtyLoanRequest";

        public string LblLoanInstallment { get; } = "LblLoanInstallment";
        public string EtyLoanInstallment { get; } = "EtyLoanInstallment";
        public string PkrLoanInstallment { get; } = "PkrLoanInstallment";

        public string LblLoanInstallmentPerMonth { get; } = "LblLoanInstallmentPerMonth";
        public string EtyLoanInstallmentPerMonth { get; } = "EtyLoanInstallmentPerMonth";

        public string LblLoanInterestRate { get; } = "LblLoanInterestRate";
        public string EtyLoanInterestRate { get; } = "EtyLoanInterestRate";

        public string BoxViewSeparateLine { get; } = "BoxViewSeparateLine";

        public string LblOpenLoanAccount { get; } = "LblOpenLoanAccount";
        public string LblOpenLoanAccountDeduct { get; } = "LblOpenLoanAccountDeduct";

        public string LblDueDate { get; } = "LblDueDate";
        public string PkrDueDate { get; } = "PkrDueDate";

        public string LblMailingAddress { get; } = "LblMailingAddress";

        public string LblMailingCurrentAddress { get; } = "LblMailingCurrentAddress";
        public string RdoBtnMailingCurrentAddress { get; } = "RdoBtnMailingCurrentAddress";

        public string LblMailingOfficeAddress { get; } = "LblMailingOfficeAddress";
        public string RdoBtnMailingOfficeAddress { get; } = "RdoBtnMailingOfficeAddress";

        public string ChkBoxOpenAccount { get; } = "ChkBoxOpenAccount";
        public string ChkBoxDeduct { get; } = "ChkBoxDeduct";

        public string LblRemark { get; } = "LblRemark";

        public string BtnNextPage { get; } = "BtnNextPage";
        /// <summary>
        /// Backing fields for the bindable properties below; each setter calls OnPropertyChanged so
        /// XAML bindings on this page (BindingContext is the page itself) refresh.
        /// </summary>
        private bool isNextButtonEnabled;
        /// <summary>
        /// Stays false until OnAppearing has done its first-time setup; CheckEnableButton does
        /// nothing while it is false.
        /// </summary>
        private bool isLoaded;
        private bool isAUCustomer;
        private bool isShowOccupationInfo;
        private string loanAmount;
        private string installmentPeriod;
        private string interestRate;
        private string installment;
        private bool mailingIsCurrentAddress;
        /// <summary>
        /// Set once a term document download succeeds and kept for the page's lifetime, so a
        /// repeated Next tap skips a download that already finished.
        /// </summary>
        private bool saveToPhotoAlbum1;
        private bool saveToPhotoAlbum2;
        /// <summary>
        /// Save point passed to IFinSaveDraft when the draft is stored from NextButton_OnClicked.
        /// </summary>
        private int lastSavePoint = 9;

        public string Installment
        {
            get { return installment; }
            set
            {
                installment = value;
                OnPropertyChanged(nameof(Installment));
            }
        }

        public string InterestRate
        {
            get { return interestRate; }
            set
            {
                interestRate = value;
                OnPropertyChanged(nameof(InterestRate));
            }
        }

        public string InstallmentPeriod
        {
            get { return installmentPeriod; }
            set
            {
                installmentPeriod = value;
                OnPropertyChanged(nameof(InstallmentPeriod));
            }
        }

        public string LoanAmount
        {
            get { return loanAmount; }
            set
            {
                loanAmount = value;
                OnPropertyChanged(nameof(LoanAmount));
            }
        }

        public bool IsShowOccupationInfo
        {
            get { return isShowOccupationInfo; }
            set
            {
                isShowOccupationInfo = value;
                OnPropertyChanged(nameof(IsShowOccupationInfo));
            }
        }

        public bool IsAUCustomer
        {
            get { return isAUCustomer; }
            set
            {
                isAUCustomer = value;
                OnPropertyChanged(nameof(IsAUCustomer));
            }
        }

        public bool MailingIsCurrentAddress
        {
            get { return mailingIsCurrentAddress; }
            set
            {
                mailingIsCurrentAddress = value;
                OnPropertyChanged(nameof(MailingIsCurrentAddress));
            }
        }

        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        /// <summary>
        /// Builds the step bar, then subscribes to checkbox messages so that ticking a term re-runs
        /// CheckEnableButton. Binding to the page itself is set last, after the controls exist.
        /// </summary>
        public AccountInfoPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                // Six steps with step 3 current, so steps 1 to 3 show as active.
                Add_StepBarControl(6, 3, StepBarControl.StyleType.ActiveChecked);

                MessagingCenter.Subscribe<TermCheckedBox>(
                            this, "esignature-checkbox-action",
                            (sender) =>
                            {
                                IFinHelper.TagPostElement("JadHaiTandCs", "Y");
                                CheckEnableButton();
                            });

                MessagingCenter.Subscribe<TermCheckedBox>(
                            this, "esignature-openterm-action",
                            (sender) =>
                            {

                            });

                BindingContext = this;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds one DataModel per step and adds the bar plus a 10-unit spacer to StackStatusBar.
        /// For totalStep 6 and iActive 3, steps 1 to 3 get IsActive, only step 3 gets
        /// IsCurrentStep, and every step shares the same title. "{0:#}" renders 1 to 6 as "1" to
        /// "6"; it would give an empty string for zero, but the loop starts at 1.
        /// </summary>
        void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> ListStep = new List<StepBarControl.DataModel>();
            string title = IFinResources.esig_loaninfo;

            for (int i = 1; i <= totalStep; i++)
            {
                ListStep.Add(new StepBarControl.DataModel
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = string.Format("{0:#}", i),
                    DisplayTitle = title,
                });
            }

            StackStatusBar.Children.Add(new StepBarControl(ListStep, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        /// <summary>
        /// Posts one log-summary record for the current transaction and returns whether it
        /// succeeded, so NextButton_OnClicked can stop its chain. On an error result or exception
        /// it removes the waiting sign itself before returning false, and the callers rely on that.
        /// The error page or alert is queued on the main thread and is not awaited.
        /// </summary>
        async Task<bool> InsertLogSummary(string idCode)
        {
            try
            {
                ResultEntity insertLogSummaryResult = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");
                if (insertLogSummaryResult.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // IsUnsuccessPage is compared with true, as NextButton_OnClicked does, so an
                        // error result without the flag shows the alert.
                        if (insertLogSummaryResult.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(insertLogSummaryResult), 1);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, insertLogSummaryResult, false);
                        }
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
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
                FullWaitingSign.RemoveWaitingSign(this);
                return false;
            }
        }

        /// <summary>
        /// Fills the due-date picker from the same list of values on both platforms. iOS gets the
        /// list with an empty first entry, and other platforms get it with the "please select" text
        /// as a placeholder. This must run before PrefillData so that a saved SelectedItem can
        /// match an item.
        /// </summary>
        private void SetPickerPaymentDueDate()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                this.PickerPaymentDueDate.ItemsSource = IFinHelper.GetListLovNameAddEmpty("PAY_DUE_DATE_MONTH");
            }
            else
            {
                this.PickerPaymentDueDate.ItemsSource = IFinHelper.GetListLovName("PAY_DUE_DATE_MONTH", true, IFinResources.esig_pleaseselect_duedate, false);
            }
        }

        /// <summary>
        /// Copies the saved draft into the picker and the four display properties. Type "1" selects
        /// the fixed literal item, and type "2" selects the stored month text, with a null month
        /// treated as an empty string.
        /// </summary>
        private void PrefillData()
        {
            try
            {
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type == "1")
                {
                    PickerPaymentDueDate.SelectedItem = "ทุกสิ้นเดือน";
                }

                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type == "2")
                {
                    PickerPaymentDueDate.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month ?? string.Empty;
                }

                // "#,#" with the invariant culture groups thousands with commas, so 150000 becomes
                // "150,000". A value of 0 renders as an empty string under this format.
                LoanAmount = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", CultureInfo.InvariantCulture);
                InstallmentPeriod = string.Format("{0} เดือน", Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term));
                InterestRate = string.Format("{0}%", Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest));
                Installment = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", CultureInfo.InvariantCulture);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Sets IsNextButtonEnabled from three checks, each run only if the previous one passed.
        /// Both term boxes must be true, the picker must hold a value, and at least one address
        /// radio must be checked. The button is forced off first, so a failed check or an exception
        /// leaves it disabled.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                // Events raised during construction or the first-time setup arrive before the
                // controls are filled, so they are ignored until OnAppearing finishes its setup.
                if (!isLoaded)
                {
                    return;
                }

                IsNextButtonEnabled = false;
                bool isValid = true;

                if (isValid)
                {
                    isValid = (Term70.Checked == true && Term65.Checked == true);
                }

                if (isValid)
                {
                    isValid = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDueDate);
                }

                if (isValid)
                {
                    IsNextButtonEnabled = this.RadioButtonCurrentAddress.Checked || this.RadioButtonOfficeAddress.Checked;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Writes the picker and mailing choices back to the draft model before IFinSaveDraft
        /// stores it. Any picker value other than the fixed literal is saved as type "2", and in
        /// both cases the selected text goes into Pay_Due_Date_Month. The radios are then set again
        /// so that they match MailingIsCurrentAddress.
        /// </summary>
        private void SaveData()
        {
            try
            {
                if (IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDueDate))
                {
                    if ("ทุกสิ้นเดือน".Equals(Helper.ObjToStr(PickerPaymentDueDate.SelectedItem)))
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type = "1";
                    }
                    else
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type = "2";
                    }
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month = Helper.ObjToStr(PickerPaymentDueDate.SelectedItem);
                }

                // Address code "01" goes with the current address and "02" with the office
                // address, the same codes OnAppearing reads back.
                if (MailingIsCurrentAddress)
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address = "01";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address_Des = IFinResources.esig_currentaddress;
                    this.RadioButtonCurrentAddress.Checked = true;
                    this.RadioButtonOfficeAddress.Checked = false;
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address = "02";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address_Des = IFinResources.esig_officeaddress;
                    this.RadioButtonOfficeAddress.Checked = true;
                    this.RadioButtonCurrentAddress.Checked = false;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Restores the two term checkboxes from the saved term state. Term65 maps to JadHaiWowTerm
        /// and Term70 to AutoDebitTerm, the same pairing NextButton_OnClicked saves.
        /// </summary>
        private void OnLoadSaveTermAndCon()
        {
            this.Term65.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.JadHaiWowTerm;
            this.Term70.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.AutoDebitTerm;
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = "LoanInfo";
                IFinHelper.TagPostPageView(this);

                // The setup runs once per page instance, so coming back to this page keeps what
                // the user changed instead of reloading the draft.
                if (isLoaded == false)
                {
                    SetPickerPaymentDueDate();
                    PrefillData();
                    OnLoadSaveTermAndCon();

                    // isLoaded is set before the radios are changed below, so radio events raised
                    // from here already reach CheckEnableButton.
                    isLoaded = true;

                    bool isProcess = true;

                    // Picks the mailing address from the saved code. "01" selects current, "02"
                    // selects office, and any other value, including null, falls back to current.
                    if (isProcess)
                    {
                        if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address == "01")
                        {
                            this.MailingIsCurrentAddress = true;
                            this.RadioButtonCurrentAddress.Checked = true;
                            this.RadioButtonOfficeAddress.Checked = false;
                            isProcess = false;
                        }
                    }

                    if (isProcess)
                    {
                        if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address == "02")
                        {
                            this.MailingIsCurrentAddress = false;
                            this.RadioButtonOfficeAddress.Checked = true;
                            this.RadioButtonCurrentAddress.Checked = false;
                            isProcess = false;
                        }
                    }

                    if (isProcess)
                    {
                        this.MailingIsCurrentAddress = true;
                        this.RadioButtonCurrentAddress.Checked = true;
                        this.RadioButtonOfficeAddress.Checked = false;
                        isProcess = false;
                    }
                }

                // Runs on every appearance, so the button state is rechecked after returning from
                // another page.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so only BackButton_Clicked navigates
        /// back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// If the page below this one in the stack is one of the three possible previous steps, it
        /// pops to that page. Otherwise it replaces the stack with the page the draft says comes
        /// before this step. DoFatcaFlag leads to FatcaQAPage. Without it, income under 30000 leads
        /// to AccountMoreInfoPage, and 30000 or more leads to WorkInfoPage. For example, income
        /// 25000 without the flag goes to AccountMoreInfoPage. The finally block always removes the
        /// waiting sign.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;

                // The count check guarantees that index Count - 2 exists before the stack is read.
                if (isProcess && Navigation.NavigationStack.Count > 1)
                {
                    if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is FatcaQAPage
                        || Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is AccountMoreInfoPage
                        || Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is WorkInfoPage)
                    {
                        isProcess = false;
                        await NavigationUtils.PopPage(this);
                    }
                }

                if (isProcess && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new FatcaQAPage(), 0);
                }

                if (isProcess && (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag == false && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income < 30000))
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new AccountMoreInfoPage(), 0);
                }

                if (isProcess && (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag == false && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income >= 30000))
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new WorkInfoPage(), 0);
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Runs the submit chain in a fixed order, and each step runs only while isProcess is still
        /// true. It submits the consent with both checkbox values, posts log summaries "EIFIN005"
        /// then "EIFIN006", saves the draft, downloads the two term documents, and finally pushes
        /// ApplicationReviewPage. Every failing branch removes the waiting sign. On success the
        /// sign stays up until the review page has been pushed.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;
                // Sets the draft GUID before it is read on the next lines and sent with the
                // consent.
                IFinHelper.SetESignSaveAllDataModelGUID();
                long? T_ID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                string guid = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;
                bool? jadHaiWowTerm = this.Term65.Checked,
                      autoDebitTerm = this.Term70.Checked;
                ResultEntity submitConsent = await PrinoMex.Current.Connection.NewESignatureSubmitConsent(T_ID, guid,
                                                                                                jadHaiWowTerm: jadHaiWowTerm,
                                                                                                autoDebitTerm: autoDebitTerm);

                // On a consent error the chain stops. The error page or alert is queued on the
                // main thread, and the stored term state is left unchanged.
                if (submitConsent.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    isProcess = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (submitConsent.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(submitConsent), 1);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, submitConsent, false);
                        }
                    });
                }
                else
                {
                    // The saved term state is updated only after the server accepts the consent,
                    // so OnLoadSaveTermAndCon restores accepted values.
                    IFinSaveDraftModel.Instance.ESigSaveTerm.AutoDebitTerm = autoDebitTerm.Value;
                    IFinSaveDraftModel.Instance.ESigSaveTerm.JadHaiWowTerm = jadHaiWowTerm.Value;
                }

                if (isProcess)
                {
                    isProcess = await InsertLogSummary("EIFIN005");
                }
                if (isProcess)
                {
                    isProcess = await InsertLogSummary("EIFIN006");
                }
                if (isProcess)
                {
                    // SaveData must run before IFinSaveDraft, because it moves the picker and
                    // address choices into the model being saved.
                    SaveData();
                    isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    if (!isProcess)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                // Downloads for documents 65 and 70 are skipped when already done on an earlier
                // tap. A failed download leaves its flag false, so the next tap retries it.
                if (isProcess && !saveToPhotoAlbum1)
                {
                    saveToPhotoAlbum1 = await IFinHelper.DownloadTermAndCon(6, 65, PrinoMex.Current.Language);
                    isProcess = saveToPhotoAlbum1;
                    if (!isProcess)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                if (isProcess && !saveToPhotoAlbum2)
                {
                    saveToPhotoAlbum2 = await IFinHelper.DownloadTermAndCon(6, 70, PrinoMex.Current.Language);
                    isProcess = saveToPhotoAlbum2;
                    if (!isProcess)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }

                if (isProcess)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ApplicationReviewPage());
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Keeps exactly one mailing radio checked and MailingIsCurrentAddress in step with it,
        /// logging the choice for analytics. If exactly one radio is checked, that one wins. If
        /// both are checked, the one that was not the previous choice wins: with current selected
        /// before, tapping office gives both checked, so office is kept. If neither is checked, the
        /// previous choice is re-checked, so tapping the selected radio cannot clear it.
        /// </summary>
        private void OnRadioButtonMaillingAddress_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonCurrentAddress.Checked && !RadioButtonOfficeAddress.Checked)
            {
                IFinHelper.TagPostElement("JadHaiPostAddress_CurrentAddress", "Y");
                MailingIsCurrentAddress = true;
                CheckEnableButton();

                return;
            }

            if (!RadioButtonCurrentAddress.Checked && RadioButtonOfficeAddress.Checked)
            {
                IFinHelper.TagPostElement("JadHaiPostAddress_WorkAddress", "Y");
                MailingIsCurrentAddress = false;
                CheckEnableButton();

                return;
            }

            if (RadioButtonCurrentAddress.Checked && RadioButtonOfficeAddress.Checked && MailingIsCurrentAddress)
            {
                IFinHelper.TagPostElement("JadHaiPostAddress_WorkAddress", "Y");
                // Changing Checked here can raise this handler again. The re-entry finds only one
                // radio checked and takes one of the first two branches.
                RadioButtonCurrentAddress.Checked = false;
                RadioButtonOfficeAddress.Checked = true;
                MailingIsCurrentAddress = false;
                CheckEnableButton();

                return;
            }

            if (RadioButtonCurrentAddress.Checked && RadioButtonOfficeAddress.Checked && !MailingIsCurrentAddress)
            {
                IFinHelper.TagPostElement("JadHaiPostAddress_CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
                MailingIsCurrentAddress = true;
                CheckEnableButton();

                return;
            }

            if (!RadioButtonCurrentAddress.Checked && !RadioButtonOfficeAddress.Checked && MailingIsCurrentAddress)
            {
                IFinHelper.TagPostElement("JadHaiPostAddress_CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
                MailingIsCurrentAddress = true;
                CheckEnableButton();

                return;
            }

            if (!RadioButtonCurrentAddress.Checked && !RadioButtonOfficeAddress.Checked && !MailingIsCurrentAddress)
            {
                IFinHelper.TagPostElement("JadHaiPostAddress_CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = false;
                RadioButtonOfficeAddress.Checked = true;
                MailingIsCurrentAddress = false;
                CheckEnableButton();

                return;
            }
        }

        /// <summary>
        /// Logs the due-date selection and rechecks the Next button, since a picker value is one of
        /// its conditions.
        /// </summary>
        private void PickerPaymentDueDate_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("PaymentDueDate", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
