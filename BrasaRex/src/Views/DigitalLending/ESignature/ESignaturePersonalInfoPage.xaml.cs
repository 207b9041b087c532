/*
 * Collects marital status, education, email and a reference person's title, names and phone for
 * the e-signature application, reading from and writing to the shared draft
 * `IFinSaveDraftModel.Instance.ESignSaveAllDataModel`. On first appearance it fills the picker
 * lists, derives the AU and payroll flags from `Customer_Status` and prefills the controls from
 * the draft. It then sets `isLoaded` so that `CheckEnableButton`, which every input handler calls,
 * starts deciding whether Next is enabled. Next copies the controls back into the draft, saves it
 * at save point 4 and opens the address page. Back asks for confirmation, deletes the server draft
 * and then the local drafts, and returns to the product detail page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.IdCardService;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static BrasaRex.Resources.IFinResources;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ESignaturePersonalInfoPage : ContentPage
	{
		#region Properties
		/// <summary>
		/// Backing field for `IsNextButtonEnabled`; it starts false, so Next stays disabled until
		/// `CheckEnableButton` finds the required fields valid.
		/// </summary>
		bool isNextButtonEnabled;
		/// <summary>
		/// `OnPropertyChanged()` with no argument uses the caller's member name, so the
		/// notification is raised for `IsShowReferrence`; the constructor sets it to false.
		/// </summary>
		public bool IsShowReferrence
        {
			get { return this.isShowReferrence; }
			set
            {
				this.isShowReferrence = value; 
				OnPropertyChanged(); 
			}
        }

		bool isShowOccupationInfo;
		/// <summary>
		/// Set in `CheckPayrollCustomer` to true only when `Customer_Status` upper-cases to
		/// PAYROLL; when the status has no value it keeps its previous value.
		/// </summary>
		public bool IsShowOccupationInfo
		{
			get { return this.isShowOccupationInfo; }
			set
			{
				this.isShowOccupationInfo = value;
				OnPropertyChanged(nameof(IsShowOccupationInfo));
			}
		}

		string email;
		/// <summary>
		/// Filled from the draft by `PrefillData`; `SaveData` reads `EntryEmail.Text` rather than
		/// this property.
		/// </summary>
		public string Email
		{
			get { return this.email; }
			set
			{
				this.email = value;
				OnPropertyChanged(nameof(Email));
			}
		}

		string telephone;
		/// <summary>
		/// Prefilled from `Ref_Phone`; `SaveData` stores `EntryTelephone.Text` back into
		/// `Ref_Phone`.
		/// </summary>
		public string Telephone
		{
			get { return this.telephone; }
			set
			{
				this.telephone = value;
				OnPropertyChanged(nameof(Telephone));
			}
		}

		bool isAUCustomer;
		/// <summary>
		/// Set by `CheckAUCustomers` when `Customer_Status` upper-cases to AU, so "au" and "Au"
		/// also match.
		/// </summary>
		public bool IsAUCustomer
		{
			get { return this.isAUCustomer; }
			set
			{
				this.isAUCustomer = value;
				OnPropertyChanged(nameof(IsAUCustomer));
			}
		}

		/// <summary>
		/// Guards the one-time setup in `OnAppearing` and keeps `CheckEnableButton` from evaluating
		/// while pickers and prefill are still being populated.
		/// </summary>
		bool isLoaded = false;

		public bool IsNextButtonEnabled
		{
			get { return this.isNextButtonEnabled; }
			set { this.isNextButtonEnabled = value; OnPropertyChanged(); }
		}

		string lastNameTH;
		/// <summary>
		/// Rewritten on each keystroke by `EntryLastNameTH_TextChanged` with the value returned by
		/// `CheckLanguageName`.
		/// </summary>
		public string LastNameTH
		{
			get { return this.lastNameTH; }
			set
			{
				this.lastNameTH = value;
				OnPropertyChanged(nameof(LastNameTH));
			}
		}

		string firstNameTH;
		public string FirstNameTH
		{
			get { return this.firstNameTH; }
			set
			{
				this.firstNameTH = value;
				OnPropertyChanged(nameof(FirstNameTH));
			}
		}

		/// <summary>
		/// Save point number passed to `IFinSaveDraft` when Next saves; this page never changes it.
		/// </summary>
		int lastSavePoint = 4;

		/// <summary>
		/// Set when Next is tapped and cleared in the `finally` of the queued save, so only one
		/// save and navigation runs at a time.
		/// </summary>
		bool buttonPressed;
		bool isShowReferrence;
		#endregion

		#region Contructor

		/// <summary>
		/// The constructor builds the step bar, gives the phone entry a telephone keyboard and
		/// binds the page to itself. Exceptions are logged through `Helper.DebugError`, so the page
		/// is still created if a step fails.
		/// </summary>
		public ESignaturePersonalInfoPage()
		{
			try
			{
				InitializeComponent();

				NavigationPage.SetHasNavigationBar(this, false);

				// With 6 steps and 2 active, steps 1 and 2 are marked active and step 2 is the
				// current one.
				Add_StepBarControl(6, 2, StepBarControl.StyleType.ActiveChecked);

				EntryTelephone.EntryKeyboard = Keyboard.Telephone;
				IsShowReferrence = false;

				BindingContext = this;

			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
		#endregion
		#region Private Methods

		/// <summary>
		/// Builds one `DataModel` per step, all sharing the same title. For `totalStep` 6 and
		/// `iActive` 2: i=1 is active but not current, i=2 is active and current, and i=3 to 6 are
		/// inactive. The "#" format gives "1".."6"; the loop starts at 1, so an empty display
		/// number for 0 never arises.
		/// </summary>
		private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
		{
			List<StepBarControl.DataModel> list = new List<StepBarControl.DataModel>();

			string titleStr = esig_candidateinfo1_4;

			for (int i = 1; i <= totalStep; i++)
			{
				list.Add(new StepBarControl.DataModel()
				{
					IsActive = (i <= iActive),
					IsCurrentStep = (i == iActive),
					DisplayNumber = $"{i:#}",
					DisplayTitle = titleStr
				});
			}

			StackStatusBar.Children.Add(new StepBarControl(list, styleX));
			// A 10-unit spacer is added below the step bar in the same stack.
			StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
		}

		/// <summary>
		/// On iOS the list comes from `GetListLovNameAddEmpty`; on other platforms it comes from
		/// `GetListLovName` with a select-prompt title. A saved `Married` value is selected only
		/// when it is non-empty, and `PrefillData` later assigns it again.
		/// </summary>
		private void SetPickerMaritalStatus()
		{
			if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
			{
				PickerMarital.ItemsSource = IFinHelper.GetListLovNameAddEmpty("MARITAL_STATUS");
			}
			else
			{
				PickerMarital.ItemsSource = IFinHelper.GetListLovName("MARITAL_STATUS", isSelect: true, title: ifinpersonalinfopage1_pleaseselect_maritalstatus);
			}

			if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married))
			{
				PickerMarital.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married;
			}
		}

		private void SetPickerEducation()
		{
			if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
			{
				PickerEducation.ItemsSource = IFinHelper.GetListLovNameAddEmpty("DEGREE");
			}
			else
			{
				PickerEducation.ItemsSource = IFinHelper.GetListLovName("DEGREE", isSelect: true, title: ifinpersonalinfopage1_pleaseselect_education);
			}
			if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification))
			{
				PickerEducation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification;
			}
		}

		/// <summary>
		/// Only the item list is set here; nothing in this page preselects or saves an occupation.
		/// </summary>
		private void SetPickerOccupation()
		{
			if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
			{
				PickerOccupation.ItemsSource = IFinHelper.GetListLovNameAddEmpty("OCCUPATION_TYPE");
			}
			else
			{
				PickerOccupation.ItemsSource = IFinHelper.GetListLovName("OCCUPATION_TYPE", isSelect: true, title: ifinpersonalinfopage3_pleaseselect_occupation);
			}
		}

		private void SetPickerRelation()
		{
			if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
			{
				PickerRelation.ItemsSource = IFinHelper.GetListLovNameAddEmpty("RELATION");
			}
			else
			{
				PickerRelation.ItemsSource = IFinHelper.GetListLovName("RELATION", isSelect: true, title: ifinpersonalinfopage1_pleaseselect_relation);
			}
		}

		private void SetPickerTitileName()
		{
			if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
			{
				PickerTitleName.ItemsSource = IFinHelper.GetListLovNameAddEmpty("TITLE_NAME");
			}
			else
			{
				PickerTitleName.ItemsSource = IFinHelper.GetListLovName("TITLE_NAME", isSelect: true, title: ifinpersonalinfopage1_pleaseselect_titlename);
			}
		}

		/// <summary>
		/// When `IsNoValue` reports no status, `IsAUCustomer` is left unchanged, which is false on
		/// a fresh page.
		/// </summary>
		private void CheckAUCustomers()
		{
			if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
			{
				IsAUCustomer = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU";
			}
		}

		private void CheckPayrollCustomer()
		{
			if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status))
			{
				IsShowOccupationInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "PAYROLL";
			}
		}

		/// <summary>
		/// Removes all local drafts through `IFinHelper`; it is called only after `DeleteDraft` has
		/// succeeded on the server.
		/// </summary>
		private void ClearData()
		{
			IFinHelper.DeleteAllDraft();
		}

		/// <summary>
		/// Copies draft values into the controls after the picker lists exist. Null draft fields
		/// are replaced with `string.Empty` before assignment, while the title picker is touched
		/// only when `Ref_Title_Name` has a value.
		/// </summary>
		private void PrefillData()
		{
			if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name))
			{
				// Four spellings of the same abbreviated title are normalized to the one full form
				// before selection; any other stored title is selected exactly as stored.
				if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "นส" || 
					IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "น.ส." || 
					IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "นส." || 
					IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name == "น.ส")
                {
					PickerTitleName.ctrPicker.SelectedItem = "นางสาว";
				}
				else
                {
					PickerTitleName.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name;
				}
				
			}

			PickerEducation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification ?? string.Empty;
			PickerRelation.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Relation ?? string.Empty;

			PickerMarital.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married ?? string.Empty;
			Email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email ?? string.Empty;

			FirstNameTH = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_First_Name ?? string.Empty;
			LastNameTH = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Last_Name ?? string.Empty;
			Telephone = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Phone ?? string.Empty;

		}

		/// <summary>
		/// Returns immediately until `OnAppearing` has finished setup. It clears the flag first, so
		/// a failed check or an exception leaves Next disabled. Only marital status, education and
		/// email decide the result; the title, name, relation and phone handlers also call it, but
		/// those fields are not checked here.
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

				bool valid = true;

				if (valid)
				{
					valid = IFinHelper.ValidateNotNullWithoutRedLine(PickerMarital);
				}

				if (valid)
				{
					valid = IFinHelper.ValidateNotNullWithoutRedLine(PickerEducation);
				}

				// The email format is checked only when the entry is non-empty, and the following
				// step rejects an empty entry. An empty email therefore skips the format check and
				// then fails the not-null check, which leaves Next disabled.
				if (valid && IFinHelper.ValidateNotNullWithoutRedLine(EntryEmail))
				{
					valid = IFinHelper.ValidateEmail(EntryEmail);
				}

				if (valid)
				{
					valid = IFinHelper.ValidateNotNullWithoutRedLine(EntryEmail);
				}

				if (valid)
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
		/// Writes each picker's display text plus its LOV id, looked up by text in the named list,
		/// into the shared draft model. It reads the controls directly rather than the bound
		/// properties. Relation, title, names and phone fall back to an empty string when null.
		/// </summary>
		private void SaveData()
		{
			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married = Helper.ObjToStr(PickerMarital.ctrPicker.SelectedItem);
			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married_Code = IFinHelper.GetLovId(Helper.ObjToStr(PickerMarital.ctrPicker.SelectedItem), "MARITAL_STATUS");

			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification = Helper.ObjToStr(PickerEducation.ctrPicker.SelectedItem);
			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification_Code = IFinHelper.GetLovId(Helper.ObjToStr(PickerEducation.ctrPicker.SelectedItem), "DEGREE");

			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email = EntryEmail.Text;

			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Relation = Helper.ObjToStr(PickerRelation.ctrPicker.SelectedItem) ?? string.Empty;
			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Relation_Type = IFinHelper.GetLovId(Helper.ObjToStr(PickerRelation.ctrPicker.SelectedItem), "RELATION") ?? string.Empty;

			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Name = Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem) ?? string.Empty;
			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Title_Code = IFinHelper.GetLovId(Helper.ObjToStr(PickerTitleName.ctrPicker.SelectedItem), "TITLE_NAME") ?? string.Empty;

			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_First_Name = EntryFirstNameTH.Text ?? string.Empty;
			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Last_Name = EntryLastNameTH.Text ?? string.Empty;

			IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ref_Phone = EntryTelephone.Text ?? string.Empty;
		}

		/// <summary>
		/// Chooses the delete endpoint by flow: `NewCustomer` uses `NewESignatureDeleteDraft`, and
		/// any other flow uses `IFinDeleteDraft`; both take the current `DraftId` and
		/// `LatestSavePoint`. It returns true only when the result is not an error. On an error it
		/// either opens the unsuccess page or shows an error alert, depending on `IsUnsuccessPage`,
		/// and returns false. Exceptions also return false, and the `finally` block always removes
		/// the waiting sign.
		/// </summary>
		private async Task<bool> DeleteDraft()
		{
			ResultEntity resultDeleteDraft = new ResultEntity();
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
				{
					resultDeleteDraft = await PrinoMex.Current.Connection.NewESignatureDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint);
				}
				else
				{
					resultDeleteDraft = await PrinoMex.Current.Connection.IFinDeleteDraft(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint);
				}
				FullWaitingSign.RemoveWaitingSign(this);

				if (resultDeleteDraft.IsError())
				{
					if ((bool)resultDeleteDraft.IsUnsuccessPage)
                    {
						Device.BeginInvokeOnMainThread(async () =>
						{
							try
							{
								FullWaitingSign.RemoveWaitingSign(this);
								await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultDeleteDraft), 1);
							}
							catch (Exception ex)
							{
								Helper.DebugError(this, ex);
							}
						});
					}
                    else
                    {
						Device.BeginInvokeOnMainThread(async () =>
						{
							try
							{
								FullWaitingSign.RemoveWaitingSign(this);
								await IFinHelper.ShowErrorDisplayAlert(this, resultDeleteDraft);
							}
							catch (Exception ex)
							{
								Helper.DebugError(this, ex);
							}
						});

					}
					return false;
				}
				return true;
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
		#endregion

		#region Override Methods
		/// <summary>
		/// Tags a page view on every appearance. The picker lists are filled before `PrefillData`
		/// selects saved values, and `isLoaded` is set only after prefill, so `CheckEnableButton`
		/// ignores events raised during setup. It then runs once on the complete state, and again
		/// on each later return to the page.
		/// </summary>
		protected override void OnAppearing()
		{
			try
			{
				Title = "PersonalInfo";
				IFinHelper.TagPostPageView(this);

				if (!isLoaded)
				{
					SetPickerMaritalStatus();
					SetPickerEducation();
					SetPickerOccupation();
					SetPickerRelation();
					SetPickerTitileName();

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
		/// Returning true consumes the hardware back button, so leaving backwards goes only through
		/// the confirmation dialog in `BackButton_Clicked`.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}
		#endregion

		#region Click Events

		/// <summary>
		/// Shows a restart confirmation. The left button just closes the dialog, and the right
		/// button runs `DglDisplayAlert_BtnRightClicked`.
		/// </summary>
		private void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				DglDisplayAlert dialog = new DglDisplayAlert(esig_needtorestart, esig_needtorestartdetails, ifin_canceltext, esig_restart, 256);
				DglDisplayAlert.Show(this, dialog);
				dialog.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
				dialog.BtnLeftClicked += (leftSender, leftArgs) =>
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
		/// The local drafts are cleared and the user is sent to the product detail page only if the
		/// server delete succeeded. On failure the page stays, since `DeleteDraft` has already
		/// shown the unsuccess page or an alert.
		/// </summary>
		private async void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);

				bool valid = true;

				if (valid)
				{
					valid = await DeleteDraft();
				}

				if (valid)
				{
					ClearData();

					Device.BeginInvokeOnMainThread(async () =>
					{
						try
						{
							await NavigationUtils.PushAndRemoveNavigationStack(this,
								new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD), 1);
						}
						catch (Exception ex)
						{
							Helper.DebugError(this, ex);
						}
					});
				}

				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Ignores taps while a previous save is in flight, then queues the save and navigation on
		/// the main thread.
		/// </summary>
		private void NextButton_OnClicked(object sender, EventArgs e)
		{
			try
			{
				// This flag ignores repeated taps while the save and navigation are running.
				if (buttonPressed)
				{
					return;
				}

				buttonPressed = true;

				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
						bool valid = true;

						if (valid)
						{
							// `SaveData` must run first, because `IFinSaveDraft` sends
							// `IFinSaveDraftModel.Instance`, which holds only what `SaveData` has
							// copied from the controls.
							SaveData();
							valid = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
						}

						// The address page is pushed only when the draft save reports success;
						// otherwise the user stays here.
						if (valid)
						{
							FullWaitingSign.ShowWaitingSign(this);
							await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureAddressInfoPage());
							FullWaitingSign.RemoveWaitingSign(this);
						}

					}
					catch (Exception ex)
					{
						Helper.DebugError(this, ex);
					}
					finally
					{
						buttonPressed = false;
					}
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				// Resets the flag if queuing the work itself throws, because the `finally` inside
				// the lambda would then never run.
				buttonPressed = false;
			}
		}
		private void PickerTitleName_SelectedIndexChanged(object sender, object e)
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
		/// When a title is selected, its data label is shown and the line colour is left unset.
		/// When the picker is empty, the line turns red and the placeholder is shown instead.
		/// </summary>
		private void PickerTitleName_PickerUnfocused(object sender, FocusEventArgs e)
		{
			try
			{
				PickerTitleName.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
				PickerTitleName.ModeLineColor = PickerTitleName.lblDisplayData.IsVisible ? ColorLineEntry.DontSetColor : ColorLineEntry.Red;

				PickerTitleName.lblDisplayPlaceholder.IsVisible = !PickerTitleName.lblDisplayData.IsVisible;

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryFirstNameTH_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The current and previous text go to `CheckLanguageName`, and its `ResultValue`
				// replaces the property, so the entry shows whatever that check returns.
				this.FirstNameTH = IFinHelper.CheckLanguageName(this.FirstNameTH, e.OldTextValue, true).ResultValue;

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Three outcomes: an empty entry gets a red line and "please specify", text accepted by
		/// `IsLanguageName` gets a gray line and the message cleared, and anything else gets a red
		/// line and the Thai-only message.
		/// </summary>
		private void EntryFirstNameTH_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				if (IFinHelper.IsNoValue(EntryFirstNameTH.Text))
				{
					this.EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
					this.EntryFirstNameTH.ErrorMessage = esig_field_validation_msg_please_specify;
				}
				else if (IFinHelper.IsLanguageName(EntryFirstNameTH.Text, true))
				{
					this.EntryFirstNameTH.ModeLineColor = ColorLineEntry.Gray;
					this.EntryFirstNameTH.ErrorMessage = "";
				}
				else
				{
					this.EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
					this.EntryFirstNameTH.ErrorMessage = esig_field_validation_msg_thai_language_only;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryLastNameTH_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				this.LastNameTH = IFinHelper.CheckLanguageName(this.LastNameTH, e.OldTextValue, true).ResultValue;

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Applies the same three-way empty, language and error rules as the first-name field.
		/// </summary>
		private void EntryLastNameTH_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				if (IFinHelper.IsNoValue(EntryLastNameTH.Text))
				{
					this.EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
					this.EntryLastNameTH.ErrorMessage = esig_field_validation_msg_please_specify;
				}
				else if (IFinHelper.IsLanguageName(EntryLastNameTH.Text, true))
				{
					this.EntryLastNameTH.ModeLineColor = ColorLineEntry.Gray;
					this.EntryLastNameTH.ErrorMessage = "";
				}
				else
				{
					this.EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
					this.EntryLastNameTH.ErrorMessage = esig_field_validation_msg_thai_language_only;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void PickerRelation_SelectedIndexChanged(object sender, object e)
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
		/// Mirrors the title picker: the data label is shown only when a relation is selected,
		/// otherwise the line turns red and the placeholder returns.
		/// </summary>
		private void PickerRelation_PickerUnfocused(object sender, FocusEventArgs e)
		{
			try
			{
				PickerRelation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerRelation);
				PickerRelation.ModeLineColor = PickerRelation.lblDisplayData.IsVisible ? ColorLineEntry.DontSetColor : ColorLineEntry.Red;

				PickerRelation.lblDisplayPlaceholder.IsVisible = !PickerRelation.lblDisplayData.IsVisible;

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Records an analytics element tag for the marital status change before re-checking
		/// whether Next can be enabled.
		/// </summary>
		private void PickerMarital_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				IFinHelper.TagPostElement("MaritalStatus", "Y");
				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
		#endregion
	}
}
