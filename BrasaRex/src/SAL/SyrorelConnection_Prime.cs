/*
 * Wraps four remote calls for privileges that can be reserved, redeemed and cancelled, as part of
 * the SyrorelConnection class. Each method first checks PrinoMex.Current.Mode; when it is "sim"
 * the method builds and returns a fixed response object in code and makes no network call.
 * Otherwise it packs its arguments into a string dictionary, posts them with SendJsonRequestAsync
 * to a path under URL_PRIME_SERVICE, and deserializes the returned text into the method's result
 * type. Any exception in the live branch is handed to CreateResultFromException, so failures come
 * back as a result object of the same type. A history id links the calls: it is a field of the
 * detail and reservation replies, and the redeem and cancel calls take one as input.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net.Http.Formatting;
using BrasaRex.DTO.SyrorelMobile;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.APP;
using BrasaRex.DTO.Prime;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Fetches the reservation detail of one privilege for one customer. In "sim" mode it picks
        /// one of four prepared objects by privilegeId. Otherwise it queries the service with the
        /// id, citizen id and customer id.
        /// </summary>
        public async Task<PrivilegeDetail> GetPrivilegeReserveById(int privilegeId,string citizenID,string custId )
        {
            
            // The mode check is an exact, case-sensitive string comparison, so any other value,
            // including "Sim", takes the live branch.
            if (PrinoMex.Current.Mode == "sim")//test mode
            {
                // Any privilegeId other than 2, 3, 4 or 5 matches none of the branches below. In
                // that case the caller gets this freshly constructed PrivilegeDetail with its
                // default contents, not an error result.
                var res = new PrivilegeDetail();
                if (privilegeId == 2)
                {
                    // Id 2 is the only prepared case with Reserved = true. It models a privilege
                    // the customer already holds, and both name fields carry the same text.
                    res = new PrivilegeDetail()
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 2,
                            BannerImgPathEN = "https://media.bank.example/banner-02.jpg",
                            BannerImgPathTH = "https://media.bank.example/banner-02.jpg",
                            ContentType = 2,
                            PrivilegeNameEN = "จองแล้ว",
                            PrivilegeNameTH = "จองแล้ว",
                            DetailTH = "รับฟรี บริการนวดเท้ากับเทอราปิสมืออาชีพที่ Let’s Relax Spa สิทธิพิเศษมีจำนวนจำกัด 200 สิทธิ์ ระยะเวลาตั้งแต่วันนี้ – 28 ก.พ. 2564 จำกัด 1 สิทธิ์ / ท่าน / เดือน กรุณาโทรจองก่อนกดรับสิทธิ์ <br> <a href=\"https://shopee.co.th/ \">https://shopee.co.th/</a>",
                            DetailEN = "รับฟรี บริการนวดเท้ากับเทอราปิสมืออาชีพที่ Let’s Relax Spa สิทธิพิเศษมีจำนวนจำกัด 200 สิทธิ์ ระยะเวลาตั้งแต่วันนี้ – 28 ก.พ. 2564 จำกัด 1 สิทธิ์ / ท่าน / เดือน กรุณาโทรจองก่อนกดรับสิทธิ์ <br> <a href=\"https://shopee.co.th/ \">https://shopee.co.th/</a>",
                            ConditionTH = "",
                            ConditionEN = "",
                            QuotaType = "",
                            Quota = 100,
                            OutQuota = BrasaRex.DTO.Prime.QuotaType.AVAILABLE,
                            Reserved = true,
                            HistId = 0,
                            ErrorMessage = null
                        }
                    };
                }
                else if (privilegeId == 3)
                {
                    // Id 3 differs from id 2 mainly in Reserved = false and in the link inside the
                    // detail HTML. It models a privilege that is still open to reserve with quota
                    // AVAILABLE.
                    res = new PrivilegeDetail()
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 3,
                            BannerImgPathEN = "https://media.bank.example/banner-02.jpg",
                            BannerImgPathTH = "https://media.bank.example/banner-02.jpg",
                            ContentType = 2,
                            PrivilegeNameEN = "ยังไม่จอง",
                            PrivilegeNameTH = "ยังไม่จอง",
                            DetailTH = "รับฟรี บริการนวดเท้ากับเทอราปิสมืออาชีพที่ Let’s Relax Spa สิทธิพิเศษมีจำนวนจำกัด 200 สิทธิ์ ระยะเวลาตั้งแต่วันนี้ – 28 ก.พ. 2564 จำกัด 1 สิทธิ์ / ท่าน / เดือน กรุณาโทรจองก่อนกดรับสิทธิ์ <br> <a href=\"https://shop.line.me/@karmakametworld \">https://shop.line.me/@karmakametworld</a>",
                            DetailEN = "รับฟรี บริการนวดเท้ากับเทอราปิสมืออาชีพที่ Let’s Relax Spa สิทธิพิเศษมีจำนวนจำกัด 200 สิทธิ์ ระยะเวลาตั้งแต่วันนี้ – 28 ก.พ. 2564 จำกัด 1 สิทธิ์ / ท่าน / เดือน กรุณาโทรจองก่อนกดรับสิทธิ์ <br> <a href=\"https://shop.line.me/@karmakametworld \">https://shop.line.me/@karmakametworld</a>",
                            ConditionTH = "",
                            ConditionEN = "",
                            QuotaType = "",
                            Quota = 100,
                            OutQuota = BrasaRex.DTO.Prime.QuotaType.AVAILABLE,
                            Reserved = false,
                            HistId = 0,
                            ErrorMessage = null
                        }
                    };
                }
                else if (privilegeId == 4)
                {
                    // Id 4 is also unreserved with quota AVAILABLE, and its detail text is a
                    // repeated line joined by <br>. It pairs with the id 4 case in
                    // ConfirmReservation, which answers a reservation with OutQuota = true.
                    res = new PrivilegeDetail()
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 4,
                            BannerImgPathEN = "https://media.bank.example/banner-02.jpg",
                            BannerImgPathTH = "https://media.bank.example/banner-02.jpg",
                            ContentType = 2,
                            PrivilegeNameEN = "ยังไม่จอง แต่จะเต็ม",
                            PrivilegeNameTH = "ยังไม่จอง แต่จะเต็ม",
                            DetailTH = "ยังไม่จอง แต่จะเต็ม <br> ยังไม่จอง แต่จะเต็ม <br> ยังไม่จอง แต่จะเต็ม <br> ยังไม่จอง แต่จะเต็ม <br> ยังไม่จอง แต่จะเต็ม <br> <a href=\"https://www.lazada.co.th\">https://www.lazada.co.th</a>",
                            DetailEN = "ยังไม่จอง แต่จะเต็ม <br>ยังไม่จอง แต่จะเต็ม <br>ยังไม่จอง แต่จะเต็ม <br>ยังไม่จอง แต่จะเต็ม <br>ยังไม่จอง แต่จะเต็ม <br>ยังไม่จอง แต่จะเต็ม <br> <a href=\"https://www.lazada.co.th\">https://www.lazada.co.th</a>",
                            ConditionTH = "",
                            ConditionEN = "",
                            QuotaType = "",
                            Quota = 100,
                            OutQuota = BrasaRex.DTO.Prime.QuotaType.AVAILABLE,
                            Reserved = false,
                            HistId = 0,
                            ErrorMessage = null
                        }
                    };
                }else if (privilegeId == 5)
                {
                    // Id 5 is the only prepared detail whose OutQuota is QuotaType.OUT_QUOTA. It
                    // lets the quota-exhausted state be reached without a reservation attempt.
                    res = new PrivilegeDetail()
                    {
                        PrivilegeDetailData = new PrivilegeDetailEntity
                        {
                            PrivilegeId = 5,
                            BannerImgPathEN = "https://media.bank.example/banner-02.jpg",
                            BannerImgPathTH = "https://media.bank.example/banner-02.jpg",
                            ContentType = 2,
                            PrivilegeNameEN = "OutQuota",
                            PrivilegeNameTH = "OutQuota",
                            DetailTH = "OutQuota  <br> <a href=\"https://www.lazada.com\">https://www.lazada.com</a>",
                            DetailEN = "OutQuota  <br> <a href=\"https://www.lazada.com\">https://www.lazada.com</a>",
                            ConditionTH = "",
                            ConditionEN = "",
                            QuotaType = "",
                            Quota = 100,
                            OutQuota = BrasaRex.DTO.Prime.QuotaType.OUT_QUOTA,
                            Reserved = false,
                            HistId = 0,
                            ErrorMessage = null
                        }
                    };
                }

                // The "sim" branch returns before the try block, so nothing in it goes through
                // CreateResultFromException.
                return res;
            }
            else
            {
                // Everything from building the parameters to deserializing the reply sits in this
                // try. A transport failure and a malformed reply therefore both end in the same
                // catch.
                try
                {
                    // Dictionary keys must be distinct, and each key here is added once, so Add
                    // cannot throw. Null ids are stored as null values, because
                    // Dictionary<string,string> accepts null values.
                    IDictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("privilegeId", privilegeId.ToString());
                    parameter.Add("citizenId", citizenID);
                    parameter.Add("custId", custId);

                    // Relative service path. SendJsonRequestAsync combines it with
                    // URL_PRIME_SERVICE.
                    string path = "service/main/getprivilegespa";
                    // The reply is awaited as raw text and only then converted. A change to the
                    // two boolean flags changes how the request is sent for this call only.
                    string responObject = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, parameter, true, true);

                    // The fully qualified name resolves to the same type as the method's declared
                    // return type.
                    return this.DeserializeObject<BrasaRex.DTO.Prime.PrivilegeDetail>(responObject);
                }
                catch (Exception ex)
                {

                    // The exception becomes a PrivilegeDetail through CreateResultFromException
                    // with false as its second argument. The caller must inspect the result rather
                    // than catch an exception.
                    return await this.CreateResultFromException<PrivilegeDetail>(ex, false);
                }
            }
        }

        /// <summary>
        /// Redeems a reservation identified by hisId for customer cudId and returns the coupon data
        /// to show. In "sim" mode it ignores both arguments.
        /// </summary>
        public async Task<ConfirmRedemptionResponse> ConfirmRedeemReserve(int hisId,string cudId)
        {
            // Same exact-match mode test as the other methods. This branch also runs outside any
            // try block.
            if (PrinoMex.Current.Mode == "sim")//test mode
            {
                // This first instance is discarded at once, because the next statement replaces
                // res with a fully populated response.
                var res = new ConfirmRedemptionResponse();

                // The prepared response carries a coupon code, base64 images for the QR code and
                // barcode, and the TIME_COUNTER expiry type. CouponExpireDate is
                // DateTime.Now.AddDays(10), computed on every call, so it always lies ten days
                // after the current local time. RedeemDate and TransDate are fixed, and
                // ReserveDate and CancelDate are null.
                res = new ConfirmRedemptionResponse()
                {
                    ConfirmDetail = new ConfirmDetail
                    {
                        PrivilegeNameTH = "ผ่อนคลายความเมื่อยล้า",
                        PrivilegeNameEN = "LET'S RELAX SPA",
                        IsRedemptionSuccess = true,
                        ErrorMessage = null,
                        CouponCode = "NH1400000008",
                        QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                        BarCodeBase64String = "R0lGODlh+AB+APcAAAAAAIAAAACAAICAAAAAgIAAgACAgICAgMDAwP8AAAD/AP//AAAA//8A/wD//////wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAMwAAZgAAmQAAzAAA/wAzAAAzMwAzZgAzmQAzzAAz/wBmAABmMwBmZgBmmQBmzABm/wCZAACZMwCZZgCZmQCZzACZ/wDMAADMMwDMZgDMmQDMzADM/wD/AAD/MwD/ZgD/mQD/zAD//zMAADMAMzMAZjMAmTMAzDMA/zMzADMzMzMzZjMzmTMzzDMz/zNmADNmMzNmZjNmmTNmzDNm/zOZADOZMzOZZjOZmTOZzDOZ/zPMADPMMzPMZjPMmTPMzDPM/zP/ADP/MzP/ZjP/mTP/zDP//2YAAGYAM2YAZmYAmWYAzGYA/2YzAGYzM2YzZmYzmWYzzGYz/2ZmAGZmM2ZmZmZmmWZmzGZm/2aZAGaZM2aZZmaZmWaZzGaZ/2bMAGbMM2bMZmbMmWbMzGbM/2b/AGb/M2b/Zmb/mWb/zGb//5kAAJkAM5kAZpkAmZkAzJkA/5kzAJkzM5kzZpkzmZkzzJkz/5lmAJlmM5lmZplmmZlmzJlm/5mZAJmZM5mZZpmZmZmZzJmZ/5nMAJnMM5nMZpnMmZnMzJnM/5n/AJn/M5n/Zpn/mZn/zJn//8wAAMwAM8wAZswAmcwAzMwA/8wzAMwzM8wzZswzmcwzzMwz/8xmAMxmM8xmZsxmmcxmzMxm/8yZAMyZM8yZZsyZmcyZzMyZ/8zMAMzMM8zMZszMmczMzMzM/8z/AMz/M8z/Zsz/mcz/zMz///8AAP8AM/8AZv8Amf8AzP8A//8zAP8zM/8zZv8zmf8zzP8z//9mAP9mM/9mZv9mmf9mzP9m//+ZAP+ZM/+ZZv+Zmf+ZzP+Z///MAP/MM//MZv/Mmf/MzP/M////AP//M///Zv//mf//zP///yH5BAEAABAALAAAAAD4AH4AAAj/AP8JHEiwoMGDCBMqXMiwocOHECNKnEixosWLGDNq3Mixo8ePIEOKHEmypMmTKFOqXMmypcuXMGPKnEmzps2bOHPq3Mmzp8+fQIMKHUq0qNGjSJMqXcq0qdOnUKNKnaoQBYp/V7ESzGqV69WvWbUKtIrV69iBYNGKLYs2LNivasfClZs27dm7bN3aJauV71q9f8va/Uu28GDDbeH6bVkYr9iucvu6bcu28mS/cytrfhs4st66m+Pmpcy3dGi8jc9Cxpw47+HXisMynivbq9nDpM0GZg04surUhAmDZo06M2LLp4NfPi7c9WbYkmGmrk3Xc/Ljpn+r7R16tWjgq2N//yed2zfu4ruZf3aOGfrg2Y+3Vh9N3Dly7aop+5ZsnHz1xvUBJqBu5ym3nXqtIdbec+K9NJ18glkX4F5cHbidft2B51+EAE6G3oDmXbchZxPW9RqD0TlIG4SQ0eehfdml2BeGvGlo3X8NdjaaZwSKeCN/1yl4Yns5wldhXC12+B2FqHVH43L9/RiejC+CxySVS6ZX4JTquaeZkY7ZJmGVVy534X41RrkjhzmSqVyPAY7I5pImPofieyw9iGRpbZZ3H5bcpamjlcNVOWKZPq5JIpl1LkikjGCu9RifWPIYIn4zognloMYpmKiVllUYp5RzFtcoiP99meeKe94WZKhN8v/25IFqEurieFIiOqqipTYnpJ8cqrqSnncl2aelf+IW6KZurqdkk7nCWqmBv235q6POCqsSsZO6OqG0ZuanKa2c+nostTCKaiipU5rKHqrBLrZqfK2OmSWl6Z1pZ7XlOnuugH6atquG7Zpr38HeyTssq8VSai24Foq7L5DNJvjvoRAP3F/B/iLspcLbMtytvR/2iGmnNAb7ocXTAoyswOvyyjHLXd6pbUrcinlryZcCOiu/FePYMsb4binnzELX/CieC9PbsLfNmuzzuEDfS/OnKBeNtZZBngpswrLNe+TTJL/Zs7I/U2x10lujCjOuMiOY9JDZgoyzyDo/a3ayTlL/rfbKbGu899vQxm2t18jGG3bTY4+88+Bjo+03iWvPaXS0WgvOLKPvfq13pNRF+Ljbkfc9MeWAW952wOrCTbDcltOd4M0o5Tyf3qTHelnaqKPL5eovt17464d3njjY0uF9+7+Inhwcmir77qnmrDuf+qJ0Gu9xkWKHuXzLzU99evQuq0598Nb73mvHSte9eMhOO4579flKvGDV108fM6iZ778x7FySXarsVjvliW5+6KtfpsbnnfwVynVZg5P/uFYi7XWJe4zz3gGZBzHnLYtcQTPfBHM3NHYB8FrwQp6K4pc3DmrNg7wj36EeOLwIhuh8FOPcr473ue5JqoXg66D4/+73N+nRsF/0u5zhumbBj73vbiz83sNeOMRAyTBXRwwhdoSHRKDpsE48xCD8GgfEKUpNcgy0kaL0B0HIpa982HPXDrcHKR+GzlhBpCIaidg7OLKxhm4s4RIrOMcL1jGDP5Tiq/RoOj5ecY1ZrNwW33i0EyKOjkwbowbxaMazNdKKDTTi6CSpqxGC8IsesxkBT2K7DebxjJ9MWSj9GMn8ZcyUXsxeIZ2YvCi6spN8k9XkHmkrBErvlm3cnC7BiEnasdKAnFwkLIWZxlp1qpbH7F8yT7nMVC7NmSZpZTS/xUhqOnKWMxylLbUJSGXKkZmGzCQUyahIck5zd8NEJxbVmf9NCW4zl+/0pvt6Sc9fStOT5gSlGot5Mcz5s53cDGj7ZrfKcELTYQcNJj6r2UUR/jNdlDRh8XapyicW0JfjjBpCN3rOhV6Tn35EJkQBarCJDtCkz0QpRu25Un211Jo1BR5IBUk8JpL0mxUtiTh3qlKN+lShQGWfUCdJ1P+NFJ68XGFBU3qvez5Vli4NKg6pqsSiEhKrJSXoJpna1Z7aD6od/d1YS/nRONZUgIpTayINylOnvhWsUb3aXGUa1/XRDK8qdMlSodZWvy7wp3H9Y2QJq0XDzs1OSMWpRXXKWJ45FmXQ0yckYUq0hxYWabHD7EC1utbOBjJcj4WrFiU7W8r/StKyqcUWRTWr1Iu6loSwBW2GAhs4XA61rFY1Klozq9c7stWzMdqjbEmJzZiy87SWbGJaWbtXrkK3dAkFbGSrW9obGteu7ENsDxHp3N8mMWKxFe9syetQ89YVtwFU7W6by6Lnvha+whXUfElbX+SMFb8o9JwY59nasgEXwM8b7ngJvEbbXg/Bl4wnOHvLWQe/F4b5DKtUB3vdyqI2v7q9KX/rBdPwSVe+1KUw/0xr4uwedbWK9a2HExjcCAs4xsa0Lo1ve+IEh/GQmuyufx8MYo4OOMjlNfB5Maxd5nK3vTs+LoQ/iD9RQrnAhMPuVQW63yv317083nIMRcvQqv73/8BFznBWc9zhFgvxxaEVsWDPS9eZ5rCbNs2rmVkcZBfHMs/E9aifyTpVKt+4zHTe6pI/XEUYO1DGNpTyfeNcZRyD7sxZZnSTIfvkhla4xES28XI9bUdQ27mcLJ3upb986iFfmNOPVvGgyfZqr/4V0ROm9Yztu2hHrxrSnya0C30dX2CX2s0PhrOqyazrSDe4125ttoSfjdw3TxnXx652snld6DsfettANvWwNV1scFNb0NZWMpq1PGpZe1ndmQ5zjccc6MSOW37LznaAmZVuaL9X2vxW74JPKul5i7rSzi54t6P97Wn3e71JxjK2P+tjgs8a397etMUVjmQGyzvUhv8Ob8Q/bvA0I1y57/Z3q5X9SoF3HIQSn2qfxQzziy88pw1HublVjm6WT/zgFU+4fsU9c3IHnONcLiItMR3ydo986fD+dxkzGt1z/9joOrew+tzt85Iz/NrlhvVXV37vlmv55WeNOcZNrvG0M3vgOAc7iW099qunOOtNB3jNob5mPRe3rjvfd89JLs+zn3zjXSf619t+dJcnffFYlzl7XW13m0e9j+kUdr65qPi4l73xQEf70yMfa0tTPuyovrXfUzh3x9d99eBtPdunLvqq89z0jN8wSRYrdLX/uuiv3zuxf4/K0wt/JMSHfO7Xjnzeg5ziIlf63zWfcc7jXnfUn7yR9d3OaLg3P/hJHb6OpQ/+44s/9NdHevYxv/3ap/7xnSd8iBMtVz6LHY7GJnc/t1lBx34KhHddNn6V93aXB3yZZ38EqHqDx3rh53HJ53+x13faR3sDSBUe+IEgGIIiOIIkWIImeIIomIIquIIs2IIu+IIwGIMyOIM0WIM2eIM4mIM6uIM82IM++INAGIRC+IEBAQA7",
                        ContentType = 2,
                        CouponExpireType = CouponExpireType.TIME_COUNTER,
                        RedeemDate = new DateTime(2021,7,2,17,00,00),
                        CouponExpireDate = DateTime.Now.AddDays(10),
                        ReserveDate = null,
                        CancelDate = null,
                        TransDate = new DateTime(2021, 7, 2, 17, 00, 00)

                    }
                };


                // Always returns the same redemption success, IsRedemptionSuccess = true, whatever
                // hisId was passed.
                return res;
            }
            else
            {
                try
                {
                    IDictionary<string, string> parameter = new Dictionary<string, string>();
                    
                    // The key is "histId" even though the argument is named hisId. The key is what
                    // the service receives, and cudId is likewise sent under "custId".
                    parameter.Add("histId", hisId.ToString());
                    parameter.Add("custId", cudId);

                    // Endpoint that turns a reserved privilege into a redeemed one.
                    string path = "service/main/redeemreservedprivilegespa";
                    string responObject = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, parameter, true, true);

                    // A reply that does not fit ConfirmRedemptionResponse is handled by
                    // DeserializeObject. If that call throws, the catch below handles it.
                    return this.DeserializeObject<ConfirmRedemptionResponse>(responObject);
                }
                catch (Exception ex)
                {

                    // Failures come back as a ConfirmRedemptionResponse built from the exception,
                    // matching the pattern of the other three methods.
                    return await this.CreateResultFromException<ConfirmRedemptionResponse>(ex, false);
                }
            }
        }

        /// <summary>
        /// Reserves a privilege using the fields of one request object. In "sim" mode it answers by
        /// PrivilegeID alone, and otherwise it sends six of the request's fields to the service.
        /// </summary>
        public async Task<ConfirmReservationResponse> ConfirmReservation(ConfirmRedemptionRequest confirmInfo)
        {
            // myInfo refers to the same object as confirmInfo, not a copy, so the live branch
            // reads the caller's current field values.
            var myInfo = confirmInfo;
            // In this branch confirmInfo is read outside the try. A null request here throws
            // NullReferenceException to the caller instead of producing an error result.
            if (PrinoMex.Current.Mode == "sim")//test mode
            {
                // Returned unchanged for any PrivilegeID other than 3 or 4, so ReserveResponse
                // keeps whatever a new ConfirmReservationResponse holds by default.
                var res = new ConfirmReservationResponse();
                // Id 3 gives a successful reservation with OutQuota = false, the normal path for
                // the unreserved privilege prepared in GetPrivilegeReserveById.
                if (confirmInfo.PrivilegeID == 3)
                {
                    res = new ConfirmReservationResponse()
                    {
                        ReserveResponse = new ReserveResponse
                        {
                            HistId = 0,
                            IsSuccessReserve = true,
                            OutQuota = false
                        }
                    };
                }
                else if (confirmInfo.PrivilegeID == 4)
                {
                      // Id 4 also reports success, but with OutQuota = true. It shows the case
                      // where a reservation goes through while the quota reports as full.
                      res = new ConfirmReservationResponse()
                    {
                        ReserveResponse = new ReserveResponse
                        {
                            HistId = 0,
                            IsSuccessReserve = true,
                            OutQuota = true
                        }
                    };
                }


                // HistId is 0 in both prepared replies.
                return res;
            }
            else
            {
                // In the live branch every field access on myInfo is inside the try. A null
                // request therefore surfaces as an error result, not a thrown exception.
                try
                {
                    IDictionary<string, string> parameter = new Dictionary<string, string>();
                    // The field names citizenID and custID are mapped to the service keys
                    // "citizenId" and "custId".
                    parameter.Add("privilegeId", myInfo.PrivilegeID.ToString());
                    parameter.Add("citizenId", myInfo.citizenID);
                    parameter.Add("custId", myInfo.custID);
                    // Coupon and ContentType are converted with ToString. QuotaType is passed as
                    // it stands, so a null value is sent as a null parameter.
                    parameter.Add("coupon", myInfo.Coupon.ToString());
                    parameter.Add("contentType", myInfo.ContentType.ToString());
                    parameter.Add("quotaType", myInfo.QuotaType);

                    // Endpoint that places the reservation.
                    string path = "service/main/confirmreservprivilegespa";
                    string responObject = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, parameter, true, true);

                    // A successful call returns the service's ReserveResponse as deserialized. No
                    // field of it is checked here.
                    return this.DeserializeObject<ConfirmReservationResponse>(responObject);
                }
                catch (Exception ex)
                {

                    // Errors are turned into a ConfirmReservationResponse instead of propagating.
                    return await this.CreateResultFromException<ConfirmReservationResponse>(ex, false);
                }
            }
        }

        /// <summary>
        /// Cancels a reservation identified by coupon, customer, history id and privilege. It
        /// returns a PrivilegeDetail, the same type that GetPrivilegeReserveById returns.
        /// </summary>
        public async Task<PrivilegeDetail> CancelReserve(int coupon, string custId, int histId, int privilegeId)
        {
            // In "sim" mode all four arguments are ignored.
            if (PrinoMex.Current.Mode == "sim")//test mode
            {
                // The prepared reply is privilege 2 shown as not reserved (Reserved = false, quota
                // AVAILABLE). A screen that displays this result after cancelling therefore sees
                // the unreserved state. This object does not change what GetPrivilegeReserveById
                // later returns for id 2, which is still Reserved = true.
                var res = new PrivilegeDetail()
                {
                    PrivilegeDetailData = new PrivilegeDetailEntity
                    {
                        PrivilegeId = 2,
                        BannerImgPathEN = "https://media.bank.example/banner-02.jpg",
                        BannerImgPathTH = "https://media.bank.example/banner-02.jpg",
                        ContentType = 2,
                        PrivilegeNameEN = "LET'S RELAX SPA",
                        PrivilegeNameTH = "ผ่อนคลายความเมื่อยล้า",
                        DetailTH = "รับฟรี บริการนวดเท้ากับเทอราปิสมืออาชีพที่ Let’s Relax Spa สิทธิพิเศษมีจำนวนจำกัด 200 สิทธิ์ ระยะเวลาตั้งแต่วันนี้ – 28 ก.พ. 2564 จำกัด 1 สิทธิ์ / ท่าน / เดือน กรุณาโทรจองก่อนกดรับสิทธิ์",
                        DetailEN = "รับฟรี บริการนวดเท้ากับเทอราปิสมืออาชีพที่ Let’s Relax Spa สิทธิพิเศษมีจำนวนจำกัด 200 สิทธิ์ ระยะเวลาตั้งแต่วันนี้ – 28 ก.พ. 2564 จำกัด 1 สิทธิ์ / ท่าน / เดือน กรุณาโทรจองก่อนกดรับสิทธิ์",
                        ConditionTH = "",
                        ConditionEN = "",
                        QuotaType = "",
                        Quota = 100,
                        OutQuota = BrasaRex.DTO.Prime.QuotaType.AVAILABLE,
                        Reserved = false,
                        HistId = 0,
                        ErrorMessage = null
                    }
                };
                // Returned directly, with no await, as in the other prepared branches. The async
                // method still wraps it in a completed Task.
                return res;
            }
            else
            {
                // Live cancellation uses the same request, deserialize and catch sequence as the
                // other three calls.
                try
                {
                    // All four keys are distinct. The two int arguments are sent in their decimal
                    // ToString form.
                    IDictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("coupon", coupon.ToString());
                    parameter.Add("custId", custId);
                    parameter.Add("histId", histId.ToString());
                    parameter.Add("privilegeId", privilegeId.ToString());

                    // Endpoint that cancels a previously reserved privilege.
                    string path = "service/main/cancelreservedprivilegespa";
                    string responObject = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, parameter, true, true);

                    // The service reply is read as a full privilege detail, so the caller gets the
                    // privilege's state after the cancellation in one call.
                    return this.DeserializeObject<BrasaRex.DTO.Prime.PrivilegeDetail>(responObject);
                }
                catch (Exception ex)
                {

                    // Any failure during cancellation becomes a PrivilegeDetail result through
                    // CreateResultFromException with false as its second argument.
                    return await this.CreateResultFromException<PrivilegeDetail>(ex, false);
                }
            }
        }
    }
}
