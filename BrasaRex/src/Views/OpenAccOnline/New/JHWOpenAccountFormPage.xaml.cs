/*
 * Collects the customer's account-opening details. It fills seven choice lists from the server,
 * then loads the customer's prefilled record and maps its stored codes and addresses back onto the
 * controls. FormData, a single OpenAccountKycEntity, is the shared state: the loader replaces it,
 * each change handler writes one field into it, and the address popup receives it as AddressInfo.
 * Edited addresses come back through the "save-address-jhw" MessagingCenter message, whose flags
 * tell a later load to leave that address group alone. Each input change re-evaluates the Next
 * button through UpdateNextButton.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ListOfValueEntity = BrasaRex.DTO.NDID.ListOfValueEntity;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JHWOpenAccountFormPage : ContentPage
	{
		/// <summary>
		/// Guards UpdateForm. The shown code sets it to true and never resets it, so the lists and
		/// the record load once per page instance.
		/// </summary>
		private bool IsLoading;
		/// <summary>
		/// Each list keeps the entities of one value list in the same order as its picker's items,
		/// so a picker's SelectedIndex can be turned straight into a ListOfValueID. A list stays
		/// null until UpdatePicker stores a non-empty response, and the change handlers check for
		/// that.
		/// </summary>
		private List<ListOfValueEntity> GENDERList;
		private List<ListOfValueEntity> MARITAL_STATUSList;
		private List<ListOfValueEntity> OCCUPATIONList;
		private List<ListOfValueEntity> BUSINESS_TYPEList;
		private List<ListOfValueEntity> SOURCE_OF_INCOMEList;
		private List<ListOfValueEntity> INCOMEList;
		private List<ListOfValueEntity> OPEN_OBJECTIVEList;
		private List<ListOfValueEntity> SOURCE_OF_DEPOSITEList;

		/// <summary>
		/// Set by the address-popup message and consumed by UpdateRequestDataFromAS. While a flag
		/// is set, the loader skips relabelling and copying that address group, then clears the
		/// flag.
		/// </summary>
		private bool updateIDCardAddress = false;
		private bool updateContactAddress = false;
		private bool updateOfficeAddress = false;
		private bool alttsFlag;
		/// <summary>
		/// Text shown by OnIdentityPopupInfo.
		/// </summary>
		private string addressPopupInfo = BrasaRex.Resources.JHWResources.openaccountform_popupaddressmessage;
		private RPRequestEntity getCustomerProfile = new RPRequestEntity();
		public JHWOpenAccountFormPage()
		{
			InitializeComponent();
			// On iOS the job picker commits its selection only when the user finishes picking, not
			// while scrolling, so Job_Changed and its alerts run once per choice.
			JobPicker.ctrPicker.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUpdateMode(UpdateMode.WhenFinished);
			Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			// UpdateForm is async void, so the constructor returns before the lists and record
			// arrive. The waiting sign covers the page until then.
			UpdateForm();
			BtnIdentityShowInfo.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info.png");
			BtnIdentityShowInfo.IsVisible = false;

			//SubscribedEvents
			MessagingCenter.Subscribe<JHWAddressFormPopupPage, OpenAccountKycEntity>(this, "save-address-jhw", (sender, obj) =>
			{
				// The message carries a whole entity, and the group to update is chosen by the
				// first non-empty AddrNo, checked in the order ID card, contact, office. If the
				// ID-card number is set, only the ID-card group is copied, even when the others
				// are filled too. If none is set, nothing is copied, but the Next button is still
				// re-evaluated.
				if (!string.IsNullOrEmpty(obj.IDCardAddressAddrNo))
				{
					// Stops a later UpdateRequestDataFromAS from overwriting this group with
					// server values.
					updateIDCardAddress = true;
					FormData.IDCardAddressAddrNo = obj.IDCardAddressAddrNo;
					FormData.IDCardAddressMoo = obj.IDCardAddressMoo;
					FormData.IDCardAddressBuilding = obj.IDCardAddressBuilding;
					FormData.IDCardAddressSoi = obj.IDCardAddressSoi;
					FormData.IDCardAddressRoad = obj.IDCardAddressRoad;
					FormData.IDCardAddressSubdistrict = obj.IDCardAddressSubdistrict;
					FormData.IDCardAddressDistrict = obj.IDCardAddressDistrict;
					FormData.IDCardAddressProvince = obj.IDCardAddressProvince;
					FormData.IDCardAddressZipCode = obj.IDCardAddressZipCode;
					FormData.IDCardAddressFull = obj.IDCardAddressFull;

					IdentityLabel.Text = FormData.IDCardAddressFull;
				}
				else if (!string.IsNullOrEmpty(obj.ContactAddressAddrNo))
				{
					updateContactAddress = true;
					FormData.ContactAddressAddrNo = obj.ContactAddressAddrNo;
					FormData.ContactAddressMoo = obj.ContactAddressMoo;
					FormData.ContactAddressBuilding = obj.ContactAddressBuilding;
					FormData.ContactAddressSoi = obj.ContactAddressSoi;
					FormData.ContactAddressRoad = obj.ContactAddressRoad;
					FormData.ContactAddressSubdistrict = obj.ContactAddressSubdistrict;
					FormData.ContactAddressDistrict = obj.ContactAddressDistrict;
					FormData.ContactAddressProvince = obj.ContactAddressProvince;
					FormData.ContactAddressZipCode = obj.ContactAddressZipCode;
					FormData.ContactAddressFull = obj.ContactAddressFull;

					CurrentLabel.Text = FormData.ContactAddressFull;
				}
				else if (!string.IsNullOrEmpty(obj.OfficeAddressAddrNo))
				{
					updateOfficeAddress = true;
					FormData.OfficeAddressAddrNo = obj.OfficeAddressAddrNo;
					FormData.OfficeAddressMoo = obj.OfficeAddressMoo;
					FormData.OfficeAddressBuilding = obj.OfficeAddressBuilding;
					FormData.OfficeAddressSoi = obj.OfficeAddressSoi;
					FormData.OfficeAddressRoad = obj.OfficeAddressRoad;
					FormData.OfficeAddressSubdistrict = obj.OfficeAddressSubdistrict;
					FormData.OfficeAddressDistrict = obj.OfficeAddressDistrict;
					FormData.OfficeAddressProvince = obj.OfficeAddressProvince;
					FormData.OfficeAddressZipCode = obj.OfficeAddressZipCode;
					FormData.OfficeAddressFull = obj.OfficeAddressFull;

					OfficeLabel.Text = FormData.OfficeAddressFull;
				}

				UpdateNextButton();
			});
		}


		protected override void OnAppearing()
        {
			// Sends the analytics page view under a name that depends on which data path this
			// application uses, the same switch UpdateRequestDataFromAS uses.
			if (!PrinoMex.Current.JHWAltTrustSource)
            {
				PrinoMex.Current.PostPageViewJadhai("JHIDLasercode", "JHApplyAccount_NewCust");
			}
			else
            {
				PrinoMex.Current.PostPageViewJadhai("JHInputAcctInfo", "JHApplyAccount_NewCust");
			}
			
		}

		/// <summary>
		/// Fetches only the seven names in LOVs and ignores any other name. Display text is English
		/// or Thai according to Helper.IsEngLanguage, and item i of the picker matches entity i of
		/// the stored list. An empty response leaves both the picker and its list untouched.
		/// </summary>
		async Task UpdatePicker(string LOVIndex)
		{
			List<string> LOVs = new List<string> { "GENDER", "MARITAL_STATUS", "OCCUPATION", "SOURCE_OF_INCOME", "INCOME", "OPEN_OBJECTIVE", "SOURCE_OF_DEPOSITE"};
			if (LOVs.IndexOf(LOVIndex) >= 0)
			{
				var response = await PrinoMex.Current.Connection.GetLOV(LOVIndex);
				var list = new List<string>();
				foreach (ListOfValueEntity lov in response.ListOfValues)
				{
					if (Helper.IsEngLanguage)
					{
						list.Add(lov.ListOfValueNameEN);
					}
					else
					{
						list.Add(lov.ListOfValueNameTH);
					}
				}
				if (list.Count > 0)
				{
					switch (LOVIndex)
					{
						case "GENDER":
							SexPicker.ItemsSource = list;
							GENDERList = response.ListOfValues;
							break;
						case "MARITAL_STATUS":
							StatusPicker.ItemsSource = list;
							MARITAL_STATUSList = response.ListOfValues;
							break;
						case "OCCUPATION":
							JobPicker.ItemsSource = list;
							OCCUPATIONList = response.ListOfValues;
							break;
						case "SOURCE_OF_INCOME":
							IncomePicker.ItemsSource = list;
							SOURCE_OF_INCOMEList = response.ListOfValues;
							break;
						case "INCOME":
							SalaryPicker.ItemsSource = list;
							INCOMEList = response.ListOfValues;
							break;
						case "OPEN_OBJECTIVE":
							ObjectivePicker.ItemsSource = list;
							OPEN_OBJECTIVEList = response.ListOfValues;
							break;
						case "SOURCE_OF_DEPOSITE":
							SourcePicker.ItemsSource = list;
							SOURCE_OF_DEPOSITEList = response.ListOfValues;
							break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// The pickers are filled one after another before the record loads, because
		/// UpdateRequestDataFromAS looks codes up in the stored lists. A list that is still null at
		/// that point leaves its picker unselected.
		/// </summary>
		async void UpdateForm()
		{
			FullWaitingSign.ShowWaitingSign(this);
			if (!IsLoading)
			{
				IsLoading = true;

				await UpdatePicker("GENDER");
				await UpdatePicker("MARITAL_STATUS");
				await UpdatePicker("OCCUPATION");
				await UpdatePicker("SOURCE_OF_INCOME");
				await UpdatePicker("INCOME");
				await UpdatePicker("OPEN_OBJECTIVE");
				await UpdatePicker("SOURCE_OF_DEPOSITE");
				await UpdateRequestDataFromAS();
			}

			FullWaitingSign.RemoveWaitingSign(this);
		}

		/// <summary>
		/// Loads the customer record either with the laser-code product request or from the
		/// alternate trust source, depending on JHWAltTrustSource. On error it either replaces the
		/// navigation stack with JHWUnsuccessPage or shows an error dialog, and returns before
		/// FormData or SendDocumentAddress change.
		/// </summary>
		async Task UpdateRequestDataFromAS()
        {
			OpenAccountKycEntity result = new OpenAccountKycEntity();

			if (!PrinoMex.Current.JHWAltTrustSource)
            {
				result = await PrinoMex.Current.Connection.GetRequestDataFromASJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, ProductCode.NewDSaving);
			}
			else
            {
				result = await PrinoMex.Current.Connection.GetALTTSData(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
			}

			
			if (result.IsError())
			{
				if (result.IsUnsuccessPage == true)
				{
					await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result));
				}
				else
				{
					await ErrorUtils.ShowErrorDialog(this, result);
				}

				return;
			}

			var response = result;
			if (response != null)
			{
				// FormData is replaced by the response as a whole, so every later handler and the
				// address popup work on this object.
				FormData = response;
				// The Thai full name is shown only when title, first name and last name are all
				// present. With any part missing, the label keeps its current text.
				if (!string.IsNullOrEmpty(response.TitleTH) && !string.IsNullOrEmpty(response.FirstNameTH) && !string.IsNullOrEmpty(response.LastNameTH))
				{
					CustomerFullNameTH.Text = $"{response.TitleTH} {response.FirstNameTH} {response.LastNameTH}";
				}

				if (!string.IsNullOrEmpty(response.FirstNameEN))
				{
					FirstNameEntry.Text = response.FirstNameEN;
				}

				if (!string.IsNullOrEmpty(response.LastNameEN))
				{
					LastNameEntry.Text = response.LastNameEN;
					// Clears any validation error the last-name entry may be showing, since a
					// server value has just been placed in it.
					LastNameEntry.ClearError();
				}

				if (!string.IsNullOrEmpty(response.Email))
				{
					EmailEntry.Text = response.Email;
				}

				// Finds the picker position by a linear search for the entity whose ID equals the
				// stored code. For example, if the stored gender equals
				// GENDERList[1].ListOfValueID, SexPicker is set to index 1. If no ID matches, the
				// picker stays as it was.
				if (!string.IsNullOrEmpty(response.Gender) && GENDERList != null && GENDERList.Count > 0)
				{
					for (int i = 0; i < GENDERList.Count; i++)
					{
						if (GENDERList[(i)].ListOfValueID == response.Gender)
						{
							SexPicker.ctrPicker.SelectedIndex = i;
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(response.MaritalStatus) && MARITAL_STATUSList != null && MARITAL_STATUSList.Count > 0)
				{
					for (int k = 0; k < MARITAL_STATUSList.Count; k++)
					{
						if (MARITAL_STATUSList[(k)].ListOfValueID == response.MaritalStatus)
						{
							StatusPicker.ctrPicker.SelectedIndex = k;
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(response.Occupation) && OCCUPATIONList != null && OCCUPATIONList.Count > 0)
				{
					for (int l = 0; l < OCCUPATIONList.Count; l++)
					{
						if (OCCUPATIONList[(l)].ListOfValueID == response.Occupation)
						{
							JobPicker.ctrPicker.SelectedIndex = l;
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(response.SourceOfIncome) && SOURCE_OF_INCOMEList != null && SOURCE_OF_INCOMEList.Count > 0)
				{
					for (int n = 0; n < SOURCE_OF_INCOMEList.Count; n++)
					{
						if (SOURCE_OF_INCOMEList[(n)].ListOfValueID == response.SourceOfIncome)
						{
							IncomePicker.ctrPicker.SelectedIndex = n;
							break;
						}
					}
				}

				// Income range is checked only for null, unlike the other codes. An empty value
				// matches no entry unless the list holds an empty ID.
				if (response.IncomeRange != null && INCOMEList != null && INCOMEList.Count > 0)
				{
					for (int o = 0; o < INCOMEList.Count; o++)
					{
						if (INCOMEList[(o)].ListOfValueID == response.IncomeRange)
						{
							SalaryPicker.ctrPicker.SelectedIndex = o;
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(response.OpenObjective) && OPEN_OBJECTIVEList != null && OPEN_OBJECTIVEList.Count > 0)
				{
					for (int p = 0; p < OPEN_OBJECTIVEList.Count; p++)
					{
						if (OPEN_OBJECTIVEList[(p)].ListOfValueID == response.OpenObjective)
						{
							ObjectivePicker.ctrPicker.SelectedIndex = p;
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(response.SourceOfDeposite) && SOURCE_OF_DEPOSITEList != null && SOURCE_OF_DEPOSITEList.Count > 0)
				{
					for (int q = 0; q < SOURCE_OF_DEPOSITEList.Count; q++)
					{
						if (SOURCE_OF_DEPOSITEList[(q)].ListOfValueID == response.SourceOfDeposite)
						{
							SourcePicker.ctrPicker.SelectedIndex = q;
							FormData.SourceOfDeposite = response.SourceOfDeposite;
							break;
						}
					}
				}

				// Address Form

				if (updateIDCardAddress)
				{
					updateIDCardAddress = false;
				}
				else
				{
					// Prefers the ID-card full address and falls back to GovAddressFull2 when it
					// is empty. FormData's full address is then taken from the label, so the
					// stored text is exactly what is displayed.
					if (!string.IsNullOrEmpty(response.IDCardAddressFull))
					{
						IdentityLabel.Text = response.IDCardAddressFull;
					}
					else
					{
						IdentityLabel.Text = response.GovAddressFull2;
					}

					// Shows the edit control for the ID-card address once a value has been placed.
					IdentityEdit.IsVisible = true;


					FormData.IDCardAddressFull = IdentityLabel.Text;
					FormData.IDCardAddressAddrNo = response.IDCardAddressAddrNo;
					FormData.IDCardAddressMoo = response.IDCardAddressMoo;
					FormData.IDCardAddressBuilding = response.IDCardAddressBuilding;
					FormData.IDCardAddressSoi = response.IDCardAddressSoi;
					FormData.IDCardAddressRoad = response.IDCardAddressRoad;
					FormData.IDCardAddressSubdistrict = response.IDCardAddressSubdistrict;
					FormData.IDCardAddressDistrict = response.IDCardAddressDistrict;
					FormData.IDCardAddressProvince = response.IDCardAddressProvince;
					FormData.IDCardAddressZipCode = response.IDCardAddressZipCode;
				}

				if (updateContactAddress)
				{
					updateContactAddress = false;
				}
				else
				{
					// Update Current Address
					if (!string.IsNullOrEmpty(response.ContactAddressFull))
					{
						// Same fallback as the ID-card address, using ContactAddressFull2.
						CurrentLabel.Text = response.ContactAddressFull;
					}
					else
					{
						CurrentLabel.Text = response.ContactAddressFull2;
					}

					FormData.ContactAddressFull = CurrentLabel.Text;
					FormData.ContactAddressAddrNo = response.ContactAddressAddrNo;
					FormData.ContactAddressMoo = response.ContactAddressMoo;
					FormData.ContactAddressBuilding = response.ContactAddressBuilding;
					FormData.ContactAddressSoi = response.ContactAddressSoi;
					FormData.ContactAddressRoad = response.ContactAddressRoad;
					FormData.ContactAddressSubdistrict = response.ContactAddressSubdistrict;
					FormData.ContactAddressDistrict = response.ContactAddressDistrict;
					FormData.ContactAddressProvince = response.ContactAddressProvince;
					FormData.ContactAddressZipCode = response.ContactAddressZipCode;
				}

				if (updateOfficeAddress)
				{
					updateOfficeAddress = false;
				}
				else
				{
					// Update Office Information
					if (!string.IsNullOrEmpty(response.OfficeAddressFull))
					{
						// Same fallback again, using OfficeAddressFull2.
						OfficeLabel.Text = response.OfficeAddressFull;
					}
					else
					{
						OfficeLabel.Text = response.OfficeAddressFull2;
					}


					FormData.OfficeAddressFull = OfficeLabel.Text;
					FormData.OfficeAddressAddrNo = response.OfficeAddressAddrNo;
					FormData.OfficeAddressMoo = response.OfficeAddressMoo;
					FormData.OfficeAddressBuilding = response.OfficeAddressBuilding;
					FormData.OfficeAddressSoi = response.OfficeAddressSoi;
					FormData.OfficeAddressRoad = response.OfficeAddressRoad;
					FormData.OfficeAddressSubdistrict = response.OfficeAddressSubdistrict;
					FormData.OfficeAddressDistrict = response.OfficeAddressDistrict;
					FormData.OfficeAddressProvince = response.OfficeAddressProvince;
					FormData.OfficeAddressZipCode = response.OfficeAddressZipCode;
				}

			}

			// Defaults the document delivery address to 0, the current address, which is the value
			// SelectCurrentAddress writes. This line is skipped on the error path.
			FormData.SendDocumentAddress = 0;
		}

		/// <summary>
		/// Enables Next whenever IsNextPage returns true, and disables it otherwise. Every input
		/// handler calls this, so the button tracks each edit.
		/// </summary>
		void UpdateNextButton()
		{
			if (IsNextPage())
			{
				NextButton.IsEnabled = true;
			}
			else
			{
				NextButton.IsEnabled = false;
			}
		}
		/// <summary>
		/// The record shared by the loader, the change handlers, the address-message subscription
		/// and the popup, which receives this same reference.
		/// </summary>
		private OpenAccountKycEntity FormData = new OpenAccountKycEntity();

		/// <summary>
		/// Written by Job_Changed: false for occupations F01 and M01, true for D01 when accepted
		/// and for every other accepted occupation.
		/// </summary>
		private bool requiredOfficeAddress = true;

		/// <summary>
		/// SendDocumentAddress 0 means the current address and 1 means the working address. The two
		/// selectors act as a pair: the other one is cleared, then this one is made selected.
		/// </summary>
		public void SelectCurrentAddress(object sender, EventArgs e)
		{
			FormData.SendDocumentAddress = 0;
			AddressSelectionWorkingAddress.Selected = false;
			if (!AddressSelectionCurrentAddress.Selected)
			{
				AddressSelectionCurrentAddress.Selected = true;
			}
		}

		public void SelectWorkingAddress(object sender, EventArgs e)
		{
			FormData.SendDocumentAddress = 1;
			AddressSelectionCurrentAddress.Selected = false;
			if (!AddressSelectionWorkingAddress.Selected)
			{
				AddressSelectionWorkingAddress.Selected = true;
			}
		}

		/// <summary>
		/// The pattern removes every character other than ASCII letters, hyphen and space. For
		/// example, "Jöhn-2 Doe" becomes "Jhn- Doe". Text is reassigned only when something was
		/// stripped, so a handler run again by that assignment finds nothing more to remove.
		/// </summary>
		void FirstName_Changed(object sender, EventArgs eventArgs)
		{
			string matchEn = FirstNameEntry.Text;

			if (matchEn != null)
			{
				//Take only english text
				matchEn = Regex.Replace(matchEn, @"[^a-z\-A-Z\ ]+", "");
				if (matchEn != FirstNameEntry.Text)
				{
					FirstNameEntry.Text = matchEn;
				}
			}

			UpdateNextButton();
			FormData.FirstNameEN = FirstNameEntry.Text;
		}

		void LastName_Changed(object sender, EventArgs eventArgs)
		{
			string matchEn = LastNameEntry.Text;

			if (matchEn != null)
			{
				//Take only english text
				matchEn = Regex.Replace(matchEn, @"[^a-z\-A-Z\ ]+", "");

				if (matchEn != LastNameEntry.Text)
				{
					LastNameEntry.Text = matchEn;
				}
			}

			UpdateNextButton();
			FormData.LastNameEN = LastNameEntry.Text;
		}

		/// <summary>
		/// Maps the picker position to a code through GENDERList, relying on the order set in
		/// UpdatePicker. Nothing is written while the list is null or empty.
		/// </summary>
		void Sex_Changed(object sender, EventArgs eventArgs)
		{
			if (GENDERList != null && GENDERList.Count > 0)
			{
				UpdateNextButton();
				FormData.Gender = GENDERList[SexPicker.ctrPicker.SelectedIndex].ListOfValueID;
			}
		}

		void Status_Changed(object sender, EventArgs eventArgs)
		{
			if (MARITAL_STATUSList != null && MARITAL_STATUSList.Count > 0)
			{
				UpdateNextButton();
				FormData.MaritalStatus = MARITAL_STATUSList[StatusPicker.ctrPicker.SelectedIndex].ListOfValueID;
			}
		}

		/// <summary>
		/// D01 asks a yes/no question. Yes shows the apology and moves the picker to index 0. No
		/// accepts the occupation and requires the office address. Codes 96 to 99 are always
		/// refused and moved to index 0. A refused choice is never written to FormData, so FormData
		/// keeps the previous occupation.
		/// </summary>
		async void Job_Changed(object sender, EventArgs eventArgs)
		{
			if (OCCUPATIONList != null && OCCUPATIONList.Count > 0)
			{
				string occupation = OCCUPATIONList[JobPicker.ctrPicker.SelectedIndex].ListOfValueID;
				if (occupation == "D01")
				{
					if (await this.DisplayAlert(null, BrasaRex.Resources.JHWResources.openaccountform_popupowner, BrasaRex.Resources.StringResources.button_yes, BrasaRex.Resources.StringResources.button_no))
					{
						await this.DisplayAlert(null, BrasaRex.Resources.JHWResources.openaccountform_sorry, BrasaRex.Resources.StringResources.button_ok);
						JobPicker.ctrPicker.SelectedIndex = 0;
					}
					else
					{
						FormData.Occupation = occupation;
						requiredOfficeAddress = true;
					}
				}
				else if (occupation == "96" || occupation == "97" || occupation == "98" || occupation == "99")
				{
					await this.DisplayAlert(null, BrasaRex.Resources.JHWResources.openaccountform_sorry, BrasaRex.Resources.StringResources.button_ok);
					JobPicker.ctrPicker.SelectedIndex = 0;
				}
				else
				{
					FormData.Occupation = occupation;
					// F01 and M01 drop the office address requirement; any other occupation
					// restores it.
					if (occupation == "F01" || occupation == "M01")
					{
						requiredOfficeAddress = false;
					}
					else
					{
						requiredOfficeAddress = true;
					}
				}
				UpdateNextButton();
			}
		}

		/// <summary>
		/// Source of income "99" is refused: an apology is shown, the picker moves to index 0, and
		/// FormData keeps its previous value.
		/// </summary>
		async void Income_Changed(object sender, EventArgs eventArgs)
		{
			if (SOURCE_OF_INCOMEList != null && SOURCE_OF_INCOMEList.Count > 0)
			{
				UpdateNextButton();
				string sourceOfIncome = SOURCE_OF_INCOMEList[IncomePicker.ctrPicker.SelectedIndex].ListOfValueID;
				if (sourceOfIncome == "99")
				{
					await this.DisplayAlert(null, BrasaRex.Resources.JHWResources.openaccountform_sorry, BrasaRex.Resources.StringResources.button_ok);
					IncomePicker.ctrPicker.SelectedIndex = 0;
				}
				else
				{
					FormData.SourceOfIncome = sourceOfIncome;
				}
			}
		}

		/// <summary>
		/// Maps the salary picker position to an income-range code with the same index rule as the
		/// other pickers.
		/// </summary>
		void Salary_Changed(object sender, EventArgs eventArgs)
		{
			if (INCOMEList != null && INCOMEList.Count > 0)
			{
				UpdateNextButton();
				FormData.IncomeRange = INCOMEList[SalaryPicker.ctrPicker.SelectedIndex].ListOfValueID;
			}
		}

		/// <summary>
		/// Objective "99" is refused in the same way as in Income_Changed.
		/// </summary>
		async void Objective_Changed(object sender, EventArgs eventArgs)
		{
			if (OPEN_OBJECTIVEList != null && OPEN_OBJECTIVEList.Count > 0)
			{
				UpdateNextButton();
				string objective = OPEN_OBJECTIVEList[ObjectivePicker.ctrPicker.SelectedIndex].ListOfValueID;
				if (objective == "99")
				{
					await this.DisplayAlert(null, BrasaRex.Resources.JHWResources.openaccountform_sorry, BrasaRex.Resources.StringResources.button_ok);
					ObjectivePicker.ctrPicker.SelectedIndex = 0;
				}
				else
				{
					FormData.OpenObjective = objective;
				}
			}
		}

		/// <summary>
		/// Deposit source "99" is refused in the same way. Any other code overwrites the value the
		/// loader copied from the record.
		/// </summary>
		async void Source_Changed(object sender, EventArgs eventArgs)
		{
			if (SOURCE_OF_DEPOSITEList != null && SOURCE_OF_DEPOSITEList.Count > 0)
			{
				UpdateNextButton();
				string source = SOURCE_OF_DEPOSITEList[SourcePicker.ctrPicker.SelectedIndex].ListOfValueID;

				if (source == "99")
				{
					await this.DisplayAlert(null, BrasaRex.Resources.JHWResources.openaccountform_sorry, BrasaRex.Resources.StringResources.button_ok);
					SourcePicker.ctrPicker.SelectedIndex = 0;
				}
				else
				{
					FormData.SourceOfDeposite = source;
				}
			}
		}

		/// <summary>
		/// Stores the entry text as typed. This handler does no format checking.
		/// </summary>
		void Email_Changed(object sender, EventArgs eventArgs)
		{
			UpdateNextButton();
			FormData.Email = EmailEntry.Text;
		}

		void OnIdentityPopupInfo(object sender, EventArgs eventArgs)
		{
			// The alert is not awaited, so the handler returns while the message is still showing.
			DisplayAlert("", addressPopupInfo, BrasaRex.Resources.StringResources.button_ok);
		}

		/// <summary>
		/// Opens the address editor for the ID-card address, passing FormData itself. Saved results
		/// come back through the "save-address-jhw" subscription in the constructor, not through a
		/// return value. PushAsync is not awaited, so only exceptions thrown before its first await
		/// reach the empty catch.
		/// </summary>
		void OnIdentityEditValue(object sender, EventArgs eventArgs)
		{
			try
			{
				JHWAddressFormPopupPage addressFormPage = new JHWAddressFormPopupPage()
				{
					TitleName = IdentityAddressHeaderLabel.Text,
					Type = AddressType.IdCard,
					AddressInfo = FormData,
				};

				Navigation.PushAsync(addressFormPage);
			}
			catch (Exception)
			{
			}
		}
	}
}
