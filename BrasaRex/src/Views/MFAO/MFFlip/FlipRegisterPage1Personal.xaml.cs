/*
 * Runs the first personal-information step of a registration flow on a Xamarin.Forms page that is
 * its own binding context. On first appearance it fills the customer fields from CustInfo, builds
 * the gender picker from master data, and starts a background age check that decides whether a
 * card expiry date is required. Pressing next runs CheckBindingInfo and then CheckPersonalInfo,
 * and copies the fields into MFAOInfo.MFAODetail. It may then confirm card expiry with the server,
 * checks the laser code remotely, saves the detail to a temp store and opens the second page. The
 * check methods share state through boolean fields that their callers read right after calling
 * them.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Setting;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage1Personal : ContentPage
    {
        #region Properties

        /// <summary>
        /// Backing fields for the bindable properties below; each setter raises OnPropertyChanged
        /// with its own property name so controls bound to this page (BindingContext = this)
        /// refresh.
        /// </summary>
        private string _txtPersonalTitle;
        private string _txtPersonalName;
        private string _txtPersonalLastname;
        private string _txtPersonalGender;
        private string _txtPersonalNationality;
        private DateTime? _txtPersonalBirthdate;
        private string _txtPersonalBirthdateDisplay;
        private string _txtPersonalCitizenId;
        private string _txtPersonalCitizenIdDisplay;
        private DateTime? _txtPersonalCitizenExpiredDate;
        private string _txtPersonalDopha;

        public string TxtPersonalTitle
        {
            get
            {
                return _txtPersonalTitle;
            }

            set
            {
                _txtPersonalTitle = value;
                OnPropertyChanged("TxtPersonalTitle");
            }
        }

        public string TxtPersonalName
        {
            get
            {
                return _txtPersonalName;
            }

            set
            {
                _txtPersonalName = value;
                OnPropertyChanged("TxtPersonalName");
            }
        }

        public string TxtPersonalLastname
        {
            get
            {
                return _txtPersonalLastname;
            }

            set
            {
                _txtPersonalLastname = value;
                OnPropertyChanged("TxtPersonalLastname");
            }
        }

        public string TxtPersonalGender
        {
            get
            {
                return _txtPersonalGender;
            }

            set
            {
                _txtPersonalGender = value;
                OnPropertyChanged("TxtPersonalGender");
            }
        }

        public string TxtPersonalNationality
        {
            get
            {
                return _txtPersonalNationality;
            }

            set
            {
                _txtPersonalNationality = value;
                OnPropertyChanged("TxtPersonalNationality");
            }
        }

        /// <summary>
        /// Holds the raw birth date used by CheckBindingInfo and CalculateAge, while
        /// TxtPersonalBirthdateDisplay holds the formatted text.
        /// </summary>
        public DateTime? TxtPersonalBirthdate
        {
            get
            {
                return _txtPersonalBirthdate;
            }

            set
            {
                _txtPersonalBirthdate = value;
                OnPropertyChanged("TxtPersonalBirthdate");
            }
        }

        public string TxtPersonalBirthdateDisplay
        {
            get
            {
                return _txtPersonalBirthdateDisplay;
            }

            set
            {
                _txtPersonalBirthdateDisplay = value;
                OnPropertyChanged("TxtPersonalBirthdateDisplay");
            }
        }

        /// <summary>
        /// Raw 13-digit citizen id that is validated and saved, unlike TxtPersonalCitizenIdDisplay,
        /// which holds the dashed form built in MainLoadForm.
        /// </summary>
        public string TxtPersonalCitizenId
        {
            get
            {
                return _txtPersonalCitizenId;
            }

            set
            {
                _txtPersonalCitizenId = value;
                OnPropertyChanged("TxtPersonalCitizenId");
            }
        }

        public string TxtPersonalCitizenIdDisplay
        {
            get
            {
                return _txtPersonalCitizenIdDisplay;
            }

            set
            {
                _txtPersonalCitizenIdDisplay = value;
                OnPropertyChanged("TxtPersonalCitizenIdDisplay");
            }
        }

        /// <summary>
        /// Every assignment, including the null written when the expiry option is switched, also
        /// posts an analytics element before notifying bindings.
        /// </summary>
        public DateTime? TxtPersonalCitizenExpiredDate
        {
            get
            {
                return _txtPersonalCitizenExpiredDate;
            }

            set
            {
                _txtPersonalCitizenExpiredDate = value;
                PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfCitizenExpiredDate", "Y");
                OnPropertyChanged("TxtPersonalCitizenExpiredDate");
            }
        }

        /// <summary>
        /// Makes OnAppearing load the form only once, so returning to this page from a later page
        /// keeps the values already entered.
        /// </summary>
        private bool isFirstLoad { get; set; } = true;

        /// <summary>
        /// Starts true and is set false only by CalculateAge when the customer has reached the
        /// configured age; while true, option 1 needs an entered expiry date and the date range is
        /// checked.
        /// </summary>
        private bool isRequiredExpiredDate = true;
        /// <summary>
        /// Result of the last CheckExpiredDate call, read by CheckPersonalInfo right after the
        /// call.
        /// </summary>
        private bool isExpiredDate = true;

        public string TxtPersonalDopha
        {
            get
            {
                return _txtPersonalDopha;
            }

            set
            {
                _txtPersonalDopha = value;
                OnPropertyChanged("TxtPersonalDopha");
            }
        }

        /// <summary>
        /// Replaced rather than edited in SetDropdownList, which is why that method raises
        /// OnPropertyChanged for it explicitly.
        /// </summary>
        public ObservableCollection<string> GenderOptionList { get; set; } = new ObservableCollection<string>();

        #endregion
        #region Parameter
        /// <summary>
        /// Results of CheckGender and CheckDopha, read by CheckPersonalInfo immediately after each
        /// call.
        /// </summary>
        bool isGenderCorrect = false;
        bool isPassDopha = false;
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public ResultEntity statusTransactionState;
        public MFAOFullAddress FullAddress = new MFAOFullAddress();
        /// <summary>
        /// Passed as the transaction id to FlipKeepInfoToTemp when the detail is saved.
        /// </summary>
        private int transactionID = 3;
        /// <summary>
        /// Re-entry guard for EntryPersonalDopha_TextChanged, set while that handler rewrites the
        /// laser code text.
        /// </summary>
        private bool laserIdUpdating;
        #endregion

        /// <summary>
        /// The passed MFAOInfo is shared by reference and is mutated by this page, then handed on
        /// to FlipRegisterPage2Personal.
        /// </summary>
        public FlipRegisterPage1Personal(CustInfoBusEntity CustInfo, FlipInfoEntity MFAOInfo, MasterDataList LOVData, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;

            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.AccountList = AccountList;
            // The expiry date picker stays hidden until the user chooses option 1 in
            // ChooseDate1_CheckChanged.
            this.DatePickerCitizenExpired.IsVisible = false;
            // isCheckCID starts at 0 (no expiry option chosen), which CheckPersonalInfo treats as
            // a missing required value.
            this.MFAOInfo.MFAODetail.isCheckCID = 0;
        }

        #region Life cycle

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The page view is posted on every appearance, but the form is loaded only on the
                // first one.
                PrinoMex.Current.PostPageView("UpgradeMfPersonalInformation", "UpgradeMf");
                if (isFirstLoad)
                {
                    // Loading runs off the UI thread and marshals its work back, so OnAppearing
                    // returns without waiting for it.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion
        #region Function

        /// <summary>
        /// Have function call API or Use very much loading time.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                // All of the work touches bindable properties and controls, so it is queued to the
                // main thread; isFirstLoad is cleared only once that queued work runs.
                Device.BeginInvokeOnMainThread(() => 
                {
                    this.MainLoadForm();
                    this.SetDropdownList();
                    isFirstLoad = false;
                    this.BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void MainLoadForm()
        {
            try
            {
                // Thai and English are handled as mirror images: each of title, first name and
                // last name uses the current language's value and falls back to the other
                // language's value when it is null or empty. A language other than "th" or "en"
                // leaves these three fields unset.
                if (PrinoMex.Current.Language == "th")
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.PrefixTH))
                    {
                        this.TxtPersonalTitle = this.CustInfo.PrefixTH;
                    }
                    else if (ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.PrefixTH))
                    {
                        this.TxtPersonalTitle = this.CustInfo.PrefixEN;
                    }

                    if (!ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.FirstNameTH))
                    {
                        this.TxtPersonalName = this.CustInfo.FirstNameTH;
                    }
                    else if (ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.FirstNameTH))
                    {
                        this.TxtPersonalName = this.CustInfo.FirstNameEN;
                    }

                    if (!ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.LastNameTH))
                    {
                        this.TxtPersonalLastname = this.CustInfo.LastNameTH;
                    }
                    else if (ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.LastNameTH))
                    {
                        this.TxtPersonalLastname = this.CustInfo.LastNameEN;
                    }
                }
                else if (PrinoMex.Current.Language == "en")
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.PrefixEN))
                    {
                        this.TxtPersonalTitle = this.CustInfo.PrefixEN;
                    }
                    else if (ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.PrefixEN))
                    {
                        this.TxtPersonalTitle = this.CustInfo.PrefixTH;
                    }

                    if (!ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.FirstNameEN))
                    {
                        this.TxtPersonalName = this.CustInfo.FirstNameEN;
                    }
                    else if (ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.FirstNameEN))
                    {
                        this.TxtPersonalName = this.CustInfo.FirstNameTH;
                    }

                    if (!ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.LastNameEN))
                    {
                        this.TxtPersonalLastname = this.CustInfo.LastNameEN;
                    }
                    else if (ExtentionStaticClass.IsNullOrEmpty(this.CustInfo.LastNameEN))
                    {
                        this.TxtPersonalLastname = this.CustInfo.LastNameTH;
                    }
                }

                this.TxtPersonalNationality = this.CustInfo.Nationality;
                this.TxtPersonalBirthdate = this.CustInfo.DOB;
                this.TxtPersonalBirthdateDisplay = this.CustInfo.DOB.ToDateStringFormatDisplayOnlyAD();
                this.TxtPersonalCitizenId = this.CustInfo.CitizenID;
                // Formats the id in 1-4-5-2-1 groups, so "1234567890123" becomes
                // "1-2345-67890-12-3". An id shorter than 13 characters throws here, and the catch
                // below swallows it, so CalculateAge is then never started.
                this.TxtPersonalCitizenIdDisplay = this.CustInfo.CitizenID.Substring(0, 1) + "-" +
                        this.CustInfo.CitizenID.Substring(1, 4) + "-" + this.CustInfo.CitizenID.Substring(5, 5) + "-" +
                        this.CustInfo.CitizenID.Substring(10, 2) + "-" + this.CustInfo.CitizenID.Substring(12, 1);
                // Not awaited: isRequiredExpiredDate may flip to false some time after the form
                // appears, and it stays true until then.
                Task.Run(async () =>
                {
                    await CalculateAge();
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Set value to dropdown
        /// </summary>
        private void SetDropdownList()
        {
            try
            {
                // Master data entry "9" is read as the gender list; if it is absent, Find returns
                // null, the next line throws, and the catch leaves the picker list unchanged.
                if (this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    var genderValue = this.LOVData.MasterData.Find(x => x.MasterDataID == "9");
                    this.GenderOptionList = new ObservableCollection<string>(genderValue.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    // The placeholder goes to index 0, and the first value from master data, now
                    // at index 1, is then dropped; PersonalGender_OnSelectedIndexChanged relies on
                    // index 0 being the placeholder.
                    this.GenderOptionList.Insert(0, MFAOResources.txtAddSelected);
                    this.GenderOptionList.RemoveAt(1);
                    this.OnPropertyChanged("GenderOptionList");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Check vlaue binding, check Laser Id & Citizen ID and go to next page.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Starts as an empty entity so that the isCheckCID checks below can read its
                // ErrorCode when the server call is skipped.
                AccountEntity checkCIDExpire = new AccountEntity();
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickApplyMfPersonalInformationAccept", "Y");
                // Both checks show their own alert on failure, so a false result here just ends
                // the click silently.
                bool? isBinding = this.CheckBindingInfo();
                if (isBinding == true)
                {
                    bool? isCheck = this.CheckPersonalInfo();
                    if (isCheck == true)
                    {
                        // Copies the fields into MFAOInfo.MFAODetail before any server call,
                        // because FlipCheckDopha reads LaserCode and FlipKeepInfoToTemp sends the
                        // whole detail.
                        this.KeepInfoToEntity();
                        // เช็ควันหมดอายุบัตรประชาชน
                        if (this.MFAOInfo.MFAODetail.isCheckCID == 2)
                        {
                            // For option 2 the server decides the expiry; its ScheduledDate
                            // overwrites the null expiry date that KeepInfoToEntity just copied.
                            checkCIDExpire = await PrinoMex.Current.Connection.CheckFlipCIDExpire();
                            this.MFAOInfo.MFAODetail.CitizenExpiredDate = checkCIDExpire.ScheduledDate;
                        }

                        // Option 1 needs an entered date unless isRequiredExpiredDate is false;
                        // option 2 needs the server's confirmation of the expiry.
                        if ((this.MFAOInfo.MFAODetail.isCheckCID == 1 && (this.TxtPersonalCitizenExpiredDate != null || !isRequiredExpiredDate)) || (this.MFAOInfo.MFAODetail.isCheckCID == 2 && checkCIDExpire.ErrorCode == "0000"))
                        {
                            try
                            {
                                FullWaitingSign.ShowWaitingSign(this);

                                // ตรวจสอบ Post to copy data To Table Temp.
                                ResultEntity checkDopha = await PrinoMex.Current.Connection.FlipCheckDopha(MFAOInfo.MFAODetail.LaserCode);
                                // Only a passing laser code check leads to the temp save; a
                                // failing one opens the error page with the server's message.
                                if (checkDopha.Result)
                                {
                                    // Saves the detail before navigation, so page 2 is only
                                    // reached after the server accepted it.
                                    this.statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);

                                    FullWaitingSign.RemoveWaitingSign(this);
                                    if (this.statusTransactionState.Result)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // Page 2 gets the same MFAOInfo instance, carrying the
                                            // detail filled in above.
                                            await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage2Personal(this.CustInfo, this.MFAOInfo, this.LOVData, this.AccountList));
                                        });
                                    }
                                    else if (this.statusTransactionState.IsUnsuccessPage == true)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(this.statusTransactionState.ErrorMessage, MFAOResources.flip_message_unsuccess));
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                        });
                                    }
                                }
                                else
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(checkDopha.ErrorMessage,
                                        MFAOResources.Error_txt_header_dopha, ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png")));
                                    });
                                }
                            }
                            catch (Exception exception)
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await ErrorUtils.ShowErrorDialog(this, exception);
                            }
                        }
                        else if (this.MFAOInfo.MFAODetail.isCheckCID == 2 && checkCIDExpire.ErrorCode != "0000")
                        {
                            // Option 2 with a failed server expiry check marks the card line red
                            // and alerts without saving or navigating.
                            FullWaitingSign.RemoveWaitingSign(this);
                            linecid.Color = Color.Red;
                            DisplayAlert("", MFAOResources.Error_ExpireCID, StringResources.button_ok);
                        }
                        // Removes the waiting sign again on every path through the checks; the
                        // earlier calls hide it before navigation or alerts.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
            }
            catch (Exception b)
            {
                // Any exception not caught by the inner block, for example from
                // CheckFlipCIDExpire, also hides the waiting sign before the error dialog.
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, b);
            }
        }

        /// <summary>
        /// Go to page notification say do not correct infomation.
        /// </summary>
        private async void btnEdit_Clicked(object sender, EventArgs e)
        {
            // The edit path never saves anything; it only records the click and opens an
            // information page.
            PrinoMex.Current.PostEvent("UpgradeMf", "ClickApplyMfPersonalInformationNotCorrect", "Y");
            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(MFAOResources.Error_txt_flip_edit,
               MFAOResources.Error_txt_header_edit, ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png")));

            // Posted after the push completes, so the page view follows the navigation.
            PrinoMex.Current.PostPageView("UpgradeMfPersonalInformationNotCorrect", "UpgradeMf");
        }

        /// <summary>
        /// Back page.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Check binding value is not empty.
        /// </summary>
        private bool? CheckBindingInfo()
        {
            try
            {
                // All fields are tested before returning, so one combined alert covers every
                // missing value.
                bool flag = true;
                if (TxtPersonalTitle.IsNullOrWhiteSpace())
                {
                    flag = false;
                }
                if (TxtPersonalName.IsNullOrWhiteSpace())
                {
                    flag = false;
                }
                if (TxtPersonalLastname.IsNullOrWhiteSpace())
                {
                    flag = false;
                }
                if (TxtPersonalNationality.IsNullOrWhiteSpace())
                {
                    flag = false;
                }
                if (!TxtPersonalBirthdate.HasValue)
                {
                    flag = false;
                }
                // A citizen id that is present but fails Helper.ValidateCitizenID counts as
                // missing.
                if (TxtPersonalCitizenId.IsNullOrWhiteSpace() || Helper.ValidateCitizenID(TxtPersonalCitizenId) == false)
                {
                    flag = false;
                }

                if (flag == false)
                {
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_PersonalInfoIncomplete, RegisterResources.OK);
                }
                return flag;
            }
            catch (Exception ex)
            {
                // An exception counts as failure but shows no alert.
                return false;
            }
        }

        /// <summary>
        /// Check gender, citizenExpireDate, LaserID/Dopha
        /// </summary>
        private bool? CheckPersonalInfo()
        {
            try
            {
                // First pass: every empty required field is marked red, and one combined alert is
                // shown.
                bool flag = true;
                if (TxtPersonalGender.IsNullOrWhiteSpace())
                {
                    flag = false;
                    this.PickerGender.ModeLineColor = ColorLineEntry.Red;
                }

                if (TxtPersonalDopha.IsNullOrWhiteSpace())
                {
                    flag = false;
                    this.EntryPersonalDopha.ModeLineColor = ColorLineEntry.Red;
                }

                // This fails when no expiry option was chosen (0), or when option 1 is chosen, the
                // date is still required, and none was entered. Option 2 always passes here
                // because the server checks it later.
                if ((this.MFAOInfo.MFAODetail.isCheckCID == 1 && isRequiredExpiredDate && this.TxtPersonalCitizenExpiredDate == null) || this.MFAOInfo.MFAODetail.isCheckCID == 0)
                {
                    flag = false;
                    this.DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                    this.linecid.Color = Color.Red;
                }

                if (flag == false)
                {
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                }
                else
                {
                    // Second pass, only when every required value is present. The title/gender
                    // check runs first, and the expiry range is checked only if the gender
                    // matches. Each failing check shows its own alert, so more than one alert can
                    // appear.
                    if (!this.TxtPersonalGender.IsNullOrWhiteSpace())
                    {
                        this.CheckGender();
                        if (!isGenderCorrect)
                        {
                            flag = false;
                        }
                        else if (isRequiredExpiredDate)
                        {
                            // Skipped under option 2, where the date is null, and under option 1
                            // when it is no longer required and left empty.
                            if (this.TxtPersonalCitizenExpiredDate != null)
                            {
                                this.CheckExpiredDate();
                                if (isExpiredDate)
                                {
                                    flag = false;
                                }
                            }
                        }
                    }

                    if (!this.TxtPersonalDopha.IsNullOrWhiteSpace())
                    {
                        this.CheckDopha();
                        if (!isPassDopha)
                        {
                            flag = false;
                        }
                    }
                }
                return flag;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// For keep every info in every layer to binding again.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                // Fields are copied in order and exceptions are swallowed, so a throw part-way
                // leaves the earlier fields copied and the later ones stale.
                this.MFAOInfo.MFAODetail.TitleName = this.TxtPersonalTitle;
                this.MFAOInfo.MFAODetail.Name = this.TxtPersonalName;
                this.MFAOInfo.MFAODetail.Lastname = this.TxtPersonalLastname;
                this.MFAOInfo.MFAODetail.Gender = this.TxtPersonalGender;
                this.MFAOInfo.MFAODetail.Nationality = this.TxtPersonalNationality;
                this.MFAOInfo.MFAODetail.DateOfBirth = this.TxtPersonalBirthdate;
                this.MFAOInfo.MFAODetail.CitizenID = this.TxtPersonalCitizenId;
                this.MFAOInfo.MFAODetail.CIFID = this.CustInfo.CIFID;
                // Stored without dashes, giving the 12 characters that CheckDopha measured.
                this.MFAOInfo.MFAODetail.LaserCode = this.TxtPersonalDopha.Replace("-", "");
                // Null under option 2 until btnNext_Clicked fills it from the server response.
                this.MFAOInfo.MFAODetail.CitizenExpiredDate = this.TxtPersonalCitizenExpiredDate;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Select gender to binding.
        /// </summary>
        private void PersonalGender_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfGender", "Y");
                // Index 0 is the placeholder row. Any other index is mapped from the display name
                // back to its ListOfValueID, so TxtPersonalGender holds an id such as the "2" or
                // "3" that CheckGender compares against.
                if (e.SelectedIndex > 0 & this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    var genderValue = LOVData.MasterData.Find(x => x.MasterDataID == "9");
                    string genderSelected = this.GenderOptionList[e.SelectedIndex];
                    var gender = genderValue.MasterDataValue.ListOfValues.Find(x => x.ValueName == genderSelected);
                    this.TxtPersonalGender = gender.ListOfValueID;
                }
                else if (this.MFAOInfo.MFAODetail.SpouseGender != null)
                {
                    // Resets the picker position from the stored gender id converted to an
                    // integer.
                    this.PickerGender.SelectedIndex = Convert.ToInt32(this.TxtPersonalGender);
                }
                else
                {
                    // Choosing the placeholder clears the gender, so CheckPersonalInfo reports it
                    // as missing.
                    this.TxtPersonalGender = null;
                }
            }
            catch (Exception c)
            {
            }
        }

        /// <summary>
        /// TextChanged event of EntryPersonalDopha
        /// </summary>
        private void EntryPersonalDopha_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Assigning TxtPersonalDopha below can raise this event again; the flag makes that
                // nested call do nothing, so the text is formatted once.
                if (!this.laserIdUpdating)
                {
                    this.laserIdUpdating = true;
                    PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfLaserCode", "Y");
                    StringBuilder cleanValue = new StringBuilder();
                    foreach (var c in this.TxtPersonalDopha)
                    {
                        // Keeps digits and characters from 'A' to 'z', so any dashes already in
                        // the text are removed before re-insertion.
                        if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'z'))
                        {
                            cleanValue.Append(c);
                        }
                    }
                    var entryTextValue = cleanValue.ToString();
                    entryTextValue = entryTextValue.Replace("-", "");
                    // The value is capped at 12 characters, the length that CheckDopha requires.
                    if (entryTextValue.Length > 12)
                        entryTextValue = entryTextValue.Remove(12);

                    // The dash at position 10 is inserted first so that it does not shift the
                    // earlier insert. For example, "ABC1234567DE" becomes "ABC1234567-DE" and then
                    // "ABC-1234567-DE".
                    if (entryTextValue.Length > 10)
                        entryTextValue = entryTextValue.Insert(10, "-");
                    if (entryTextValue.Length > 3)
                        entryTextValue = entryTextValue.Insert(3, "-");

                    // The property is written only when the text changed, which avoids needless
                    // change notifications.
                    if (entryTextValue != this.TxtPersonalDopha)
                        this.TxtPersonalDopha = entryTextValue;

                    this.laserIdUpdating = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Check expired date of citizen id.
        /// </summary>
        private void CheckExpiredDate()
        {
            try
            {
                isExpiredDate = true;
                // Valid means between today and ten years from today, both inclusive; a date one
                // day past that limit, or any past date, counts as expired.
                if (this.TxtPersonalCitizenExpiredDate >= DateTime.Today.Date && this.TxtPersonalCitizenExpiredDate <= DateTime.Today.Date.AddYears(10))
                {
                    isExpiredDate = false;
                }

                if (isExpiredDate)
                {
                    this.DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                    linecid.Color = Color.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_ExpiredDate, RegisterResources.OK);
                }
                else
                {
                    // A valid date also clears any red marking left by an earlier failed check.
                    this.DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                    linecid.Color = Color.LightGray;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Check gender is correct by title.
        /// </summary>
        private void CheckGender()
        {
            try
            {
                // The title is non-empty here because CheckBindingInfo ran first. Titles in this
                // first group (the first Thai title or "MR.", case-insensitive) need gender id
                // "2".
                if (TxtPersonalTitle == "นาย" || TxtPersonalTitle.ToUpper() == "MR.")
                {
                    if (TxtPersonalGender == "2")
                        isGenderCorrect = true;
                    else
                        isGenderCorrect = false;
                }
                else if (TxtPersonalTitle == "นาง" || TxtPersonalTitle == "นางสาว" || TxtPersonalTitle == "น.ส." || TxtPersonalTitle == "นส." || TxtPersonalTitle.ToUpper() == "MRS." || TxtPersonalTitle.ToUpper() == "MISS")
                {
                    // Titles in this second group (the listed Thai titles, "MRS." or "MISS") need
                    // gender id "3"; any other title accepts every gender.
                    if (TxtPersonalGender == "3")
                        isGenderCorrect = true;
                    else
                        isGenderCorrect = false;
                }
                else
                    isGenderCorrect = true;

                if (!isGenderCorrect)
                {
                    this.PickerGender.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_GenderValid, RegisterResources.OK);
                }
                else
                {
                    this.PickerGender.ModeLineColor = ColorLineEntry.Gray;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Check Dopha format is correct.
        /// </summary>
        private void CheckDopha()
        {
            try
            {
                // Only the length of the code without dashes is checked;
                // EntryPersonalDopha_TextChanged has already limited the characters.
                isPassDopha = false;
                if (TxtPersonalDopha.Replace("-", "").Length == 12)
                {
                    isPassDopha = true;
                }

                if (!isPassDopha)
                {
                    this.EntryPersonalDopha.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_Dopha, RegisterResources.OK);
                }
                else
                {
                    this.EntryPersonalDopha.ModeLineColor = ColorLineEntry.Gray;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void QuestionMask_Clicked(object sender, EventArgs e)
        {
            // Shows the laser code format message on demand as help, using the same text as the
            // validation error.
            await DisplayAlert("", MFAOResources.Error_Dopha, RegisterResources.OK);
        }

        /// <summary>
        /// Calculate age.
        /// </summary>
        private async Task CalculateAge()
        {
            try
            {
                // With no birth date the check is skipped, and the expiry date stays required.
                if (this.TxtPersonalBirthdate != null)
                {
                    SystemConfigEntity conFigSystem = new SystemConfigEntity();
                    conFigSystem = await PrinoMex.Current.Connection.GetConfigByConfigName("MF", "AGE_SCRIPT_CHECK_EXPIRED_DATE");

                    if (conFigSystem != null)
                    {
                        // The age threshold in years comes from the config value, with "70" passed
                        // to GetValueOrDefault. With 70, a customer whose 70th birthday is today
                        // or earlier no longer needs an expiry date, and the range check is
                        // skipped.
                        int age = int.Parse(conFigSystem.ConfigValue.GetValueOrDefault("70"));
                        if (this.TxtPersonalBirthdate.Value.AddYears(age) <= DateTime.Today.Date)
                        {
                            // Only ever set to false, never back to true, so the result holds for
                            // the rest of this page's life.
                            isRequiredExpiredDate = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void ChooseDate1_CheckChanged(object sender, EventArgs e)
        {
            // The block runs only when switching into option 1. It shows the date picker, hides
            // the card line, and clears any expiry date left from before.
            if (this.MFAOInfo.MFAODetail.isCheckCID != 1)
            {
                this.DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                this.DatePickerCitizenExpired.IsVisible = true;
                this.linecid.IsVisible = false;
                this.MFAOInfo.MFAODetail.isCheckCID = 1;
                this.TxtPersonalCitizenExpiredDate = null;
            }

            // The two options act as a pair; if setting Checked raises these handlers again, the
            // isCheckCID guard keeps that call from clearing the date a second time.
            ChooseDate1.Checked = true;
            ChooseDate2.Checked = false;
        }
        private void ChooseDate2_CheckChanged(object sender, EventArgs e)
        {
            // The block runs only when switching into option 2. It hides the date picker, shows
            // the card line, and clears the date, because the server supplies the expiry in
            // btnNext_Clicked.
            if (this.MFAOInfo.MFAODetail.isCheckCID != 2)
            {
                this.DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                this.DatePickerCitizenExpired.IsVisible = false;
                this.linecid.IsVisible = true;
                this.MFAOInfo.MFAODetail.isCheckCID = 2;
                this.TxtPersonalCitizenExpiredDate = null;
            }

            ChooseDate1.Checked = false;
            ChooseDate2.Checked = true;
        }
        #endregion
    }
}
