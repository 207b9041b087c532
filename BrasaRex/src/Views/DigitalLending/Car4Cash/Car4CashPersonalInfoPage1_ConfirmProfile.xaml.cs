/*
 * Shows a read-only confirmation of the customer's personal details for a Car4Cash application and
 * lets the user save them to the draft and move on to the address page. On first appearance it
 * loads the master data and the stored draft in the background, then fills the labels on the UI
 * thread, preferring draft values over the profile in Car4CashDraftModel.Current.CustomerInfo. The
 * private fields filled there are shared state: CheckEnabledButton reads them to decide whether
 * Next is enabled, and SaveData copies them into the current draft. Next is enabled only after the
 * user ticks the confirmation checkbox and every required value is present. Pressing Next saves
 * the draft remotely with save point 2, stores it locally, and then navigates by the result.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Util;
using ModernHttpClient;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Custom.Popup;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage1_ConfirmProfile : ContentPage
    {
        private bool _isIndicatorRunning;
        public bool IsCheckBox { get; set; }
        private CustomStatusBar StatusBar;
        /// <summary>
        /// Raises PropertyChanged because the page is its own BindingContext, so bound controls
        /// such as a busy indicator follow this value.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        string _titleName;
        private bool _isFirstLoad = true;
        /// <summary>
        /// Replaced in the constructor by the profile held on Car4CashDraftModel.Current;
        /// BindingData uses it for any field the draft leaves blank.
        /// </summary>
        CustInfoBusEntity CustInfo = new CustInfoBusEntity();

        /// <summary>
        /// Merged values produced by BindingData and read by CheckEnabledButton and SaveData; they
        /// stay null until the first load finishes.
        /// </summary>
        string _firstNameTH, _lastNameTH, _gender, _nationality;
        int? _age;
        DateTime? _dateofbirth;
        string _citizenid;
        /// <summary>
        /// Mirrors the checkbox state and is one of the conditions CheckEnabledButton requires.
        /// </summary>
        bool _confirminfo;

        #region TEXT
        /// <summary>
        /// Each setter ignores null or empty input, so these texts can be replaced but never
        /// cleared; every accepted value re-renders the labels at once.
        /// </summary>
        public string TextBeforeBold { get => _TermTextNormal; set { if (!string.IsNullOrEmpty(value)) { _TermTextNormal = value; UpdateContent(); } } }
        public string TextBold { get => _TermTextBold; set { if (!string.IsNullOrEmpty(value)) { _TermTextBold = value; UpdateContent(); } } }
        public string TextAfterBold { get => _TermTextNormal2; set { if (!string.IsNullOrEmpty(value)) { _TermTextNormal2 = value; UpdateContent(); } } }
        public string TextUnderline { get => _TermTextUnderline; set { if (!string.IsNullOrEmpty(value)) { _TermTextUnderline = value; UpdateContent(); } } }

        private string _TermTextNormal = Car4CashResources.car4cashpersonalinfopage1_confirmprofile_labelps;
        private string _TermTextBold = "";
        private string _TermTextNormal2 = "";
        private string _TermTextUnderline = Car4CashResources.car4cashpersonalinfopage1_confirmprofile_labelps2;
        #endregion


        public Car4CashPersonalInfoPage1_ConfirmProfile()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // The status bar is built before InitializeComponent but only added after it,
                // because STStatusBar exists only once the XAML has loaded.
                StatusBar = new CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 1, false);
                CustInfo = Car4CashDraftModel.Current.CustomerInfo;
                InitializeComponent();
                STStatusBar.Children.Add(StatusBar);
                BindingContext = this;
                // IsCheckBox starts false, so this shows the unticked image, sets _confirminfo to
                // false and leaves NextButton disabled.
                UpdateNextButton(IsCheckBox);
                CheckEnabledButton();

                if (Device.RuntimePlatform == "iOS")
                {
                    TermIOS.IsVisible = true;
                    TermAndriod.IsVisible = false;

                    TermTextNormal.FontSize = 12; TermTextNormal.FontFamily = "DalviroCondensed";
                    TermTextNormal2.FontSize = 12; TermTextNormal2.FontFamily = "DalviroCondensed";
                    TermTextBold.FontSize = 12; TermTextBold.FontFamily = "DalviroCondensedBold";
                    TermTextUnderline.FontSize = 12; TermTextUnderline.FontFamily = "DalviroCondensed"; TermTextUnderline.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    // Both platforms show the TermIOS block; the branches differ only in the font
                    // family paths and the underline colour.
                    TermIOS.IsVisible = true;
                    TermAndriod.IsVisible = false;

                    TermTextNormal.FontSize = 12; TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    TermTextNormal2.FontSize = 12; TermTextNormal2.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    TermTextBold.FontSize = 12; TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                    TermTextUnderline.FontSize = 12; TermTextUnderline.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed"; TermTextUnderline.TextDecorations = TextDecorations.Underline;
                    TermTextUnderline.TextColor = (Color)Application.Current.Resources["AzureColor"];
                }

                UpdateContent();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Posts a page-view event on every appearance, not just the first.
                PrinoMex.Current.PostPageView("Car4CashFenlarexCustomerInformation", "Car4CashApply");
                if (_isFirstLoad)
                {
                    // Runs Loading off the UI thread. _isFirstLoad becomes false only inside
                    // Loading's successful UI callback, so returning to this page does not reload,
                    // while a failed load is retried on the next appearance.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }


        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving the page goes through
        /// BackButton_Clicked or the Next flow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                // Master data is fetched only when it is missing or empty, so a list already
                // loaded by an earlier page is reused.
                if (Car4CashDraftModel.Current.MasterDataList == null ||
                    Car4CashDraftModel.Current.MasterDataList.C4CMasterData == null ||
                    Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Count <= 0)
                    Car4CashDraftModel.Current.MasterDataList = await PrinoMex.Current.Connection.C4CMasterData();
                
                // Ensures MasterDataList is not null. If its inner C4CMasterData is still null,
                // the Find in BindingData throws inside the inner try, and the picker still gets
                // its placeholder from that block's finally.
                Car4CashDraftModel.Current.MasterDataList = Car4CashDraftModel.Current.MasterDataList ?? new C4CMasterDataList();

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Reloads the stored draft before BindingData reads
                    // DraftData.Page1PersonalInfo from it.
                    Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                    BindingData();
                    _isFirstLoad = false;
                    BindingContext = this;
                    IsIndicatorRunning = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Runs once the UI callback has been queued, so the waiting sign can disappear
                // before the labels are filled.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }


        /// <summary>
        /// Copies the four term texts into their spans and builds the centred Content label from
        /// only the normal and underlined parts. For example, "A" and "B" give "A B"; the bold and
        /// after-bold texts are not included.
        /// </summary>
        private void UpdateContent()
        {
            TermTextNormal.Text = _TermTextNormal;
            TermTextNormal2.Text = _TermTextNormal2;
            TermTextBold.Text = _TermTextBold;
            TermTextUnderline.Text = _TermTextUnderline;
            Content.HorizontalTextAlignment = TextAlignment.Center;
            Content.Text = string.Format("{0} {1}",  _TermTextNormal, _TermTextUnderline);
        }

        private void BindingData()
        {
            try
            {
                ObservableCollection<string> TitleNamelist = new ObservableCollection<string>();

                try
                {
                    // Binding Data
                    if (Car4CashDraftModel.DraftData.Page1PersonalInfo.TitleName.IsNullOrWhiteSpace())
                    {
                        // A draft title takes priority. Otherwise the four abbreviated prefix
                        // spellings listed map to one full title, any other non-blank prefix is
                        // used as is, and a blank prefix leaves _titleName unset.
                        if (CustInfo.PrefixTH == "นส" || CustInfo.PrefixTH == "น.ส." || CustInfo.PrefixTH == "นส." || CustInfo.PrefixTH == "น.ส")
                        {
                            _titleName = "นางสาว";
                        }
                        else if (!CustInfo.PrefixTH.IsNullOrWhiteSpace())
                        {
                            _titleName = CustInfo.PrefixTH;
                        }
                    }
                    else
                    {
                        _titleName = Car4CashDraftModel.DraftData.Page1PersonalInfo.TitleName;
                    }
                    // Titles come from the master-data entry whose ID is "5", using its Thai
                    // names. A missing entry throws here and is caught just below.
                    foreach (string Item in new ObservableCollection<string>(Car4CashDraftModel.Current.MasterDataList.C4CMasterData.Find(x => x.C4CMasterDataID == "5").C4CMasterDataValue.Select(x => x.C4CLovNameTh))) TitleNamelist.Add(Item);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    // Runs even when the block above threw. The placeholder is inserted at index 0
                    // and becomes the selection whenever no title was found, so the picker always
                    // has a selectable item.
                    _titleName = !_titleName.IsNullOrWhiteSpace() ? _titleName : Car4CashResources.txtaddselect_title_name;
                    TitleNamelist.Insert(0, Car4CashResources.txtaddselect_title_name);

                    PickerTitleName.ItemsSource = TitleNamelist;
                    PickerTitleName.ctrPicker.SelectedItem = _titleName;

                }


                // Each value prefers the draft and falls back to the profile when the draft value
                // is null or whitespace. For example, a draft first name of "" with a profile name
                // "X" gives "X". Gender is merged here but is not required by CheckEnabledButton.
                _firstNameTH = !Car4CashDraftModel.DraftData.Page1PersonalInfo.ThaiFirstName.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page1PersonalInfo.ThaiFirstName : CustInfo.FirstNameTH;
                _lastNameTH = !Car4CashDraftModel.DraftData.Page1PersonalInfo.ThaiLastName.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page1PersonalInfo.ThaiLastName : CustInfo.LastNameTH;
                _gender = !Car4CashDraftModel.DraftData.Page1PersonalInfo.Gender.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page1PersonalInfo.Gender : CustInfo.Gender;
                _nationality = !Car4CashDraftModel.DraftData.Page1PersonalInfo.Nationality.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page1PersonalInfo.Nationality : CustInfo.Nationality;
                _age = Car4CashDraftModel.DraftData.Page1PersonalInfo.Age.HasValue ? Car4CashDraftModel.DraftData.Page1PersonalInfo.Age : CustInfo.Age;
                _dateofbirth = Car4CashDraftModel.DraftData.Page1PersonalInfo.DateOfBirth.HasValue ? Car4CashDraftModel.DraftData.Page1PersonalInfo.DateOfBirth : CustInfo.DOB;
                _citizenid = !Car4CashDraftModel.DraftData.Page1PersonalInfo.CitizenID.IsNullOrWhiteSpace() ? Car4CashDraftModel.DraftData.Page1PersonalInfo.CitizenID : CustInfo.CitizenID;

                ETLNameTH.Text = _firstNameTH + " " + _lastNameTH;

                // Accepts "f" and "m" in either case and shows "-" for anything else. A null
                // gender throws, and the outer catch ends the method there, so the later labels
                // keep their previous text.
                switch (_gender.ToLower())
                {
                    case "f":
                        ETLGender.Text = "หญิง";
                        break;
                    case "m":
                        ETLGender.Text = "ชาย";
                        break;
                    default:
                        ETLGender.Text = "-";
                        break;
                }
                // The comparison is case-sensitive: only exactly "TH" gets the Thai label, so "th"
                // shows "-".
                ETLNationality.Text = _nationality == "TH" ? "ไทย" : "-";
                ETLAge.Text =Helper.ObjToStr(_age);
                ETLDateOfBirth.Text = _dateofbirth.ToDateStringFullFormatDisplayOnlyThaiBE();
                // Splits a 13-character ID into 1-4-5-2-1 groups; for example, "1234567890123"
                // becomes "1-2345-67890-12-3". A shorter or null value throws into the outer catch
                // and leaves the label unchanged.
                ETLCitizenId.Text = _citizenid.Substring(0, 1) + "-" + _citizenid.Substring(1, 4) + "-" + _citizenid.Substring(5, 5) + "-" + _citizenid.Substring(10, 2) + "-" + _citizenid.Substring(12, 1);

            }
            catch (Exception ex)
            {
            }
        }

        private void OnCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                // Toggles the state itself rather than reading the control, so the image and
                // _confirminfo always follow IsCheckBox.
                IsCheckBox = !IsCheckBox;
                UpdateNextButton(IsCheckBox);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void UpdateNextButton(bool isActive)
        {
            try
            {
                // Swaps between the ticked and unticked embedded images according to IsCheckBox.
                // In every call here, isActive equals IsCheckBox.
                BtnCheckBox.Source = IsCheckBox ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
                _confirminfo = isActive;
                CheckEnabledButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void CheckEnabledButton()
        {
            // Re-reads the title from the picker on every check and overwrites _titleName, so
            // SaveData stores whatever the picker showed at the last check. If the validation call
            // returns false, the title counts as empty and Next stays disabled.
            _titleName = Car4CashHelper.Trim(Car4CashHelper.ValidateNotNullWithoutRedLine(PickerTitleName) ? Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem) : "");
            // BindingData does not call this method, so after loading, Next stays disabled until
            // the checkbox is toggled or the picker loses focus.
            if (!_titleName.IsNullOrWhiteSpace() &&
               !_firstNameTH.IsNullOrWhiteSpace() &&
               !_lastNameTH.IsNullOrWhiteSpace() &&
               !_nationality.IsNullOrWhiteSpace() &&
                _age != null &&
                _dateofbirth != null &&
               !_citizenid.IsNullOrWhiteSpace() &&
                _confirminfo)
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
            => await NavigationUtils.PopPage(this);

        public async void ClickHereButton_Tapped(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // Opens the drop-lead page with the IncorrectInformation sub-channel, which is where
            // the user goes when the shown details are wrong. The waiting sign is removed only
            // after the push completes.
            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashDropLead(Car4CashDropLead.SubChannel.IncorrectInformation));
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void PickerTitleName_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
        }

        /// <summary>
        /// Re-validates the picker when it loses focus and then recomputes whether Next is enabled.
        /// </summary>
        private void PickerTitleName_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                Car4CashHelper.ValidateNotNull(PickerTitleName);
                CheckEnabledButton();
            }
            catch (Exception ex) { }
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // Runs on the UI thread before the background task, so the draft already holds the
            // merged values when the remote save reads it.
            SaveData();
            Task.Run(async () =>
            {
                var SavePoint = DateTime.Now;
                // Records save point 2 and the save time on the shared draft before the remote
                // call sends the draft ID and save point.
                Car4CashDraftModel.Current.LatestSavePoint = 2;
                Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                var result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The draft is stored locally whether or not the remote save succeeded.
                        Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                        if (!result.IsError())
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPersonalInfoPage2_Address());
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            // A server result flagged as an unsuccessful page leads to the
                            // Unsuccess screen with the server message. Any other error shows a
                            // dialog built from the application list instead.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, result.ErrorMessage, Car4CashResources.car4cashunsuccesspage_systemerror_title, true));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, Car4CashDraftModel.ListApplication);
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                    // Runs right after the UI work is queued, so the waiting sign can be removed
                    // before the navigation or dialog finishes.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                finally
                {

                }
            });
        }

        /// <summary>
        /// Only non-blank values overwrite the draft, so a missing field keeps its earlier value.
        /// Gender is never written back. The values go to Current.Page1PersonalInfo, while
        /// BindingData read them from DraftData.
        /// </summary>
        private void SaveData()
        {
            if (!_titleName.IsNullOrWhiteSpace()) { Car4CashDraftModel.Current.Page1PersonalInfo.TitleName = _titleName; }

            if (!_firstNameTH.IsNullOrWhiteSpace()) { Car4CashDraftModel.Current.Page1PersonalInfo.ThaiFirstName = _firstNameTH; }
            if (!_lastNameTH.IsNullOrWhiteSpace()) {  Car4CashDraftModel.Current.Page1PersonalInfo.ThaiLastName = _lastNameTH; }
            if (!_nationality.IsNullOrWhiteSpace()) {  Car4CashDraftModel.Current.Page1PersonalInfo.Nationality = _nationality; }
            if (_age != null) { Car4CashDraftModel.Current.Page1PersonalInfo.Age = _age; }
            if (_dateofbirth != null) { Car4CashDraftModel.Current.Page1PersonalInfo.DateOfBirth = _dateofbirth; }
            if (!_citizenid.IsNullOrWhiteSpace()) {  Car4CashDraftModel.Current.Page1PersonalInfo.CitizenID = _citizenid; }
        }
    }
}
