/*
 * Wraps each step of a new-customer e-signature loan flow as an async call: checking DOPA limits
 * and whether a user already exists in SYROREL, recording consent, saving, listing and deleting
 * drafts, uploading documents and polling their progress, and fetching job types, the KYC risk
 * check and the bank list. Every method first checks PrinoMex.Current.Mode. In "sim" mode it waits
 * a fixed delay and returns canned data without a network call. Otherwise it packs its arguments
 * into a name-to-value dictionary and sends that, with an operation name, to
 * URL_ESIGNATURE_NEWCUSTOMER_SERVICE through SendJsonRequestAsync, then deserializes the JSON
 * reply into the return type. Exceptions become an error-bearing result through
 * CreateResultFromException, so callers inspect ErrorCode instead of catching. The only shared
 * state is the sim polling counter and the cached bank list.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.OnBoarding;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using static BrasaRex.SAL.PrinoMex;

namespace BrasaRex.SAL
{
	public partial class SyrorelConnection
	{
		/// <summary>
		/// Sends the customer's answer to each consent term for one transaction. Every term is
		/// nullable and defaults to null. Each one is still added to the request when it is null,
		/// so the request always carries all ten term keys plus both transaction identifiers.
		/// </summary>
		public async Task<ResultEntity> NewESignatureSubmitConsent(long? transactionID, string guidTransactionID, bool? applyPloanTerm = null, bool? interestAndFeeTerm = null, bool? esignatureTerm = null, bool? creditScoringTerm = null, bool? jadHaiWowTerm = null, bool? autoDebitTerm = null, bool? crossSellingTerm = null,
			bool? NCBTerm = null, bool? NDIDTerm = null, bool? SYRORELTerm = null)
		{
			// Sim mode is chosen by an exact comparison with "sim". Any other value, including
			// null, takes the live path below.
			if (PrinoMex.Current.Mode == "sim")
			{
				// Each sim branch computes its delay as seconds times 1000, here 1.0 × 1000 = 1000
				// ms, and casts it to int for Task.Delay.
				await Task.Delay((int)(1.0 * 1000));
				return new ResultEntity()
				{
					ErrorCode = "0000",
					ErrorMessage = "Success",
					Result = true
				};
			}
			try
			{
				// SendJsonRequestAsync receives this string, not the C# method name, as the
				// operation, so renaming the method leaves the request unchanged.
				const string method = "NewESignatureSubmitConsent";

				// Dictionary.Add throws ArgumentException on a duplicate key, so each parameter
				// name may be added only once.
				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("transactionID", transactionID);
				formParams.Add("guidTransactionID", guidTransactionID);

				formParams.Add("applyPloanTerm", applyPloanTerm);
				formParams.Add("interestAndFeeTerm", interestAndFeeTerm);
				formParams.Add("esignatureTerm", esignatureTerm);
				formParams.Add("creditScoringTerm", creditScoringTerm);
				formParams.Add("jadHaiWowTerm", jadHaiWowTerm);
				formParams.Add("autoDebitTerm", autoDebitTerm);
				formParams.Add("crossSellingTerm", crossSellingTerm);
				formParams.Add("NCBTerm", NCBTerm);
				formParams.Add("NDIDTerm", NDIDTerm);
				formParams.Add("SYRORELTerm", SYRORELTerm);

				// Every call in this file passes both flags as true. The reply comes back as a raw
				// JSON string.
				string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, formParams, true, true);
				 
				// Whether the call succeeded is read from the deserialized ErrorCode and Result,
				// not from whether this line ran.
				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				// Any failure while building, sending or parsing ends up here. It is returned as a
				// ResultEntity built from the exception instead of being rethrown.
				return await CreateResultFromException<ResultEntity>(e, false);
			}
		}

		/// <summary>
		/// Asks the service to check a citizen ID together with the Thai first and last names, sent
		/// under the keys citizenID, firstnameTH and lastnameTH.
		/// </summary>
		public async Task<ResultEntity> NewESignatureCheckDOPALimit(string citizenID, string firstnameTH, string lastnameTH)
		{
			// After a 2000 ms wait, the sim reply sets only Result and ErrorCode and leaves
			// ErrorMessage unset.
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(2.0 * 1000));
				return new ResultEntity()
				{
					Result = true,
					ErrorCode = "0000"
				};
			}

			try
			{
				// The operation string is spelled "Dopa", not "DOPA" as in the C# method name. The
				// string is what gets sent.
				const string method = "NewESignatureCheckDopaLimit";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("citizenID", citizenID);
				formParams.Add("firstnameTH", firstnameTH);
				formParams.Add("lastnameTH", lastnameTH);


				string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, formParams, true, true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
		}

		/// <summary>
		/// Asks whether the mobile number already belongs to a SYROREL user. Result true means the user
		/// already exists, not that the call succeeded. A "does not exist" answer comes back as
		/// Result false with ErrorCode "0000".
		/// </summary>
		public async Task<ResultEntity> NewESignatureCheckExistingToSYROREL(string mobileNo, string draftID)
		{
			// In sim mode the reply depends on the mobile number, after a 300 ms wait. 0811111111
			// already exists; 0822222222 and 0833333333 give the errors M0479 and M0507; any other
			// number does not exist.
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				if (mobileNo == "0811111111")
				{
					return new ResultEntity()
					{
						IsUnsuccessPage = false,
						Result = true,
						ErrorCode = "0000",
						ErrorMessage = "ท่านเคยเป็นผู้ใช้ Dalviro Mobile App (SYROREL) มาก่อนแล้ว กรุณาเข้าสู่ระบบเพื่อทำรายการต่อ"
					};
				}
				else if (mobileNo == "0822222222")
				{
					// The error fixtures still set IsUnsuccessPage to false. Only Result false
					// together with a code other than "0000" marks them as failures.
					return new ResultEntity()
					{
						IsUnsuccessPage = false,
						Result = false,
						ErrorCode = "M0479",
						ErrorMessage = "Webseal host exception"
					};
				}
				else if (mobileNo == "0833333333")
				{
					return new ResultEntity()
					{
						IsUnsuccessPage = false,
						Result = false,
						ErrorCode = "M0507",
						ErrorMessage = "SYROREL Service exception"
					};
				}
				// This not-found fixture also sets ResultID to an empty string, which the email
				// and ID-card checks do not.
				return new ResultEntity()
				{
					IsUnsuccessPage = false,
					Result = false,
					ResultID = "",
					ErrorCode = "0000",
					ErrorMessage = "Does not exist in SYROREL"
				};
			}

			try
			{
				const string method = "NewESignatureCheckExistingToSYROREL";

				// Both the mobile number and the draft ID are sent, so the check is made in the
				// context of the current draft.
				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("mobileNo", mobileNo);
				formParams.Add("draftID", draftID);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Existence check keyed by email, with the same convention as the mobile-number check:
		/// Result true means the email is already registered, and not-found is Result false with
		/// ErrorCode "0000".
		/// </summary>
		public async Task<ResultEntity> NewESignatureCheckEmailExistingToSYROREL(string email, string draftID)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				// In sim mode only one fixed email string counts as existing. The == comparison is
				// ordinal and case-sensitive, so other casings fall through to not-found.
				if (email == "test@existing.com")
				{
					return new ResultEntity()
					{
						IsUnsuccessPage = false,
						Result = true,
						ErrorCode = "0000",
						ErrorMessage = "Existing to SYROREL"
					};
				}
				return new ResultEntity()
				{
					IsUnsuccessPage = false,
					Result = false,
					ErrorCode = "0000",
					ErrorMessage = "Does not exist in SYROREL"
				};
			}

			try
			{
				const string method = "NewESignatureCheckEmailExistingToSYROREL";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("email", email);
				formParams.Add("draftID", draftID);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);
				
				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Existence check keyed by citizen ID, with the same Result convention as the mobile and
		/// email checks.
		/// </summary>
		public async Task<ResultEntity> NewESignatureCheckIDCardExistingToSYROREL(string citizenID, string draftID)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				// Only the all-ones ID fixture counts as existing in sim mode. Every other ID is
				// reported as not found.
				if (citizenID == "1111111111111")
				{
					return new ResultEntity()
					{
						IsUnsuccessPage = false,
						Result = true,
						ErrorCode = "0000",
						ErrorMessage = "Existing to SYROREL"
					};
				}
				return new ResultEntity()
				{
					IsUnsuccessPage = false,
					Result = false,
					ErrorCode = "0000",
					ErrorMessage = "Does not exist in SYROREL"
				};
			}

			try
			{
				const string method = "NewESignatureCheckIDCardExistingToSYROREL";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("citizenID", citizenID);
				formParams.Add("draftID", draftID);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Returns the applications attached to a draft ID as a ListIFinApplication.
		/// </summary>
		public async Task<ListIFinApplication> NewESignatureListApplication(string draftID)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				// The sim list has flag 2 and two entries. One is draft "1" with no fenlarexRefNo
				// in the Draft state. The other is draft "2", flagged SubmitApp, with state
				// wait_approval and status expired_app. Both updatedDate values are the current
				// time.
				var simResult = new ListIFinApplication()
				{
					flag = 2,
					ListApplication = new List<IFinApplicationEntity>()
				};
				simResult.ListApplication.Add(new IFinApplicationEntity()
				{
					fenlarexRefNo = null,
					draftID = "1",
					updatedDate = DateTime.Now,
					appState = "Draft",
					appStatus = "Draft",
					flagCase = "Draft"
				});
				simResult.ListApplication.Add(new IFinApplicationEntity()
				{
					fenlarexRefNo = "Fenlarex1234567890",
					draftID = "2",
					updatedDate = DateTime.Now,
					appState = "wait_approval",
					appStatus = "expired_app",
					flagCase = "SubmitApp"
				});
				return simResult;
			}

			try
			{
				const string method = "NewESignatureListApplication";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("draftID", draftID);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);

				ListIFinApplication entity = DeserializeObject<ListIFinApplication>(json);
				return entity;
			}
			catch (Exception e)
			{
				// The generic helper builds the error result directly as a ListIFinApplication,
				// unlike the job-type list further down, which copies fields by hand.
				return await CreateResultFromException<ListIFinApplication>(e, false);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Saves draft progress. lastSavePoint is required; the loan amount, term, installment and
		/// interest rate are optional and default to null.
		/// </summary>
		public async Task<ResultEntity> NewESignatureSaveDraft(
			string draftID,
			int lastSavePoint,
			double? loanRequestAmt = null,
			int? loanTerm = null,
			int? loanInstallment = null,
			double? loanInterestRate = null)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				return new ResultEntity()
				{
					ErrorCode = "0000",
					ErrorMessage = "Success",
					Result = true
				};
			}

			try
			{
				const string method = "NewESignatureSaveDraft";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				// Nulls for the optional loan fields are still added, so the request always
				// carries all six keys.
				formParams.Add("draftID", draftID);
				formParams.Add("lastSavePoint", lastSavePoint);
				formParams.Add("loanRequestAmt", loanRequestAmt);
				formParams.Add("loanTerm", loanTerm);
				formParams.Add("loanInstallment", loanInstallment);
				formParams.Add("loanInterestRate", loanInterestRate);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);
				
				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				// Unlike the other calls here, the error result is post-processed before it is
				// returned.
				ResultEntity res = await CreateResultFromException<ResultEntity>(e, false);
				// The null-conditional check keeps a null result from throwing. For code X10 the
				// result keeps its error code but has IsUnsuccessPage cleared to false. Every
				// other code is returned as the helper built it.
				if (res?.ErrorCode == "X10")
				{
					res.IsUnsuccessPage = false;
				}
				return res;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Deletes a draft at the given save point.
		/// </summary>
		public async Task<ResultEntity> NewESignatureDeleteDraft(string draftID, int lastSavePoint)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				return new ResultEntity()
				{
					ErrorCode = "0000",
					ErrorMessage = "Success",
					Result = true
				};
			}

			// This check comes after the sim branch, so sim mode still waits 300 ms. In live mode,
			// a draft ID that IFinHelper.IsNoValue rejects returns the same success shape as the
			// sim reply, without a request.
			if (IFinHelper.IsNoValue(draftID))
			{
				// no need for internet
				return new ResultEntity()
				{
					ErrorCode = "0000",
					ErrorMessage = "Success",
					Result = true
				};
			}

			try
			{
				const string method = "NewESignatureDeleteDraft";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("draftID", draftID);
				formParams.Add("lastSavePoint", lastSavePoint);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Uploads one document's bytes for a draft. The file travels inline as Base64 text, which
		/// grows it by about a third: a 300 KB file becomes roughly 400 KB of request body.
		/// </summary>
		public async Task<ResultEntity> NewESignatureUploadDocumentToDestination(string draftID, int sequence, byte[] fileBytes, string docCode, string cifNo, string docName)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(2.0 * 1000));
				return new ResultEntity()
				{
					ErrorCode = "0000",
					ErrorMessage = "Success",
					Result = true
				};
			}

			try
			{
				// The conversion sits inside the try block. A null fileBytes makes
				// Convert.ToBase64String throw ArgumentNullException, which comes back as an error
				// result rather than an exception. For example, 3 bytes encode to 4 characters.
				string fileBASE64 = Convert.ToBase64String(fileBytes);
				const string method = "NewESignatureUploadDocumentToDestination";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				// These keys start with capitals (DraftID, DocCode and so on), unlike the
				// camelCase keys elsewhere in this file. Each string argument passes through
				// IFinHelper.ObjToStr before it is sent.
				formParams.Add("DraftID", IFinHelper.ObjToStr(draftID));
				formParams.Add("Sequence", sequence);
				formParams.Add("DocCode", IFinHelper.ObjToStr(docCode));
				formParams.Add("DocName", IFinHelper.ObjToStr(docName));
				formParams.Add("CIFNo", IFinHelper.ObjToStr(cifNo));
				formParams.Add("DocFile", fileBASE64);


				string json = await SendJsonRequestAsync(
					URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
			finally
			{
			}
		}

		/// <summary>
		/// Reports upload progress for the current draft. It takes no arguments and reads the draft
		/// ID from IFinModel.Instance.
		/// </summary>
		public async Task<ResultEntity> NewESignatureUploadDocumentToDestinationInterval()
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(0.3 * 1000));
				// Sim mode fakes progress with newESignatureUploadDocPollingCounter, which keeps
				// its value between calls. Starting from 0, calls one to four return ResultValue
				// "1" with no ErrorCode, and the fifth and later calls return "10" with ErrorCode
				// "0000". This method never resets the counter.
				newESignatureUploadDocPollingCounter++;
				if (newESignatureUploadDocPollingCounter < 5)
				{
					return new ResultEntity()
					{
						ErrorMessage = "",
						ResultValue = "1"
					};
				}
				else
				{
					return new ResultEntity()
					{
						ErrorMessage = "",
						ErrorCode = "0000",
						ResultValue = "10"
					};
				}
			}

			try
			{
				const string method = "NewESignatureUploadDocumentToDestinationInterval";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				// If IFinModel.Instance is null, the ?. operator yields null and draftId is sent
				// as null instead of throwing.
				formParams.Add("draftId", IFinModel.Instance?.DraftId);

				string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, formParams, true, true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
		}

		/// <summary>
		/// Fetches job types for a job category and occupation type.
		/// </summary>
		public async Task<ListOfValueList> NewESignatureListJobType(string jobCategory, string occupationType)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(1.0 * 1000));
				// The sim list ignores both filters and returns 25 JOB_TYPE entries. The first has
				// ID "-1" at Order 1, followed by IDs "1" to "24" whose Order is the ID plus one;
				// for example, ID "13" has Order 14. Each entry uses the same Thai text in both
				// name fields.
				return new ListOfValueList()
					{
						new ListOfValueEntity()
						{
							ListOfValueID = "-1",
							ListOfValueType = "JOB_TYPE",
							Order = 1,
							Description = null,
							ListOfValueName = "กรุณาเลือก",
							ListOfValueNameTH = "กรุณาเลือก",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "1",
							ListOfValueType = "JOB_TYPE",
							Order = 2,
							Description = null,
							ListOfValueName = "พนักงานทั่วไป",
							ListOfValueNameTH = "พนักงานทั่วไป",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "2",
							ListOfValueType = "JOB_TYPE",
							Order = 3,
							Description = null,
							ListOfValueName = "ผู้บริหาร",
							ListOfValueNameTH = "ผู้บริหาร",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "3",
							ListOfValueType = "JOB_TYPE",
							Order = 4,
							Description = null,
							ListOfValueName = "แพทย์",
							ListOfValueNameTH = "แพทย์",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "4",
							ListOfValueType = "JOB_TYPE",
							Order = 5,
							Description = null,
							ListOfValueName = "เกษตรกร",
							ListOfValueNameTH = "เกษตรกร",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "5",
							ListOfValueType = "JOB_TYPE",
							Order = 6,
							Description = null,
							ListOfValueName = "ทันตแพทย์",
							ListOfValueNameTH = "ทันตแพทย์",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "6",
							ListOfValueType = "JOB_TYPE",
							Order = 7,
							Description = null,
							ListOfValueName = "สัตวแพทย์",
							ListOfValueNameTH = "สัตวแพทย์",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "7",
							ListOfValueType = "JOB_TYPE",
							Order = 8,
							Description = null,
							ListOfValueName = "พยาบาล",
							ListOfValueNameTH = "พยาบาล",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "8",
							ListOfValueType = "JOB_TYPE",
							Order = 9,
							Description = null,
							ListOfValueName = "คลังสินค้า",
							ListOfValueNameTH = "คลังสินค้า",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "9",
							ListOfValueType = "JOB_TYPE",
							Order = 10,
							Description = null,
							ListOfValueName = "เจ้าของกิจการ",
							ListOfValueNameTH = "เจ้าของกิจการ",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "10",
							ListOfValueType = "JOB_TYPE",
							Order = 11,
							Description = null,
							ListOfValueName = "เภสัชกร",
							ListOfValueNameTH = "เภสัชกร",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "11",
							ListOfValueType = "JOB_TYPE",
							Order = 12,
							Description = null,
							ListOfValueName = "สถาปนิก",
							ListOfValueNameTH = "สถาปนิก",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "12",
							ListOfValueType = "JOB_TYPE",
							Order = 13,
							Description = null,
							ListOfValueName = "วิศวกร",
							ListOfValueNameTH = "วิศวกร",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "13",
							ListOfValueType = "JOB_TYPE",
							Order = 14,
							Description = null,
							ListOfValueName = "ทนายความ / นักกฎหมาย",
							ListOfValueNameTH = "ทนายความ / นักกฎหมาย",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "14",
							ListOfValueType = "JOB_TYPE",
								Order = 15,
							Description = null,
							ListOfValueName = "ช่างเทคนิค / ช่างฝีมือ",
							ListOfValueNameTH = "ช่างเทคนิค / ช่างฝีมือ",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "15",
							ListOfValueType = "JOB_TYPE",
								Order = 16,
							Description = null,
							ListOfValueName = "เจ้าหน้าที่บัญชี / การเงิน",
							ListOfValueNameTH = "เจ้าหน้าที่บัญชี / การเงิน",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "16",
							ListOfValueType = "JOB_TYPE",
							Order = 17,
							Description = null,
							ListOfValueName = "ครู / อาจารย์",
							ListOfValueNameTH = "ครู / อาจารย์",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "17",
							ListOfValueType = "JOB_TYPE",
								Order = 18,
							Description = null,
							ListOfValueName = "อัยการ",
							ListOfValueNameTH = "อัยการ",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "18",
							ListOfValueType = "JOB_TYPE",
							Order = 19,
							Description = null,
							ListOfValueName = "ทหาร",
							ListOfValueNameTH = "ทหาร",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "19",
							ListOfValueType = "JOB_TYPE",
							Order = 20,
							Description = null,
							ListOfValueName = "ตำรวจ",
							ListOfValueNameTH = "ตำรวจ",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "20",
							ListOfValueType = "JOB_TYPE",
								Order = 21,
							Description = null,
							ListOfValueName = "ผู้พิพากษา",
							ListOfValueNameTH = "ผู้พิพากษา",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "21",
							ListOfValueType = "JOB_TYPE",
							Order = 22,
							Description = null,
							ListOfValueName = "ข้าราชการ",
							ListOfValueNameTH = "ข้าราชการ",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "22",
							ListOfValueType = "JOB_TYPE",
								Order = 23,
							Description = null,
							ListOfValueName = "นักการเมือง",
							ListOfValueNameTH = "นักการเมือง",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "23",
							ListOfValueType = "JOB_TYPE",
								Order = 24,
							Description = null,
							ListOfValueName = "ฝ่ายผลิต / โรงงาน",
							ListOfValueNameTH = "ฝ่ายผลิต / โรงงาน",
						},
						new ListOfValueEntity()
						{
							ListOfValueID = "24",
							ListOfValueType = "JOB_TYPE",
								Order = 25,
							Description = null,
							ListOfValueName = "นักบิน",
							ListOfValueNameTH = "นักบิน",
						},
					};
			}

			try
			{
				const string method = "NewESignatureListJobType";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("jobCategory", jobCategory);
				formParams.Add("occupationType", occupationType);
				

				string json =
						await SendJsonRequestAsync(
							URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
							method,
							formParams,
							true,
							true);

				// The reply is deserialized straight into the list type, so the items and their
				// order are whatever the service returns.
				ListOfValueList entity = DeserializeObject<ListOfValueList>(json);
				return entity;
			}
			catch (Exception e)
			{
				// The error is built as a BaseEntity, and only its ErrorCode and ErrorMessage are
				// copied onto a new, empty ListOfValueList. The caller gets zero items together
				// with the error, and any other fields of the error result are dropped.
				ListOfValueList result = new ListOfValueList();
				BaseEntity errorResult = await CreateResultFromException<BaseEntity>(e, false);
				result.ErrorCode = errorResult.ErrorCode;
				result.ErrorMessage = errorResult.ErrorMessage;
				return result;
			}
			finally
			{
			}
		}
		/// <summary>
		/// Asks the service for a KYC risk check from the customer's name, citizen ID, occupation
		/// type and ID, source of income, nationality and CIF number.
		/// </summary>
		public async Task<ResultEntity> NewCustomerCheckKYCRiskLevel(string firstName, string lastName, string citizenID, string OccupationType,
																 string OccupationId, string SourceOfIncome, string nationality, string cifNo)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(1.0 * 1000));
				// After 1000 ms the sim reply always passes, with a lowercase "success" message.
				return new ResultEntity()
				{
					ErrorCode = "0000",
					ErrorMessage = "success",
					Result = true
				};
			}
			try
			{
				const string method = "NewCustomerCheckKYCRiskLevel";

				IDictionary<string, object> formParams = new Dictionary<string, object>();
				formParams.Add("firstName", firstName);
				formParams.Add("lastName", lastName);
				formParams.Add("citizenID", citizenID);
				// These three keys keep the PascalCase of their parameters; the other five keys
				// are camelCase.
				formParams.Add("OccupationType", OccupationType);
				formParams.Add("OccupationId", OccupationId);
				formParams.Add("SourceOfIncome", SourceOfIncome);
				formParams.Add("nationality", nationality);
				formParams.Add("cifNo", cifNo);

				string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
					method,
					formParams,
					true,
					true);

				ResultEntity entity = DeserializeObject<ResultEntity>(json);
				return entity;
			}
			catch (Exception e)
			{
				return await CreateResultFromException<ResultEntity>(e, false);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Returns the bank list. It is fetched from the service once and then served from
		/// cachedNewESignatureBankList on later calls.
		/// </summary>
		public async Task<BankList> NewESignatureBankList()
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay((int)(1.0 * 1000));
				// The sim data is a JSON string parsed by the same DeserializeObject used for live
				// replies, so sim mode exercises the same BankList mapping.
				string simBankResult = "{\"Bank\":[{\"BankCode\":\"025\",\"BankIName\":\"FENLAREX\",\"BankNameTh\":\"ธนาคารกรุงศรีอยุธยาจำกัด\",\"BankNameEn\":\"ธนาคารกรุงศรีอยุธยาจำกัด\"},{\"BankCode\":\"002\",\"BankIName\":\"BBL\",\"BankNameTh\":\"ธนาคารกรุงเทพจำกัด\",\"BankNameEn\":\"ธนาคารกรุงเทพจำกัด\"},{\"BankCode\":\"000\",\"BankIName\":\"BTB\",\"BankNameTh\":\"ธนาคารไทยธนาคารจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไทยธนาคารจำกัด(มหาชน)\"},{\"BankCode\":\"004\",\"BankIName\":\"KBANK\",\"BankNameTh\":\"ธนาคารกสิกรไทยจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารกสิกรไทยจำกัด(มหาชน)\"},{\"BankCode\":\"006\",\"BankIName\":\"KTB\",\"BankNameTh\":\"ธนาคารกรุงไทยจำกัด\",\"BankNameEn\":\"ธนาคารกรุงไทยจำกัด\"},{\"BankCode\":\"014\",\"BankIName\":\"SCB\",\"BankNameTh\":\"ธนาคารไทยพาณิชย์จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไทยพาณิชย์จำกัด(มหาชน)\"},{\"BankCode\":\"011\",\"BankIName\":\"TMB\",\"BankNameTh\":\"ธนาคารทหารไทยจำกัด\",\"BankNameEn\":\"ธนาคารทหารไทยจำกัด\"},{\"BankCode\":\"000\",\"BankIName\":\"UOB\",\"BankNameTh\":\"ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)\"},{\"BankCode\":\"065\",\"BankIName\":\"TBANK\",\"BankNameTh\":\"ธนาคารธนชาตจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารธนชาตจำกัด(มหาชน)\"},{\"BankCode\":\"033\",\"BankIName\":\"GHB\",\"BankNameTh\":\"ธนาคารอาคารสงเคราะห์\",\"BankNameEn\":\"ธนาคารอาคารสงเคราะห์\"},{\"BankCode\":\"030\",\"BankIName\":\"GSB\",\"BankNameTh\":\"ธนาคารออมสิน\",\"BankNameEn\":\"ธนาคารออมสิน\"},{\"BankCode\":\"022\",\"BankIName\":\"CIMB\",\"BankNameTh\":\"ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)\"},{\"BankCode\":\"069\",\"BankIName\":\"KK\",\"BankNameTh\":\"ธนาคารเกียรตินาคินจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารเกียรตินาคินจำกัด(มหาชน)\"},{\"BankCode\":\"017\",\"BankIName\":\"CITI\",\"BankNameTh\":\"ซิตี้แบงค์\",\"BankNameEn\":\"ซิตี้แบงค์\"},{\"BankCode\":\"067\",\"BankIName\":\"TISCO\",\"BankNameTh\":\"ธนาคารทิสโก้จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารทิสโก้จำกัด(มหาชน)\"},{\"BankCode\":\"031\",\"BankIName\":\"HSBC\",\"BankNameTh\":\"ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด\",\"BankNameEn\":\"ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด\"},{\"BankCode\":\"070\",\"BankIName\":\"ICBC\",\"BankNameTh\":\"ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)\"},{\"BankCode\":\"073\",\"BankIName\":\"LHBAN\",\"BankNameTh\":\"ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)\"}],\"TotalRecord\":25,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";
				var simResult = DeserializeObject<BankList>(simBankResult);
				return simResult;
			}

			// The cache check comes after the sim branch, so sim mode neither reads nor fills the
			// cache. Once the cache is filled, later calls return the same BankList object without
			// a request.
			if (cachedNewESignatureBankList != null)
			{
				return cachedNewESignatureBankList;
			}

			try
			{

				const string method = "NewESignatureBankList";

				// The request carries no parameters, but the empty dictionary still goes through
				// SendJsonRequestAsync.
				IDictionary<string, object> formParams = new Dictionary<string, object>();

				string json =
					await SendJsonRequestAsync(
						URL_ESIGNATURE_NEWCUSTOMER_SERVICE,
						method,
						formParams,
						true,
						true);

				BankList entity = DeserializeObject<BankList>(json);
				// Only a reply that is not an error and holds at least one bank is cached. An
				// error or an empty list is returned but not cached, so the next call asks the
				// service again.
				if (entity.IsError() == false && entity.Bank != null && entity.Bank.Count > 0)
				{
					cachedNewESignatureBankList = entity;
				}
				return entity;
			}
			catch (Exception e)
			{
				// Failures are never cached, because the cache assignment above is skipped
				// whenever an exception is thrown.
				return await CreateResultFromException<BankList>(e, false);
			}
			finally
			{
			}
		}
	}
}
