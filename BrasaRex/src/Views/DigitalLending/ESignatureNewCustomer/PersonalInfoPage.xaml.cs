/*
 * Collects marital status, education, email and a reference person's title, Thai name, relation
 * and phone for one step of a multi-step form, reading and writing a shared draft held in
 * IFinSaveDraftModel.Instance.ESignSaveAllDataModel. The page binds to itself, so its notifying
 * properties feed the XAML controls. On first appearance it fills the pickers from lists of
 * values, sets the customer-status flags and prefills the controls from the draft, and only then
 * sets isLoaded. Control events call CheckEnableButton to gate Next. Next checks the email
 * remotely, copies control values into the draft, saves it and opens AddressInfoPage. Back offers
 * a restart that deletes all draft data and returns to IFinProductDetailPage.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using BrasaRex.Services.ConfigLocal;

using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInfoPage : ContentPage
    {
        /// <summary>
        /// Bound to the Next button's enabled state; only CheckEnableButton sets it.
        /// </summary>
        private bool isNextButtonEnabled;
        /// <summary>
        /// Set once OnAppearing has filled and prefilled the controls. Until then CheckEnableButton
        /// returns early, so events raised while prefilling cannot change the button, and setup is
        /// not repeated when the page reappears.
        /// </summary>
        private bool isLoaded;
        private string firstNameTH;
        private string lastNameTH;
        private bool isAUCustomer;
        private string email;
        private string telephone;
        private bool isShowOccupationInfo;
        /// <summary>
        /// Re-entry guard for NextButton_OnClicked: it stays true across the awaits and is cleared
        /// in its finally block.
        /// </summary>
        private bool buttonPressed;
        private bool isShowReferrence;

        /// <summary>
        /// Every property below raises PropertyChanged after storing its value, because the page is
        /// its own BindingContext and the XAML reads these through bindings.
        /// </summary>
        public bool IsShowReferrence
        {
            get { return this.isShowReferrence; }
            set
            {
                this.isShowReferrence = value;
                OnPropertyChanged(nameof(this.IsShowReferrence));
            }
        }

        /// <summary>
        /// Set by CheckPayrollCustomer when the draft's customer status is PAYROLL,
        /// case-insensitively.
        /// </summary>
        public bool IsShowOccupationInfo
        {
            get { return this.isShowOccupationInfo; }
            set
            {
                this.isShowOccupationInfo = value;
                OnPropertyChanged(nameof(this.IsShowOccupationInfo));
            }
        }

        public string Email
        {
            get { return this.email; }
            set
            {
                this.email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string Telephone
        {
            get { return this.telephone; }
            set
            {
                this.telephone = value;
                OnPropertyChanged(nameof(this.Telephone));
            }
        }

        /// <summary>
        /// Set by CheckAUCustomers; it stays false when the draft has no customer status.
        /// </summary>
        public bool IsAUCustomer
        {
            get { return this.isAUCustomer; }
            set
            {
                this.isAUCustomer = value;
                OnPropertyChanged("IsAUCustomer");
            }
        }

        public bool IsNextButtonEnabled
        {
            get { return this.isNextButtonEnabled; }
            set
            {
                this.isNextButtonEnabled = value;
                this.OnPropertyChanged(nameof(this.IsNextButtonEnabled));
            }
        }

        public string LastNameTH
        {
            get { return this.lastNameTH; }
            set
            {
                this.lastNameTH = value;
                this.OnPropertyChanged(nameof(this.LastNameTH));
            }
        }

        public string FirstNameTH
        {
            get { return this.firstNameTH; }
            set
            {
                this.firstNameTH = value;
                this.OnPropertyChanged(nameof(this.FirstNameTH));
            }
        }

        /// <summary>
        /// Each of these get-only strings returns its own property name as text; being public on
        /// the binding context, they can be read by XAML bindings.
        /// </summary>
        public string PagePersonalInfoPage { get; } = "PagePersonalInfoPage";
        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string StkStatusBar { get; } = "StkStatusBar";
        public string ScrollPage { get; } = "ScrollPage";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblSubTitlePage { get; } = "LblSubTitlePage";
        public string LblStandardInfo { get; } = "LblStandardInfo";
        public string LblMaritalStatus { get; } = "LblMaritalStatus";
        public string PkrMaritalStatus { get; } = "PkrMaritalStatus";
        public string LblEducation { get; } = "LblEducation";
        public string PkrEducation { get; } = "PkrEducation";
        public string LblEmail { get; } = "LblEmail";
        public string EtyEmail { get; } = "EtyEmail";
        public string BtnNextPage { get; } = "BtnNextPage";

        /// <summary>
        /// Passed unchanged to IFinHelper.IFinSaveDraft as the save-point argument when Next saves
        /// the draft.
        /// </summary>
        private int lastSavePoint = 4;

        /// <summary>
        /// Builds the controls, hides the navigation bar, adds the step bar, sets the telephone
        /// keyboard and binds the page to itself. Any exception is logged and swallowed, so the
        /// page can still open partly set up.
        /// </summary>
        public PersonalInfoPage()
        {
            try
            {
                this.InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // Draws a 6-step bar with step 2 as the current step.
                this.Add_StepBarControl(6, 2, Custom.StepBarControl.StyleType.ActiveChecked);

                this.EntryTelephone.EntryKeyboard = Keyboard.Telephone;

                this.IsShowReferrence = false;

                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds one step model per step from 1 to totalStep and adds the bar plus a 10-unit
        /// spacer to StackStatusBar. Steps up to iActive are active and only step iActive is
        /// current; e.g. (6, 2) marks steps 1 and 2 active, step 2 current and steps 3 to 6
        /// inactive. Every step gets the same caption resource.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            var dataList = new List<Custom.StepBarControl.DataModel>();

            var stepCaption = IFinResources.esig_candidateinfo1_4;

            // Starting at 1 matters because the "{0:#}" format prints nothing for zero; for 1 to 6
            // it gives the plain digits.
            for (int i = 1; i <= totalStep; i++)
            {
                dataList.Add(new Custom.StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = string.Format("{0:#}", i),
                    DisplayTitle = stepCaption,
                });
            }
            StackStatusBar.Children.Add(new Custom.StepBarControl(dataList, styleX));

            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }

        /// <summary>
        /// Fills the marital-status picker and reselects the saved value. On iOS the list comes
        /// from GetListLovNameAddEmpty; other platforms call GetListLovName with a localized
        /// please-select prompt. The saved value is reselected only when it is non-empty.
        /// </summary>
        private void SetPickerMaritalStatus()
        {
            if (SAL.DeviceInfo.Current.DevicePlatform == SAL.DeviceInfo.Platform.iOS)
            {
                PickerMarital.ItemsSource = IFinHelper.GetListLovNameAddEmpty("MARITAL_STATUS");
            }
            else
            {
                PickerMarital.ItemsSource = IFinHelper.GetListLovName("MARITAL_STATUS", true, IFinResources.ifinpersonalinfopage1_pleaseselect_maritalstatus);
            }

            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married))
            {
                PickerMarital.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married;
            }
        }

        /// <summary>
        /// Same pattern as the marital picker, using the DEGREE list and the saved Qualification.
        /// </summary>
        private void SetPickerEducation()
        {
            if (SAL.DeviceInfo.Current.DevicePlatform == SAL.DeviceInfo.Platform.iOS)
            {
                PickerEducation.ItemsSource = IFinHelper.GetListLovNameAddEmpty("DEGREE");
            }
            else
            {
                PickerEducation.ItemsSource = IFinHelper.GetListLovName("DEGREE", true, IFinResources.ifinpersonalinfopage1_pleaseselect_education);
            }

            if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification))
            {
                PickerEducation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification;
            }
        }

        /// <summary>
        /// Fills the occupation picker from OCCUPATION_TYPE using the same platform split; no saved
        /// value is reselected here.
        /// </summary>
        private void SetPickerOccupation()
        {
            if (SAL.DeviceInfo.Current.DevicePlatform == SAL.DeviceInfo.Platform.iOS)
            {
                PickerOccupation.ItemsSource = IFinHelper.GetListLovNameAddEmpty("OCCUPATION_TYPE");
            }
            else
            {
                PickerOccupation.ItemsSource = IFinHelper.GetListLovName("OCCUPATION_TYPE", true, IFinResources.ifinpersonalinfopage3_pleaseselect_occupation);
            }
        }

        /// <summary>
        /// Fills the reference-relation picker from RELATION; PrefillData selects the saved value
        /// afterwards.
        /// </summary>
        private void SetPickerRelation()
        {
            if (SAL.DeviceInfo.Current.DevicePlatform == SAL.DeviceInfo.Platform.iOS)
            {
                PickerRelation.ItemsSource = IFinHelper.GetListLovNameAddEmpty("RELATION");
            }
            else
            {
                PickerRelation.ItemsSource = IFinHelper.GetListLovName("RELATION", true, IFinResources.ifinpersonalinfopage1_pleaseselect_relation);
            }
        }

        /// <summary>
        /// Fills the reference-title picker from TITLE_NAME; PrefillData selects the saved value
        /// afterwards.
        /// </summary>
        private void SetPickerTitileName()
        {
            if (SAL.DeviceInfo.Current.DevicePlatform == SAL.DeviceInfo.Platform.iOS)
            {
                PickerTitleName.ItemsSource = IFinHelper.GetListLovNameAddEmpty("TITLE_NAME");
            }
            else
            {
                PickerTitleName.ItemsSource = IFinHelper.GetListLovName("TITLE_NAME", true, IFinResources.ifinpersonalinfopage1_pleaseselect_titlename);
            }
        }

        /// <summary>
        /// Compares the upper-cased customer status with "AU". When the status has no value the
        /// flag keeps its current value. CheckPayrollCustomer reads the same field, so the two
        /// flags cannot both become true.
        /// </summary>
        private void CheckAUCustomers()
        {
            if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsAUCustomer = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU" ? true : false;
            }
        }

        private void CheckPayrollCustomer()
        {
            if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
            {
                IsShowOccupationInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL" ? true : false;
            }
        }

        /// <summary>
        /// Removes every stored draft through IFinHelper.DeleteAllDraft; the restart flow calls it
        /// before leaving the page.
        /// </summary>
        private void ClearData()
        {
            IFinHelper.DeleteAllDraft();
        }

        /// <summary>
        /// Copies the shared draft into the controls and bound properties. Missing values become
        /// empty strings, which clears fields rather than leaving stale text. It runs after the
        /// Set* methods so the picker lists exist before items are selected.
        /// </summary>
        private void PrefillData()
        {
            if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name))
            {
                // Several abbreviated spellings of one title are mapped to the single full title
                // string, so the picker can select a matching list item; any other saved title is
                // selected as stored.
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "นส" || IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "น.ส." || IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "นส." || IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "น.ส")
                {
                    PickerTitleName.ctrPicker.SelectedItem = "นางสาว";
                }
                else
                {
                    PickerTitleName.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name;
                }
            }

            // Education and marital status were already reselected by their Set* methods; here
            // they are assigned again, and an empty string replaces a null.
            PickerEducation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification ?? string.Empty;
            PickerRelation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Relation ?? string.Empty;
            PickerMarital.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married ?? string.Empty;
            Email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email ?? string.Empty;
            FirstNameTH = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_First_Name ?? string.Empty;
            LastNameTH = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Last_Name ?? string.Empty;
            Telephone = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Phone ?? string.Empty;
        }

        /// <summary>
        /// Re-evaluates whether Next may be enabled. Only marital status, education and email are
        /// checked; title, names, relation and telephone do not affect it. The checks short-circuit
        /// through OK, and the button is switched off before checking, so a failed check or an
        /// exception leaves it disabled.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                if (!this.isLoaded)
                {
                    return;
                }

                this.IsNextButtonEnabled = false;

                bool OK = true;
                if (OK) OK = IFinHelper.ValidateNotNullWithoutRedLine(this.PickerMarital);
                if (OK) OK = IFinHelper.ValidateNotNullWithoutRedLine(this.PickerEducation);
                // A non-empty email must also pass the format check. An empty email skips the
                // format check here but then fails the non-empty check on the next line.
                if (OK)
                {
                    if (IFinHelper.ValidateNotNullWithoutRedLine(this.EntryEmail))
                    {
                        OK = IFinHelper.ValidateEmail(this.EntryEmail);
                    }
                }
                if (OK) OK = IFinHelper.ValidateNotNullWithoutRedLine(this.EntryEmail);
                if (OK) this.IsNextButtonEnabled = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Writes the controls back into the shared draft. Each picker stores both its display text
        /// and the code looked up with GetLovId for the matching list name, so the two stay paired.
        /// Reference fields are forced to empty strings instead of null; it must run before
        /// IFinSaveDraft, which receives the same draft instance.
        /// </summary>
        private void SaveData()
        {
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married = Helper.ObjToStr(this.PickerMarital.ctrPicker.SelectedItem);
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married_Code = IFinHelper.GetLovId(Helper.ObjToStr(this.PickerMarital.ctrPicker.SelectedItem), "MARITAL_STATUS");
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification = Helper.ObjToStr(this.PickerEducation.ctrPicker.SelectedItem);
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification_Code = IFinHelper.GetLovId(Helper.ObjToStr(this.PickerEducation.ctrPicker.SelectedItem), "DEGREE");
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email = Helper.ObjToStr(this.EntryEmail.Text);
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Relation = Helper.ObjToStr(this.PickerRelation.ctrPicker.SelectedItem) ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Relation_Type = IFinHelper.GetLovId(Helper.ObjToStr(this.PickerRelation.ctrPicker.SelectedItem), "RELATION") ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name = Helper.ObjToStr(this.PickerTitleName.ctrPicker.SelectedItem) ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Code = IFinHelper.GetLovId(Helper.ObjToStr(this.PickerTitleName.ctrPicker.SelectedItem), "TITLE_NAME") ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_First_Name = Helper.ObjToStr(this.EntryFirstNameTH.Text) ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Last_Name = Helper.ObjToStr(this.EntryLastNameTH.Text) ?? string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Phone = Helper.ObjToStr(this.EntryTelephone.Text) ?? string.Empty;
        }

        /// <summary>
        /// Always returns true, so the restart flow always goes on to ClearData and navigation.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> DeleteDraft()
        {
            return true;
        }

        /// <summary>
        /// Runs on every appearance: it sets the title and records a page view. On the first
        /// appearance it also does the one-time setup. CheckEnableButton runs last, after isLoaded
        /// is true, so it reflects the prefilled values.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Title = "PersonalInfo";
                IFinHelper.TagPostPageView(this, null);

                if (!this.isLoaded)
                {
                    this.SetPickerMaritalStatus();
                    this.SetPickerEducation();
                    this.SetPickerOccupation();
                    this.SetPickerRelation();
                    this.SetPickerTitileName();
                    this.CheckAUCustomers();
                    this.CheckPayrollCustomer();
                    this.PrefillData();

                    this.isLoaded = true;
                }

                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true cancels the platform back navigation, so the hardware back button does
        /// nothing; leaving goes through BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Shows a two-button restart confirmation. The left button only closes it; the right
        /// button runs the restart. Handlers are attached to a new alert instance on each click.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var displayAlert = new DglDisplayAlert(
                    IFinResources.esig_needtorestart,
                    IFinResources.esig_needtorestartdetails,
                    IFinResources.ifin_canceltext,
                    IFinResources.esig_restart);

                DglDisplayAlert.Show(this, displayAlert);

                displayAlert.BtnRightClicked += DglDisplayAlert_BtnRightClicked;

                displayAlert.BtnLeftClicked += (object sender2, EventArgs e2) =>
                {
                    DglDisplayAlert.Close(this);
                };
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Restart: shows the waiting sign, deletes draft data, then queues navigation to the
        /// product detail page on the main thread via PushAndRemoveNavigationStack. The waiting
        /// sign is removed once the navigation has been queued, not when it finishes. Navigation
        /// errors are caught inside the queued action because they occur outside this method's try
        /// block.
        /// </summary>
        private async void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                bool OK = true;
                if (OK) OK = await this.DeleteDraft();
                if (OK)
                {
                    this.ClearData();
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new IFinProductDetailPage(DTO.IFinDropLeadType.NOT_DROPLEAD), 1);
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                    });
                }
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Guards against double taps, checks the trimmed email with the server, and stops if the
        /// call fails or reports the email as existing. Otherwise it saves the draft with
        /// lastSavePoint and, only if that save reports success, pushes AddressInfoPage. The
        /// finally block always clears the guard and the waiting sign, including on exceptions,
        /// which are logged and shown in an error dialog.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (this.buttonPressed)
                {
                    return;
                }

                this.buttonPressed = true;

                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                bool OK = true;
                if (OK)
                {
                    string email = Helper.Trim(this.EntryEmail.Text);
                    // The draft id is read with a null-conditional, so a missing IFinModel
                    // instance sends a null id instead of throwing here.
                    var responseCheckEmail = await SAL.PrinoMex.Current.Connection.NewESignatureCheckEmailExistingToSYROREL(email, BrasaRex.Views.DigitalLending.IFin.IFinModel.Instance?.DraftId);

                    // A failed call sets OK to false, so nothing is saved. With no server message,
                    // a generic error dialog is shown, then the email line turns red and gets
                    // focus. With a message, that message is shown in an alert, and the email is
                    // marked only when OK is tapped.
                    if (responseCheckEmail.IsError())
                    {
                        OK = false;

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (Helper.IsNoValue(responseCheckEmail.ErrorMessage))
                            {
                                await Services.ErrorUtils.ShowErrorDialog(this, responseCheckEmail);
                                EntryEmail.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                                EntryEmail.ErrorMessage = "";
                                EntryEmail.Focus();
                            }
                            else
                            {
                                var displayAlert = new DglDisplayAlert("Contoso Banking App",
                                    responseCheckEmail.ErrorMessage,
                                    string.Empty,
                                    IFinResources.ok);

                                DglDisplayAlert.Show(this, displayAlert);

                                displayAlert.BtnRightClicked += (object sender1, EventArgs e1) =>
                                {
                                    DglDisplayAlert.Close(this);
                                    EntryEmail.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                                    EntryEmail.ErrorMessage = "";
                                    EntryEmail.Focus();
                                };
                            }
                        });
                    }
                    else if (responseCheckEmail.Result)
                    {
                        OK = false;

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            var displayAlert = new DglDisplayAlert("Contoso Banking App",
                                IFinResources.esig_field_validation_msg_email_existing_syrorel,
                                string.Empty,
                                IFinResources.ok);

                            DglDisplayAlert.Show(this, displayAlert);

                            displayAlert.BtnRightClicked += (object sender1, EventArgs e1) =>
                            {
                                DglDisplayAlert.Close(this);
                                EntryEmail.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                                EntryEmail.ErrorMessage = IFinResources.esig_field_validation_msg_email_existing_syrorel;
                                EntryEmail.Focus();
                            };
                        });
                    }
                    else
                    {
                        // Email accepted: the red marking from an earlier attempt is cleared
                        // before saving.
                        OK = true;
                        EntryEmail.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                        EntryEmail.ErrorMessage = "";
                    }
                }

                // SaveData fills the shared draft first, because IFinSaveDraft saves that same
                // IFinSaveDraftModel instance; a false result from the save stops navigation.
                if (OK)
                {
                    this.SaveData();
                    OK = await IFinHelper.IFinSaveDraft(this, false, BrasaRex.Views.DigitalLending.IFin.IFinModel.Instance.DraftId, this.lastSavePoint, IFinSaveDraftModel.Instance);
                }

                if (OK)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new AddressInfoPage());
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                this.buttonPressed = false;

                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// A title selection change only re-runs the Next button check; title is not one of the
        /// fields that check tests.
        /// </summary>
        private void PickerTitleName_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// On losing focus, a selected title shows the data label with a gray line; an empty title
        /// shows the placeholder and a red line. The two labels are always set to opposite
        /// visibility.
        /// </summary>
        private void PickerTitleName_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerTitleName.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
                PickerTitleName.ModeLineColor = PickerTitleName.lblDisplayData.IsVisible ? BrasaRex.Views.Custom.ColorLineEntry.Gray : BrasaRex.Views.Custom.ColorLineEntry.Red;
                PickerTitleName.lblDisplayPlaceholder.IsVisible = !PickerTitleName.lblDisplayData.IsVisible;
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Passes the bound value and the previous text to CheckLanguageName and writes ResultValue
        /// back to FirstNameTH, so the entry is replaced by whatever the check returns.
        /// </summary>
        private void EntryFirstNameTH_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                this.FirstNameTH = IFinHelper.CheckLanguageName(this.FirstNameTH, e.OldTextValue, true).ResultValue;
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Three outcomes on losing focus: empty text gives a red line with a please-specify
        /// message; text accepted by IsLanguageName gives a gray line and no message; anything else
        /// gives a red line with the language-only message.
        /// </summary>
        private void EntryFirstNameTH_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(this.EntryFirstNameTH.Text))
                {
                    this.EntryFirstNameTH.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    this.EntryFirstNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsLanguageName(this.EntryFirstNameTH.Text, true))
                {
                    this.EntryFirstNameTH.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                    this.EntryFirstNameTH.ErrorMessage = "";
                }
                else
                {
                    this.EntryFirstNameTH.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    this.EntryFirstNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_thai_language_only;
                }
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Same filtering as the first name: the result of CheckLanguageName on the current and
        /// previous text is written back to LastNameTH before the button check.
        /// </summary>
        private void EntryLastNameTH_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                this.LastNameTH = IFinHelper.CheckLanguageName(this.LastNameTH, e.OldTextValue, true).ResultValue;
                this.CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
