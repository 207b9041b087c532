/*
 * Confirms a privilege redemption and returns a ConfirmRedemptionResponse, choosing one of two
 * paths by the Mode of PrinoMex.Current. In "sim" mode nothing is sent: the response is built
 * locally from fixed values, picked by the request's ContentType first and then by its
 * PrivilegeID. In any other mode the request fields are copied into a string dictionary and
 * passed, with URL_PRIME_SERVICE and the confirmredemption path, to SendJsonRequestAsync, and the
 * returned text is deserialized into the response type. Exceptions on that second path never leave
 * the method; they are turned into a response by CreateResultFromException. The only state read
 * here is the current settings object, so no call order is needed beyond having PrinoMex.Current
 * available.
 */
using System;
using ModernHttpClient;
using System.Net.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using BrasaRex;
using BrasaRex.DTO.Account;
using BrasaRex.DTO.Bill;
using BrasaRex.DTO.Meter;
using BrasaRex.DTO.Promotion;
using BrasaRex.DTO.Security;
using BrasaRex.DTO.Shop;
using BrasaRex.Controller;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.Summary;

using Xamarin.Forms;
using System.Net.Http.Headers;
using BrasaRex.DTO.Bank;
using BrasaRex.DTO.Prime;
using BrasaRex.DTO.Kps;


using BrasaRex.DTO;
using ContentType = BrasaRex.DTO.Prime.RedeemContentType;
using System.Runtime.InteropServices.ComTypes;
using BrasaRex.Constants;
using System.Collections;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        

        /// <summary>
        /// Confirm redemption
        /// </summary>
        /// <param name="confirmInfo">ConfirmRedemptionRequest</param>
        /// <returns>ConfirmRedemptionResponse</returns>
        public async Task<ConfirmRedemptionResponse> ConfirmRedemption(ConfirmRedemptionRequest confirmInfo)
        {
            // The settings object is read once per call, so a Mode change takes effect on the next
            // call, not partway through this one.
            var setting = PrinoMex.Current;
            // String == in C# is an ordinal, case-sensitive comparison, so only the exact text
            // "sim" takes the local branch; "Sim", "SIM" or a null Mode all fall through to the
            // request path. This check sits outside the try block, so if confirmInfo is null here
            // the NullReferenceException from the branches below reaches the caller instead of
            // being converted into a response.
            if(setting.Mode == "sim")
            {
                // Starts from a default-constructed response so the method still returns an object
                // when no branch matches. For example, a Text request with PrivilegeID 7 returns
                // this object unchanged, and its ConfirmDetail is never assigned by this method,
                // so callers reading ConfirmDetail must handle whatever the default constructor
                // leaves there.
                ConfirmRedemptionResponse result = new ConfirmRedemptionResponse();

                // ContentType is tested before PrivilegeID, so an Image request always gets this
                // response whatever its PrivilegeID is; a request with PrivilegeID 1 and
                // ContentType Image gets the success response below, not the OutQuota one.
                // Reordering these checks would change which response PrivilegeID 0 and 1 receive
                // for image content.
                if(confirmInfo.ContentType == ContentType.Image){
                    // Every value here is fixed except CouponExpireDate, which is DateTime.Now
                    // (local time) plus ten days; a call made at 09:00 yields an expiry at 09:00
                    // ten days later. RedeemDate is a fixed constructed DateTime, so it does not
                    // follow the call time. OutQuota is not set in this branch, so it keeps
                    // whatever ConfirmDetail's initializer gives it, and the ContentType in the
                    // response is Image to match the request.
                    result = new ConfirmRedemptionResponse(){
                        ConfirmDetail = new ConfirmDetail(){
                            PrivilegeNameTH = "ผ่อนคลายความเมื่อยล้า",
                            PrivilegeNameEN = "LET'S RELAX SPA",
                            IsRedemptionSuccess = true,
                            ErrorMessage = null,
                            CouponCode = "PNNy9Bd9txxMPe4L",
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            BarCodeBase64String = "R0lGODlh+AB+APcAAAAAAIAAAACAAICAAAAAgIAAgACAgICAgMDAwP8AAAD/AP//AAAA//8A/wD//////wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAMwAAZgAAmQAAzAAA/wAzAAAzMwAzZgAzmQAzzAAz/wBmAABmMwBmZgBmmQBmzABm/wCZAACZMwCZZgCZmQCZzACZ/wDMAADMMwDMZgDMmQDMzADM/wD/AAD/MwD/ZgD/mQD/zAD//zMAADMAMzMAZjMAmTMAzDMA/zMzADMzMzMzZjMzmTMzzDMz/zNmADNmMzNmZjNmmTNmzDNm/zOZADOZMzOZZjOZmTOZzDOZ/zPMADPMMzPMZjPMmTPMzDPM/zP/ADP/MzP/ZjP/mTP/zDP//2YAAGYAM2YAZmYAmWYAzGYA/2YzAGYzM2YzZmYzmWYzzGYz/2ZmAGZmM2ZmZmZmmWZmzGZm/2aZAGaZM2aZZmaZmWaZzGaZ/2bMAGbMM2bMZmbMmWbMzGbM/2b/AGb/M2b/Zmb/mWb/zGb//5kAAJkAM5kAZpkAmZkAzJkA/5kzAJkzM5kzZpkzmZkzzJkz/5lmAJlmM5lmZplmmZlmzJlm/5mZAJmZM5mZZpmZmZmZzJmZ/5nMAJnMM5nMZpnMmZnMzJnM/5n/AJn/M5n/Zpn/mZn/zJn//8wAAMwAM8wAZswAmcwAzMwA/8wzAMwzM8wzZswzmcwzzMwz/8xmAMxmM8xmZsxmmcxmzMxm/8yZAMyZM8yZZsyZmcyZzMyZ/8zMAMzMM8zMZszMmczMzMzM/8z/AMz/M8z/Zsz/mcz/zMz///8AAP8AM/8AZv8Amf8AzP8A//8zAP8zM/8zZv8zmf8zzP8z//9mAP9mM/9mZv9mmf9mzP9m//+ZAP+ZM/+ZZv+Zmf+ZzP+Z///MAP/MM//MZv/Mmf/MzP/M////AP//M///Zv//mf//zP///yH5BAEAABAALAAAAAD4AH4AAAj/AP8JHEiwoMGDCBMqXMiwocOHECNKnEixosWLGDNq3Mixo8ePIEOKHEmypMmTKFOqXMmypcuXMGPKnEmzps2bOHPq3Mmzp8+fQIMKHUq0qNGjSJMqXcq0qdOnUKNKnaoQBYp/V7ESzGqV69WvWbUKtIrV69iBYNGKLYs2LNivasfClZs27dm7bN3aJauV71q9f8va/Uu28GDDbeH6bVkYr9iucvu6bcu28mS/cytrfhs4st66m+Pmpcy3dGi8jc9Cxpw47+HXisMynivbq9nDpM0GZg04surUhAmDZo06M2LLp4NfPi7c9WbYkmGmrk3Xc/Ljpn+r7R16tWjgq2N//yed2zfu4ruZf3aOGfrg2Y+3Vh9N3Dly7aop+5ZsnHz1xvUBJqBu5ym3nXqtIdbec+K9NJ18glkX4F5cHbidft2B51+EAE6G3oDmXbchZxPW9RqD0TlIG4SQ0eehfdml2BeGvGlo3X8NdjaaZwSKeCN/1yl4Yns5wldhXC12+B2FqHVH43L9/RiejC+CxySVS6ZX4JTquaeZkY7ZJmGVVy534X41RrkjhzmSqVyPAY7I5pImPofieyw9iGRpbZZ3H5bcpamjlcNVOWKZPq5JIpl1LkikjGCu9RifWPIYIn4zognloMYpmKiVllUYp5RzFtcoiP99meeKe94WZKhN8v/25IFqEurieFIiOqqipTYnpJ8cqrqSnncl2aelf+IW6KZurqdkk7nCWqmBv235q6POCqsSsZO6OqG0ZuanKa2c+nostTCKaiipU5rKHqrBLrZqfK2OmSWl6Z1pZ7XlOnuugH6atquG7Zpr38HeyTssq8VSai24Foq7L5DNJvjvoRAP3F/B/iLspcLbMtytvR/2iGmnNAb7ocXTAoyswOvyyjHLXd6pbUrcinlryZcCOiu/FePYMsb4binnzELX/CieC9PbsLfNmuzzuEDfS/OnKBeNtZZBngpswrLNe+TTJL/Zs7I/U2x10lujCjOuMiOY9JDZgoyzyDo/a3ayTlL/rfbKbGu899vQxm2t18jGG3bTY4+88+Bjo+03iWvPaXS0WgvOLKPvfq13pNRF+Ljbkfc9MeWAW952wOrCTbDcltOd4M0o5Tyf3qTHelnaqKPL5eovt17464d3njjY0uF9+7+Inhwcmir77qnmrDuf+qJ0Gu9xkWKHuXzLzU99evQuq0598Nb73mvHSte9eMhOO4579flKvGDV108fM6iZ778x7FySXarsVjvliW5+6KtfpsbnnfwVynVZg5P/uFYi7XWJe4zz3gGZBzHnLYtcQTPfBHM3NHYB8FrwQp6K4pc3DmrNg7wj36EeOLwIhuh8FOPcr473ue5JqoXg66D4/+73N+nRsF/0u5zhumbBj73vbiz83sNeOMRAyTBXRwwhdoSHRKDpsE48xCD8GgfEKUpNcgy0kaL0B0HIpa982HPXDrcHKR+GzlhBpCIaidg7OLKxhm4s4RIrOMcL1jGDP5Tiq/RoOj5ecY1ZrNwW33i0EyKOjkwbowbxaMazNdKKDTTi6CSpqxGC8IsesxkBT2K7DebxjJ9MWSj9GMn8ZcyUXsxeIZ2YvCi6spN8k9XkHmkrBErvlm3cnC7BiEnasdKAnFwkLIWZxlp1qpbH7F8yT7nMVC7NmSZpZTS/xUhqOnKWMxylLbUJSGXKkZmGzCQUyahIck5zd8NEJxbVmf9NCW4zl+/0pvt6Sc9fStOT5gSlGot5Mcz5s53cDGj7ZrfKcELTYQcNJj6r2UUR/jNdlDRh8XapyicW0JfjjBpCN3rOhV6Tn35EJkQBarCJDtCkz0QpRu25Un211Jo1BR5IBUk8JpL0mxUtiTh3qlKN+lShQGWfUCdJ1P+NFJ68XGFBU3qvez5Vli4NKg6pqsSiEhKrJSXoJpna1Z7aD6od/d1YS/nRONZUgIpTayINylOnvhWsUb3aXGUa1/XRDK8qdMlSodZWvy7wp3H9Y2QJq0XDzs1OSMWpRXXKWJ45FmXQ0yckYUq0hxYWabHD7EC1utbOBjJcj4WrFiU7W8r/StKyqcUWRTWr1Iu6loSwBW2GAhs4XA61rFY1Klozq9c7stWzMdqjbEmJzZiy87SWbGJaWbtXrkK3dAkFbGSrW9obGteu7ENsDxHp3N8mMWKxFe9syetQ89YVtwFU7W6by6Lnvha+whXUfElbX+SMFb8o9JwY59nasgEXwM8b7ngJvEbbXg/Bl4wnOHvLWQe/F4b5DKtUB3vdyqI2v7q9KX/rBdPwSVe+1KUw/0xr4uwedbWK9a2HExjcCAs4xsa0Lo1ve+IEh/GQmuyufx8MYo4OOMjlNfB5Maxd5nK3vTs+LoQ/iD9RQrnAhMPuVQW63yv317083nIMRcvQqv73/8BFznBWc9zhFgvxxaEVsWDPS9eZ5rCbNs2rmVkcZBfHMs/E9aifyTpVKt+4zHTe6pI/XEUYO1DGNpTyfeNcZRyD7sxZZnSTIfvkhla4xES28XI9bUdQ27mcLJ3upb986iFfmNOPVvGgyfZqr/4V0ROm9Yztu2hHrxrSnya0C30dX2CX2s0PhrOqyazrSDe4125ttoSfjdw3TxnXx652snld6DsfettANvWwNV1scFNb0NZWMpq1PGpZe1ndmQ5zjccc6MSOW37LznaAmZVuaL9X2vxW74JPKul5i7rSzi54t6P97Wn3e71JxjK2P+tjgs8a397etMUVjmQGyzvUhv8Ob8Q/bvA0I1y57/Z3q5X9SoF3HIQSn2qfxQzziy88pw1HublVjm6WT/zgFU+4fsU9c3IHnONcLiItMR3ydo986fD+dxkzGt1z/9joOrew+tzt85Iz/NrlhvVXV37vlmv55WeNOcZNrvG0M3vgOAc7iW099qunOOtNB3jNob5mPRe3rjvfd89JLs+zn3zjXSf619t+dJcnffFYlzl7XW13m0e9j+kUdr65qPi4l73xQEf70yMfa0tTPuyovrXfUzh3x9d99eBtPdunLvqq89z0jN8wSRYrdLX/uuiv3zuxf4/K0wt/JMSHfO7Xjnzeg5ziIlf63zWfcc7jXnfUn7yR9d3OaLg3P/hJHb6OpQ/+44s/9NdHevYxv/3ap/7xnSd8iBMtVz6LHY7GJnc/t1lBx34KhHddNn6V93aXB3yZZ38EqHqDx3rh53HJ53+x13faR3sDSBUe+IEgGIIiOIIkWIImeIIomIIquIIs2IIu+IIwGIMyOIM0WIM2eIM4mIM6uIM82IM++INAGIRC+IEBAQA7",
                            RedeemDate = new DateTime(2021,07,02,17,00,00),
                            CouponExpireDate =  DateTime.Now.AddDays(10),
                            ContentType = ContentType.Image,
                            CouponExpireType = CouponExpireType.TIME_COUNTER
                        }
                    };
                }
                else if(confirmInfo.PrivilegeID == 0)
                {
                    // Reached only for non-Image content with PrivilegeID 0. It reports success
                    // with OutQuota false and ContentType Text. RedeemDate and CouponExpireDate
                    // are each computed as DateTime.Now plus five days, but Now is read twice, so
                    // the two values can differ by a few ticks; code that compares them for
                    // equality should not expect an exact match.
                    result = new ConfirmRedemptionResponse(){
                        ConfirmDetail = new ConfirmDetail(){
                            PrivilegeNameTH = "ฟรี shopee edit",
                            PrivilegeNameEN = "Shopee edit",
                            IsRedemptionSuccess = true,
                            ErrorMessage = null,
                            CouponCode = "PNNy9Bd9txxMPe4L",
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            BarCodeBase64String = "R0lGODlh+AB+APcAAAAAAIAAAACAAICAAAAAgIAAgACAgICAgMDAwP8AAAD/AP//AAAA//8A/wD//////wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAMwAAZgAAmQAAzAAA/wAzAAAzMwAzZgAzmQAzzAAz/wBmAABmMwBmZgBmmQBmzABm/wCZAACZMwCZZgCZmQCZzACZ/wDMAADMMwDMZgDMmQDMzADM/wD/AAD/MwD/ZgD/mQD/zAD//zMAADMAMzMAZjMAmTMAzDMA/zMzADMzMzMzZjMzmTMzzDMz/zNmADNmMzNmZjNmmTNmzDNm/zOZADOZMzOZZjOZmTOZzDOZ/zPMADPMMzPMZjPMmTPMzDPM/zP/ADP/MzP/ZjP/mTP/zDP//2YAAGYAM2YAZmYAmWYAzGYA/2YzAGYzM2YzZmYzmWYzzGYz/2ZmAGZmM2ZmZmZmmWZmzGZm/2aZAGaZM2aZZmaZmWaZzGaZ/2bMAGbMM2bMZmbMmWbMzGbM/2b/AGb/M2b/Zmb/mWb/zGb//5kAAJkAM5kAZpkAmZkAzJkA/5kzAJkzM5kzZpkzmZkzzJkz/5lmAJlmM5lmZplmmZlmzJlm/5mZAJmZM5mZZpmZmZmZzJmZ/5nMAJnMM5nMZpnMmZnMzJnM/5n/AJn/M5n/Zpn/mZn/zJn//8wAAMwAM8wAZswAmcwAzMwA/8wzAMwzM8wzZswzmcwzzMwz/8xmAMxmM8xmZsxmmcxmzMxm/8yZAMyZM8yZZsyZmcyZzMyZ/8zMAMzMM8zMZszMmczMzMzM/8z/AMz/M8z/Zsz/mcz/zMz///8AAP8AM/8AZv8Amf8AzP8A//8zAP8zM/8zZv8zmf8zzP8z//9mAP9mM/9mZv9mmf9mzP9m//+ZAP+ZM/+ZZv+Zmf+ZzP+Z///MAP/MM//MZv/Mmf/MzP/M////AP//M///Zv//mf//zP///yH5BAEAABAALAAAAAD4AH4AAAj/AP8JHEiwoMGDCBMqXMiwocOHECNKnEixosWLGDNq3Mixo8ePIEOKHEmypMmTKFOqXMmypcuXMGPKnEmzps2bOHPq3Mmzp8+fQIMKHUq0qNGjSJMqXcq0qdOnUKNKnaoQBYp/V7ESzGqV69WvWbUKtIrV69iBYNGKLYs2LNivasfClZs27dm7bN3aJauV71q9f8va/Uu28GDDbeH6bVkYr9iucvu6bcu28mS/cytrfhs4st66m+Pmpcy3dGi8jc9Cxpw47+HXisMynivbq9nDpM0GZg04surUhAmDZo06M2LLp4NfPi7c9WbYkmGmrk3Xc/Ljpn+r7R16tWjgq2N//yed2zfu4ruZf3aOGfrg2Y+3Vh9N3Dly7aop+5ZsnHz1xvUBJqBu5ym3nXqtIdbec+K9NJ18glkX4F5cHbidft2B51+EAE6G3oDmXbchZxPW9RqD0TlIG4SQ0eehfdml2BeGvGlo3X8NdjaaZwSKeCN/1yl4Yns5wldhXC12+B2FqHVH43L9/RiejC+CxySVS6ZX4JTquaeZkY7ZJmGVVy534X41RrkjhzmSqVyPAY7I5pImPofieyw9iGRpbZZ3H5bcpamjlcNVOWKZPq5JIpl1LkikjGCu9RifWPIYIn4zognloMYpmKiVllUYp5RzFtcoiP99meeKe94WZKhN8v/25IFqEurieFIiOqqipTYnpJ8cqrqSnncl2aelf+IW6KZurqdkk7nCWqmBv235q6POCqsSsZO6OqG0ZuanKa2c+nostTCKaiipU5rKHqrBLrZqfK2OmSWl6Z1pZ7XlOnuugH6atquG7Zpr38HeyTssq8VSai24Foq7L5DNJvjvoRAP3F/B/iLspcLbMtytvR/2iGmnNAb7ocXTAoyswOvyyjHLXd6pbUrcinlryZcCOiu/FePYMsb4binnzELX/CieC9PbsLfNmuzzuEDfS/OnKBeNtZZBngpswrLNe+TTJL/Zs7I/U2x10lujCjOuMiOY9JDZgoyzyDo/a3ayTlL/rfbKbGu899vQxm2t18jGG3bTY4+88+Bjo+03iWvPaXS0WgvOLKPvfq13pNRF+Ljbkfc9MeWAW952wOrCTbDcltOd4M0o5Tyf3qTHelnaqKPL5eovt17464d3njjY0uF9+7+Inhwcmir77qnmrDuf+qJ0Gu9xkWKHuXzLzU99evQuq0598Nb73mvHSte9eMhOO4579flKvGDV108fM6iZ778x7FySXarsVjvliW5+6KtfpsbnnfwVynVZg5P/uFYi7XWJe4zz3gGZBzHnLYtcQTPfBHM3NHYB8FrwQp6K4pc3DmrNg7wj36EeOLwIhuh8FOPcr473ue5JqoXg66D4/+73N+nRsF/0u5zhumbBj73vbiz83sNeOMRAyTBXRwwhdoSHRKDpsE48xCD8GgfEKUpNcgy0kaL0B0HIpa982HPXDrcHKR+GzlhBpCIaidg7OLKxhm4s4RIrOMcL1jGDP5Tiq/RoOj5ecY1ZrNwW33i0EyKOjkwbowbxaMazNdKKDTTi6CSpqxGC8IsesxkBT2K7DebxjJ9MWSj9GMn8ZcyUXsxeIZ2YvCi6spN8k9XkHmkrBErvlm3cnC7BiEnasdKAnFwkLIWZxlp1qpbH7F8yT7nMVC7NmSZpZTS/xUhqOnKWMxylLbUJSGXKkZmGzCQUyahIck5zd8NEJxbVmf9NCW4zl+/0pvt6Sc9fStOT5gSlGot5Mcz5s53cDGj7ZrfKcELTYQcNJj6r2UUR/jNdlDRh8XapyicW0JfjjBpCN3rOhV6Tn35EJkQBarCJDtCkz0QpRu25Un211Jo1BR5IBUk8JpL0mxUtiTh3qlKN+lShQGWfUCdJ1P+NFJ68XGFBU3qvez5Vli4NKg6pqsSiEhKrJSXoJpna1Z7aD6od/d1YS/nRONZUgIpTayINylOnvhWsUb3aXGUa1/XRDK8qdMlSodZWvy7wp3H9Y2QJq0XDzs1OSMWpRXXKWJ45FmXQ0yckYUq0hxYWabHD7EC1utbOBjJcj4WrFiU7W8r/StKyqcUWRTWr1Iu6loSwBW2GAhs4XA61rFY1Klozq9c7stWzMdqjbEmJzZiy87SWbGJaWbtXrkK3dAkFbGSrW9obGteu7ENsDxHp3N8mMWKxFe9syetQ89YVtwFU7W6by6Lnvha+whXUfElbX+SMFb8o9JwY59nasgEXwM8b7ngJvEbbXg/Bl4wnOHvLWQe/F4b5DKtUB3vdyqI2v7q9KX/rBdPwSVe+1KUw/0xr4uwedbWK9a2HExjcCAs4xsa0Lo1ve+IEh/GQmuyufx8MYo4OOMjlNfB5Maxd5nK3vTs+LoQ/iD9RQrnAhMPuVQW63yv317083nIMRcvQqv73/8BFznBWc9zhFgvxxaEVsWDPS9eZ5rCbNs2rmVkcZBfHMs/E9aifyTpVKt+4zHTe6pI/XEUYO1DGNpTyfeNcZRyD7sxZZnSTIfvkhla4xES28XI9bUdQ27mcLJ3upb986iFfmNOPVvGgyfZqr/4V0ROm9Yztu2hHrxrSnya0C30dX2CX2s0PhrOqyazrSDe4125ttoSfjdw3TxnXx652snld6DsfettANvWwNV1scFNb0NZWMpq1PGpZe1ndmQ5zjccc6MSOW37LznaAmZVuaL9X2vxW74JPKul5i7rSzi54t6P97Wn3e71JxjK2P+tjgs8a397etMUVjmQGyzvUhv8Ob8Q/bvA0I1y57/Z3q5X9SoF3HIQSn2qfxQzziy88pw1HublVjm6WT/zgFU+4fsU9c3IHnONcLiItMR3ydo986fD+dxkzGt1z/9joOrew+tzt85Iz/NrlhvVXV37vlmv55WeNOcZNrvG0M3vgOAc7iW099qunOOtNB3jNob5mPRe3rjvfd89JLs+zn3zjXSf619t+dJcnffFYlzl7XW13m0e9j+kUdr65qPi4l73xQEf70yMfa0tTPuyovrXfUzh3x9d99eBtPdunLvqq89z0jN8wSRYrdLX/uuiv3zuxf4/K0wt/JMSHfO7Xjnzeg5ziIlf63zWfcc7jXnfUn7yR9d3OaLg3P/hJHb6OpQ/+44s/9NdHevYxv/3ap/7xnSd8iBMtVz6LHY7GJnc/t1lBx34KhHddNn6V93aXB3yZZ38EqHqDx3rh53HJ53+x13faR3sDSBUe+IEgGIIiOIIkWIImeIIomIIquIIs2IIu+IIwGIMyOIM0WIM2eIM4mIM6uIM82IM++INAGIRC+IEBAQA7",
                            RedeemDate = DateTime.Now.AddDays(5),
                            CouponExpireDate =  DateTime.Now.AddDays(5),
                            ContentType = ContentType.Text,
                            CouponExpireType = CouponExpireType.TIME_COUNTER,
                            OutQuota = false
                        }
                    };
                }
                else if(confirmInfo.PrivilegeID == 1)
                {
                     // Reached only for non-Image content with PrivilegeID 1. It has the same
                     // shape as the PrivilegeID 0 response, with both name fields set to
                     // "OutQuota" and OutQuota true, while IsRedemptionSuccess remains true and
                     // ErrorMessage null. A caller that must tell this case apart therefore has to
                     // read OutQuota, because the success flag alone does not separate it from the
                     // PrivilegeID 0 response.
                     result = new ConfirmRedemptionResponse(){
                        ConfirmDetail = new ConfirmDetail(){
                            PrivilegeNameTH = "OutQuota",
                            PrivilegeNameEN = "OutQuota",
                            IsRedemptionSuccess = true,
                            ErrorMessage = null,
                            CouponCode = "PNNy9Bd9txxMPe4L",
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            BarCodeBase64String = "R0lGODlh+AB+APcAAAAAAIAAAACAAICAAAAAgIAAgACAgICAgMDAwP8AAAD/AP//AAAA//8A/wD//////wAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAMwAAZgAAmQAAzAAA/wAzAAAzMwAzZgAzmQAzzAAz/wBmAABmMwBmZgBmmQBmzABm/wCZAACZMwCZZgCZmQCZzACZ/wDMAADMMwDMZgDMmQDMzADM/wD/AAD/MwD/ZgD/mQD/zAD//zMAADMAMzMAZjMAmTMAzDMA/zMzADMzMzMzZjMzmTMzzDMz/zNmADNmMzNmZjNmmTNmzDNm/zOZADOZMzOZZjOZmTOZzDOZ/zPMADPMMzPMZjPMmTPMzDPM/zP/ADP/MzP/ZjP/mTP/zDP//2YAAGYAM2YAZmYAmWYAzGYA/2YzAGYzM2YzZmYzmWYzzGYz/2ZmAGZmM2ZmZmZmmWZmzGZm/2aZAGaZM2aZZmaZmWaZzGaZ/2bMAGbMM2bMZmbMmWbMzGbM/2b/AGb/M2b/Zmb/mWb/zGb//5kAAJkAM5kAZpkAmZkAzJkA/5kzAJkzM5kzZpkzmZkzzJkz/5lmAJlmM5lmZplmmZlmzJlm/5mZAJmZM5mZZpmZmZmZzJmZ/5nMAJnMM5nMZpnMmZnMzJnM/5n/AJn/M5n/Zpn/mZn/zJn//8wAAMwAM8wAZswAmcwAzMwA/8wzAMwzM8wzZswzmcwzzMwz/8xmAMxmM8xmZsxmmcxmzMxm/8yZAMyZM8yZZsyZmcyZzMyZ/8zMAMzMM8zMZszMmczMzMzM/8z/AMz/M8z/Zsz/mcz/zMz///8AAP8AM/8AZv8Amf8AzP8A//8zAP8zM/8zZv8zmf8zzP8z//9mAP9mM/9mZv9mmf9mzP9m//+ZAP+ZM/+ZZv+Zmf+ZzP+Z///MAP/MM//MZv/Mmf/MzP/M////AP//M///Zv//mf//zP///yH5BAEAABAALAAAAAD4AH4AAAj/AP8JHEiwoMGDCBMqXMiwocOHECNKnEixosWLGDNq3Mixo8ePIEOKHEmypMmTKFOqXMmypcuXMGPKnEmzps2bOHPq3Mmzp8+fQIMKHUq0qNGjSJMqXcq0qdOnUKNKnaoQBYp/V7ESzGqV69WvWbUKtIrV69iBYNGKLYs2LNivasfClZs27dm7bN3aJauV71q9f8va/Uu28GDDbeH6bVkYr9iucvu6bcu28mS/cytrfhs4st66m+Pmpcy3dGi8jc9Cxpw47+HXisMynivbq9nDpM0GZg04surUhAmDZo06M2LLp4NfPi7c9WbYkmGmrk3Xc/Ljpn+r7R16tWjgq2N//yed2zfu4ruZf3aOGfrg2Y+3Vh9N3Dly7aop+5ZsnHz1xvUBJqBu5ym3nXqtIdbec+K9NJ18glkX4F5cHbidft2B51+EAE6G3oDmXbchZxPW9RqD0TlIG4SQ0eehfdml2BeGvGlo3X8NdjaaZwSKeCN/1yl4Yns5wldhXC12+B2FqHVH43L9/RiejC+CxySVS6ZX4JTquaeZkY7ZJmGVVy534X41RrkjhzmSqVyPAY7I5pImPofieyw9iGRpbZZ3H5bcpamjlcNVOWKZPq5JIpl1LkikjGCu9RifWPIYIn4zognloMYpmKiVllUYp5RzFtcoiP99meeKe94WZKhN8v/25IFqEurieFIiOqqipTYnpJ8cqrqSnncl2aelf+IW6KZurqdkk7nCWqmBv235q6POCqsSsZO6OqG0ZuanKa2c+nostTCKaiipU5rKHqrBLrZqfK2OmSWl6Z1pZ7XlOnuugH6atquG7Zpr38HeyTssq8VSai24Foq7L5DNJvjvoRAP3F/B/iLspcLbMtytvR/2iGmnNAb7ocXTAoyswOvyyjHLXd6pbUrcinlryZcCOiu/FePYMsb4binnzELX/CieC9PbsLfNmuzzuEDfS/OnKBeNtZZBngpswrLNe+TTJL/Zs7I/U2x10lujCjOuMiOY9JDZgoyzyDo/a3ayTlL/rfbKbGu899vQxm2t18jGG3bTY4+88+Bjo+03iWvPaXS0WgvOLKPvfq13pNRF+Ljbkfc9MeWAW952wOrCTbDcltOd4M0o5Tyf3qTHelnaqKPL5eovt17464d3njjY0uF9+7+Inhwcmir77qnmrDuf+qJ0Gu9xkWKHuXzLzU99evQuq0598Nb73mvHSte9eMhOO4579flKvGDV108fM6iZ778x7FySXarsVjvliW5+6KtfpsbnnfwVynVZg5P/uFYi7XWJe4zz3gGZBzHnLYtcQTPfBHM3NHYB8FrwQp6K4pc3DmrNg7wj36EeOLwIhuh8FOPcr473ue5JqoXg66D4/+73N+nRsF/0u5zhumbBj73vbiz83sNeOMRAyTBXRwwhdoSHRKDpsE48xCD8GgfEKUpNcgy0kaL0B0HIpa982HPXDrcHKR+GzlhBpCIaidg7OLKxhm4s4RIrOMcL1jGDP5Tiq/RoOj5ecY1ZrNwW33i0EyKOjkwbowbxaMazNdKKDTTi6CSpqxGC8IsesxkBT2K7DebxjJ9MWSj9GMn8ZcyUXsxeIZ2YvCi6spN8k9XkHmkrBErvlm3cnC7BiEnasdKAnFwkLIWZxlp1qpbH7F8yT7nMVC7NmSZpZTS/xUhqOnKWMxylLbUJSGXKkZmGzCQUyahIck5zd8NEJxbVmf9NCW4zl+/0pvt6Sc9fStOT5gSlGot5Mcz5s53cDGj7ZrfKcELTYQcNJj6r2UUR/jNdlDRh8XapyicW0JfjjBpCN3rOhV6Tn35EJkQBarCJDtCkz0QpRu25Un211Jo1BR5IBUk8JpL0mxUtiTh3qlKN+lShQGWfUCdJ1P+NFJ68XGFBU3qvez5Vli4NKg6pqsSiEhKrJSXoJpna1Z7aD6od/d1YS/nRONZUgIpTayINylOnvhWsUb3aXGUa1/XRDK8qdMlSodZWvy7wp3H9Y2QJq0XDzs1OSMWpRXXKWJ45FmXQ0yckYUq0hxYWabHD7EC1utbOBjJcj4WrFiU7W8r/StKyqcUWRTWr1Iu6loSwBW2GAhs4XA61rFY1Klozq9c7stWzMdqjbEmJzZiy87SWbGJaWbtXrkK3dAkFbGSrW9obGteu7ENsDxHp3N8mMWKxFe9syetQ89YVtwFU7W6by6Lnvha+whXUfElbX+SMFb8o9JwY59nasgEXwM8b7ngJvEbbXg/Bl4wnOHvLWQe/F4b5DKtUB3vdyqI2v7q9KX/rBdPwSVe+1KUw/0xr4uwedbWK9a2HExjcCAs4xsa0Lo1ve+IEh/GQmuyufx8MYo4OOMjlNfB5Maxd5nK3vTs+LoQ/iD9RQrnAhMPuVQW63yv317083nIMRcvQqv73/8BFznBWc9zhFgvxxaEVsWDPS9eZ5rCbNs2rmVkcZBfHMs/E9aifyTpVKt+4zHTe6pI/XEUYO1DGNpTyfeNcZRyD7sxZZnSTIfvkhla4xES28XI9bUdQ27mcLJ3upb986iFfmNOPVvGgyfZqr/4V0ROm9Yztu2hHrxrSnya0C30dX2CX2s0PhrOqyazrSDe4125ttoSfjdw3TxnXx652snld6DsfettANvWwNV1scFNb0NZWMpq1PGpZe1ndmQ5zjccc6MSOW37LznaAmZVuaL9X2vxW74JPKul5i7rSzi54t6P97Wn3e71JxjK2P+tjgs8a397etMUVjmQGyzvUhv8Ob8Q/bvA0I1y57/Z3q5X9SoF3HIQSn2qfxQzziy88pw1HublVjm6WT/zgFU+4fsU9c3IHnONcLiItMR3ydo986fD+dxkzGt1z/9joOrew+tzt85Iz/NrlhvVXV37vlmv55WeNOcZNrvG0M3vgOAc7iW099qunOOtNB3jNob5mPRe3rjvfd89JLs+zn3zjXSf619t+dJcnffFYlzl7XW13m0e9j+kUdr65qPi4l73xQEf70yMfa0tTPuyovrXfUzh3x9d99eBtPdunLvqq89z0jN8wSRYrdLX/uuiv3zuxf4/K0wt/JMSHfO7Xjnzeg5ziIlf63zWfcc7jXnfUn7yR9d3OaLg3P/hJHb6OpQ/+44s/9NdHevYxv/3ap/7xnSd8iBMtVz6LHY7GJnc/t1lBx34KhHddNn6V93aXB3yZZ38EqHqDx3rh53HJ53+x13faR3sDSBUe+IEgGIIiOIIkWIImeIIomIIquIIs2IIu+IIwGIMyOIM0WIM2eIM4mIM6uIM82IM++INAGIRC+IEBAQA7",
                            RedeemDate = DateTime.Now.AddDays(5),
                            CouponExpireDate =  DateTime.Now.AddDays(5),
                            ContentType = ContentType.Text,
                            CouponExpireType = CouponExpireType.TIME_COUNTER,
                            OutQuota = true
                        }
                    };
                }

                // Returns from inside the local branch, so the dictionary building and the request
                // below never run in this mode.
                return result;

            }else{

                // Everything on the request path is inside this try: building the dictionary,
                // awaiting SendJsonRequestAsync and deserializing. A failure in any of these
                // steps, including a NullReferenceException from a null confirmInfo or a null
                // member whose ToString is called, is caught below instead of propagating to the
                // caller.
                try
                {
                    // Keys are the field names the request carries, and each is added exactly
                    // once. Dictionary.Add throws ArgumentException on a duplicate key, so adding
                    // a second entry under an existing name would end up in the catch block rather
                    // than overwriting the first value.
                    IDictionary<string, string> dataDict = new Dictionary<string, string>();
                    // Dictionary values may be null, so a null citizenID is stored as a null entry
                    // here and does not throw at this point.
                    dataDict.Add("citizenId", confirmInfo.citizenID);
                    // PrivilegeID is turned into text with ToString, so for example 12 is sent as
                    // "12".
                    dataDict.Add("privilegeId", confirmInfo.PrivilegeID.ToString());
                    // ToString is called on Coupon directly, so if Coupon is a reference type
                    // holding null this line throws and the call goes to the catch block.
                    dataDict.Add("coupon", confirmInfo.Coupon.ToString());
                    dataDict.Add("quotaType", confirmInfo.QuotaType);
                    // The value sent is whatever ToString gives for ContentType. If
                    // RedeemContentType is an enum, that is the member name, such as "Image" or
                    // "Text", not its number, so renaming a member would change the text sent
                    // under this key.
                    dataDict.Add("contentType", confirmInfo.ContentType.ToString());
                    // custId is added last. Like citizenId it is copied as it stands, so a null
                    // value is passed on as a null entry in the dictionary.
                    dataDict.Add("custId", confirmInfo.custID);

                    // The path is relative; it is passed to SendJsonRequestAsync next to
                    // URL_PRIME_SERVICE rather than being a full address by itself.
                    var path = "service/main/confirmredemption";
                    // The awaited text is handed straight to deserialization. Any exception raised
                    // while awaiting is caught below, so the caller gets a response object back
                    // instead of an exception.
                    var resultText = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, dataDict, true, true);
                    // The result of the generic DeserializeObject helper for
                    // ConfirmRedemptionResponse is returned as is, with no further checking of its
                    // ConfirmDetail here.
                    return DeserializeObject<ConfirmRedemptionResponse>(resultText);
                }
                catch (Exception ex)
                {
                    // Passes the caught exception, with false as the second argument, to
                    // CreateResultFromException and awaits it, so callers always receive a
                    // ConfirmRedemptionResponse from the request path. This holds even when the
                    // dictionary building, the request or the deserialization fails.
                    return await CreateResultFromException<ConfirmRedemptionResponse>(ex, false);
                }
            }

        }
    }
}
