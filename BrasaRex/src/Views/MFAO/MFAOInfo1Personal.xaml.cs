/*
 * Shows the customer's personal details taken from CustInfo, collects a gender, a laser code (the
 * Dopha fields) and a citizen-ID expiry option, then validates them and stores them in the shared
 * MFAOInfo before the next step. OnAppearing starts Loading once, and Loading fills the fields,
 * builds the gender list and starts CalculateAge on the main thread; CalculateAge decides whether
 * an expiry date is required. btnNext_Clicked runs CheckBindingInfo, then CheckPersonalInfo, then
 * KeepInfoToEntity, then the server calls CheckCIDExpire (option 2 only), CheckDopha and
 * KeepInfoToTemp, in that order. MFAOInfo.isCheckCID is the shared expiry state: 0 means no option
 * chosen, 1 means a picked date and 2 means the server lookup.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.FullWaitingSign;

#endregion

namespace BrasaRex.Views.MFAO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MFAOInfo1Personal : ContentPage
	{
		#region Properties Binding
		private string _txtPersonalTitle,
					   _txtPersonalName,
					   _txtPersonalLastname,
					   _txtPersonalGender,
					   _txtPersonalNationality;
		/// <summary>
		/// Raw birthdate used by validation and CalculateAge; the Display field below holds only
		/// the formatted text shown on screen.
		/// </summary>
		private DateTime? _txtPersonalBirthdate;
		private string _txtPersonalBirthdateDisplay;
        /// <summary>
        /// Raw citizen ID copied to MFAOInfo; the Display field holds the dashed form built in
        /// MainLoadForm.
        /// </summary>
        private string _txtPersonalCitizenId;
        private string _txtPersonalCitizenIdDisplay;
        private DateTime? _txtPersonalCitizenExpiredDate;
        private string _txtPersonalDopha;
		/// <summary>
		/// Cleared inside Loading's main-thread callback, so the fields and the gender list are
		/// built only on the first OnAppearing and not again when the user returns to this page.
		/// </summary>
		private bool isFirstLoad { get; set; } = true;
		public string TxtPersonalTitle
		{
			get { return _txtPersonalTitle; }
			set
			{
				_txtPersonalTitle = value;
				OnPropertyChanged();
			}
		}
		public string TxtPersonalName
		{
			get { return _txtPersonalName; }
			set
			{
				_txtPersonalName = value;
				OnPropertyChanged();
			}
		}
		public string TxtPersonalLastname
		{
			get { return _txtPersonalLastname; }
			set
			{
				_txtPersonalLastname = value;
				OnPropertyChanged();
			}
		}
		public string TxtPersonalGender
		{
			get { return _txtPersonalGender; }
			set
			{
				_txtPersonalGender = value;
				OnPropertyChanged();
			}
		}
		public string TxtPersonalNationality
		{
			get { return _txtPersonalNationality; }
			set
			{
				_txtPersonalNationality = value;
				OnPropertyChanged();
			}
		}
		public DateTime? TxtPersonalBirthdate
		{
			get { return _txtPersonalBirthdate; }
			set
			{
				_txtPersonalBirthdate = value;
				OnPropertyChanged();
			}
		}

		public string TxtPersonalBirthdateDisplay
		{
			get { return _txtPersonalBirthdateDisplay; }
			set
			{
				_txtPersonalBirthdateDisplay = value;
				OnPropertyChanged();
			}
		}

		public string TxtPersonalCitizenId
		{
			get { return _txtPersonalCitizenId; }
			set
			{
				_txtPersonalCitizenId = value;
				OnPropertyChanged();
			}
		}
        public string TxtPersonalCitizenIdDisplay
        {
            get { return _txtPersonalCitizenIdDisplay; }
            set
            {
                _txtPersonalCitizenIdDisplay = value;
                OnPropertyChanged();
            }
        }
        public DateTime? TxtPersonalCitizenExpiredDate
        {
            get { return _txtPersonalCitizenExpiredDate; }
            set
            {
                _txtPersonalCitizenExpiredDate = value;
				// Runs on every assignment, including the null resets done by the ChooseDate
				// handlers.
				PrinoMex.Current.PostElement("ApplyMf", "ApplyMfCitizenExpiredDate", "Y");
                OnPropertyChanged();
            }
        }
        public string TxtPersonalDopha
        {
            get { return _txtPersonalDopha; }
            set
            {
                _txtPersonalDopha = value;
                OnPropertyChanged();
            }
        }
        #endregion

		#region Public
		/// <summary>
		/// Replaced by the constructor argument; the same instance is handed to
		/// MFAOInfo1Personal_2, so values stored here carry forward.
		/// </summary>
		public MFAOInfoEntity MFAOInfo      = new MFAOInfoEntity();
		public MFAOFullAddress FullAddress  = new MFAOFullAddress();
		/// <summary>
		/// Index 0 holds the placeholder text, and later indexes hold the gender display names from
		/// master data.
		/// </summary>
		public ObservableCollection<string> GenderOptionList { get; set; } = new ObservableCollection<string>();
		public CustInfoBusEntity    CustInfo;
		public AccountList          AccountList;
		public MasterDataList       LOVData;
		public ResultEntity         statusTransactionState;
		#endregion

		#region Private

		/// <summary>
		/// Passed unchanged to KeepInfoToTemp together with MFAOInfo.
		/// </summary>
		private int transactionID = 3;
		/// <summary>
		/// isGenderCorrect is set by CheckGender and isPassDopha by CheckDopha. laserIdUpdating
		/// blocks re-entry into the laser-code formatter, and isRequiredExpiredDate is cleared only
		/// by CalculateAge.
		/// </summary>
		private bool isGenderCorrect = false,
					 isPassDopha = false,
					 laserIdUpdating = false,
					 isRequiredExpiredDate = true;
		/// <summary>
		/// Set by CheckExpiredDate; true means the picked date lies outside the accepted range.
		/// </summary>
		private bool isExpiredDate = true;
		#endregion

		#region Constructor
		public MFAOInfo1Personal(
			CustInfoBusEntity CustInfo,
			MFAOInfoEntity MFAOInfo,
			MasterDataList LOVData,
			AccountList AccountList)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			BindingContext = this;
            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
			this.AccountList = AccountList;
            // The date picker stays hidden until option 1 is chosen. isCheckCID is reset on the
            // passed-in MFAOInfo so that each new page starts with no option, and
            // CheckPersonalInfo rejects that state.
            DatePickerCitizenExpired.IsVisible = false;
            MFAOInfo.isCheckCID = 0;
			PickerGender.IconImage.AutomationId = "ddl_gender_mutualfund";
            EntryPersonalDopha.IconImageAutomationId = "img_laseridwarning_mutualfund";
        }
		#endregion

		#region Method
		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				PrinoMex.Current.PostPageView("ApplyMfPersonalInformation", "ApplyMf");
				if (isFirstLoad)
				{
					_ = Task.Run(Loading);
				}
			}
			catch (Exception ex)
			{

			}
		}
		/// <summary>
		/// Runs on the thread pool but marshals all of its work to the main thread, because it sets
		/// bindable properties and the picker source.
		/// </summary>
		private async Task Loading()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
					{
						MainLoadForm();
						SetDropdownList();
						isFirstLoad = false;
						BindingContext = this;
					});
			}
			catch (Exception e)
			{
				await ErrorUtils.ShowErrorDialog(this, e);
			}
		}
		private void MainLoadForm()
		{
			try
			{
				// Picks the Thai or the English name fields and falls back to the other language
				// when a field is empty. For any other language the title and names stay unset,
				// and CheckBindingInfo then rejects the form.
				if (PrinoMex.Current.Language == "th")
				{
					if (!CustInfo.PrefixTH.IsNullOrEmpty())
					{
						TxtPersonalTitle = CustInfo.PrefixTH;
					}
					else if (CustInfo.PrefixTH.IsNullOrEmpty())
					{
						TxtPersonalTitle = CustInfo.PrefixEN;
					}
					if (!CustInfo.FirstNameTH.IsNullOrEmpty())
					{
						TxtPersonalName = CustInfo.FirstNameTH;
					}
					else if (CustInfo.FirstNameTH.IsNullOrEmpty())
					{
						TxtPersonalName = CustInfo.FirstNameEN;
					}
					if (!CustInfo.LastNameTH.IsNullOrEmpty())
					{
						TxtPersonalLastname = CustInfo.LastNameTH;
					}
					else if (CustInfo.LastNameTH.IsNullOrEmpty())
					{
						TxtPersonalLastname = CustInfo.LastNameEN;
					}
				}
				else if (PrinoMex.Current.Language == "en")
				{
					if (!CustInfo.PrefixEN.IsNullOrEmpty())
					{
						TxtPersonalTitle = CustInfo.PrefixEN;
					}
					else if (CustInfo.PrefixEN.IsNullOrEmpty())
					{
						TxtPersonalTitle = CustInfo.PrefixTH;
					}
					if (!CustInfo.FirstNameEN.IsNullOrEmpty())
					{
						TxtPersonalName = CustInfo.FirstNameEN;
					}
					else if (CustInfo.FirstNameEN.IsNullOrEmpty())
					{
						TxtPersonalName = CustInfo.FirstNameTH;
					}
					if (!CustInfo.LastNameEN.IsNullOrEmpty())
					{
						TxtPersonalLastname = CustInfo.LastNameEN;
					}
					else if (CustInfo.LastNameEN.IsNullOrEmpty())
					{
						TxtPersonalLastname = CustInfo.LastNameTH;
					}
				}
				TxtPersonalNationality = CustInfo.Nationality;
				TxtPersonalBirthdate = CustInfo.DOB;
				TxtPersonalBirthdateDisplay = CustInfo.DOB.ToDateStringFormatDisplayOnlyAD();
				TxtPersonalCitizenId = CustInfo.CitizenID;
                // Needs a citizen ID of at least 13 characters; for example "1234567890123"
                // becomes "1-2345-67890-12-3". A shorter ID throws, and the catch then skips the
                // CalculateAge call below.
                TxtPersonalCitizenIdDisplay = CustInfo.CitizenID.Substring(0, 1) + "-" + CustInfo.CitizenID.Substring(1, 4) + "-"
                    + CustInfo.CitizenID.Substring(5, 5) + "-" + CustInfo.CitizenID.Substring(10, 2) + "-" + CustInfo.CitizenID.Substring(12, 1);

				// Starts only after TxtPersonalBirthdate is set, because CalculateAge reads it. It
				// runs in the background, so isRequiredExpiredDate may change after the page is
				// already shown.
				_ = Task.Run(async () =>
					{
						await CalculateAge();
					});
			}
			catch (Exception ex)
			{

			}
		}
		private void SetDropdownList()
		{
			try
			{
				if (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
				{
					// The master-data entry with ID "9" supplies the gender values. If it is
					// absent, Find returns null, the next line throws and the catch leaves the
					// list empty.
					MFAOMasterDataValueEntity GenderList = LOVData.MasterData.Find(x => x.MasterDataID == "9");

					GenderOptionList = new ObservableCollection<string>(GenderList.MasterDataValue.ListOfValues.Select(x => x.ValueName));

					// The placeholder goes in first, and RemoveAt(1) then drops the first server
					// value, which now sits at index 1; for example [A,B,C] becomes
					// [placeholder,A,B,C] and then [placeholder,B,C].
					GenderOptionList.Insert(0, MFAOResources.txtAddSelected);
					GenderOptionList.RemoveAt(1);
					// The property now points to a new collection, and its auto-property setter
					// does not notify, so the change is raised here.
					OnPropertyChanged(nameof(GenderOptionList));
				}
			}
			catch (Exception ex)
			{

			}
		}
		private async void btnNext_Clicked(object sender, EventArgs e)
		{

			try
			{
                // Keeps its default when option 1 is chosen, so its ErrorCode is consulted only
                // for option 2.
                AccountEntity getDateExpireCID = new AccountEntity();

                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfPersonalInformationAccept", "Y");

				#region Check Binding Not Empty
				// The && short-circuits, so CheckPersonalInfo runs only when the prefilled data is
				// valid and at most one of the two validation stages shows alerts.
				if (CheckBindingInfo() == true && CheckPersonalInfo() == true)
				{
					try
					{
						KeepInfoToEntity();

						// Must run after KeepInfoToEntity: that call copied the picker date (null
						// after switching to option 2), and the server date overwrites it here.
						if (MFAOInfo.isCheckCID == 2)
						{
                            getDateExpireCID = await PrinoMex.Current.Connection.CheckCIDExpire();
                            MFAOInfo.CitizenExpiredDate = getDateExpireCID.ScheduledDate;
                        }

						// The && binds tighter than ||: proceed either for type 1 with a picked
						// date or with no date required, or for type 2 when the server expiry
						// lookup returned "0000".
						if (MFAOInfo.isCheckCID == 1 && (TxtPersonalCitizenExpiredDate != null || !isRequiredExpiredDate) || MFAOInfo.isCheckCID == 2 
							&& getDateExpireCID.ErrorCode == "0000")
						{
							try
							{
                                // Every branch below removes the sign again, and it is also
                                // removed unconditionally after the outer try, so an exception
                                // cannot leave it on screen.
                                Views.Custom.FullWaitingSign.ShowWaitingSign(this);

								// LaserCode has already had its dashes stripped by
								// KeepInfoToEntity.
								var checkDopha = await PrinoMex.Current.Connection.CheckDopha(MFAOInfo.LaserCode);

								if (checkDopha.Result)
								{
									// The form is stored server-side only after the laser code
									// passes the server check.
									statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);

                                    Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                                    if (statusTransactionState.Result)
									{
										// Navigation is posted to the main thread because this
										// code resumes after several awaits.
										Device.BeginInvokeOnMainThread(async () =>
										{
											await NavigationUtils.PushPageWithoutTabBar(this, new MFAOInfo1Personal_2(CustInfo, MFAOInfo, LOVData, AccountList));
										});
									}
									else if (statusTransactionState.IsUnsuccessPage == true)
									{
										Device.BeginInvokeOnMainThread(async () =>
										{
											await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage));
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
                                    Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
									Device.BeginInvokeOnMainThread(async () =>
									{
										await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(checkDopha.ErrorMessage, MFAOResources.Error_txt_header_dopha, ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png")));
									});
								}
							}
							catch (Exception ex)
							{

							}
						}
						else if (MFAOInfo.isCheckCID == 2 && getDateExpireCID.ErrorCode != "0000")
						{
                            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                            linecid.Color = Color.Red;
                            DisplayAlert("", MFAOResources.Error_ExpireCID, StringResources.button_ok);
                        }
					}

					catch (Exception ex)
					{

					}
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                }
				#endregion

			}
			catch (Exception ex)
			{

			}
		}
		/// <summary>
		/// Resets the highlight, shows the date picker and clears the date only when switching from
		/// another option, so choosing option 1 again keeps a date already picked. Both check
		/// states are set every time, which keeps the two options mutually exclusive.
		/// </summary>
		void ChooseDate1_CheckChanged(object sender, EventArgs e)
		{
			if(MFAOInfo.isCheckCID != 1)
			{
                DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                DatePickerCitizenExpired.IsVisible = true;
                linecid.IsVisible = false;
				MFAOInfo.isCheckCID = 1;
                TxtPersonalCitizenExpiredDate = null;
            }
            ChooseDate1.Checked = true;
            ChooseDate2.Checked = false;
        }
        /// <summary>
        /// Mirrors ChooseDate1 but hides the date picker and shows linecid, since option 2 takes
        /// its date from the server in btnNext_Clicked.
        /// </summary>
        void ChooseDate2_CheckChanged(object sender, EventArgs e)
        {
			if (MFAOInfo.isCheckCID != 2)
			{
                DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                DatePickerCitizenExpired.IsVisible = false;
                linecid.IsVisible = true;
				MFAOInfo.isCheckCID = 2;
                TxtPersonalCitizenExpiredDate = null;
            }
			ChooseDate1.Checked = false;
            ChooseDate2.Checked = true;

        }
        /// <summary>
        /// The page-view call runs only after the awaited push of the edit error page returns.
        /// </summary>
        private async void btnEdit_Clicked(object sender, EventArgs e)
		{
			PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfPersonalInformationNotCorrect", "Y");
			await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(MFAOResources.Error_txt_mfao_edit, MFAOResources.Error_txt_header_edit, ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png")));
			PrinoMex.Current.PostPageView("ApplyMfPersonalInformationNotCorrect", "ApplyMf");
		}
		private async void btnBack_Clicked(object sender, EventArgs e)
		{
			await NavigationUtils.PopPage(this);
		}
		/// <summary>
		/// Validates the prefilled customer data rather than user input. Every check runs before a
		/// single alert is shown, and the citizen ID must be non-blank and also pass
		/// Helper.ValidateCitizenID.
		/// </summary>
		private bool? CheckBindingInfo()
		{
			try
			{
				bool result = true;
				if (TxtPersonalTitle.IsNullOrWhiteSpace())                                              result = false;
				if (TxtPersonalName.IsNullOrWhiteSpace())                                               result = false;
				if (TxtPersonalLastname.IsNullOrWhiteSpace())                                           result = false;
				if (TxtPersonalNationality.IsNullOrWhiteSpace())                                        result = false;
				if (!TxtPersonalBirthdate.HasValue)                                                     result = false;
				if (TxtPersonalCitizenId.IsNullOrWhiteSpace() || !Helper.ValidateCitizenID(TxtPersonalCitizenId))    result = false;

				if (result == false)
				{
					DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_PersonalInfoIncomplete, RegisterResources.OK);
				}
				return result;
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		private bool? CheckPersonalInfo()
		{

			try
			{
				bool result = true;
				if (TxtPersonalGender.IsNullOrWhiteSpace())
				{
					result = false;
					PickerGender.ModeLineColor = ColorLineEntry.Red;
				}
				if (TxtPersonalDopha.IsNullOrWhiteSpace())
				{
					result = false;
					EntryPersonalDopha.ModeLineColor = ColorLineEntry.Red;
				}
                // && binds tighter than ||, so the form fails when no option is chosen, or when
                // option 1 has no date while a date is required. For example, option 1 with a null
                // date passes once CalculateAge has cleared isRequiredExpiredDate.
                if (MFAOInfo.isCheckCID == 1 && isRequiredExpiredDate && TxtPersonalCitizenExpiredDate == null || MFAOInfo.isCheckCID == 0)
                {
                    result = false;
                    DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                    linecid.Color = Color.Red;
                }
                if (result == false)
				{
					DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
				}
				else
				{
					// The second stage runs only when every required value is present. The expiry
					// date is checked only when the gender matches the title, and the laser-code
					// check always runs, so up to two alerts can appear.
					if (!TxtPersonalGender.IsNullOrWhiteSpace())
					{
						CheckGender();
						if (isGenderCorrect == false)
						{
							result = false;
						}
                        else if(isRequiredExpiredDate)
                        {
                            if (TxtPersonalCitizenExpiredDate != null)
                            {
                                CheckExpiredDate();
                                if (isExpiredDate == true)
                                {
                                    result = false;
                                }
                            }
                        }
					}
					if (!TxtPersonalDopha.IsNullOrWhiteSpace())
					{
						CheckDopha();
						if (isPassDopha == false)
						{
							result = false;
						}
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		/// <summary>
		/// Called only after CheckPersonalInfo has confirmed that the laser code is non-blank,
		/// which keeps the Replace below from running on null.
		/// </summary>
		private void KeepInfoToEntity()
		{
			try
			{
				MFAOInfo.TitleName = TxtPersonalTitle;
				MFAOInfo.Name = TxtPersonalName;
				MFAOInfo.Lastname = TxtPersonalLastname;
				MFAOInfo.Gender = TxtPersonalGender;
				MFAOInfo.Nationality = TxtPersonalNationality;
				MFAOInfo.DateOfBirth = TxtPersonalBirthdate;
				MFAOInfo.CitizenID = TxtPersonalCitizenId;
				MFAOInfo.CIFID = CustInfo.CIFID;
				// Strips the dashes inserted by the formatter; for example "ABC-1234567-89"
				// becomes "ABC123456789".
				MFAOInfo.LaserCode = TxtPersonalDopha.Replace("-", "");
				MFAOInfo.CitizenExpiredDate = TxtPersonalCitizenExpiredDate;
            }
			catch (Exception ex)
			{

			}
		}
        #endregion

        #region PickerChange
        /// <summary>
        /// Index 0 is the placeholder. A real choice is mapped from its display name back to its
        /// ListOfValueID, so TxtPersonalGender holds an ID, which is what CheckGender compares.
        /// </summary>
        private void PersonalGender_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfGender", "Y");
                if (e.SelectedIndex > 0 && LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity GenderList = LOVData.MasterData.Find(x => x.MasterDataID == "9");
                    string genderSelected = GenderOptionList[e.SelectedIndex];
                    ListOfValueEntity KeepData = GenderList.MasterDataValue.ListOfValues.Find(x => x.ValueName == genderSelected);
                    TxtPersonalGender = KeepData.ListOfValueID;
                }
                else if (MFAOInfo.SpouseGender != null)
                {
                    // Uses the stored gender ID as the picker index; a null ID converts to 0,
                    // which selects the placeholder.
                    PickerGender.SelectedIndex = Convert.ToInt32(TxtPersonalGender);
                }
                else
                {
                    TxtPersonalGender = null;
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

		#region CheckError

		private void EntryPersonalDopha_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Assigning TxtPersonalDopha below updates the bound entry and raises this handler
				// again, and the flag stops that nested call.
				if (laserIdUpdating) return;
				laserIdUpdating = true;
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfLaserCode", "Y");
                StringBuilder sb = new StringBuilder();

				string Droppage;

				foreach (char c in TxtPersonalDopha)
				{
					// Keeps digits and characters in the range 'A' through 'z'; dashes are dropped
					// here and re-inserted below.
					if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'z'))
						sb.Append(c);
				}
				Droppage = sb.ToString();
				Droppage = Droppage.Replace("-", "");

				// The result is capped at 12 characters, and a dash is inserted at 10 before the
				// one at 3, so both positions count raw characters; for example "abc123456789x"
				// becomes "abc123456789", then "abc1234567-89", then "abc-1234567-89".
				if (Droppage.Length > 12)
				{
					Droppage = Droppage.Remove(12);
				}
				if (Droppage.Length > 10)
				{
					Droppage = Droppage.Insert(10, "-");
				}
				if (Droppage.Length > 3)
				{
					Droppage = Droppage.Insert(3, "-");
				}
				// Assigns only when the text changed, which avoids a needless property
				// notification.
				if (Droppage != TxtPersonalDopha)
				{
					TxtPersonalDopha = Droppage;
				}
				laserIdUpdating = false;
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Accepts dates from today through today plus ten years, both ends inclusive; a date of
		/// yesterday fails. The caller invokes this only when a date is set.
		/// </summary>
		private void CheckExpiredDate()
		{
			try
			{
				isExpiredDate = true;
				if (TxtPersonalCitizenExpiredDate >= DateTime.Today.Date && TxtPersonalCitizenExpiredDate <= DateTime.Today.Date.AddYears(10))
				{
					isExpiredDate = false;
				}
				if(isExpiredDate)
				{
					DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                    linecid.Color = Color.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_ExpiredDate, RegisterResources.OK);
				}
				else
				{
					DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                    linecid.Color = Color.LightGray;
                }
			}
			catch (Exception ex)
			{

			}
		}
		private void CheckGender()
		{
			try
			{
				// The Thai titles are compared exactly, while the English titles are upper-cased
				// first, so "mr." matches "MR.". The first title group needs gender ID "2" and the
				// second needs "3", and any other title accepts any gender. The title is non-blank
				// here because CheckBindingInfo has passed.
				if (TxtPersonalTitle == "นาย" || TxtPersonalTitle.ToUpper() == "MR.")
				{
					if (TxtPersonalGender == "2")
					{
						isGenderCorrect = true;
					}
					else
					{
						isGenderCorrect = false;
					}
				}
				else if (TxtPersonalTitle == "นาง" || TxtPersonalTitle == "นางสาว" || TxtPersonalTitle == "น.ส." || TxtPersonalTitle == "นส."
					  || TxtPersonalTitle.ToUpper() == "MRS." || TxtPersonalTitle.ToUpper() == "MISS")
				{
					if (TxtPersonalGender == "3")
					{
						isGenderCorrect = true;
					}
					else
					{
						isGenderCorrect = false;
					}
				}
				else
				{
					isGenderCorrect = true;
				}

				if (isGenderCorrect == false)
				{
					PickerGender.ModeLineColor = ColorLineEntry.Red;
					DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_GenderValid, RegisterResources.OK);
				}
				else
				{
					PickerGender.ModeLineColor = ColorLineEntry.Gray;
				}
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Passes only with exactly 12 characters once dashes are removed; the formatter already
		/// caps input at 12, so in practice only shorter codes fail.
		/// </summary>
		private void CheckDopha()
		{
			try
			{
				isPassDopha = false;
				if (TxtPersonalDopha.Replace("-", "").Length == 12)
				{
					isPassDopha = true;
				}
				if (isPassDopha == false)
				{
					EntryPersonalDopha.ModeLineColor = ColorLineEntry.Red;
					DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_Dopha, RegisterResources.OK);
				}
				else
				{
					EntryPersonalDopha.ModeLineColor = ColorLineEntry.Gray;
				}
			}
			catch (Exception ex)
			{

			}
		}
		/// <summary>
		/// Shows the same Error_Dopha text as a help message, without changing the field colour.
		/// </summary>
		private async void QuestionMask_Clicked(object sender, EventArgs e)
		{
			await DisplayAlert("", MFAOResources.Error_Dopha, RegisterResources.OK);
		}
		#endregion
		/// <summary>
		/// Reads an age limit from server config, with "70" passed as the default value. If the
		/// birthdate plus that many years is on or before today, an expiry date is no longer
		/// required. For example, with a limit of 70, a customer whose 70th birthday is today no
		/// longer needs one. A null config or a parse failure leaves the date required.
		/// </summary>
		private async Task CalculateAge()
		{
			try
			{
				if(TxtPersonalBirthdate != null )
				{
					SystemConfigEntity result = new SystemConfigEntity();
					result = await PrinoMex.Current.Connection.GetConfigByConfigName("MF", "AGE_SCRIPT_CHECK_EXPIRED_DATE");
                    if (result != null)
					{
						int age = int.Parse(result.ConfigValue.GetValueOrDefault("70"));
						if (((DateTime)TxtPersonalBirthdate).AddYears(age) <= DateTime.Today.Date)
						{
							isRequiredExpiredDate = false;
						}
					}
				}
			}
			catch(Exception ex)
			{
                
            }
		}
    }
}
