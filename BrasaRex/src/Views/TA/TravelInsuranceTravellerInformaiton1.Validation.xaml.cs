/*
 * Sanitizes, checks and stores the traveller details entered on this form. Each TextChanged
 * handler removes characters that are not allowed, caps the length and then calls
 * ChangeColorButton, which enables btnNext only while every required field is filled. Validatedata
 * checks the birth date, citizen ID, tax ID, mobile number (through a remote check) and email in
 * that order, and stops at the first failure with an alert. KeepInfoToEntity copies the form into
 * TAInfo and into the first insured entry of TADetailModel.Current.alvavikEntity. CheckWatchList
 * and Warning screen the insured and the beneficiary and show alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models.Tables;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using SQLite;

using BrasaRex.Views;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TA
{
	public partial class TravelInsuranceTravellerInformaiton1 : ContentPage
	{
		/// <summary>
		/// Keeps only digits and uppercase A–Z and caps the length at 15. Lowercase letters are
		/// dropped by the filter because it runs before ToUpper, so "ab12" becomes "12".
		/// </summary>
		void OutboundFlight_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();
				string value = "";
				// A null value throws here, and the empty catch leaves both the field and the
				// button state as they were.
				foreach (char digit in TxtDepartureFlight)
				{
					if ((digit >= '0' && digit <= '9') || (digit >= 'A' && digit <= 'Z'))
						builder.Append(digit);
				}
				value = builder.ToString().ToUpper();
				// The value is written back only when characters were removed, so a value that is
				// already clean is not reassigned.
				if (TxtDepartureFlight.Length != value.Length)
				{
					TxtDepartureFlight = value;
				}
				if (TxtDepartureFlight.Length > 15)
					TxtDepartureFlight = TxtDepartureFlight.Remove(15);
				ChangeColorButton();
			}
			catch
			{

			}
		}

		/// <summary>
		/// A negative index (nothing selected) leaves BenefitTitle as it was, but the button state
		/// is still refreshed.
		/// </summary>
		void BenefitTitle_OnSelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e)
		{
			if (BenefitTitleOptionList.Count > 0 && e.SelectedIndex >= 0)
			{
				var value = BenefitTitleOptionList[e.SelectedIndex];
				BenefitTitle = value;
			}
			ChangeColorButton();
		}

		/// <summary>
		/// Allows ASCII letters, space and characters 0xE01–0xE4C, except code point 3647, which
		/// lies inside that range, then caps the length at 117. For example, "Jo3n" becomes "Jon".
		/// </summary>
		void BenefitName_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (char digit in BenefitName)
				{
					if ((digit >= 'a' && digit <= 'z') || (digit == ' ') || (digit >= 'A' && digit <= 'Z') || (digit >= 0xE01 && digit <= 0xE4C))
						if (digit != 3647)
						{
							builder.Append(digit);
						}
				}
				var value = builder.ToString();
				if (BenefitName.Length != value.Length)
				{
					BenefitName = value;
				}
				if (BenefitName.Length > 117)
					BenefitName = BenefitName.Remove(117);
				ChangeColorButton();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Uses the same character filter as BenefitName_TextChanged, with a cap of 125.
		/// </summary>
		void BenefitLastName_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (char digit in BenefitLastname)
				{
					if ((digit >= 'a' && digit <= 'z') || (digit == ' ') || (digit >= 'A' && digit <= 'Z') || (digit >= 0xE01 && digit <= 0xE4C))
						if (digit != 3647)
						{
							builder.Append(digit);
						}
				}
				var value = builder.ToString();
				if (BenefitLastname.Length != value.Length)
				{
					BenefitLastname = value;
				}
				if (BenefitLastname.Length > 125)
					BenefitLastname = BenefitLastname.Remove(125);
				ChangeColorButton();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Accepts the whole ASCII span from space to 'z', which covers digits, punctuation and
		/// both letter cases, plus 0xE01–0xE4C. Code point 3647 is kept here, while '{', '|', '}'
		/// and '~' are dropped. The length is capped at 30.
		/// </summary>
		void BenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (char digit in BenefitRelation)
				{
					if ((digit >= 0xE01 && digit <= 0xE4C) || (digit >= ' ' && digit <= 'z'))
						builder.Append(digit);
				}
				var value = builder.ToString();
				if (BenefitRelation.Length != value.Length)
				{
					BenefitRelation = value;
				}
				if (BenefitRelation.Length > 30)
					BenefitRelation = BenefitRelation.Remove(30);
				ChangeColorButton();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Uses the same span as BenefitRelation, with a cap of 250.
		/// </summary>
		void TaxName_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (char digit in TaxName)
				{
					if ((digit >= ' ' && digit <= 'z') || (digit >= 0xE01 && digit <= 0xE4C))
						builder.Append(digit);
				}
				var value = builder.ToString();
				if (TaxName.Length != value.Length)
				{
					TaxName = value;
				}
				if (TaxName.Length > 250)
					TaxName = TaxName.Remove(250);
				ChangeColorButton();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Digits only, capped at 13, so "12-34" becomes "1234".
		/// </summary>
		void TaxNumber_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (char digit in TaxNumber)
				{
					if (digit >= '0' && digit <= '9')
						builder.Append(digit);
				}
				var value = builder.ToString();
				if (TaxNumber.Length != value.Length)
				{
					TaxNumber = value;
				}
				if (TaxNumber.Length > 13)
					TaxNumber = TaxNumber.Remove(13);
				ChangeColorButton();
			}
			catch
			{

			}
		}

		/// <summary>
		/// Works on TaxAddressNo. It allows ASCII letters, digits, space, the punctuation - / \ . ,
		/// ( ) and 0xE01–0xE4C except 3647, and caps the length at 200.
		/// </summary>
		void EntryAddressNo2_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (char digit in TaxAddressNo)
				{
					if ((digit >= 0xE01 && digit <= 0xE4C) || (digit >= 'a' && digit <= 'z') || (digit >= 'A' && digit <= 'Z') ||
						digit == '-' || digit == '/' || digit == '\\' || digit == '.' || digit == ',' || digit == '(' || digit == ')' || (digit >= '0' && digit <= '9') || (digit == ' '))
						if (digit != 3647)
						{
							builder.Append(digit);
						}
				}
				var value = builder.ToString();
				if (TaxAddressNo.Length != value.Length)
				{
					TaxAddressNo = value;
				}
				if (TaxAddressNo.Length > 200)
					TaxAddressNo = TaxAddressNo.Remove(200);
				ChangeColorButton();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Any exception, for example a null selection object or a missing birth date, is swallowed
		/// by the catch. The fields written before that point stay written.
		/// </summary>
		void KeepInfoToEntity()
		{
			try
			{
				TAInfo.Title1 = TxtPersonalTitle;
				TAInfo.Name1 = TxtPersonalName;
				TAInfo.LastName1 = TxtPersonalLastname;
				TAInfo.Nationality1 = TxtPersonalNationality;
				TAInfo.CitizenCard1= TxtPersonalCitizenId;
				TAInfo.DateOfBirth1 = TxtPersonalBirthdate;
				TAInfo.Tel1 = TxtMobileTel;
				TAInfo.Email1 = TxtEmail;
				TAInfo.Address1 = TxtAddressNo;
				TAInfo.Province1 = SelectObjProvince.ProvinceCode;
				TAInfo.District1 = SelectObjAmphur.DistrictCode;
				TAInfo.SubDistrict1 = SelectObjDistrict.TumbolCode;
				TAInfo.ZipCode1 = SelectObjDistrict.Postal_Code;
				TAInfo.DepartureCode1 = TxtDepartureFlight;
				TAInfo.ArrivalCode1 = TxtArrivalFlight;
				TAInfo.BnfLaw1 = TxtBenefittype;
				TAInfo.BnfTitle1 = BenefitTitle;
				TAInfo.BnfName1 = BenefitName;
				TAInfo.BnfLastName1 = BenefitLastname;
				TAInfo.BnfRelationship1 = BenefitRelation;
				TAInfo.ReceiveInsuranceEmail1 = txtPersonalEPolicy;
				TAInfo.ReceiveInsurancePost1= TxtPersonalPhysicalPolicy;

				// When TaxAddress is set, the document address comes from the second set of
				// selections and TaxAddressNo. Otherwise it repeats the insured's own address.
				if (TaxAddress)
				{
					TAInfo.Line1 = TaxAddressNo;
					TAInfo.DocProvince1 = SelectObjProvince2.ProvinceCode;
					TAInfo.DocDistrict1 = SelectObjAmphur2.DistrictCode;
					TAInfo.DocSubDistrict1 = SelectObjDistrict2.TumbolCode;
					TAInfo.DocZipCode1 = SelectObjDistrict2.Postal_Code;
				}
				else
				{
					TAInfo.Line1 = TxtAddressNo;
					TAInfo.DocProvince1 = SelectObjProvince.ProvinceCode;
					TAInfo.DocDistrict1 = SelectObjAmphur.DistrictCode;
					TAInfo.DocSubDistrict1 = SelectObjDistrict.TumbolCode;
					TAInfo.DocZipCode1 = SelectObjDistrict.Postal_Code;
				}

				// Writes into Insured[0] and its nested Address and Payee objects, so these must
				// already exist in alvavikEntity.
				TADetailModel.Current.alvavikEntity.Insured[0].SeqNo = 1;
				TADetailModel.Current.alvavikEntity.Insured[0].Title = TAInfo.Title1;
				TADetailModel.Current.alvavikEntity.Insured[0].Sex = Sex;
				TADetailModel.Current.alvavikEntity.Insured[0].Name = TAInfo.Name1 + " " + TAInfo.LastName1;
				TADetailModel.Current.alvavikEntity.Insured[0].Nationality = TAInfo.Nationality1;
				TADetailModel.Current.alvavikEntity.Insured[0].IdCardNo = TAInfo.CitizenCard1;
				// Both branches yield "", so PassportNo is always empty.
				TADetailModel.Current.alvavikEntity.Insured[0].PassportNo = TAInfo.CitizenCard1.IsNullOrEmpty() ? "" : "";
				// Formats the birth date as, for example, "1990-04-07". A null date throws on
				// .Value.
				TADetailModel.Current.alvavikEntity.Insured[0].BirthDate = TAInfo.DateOfBirth1.Value.ToString("yyyy-MM-dd");
				TADetailModel.Current.alvavikEntity.Insured[0].TelephoneNo = TAInfo.Tel1;
				TADetailModel.Current.alvavikEntity.Insured[0].Email = TAInfo.Email1;
				TADetailModel.Current.alvavikEntity.Insured[0].Address.Line1 = TAInfo.Address1;
				TADetailModel.Current.alvavikEntity.Insured[0].Address.Province.Code = TAInfo.Province1;
				TADetailModel.Current.alvavikEntity.Insured[0].Address.District.Code = TAInfo.District1;
				TADetailModel.Current.alvavikEntity.Insured[0].Address.Tumbol.Code = TAInfo.SubDistrict1;
				TADetailModel.Current.alvavikEntity.Insured[0].Address.PostalCode = TAInfo.ZipCode1;
				TADetailModel.Current.alvavikEntity.Insured[0].DeliveryByEmail = TAInfo.ReceiveInsuranceEmail1;
				TADetailModel.Current.alvavikEntity.Insured[0].DeliveryByPost = TAInfo.ReceiveInsurancePost1;
				// Replaces the list with a single beneficiary that holds the full "100.00"
				// proportion.
				TADetailModel.Current.alvavikEntity.Insured[0].Beneficiaries = new List<Beneficiary>();
				TADetailModel.Current.alvavikEntity.Insured[0].Beneficiaries.Add(new Beneficiary()
				{
					Name = TxtBenefittype.Equals(true) ? Benefitcode :  TAInfo.BnfTitle1 + " " + TAInfo.BnfName1 + " " + TAInfo.BnfLastName1,
					Relationship = Benefitcode,
					Proportion = "100.00",
				});
				// With a separate tax address, the payee takes TaxName and TaxNumber and leaves
				// title, phone and email blank. Without one, the payee is the insured person.
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Title = TaxAddress ? "" : TAInfo.Title1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Name = TaxAddress ? TaxName : TAInfo.Name1 + " " + TAInfo.LastName1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.RegisterId = TaxAddress ? TaxNumber : TAInfo.CitizenCard1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.TaxBranchNo = "";
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.TelephoneNo = TaxAddress ? "" : TAInfo.Tel1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Email = TaxAddress ? "" : TAInfo.Email1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Address.Line1 = TAInfo.Line1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Address.Province.Code = TAInfo.DocProvince1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Address.District.Code = TAInfo.DocDistrict1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Address.Tumbol.Code = TAInfo.DocSubDistrict1;
				TADetailModel.Current.alvavikEntity.Insured[0].Payee.Address.PostalCode = TAInfo.DocZipCode1;
				TADetailModel.Current.alvavikEntity.Flight.Departure = TAInfo.DepartureCode1;
				TADetailModel.Current.alvavikEntity.Flight.Arrival = TAInfo.ArrivalCode1;

				// Names are taken in English or the local language according to
				// Helper.IsEngLanguage.
				var txtProvince = Helper.IsEngLanguage ? SelectObjProvince.ProvinceNameEng : SelectObjProvince.ProvinceName;
				var txtAmphur = Helper.IsEngLanguage ? SelectObjAmphur.DistrictNameEng : SelectObjAmphur.DistrictName;
				var txtDistrict = Helper.IsEngLanguage ? SelectObjDistrict.TumbolNameEng : SelectObjDistrict.TumbolName;
				// Address "12/3", subdistrict "A", district "B", province "C" and zip "10000" give
				// "12/3, A, B, C 10000".
				TADetailModel.Current.FullAddress1 = TxtAddressNo + ", " + txtDistrict + ", " + txtAmphur + ", " + txtProvince + " " + TAInfo.ZipCode1;
				TADetailModel.Current.Traverller1 = new AddressModelPage { Province = txtProvince, District = txtAmphur, SubDistrict = txtDistrict, ZipCode = TAInfo.ZipCode1 };

				TADetailModel.Current.TaxTraverller1 = new AddressModelPage { Taxtype = Taxtype };
				// In the else branch txtProvince, txtAmphur and txtDistrict still hold the insured
				// address names. The shared assignments below therefore describe whichever address
				// was chosen.
				if (TaxAddress)
				{
					TADetailModel.Current.TaxTraverller1.Taxname = TaxName;
					TADetailModel.Current.TaxTraverller1.Taxid = TaxNumber;
					TADetailModel.Current.TaxTraverller1.TaxAddress = TaxAddress;
					txtProvince = Helper.IsEngLanguage ? SelectObjProvince2.ProvinceNameEng : SelectObjProvince2.ProvinceName;
					txtAmphur = Helper.IsEngLanguage ? SelectObjAmphur2.DistrictNameEng : SelectObjAmphur2.DistrictName;
					txtDistrict = Helper.IsEngLanguage ? SelectObjDistrict2.TumbolNameEng : SelectObjDistrict2.TumbolName;
					TADetailModel.Current.TaxFullAddress1 = TaxAddressNo + ", " + txtDistrict + ", " + txtAmphur + ", " + txtProvince + " " + TAInfo.DocZipCode1;
				}
				else
				{
					TADetailModel.Current.TaxFullAddress1 = TxtAddressNo + ", " + txtDistrict + ", " + txtAmphur + ", " + txtProvince + " " + TAInfo.DocZipCode1;
				}
				TADetailModel.Current.TaxTraverller1.Province = txtProvince;
				TADetailModel.Current.TaxTraverller1.District = txtAmphur;
				TADetailModel.Current.TaxTraverller1.SubDistrict = txtDistrict;
				TADetailModel.Current.TaxTraverller1.ZipCode = TAInfo.DocZipCode1;

				// Reads back the relationship of the beneficiary added above, which is
				// Benefitcode.
				TADetailModel.Current.benefitcode1 = TADetailModel.Current.alvavikEntity.Insured[0].Beneficiaries.FirstOrDefault().Relationship;
				TADetailModel.Current.benefitname1 = BenefitCodename;
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Runs the checks in a fixed order and returns false at the first failure after showing
		/// its alert. An unexpected exception also yields false.
		/// </summary>
		async Task<bool> Validatedata()
		{
			try
			{
				// A missing birth date is not checked here.
				if (TxtPersonalBirthdate.HasValue)
				{
					var OutOfRange = ValidateDateOfBirth(TxtPersonalBirthdate.Value);
					if (!OutOfRange)
						return OutOfRange;
				}

				if (TxtPersonalCitizenId.IsNullOrEmpty() || !BrasaRex.Views.DigitalLending.Helper.ValidateCitizenID(TxtPersonalCitizenId.GetValueOrDefault("")))
				{
					DisplayAlert("", TAResources.error_citizen_id, RegisterResources.OK);
					return false;
				}
				else
				{
					if (!TxtPersonalCitizenId.IsNullOrEmpty())
						BrasaRex.Views.DigitalLending.Helper.ValidateCitizenID(TxtPersonalCitizenId.GetValueOrDefault(""));
				}
				// The tax number goes through the same checker as the citizen ID, but only when a
				// separate tax address is used.
				if (TaxAddress)
				{
					if (TaxNumber.IsNullOrEmpty() || !BrasaRex.Views.DigitalLending.Helper.ValidateCitizenID(TaxNumber.GetValueOrDefault("")))
					{
						DisplayAlert("", TAResources.error_tax_id, RegisterResources.OK);
						return false;
					}
				}
				if (!TxtMobileTel.IsNullOrEmpty())
				{
					try
					{
						// The carrier-format check is started on the main thread, and this method
						// awaits the TaskCompletionSource for its outcome. Both the true and the
						// false paths set a result and a throw is passed to it, so the await always
						// completes once the check returns or fails.
						TaskCompletionSource<bool> choose = new TaskCompletionSource<bool>();
						Device.BeginInvokeOnMainThread(async () =>
						{
							try
							{
								// If the ID string is not numeric, int.Parse throws. SetException
								// then passes that exception to the await, and the catch below
								// returns false without an alert.
								var CheckPhone = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtMobileTel, _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID.GetValueOrDefault("0")));
								if (CheckPhone.Result)
								{
									choose.SetResult(true);
								}
								else
								{
									choose.SetResult(false);
								}
							}
							catch (Exception ex)
							{
								choose.SetException(ex);
							}
						});
						bool chooseResult = await choose.Task;
						if (chooseResult == false)
						{
							DisplayAlert("", RegisterResources.Error_MobileNoValid, RegisterResources.OK);
							return false;
						}
					}
					catch (Exception)
					{
						// A failed or faulted phone check rejects the form silently.
						return false;
					}
				}
				else
				{
					DisplayAlert("", TAResources.error_mobileNo, RegisterResources.OK);
					return false;
				}
				// The email must match _patternEmail and be non-empty.
				if (!_patternEmail.IsMatch(TxtEmail.GetValueOrDefault("")) || TxtEmail.IsNullOrEmpty())
				{
					DisplayAlert("", TAResources.error_email, RegisterResources.OK);
					return false;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Returns false with an alert for a future date, for an age under 1 or beyond 75 years 11
		/// months 30 days, or for a child with the wrong title. An exception inside the try falls
		/// through to return true.
		/// </summary>
		bool ValidateDateOfBirth(DateTime birthDate)
		{
			try
			{
				// Compares the TxtPersonalBirthdate property, not the birthDate parameter, against
				// today.
				if (TxtPersonalBirthdate <= DateTime.Now.Date)
				{
					var Age = new BrasaRex.Services.Age(birthDate, DateTime.Now.Date);
					int Years = Age.Years;
					int Months = Age.Months;
					int Days = Age.Days;
					if (Years < 1 || (Years == 1 && Months < 0 || Years == 1 && Months == 0 && Days < 0))
					{
						DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
						return false;
					}
					// The upper bound is reached once Years exceeds 75, or at 75 years with Months
					// past 11 or 11 months and Days past 30.
					if (Years > 75 || (Years == 75 && Months > 11 || Years == 75 && Months == 11 && Days > 30))
					{
						DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
						return false;
					}
					// Years below 1 were already rejected, so this applies to ages 1–14. The title
					// must be MISS or MASTER in any letter case. For example, a 10-year-old titled
					// "Mr" is rejected.
					if ((Years < 15 && Years >0|| (Years == 14 && Months < 11 ||Years == 14 && Months == 11 && Days <= 30)) && (TxtPersonalTitle.ToUpper() != "MISS"
						&& TxtPersonalTitle.ToUpper() != "MASTER"))
					{
						DisplayAlert("", TAResources.error_title, RegisterResources.OK);
						return false;
					}
				}
				else
				{
					DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
					return false;
				}
			}
			catch(Exception)
			{

			}
			return true;
		}

		/// <summary>
		/// TxtPersonalBirthdate must have a value, because .Value is read without a guard.
		/// </summary>
		async Task<bool> Warning()
		{
			bool chooseResult = true;
			var Age = new BrasaRex.Services.Age(TxtPersonalBirthdate.Value, DateTime.Now.Date);
			int Years = Age.Years;
			int Months = Age.Months;
			int Days = Age.Days;
			// Ages 1–14 get a warning. Any other age returns true without an alert.
			if ((Years < 15 && Years > 0) || (Years == 14 && Months < 11 || Years == 14 && Months == 11 && Days <= 30))
			{
				// The accept label is null, so only the OK button (passed as cancel) is offered.
				// Dismissing it makes DisplayAlert return false, and the negation turns that into
				// true.
				chooseResult = !await DisplayAlert("", TAResources.warning_condition, null, RegisterResources.OK);
			}
			return chooseResult;
		}

		/// <summary>
		/// Screens the insured by name, last name and citizen ID, then, only when TxtBenefittype is
		/// false, screens the beneficiary by name with an empty ID. The first negative result
		/// returns false.
		/// </summary>
		async Task<bool> CheckWatchList()
		{
			var CheckWatchList1 = await connection.TACheckWatchList(TxtPersonalName, TxtPersonalLastname, TxtPersonalCitizenId);
			// Only the first entry of the result list is consulted.
			if (!CheckWatchList1.Result[0].Result)
			{
				// The alert is posted to the main thread and is not awaited here, so false is
				// returned before it is dismissed.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await DisplayAlert("", TAResources.error_travel_condition, RegisterResources.OK);
				});
				return false;
			}
			if (!TxtBenefittype)
			{
				var CheckWatchList2 = await connection.TACheckWatchList(BenefitName, BenefitLastname, "");
				if (!CheckWatchList2.Result[0].Result)
				{
					Device.BeginInvokeOnMainThread(async () =>
					{ 
					await DisplayAlert("", TAResources.error_benefit_condition, RegisterResources.OK);
					});
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sets btnNext.IsEnabled from the current field values. All personal fields, the address
		/// selections, the SelectObjZipCode flag and a postal code are required first.
		/// </summary>
		void ChangeColorButton()
		{
			if (!TxtPersonalTitle.IsNullOrEmpty() && !TxtPersonalName.IsNullOrEmpty() && !TxtPersonalLastname.IsNullOrEmpty() && !TxtPersonalNationality.IsNullOrEmpty() && !TxtPersonalCitizenId.IsNullOrEmpty())
			{
				// The && chain short-circuits, so SelectObjDistrict.Postal_Code is read only after
				// SelectObjDistrict is known to be non-null.
				if (TxtPersonalBirthdate != null && !TxtMobileTel.IsNullOrEmpty() && !TxtEmail.IsNullOrEmpty() && !TxtAddressNo.IsNullOrEmpty() && SelectObjProvince != null && SelectObjAmphur != null && SelectObjDistrict != null && SelectObjZipCode && !SelectObjDistrict.Postal_Code.IsNullOrEmpty() )
				{
					btnNext.IsEnabled = true;
					// When TxtBenefittype is false, the four beneficiary fields are also required.
					if (!TxtBenefittype)
					{
						if (!BenefitTitle.IsNullOrEmpty() && !BenefitName.IsNullOrEmpty() && !BenefitLastname.IsNullOrEmpty() && !BenefitRelation.IsNullOrEmpty())
						{
							btnNext.IsEnabled = true;
						}
						else
							btnNext.IsEnabled = false;
					}
					// The tax address is checked only if the beneficiary step left the button
					// enabled, so one missing beneficiary field keeps it disabled whatever the tax
					// fields hold.
					if (TaxAddress && btnNext.IsEnabled)
					{
						if (!TaxAddressNo.IsNullOrEmpty() && SelectObjProvince2 != null && SelectObjAmphur2 != null && SelectObjDistrict2 != null && SelectObjZipCode2 && !TaxName.IsNullOrEmpty() && !TaxNumber.IsNullOrEmpty())
						{
							btnNext.IsEnabled = true;
						}
						else
							btnNext.IsEnabled = false;
					}
				}
				else
					btnNext.IsEnabled = false;
			}
			else
				btnNext.IsEnabled = false;
		}
	}
}
