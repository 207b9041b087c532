/*
 * Wraps the remote mutual fund service for the app. Each method puts a "servicename" entry and its
 * arguments into a string dictionary, sends it through SendRequestAsync to URL_MUTUALFUND_SERVICE
 * with the same two true flags, and deserializes the reply string into the DTO the caller expects.
 * Every method catches exceptions and turns them into a typed result through
 * CreateResultFromException, so callers get an object back instead of an exception. Many methods
 * first check whether PrinoMex.Current.Mode is "sim" and return fixed sample objects without any
 * network call, most after a one-second delay. Other methods have no such branch and always call
 * the service.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Asks the service for the statement rows of one fund account and fund code between two
        /// dates. Both dates are nullable in the signature, but the method reads their values
        /// directly, so each must be set.
        /// </summary>
        async public Task<MutualFundStatementList> ListFundStatementByAccountNo(String mfaccno, String fundcode,
            DateTime? startdate, DateTime? enddate)
        {
            try
            {
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "listfundstatementbyaccountno");
                parameters.Add("mfaccno", Convert.ToString(mfaccno));
                parameters.Add("fundcode", Convert.ToString(fundcode));
                // With a null startdate or enddate, reading .Value throws
                // InvalidOperationException before any request is made. The catch below then
                // returns that failure as a MutualFundStatementList.
                parameters.Add("startdate", startdate.Value.ToDateTimeStringFormat());
                parameters.Add("enddate", enddate.Value.ToDateTimeStringFormat());

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundStatementList>(kmaresult);
            }
            catch (Exception e)
            {
                // The failure comes back as a MutualFundStatementList built from the exception, so
                // the caller reads the error from the returned object instead of catching an
                // exception.
                return await CreateResultFromException<MutualFundStatementList>(e);
            }
        }

        /// <summary>
        /// Returns the favorite-fund list. In simulation mode it builds two fixed entries and
        /// ignores fundcode. Otherwise it forwards fundcode to the "listfavoritefundbycustid"
        /// service.
        /// </summary>
        async public Task<FavoriteFundList> ListFavoriteFundByCustID(String fundcode)
        {
            try
            {
                // Unlike most simulation branches in this class, this one returns at once, without
                // the one-second Task.Delay.
                if (PrinoMex.Current.Mode == "sim")
                {
                    FavoriteFundList FavoriteFund_res = new FavoriteFundList();
                    FavoriteFundEntity fundEntity1 = new FavoriteFundEntity();
                    fundEntity1.FundCode = "KFFAI6M29";
                    fundEntity1.FundName = "Dalviro Foreign Fixed Income Accredited";
                    fundEntity1.NAV = "23.1230";
                    fundEntity1.RiskLevel = "23.1230";
                    fundEntity1.Color = "#4DDBB8";
                    fundEntity1.Gain = "+0.9275";
                    fundEntity1.Loss = "+1.40%";
                    // Adding relies on a new FavoriteFundList already holding a Fevorite
                    // collection. If that collection were null, the add would throw and the catch
                    // would return an error result.
                    FavoriteFund_res.Fevorite.Add(fundEntity1);

                    FavoriteFundEntity fundEntity2 = new FavoriteFundEntity();
                    fundEntity2.FundCode = "KFSEQ";
                    fundEntity2.FundName = "Dalviro Star Equity Fund";
                    fundEntity2.NAV = "23.1230";
                    fundEntity2.RiskLevel = "23.1230";
                    fundEntity2.Color = "#E64747";
                    fundEntity2.Gain = "-0.7265";
                    fundEntity2.Loss = "-0.16%";
                    FavoriteFund_res.Fevorite.Add(fundEntity2);
                    return FavoriteFund_res;
                }
                else
                {
                    IDictionary<String, String> parameters = new Dictionary<String, String>();
                    parameters.Add("servicename", "listfavoritefundbycustid");
                    // The only argument sent is the fund code. No customer identifier is added to
                    // the request here.
                    parameters.Add("fundcode", Convert.ToString(fundcode));

                    String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                    return DeserializeObject<FavoriteFundList>(kmaresult);
                }
            }
            catch (Exception e)
            {
                return await CreateResultFromException<FavoriteFundList>(e);
            }
        }

        /// <summary>
        /// Looks up fund info by a name or search text. Simulation mode returns two fixed funds
        /// with TotalRecord set to match. The live path sends the text and the filter flag to
        /// "listfundinfobyfundname".
        /// </summary>
        async public Task<MutualFundInfoList> ListFundInfoByFundName(String fundname, bool isfilter = false)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Waits one second so the simulated reply arrives with a delay, as a network
                    // call would.
                    await Task.Delay(1000);
                    MutualFundInfoList MutualFundInfo_res = new MutualFundInfoList();
                    MutualFundInfoEntity fundInfoEntity1 = new MutualFundInfoEntity();
                    fundInfoEntity1.FundGroupCode = "CE-FI-001";
                    fundInfoEntity1.FundGroupNameEN = "Closed End Fixed Income Fund";
                    fundInfoEntity1.FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา";
                    fundInfoEntity1.FundAccount = "99999999";
                    fundInfoEntity1.FundCode = "KFKGB3M3";
                    fundInfoEntity1.FundNameEN = "DALVIRO Korean Government Bond 3M3 Fund";
                    fundInfoEntity1.FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 3M3";
                    fundInfoEntity1.SwitchIn = "1000000";
                    fundInfoEntity1.RiskLevel = "0.123";
                    fundInfoEntity1.SwitchOut = "0.789";
                    fundInfoEntity1.PortfolioVal = 999.99M;
                    fundInfoEntity1.UnitBAL = 999.99M;
                    fundInfoEntity1.NAV = 111.23M;
                    fundInfoEntity1.Percen = "1.2222%";
                    fundInfoEntity1.Dec = "1.3333";
                    fundInfoEntity1.HasFund = true;
                    fundInfoEntity1.IsFav = true;
                    MutualFundInfo_res.FundInfo.Add(fundInfoEntity1);

                    MutualFundInfoEntity fundInfoEntity2 = new MutualFundInfoEntity();
                    fundInfoEntity2.FundGroupCode = "CE-FI-002";
                    fundInfoEntity2.FundGroupNameEN = "Closed End Fixed Income Fund";
                    fundInfoEntity2.FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา";
                    fundInfoEntity2.FundAccount = "88888888";
                    fundInfoEntity2.FundCode = "KFKGB3M4";
                    fundInfoEntity2.FundNameEN = "DALVIRO Korean Government Bond 4M4 Fund";
                    fundInfoEntity2.FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 4M4";
                    fundInfoEntity2.SwitchIn = "9000000";
                    fundInfoEntity2.RiskLevel = "0.123";
                    fundInfoEntity2.SwitchOut = "0.888";
                    fundInfoEntity2.PortfolioVal = 888.88M;
                    fundInfoEntity2.UnitBAL = 999.99M;
                    fundInfoEntity2.NAV = 222.25M;
                    fundInfoEntity2.Percen = "1.2222%";
                    fundInfoEntity2.Dec = "1.2222";
                    fundInfoEntity2.HasFund = true;
                    fundInfoEntity2.IsFav = true;
                    MutualFundInfo_res.FundInfo.Add(fundInfoEntity2);

                    // TotalRecord is derived from the list built above, so it is 2 here. Adding or
                    // removing a sample entity changes it automatically.
                    MutualFundInfo_res.TotalRecord = MutualFundInfo_res.FundInfo.Count;

                    return MutualFundInfo_res;
                }
                else
                {
                    IDictionary<String, String> parameters = new Dictionary<String, String>();
                    parameters.Add("servicename", "listfundinfobyfundname");
                    // The fundname argument is sent under the key "fundcode", not under a
                    // "fundname" key.
                    parameters.Add("fundcode", Convert.ToString(fundname));
                    // Convert.ToString on a bool yields "True" or "False". With the default
                    // isfilter = false, the service receives "False".
                    parameters.Add("isfilter", Convert.ToString(isfilter));

                    String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                    return DeserializeObject<MutualFundInfoList>(kmaresult);
                }
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundInfoList>(e);
            }
        }

        /// <summary>
        /// Returns the list of fund groups. In simulation mode it builds ten groups; the live path
        /// asks the "listmutualfundgroup" service and parses the reply as a group list.
        /// </summary>
        async public Task<MutualFundGroupList> ListMutualFundGroup()
        {
            try
            {
                // The response object is created before the mode check but is filled and returned
                // only in the simulation branch. The live path returns its own deserialized object
                // instead.
                MutualFundGroupList response = new MutualFundGroupList();

                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The sample groups are added to a newly assigned list, so the simulated
                    // result does not depend on how MutualFundGroupList initializes FundGroupInfo.
                    response.FundGroupInfo = new List<MutualFundGroupEntity>();

                    // The SortOrder values across the ten samples are 1, 5, 8, 0, 4, 3, 2, 10, 9
                    // and 6. No two groups share a value.
                    MutualFundGroupEntity Entity1 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "CE-FI",
                        FundGroupNameEN = "Closed End Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา",
                        SortOrder = 1,
                        ActiveStatus = 1
                    };

                    MutualFundGroupEntity Entity2 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "EQ",
                        FundGroupNameEN = "Equity Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในหุ้น",
                        SortOrder = 5,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entity3 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "FIF",
                        FundGroupNameEN = "Foreign Investment Fund",
                        FundGroupNameTH = "กองทุนที่ลงทุนในต่างประเทศ",
                        SortOrder = 8,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entity4 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "LTF",
                        FundGroupNameEN = "Long Term Equity Fund",
                        FundGroupNameTH = "กองทุนรวมหุ้นระยะยาว",
                        SortOrder = 0,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entity5 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "MIX",
                        FundGroupNameEN = "Mixed Fund",
                        FundGroupNameTH = "กองทุนผสม",
                        SortOrder = 4,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entity6 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "MM",
                        FundGroupNameEN = "Money Market",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารเงิน",
                        SortOrder = 3,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entitty7 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "OE-FI",
                        FundGroupNameEN = "Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้",
                        SortOrder = 2,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entitty8 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "OTH",
                        FundGroupNameEN = "Others",
                        FundGroupNameTH = "อื่นๆ",
                        SortOrder = 10,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entitty9 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "PPF",
                        FundGroupNameEN = "Property Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในอสังหาริมทรัพย์",
                        SortOrder = 9,
                        ActiveStatus = 1
                    };
                    MutualFundGroupEntity Entitty10 = new MutualFundGroupEntity()
                    {
                        FundGroupCode = "RMF",
                        FundGroupNameEN = "Retirement Fund",
                        FundGroupNameTH = "กองทุนรวมเพื่อการเลี้ยงชีพ",
                        SortOrder = 6,
                        ActiveStatus = 1
                    };

                    // The groups go into the list in the order they are declared here, not by
                    // SortOrder. For example, "LTF", with SortOrder 0, ends up fourth. A caller
                    // that wants SortOrder order has to sort the list itself.
                    response.FundGroupInfo.Add(Entity1);
                    response.FundGroupInfo.Add(Entity2);
                    response.FundGroupInfo.Add(Entity3);
                    response.FundGroupInfo.Add(Entity4);
                    response.FundGroupInfo.Add(Entity5);
                    response.FundGroupInfo.Add(Entity6);
                    response.FundGroupInfo.Add(Entitty7);
                    response.FundGroupInfo.Add(Entitty8);
                    response.FundGroupInfo.Add(Entitty9);
                    response.FundGroupInfo.Add(Entitty10);

                    return response;
                }
                else
                {
                    IDictionary<String, String> parameters = new Dictionary<String, String>();
                    parameters.Add("servicename", "listmutualfundgroup");

                    String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                    // The live reply is parsed directly as a MutualFundGroupList. Any ordering or
                    // ActiveStatus filtering comes from the service or from the caller.
                    return DeserializeObject<MutualFundGroupList>(kmaresult);
                }
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundGroupList>(e);
            }
        }
        /// <summary>
        /// Lists a customer's fund holdings for an account number. Simulation mode returns five
        /// fixed holdings and ignores accno. The live path sends accno to
        /// "listfundcustomerbyaccno".
        /// </summary>
        async public Task<MutualFundCutomerList> ListFundCustomerByAccNo(String accno)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The sample holdings mix HasFund, IsFav and ReadyToRedeem values and include
                    // negative NAVs, so each flag state shows up at least once in the simulated
                    // list.
                    MutualFundCutomerList listResponse = new MutualFundCutomerList();

                    MutualFundCutomerEntity FundCusEntity1 = new MutualFundCutomerEntity()
                    {
                        FundGroupCode = "CE-FI",
                        FundGroupNameEN = "Closed End Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา",
                        MFAccName = "9999999999",
                        MFAccountNo = "1122334455",
                        FundCode = "KFKGB3M3",
                        FundNameEN = "DALVIRO Korean Government Bond 3M3 Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 3M3",
                        PortfolioVal = 1000000,
                        UnitPrice = 0.123m,
                        UnitBAL = 0.789m,
                        NAV = -111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        HasFund = true,
                        IsFav = true,
                        ReadyToRedeem = true
                    };

                    // This entry and entry 4 leave ReadyToRedeem unset, so it keeps the entity's
                    // default value.
                    MutualFundCutomerEntity FundCusEntity2 = new MutualFundCutomerEntity()
                    {
                        FundGroupCode = "CE-FI",
                        FundGroupNameEN = "Closed End Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา",
                        MFAccName = "9999999999",
                        MFAccountNo = "8989898989",
                        FundCode = "KFKGB6M10",
                        FundNameEN = "DALVIRO Korean Government Bond 6M10 Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 6M10",
                        PortfolioVal = 1000000,
                        UnitPrice = 0.123m,
                        UnitBAL = 0.789m,
                        NAV = 111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        HasFund = true,
                        IsFav = false
                    };

                    MutualFundCutomerEntity FundCusEntity3 = new MutualFundCutomerEntity()
                    {
                        FundGroupCode = "CE-FI",
                        FundGroupNameEN = "Closed End Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา",
                        MFAccName = "9999999999",
                        MFAccountNo = "7777777777",
                        FundCode = "KFKGB6M10",
                        FundNameEN = "DALVIRO Korean Government Bond 6M10 Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 6M10",
                        PortfolioVal = 1000000,
                        UnitPrice = 0.123m,
                        UnitBAL = 0.789m,
                        NAV = -111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        HasFund = false,
                        IsFav = true,
                        ReadyToRedeem = true
                    };

                    MutualFundCutomerEntity FundCusEntity4 = new MutualFundCutomerEntity()
                    {
                        FundGroupCode = "EQ",
                        FundGroupNameEN = "Equity Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในหุ้น",
                        MFAccName = "9999999999",
                        MFAccountNo = "11111111111",
                        FundCode = "KFSEQ",
                        FundNameEN = "Dalviro Star Equity Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีอิควิตี้",
                        PortfolioVal = 9000000000,
                        UnitPrice = 0.123m,
                        UnitBAL = 0.789m,
                        NAV = 111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        HasFund = false,
                        IsFav = false
                    };
                    // Entry 5 sets neither HasFund nor IsFav, so both keep their defaults. It
                    // shares MFAccountNo with entry 4 but has a different fund code.
                    MutualFundCutomerEntity FundCusEntity5 = new MutualFundCutomerEntity()
                    {
                        FundGroupCode = "EQ",
                        FundGroupNameEN = "Equity Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในหุ้น",
                        MFAccName = "9999999999",
                        MFAccountNo = "11111111111",
                        FundCode = "KFSEQ-D",
                        FundNameEN = "Dalviro Star Equity Dividend Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีอิควิตี้ปันผล",
                        PortfolioVal = 9000000000,
                        UnitPrice = 0.123m,
                        UnitBAL = 0.789m,
                        NAV = 111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        ReadyToRedeem = true
                    };

                    // The add order is 1, 2, 4, 5, 3, so entry 3 (HasFund = false) comes last in
                    // the simulated list, after the two equity entries.
                    listResponse.Fund.Add(FundCusEntity1);
                    listResponse.Fund.Add(FundCusEntity2);
                    listResponse.Fund.Add(FundCusEntity4);
                    listResponse.Fund.Add(FundCusEntity5);
                    listResponse.Fund.Add(FundCusEntity3);

                    return listResponse;
                }
                else
                {
                    IDictionary<String, String> parameters = new Dictionary<String, String>();
                    parameters.Add("servicename", "listfundcustomerbyaccno");
                    // Unlike the other parameters in this class, accno is added as-is under the
                    // key "accountno", without Convert.ToString.
                    parameters.Add("accountno", accno);

                    String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                    return DeserializeObject<MutualFundCutomerList>(kmaresult);
                }
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundCutomerList>(e);
            }
        }
        /// <summary>
        /// Fetches one holding for a fund code and account number. Simulation mode returns a fixed
        /// holding whatever the arguments are.
        /// </summary>
        async public Task<MutualFundCutomerEntity> GetFundCustomerByAccNo(string fundcode, string accno)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    MutualFundCutomerEntity response = new MutualFundCutomerEntity()
                    {
                        FundGroupCode = "CE-FI",
                        FundGroupNameEN = "Closed End Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา",
                        MFAccName = "9999999999",
                        MFAccountNo = "1122334455",
                        FundCode = "KFKGB3M3",
                        FundNameEN = "DALVIRO Korean Government Bond 3M3 Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 3M3",
                        PortfolioVal = 1000000,
                        UnitPrice = 0.123m,
                        UnitBAL = 0.789m,
                        NAV = 111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        HasFund = true,
                        IsFav = true
                    };

                    return response;
                }

                // There is no else: the simulation branch returns first, so this code runs only
                // when the mode is not "sim".
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "getfundcustomerbyaccno");
                parameters.Add("fundcode", Convert.ToString(fundcode));
                // The account number goes under the key "accno", while the list call above uses
                // "accountno" for its account argument.
                parameters.Add("accno", Convert.ToString(accno));

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundCutomerEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundCutomerEntity>(e);
            }
        }
        /// <summary>
        /// Fetches one fund's details by fund code. Simulation mode returns a fixed entity for any
        /// code; otherwise "getfundinfobyfundcode" is called with the code.
        /// </summary>
        async public Task<MutualFundInfoEntity> GetFundInfoByFundCode(string fundcode)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The simulated entity is filled in full, including HasFund and IsFav, so a
                    // screen that reads these fields gets non-default values in simulation mode.
                    MutualFundInfoEntity response = new MutualFundInfoEntity()
                    {
                        FundGroupCode = "CE-FI",
                        FundGroupNameEN = "Closed End Fixed Income Fund",
                        FundGroupNameTH = "กองทุนที่เน้นลงทุนในตราสารหนี้แบบมีระยะเวลา",
                        FundAccount = "99998888",
                        FundCode = "KFKGB3M3",
                        FundNameEN = "DALVIRO Korean Government Bond 3M3 Fund",
                        FundNameTH = "กองทุนเปิดกรุงศรีพันธบัตรเกาหลี 3M3",
                        SwitchIn = "1000000",
                        RiskLevel = "0",
                        SwitchOut = "0.789",
                        PortfolioVal = 999.99M,
                        UnitBAL = 888.88M,
                        NAV = 111.23M,
                        Percen = "1.2222%",
                        Dec = "1.3333",
                        HasFund = true,
                        IsFav = true
                    };
                    return response;
                }

                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "getfundinfobyfundcode");
                parameters.Add("fundcode", Convert.ToString(fundcode));

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundInfoEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundInfoEntity>(e);
            }
        }
        /// <summary>
        /// Adds a fund to a customer's favorites through "addfavoritefund". There is no simulation
        /// branch, so this call reaches the service in every mode. The reply is read as a generic
        /// ResultEntity.
        /// </summary>
        async public Task<ResultEntity> AddFavoriteFund(string customerID, string fundCode)
        {
            try
            {
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "addfavoritefund");
                parameters.Add("custid", Convert.ToString(customerID));
                parameters.Add("fundcode", Convert.ToString(fundCode));

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<ResultEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        /// <summary>
        /// Submits a buy, sell or switch order described by fundinfo. The reply is a
        /// TransactionFundEntity. Simulation mode returns a fixed reference number with amount 1000
        /// and fee 10, whatever the arguments are.
        /// </summary>
        async public Task<TransactionFundEntity> TransactionMutualFund(MutualFundInfoEntity fundinfo, String amount,
            String recurringtype, String debitWithCreditCard = "")
        {
            // These two values are used only to fill the simulated reply. The live path reads the
            // amount from its argument and the fee from the service reply.
            int val1 = 1000;
            int val2 = 10;
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new TransactionFundEntity()
                    {
                        RefNo = "A927519284",
                        Amount = val1,
                        TransferFee = val2,
                        TranDateTime = DateTime.Now
                    };
                }

                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "transactionmutualfund");
                // Robo flag and module code go out as text. The module code is sent as the string
                // form of its GetHashCode result, not of the value itself.
                parameters.Add("roboflag", fundinfo.IsRobo.ToString());
                parameters.Add("modulecode", fundinfo.moduleCode.GetHashCode().ToString());
                // iscardlink is always sent as "True", since Convert.ToString(true) yields that
                // text.
                parameters.Add("iscardlink", Convert.ToString(true));
                parameters.Add("mfaccount", fundinfo.MFAccountNo);

                // Buy: money moves from the customer's bank account (accEntity.AccNo) into the
                // fund, so the fund code is the destination. Here a null accEntity or AccNo
                // throws, and the catch returns it as an error result.
                if (fundinfo.tranType == TransactionType.BuyFund)
                {
                    parameters.Add("txntype", Convert.ToString(fundinfo.tranType.GetHashCode()));
                    parameters.Add("recurringtype", Convert.ToString(recurringtype));
                    parameters.Add("fromaccountno", Convert.ToString(fundinfo.accEntity.AccNo.Trim()));
                    parameters.Add("toaccountno", Convert.ToString(fundinfo.FundCode.Trim()));
                    parameters.Add("amount", Convert.ToString(amount));
                    parameters.Add("fundholderaccno", Convert.ToString(fundinfo.MFAccountNo.Trim()));
                    // Only a buy passes the caller's debitWithCreditCard value. It defaults to "",
                    // and sells and switches always send "".
                    parameters.Add("debitwithcreditcard", debitWithCreditCard);
                }
                else if (fundinfo.tranType == TransactionType.SellFund)
                {
                    // Sell reverses the buy direction: the fund code is the source and the bank
                    // account is the destination. Sell also sends unittype from AmountType, which
                    // a buy does not.
                    parameters.Add("txntype", Convert.ToString(fundinfo.tranType.GetHashCode()));
                    parameters.Add("recurringtype", Convert.ToString(recurringtype));
                    parameters.Add("fromaccountno", Convert.ToString(fundinfo.FundCode.Trim()));
                    parameters.Add("toaccountno", Convert.ToString(fundinfo.accEntity.AccNo.Trim()));
                    parameters.Add("amount", Convert.ToString(amount));
                    parameters.Add("fundholderaccno", Convert.ToString(fundinfo.MFAccountNo.Trim()));
                    parameters.Add("unittype", Convert.ToString(fundinfo.AmountType));
                    parameters.Add("debitwithcreditcard", "");
                }
                else if (fundinfo.tranType == TransactionType.SwitchFund)
                {
                    // Switch moves holdings between two funds: the source is this fund's code and
                    // the target is mutualFundInfoEntityTo.FundCode. If mutualFundInfoEntityTo is
                    // null, the call throws and ends in the catch.
                    parameters.Add("txntype", Convert.ToString(fundinfo.tranType.GetHashCode()));
                    parameters.Add("recurringtype", Convert.ToString(recurringtype));
                    parameters.Add("fromaccountno", Convert.ToString(fundinfo.FundCode.Trim()));
                    parameters.Add("toaccountno", Convert.ToString(fundinfo.mutualFundInfoEntityTo.FundCode.Trim()));
                    parameters.Add("amount", Convert.ToString(amount));
                    parameters.Add("fundholderaccno", Convert.ToString(fundinfo.MFAccountNo.Trim()));
                    parameters.Add("unittype", Convert.ToString(fundinfo.AmountType));
                    parameters.Add("debitwithcreditcard", "");
                }

                // If tranType matches none of the three branches, the request carries only the
                // common keys added above, with no txntype, accounts or amount.
                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<TransactionFundEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionFundEntity>(e);
            }
        }
        /// <summary>
        /// Sends the risk-acceptance answer and a reference number to "confirmmutualfund". That
        /// number is of the same kind as the RefNo in TransactionMutualFund's reply. Simulation
        /// mode returns a fixed confirmation with both accounts filled in.
        /// </summary>
        async public Task<TransactionFundEntity> ConfirmMutualFund(String blAcceptRisk, String refno = null)
        {
            // As in TransactionMutualFund, these values only fill the simulated reply: amount 1000
            // and fee 10.
            int transferFee = 10;
            int amount = 1000;
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new TransactionFundEntity()
                    {
                        FrAccNameEN = "KFKGB3M1",
                        FrAccNo = "1234567890",
                        ToAccNameEN = "KFKGB3M3",
                        ToAccNo = "1234567890",
                        RefNo = "A927519284",
                        Amount = amount,
                        TransferFee = transferFee,
                        TranDateTime = DateTime.Now,
                    };
                }

                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "confirmmutualfund");
                parameters.Add("acceptrisk", blAcceptRisk);
                // refno defaults to null, and the dictionary then holds a null value under
                // "refno".
                parameters.Add("refno", refno);

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<TransactionFundEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionFundEntity>(e);
            }
        }
        /// <summary>
        /// Finds the bank account used for sell proceeds of a fund account. Simulation mode returns
        /// an AccountEntity with no fields set, so callers see default values there.
        /// </summary>
        async public Task<AccountEntity> GetSellAccNoByMFAccNo(String MFAccNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The object initializer is empty, so every property keeps its default.
                    return new AccountEntity() { };
                }

                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "getsellaccnobymfaccno");
                parameters.Add("mfaccno", Convert.ToString(MFAccNo));

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<AccountEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<AccountEntity>(e);
            }
        }      

        /// <summary>
        /// Lists LTF/RMF subscription history of a fund account for one year through
        /// "listltfrmfsubscribebyyear". The reply uses the same statement-list type as
        /// ListFundStatementByAccountNo. There is no simulation branch.
        /// </summary>
        async public Task<MutualFundStatementList> ListLTFRMFHistorySubscriptByYear1(String mfaccno, int year)
        {
            try
            {
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "listltfrmfsubscribebyyear");
                parameters.Add("mfaccno", mfaccno);
                // The year goes out as the plain decimal text of the integer.
                parameters.Add("year", Convert.ToString(year));

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundStatementList>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundStatementList>(e);
            }
        }

        /// <summary>
        /// Lists LTF redemptions for the current year through "listltfredemptionthisyear". The
        /// reply uses the same holdings list type as ListFundCustomerByAccNo. Only the fund account
        /// number is sent, and there is no simulation branch.
        /// </summary>
        async public Task<MutualFundCutomerList> ListLTFRedemptionInThisYear1(String mfaccno)
        {
            try
            {
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "listltfredemptionthisyear");
                parameters.Add("mfaccno", mfaccno);

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundCutomerList>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundCutomerList>(e);
            }
        }

        /// <summary>
        /// Asks the service to check an account and fund against its rules before a transaction.
        /// The reply's Unrated and FxRisk fields carry the result; simulation mode returns "N" for
        /// both.
        /// </summary>
        async public Task<MutualFundRuleEntity> CheckAccountAndFundRule(ParamMutualFundRule param)
        {
            // This mode check sits outside the try and returns at once, without the one-second
            // delay the other simulation branches use.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new MutualFundRuleEntity() { Unrated = "N", FxRisk = "N" };
            }

            try
            {
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "checkaccountandfundrule");
                // Each ParamMutualFundRule property maps to one "os25_" key. A null property is
                // stored as a null value in the dictionary rather than being skipped.
                parameters.Add("os25_account_no", param.AccountNo);
                parameters.Add("os25_trans_code", param.TransCode);
                parameters.Add("os25_fund_code", param.FundCode);
                parameters.Add("os25_to_fund_code", param.ToFundCode);
                parameters.Add("os25_status_1", param.Status);
                parameters.Add("os25_teller_id", param.TellerId);
                parameters.Add("os25_auth_id", param.AuthId);
                parameters.Add("os25_from_branch", param.FromBranch);
                parameters.Add("os25_verify_flag", param.VerifyFlag);

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundRuleEntity>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundRuleEntity>(e);
            }
        }

        /// <summary>
        /// Retrieves the fund risk assessment data through "listfundriskassessment". There is no
        /// simulation branch, so this call reaches the service in every mode.
        /// </summary>
        async public Task<MutualFundRiskAssessmentList> GetRiskAssessmentList()
        {
            try
            {
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "listfundriskassessment");

                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<MutualFundRiskAssessmentList>(kmaresult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundRiskAssessmentList>(e);
            }
        }

        /// <summary>
        /// Retrieves the list of values through "getlov". There is no simulation branch.
        /// </summary>
        async public Task<ListOfValueList> GetListOfValues()
        {
            try
            {
                
                IDictionary<String, String> parameters = new Dictionary<String, String>();
                parameters.Add("servicename", "getlov");
                    
                String kmaresult = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters, true, true);
                return DeserializeObject<ListOfValueList>(kmaresult);
                
            }
            catch (Exception e)
            {
                // Errors are built as a BaseEntity and then copied into a new ListOfValueList.
                // Only ErrorCode and ErrorMessage are carried over, so any other fields the
                // BaseEntity result holds are not set on the returned object.
                ListOfValueList result = new ListOfValueList();
                var res = await CreateResultFromException<BaseEntity>(e);
                result.ErrorCode = res.ErrorCode;
                result.ErrorMessage = res.ErrorMessage;
                return result;
            }
        }
    }
}
