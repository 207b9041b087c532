/*
 * Validates and stores the third traveller's details on a travel insurance form page. Text-changed
 * handlers filter and cap the beneficiary relation and the tax name, number and address fields,
 * then call ChangeColorButton, which enables btnNext only when the required fields for the chosen
 * beneficiary and tax options are filled. Validatedata, ValidateDateOfBirth, Warning and
 * CheckWatchList check the entries and show an alert on a failed check. KeepInfoToEntity copies
 * the entries into TAInfo's slot-3 fields and then into the third insured record and the shared
 * TADetailModel.Current, taking the tax document address from one of three sources.
 */
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Helpers;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton3 : ContentPage
    {
        /// <summary>
        /// Keeps only space through 'z' (0x20–0x7A) and code points 0x0E01–0x0E4C in
        /// BenefitRelation, caps it at 30 characters, then refreshes the Next button. For example
        /// "Son{}" loses '{' (0x7B) and '}' (0x7D) and becomes "Son". Any exception, such as a null
        /// BenefitRelation reaching the foreach, is swallowed and skips the button refresh.
        /// </summary>
        private void BenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                var builder = new StringBuilder();
                foreach (var ch in BenefitRelation)
                {
                    if ((ch >= 0x0E01 && ch <= 0x0E4C) || (ch >= 0x20 && ch <= 0x7A))
                    {
                        builder.Append(ch);
                    }
                }

                var result = builder.ToString();
                // The value is written back only when characters were dropped, so an already valid
                // value is not reassigned.
                if (BenefitRelation.Length != result.Length)
                {
                    BenefitRelation = result;
                }
                // Truncation runs after filtering, so the cap counts only kept characters;
                // Remove(30) keeps indices 0 to 29.
                if (BenefitRelation.Length > 30)
                {
                    BenefitRelation = BenefitRelation.Remove(30);
                }

                ChangeColorButton();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Uses the same two character ranges as the relation handler, but caps TaxName at 250
        /// characters.
        /// </summary>
        private void TaxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                foreach (var ch in TaxName)
                {
                    if ((ch >= 0x20 && ch <= 0x7A) || (ch >= 0x0E01 && ch <= 0x0E4C))
                    {
                        builder.Append(ch);
                    }
                }

                var result = builder.ToString();
                if (TaxName.Length != result.Length)
                {
                    TaxName = result;
                }
                if (TaxName.Length > 250)
                {
                    TaxName = TaxName.Remove(250);
                }

                ChangeColorButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps only the ASCII digits '0' to '9' in TaxNumber and caps it at 13, so "12-34 5"
        /// becomes "12345". Validatedata later passes this value to Helper.ValidateCitizenID when
        /// TaxAddress is set.
        /// </summary>
        private void TaxNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                foreach (var ch in TaxNumber)
                {
                    if (ch >= '0' && ch <= '9')
                    {
                        builder.Append(ch);
                    }
                }

                var result = builder.ToString();
                if (TaxNumber.Length != result.Length)
                {
                    TaxNumber = result;
                }
                if (TaxNumber.Length > 13)
                {
                    TaxNumber = TaxNumber.Remove(13);
                }

                ChangeColorButton();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Filters TaxAddressNo rather than a field matching the handler's name. It keeps ASCII
        /// letters, digits, space, the punctuation - / \ . , ( ) and code points 0x0E01–0x0E4C,
        /// then caps the result at 200. Characters such as '#' or '&amp;' are dropped.
        /// </summary>
        private void EntryAddressNo2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var builder = new StringBuilder();
                foreach (var ch in TaxAddressNo)
                {
                    if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || ch == '-' || ch == '/' || ch == '\\' || ch == '.' || ch == ',' || ch == '(' || ch == ')' || (ch >= '0' && ch <= '9') || (ch >= 0x0E01 && ch <= 0x0E4C) || ch == ' ')
                    {
                        // 3647 is 0x0E3F, which lies inside the 0x0E01–0x0E4C range accepted
                        // above, so this takes that one code point back out of the allowed set.
                        if (ch != 3647)
                        {
                            builder.Append(ch);
                        }
                    }
                }

                var result = builder.ToString();
                if (TaxAddressNo.Length != result.Length)
                {
                    TaxAddressNo = result;
                }
                if (TaxAddressNo.Length > 200)
                {
                    TaxAddressNo = TaxAddressNo.Remove(200);
                }

                ChangeColorButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the page's entries into TAInfo's slot-3 fields, then writes them into Insured[2]
        /// of alvavikEntity with SeqNo 3. It also builds the display strings and address models for
        /// traveller 3 on TADetailModel.Current. Any exception, for example from DateOfBirth3.Value
        /// when no birthdate is set or from a null selected province, ends the method silently and
        /// keeps every write made before it.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                TAInfo.Title3 = TxtPersonalTitle;
                TAInfo.Name3 = TxtPersonalName;
                TAInfo.LastName3 = TxtPersonalLastname;
                TAInfo.Nationality3 = TxtPersonalNationality;
                TAInfo.CitizenCard3 = TxtPersonalCitizenId;
                TAInfo.DateOfBirth3 = TxtPersonalBirthdate;
                TAInfo.Tel3 = TxtMobileTel;
                TAInfo.Email3 = TxtEmail;
                TAInfo.Address3 = TxtAddressNo;
                // These read the selected province, amphur and district objects, so all three must
                // be set; ChangeColorButton keeps Next disabled while any of them is null.
                TAInfo.Province3 = SelectObjProvince.ProvinceCode;
                TAInfo.District3 = SelectObjAmphur.DistrictCode;
                TAInfo.SubDistrict3 = SelectObjDistrict.TumbolCode;
                TAInfo.ZipCode3 = SelectObjDistrict.Postal_Code;
                TAInfo.DepartureCode3 = TxtDepartureFlight;
                TAInfo.ArrivalCode3 = TxtArrivalFlight;
                TAInfo.BnfLaw3 = TxtBenefittype;
                TAInfo.BnfTitle3 = BenefitTitle;
                TAInfo.BnfName3 = BenefitName;
                TAInfo.BnfLastName3 = BenefitLastname;
                TAInfo.BnfRelationship3 = BenefitRelation;
                TAInfo.ReceiveInsuranceEmail3 = txtPersonalEPolicy;
                TAInfo.ReceiveInsurancePost3 = TxtPersonalPhysicalPolicy;
                // The tax document address has three sources. With TaxAddress set, it comes from
                // the second address entry and its selections. A Taxtype equal to the last entry
                // of TaxAddressOptionList copies traveller 1's document address. Anything else
                // reuses this traveller's own address. An empty option list makes LastOrDefault
                // return null, and Taxtype is then compared with "".
                if (TaxAddress)
                {
                    TAInfo.Line3 = TaxAddressNo;
                    TAInfo.DocProvince3 = SelectObjProvince2.ProvinceCode;
                    TAInfo.DocDistrict3 = SelectObjAmphur2.DistrictCode;
                    TAInfo.DocSubDistrict3 = SelectObjDistrict2.TumbolCode;
                    TAInfo.DocZipCode3 = SelectObjDistrict2.Postal_Code;
                }
                else if (Taxtype == (TaxAddressOptionList.LastOrDefault()?? ""))
                {
                    TAInfo.Line3 = TAInfo.Line1;
                    TAInfo.DocProvince3 = TAInfo.DocProvince1;
                    TAInfo.DocDistrict3 = TAInfo.DocDistrict1;
                    TAInfo.DocSubDistrict3 = TAInfo.DocSubDistrict1;
                    TAInfo.DocZipCode3 = TAInfo.DocZipCode1;
                }
                else
                {
                    TAInfo.Line3 = TxtAddressNo;
                    TAInfo.DocProvince3 = SelectObjProvince.ProvinceCode;
                    TAInfo.DocDistrict3 = SelectObjAmphur.DistrictCode;
                    TAInfo.DocSubDistrict3 = SelectObjDistrict.TumbolCode;
                    TAInfo.DocZipCode3 = SelectObjDistrict.Postal_Code;
                }

                // Insured must already hold an entry at index 2, with non-null Address, Province,
                // District, Tumbol and Payee objects, because this method only assigns into them.
                TADetailModel.Current.alvavikEntity.Insured[2].SeqNo = 3;
                TADetailModel.Current.alvavikEntity.Insured[2].Title = TAInfo.Title3;
                TADetailModel.Current.alvavikEntity.Insured[2].Sex = Sex;
                TADetailModel.Current.alvavikEntity.Insured[2].Name = TAInfo.Name3 + " " + TAInfo.LastName3;
                TADetailModel.Current.alvavikEntity.Insured[2].Nationality = TAInfo.Nationality3;
                TADetailModel.Current.alvavikEntity.Insured[2].IdCardNo = TAInfo.CitizenCard3;
                TADetailModel.Current.alvavikEntity.Insured[2].PassportNo = TAInfo.CitizenCard3.IsNullOrEmpty() ? "" : "";
                // Formats the date as yyyy-MM-dd, so 5 March 1990 becomes "1990-03-05"; when no
                // birthdate is set, .Value throws and the catch ends the method.
                TADetailModel.Current.alvavikEntity.Insured[2].BirthDate = TAInfo.DateOfBirth3.Value.ToString("yyyy-MM-dd");
                TADetailModel.Current.alvavikEntity.Insured[2].TelephoneNo = TAInfo.Tel3;
                TADetailModel.Current.alvavikEntity.Insured[2].Email = TAInfo.Email3;
                TADetailModel.Current.alvavikEntity.Insured[2].Address.Line1 = TAInfo.Address3;
                TADetailModel.Current.alvavikEntity.Insured[2].Address.Province.Code = TAInfo.Province3;
                TADetailModel.Current.alvavikEntity.Insured[2].Address.District.Code = TAInfo.District3;
                TADetailModel.Current.alvavikEntity.Insured[2].Address.Tumbol.Code = TAInfo.SubDistrict3;
                TADetailModel.Current.alvavikEntity.Insured[2].Address.PostalCode = TAInfo.ZipCode3;
                TADetailModel.Current.alvavikEntity.Insured[2].DeliveryByEmail = TAInfo.ReceiveInsuranceEmail3;
                TADetailModel.Current.alvavikEntity.Insured[2].DeliveryByPost = TAInfo.ReceiveInsurancePost3;
                // The list is replaced rather than appended to, so each call leaves exactly one
                // beneficiary, and with Proportion "100.00" that entry holds the whole share.
                TADetailModel.Current.alvavikEntity.Insured[2].Beneficiaries = new List<Beneficiary>();
                // When TxtBenefittype is true the beneficiary name is Benefitcode itself;
                // otherwise it is title, first name and last name joined by single spaces.
                // Relationship is Benefitcode in both cases.
                TADetailModel.Current.alvavikEntity.Insured[2].Beneficiaries.Add(new Beneficiary()
                {
                    Name = TxtBenefittype.Equals(true) ? Benefitcode : TAInfo.BnfTitle3 + " " + TAInfo.BnfName3 + " " + TAInfo.BnfLastName3,
                    Relationship = Benefitcode,
                    Proportion = "100.00"
                });
                // This repeats the reuse test above. Title, name, register id, phone and email
                // come from a clone of traveller 1's payee (Insured[0]).
                if (Taxtype == (TaxAddressOptionList.LastOrDefault() ?? ""))
                {
                    Payee copyPayee = TADetailModel.Current.alvavikEntity.Insured[0].Payee.Clone();
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.Title = copyPayee.Title;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.Name = copyPayee.Name;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.RegisterId = copyPayee.RegisterId;
                    // The tax branch number is cleared in both branches.
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.TelephoneNo = copyPayee.TelephoneNo;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.Email = copyPayee.Email;
                }
                else
                {
                    // Without reuse, a separate tax address makes the payee the entered tax name
                    // and tax number, with no title, phone or email. Otherwise the payee is the
                    // traveller, registered under the citizen id.
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.Title = TaxAddress ? "" : TAInfo.Title3;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.Name = TaxAddress ? TaxName : TAInfo.Name3 + " " + TAInfo.LastName3;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.RegisterId = TaxAddress ? TaxNumber : TAInfo.CitizenCard3;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.TelephoneNo = TaxAddress ? "" : TAInfo.Tel3;
                    TADetailModel.Current.alvavikEntity.Insured[2].Payee.Email = TaxAddress ? "" : TAInfo.Email3;
                }
                // The payee address uses the document fields filled by the three-way branch above,
                // so it follows the same source as Line3.
                TADetailModel.Current.alvavikEntity.Insured[2].Payee.Address.Line1 = TAInfo.Line3;
                TADetailModel.Current.alvavikEntity.Insured[2].Payee.Address.Province.Code = TAInfo.DocProvince3;
                TADetailModel.Current.alvavikEntity.Insured[2].Payee.Address.District.Code = TAInfo.DocDistrict3;
                TADetailModel.Current.alvavikEntity.Insured[2].Payee.Address.Tumbol.Code = TAInfo.DocSubDistrict3;
                TADetailModel.Current.alvavikEntity.Insured[2].Payee.Address.PostalCode = TAInfo.DocZipCode3;
                // Departure and arrival go onto the entity's single Flight object, so whichever
                // traveller page runs KeepInfoToEntity last sets them.
                TADetailModel.Current.alvavikEntity.Flight.Departure = TAInfo.DepartureCode3;
                TADetailModel.Current.alvavikEntity.Flight.Arrival = TAInfo.ArrivalCode3;
                // Each name is taken in its English or local form according to
                // Helper.IsEngLanguage. The names feed both the full address string and
                // Traverller3.
                string Province = Helper.IsEngLanguage? SelectObjProvince.ProvinceNameEng: SelectObjProvince.ProvinceName;
                string District = Helper.IsEngLanguage ? SelectObjAmphur.DistrictNameEng: SelectObjAmphur.DistrictName;
                string Tumbol = Helper.IsEngLanguage ? SelectObjDistrict.TumbolNameEng: SelectObjDistrict.TumbolName;
                // Parts are joined as "address, tumbol, district, province zip"; for example "12",
                // "A", "B", "C" and "10000" give "12, A, B, C 10000".
                TADetailModel.Current.FullAddress3 = TxtAddressNo + ", " + Tumbol + ", " + District + ", " + Province + " " + TAInfo.ZipCode3;
                TADetailModel.Current.Traverller3 = new AddressModelPage() { Province = Province, District = District, SubDistrict = Tumbol, ZipCode = TAInfo.ZipCode3 };
                // A new object is created on each call, so tax name, id and flag from an earlier
                // call with another tax option do not carry over.
                TADetailModel.Current.TaxTraverller3 = new AddressModelPage() { Taxtype = Taxtype };
                // In this branch the three name variables are overwritten with the second
                // address's names, so TaxTraverller3 below gets those names instead of the
                // personal ones.
                if (TaxAddress)
                {
                    TADetailModel.Current.TaxTraverller3.Taxname = TaxName;
                    TADetailModel.Current.TaxTraverller3.Taxid = TaxNumber;
                    TADetailModel.Current.TaxTraverller3.TaxAddress = TaxAddress;
                    Province = Helper.IsEngLanguage ? SelectObjProvince2.ProvinceNameEng: SelectObjProvince2.ProvinceName;
                    District = Helper.IsEngLanguage ? SelectObjAmphur2.DistrictNameEng: SelectObjAmphur2.DistrictName;
                    Tumbol = Helper.IsEngLanguage ? SelectObjDistrict2.TumbolNameEng : SelectObjDistrict2.TumbolName;
                    TADetailModel.Current.TaxFullAddress3 = TaxAddressNo + ", " + Tumbol + ", " + District + ", " + Province + " " + TAInfo.DocZipCode3;
                }
                else if (Taxtype == (TaxAddressOptionList.LastOrDefault() ?? ""))
                {
                    // Traveller 1's tax name, id and flag are copied into this traveller's own
                    // object, so the writes below leave TaxTraverller1 as it was.
                    TADetailModel.Current.TaxTraverller3.Taxname = TADetailModel.Current.TaxTraverller1.Taxname;
                    TADetailModel.Current.TaxTraverller3.Taxid = TADetailModel.Current.TaxTraverller1.Taxid;
                    TADetailModel.Current.TaxTraverller3.TaxAddress = TADetailModel.Current.TaxTraverller1.TaxAddress;
                    TADetailModel.Current.TaxTraverller3.Taxtype = Taxtype;
                    TADetailModel.Current.TaxFullAddress3 = TADetailModel.Current.TaxFullAddress1;
                    Province = TADetailModel.Current.TaxTraverller1.Province;
                    District = TADetailModel.Current.TaxTraverller1.District;
                    Tumbol = TADetailModel.Current.TaxTraverller1.SubDistrict;
                }
                else
                {
                    // Here Province, District and Tumbol still hold the personal address names,
                    // and DocZipCode3 was set from the same district's postal code, so the tax
                    // address text matches FullAddress3.
                    TADetailModel.Current.TaxFullAddress3 = TxtAddressNo + ", " + Tumbol + ", " + District + ", " + Province + " " + TAInfo.DocZipCode3;

                }
                // In the reuse branch, these names are traveller 1's tax address names, and the
                // zip comes from traveller 1's document address.
                TADetailModel.Current.TaxTraverller3.Province = Province;
                TADetailModel.Current.TaxTraverller3.District = District;
                TADetailModel.Current.TaxTraverller3.SubDistrict = Tumbol;
                TADetailModel.Current.TaxTraverller3.ZipCode = TAInfo.DocZipCode3;

                // The beneficiary list was rebuilt above with a single entry, so this reads back
                // Benefitcode.
                TADetailModel.Current.benefitcode3 = TADetailModel.Current.alvavikEntity.Insured[2].Beneficiaries.FirstOrDefault().Relationship;
                TADetailModel.Current.benefitname3 = BenefitCodename;

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs the checks in a fixed order: birthdate, citizen id format, duplicates against
        /// travellers 1 and 2, tax id when TaxAddress is set, mobile number, then email. The first
        /// failure shows an alert and returns false. The alerts are not awaited, so the method
        /// returns while the alert is still open. Any unexpected exception also returns false.
        /// </summary>
        private async Task<Boolean> Validatedata()
        {
            try
            {
                // A missing birthdate skips the age checks rather than failing them.
                if (TxtPersonalBirthdate.HasValue)
                {
                    Boolean ValidateResult = ValidateDateOfBirth(TxtPersonalBirthdate.Value);
                    if (!ValidateResult)
                    {
                        return ValidateResult;
                    }
                }

                // Empty and malformed ids get the same error_citizen_id message.
                if (TxtPersonalCitizenId.IsNullOrEmpty() || !Helper.ValidateCitizenID(TxtPersonalCitizenId ?? ""))
                {
                    DisplayAlert("", TAResources.error_citizen_id, RegisterResources.OK);
                    return false;
                }

                if (!TxtPersonalCitizenId.IsNullOrEmpty() && Helper.ValidateCitizenID(TxtPersonalCitizenId ?? ""))
                {
                    // The message resource carries "{}" and "[]" placeholders, filled with the
                    // clashing traveller's number and this traveller's number 3. A match with
                    // traveller 1 gives "1" and "3". Traveller 1 is tested before traveller 2, so
                    // only one clash is reported.
                    StringBuilder stringBuilder = new StringBuilder(TAResources.error_citizen_duplicate);
                    if (TAInfo.CitizenCard1 == TxtPersonalCitizenId)
                    {

                        stringBuilder.Replace("{}", "1");
                        stringBuilder.Replace("[]", "3");
                        DisplayAlert("", stringBuilder.ToString(), RegisterResources.OK);
                        return false;
                    }
                    else if (TAInfo.CitizenCard2 == TxtPersonalCitizenId)
                    {

                        stringBuilder.Replace("{}", "2");
                        stringBuilder.Replace("[]", "3");
                        DisplayAlert("", stringBuilder.ToString(), RegisterResources.OK);
                        return false;
                    }
                }
                // The tax number goes through the same Helper.ValidateCitizenID check as the
                // citizen id.
                if (TaxAddress)
                {
                    if (TaxNumber.IsNullOrEmpty() || !Helper.ValidateCitizenID(TaxNumber ?? ""))
                    {
                        DisplayAlert("", TAResources.error_tax_id, RegisterResources.OK);
                        return false;
                    }
                }

                // An empty mobile number fails with error_mobileNo in the else branch; a filled
                // one is checked by the server call below.
                if (!TxtMobileTel.IsNullOrEmpty())
                {
                    try
                    {
                        var tcs = new TaskCompletionSource<bool>();
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The check runs on the main thread and reports back through the
                            // completion source, so this method awaits its result. An exception
                            // inside the lambda is passed to the task, so the await rethrows it
                            // into the catch below.
                            try
                            {
                                // _defaultThaiCountryID is parsed as an int, with null read as
                                // "0". A non-numeric value throws FormatException, which reaches
                                // SetException and ends as false without an alert.
                                bool isValid = (await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtMobileTel, _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID ?? "0"))).Result;
                                if (isValid)
                                {
                                    tcs.SetResult(true);
                                }
                                else
                                {
                                    tcs.SetResult(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                tcs.SetException(ex);
                            }
                        });

                        var result = await tcs.Task;
                        if (!result)
                        {
                            DisplayAlert("", RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // A failed call or parse returns false without showing any alert.
                        return false;
                    }
                }
                else
                {
                    DisplayAlert("", TAResources.error_mobileNo, RegisterResources.OK);
                    return false;
                }
                // A null TxtEmail is matched as "", and the IsNullOrEmpty test rejects it whatever
                // the pattern does.
                if (_patternEmail.IsMatch(TxtEmail ?? "") == false || TxtEmail.IsNullOrEmpty())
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
        /// Accepts ages from 1 year up to 75 years, 11 months and 30 days, counted by
        /// BrasaRex.Services.Age from the birthdate to today. A future birthdate, or an age below
        /// or above that range, shows error_out_of_range. Ages 1 to 14 also need the title MISS or
        /// MASTER, so a 10-year-old titled "Mr" gets error_title. An exception, such as a null
        /// title reaching ToUpper, falls through to return true.
        /// </summary>
        private Boolean ValidateDateOfBirth(DateTime birthDate)
        {
            try
            {
                // The test reads TxtPersonalBirthdate rather than the birthDate parameter, and
                // Validatedata passes that same value. A null TxtPersonalBirthdate makes the
                // lifted comparison false, which reports out of range.
                if (TxtPersonalBirthdate <= DateTime.Now.Date)
                {
                    BrasaRex.Services.Age age = new BrasaRex.Services.Age(birthDate, DateTime.Now.Date);

                    int year = age.Years;
                    int month = age.Months;
                    int day = age.Days;
                    // A child aged 0 years and 11 months has year 0 and is rejected here.
                    if (year < 1 || year == 1 && month < 0 || (year == 1 && month == 0 && day < 0))
                    {
                        DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
                        return false;
                    }
                    else if (year > 75 || (year == 75 && month > 11) || (year == 75 && month == 11 && day > 30))
                    {
                        DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
                        return false;
                    }
                    else if (((year < 15 && year > 0) || ((year == 14 && month < 11) || (year == 14 && month == 11 && day <= 30)))
                        && (TxtPersonalTitle.ToUpper() != "MISS" && TxtPersonalTitle.ToUpper() != "MASTER"))
                    {
                        // ToUpper makes the title test ignore case, so "Miss" and "miss" both
                        // pass, while a 12-year-old titled "Mrs" reaches this alert.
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
            catch (Exception)
            {

            }
            return true;
        }

        /// <summary>
        /// For ages 1 to 14 it shows warning_condition, with OK passed as the cancel argument and
        /// no accept button. tempdata is the negation of the alert result, so dismissing the alert
        /// with OK gives false there and true here. Ages outside that range skip the alert and
        /// return true. TxtPersonalBirthdate must have a value, since .Value throws otherwise.
        /// </summary>
        private async Task<bool> Warning()
        {
            bool tempdata = true;
            BrasaRex.Services.Age age = new BrasaRex.Services.Age(TxtPersonalBirthdate.Value, DateTime.Now.Date);

            int year = age.Years;
            int month = age.Months;
            int day = age.Days;

            if ((year < 15 && year > 0) || ((year == 14 && month < 11) || (year == 14 && month == 11 && day <= 30)))
            {
                tempdata = !await DisplayAlert("", TAResources.warning_condition, null, RegisterResources.OK);
            }

            return tempdata;
        }

        /// <summary>
        /// Checks the traveller's name, last name and citizen id through
        /// connection.TACheckWatchList, reading Result on the first element of the returned Result.
        /// A false there shows error_travel_condition and returns false. When TxtBenefittype is
        /// false, the beneficiary's name is checked the same way with an empty id. The alerts are
        /// queued on the main thread without waiting, so false returns before the user sees them.
        /// Exceptions, such as an empty result list, propagate to the caller.
        /// </summary>
        private async Task<Boolean> CheckWatchList()
        {
            if (!((await connection.TACheckWatchList(TxtPersonalName, TxtPersonalLastname, TxtPersonalCitizenId))).Result[0].Result)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", TAResources.error_travel_condition, RegisterResources.OK);
                });
                return false;
            }
            if (!TxtBenefittype)
            {
                if (!((await connection.TACheckWatchList(BenefitName, BenefitLastname, "")).Result[0].Result))
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", TAResources.error_benefit_condition, RegisterResources.OK);
                    });
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Enables btnNext only when every field required by the current options is filled. The
        /// personal and address fields are always required. The four beneficiary fields are
        /// required when TxtBenefittype is false, and the tax name, number and second address when
        /// TaxAddress is true. A failing group disables the button and returns at once.
        /// </summary>
        private void ChangeColorButton()
        {
            // SelectObjDistrict is tested for null before Postal_Code is read, and || stops at the
            // first true term, so this order prevents a NullReferenceException.
            if ((TxtPersonalTitle.IsNullOrEmpty()
                || TxtPersonalName.IsNullOrEmpty()
                || TxtPersonalLastname.IsNullOrEmpty()
                || TxtPersonalNationality.IsNullOrEmpty()
                || TxtPersonalCitizenId.IsNullOrEmpty()
                || TxtPersonalBirthdate is null
                || TxtMobileTel.IsNullOrEmpty()
                || TxtEmail.IsNullOrEmpty()
                || TxtAddressNo.IsNullOrEmpty()
                || SelectObjProvince is null
                || SelectObjAmphur is null
                || SelectObjDistrict is null
                || SelectObjZipCode == false
                || SelectObjDistrict.Postal_Code.IsNullOrEmpty()) == true)
            {
                btnNext.IsEnabled = false;
                return;
            }
                // The button is enabled once the personal fields pass, and the beneficiary and tax
                // groups below can still turn it off.
                btnNext.IsEnabled = true;
            if (!TxtBenefittype)
            {
                if (BenefitTitle.IsNullOrEmpty() || BenefitName.IsNullOrEmpty() || BenefitLastname.IsNullOrEmpty() || BenefitRelation.IsNullOrEmpty())
                {
                    btnNext.IsEnabled = false;
                    return;
                }
                    btnNext.IsEnabled = true;
            }
            if (TaxAddress)
            {
                // The same null-before-use order applies to the second address: the second
                // district object is tested before anything further is read.
                if (TaxAddressNo.IsNullOrEmpty() || SelectObjProvince2 is null || SelectObjAmphur2 is null || SelectObjDistrict2 is null || SelectObjZipCode2 == false || TaxName.IsNullOrEmpty() || TaxNumber.IsNullOrEmpty())
                {
                    btnNext.IsEnabled = false;
                    return;
                }
                else
                {
                    btnNext.IsEnabled = true;
                    return;
                }
            }
        }
    }
}
