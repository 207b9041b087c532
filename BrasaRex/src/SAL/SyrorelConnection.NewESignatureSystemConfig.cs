/*
 * Fetches the e-signature system configuration list, either as a fixed in-memory list when the
 * current mode is "sim" or from the remote e-signature service. The live path sends a JSON request
 * with no parameters and deserializes the reply into a SystemConfigList. Exceptions raised on that
 * path are passed to CreateResultFromException, and its SystemConfigList is returned in their
 * place, so callers should check ErrorCode instead of relying on exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.DTO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Cache;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region ESIGNATURE
        /// <summary>
        /// Takes no input; the result's Configs list holds name/value pairs with every value stored
        /// as a string, including numeric ones such as "5" for DELAY_TIMEOUT_MIN, which callers
        /// must parse themselves.
        /// </summary>
        public async Task<SystemConfigList> NewESignatureSystemConfig()
        {
            // This is an exact, case-sensitive string comparison, so only the value "sim" selects
            // the canned list; any other value, including "SIM", goes to the network.
            if (PrinoMex.Current.Mode == "sim")
            {
                // This one-second wait sits outside the try block, so nothing on the simulated
                // path is caught by the handler below.
                await Task.Delay(1000);
                // ErrorCode "0000" together with IsUnsuccessPage false is the success shape
                // returned here; the list has eleven entries and is built fresh on each call.
                return new SystemConfigList()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false,
                    Configs = new List<SystemConfigEntity>()
                {
                    new SystemConfigEntity()
                    {
                        ConfigName = "PATH_PRODUCT_DETAIL",
                        ConfigValue = "https://www.lender.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/promo-banner-02.jpg.aspx?resizemode=1"

                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "LOAN_MIN_INCOME_SA",
                        ConfigValue = "15000"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "LOAN_MIN_INCOME_SE",
                        ConfigValue = "20000"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "LOAN_INCOME_PERIOD_AMT",
                        ConfigValue = "60000"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "CONTENT_CONSENT",
                        ConfigValue = "https://mobile.lender.example/MobileGateway.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html?version=15012020132509"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "CONTENT_CREDIT_RISK",
                        ConfigValue = "https://mobile.lender.example/MobileGateway.Service/resource/cmsattach/terms_conds/5_Credit_Risk_Models_02.html?version=15012020132458"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "CONTENT_INTEREST",
                        ConfigValue = "https://mobile.lender.example/MobileGateway.Service/resource/cmsattach/terms_conds/1_Interest_Rates_And_Fees_Details.html?version=15012020132458"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "CONTENT_TERMS_CONDITION",
                        ConfigValue = "https://mobile.lender.example/MobileGateway.Service/resource/cmsattach/terms_conds/1_Interest_Rates_And_Fees_Details.html?version=15012020132458"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "PATH_DROPLEAD_DOTCOM",
                        ConfigValue = "https://www.lender.example/bank/th/PersonalBanking/LoanProducts/PersonalLoan/PersonalLoanForm.html"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "DEEP_LINK_IFIN",
                        ConfigValue = "Y"
                    },
                    new SystemConfigEntity()
                    {
                        ConfigName = "DELAY_TIMEOUT_MIN",
                        ConfigValue = "5"
                    }
                }
                };

            }


            try
            {
                // The method name sent to the service matches this method's own name.
                string webMethod = "NewESignatureSystemConfig";
                // The dictionary stays empty, so the request carries no arguments.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // This call is awaited inside the try so that network or server failures reach the
                // catch below; the two trailing flags are passed to SendJsonRequestAsync as they
                // stand.
                string str = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, webMethod, parameters, true, true);
                // Deserialization also runs inside the try, so a reply that cannot be parsed is
                // handled by the same catch.
                return DeserializeObject<SystemConfigList>(str);
            }
            catch (Exception ex)
            {
                // The false argument is passed through as given, and whatever SystemConfigList
                // CreateResultFromException builds becomes this method's result.
                return await CreateResultFromException<SystemConfigList>(ex, false);
            }

        }
        #endregion
    }
}
