// The stand-in for the bank's servers: the know-your-customer review (/KYCReview.Service). It asks the
// customer to review when the store's "kyc" item for them is due, hands out their personal data (name,
// citizen id and date of birth from "customers", the rest from "kyc"), the address areas ("addressAreas")
// and the lists to pick from ("kycLists"), keeps each step the app stamps, and stores the reviewed data.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Kyc
    {
        const string Service = "/KYCReview.Service/";

        static JObject Item(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            return call.Bank.Find("kyc", "CustomerID", id) ?? throw new BankError("M0121", "There is no KYC record for this customer.");
        }

        // A review is due when the bank marked the record and it has not been reviewed since.
        [Route(Service + "KYCReview/CheckKYCReview")]
        static object Check(Call call)
        {
            var kyc = call.Bank.Find("kyc", "CustomerID", (string)call.Customer["CustomerID"]);
            return new { Result = kyc != null && ((bool?)kyc["ReviewDue"] ?? false) };
        }

        [Route(Service + "PersonalInfo/GetPersonalInfo")]
        static object PersonalInfo(Call call)
        {
            var customer = call.Customer;
            var kyc = Item(call);
            return new JObject
            {
                ["title"] = customer["TitleTH"],
                ["fullName"] = customer["FirstNameTH"] + " " + customer["LastNameTH"],
                ["gender"] = kyc["Gender"],
                ["nationality"] = kyc["Nationality"],
                ["dateOfBirth"] = ((string)customer["DOB"] ?? "").Replace("-", ""),
                ["citizenID"] = customer["CitizenID"],
                ["cardType"] = "01",
                ["countryCode"] = "TH",
                ["address"] = kyc["Address"]?.DeepClone(),
                ["currentAddress"] = kyc["CurrentAddress"]?.DeepClone(),
                ["workPlace"] = kyc["WorkPlace"],
                ["workAddress"] = kyc["WorkAddress"]?.DeepClone(),
                ["contactAddress"] = kyc["ContactAddress"] ?? 1,
                ["occupation"] = kyc["Occupation"],
                ["income"] = kyc["Income"],
                ["sourceOfDeposit"] = kyc["SourceOfDeposit"],
                ["openObjective"] = kyc["OpenObjective"],
            };
        }

        // Each step of the review with the data as it stands; the last one is what UpdateKYCReview stores.
        [Route(Service + "State/StampState")]
        static object StampState(Call call)
        {
            Item(call);
            var info = JObject.Parse(call["kycReviewPersonalInfo"] ?? "{}");
            call.Session.Pending["kycState"] = call["stateID"];
            call.Session.Pending["kycInfo"] = info;
            return new { Result = true };
        }

        // The address areas as the app's nested province / district / sub-district / post-code lists.
        [Route(Service + "ListKYCAddress")]
        static object Areas(Call call)
        {
            var areas = call.Bank.List("addressAreas").OfType<JObject>().ToList();
            var provinces = areas.GroupBy(a => (string)a["ProvinceId"]).Select(p => new JObject
            {
                ["ProvinceId"] = p.Key,
                ["ProvinceDescEn"] = p.First()["ProvinceEN"],
                ["ProvinceDescTh"] = p.First()["ProvinceTH"],
                ["ActiveStatus"] = 1,
                ["District"] = new JObject
                {
                    ["Districts"] = new JArray(p.GroupBy(a => (string)a["DistrictId"]).Select(d => new JObject
                    {
                        ["DistrictId"] = d.Key,
                        ["ProvinceId"] = p.Key,
                        ["DistrictDescEn"] = d.First()["DistrictEN"],
                        ["DistrictDescTh"] = d.First()["DistrictTH"],
                        ["ActiveStatus"] = 1,
                        ["SubDistrict"] = new JObject
                        {
                            ["SubDistricts"] = new JArray(d.Select(s => new JObject
                            {
                                ["SubDistrictId"] = s["SubDistrictId"],
                                ["DistrictId"] = d.Key,
                                ["SubDistrictDescEn"] = s["SubDistrictEN"],
                                ["SubDistrictDescTh"] = s["SubDistrictTH"],
                                ["ActiveStatus"] = 1,
                                ["ZipCode"] = new JObject
                                {
                                    ["ZipCode"] = new JArray(new JObject
                                    {
                                        ["ZipcodeId"] = s["PostCode"],
                                        ["Zipcode"] = s["PostCode"],
                                        ["ProvinceId"] = p.Key,
                                        ["DistrictId"] = d.Key,
                                        ["SubDistrictId"] = s["SubDistrictId"],
                                        ["ActiveStatus"] = 1,
                                    })
                                }
                            }))
                        }
                    }))
                }
            });
            return new JObject { ["Provinces"] = new JArray(provinces) };
        }

        static object Values(Call call, string list) => new JObject
        {
            ["ListValue"] = new JArray((call.Bank.Data["kycLists"]?[list] as JArray ?? new JArray()).OfType<JObject>().Select((v, i) => new JObject
            {
                ["ListOfValueID"] = v["ID"],
                ["ListOfValueType"] = list,
                ["ListOfValueName"] = v["NameEN"],
                ["ListOfValueNameTH"] = v["NameTH"],
                ["Order"] = i + 1,
            }))
        };

        [Route(Service + "MasterData/ListOccupation")]
        static object Occupations(Call call) => Values(call, "Occupation");

        [Route(Service + "MasterData/ListIncome")]
        static object Incomes(Call call) => Values(call, "Income");

        [Route(Service + "MasterData/ListOpenObjective")]
        static object OpenObjectives(Call call) => Values(call, "OpenObjective");

        [Route(Service + "MasterData/ListSourceOfDeposit")]
        static object SourcesOfDeposit(Call call) => Values(call, "SourceOfDeposit");

        // Stores what the customer reviewed (the data of the last step stamped); the review is then no longer due.
        [Route(Service + "KYCReview/UpdateKYCReview")]
        static object Update(Call call)
        {
            var kyc = Item(call);
            if (!call.Session.Pending.TryGetValue("kycInfo", out var stamped))
                throw new BankError("M0648", "The review has no data to store.");
            var info = (JObject)stamped;
            foreach (string list in new[] { "Occupation", "Income", "SourceOfDeposit", "OpenObjective" })
            {
                string value = (string)info[char.ToLowerInvariant(list[0]) + list.Substring(1)];
                if (!(call.Bank.Data["kycLists"]?[list] as JArray ?? new JArray()).Any(v => (string)v["ID"] == value))
                    throw new BankError("M0648", "The " + list + " is not one of the bank's choices.");
                kyc[list] = value;
            }
            if (info["currentAddress"] is JObject current)
                kyc["CurrentAddress"] = current;
            if (info["workAddress"] is JObject work)
                kyc["WorkAddress"] = work;
            kyc["WorkPlace"] = info["workPlace"];
            kyc["ContactAddress"] = info["contactAddress"];
            kyc["ReviewDue"] = false;
            kyc["ReviewedDate"] = DateTime.Now.ToString("s");
            call.Session.Pending.Remove("kycInfo");
            call.Bank.Save();
            return new { Result = true };
        }
    }
}
