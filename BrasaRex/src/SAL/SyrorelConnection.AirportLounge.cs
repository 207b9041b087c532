/*
 * Loads the airport lounge list, the detail of a single lounge and the flight upgrade content.
 * Each method posts a small form to the URL_KSE_SERVICE endpoint through SendJsonRequestAsync and
 * deserializes the reply with DeserializeObject. When PrinoMex.Current.Mode is "sim", the list and
 * flight upgrade methods skip the network and instead deserialize a fixed JSON literal after a
 * half-second pause; the lounge detail method has no such branch and always goes to the service.
 * Failures are handled in two ways: the list turns any exception into an empty list, while detail
 * and flight upgrade pass the exception to CreateResultFromException so a RENVILIAContentModel
 * comes back instead of a throw. These methods only read PrinoMex.Current and write no shared
 * state, so none depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Views.Shared;
using System.Net.Http.Headers;
using Xamarin.Forms;
using BrasaRex.Helpers;
using BrasaRex.Controls.ProgressGameView.Services;
using BrasaRex.ServiceModel;
using System.Security.Cryptography;
using BrasaRex.Views.OpenAccount;
using ModernHttpClient;
using Newtonsoft.Json.Linq;
using BrasaRex.Views.KSE.Feature;
using BrasaRex.Views.KSE.Feature.Model;
using BrasaRex.Views.RENVILIA.Feature.Model;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
		#region MoreData
        /// <summary>
        /// รายชื่อของ Airport Lounge ทั้งหมด
        /// </summary>
        /// <returns>List<PrivilegeBanner></returns>
        public async Task<List<PrivilegeBanner>> GetAirportLoungeListAsync()
        {
            // The mode check is an exact, case-sensitive string comparison, so only the value
            // "sim" selects the canned reply; any other mode, including null, falls through to the
            // real request.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Awaiting the 500 ms delay makes the simulated path finish asynchronously after a
                // pause, as a real request would, rather than completing at once.
                await Task.Delay(500);
                var json = "[{\"id\":4,\"name\":\"Royal First Lounge\",\"detail\":\"2 times/year\",\"image_url\":\"https://uat.dalviro.example/bank/getmedia/8fa29047-2ef2-46ad-80f1-60719704b421/RF_Dalviro.jpg.aspx?width=750&height=398&ext=.jpg\",\"has_sub_content\":false},{\"id\":6,\"name\":\"Dragon Pass\",\"detail\":\"4 times/year\",\"image_url\":\"https://uat.dalviro.example/bank/getmedia/0a6f6d8c-8ccb-4a21-a54d-973ef1ffe912/Dargon-1000_1.jpg.aspx?width=1000&height=542&ext=.jpg\",\"has_sub_content\":false},{\"id\":7,\"name\":\"Royal Silk Lounge\",\"detail\":\"2 times/year\",\"image_url\":\"https://uat.dalviro.example/bank/getmedia/78c8d997-9bc6-4555-b68b-bb1e44ee8ee9/RS_Dalviro_1.jpg.aspx?width=750&height=398&ext=.jpg\",\"has_sub_content\":false}]";
                // This deserialization sits outside the try below, so if the sample literal failed
                // to parse, the error would reach the caller instead of becoming an empty list.
                return DeserializeObject<List<PrivilegeBanner>>(json);
            }
            // From here on, any exception from either the HTTP call or the deserialization is
            // caught below and replaced by an empty list, so callers cannot tell a failed request
            // from a service that answered with no lounges.
            try
            {
                IDictionary<string, string> form = new Dictionary<string, string>();
                // The request carries only the current PrinoMex language under the key "culture";
                // nothing identifying a lounge or a user is sent.
                form.Add("culture", PrinoMex.Current.Language);

                // The "airports" path is combined with URL_KSE_SERVICE; the two trailing true
                // arguments are passed the same way by every request in this file.
                string Json = await SendJsonRequestAsync(URL_KSE_SERVICE, "airports", form, true, true);
                // The raw reply text is deserialized directly into the list type, so the service
                // is expected to answer with a top-level JSON array in the same shape as the
                // simulated literal above.
                return DeserializeObject<List<PrivilegeBanner>>(Json);
            }
            catch (Exception)
            {
                // A new empty list is returned rather than null, so callers can iterate or bind
                // the result of a failed request without a null check.
                return new List<PrivilegeBanner>();
            }
        }

		/// <summary>
        /// รายละเอียดข้อมูล Airport Lounge
        /// </summary>
        public async Task<RENVILIAContentModel> GetAirportLoungeDetailsByIdAsync(int id)
		{
			// Unlike the list and flight upgrade methods, this one has no "sim" branch, so it
			// contacts the service even in simulated mode.
			try
			{
				IDictionary<string, string> form = new Dictionary<string, string>();
				// The lounge id is sent as decimal text, so for example id 6 becomes "6"; unlike
				// the list request, no culture entry is added.
				form.Add("id", Convert.ToString(id));

				// The detail is requested from the "airports/detail" sub-path of the same service
				// that serves the list.
				string Json = await SendJsonRequestAsync(URL_KSE_SERVICE, "airports/detail", form, true, true);
				// The reply is read as a RENVILIAContentModel, the same type the flight upgrade
				// call returns, so both kinds of content share one shape.
				return DeserializeObject<RENVILIAContentModel>(Json);
			}
			catch (Exception ex)
			{

				// Unlike the lounge list, a failed detail request is turned into a RENVILIAContentModel
				// by CreateResultFromException, so callers always receive a model object rather
				// than an exception. The false flag is passed the same way by the flight-upgrade
				// request.
				return await this.CreateResultFromException<RENVILIAContentModel>(ex, false);
			}
		}
		#endregion

		#region Flight Upgrade
		/// <summary>
		/// รายละเอียดข้อมูล Flight Upgrade
		/// </summary>
		/// <returns>RENVILIAContentModel</returns>
		public async Task<RENVILIAContentModel> GetFlightUpgradeDetailByTierAsync()
		{
			// The same exact "sim" comparison as in the lounge list decides between the canned
			// content and a live request.
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay(500);
				// The sample is a single object keyed by language code, each entry holding a
				// banner, detail sections and condition sections; several sections are all-null
				// placeholders, so code that reads this model has to tolerate null header and info
				// values.
				var json = "{\"en\":{\"banner\":\"https://uat.dalviro.example/bank/getmedia/3fe522b2-7a7e-4160-94c7-cdf70f6cf03c/flight-Upgrade_4.jpg.aspx?width=882&height=500&ext=.jpg\",\"detail_subject\":\"\",\"details\":[{\"header\":\"Let`s Worldwide Destinations\",\"info\":\"Thai Airways International \r\nAble to upgrade from Economy Class to Royal Silk Class, or Royal Silk Class to Royal First Class\r\nWorldwide destinations Maximum 8,300 miles/trip which is equivalent from Bangkok to Europe.\r\n\r\nCathay Pacific Airways \r\nAble to upgrade from Economy Class to Business Class only \r\nWorldwide destinations Maximum 9,090 miles/trip which is equivalent from Bangkok to New York.\r\n\r\n*The bank will be accountable for only incremental cost of upgrade fee in a different class with the exception of air ticket fee, airport tax, insurance, and fuel charge.\"},{\"header\":\"Thai Airways International Flight upgrades\",\"info\":\"The privilege to upgrade your air ticket one level up when you fly in Economy Class, you can have your ticket upgraded to Royal Silk Class. When you fly in Royal Silk Class, you can have your ticket upgraded to Royal First Class.\r\n\t- For an upgrade from Economy Class to Royal Silk Class, the customer must purchase M class air ticket in order to upgrade to J class. For an upgrade from Royal Silk Class to Royal First Class, the customer must purchase J class air ticket in order to upgrade to P class.\r\n\t- The customer has to reserve air ticket only at Majestic Travel International, please contact at 0 2652 2000 and 0 2652 2662 (Monday – Friday: 9.00 – 17.30 / Saturday: 9.00 – 16.30 / Sunday: 11.00 – 16.30). The customer has to reserve the air ticket at least 7 days in advance before your departure.\r\n\"},{\"header\":\"Cathay Pacific Airways Flight upgrades\",\"info\":\"The privilege to upgrade your air ticket one level up when you fly with Cathay Pacific Airways. When you fly in Economy Class, you can have your ticket upgraded to Business Class only.\r\n\t- For an upgrade from Economy Class to Business Class, the customer must purchase M class air ticket in order to upgrade to I class.\r\n\t- The customer has to reserve air ticket only at Cathay Pacific Airways, please contact at 0 2787 3366 (Monday – Friday: 8.00 – 17.30) The customer has to reserve the air ticket at least 7 days in advance before your departure.\r\nticket only at Majestic Travel International, please contact at 0 2652 2000 and 0 2652 2662 (Monday – Friday: 9.00 – 17.30 / Saturday: 9.00 – 16.30 / Sunday: 11.00 – 16.30). The customer has to reserve the air ticket at least 7 days in advance before your departure.\r\n\"},{\"header\":null,\"info\":null}],\"con_subject\":\"Flight Upgrade Privilege\",\"conditions\":[{\"header\":null,\"info\":\"- The privilege is eligible for Dalviro Exclusive Signature credit cardholder (primary card only) and limited at 1 air ticket (1 round trip) per calendar year.\r\n- The privilege to upgrade air tickets is only for international trips from Bangkok to many routes. The privilege is for Dalviro Exclusive customer (primary account only) who maintain total investment balances over 10 million baht at transaction date and average 6 months investment balance with product of Dalviro Bank PCL which are deposit products, investment in mutual funds of Dalviro Asset Management Co., Ltd, investment in debentures of the Bank and its subsidiaries via the Bank, bancassurance products presented by the Bank. Customer can check their balance at Dalviro Exclusive Call Center at 0 2123 4567 Press2 Press2.\r\n- Those who purchased life insurance of 500,000 THB for equivalent privilege 10 MB, is not eligible for flight upgrade privileges.\r\n- The privilege cannot be transferred or changed.\r\n- The bank will be accountable for only incremental cost of upgrade fee in a different class with the exception of air ticket fee, airport tax, insurance, and fuel charge.\r\n- Conditions of passenger tickets are as stipulated by the Thai Airways International / Cathay Pacific Airways.\r\n- The privilege cannot be used in conjunction with other promotions.\r\n- The right to upgrade the air ticket can be exercised from 1 January until 31 December 2019, and the customer must make a reservation and depart by 31 December 2019 only.\r\n- The bank reserves its right to change the terms and conditions without notice in advance. In case of any dispute, the bank’s ruling is deem final.\"},{\"header\":null,\"info\":null},{\"header\":null,\"info\":null},{\"header\":null,\"info\":null}]},\"th\":{\"banner\":\"https://uat.dalviro.example/bank/getmedia/3fe522b2-7a7e-4160-94c7-cdf70f6cf03c/flight-Upgrade_4.jpg.aspx?width=882&height=500&ext=.jpg\",\"detail_subject\":\"สิทธิพิเศษอัพเกรดชั้นโดยสาร\",\"details\":[{\"header\":\"เส้นทางสูงสุดที่สามารถใช้สิทธิ์ได้ทุกเส้นทาง\",\"info\":\"การบินไทย                                                    \r\nอัพเกรดบัตรโดยสารจากชั้นธุรกิจ หรือจากชั้นธุรกิจเป็นชั้นหนึ่ง ทุกเส้นทางบินจำกัดระยะทางสูงสุด 8,300 ไมล์/เที่ยวหรือเทียบเท่าระยะทางจากกรุงเทพฯ ถึงยุโรป\r\n\r\nคาเธ่ย์ แปซิฟิค\r\nอัพเกรดบัตรโดยสารจากชั้นประหยัดเป็นชั้นธุรกิจเท่านั้น ทุกเส้นทางบินจำกัดระยะทางสูงสุด 9,090 ไมล์/เที่ยว\r\nหรือเทียบเท่าระยะทางจากกรุงเทพฯ ถึงนิวยอร์ก\r\n\r\n*ธนาคารจะรับผิดชอบค่าใช้จ่ายเฉพาะส่วนต่างการอัพเกรดประเภทชั้นโดยสารเท่านั้น ไม่รวมถึง ค่าตั๋วโดยสาร ค่าธรรมเนียมภาษีสนามบิน ประกันภัย และค่าเชื้อเพลิง\"},{\"header\":\"สำหรับการอัพเกรดชั้นโดยสารของสายการบินไทย\",\"info\":\"หากท่านสมาชิกซื้อบัตรโดยสารในชั้นประหยัด (Economy Class) สามารถอัพเกรดเพื่อใช้บริการชั้นธุรกิจ (Royal Silk Class) หรือหากท่านสมาชิกซื้อบัตรโดยสารในชั้นธุรกิจ (Royal Silk Class) สามารถอัพเกรดเพื่อใช้บริการชั้นหนึ่ง (Royal First Class)\r\n\t- การอัพเกรดประเภทบัตรโดยสารจากชั้นประหยัดเป็นชั้นธุรกิจ ต้องซื้อบัตรโดยสารชั้น M เพื่ออัพเกรดเป็นชั้น J และการอัพเกรดประเภทบัตรโดยสารจากชั้นธุรกิจเป็นชั้นหนึ่ง ต้องซื้อบัตรโดยสารชั้น J เพื่ออัพเกรดเป็นชั้น P เท่านั้น\r\n\t- ท่านสมาชิกจำเป็นต้องสำรองที่นั่งบัตรโดยสารผ่านบริษัท มาแจ๊สติก ทราเวล อินเตอร์เนชั่นแนล จำกัด เท่านั้น สามารถติดต่อได้ที่ 0 2652 2000 และ 0 2652 2662 (จันทร์ – ศุกร์ : 9.00 – 17.30 น./เสาร์ 9.00 – 16.30 น./อาทิตย์ 11.00 – 16.30 น.) และท่านสมาชิกจำเป็นต้องสำรองที่นั่งก่อนการเดินทางอย่างน้อย 7 วัน\"},{\"header\":\"สำหรับการอัพเกรดชั้นโดยสารของสายการบินคาเธ่ย์ แปซิฟิค\",\"info\":\"หากท่านสมาชิกซื้อบัตรโดยสารในชั้นประหยัด (Economy Class) สามารถอัพเกรดเพื่อใช้บริการชั้นธุรกิจ (Business Class)\r\n\t- การอัพเกรดประเภทบัตรโดยสารจากชั้นประหยัดเป็นชั้นธุรกิจ ต้องซื้อบัตรโดยสารชั้น M เพื่ออัพเกรดเป็นชั้น I เท่านั้น\r\n\t- ท่านสมาชิกจำเป็นต้องสำรองที่นั่งบัตรโดยสารผ่านคาเธ่ย์ แปซิฟิค โดยตรงเท่านั้น สามารถติดต่อได้ที่ 0 2787 3366 (จันทร์ – ศุกร์ 8.00 – 17.30 น.) และท่านสมาชิกจำเป็นต้องสำรองที่นั่งก่อนการเดินทางอย่างน้อย 7 วัน\"},{\"header\":null,\"info\":null}],\"con_subject\":\"สิทธิพิเศษอัพเกรดชั้นโดยสาร\",\"conditions\":[{\"header\":null,\"info\":\"- สิทธิพิเศษอัพเกรดนี้ เฉพาะท่านสมาชิกบัตรเครดิต Dalviro เอ็กซ์คลูซีฟ ซิกเนเจอร์ ที่ถือบัตรหลักเท่านั้น และสามารถอัพเกรดบัตรโดยสาร 1 ใบ (ไป-กลับ 1 รอบ) ต่อปีปฏิทิน\r\n- สิทธิพิเศษอัพเกรดประเภทชั้นบัตรโดยสารสำหรับเส้นทางบินระหว่างประเทศจากกรุงเทพฯ ไปยังเส้นทางการบินต่าง ๆ สำหรับท่านสมาชิกที่เป็นลูกค้า Dalviro เอ็กซ์คลูซีฟ บัญชีหลักเท่านั้นและต้องมียอดเงินลงทุนรวม ณ วันทำรายการ และยอดเงินลงทุนย้อนหลัง 6 เดือน (นับตั้งแต่ได้รับสถานะ Dalviro เอ็กซ์คลูซีฟ) ตั้งแต่ 10 ล้านบาทขึ้นไป ทั้งนี้ยอดเงินลงทุนรวมจะคำนวณจากผลิตภัณฑ์ด้านการเงินของธนาคารคือผลิตภัณฑ์เงินฝาก กองทุนรวมเฉพาะจากบริษัทหลักทรัพย์จัดการกองทุนที่ธนาคารเป็นตัวแทนจำหน่าย และซื้อผ่านธนาคาร หุ้นกู้ของธนาคารและบริษัทในเครือที่ซื้อผ่านธนาคาร และผลิตภัณฑ์ประกันชีวิตที่ซื้อผ่านธนาคาร สามารถตรวจสอบยอดเงินลงทุนรวม ได้ที่ศูนย์บริการลูกค้า Dalviro เอ็กซ์คลูซีฟ โทร 0 2123 4567 กด 1 กด 2\r\n- สิทธิพิเศษอัพเกรดนี้ ยกเว้นลูกค้า Dalviro เอ็กซ์คลูซีฟ ที่ได้รับสถานะจากการซื้อประกันชีวิตรวม ตั้งแต่ 500,000 บาทขึ้นไป หรือซื้อประกันชีวิตควบการลงทุน (Dalviro Unit Linked)/ประกันชีวิตประเภทชำระเบี้ยครั้งเดียว (Single Premium) เทียบเท่าสิทธิประโยชน์ 10 ล้านบาท ไม่สามารถรับสิทธิ์อัพเกรดชั้นโดยสารของการบินได้\r\n- สิทธิพิเศษอัพเกรดนี้ ไม่สามารถโอนสิทธิ์ให้กับผู้อื่นหรือแลกเปลี่ยนได้\r\n- สิทธิพิเศษอัพเกรดนี้ เฉพาะค่าใช้จ่ายส่วนต่างการอัพเกรดประเภทชั้นโดยสารเท่านั้น ไม่รวมถึงค่าบัตรโดยสาร ค่าธรรมเนียมภาษีสนามบิน ประกันภัย ค่าเชื้อเพลิง และค่าใช้จ่ายอื่นๆ\r\n- เงื่อนไขของบัตรโดยสารเป็นไปตามข้อกำหนดของการบินไทยและคาเธ่ย์ แปซิฟิค\r\n- สิทธิพิเศษนี้ไม่สามารถใช้ร่วมกับบัตรโดยสารจากรายการส่งเสริมการขายอื่น\r\n- สามารถใช้สิทธิอัพเกรดประเภทชั้นบัตรโดยสารได้ในระหว่างวันที่ 1 ม.ค. – 31 ธ.ค. 63โดยต้องสำรองที่นั่งและออกเดินทางภายในวันที่ 31 ธ.ค. 62 เท่านั้น\r\n- ขอสงวนสิทธิ์ในการเปลี่ยนแปลงข้อกำหนดและเงื่อนไขโดยมิต้องแจ้งให้ทราบล่วงหน้า\"},{\"header\":null,\"info\":null},{\"header\":null,\"info\":null},{\"header\":null,\"info\":null}]}}";
				// As with the lounge list, this deserialization sits outside the try, so if the
				// sample failed to parse it would throw to the caller instead of going through
				// CreateResultFromException.
				return DeserializeObject<RENVILIAContentModel>(json);
			}
			try
			{
				// The form is sent empty: no tier, id or culture value is added, so the content
				// returned depends only on what SendJsonRequestAsync and the service supply.
				IDictionary<string, string> form = new Dictionary<string, string>();

				// The content is requested from the "flight" sub-path of URL_KSE_SERVICE, using
				// the same flags as the lounge requests.
				string Json = await SendJsonRequestAsync(URL_KSE_SERVICE, "flight", form, true, true);
				return DeserializeObject<RENVILIAContentModel>(Json);
			}
			catch (Exception ex)
			{

				// Exceptions from both the request and the deserialization reach this line, so a
				// failed request or a malformed reply produces a model built from the exception
				// rather than a throw.
				return await this.CreateResultFromException<RENVILIAContentModel>(ex, false);
			}
		}
		#endregion
	}
}
