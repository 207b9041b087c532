/*
 * Fetches a customer's privilege redemption history from the prime service, either as a list for
 * one menu type or as the detail of a single history record. Both methods first check
 * PrinoMex.Current.Mode: when it equals "sim" they return fixed sample objects built in memory and
 * never touch the network. Otherwise they build a small string dictionary of parameters and pass
 * it with a relative service path to SendJsonRequestAsync on URL_PRIME_SERVICE. They then
 * deserialize the JSON reply into the expected DTO. Any exception from sending or parsing is
 * handed to CreateResultFromException, so the error comes back as a result object of the same type
 * rather than escaping the method.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO;
using BrasaRex.DTO.Common;
using BrasaRex.DTO.LifeStyle;
using BrasaRex.DTO.NewsEvents;
using BrasaRex.DTO.ParkThai;
using BrasaRex.DTO.Prime;
using BrasaRex.DTO.Promotions;
using BrasaRex.DTO.Security;
using BrasaRex.DTO.Telemedicine;
using BrasaRex.Model;
using BrasaRex.SAL.Generic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using WebRequest = System.Net.WebRequest;
using Models = BrasaRex.Model;
namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the history list for one menu type and citizen ID; in sim mode the citizenID
        /// argument is ignored and only the menu type selects the sample data.
        /// </summary>
        public async Task<DTO.Prime.ListPivilegeHistory> GetPrivilegeHistory(MenuType menuType, string citizenID)
        {
            // The enum's numeric value, not its name, is what reaches the service as "menutype",
            // so changing the numbering of MenuType changes the request; in sim mode this value
            // goes unused.
            int type = (int)menuType;

            // A plain string equality check, so it is case-sensitive and only the exact value
            // "sim" selects the offline branch; any other mode, including null, goes to the
            // network call.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Starts from an empty ListPivilegeHistory so that a menu type matching neither
                // branch below still returns a non-null object, just without the sample entries
                // assigned here.
                ListPivilegeHistory results = new ListPivilegeHistory();
                if (menuType == MenuType.PRIVILEGE_SPECIAL_FOR_YOU)
                {
                    // Four sample "special for you" records spread over two TransMonth values,
                    // mixing EXPIRE and VIEW_CODE statuses so both states appear in a grouped
                    // display. TransDate uses DateTime.Now, so it is evaluated on every call and
                    // changes with each request.
                    results = new ListPivilegeHistory()
                    {
                        PrivilegeHistories = new ObservableCollection<DTO.Prime.PrivilegeHistoryEntity>()
                        {
                            new DTO.Prime.PrivilegeHistoryEntity()
                            {
                                // Sample Ids here are 0, 1, 4 and 5, and the monthly list uses 2
                                // and 3, so the six sample records have distinct Ids across both
                                // menu types; PrivilegeId values repeat between the two lists.
                                Id = 0,
                                PrivilegeId = 0,
                                MenuTH = "สิทธิพิเศษสำหรับคุณ",
                                MenuEN = "Special for you",
                                PrivilegeNameTH = "ของขวัญในเดือนเกิด XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX",
                                PrivilegeNameEN = "Birthday Gift",
                                IconImgPathTH = "https://www.bank.example/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                                IconImgPathEN = "https://www.bank.example/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                                TransDate = DateTime.Now,
                                CodeStatus = HistoryStatus.EXPIRE,
                                TransMonth = 1,
                                TransYear = 2021,
                                ContentType = 1
                            },
                            new DTO.Prime.PrivilegeHistoryEntity()
                            {
                                Id = 1,
                                PrivilegeId = 2,
                                MenuTH = "สิทธิพิเศษสำหรับคุณ",
                                MenuEN = "Special for you",
                                PrivilegeNameTH = "ของขวัญในเดือนเกิด",
                                PrivilegeNameEN = "Birthday Gift",
                                IconImgPathTH = "https://d1csarkz8obe9u.cloudfront.net/posterpreviews/happy-birthday-background-design-template-9ef014865db56aec00cda9bc7da0fd3b_screen.jpg?ts=1610599044",
                                IconImgPathEN = "https://d1csarkz8obe9u.cloudfront.net/posterpreviews/happy-birthday-background-design-template-9ef014865db56aec00cda9bc7da0fd3b_screen.jpg?ts=1610599044",
                                TransDate = DateTime.Now,
                                CodeStatus = HistoryStatus.VIEW_CODE,
                                TransMonth = 1,
                                TransYear = 2021,
                                ContentType = 1
                            },
                            new DTO.Prime.PrivilegeHistoryEntity()
                            {
                                Id = 4,
                                PrivilegeId = 3,
                                MenuTH = "สิทธิพิเศษสำหรับคุณ",
                                MenuEN = "Special for you",
                                PrivilegeNameTH = "ส่วนลดพิเศษสำหรับ Shopee",
                                PrivilegeNameEN = "Shopee Code",
                                IconImgPathTH = "https://4.bp.blogspot.com/-g2LxbmLtmRc/Xgrl4p_uUSI/AAAAAAAABPg/HxSuSth-BxEFB9AJbvr6mCrXtkg35cjMwCLcBGAsYHQ/s1600/shopee%2B2.png",
                                IconImgPathEN = "https://4.bp.blogspot.com/-g2LxbmLtmRc/Xgrl4p_uUSI/AAAAAAAABPg/HxSuSth-BxEFB9AJbvr6mCrXtkg35cjMwCLcBGAsYHQ/s1600/shopee%2B2.png",
                                TransDate = DateTime.Now,
                                CodeStatus = HistoryStatus.VIEW_CODE,
                                TransMonth = 2,
                                TransYear = 2021,
                                ContentType = 1
                            },
                            new DTO.Prime.PrivilegeHistoryEntity()
                            {
                                Id = 5,
                                PrivilegeId = 4,
                                MenuTH = "สิทธิพิเศษสำหรับคุณ",
                                MenuEN = "Special for you",
                                PrivilegeNameTH = "ส่วนลดพิเศษสำหรับ Shopee",
                                PrivilegeNameEN = "Shopee Code",
                                IconImgPathTH = "https://4.bp.blogspot.com/-g2LxbmLtmRc/Xgrl4p_uUSI/AAAAAAAABPg/HxSuSth-BxEFB9AJbvr6mCrXtkg35cjMwCLcBGAsYHQ/s1600/shopee%2B2.png",
                                IconImgPathEN = "https://4.bp.blogspot.com/-g2LxbmLtmRc/Xgrl4p_uUSI/AAAAAAAABPg/HxSuSth-BxEFB9AJbvr6mCrXtkg35cjMwCLcBGAsYHQ/s1600/shopee%2B2.png",
                                TransDate = DateTime.Now,
                                CodeStatus = HistoryStatus.EXPIRE,
                                TransMonth = 2,
                                TransYear = 2021,
                                ContentType = 1
                            },
                        },
                    };
                }
                else if (menuType == MenuType.PRIVILEGE_MONTHLY)
                {
                    // Two sample monthly records that share the same menu and privilege names but
                    // differ in status (REDEEM versus VIEW_CODE) and in ContentType (2 versus 1),
                    // so both variants can be exercised offline.
                    results = new ListPivilegeHistory()
                    {
                        PrivilegeHistories = new ObservableCollection<DTO.Prime.PrivilegeHistoryEntity>()
                        {
                            new DTO.Prime.PrivilegeHistoryEntity()
                            {
                                Id = 2,
                                PrivilegeId = 2,
                                MenuTH = "ผ่อนคลายความเมื่อยล้า",
                                MenuEN = "LET'S RELAX SPA",
                                PrivilegeNameTH = "ผ่อนคลายความเมื่อยล้า",
                                PrivilegeNameEN = "LET'S RELAX SPA",
                                IconImgPathTH = "https://www.bank.example/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/promo-banner-02.jpg.aspx?resizemode=1g",
                                IconImgPathEN = "https://www.bank.example/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/promo-banner-02.jpg.aspx?resizemode=1",
                                TransDate = DateTime.Now,
                                CodeStatus = HistoryStatus.REDEEM,
                                TransMonth = 2,
                                TransYear = 2021,
                                ContentType = 2
                            },
                            new DTO.Prime.PrivilegeHistoryEntity()
                            {
                                Id = 3,
                                PrivilegeId = 1,
                                MenuTH = "ผ่อนคลายความเมื่อยล้า",
                                MenuEN = "LET'S RELAX SPA",
                                PrivilegeNameTH = "ผ่อนคลายความเมื่อยล้า",
                                PrivilegeNameEN = "LET'S RELAX SPA",
                                IconImgPathTH = "https://www.bank.example/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/promo-banner-02.jpg.aspx?resizemode=1g",
                                IconImgPathEN = "https://www.bank.example/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/promo-banner-02.jpg.aspx?resizemode=1",
                                TransDate = DateTime.Now,
                                CodeStatus = HistoryStatus.VIEW_CODE,
                                TransMonth = 2,
                                TransYear = 2021,
                                ContentType = 1
                            }
                        },
                    };
                }

                // The only exit of the sim branch, so the empty default from above is returned for
                // menu types other than the two handled cases.
                return results;
            }
            else
            {
                // The try block wraps both the request and the deserialization, so a network
                // failure or malformed JSON ends up in the same catch.
                try
                {
                    // Parameter names are sent exactly as written here, so their spelling and
                    // casing must match what the service expects.
                    IDictionary<string, string> prms = new Dictionary<string, string>();
                    prms.Add("menutype", type.ToString());
                    // The citizen ID is added unchanged; Dictionary accepts null values, so a null
                    // citizenID does not fail at this point and is passed on to
                    // SendJsonRequestAsync.
                    prms.Add("citizenId", citizenID);

                    // Relative path appended to URL_PRIME_SERVICE; the single-record method uses
                    // the sibling path gethistoryredemptionbyid on the same base.
                    string serv = "service/main/gethistoryredemptionlist";

                    // The two true flags are passed identically by both methods in this file, so
                    // the list and detail calls go through SendJsonRequestAsync with the same
                    // settings.
                    string jsonService = await this.SendJsonRequestAsync(URL_PRIME_SERVICE, serv, prms, true, true);

                    // Deserialization is done by the class's own DeserializeObject helper instead
                    // of calling JsonConvert directly, so both methods parse replies the same way.
                    var result = this.DeserializeObject<DTO.Prime.ListPivilegeHistory>(jsonService);

                    // Whatever DeserializeObject produces is returned as is; this method adds no
                    // check on the deserialized value.
                    return result;
                }
                catch (Exception ex)
                {
                    // The exception is not rethrown; the awaited result of
                    // CreateResultFromException is returned instead, with false as its second
                    // argument, the same value used in the detail method.
                    return await CreateResultFromException<DTO.Prime.ListPivilegeHistory>(ex, false);
                }
            }
        }

        /// <summary>
        /// Returns the detail of one redemption history record, looked up by an integer id sent to
        /// the service as "histId".
        /// </summary>
        public async Task<ConfirmRedemptionResponse> GetHistoryRedemptionById(int id)
        {
            // In sim mode every id yields the same sample response, so the offline detail screen
            // cannot tell different records apart.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sample describes an unsuccessful redemption (IsRedemptionSuccess false) with
                // a null ErrorMessage, a coupon code, QR and barcode images as base64 strings, and
                // a TIME_COUNTER expiry type. CouponExpireDate is computed from the current time,
                // so a call made at 09:00 yields an expiry ten days later at 09:00 and the
                // countdown never reaches zero offline. RedeemDate, by contrast, is a fixed value
                // and does not move.
                return new ConfirmRedemptionResponse()
                {
                    ConfirmDetail = new ConfirmDetail()
                    {
                        PrivilegeNameTH = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                        PrivilegeNameEN = "Shopee e-voucher value 40 baht",
                        IsRedemptionSuccess = false,
                        ErrorMessage = null,
                        CouponCode = "PNNy9Bd9txxMPe4L",
                        QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                        BarCodeBase64String = "R0lGODlh+AB+APcAAAAAAIAAAACAAICAAAAAgIAAgACAgICAgMDAwP8AAAD/AP//AAAA//8A/wD//////wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAMwAAZgAAmQAAzAAA/wAzAAAzMwAzZgAzmQAzzAAz/wBmAABmMwBmZgBmmQBmzABm/wCZAACZMwCZZgCZmQCZzACZ/wDMAADMMwDMZgDMmQDMzADM/wD/AAD/MwD/ZgD/mQD/zAD//zMAADMAMzMAZjMAmTMAzDMA/zMzADMzMzMzZjMzmTMzzDMz/zNmADNmMzNmZjNmmTNmzDNm/zOZADOZMzOZZjOZmTOZzDOZ/zPMADPMMzPMZjPMmTPMzDPM/zP/ADP/MzP/ZjP/mTP/zDP//2YAAGYAM2YAZmYAmWYAzGYA/2YzAGYzM2YzZmYzmWYzzGYz/2ZmAGZmM2ZmZmZmmWZmzGZm/2aZAGaZM2aZZmaZmWaZzGaZ/2bMAGbMM2bMZmbMmWbMzGbM/2b/AGb/M2b/Zmb/mWb/zGb//5kAAJkAM5kAZpkAmZkAzJkA/5kzAJkzM5kzZpkzmZkzzJkz/5lmAJlmM5lmZplmmZlmzJlm/5mZAJmZM5mZZpmZmZmZzJmZ/5nMAJnMM5nMZpnMmZnMzJnM/5n/AJn/M5n/Zpn/mZn/zJn//8wAAMwAM8wAZswAmcwAzMwA/8wzAMwzM8wzZswzmcwzzMwz/8xmAMxmM8xmZsxmmcxmzMxm/8yZAMyZM8yZZsyZmcyZzMyZ/8zMAMzMM8zMZszMmczMzMzM/8z/AMz/M8z/Zsz/mcz/zMz///8AAP8AM/8AZv8Amf8AzP8A//8zAP8zM/8zZv8zmf8zzP8z//9mAP9mM/9mZv9mmf9mzP9m//+ZAP+ZM/+ZZv+Zmf+ZzP+Z///MAP/MM//MZv/Mmf/MzP/M////AP//M///Zv//mf//zP///yH5BAEAABAALAAAAAD4AH4AAAj/AP8JHEiwoMGDCBMqXMiwocOHECNKnEixosWLGDNq3Mixo8ePIEOKHEmypMmTKFOqXMmypcuXMGPKnEmzps2bOHPq3Mmzp8+fQIMKHUq0qNGjSJMqXcq0qdOnUKNKnaoQBYp/V7ESzGqV69WvWbUKtIrV69iBYNGKLYs2LNivasfClZs27dm7bN3aJauV71q9f8va/Uu28GDDbeH6bVkYr9iucvu6bcu28mS/cytrfhs4st66m+Pmpcy3dGi8jc9Cxpw47+HXisMynivbq9nDpM0GZg04surUhAmDZo06M2LLp4NfPi7c9WbYkmGmrk3Xc/Ljpn+r7R16tWjgq2N//yed2zfu4ruZf3aOGfrg2Y+3Vh9N3Dly7aop+5ZsnHz1xvUBJqBu5ym3nXqtIdbec+K9NJ18glkX4F5cHbidft2B51+EAE6G3oDmXbchZxPW9RqD0TlIG4SQ0eehfdml2BeGvGlo3X8NdjaaZwSKeCN/1yl4Yns5wldhXC12+B2FqHVH43L9/RiejC+CxySVS6ZX4JTquaeZkY7ZJmGVVy534X41RrkjhzmSqVyPAY7I5pImPofieyw9iGRpbZZ3H5bcpamjlcNVOWKZPq5JIpl1LkikjGCu9RifWPIYIn4zognloMYpmKiVllUYp5RzFtcoiP99meeKe94WZKhN8v/25IFqEurieFIiOqqipTYnpJ8cqrqSnncl2aelf+IW6KZurqdkk7nCWqmBv235q6POCqsSsZO6OqG0ZuanKa2c+nostTCKaiipU5rKHqrBLrZqfK2OmSWl6Z1pZ7XlOnuugH6atquG7Zpr38HeyTssq8VSai24Foq7L5DNJvjvoRAP3F/B/iLspcLbMtytvR/2iGmnNAb7ocXTAoyswOvyyjHLXd6pbUrcinlryZcCOiu/FePYMsb4binnzELX/CieC9PbsLfNmuzzuEDfS/OnKBeNtZZBngpswrLNe+TTJL/Zs7I/U2x10lujCjOuMiOY9JDZgoyzyDo/a3ayTlL/rfbKbGu899vQxm2t18jGG3bTY4+88+Bjo+03iWvPaXS0WgvOLKPvfq13pNRF+Ljbkfc9MeWAW952wOrCTbDcltOd4M0o5Tyf3qTHelnaqKPL5eovt17464d3njjY0uF9+7+Inhwcmir77qnmrDuf+qJ0Gu9xkWKHuXzLzU99evQuq0598Nb73mvHSte9eMhOO4579flKvGDV108fM6iZ778x7FySXarsVjvliW5+6KtfpsbnnfwVynVZg5P/uFYi7XWJe4zz3gGZBzHnLYtcQTPfBHM3NHYB8FrwQp6K4pc3DmrNg7wj36EeOLwIhuh8FOPcr473ue5JqoXg66D4/+73N+nRsF/0u5zhumbBj73vbiz83sNeOMRAyTBXRwwhdoSHRKDpsE48xCD8GgfEKUpNcgy0kaL0B0HIpa982HPXDrcHKR+GzlhBpCIaidg7OLKxhm4s4RIrOMcL1jGDP5Tiq/RoOj5ecY1ZrNwW33i0EyKOjkwbowbxaMazNdKKDTTi6CSpqxGC8IsesxkBT2K7DebxjJ9MWSj9GMn8ZcyUXsxeIZ2YvCi6spN8k9XkHmkrBErvlm3cnC7BiEnasdKAnFwkLIWZxlp1qpbH7F8yT7nMVC7NmSZpZTS/xUhqOnKWMxylLbUJSGXKkZmGzCQUyahIck5zd8NEJxbVmf9NCW4zl+/0pvt6Sc9fStOT5gSlGot5Mcz5s53cDGj7ZrfKcELTYQcNJj6r2UUR/jNdlDRh8XapyicW0JfjjBpCN3rOhV6Tn35EJkQBarCJDtCkz0QpRu25Un211Jo1BR5IBUk8JpL0mxUtiTh3qlKN+lShQGWfUCdJ1P+NFJ68XGFBU3qvez5Vli4NKg6pqsSiEhKrJSXoJpna1Z7aD6od/d1YS/nRONZUgIpTayINylOnvhWsUb3aXGUa1/XRDK8qdMlSodZWvy7wp3H9Y2QJq0XDzs1OSMWpRXXKWJ45FmXQ0yckYUq0hxYWabHD7EC1utbOBjJcj4WrFiU7W8r/StKyqcUWRTWr1Iu6loSwBW2GAhs4XA61rFY1Klozq9c7stWzMdqjbEmJzZiy87SWbGJaWbtXrkK3dAkFbGSrW9obGteu7ENsDxHp3N8mMWKxFe9syetQ89YVtwFU7W6by6Lnvha+whXUfElbX+SMFb8o9JwY59nasgEXwM8b7ngJvEbbXg/Bl4wnOHvLWQe/F4b5DKtUB3vdyqI2v7q9KX/rBdPwSVe+1KUw/0xr4uwedbWK9a2HExjcCAs4xsa0Lo1ve+IEh/GQmuyufx8MYo4OOMjlNfB5Maxd5nK3vTs+LoQ/iD9RQrnAhMPuVQW63yv317083nIMRcvQqv73/8BFznBWc9zhFgvxxaEVsWDPS9eZ5rCbNs2rmVkcZBfHMs/E9aifyTpVKt+4zHTe6pI/XEUYO1DGNpTyfeNcZRyD7sxZZnSTIfvkhla4xES28XI9bUdQ27mcLJ3upb986iFfmNOPVvGgyfZqr/4V0ROm9Yztu2hHrxrSnya0C30dX2CX2s0PhrOqyazrSDe4125ttoSfjdw3TxnXx652snld6DsfettANvWwNV1scFNb0NZWMpq1PGpZe1ndmQ5zjccc6MSOW37LznaAmZVuaL9X2vxW74JPKul5i7rSzi54t6P97Wn3e71JxjK2P+tjgs8a397etMUVjmQGyzvUhv8Ob8Q/bvA0I1y57/Z3q5X9SoF3HIQSn2qfxQzziy88pw1HublVjm6WT/zgFU+4fsU9c3IHnONcLiItMR3ydo986fD+dxkzGt1z/9joOrew+tzt85Iz/NrlhvVXV37vlmv55WeNOcZNrvG0M3vgOAc7iW099qunOOtNB3jNob5mPRe3rjvfd89JLs+zn3zjXSf619t+dJcnffFYlzl7XW13m0e9j+kUdr65qPi4l73xQEf70yMfa0tTPuyovrXfUzh3x9d99eBtPdunLvqq89z0jN8wSRYrdLX/uuiv3zuxf4/K0wt/JMSHfO7Xjnzeg5ziIlf63zWfcc7jXnfUn7yR9d3OaLg3P/hJHb6OpQ/+44s/9NdHevYxv/3ap/7xnSd8iBMtVz6LHY7GJnc/t1lBx34KhHddNn6V93aXB3yZZ38EqHqDx3rh53HJ53+x13faR3sDSBUe+IEgGIIiOIIkWIImeIIomIIquIIs2IIu+IIwGIMyOIM0WIM2eIM4mIM6uIM82IM++INAGIRC+IEBAQA7",
                        RedeemDate = new DateTime(2021, 7, 4, 18, 0, 0),
                        CouponExpireDate = DateTime.Now.AddDays(10),
                        ContentType = 1,
                        CouponExpireType = DTO.Prime.CouponExpireType.TIME_COUNTER
                    }
                };
            }
            // No else is needed, because the sim branch above always returns; from here on the
            // flow matches the network path of GetPrivilegeHistory.
            try
            {
                IDictionary<string, string> prms = new Dictionary<string, string>();
                // The id goes into the dictionary as its decimal string form; no range check is
                // done, so zero or negative ids are sent to the service unchanged.
                prms.Add("histId", id.ToString());

                // Service path for looking up a single history record, resolved against the same
                // URL_PRIME_SERVICE base as the list request.
                string serv = "service/main/gethistoryredemptionbyid";

                // Sends the request with the same flags as the list call, so any difference in how
                // the two calls behave comes from the path and parameters alone.
                string jsonService = await this.SendJsonRequestAsync(URL_PRIME_SERVICE, serv, prms, true, true);

                // The reply is parsed into ConfirmRedemptionResponse, the same type the sim branch
                // builds, so callers handle offline and online data in one shape.
                var result = this.DeserializeObject<DTO.Prime.ConfirmRedemptionResponse>(jsonService);

                // Returned without checking ConfirmDetail or IsRedemptionSuccess; interpreting
                // those fields is left to the caller.
                return result;
            }
            catch (Exception ex)
            {
                // As in the list method, a failure in sending or parsing becomes a
                // ConfirmRedemptionResponse produced by CreateResultFromException, so callers
                // receive a returned value instead of a thrown exception.
                return await CreateResultFromException<DTO.Prime.ConfirmRedemptionResponse>(ex, false);
            }
        }
    }
}
