/*
 * Collects the first page of personal details for a lending application and keeps them in the
 * shared RegisterDetailModel.Current. On its first appearance the page fetches the list of values
 * in the background, stores it on the model and, on the main thread, fills the pickers and
 * restores earlier entries from Page1 or from profile data. The Next handler checks fields in
 * screen order, checks the phone numbers asynchronously, copies the controls into Page1, and saves
 * the draft in a background task. That task then opens page 2, or on one error code lowers the
 * save point and goes to the document request page. SetRegisterModel and SetLayoutInitial both
 * depend on ResponseDataLovList, so Loading must have finished before either one is useful.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailPage1 : ContentPage
    {
        /// <summary>
        /// Backing field for the indicator flag. The setter raises PropertyChanged so XAML bound to
        /// this page (BindingContext is the page itself) refreshes.
        /// </summary>
        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning { get => _isIndicatorRunning; set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); } }

        /// <summary>
        /// Backing fields for the two gender images. SetLayoutInitial sets imgYes1 from the Male
        /// flag and imgNo1 from the Female flag.
        /// </summary>
        private ImageSource _imgyes1;
        private ImageSource _imgno1;
        public ImageSource imgYes1 { get => _imgyes1; set { _imgyes1 = value; OnPropertyChanged(nameof(imgYes1)); } }
        public ImageSource imgNo1 { get => _imgno1; set { _imgno1 = value; OnPropertyChanged(nameof(imgNo1)); } }

        /// <summary>
        /// Embedded resource names passed to ImageSource.FromResource. The circle marks a choice
        /// that is not set and the radio button marks a chosen one.
        /// </summary>
        const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";

        /// <summary>
        /// Display-name lists rebuilt from the list of values. TitleNameOptionList feeds both the
        /// applicant title picker and the spouse title picker.
        /// </summary>
        private ObservableCollection<string> TitleNameOptionList { get; set; } = new ObservableCollection<string> { };
        private ObservableCollection<string> EducationDegreeOptionList { get; set; } = new ObservableCollection<string> { };
        private ObservableCollection<string> StatusOptionList { get; set; } = new ObservableCollection<string> { };
        /// <summary>
        /// Filled in SetLayoutInitial with the marital-status entries whose DglLovId is "2" or "7".
        /// It is cleared before each rebuild, so repeated loads add no duplicates.
        /// </summary>
        private List<DGLLovEntity> MaritalStatusForCheck { get; set; } = new List<DGLLovEntity>() { };
        /// <summary>
        /// Set to false only inside the main-thread callback of a successful Loading. Later
        /// appearances then keep the user's entries instead of reloading, while a failed load
        /// leaves it true so the next appearance tries again.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;

        /// <summary>
        /// Hooks tracking calls onto focus events, hides the navigation bar and binds the page to
        /// itself. An exception is logged through Helper.DebugError instead of being thrown.
        /// </summary>
        public DigitalLendingOfRegisterDetailPage1()
        {
            try
            {
                InitializeComponent();
                // Each handler posts one element event with the "ApplyIFin" group and a field key
                // whenever its control gains focus. The handlers are anonymous and are never
                // detached.
                picker_name_title.PickerFocused += delegate { PrinoMex.Current.PostElement("ApplyIFin", "Title", "Y"); };
                picker_education_degree.PickerFocused += delegate { PrinoMex.Current.PostElement("ApplyIFin", "Education", "Y"); };
                entry_phone_number1.EntryFocused += delegate { PrinoMex.Current.PostElement("ApplyIFin", "MobilePhone", "Y"); };
                entry_email.EntryFocused += delegate { PrinoMex.Current.PostElement("ApplyIFin", "Email", "Y"); };
                picker_status.PickerFocused += delegate { PrinoMex.Current.PostElement("ApplyIFin", "MartialStatus", "Y"); };
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// A page view is posted every time the page appears, but the list-of-values load starts
        /// only while IsFristLoad is still true.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("iFinInputPersonalDetail", "ApplyIFin");
                // The task is not awaited, so OnAppearing returns at once. Loading posts its own
                // UI work back to the main thread.
                if (IsFristLoad)
                    Task.Run(Loading);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// Runs on a pool thread. It raises the indicator, shows the waiting sign and fetches the
        /// list of values for the current ApplyType, then stores the result and posts the layout
        /// setup to the main thread. An error is logged and shown in a dialog, and the waiting sign
        /// is removed in every case.
        /// </summary>
        async Task Loading()
        {
            try
            {
                // The property change is marshalled to the main thread because Loading was started
                // through Task.Run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                var Model = RegisterDetailModel.Current;
                // The result is kept on the shared model because SetLayoutInitial and
                // SetRegisterModel read ResponseDataLovList later, not this local value.
                var LovResult = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);
                Model.ResponseDataLovList = LovResult;

                // The layout setup and the flag updates are queued together, so IsFristLoad turns
                // false only after the pickers are filled. The call only queues the work, so the
                // finally block below can run before this callback does.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();
                    IsFristLoad = false;
                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                await ErrorUtils.ShowErrorDialog(this, e);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Copies the control values into RegisterDetailModel.Current.Page1. Each picker's selected
        /// text is looked up in its list-of-values category, and a selection with no matching entry
        /// stores null for that option. NextButton_Clicked calls it only after every check has
        /// passed.
        /// </summary>
        void SetRegisterModel()
        {
            try
            {
                // Helper.ObjToStr turns SelectedItem into the lookup text. The new option uses the
                // entry's DglLovId for both Key and Value.
                var titleName = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", Helper.ObjToStr(picker_name_title.SelectedItem));
                RegisterDetailModel.Current.Page1.TitleNameOption = titleName == null ? null : new SelectOptionModel { Key = titleName.DglLovId, Value = titleName.DglLovId, NameTh = titleName.NameTh, NameEn = titleName.NameEn };
                var educationDegree = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "DEGREE", Helper.ObjToStr(picker_education_degree.SelectedItem));
                RegisterDetailModel.Current.Page1.EducationDegreeOption = educationDegree == null ? null : new SelectOptionModel { Key = educationDegree.DglLovId, Value = educationDegree.DglLovId, NameTh = educationDegree.NameTh, NameEn = educationDegree.NameEn };
                RegisterDetailModel.Current.Page1.PhoneNumber = entry_phone_number1.Text;
                // Only the email is trimmed. Phone numbers, names and the child count are stored
                // as typed.
                RegisterDetailModel.Current.Page1.Email = Helper.Trim(entry_email.Text);
                var status = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "MARITAL_STATUS", Helper.ObjToStr(picker_status.SelectedItem));
                RegisterDetailModel.Current.Page1.StatusOption = status == null ? null : new SelectOptionModel { Key = status.DglLovId, Value = status.DglLovId, NameTh = status.NameTh, NameEn = status.NameEn };
                RegisterDetailModel.Current.Page1.FirstNameEn = entry_firstname_eng.Text;
                RegisterDetailModel.Current.Page1.LastNameEn = entry_lastname_eng.Text;
                // The spouse title is looked up in the same TITLE_NAME category as the applicant
                // title.
                var titleNameOfSpouse = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", Helper.ObjToStr(picker_name_couple_title.SelectedItem));
                RegisterDetailModel.Current.Page1.TitleNameOfSpouseOption = titleNameOfSpouse == null ? null : new SelectOptionModel { Key = titleNameOfSpouse.DglLovId, Value = titleNameOfSpouse.DglLovId, NameTh = titleNameOfSpouse.NameTh, NameEn = titleNameOfSpouse.NameEn };
                RegisterDetailModel.Current.Page1.FirstNameOfSpouse = entry_name.Text;
                RegisterDetailModel.Current.Page1.LastNameOfSpouse = entry_surname.Text;
                RegisterDetailModel.Current.Page1.PhoneNumberSpouse = entry_phone_number2.Text;
                RegisterDetailModel.Current.Page1.ChildTotal = entry_child.Text;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// Rebuilds the picker sources from the stored list of values, then puts earlier values
        /// from Page1, or from ConfirmProfileData, back into the controls. For loan applications it
        /// also shows the English-name and gender blocks. It must run on the main thread. An
        /// exception is logged and leaves the form filled only up to the step that failed.
        /// </summary>
        void SetLayoutInitial()
        {
            try
            {
                TitleNameOptionList.Clear();
                foreach (var item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", true))
                {
                    TitleNameOptionList.Add(item.NameDisplay);
                }
                EducationDegreeOptionList.Clear();
                foreach (var item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "DEGREE", true))
                {
                    EducationDegreeOptionList.Add(item.NameDisplay);
                }
                StatusOptionList.Clear();
                MaritalStatusForCheck.Clear();
                foreach (var item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "MARITAL_STATUS", true))
                {
                    StatusOptionList.Add(item.NameDisplay);
                    // The ids are compared case-insensitively. A matching entry is still added to
                    // StatusOptionList as well.
                    if ("2".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase) || "7".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase))
                    {
                        MaritalStatusForCheck.Add(item);
                    }
                }

                // ItemsSource is set to null first so the picker rebinds even when the same
                // collection instance is assigned again. The display label is cleared each time.
                picker_name_title.ctrPicker.ItemsSource = null;
                picker_name_title.ctrPicker.ItemsSource = TitleNameOptionList;
                picker_name_title.lblDisplayData.Text = "";
                picker_education_degree.ctrPicker.ItemsSource = null;
                picker_education_degree.ctrPicker.ItemsSource = EducationDegreeOptionList;
                picker_education_degree.lblDisplayData.Text = "";
                picker_status.ctrPicker.ItemsSource = null;
                picker_status.ctrPicker.ItemsSource = StatusOptionList;
                picker_status.lblDisplayData.Text = "";
                picker_name_couple_title.ctrPicker.ItemsSource = null;
                picker_name_couple_title.ctrPicker.ItemsSource = TitleNameOptionList;
                picker_name_couple_title.lblDisplayData.Text = "";



                // IndexOfDisplay is called with 0 as its last argument, and a result of 0 is
                // treated as nothing restored. In that case the Thai prefix from
                // ConfirmProfileData is tried as an exact match among the items. IndexOf gives -1
                // when the prefix is absent, and that is reset to 0.
                int TitleNameOptionIndex = SelectOptionModel.IndexOfDisplay(picker_name_title.ctrPicker.Items, RegisterDetailModel.Current.Page1.TitleNameOption, 0);
                if (TitleNameOptionIndex == 0)
                {
                    var tone = RegisterDetailModel.Current.ConfirmProfileData.Extra_PrefixTh;
                    TitleNameOptionIndex = picker_name_title.ctrPicker.Items.IndexOf(tone);

                    if (TitleNameOptionIndex < 0)
                    {
                        TitleNameOptionIndex = 0;
                    }
                }
                picker_name_title.ctrPicker.SelectedIndex = TitleNameOptionIndex;
                picker_education_degree.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_education_degree.ctrPicker.Items, RegisterDetailModel.Current.Page1.EducationDegreeOption, 0);
                // Saved phone numbers pass through SelectOptionModel.FixReplaceDisplay before they
                // are shown, while the email, spouse names and child count are shown unchanged.
                entry_phone_number1.Text = SelectOptionModel.FixReplaceDisplay(RegisterDetailModel.Current.Page1.PhoneNumber);
                entry_email.Text = RegisterDetailModel.Current.Page1.Email;
                picker_status.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_status.ctrPicker.Items, RegisterDetailModel.Current.Page1.StatusOption, 0);
                picker_name_couple_title.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_name_couple_title.ctrPicker.Items, RegisterDetailModel.Current.Page1.TitleNameOfSpouseOption, 0);
                entry_name.Text = RegisterDetailModel.Current.Page1.FirstNameOfSpouse;
                entry_surname.Text = RegisterDetailModel.Current.Page1.LastNameOfSpouse;
                entry_phone_number2.Text = SelectOptionModel.FixReplaceDisplay(RegisterDetailModel.Current.Page1.PhoneNumberSpouse);
                entry_child.Text = RegisterDetailModel.Current.Page1.ChildTotal;

                // A null KycCustomer sets customer_is_under_18. In that case, or for any ApplyType
                // other than Loan, the English-name and gender blocks are not made visible here.
                bool customer_is_under_18 = RegisterDetailModel.Current.CustomerProfile.KycCustomer == null;

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan && !customer_is_under_18)
                {
                    FirstNameEng.IsVisible = true;
                    LastNameEng.IsVisible = true;
                    // A value already in Page1 takes priority, and otherwise the profile's English
                    // name is used. An empty string in Page1 is kept, since ?? replaces only null.
                    entry_firstname_eng.Text = RegisterDetailModel.Current.Page1.FirstNameEn ?? RegisterDetailModel.Current.ConfirmProfileData.Extra_FirstNameEn;
                    entry_lastname_eng.Text = RegisterDetailModel.Current.Page1.LastNameEn ?? RegisterDetailModel.Current.ConfirmProfileData.Extra_LastNameEn;
                    Gender.IsVisible = true;

                    // Gender is taken from profile data only when neither flag is set yet, so a
                    // choice already in Page1 is not overwritten. Each flag is set by one of three
                    // DglLovId values. Any other value leaves both flags false, and
                    // NextButton_Clicked will then ask for a gender.
                    if (!RegisterDetailModel.Current.Page1.Male && !RegisterDetailModel.Current.Page1.Female && RegisterDetailModel.Current.ConfirmProfileData.Extra_Gender != null)
                    {
                        string MaleOrFeMaleValue = RegisterDetailModel.Current.ConfirmProfileData.Extra_Gender.DglLovId;
                        if ((MaleOrFeMaleValue == "1" || MaleOrFeMaleValue == "ช" || MaleOrFeMaleValue == "M"))
                        {
                            RegisterDetailModel.Current.Page1.Male = true;
                        }
                        if ((MaleOrFeMaleValue == "2" || MaleOrFeMaleValue == "ญ" || MaleOrFeMaleValue == "F"))
                        {
                            RegisterDetailModel.Current.Page1.Female = true;
                        }
                    }
                    // Each image shows the tick resource when its flag is true and the circle when
                    // it is false.
                    imgYes1 = ImageSource.FromResource(RegisterDetailModel.Current.Page1.Male ? PathImgtick : PathImgOvel);
                    imgNo1 = ImageSource.FromResource(RegisterDetailModel.Current.Page1.Female ? PathImgtick : PathImgOvel);
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// Goes back through NavigationUtils.PopPage without calling SetRegisterModel, so entries
        /// edited on this page are not written to Page1.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
        /// <summary>
        /// Checks the fields in screen order and stops at the first failure. Each alert joins a
        /// prefix resource with the field title. After that it checks the phone numbers
        /// asynchronously, writes the form into the model and starts the background draft save.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The applicant title is checked first. The English-name checks run only while
                // those blocks are visible, which SetLayoutInitial sets up for loan applications.
                if (!Helper.ValidateNotNull(picker_name_title))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_married_name_title_title, DigitalLendingResources.accept);
                    return;
                }
                if (FirstNameEng.IsVisible)
                {
                    if (!Helper.ValidateNotNull(entry_firstname_eng))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_firstname_eng_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateFirstName(entry_firstname_eng))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_firstname_eng_title, DigitalLendingResources.accept);
                        return;
                    }
                }
                if (LastNameEng.IsVisible)
                {
                    if (!Helper.ValidateNotNull(entry_lastname_eng))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_lastname_eng_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateLastName(entry_lastname_eng))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_lastname_eng_title, DigitalLendingResources.accept);
                        return;
                    }
                }
                if (Gender.IsVisible)
                {
                    // Gender is checked through the Male and Female flags on Page1, since the two
                    // images only show those flags.
                    if (!RegisterDetailModel.Current.Page1.Male && !RegisterDetailModel.Current.Page1.Female)
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_gender_title, DigitalLendingResources.accept);
                        return;
                    }
                }
                if (!Helper.ValidateNotNull(picker_education_degree))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_education_degree_title, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(entry_email))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_email_title, DigitalLendingResources.accept);
                    return;
                }
                // The email is checked twice: first that it is not empty, then its format through
                // ValidateEmailZENVARO. The second alert adds the validate_message_textbox_end
                // suffix.
                if (!Helper.ValidateEmailZENVARO(entry_email))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_email_title + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(picker_status))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_status_title, DigitalLendingResources.accept);
                    return;
                }
                // Spouse fields are required only while married_check is visible. This class never
                // sets that visibility.
                if (married_check.IsVisible)
                {
                    if (!Helper.ValidateNotNull(picker_name_couple_title))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_married_name_title_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateNotNull(entry_name))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_married_name_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateFirstName(entry_name))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_married_name_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateNotNull(entry_surname))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_married_surname_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateLastName(entry_surname))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_married_surname_title, DigitalLendingResources.accept);
                        return;
                    }
                }

                // The waiting sign goes up before the async phone checks. Each early return below
                // removes it before showing its message.
                FullWaitingSign.ShowWaitingSign(this);

                // An error whose ErrorCode starts with "X" is shown as an error dialog. Any other
                // outcome falls through to Result, and a false Result shows the invalid-phone
                // alert. For example, an error with another code and a false Result gives the
                // validation alert and not the dialog.
                var phonecheckresult = await Helper.CheckmobilenumberThai(entry_phone_number1);
                if (phonecheckresult.IsError() && phonecheckresult.ErrorCode.StartsWith("X"))
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, phonecheckresult);
                    return;
                }
                if (!phonecheckresult.Result)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_phone_number_title + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }
                if (married_check.IsVisible)
                {
                    // The spouse phone gets the same two-step check, and only while married_check
                    // is visible.
                    var phonecheckresult2 = await Helper.CheckmobilenumberThai(entry_phone_number2);
                    if (phonecheckresult2.IsError() && phonecheckresult2.ErrorCode.StartsWith("X"))
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, phonecheckresult2);
                        return;
                    }
                    if (!phonecheckresult2.Result)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_phone_number_title + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                        return;
                    }
                }

                // Page1 is updated before the save starts, so the local drafts saved in the
                // callback below include this page's values.
                SetRegisterModel();
                PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinInputPersonalDetailDone", "Y");
                // The save runs in a discarded task, so the click handler returns at once. The
                // waiting sign stays up until the main-thread callback removes it.
                _ = Task.Run(async () =>
                {
                    // Save point 4 is set on the model before the request and sent along with it.
                    RegisterDetailModel.Current.LatestSavePoint = 4;
                    var responseSaveDraftData = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);


                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (responseSaveDraftData.IsError())
                        {
                            // On "M0361" the save point is set back to 3 and the model is saved
                            // locally through RegisterDraftHelper. After an alert, the user is
                            // sent to the document request page through
                            // PushAndRemoveNavigationStack with 2. Any other error only shows the
                            // error dialog and leaves the user on this page.
                            if (responseSaveDraftData.ErrorCode == "M0361")
                            {
                                RegisterDetailModel.Current.LatestSavePoint = 3;
                                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                                await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRequestDocumentPage(), 2);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, responseSaveDraftData);
                            }
                            return;
                        }
                        // ResultValue is trimmed and split on '|', and each part is trimmed again.
                        // For example, "A1 | B2" gives "A1" as the residential id and "B2" as the
                        // citizen id. With no '|', the citizen id becomes "".
                        var output = Helper.Trim(responseSaveDraftData.ResultValue).Split('|');
                        var vResidentialDraftId = output?.Length > 0 ? Helper.Trim(output[0]) : "";
                        var vCitizenDraftId = output?.Length > 1 ? Helper.Trim(output[1]) : "";
                        // The returned id is used only when the model has no DraftId yet, so an
                        // existing draft keeps its id.
                        if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                        {
                            RegisterDetailModel.Current.DraftId = vResidentialDraftId;
                        }
                        // The local draft is saved after the id update so it carries the final
                        // DraftId. Page 2 is then pushed without the tab bar.
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailPage2());
                    });
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
