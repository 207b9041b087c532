/*
 * Fetches a customer's privilege details and drives a KYC review through three calls: checking the
 * review, loading personal info and stamping a review state. Every method first compares
 * PrinoMex.Current.Mode with "sim". In that mode it returns a result built in code and makes no
 * network call. Otherwise it fills an inputs dictionary, sends it with SendJsonRequestAsync to a
 * service base URL plus an endpoint path, and deserializes the JSON reply into its return type.
 * Exceptions from sending or parsing go to CreateResultFromException, and the result it gives
 * back, of the same type, is returned. UpdateKYCStates takes a KYCReviewPersonalInfo, the same
 * type that GetKYCPersonalInfo returns.
 */
using BrasaRex.CustomView;
using BrasaRex.CustomView.MiniProfile;
using BrasaRex.DTO;
using BrasaRex.DTO.KYCReview;
using BrasaRex.LocalDB;
using BrasaRex.Util;
using BrasaRex.Views.EContact;
using BrasaRex.Views.ExtraContent;
using BrasaRex.Views.KSE.Feature.Model;
using BrasaRex.Views.Login;
using BrasaRex.Views.MyFund;
using BrasaRex.Views.NC.Features.Model;
using BrasaRex.Views.NLP.Features.Model;
using BrasaRex.Views.NLP.Features.View;
using BrasaRex.Views.ProfileNetTPlusMaster.FormMinilPort.Model;
using BrasaRex.Views.Splash;
using BrasaRex.Views.TradingAccount;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using BrasaRex.Views.RENVILIA.Feature.Model;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        public async Task<RenviliaAllCustomerDetailNew> GetAllCustomerPrivilegeNew()
        {
            // The mode check comes before the try block, so the "sim" branch is outside the
            // exception handling below.
            if (PrinoMex.Current.Mode == "sim")
            {
                // This branch waits 500 ms before it returns. The other "sim" branches in this
                // class return at once.
                await Task.Delay(500);
                var jsonData = "{\"CustomerInfo\":{\"id\":156,\"nationality\":\"th\",\"address\":\"123 ม.07 ต.แพรกษา อ.เมืองสมุทรปราการ สมุทรปราการ 10280\",\"annual_tier\":\"30MB\",\"flight_tier\":150,\"airport_tier\":30,\"Last4digit\":\"01135301\"},\"FlightPrivilege\":{\"en\":{\"banner\":\"https://uat.bank.example/bank/getmedia/73c9b895-1ada-4802-9bb5-e1b55614fc7a/375x200_KSE-Movie_1.png.aspx?width=375&height=200&ext=.png\",\"detail_subject\":\"รอยัลเฟิส\",\"details\":[{\"header\":\"You are eligible for Worldwide Destinations\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"}],\"con_subject\":\"Terms & Conditions test null\",\"conditions\":[{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"}]},\"th\":{\"banner\":\"https://uat.bank.example/bank/getmedia/73c9b895-1ada-4802-9bb5-e1b55614fc7a/375x200_KSE-Movie_1.png.aspx?width=375&height=200&ext=.png\",\"detail_subject\":\"อัพเกรดชั้นโดยสาร\",\"details\":[{\"header\":\"3\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"}],\"con_subject\":\"1อัพเกรดชั้นโดยสาร\",\"conditions\":[{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"},{\"header\":\"1\",\"info\":\"1\"}]}},\"AirportList\":[{\"id\":7,\"name\":\"Royal First Lounge\",\"detail\":\"2 times/year\r\nat Suvarnabhumi Airport\",\"image_url\":\"https://uat.bank.example/bank/getmedia/98a3edf1-4336-4956-afee-82b7c8d96aff/RF_Bank(No-Banner).jpg.aspx?width=750&height=398&ext=.jpg\",\"has_sub_content\":false},{\"id\":9,\"name\":\"Dragon Pass\",\"detail\":\"4 times/year\r\nat lounges worldwide via Dragon Pass\",\"image_url\":\"https://uat.bank.example/bank/getmedia/0a6f6d8c-8ccb-4a21-a54d-973ef1ffe912/Dargon-1000_1.jpg.aspx?width=1000&height=542&ext=.jpg\",\"has_sub_content\":false}],\"PrivilegeMenu\":{\"id\":156,\"cif_no\":\"0000000\",\"last4digit\":\"01135301\",\"airportlounge\":1,\"flightupgrade\":1,\"Quaterly\":1},\"IdentifyCustomerResponse\":{\"data\":{\"token\":\"TOKEN_PLACEHOLDER\",\"expiresIn\":7200,\"WebViewURL\":\"https://uat.bank.example/bank/th/KSE-Redemption-v2/TokenAuthen.html\",\"ImageURL\":\"https://mobile-uat.bank.example/APP.SIT11/Main.Service/resource/kseimages/QuarterlyCoverPage.png\"},\"error\":null}}";
                return DeserializeObject<RenviliaAllCustomerDetailNew>(jsonData);
            }

            try
            {
                // The values are strings here. The KYC methods below use object-valued
                // dictionaries, which let them send nested objects.
                IDictionary<string, string> inputs = new Dictionary<string, string>();
                // The only request parameter is the current language, sent under the key
                // "culture".
                inputs.Add("culture", PrinoMex.Current.Language);

                // Unlike the KYC calls, this request goes to the URL_KSE_SERVICE base with the
                // "customer/detailAll-v2" path.
                var jsonData = await SendJsonRequestAsync(URL_KSE_SERVICE, "customer/detailAll-v2", inputs,
                    true, true);

                return DeserializeObject<RenviliaAllCustomerDetailNew>(jsonData);
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown by DeserializeObject, not only those from
                // the request. In every case false is passed as the second argument.
                return await CreateResultFromException<RenviliaAllCustomerDetailNew>(ex, false);
            }
        }

        public async Task<ResultEntity> CheckKYCReview()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This result sets Result to true along with ErrorCode "0000". The "sim" result of
                // UpdateKYCStates leaves Result unset.
                return new ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000",
                    ErrorMessage = "Successful",
                };
            }

            try
            {
                // The dictionary stays empty, so the check request carries no parameters of its
                // own.
                IDictionary<string, object> inputs = new Dictionary<string, object>();

                string endpoint = "KYCReview/CheckKYCReview";

                // All three KYC calls go to URL_KYC_REVIEW_SERVICE and differ only in the endpoint
                // path and the inputs.
                var jsonData = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, endpoint, inputs,
                    true, true);

                return DeserializeObject<ResultEntity>(jsonData);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        public async Task<KYCReviewPersonalInfo> GetKYCPersonalInfo()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Address, CurrentAddress and WorkAddress are filled with identical values.
                // ContactAddress is set to AddressType.Address.
                return new KYCReviewPersonalInfo
                {
                    Title = "นางสาว",
                    FullName = "สมหญิง ใจดี",
                    Gender = "หญิง",
                    Nationality = "ไทย",
                    DateOfBirth = "22 กรกฎาคม 1980",
                    CitizenID = "1123412345121",
                    CardType = "01",
                    Address = new KYCAddress
                    {
                        AddressNo = "12/02",
                        Road = "พระราม 2",
                        SubDistrict = "บางโพงพาง",
                        District = "ทุ่งครุ",
                        Province = "กรุงเทพฯ",
                        PostCode = "10140",
                    },
                    CurrentAddress = new KYCAddress
                    {
                        AddressNo = "12/02",
                        Road = "พระราม 2",
                        SubDistrict = "บางโพงพาง",
                        District = "ทุ่งครุ",
                        Province = "กรุงเทพฯ",
                        PostCode = "10140",
                    },
                    WorkAddress = new KYCAddress
                    {
                        AddressNo = "12/02",
                        Road = "พระราม 2",
                        SubDistrict = "บางโพงพาง",
                        District = "ทุ่งครุ",
                        Province = "กรุงเทพฯ",
                        PostCode = "10140",
                    },
                    WorkPlace = "บริษัท ตัวอย่าง จำกัด",
                    ContactAddress = AddressType.Address,
                    ErrorCode = "0000",
                    ErrorMessage = "Successful",
                };
            }

            try
            {
                // As in CheckKYCReview, the request is sent with no parameters.
                IDictionary<string, object> inputs = new Dictionary<string, object>();

                string endpoint = "PersonalInfo/GetPersonalInfo";

                var jsonData = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, endpoint, inputs,
                    true, true);

                // The reply is deserialized straight into KYCReviewPersonalInfo. That type also
                // carries ErrorCode and ErrorMessage, as the "sim" branch shows.
                return DeserializeObject<KYCReviewPersonalInfo>(jsonData);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<KYCReviewPersonalInfo>(ex, false);
            }
        }

        public async Task<ResultEntity> UpdateKYCStates(KYCReviewSessionState state, KYCReviewPersonalInfo info)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Only ErrorCode and ErrorMessage are set, so Result keeps whatever default
                // ResultEntity gives it.
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Successful",
                };
            }

            try
            {
                IDictionary<string, object> inputs = new Dictionary<string, object>();
                // The enum is sent as the decimal text of its numeric value. For example, a state
                // whose value is 3 is sent as "3", a string and not a JSON number.
                inputs.Add("stateID", ((int)state).ToString());
                // The whole info object is placed in the dictionary as a nested value. This is
                // possible because the dictionary holds objects rather than strings.
                inputs.Add("kycReviewPersonalInfo", info);
                string endpoint = "State/StampState";

                var jsonData = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, endpoint, inputs,
                    true, true);

                return DeserializeObject<ResultEntity>(jsonData);
            }
            catch (Exception ex)
            {
                // Failures here follow the same pattern as the other methods. A ResultEntity built
                // from the exception is returned in place of the server reply.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
