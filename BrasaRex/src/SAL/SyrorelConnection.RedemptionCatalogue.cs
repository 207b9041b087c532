/*
 * Fetches the list of redemption catalogues for an account, either from fixed JSON when the
 * connection's _mode is "sim" or from the remote redeem service otherwise. In sim mode the account
 * number selects one of several built-in payloads, and each payload goes through the same
 * DeserializeObject call as a live reply, so callers get a CataloguesList either way. In live mode
 * the service name and account are packed into a parameter dictionary, sent with SendRequestAsync
 * to URL_REDEEM_SERVICE, and the reply is deserialized. Exceptions on either path are caught and
 * turned into a CataloguesList by CreateResultFromException instead of propagating.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Essentials;
using BrasaRex.DTO;
using BrasaRex.Resources;
using System.Threading.Tasks;
using System.IO.Compression;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Callers await a CataloguesList and do not see exceptions from the shown paths, because
        /// each path catches them and converts them into a result object.
        /// </summary>
        public async Task<CataloguesList> ListCataloguesRedemption(string accNo)
        {
            // Stays null through the sim branch and is assigned only on the live path, where
            // either the deserialized reply or the converted exception replaces it.
            CataloguesList result = null;
            // This try only guards the sim branch. When _mode is anything other than "sim",
            // nothing in it runs and control falls through to the second try.
            try
            {
                // This is an exact, case-sensitive match, so "Sim", null or any other value takes
                // the live request path.
                if (this._mode == "sim")
                {
                    // Starts empty, but every branch below assigns a payload, so an empty string
                    // never reaches deserialization.
                    string json = "";
                    // Branches are tested in order and the first match wins. Each test accepts the
                    // listed full values or any value starting with a five-character prefix. The
                    // four prefixes differ, so at most one branch can match: "4784400000" matches
                    // only this branch. A null accNo fails the equality checks and then throws at
                    // StartsWith, which sends control to the catch below.
                    if (accNo == "4784470001674802" || accNo == "4784460000034793" || accNo.StartsWith("47844"))
                    {
                        // Eight Merchandise catalogues, each with an ID, name, TH and EN image
                        // paths, and null error fields, plus null top-level error fields.
                        json = @"{""Catalogues"":[{""CatalogueID"":""6201206122"",""CatalogueName"":""Home Appliances & Gadget"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_home_appliances_gadget.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_home_appliances_gadget.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206123"",""CatalogueName"":""Family Service"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_family_service.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_family_service.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206124"",""CatalogueName"":""Donation"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_donation.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_donation.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206125"",""CatalogueName"":""Kids"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_kids.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_kids.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206126"",""CatalogueName"":""Gift Voucher"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_giftvoucher.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_giftvoucher.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206127"",""CatalogueName"":""Fashion"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_fashion.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_fashion.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206128"",""CatalogueName"":""Health & Lifestyle"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_health_lifestyle.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_health_lifestyle.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206129"",""CatalogueName"":""Special"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_special.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_special.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null}],""ErrorCode"":null,""ErrorMessage"":null,""TotalRecord"":0}";
                    }
                    else if (accNo == "4505780000000306" || accNo.StartsWith("45057"))
                    {
                        // Five catalogues with short numeric IDs, in the same shape as the other
                        // payloads.
                        json = @"{""Catalogues"":[{""CatalogueID"":""6000"",""CatalogueName"":""Outdoor  Activities"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_OutdoorActivities.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_OutdoorActivities.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""2000"",""CatalogueName"":""Home  & Kitchen"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_HomeAndKitchen.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_HomeAndKitchen.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""3000"",""CatalogueName"":""Electronics"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_Electronics.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_Electronics.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""4000"",""CatalogueName"":""Lifestyle"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_Lifestyle.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_Lifestyle.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""5000"",""CatalogueName"":""Voucher & Charity"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_VoucherAndCharity.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/kcc_VoucherAndCharity.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null}],""ErrorCode"":null,""ErrorMessage"":null,""TotalRecord"":0}";
                    }
                    else if (accNo == "4093451000000252" || accNo == "4093451000582846" || accNo == "4093380105108720" || accNo.StartsWith("40933"))
                    {
                        // A single-catalogue payload.
                        json = @"{""Catalogues"":[{""CatalogueID"":""41000"",""CatalogueName"":""Simple Card Reward"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/spv_SimpleRewardPoints.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/spv_SimpleRewardPoints.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null}],""ErrorCode"":null,""ErrorMessage"":null,""TotalRecord"":0}";
                    }
                    else if (accNo == "5256670000200139" || accNo.StartsWith("52566"))
                    {
                        // Another single-catalogue payload, in the same shape as the others.
                        json = @"{""Catalogues"":[{""CatalogueID"":""31000"",""CatalogueName"":""Central Credit Card Reward Points"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/ccc-reward-point.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/ccc-reward-point.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null}],""ErrorCode"":null,""ErrorMessage"":null,""TotalRecord"":0}";
                    }
                    else
                    {
                        // The fallback for any account matching none of the prefixes, including an
                        // empty string. It returns eight catalogues.
                        json = @"{""Catalogues"":[{""CatalogueID"":""6201206122"",""CatalogueName"":""Home Appliances & Gadget"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_home_appliances_gadget.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_home_appliances_gadget.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206123"",""CatalogueName"":""Family Service"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_family_service.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_family_service.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206124"",""CatalogueName"":""Donation"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_donation.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_donation.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206125"",""CatalogueName"":""Kids"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_kids.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_kids.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206126"",""CatalogueName"":""Gift Voucher"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_giftvoucher.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_giftvoucher.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206127"",""CatalogueName"":""Fashion"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_fashion.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_fashion.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206128"",""CatalogueName"":""Health & Lifestyle"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_health_lifestyle.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_health_lifestyle.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null},{""CatalogueID"":""6201206129"",""CatalogueName"":""Special"",""ImagePathTH"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_special.jpg"",""ImagePathEN"":""https://gateway.example/MobileGateway.Service/cmsimage/ecatalogue/fcv_special.jpg"",""ProductType"":""Merchandise"",""ErrorCode"":null,""ErrorMessage"":null}],""ErrorCode"":null,""ErrorMessage"":null,""TotalRecord"":0}";
                    }
                    // Returning here means sim mode never builds parameters or touches the
                    // network.
                    return DeserializeObject<CataloguesList>(json);
                }
                
            }
            catch (Exception e)
            {
                // A failure on the sim path, such as a null accNo or a deserialization error, is
                // converted and returned immediately, so the live request is never tried as a
                // fallback.
                return await CreateResultFromException<CataloguesList>(e, false);
            }
            // This point is reached only when not in sim mode, since every sim outcome has already
            // returned.
            try
            {
                // A fresh dictionary is created on each call, so the Add calls below cannot hit a
                // duplicate key.
                IDictionary<string, string> p = new Dictionary<string, string>();
                // The "servicename" entry tells the shared redeem endpoint which operation to run.
                // Its value must stay exactly "listcataloguesredemption".
                p.Add("servicename", "listcataloguesredemption");
                // The account number is passed through unchanged. Here a null value is stored
                // rather than throwing, unlike in the sim branch.
                p.Add("accno", accNo);
                // The request is awaited first and its text is then deserialized. A failure in
                // either step lands in the catch below.
                result = DeserializeObject<CataloguesList>(await SendRequestAsync(URL_REDEEM_SERVICE, p, true, true));
            }
            catch (Exception e)
            {
                // The same conversion as on the sim path, so callers handle failures from both
                // modes in one way.
                result = await CreateResultFromException<CataloguesList>(e, false);
            }
            // Holds either the deserialized service reply or the exception-derived result, never
            // the initial null unless one of those calls itself produced null.
            return result;
        }
    }
}
