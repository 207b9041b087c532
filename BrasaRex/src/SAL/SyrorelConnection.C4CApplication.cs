/*
 * Submits and lists Car4Cash applications through the auto-service URL as part of
 * SyrorelConnection. Both methods first check PrinoMex.Current.Mode. In "sim" mode they wait one
 * second and deserialize a fixed JSON reply instead of calling out. Otherwise they put their
 * arguments in a parameter dictionary, pass it with an operation name to SendJsonRequestAsync and
 * deserialize the JSON it returns. On failure they differ: submitting turns the exception into a
 * ResultEntity, while listing returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Utility;
using System.Net;
using BrasaRex.DTO.AutoLoan;
using BrasaRex.Store.CCA;
using BrasaRex.ViewModels.Payment;
using BrasaRex.Settings;
using System.Security.Cryptography;
using BrasaRex.Custom.DigitalLending;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using BrasaRex.Views.DigitalLending.Car2Cash;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.AutoService;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.Views.DigitalLending.Car4Cash;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// สมัครใช้บริการ Car4Cash
        /// </summary>
        /// <returns></returns>
        public async Task<ResultEntity> C4CSubmitApplication(Car4CashDetailModel c4cModel, string code)
        {
            // In sim mode the arguments are ignored, so every call gets the same success result
            // whatever c4cModel and code hold.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The one-second wait makes the canned reply arrive with a delay similar to a real
                // request.
                await Task.Delay(1000);

                ResultEntity result;
                // The canned reply carries ErrorCode "0000" and IsError false, so callers take
                // their success path.
                string json = "{\"Result\":\"True\",\"ResultID\":\"\",\"ResultValue\":\"\",\"IsUserAndOTPLock\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"ConfirmFlow\":\"\",\"EAIErrorCode\":\"\",\"EAIErrorMessage\":\"\",\"ErrorCode\":\"0000\",\"ErrorMessage\":\"Success\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                result = DeserializeObject<ResultEntity>(json);
                return result;
            }

            try
            {
                string operation = "SubmitApplication";

                // Copies the cross-sell flag from the Car4CashCrossSellModel singleton into the
                // model before the model is serialized below. The Wait blocks until the assignment
                // has run, so the request carries the current value. If ConfirmNCB is null, the
                // error is raised here wrapped in an AggregateException and handled by the catch.
                Task.Run(() => c4cModel.ConfirmNCB.CrossSell = Car4CashCrossSellModel.Instance.IsCrossSell).Wait();
                
                // The model and the code are sent under the keys "car4CashDetailModel" and "code".
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("car4CashDetailModel", c4cModel);
                parameters.Add("code", code);

                string json = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, operation, parameters, true, true);
                // The JSON is deserialized as it stands. Error details arrive in the result's
                // fields, such as ErrorCode and IsError, rather than as an exception.
                ResultEntity result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                // Any failure from the lines above, including the wait, the request and
                // deserialization, is turned into a ResultEntity. Callers therefore receive an
                // object instead of an exception.
                ResultEntity result = await CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
            finally { }
        }
        
        /// <summary>
        /// รายการสมัครใช้บริการ Car4Cash เป็นรายการ Draft
        /// </summary>
        /// <returns></returns>
        public async Task<ListC4CApplication> C4CListApplication()
        {
            // In sim mode a fixed customer profile with ErrorCode "0000" is returned, and no draft
            // data is read.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                ListC4CApplication result;
                string json = "{\"LDAPStatus\":null,\"LDAPRegisterDate\":null,\"CustomerID\":null,\"CustomerIDAYCAP\":null,\"CIFID\":\"00000000000001\",\"CitizenID\":\"1000000000001\",\"DeviceToken\":null,\"Username\":null,\"CustNickName\":null,\"MobileNoOTP\":\"0800000000\",\"DeviceID\":null,\"OperCarrier\":null,\"MacAddress\":null,\"IMEI\":null,\"DeviceSerialNo\":null,\"DeviceModel\":null,\"DeviceBrand\":null,\"DeviceHardware\":null,\"DeviceOS\":null,\"DeviceOSVersion\":null,\"DeviceDetail\":null,\"AppVersion\":null,\"PageCode\":null,\"PageName\":null,\"Prefix\":null,\"FirstName\":null,\"LastName\":null,\"FirstNameTH\":\"สมศรี\",\"LastNameTH\":\"ใจดี\",\"FirstNameEN\":\"SOMSRI\",\"LastNameEN\":\"JAIDEE\",\"GenderSYROREL\":null,\"Email\":null,\"ProductCode\":null,\"Address\":\"อาคารตัวอย่าง99/1หมู่01ซ.ตัวอย่าง1ถ.ตัวอย่างต.บางจากอ.พระประแดง\",\"RegisChannel\":null,\"LDAPDOB\":null,\"DOB\":\"1984-01-01T00:00:00\",\"RegisDate\":null,\"LastLoginDate\":null,\"LastLoginDateBRABEDEX\":null,\"Status\":null,\"RegisType\":null,\"RetryCountPwd\":null,\"RetryCountOTP\":null,\"CustType\":null,\"CancelDate\":null,\"IsVerify\":false,\"Age\":35,\"PrefixEN\":\"MISS\",\"PrefixTH\":\"น.ส.\",\"RegisterBy\":null,\"TranRefCode\":null,\"OTPStatus\":null,\"FullName\":null,\"AccountList\":null,\"ContentID\":null,\"Password\":null,\"IsKSE\":null,\"IPAddress\":null,\"KeySessionWebSeal\":null,\"OTPStatusBRABEDEX\":0,\"MobileCountryID\":null,\"MobileCountryCode\":null,\"Gender\":\"F\",\"TempPasswordExpDate\":null,\"TempCustomerID\":null,\"UserType\":null,\"PromoteCustomerID\":null,\"RegisterByApplicationID\":null,\"ProfileImage\":null,\"ProfileImageBytes\":null,\"ProfileImageBase\":null,\"IsSetupPIN\":false,\"MyDeviceGUID\":null,\"IsTempCustomer\":null,\"PinErrorCount\":null,\"ZipCode\":\"10130\",\"ProvinceCode\":null,\"AddressType\":null,\"BizAddress\":null,\"BizZipCode\":null,\"BizProvinceCode\":null,\"BizProvince\":null,\"BizAddressType\":null,\"ProvinceName\":\"สมุทรปราการ\",\"ApplyNewsletter\":null,\"NewsletterLanguage\":null,\"PreferLanguage\":null,\"CitizenCardType\":null,\"CitizenCardTypeName\":null,\"UserCustType\":0,\"IsFBAccept\":null,\"AccountNoRM\":null,\"TransactionState\":0,\"Nationality\":\"TH\",\"Occupation\":\"E41\",\"SepAddr\":null,\"Building\":\"อาคารตัวอย่าง\",\"Group\":\"01\",\"Soi\":\"ตัวอย่าง1\",\"Road\":\"ตัวอย่าง\",\"District\":\"บางจาก\",\"Amphur\":\"พระประแดง\",\"MainAccount\":null,\"CardType\":\"01\",\"SessionID\":null,\"HomeTel\":null,\"WorkTel\":null,\"WorkPlaceBusiness\":null,\"Position\":null,\"Education\":null,\"Income\":null,\"SourceOfIncome\":\"\",\"MaritalStatus\":null,\"BusinessType\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2019-08-01T09:51:05.4461142+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2019-08-01T09:51:05.4461142+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";
                result = DeserializeObject<ListC4CApplication>(json);
                return result;
            }

            try
            {
                string operation = "ListApplication";                
                
                // Draf ID 
                string draftId = Car4CashDraftModel.Current.DraftId;
                // Reloads the draft list from Car4CashDraftHelper into the static DraftData. The
                // id read from Car4CashDraftModel.Current on the line before is then overwritten,
                // so the value sent is always DraftData.DraftId. If GetDraftList gives null,
                // reading DraftId throws and the method returns null.
                Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                draftId = Car4CashDraftModel.DraftData.DraftId;

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // The draft id is the only parameter of the ListApplication operation.
                parameters.Add("draftId", draftId);

                string json = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, operation, parameters, true, true);
                ListC4CApplication result = DeserializeObject<ListC4CApplication>(json);
                return result;
            }
            catch (Exception ex)
            {
                // Every exception, whether from draft loading, the request or deserialization,
                // becomes a null result, and the exception itself is discarded. Callers must check
                // for null before using the list.
                return null;
            }
            finally { }
        }
    }
}
