/*
 * Fetches and updates the user's insurance data: policy lists, policy details, terms consent,
 * deleting a displayed policy, company contact info, the manual add-policy steps with OTP, the
 * company list and banners. Every network method builds a form dictionary whose "servicename" key
 * names the server operation, adds its own fields, and posts it with SendRequestAsync. The reply
 * string is turned into the method's DTO by DeserializeObject. Any exception thrown inside a try
 * block is turned into a DTO of the same type by CreateResultFromException, so these calls report
 * failure through their return value and do not throw. When PrinoMex.Current.Mode equals "sim",
 * most methods return hard-coded objects instead of calling the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Resources;
using System.Net.Http;
using Xamarin.Essentials;
using Newtonsoft.Json;
using BrasaRex.Utils;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
	public partial class SyrorelConnection
    {
		#region Methods
		/// <summary>
		/// Returns the user's policy list: fixed sample entries in "sim" mode, otherwise the
		/// server's reply to the "InsuranceList" operation.
		/// </summary>
		public async Task<InsuranceListEntity> GetInsuranceList()
		{
			int tenK = 1000 * 100; // 100,000
			int hunK = 1000 * 1000; // 1,000,000
			int mill = 1000 * 1000 * 5; // 5,000,000
			// This one is a long because 99,999,999,999 exceeds int.MaxValue (2,147,483,647), so
			// coverage must accept a long value.
			long tenM = 99999999999; // 99,999,999,999
			int int_frames = 9999; // 9999 

			var response = new InsuranceListEntity();
			// The sim branch sits outside the try block, so an exception while building the sample
			// data reaches the caller instead of going through CreateResultFromException.
			if (PrinoMex.Current.Mode == "sim")
			{

				response.count = 4;

				var insure1 = new InsuranceEntity
				{
					policyNo = "4567/231",
					companyCode = "AAGI",
					policyNameTH = "garmebex ประกันอุบัติเหตุ",
					policyNameEN = "Dalviro Personal accident",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2020, 11, 20),
					category = "non-life",
					coverage = tenK,
				};
				var insure2 = new InsuranceEntity
				{
					policyNo = "00407521",
					companyCode = "AIA",
					policyNameEN = "Dalviro Unit Link",
					policyNameTH = "garmebexยูนิทลิ้งค์",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2050, 11, 20),
					category = "unitlink",
					coverage = hunK,
					companyNameTH = "abc1234"
				};
				var insure3 = new InsuranceEntity
				{
					policyNo = "T7850002",
					companyCode = "AZAY",
					category = "life",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2032, 11, 20),
					policyNameTH = "garmebex คุ้มสบาย 13/5",
					coverage = mill,
					policyNameEN = "Dalviro koomsabuy 13/5",
					companyNameTH = "abc1234"
				};
				// No startDate or endDate is set here, so this entry keeps whatever defaults
				// InsuranceEntity gives those fields. It also carries the largest coverage, tenM,
				// and the longest Thai name in the list.
				var insure4 = new InsuranceEntity
				{
					policyNo = "012345",
					companyCode = "CHUBB",
					category = "unitlink",
					policyNameTH = "ประกันอุบัติเหตุกลุ่ม แบบมีค่ารักษาพยาบาล+บัตรค่ารักษาพยาบาล (ข้อเสนอพิเศษ)",
					coverage = tenM,
					policyNameEN = "Ayudhya Personal Accidental for Labor Credit Protection 24 months",
					companyNameTH = "abc1234"
				};
				// insure5 to insure9 share names, dates and a coverage of 9999, and differ in
				// policyNo length (20, 15, 16, 17, 18 characters) and companyCode. insure7 and
				// insure9 both use "TIP", so companyCode is not unique within the list.
				var insure5 = new InsuranceEntity
				{
					policyNo = "01234567890123456789",
					companyCode = "SEG",
					policyNameTH = "garmebex สบายใจ 1022/6",
					policyNameEN = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz123456789012345678901234567890",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2025, 11, 20),
					category = "life",
					coverage = int_frames,
					companyNameTH = "abc1234"
				};
				var insure6 = new InsuranceEntity
				{
					policyNo = "012345678901234",
					companyCode = "ALVAVIK",
					policyNameTH = "garmebex สบายใจ 1022/6",
					policyNameEN = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz123456789012345678901234567890",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2025, 11, 20),
					category = "life",
					coverage = int_frames,
					companyNameTH = "abc1234"
				};
				var insure7 = new InsuranceEntity
				{
					policyNo = "0123456789012345",
					companyCode = "TIP",
					policyNameTH = "garmebex สบายใจ 1022/6",
					policyNameEN = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz123456789012345678901234567890",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2025, 11, 20),
					category = "life",
					coverage = int_frames,
					companyNameTH = "abc1234"
				};
				var insure8 = new InsuranceEntity
				{
					policyNo = "01234567890123456",
					companyCode = "TL",
					policyNameTH = "garmebex สบายใจ 1022/6",
					policyNameEN = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz123456789012345678901234567890",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2025, 11, 20),
					category = "life",
					coverage = int_frames,
					companyNameTH = "abc1234"
				};
				var insure9 = new InsuranceEntity
				{
					policyNo = "012345678901234567",
					companyCode = "TIP",
					policyNameTH = "garmebex สบายใจ 1022/6",
					policyNameEN = "abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz123456789012345678901234567890",
					startDate = new DateTime(2019, 11, 20),
					endDate = new DateTime(2025, 11, 20),
					category = "life",
					coverage = int_frames,
					companyNameTH = "abc1234"
				};
				// Entries are appended in order 1 to 9, and the returned list keeps that order.
				response.InsuranceList.Add(insure1);
				response.InsuranceList.Add(insure2);
				response.InsuranceList.Add(insure3);
				response.InsuranceList.Add(insure4);
				response.InsuranceList.Add(insure5);
				response.InsuranceList.Add(insure6);
				response.InsuranceList.Add(insure7);
				response.InsuranceList.Add(insure8);
				response.InsuranceList.Add(insure9);
				// count is recomputed from the list after all adds, so the earlier value of 4 is
				// replaced by 9.
				response.count = response.InsuranceList.Count();
				return response;
			}

			try
			{
				// Each key is added once; Dictionary.Add throws ArgumentException on a repeated
				// key, and that would surface through the catch below.
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "InsuranceList");
				// The app version is sent with the list request only; the other operations in this
				// class do not send it.
				postData.Add("checkAppVersion", PrinoMex.Version);
				
				// The URL is plain concatenation of ServerUrl, ServicePath and InsuranceProxy with
				// no separator added, so each part must supply its own slashes.
				// ConfigureAwait(false) lets the rest of the method run off the caller's
				// synchronization context.
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				// A reply that cannot be parsed throws here and is handled by the catch like a
				// network failure.
				return this.DeserializeObject<InsuranceListEntity>(str);
			}
			catch (Exception ex)
			{
				// The false flag is passed the same way by every method in this class.
				return await this.CreateResultFromException<InsuranceListEntity>(ex, false);
			};

		}

		/// <summary>
		/// Returns one policy's details by policy number and company code. In "sim" mode, sample
		/// data is built for several known numbers before the request code.
		/// </summary>
		public async Task<PolicyEntity> GetPolicyDetail(string policyNO, string companyCode)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				// This is the only sim case that returns at once. Its PolicyEntity holds amounts
				// as strings such as "100000.00" and holds one RiderDisplayEntity.
				if (policyNO == "4567/231")
				{
					// The amounts add up: premium 2000.00 plus lastRiderPremium 1000.00 gives
					// lastTotalPremium 3000.00.
					var insurancePolicy1 = new PolicyEntity
					{
						companyCode = "AAGI",
						companyNameEN = "Allianz Ayudhya",
						companyNameTH = "อลิอันซ์ อยุธยา ประกันภัย",
						policyNameTh = "garmebex ประกันอุบัติเหตุ",
						policyNameEn = "Dalviro Personal accident",
						policyNo = "4567/231",
						coverage = "100000.00",
						paymentModeTH = "รายปี",
						paymentModeEN = "Annual",
						premium = "2000.00",
						paymentMethodDescTH = "เงินสด",
						paymentMethodDescEN = "Cash",
						policyStatusEn = "Active",
						policyStatusTh = "คุ้มครอง",
						lastRiderPremium = "1000.00",
						lastTotalPremium = "3000.00",
					};
					var riderEntity = new RiderDisplayEntity
					{
						riderNameTh = "ขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขข",
						riderNameEn = "Payor Benefit",
						riderProtectionCoverage = "150000.00",
						riderPremium = "1500.00",
						riderStatus = "A"
					};
					insurancePolicy1.riderList.Add(riderEntity);
					return insurancePolicy1;
				}
				if (policyNO == "00407521")
				{
					// PolicyDetailEntity holds amounts as numbers (coverage 1000000, premium
					// 15000), unlike the string amounts of PolicyEntity above, and adds payment
					// dates, mode and method codes.
					var insurancePolicy2 = new PolicyDetailEntity();
					insurancePolicy2.companyCode = "AIA";
					insurancePolicy2.companyNameEN = "AIA";
					insurancePolicy2.companyNameTH = "เอไอเอ ประเทศไทย";
					insurancePolicy2.policyNameTh = "garmebexยูนิทลิ้งค์";
					insurancePolicy2.policyNameEn = "Dalviro Unit Link";
					insurancePolicy2.policyNo = "00407521";
					insurancePolicy2.policyStatus = "Active";
					insurancePolicy2.asOfDate = DateTime.Now;
					insurancePolicy2.startDate = new DateTime(2019, 11, 20);
					insurancePolicy2.endDate = new DateTime(2050, 11, 20);
					insurancePolicy2.coverage = 1000000;
					insurancePolicy2.lastPaymentDate = new DateTime(2019, 11, 20);
					insurancePolicy2.transactionType = "PAYMENT";
					insurancePolicy2.nextPremiumPaymentDate = new DateTime(2020, 11, 20);
					insurancePolicy2.paymentTerm = "6";
					insurancePolicy2.paymentMode = "A";
					insurancePolicy2.paymentModeTH = "รายปี";
					insurancePolicy2.paymentModeEN = "Annual";
					insurancePolicy2.premium = 15000;
					insurancePolicy2.policyPaidYR = 1;
					insurancePolicy2.paymentMethod = "CC";
					insurancePolicy2.paymentMethodDescTH = "บัตรเครดิต";
					insurancePolicy2.paymentMethodDescEN = "Credit Card";
					insurancePolicy2.timeModeOfPMT = 1;
					insurancePolicy2.policyStatusEn = "Active";
					insurancePolicy2.policyStatusTh = "คุ้มครอง";
					insurancePolicy2.category = "lifeinsurance";

				}

				if (policyNO == "T7850002")
				{
					var insurancePolicy3 = new PolicyDetailEntity();
					insurancePolicy3.companyCode = "AZAY";
					insurancePolicy3.companyNameEN = "Allianz Ayudhya Assurance";
					insurancePolicy3.companyNameTH = "อลิอันซ์ อยุธยา ประกันชีวิต";
					insurancePolicy3.policyNameTh = "garmebex คุ้มสบาย 13/5";
					insurancePolicy3.policyNameEn = "Dalviro koomsabuy 13/5";
					insurancePolicy3.policyNo = "T7850002";
					insurancePolicy3.policyStatus = "Active";
					insurancePolicy3.asOfDate = DateTime.Now;
					insurancePolicy3.startDate = new DateTime(2018, 11, 20);
					insurancePolicy3.endDate = new DateTime(2031, 11, 20);
					insurancePolicy3.coverage = 5000000;
					insurancePolicy3.lastPaymentDate = new DateTime(2019, 11, 20);
					insurancePolicy3.transactionType = "PAYMENT";
					insurancePolicy3.nextPremiumPaymentDate = new DateTime(2020, 11, 20);
					insurancePolicy3.paymentTerm = "5";
					insurancePolicy3.paymentMode = "M";
					insurancePolicy3.paymentModeTH = "รายเดือน";
					insurancePolicy3.paymentModeEN = "Monthly";
					insurancePolicy3.premium = 20000;
					// 2m is a decimal literal. Other branches assign int literals to the same
					// fields, which convert implicitly, so these fields take decimal values.
					insurancePolicy3.policyPaidYR = 2m;
					insurancePolicy3.paymentMethod = "CSH";
					insurancePolicy3.paymentMethodDescTH = "เงินสด";
					insurancePolicy3.paymentMethodDescEN = "Cash";
					insurancePolicy3.timeModeOfPMT = 2m;
					insurancePolicy3.policyStatusEn = "Active";
					insurancePolicy3.policyStatusTh = "คุ้มครอง";
					insurancePolicy3.category = "nonlifeinsurance";
				}

				if (policyNO == "0123456")
				{
					var insurancePolicy4 = new PolicyDetailEntity();
					insurancePolicy4.companyCode = "CHUBB";
					insurancePolicy4.companyNameEN = "THAI LIFE INSURANCE";
					insurancePolicy4.companyNameTH = "บมจ.ไทยประกันชีวิต";
					insurancePolicy4.policyNameTh = "garmebex สมาร์ท ซีเคียว ไลฟ์ 20/7";
					insurancePolicy4.policyNameEn = "Dalviro Smart Secure Life 20/7";
					insurancePolicy4.policyNo = "80000001";
					insurancePolicy4.policyStatus = "Active";
					insurancePolicy4.asOfDate = DateTime.Now;
					insurancePolicy4.startDate = DateTime.Now;
					insurancePolicy4.endDate = DateTime.Now;
					insurancePolicy4.coverage = 200000;
					insurancePolicy4.lastPaymentDate = DateTime.Now;
					insurancePolicy4.transactionType = "PAYMENT";
					insurancePolicy4.nextPremiumPaymentDate = DateTime.Now;
					insurancePolicy4.paymentTerm = "6";
					insurancePolicy4.paymentMode = "M";
					insurancePolicy4.paymentModeTH = "รายเดือน";
					insurancePolicy4.paymentModeEN = "Monthly";
					insurancePolicy4.premium = 2000;
					insurancePolicy4.policyPaidYR = 1;
					insurancePolicy4.paymentMethod = "CSH";
					insurancePolicy4.paymentMethodDescTH = "เงินสด";
					insurancePolicy4.paymentMethodDescEN = "Cash";
					insurancePolicy4.timeModeOfPMT = 2;
					insurancePolicy4.policyStatusEn = "Active";
					insurancePolicy4.policyStatusTh = "คุ้มครอง";
					insurancePolicy4.category = "lifeinsurance";

				}

				// This sample has paymentMode "SP" (single premium) and four riders, and is built
				// whenever mode is "sim", after the number checks above.
				var insurancePolicy5 = new PolicyDetailEntity();
				insurancePolicy5.companyCode = "ALVAVIK";
				insurancePolicy5.companyNameEN = "THAI LIFE INSURANCE";
				insurancePolicy5.companyNameTH = "บมจ.ไทยประกันชีวิต";
				insurancePolicy5.policyNameTh = "ประกันอุบัติเหตุกลุ่ม แบบมีค่ารักษาพยาบาล+บัตรค่ารักษาพยาบาล (ข้อเสนอพิเศษ)";
				insurancePolicy5.policyNameEn = "Ayudhya Personal Accidental for Labor Credit Protection 24 months";
				insurancePolicy5.policyNo = "80000001";
				insurancePolicy5.policyStatus = "Active";
				insurancePolicy5.asOfDate = DateTime.Now;
				insurancePolicy5.startDate = DateTime.Now;
				insurancePolicy5.endDate = DateTime.Now;
				insurancePolicy5.coverage = 200000;
				insurancePolicy5.lastPaymentDate = DateTime.Now;
				insurancePolicy5.transactionType = "PAYMENT";
				insurancePolicy5.nextPremiumPaymentDate = DateTime.Now;
				insurancePolicy5.paymentTerm = "6";
				insurancePolicy5.paymentMode = "SP";
				insurancePolicy5.paymentModeTH = "ชำระเบี้ยครั้งเดียว";
				insurancePolicy5.paymentModeEN = "Single premium";
				insurancePolicy5.premium = 2000;
				insurancePolicy5.policyPaidYR = 1;
				insurancePolicy5.paymentMethod = "CSH";
				insurancePolicy5.paymentMethodDescTH = "เงินสด";
				insurancePolicy5.paymentMethodDescEN = "Cash";
				insurancePolicy5.timeModeOfPMT = 2;
				insurancePolicy5.policyStatusEn = "Active";
				insurancePolicy5.policyStatusTh = "คุ้มครอง";
				insurancePolicy5.category = "lifeinsurance";

				// No properties are set on this rider, so riderList gets one entry that has only
				// default values.
				var riderEntity1 = new RiderEntity();

				var riderEntity2 = new RiderEntity
				{

					riderNameTh = "ขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขขข",
					riderNameEn = "Payor Benefit",
					riderProtectionCoverage = 150000,
					riderPremium = 1500,
					riderStatus = "A"
				};
				var riderEntity3 = new RiderEntity
				{

					riderNameTh = "สัญญาเพิ่มเติมการประกันอุบัติเหตุคุ้มครองการเสียชีวิต 90/5",
					riderNameEn = "Accidental Death Benefit",
					riderProtectionCoverage = 100000,
					riderPremium = 1000,
					riderStatus = "A"
				};
				// Unlike the two riders above with status "A", this one has status "CL" and a
				// premium of 20. The list therefore mixes rider statuses.
				var riderEntity4 = new RiderEntity
				{

					riderNameTh = "สัญญาเพิ่มเติมการประกันอุบัติเหตุคุ้มครองการเสียชีวิต 90/5",
					riderNameEn = "Accidental Death Benefit",
					riderProtectionCoverage = 200000,
					riderPremium = 20,
					riderStatus = "CL"
				};
				insurancePolicy5.riderList.Add(riderEntity1);
				insurancePolicy5.riderList.Add(riderEntity2);
				insurancePolicy5.riderList.Add(riderEntity3);
				insurancePolicy5.riderList.Add(riderEntity4);
			}
			// Sim-mode code that does not return reaches this request as well.
			try
			{
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "PolicyDetail");
				// policyNO and companyCode go into the form exactly as the caller passed them,
				// with no checks. A null is stored as a value, which Dictionary allows.
				postData.Add("policyNo", policyNO);
				postData.Add("companyCode", companyCode);
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<PolicyEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<PolicyEntity>(ex, false);
			};

		}

		/// <summary>
		/// Sends the user's terms consent under "UpdateTC". Ischeck defaults to false, and
		/// bool.ToString sends it as "True" or "False" with a capital first letter. This method has
		/// no sim branch, so it always calls the server.
		/// </summary>
		public async Task<ResultEntity> UpdateTermAndConInsurance(string consentStatus,bool Ischeck = false)
		{

			try
			{
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "UpdateTC");
				postData.Add("consentStatus", consentStatus);
				postData.Add("isCheck", Ischeck.ToString());
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<ResultEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<ResultEntity>(ex, false);
			};

		}

		/// <summary>
		/// Posts only the "NotShowAgain" operation name with no other fields, and returns the
		/// server's ResultEntity. It has no sim branch either.
		/// </summary>
		public async Task<ResultEntity> NotShowAgainTermAndConInsurance()
		{

			try
			{
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "NotShowAgain");
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<ResultEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<ResultEntity>(ex, false);
			};

		}

		/// <summary>
		/// Asks the server to remove a displayed policy, identified by policy number and company
		/// code, in that parameter order.
		/// </summary>
		public async Task<ResultEntity> DeleteDisplayInsurance(string policyNo,string companyCode)
		{

			try
			{
				// Here the sim check is inside the try block. It waits one second and reports
				// success without contacting the server.
				if (PrinoMex.Current.Mode == "sim")
				{
					await Task.Delay(1000);
					return new ResultEntity { Result = true };
				}
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "DeletePolicy");
				postData.Add("policyNo", policyNo);
				postData.Add("companyCode", companyCode);
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<ResultEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<ResultEntity>(ex, false);
			};

		}

		/// <summary>
		/// Fetches contact content for one insurance company under "getinsuranceContactInfo".
		/// </summary>
		public async Task<WebContentEntity> GetCompanyContactInfo(string companyCode)
		{	

			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					// In sim mode the caller gets an empty WebContentEntity after one second, so
					// any field it reads keeps its default.
					await Task.Delay(1000);
					return new WebContentEntity();
				}
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "getinsuranceContactInfo");
				postData.Add("companyCode", companyCode);
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<WebContentEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<WebContentEntity>(ex, false);
			};

		}

		/// <summary>
		/// Asks the server whether a policy exists for manual adding. The parameters are
		/// companyCode then policyNo, the reverse of DeleteDisplayInsurance, so positional callers
		/// must watch the order.
		/// </summary>
		public async Task<InsuranceEntity> CheckManualAddInsurance(string companyCode,string policyNo)
		{

			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					await Task.Delay(1000);
					// The sim reply ignores both arguments and always reports hasPolicy true for
					// policy "1234567".
					return new InsuranceEntity { hasPolicy = true,policyNo = "1234567",categoryTH = "Life Insurance",categoryEN = "Life Insurance" };
				}
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "CheckPolicyNo");
				postData.Add("policyNo", policyNo);
				postData.Add("companyCode", companyCode);
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<InsuranceEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<InsuranceEntity>(ex, false);
			};

		}

		/// <summary>
		/// Requests an OTP for the manual add-policy flow.
		/// </summary>
		public async Task<ResultEntity> GetOtpManualAddPolicy()
		{

			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					// No delay here; because the method is async, this path returns a task that
					// has already completed.
					return new ResultEntity { Result = true ,ResultValue = "1234"};
				}
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "getotpmanualaddinsurance");
				// This posts to the URL_Insurance_SERVICE field instead of the URL built from
				// ServerUrl, ServicePath and InsuranceProxy that the other operations use.
				var str = await SendRequestAsync(URL_Insurance_SERVICE, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<ResultEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<ResultEntity>(ex, false);
			};

		}

		/// <summary>
		/// Sends the entered OTP together with the policy number and company code under
		/// "confirmotpmanualaddinsurance", to the same URL_Insurance_SERVICE endpoint as
		/// GetOtpManualAddPolicy.
		/// </summary>
		public async Task<ResultEntity> ConfirmOtpManualAddPolicy(string otpPassword, string policyNo,string companyCode)
		{

			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					// The sim reply does not look at otpPassword, so any input gives Result true.
					return new ResultEntity { Result = true, ResultValue = "1234" };
				}
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "confirmotpmanualaddinsurance");
				postData.Add("otpPassword", otpPassword);
				postData.Add("policyNo", policyNo);
				postData.Add("companyCode", companyCode);
				var str = await SendRequestAsync(URL_Insurance_SERVICE, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<ResultEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<ResultEntity>(ex, false);
			};

		}

		/// <summary>
		/// Returns the companies offered when a policy is added by hand, under "CompanyManualAdd".
		/// </summary>
		public async Task<InsuranceCompanyList> GetListCompanyManualAdd()
		{

			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					var test = new InsuranceCompanyList();
					// The list is created explicitly before items are added, so the sim path never
					// depends on InsuranceCompanyList creating one itself.
					test.insuranceCompanyList = new List<InsuranceCompanyEntity>();
					var insuranceCompany1 = new InsuranceCompanyEntity
					{
						companyCode = "aagi",
						companyNameEN = "Allianz Ayudhya General Insurance",
						companyNameTH = "บ. อลิอันซ์ อยุธยา ประกันภัย",
						insuranceGroup = InsuranceGroup.NonLifeInsurance
					};
					// A company can appear more than once, once per insuranceGroup. "aia" and
					// "azay" each have three entries, so an entry is identified by code plus
					// group, not by code alone.
					var insuranceCompany2 = new InsuranceCompanyEntity
					{
						companyCode = "aia",
						companyNameEN = "AIA (Thailand)",
						companyNameTH = "บ. เอไอเอ ประเทศไทย",
						insuranceGroup = InsuranceGroup.LifeInsurance
					};
					var insuranceCompany3 = new InsuranceCompanyEntity
					{
						companyCode = "aia",
						companyNameEN = "AIA (Thailand)",
						companyNameTH = "บ. เอไอเอ ประเทศไทย",
						insuranceGroup = InsuranceGroup.NonLifeInsurance
					};
					var insuranceCompany4 = new InsuranceCompanyEntity
					{
						companyCode = "aia",
						companyNameEN = "AIA (Thailand)",
						companyNameTH = "บ. เอไอเอ ประเทศไทย",
						insuranceGroup = InsuranceGroup.UnitLink
					};
					var insuranceCompany5 = new InsuranceCompanyEntity
					{
						companyCode = "azay",
						companyNameEN = "Allianz Ayudhya Assurance",
						companyNameTH = "บ. อลิอันซ์ อยุธยา ประกันชีวิต",
						insuranceGroup = InsuranceGroup.LifeInsurance
					};
					var insuranceCompany6 = new InsuranceCompanyEntity
					{
						companyCode = "azay",
						companyNameEN = "Allianz Ayudhya Assurance",
						companyNameTH = "บ. อลิอันซ์ อยุธยา ประกันชีวิต",
						insuranceGroup = InsuranceGroup.NonLifeInsurance
					};
					var insuranceCompany7 = new InsuranceCompanyEntity
					{
						companyCode = "azay",
						companyNameEN = "Allianz Ayudhya Assurance",
						companyNameTH = "บ. อลิอันซ์ อยุธยา ประกันชีวิต",
						insuranceGroup = InsuranceGroup.UnitLink
					};
					var insuranceCompany8 = new InsuranceCompanyEntity
					{
						companyCode = "chubb",
						companyNameEN = "Chubb Samaggi Insurance",
						companyNameTH = "บ. ชับบ์สามัคคีประกันภัย",
						insuranceGroup = InsuranceGroup.LifeInsurance
					};
					var insuranceCompany9 = new InsuranceCompanyEntity
					{
						companyCode = "tip",
						companyNameEN = "Dhipaya Insurance",
						companyNameTH = "บ. ทิพยประกันภัย",
						insuranceGroup = InsuranceGroup.LifeInsurance
					};
					// The nine entries are appended in the order declared, and the returned list
					// keeps that order.
					test.insuranceCompanyList.Add(insuranceCompany1);
					test.insuranceCompanyList.Add(insuranceCompany2);
					test.insuranceCompanyList.Add(insuranceCompany3);
					test.insuranceCompanyList.Add(insuranceCompany4);
					test.insuranceCompanyList.Add(insuranceCompany5);
					test.insuranceCompanyList.Add(insuranceCompany6);
					test.insuranceCompanyList.Add(insuranceCompany7);
					test.insuranceCompanyList.Add(insuranceCompany8);
					test.insuranceCompanyList.Add(insuranceCompany9);
					return test;
				}

				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "CompanyManualAdd");
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<InsuranceCompanyList>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<InsuranceCompanyList>(ex, false);
			};

		}

		/// <summary>
		/// Fetches the insurance banners under "ListInsuranceBanner".
		/// </summary>
		public async Task<InsuranceBannerListEntity> GetInsuranceBanner()
		{

			try
			{
				if (PrinoMex.Current.Mode == "sim")
				{
					await Task.Delay(1000);
					// In sim mode InsuranceBannerList is a non-null empty list after one second,
					// so looping over it yields nothing and does not throw.
					return new InsuranceBannerListEntity { InsuranceBannerList = new List<InsuranceBannerEntity>() };
				}
				var postData = new Dictionary<string, string>();
				postData.Add("servicename", "ListInsuranceBanner");
				var str = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.InsuranceProxy, postData, true, true).ConfigureAwait(false);
				return this.DeserializeObject<InsuranceBannerListEntity>(str);
			}
			catch (Exception ex)
			{
				return await this.CreateResultFromException<InsuranceBannerListEntity>(ex, false);
			};


		}
		#endregion Methods

	}
}
