/*
 * Wraps four calls to the service at URL_KSE_SERVICE for a flight upgrade feature: fetching the
 * list of departure and destination cities, submitting an upgrade request form, fetching a
 * redemption history and checking the app version. Each method first reads PrinoMex.Current.Mode,
 * and when it equals "sim" it answers from canned values without sending anything. Otherwise it
 * fills a string-to-string dictionary, hands it and a path to SendJsonRequestAsync, and turns the
 * returned text into the result type with this.DeserializeObject. No method relies on another
 * having run first. Failures in the network branch are caught and turned into a per-method
 * fallback value rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BrasaRex.Models;
using Newtonsoft.Json;
using BrasaRex.Views;
using BrasaRex.Views.KSE.Feature.Model;
using Xamarin.Forms;
using BrasaRex.Views.RENVILIA.Feature.Model;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the flight city entries in one list, mixing both airlines and both directions.
        /// The method takes no tier argument and does no filtering itself. Each JSON entry carries
        /// an airline field and a type field, "TO" for destinations and "FROM" for the origin,
        /// which are what tell the entries apart.
        /// </summary>
        public async Task<List<FlightCountry>> GetFlightUpgradeCountryByTier()
        {
            // The check is an exact, case-sensitive string comparison. Only the value "sim"
            // selects the canned branch, and any other mode, including null, goes to the network.
            if (PrinoMex.Current.Mode == "sim")
            {
                Task.Delay(500);
                // The canned reply has the same JSON shape a live reply is read with: an array of
                // objects with id, name_en, name_th, code, airline and type. Each id is distinct,
                // but an airport code can appear more than once, as HKG does at id 1 and id 60
                // with different airline values. So the code alone does not pick out a single
                // entry, while id does. The only "FROM" entries are the two Bangkok rows at the
                // end, one per airline value.
                var cachedResult = @"[
                    {""id"":1,""name_en"":""Hong Kong"",""name_th"":""ฮ่องกง"",""code"":""HKG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":2,""name_en"":""Taipei"",""name_th"":""ไทเป"",""code"":""TPE"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":3,""name_en"":""Kaohsiung"",""name_th"":""เก้าสุยง"",""code"":""KHH"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":4,""name_en"":""Taichung"",""name_th"":""ไทจง"",""code"":""RMQ"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":5,""name_en"":""Beijing"",""name_th"":""ปักกิ่ง"",""code"":""PEK"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":6,""name_en"":""Shanghai/ Pudong"",""name_th"":""เซี่ยงไฮ้ / ผู่ตง"",""code"":""PVG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":7,""name_en"":""Shanghai/ Hongqiao"",""name_th"":""เซี่ยงไฮ้ / หวงผู่"",""code"":""SHA"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":8,""name_en"":""Chengdu"",""name_th"":""เฉิงตู"",""code"":""CTU"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":9,""name_en"":""Fuzhou"",""name_th"":""ฝูโจว"",""code"":""FOC"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":10,""name_en"":""Dalian"",""name_th"":""ต้าเหลียน"",""code"":""DLC"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":11,""name_en"":""Ningbo"",""name_th"":""หนิงปัว"",""code"":""NGB"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":12,""name_en"":""Nanjing"",""name_th"":""หนานจิง"",""code"":""NKG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":13,""name_en"":""Qingdao"",""name_th"":""ชิงเต่า"",""code"":""TAO"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":14,""name_en"":""Xi'an"",""name_th"":""ซีอาน"",""code"":""XIY"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":15,""name_en"":""Chongqing"",""name_th"":""ฉงชิ่ง"",""code"":""CKG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":16,""name_en"":""Changsha"",""name_th"":""ฉางชา"",""code"":""CSX"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":17,""name_en"":""Haikou"",""name_th"":""ไหโข่ว"",""code"":""HAK"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":18,""name_en"":""Sanya"",""name_th"":""ซานย่า"",""code"":""SYX"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":19,""name_en"":""Hangzhou"",""name_th"":""หางโจว"",""code"":""HGH"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":20,""name_en"":""Wuhan"",""name_th"":""อู่ฮั่น"",""code"":""WUH"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":21,""name_en"":""Nanning"",""name_th"":""หนานหนิง"",""code"":""NNG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":22,""name_en"":""Guangzhou"",""name_th"":""กว่างโจว"",""code"":""CAN"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":23,""name_en"":""Kunming"",""name_th"":""คุนหมิง"",""code"":""KMG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":24,""name_en"":""Guilin"",""name_th"":""กุ้ยหลิน"",""code"":""KWL"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":25,""name_en"":""Xiamen"",""name_th"":""เซี่ยเหมิน"",""code"":""XMN"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":26,""name_en"":""Singapore"",""name_th"":""สิงคโปร์"",""code"":""SIN"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":27,""name_en"":""Tokyo/ Narita"",""name_th"":""โตเกียว/นาริตะ"",""code"":""NRT"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":28,""name_en"":""Tokyo/ Haneda"",""name_th"":""โตเกียว/ฮาเนดะ"",""code"":""HND"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":29,""name_en"":""Fukuoka"",""name_th"":""ฟูกูโอกะ"",""code"":""FUK"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":30,""name_en"":""Nagoya"",""name_th"":""นาโงยะ"",""code"":""NGO"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":31,""name_en"":""Osaka"",""name_th"":""โอซากะ"",""code"":""KIX"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":32,""name_en"":""Okinawa"",""name_th"":""โอกินาวะ"",""code"":""OKA"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":33,""name_en"":""Sapporo"",""name_th"":""ซัปโปโระ"",""code"":""CTS"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":34,""name_en"":""Seoul"",""name_th"":""โซล"",""code"":""ICN"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":35,""name_en"":""Busan"",""name_th"":""ปูซาน"",""code"":""PUS"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":36,""name_en"":""Jeju"",""name_th"":""เชจู"",""code"":""CJU"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":37,""name_en"":""Los Angeles"",""name_th"":""ลอสแอนเจลิส"",""code"":""LAX"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":38,""name_en"":""San francisco"",""name_th"":""ซานฟรานซิสโก"",""code"":""SFO"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":39,""name_en"":""Seattle"",""name_th"":""ซีแอตเทิล"",""code"":""SEA"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":40,""name_en"":""Boston"",""name_th"":""บอสตัน"",""code"":""BOS"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":41,""name_en"":""Chicago"",""name_th"":""ชิคาโก"",""code"":""ORD"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":42,""name_en"":""Washington D.C."",""name_th"":""วอชิงตัน ดี.ซี."",""code"":""IAD"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":43,""name_en"":""New York/ Jonh F. Kennedy"",""name_th"":""นิวยอร์ก/จอห์น เอฟ. เคนเนดี"",""code"":""JFK"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":44,""name_en"":""New York/ Newark"",""name_th"":""นิวยอร์ก/นวก"",""code"":""EWR"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":45,""name_en"":""Vancouver"",""name_th"":""แวนคูเวอร์"",""code"":""YVR"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":46,""name_en"":""Toronto"",""name_th"":""โทรอนโต"",""code"":""YVZ"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":47,""name_en"":""Brussels"",""name_th"":""บรัสเซลส์"",""code"":""BRU"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":48,""name_en"":""Paris"",""name_th"":""ปารีส"",""code"":""CDG"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":49,""name_en"":""Frankfurt"",""name_th"":""แฟรงก์เฟิร์ต"",""code"":""FRA"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":50,""name_en"":""Dublin"",""name_th"":""ดับลิน"",""code"":""DUB"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":51,""name_en"":""Milan"",""name_th"":""มิลาน"",""code"":""MXP"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":52,""name_en"":""Rome"",""name_th"":""โรม"",""code"":""FCO"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":53,""name_en"":""Amsterdam"",""name_th"":""อัมสเตอร์ดัม"",""code"":""AMS"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":54,""name_en"":""Barcelona"",""name_th"":""บาร์เซโลนา"",""code"":""BCN"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":55,""name_en"":""Madrid"",""name_th"":""มาดริด"",""code"":""MAD"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":56,""name_en"":""Zurich"",""name_th"":""ซูริค"",""code"":""ZUR"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":57,""name_en"":""London/ Heathrow"",""name_th"":""ลอนดอน/ฮีทโธรว์"",""code"":""LHR"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":58,""name_en"":""London/ Gatwick"",""name_th"":""ลอนดอน/แกตวิค"",""code"":""LGW"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":59,""name_en"":""Manchester"",""name_th"":""แมนเชสเตอร์"",""code"":""MAN"",""airline"":""Cathay"",""type"":""TO""},
                    {""id"":60,""name_en"":""Hong Kong"",""name_th"":""ฮ่องกง"",""code"":""HKG"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":61,""name_en"":""Taipei"",""name_th"":""ไทเป"",""code"":""TPE"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":62,""name_en"":""Hanoi"",""name_th"":""ฮานอย"",""code"":""HAN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":63,""name_en"":""Ho Chi Minh"",""name_th"":""โฮจิมินห์"",""code"":""SGN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":64,""name_en"":""Beijing"",""name_th"":""ปักกิ่ง"",""code"":""PEK"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":65,""name_en"":""Shanghai/ Pudong"",""name_th"":""เซี่ยงไฮ้ / ผู่ตง"",""code"":""PVG"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":66,""name_en"":""Chengdu"",""name_th"":""เฉิงตู"",""code"":""CTU"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":67,""name_en"":""Chongqing"",""name_th"":""ฉงชิ่ง"",""code"":""CKG"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":68,""name_en"":""Changsha"",""name_th"":""ฉางชา"",""code"":""CSX"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":69,""name_en"":""Guangzhou"",""name_th"":""กว่างโจว"",""code"":""CAN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":70,""name_en"":""Kunming"",""name_th"":""คุนหมิง"",""code"":""KMG"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":71,""name_en"":""Xiamen"",""name_th"":""เซี่ยเหมิน"",""code"":""XMN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":72,""name_en"":""Singapore"",""name_th"":""สิงคโปร์"",""code"":""SIN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":73,""name_en"":""Seoul"",""name_th"":""เกาหลี/โซล"",""code"":""ICN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":74,""name_en"":""Busan"",""name_th"":""เกาหลี/ปูซาน"",""code"":""PUS"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":75,""name_en"":""Bangalore"",""name_th"":""บังคาลอร์"",""code"":""BLR"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":76,""name_en"":""Chennai"",""name_th"":""เชนไน"",""code"":""MAA"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":77,""name_en"":""Delhi"",""name_th"":""เดลี"",""code"":""DEL"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":78,""name_en"":""Hyderabad"",""name_th"":""ไฮเดอราบัด"",""code"":""HYD"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":79,""name_en"":""Kolkata"",""name_th"":""โกลกาตา"",""code"":""CCU"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":80,""name_en"":""Mumbai"",""name_th"":""มุมไบ"",""code"":""BOM"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":81,""name_en"":""Gaya"",""name_th"":""คยา"",""code"":""GAY"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":82,""name_en"":""Varanasi"",""name_th"":""พาราณาสี"",""code"":""VNS"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":83,""name_en"":""Sri Lanka"",""name_th"":""ศรีลังกา"",""code"":""CMB"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":84,""name_en"":""Phnom Penh"",""name_th"":""พนมเปญ"",""code"":""PNH"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":85,""name_en"":""Kathmandu"",""name_th"":""กาฐมาณฑุ"",""code"":""KTM"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":86,""name_en"":""Kuala Lumpur"",""name_th"":""กัวลาลัมเปอร์"",""code"":""KUL"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":87,""name_en"":""Islamabad"",""name_th"":""อิสลามาบัด"",""code"":""ISB"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":88,""name_en"":""Karachi"",""name_th"":""การาจี"",""code"":""KHI"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":89,""name_en"":""Lahore"",""name_th"":""ลาฮอร์"",""code"":""LHE"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":90,""name_en"":""Denpasar Bali"",""name_th"":""เดนปาซาร์"",""code"":""DPS"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":91,""name_en"":""Jakarta"",""name_th"":""จาการ์ตา"",""code"":""CGK"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":92,""name_en"":""Vientiane"",""name_th"":""เวียงจันทน์"",""code"":""VTE"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":93,""name_en"":""Luang Prabang"",""name_th"":""หลวงพระบาง"",""code"":""LPQ"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":94,""name_en"":""Manila"",""name_th"":""มะนิลา"",""code"":""MNL"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":95,""name_en"":""Muscat"",""name_th"":""มัสกัต"",""code"":""MCT"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":96,""name_en"":""Dhaka"",""name_th"":""บังกลาเทศ"",""code"":""DAC"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":97,""name_en"":""Nepal"",""name_th"":""เนปาล"",""code"":""KTM"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":98,""name_en"":""Yangon (Rangoon)"",""name_th"":""ย่างกุ้ง"",""code"":""RGN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":99,""name_en"":""Tokyo/ Narita"",""name_th"":""โตเกียว/นาริตะ"",""code"":""NRT"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":100,""name_en"":""Tokyo/ Haneda"",""name_th"":""โตเกียว/ฮาเนดะ"",""code"":""HND"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":101,""name_en"":""Fukuoka"",""name_th"":""ฟูกูโอกะ"",""code"":""FUK"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":102,""name_en"":""Nagoya"",""name_th"":""นาโงยะ"",""code"":""NGO"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":103,""name_en"":""Osaka"",""name_th"":""โอซากะ"",""code"":""KIX"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":104,""name_en"":""Sapporo"",""name_th"":""ซัปโปโระ"",""code"":""CTS"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":105,""name_en"":""Auckland"",""name_th"":""โอ๊คแลนด์"",""code"":""AKL"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":106,""name_en"":""Brisbane"",""name_th"":""บริสเบน"",""code"":""BNE"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":107,""name_en"":""Melbourne"",""name_th"":""เมลเบิร์น"",""code"":""MEL"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":108,""name_en"":""Perth"",""name_th"":""เพิร์ท"",""code"":""PER"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":109,""name_en"":""Sydney"",""name_th"":""ซิดนีย์"",""code"":""SYD"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":110,""name_en"":""Brussels"",""name_th"":""บรัสเซลส์"",""code"":""BRU"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":111,""name_en"":""Copenhagen"",""name_th"":""โคเปนเฮเกน"",""code"":""CPH"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":112,""name_en"":""Paris"",""name_th"":""ปารีส"",""code"":""CDG"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":113,""name_en"":""Frankfurt"",""name_th"":""แฟรงก์เฟิร์ต"",""code"":""FRA"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":114,""name_en"":""Munich"",""name_th"":""มิวนิก"",""code"":""MUC"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":115,""name_en"":""Milan"",""name_th"":""มิลาน"",""code"":""MXP"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":116,""name_en"":""Rome"",""name_th"":""โรม"",""code"":""FCO"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":117,""name_en"":""Zurich"",""name_th"":""ซูริค"",""code"":""ZUR"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":118,""name_en"":""London/ Heathrow"",""name_th"":""ลอนดอน/ฮีทโธรว์"",""code"":""LHR"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":119,""name_en"":""Stockholm"",""name_th"":""สตอกโฮล์ม"",""code"":""ARN"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":120,""name_en"":""Moscow"",""name_th"":""มอสโก"",""code"":""DME"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":121,""name_en"":""Oslo"",""name_th"":""ออสโล"",""code"":""OSL"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":122,""name_en"":""Vienna"",""name_th"":""เวียนนา"",""code"":""VIE"",""airline"":""ThaiAirway"",""type"":""TO""},
                    {""id"":123,""name_en"":""Bangkok"",""name_th"":""กรุงเทพ"",""code"":""BKK"",""airline"":""Cathay"",""type"":""FROM""},
                    {""id"":124,""name_en"":""Bangkok"",""name_th"":""กรุงเทพ"",""code"":""BKK"",""airline"":""ThaiAirway"",""type"":""FROM""}
                ]";
                // The canned text goes through the same DeserializeObject as a live reply. A
                // change to how FlightCountry maps these JSON names therefore shows up in sim mode
                // too.
                return this.DeserializeObject<List<FlightCountry>>(cachedResult);
            }
            else
            {
                // The try covers building the packet, the request and deserializing the reply, so
                // an error in any of these steps reaches the catch below.
                try
                {
                    // Nothing is added to the packet, so the request carries no parameters from
                    // this method, neither tier nor airline.
                    IDictionary<string, string> DataPacketList = new Dictionary<string, string>();

                    // The path is "flight/country". The two trailing true flags are passed to
                    // SendJsonRequestAsync unchanged, the same pair used by every call in this
                    // file.
                    var result = await SendJsonRequestAsync(URL_KSE_SERVICE, "flight/country", DataPacketList, true, true);
                    // The service is expected to answer with a JSON array shaped like the canned
                    // one above. Anything else makes deserialization fail and lands in the catch.
                    return this.DeserializeObject<List<FlightCountry>>(result);
                }
                catch (Exception ex)
                {
                    // Any failure yields a new empty list. A caller cannot tell a failed fetch
                    // from a service that returned no cities, but it never receives null from this
                    // branch.
                    return new List<FlightCountry>();
                }
            }
        }


        /// <summary>
        /// Posts one upgrade request built from the arguments plus
        /// PrinoMex.Current.CustomerFullName, and returns the service's reply as text. Only the two
        /// dates are optional. The strings are passed on as given, with no check here for null or
        /// empty values.
        /// </summary>
        public async Task<string> SendFlightUpgradeFormAsync(string from,string to, DateTime? depDate, DateTime? returnDate, string contactPerson, string contactNumber, string airline)
        {
            // Same exact "sim" comparison as in the city lookup. Any other mode sends a real
            // request.
            if (PrinoMex.Current.Mode == "sim")
            {
                Task.Delay(500);
                // In sim mode every submission gets the JSON literal true back, whatever the
                // arguments, and nothing is validated.
                var cachedResult = @"true";
                return this.DeserializeObject<string>(cachedResult);
            }
            else
            {
                try
                {
                    // Each key is added once. Dictionary.Add throws on a repeated key, so adding a
                    // second field under an existing name would fall into the catch and make the
                    // method return an empty string.
                    IDictionary<string, string> DataPacketList = new Dictionary<string, string>();

                    // The requester's name is not a parameter. It is read from
                    // PrinoMex.Current.CustomerFullName when the packet is built.
                    DataPacketList.Add("name", PrinoMex.Current.CustomerFullName);
                    // Origin and destination are sent exactly as passed. This method does not
                    // check them against the entries returned by GetFlightUpgradeCountryByTier.
                    DataPacketList.Add("from", from);
                    DataPacketList.Add("to", to);
                    // A null departure date is sent as empty text. A set date uses
                    // DateTime.ToString() with the invariant culture's format, so the same date
                    // reaches the server written the same way whatever the device settings.
                    DataPacketList.Add("departureDate", depDate?.ToString(CultureInfo.InvariantCulture) ?? "");
                    // Return dates follow the same rule as the departure date: a null return date
                    // becomes empty text, and a set one is formatted by the invariant culture.
                    DataPacketList.Add("returnDate", returnDate?.ToString(CultureInfo.InvariantCulture) ?? "");
                    // Contact details are forwarded as received. A null argument is stored as a
                    // null value, which Dictionary accepts, and how it is then encoded is decided
                    // by SendJsonRequestAsync.
                    DataPacketList.Add("contactPerson", contactPerson);
                    DataPacketList.Add("contactNumber", contactNumber);
                    // The airline text is sent as given. The form takes a single airline for both
                    // the outbound and return legs.
                    DataPacketList.Add("airline", airline);

                    // Submits to "flights/submit", a different path from the "flight/country"
                    // lookup, with the same pair of true flags.
                    var result = await SendJsonRequestAsync(URL_KSE_SERVICE, "flights/submit", DataPacketList, true, true);
                    // The reply body is deserialized as a string rather than a bool, so the caller
                    // gets the service's answer as text and has to interpret it.
                    return this.DeserializeObject<string>(result);
                }
                catch (Exception ex)
                {
                    // Any failure gives an empty string, which sets it apart from a reply that
                    // deserialized to non-empty text.
                    return "";
                }
            }
        }

        /// <summary>
        /// Fetches the redemption history from the "history" path. Unlike the two methods above,
        /// errors are not replaced by a fixed empty value. They are passed to
        /// CreateResultFromException, which builds the HistoryRedemptionList that is returned.
        /// </summary>
        public async Task<HistoryRedemptionList> GetHistoryRedemptionList()
        {
            // Same exact "sim" comparison as the other methods.
            if (PrinoMex.Current.Mode == "sim")
            {
                Task.Delay(500);
                // The canned reply is an object with an empty items array, so sim mode yields a
                // result with no history entries.
                var cachedResult = @"{""items"":[]}";
                return this.DeserializeObject<HistoryRedemptionList>(cachedResult);
            }
            else
            {
                try
                {
                    // The packet is empty, so no account, page or filter is named by this method.
                    IDictionary<string, string> DataPacketList = new Dictionary<string, string>();

                    // Same SendJsonRequestAsync call pattern and flags as the city lookup, only
                    // the path differs.
                    var result = await SendJsonRequestAsync(URL_KSE_SERVICE, "history" , DataPacketList, true, true);
                    // The reply must be a JSON object that maps onto HistoryRedemptionList, such
                    // as the {"items":[...]} shape used in sim mode.
                    return this.DeserializeObject<HistoryRedemptionList>(result);
                }
                catch (Exception ex)
                {
                    // The result type is given as the generic argument, and false is passed as the
                    // second argument, the same as in the version check below.
                    return await this.CreateResultFromException<HistoryRedemptionList>(ex, false);
                }
            }
        }

        /// <summary>
        /// Sends the app's version to the "checkversion" path and returns the service's
        /// RENVILIAResponse without inspecting it.
        /// </summary>
        public async Task<RENVILIAResponse> CheckAppVersionKSEService()
        {
            // Same exact "sim" comparison as the other methods.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sim branch builds the response object directly with Data set to true,
                // instead of deserializing canned text. Here it skips both DeserializeObject and
                // the delay call used by the other methods.
                return new RENVILIAResponse
                {
                    Data = true
                };
            }
            else
            {
                // Building the one-field packet, sending it and deserializing the reply all sit
                // inside this try.
                try
                {
                    // A fresh dictionary per call, so packets from earlier calls never carry over.
                    IDictionary<string, string> DataPacketList = new Dictionary<string, string>();

                    // The version sent is the app's own PrinoMex.Version. Any decision
                    // about whether it is current is made by the server.
                    DataPacketList.Add("CurrentVersion", PrinoMex.Version);

                    // "checkversion" is posted with the same pair of true flags as every other
                    // request in this file.
                    var result = await SendJsonRequestAsync(URL_KSE_SERVICE, "checkversion" , DataPacketList, true, true);
                    // The meaning of Data in a live reply is set by the service. This method
                    // passes the whole response through unchanged.
                    return this.DeserializeObject<RENVILIAResponse>(result);
                }
                catch (Exception ex)
                {
                    // As with the history call, failures come back as a RENVILIAResponse built from the
                    // exception rather than being thrown to the caller.
                    return await this.CreateResultFromException<RENVILIAResponse>(ex, false);
                }
            }
        }
    }
}
