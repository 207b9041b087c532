/*
 * Wraps the digital-lending back-end operations as async methods on the partial SyrorelConnection
 * class, and each method returns a typed result. Each method first checks whether
 * PrinoMex.Current.Mode is Simulation. If it is, the method waits one second and returns a fixed
 * response built in code, without sending any request. Otherwise it fills a string dictionary
 * whose servicename entry selects the operation and sends it to URL_DIGITALLENDING_SERVICE through
 * SendRequestAsync, then deserializes the reply, usually after passing it through
 * DGL_GZipDecompress. Exceptions on the live path go to CreateResultFromException, and
 * DigitalLending_ListOfValue also keeps per-applyType results in shared cache fields.
 */
using BrasaRex.SAL.Services;
using Xamarin.Forms;
using System;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using Plugin.Permissions;
using ModernHttpClient;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Fetches the product and company list for the given applyType and returns it as a
        /// DGLProductCompanyList. Both the simulated and the live path decode text through
        /// DGL_GZipDecompress before deserializing it.
        /// </summary>
        public async Task<DGLProductCompanyList> DigitalLending_ListAllProduct(int applyType)
        {
            // The mode check sits outside the try block, so the simulated branch never reaches the
            // exception handler below.
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui

                string DGLProductCompanyList_Data;

                // Only an applyType of exactly 1 selects the first embedded payload. Any other
                // value, such as 0, 2 or a negative number, falls to the second payload.
                if (applyType == 1)
                {
                    DGLProductCompanyList_Data =
                    @"H4sIAAAAAAAEAO1YbWvjRhD+K0IfSksj68V2/AKh+OwkDecm5uIclFKKIq1t9SSt0EtdEwo9KNz17votRy4ptNyFI22OQi9tqfxv9FO6O5L8KieO7VzcUjBGO7s7Ozs78zy7c8DWbKx6ilvGhiWbHbb42QFb2axGzTJWEVtka9Wd0ja7QjsqmmPpcmdbNlD9Y9IV+OeB/2fgHwfdbwP/SeD/HXQfB/5vVE4/zmiXfxL4fuB/B7/Xgf8w8E9B8ijwf4Hvv8a0r28T7Xdtz2w6tsbUkO1gU9aZKpbNcGxk4oAlL2CtC1jlInEVMOwVCF/AxwUT+MTKP2D028A/ZN4P/JeB/wY0kO0cfzC2Glh2RzYfMLjBlDqe2urITE1XUkMjt4wmWzQ9XV9hS5ald+odi7hSXIkd7rDFg/gbvB59b6lkVL43bApHvwGL/bjrDPb5Cnxx7TMYWPXyA4it7e8yklSQK2s6yNmW61pOkefb7XbqQaQppWCD3yfe45vINZCqyXxDKQgyWkVcZhUVuEw+m+HkjCJw+4rUKKCcmpUaaT6ez1k2NrCrYZOzdGILh01dMxHnIkfBnI5dz+FM1E59aTVTsmN93bd108aeNRDNyTFelm11x6bWC4IQtau4iYcE4WGy0N5t4XbFQxXZRRu63HPHLrbdHVtFNjnOlCCMRkHZRmSCeodkHMv2mlQJEUiCmOOEPCeJdTFTTAvFbCGVy0urHwq5Iqy5Z6mDs6PmtLPL2GxotrGh43Zs7Xppa922sR06Y1j2CXIcudkXj41LGLTlgJQtNmTdQbS9ZzqeopBRNRgG8m8+X2Hr2JX1e0jBtgqOuSVLZjmR1fw8JzI4e3lOZCUB/kuflku1SfCfgCMM4NDPAFenQfcZQNeToPt9DL8Elp5dAfgbmu24TLmFNQVNwvsTWI4s8itg9xGTBO/dh4B4P8KPjH0Og16HNj6FRmjjGXSfx/JzYIbuDzGVUHJIpoKYAsqypZFYZnaR/RWx2mGigUxVMzQSDOP0MASQDbpjBTZMMDLltnjyq2hNqrOKTFUzmzwFIn4btbkeGupEImbTMdQNgIw0HdUkMc0JbPc5uHeO851IJoOHy1A8HSGUa/uF6tiQFcRL3N2N8gjuT2KkaRTXYrIJNffJZwK3bN7b2asx4hi7xCnUZ5esIA6ziyhkRtglncQuru2hy9lFmgnLCnNhWWFJsWwg0qWbinQmvnM9hdtWhDk/wS3rKLqzkVVo38ups+K+5tBLpexqpmcsLD1EEsT3byQ9QPMC0yM/mh55MTucHoX8O0yPXHae9BicvazpkU5Kj6Qn1FQZEbHu6TWJYMFskAbMrpVuJOJj5e+UE0rSVEEvLSboc3MFfW75gz5zBSeEd8HuI4DwI0iAtxTXqfwQIv53AH8iPJ71VlRGpmuTa2O9hRhx9N67mDzIcOUbuhWB5ikzQJolAwRhBPZhwNUZkF5MBsx1K8ot5a1o9M2d+f/NffuYNPbm3izvTnhxT8AkJhGUkl/ZQ5Az/euaLvAY/o+jd3O0clRwDVHvcIFP601kImoozf/+u7rqqgm11iEUU8Idui0kKmQuFB0pjg1CI18XOYoyqZZr6B95rvGFgz1bQWsPDJlzRfqyfo9KaZHSM9YMvK/pCCSKTJbVmuaaGuIip4dqORp0Qm6md3j2OiXfiXVd5trhcTkdXVb2ncbhjuHwVjiHtyJdHJRtwVX5Md9DH9Uws+uv4LerIoNulAcrejWWcHlOtqzEUIHBPQqc1+6RW6MwRpohMvQpMz1GmdmRMnUhsZAQYdLCn0p5ca46tbiMCP0vr1P/B2s7oyeSvjVL/gEstfI5Qx0AAA==";
                }
                else
                {
                    DGLProductCompanyList_Data =
                    @"H4sIAAAAAAAEAO1baW8bRRj+Kyt/4AuxvYevWKqQ6xyEum2UOohDqFq8W3thD2sP0lAh0aoSoS3fUoWAVFQqBEQKokDE+t/sT+GdmbXjPRyPvePWQZX8YXeOd2Znnuc95h3fy23bluJ13KZl9GVzP1f/+F5ubbMVvjYtRc3Vc40Pm43t3AqqWNOcvi7v35ANtf0uVAX+/cB/Efh+4H8T+L/h5zMuGHwd+D8F/j/offAk8E8C/1Ew+DbwTwP/Z/Q6eJKQt34D5F2zPbPr2Bq3odmOyzV7ltZRSdNwTmND/4CHg0F+D/yXgX/EDeXDbL7HD3/BVGCCDwP/R/yDtk9xo1/IHB/jFzLHX3H1ybD8BKQdBIPvQAj+SBjgMDERPOfGvqf09mWuKfc1V9a5W6r9Bcza4cKGXEszNFdVIr23jC507blu36kXi3t7e4U76Is7+IMLHavg9orwW9O6SGZLNRXN7BZbVtcq3lD38p+H65TXoUQoSwXZ6d+FARr9vr7f3u/Dtokrw811cvV7w2e8w+HzlpKrC6NW0YV9iVfqRab9HRM8eXNh2WzlvPF864JkbMgdtSjmr200h4sRilxTXVnT5xMMIgzL1SyTSM73h++xMTZty+uD/M2dm7vbnAAV6RRCE71po5mUeSF8R5sKBQJfCgvI/uV4Cd5v9ay9NU9dk111Q5eho2t7KhRbtnvTVlQbdrDA8/GNb9oqdFCuAqFzudErEgIFIi9U83wtLwptoVSXSnVBKoi8WHqbr9Z5Hprv9pXx3uErbe+mZcLKGhu6tZerm56ur+TWG1vrtm3ZZDGiZddVx5G758WJdimNthxcmqvfkXVHRe+7puN1gHPONm6Gy79aiSBdXBTSOaw7zpDWGByMdM4zUDKgk3DXYzQKqntOzYr3NUfmtnXZ1UzPYEYPAUD8/kLogSUzpEctTo+aUI7SY7X2KulRykSP0vLTQ0qjRwol6BgRWt0XMxoCxtZAwjp7u7EQxA+Fv1Kb0BCpQC+yAX05E+jLyw/60hSbQHzBwTdYhR9hArxEeh2VH2LE/4mVPxQez+sVNVXTtcFtbPdUToj7vWx4UMo3F+QVYcmUDBDnYQDPx9Q+bjCdARIbBlQyMaCyjAz4ZCXXtmAzd9SOZRMOvC4uzrMjQqYdEZZxR1ZSYu5rzeakiDsl7J3ixqbFxRDc+n/HIttJ0bg8inBtBaLawgrXcpXCDGE5o/nFI+8Z5pdUdMMQugOdQNMZRUWXiXpDMXUetLLm7hd6rqHPE1evUlgW7CAhO0KOJVLjD6rQ4uK4IhJKcMAxRXOn+lmTVweV3AGrku+HIodrNMWwTJbo2fq5CZkkNmpLSglbQghzbkmqCV9KEqKWpFJKsyQhVZlHEESyroRelFu4BAG2wDPCPGp3gA/hznD/s7lg/17z6iJQ/1nnU8aAT0qMYr08O9alONZXq3RYZxM4CFImrEvLj/UKK/X+GFffxx2Oh8g/nR45c7e0rim7HgqZmWHbGcpkjPBJcrPr9HIsPpYocc4oPFjN5IyuLj/OhWmnprPo9F9wozMIieH9IVLlqPQoxD6qOMDe33PgxXOcdyHZmKdjWZr7uJw8H15EkJas7HNtiFpNDfT/ddlxVZsBRXQQy5gdKSKjxKjOTgxwGKLEKPN0xCixMQCZTo6ES3ByJExLnCWJMXgQ+H8gZKOHH6Eqi3f/rmWoUJbq3DOAeQ/EA0IZIz1dahTslTmsgBg7I6qkZs6SYC+zAXum3IBwCXIDtVmxTvT9Kdbyp+Q5C9gbW42FRbGyJjNGeVJiFOG1eWJXKYpwjHgKhFfYIDzToZuwrIduYwgvs3Jz7mPXhXjyj5IODIcdnAEmxnFYh9ILh0xOeq7LZqenIk+H2zXRlZOFscaQTY8xbVJERnkjzcGbUvzMhzI+qLKJD2qZ4oPaMvImnj6ovkkfvH5NlkgfbDZvTUgfTEhpcqk5zfS0QCRjSZ8FIIcbYbB3OjYy0qznQR3Dm3mbqqmiieK8wOhaHkVuoEO+0O2pwkhtoTToeGa12BbySM1gnfWO5xq3HcuzO+qVzw057wooifAWKjVA53rGFcP6VNNVXNKRYVita15RSFo1rxOxeQQ6vjpPukGgyWSnuGjUSCClpPtjmkT2zvraR7QGh3a5d1Tly9TlhmG+nHuxp9gvqsmN7mOSkfNyv586USSB2Lys043axtWEbSQa4Nw2ionMusBHbWO18krzIZlso7CUtjF2RJDqVJ6EzlzoIP6L3b1TrN4OMNuOMW99TNeHYzeV6VX2xcTcVm3HMuG1ZcnmHKx0DKfYJ32K/VBWXgdZBKK1BO5xHZLwuhiKPrSIZ0FLU9x45JqypSqh3YVclRJcLce4ukp5wsGIq5nOuYXLcM6dev2Rqf1EkdxL7LBQ2c/W7gfrrO1ny7urpuMdKt7YzxntJ5Y2bj9Tb6YtLMea6WqacCmupklvYsvXryUTsWX7wtjyCLsyD3BOG+X5HmDF9xTrvpP4KVd6fNlWnY4F7onrOfgAa7YQMzaBuYLLqTfPyBRnjitd1E1HH3bHGSnC6N1aHkeORVjk2zi6nPuPXTRXFOJrFT+CxDUkb5tqssgy4EPGTUu/0EZRfLo4PF4sdkEY5X1lCrnS7k7r9vmd5dHT7c3kMDFfLXlrvz09rorZhVrqnf1F+Woin0ULjfdeKi00juwqA2RTH66PQZzm71gzwXx01XHxUEdzXwDUY4nXGuWVSjYukJjJ4IrLanDHoT7tGvGk4wQaS/xs7A9dzzE9fp5474ywYNtWDQ32jxn+ibxXAf/UkWZmQCXJgFhidpXyng2bC2hipouW4lJetLzkQcD/8H/Uy/OPof8AqdfTM7BCAAA=";
                }

                // The embedded payload runs through the same decompress-then-deserialize steps as
                // a live reply, so in simulation this method returns through the same parsing
                // code.
                return DeserializeObject<DGLProductCompanyList>(DGL_GZipDecompress(DGLProductCompanyList_Data));
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "listallproduct");
                // The "#0" format writes the integer with at least one digit and no separators: 0
                // becomes "0", 12 becomes "12" and -3 becomes "-3".
                data.Add("applytype", applyType.ToString("#0"));

                // The reply arrives as a string. The two boolean flags are passed unchanged to
                // SendRequestAsync, and every call in this class uses the same pair.
                var resultString = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                // cacheUID holds the decompressed reply text that is deserialized on the next
                // step.
                var cacheUID = DGL_GZipDecompress(resultString);

                return DeserializeObject<DGLProductCompanyList>(cacheUID);
            }
            catch (Exception ex)
            {
                // Any exception thrown while sending, decompressing or deserializing is handed to
                // CreateResultFromException, and its value of the same return type becomes the
                // result.
                return await CreateResultFromException<DGLProductCompanyList>(ex);
            }
        }

        /// <summary>
        /// Validates the current customer's profile for the given applyType. Unlike its siblings,
        /// this method deserializes the reply directly, with no DGL_GZipDecompress step.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_ValidateUserProfile(int applyType)
        {
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui

                // Both simulated replies carry ErrorCode "0000", IsError false and IsUnsuccessPage
                // true. In simulation, callers therefore always get a result flagged as an
                // unsuccessful page, whatever the applyType.
                if (applyType == 1)
                {
                    return DeserializeObject<ResultEntity>(@"{""Result"":true,""ResultID"":null,""ResultValue"":null,""IsUserAndOTPLock"":null,""CreatedBy"":"""",""CreatedDate"":""2017-07-17T15:02:37.4298066+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2017-07-17T15:02:37.4298066+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":""Invalid AccountType At least one typeof SAVING ( Show Error Page(2) ). Please try again."",""IsError"":false,""IsUnsuccessPage"":true}");
                }
                else
                {
                    return DeserializeObject<ResultEntity>(@"{""Result"":true,""ResultID"":null,""ResultValue"":null,""IsUserAndOTPLock"":null,""CreatedBy"":"""",""CreatedDate"":""2017-07-17T15:11:55.5243476+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2017-07-17T15:11:55.5243476+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":""Invalid AccountType At least one typeof SAVING ( Show Error Page(2) ). Please try again."",""IsError"":false,""IsUnsuccessPage"":true}");
                }
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "validateuserprofile");
                data.Add("applytype", applyType.ToString("#0"));
                // The customer ID is read from the current connection each time the method is
                // called, so it reflects whoever is logged in at that moment.
                data.Add("custid", PrinoMex.Current.Connection.CustomerID);

                var result = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches the full customer profile for an applyType and a card face ID. The live reply is
        /// decompressed before it is deserialized into a DGLCustomerProfileEntity.
        /// </summary>
        public async Task<DGLCustomerProfileEntity> DigitalLending_ValidateUserProfileAll(int applyType, string cardfaceid)
        {
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui

                // The simulated profile is built directly as an object graph and ignores both
                // arguments. For example, KycCompanyEntity and its single product report ApplyType
                // 2 even when applyType is 1.
                return new DGLCustomerProfileEntity()
                {
                    CustInfoBus = new CustInfoBusEntity()
                    {
                        FirstNameTH = "นลิดา",
                        LastNameTH = "ส้มหวาน",
                        MobileNoOTP = "0899999999"
                    },

                    KycCompanyEntity = new DGLProductCompanyEntity()
                    {
                        ApplyType = 2,
                        DisplayNameEn = "DisplayNameEn",
                        DisplayNameTh = "DisplayNameTh",
                        CompanyNameEn = "CompanyNameEn",
                        CompanyNameTh = "CompanyNameTh",
                        Products = new DGLProductList()
                        {
                            Product = new List<DGLProductEntity>()
                            {
                                new DGLProductEntity()
                                {
                                    ApplyType = 2,
                                    ProductId = 12345,
                                    NameEn = "ProductNameEn",
                                    NameTh = "ProductNameTh"
                                }
                            }
                        }
                    },

                    KycCustomer = new DGLKYCCustomerEntity()
                    {
                        TitleName = "นางสาว",
                        FirstNameTH = "นลิดา",
                        LastNameTH = "ส้มหวาน",
                        BirthDate = new DateTime(1978, 12, 31),
                        Nationality = "TH",
                        CitizenID = "3469900000000",
                        IDType = IDTypeZENVARO.ID_Card,
                        EmailAddress = "customer@mail.example"
                    },

                    KccAccount = new DGLKCCAccountEntity()
                    {
                        IdType = "",
                        CallCenterContact = "021234567"
                    },

                    Extra_FullNameEN = "Nalida Somwan",
                    Extra_FullNameTH = "นลิดา ส้มหวาน",
                    Extra_DateOfBirth = "31/12/1978",
                    Extra_IdNo = "3469900000000",
                    Extra_IdType = new DGLLovEntity()
                    {
                        DglLovId = "01"
                    },
                    Extra_Nationality = new DGLNationalityEntity()
                    {
                        NationalityCode = "01",
                        CountryCode = "TH",
                        NameEn = "Thai",
                        NameTh = "ไทย"
                    }
                };
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "validateuserprofile_all");
                data.Add("applytype", applyType.ToString("#0"));
                data.Add("custid", PrinoMex.Current.Connection.CustomerID);
                // cardfaceid is added exactly as given. A Dictionary<string, string> accepts a
                // null value, so a null argument reaches SendRequestAsync unchanged.
                data.Add("cardfaceid", cardfaceid);

                var result = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                var cacheUID = DGL_GZipDecompress(result);
                return DeserializeObject<DGLCustomerProfileEntity>(cacheUID);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLCustomerProfileEntity>(ex);
            }
        }

        /// <summary>
        /// Checks the company that applies to the chosen product and card face for this customer,
        /// and returns it as a DGLProductCompanyEntity. The live reply is decompressed before
        /// deserialization.
        /// </summary>
        public async Task<DGLProductCompanyEntity> DigitalLending_CheckCrossCompany(int applyType, int productId, string cardFaceId)
        {
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui
                // The interpolated string has no placeholders. Its value is spliced into the JSON
                // text on the next line.
                var companyLogoPath = $"https://www.lender.example/th/DigitalLending/Logo/New-logo153.aspx";

                // The logo path is concatenated into the JSON as the DGLCompanyImg value, so it
                // must not contain a quote or a backslash or the JSON stops being valid. Products
                // comes back null in this simulated reply.
                return DeserializeObject<DGLProductCompanyEntity>(@"{""DGLCompanyCode"":"""",""DGLDisplayNameTH"":""AAAA"",""DGLDisplayNameEN"":""AAAA"",""DGLCompanyNameTH"":""AAAA"",""DGLCompanyNameEN"":""AAAA"",""DGLCompanyImg"":""" + companyLogoPath + @""",""Products"":null,""CreatedBy"":"""",""CreatedDate"":""2017-07-17T15:39:16.1916832+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2017-07-17T15:39:16.1916832+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":""Success | Continue to A"",""IsError"":false,""IsUnsuccessPage"":false}");

            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "checkcrosscompany");
                data.Add("applytype", applyType.ToString("#0"));
                data.Add("productid", productId.ToString("#0"));
                data.Add("cardfaceid", cardFaceId);
                // Of the request keys, applytype, productid, cardfaceid and custid are sent here.
                // productid uses the same "#0" formatting as applytype.
                data.Add("custid", PrinoMex.Current.Connection.CustomerID);

                var result = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                var cacheUID = DGL_GZipDecompress(result);

                return DeserializeObject<DGLProductCompanyEntity>(cacheUID);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLProductCompanyEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches the customer profile used for the chosen product and card face. It returns the
        /// same entity type as DigitalLending_ValidateUserProfileAll, but requests the
        /// getcustomerprofile service.
        /// </summary>
        public async Task<DGLCustomerProfileEntity> DigitalLending_GetCustomerProfile(int applyType, int productId, string cardFaceId)
        {
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui

                // The simulated profile is first deserialized from JSON. The Extra_ members are
                // filled in afterwards, because the JSON text carries none of them.
                var profileEntity = DeserializeObject<DGLCustomerProfileEntity>(@"{""CustInfoBus"":{""LDAPStatus"":""ACTIVE"",""LDAPRegisterDate"":""20170202161527"",""CustomerID"":""missxoxo"",""CustomerIDAYCAP"":null,""CIFID"":""00000000177088"",""CitizenID"":""3419900404034"",""DeviceToken"":null,""Username"":""missxoxo"",""CustNickName"":""ชื่อเล่น"",""MobileNoOTP"":""08977589XX"",""DeviceID"":null,""OperCarrier"":null,""MacAddress"":null,""IMEI"":null,""DeviceSerialNo"":null,""DeviceModel"":null,""DeviceHardware"":null,""DeviceOS"":null,""DeviceOSVersion"":null,""DeviceDetail"":null,""AppVersion"":null,""PageCode"":null,""PageName"":null,""Prefix"":""นาง"",""FirstName"":""อิอิ"",""LastName"":""หุหุ"",""FirstNameTH"":""สุรสาาาาาาา"",""LastNameTH"":""หุหุ"",""FirstNameEN"":""Surasaaaaa"",""LastNameEN"":""หุหุ"",""GenderSYROREL"":3,""Email"":""tester@mail.example"",""ProductCode"":null,""Address"":""13 ซอยทดสอบ ถนนแก้ไข กรุงเทพมหานคร 10260"",""RegisChannel"":null,""LDAPDOB"":""19700828"",""DOB"":""1970-08-28T00:00:00"",""RegisDate"":""2017-02-02T16:15:27"",""LastLoginDate"":null,""Status"":null,""RegisType"":0,""RetryCountPwd"":null,""RetryCountOTP"":0,""CustType"":null,""CancelDate"":null,""IsVerify"":false,""Age"":47,""PrefixEN"":""Miss."",""PrefixTH"":""นางสาว"",""RegisterBy"":""0011111403"",""TranRefCode"":null,""OTPStatus"":null,""FullName"":""อิอิอิอิ"",""AccountList"":null,""ContentID"":null,""Password"":null,""IsKSE"":null,""IPAddress"":null,""KeySessionWebSeal"":null,""OTPStatusBRABEDEX"":1,""MobileCountryID"":231,""MobileCountryCode"":""66"",""Gender"":null,""TempPasswordExpDate"":null,""TempCustomerID"":null,""UserType"":null,""PromoteCustomerID"":null,""RegisterByApplicationID"":""ICE"",""ProfileImage"":""201703/missxoxo_20170315162218.png"",""ProfileImageBytes"":null,""ProfileImageBase"":null,""IsSetupPIN"":false,""MyDeviceGUID"":null,""IsTempCustomer"":null,""PinErrorCount"":0,""ZipCode"":""11000"",""ProvinceCode"":""24"",""AddressType"":1,""BizAddress"":null,""BizZipCode"":null,""BizProvinceCode"":null,""BizProvince"":null,""BizAddressType"":null,""ProvinceName"":null,""ApplyNewsletter"":null,""NewsletterLanguage"":null,""PreferLanguage"":null,""CitizenCardType"":null,""CitizenCardTypeName"":null,""UserCustType"":0,""CreatedBy"":"""",""CreatedDate"":""2017-07-18T13:12:55.0617247+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2017-07-18T13:12:55.0617247+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":""Success"",""IsError"":false,""IsUnsuccessPage"":false},""AccountBank"":null,""Account"":null,""CreatedBy"":"""",""CreatedDate"":""2017-07-18T13:12:54.6710631+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2017-07-18T13:12:54.6710631+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":""Success | Continue to A"",""IsError"":false,""IsUnsuccessPage"":false}");

                profileEntity.Extra_FullNameEN = "eiei";
                profileEntity.Extra_FullNameTH = "อิอิ";
                profileEntity.Extra_IdNo = "1234567890123";
                // Extra_Gender and Extra_Nationality are created fresh with only NameTh set, so
                // all their other members keep their default values.
                profileEntity.Extra_Gender = new DGLLovEntity();
                profileEntity.Extra_Gender.NameTh = "ชาย";
                profileEntity.Extra_Nationality = new DGLNationalityEntity();
                profileEntity.Extra_Nationality.NameTh = "ไทย";

                return profileEntity;
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "getcustomerprofile");
                data.Add("applytype", applyType.ToString("#0"));
                data.Add("productid", productId.ToString("#0"));
                data.Add("cardfaceid", cardFaceId);
                data.Add("custid", PrinoMex.Current.Connection.CustomerID);

                var result = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                var cacheUID = DGL_GZipDecompress(result);
                return DeserializeObject<DGLCustomerProfileEntity>(cacheUID);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLCustomerProfileEntity>(ex);
            }
        }

        /// <summary>
        /// Returns the list of values for an applyType. Non-empty, non-error results for applyType
        /// 1 and 2 are kept in cachedDGLLovList_1 and cachedDGLLovList_2, and later calls for the
        /// same type reuse them.
        /// </summary>
        public async Task<DGLLovList> DigitalLending_ListOfValue(int applyType)
        {
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui

                // Simulation returns an empty list and bypasses the cache entirely: it neither
                // reads nor writes the cached fields.
                return new DGLLovList();
            }
            else
            {
                // A cache hit needs a non-null list whose Lov holds at least one entry. Any other
                // applyType, such as 3, has no cache field and always triggers a request.
                if (applyType == 1 && cachedDGLLovList_1 != null && cachedDGLLovList_1.Lov != null && cachedDGLLovList_1.Lov.Count > 0)
                {
                    return cachedDGLLovList_1;
                }
                else if (applyType == 2 && cachedDGLLovList_2 != null && cachedDGLLovList_2.Lov != null && cachedDGLLovList_2.Lov.Count > 0)
                {
                    return cachedDGLLovList_2;
                }
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "listdgllistofvalue");
                data.Add("applytype", applyType.ToString("#0"));

                var resultString = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                var cacheUID = DGL_GZipDecompress(resultString);
                var result =  DeserializeObject<DGLLovList>(cacheUID);

                // cache data to our variable
                if (!result.IsError() && result.Lov != null && result.Lov.Count > 0)
                {
                    // Execution only gets here when the matching cache was null or empty, because
                    // a populated cache returned earlier. Storing a good result fills it, so the
                    // next call for that applyType skips the network.
                    if (applyType == 1)
                    {
                        cachedDGLLovList_1 = result;
                    }
                    else if (applyType == 2)
                    {
                        cachedDGLLovList_2 = result;
                    }
                }

                // Error or empty results are still returned to the caller but are not cached, so
                // the next call for that applyType sends the request again.
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLLovList>(ex);
            }
        }

        /// <summary>
        /// Lists provinces for an applyType, filtered by provinceId. The reply is decompressed and
        /// deserialized into a DGLProvinceList.
        /// </summary>
        public async Task<DGLProvinceList> DigitalLending_ListDGLProvince(int applyType, string provinceId)
        {
            if (PrinoMex.Current.Mode == PrinoMex.Simulation)
            {
                await Task.Delay(1000); // wait for gui

                // Simulation returns an empty DGLProvinceList and ignores both arguments.
                return new DGLProvinceList();
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "listdglprovince");
                data.Add("applytype", applyType.ToString("#0"));
                // provinceId is sent as given, without formatting or a null check. A null value is
                // accepted by the dictionary.
                data.Add("provinceid", provinceId);

                var resultString = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, data, true, true);
                var cacheUID = DGL_GZipDecompress(resultString);

                // The deserialized list is returned as it is; no cache is kept for provinces, so
                // every live call sends a request.
                var ret = DeserializeObject<DGLProvinceList>(cacheUID);

                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLProvinceList>(ex);
            }
        }
    }
}
