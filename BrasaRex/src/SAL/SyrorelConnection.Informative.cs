/*
 * Three read-only queries on SyrorelConnection fetch a redemption history record, a list of
 * informative privileges and the detail of one privilege. Each one first checks
 * PrinoMex.Current.Mode, and when it equals "sim" it returns an object built in code without
 * making any request. Otherwise it puts its arguments into a string dictionary, sends them with
 * SendJsonRequestAsync to a resource path under URL_PRIME_SERVICE, and deserializes the JSON reply
 * into its return type. Any exception from that sequence goes to CreateResultFromException with
 * false, and the awaited result is returned in its place. In sim mode the list's entries carry
 * privilege ids 1, 2 and 3, which are the ids GetInformativeById fills in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrasaRex.DTO.Prime;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Looks up one redemption history entry by its id. In sim mode the id is never read and
        /// every call returns the same detail; on the live path the id is the only value sent.
        /// </summary>
        public async Task<ConfirmRedemptionResponse> GetHistoryRreservationById(int id)
        {
            // This is an exact, case-sensitive string comparison, so any other Mode value,
            // including null or "Sim", takes the network path below.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The detail reports IsRedemptionSuccess false with a null ErrorMessage,
                // ContentType 2 and a TIME_COUNTER expiry type. RedeemDate is fixed, but
                // CouponExpireDate is computed from DateTime.Now on each call, so a call made at
                // 09:00 yields an expiry at 09:00 ten days later, and the expiry moves forward
                // with every call.
                return new ConfirmRedemptionResponse
                {
                    ConfirmDetail = new ConfirmDetail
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
                        ContentType = 2,
                        CouponExpireType = CouponExpireType.TIME_COUNTER
                    }
                };
            }

            // The try covers building the parameters, the request and the deserialization, so a
            // failure in any of these steps reaches the same catch.
            try
            {
                // The int id is converted with ToString(), so the service receives it as text
                // under the key histId.
                IDictionary<string, string> reqParams = new Dictionary<string, string>()
                {
                    {"histId", id.ToString()},
                };
                
                // This resource path is passed along with URL_PRIME_SERVICE. Apart from their
                // parameters, the three methods differ mainly in this path.
                const string resource = "service/main/gethistoryredemptionbyid";

                // Both flags are passed as true here and in the other two methods. The raw
                // response is awaited before it is deserialized.
                var response = await SendJsonRequestAsync(URL_PRIME_SERVICE, resource, reqParams, true, true);

                // An exception thrown by DeserializeObject is caught below in the same way as a
                // failed request.
                return DeserializeObject<ConfirmRedemptionResponse>(response);
            }
            catch (Exception e)
            {
                // The caller receives the ConfirmRedemptionResponse that CreateResultFromException
                // builds from e, not the exception itself. The same false flag is used in all
                // three methods.
                return await CreateResultFromException<ConfirmRedemptionResponse>(e, false);
            }
        }
        
        
        
        /// <summary>
        /// Fetches the informative privileges for a menu and a citizen id. menuId is sent under the
        /// key primeId and citizenID under citizenId, and neither argument is read in sim mode.
        /// </summary>
        public async Task<ListInformative> GetInformativeList(int menuId, string citizenID)
        {
            // This is the same exact "sim" comparison as in the method above, and this branch
            // makes no network call.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Builds three entries, one for each of the ContentType values text, URL and PDF.
                // All of them have Pin 1, and each uses the same banner path for TH and EN.
                return new ListInformative
                {
                    Informatives = new ObservableCollection<InformativeEntity>
                    {
                        new InformativeEntity
                        {
                            // Ids 1, 2 and 3 match the ids GetInformativeById handles in sim mode.
                            // Opening an entry from this list therefore gives a detail with the
                            // same ContentType.
                            PrivilegeId = 1,
                            ProductNameTH = "INFORMATIVE_TEXT ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค ฟรีสมุดเช็ค",
                            ProductNameEN = "INFORMATIVE_TEXT Free Check BookFree Check BookFree Check BookFree Check BookFree Check BookFree Check BookFree Check Book",
                            ContentType = ContentType.INFORMATIVE_TEXT,
                            BannerImgPathTH = "https://www.bank.example/bank/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                            BannerImgPathEN = "https://www.bank.example/bank/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                            Pin = 1,
                            HeadlineTH = "ยกเว้นค่าธรรมเนียม ยกเว้นค่าธรรมเนียม ยกเว้นค่าธรรมเนียม ยกเว้นค่าธรรมเนียม ยกเว้นค่าธรรมเนียม",
                            HeadlineEN = "Exemption of check book purchase fee. Exemption of check book purchase fee. Exemption of check book purchase fee."
                        },
                        new InformativeEntity
                        {
                            PrivilegeId = 2,
                            ProductNameTH = "INFORMATIVE_URL",
                            ProductNameEN = "INFORMATIVE_URL",
                            ContentType = ContentType.INFORMATIVE_URL,
                            BannerImgPathTH = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            BannerImgPathEN = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            Pin = 1,
                            HeadlineTH = "ยกเว้นค่าธรรมเนียมซื้อตราสารธนาคาร",
                            HeadlineEN = "Exemption of bank instrument purchase fee"
                        },
                        new InformativeEntity
                        {
                            PrivilegeId = 3,
                            ProductNameTH = "INFORMATIVE_PDF",
                            ProductNameEN = "INFORMATIVE_PDF",
                            ContentType = ContentType.INFORMATIVE_PDF,
                            BannerImgPathTH = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            BannerImgPathEN = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            Pin = 1,
                            HeadlineTH = "ยกเว้นค่าธรรมเนียมซื้อตราสารธนาคาร",
                            HeadlineEN = "Exemption of bank instrument purchase fee"
                        },
                    }
                };
            }

            // As in the method above, the whole request sequence is inside the try, so failures in
            // sending and in deserializing share one catch.
            try
            {
                // citizenID is stored as given. A Dictionary accepts a null value, so a null
                // citizen id is not rejected at this step.
                IDictionary<string, string> reqParams = new Dictionary<string, string>()
                {
                    {"citizenId", citizenID},
                    {"primeId", menuId.ToString()}
                };
                
                // This resource path is what separates this list call from the two other requests
                // in this file.
                const string resource = "service/main/getprivilegeinfolist";

                // The call is awaited with the same two true flags used by the other methods.
                var response = await SendJsonRequestAsync(URL_PRIME_SERVICE, resource, reqParams, true, true);

                // The reply is deserialized as a ListInformative. Its Informatives collection is
                // where the entries built in the sim branch are also placed.
                return DeserializeObject<ListInformative>(response);
            }
            catch (Exception e)
            {
                // Failures come back to the caller as a ListInformative produced by
                // CreateResultFromException, with the same false flag.
                return await CreateResultFromException<ListInformative>(e, false);
            }
        }

        /// <summary>
        /// Returns the detail of one privilege. In sim mode the result depends on the id: 1, 2 and
        /// 3 each get a filled entity, and any other id gets an empty InformativeDetail.
        /// </summary>
        public async Task<InformativeDetail> GetInformativeById(int privilegeId)
        {
            // When the mode is "sim", the branch below picks its result from privilegeId alone and
            // makes no network call.
            if (PrinoMex.Current.Mode == "sim")
            {
                // This is the result for ids outside 1 to 3. InformativeData is never assigned on
                // that path, so privilegeId 7 returns an object with no detail data rather than
                // null.
                var data = new InformativeDetail();
                // The branches are checked in order, and at most one of them replaces the default
                // value.
                if (privilegeId == 1)
                {
                    // Text content: this is the only branch that fills the Detail and Condition
                    // fields. Their values contain HTML markup such as <br> and anchor tags.
                    data = new InformativeDetail
                    {
                        InformativeData = new InformativeDetailEntity
                        {
                            PrivilegeId = 1,
                            BannerImgPathEN = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            BannerImgPathTH = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            ContentType = ContentType.INFORMATIVE_TEXT,
                            PrivilegeNameEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                            PrivilegeNameTH = "Free Shopee e-voucher  40 Baht",
                            DetailEN = "รายละเอียด ฟรี Shopee e-voucher มูลค่า 40 บาท  <br> <a href=\"https://www.lazada.com\">https://www.lazada.com</a>",
                            DetailTH = "Detail Free Shopee e-voucher  40 Baht  <br> <a href=\"https://shop.line.me/@karmakametworld \">https://shop.line.me/@karmakametworld</a>",
                            ConditionTH = "รายละเอียด ฟรี Shopee e-voucher มูลค่า 40 บาท  <br> <a href=\"https://www.lazada.co.th\">https://www.lazada.co.th</a>",
                            ConditionEN = "Detail Free Shopee e-voucher  40 Baht  <br> <a href=\"https://shopee.co.th/ \">https://shopee.co.th/</a>"
                        }
                    };
                }
                else if (privilegeId == 2)
                {
                    // URL content: UrlPath is set, and the Detail, Condition and PDF fields are
                    // left unassigned.
                    data = new InformativeDetail
                    {
                        InformativeData = new InformativeDetailEntity
                        {
                            PrivilegeId = 2,
                            BannerImgPathEN = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            BannerImgPathTH = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            ContentType = ContentType.INFORMATIVE_URL,
                            PrivilegeNameEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                            PrivilegeNameTH = "Free Shopee e-voucher  40 Baht",
                            UrlPath = "https://www.google.com"
                        }
                    };
                }
                else if (privilegeId == 3)
                {
                    // PDF content: there is a separate PDF path for each language, and no UrlPath
                    // or Detail text is set.
                    data = new InformativeDetail()
                    {
                        InformativeData = new InformativeDetailEntity
                        {
                            PrivilegeId = 3,
                            BannerImgPathEN = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            BannerImgPathTH = "https://www.bank.example/bank/getmedia/cc4ad444-93fa-4589-b5fa-88e477e6d04b/limo.aspx",
                            ContentType = ContentType.INFORMATIVE_PDF,
                            PrivilegeNameEN = "ฟรี Shopee e-voucher มูลค่า 40 บาท",
                            PrivilegeNameTH = "Free Shopee e-voucher  40 Baht",
                            PDFPathEN = "https://www.w3.org/WAI/ER/tests/xhtml/testfiles/resources/pdf/dummy.pdf",
                            PDFPathTH = "https://uat.bank.example/App.PROD/Main.Service/resource/cmsattach/terms_conds/A4_Saving_Account_Catalog2.pdf",
                        }
                    };
                }
                // Every sim case returns through this one variable, whether it holds the default
                // value or one of the three replacements.
                return data;
            }


            // On the live path any privilegeId is forwarded unchanged, so what comes back for an
            // id outside 1 to 3 is decided by the service, not by the branches above.
            try
            {
                // privilegeId is the only parameter sent, and it is converted to text with
                // ToString().
                IDictionary<string, string> reqParams = new Dictionary<string, string>()
                {
                    {"privilegeId", privilegeId.ToString()}
                };

                // This resource path returns a single privilege, unlike the list path used by
                // GetInformativeList.
                const string resource = "service/main/getprivilegeinfobyid";

                // The request uses the same base URL and flags as the other two methods.
                var response = await SendJsonRequestAsync(URL_PRIME_SERVICE, resource, reqParams, true, true);

                // The reply is deserialized into the same InformativeDetail type the sim branch
                // builds.
                return DeserializeObject<InformativeDetail>(response);
            }
            catch (Exception e)
            {
                // Failures return an InformativeDetail produced by CreateResultFromException
                // instead of passing the exception on.
                return await CreateResultFromException<InformativeDetail>(e, false);
            }
        }
    }
}
