/*
 * Controls whether the Next button is enabled on the trip form, and saves the trip choices into
 * shared models when the user moves on. ChangeColorButton enables btnNext only when a traveller
 * count, both dates and at least one country are present. KeepInfoToEntity reads those same page
 * values. It picks one destination by continent, builds display and request lists of the
 * countries, and fills TAInfo and a freshly built request entity on TADetailModel.Current. It then
 * clears traveller slots above the chosen count, and returns false after an error dialog if any
 * step throws.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceProductTravelDetail : ContentPage
    {
        /// <summary>
        /// Sets only btnNext.IsEnabled and changes no colour, so it must run again whenever
        /// PeopleNo, either date or CountryModels changes. For example, PeopleNo "2" with both
        /// dates set but no country selected leaves the button disabled.
        /// </summary>
        private void ChangeColorButton()
        {
            // CountryModels.Length is read directly, so an empty array disables the button, while
            // a null CountryModels would throw here instead.
            if (ExtentionStaticClass.IsNullOrEmpty(PeopleNo) ||
                !StartDate.HasValue || !EndDate.HasValue || CountryModels.Length < 1)
            {
                btnNext.IsEnabled = false;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
        }

        /// <summary>
        /// Copies the trip choices into TAInfo and into a fresh request entity on
        /// TADetailModel.Current, then drops details for traveller slots beyond the chosen count.
        /// Any exception shows the error dialog and returns false, so the caller stops with the
        /// models partly updated.
        /// </summary>
        private bool KeepInfoToEntity()
        {
            try
            {
                // Both values start empty. If no selected country matches either continent, the
                // Flight fields below are sent as empty strings.
                string destination = "";
                string destinationCode = "";
                // The chosen continent is taken from the last entry of countryTA.Countrys, and the
                // first selected country on that continent supplies the destination. If
                // countryTA.Countrys is empty, LastOrDefault gives null and reading Continent
                // throws. The catch at the end of the method then shows the error, and nothing
                // below it runs.
                var result = CountryModels.Where(x => x.Continent == countryTA.Countrys.LastOrDefault().Continent).FirstOrDefault();
                if (result != null)
                {
                    // On this path Continent and destination are upper-cased, and the code is kept
                    // only when Trip_type is not 0. For Trip_type 0, Countrycode is therefore sent
                    // empty.
                    Continent = result.Continent.ToUpper();
                    destination = result.NameEng.ToUpper();
                    if (this.Trip_type != 0) { destinationCode = result.Code; }
                }
                else
                {
                    // This fallback matches on the continent of the first entry instead.
                    // countryTA.Countrys cannot be empty here, because the lookup above would
                    // already have thrown. On this path the values keep their original case, and
                    // the code is set for every trip type.
                    result = CountryModels.Where(x => x.Continent == countryTA.Countrys.FirstOrDefault().Continent).FirstOrDefault();
                    if (result != null)
                    {
                        Continent = result.Continent;
                        destination = result.NameEng;
                        destinationCode = result.Code;
                    }
                }

                var Names = "";
                // Both arrays are sized to the whole CountryModels list. With Trip_type 0 only
                // index 0 is filled and the other entries stay null, so selecting three countries
                // sends one name and two nulls.
                var Namesngs = new string[CountryModels.Length];
                var NamesCodes = new string[CountryModels.Length];
                var i = 0;
                if (this.Trip_type == 0)
                {
                    // Trip_type 0 uses only the first selected country. Its Name is upper-cased
                    // for display, and its NameEng is taken as is, even when empty. If
                    // CountryModels is empty, FirstOrDefault gives null and the throw is caught
                    // below.
                    Names = CountryModels.FirstOrDefault().Name.ToUpper();
                    Namesngs[i] = CountryModels.FirstOrDefault().NameEng;
                    NamesCodes[i] = CountryModels.FirstOrDefault().Code;
                }
                else
                {
                    foreach (var Model in CountryModels)
                    {
                        // Other trip types join every Name with ", ", so countries A, B and C give
                        // "A, B, C". The English list falls back to Name when NameEng is empty,
                        // and both arrays line up index for index with CountryModels.
                        if (i == 0) { Names += Model.Name; }
                        else { Names = Names + ", " + Model.Name; }

                        Namesngs[i] = ExtentionStaticClass.IsNullOrEmpty(Model.NameEng) ? Model.Name : Model.NameEng;
                        NamesCodes[i] = Model.Code;
                        i++;
                    }
                }

                TAInfo.NumOfTraveler = this.PeopleNo;
                // Casting a null StartDate or EndDate throws InvalidOperationException, which the
                // catch turns into the error dialog.
                TAInfo.EffectiveTravelDate = (DateTime)this.StartDate;
                TAInfo.ExpirationTravelDate = (DateTime)this.EndDate;
                // Trip_type -1 maps to "P", 0 maps to "A", and any other value gives an empty
                // policy type. The request Contract receives the same value below.
                TAInfo.PolicyType = Trip_type == -1 ? "P" : (Trip_type == 0 ? "A" : "");
                TAInfo.Arrival = Names;
                // Departure is always the TAResources.Thailand text. TADetailModel.Current.Country
                // gets the same single or joined name as Arrival.
                TAInfo.Departure = TAResources.Thailand;
                TADetailModel.Current.Country = Names;

                // TAInfo and alvavikEntity are replaced with new objects on every call, after the
                // values above have been read from the page's own TAInfo. Anything set earlier on
                // these shared objects is lost, so set them only after this point.
                TADetailModel.Current.TAInfo = new TAInfoEntity();
                TADetailModel.Current.alvavikEntity = new PreValidationAlvavikEntity();
                TADetailModel.Current.alvavikEntity.Contract = new ContractAlvavikEntity();
                TADetailModel.Current.alvavikEntity.Sale = new SaleAlvavikEntity();
                TADetailModel.Current.alvavikEntity.Flight = new FligthAlvavikEntity();

                TADetailModel.Current.alvavikEntity.Contract.PolicyType = TAInfo.PolicyType;
                // Dates are sent as "yyyy-MM-dd" text, for example 2024-03-05. Formatting uses the
                // invariant culture's Gregorian calendar.
                TADetailModel.Current.alvavikEntity.Contract.EffectiveDate = TAInfo.EffectiveTravelDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                TADetailModel.Current.alvavikEntity.Contract.ExpirationDate = TAInfo.ExpirationTravelDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                TADetailModel.Current.alvavikEntity.Contract.TravellingCountries = Namesngs;
                TADetailModel.Current.alvavikEntity.Contract.TravellingCountriesCode = NamesCodes;
                // Flight carries only the one destination chosen by continent, while Contract
                // carries the full country name and code lists.
                TADetailModel.Current.alvavikEntity.Flight.Destinationlocation = destination;
                TADetailModel.Current.alvavikEntity.Flight.Countrycode = destinationCode;


                // Each block below clears one traveller slot when the chosen count is below it:
                // fewer than 2 clears slot 2, fewer than 3 clears slot 3, and so on up to 5. A
                // count of 2 therefore clears slots 3, 4 and 5. Every clear is gated on that
                // slot's title being non-empty, so details in a slot with no title are left as
                // they are. A non-numeric count throws here and, through the catch below, skips
                // all the clearing and stops Next.
                if (int.Parse(TAInfo.NumOfTraveler) < 2)
                {
                    // Worked case: a count of 1 where Title2 is empty but Title3 is set. Block 2
                    // is skipped. Block 3 clears slot 3 and the model's entries for slots 3 to 5.
                    // Blocks 4 and 5 then act only if their own titles are still set.
                    if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title2))
                    {
                        TAInfo.Title2 = "";
                        TAInfo.Name2 = "";
                        TAInfo.LastName2 = "";
                        TAInfo.Nationality2 = "";
                        TAInfo.CitizenCard2 = "";
                        TAInfo.DateOfBirth2 = null;
                        TAInfo.Tel2 = "";
                        TAInfo.Email2 = "";
                        TAInfo.Address2 = "";
                        TAInfo.Province2 = "";
                        TAInfo.District2 = "";
                        TAInfo.SubDistrict2 = "";
                        TAInfo.ZipCode2 = "";
                        TAInfo.DepartureCode2 = "";
                        TAInfo.ArrivalCode2 = "";
                        TAInfo.BnfLaw2 = false;
                        TAInfo.BnfTitle2 = "";
                        TAInfo.BnfName2 = "";
                        TAInfo.BnfLastName2 = "";
                        TAInfo.BnfRelationship2 = "";
                        TAInfo.ReceiveInsuranceEmail2 = false;
                        TAInfo.ReceiveInsurancePost2 = false;
                        TAInfo.Line2 = "";
                        TAInfo.DocProvince2 = "";
                        TAInfo.DocDistrict2 = "";
                        TAInfo.DocSubDistrict2 = "";
                        TAInfo.DocZipCode2 = "";
                        // Besides its own slot, each block also clears the model's FullAddress,
                        // benefit code, benefit name and Traverller entries for every higher slot.
                        // So the first block that runs empties those up to slot 5, even for a
                        // higher slot whose title is empty.
                        TADetailModel.Current.FullAddress2 = "";
                        TADetailModel.Current.FullAddress3 = "";
                        TADetailModel.Current.FullAddress4 = "";
                        TADetailModel.Current.FullAddress5 = "";
                        TADetailModel.Current.benefitcode2 = "";
                        TADetailModel.Current.benefitcode3 = "";
                        TADetailModel.Current.benefitcode4 = "";
                        TADetailModel.Current.benefitcode5 = "";
                        TADetailModel.Current.benefitname2 = "";
                        TADetailModel.Current.benefitname3 = "";
                        TADetailModel.Current.benefitname4 = "";
                        TADetailModel.Current.benefitname5 = "";
                        TADetailModel.Current.Traverller2 = null;
                        TADetailModel.Current.Traverller3 = null;
                        TADetailModel.Current.Traverller4 = null;
                        TADetailModel.Current.Traverller5 = null;
                    }
                }
                // Some model fields were already cleared by the block above. Setting them again
                // only repeats the same empty or null values.
                if (int.Parse(TAInfo.NumOfTraveler) < 3)
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title3))
                    {
                        TAInfo.Title3 = "";
                        TAInfo.Name3 = "";
                        TAInfo.LastName3 = "";
                        TAInfo.Nationality3 = "";
                        TAInfo.CitizenCard3 = "";
                        TAInfo.DateOfBirth3 = null;
                        TAInfo.Tel3 = "";
                        TAInfo.Email3 = "";
                        TAInfo.Address3 = "";
                        TAInfo.Province3 = "";
                        TAInfo.District3 = "";
                        TAInfo.SubDistrict3 = "";
                        TAInfo.ZipCode3 = "";
                        TAInfo.DepartureCode3 = "";
                        TAInfo.ArrivalCode3 = "";
                        TAInfo.BnfLaw3 = false;
                        TAInfo.BnfTitle3 = "";
                        TAInfo.BnfName3 = "";
                        TAInfo.BnfLastName3 = "";
                        TAInfo.BnfRelationship3 = "";
                        TAInfo.ReceiveInsuranceEmail3 = false;
                        TAInfo.ReceiveInsurancePost3 = false;
                        TAInfo.Line3 = "";
                        TAInfo.DocProvince3 = "";
                        TAInfo.DocDistrict3 = "";
                        TAInfo.DocSubDistrict3 = "";
                        TAInfo.DocZipCode3 = "";
                        TADetailModel.Current.FullAddress3 = "";
                        TADetailModel.Current.FullAddress4 = "";
                        TADetailModel.Current.FullAddress5 = "";
                        TADetailModel.Current.benefitcode3 = "";
                        TADetailModel.Current.benefitcode4 = "";
                        TADetailModel.Current.benefitcode5 = "";
                        TADetailModel.Current.benefitname3 = "";
                        TADetailModel.Current.benefitname4 = "";
                        TADetailModel.Current.benefitname5 = "";
                        TADetailModel.Current.Traverller3 = null;
                        TADetailModel.Current.Traverller4 = null;
                        TADetailModel.Current.Traverller5 = null;
                    }
                }
                // Slot 4 is cleared for counts of 3 or fewer, including 0 and negative numbers,
                // since only the parsed integer is compared.
                if (int.Parse(TAInfo.NumOfTraveler) < 4)
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title4))
                    {
                        TAInfo.Title4 = "";
                        TAInfo.Name4 = "";
                        TAInfo.LastName4 = "";
                        TAInfo.Nationality4 = "";
                        TAInfo.CitizenCard4 = "";
                        TAInfo.DateOfBirth4 = null;
                        TAInfo.Tel4 = "";
                        TAInfo.Email4 = "";
                        TAInfo.Address4 = "";
                        TAInfo.Province4 = "";
                        TAInfo.District4 = "";
                        TAInfo.SubDistrict4 = "";
                        TAInfo.ZipCode4 = "";
                        TAInfo.DepartureCode4 = "";
                        TAInfo.ArrivalCode4 = "";
                        TAInfo.BnfLaw4 = false;
                        TAInfo.BnfTitle4 = "";
                        TAInfo.BnfName4 = "";
                        TAInfo.BnfLastName4 = "";
                        TAInfo.BnfRelationship4 = "";
                        TAInfo.ReceiveInsuranceEmail4 = false;
                        TAInfo.ReceiveInsurancePost4 = false;
                        TAInfo.Line4 = "";
                        TAInfo.DocProvince4 = "";
                        TAInfo.DocDistrict4 = "";
                        TAInfo.DocSubDistrict4 = "";
                        TAInfo.DocZipCode4 = "";
                        TADetailModel.Current.FullAddress4 = "";
                        TADetailModel.Current.FullAddress5 = "";
                        TADetailModel.Current.benefitcode4 = "";
                        TADetailModel.Current.benefitcode5 = "";
                        TADetailModel.Current.benefitname4 = "";
                        TADetailModel.Current.benefitname5 = "";
                        TADetailModel.Current.Traverller4 = null;
                        TADetailModel.Current.Traverller5 = null;
                    }
                }
                // A count of 5 or more runs none of these blocks, so every stored slot is kept as
                // entered.
                if (int.Parse(TAInfo.NumOfTraveler) < 5)
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title5))
                    {
                        TAInfo.Title5 = "";
                        TAInfo.Name5 = "";
                        TAInfo.LastName5 = "";
                        TAInfo.Nationality5 = "";
                        TAInfo.CitizenCard5 = "";
                        TAInfo.DateOfBirth5 = null;
                        TAInfo.Tel5 = "";
                        TAInfo.Email5 = "";
                        TAInfo.Address5 = "";
                        TAInfo.Province5 = "";
                        TAInfo.District5 = "";
                        TAInfo.SubDistrict5 = "";
                        TAInfo.ZipCode5 = "";
                        TAInfo.DepartureCode5 = "";
                        TAInfo.ArrivalCode5 = "";
                        TAInfo.BnfLaw5 = false;
                        TAInfo.BnfTitle5 = "";
                        TAInfo.BnfName5 = "";
                        TAInfo.BnfLastName5 = "";
                        TAInfo.BnfRelationship5 = "";
                        TAInfo.ReceiveInsuranceEmail5 = false;
                        TAInfo.ReceiveInsurancePost5 = false;
                        TAInfo.Line5 = "";
                        TAInfo.DocProvince5 = "";
                        TAInfo.DocDistrict5 = "";
                        TAInfo.DocSubDistrict5 = "";
                        TAInfo.DocZipCode5 = "";
                        TADetailModel.Current.FullAddress5 = "";
                        TADetailModel.Current.benefitcode5 = "";
                        TADetailModel.Current.benefitname5 = "";
                        TADetailModel.Current.Traverller5 = null;
                    }
                }
                // This is reached only when every assignment above has succeeded, including all
                // the int.Parse calls.
                return true;
            }
            catch (Exception ex)
            {
                // The page itself is passed along with the exception. The models keep whatever was
                // written before the throw, including the new request entities if the failure came
                // after they were created.
                ErrorUtils.ShowErrorDialog(this, ex);
                return false;
            }
        }
    }
}
