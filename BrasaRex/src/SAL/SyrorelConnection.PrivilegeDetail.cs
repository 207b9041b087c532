/*
 * Fetches one privilege's detail record in one of two ways, chosen by the current mode setting.
 * When that setting equals the string "sim", no request is made: the privilege id alone picks one
 * of four literal PrivilegeDetail objects built in code, which differ mainly in id, name text and
 * quota state. Otherwise the citizen id and privilege id are packed into a string dictionary, sent
 * through SendJsonRequestAsync to the path under URL_PRIME_SERVICE, and the response text is
 * turned into a PrivilegeDetail by DeserializeObject. Exceptions in that request path are handed
 * to CreateResultFromException, whose value is returned in place of the exception.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using ModernHttpClient;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Net.Cache;
using BrasaRex.DTO;
using BrasaRex.Resources;
using SkiaSharp;
using BrasaRex.DTO.WheelTier;
using BrasaRex.DTO.Claim;
using BrasaRex.DTO.Privilege;
using BrasaRex.DTO.AisSch;
using BrasaRex.DTO.MuSchool;
using BrasaRex.DTO.Reward;
using BrasaRex.DTO.Prime;
using BrasaRex.DTO.Misc;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region primeService

        /// <summary>
        /// Returns the detail for privilegeId, using citizenID only in the request path; the
        /// in-code path never reads it. The result object wraps the record in PrivilegeDetailData,
        /// so callers read fields such as OutQuota through that property in both paths.
        /// </summary>
        public async Task<PrivilegeDetail> GetPrivilegeById(string citizenID, int privilegeId)
        {
            // The mode test is an ordinary string equality, so it is case-sensitive and exact:
            // "Sim" or "sim " does not match and takes the request path. Only an exact "sim"
            // switches to the in-code records.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Starting from an empty PrivilegeDetail means an id outside 0 to 3 still returns
                // an object, not null. For example, privilegeId 7 skips every branch below and
                // returns this instance with PrivilegeDetailData left as the PrivilegeDetail
                // constructor sets it. Callers reading PrivilegeDetailData should allow for that
                // case.
                PrivilegeDetail result = new PrivilegeDetail();
                // The ids are tested one after another, and at most one branch replaces result;
                // the four records cover the three QuotaType values used here, with AVAILABLE
                // appearing twice.
                if (privilegeId == 0)
                {
                    // Record for id 0 has OutQuota AVAILABLE. Both banner paths point to the same
                    // image, and ContentType is 1 in every record in this method. Its detail
                    // fields mix plain text with HTML line breaks and an anchor tag, so whatever
                    // displays DetailTH or DetailEN receives markup rather than plain text.
                    result = new PrivilegeDetail
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 0,
                            BannerImgPathEN = "https://media.example/getmedia/sample-banner.aspx",
                            BannerImgPathTH = "https://media.example/getmedia/sample-banner.aspx",
                            ContentType = 1,
                            PrivilegeNameEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                            PrivilegeNameTH = "Free Shopee e-voucher  40 Baht",
                            DetailTH = "ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี <br> <a href=\"https://www.lazada.co.th\"> https://www.lazada.co.th</a> <br>  Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            DetailEN = "ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี <br> <a href=\"http://www.lazada.co.th\">http://www.lazada.co.th</a> <br>  Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            OutQuota = QuotaType.AVAILABLE
                        }
                    };
                }
                else if (privilegeId == 1)
                {
                    // Record for id 1 keeps the same shape and OutQuota AVAILABLE as id 0. Its
                    // English and Thai name fields hold the same string, and its anchor points at
                    // a different address from id 0.
                    result = new PrivilegeDetail
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 1,
                            BannerImgPathEN = "https://media.example/getmedia/sample-banner.aspx",
                            BannerImgPathTH = "https://media.example/getmedia/sample-banner.aspx",
                            ContentType = 1,
                            PrivilegeNameEN = "จองแล้วเต็ม",
                            PrivilegeNameTH = "จองแล้วเต็ม",
                            DetailTH = "ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี <br> <a href=\"https://www.lazada.com\">https://www.lazada.com</a> <br> Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            DetailEN = "ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี <br> <a href=\"http://www.lazada.com\">http://www.lazada.com</a> <br> Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            OutQuota = QuotaType.AVAILABLE
                        }
                    };
                }
                else if (privilegeId == 2)
                {
                    // Record for id 2 differs from id 0 chiefly in OutQuota, which is REACHED.
                    // Calling with privilegeId 2 therefore yields an object whose
                    // PrivilegeDetailData.OutQuota is QuotaType.REACHED, which is how this path
                    // exercises that quota state.
                    result = new PrivilegeDetail
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 2,
                            BannerImgPathEN = "https://media.example/getmedia/sample-banner.aspx",
                            BannerImgPathTH = "https://media.example/getmedia/sample-banner.aspx",
                            ContentType = 1,
                            PrivilegeNameEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                            PrivilegeNameTH = "Free Shopee e-voucher  40 Baht",
                            DetailTH = "ฟรี Shopee e-voucher มูลค่า 40 บาท <br> <a href=\"https://shop.line.me/@karmakametworld \">https://shop.line.me/@karmakametworld</a> <br> ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            DetailEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท <br> <a href=\"http://shop.line.me/@karmakametworld \">http://shop.line.me/@karmakametworld</a> <br> ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            OutQuota = QuotaType.REACHED
                        }
                    };
                }
                else if (privilegeId == 3)
                {
                    // Record for id 3 carries OutQuota OUT_QUOTA, the last of the quota states
                    // used here. The href value in its detail text keeps a trailing space inside
                    // the quotes.
                    result = new PrivilegeDetail
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 3,
                            BannerImgPathEN = "https://media.example/getmedia/sample-banner.aspx",
                            BannerImgPathTH = "https://media.example/getmedia/sample-banner.aspx",
                            ContentType = 1,
                            PrivilegeNameEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                            PrivilegeNameTH = "Free Shopee e-voucher  40 Baht",
                            DetailTH = "ฟรี Shopee e-voucher มูลค่า 40 บาท <br> <a href=\"https://shopee.co.th/ \">https://shopee.co.th/</a> <br>ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            DetailEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท <br> <a href=\"http://shopee.co.th/ \">http://shopee.co.th/</a> <br>ฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาทฟรี Shopee e-voucher มูลค่า 40 บาท",
                            OutQuota = QuotaType.OUT_QUOTA
                        }
                    };
                }
                // In this branch the method never awaits, so the returned task is already complete
                // when the caller gets it.
                return result;
            }
            else
            {
                // Everything from building the parameters through deserializing sits inside this
                // try, so a failure at any of those steps goes to the catch below instead of
                // leaving the method as a thrown exception.
                try
                {
                    // The parameters travel as a string-to-string dictionary, so numeric values
                    // must be turned into text before they are added.
                    IDictionary<string, string> param = new Dictionary<string, string>();
                    // The key spelling, citizenId with a lower-case d, differs from the method
                    // parameter name; the key string is what goes into the request.
                    param.Add("citizenId", citizenID);
                    // Dictionary.Add throws on a repeated key; the two keys here are distinct, so
                    // neither call can fail that way. The integer is converted with ToString, so
                    // privilegeId 42 goes out as the string "42".
                    param.Add("privilegeId", privilegeId.ToString());

                    // The relative path is combined by SendJsonRequestAsync with the
                    // URL_PRIME_SERVICE base passed beside it on the next line.
                    var requestPath = "service/main/getprivilegebyid";
                    // The two true arguments are passed as given to SendJsonRequestAsync; the
                    // response comes back as content that is handed straight to the deserializer
                    // without any check here.
                    var responseContent = await SendJsonRequestAsync(URL_PRIME_SERVICE, requestPath, param, true, true);

                    // DeserializeObject maps the response into the same PrivilegeDetail shape the
                    // in-code records use, so callers handle both paths alike.
                    return DeserializeObject<PrivilegeDetail>(responseContent);
                }
                catch (Exception e)
                {
                    // CreateResultFromException receives the caught exception and false, and its
                    // awaited result becomes this method's return value, so a failed request still
                    // yields a PrivilegeDetail-typed result. Awaiting inside a catch block is
                    // allowed in C#, which lets the helper do its own asynchronous work before
                    // returning.
                    return await CreateResultFromException<PrivilegeDetail>(e, false);
                }
            }
        }
        #endregion
    }
}
