/*
 * Lets the user pick a mobile country and enter a mobile number, then sends a pre-change request
 * and opens ReviewPage with its result. The constructor shows a waiting sign and queues the
 * country-list load on the UI thread, which fills ContentList, preselects a country and removes
 * the sign. Picker and text events keep mobileCodeSelect and Data_MobileNo current and recompute
 * IsEnable_Button_Next, so Next can only be pressed once a country is selected. The flow value
 * chooses between the authenticated and unauthenticated connection calls at both steps.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO;
using System.Collections.ObjectModel;
using System.Linq;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace BrasaRex.Views.UserProfile.ChangeMobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditMobilePage : ContentPage
	{
		/// <summary>
		/// Selects which connection calls are used and whether remark_online is shown; only
		/// Unauthen switches to the unauthenticated calls.
		/// </summary>
		public enum ChangeMobileFlow
		{
			ExistingMobile,
			NoExisitingMobile,
			Unauthen
		}

		const int ThaiMobileCountryID = 231;

		readonly SyrorelConnection connection = PrinoMex.Current.Connection;
		readonly ChangeMobileFlow flow;
		readonly RegisterType? registerType;
		readonly string changeMobileOnSubmitMessagingTag;
		private string _pageHeader;
		private int _mobileCountryIndex;
		private string _dataMobileNo;
		private ColorLineEntry _lineColorMobileNo;
		private MobileCountryEntity mobileCodeSelect;
		private string mobileNameSelect;
		private bool _isEnableButtonNext;
		private MobileCountryList mobileCountryList = new MobileCountryList();
		public bool IsEnable_Button_Next
		{
			get { return _isEnableButtonNext; }
			set
			{
				_isEnableButtonNext = value;
				OnPropertyChanged("IsEnable_Button_Next");
			}
		}
		public string PageHeader
		{
			get { return _pageHeader; }
			set
			{
				_pageHeader = value;
				OnPropertyChanged("PageHeader");
			}
		}

		/// <summary>
		/// With this constructor registerType is null, so ProcessPreChangeMobile shows the
		/// unexpected-error popup instead of sending a request.
		/// </summary>
		public EditMobilePage() : this(ChangeMobileFlow.ExistingMobile, null)
		{
		}

		public EditMobilePage(ChangeMobileFlow flow, RegisterType? registerType, string changeMobileOnSubmitMessagingTag = null)
		{
			try
			{

			this.flow = flow;
			this.registerType = registerType;
			this.changeMobileOnSubmitMessagingTag = changeMobileOnSubmitMessagingTag;
			InitializeComponent();
			// The page binds to itself, so the properties below raise OnPropertyChanged for the
			// XAML bindings.
			this.BindingContext = this;
			NavigationPage.SetHasNavigationBar(this, false);
			FullWaitingSign.ShowWaitingSign(this);
			this.AfterInitialForms();
			}
			catch (Exception) { }
		}

		public int MobileCountryIndex
		{
			get { return _mobileCountryIndex; }
			set
			{
				_mobileCountryIndex = value;
				OnPropertyChanged("MobileCountryIndex");
			}
		}

		public ObservableCollection<string> ContentList { get; set; }

		public string Data_MobileNo
		{
			get { return _dataMobileNo; }
			set
			{
				_dataMobileNo = value;
				OnPropertyChanged("Data_MobileNo");
			}
		}

		public ColorLineEntry LineColor_MobileNo
		{
			get { return _lineColorMobileNo; }
			set
			{
				_lineColorMobileNo = value;
				OnPropertyChanged("LineColor_MobileNo");
			}
		}

		private void AfterInitialForms()
		{
			// remark_online stays visible only in the ExistingMobile flow.
			if (flow != ChangeMobileFlow.ExistingMobile)
			{
				this.remark_online.IsVisible = false;
			}

			PageHeader = BrasaRex.Resources.UserProfileResources.ChangeMobile_page_addmobilenumber;

			// The country list loads asynchronously on the UI thread so the constructor returns at once. The
			// waiting sign shown in the constructor is removed when this load finishes.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					if (flow == ChangeMobileFlow.Unauthen)
					{
						mobileCountryList = (await connection.ListMobileCountryUnauthen());
					}
					else
					{
						mobileCountryList = (await connection.ListMobileCountryAuthen());
					}

					// An error dialog is shown but the method continues, so the picker still gets
					// an empty ContentList and index -1.
					if (mobileCountryList == null || mobileCountryList.IsError())
					{
						this.SafeShowErrorDialog(mobileCountryList);
					}

					if (ContentList == null)
					{
                        ContentList = new ObservableCollection<string>();
                    }

					// -1 leaves the picker with nothing selected when no country matches.
					int mobileIndex = -1;

					if (mobileCountryList != null && mobileCountryList.Countries != null && mobileCountryList.Countries.Count > 0)
					{
						ContentList = new ObservableCollection<string>(mobileCountryList.Countries.Select(mobileCountry => mobileCountry.MobileCountryFull));
						OnPropertyChanged("ContentList");
						// The loop does not stop at the first match, so with duplicate IDs the
						// last match is selected. For example, if the matching country is the
						// second of three, MobileCountryIndex becomes 1.
						foreach (MobileCountryEntity mobileCountry in mobileCountryList.Countries)
						{
							if (mobileCountry.MobileCountryID == EditMobilePage.ThaiMobileCountryID)
							{
								mobileIndex = mobileCountryList.Countries.IndexOf(mobileCountry);
							}
						}
					}
					this.MobileCountryIndex = mobileIndex;
					// The sign is removed on both the success and exception paths.
					FullWaitingSign.RemoveWaitingSign(this);
				}
				catch (Exception)
				{
					FullWaitingSign.RemoveWaitingSign(this);
					ErrorUtils.PopupUnexcpectedError(this, (string)null);
				}
			});

		}
		public void BackButton_Clicked(object sender, EventArgs e)
		{
			this.PopPage();
		}

		public async void Next_OnClicked(object sender, EventArgs e)
		{

			// Exceptions inside the try are swallowed, so the waiting sign is removed after
			// validation or the request whether or not they throw.
			FullWaitingSign.ShowWaitingSign(this);
			try
			{
				if (this.IsValidUserInput())
				{
                    await this.ProcessPreChangeMobile();
                }
			}
			catch (Exception) { }
			FullWaitingSign.RemoveWaitingSign(this);
		}

		private async Task ProcessPreChangeMobile()
		{
			// The request needs registerType as an int.
			if (!registerType.HasValue)
			{
                ErrorUtils.PopupUnexcpectedError(this, (string)null);
				return;
			}

			ResultEntity preChangeMobileNoResult;

			if (flow == ChangeMobileFlow.Unauthen)
			{
				// mobileCodeSelect is not null-checked here; Next is only enabled by
				// EnableSubmitButton once a country has been selected.
				preChangeMobileNoResult = await connection.PreChangeMobileNo((int)this.registerType.Value, this.mobileCodeSelect.MobileCountryID.ToString(), Data_MobileNo);
			}
			else
			{
				preChangeMobileNoResult = await connection.PreChangeMobileNoAuthen((int)this.registerType.Value, this.mobileCodeSelect.MobileCountryID.ToString(), Data_MobileNo);
			}

			// A null or error result gets the error dialog, while a non-error result with Result
			// false gets the generic unexpected-error popup.
			if (preChangeMobileNoResult == null || preChangeMobileNoResult.IsError())
			{
				this.SafeShowErrorDialog(preChangeMobileNoResult);
			}
			else if (!preChangeMobileNoResult.Result)
			{
                ErrorUtils.PopupUnexcpectedError(this, preChangeMobileNoResult);
            }
			else
			{
				string ResultValue = preChangeMobileNoResult.ResultValue;
				string ResultID = preChangeMobileNoResult.ResultID;
				await this.SafePushAsync(new ReviewPage(ResultValue, ResultID, flow, registerType, this.changeMobileOnSubmitMessagingTag));
			}
		}

		private bool IsValidUserInput()
		{
			bool result = true;

			if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_MobileNo))
			{
				// Red marks the failed check; typing again resets the line to gray or yellow in
				// MobileNo_OnTextChanged.
				LineColor_MobileNo = ColorLineEntry.Red;
				DisplayAlert("", BrasaRex.Resources.UserProfileResources.ChangeMobile_validate_require_mobileno, BrasaRex.Resources.StringResources.button_ok);
				result = false;
			}

			return result;
		}
		public void MobileNo_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Gray means the field is empty and yellow means it has text.
				if (string.IsNullOrEmpty(e.NewTextValue))
				{
					LineColor_MobileNo = ColorLineEntry.Gray;
				}
				else
				{
					LineColor_MobileNo = ColorLineEntry.Yellow;
				}

				EnableSubmitButton();
			}
			catch (Exception) { }
		}

		private void MobileCountry_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			// Picker indexes match mobileCountryList.Countries because ContentList is built from
			// that list in the same order.
			if (e.SelectedIndex >= 0 & mobileCountryList != null && mobileCountryList.Countries != null && mobileCountryList.Countries.Count > 0)
			{
				this.mobileCodeSelect = mobileCountryList.Countries[e.SelectedIndex];
			}
			else
			{
				this.mobileCodeSelect = null;
			}

			this.mobileNameSelect = ((SyrorelBindablePicker)sender).SelectedItem as string;
			EnableSubmitButton();
		}

		private void EnableSubmitButton()
		{
			try
			{
				bool IsEnableSubmit = false;
				// The button needs both a selected country and a mobile number that passes the
				// helper's empty check; clearing either one disables it again.
				if (this.mobileCodeSelect != null && !ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_MobileNo))
				{
					IsEnableSubmit = true;
				}
				else
				{
					IsEnableSubmit = false;
				}

				IsEnable_Button_Next = IsEnableSubmit;
			}
			catch (Exception) { }
		}
	}
}
