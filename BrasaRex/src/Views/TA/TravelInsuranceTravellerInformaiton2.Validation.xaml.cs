/*
 * Code-behind for the page that collects the second traveller's details in a travel insurance
 * flow. The text-changed handlers strip disallowed characters from beneficiary and tax fields, cap
 * their length, and then call ChangeColorButton to recompute whether Next is enabled.
 * Validatedata, Warning and CheckWatchList check age, title, citizen ID, phone, email and
 * watch-list status, showing an alert and returning false at the first failure. KeepInfoToEntity
 * copies the page's values into TAInfo's "2" fields and into entry 1 of the shared
 * TADetailModel.Current entity, reusing traveller 1's tax data when the last tax option is chosen.
 */
#pragma warning disable CA1416
#pragma warning disable CS4014

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.DTO.ActionType;


namespace BrasaRex.Views.TA
{
    using Helper = BrasaRex.Views.DigitalLending.Helper;

    public partial class TravelInsuranceTravellerInformaiton2 : ContentPage
    {
        /// <summary>
        /// Keeps only characters in the Thai block U+0E01 to U+0E4C or in ASCII from space (0x20)
        /// through 'z' (0x7a), then caps the text at 30 characters. For example, "ab{c" becomes
        /// "abc", because '{' is 0x7b. A 35-character value is cut to its first 30.
        /// </summary>
        void BenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var result = new StringBuilder();
                var str = BenefitRelation;
                for (int i = 0; i < str.Length; i++)
                {
                    char c = str[i];
                    if ((c >= '\u0E01' && c <= '\u0E4C') || (c >= 0x20 && c <= 0x7a))
                    {
                        result.Append(c);
                    }
                    
                }
                var convert = result.ToString();
                // Filtering can only remove characters, so a length change means something was
                // dropped. The property is written back only in that case.
                if (BenefitRelation.Length != convert.Length)
                {
                    BenefitRelation = convert;
                }
                // The cap is applied after filtering, so it counts only the characters that were
                // kept.
                if(BenefitRelation.Length > 30)
                {
                    BenefitRelation = BenefitRelation.Remove(30);
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Uses the same Thai and ASCII character filter as the beneficiary relation field, but
        /// with a 250-character limit for the taxpayer name.
        /// </summary>
        void TaxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var result = new StringBuilder();
                var str = TaxName;
                for (int i = 0; i < str.Length; i++)
                {
                    char c = str[i];

                    // The ASCII range 0x20 to 0x7a includes digits, upper and lower case letters
                    // and most punctuation. It leaves out '{', '|', '}' and '~'.
                    if ((c >= 0x20 && c <= 0x7a) || (c >= '\u0E01' && c <= '\u0E4C'))
                    {
                        
                        result.Append(c);
                    }


                }
                var convert = result.ToString();
                if (TaxName.Length != convert.Length)
                {
                    TaxName = convert;
                }
                if(TaxName.Length > 250)
                {
                    TaxName = TaxName.Remove(250);
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reduces the tax number to ASCII digits and caps it at 13. For example, "1-23 45" becomes
        /// "12345".
        /// </summary>
        void TaxNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only '0' to '9' pass the test, so Thai digits and other Unicode digits are
                // dropped as well.
                var convert = string.Concat(TaxNumber.Where(c => c >= '0' && c <= '9'));
                
                if (TaxNumber.Length != convert.Length)
                {
                    TaxNumber = convert;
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
        /// Filters the tax address line and caps it at 200 characters, re-checking the Next button
        /// after each edit.
        /// </summary>
        void EntryAddressNo2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var result = new StringBuilder();
                var str = TaxAddressNo;
                for (int i = 0; i < str.Length; i++)
                {
                    char c = str[i];


                    // A character passes if it is in the Thai block, an ASCII letter, an ASCII
                    // digit, a space, or one of - / \ . , ( ). Code point U+0E3F is rejected even
                    // though it falls inside the Thai range. Other ASCII punctuation, such as '#',
                    // is removed.
                    if (((c >= '\u0E01' && c <= '\u0E4C') || (c >= 0x61 && c <= 0x7a) || (c >= 0x41 && c <= 0x5a) || (c == '-' || c == '/' || c == '\\' || c == '.' || c == ',' || c == '(' || c == ')' || (c >= '0' && c <= '9') || c == ' ')) && (c != '\u0E3F'))
                    {
                        result.Append(c);
                    }

                }
                var convert = result.ToString();
                if (TaxAddressNo.Length != convert.Length)
                {
                    TaxAddressNo = convert;
                }
                if (TaxAddressNo.Length > 200)
                {
                    TaxAddressNo = TaxAddressNo.Remove(200);
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the second traveller's inputs in three stages: first into TAInfo, then into
        /// Insured[1] of TADetailModel.Current.alvavikEntity, then into the display models and
        /// address strings. It reads Insured[0] and TaxTraverller1 in the copy branches, so
        /// traveller 1's data must already be filled in. The Insured list also needs at least two
        /// entries.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                TAInfo.Title2 = TxtPersonalTitle;
                TAInfo.Name2 = TxtPersonalName;
                TAInfo.LastName2 = TxtPersonalLastname;
                TAInfo.Nationality2 = TxtPersonalNationality;
                TAInfo.CitizenCard2 = TxtPersonalCitizenId;
                TAInfo.DateOfBirth2 = TxtPersonalBirthdate;

                TAInfo.Tel2 = TxtMobileTel;
                TAInfo.Email2 = TxtEmail;

                TAInfo.Address2 = TxtAddressNo;
                // The selected province, district and sub-district objects are dereferenced
                // directly, so they must be non-null. ChangeColorButton enables Next only when all
                // three are set.
                TAInfo.Province2 = SelectObjProvince.ProvinceCode;
                TAInfo.District2 = SelectObjAmphur.DistrictCode;
                TAInfo.SubDistrict2 = SelectObjDistrict.TumbolCode;
                TAInfo.ZipCode2 = SelectObjDistrict.Postal_Code;

                TAInfo.DepartureCode2 = TxtDepartureFlight;
                TAInfo.ArrivalCode2 = TxtArrivalFlight;


                TAInfo.BnfLaw2 = TxtBenefittype;
                TAInfo.BnfTitle2 = BenefitTitle;
                TAInfo.BnfName2 = BenefitName;
                TAInfo.BnfLastName2 = BenefitLastname;
                TAInfo.BnfRelationship2 = BenefitRelation;

                TAInfo.ReceiveInsuranceEmail2 = txtPersonalEPolicy;
                TAInfo.ReceiveInsurancePost2 = TxtPersonalPhysicalPolicy;

                // Picks where the document (tax) address comes from. If TaxAddress is set, the
                // separately entered tax address is used, and this is checked first so it wins
                // over Taxtype. If Taxtype equals the last entry of TaxAddressOptionList,
                // traveller 1's document address is reused. Otherwise the traveller's own address
                // is used.
                if (TaxAddress)
                {
                    TAInfo.Line2 = TaxAddressNo;
                    TAInfo.DocProvince2 = SelectObjProvince2.ProvinceCode;
                    TAInfo.DocDistrict2 = SelectObjAmphur2.DistrictCode;
                    TAInfo.DocSubDistrict2 = SelectObjDistrict2.TumbolCode;
                    TAInfo.DocZipCode2 = SelectObjDistrict2.Postal_Code;
                }
                else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    // Copies traveller 1's document address fields as they currently are in
                    // TAInfo.
                    TAInfo.Line2 = TAInfo.Line1;
                    TAInfo.DocProvince2 = TAInfo.DocProvince1;
                    TAInfo.DocDistrict2 = TAInfo.DocDistrict1;
                    TAInfo.DocSubDistrict2 = TAInfo.DocSubDistrict1;
                    TAInfo.DocZipCode2 = TAInfo.DocZipCode1;
                }
                else
                {
                    // Falls back to the traveller's home address and selections as the document
                    // address.
                    TAInfo.Line2 = TxtAddressNo;
                    TAInfo.DocProvince2 = SelectObjProvince.ProvinceCode;
                    TAInfo.DocDistrict2 = SelectObjAmphur.DistrictCode;
                    TAInfo.DocSubDistrict2 = SelectObjDistrict.TumbolCode;
                    TAInfo.DocZipCode2 = SelectObjDistrict.Postal_Code;
                }

                // Entry 1 of Insured is this second traveller, which is why SeqNo is set to 2.
                TADetailModel.Current.alvavikEntity.Insured[1].SeqNo = 2;
                TADetailModel.Current.alvavikEntity.Insured[1].Title = TAInfo.Title2;
                TADetailModel.Current.alvavikEntity.Insured[1].Sex = Sex;
                // The name is sent as one string: first name, a single space, then last name.
                TADetailModel.Current.alvavikEntity.Insured[1].Name = TAInfo.Name2 + " " + TAInfo.LastName2;
                TADetailModel.Current.alvavikEntity.Insured[1].Nationality = TAInfo.Nationality2;
                TADetailModel.Current.alvavikEntity.Insured[1].IdCardNo = TAInfo.CitizenCard2;
                TADetailModel.Current.alvavikEntity.Insured[1].PassportNo = TAInfo.CitizenCard2.IsNullOrEmpty() ? "" : "";
                // Nullable .Value throws when no birthdate is set. The date is sent in yyyy-MM-dd
                // form, for example 1990-01-31.
                TADetailModel.Current.alvavikEntity.Insured[1].BirthDate = TAInfo.DateOfBirth2.Value.ToString("yyyy-MM-dd");
                TADetailModel.Current.alvavikEntity.Insured[1].TelephoneNo = TAInfo.Tel2;
                TADetailModel.Current.alvavikEntity.Insured[1].Email = TAInfo.Email2;
                TADetailModel.Current.alvavikEntity.Insured[1].Address.Line1 = TAInfo.Address2;
                TADetailModel.Current.alvavikEntity.Insured[1].Address.Province.Code = TAInfo.Province2;
                TADetailModel.Current.alvavikEntity.Insured[1].Address.District.Code = TAInfo.District2;
                TADetailModel.Current.alvavikEntity.Insured[1].Address.Tumbol.Code = TAInfo.SubDistrict2;
                TADetailModel.Current.alvavikEntity.Insured[1].Address.PostalCode = TAInfo.ZipCode2;
                TADetailModel.Current.alvavikEntity.Insured[1].DeliveryByEmail = TAInfo.ReceiveInsuranceEmail2;
                TADetailModel.Current.alvavikEntity.Insured[1].DeliveryByPost = TAInfo.ReceiveInsurancePost2;

                // Beneficiary
                TADetailModel.Current.alvavikEntity.Insured[1].Beneficiaries = new List<Beneficiary>();
                // Replaces any earlier beneficiary list with exactly one beneficiary who has a
                // proportion of "100.00". When TxtBenefittype is true, the name is Benefitcode.
                // Otherwise it is title, first name and last name, separated by single spaces.
                TADetailModel.Current.alvavikEntity.Insured[1].Beneficiaries.Add(new Beneficiary
                {
                    Name = TxtBenefittype.Equals(true) ? Benefitcode : TAInfo.BnfTitle2 + " " + TAInfo.BnfName2 + " " + TAInfo.BnfLastName2,
                    Relationship = Benefitcode,
                    Proportion = "100.00"
                });

                // Payee
                if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    // Traveller 1's payee is cloned and its title, name, ID, phone and email are
                    // read from the clone. TaxBranchNo is always set to an empty string.
                    var payee = TADetailModel.Current.alvavikEntity.Insured[0].Payee.Clone();
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.Title = payee.Title;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.Name = payee.Name;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.RegisterId = payee.RegisterId;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.TelephoneNo = payee.TelephoneNo;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.Email = payee.Email;
                }
                else
                {
                    // When a separate tax address is used, the payee is the entered taxpayer:
                    // TaxName and TaxNumber, with empty title, phone and email. Otherwise the
                    // payee is the traveller, identified by citizen ID, phone and email.
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.Title = TaxAddress ? "" : TAInfo.Title2;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.Name = TaxAddress ? TaxName : TAInfo.Name2 + " " + TAInfo.LastName2;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.RegisterId = TaxAddress ? TaxNumber : TAInfo.CitizenCard2;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.TelephoneNo = TaxAddress ? "" : TAInfo.Tel2;
                    TADetailModel.Current.alvavikEntity.Insured[1].Payee.Email = TaxAddress ? "" : TAInfo.Email2;
                }
                // This relies on the Line2 and Doc fields that the branch above just wrote, so
                // that branch must run first.
                TADetailModel.Current.alvavikEntity.Insured[1].Payee.Address.Line1 = TAInfo.Line2;
                TADetailModel.Current.alvavikEntity.Insured[1].Payee.Address.Province.Code = TAInfo.DocProvince2;
                TADetailModel.Current.alvavikEntity.Insured[1].Payee.Address.District.Code = TAInfo.DocDistrict2;
                TADetailModel.Current.alvavikEntity.Insured[1].Payee.Address.Tumbol.Code = TAInfo.DocSubDistrict2;
                TADetailModel.Current.alvavikEntity.Insured[1].Payee.Address.PostalCode = TAInfo.DocZipCode2;

                // Flight codes are written to a single Flight object on the entity, not to this
                // traveller's entry.
                TADetailModel.Current.alvavikEntity.Flight.Departure = TAInfo.DepartureCode2;
                TADetailModel.Current.alvavikEntity.Flight.Arrival = TAInfo.ArrivalCode2;

                // Province, district and sub-district names are taken in English or Thai according
                // to Helper.IsEngLanguage.
                var Province = Helper.IsEngLanguage ? SelectObjProvince.ProvinceNameEng : SelectObjProvince.ProvinceName;
                var District = Helper.IsEngLanguage ? SelectObjAmphur.DistrictNameEng : SelectObjAmphur.DistrictName;
                var SubDistrict = (Helper.IsEngLanguage ? SelectObjDistrict.TumbolNameEng : SelectObjDistrict.TumbolName);
                // Builds the display address as the address line, sub-district, district and
                // province joined by ", ", with the zip code after a space. For example: "12/3, A,
                // B, C 10110".
                TADetailModel.Current.FullAddress2 = TxtAddressNo + ", " + SubDistrict + ", " + District + ", " + Province + " " + TAInfo.ZipCode2;
                TADetailModel.Current.Traverller2 = new AddressModelPage
                {
                    Province = Province,
                    District = District,
                    SubDistrict = SubDistrict,
                    ZipCode = TAInfo.ZipCode2
                };

                // A new tax model is created on every call, so values from a previous run through
                // this page are not carried over.
                TADetailModel.Current.TaxTraverller2 = new AddressModelPage
                {
                    Taxtype = Taxtype
                };

                // For a separate tax address, the names are switched to the second set of
                // selections and TaxFullAddress2 is built in the same format from TaxAddressNo and
                // DocZipCode2.
                if (TaxAddress)
                {
                    TADetailModel.Current.TaxTraverller2.Taxname = TaxName;
                    TADetailModel.Current.TaxTraverller2.Taxid = TaxNumber;
                    TADetailModel.Current.TaxTraverller2.TaxAddress = TaxAddress;
                    Province = Helper.IsEngLanguage ? SelectObjProvince2.ProvinceNameEng : SelectObjProvince2.ProvinceName;
                    District = Helper.IsEngLanguage ? SelectObjAmphur2.DistrictNameEng : SelectObjAmphur2.DistrictName;
                    SubDistrict = (Helper.IsEngLanguage ? SelectObjDistrict2.TumbolNameEng : SelectObjDistrict2.TumbolName);
                    TADetailModel.Current.TaxFullAddress2 = TaxAddressNo + ", " + SubDistrict + ", " + District + ", " + Province + " " + TAInfo.DocZipCode2;
                }
                else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    // Traveller 1's tax name, id and flag are copied into this traveller's own
                    // object, so the writes below leave TaxTraverller1 as it was.
                    TADetailModel.Current.TaxTraverller2.Taxname = TADetailModel.Current.TaxTraverller1.Taxname;
                    TADetailModel.Current.TaxTraverller2.Taxid = TADetailModel.Current.TaxTraverller1.Taxid;
                    TADetailModel.Current.TaxTraverller2.TaxAddress = TADetailModel.Current.TaxTraverller1.TaxAddress;
                    TADetailModel.Current.TaxTraverller2.Taxtype = Taxtype;
                    TADetailModel.Current.TaxFullAddress2 = TADetailModel.Current.TaxFullAddress1;
                    Province = TADetailModel.Current.TaxTraverller1.Province;
                    District = TADetailModel.Current.TaxTraverller1.District;
                    SubDistrict = TADetailModel.Current.TaxTraverller1.SubDistrict;
                }
                else
                {
                    TADetailModel.Current.TaxFullAddress2 = TxtAddressNo + ", " + SubDistrict + ", " + District + ", " + Province + " " + TAInfo.DocZipCode2;
                }
                // At this point the three variables hold the tax address names in the TaxAddress
                // branch and traveller 1's tax address names in the copy branch. Otherwise they
                // hold this traveller's address names.
                TADetailModel.Current.TaxTraverller2.Province = Province;
                TADetailModel.Current.TaxTraverller2.District = District;
                TADetailModel.Current.TaxTraverller2.SubDistrict = SubDistrict;
                TADetailModel.Current.TaxTraverller2.ZipCode = TAInfo.DocZipCode2;

                // Reads back the relationship from the single beneficiary added above, which is
                // Benefitcode.
                TADetailModel.Current.benefitcode2 = TADetailModel.Current.alvavikEntity.Insured[1].Beneficiaries.FirstOrDefault().Relationship;
                TADetailModel.Current.benefitname2 = BenefitCodename;


            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Runs the checks in a fixed order: birthdate, citizen ID, duplicate of traveller 1's ID,
        /// tax ID, mobile number, then email. It stops at the first failure, which shows an alert
        /// and returns false. Alerts are not awaited, so the result returns while the alert is
        /// still on screen.
        /// </summary>
        private async Task<bool> Validatedata()
        {
            try
            {
                #region birthdate validation
                // An empty birthdate skips the age check here. ChangeColorButton keeps Next
                // disabled until a date is picked.
                if (TxtPersonalBirthdate.HasValue)
                {
                    bool validateBirthDate = ValidateDateOfBirth(TxtPersonalBirthdate.Value);
                    if (!validateBirthDate)
                    {
                        return validateBirthDate;
                    }
                }
                #endregion birthdate validation
                #region national id validate
                // Helper.ValidateCitizenID decides whether the citizen ID is well-formed. An empty
                // value fails before that call is made.
                if (TxtPersonalCitizenId.IsNullOrEmpty() || !Helper.ValidateCitizenID(TxtPersonalCitizenId.GetValueOrDefault("")))
                {
                    this.DisplayAlert("", TAResources.error_citizen_id, RegisterResources.OK);
                    return false;
                }
                #endregion national id validate
                #region duplicate national id validate
                // Reaching this point means the ID is present and has passed validation, so this
                // test succeeds. The comparison with traveller 1's ID is what decides the outcome.
                if (!TxtPersonalCitizenId.IsNullOrEmpty() && Helper.ValidateCitizenID(TxtPersonalCitizenId.GetValueOrDefault("")))
                {
                    var duplicateMessage = new StringBuilder(TAResources.error_citizen_duplicate);
                    if (TAInfo.CitizenCard1 == TxtPersonalCitizenId)
                    {
                        // The resource text is expected to contain "{}" and "[]" placeholders.
                        // They are filled with traveller numbers 1 and 2.
                        duplicateMessage.Replace("{}", "1");
                        duplicateMessage.Replace("[]", "2");
                        this.DisplayAlert("", duplicateMessage.ToString(), RegisterResources.OK);
                        return false;
                    }
                }
                #endregion duplicate national id validate
                #region tax id validate
                // When a separate tax address is entered, the tax number must pass the same ID
                // check as a citizen ID.
                if (TaxAddress)
                {
                    if (TaxNumber.IsNullOrEmpty() || !Helper.ValidateCitizenID(TaxNumber.GetValueOrDefault("")))
                    {
                        this.DisplayAlert("", TAResources.error_tax_id, RegisterResources.OK);
                        return false;
                    }
                }
                #endregion
                #region mobile validation
                if (!TxtMobileTel.IsNullOrEmpty())
                {
                    try
                    {
                        // The server check runs on the main thread. Its result or exception is
                        // passed back through the TaskCompletionSource so this method can await
                        // it.
                        var isMobileThaiFormat = new TaskCompletionSource<bool>();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                // int.Parse throws on a non-numeric country ID. That exception is
                                // set on the task, rethrown by the await below, and turned into
                                // false without an alert.
                                var response = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(
                                    TxtMobileTel,
                                    _defaultThaiCountryCode,
                                    int.Parse(_defaultThaiCountryID.GetValueOrDefault("0"))
                                    );
                                isMobileThaiFormat.SetResult(response.Result);
                            }
                            catch (Exception ex)
                            {
                                isMobileThaiFormat.SetException(ex);
                            }
                        });
                        if (!await isMobileThaiFormat.Task)
                        {
                            this.DisplayAlert("", RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        return false;
                    }
                }
                else
                {
                    this.DisplayAlert("", TAResources.error_mobileNo, RegisterResources.OK);
                    return false;
                }
                #endregion

                #region email validation
                // The email must match _patternEmail and must not be empty. Either failure shows
                // the same alert.
                if (!_patternEmail.IsMatch(TxtEmail.GetValueOrDefault("")) || TxtEmail.IsNullOrEmpty())
                {
                    this.DisplayAlert("", TAResources.error_email, RegisterResources.OK);
                    return false;
                }
                #endregion

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns false with an out-of-range alert for a future date, or when Age gives under one
        /// year or over 75 years. It also returns false with a title alert for ages 1 to 14 unless
        /// the title is MISS or MASTER, compared case-insensitively. For example, with years 10 and
        /// title "Mr", "MR" matches neither, so the title alert is shown.
        /// </summary>
        private bool ValidateDateOfBirth(DateTime birthDate)
        {
            try
            {
                // Compares the page's birthdate field, not the parameter, against today's date
                // with the time stripped.
                if(TxtPersonalBirthdate <= DateTime.Now.Date)
                {
                    BrasaRex.Services.Age age = new BrasaRex.Services.Age(birthDate, DateTime.Now.Date);
                    int years = age.Years;
                    int months = age.Months;
                    int days = age.Days;
                    // Age splits the span into years, months and days, and the extra month and day
                    // clauses refine the year boundaries. Years 0 fails, and years 76 fails.
                    if (years < 1 || (years == 1 && months < 0) || (years == 1 && months == 0 && days < 0))
                    {
                        this.DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
                        return false;
                    }
                    else if (years > 75 || (years == 75 && months > 11) || (years == 75 && months == 11 && days > 30))
                    {
                        this.DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
                        return false;
                    }

                    // The years 14 clauses describe ages that years < 15 && years > 0 already
                    // covers, so any age from 1 to 14 counts as a child here.
                    if (((years < 15 && years > 0) || (years == 14 && months < 11) || (years == 14 && months == 11 && days <= 30)) && ((TxtPersonalTitle.ToUpper() != "MISS") && (TxtPersonalTitle.ToUpper() != "MASTER")))
                    {
                        this.DisplayAlert("", TAResources.error_title, RegisterResources.OK);
                        return false;
                    }

                }
                else
                {
                    this.DisplayAlert("", TAResources.error_out_of_range, RegisterResources.OK);
                    return false;
                }
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        /// <summary>
        /// Shows a notice for travellers aged 1 to 14 and returns whether to continue. Nullable
        /// .Value requires a birthdate to be set.
        /// </summary>
        private async Task<bool> Warning()
        {
            bool confirm = true;
            BrasaRex.Services.Age age = new BrasaRex.Services.Age(TxtPersonalBirthdate.Value, DateTime.Now.Date);
            int years = age.Years;
            int months = age.Months;
            int days = age.Days;
            if ((years < 15 && years > 0) || (years == 14 && months < 11) || (years == 14 && months == 11 && days <= 30))
            {
                // DisplayAlert returns true only for the accept button. Here accept is null and OK
                // is the cancel button, so tapping OK returns false, and the negation makes
                // confirm true.
                confirm = !await this.DisplayAlert("", TAResources.warning_condition, null, RegisterResources.OK);
            }
            return confirm;
        }

        /// <summary>
        /// Checks the traveller against the watch list, then also checks a named beneficiary when
        /// TxtBenefittype is false. Only the Result of the first item in the response's Result list
        /// is used.
        /// </summary>
        private async Task<bool> CheckWatchList()
        {
            // On a failed check, the alert is posted to the main thread and not awaited, so the
            // method returns false at once.
            if (!(await connection.TACheckWatchList(TxtPersonalName, TxtPersonalLastname, TxtPersonalCitizenId)).Result[0].Result)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.DisplayAlert("", TAResources.error_travel_condition, RegisterResources.OK);
                });
                return false;
            }
            if (!TxtBenefittype)
            {
                // The beneficiary is checked by name only, with an empty ID string.
                if (!(await connection.TACheckWatchList(BenefitName, BenefitLastname, "")).Result[0].Result)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.DisplayAlert("", TAResources.error_benefit_condition, RegisterResources.OK);
                    });
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets btnNext.IsEnabled from the current inputs in three layers: identity fields, then
        /// contact and address, then the beneficiary and tax fields. Every text handler calls this
        /// method after it edits a field.
        /// </summary>
        private void ChangeColorButton()
        {

            if (!TxtPersonalTitle.IsNullOrEmpty() &&
                !TxtPersonalName.IsNullOrEmpty() &&
                !TxtPersonalLastname.IsNullOrEmpty() &&
                !TxtPersonalNationality.IsNullOrEmpty() &&
                !TxtPersonalCitizenId.IsNullOrEmpty())
            {
                // SelectObjZipCode is a flag, and it is checked together with a non-empty postal
                // code on the selected sub-district.
                if (TxtPersonalBirthdate.HasValue &&
                    !TxtMobileTel.IsNullOrEmpty() &&
                    !TxtEmail.IsNullOrEmpty() &&
                    !TxtAddressNo.IsNullOrEmpty() &&
                    SelectObjProvince != null &&
                    SelectObjAmphur != null &&
                    SelectObjDistrict != null &&
                    SelectObjZipCode &&
                    !SelectObjDistrict.Postal_Code.IsNullOrEmpty())
                {
                    // Next is enabled here first, and the two checks below can only disable it
                    // again.
                    btnNext.IsEnabled = true;
                    if (!TxtBenefittype)
                    {
                        if (!BenefitTitle.IsNullOrEmpty() &&
                            !BenefitName.IsNullOrEmpty() &&
                            !BenefitLastname.IsNullOrEmpty() &&
                            !BenefitRelation.IsNullOrEmpty())
                        {
                            btnNext.IsEnabled = true;

                        }
                        else
                        {
                            btnNext.IsEnabled = false;
                        }
                    }

                    // The tax fields are checked only while Next is still enabled, so a missing
                    // beneficiary field keeps it disabled whatever the tax fields hold.
                    if (TaxAddress && btnNext.IsEnabled)
                    {
                        if (!TaxAddressNo.IsNullOrEmpty() &&
                            SelectObjProvince2 != null &&
                            SelectObjAmphur2 != null &&
                            SelectObjDistrict2 != null &&
                            SelectObjZipCode2 &&
                            !TaxName.IsNullOrEmpty() &&
                            !TaxNumber.IsNullOrEmpty())
                        {
                            btnNext.IsEnabled = true;

                        }
                        else
                        {
                            btnNext.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    btnNext.IsEnabled = false;
                    return;
                }
            }
            else
            {
                btnNext.IsEnabled = false;
                return;
            }

        }

    }
}
