/*
 * Handles the fourth traveller's page in a travel insurance form. Text-change handlers strip
 * disallowed characters from the beneficiary relation, tax name, tax number and tax address
 * fields, cap their lengths, then call ChangeColorButton to decide whether the Next button is
 * enabled. Validatedata checks the birth date, the citizen ID (including duplicates against
 * travellers one to three), the tax ID, the mobile number through a server call, and the email;
 * Warning and CheckWatchList add an age notice and server watch-list checks. KeepInfoToEntity
 * copies the page's values into TAInfo's fields numbered 4, the fourth Insured entry and the
 * traveller-4 summary fields of the shared TADetailModel.Current. The document address and payee
 * come from a separate tax address, from traveller one, or from the traveller's own address,
 * depending on TaxAddress and Taxtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton4 : ContentPage
    {
        /// <summary>
        /// Keeps only Thai characters in 0x0E01–0x0E4C and ASCII 0x0020–0x007A (space through
        /// lowercase z), then caps the result at 30 characters. For example, "Son{1}" loses both
        /// braces, because 0x7B and 0x7D lie above 0x7A, and becomes "Son1".
        /// </summary>
        private void BenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var UnicodeStr = "";
                foreach (Char c in BenefitRelation)
                {
                    if (c >= 0x0E01 && c <= 0x0E4C ||              //ภาษาไทย กทด
                        c >= 0x0020 && c <= 0x007A)
                    {
                        builder.Append(c);
                    }
                }
                UnicodeStr = builder.ToString();
                // The property is written back only when a character was dropped, so unchanged
                // input is not reassigned. The 30-character cap comes after filtering, so it
                // counts only the kept characters.
                if (BenefitRelation.Length != UnicodeStr.Length)
                {
                    BenefitRelation = UnicodeStr;
                }
                if (BenefitRelation.Length > 30)
                {
                    BenefitRelation = BenefitRelation.Remove(30);
                }
                // Runs after filtering and trimming, so the Next button state reflects the cleaned
                // text. Any exception in the handler is caught and ignored, leaving the field in
                // whatever state it had reached.
                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Uses the same filter as BenefitRelation_TextChanged (Thai plus ASCII space through 'z'),
        /// but allows up to 250 characters.
        /// </summary>
        private void TaxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var UnicodeStr = "";
                foreach (Char c in TaxName)
                {
                    if (c >= 0x0E01 && c <= 0x0E4C ||              //ภาษาไทย กทด
                      c >= 0x0020 && c <= 0x007A)
                    {
                        builder.Append(c);
                    }
                }
                UnicodeStr = builder.ToString();
                if (TaxName.Length != UnicodeStr.Length)
                {
                    TaxName = UnicodeStr;
                }
                if (TaxName.Length > 250)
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
        /// Keeps only ASCII digits 0–9 and caps the length at 13. "1-2345 67890123x" becomes
        /// "1234567890123" once the dash, space and letter are dropped, and fourteen digits lose
        /// the last one.
        /// </summary>
        private void TaxNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var UnicodeStr = "";
                foreach (Char c in TaxNumber)
                {
                    if (c >= 0x0030 && c <= 0x0039)              //ตัวเลข
                    {
                        builder.Append(c);
                    }
                }
                UnicodeStr = builder.ToString();
                if (TaxNumber.Length != UnicodeStr.Length)
                {
                    TaxNumber = UnicodeStr;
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
        /// Allows a wider set than the name fields: Thai, upper and lower case Latin letters,
        /// digits, space, and the punctuation - / \ . , ( ). The outer &amp;&amp; rejects 0x0E3F
        /// even though it lies inside the Thai range. Other ASCII punctuation is dropped, so "12/3
        /// Moo #5" becomes "12/3 Moo 5", and the result is capped at 200 characters.
        /// </summary>
        private void EntryAddressNo2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var UnicodeStr = "";
                foreach (Char c in TaxAddressNo)
                {
                    if ((c >= 0x0E01 && c <= 0x0E4C ||              //ภาษาไทย กทด
                        c >= 0x0061 && c <= 0x007A ||              //ภาษาอังกฤษเล็ก
                        c >= 0x0041 && c <= 0x005A ||              //ภาษาอังกฤษใหญ่
                        c == 0x002D || c == 0x002F || c == 0x005C ||
                        c == 0x002E || c == 0x002C || c == 0x0028 || c == 0x0029 || //อักขระพิเศษ - / \ . , ( )
                        c >= 0x0030 && c <= 0x0039 || c == 0x0020)
                        && c != 0x0E3F)
                    {
                        builder.Append(c);
                    }
                }
                UnicodeStr = builder.ToString();
                if (TaxAddressNo.Length != UnicodeStr.Length)
                {
                    TaxAddressNo = UnicodeStr;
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
        /// Builds the traveller-4 record in three layers: page values go into TAInfo's fields
        /// numbered 4, those go into alvavikEntity.Insured[3] (zero-based, so the fourth insured)
        /// and its payee, and display strings go into TADetailModel.Current. The whole body sits in
        /// one try with an empty catch. An exception, for example from DateOfBirth4.Value when no
        /// birth date is set, stops the mapping at that step and leaves the remaining fields
        /// holding their earlier values.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                TAInfo.Title4 = TxtPersonalTitle;
                TAInfo.Name4 = TxtPersonalName;
                TAInfo.LastName4 = TxtPersonalLastname;
                TAInfo.Nationality4 = TxtPersonalNationality;
                TAInfo.CitizenCard4 = TxtPersonalCitizenId;
                TAInfo.DateOfBirth4 = TxtPersonalBirthdate;
                TAInfo.Tel4 = TxtMobileTel;
                TAInfo.Email4 = TxtEmail;
                TAInfo.Address4 = TxtAddressNo;
                // Province, district and sub-district are stored as codes from the selected
                // objects, and the zip code comes from the selected sub-district. A null selection
                // throws here, and the catch ends the mapping.
                TAInfo.Province4 = SelectObjProvince.ProvinceCode;
                TAInfo.District4 = SelectObjAmphur.DistrictCode;
                TAInfo.SubDistrict4 = SelectObjDistrict.TumbolCode;
                TAInfo.ZipCode4 = SelectObjDistrict.Postal_Code;
                TAInfo.DepartureCode4 = TxtDepartureFlight;
                TAInfo.ArrivalCode4 = TxtArrivalFlight;
                TAInfo.BnfLaw4 = TxtBenefittype;
                TAInfo.BnfTitle4 = BenefitTitle;
                TAInfo.BnfName4 = BenefitName;
                TAInfo.BnfLastName4 = BenefitLastname;
                TAInfo.BnfRelationship4 = BenefitRelation;
                TAInfo.ReceiveInsuranceEmail4 = txtPersonalEPolicy;
                TAInfo.ReceiveInsurancePost4 = TxtPersonalPhysicalPolicy;

                // Chooses the document address in three ways. A separately entered tax address is
                // used when TaxAddress is set. Traveller one's document address is used when
                // Taxtype equals the last entry of TaxAddressOptionList. Otherwise the traveller's
                // own address is used.
                if (TaxAddress)
                {
                    TAInfo.Line4 = TaxAddressNo;
                    TAInfo.DocProvince4 = SelectObjProvince2.ProvinceCode;
                    TAInfo.DocDistrict4 = SelectObjAmphur2.DistrictCode;
                    TAInfo.DocSubDistrict4 = SelectObjDistrict2.TumbolCode;
                    TAInfo.DocZipCode4 = SelectObjDistrict2.Postal_Code;
                }
                else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    // Copies traveller one's TAInfo document fields, so this option carries a real
                    // address only if traveller one's values are already set.
                    TAInfo.Line4 = TAInfo.Line1;
                    TAInfo.DocProvince4 = TAInfo.DocProvince1;
                    TAInfo.DocDistrict4 = TAInfo.DocDistrict1;
                    TAInfo.DocSubDistrict4 = TAInfo.DocSubDistrict1;
                    TAInfo.DocZipCode4 = TAInfo.DocZipCode1;
                }
                else
                {
                    TAInfo.Line4 = TxtAddressNo;
                    TAInfo.DocProvince4 = SelectObjProvince.ProvinceCode;
                    TAInfo.DocDistrict4 = SelectObjAmphur.DistrictCode;
                    TAInfo.DocSubDistrict4 = SelectObjDistrict.TumbolCode;
                    TAInfo.DocZipCode4 = SelectObjDistrict.Postal_Code;
                }



                #region MAP INFO TO alvavik entity
                // Index 3 is the fourth insured entry. The list must already hold at least four
                // items whose Address and Payee sub-objects are non-null, because this code
                // assigns into them rather than creating them.
                TADetailModel.Current.alvavikEntity.Insured[3].SeqNo = 4;
                TADetailModel.Current.alvavikEntity.Insured[3].Title = TAInfo.Title4;
                TADetailModel.Current.alvavikEntity.Insured[3].Sex = Sex;
                // Name has no title: first and last name are joined by one space, so "Anna" and
                // "Lee" give "Anna Lee".
                TADetailModel.Current.alvavikEntity.Insured[3].Name = TAInfo.Name4 + " " + TAInfo.LastName4;
                TADetailModel.Current.alvavikEntity.Insured[3].Nationality = TAInfo.Nationality4;
                TADetailModel.Current.alvavikEntity.Insured[3].IdCardNo = TAInfo.CitizenCard4;
                TADetailModel.Current.alvavikEntity.Insured[3].PassportNo = TAInfo.CitizenCard4.IsNullOrEmpty() ? "" : "";
                // BirthDate is written as a four-digit year, two-digit month and two-digit day
                // joined by dashes.
                TADetailModel.Current.alvavikEntity.Insured[3].BirthDate = TAInfo.DateOfBirth4.Value.ToString("yyyy-MM-dd");
                TADetailModel.Current.alvavikEntity.Insured[3].TelephoneNo = TAInfo.Tel4;
                TADetailModel.Current.alvavikEntity.Insured[3].Email = TAInfo.Email4;
                TADetailModel.Current.alvavikEntity.Insured[3].Address.Line1 = TAInfo.Address4;
                TADetailModel.Current.alvavikEntity.Insured[3].Address.Province.Code = TAInfo.Province4;
                TADetailModel.Current.alvavikEntity.Insured[3].Address.District.Code = TAInfo.District4;
                TADetailModel.Current.alvavikEntity.Insured[3].Address.Tumbol.Code = TAInfo.SubDistrict4;
                TADetailModel.Current.alvavikEntity.Insured[3].Address.PostalCode = TAInfo.ZipCode4;
                TADetailModel.Current.alvavikEntity.Insured[3].DeliveryByEmail = TAInfo.ReceiveInsuranceEmail4;
                TADetailModel.Current.alvavikEntity.Insured[3].DeliveryByPost = TAInfo.ReceiveInsurancePost4;
                // The beneficiary list is replaced, not appended to, so repeated calls keep
                // exactly one beneficiary holding the full 100.00 share.
                TADetailModel.Current.alvavikEntity.Insured[3].Beneficiaries = new List<Beneficiary>();
                // When TxtBenefittype is true, the beneficiary name is Benefitcode itself;
                // otherwise it is title, first name and last name joined by single spaces.
                // Relationship is Benefitcode in both cases.
                TADetailModel.Current.alvavikEntity.Insured[3].Beneficiaries.Add(new Beneficiary()
                {
                    Name = (TxtBenefittype.Equals(true) ? Benefitcode : TAInfo.BnfTitle4 + " " + TAInfo.BnfName4 + " " + TAInfo.BnfLastName4)
                    ,
                    Relationship = Benefitcode,
                    Proportion = "100.00"
                });

                // When Taxtype is the last option, the payee takes traveller one's payee details
                // from a cloned object, with the branch number cleared. Otherwise the payee is
                // either the tax entity (with TaxAddress set: TaxName and TaxNumber, with blank
                // title, phone and email) or the traveller personally, with the citizen ID as the
                // register ID.
                if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    Payee TempPayee = TADetailModel.Current.alvavikEntity.Insured[0].Payee.Clone();
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.Title = TempPayee.Title;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.Name = TempPayee.Name;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.RegisterId = TempPayee.RegisterId;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.TelephoneNo = TempPayee.TelephoneNo;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.Email = TempPayee.Email;
                }
                else
                {
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.Title = TaxAddress ? ""  : TAInfo.Title4;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.Name = TaxAddress ? TaxName : TAInfo.Name4 + " " + TAInfo.LastName4;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.RegisterId = TaxAddress ? TaxNumber : TAInfo.CitizenCard4;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.TelephoneNo = TaxAddress ? ""  : TAInfo.Tel4;
                    TADetailModel.Current.alvavikEntity.Insured[3].Payee.Email = TaxAddress ? "" : TAInfo.Email4;
                }

                // The payee address comes from the document fields chosen earlier, so it follows
                // the same three-way choice as Line4 and the Doc codes.
                TADetailModel.Current.alvavikEntity.Insured[3].Payee.Address.Line1 = TAInfo.Line4;
                TADetailModel.Current.alvavikEntity.Insured[3].Payee.Address.Province.Code = TAInfo.DocProvince4;
                TADetailModel.Current.alvavikEntity.Insured[3].Payee.Address.District.Code = TAInfo.DocDistrict4;
                TADetailModel.Current.alvavikEntity.Insured[3].Payee.Address.Tumbol.Code = TAInfo.DocSubDistrict4;
                TADetailModel.Current.alvavikEntity.Insured[3].Payee.Address.PostalCode = TAInfo.DocZipCode4;
                // Flight codes are written to the entity-wide Flight object rather than to the
                // insured entry, so each call replaces the departure and arrival it held.
                TADetailModel.Current.alvavikEntity.Flight.Departure = TAInfo.DepartureCode4;
                TADetailModel.Current.alvavikEntity.Flight.Arrival = TAInfo.ArrivalCode4;
                // Display names follow the app language, taking either the English or the other
                // name field of each selection. amphur holds the district name, and district holds
                // the sub-district name.
                var province = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? SelectObjProvince.ProvinceNameEng : SelectObjProvince.ProvinceName;
                var amphur = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? SelectObjAmphur.DistrictNameEng : SelectObjAmphur.DistrictName;
                var district = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? SelectObjDistrict.TumbolNameEng : SelectObjDistrict.TumbolName;
                // The order is street line, sub-district, district, province, then a space and the
                // zip, as in "12/3, SubA, DistB, ProvC 10000".
                TADetailModel.Current.FullAddress4 = TxtAddressNo + ", " + district + ", " + amphur + ", " + province + " " + TAInfo.ZipCode4;
                TADetailModel.Current.Traverller4 = new AddressModelPage()
                {
                    Province = province,// Province
                    District = amphur,  // Amoer
                    SubDistrict = district,// Distrit
                    ZipCode = TAInfo.ZipCode4// Zipcode
                };
                // The tax summary starts with only Taxtype. The branches below add the tax name,
                // id and flag, and reset the three local name variables so that the shared writes
                // after the branches store the right place names.
                TADetailModel.Current.TaxTraverller4 = new AddressModelPage()
                {
                    Taxtype = Taxtype
                };
                if (TaxAddress)
                {
                    TADetailModel.Current.TaxTraverller4.Taxname = TaxName;
                    TADetailModel.Current.TaxTraverller4.Taxid = TaxNumber;
                    TADetailModel.Current.TaxTraverller4.TaxAddress = TaxAddress;
                    // Reuses the province, amphur and district variables for the tax-address
                    // selections, so the lines after the branches store the tax address names.
                    province = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? SelectObjProvince2.ProvinceNameEng : SelectObjProvince2.ProvinceName;
                    amphur = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? SelectObjAmphur2.DistrictNameEng : SelectObjAmphur2.DistrictName;
                    district = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? SelectObjDistrict2.TumbolNameEng : SelectObjDistrict2.TumbolName;
                    TADetailModel.Current.TaxFullAddress4 = TaxAddressNo + ", " + district + ", " + amphur + ", " + province + " " + TAInfo.DocZipCode4;
                }
                else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    // Traveller 1's tax name, id and flag are copied into this traveller's own
                    // object, so the writes below leave TaxTraverller1 as it was.
                    TADetailModel.Current.TaxTraverller4.Taxname = TADetailModel.Current.TaxTraverller1.Taxname;
                    TADetailModel.Current.TaxTraverller4.Taxid = TADetailModel.Current.TaxTraverller1.Taxid;
                    TADetailModel.Current.TaxTraverller4.TaxAddress = TADetailModel.Current.TaxTraverller1.TaxAddress;
                    TADetailModel.Current.TaxTraverller4.Taxtype = Taxtype;
                    // The full tax address string and the place names are taken from traveller
                    // one's summary, which must already be filled for this option.
                    TADetailModel.Current.TaxFullAddress4 = TADetailModel.Current.TaxFullAddress1;
                    province = TADetailModel.Current.TaxTraverller1.Province;
                    amphur = TADetailModel.Current.TaxTraverller1.District;
                    district = TADetailModel.Current.TaxTraverller1.SubDistrict;

                }
                else
                {
                    // Here the locals still hold the traveller's own place names from above. The
                    // tax full address is therefore the personal address line plus the document
                    // zip code, which the earlier else branch set to the personal zip.
                    TADetailModel.Current.TaxFullAddress4 = TxtAddressNo + ", " + district + ", " + amphur + ", " + province + " " + TAInfo.DocZipCode4;
                }

                TADetailModel.Current.TaxTraverller4.Province = province;
                TADetailModel.Current.TaxTraverller4.District = amphur;
                TADetailModel.Current.TaxTraverller4.SubDistrict = district;
                TADetailModel.Current.TaxTraverller4.ZipCode = TAInfo.DocZipCode4;
                // FirstOrDefault returns the single beneficiary added above, so benefitcode4
                // equals Benefitcode.
                TADetailModel.Current.benefitcode4 = TADetailModel.Current.alvavikEntity.Insured[3].Beneficiaries.FirstOrDefault().Relationship;
                TADetailModel.Current.benefitname4 = BenefitCodename;
                #endregion
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Runs the checks in order and returns false at the first failure: birth date, citizen ID
        /// format, duplicates with travellers one to three, tax ID when a tax address is used,
        /// mobile number, then email. The DisplayAlert calls are not awaited, so the method returns
        /// false while the alert is still on screen. Any exception that escapes the checks reaches
        /// the outer catch and also gives false, without an alert.
        /// </summary>
        private async Task<Boolean> Validatedata()
        {
            try
            {
                #region BirthDate
                // An empty birth date skips the age checks entirely.
                if (TxtPersonalBirthdate.HasValue)
                {
                    Boolean boolean = ValidateDateOfBirth(TxtPersonalBirthdate.Value);
                    if (!boolean) return boolean;
                }

                #endregion

                #region CitizenID


                // The citizen ID must be non-empty and must pass Helper.ValidateCitizenID.
                if (ExtentionStaticClass.GetValueOrDefault(TxtPersonalCitizenId, "").IsNullOrEmpty() ||
                    !BrasaRex.Views.DigitalLending.Helper.ValidateCitizenID(ExtentionStaticClass.GetValueOrDefault(TxtPersonalCitizenId, "")))
                {

                    this.DisplayAlert(string.Empty, TAResources.error_citizen_id, RegisterResources.OK);

                    return false;
                }

                // Only IDs that passed the test above reach this point, so this block runs for
                // every one of them.
                if (!ExtentionStaticClass.GetValueOrDefault(TxtPersonalCitizenId, "").IsNullOrEmpty() &&
                    BrasaRex.Views.DigitalLending.Helper.ValidateCitizenID(ExtentionStaticClass.GetValueOrDefault(TxtPersonalCitizenId, "")))
                {
                    // error_citizen_duplicate has two placeholders: "{}" becomes the earlier
                    // traveller's number and "[]" becomes 4. An ID equal to traveller two's gives
                    // the message with 2 and 4 filled in. The checks run in traveller order, so a
                    // match with traveller one is reported first.
                    StringBuilder errorMessage = new StringBuilder(TAResources.error_citizen_duplicate);


                    if (TAInfo.CitizenCard1 == TxtPersonalCitizenId)
                    {
                        errorMessage.Replace("{}", "1");
                        errorMessage.Replace("[]", "4");
                        this.DisplayAlert(string.Empty, errorMessage.ToString(), RegisterResources.OK);
                        return false;
                    }
                    else if (TAInfo.CitizenCard2 == TxtPersonalCitizenId)
                    {
                        errorMessage.Replace("{}", "2");
                        errorMessage.Replace("[]", "4");
                        this.DisplayAlert(string.Empty, errorMessage.ToString(), RegisterResources.OK);
                        return false;
                    }
                    else if (TAInfo.CitizenCard3 == TxtPersonalCitizenId)
                    {
                        errorMessage.Replace("{}", "3");
                        errorMessage.Replace("[]", "4");
                        this.DisplayAlert(string.Empty, errorMessage.ToString(), RegisterResources.OK);
                        return false;
                    }
                }
                if (TaxAddress)
                {
                    // With a separate tax address, the tax number must pass the same
                    // ValidateCitizenID check as the citizen ID.
                    if (ExtentionStaticClass.GetValueOrDefault(TaxNumber, "").IsNullOrEmpty() ||
                   !BrasaRex.Views.DigitalLending.Helper.ValidateCitizenID(ExtentionStaticClass.GetValueOrDefault(TaxNumber, "")))
                    {

                        this.DisplayAlert(string.Empty, TAResources.error_tax_id, RegisterResources.OK);

                        return false;
                    }
                }

                #endregion
                #region PhoneNo
                // Mobile No
                if (!(TxtMobileTel.IsNullOrEmpty()))
                {
                    try
                    {
                        // The mobile check runs on the main thread through
                        // Device.BeginInvokeOnMainThread, and the TaskCompletionSource carries its
                        // outcome back. The outcome is true or false from checkResult.Result, or
                        // an exception. The await below rethrows that exception into the inner
                        // catch, so the method returns false without an alert.
                        var tsc = new TaskCompletionSource<bool>();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                // int.Parse throws on a non-numeric country ID string, and
                                // SetException forwards that exception like a failed server call.
                                var checkResult = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtMobileTel, _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID.GetValueOrDefault("0")));
                                if (checkResult.Result)
                                {
                                    tsc.SetResult(true);
                                }
                                else
                                {
                                    tsc.SetResult(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                tsc.SetException(ex);
                            }
                        });

                        var mobileNo = await tsc.Task;
                        if (!mobileNo)
                        {

                            this.DisplayAlert(string.Empty, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                }
                else
                {

                    // An empty mobile number fails with its own message and never reaches the
                    // server check.
                    this.DisplayAlert(string.Empty, TAResources.error_mobileNo, RegisterResources.OK);

                    return false;
                }
                // The email must be non-empty and must match _patternEmail. Either failure shows
                // the same error_email alert.
                if (!_patternEmail.IsMatch(ExtentionStaticClass.GetValueOrDefault(TxtEmail, "")) || TxtEmail.IsNullOrEmpty())
                {

                    this.DisplayAlert(string.Empty, TAResources.error_email, RegisterResources.OK);

                    return false;
                }
                #endregion
                return true;
            }
            catch (Exception e)
            {

                return false;
            }

        }

        /// <summary>
        /// Checks the birth date against today. A future date is rejected, and so are ages under
        /// one year or above 75 years 11 months 30 days. Ages from one to fourteen whole years
        /// require the title MISS or MASTER in any letter case. Each failure shows its alert and
        /// returns false.
        /// </summary>
        private bool ValidateDateOfBirth(DateTime birthDate)
        {            
            try
            {
                //validate
                if (TxtPersonalBirthdate <= DateTime.Now.Date)
                {
                    BrasaRex.Services.Age Age = new BrasaRex.Services.Age(birthDate, DateTime.Now.Date);
                    int Ageyears = Age.Years;
                    int Agemonths = Age.Months;
                    int Agedays = Age.Days;
                    // Ageyears < 1 alone rejects every age under one full year, such as 0 years 11
                    // months.
                    if (Ageyears < 1 || (Ageyears == 1 && Agemonths < 0) || (Ageyears == 1 && Agemonths == 0 && Agedays < 0))
                    {
                        DisplayAlert(string.Empty, TAResources.error_out_of_range, RegisterResources.OK);
                        return false;
                    }
                    // For example, 75 years 6 months passes, while 76 years 0 months fails on
                    // Ageyears > 75.
                    if (Ageyears > 75 || (Ageyears == 75 && Agemonths > 11) || (Ageyears == 75 && Agemonths == 11 && Agedays > 30))
                    {
                        DisplayAlert(string.Empty, TAResources.error_out_of_range, RegisterResources.OK);
                        return false;
                    }

                    // Ageyears from 1 to 14 triggers the title rule. A 10-year-old titled "Mr"
                    // gets error_title, while "Miss" or "MASTER" passes after ToUpper.
                    if ((Ageyears < 15 && Ageyears > 0) || (Ageyears == 14 && Agemonths < 11) || (Ageyears == 14 && Agemonths == 11 && Agedays <= 30))
                        if ((TxtPersonalTitle.ToUpper() != "MISS") && (TxtPersonalTitle.ToUpper() != "MASTER"))
                        {
                            DisplayAlert(string.Empty, TAResources.error_title, RegisterResources.OK);
                            return false;
                        }
                }
                else
                {
                    DisplayAlert(string.Empty, TAResources.error_out_of_range, RegisterResources.OK);
                    return false;
                }
            }
            catch (Exception e)
            {

            }
            // An exception inside the try, such as ToUpper on a null title, is caught, and the
            // method falls through to return true.
            return true;
        }

        /// <summary>
        /// Uses the same one-to-fourteen-year test as the title rule to show warning_condition,
        /// with OK as the only (cancel-side) button. DisplayAlert returns false when that button is
        /// tapped, so the negation makes the method return true once the alert is dismissed, and
        /// true immediately for other ages. TxtPersonalBirthdate.Value throws if no birth date is
        /// set, and nothing here catches it.
        /// </summary>
        private async Task<Boolean> Warning()
        {
            Boolean warning = true;
            BrasaRex.Services.Age Age = new BrasaRex.Services.Age(TxtPersonalBirthdate.Value, DateTime.Now.Date);
            int Ageyears = Age.Years;
            int Agemonths = Age.Months;
            int Agedays = Age.Days;
            if ((Ageyears < 15 && Ageyears > 0) || (Ageyears == 14 && Agemonths < 11) || (Ageyears == 14 && Agemonths == 11 && Agedays <= 30))
            {
                warning = !await this.DisplayAlert(string.Empty, TAResources.warning_condition, null, RegisterResources.OK);
            }
            return warning;
        }

        /// <summary>
        /// Asks the server watch list about the traveller by name, last name and citizen ID. Only
        /// when TxtBenefittype is false does it also ask about the beneficiary, by name and last
        /// name with an empty ID. A false result shows the matching alert on the main thread,
        /// without waiting for it, and returns false; since the traveller check runs first, a
        /// failing traveller skips the beneficiary call. Result[0] needs at least one entry, and
        /// exceptions from the calls are not caught here.
        /// </summary>
        private async Task<bool> CheckWatchList()
        {

            #region Check watchlist

            var ifTravellerRisk = (await connection.TACheckWatchList(TxtPersonalName,
                                    TxtPersonalLastname, TxtPersonalCitizenId)).Result[0].Result;


            if (!ifTravellerRisk)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.DisplayAlert(string.Empty, TAResources.error_travel_condition, RegisterResources.OK);
                });
                return false;
            }

            if (!TxtBenefittype)
            {
                var ifBenefitRisk = (await connection.TACheckWatchList(BenefitName,
                               BenefitLastname, "")).Result[0].Result;

                if (!ifBenefitRisk)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.DisplayAlert(string.Empty, TAResources.error_benefit_condition, RegisterResources.OK);
                    });
                    return false;
                }
            }
            return true;

            #endregion

        }

        /// <summary>
        /// Enables btnNext only when every required field is present: personal details, birth date,
        /// contact details, the address with all three selections, the SelectObjZipCode flag and a
        /// postal code. Beneficiary details are also required when TxtBenefittype is false, and the
        /// tax address, name and number when TaxAddress is set. It checks presence only; format
        /// rules are applied in Validatedata.
        /// </summary>
        private void ChangeColorButton()
        {
            if ((!TxtPersonalTitle.IsNullOrEmpty()
                        && !TxtPersonalName.IsNullOrEmpty()
                        && !TxtPersonalLastname.IsNullOrEmpty()
                        && !TxtPersonalNationality.IsNullOrEmpty()
                        && !TxtPersonalCitizenId.IsNullOrEmpty()))
            {
                if ((TxtPersonalBirthdate.HasValue
                        && !TxtMobileTel.IsNullOrEmpty()
                        && !TxtEmail.IsNullOrEmpty()
                        && !TxtAddressNo.IsNullOrEmpty()
                        && SelectObjProvince != null
                        && SelectObjAmphur != null
                        && SelectObjDistrict != null
                        && SelectObjZipCode
                        && !SelectObjDistrict.Postal_Code.IsNullOrEmpty()))
                {
                    // The button is enabled early here and turned off again by the beneficiary or
                    // tax-address checks below if they fail. With neither option active, the plain
                    // return keeps it enabled.
                    btnNext.IsEnabled = true;
                    if (!TxtBenefittype)
                    {
                        if ((!BenefitTitle.IsNullOrEmpty()
                            && !BenefitName.IsNullOrEmpty()
                            && !BenefitLastname.IsNullOrEmpty()
                            && !BenefitRelation.IsNullOrEmpty()))
                        {
                            btnNext.IsEnabled = true;
                        }
                        else
                        {
                            btnNext.IsEnabled = false;
                            return;
                        }
                    }
                    if (TaxAddress)
                    {
                        if (!TaxAddressNo.IsNullOrEmpty()
                            && SelectObjProvince2 != null
                            && SelectObjAmphur2 != null
                            && SelectObjDistrict2 != null
                            && SelectObjZipCode2
                            && !TaxName.IsNullOrEmpty()
                            && !TaxNumber.IsNullOrEmpty())
                        {
                            btnNext.IsEnabled = true;
                            return;
                        }
                        else
                        {
                            btnNext.IsEnabled = false;
                            return;
                        }
                    }
                    return;
                }
            }
            // Reached only when a personal, contact or address field is missing, so the button
            // stays disabled.
            btnNext.IsEnabled = false;
        }
    }
}
