/*
 * Wraps identity-provider (NDID) onboarding calls as async methods on the partial
 * SyrorelConnection class. Each method first checks whether PrinoMex.Current.Mode is "sim". If so,
 * it waits briefly and returns canned data. Otherwise it builds a string-keyed dictionary of
 * inputs, sends it with an action name through SendJsonRequestAsync to one of two service URLs,
 * and deserializes the JSON reply into the result type. Exceptions come back as result objects
 * from CreateResultFromException instead of being thrown. Two simulation counters shared between
 * calls model OTP retries and selfie polling, so the OTP request must come before verification and
 * the selfie save before its polling.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using System;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
  public partial class SyrorelConnection
  {
    /// <summary>
    /// Sends passport data, both images and the transaction IDs in one request. Each parameter goes
    /// under a key spelled like its own name, so renaming a key changes what the server receives.
    /// Nothing is validated here, and null values are added to the dictionary as they are.
    /// </summary>
    public async Task<ResultEntity> SaveRequestPassport(int? transactionID, string guidTransactionID, string citizenID, string dateOfBirth, string passportImage, string passportFaceImage, string firstNameEN, string lastNameEN, string fullNameEN, string titleEN, string fullNameTH, string nationality, string placeOfBirth, string gender, string passportNo, string passportDateOfIssue, string passportDateOfExpiry, string passportIssuingState, string passportIssuingAuthority, string dateOfPersonalization, string serialNoOfPersonalization)
    {
      // This is an exact, case-sensitive match on "sim", and any other mode value takes the
      // network path. The simulated result is a default ResultEntity with no fields set.
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity();
      }

      try
      {
        // The timeout is raised inside the try so the finally block restores it even when the
        // request throws. Without that finally, the raised timeout would stay in effect for later
        // calls on this connection.
        SetTimeOut(300);
        string action = "SaveRequestPassport";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("transactionID", transactionID);
        input.Add("guidTransactionID", guidTransactionID);
        input.Add("citizenID", citizenID);
        input.Add("dateOfBirth", dateOfBirth);
        input.Add("passportImage", passportImage);
        input.Add("passportFaceImage", passportFaceImage);
        input.Add("firstNameEN", firstNameEN);
        input.Add("lastNameEN", lastNameEN);
        input.Add("fullNameEN", fullNameEN);
        input.Add("titleEN", titleEN);
        input.Add("fullNameTH", fullNameTH);
        input.Add("nationality", nationality);
        input.Add("placeOfBirth", placeOfBirth);
        input.Add("gender", gender);
        input.Add("passportNo", passportNo);
        input.Add("passportDateOfIssue", passportDateOfIssue);
        input.Add("passportDateOfExpiry", passportDateOfExpiry);
        input.Add("passportIssuingState", passportIssuingState);
        input.Add("passportIssuingAuthority", passportIssuingAuthority);
        input.Add("dateOfPersonalization", dateOfPersonalization);
        input.Add("serialNoOfPersonalization", serialNoOfPersonalization);
        // The passport save goes to URL_NDID_UNAUTHEN_SERVICE rather than URL_NDID_SERVICE, which
        // most IDP calls in this class use.
        string json = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        // This handler passes false explicitly as the second argument, where the other handlers
        // here rely on its default. The awaited result is produced before the finally block resets
        // the timeout.
        return await CreateResultFromException<ResultEntity>(ex, false);
      }
      finally
      {
        SetDefaultTimeOut();
      }
    }

    /// <summary>
    /// Takes no inputs: an empty dictionary is sent, so the action name alone picks the server
    /// operation. In simulation the count comes back as the string "1" in ResultValue, not as a
    /// number.
    /// </summary>
    public async Task<ResultEntity> IDPRequestStatusCount()
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity() { Result = true, ResultValue = "1" };
      }

      try
      {
        string action = "RequestStatusCount";
        IDictionary<string, object> input = new Dictionary<string, object>();
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// status is sent as given. page_index and page_size default to -1 and are forwarded unchanged,
    /// with no local paging or filtering. Simulation returns a single fixed IDPEntity whose
    /// RequestDate is taken from the clock on each call.
    /// </summary>
    public async Task<IDPList> IDPRequestStatusList(string status, int page_index = -1, int page_size = -1)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new IDPList
        {
          Result = new List<IDPEntity>
          {
            new IDPEntity
            {
              BankCode = "002",
              BankName = "ธนาคารกรุงเทพ",
              request_name = "นายสมชาย ใจดี",
              request_identifier = "1234567891011",
              request_message = "ข้อความ Request Message",
              request_ial = 2.3,
              reference_number = "123",
              RequestDate = DateTime.Now,
              ServiceMessageList = new List<string>()
              {
                "ชื่อ-นามสกุล",
                "วันเดือนปีเกิด",
                "หมายเลขบัตรประชาชน"
              },
              DataCustInfo = new OpenAccountKycEntity
              {
                TitleTH = "นาย",
                FirstNameTH = "สมชาย",
                LastNameTH = "ใจดี",
                TitleEN = "Mr.",
                FirstNameEN = "Somchai",
                LastNameEN = "Jaidee",
                CitizenID = "1234567891011",
                DOB = new DateTime(1997, 12, 27),
                Nationality = "ไทย",
                MobileNo = "099-999-9999",
                IDCardAddressFull = "เลขที่ 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                ContactAddressFull = "เลขที่ 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                OfficeAddressFull = "เลขที่ 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                GenderText = "ชาย",
                MaritalStatusText = "โสด",
                IncomeRangeText = "1,000,000-3,000,000",
                OccupationText = "นักแสดง",
                OptionText = "Y"
              }
            }
          }
        };
      }

      try
      {
        string action = "RequestStatusListV5";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("status", status);
        input.Add("page_index", page_index);
        input.Add("page_size", page_size);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<IDPList>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<IDPList>(ex);
      }
    }

    /// <summary>
    /// Sends the consent decision for a request. In simulation, any arguments produce Result true.
    /// </summary>
    public async Task<ResultEntity> IDPAcceptConsent(string refNo, string status)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity() { Result = true };
      }

      try
      {
        string action = "AcceptConsentIDPV5";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("status", status);
        input.Add("termsVersion", refNo);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// The image string is sent as it arrives, with the assurance levels and statusPage as plain
    /// strings. UpdateStatus sends the same fields except image, under a different action.
    /// </summary>
    public async Task<ResultEntity> IDPCompareImage(string refNo, string image, string iAL, string aAL, string statusPage)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity() { Result = true };
      }

      try
      {
        string action = "CompareImageV5";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("refNo", refNo);
        input.Add("iAL", iAL);
        input.Add("aAL", aAL);
        input.Add("statusPage", statusPage);
        input.Add("image", image);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// In simulation this resets ndidInvalidOtpCount, starting a fresh retry budget for
    /// IDPVerifyOTP, so it must be called before verification for the attempt count to mean
    /// anything. The simulated reply has Result false, with ResultID and ConfirmFlow set.
    /// </summary>
    public async Task<ResultEntity> IDPRequestOTP(string refNo)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        ndidInvalidOtpCount = 0;
        return new ResultEntity()
        {
          Result = false,
          ResultID = "123456",
          ConfirmFlow = 1
        };
      }

      try
      {
        string action = "IDPRequestOTPV5";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("idpReferenceNo", refNo);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// Sends the IDP reference, the OTP reference and the entered OTP together in one request.
    /// </summary>
    public async Task<ResultEntity> IDPVerifyOTP(string refNo, string otpRefNo, string otpPassword)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        // In simulation only "123456" passes. A correct OTP leaves ndidInvalidOtpCount unchanged
        // rather than resetting it.
        if (otpPassword == "123456")
        {
          return new ResultEntity()
          {
            Result = true
          };
        }
        else
        {
          // Each wrong entry raises the shared counter, and IsUnsuccessPage becomes true once the
          // counter exceeds 2. Example: after IDPRequestOTP sets it to 0, wrong tries give 1 and
          // then 2 with the flag false, and the third gives 3 with the flag true.
          ndidInvalidOtpCount++;
          return new ResultEntity()
          {
            Result = false,
            ErrorCode = "12345",
            ErrorMessage = "Invalid OTP",
            IsUnsuccessPage = ndidInvalidOtpCount > 2
          };
        }
      }

      try
      {
        string action = "IDPVerifyOTPV5";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("idpReferenceNo", refNo);
        input.Add("otpRefNo", otpRefNo);
        input.Add("otpPassword", otpPassword);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// Reads a flag from the unauthenticated service URL. Simulation returns ResultValue "N" and
    /// leaves Result at its default.
    /// </summary>
    public async Task<ResultEntity> CheckFlagPassport()
    {

      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity()
        {
          ResultValue = "N"
        };
      }
      try
      {
        string action = "CheckFlagPassport";
        IDictionary<string, object> input = new Dictionary<string, object>();
        string json = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }

    }

    /// <summary>
    /// Sends refNo, the two assurance levels and statusPage, the same fields as IDPCompareImage
    /// without the image. In simulation any arguments give Result true.
    /// </summary>
    public async Task<ResultEntity> UpdateStatus(string refNo, string iAL, string aAL, string statusPage)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity() { Result = true };
      }

      try
      {
        string action = "UpdateStatus";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("refNo", refNo);
        input.Add("iAL", iAL);
        input.Add("aAL", aAL);
        input.Add("statusPage", statusPage);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// Sends an empty input under the CheckLogin action. Simulation always answers Result true.
    /// </summary>
    public async Task<ResultEntity> CheckLogin()
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity() { Result = true };
      }

      try
      {
        string action = "CheckLogin";
        IDictionary<string, object> input = new Dictionary<string, object>();
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// Both enums are put into the dictionary as enum values, so their form in the request depends
    /// on how SendJsonRequestAsync serializes them. When the caller passes neither, they default to
    /// LoginBy.None and LoginType.PASS.
    /// </summary>
    public async Task<ResultEntity> AddOrUpdateLoginBy(LoginBy loginBy = LoginBy.None, LoginType loginType = LoginType.PASS)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity() { Result = true };
      }

      try
      {
        string action = "AddOrUpdateLoginBy";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("loginBy", loginBy);
        input.Add("loginType", loginType);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// Starts the selfie check that SaveRequestSelfieExitsinginterval then polls. In simulation it
    /// resets saveRequestSelfie2PollingCounter and, after a 2000 ms delay, returns Result false
    /// with ErrorCode "X09".
    /// </summary>
    public async Task<ResultEntity> SaveRequestSelfieExisting(int? transactionID, string guidTransactionID, string selfieFaceImage1)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(2000);
        saveRequestSelfie2PollingCounter = 0;
        return new ResultEntity()
        {
          Result = false,
          ErrorCode = "X09"
        };
      }
      try
      {
        // Raises the timeout the same way as SaveRequestPassport, and the finally block restores
        // the default on every exit path.
        SetTimeOut(300);
        string action = "SaveRequestSelfieExisting";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("transactionID", transactionID);
        input.Add("guidTransactionID", guidTransactionID);
        input.Add("selfieFaceImage2", selfieFaceImage1);
        // This is the only request in this class whose fourth argument to SendJsonRequestAsync is
        // false; every other call passes true.
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, false, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
      finally
      {
        SetDefaultTimeOut();
      }
    }

    /// <summary>
    /// Polls the selfie request by transaction ID only. It uses the same raised timeout and
    /// finally-based restore as the save.
    /// </summary>
    public async Task<ResultEntity> SaveRequestSelfieExitsinginterval(int? transactionID)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        saveRequestSelfie2PollingCounter++;
        // Calls 1 to 4 after the reset return ResultID "1" with Result unset. The fifth and later
        // calls return Result true with ResultID "9". Without a prior SaveRequestSelfieExisting,
        // the counter keeps counting from its last value.
        if (saveRequestSelfie2PollingCounter < 5)
        {
          return new ResultEntity
          {
            ResultID = "1"
          };
        }
        return new ResultEntity
        {
          Result = true,
          ResultID = "9",
          ErrorCode = "0000",
          ErrorMessage = ""
        };
      }
      try
      {
        SetTimeOut(300);
        string action = "SaveRequestSelfieExitsinginterval";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("transactionID", transactionID);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
      finally
      {
        SetDefaultTimeOut();
      }
    }
    /// <summary>
    /// Sends the action name CheckFlagOpenDeeplink to the unauthenticated URL. Simulation returns
    /// ResultValue "N" after a 1000 ms delay.
    /// </summary>
    public async Task<ResultEntity> CheckOpenDeepLink()
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(1000);
        return new ResultEntity()
        {
          ResultValue = "N"
        };
      }
      try
      {
        string action = "CheckFlagOpenDeeplink";
        IDictionary<string, object> input = new Dictionary<string, object>();
        string json = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }
    /// <summary>
    /// Same shape as CheckOpenDeepLink, but the simulated ResultValue is "Y".
    /// </summary>
    public async Task<ResultEntity> CheckOpenNDIDFlag()
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(1000);
        return new ResultEntity()
        {
          ResultValue = "Y"
        };
      }
      try
      {
        string action = "CheckOpenNDIDFlag";
        IDictionary<string, object> input = new Dictionary<string, object>();
        string json = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }


    /// <summary>
    /// consentIDP is sent as a boolean next to custID. Simulation sets ResultID and ErrorCode
    /// "0000" but leaves Result at its default.
    /// </summary>
    public async Task<ResultEntity> AddAcceptTermAndCon(string custID, bool consentIDP)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new ResultEntity
        {
          ResultID = "123456",
          ErrorCode = "0000",
          ErrorMessage = ""
        };
      }
      try
      {
        string action = "UpdateTermAndConV5";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("custID", custID);
        input.Add("consentIDP", consentIDP);
        string json = await SendJsonRequestAsync(URL_NDID_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }
    }

    /// <summary>
    /// Returns an IdentityProvideList rather than a ResultEntity, so exceptions are mapped through
    /// CreateResultFromException for that type. Simulation returns two fixed entries.
    /// </summary>
    public async Task<IdentityProvideList> ListAltTrustSource()
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        await Task.Delay(300);
        return new IdentityProvideList
        {
          Idps = new List<IdentityProvideEntity>()
          {
            new IdentityProvideEntity
            {
                IdpID = "7-11",
                IdpName = "Counter Service",
                CompanyCode = "7-11",
                MarketingNameEN = "Service Point of 7-Eleven",
                MarketingNameTH =  "จุดให้บริการของ 7-11"
            },
            new IdentityProvideEntity
            {
                IdpID = "ThaiVans",
                IdpName = "SYROREL Counter Service",
                CompanyCode = "ThaiVans",
                MarketingNameEN = "Service Point of SYROREL",
                MarketingNameTH = "จุดให้บริการของ ธนาคารตัวอย่าง"
            }
          }
        };
      }
      try
      {
        string action = "ListAlternativeChannel";
        IDictionary<string, object> input = new Dictionary<string, object>();
        string json = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, action, input, true, true);
        return DeserializeObject<IdentityProvideList>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<IdentityProvideList>(ex);
      }
    }

    /// <summary>
    /// Records the chosen alternative channel, by name and code, against the transaction. Unlike
    /// the other simulated methods, its simulation branch returns at once with no delay.
    /// </summary>
    public async Task<ResultEntity> SelectedALTTS(int? transactionID, string guidTransactionID, string altName, string altCode)
    {
      if (PrinoMex.Current.Mode == "sim")
      {
        return new ResultEntity() { Result = true };
      }
      try
      {
        string action = "SelectedALTTS";
        IDictionary<string, object> input = new Dictionary<string, object>();
        input.Add("transactionID", transactionID);
        input.Add("guidTransactionID", guidTransactionID);
        input.Add("altName", altName);
        input.Add("altCode", altCode);
        string json = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, action, input, true, true);
        return DeserializeObject<ResultEntity>(json);
      }
      catch (Exception ex)
      {
        return await this.CreateResultFromException<ResultEntity>(ex);
      }

    }

  }

}
