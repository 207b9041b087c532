/*
 * Helpers for mutual fund screens that turn flat fund lists into header groups keyed by asset
 * company or by fund group. They also ask the server whether a fund account may be used before a
 * buy or switch, and choose the page to push for risk warnings, risk assessment and credit-card
 * OTP results. Other helpers shift years for Thai display and build cached icon image sources from
 * the connection's server URL. The asset-company grouping shares the static `_companyNames` cache,
 * which is loaded from the server on first use and kept until `ClearCache` is called.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.Invest;
using BrasaRex.Views.MutualFund;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Payment;
using BrasaRex.Views.MFTransactionStatus;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.MFAO.NewSuit;
using Newtonsoft.Json;

namespace BrasaRex.Services
{
    public static class MutualFundUtils
    {
        /// <summary>
        /// Keeps only funds whose trimmed AssetCompany matches the group's, then splits them into
        /// RMF funds (riskiest first, then by FundCode) and all others (by SortOrder, then
        /// FundCode). The final OrderBy on the concatenation is stable, so funds with equal
        /// SortOrder keep the earlier order, non-RMF before RMF. For example, with all SortOrder 0,
        /// others A1, A2 come before RMF funds R(risk 5), R(risk 3). Every item needs a non-null
        /// AssetCompany and FundGroupCode, or Trim throws.
        /// </summary>
        private static List<MutualFundInfoEntity> GetFundInfoByAssetCompany(MutualFundGroupEntity group, List<MutualFundInfoEntity> items)
        {
            List<MutualFundInfoEntity> selectItems;
            selectItems = items.Where(x => x.AssetCompany.Trim() == group.AssetCompany.Trim()).ToList();
            var list = selectItems.Where(x => x.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase)).OrderByDescending(x => x.RiskLevel).ThenBy(x => x.FundCode).ToList();
            var otherFund = selectItems.Where(x => x.FundGroupCode.Trim() != FundGroupCode.RMF.ToString()).OrderBy(x => x.SortOrder).ThenBy(x => x.FundCode).ToList();
            var orderedList = otherFund.Concat(list).OrderBy(x => x.SortOrder);

            return orderedList.ToList();
        }

        /// <summary>
        /// Returns true without any server call when the company is KSM. Any other company,
        /// including a null one, goes to the server check. Without flip mode a failed check shows
        /// the error dialog and then returns false. In flip mode it returns false silently. A null
        /// response also gives false, with no dialog.
        /// </summary>
        public static async Task<bool> CheckFlipOA(Page page, MutualFundInfoEntity entity, bool isMFFlip = false)
        {
            if (entity.AssetCompany?.Trim() != AssetCompanyType.KSM.ToString())
            {
                var mfAccountNo = "";
                var fundCode = "";
                switch (entity.tranType)
                {
                    case TransactionType.BuyFund: mfAccountNo = entity.MFAccountNo; fundCode = entity.FundCode.Trim(); break;
                    // For a switch the check is made against the destination fund's code. Any
                    // other transaction type sends empty account and fund codes.
                    case TransactionType.SwitchFund: mfAccountNo = entity.MFAccountNo; fundCode = entity.mutualFundInfoEntityTo.FundCode.Trim(); break;
                }
                // The customer ID is passed through ToCustMD5 rather than sent as stored in the
                // profile.
                var response = await PrinoMex.Current.Connection.CheckFlipOA(mfAccountNo, ExtentionStaticClass.ToCustMD5(PrinoMex.Current.CustomerProfile.CustomerID), fundCode);

                if (response != null && !response.Result && !isMFFlip)
                {
                    await ErrorUtils.ShowErrorDialog(page, response);
                } else if (response != null && !response.Result && isMFFlip)
                {
                    return false;
                }
                return (response != null && response.Result);
            }

            return true; 
        }

        /// <summary>
        /// Flattens the per-company lists into one list. Companies appear in the order each first
        /// occurs in items, and within each company the ordering from GetFundInfoByAssetCompany is
        /// kept. The TrueForAll callback always returns true, so it simply visits every fund.
        /// </summary>
        public static List<MutualFundInfoEntity> GetFundInfoGroupByAssetCompany(List<MutualFundInfoEntity> items)
        {
            List<MutualFundInfoEntity> accountMF = new List<MutualFundInfoEntity>();
            var assetCompanys = NormalizeWithAssetCompany(items);
            if (assetCompanys != null)
            {
                assetCompanys.ForEach(group =>
                {
                    GetFundInfoByAssetCompany(group, items).TrueForAll(x =>
                    {
                        accountMF.Add(x);
                        return true;
                    }); ;
                });
            }

            return accountMF;
        }

        /// <summary>
        /// Company display names loaded from the server, shared by every caller. Null means not
        /// loaded yet, so a null server reply is retried on the next call. An empty list stays
        /// cached and yields no groups until ClearCache resets it.
        /// </summary>
        private static ListOfValueList _companyNames;

        public static void ClearCache()
        {
            _companyNames = null;
        }

        /// <summary>
        /// Builds one header group per asset company, each holding that company's ordered funds. It
        /// returns an empty list when items is null or empty, or when the company-name list could
        /// not be loaded or is empty.
        /// </summary>
        public static async Task<List<MutualFundGroupName>> GetFundInfoGroupByAssetCompanyWithHeader(List<MutualFundInfoEntity> items)
        {
            List<MutualFundGroupName> result = new List<MutualFundGroupName>();

            if (_companyNames == null)
            {
                _companyNames = await PrinoMex.Current.Connection.GetListOfValues();
            }

            if (_companyNames != null && _companyNames.Count > 0 && items != null && items.Count > 0)
            {
                var assetCompanys = NormalizeWithAssetCompany(items);
                if (result == null || result.Count <= 0)
                {
                    if (assetCompanys != null && assetCompanys.Count > 0)
                    {
                        foreach (var item in assetCompanys)
                        {
                            item.mutualFundList = new MutualFundInfoList();
                            // Min over strings is null only when no fund in the group has a
                            // FundGroupCode.
                            if (item.FundGroupCode != null)
                            {
                                item.mutualFundList.FundInfo = GetFundInfoByAssetCompany(item, items);
                            }

                            MutualFundGroupName group = new MutualFundGroupName();
                            // This name is a fallback. It is overwritten below when the company
                            // appears in the cached name list.
                            group.FundGroupName = PrinoMex.Current.Language == "en" ? item.FundGroupNameEN : item.FundGroupNameTH;
                            group.AssetCompanyName = item.AssetCompany;

                            // The cached entry whose ListOfValueName equals the company code
                            // stores both names in ListOfValueNameTH as "English|Thai". For
                            // example, "A|B" gives EN "A", TH "B", and the header shows "A" when
                            // the language is "en". The value must contain a '|', or arr[1]
                            // throws.
                            ListOfValueEntity tmp = _companyNames.Where(x => x.ListOfValueName == item.AssetCompany).FirstOrDefault();

                            if (tmp != null)
                            {
                                string[] arr = tmp.ListOfValueNameTH.Split('|');
                                group.FundGroupName = PrinoMex.Current.Language == "en" ? arr[0] : arr[1];
                                group.AssetCompanyNameEN = arr[0];
                                group.AssetCompanyNameTH = arr[1];
                            }

                            foreach (var j in item.mutualFundList.FundInfo)
                            {
                                if (j != null)
                                {
                                    group.Add(j);
                                }
                            }

                            // Companies with no matching funds produce no header.
                            if (item.mutualFundList.FundInfo != null && item.mutualFundList.FundInfo.Count > 0)
                            {
                                result.Add(group);
                            }

                        }

                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A higher-risk flag, an unrated or FX-risk rule set to "Y", or both consent messages
        /// being non-empty send the user to the risk agreement web view. The web view carries the
        /// callback and rule data. Otherwise the user goes straight to confirmation. Nothing
        /// happens when fundEntity is null, and tranfund and rulefund must not be null.
        /// </summary>
        public static async void MoveToRiskWarning(INavigation navigation, TransactionType tranType, TransactionFundEntity tranfund, MutualFundRuleEntity rulefund, MutualFundInfoEntity fundEntity, WebViewPageCallback webViewCallback)
        {
            if (fundEntity != null)
            {
                if (tranfund.RiskHigher.GetValueOrDefault(false) || rulefund.Unrated == "Y" || rulefund.FxRisk == "Y" || (!ExtentionStaticClass.IsNullOrEmpty(rulefund.ConsentMessageEN) && !ExtentionStaticClass.IsNullOrEmpty(rulefund.ConsentMessageTH)))
                {
                    await navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.TitleHigherRiskAgreement, StringResources.button_back, tranType, 0, MFWebViewMode.HigherRiskAgreement, tranfund, webViewCallback, rulefund));
                }
                else
                {
                    // false.ToString() gives "False", so the confirm page receives the string
                    // "FALSE".
                    string isConfirmToken = false.ToString().ToUpper();
                    await navigation.PushAsync(new MutualFundConfirm(fundEntity, tranfund, isConfirmToken,false,false));
                }
            }
        }

        /// <summary>
        /// Pushes the risk assessment page only when both server codes match exactly. Any other
        /// error leaves navigation unchanged.
        /// </summary>
        public static async void MoveToRiskAssesmentForm(INavigation navigation, TransactionFundEntity tranfund, MutualFundInfoEntity funEntity,bool fromAllUnit = false)
        {
            if (tranfund.ErrorCode == "M0144"
                && tranfund.ErrorMutualFunds == "93")
            {
                // WayChoose is set before the page is built, because the page receives this same
                // entity.
                funEntity.WayChoose = NewSuitWayChooseType.SellBuy;
                await navigation.PushAsync(new NewSuitRiskAssessment(funEntity));
            }
        }

        /// <summary>
        /// One group entity per distinct AssetCompany, in order of first occurrence; null companies
        /// form their own group. The code and names come from the smallest value in each group, so
        /// mixed values within a company collapse to one.
        /// </summary>
        private static List<MutualFundGroupEntity> NormalizeWithAssetCompany(List<MutualFundInfoEntity> items)
        {
            return items
               .GroupBy(p => p.AssetCompany)
               .Select(g => new MutualFundGroupEntity { AssetCompany = g.Key, FundGroupCode = g.Min(c => c.FundGroupCode), FundGroupNameEN = g.Min(c => c.FundGroupNameEN), FundGroupNameTH = g.Min(c => c.FundGroupNameTH) })
               .ToList();
        }

        /// <summary>
        /// Sends the OTP to the server while a full-screen waiting sign is shown. It copies the
        /// error code and message into the shared transaction and marks it as a fund purchase.
        /// Navigation is queued on the main thread, so the method returns before the push finishes.
        /// It returns false only when an error has no unsuccess page and just a dialog is shown.
        /// </summary>
        public static async Task<bool> ExecuteCCOUSCheckOTP(ContentPage page, string otpReferenceNo, string otpPasword, TransactionEntity _transaction, MutualFundInfoEntity fundEntity, CardlinkEntity cardlink)
        {
            FullWaitingSign.ShowWaitingSign(page);
            var response = new TransactionFundEntity();

            response = await PrinoMex.Current.Connection.CreditCardOnUsResponseOTP(otpReferenceNo, otpPasword, cardlink);

            _transaction.ErrorMessage = response.ErrorMessage;
            _transaction.ErrorCode = response.ErrorCode;
            _transaction.TransactionType = TransactionType.BuyFund;
            FullWaitingSign.RemoveWaitingSign(page);

            if (response.IsError())
            {
                // Unsuccess responses replace the current page. Code M0540 gets the subscription
                // error page carrying the server message, and any other code gets the general
                // transfer-unsuccess page.
                if (response.IsUnsuccessPage == true)
                {
                    if (response.ErrorCode == "M0540")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new MutualFundErrorPage(MutualFundResources.SubscribeUnsuccessful, _transaction.ErrorMessage), 1);
                        });

                        return true;
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransferUnsuccessPage(_transaction), 1);
                    });

                    return true;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    });
                    return false;
                }
            }
            else
            {
                // On success the result page is built from the server response, not from the
                // transaction.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new MutualFundResult(fundEntity, response,null,null,false,false), 1);
                });
            }
            return true;
        }


        /// <summary>
        /// For "th" the numeric year is shifted by +543, so "100" becomes "643". Other languages
        /// get the input back unchanged. A non-numeric string throws FormatException, while null
        /// converts to 0 and gives "543".
        /// </summary>
        public static string ToDisplayYear(string year)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return Convert.ToString(Convert.ToInt32(year) + 543);
            }
            return year;
        }

        /// <summary>
        /// For "th" this returns a new list of shifted years. Otherwise it returns the same list
        /// instance, so changes to the result also affect the input.
        /// </summary>
        public static List<string> ToDisplayYearList(List<string> yearList)
        {
            if (PrinoMex.Current.Language == "th")
            {
                List<string> displayList = new List<string>();
                foreach (var year in yearList)
                {
                    displayList.Add(Convert.ToString(Convert.ToInt32(year) + 543));
                }
                return displayList;
            }
            return yearList;
        }

        /// <summary>
        /// Inverse of ToDisplayYear, so "643" in Thai becomes "100". A year shown in Thai must be
        /// converted back with this before it is used as a value.
        /// </summary>
        public static string ToValueYear(string displayYear)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return Convert.ToString(Convert.ToInt32(displayYear) - 543);
            }
            return displayYear;
        }

       
        /// <summary>
        /// One entity per distinct FundGroupCode, with the key stored in FundType and the smallest
        /// names in the group used as its labels.
        /// </summary>
        private static List<MutualFundGroupEntity> NormalizeWithFundGroup(List<MutualFundInfoEntity> items)
        {
            return items
               .GroupBy(p => p.FundGroupCode)
               .Select(g => new MutualFundGroupEntity { FundType = g.Key, FundGroupCode = g.Min(c => c.FundGroupCode), FundGroupNameEN = g.Min(c => c.FundGroupNameEN), FundGroupNameTH = g.Min(c => c.FundGroupNameTH) })
               .ToList();
        }

        private static List<MutualFundInfoEntity> GetFundInfoByFundGroup(MutualFundGroupEntity group, List<MutualFundInfoEntity> items)
        {
            // Matches on trimmed FundGroupCode. The second stable OrderBy on SortOrder keeps the
            // FundCode tie-break, so the net order is SortOrder, then FundCode.
            return items.Where(x => x.FundGroupCode.Trim() == group.FundGroupCode.Trim()).OrderBy(x => x.SortOrder).ThenBy(x => x.FundCode).OrderBy(x => x.SortOrder).ToList();
        }
        /// <summary>
        /// Same header-building flow as the asset-company version, but grouped by fund group and
        /// labelled only with the group's own EN/TH name, without the cached company list. The
        /// method has no await, so its task is already complete when returned.
        /// </summary>
        public static async Task<List<MutualFundGroupName>> GetFundInfoGroupFundTypeWithHeader(List<MutualFundInfoEntity> items)
        {
            List<MutualFundGroupName> group = new List<MutualFundGroupName>();

            if (items != null && items.Count > 0)
            {
                var fundGroups = NormalizeWithFundGroup(items);

                if (group == null || group.Count <= 0)
                {
                    if (fundGroups != null && fundGroups.Count > 0)
                    {
                        foreach (var item in fundGroups)
                        {
                            item.mutualFundList = new MutualFundInfoList();
                            if (item.FundGroupCode != null)
                            {
                                item.mutualFundList.FundInfo = GetFundInfoByFundGroup(item, items);
                            }

                            MutualFundGroupName bGroup = new MutualFundGroupName();
                            bGroup.FundGroupName = PrinoMex.Current.Language == "en" ? item.FundGroupNameEN : item.FundGroupNameTH;
                            bGroup.AssetCompanyName = item.AssetCompany;

                            foreach (var j in item.mutualFundList.FundInfo)
                            {
                                if (j != null)
                                {
                                    bGroup.Add(j);
                                }
                            }

                            if (item.mutualFundList.FundInfo != null && item.mutualFundList.FundInfo.Count > 0)
                            {
                                group.Add(bGroup);
                            }

                        }

                    }
                }
            }

            return group;
        }
        /// <summary>
        /// Builds the icon URL as server URL + service path + icon service + "/" + code + ".png".
        /// The code "PHA" is swapped for another company's icon code before the URL is built.
        /// </summary>
        public static ImageSource GetAssetCompImage(string assetComapy)
        {
            ImageSource source = "";

            try
            {
                if (assetComapy == "PHA")
                {
                    assetComapy = "KKP";
                }
                string assetCompImgUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + assetComapy + ".png";
                // Each URI is cached for six hours, so icon changes on the server can take that
                // long to show.
                source = new UriImageSource
                {
                    Uri = new Uri(assetCompImgUrl),
                    CachingEnabled = true,
                    CacheValidity = new TimeSpan(6, 0, 0)
                };
            }
            catch (Exception)
            {

            }

            // If building the URI throws, the exception is swallowed and the initial placeholder
            // source is returned instead.
            return source;
        }

        /// <summary>
        /// The credit-card and other-bank codes, compared case-insensitively, are checked first and
        /// map to fixed icons. Next, asset-company mode uses the company icon path with the same
        /// "PHA" swap as GetAssetCompImage. Every other code becomes "/Bank/bank_" + code + ".png",
        /// keeping the code's original case: "abc" gives ".../Bank/bank_abc.png". A null bankCode
        /// throws inside the try, so the placeholder is returned.
        /// </summary>
        public static ImageSource GetBankImage(string bankCode, bool isAssetCompany = false)
        {
            ImageSource source = "";
            try
            {
                string bankImgUrl = null;
                if (bankCode.ToUpper() == "CREDITCARD")
                {
                    bankImgUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/bank_creditCard.png";
                }
                else if (bankCode.ToUpper() == "OTHER")
                {
                    bankImgUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/bank_otherBank.png";
                }
                else if (isAssetCompany)
                {
                    if (bankCode.ToUpper() == "PHA")
                    {
                        bankImgUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + "KKP" + ".png";
                    }
                    else
                    {
                        bankImgUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + bankCode + ".png";
                    }
                  
                }
                else
                {
                    bankImgUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/bank_" + bankCode + ".png";
                }

                source = new UriImageSource
                {
                    Uri = new Uri(bankImgUrl),
                    CachingEnabled = true,
                    CacheValidity = new TimeSpan(6, 0, 0)
                };
            }
            catch (Exception)
            {

            }
            return source;
        }
    }
}
