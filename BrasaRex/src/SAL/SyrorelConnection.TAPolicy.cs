/*
 * Sends TA policy, payment, history and PDPA-consent requests for SyrorelConnection. Each request
 * method builds a parameter dictionary, sends it with the utoken header through
 * SendJsonRequestAsync or SendRequestAsync, and deserializes the reply into a result entity. Five
 * of the seven request methods check PrinoMex.Current.Mode for "sim" and return placeholder data
 * after a one-second delay instead of calling the network; TARequestPayment and
 * SubmitPDPAConsentTA have no such branch. Most failures become a result through
 * CreateResultFromException, while ListTransactionTAHistory and submitdataadd return empty
 * entities instead. A cleanup method clears the cached lastPortfolioDetailKSE field.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.SAL.WS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
	public partial class SyrorelConnection
	{
		#region Networking

		/// <summary>
		/// Sends the pre-validated policy to the TA JSON service and returns the deserialized
		/// result list, or an empty list in simulation mode.
		/// </summary>
		public async Task<SubmitPolicyResultList> SubmitPolicy(PreValidationAlvavikEntity preValidationAlvavik)
		{
			// In simulation mode the one-second delay stands in for network latency, and the
			// returned list is newly constructed with no server data in it.
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay(1000);
				return new SubmitPolicyResultList();
			}

			try
			{
				var serviceName = "SubmitPolicy";
				IDictionary<string, object> parameters = new Dictionary<string, object>();
				// The entity is passed as an object, not a string, so it is embedded in the JSON
				// request body under the key "PreValidate".
				parameters.Add("PreValidate", preValidationAlvavik);

				// The service name and the URL_TA_SERVICE endpoint select the operation on the
				// server; the utoken header is requested for this call.
				var result = await SendJsonRequestAsync(URL_TA_SERVICE, serviceName, parameters, addUtokenHeader: true);
				return DeserializeObject<SubmitPolicyResultList>(result);
			}
			catch (Exception e)
			{
				// Any exception, from the network call or from deserialization, is turned into a
				// SubmitPolicyResultList by CreateResultFromException rather than thrown to the
				// caller.
				return await CreateResultFromException<SubmitPolicyResultList>(e);
			}
		}

		/// <summary>
		/// Posts the payment fields as string key/value pairs to URL_TA and turns the raw reply
		/// into a ResultEntity, accepting either JSON or plain text.
		/// </summary>
		public async Task<ResultEntity> TARequestPayment(ParamCBSRequest request)
		{
			try
			{
				// All values are strings here, so SendRequestAsync receives flat text pairs rather
				// than a JSON object as in the JSON-service methods.
				IDictionary<string, String> parameters = new Dictionary<string, String>();
				parameters.Add("fundaccno", request.FundAccNo);
				parameters.Add("email", request.Email);
				parameters.Add("fromaccno", request.FromAccNo);
				parameters.Add("cardno", request.CardNo);
				parameters.Add("expirydate", request.ExpireDate);
				parameters.Add("refno", request.Reference);
				parameters.Add("cvv", request.CVV);
				parameters.Add("custname", request.CustName);
				// Amount is sent as text via Convert.ToString with the invariant culture, so the
				// decimal separator does not depend on device settings.
				parameters.Add("amount", Convert.ToString(request.Amount, CultureInfo.InvariantCulture));

				// If the reply is null, the StartsWith call below throws, and the catch block then
				// builds the result.
				string result = await SendRequestAsync(URL_TA, parameters, addUtokenHeader: true);
				ResultEntity FE_result = null;
				// A reply whose first character is "{" is treated as a JSON ResultEntity; anything
				// else, including a reply with leading whitespace, goes to the plain-text branch.
				if (result.StartsWith("{", StringComparison.OrdinalIgnoreCase))
				{
					FE_result = DeserializeObject<ResultEntity>(result);

					// When the JSON deserializes to null, the raw reply is kept in ResultValue and
					// the call is reported with Result = true.
					if (FE_result == null)
						FE_result = new ResultEntity() { ResultValue = result, Result = true };
				}
				else
				{
					// A plain-text reply counts as success: for example, a reply of "OK123" yields
					// ResultValue "OK123" and Result true.
					FE_result = new ResultEntity() { ResultValue = result, Result = true };
				}

				return FE_result;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e);
			}
		}

		/// <summary>
		/// Fetches the TA transaction history for a reference number, returning an empty entity in
		/// simulation mode or on any failure.
		/// </summary>
		public async Task<TransactionTAHisEntity> ListTransactionTAHistory(string refno)
		{

			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay(1000);
				return new TransactionTAHisEntity();
			}

			try
			{
				var serviceName = "ListTransactionTAHistory";
				IDictionary<string, object> parameters = new Dictionary<string, object>();
				// The reference is sent under the key "ref", not "refno".
				parameters.Add("ref", refno);

				var result = await SendJsonRequestAsync(URL_TA_SERVICE, serviceName, parameters, addUtokenHeader: true);
				return DeserializeObject<TransactionTAHisEntity>(result);
			}
			catch (Exception)
			{
				// Exceptions are swallowed here, so a caller gets the same empty entity for a
				// failed request as in simulation mode.
				return new TransactionTAHisEntity();
			}
		}


		/// <summary>
		/// Posts additional submission data for a reference number to URL_THREAD_SERVICE, naming
		/// the operation with a "servicename" field instead of a service-name argument.
		/// </summary>
		public async Task<ResultEntity> submitdataadd(string refno, PreValidationAlvavikEntity preValidation)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay(1000);
				return new ResultEntity();
			}
			try
			{
				IDictionary<string, string> parameters = new Dictionary<string, string>();
				// Because the service name travels as an ordinary parameter, it must match the
				// exact text the thread service expects.
				parameters.Add("servicename", "submitdataadd");
				parameters.Add("refno", refno);
				// The entity is serialized twice: the first call gives JSON text and the second
				// wraps that text as a quoted, escaped JSON string, so {"A":1} is sent as
				// "{\"A\":1}".
				parameters.Add("PreValidationAlvavikEntity", 
					JsonConvert.SerializeObject(JsonConvert.SerializeObject(preValidation)));
				// The reply is assumed to be JSON; a deserialization failure falls into the catch
				// block below.
				string result = await SendRequestAsync(URL_THREAD_SERVICE, parameters, addUtokenHeader: true);
				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception)
			{
				// Failures produce a default ResultEntity, the same value simulation mode returns.
				return new ResultEntity();
			}
		}

		/// <summary>
		/// Retrieves the PDPA consent form for TA; in simulation mode it deserializes a built-in
		/// JSON sample with headers, consent groups, consent items and remarks.
		/// </summary>
		public async Task<JHWConsentResultEntity> GetPDPAConsentTA()
		{
			try
			{
				// The simulation branch sits inside the try, so an error while deserializing the
				// sample JSON is also handled by CreateResultFromException.
				if (PrinoMex.Current.Mode == "sim")
				{
					await Task.Delay(1000);
					return JsonConvert.DeserializeObject<JHWConsentResultEntity>("{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มกรุงศรี </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มกรุงศรีมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มกรุงศรีจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มกรุงศรีก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มกรุงศรี และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มกรุงศรีที่<n><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มกรุงศรี\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.dalviro.com/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.dalviro.com/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มกรุงศรี เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มกรุงศรี และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มกรุงศรีเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มกรุงศรี (outsourcer) ตัวแทนของกลุ่มกรุงศรี (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มกรุงศรี (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มกรุงศรีรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}");
				}
				var serviceName = "GetConsentPDPA";
				// The request carries no parameters; the service name alone identifies the consent
				// form to the server.
				IDictionary<string, object> parameters = new Dictionary<string, object>();
				
				var result = await SendJsonRequestAsync(URL_TA_SERVICE, serviceName, parameters, addUtokenHeader: true);
				return DeserializeObject<JHWConsentResultEntity>(result);
			}
			catch (Exception e)
			{
				return await CreateResultFromException<JHWConsentResultEntity>(e);
			}
		}

		/// <summary>
		/// Sends the user's consent choices, keyed by consent type code, to the
		/// PreSubmitConsentPDPA service.
		/// </summary>
		public async Task<ResultEntity> PreSubmitPDPAConsentTA(IDictionary<string, bool> allConsentValue)
		{
			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					await Task.Delay(1000);
					return new ResultEntity()
					{
						Result = true
					};
				}
				var serviceName = "PreSubmitConsentPDPA";
				List<ConsentActionEntity> consentActionList = new List<ConsentActionEntity>();
				// Each dictionary entry becomes one ConsentActionEntity, with the key as
				// ConsentTypeCode and the boolean converted by ToYN; an empty dictionary sends an
				// empty list.
				foreach (var item in allConsentValue)
				{
						consentActionList.Add(new ConsentActionEntity()
						{
							ConsentTypeCode = item.Key,
							Action = item.Value.ToYN()
						});
				}
				// The list goes under "ConsentList", and its order follows the dictionary's
				// enumeration order.
				IDictionary<string, object> parameters = new Dictionary<string, object>()
				{
					{"ConsentList", consentActionList}
				};
				var result = await SendJsonRequestAsync(URL_TA_SERVICE, serviceName, parameters, addUtokenHeader: true);
				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e);
			}
		}

		/// <summary>
		/// Calls SubmitConsentPDPA with an empty parameter set; with no simulation check, it makes
		/// a network call in every mode.
		/// </summary>
		public async Task<ResultEntity> SubmitPDPAConsentTA()
		{
			try
			{
				var serviceName = "SubmitConsentPDPA";
				// No consent values are included in this request, unlike PreSubmitPDPAConsentTA.
				IDictionary<string, object> parameters = new Dictionary<string, object>();
				var result = await SendJsonRequestAsync(URL_TA_SERVICE, serviceName, parameters, addUtokenHeader: true);
				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e);
			}
		}

		#endregion

		#region Cleanup

		/// <summary>
		/// Drops the cached KSE portfolio detail so the next use does not see the previous value.
		/// </summary>
		public void ClearPortfolioDetailKSE()
		{
			if (lastPortfolioDetailKSE != null)
			{
				// After this method, lastPortfolioDetailKSE is null whether or not it held a value
				// before.
				lastPortfolioDetailKSE = null;
			}
		}


		#endregion
	}
}
