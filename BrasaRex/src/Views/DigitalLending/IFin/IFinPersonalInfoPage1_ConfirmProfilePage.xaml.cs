/*
 * Code-behind for a form page that shows identity details read from the shared draft model
 * IFinSaveDraftModel.Instance and collects the applicant's title, marital status and education
 * plus one reference contact. On its first appearance it fills the pickers from lists of values,
 * sets the read-only display properties, restores earlier draft answers and validates. Unfocus,
 * text-change and scroll events re-run ValidateData, which recomputes eight flags that gate
 * EnableNextButton; unfocus handlers also show alerts for missing or bad input. Next writes the
 * inputs back into the same draft model, saves the draft at save point 3 and pushes the address
 * page. The hardware back button is swallowed, so only the on-screen back button pops the page.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.ARender;
using BrasaRex.Views.Custom;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoPage1_ConfirmProfile : ContentPage
    {
        /// <summary>
        /// Bindable display value; because BindingContext is this page, each setter raises
        /// PropertyChanged so the XAML label refreshes. The same pattern holds for the other string
        /// properties below, all set once by Loading.
        /// </summary>
        public string FullNameTH
        {
            get => fullNameTH;
            set
            {
                fullNameTH = value;
                OnPropertyChanged();
            }
        }

        public string FullNameEN
        {
            get => fullNameEN;
            set
            {
                fullNameEN = value;
                OnPropertyChanged();
            }
        }

        public string Gender
        {
            get => gender;
            set
            {
                gender = value;
                OnPropertyChanged();
            }
        }

        public string Nationality
        {
            get => nationality;
            set
            {
                nationality = value;
                OnPropertyChanged();
            }
        }

        public string DOB
        {
            get => dob;
            set
            {
                dob = value;
                OnPropertyChanged();
            }
        }

        public string CitizenID
        {
            get => citizenID;
            set
            {
                citizenID = value;
                OnPropertyChanged();
            }
        }

        public string ReferrenceFirstNameTH
        {
            get => referrenceFirstNameTH;
            set
            {
                referrenceFirstNameTH = value;
                OnPropertyChanged();
            }
        }

        public string ReferrenceLastNameTH
        {
            get => referrenceLastNameTH;
            set
            {
                referrenceLastNameTH = value;
                OnPropertyChanged();
            }
        }

        public string ReferrenceTelephoneNumber
        {
            get => referrenceTelephoneNumber;
            set
            {
                referrenceTelephoneNumber = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Bound by the view to gate the Next button; ValidateData sets it false and then to the
        /// combined result, so listeners may see two changes per validation.
        /// </summary>
        public bool EnableNextButton
        {
            get => enableNextButton;
            set
            {
                enableNextButton = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Save point written by Next through SaveDraftData; the status bar is built with this plus
        /// one, so it receives 4.
        /// </summary>
        private const int lastSavePoint = 3;

        /// <summary>
        /// Latest per-control results from ValidateData; EnableNextButton is true only when all
        /// eight are true.
        /// </summary>
        private bool _pickerReferrenceRelation;
        private bool _pickerReferrenceTitleName;
        private bool _entryReferrenceFirstName;
        private bool _entryReferrenceLastName;
        private bool _entryReferrenceTelephone;

        private bool _pickerTitleName;

        private bool _pickerStatus;
        private bool _pickerHighEducation;
        private bool loaded;
        /// <summary>
        /// Back-navigation gate shared by BackButton_Clicked and AlertMessage. On Android, pressing
        /// back sets it false and nothing shown resets it, after which AlertMessage shows no
        /// alerts; on iOS, AlertMessage clears it and sets it again on the main thread.
        /// </summary>
        private bool _isBackButtonEnabled = true;
        private string fullNameTH;
        private string fullNameEN;
        private string gender;
        private string nationality;
        private string dob;
        private string citizenID;
        private string referrenceFirstNameTH;
        private string referrenceLastNameTH;
        private string referrenceTelephoneNumber;
        private CancellationTokenSource TokenSource1 = new CancellationTokenSource();
        private CustomStatusBar StatusBar;

        private bool enableNextButton;
        private List<string> titleNameList = new List<string>();
        private List<string> titleNameListID = new List<string>();
        private List<string> maritalList = new List<string>();
        private List<string> maritalListID = new List<string>();
        private List<string> educationList = new List<string>();
        private List<string> educationListID = new List<string>();
        private List<string> relationList = new List<string>();
        private List<string> relationListID = new List<string>();

        public IFinPersonalInfoPage1_ConfirmProfile()
        {
            InitializeComponent();
            // Each focus handler only posts an analytics element for its field; validation happens
            // on unfocus and text change instead.
            PickerTitleName.PickerFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPersonalTitle", "Y");
            };
            PickerStatus.PickerFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPersonalMaritalStatus", "Y");
            };
            PickerHighEducation.PickerFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerPersonalEducation", "Y");
            };
            PickerReferrenceRelation.PickerFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerReferenceRelation", "Y");
            };
            PickerReferrenceTitleName.PickerFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerReferenceTitle", "Y");
            };
            EntryReferrenceFirstName.EntryFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerReferenceFirstName", "Y");
            };
            EntryReferrenceLastName.EntryFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerReferenceSurname", "Y");
            };
            EntryReferrenceTelephone.EntryFocused += (sender, e) =>
            {
                PrinoMex.Current.PostElement("ApplyIFin", "CustomerReferenceContactNumber", "Y");
            };
            NavigationPage.SetHasNavigationBar(this, false);
            loaded = false;
            // The bar is created once here and added to the STStatusBar layout; its first argument
            // is lastSavePoint + 1, which is 4.
            StatusBar = new CustomStatusBar(lastSavePoint + 1, IFinModel.Instance.StatusBarText, 1, false);
            STStatusBar.Children.Add(StatusBar);

            // Binding to the page itself lets the XAML bind directly to FullNameTH, Gender,
            // EnableNextButton and the other properties above.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The page view is posted on every appearance, including when returning from the
                // address page, while the loading below runs only once.
                BrasaRex.SAL.PrinoMex.Current.PostPageView("iFinPersonalInformationDeteail", "ApplyIFin");
                // The loaded guard keeps a return from the next page from reloading lists and
                // draft values over what the user has edited.
                if (!loaded)
                {
                    // Loading must come first, because ReadData selects items that exist only
                    // after the picker ItemsSource lists are set.
                    Loading();
                    loaded = true;
                    // ReadData queues its assignments on the main thread, so the ValidateData call
                    // that follows may run before those selections are applied; later unfocus,
                    // text-change and scroll events validate again.
                    ReadData();
                    ValidateData();
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        private void Loading()
        {
            try
            {
                // Both title pickers draw on the same TITLE_NAME list, each built by its own call
                // with the please-select text.
                PickerTitleName.ItemsSource = IFinHelper.GetListLovName("TITLE_NAME", true, IFinResources.ifinpersonalinfopage1_pleaseselect_titlename);
                PickerReferrenceTitleName.ItemsSource = IFinHelper.GetListLovName("TITLE_NAME", true, IFinResources.ifinpersonalinfopage1_pleaseselect_titlename);
                string TitleNameID = IFinHelper.GetLovId(Helper.ObjToStr(PickerTitleName.SelectedItem), "TITLE_NAME");

                PickerStatus.ItemsSource = IFinHelper.GetListLovName("MARITAL_STATUS", true, IFinResources.ifinpersonalinfopage1_pleaseselect_maritalstatus);
                string MartialStatusID = IFinHelper.GetLovId(Helper.ObjToStr(PickerStatus.SelectedItem), "MARITAL_STATUS");

                PickerHighEducation.ItemsSource = IFinHelper.GetListLovName("DEGREE", true, IFinResources.ifinpersonalinfopage1_pleaseselect_education);
                string EducationID = IFinHelper.GetLovId(Helper.ObjToStr(PickerHighEducation.SelectedItem), "DEGREE");

                PickerReferrenceRelation.ItemsSource = IFinHelper.GetListLovName("RELATION", true, IFinResources.ifinpersonalinfopage1_pleaseselect_relation);
                string RelationshipID = IFinHelper.GetLovId(Helper.ObjToStr(PickerReferrenceRelation.SelectedItem), "RELATION");

                // A title stored in the draft is preselected; an empty one leaves the picker on
                // whatever the list gave it.
                if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name))
                {
                    // Four spellings of the same abbreviated title, with and without dots, are
                    // mapped to the full title text the list holds, so the picker can match an
                    // item.
                    if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name == "นส" || IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name == "น.ส." || IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name == "นส." || IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name == "น.ส")
                    {
                        PickerTitleName.ctrPicker.SelectedItem = "นางสาว";
                    }
                    else
                    {
                        PickerTitleName.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name;
                    }
                }
                // A missing first or last name yields its absent part as empty, leaving a stray
                // space, for example "Somchai " when the last name is empty.
                FullNameTH = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name} {IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name}";
                FullNameEN = $"{IFinSaveDraftModel.Instance.saveAllPageDataModel.En_First_Name} {IFinSaveDraftModel.Instance.saveAllPageDataModel.En_Last_Name}";
                // Only "M" or "F", compared case-insensitively, get a Thai label; any other code
                // shows blank. A null Gender throws here, and the empty catch then leaves
                // Nationality, DOB and CitizenID unset.
                switch (IFinSaveDraftModel.Instance.saveAllPageDataModel.Gender.ToUpper())
                {
                    case "M":
                        Gender = "ชาย";
                        break;
                    case "F":
                        Gender = "หญิง";
                        break;
                    default:
                        Gender = "";
                        break;
                }

                // Only "TH", any case, gets a Thai label; every other nationality shows as an
                // empty string.
                Nationality = IFinSaveDraftModel.Instance.saveAllPageDataModel.Nationality.ToUpper() == "TH" ? "ไทย" : "";
                DOB = IFinSaveDraftModel.Instance.saveAllPageDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE();
                CitizenID = IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_No.FormatCitizenID();
                loaded = true;
            }
            catch (Exception)
            {
            }
        }

        // Event
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // The back event is posted before the checks below, so it is logged even when an iOS
            // tap is ignored.
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinPersonalInformationBack", "Y");

            // On iOS a tap is ignored while AlertMessage has the gate cleared; that window lasts
            // until its queued main-thread action runs.
            if (Device.RuntimePlatform == "iOS" && !_isBackButtonEnabled)
            {
                return;
            }

            // On Android the gate is closed for good, which stops AlertMessage from showing alerts
            // raised while the page is popped.
            if (Device.RuntimePlatform == "Android")
            {
                _isBackButtonEnabled = false;
            }

            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PopPage(this);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// The click does not re-check EnableNextButton; the button's enabled state is expected to
        /// prevent a submit with invalid input.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinPersonalInformationSubmit", "Y");
            FullWaitingSign.ShowWaitingSign(this);
            // SaveData must run before SaveDraftData so the persisted draft holds the current
            // picker and entry values.
            SaveData();
            IFinHelper.SaveDraftData(lastSavePoint);
            await NavigationUtils.PushPageWithoutTabBar(this, new IFinPersonalInfoPage2_AddressPage());
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page never pops this way;
        /// BackButton_Clicked is the only exit back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        // Other Method
        private void SaveData()
        {
            // Any exception stops the writes partway, and the fields already assigned above it
            // keep their new values.
            try
            {
                // A picker whose check fails is stored as an empty name; its code is then looked
                // up from that empty name.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName) ? Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem) : string.Empty;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Code = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name, "TITLE_NAME");
                // The English title name and code are copied from the Thai ones; no separate
                // English title is chosen on this page.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.En_Title_Name = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.En_Title_Code = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Code;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Married = IFinHelper.ValidateNotNullWithoutRedLine(PickerStatus) ? Helper.ObjToStr(PickerStatus.ctrPicker.SelectedItem) : string.Empty;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Married_Code = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Married, "MARITAL_STATUS");

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Qualification = IFinHelper.ValidateNotNullWithoutRedLine(PickerHighEducation) ? Helper.ObjToStr(PickerHighEducation.ctrPicker.SelectedItem) : string.Empty;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Qualification_Code = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Qualification, "DEGREE");

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Relation = IFinHelper.ValidateNotNullWithoutRedLine(PickerReferrenceRelation) ? Helper.ObjToStr(PickerReferrenceRelation.ctrPicker.SelectedItem) : string.Empty;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Relation_Type = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Relation, "RELATION");
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Title_Name = IFinHelper.ValidateNotNullWithoutRedLine(PickerReferrenceTitleName) ? Helper.ObjToStr(PickerReferrenceTitleName.ctrPicker.SelectedItem) : string.Empty;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Title_Code = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Title_Name, "TITLE_NAME");
                // Reference name and phone are stored as typed when the entry passes the not-null
                // check, otherwise empty.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_First_Name = Helper.ValidateNotNullWithoutRedLine(EntryReferrenceFirstName) ? EntryReferrenceFirstName.Text : string.Empty;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Last_Name = Helper.ValidateNotNullWithoutRedLine(EntryReferrenceLastName) ? EntryReferrenceLastName.Text : string.Empty;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Phone = Helper.ValidateNotNullWithoutRedLine(EntryReferrenceTelephone) ? EntryReferrenceTelephone.Text : string.Empty;
            }
            catch (Exception)
            {
            }
        }

        private void ReadData()
        {
            try
            {
                // The assignments are queued on the main thread, so they run after the caller,
                // OnAppearing, has returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // For pickers, an empty draft field keeps the current selection, so a title
                    // preselected in Loading is not cleared; entries are set to empty instead.
                    PickerStatus.ctrPicker.SelectedItem = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Married) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Married : PickerStatus.ctrPicker.SelectedItem;
                    PickerHighEducation.ctrPicker.SelectedItem = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Qualification) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Qualification : PickerHighEducation.ctrPicker.SelectedItem;
                    PickerReferrenceRelation.ctrPicker.SelectedItem = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Relation) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Relation : PickerReferrenceRelation.ctrPicker.SelectedItem;
                    PickerReferrenceTitleName.ctrPicker.SelectedItem = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Title_Name) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Title_Name : PickerReferrenceTitleName.ctrPicker.SelectedItem;
                    EntryReferrenceFirstName.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_First_Name) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_First_Name : string.Empty;
                    EntryReferrenceLastName.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Last_Name) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Last_Name : string.Empty;
                    EntryReferrenceTelephone.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Phone) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Ref_Phone : string.Empty;
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Validation runs once the bottom of the scroll view is near, so reaching the end
        /// refreshes the Next button state.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView sv = sender as ScrollView;
            // The remaining scroll distance must be under 20 units: for content 1000 high, view
            // 600 high and ScrollY 385, 1000 - 600 - 385 = 15, so it validates; at ScrollY 300 it
            // is 100 and it does not.
            if (sv.ContentSize.Height - sv.Height - e.ScrollY < 20)
            {
                ValidateData();
            }
        }

        private void ValidateData()
        {
            // The button is switched off first, so it stays disabled if any check below throws.
            EnableNextButton = false;
            _pickerReferrenceRelation = IFinHelper.ValidateNotNullWithoutRedLine(PickerReferrenceRelation);
            _pickerReferrenceTitleName = IFinHelper.ValidateNotNullWithoutRedLine(PickerReferrenceTitleName);
            _pickerTitleName = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
            _pickerStatus = IFinHelper.ValidateNotNullWithoutRedLine(PickerStatus);
            _pickerHighEducation = IFinHelper.ValidateNotNullWithoutRedLine(PickerHighEducation);
            _entryReferrenceFirstName = Helper.ValidateNotNullWithoutRedLine(EntryReferrenceFirstName);
            _entryReferrenceLastName = Helper.ValidateNotNullWithoutRedLine(EntryReferrenceLastName);
            // The phone field uses the phone-format check instead of the not-null check used for
            // the other entries.
            _entryReferrenceTelephone = IFinHelper.ValidateBothPhoneNumber_FixDefect(EntryReferrenceTelephone);

            EnableNextButton = _pickerReferrenceRelation &&
                               _pickerReferrenceTitleName &&
                               _entryReferrenceFirstName &&
                               _entryReferrenceLastName &&
                               _entryReferrenceTelephone &&
                               _pickerTitleName &&
                               _pickerStatus &&
                               _pickerHighEducation;
        }

        /// <summary>
        /// Shows a dialog with an empty title and an OK button. On Android it shows only while the
        /// back gate is open; on iOS it always shows and clears the gate until the queued action
        /// runs; other platforms show nothing.
        /// </summary>
        private void AlertMessage(string messageError)
        {
            try
            {
                if (Device.RuntimePlatform == "Android" && _isBackButtonEnabled)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert(string.Empty, messageError, IFinResources.ifin_alert_message_ok);
                    });
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    _isBackButtonEnabled = false;
                    // DisplayAlert is not awaited, so the gate opens again as soon as the dialog
                    // has been started, not when it is closed.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert(string.Empty, messageError, IFinResources.ifin_alert_message_ok);
                        _isBackButtonEnabled = true;
                    });
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void PickerTitleName_SelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e)
        {
        }

        private void PickerStatus_SelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e)
        {
        }

        private void PickerHighEducation_SelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e)
        {
        }

        private void PickerReferrenceRelation_SelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e)
        {
        }

        private void PickerReferrenceTitleName_SelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e)
        {
        }

        /// <summary>
        /// Each picker unfocus handler revalidates first, so the Next state is current, and then
        /// alerts if the picker still has no valid selection.
        /// </summary>
        private void PickerTitleName_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!IFinHelper.ValidateNotNull(PickerTitleName))
                {
                    AlertMessage(IFinResources.ifin_alert_message3);
                }
            }
            catch (Exception)
            {
            }
        }

        private void PickerStatus_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!IFinHelper.ValidateNotNull(PickerStatus))
                {
                    AlertMessage(IFinResources.ifin_alert_message4);
                }
            }
            catch (Exception)
            {
            }
        }

        private void PickerHighEducation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!IFinHelper.ValidateNotNull(PickerHighEducation))
                {
                    AlertMessage(IFinResources.ifin_alert_message5);
                }
            }
            catch (Exception)
            {
            }
        }

        private void PickerReferrenceRelation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!IFinHelper.ValidateNotNull(PickerReferrenceRelation))
                {
                    AlertMessage(IFinResources.ifin_alert_message6);
                }
            }
            catch (Exception)
            {
            }
        }

        private void PickerReferrenceTitleName_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!IFinHelper.ValidateNotNull(PickerReferrenceTitleName))
                {
                    // The reference title reuses the alert text of the applicant's own title
                    // check.
                    AlertMessage(IFinResources.ifin_alert_message3);
                }
            }
            catch (Exception)
            {
            }
        }

        private void EntryFirstName_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!Helper.ValidateNotNull(EntryReferrenceFirstName))
                {
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                }
            }
            catch (Exception)
            {
            }
        }

        private void EntryLastName_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if (!Helper.ValidateNotNull(EntryReferrenceLastName))
                {
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The checks run in order: not empty, length through ValidateMaxLength with 10 and 9, then
        /// phone format. isFinish stops at the first failure, so only one alert is shown per
        /// unfocus.
        /// </summary>
        private void EntryReferrenceTelephone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                bool isFinish = true;

                if (isFinish && !Helper.ValidateNotNull(EntryReferrenceTelephone))
                {
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                    _entryReferrenceTelephone = false;
                    isFinish = false;
                }

                if (isFinish && !Helper.ValidateMaxLength(EntryReferrenceTelephone, 10, 9))
                {
                    AlertMessage(IFinResources.ifin_alert_message9);
                    _entryReferrenceTelephone = false;
                    isFinish = false;
                }

                if (isFinish && !IFinHelper.ValidateBothPhoneNumber_FixDefect(EntryReferrenceTelephone))
                {
                    AlertMessage(IFinResources.ifin_alert_message9);
                    _entryReferrenceTelephone = false;
                    isFinish = false;
                }

                // Pass all
                if (isFinish && Helper.ValidateMaxLength(EntryReferrenceTelephone, 10, 9))
                {
                    _entryReferrenceTelephone = true;
                }

                // ValidateData recomputes _entryReferrenceTelephone from the phone-format check
                // alone and updates EnableNextButton, replacing the flag set above.
                ValidateData();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The text is run through ValidatePhoneNumber and written back; assigning Text raises
        /// TextChanged again only when the value differs, so this handler re-enters once per
        /// change.
        /// </summary>
        private void EntryReferrenceTelephone_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryReferrenceTelephone.Text = IFinHelper.ValidatePhoneNumber(EntryReferrenceTelephone.Text);
            ValidateData();
        }

        /// <summary>
        /// Filters the text of whichever entry raised the event, not a fixed control, and keeps
        /// only the characters allowed below.
        /// </summary>
        private void EntryFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The sender must be a SyrorelEntryLineColor; any other sender makes this cast
                // throw, and the empty catch ends the handler with no validation.
                SyrorelEntryLineColor ketr = (SyrorelEntryLineColor)sender;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (char c in ketr.Text)
                {
                    bool isFinish = true;

                    // Code 3647 is rejected even though it lies inside the 3585–3660 range that is
                    // otherwise kept.
                    if (isFinish && c == 3647)
                    {
                        isFinish = false;
                    }

                    if (isFinish && c == ' ')
                    {
                        isFinish = false;
                    }

                    // Only characters with codes from 3585 to 3660 inclusive are kept; spaces,
                    // digits and Latin letters all fail this test.
                    if (isFinish && (c >= 3585) && (c <= 3660))
                    {
                        sb.Append(c);
                    }
                    else
                    {
                        isFinish = false;
                    }

                    // The alert fires once per rejected character, so pasting "AB" raises two
                    // alerts.
                    if (!isFinish)
                    {
                        Helper.ValidateNotNull(EntryReferrenceFirstName);
                        AlertMessage(IFinResources.ifin_alert_message7);
                    }
                }

                string newText = sb.ToString();
                // The text is written back only when something was removed; the event this raises
                // re-enters with text of equal length, so it is not written again.
                if (ketr.Text.Length != newText.Length)
                {
                    ketr.Text = newText;
                }

                ValidateData();
            }
            catch (Exception)
            {
            }
        }
    }
}
