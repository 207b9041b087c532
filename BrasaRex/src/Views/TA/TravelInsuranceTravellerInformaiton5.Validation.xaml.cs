/*
 * Cleans and length-limits text typed into the fifth traveller's beneficiary-relation, tax-name,
 * tax-number and tax-address fields, then re-evaluates the Next button after each edit.
 * Validatedata, ValidateDateOfBirth, Warning and CheckWatchList each return a bool, and show an
 * alert for the condition that fails. The checks cover the age range and title, citizen ID format
 * and clashes with travellers one to four, an optional tax ID, a remote mobile-number check, the
 * email pattern and a remote watch-list lookup. KeepInfoToEntity copies the page's values into
 * TAInfo's fifth-traveller fields and into entry index 4 of the shared TADetailModel.Current
 * entity. It takes the payee and tax address from the separate tax fields, from traveller one, or
 * from the traveller's own address.
 */
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton5 : ContentPage
    {
        /// <summary>
        /// Keeps only characters in 0x0E01–0x0E4C (inside the Unicode Thai block) or in 0x20–0x7A
        /// (ASCII space through 'z', which covers digits, upper and lower case letters and most
        /// punctuation), then caps the result at 30 characters. For example, "Son~" loses '~'
        /// (0x7E) and becomes "Son".
        /// </summary>
        private void BenefitRelation_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var newChar = new StringBuilder();
                foreach (char chars in BenefitRelation)
                {
                    if (!(chars >= 0x0e01 && chars <= 0x0e4c || chars >= 0x20 && chars <= 0x007a))
                        continue;
                    newChar.Append(chars);
                }
                var stringInput = newChar.ToString();
                // Filtering can only drop characters, so a length difference means something was
                // removed. The property is written back only in that case, so an unchanged value
                // is not reassigned.
                if (BenefitRelation.Length != stringInput.Length)
                {
                    BenefitRelation = stringInput;
                }
                // The cap is applied after filtering, so it counts only kept characters.
                // Remove(30) keeps indexes 0 to 29.
                if (BenefitRelation.Length > 30)
                { BenefitRelation = BenefitRelation.Remove(30); }
                // Each accepted edit can change whether the required fields are all filled, so the
                // Next button state is recomputed here.
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Uses the same character set as the beneficiary relation (the two ranges are only tested
        /// in the other order), with a larger cap of 250 characters.
        /// </summary>
        private void TaxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var newChar = new StringBuilder();
                foreach (char chars in TaxName)
                {
                    if (!(chars >= 0x20 && chars <= 0x007a || chars >= 0x0e01 && chars <= 0x0e4c))
                        continue;
                    newChar.Append(chars);
                }
                var stringInput = newChar.ToString();
                if (TaxName.Length != stringInput.Length)
                {
                    TaxName = stringInput;
                }
                if (TaxName.Length > 250)
                { TaxName = TaxName.Remove(250); }
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Keeps ASCII digits '0'–'9' only and caps the value at 13. For example,
        /// "1-2345-67890-12-3" becomes "1234567890123", which is exactly 13 digits. Validatedata
        /// later runs the kept value through the citizen ID validator.
        /// </summary>
        private void TaxNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var newChar = new StringBuilder();
                foreach (char chars in TaxNumber)
                {
                    if (!(chars >= 0x30 && chars <= 0x39))
                        continue;
                    newChar.Append(chars);
                }
                var stringInput = newChar.ToString();
                if (TaxNumber.Length != stringInput.Length)
                {
                    TaxNumber = stringInput;
                }
                if (TaxNumber.Length > 13)
                { TaxNumber = TaxNumber.Remove(13); }
                ChangeColorButton();
            }
            catch { }
        }
        /// <summary>
        /// Despite its name, this handler filters TaxAddressNo. It allows seven punctuation marks,
        /// the 0x0E01–0x0E4C range except 0x0E3F, ASCII letters, digits and space, and caps the
        /// result at 200. For example, "12/3 Soi 4 #" keeps everything but '#'.
        /// </summary>
        private void EntryAddressNo2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var charThai = new StringBuilder();
                foreach (char a in TaxAddressNo)
                {
                    switch (a)
                    {
                        // Listed punctuation is appended and then `continue` skips the range test
                        // below, so each such character is added exactly once.
                        case '-':
                        case '/':
                        case '\\':
                        case '.':
                        case ',':
                        case '(':
                        case ')':
                            charThai.Append(a);
                            continue;
                    }
                    // 0x0E3F lies inside the accepted range but is excluded explicitly.
                    // Underscore, brackets and other ASCII symbols fail this test because only
                    // letters, digits and space are allowed.
                    if ((a >= 0x0e01 && a <= 0x0e4c ||
                        a >= 0x41 && a <= 0x5a || a >= 0x61 && a <= 0x7a || a >= 0x30 && a <= 0x39 || a == 0x20) && a != 0x0e3f)
                    {
                        charThai.Append(a);
                    }
                }
                var stringInput = charThai.ToString();

                if (TaxAddressNo.Length != stringInput.Length)
                {
                    TaxAddressNo = stringInput;
                }

                if (TaxAddressNo.Length > 200)
                { TaxAddressNo = TaxAddressNo.Remove(200); }
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Writes this page's values into the TAInfo fifth-slot properties, then uses those
        /// properties, rather than the page fields, to fill Insured[4] and the display models. The
        /// TAInfo assignments must therefore run first. An exception at any step leaves every later
        /// assignment undone.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {

                TAInfo.Title5 = TxtPersonalTitle;
                TAInfo.Name5 = TxtPersonalName;
                TAInfo.LastName5 = TxtPersonalLastname;
                TAInfo.Nationality5 = TxtPersonalNationality;
                TAInfo.CitizenCard5 = TxtPersonalCitizenId;
                TAInfo.DateOfBirth5 = TxtPersonalBirthdate;
                TAInfo.Tel5 = TxtMobileTel;
                TAInfo.Email5 = TxtEmail;
                TAInfo.Address5 = TxtAddressNo;
                // The three picker objects must be non-null here. ChangeColorButton keeps Next
                // disabled until they are set.
                TAInfo.Province5 = SelectObjProvince.ProvinceCode;
                TAInfo.District5 = SelectObjAmphur.DistrictCode;
                TAInfo.SubDistrict5 = SelectObjDistrict.TumbolCode;
                TAInfo.ZipCode5 = SelectObjDistrict.Postal_Code;
                TAInfo.DepartureCode5 = TxtDepartureFlight;
                TAInfo.ArrivalCode5 = TxtArrivalFlight;
                TAInfo.BnfLaw5 = TxtBenefittype;
                TAInfo.BnfTitle5 = BenefitTitle;
                TAInfo.BnfName5 = BenefitName;
                TAInfo.BnfLastName5 = BenefitLastname;
                TAInfo.BnfRelationship5 = BenefitRelation;
                TAInfo.ReceiveInsuranceEmail5 = txtPersonalEPolicy;
                TAInfo.ReceiveInsurancePost5 = TxtPersonalPhysicalPolicy;

                // Chooses the document (tax) address in three ways: the second set of pickers when
                // a separate tax address is entered, traveller one's document address when Taxtype
                // equals the last entry of TaxAddressOptionList, or otherwise the traveller's own
                // address.
                if (TaxAddress)
                {
                    TAInfo.Line5 = TaxAddressNo;
                    TAInfo.DocProvince5 = SelectObjProvince2.ProvinceCode;
                    TAInfo.DocDistrict5 = SelectObjAmphur2.DistrictCode;
                    TAInfo.DocSubDistrict5 = SelectObjDistrict2.TumbolCode;
                    TAInfo.DocZipCode5 = SelectObjDistrict2.Postal_Code;
                }
                else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    // Copies traveller one's document-address fields, so TAInfo must already hold
                    // them when this runs.
                    TAInfo.Line5 = TAInfo.Line1;
                    TAInfo.DocProvince5 = TAInfo.DocProvince1;
                    TAInfo.DocDistrict5 = TAInfo.DocDistrict1;
                    TAInfo.DocSubDistrict5 = TAInfo.DocSubDistrict1;
                    TAInfo.DocZipCode5 = TAInfo.DocZipCode1;
                }
                else
                {
                    // Neither a separate tax address nor the last option is chosen, so the
                    // traveller's own address is reused as the document address.
                    TAInfo.Line5 = TxtAddressNo;
                    TAInfo.DocProvince5 = SelectObjProvince.ProvinceCode;
                    TAInfo.DocDistrict5 = SelectObjAmphur.DistrictCode;
                    TAInfo.DocSubDistrict5 = SelectObjDistrict.TumbolCode;
                    TAInfo.DocZipCode5 = SelectObjDistrict.Postal_Code;
                }

                // Index 4 is the fifth insured person, matching SeqNo 5. Insured must already hold
                // at least five entries, each with non-null Address and Payee objects.
                TADetailModel.Current.alvavikEntity.Insured[4].SeqNo = 5;
                TADetailModel.Current.alvavikEntity.Insured[4].Title = TAInfo.Title5;
                TADetailModel.Current.alvavikEntity.Insured[4].Sex = Sex;
                // First and last names are joined with one space. For example, "Jane" and "Doe"
                // become "Jane Doe".
                TADetailModel.Current.alvavikEntity.Insured[4].Name = TAInfo.Name5 + " " + TAInfo.LastName5;
                TADetailModel.Current.alvavikEntity.Insured[4].Nationality = TAInfo.Nationality5;
                TADetailModel.Current.alvavikEntity.Insured[4].IdCardNo = TAInfo.CitizenCard5;
                TADetailModel.Current.alvavikEntity.Insured[4].PassportNo = TAInfo.CitizenCard5.IsNullOrEmpty() ? "" : "";
                // DateOfBirth5 must have a value at this point. The date is written as
                // year-month-day, such as 1990-03-07.
                TADetailModel.Current.alvavikEntity.Insured[4].BirthDate = TAInfo.DateOfBirth5.Value.ToString("yyyy-MM-dd"); ;
                TADetailModel.Current.alvavikEntity.Insured[4].TelephoneNo = TAInfo.Tel5;
                TADetailModel.Current.alvavikEntity.Insured[4].Email = TAInfo.Email5;
                TADetailModel.Current.alvavikEntity.Insured[4].Address.Line1 = TAInfo.Address5;
                TADetailModel.Current.alvavikEntity.Insured[4].Address.Province.Code = TAInfo.Province5;
                TADetailModel.Current.alvavikEntity.Insured[4].Address.District.Code = TAInfo.District5;
                TADetailModel.Current.alvavikEntity.Insured[4].Address.Tumbol.Code = TAInfo.SubDistrict5;
                TADetailModel.Current.alvavikEntity.Insured[4].Address.PostalCode = TAInfo.ZipCode5;
                TADetailModel.Current.alvavikEntity.Insured[4].DeliveryByEmail = TAInfo.ReceiveInsuranceEmail5;
                TADetailModel.Current.alvavikEntity.Insured[4].DeliveryByPost = TAInfo.ReceiveInsurancePost5;
                // A new list replaces any previous one, so saving the page again still yields
                // exactly one beneficiary, holding the whole 100.00 proportion.
                TADetailModel.Current.alvavikEntity.Insured[4].Beneficiaries = new List<Beneficiary>();
                TADetailModel.Current.alvavikEntity.Insured[4].Beneficiaries.Add(new Beneficiary()
                {
                    Name = TxtBenefittype.Equals(true) ? Benefitcode : TAInfo.BnfTitle5 + " " + TAInfo.BnfName5 + " " + TAInfo.BnfLastName5,
                    Relationship = Benefitcode,
                    Proportion = "100.00"
                });
                // Uses the same last-option test as above. The payee identity is cloned from the
                // first insured's payee, so traveller one's payee must already be filled. The
                // branch number is left blank.
                if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {
                    var TPayee = TADetailModel.Current.alvavikEntity.Insured[0].Payee.Clone();
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.Title = TPayee.Title;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.Name = TPayee.Name;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.RegisterId = TPayee.RegisterId;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.TelephoneNo = TPayee.TelephoneNo;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.Email = TPayee.Email;
                }
                else
                {
                    // With a separate tax address, the payee is the tax entity: TaxName and
                    // TaxNumber, with a blank title, phone and email. Without one, the payee is
                    // the traveller personally.
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.Title = TaxAddress ? "" : TAInfo.Title5;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.Name = TaxAddress ? TaxName : TAInfo.Name5 + " " + TAInfo.LastName5;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.RegisterId = TaxAddress ? TaxNumber : TAInfo.CitizenCard5;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.TaxBranchNo = "";
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.TelephoneNo = TaxAddress ? "" : TAInfo.Tel5;
                    TADetailModel.Current.alvavikEntity.Insured[4].Payee.Email = TaxAddress ? "" : TAInfo.Email5;
                }
                // The payee address always comes from the Doc fields picked by the first three-way
                // branch. That branch must run before these lines.
                TADetailModel.Current.alvavikEntity.Insured[4].Payee.Address.Line1 = TAInfo.Line5;
                TADetailModel.Current.alvavikEntity.Insured[4].Payee.Address.Province.Code = TAInfo.DocProvince5;
                TADetailModel.Current.alvavikEntity.Insured[4].Payee.Address.District.Code = TAInfo.DocDistrict5;
                TADetailModel.Current.alvavikEntity.Insured[4].Payee.Address.Tumbol.Code = TAInfo.DocSubDistrict5;
                TADetailModel.Current.alvavikEntity.Insured[4].Payee.Address.PostalCode = TAInfo.DocZipCode5;
                // Flight belongs to the whole entity rather than to one insured, so these
                // assignments replace whatever values it currently holds.
                TADetailModel.Current.alvavikEntity.Flight.Departure = TAInfo.DepartureCode5;
                TADetailModel.Current.alvavikEntity.Flight.Arrival = TAInfo.ArrivalCode5;
                //เก็บ youtraveller
                var ProvinceName = Helper.IsEngLanguage ? SelectObjProvince.ProvinceNameEng : SelectObjProvince.ProvinceName;
                // Names come from the English or local fields of the same picker objects,
                // depending on Helper.IsEngLanguage. The tax section below may reuse these
                // variables.
                var DistrictName = Helper.IsEngLanguage ? SelectObjAmphur.DistrictNameEng : SelectObjAmphur.DistrictName;
                var TumbolName = Helper.IsEngLanguage ? SelectObjDistrict.TumbolNameEng : SelectObjDistrict.TumbolName;
                // Builds the display string as house text, sub-district, district and province
                // separated by ", ", then a space and the postal code.
                TADetailModel.Current.FullAddress5 = TxtAddressNo + ", " + TumbolName + ", " + DistrictName + ", " + ProvinceName + " " + TAInfo.ZipCode5;
                // Holds display names rather than codes, for showing this traveller's address
                // later.
                TADetailModel.Current.Traverller5 = new AddressModelPage()
                {
                    Province = ProvinceName,
                    District = DistrictName,
                    SubDistrict = TumbolName,
                    ZipCode = TAInfo.ZipCode5
                };
                // Starts with Taxtype only. The province, district, sub-district and zip are
                // filled after the branch below, once the name variables hold their final values.
                TADetailModel.Current.TaxTraverller5 = new AddressModelPage()
                {
                    Taxtype = Taxtype,
                };
                // Overwrites the three name variables with the second pickers' names, so the
                // shared assignments after the branch pick up the tax address.
                if (TaxAddress)
                {
                    TADetailModel.Current.TaxTraverller5.Taxname = TaxName;
                    TADetailModel.Current.TaxTraverller5.Taxid = TaxNumber;
                    TADetailModel.Current.TaxTraverller5.TaxAddress = TaxAddress;
                    ProvinceName = Helper.IsEngLanguage ? SelectObjProvince2.ProvinceNameEng : SelectObjProvince2.ProvinceName;
                    DistrictName = Helper.IsEngLanguage ? SelectObjAmphur2.DistrictNameEng : SelectObjAmphur2.DistrictName;
                    TumbolName = Helper.IsEngLanguage ? SelectObjDistrict2.TumbolNameEng : SelectObjDistrict2.TumbolName;
                    TADetailModel.Current.TaxFullAddress5 = TaxAddressNo + ", " + TumbolName + ", " + DistrictName + ", " + ProvinceName + " " + TAInfo.DocZipCode5;
                }
                else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
                {

                    // Replaces the model just created with a copy of traveller one's tax data.
                    // TaxTraverller1 must be non-null, and its stored names and full address are
                    // reused unchanged.
                    var taxTraveller1 = TADetailModel.Current.TaxTraverller1;
                    TADetailModel.Current.TaxTraverller5 = new AddressModelPage()
                    {
                        Taxtype = Taxtype,
                        Taxname = taxTraveller1.Taxname,
                        Taxid = taxTraveller1.Taxid,
                        TaxAddress = taxTraveller1.TaxAddress
                    };
                    ProvinceName = taxTraveller1.Province;
                    DistrictName = taxTraveller1.District;
                    TumbolName = taxTraveller1.SubDistrict;
                    TADetailModel.Current.TaxFullAddress5 = TADetailModel.Current.TaxFullAddress1;
                }
                else
                {
                    // The name variables still hold the traveller's own address names here. The
                    // zip comes from DocZipCode5, which this case set to the traveller's own
                    // postal code.
                    TADetailModel.Current.TaxFullAddress5 = TxtAddressNo + ", " + TumbolName + ", " + DistrictName + ", " + ProvinceName + " " + TAInfo.DocZipCode5;
                }
                // At this point ProvinceName, DistrictName and TumbolName hold the tax-address
                // names when TaxAddress is true, and the first traveller's tax names when the tax
                // option is the last entry. Otherwise they hold the traveller's own address names.
                TADetailModel.Current.TaxTraverller5.Province = ProvinceName;
                TADetailModel.Current.TaxTraverller5.District = DistrictName;
                TADetailModel.Current.TaxTraverller5.SubDistrict = TumbolName;
                // The zip always comes from DocZipCode5, so it matches the payee address written
                // above.
                TADetailModel.Current.TaxTraverller5.ZipCode = TAInfo.DocZipCode5;
                // Reads back the relationship of the single beneficiary added earlier, so it
                // equals Benefitcode.
                TADetailModel.Current.benefitcode5 = TADetailModel.Current.alvavikEntity.Insured[4].Beneficiaries.FirstOrDefault().Relationship;
                TADetailModel.Current.benefitname5 = BenefitCodename;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Runs the checks in a fixed order, and the first failure shows its alert and returns
        /// false. The checks are birth date, citizen ID validity, a clash with travellers one to
        /// four, the tax ID when a separate tax address is used, the mobile number and the email.
        /// </summary>
        private async Task<bool> Validatedata()
        {
            try
            {
                // A missing birth date passes this step. ChangeColorButton keeps Next disabled
                // until one is chosen.
                if (TxtPersonalBirthdate.HasValue)
                {
                    var v = ValidateDateOfBirth(TxtPersonalBirthdate.Value);
                    if (!v)
                    {
                        return v;
                    }
                }

                // The ID must be non-empty and pass Helper.ValidateCitizenID before any clash
                // check runs.
                if (TxtPersonalCitizenId.IsNullOrEmpty() || !Helper.ValidateCitizenID(TxtPersonalCitizenId.GetValueOrDefault("")))
                {
                    DisplayAlert("", BrasaRex.Resources.TAResources.error_citizen_id, BrasaRex.Resources.RegisterResources.OK);
                    return false;
                }
                if (!TxtPersonalCitizenId.IsNullOrEmpty() && Helper.ValidateCitizenID(TxtPersonalCitizenId.GetValueOrDefault("")))
                {
                    // The duplicate message template has "{}" replaced with the earlier
                    // traveller's number and "[]" with 5. Travellers are compared in order 1 to 4
                    // and only the first match is reported. For example, a match with traveller 2
                    // fills in "2" and "5".
                    var _builder = new StringBuilder(BrasaRex.Resources.TAResources.error_citizen_duplicate);

                    if (TAInfo.CitizenCard1 == TxtPersonalCitizenId)
                    {
                        _builder.Replace("{}", "1");
                        _builder.Replace("[]", "5");
                        DisplayAlert("", ((_builder.ToString())), BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                    else if (TAInfo.CitizenCard2 == TxtPersonalCitizenId)
                    {
                        _builder.Replace("{}", "2");
                        _builder.Replace("[]", "5");
                        DisplayAlert("", ((_builder.ToString())), BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                    else if (TAInfo.CitizenCard3 == TxtPersonalCitizenId)
                    {
                        _builder.Replace("{}", "3");
                        _builder.Replace("[]", "5");
                        DisplayAlert("", ((_builder.ToString())), BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                    else if (TAInfo.CitizenCard4 == TxtPersonalCitizenId)
                    {
                        _builder.Replace("{}", "4");
                        _builder.Replace("[]", "5");
                        DisplayAlert("", ((_builder.ToString())), BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                }
                // The tax number goes through the same validator as citizen IDs, but only when a
                // separate tax address is entered.
                if (TaxAddress)
                {
                    if (TaxNumber.IsNullOrEmpty() || !Helper.ValidateCitizenID(TaxNumber.GetValueOrDefault("")))
                    {
                        DisplayAlert("", BrasaRex.Resources.TAResources.error_tax_id, BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                }
                if (!TxtMobileTel.IsNullOrEmpty())
                {
                    try
                    {
                        // The TaskCompletionSource carries the result of the remote check, which
                        // is started on the main thread, back to this method. Awaiting choose.Task
                        // resumes with true or false. An exception passed to SetException is
                        // rethrown at that await and ends in the catch below, which returns false
                        // without an alert.
                        var choose = new TaskCompletionSource<bool>();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                // The call receives the number, the default country code and the
                                // country ID as an integer, and the returned object's Result holds
                                // the verdict.
                                if ((await BrasaRex.SAL.PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtMobileTel, _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID.GetValueOrDefault("0")))).Result)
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
                        if (!await choose.Task)
                        {
                            DisplayAlert("", BrasaRex.Resources.RegisterResources.Error_MobileNoValid, BrasaRex.Resources.RegisterResources.OK);
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else
                {
                    // An empty mobile number fails with its own message instead of the format
                    // message.
                    DisplayAlert("", BrasaRex.Resources.TAResources.error_mobileNo, BrasaRex.Resources.RegisterResources.OK);
                    return false;
                }
                // The email must match _patternEmail. An empty value also fails, reaching the same
                // error message.
                if (!_patternEmail.IsMatch(TxtEmail.GetValueOrDefault("")) || TxtEmail.IsNullOrEmpty())
                {
                    DisplayAlert("", BrasaRex.Resources.TAResources.error_email, BrasaRex.Resources.RegisterResources.OK);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Ages come from BrasaRex.Services.Age (years, months, days) between the birth date and
        /// today. Under one year or over 75 years fails with error_out_of_range. Under 15 requires
        /// the title MISS or MASTER, compared in upper case.
        /// </summary>
        private bool ValidateDateOfBirth(DateTime birthDate)
        {
            try
            {
                // A birth date later than today takes the else branch and fails as out of range.
                if (TxtPersonalBirthdate != null && TxtPersonalBirthdate <= DateTime.Now.Date)
                {
                    var age = new BrasaRex.Services.Age(birthDate, DateTime.Now.Date);
                    int years = age.Years;
                    int months = age.Months;
                    int days = age.Days;
                    #region "< 1 Y"
                    if (years < 1 || (years == 1 && months < 0) || (years == 1 && months == 0 && days < 0))
                    {
                        DisplayAlert("", BrasaRex.Resources.TAResources.error_out_of_range, BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                    #endregion
                    #region "> 75 Y"
                    if (years > 75 || (years == 75 && months > 11) || (years == 75 && months == 11 && days > 30))
                    {
                        DisplayAlert("", BrasaRex.Resources.TAResources.error_out_of_range, BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                    #endregion
                    #region "<= 15 Y" 
                    // For example, a traveller aged 10 with title "Mr" fails here with
                    // error_title, while "master" passes because of ToUpper.
                    if ((years < 15 && years > 0 || (years == 14 && months < 11) || (years == 14 && months == 11 && days <= 30)) && (TxtPersonalTitle.ToUpper() != "MISS" && TxtPersonalTitle.ToUpper() != "MASTER"))
                    {
                        DisplayAlert("", BrasaRex.Resources.TAResources.error_title, BrasaRex.Resources.RegisterResources.OK);
                        return false;
                    }
                    #endregion
                }
                else
                {
                    DisplayAlert("", BrasaRex.Resources.TAResources.error_out_of_range, BrasaRex.Resources.RegisterResources.OK);
                    return false;
                }
            }
            catch (Exception) { }
            return true;
        }
        /// <summary>
        /// Shows the minor-travel warning for travellers under 15. TxtPersonalBirthdate must have a
        /// value, or .Value throws.
        /// </summary>
        private async Task<bool> Warning()
        {
            bool result = true;
            //ผู้เดินทางเป็นผู้เยาว์ ต้องมีผู้ปกครองยินยอมให้เดินทางไปประเทศสหรัฐอเมริกา/แคนาดา มีสิทธิ์โดนปฏิเสธการเดินทาง
            BrasaRex.Services.Age age = new BrasaRex.Services.Age(TxtPersonalBirthdate.Value, DateTime.Now.Date);
            int years = age.Years;
            int months = age.Months;
            int days = age.Days;
            if (years < 15 && years > 0 || (years == 14 && months < 11) || (years == 14 && months == 11 && days <= 30))
            {
                // OK is passed as the cancel button and no accept button is given. Dismissing the
                // alert therefore yields false from DisplayAlert, which is negated into true.
                result = !await DisplayAlert("", BrasaRex.Resources.TAResources.warning_condition, null, BrasaRex.Resources.RegisterResources.OK);
            }

            return result;
        }
        /// <summary>
        /// Checks the traveller's name, last name and citizen ID against the remote watch list. A
        /// false Result in the first element blocks the traveller. The alert is queued on the main
        /// thread and not awaited, so the method returns false straight away.
        /// </summary>
        private async Task<bool> CheckWatchList()
        {
            if (!((await connection.TACheckWatchList(TxtPersonalName, TxtPersonalLastname, TxtPersonalCitizenId)).Result[0]).Result)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", BrasaRex.Resources.TAResources.error_travel_condition, BrasaRex.Resources.RegisterResources.OK);
                });
                return false;
            }
            // A named beneficiary is checked only when TxtBenefittype is false, and an empty ID is
            // passed for it.
            if (!TxtBenefittype)
            {
                if (!((await connection.TACheckWatchList(BenefitName, BenefitLastname, "")).Result[0]).Result)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", BrasaRex.Resources.TAResources.error_benefit_condition, BrasaRex.Resources.RegisterResources.OK);
                    });
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Next is enabled only when every personal, contact and address field is filled and both
        /// SelectObjZipCode and a non-empty postal code are present. The beneficiary fields are
        /// also required when TxtBenefittype is false, and the tax fields when TaxAddress is true.
        /// </summary>
        private void ChangeColorButton()
        {
            if (!TxtPersonalTitle.IsNullOrEmpty() &&
                    !TxtPersonalName.IsNullOrEmpty() &&
                    !TxtPersonalLastname.IsNullOrEmpty() &&
                    !TxtPersonalNationality.IsNullOrEmpty() &&
                    !TxtPersonalCitizenId.IsNullOrEmpty())
            {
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
                    // Starts from enabled, and the beneficiary and tax checks below may switch it
                    // off again.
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
                    if (TaxAddress)
                    {
                        // Including btnNext.IsEnabled keeps a failed beneficiary check from being
                        // turned back on by complete tax fields.
                        if (btnNext.IsEnabled && !TaxAddressNo.IsNullOrEmpty()
                            && SelectObjProvince2 != null
                            && SelectObjAmphur2 != null
                            && SelectObjDistrict2 != null
                            && SelectObjZipCode2
                            && !TaxName.IsNullOrEmpty()
                            && !TaxNumber.IsNullOrEmpty())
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
                }
            }
            else
            {
                btnNext.IsEnabled = false;
            }
        }
    }
}
