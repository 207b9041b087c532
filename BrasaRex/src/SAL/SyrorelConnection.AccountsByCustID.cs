/*
 * Sends customer requests to the mobile service: one mobile top-up payment and two account-list
 * queries, which differ only in their service name and cache key. Each account query returns fixed
 * sample data when PrinoMex.Current.Mode is "sim", and ListAccountByCustIDNew also does so when
 * isMockMode is set. Otherwise the query goes through _responseCache, a dictionary guarded by
 * locking on itself. The first caller for a key stores an unfinished CacheEntry and sends the
 * request, and concurrent callers with the same key poll that entry until it is finished.
 * Exceptions become error results through CreateResultFromException, and FinishWithError passes
 * those results to any waiters.
 */
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.API;
using BrasaRex.DTO;
using TravelCard = BrasaRex.DTO.TravelCard;
using BrasaRex.Helpers;
using BrasaRex.I18N;
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        ///  execute paymentMobileTopup
        /// </summary>
        public async Task<ResultPayment> TopUpMakePayment(string partnerId, string billId, string site, int custType)
        {
            // The try covers both the network call and deserialization, so an exception from
            // either comes back as a ResultPayment built from it rather than escaping to the
            // caller.
            try
            {
                var parameters = new Dictionary<string, string>();

                // servicename selects the operation on the server. The other four entries carry
                // the caller's values unchanged, with custType sent as its decimal text, so 2
                // becomes "2".
                parameters.Add("servicename", "makepaymentmobiletopup");
                parameters.Add("partnerId", partnerId);
                parameters.Add("billId", billId);
                parameters.Add("site", site);
                parameters.Add("custType", custType.ToString());

                // This goes to URL_MKP, while both account queries go to URL_MOBILE_SERVICE. The
                // two true flags are passed through to SendRequestAsync as they are.
                string response = await SendRequestAsync(URL_MKP, parameters, true, true);

                // The raw response text is deserialized and returned directly. No status or error
                // code is checked here, so whatever the service put in the payload reaches the
                // caller inside the ResultPayment.
                ResultPayment resp = DeserializeObject<ResultPayment>(response);
                return resp;
            }
            catch (Exception ex)
            {
                // Awaiting inside the catch lets the asynchronous conversion finish before the
                // method completes, so the caller's task always ends with a result object.
                return await CreateResultFromException<ResultPayment>(ex);
            }
        }

        /// <summary>
        /// List the accounts of current customer
        /// </summary>
        /// <returns>Returns instance of <see cref="AccountList"/> if succuess, returns an instance with
        /// populated <see cref="AbstractResult.ErrorCode"/> and
        /// <see cref="AbstractResult.ErrorMessage"/> properties when fail.
        /// </returns>
        public Task<AccountList> ListAccountByCustID(AccountGroup? accountGroup)
        {
            // Owner accounts are requested without the favourite flag or a group. FENLAREX3rdAndORFT3rd
            // asks for favourites with group 0. Any other value, null included, throws instead of
            // returning an error result.
            if (accountGroup == AccountGroup.Owner)
            {
                // The task from ListAccountByCustIDNew is returned directly without async/await.
                // With isFav false and both groups null, the cache key is
                // "ListAccountByCustIDNew:,,False", so every Owner call made within the same ten
                // seconds shares one request.
                return ListAccountByCustIDNew(false, null);
            }
            else if (accountGroup == AccountGroup.FENLAREX3rdAndORFT3rd)
            {
                // Group 0 gives the cache key "ListAccountByCustIDNew:0,,True". The request
                // carries groupmanagetype "0" and isfav "True", and omits groupmanagetypeaccount.
                return ListAccountByCustIDNew(true, 0);
            }
            else
            {
                // This method is not async, so the exception is thrown at the call itself, before
                // any task exists, and not when the caller awaits.
                throw new Exception("Invalid accountGroup : " + accountGroup);
            }
        }

        /// <summary>
        /// List the accounts of current customer
        /// </summary>
        /// <returns>Returns instance of <see cref="AccountList"/> if succuess, returns an instance with
        /// populated <see cref="AbstractResult.ErrorCode"/> and
        /// <see cref="AbstractResult.ErrorMessage"/> properties when fail.
        /// </returns>
        public async Task<AccountList> ListAccountByCustIDNew(bool isFav = false, int? groupmanagetype = null, int? groupmanagetypeaccount = null, bool isMockMode = false)
        {
            // Mock mode is tested before sim mode and before the cache. It therefore wins over
            // both, never touches _responseCache and never sends a request.
            if (isMockMode == true)
            {
                // The two-second pause makes the mock answer arrive asynchronously, like a network
                // reply.
                await Task.Delay(2000);
                // Mock data ignores isFav and both group arguments. It returns the same four Owner
                // accounts every time and leaves CustInfo unset. The last entry, a credit card,
                // has no balance fields set, so they keep their defaults.
                return new AccountList()
                {
                    Account = new List<AccountEntity>()
                    {
                        new AccountEntity()
                        {
                            AccStatus = AccountStatus.Active,
                            AccNo = "1234567890",
                            AccType = AccountType.Saving,
                            LedgerBal = 1000,
                            BankCode = "025",
                            AccGroup = AccountGroup.Owner,
                        },
                        new AccountEntity()
                        {
                            AccStatus = AccountStatus.Active,
                            AccNo = "1234567891",
                            AccType = AccountType.Current,
                            LedgerBal = 2000,
                            BankCode = "025",
                            AccGroup = AccountGroup.Owner,
                        },
                        new AccountEntity()
                        {
                            AccStatus = AccountStatus.Active,
                            AccNo = "1234567892",
                            AccType = AccountType.Saving,
                            LedgerBal = 50000000,
                            BankCode = "025",
                            AccGroup = AccountGroup.Owner,
                        },
                        new AccountEntity()
                        {
                            AccStatus = AccountStatus.Active,
                            AccNo = "1234567890123456",
                            AccType = AccountType.CreditCard,
                            AccGroup = AccountGroup.Owner,
                        }
                    }
                };
            }

            // Sim mode builds the list in memory after a one-second pause. It bypasses the cache
            // and the network, ignores both group arguments, and only isFav decides which entries
            // are returned.
            if (PrinoMex.Current.Mode == "sim") 
            { 
                await Task.Delay(1000);
                var result = new AccountList();
                result.Account = new List<AccountEntity>();
                // The non-favourite branch returns 22 Owner-side entries: a1 to a19, followed by
                // accPP, accDS and accDSpl.
                if (isFav == false) 
                {
                    // เพิ่มข้อมูล pp
                    AccountEntity accPP = new AccountEntity()
                    {
                        AccID = 1,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.PrepaidCard,
                        AccNo = "1234567890123456",
                        AvailBal = 9999999999.99m,
                        LedgerBal = 9999999999.99m,
                        CardStatus = TravelCard.CardStatus.NEW_CARD,
                        CardFlag = true
                    };

                    // เพิ่มข้อมูล dsaving

                    AccountEntity accDS = new AccountEntity()
                    {
                        AccID = 11,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.DSaving,
                        AccNo = "7771731234",
                        AvailBal = 200000000,
                        LedgerBal = 200000000,
                    };

                    // เพิ่มข้อมูล D saving Debit card
                    AccountEntity accDSpl = new AccountEntity()
                    {
                        AccID = 12,
                        AccName = "D-saving Debitcard",
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.DSavingDebitCard,
                        AccNo = "9876543210987655",
                        AvailBal = 200000,
                        LedgerBal = 200000,
                        CardStatus = TravelCard.CardStatus.NEW_CARD,
                        CardFlag = true
                    };

                    // a1 shares AccID 1 with accPP and differs from it only in AccType, AccNo,
                    // balances and card fields. accDS likewise shares AccID 11 with a7.
                    AccountEntity a1 = new AccountEntity()
                    {
                        AccID = 1,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Saving,
                        AccNo = "1234567891",
                        AvailBal = 9999999999.99m,
                        LedgerBal = 9999999999.99m,
                        AccNickName = "Big Account"
                    };

                    AccountEntity a2 = new AccountEntity()
                    {
                        AccID = 2,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.eSaving,
                        AccNo = "1234567892",
                        AvailBal = 200000000,
                        LedgerBal = 200000000,
                    };

                    // Both balances on a3 are null, so the list includes a current account that
                    // has no balance values at all.
                    AccountEntity a3 = new AccountEntity()
                    {
                        AccID = 3,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Current,
                        AccNo = "1234567893",
                        AvailBal = null,
                        LedgerBal = null
                    };

                    AccountEntity a4 = new AccountEntity()
                    {
                        AccID = 4,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Current,
                        AccNo = "1234567894",
                        AvailBal = 40000000,
                        LedgerBal = 40000000
                    };
                    // a5 and a6 are the two Fixed entries, with different numbers and balances.
                    AccountEntity a5 = new AccountEntity()
                    {
                        AccID = 5,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Fixed,
                        AccNo = "1234567895",
                        AvailBal = 5000000,
                        LedgerBal = 5000000
                    };
                    AccountEntity a6 = new AccountEntity()
                    {
                        AccID = 6,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Fixed,
                        AccNo = "1234567896",
                        AvailBal = 600000,
                        LedgerBal = 600000
                    };
                    // เพิ่มยอด e-Wallet
                    AccountEntity a7 = new AccountEntity()
                    {
                        AccID = 11,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.EWallet,
                        AccNo = "250111111111111",
                        AvailBal = 500,
                        LedgerBal = 500,
                    };
                    // a8 to a11 all use AccID 7 and the same amounts. Only AccNo tells them apart.
                    // Credit cards fill CreditUse and OutstandingBalance and leave AvailBal and
                    // LedgerBal unset.
                    AccountEntity a8 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "4552057800000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };

                    AccountEntity a9 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "4093440800000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };

                    AccountEntity a10 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "4093440900000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };

                    AccountEntity a11 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "3569897800000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };
                    // Loan entries such as a12 and a13 use the same two credit fields as the
                    // cards, here 450000 and 250000.
                    AccountEntity a12 = new AccountEntity()
                    {
                        AccID = 8,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.HomeLoan,
                        AccNo = "1234567897",
                        CreditUse = 450000,
                        OutstandingBalance = 450000
                    };

                    AccountEntity a13 = new AccountEntity()
                    {
                        AccID = 9,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.PersonalLoan,
                        AccNo = "1234567898",
                        CreditUse = 250000,
                        OutstandingBalance = 250000
                    };
                    // เพิ่ม row Mutual
                    AccountEntity a14 = new AccountEntity()
                    {
                        AccType = AccountType.MutualFund,
                        AccNo = "9999999999",
                        AvailBal = 6000000,
                        LedgerBal = 6000000,
                    };
                    // a15 is the only entry with a UserID and a SecuritiesList. It reuses the
                    // holder name for AccName and UserID.
                    AccountEntity a15 = new AccountEntity()
                    {
                        AccID = 10,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Securities,
                        AccNo = "4784450",
                        AccName = "firstname lastname",
                        // เพิ่ม user id เพื่อยิง api V2
                        UserID = "firstname lastname",
                    };

                    // ข้อมูลยอดหุ้น
                    a15.SecuritiesList = new SecuritiesList();
                    // The securities list is created before anything is added, and it holds
                    // exactly one sub-account entry.
                    a15.SecuritiesList.Securities = new List<SecuritiesEntity>();
                    a15.SecuritiesList.Securities.Add(new SecuritiesEntity()
                    {
                        CreditLine = 10000,
                        PowerPurchasing = 1000,
                        MarketValue = 1000,
                        Realized = 10,
                        SubAccNo = "1333245"
                    });

                    // a16 sets neither AccID nor AccGroup, so both keep their default values.
                    // LedgerBal comes from the double literal 1.44115E+5, which is 144115, while
                    // AvailBal is 143414.
                    AccountEntity a16 = new AccountEntity()
                    {
                        AccType = AccountType.AutoLoan,
                        AccNo = "245452",
                        AvailBal = 143414,
                        LedgerBal = (decimal)1.44115E+5,
                    };

                    // เพิ่ม AccKPL
                    AccountEntity a17 = new AccountEntity()
                    {
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.iFinLoan,
                        BankCode = "025",
                        AccNo = "1230000001",
                        CreditUse = 250000,
                        OutstandingBalance = 250000,
                        MinimumPayment = 25000,
                        LoanType = LoanType.Revolving,
                    };
                    // เพิ่ม KPCLoan
                    AccountEntity a18 = new AccountEntity()
                    {
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.KPCLoan,
                        AccNo = "1230000002",
                        CreditUse = 250000,
                        OutstandingBalance = 250000,
                    };
                    // a17, a18 and a19 set no AccID. Only a17 carries a BankCode, MinimumPayment
                    // and LoanType.
                    AccountEntity a19 = new AccountEntity()
                    {
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.SmileCashLine2,
                        AccNo = "1230000003",
                        CreditUse = 250000,
                        OutstandingBalance = 250000
                    };

                    // The order of the Add calls is the order callers see, not the variable
                    // numbering.
                    result.Account.Add(a1);
                    result.Account.Add(a2);
                    result.Account.Add(a3);
                    result.Account.Add(a4);
                    // a7, the e-Wallet entry, is added here, between a4 and a5.
                    result.Account.Add(a7);
                    result.Account.Add(a5);
                    result.Account.Add(a6);
                    result.Account.Add(a8);
                    result.Account.Add(a9);
                    result.Account.Add(a10);
                    result.Account.Add(a11);
                    result.Account.Add(a12);
                    result.Account.Add(a13);
                    result.Account.Add(a14);
                    result.Account.Add(a15);
                    result.Account.Add(a16);
                    result.Account.Add(a17);
                    result.Account.Add(a18);
                    result.Account.Add(a19);

                    // เพิ่มข้อมูล pp
                    result.Account.Add(accPP);

                    // เพิ่มข้อมูล Dsaving 
                    result.Account.Add(accDS);


                    // เพิ่มข้อมูล D saving Debit card
                    result.Account.Add(accDSpl);
                }

                // This block and the next share the same condition. Favourites come out as the
                // three FENLAREX3rd entries first, followed by the two ORFT3rd entries.
                if (isFav == true)
                {
                    // Favourite ids start at 1001, clear of the owner ids. a2 and a3 share AccNo
                    // "1112223335" and differ in AccType and nickname.
                    AccountEntity a1 = new AccountEntity()
                    {
                        AccID = 1001,
                        AccGroup = AccountGroup.FENLAREX3rd,
                        AccType = AccountType.Saving,
                        AccNo = "1112223334",
                        AccNickName = "Mom's account",
                    };

                    AccountEntity a2 = new AccountEntity()
                    {
                        AccID = 1002,
                        AccGroup = AccountGroup.FENLAREX3rd,
                        AccType = AccountType.Saving,
                        AccNo = "1112223335",
                    };

                    AccountEntity a3 = new AccountEntity()
                    {
                        AccID = 1003,
                        AccGroup = AccountGroup.FENLAREX3rd,
                        AccType = AccountType.Fixed,
                        AccNo = "1112223335",
                        AccNickName = "Test Fixed Account",
                    };

                    // These three FENLAREX3rd entries are the first favourites in the list.
                    result.Account.Add(a1);
                    result.Account.Add(a2);
                    result.Account.Add(a3);
                }

                if (isFav == true)
                {
                    // Both ORFT3rd entries carry BankCode "002" and share AccID 2001, so they
                    // differ only in AccNo and nickname.
                    AccountEntity a1 = new AccountEntity()
                    {
                        AccID = 2001,
                        AccGroup = AccountGroup.ORFT3rd,
                        AccType = AccountType.Saving,
                        BankCode = "002",
                        AccNo = "9112223334",
                        AccNickName = "Seller's account",
                    };

                    AccountEntity a2 = new AccountEntity()
                    {
                        AccID = 2001,
                        AccGroup = AccountGroup.ORFT3rd,
                        AccType = AccountType.Saving,
                        BankCode = "002",
                        AccNo = "9112223335",
                    };

                    result.Account.Add(a1);
                    result.Account.Add(a2);
                }

                // CustInfo is filled for both isFav values.
                result.CustInfo = new CustInfoBusEntity()
                {
                    FirstName = "Jane",
                    LastName = "Doe",
                    FullName = "Jane Doe",
                };
                return result;
            }

            // A null nullable int concatenates as empty text and bool prints as "True" or "False".
            // groupmanagetype 0 with no account group and isFav true gives
            // "ListAccountByCustIDNew:0,,True".
            string key = "ListAccountByCustIDNew:" + groupmanagetype + "," + groupmanagetypeaccount + "," + isFav;

            // waitForCache ends up true only for the caller that created the entry. That caller
            // sends the request. Every other caller reads or waits on the existing entry.
            bool waitForCache = false;
            CacheEntry entry;
            // Lookup, expiry removal and insertion happen under one lock. Two concurrent callers
            // with the same key therefore never both create an entry.
            lock (_responseCache)
            {
                if (_responseCache.TryGetValue(key, out entry))
                {
                    // Expiry is checked whether or not the entry has finished. A request still
                    // running past ten seconds is replaced, and the next caller sends a fresh one.
                    if (entry.ExpireTime < DateTime.Now)
                    {
                        _responseCache.Remove(key);
                        entry = null;

                    }
                }

                if (entry == null)
                {
                    // The ten seconds run from creation, not from completion. An entry created at
                    // T whose request finishes at T+3 serves cached results until T+10. A call at
                    // T+11 removes it and starts over.
                    entry = new CacheEntry()
                    {
                        ExpireTime = DateTime.Now.AddSeconds(10),
                    };
                    _responseCache[key] = entry;
                    waitForCache = true;
                }
            }

            // This is the path for callers that found a live entry. They never send a request of
            // their own.
            if (waitForCache == false)
            {
                if (entry.IsFinished == false)
                {
                    // Polling every 100 ms for up to 120 seconds means about 1200 checks. That is
                    // far longer than the ten-second expiry, so an entry can be replaced in the
                    // cache while this caller still waits on the old object.
                    var timeoutTime = DateTime.Now.AddSeconds(120);
                    while (DateTime.Now < timeoutTime)
                    {
                        if (entry.IsFinished == true)
                        {
                            break;
                        }

                        // Task.Delay frees the thread between checks instead of blocking it.
                        await Task.Delay(100);
                    }

                    if (entry.IsFinished == false)
                    {
                        // On timeout the caller gets a new error result with code X09 and the
                        // network error text. The unfinished entry is left in place for its own
                        // request to complete.
                        AccountList result = new AccountList();
                        result.ErrorCode = "X09";
                        result.ErrorMessage = StringResources.error_message_network;
                        return result;
                    }
                }

                // The cast returns the same AccountList object held by the entry. The creator and
                // every waiter share one instance, which may also be an error result stored by
                // FinishWithError.
                return (AccountList)entry.Value;
            }

            try
            {
                // Optional groups are added only when they have a value, so a null group leaves
                // its parameter out entirely rather than sending empty text.
                var parameters = new Dictionary<string, string>();

                parameters.Add("servicename", "ListAccountByCustIDNew");

                if (groupmanagetype != null)
                {
                    parameters.Add("groupmanagetype", groupmanagetype.ToString());
                }

                if (groupmanagetypeaccount != null)
                {
                    parameters.Add("groupmanagetypeaccount", groupmanagetypeaccount.ToString());
                }

                // isfav is always sent, as "True" or "False", matching the spelling used in the
                // cache key.
                parameters.Add("isfav", isFav.ToString());

                // Because of ConfigureAwait(false), the rest of this method may run on a
                // thread-pool thread rather than the caller's context.
                string response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true).ConfigureAwait(false);

                // The deserialized object is cached as it is, whatever error fields it carries.
                AccountList resp = DeserializeObject<AccountList>(response);

                //API Cached
                entry.Value = resp;
                // Value is stored before IsFinished is set, so a waiter that sees the flag finds
                // the result already in place.
                entry.IsFinished = true;

                // On success the entry stays in the cache until its ten seconds run out, serving
                // every matching caller in that window.
                return resp;
            }
            catch (Exception ex)
            {
                // The error result goes to this caller and to any waiters. The entry is dropped
                // from the cache so later callers send a new request.
                return FinishWithError(key, entry, await CreateResultFromException<AccountList>(ex));
            }
        }

        /// <summary>
        /// Follows the same sim, cache and request flow as ListAccountByCustIDNew. The differences
        /// are that there is no mock flag, the service name and key prefix are V2, and the sim
        /// owner list is shorter.
        /// </summary>
        public async Task<AccountList> ListAccountByCustIDNewV2(bool isFav = false, int? groupmanagetype = null, int? groupmanagetypeaccount = null)
        {
            // As in the first method, sim mode skips the cache and the network and ignores both
            // group arguments.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new AccountList();
                result.Account = new List<AccountEntity>();

                // The V2 owner sample has 20 entries: a1 to a19 plus accPP, without the two
                // D-saving entries of the first method.
                if (isFav == false)
                {
                    AccountEntity accPP = new AccountEntity()
                    {
                        AccID = 1,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.PrepaidCard,
                        AccNo = "1234567890123456",
                        AvailBal = 9999999999.99m,
                        LedgerBal = 9999999999.99m,
                        CardStatus = TravelCard.CardStatus.NEW_CARD,
                        CardFlag = true
                    };

                    AccountEntity a1 = new AccountEntity()
                    {
                        AccID = 1,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Saving,
                        AccNo = "1234567891",
                        AvailBal = 9999999999.99m,
                        LedgerBal = 9999999999.99m,
                        AccNickName = "Big Account"
                    };

                    AccountEntity a2 = new AccountEntity()
                    {
                        AccID = 2,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.eSaving,
                        AccNo = "1234567892",
                        AvailBal = 200000000,
                        LedgerBal = 200000000,
                    };

                    AccountEntity a3 = new AccountEntity()
                    {
                        AccID = 3,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Current,
                        AccNo = "1234567893",
                        AvailBal = null,
                        LedgerBal = null
                    };

                    AccountEntity a4 = new AccountEntity()
                    {
                        AccID = 4,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Current,
                        AccNo = "1234567894",
                        AvailBal = 40000000,
                        LedgerBal = 40000000
                    };
                    AccountEntity a5 = new AccountEntity()
                    {
                        AccID = 5,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Fixed,
                        AccNo = "1234567895",
                        AvailBal = 5000000,
                        LedgerBal = 5000000
                    };
                    AccountEntity a6 = new AccountEntity()
                    {
                        AccID = 6,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Fixed,
                        AccNo = "1234567896",
                        AvailBal = 600000,
                        LedgerBal = 600000
                    };
                    // The e-Wallet entry keeps AccID 11. With no accDS in V2, no other entry
                    // shares that id here.
                    AccountEntity a7 = new AccountEntity()
                    {
                        AccID = 11,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.EWallet,
                        AccNo = "250111111111111",
                        AvailBal = 500,
                        LedgerBal = 500,
                    };
                    AccountEntity a8 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "4552057800000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };

                    AccountEntity a9 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "4093440800000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };

                    AccountEntity a10 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "4093440900000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };

                    AccountEntity a11 = new AccountEntity()
                    {
                        AccID = 7,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.CreditCard,
                        AccNo = "3569897800000000",
                        CreditUse = 45000,
                        OutstandingBalance = 45000
                    };
                    AccountEntity a12 = new AccountEntity()
                    {
                        AccID = 8,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.HomeLoan,
                        AccNo = "1234567897",
                        CreditUse = 450000,
                        OutstandingBalance = 450000
                    };

                    AccountEntity a13 = new AccountEntity()
                    {
                        AccID = 9,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.PersonalLoan,
                        AccNo = "1234567898",
                        CreditUse = 250000,
                        OutstandingBalance = 250000
                    };
                    AccountEntity a14 = new AccountEntity()
                    {
                        AccType = AccountType.MutualFund,
                        AccNo = "9999999999",
                        AvailBal = 6000000,
                        LedgerBal = 6000000,
                    };
                    AccountEntity a15 = new AccountEntity()
                    {
                        AccID = 10,
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.Securities,
                        AccNo = "4784450",
                        AccName = "firstname lastname",
                        // เพิ่ม user id เพื่อยิง api V2
                        UserID = "firstname lastname",
                    };

                    // ข้อมูลยอดหุ้น
                    a15.SecuritiesList = new SecuritiesList();
                    a15.SecuritiesList.Securities = new List<SecuritiesEntity>();
                    a15.SecuritiesList.Securities.Add(new SecuritiesEntity()
                    {
                        CreditLine = 10000,
                        PowerPurchasing = 1000,
                        MarketValue = 1000,
                        Realized = 10,
                        SubAccNo = "1333245"
                    });

                    AccountEntity a16 = new AccountEntity()
                    {
                        AccType = AccountType.AutoLoan,
                        AccNo = "245452",
                        AvailBal = 143414,
                        LedgerBal = (decimal)1.44115E+5,
                    };

                    // เพิ่ม AccKPL
                    AccountEntity a17 = new AccountEntity()
                    {
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.iFinLoan,
                        BankCode = "025",
                        AccNo = "1230000001",
                        CreditUse = 250000,
                        OutstandingBalance = 250000,
                        MinimumPayment = 25000,
                        LoanType = LoanType.Revolving,
                    };
                    // เพิ่ม KPCLoan
                    AccountEntity a18 = new AccountEntity()
                    {
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.KPCLoan,
                        AccNo = "1230000002",
                        CreditUse = 250000,
                        OutstandingBalance = 250000,
                    };
                    AccountEntity a19 = new AccountEntity()
                    {
                        AccGroup = AccountGroup.Owner,
                        AccType = AccountType.SmileCashLine2,
                        AccNo = "1230000003",
                        CreditUse = 250000,
                        OutstandingBalance = 250000
                    };

                    // The add order matches the first method, with a7 placed between a4 and a5.
                    result.Account.Add(a1);
                    result.Account.Add(a2);
                    result.Account.Add(a3);
                    result.Account.Add(a4);
                    result.Account.Add(a7);
                    result.Account.Add(a5);
                    result.Account.Add(a6);
                    result.Account.Add(a8);
                    result.Account.Add(a9);
                    result.Account.Add(a10);
                    result.Account.Add(a11);
                    result.Account.Add(a12);
                    result.Account.Add(a13);
                    result.Account.Add(a14);
                    result.Account.Add(a15);
                    result.Account.Add(a16);
                    result.Account.Add(a17);
                    result.Account.Add(a18);
                    result.Account.Add(a19);

                    // เพิ่มข้อมูล pp
                    result.Account.Add(accPP);
                }

                // Favourites are built exactly as in the first method: three FENLAREX3rd entries
                // first, then two ORFT3rd entries.
                if (isFav == true)
                {
                    AccountEntity a1 = new AccountEntity()
                    {
                        AccID = 1001,
                        AccGroup = AccountGroup.FENLAREX3rd,
                        AccType = AccountType.Saving,
                        AccNo = "1112223334",
                        AccNickName = "Mom's account",
                    };

                    AccountEntity a2 = new AccountEntity()
                    {
                        AccID = 1002,
                        AccGroup = AccountGroup.FENLAREX3rd,
                        AccType = AccountType.Saving,
                        AccNo = "1112223335",
                    };

                    AccountEntity a3 = new AccountEntity()
                    {
                        AccID = 1003,
                        AccGroup = AccountGroup.FENLAREX3rd,
                        AccType = AccountType.Fixed,
                        AccNo = "1112223335",
                        AccNickName = "Test Fixed Account",
                    };

                    result.Account.Add(a1);
                    result.Account.Add(a2);
                    result.Account.Add(a3);
                }

                // Runs on the same isFav condition as the block above, so both blocks run together
                // and append in sequence.
                if (isFav == true)
                {
                    AccountEntity a1 = new AccountEntity()
                    {
                        AccID = 2001,
                        AccGroup = AccountGroup.ORFT3rd,
                        AccType = AccountType.Saving,
                        BankCode = "002",
                        AccNo = "9112223334",
                        AccNickName = "Seller's account",
                    };

                    AccountEntity a2 = new AccountEntity()
                    {
                        AccID = 2001,
                        AccGroup = AccountGroup.ORFT3rd,
                        AccType = AccountType.Saving,
                        BankCode = "002",
                        AccNo = "9112223335",
                    };

                    result.Account.Add(a1);
                    result.Account.Add(a2);
                }

                // CustInfo is set regardless of isFav, as in the first method.
                result.CustInfo = new CustInfoBusEntity()
                {
                    FirstName = "Jane",
                    LastName = "Doe",
                    FullName = "Jane Doe",
                };
                return result;
            }

            // The "ListAccountByCustIDNewV2:" prefix keeps V2 entries apart from the first
            // method's. Identical arguments to the two methods never share a cache entry or a
            // request.
            string key = "ListAccountByCustIDNewV2:" + groupmanagetype + "," + groupmanagetypeaccount + "," + isFav;

            bool waitForCache = false;
            CacheEntry entry;
            // The same locked check-expire-insert sequence as the first method, applied to the V2
            // key.
            lock (_responseCache)
            {
                if (_responseCache.TryGetValue(key, out entry))
                {
                    // An expired V2 entry is dropped even while its request is still running.
                    if (entry.ExpireTime < DateTime.Now)
                    {
                        _responseCache.Remove(key);
                        entry = null;

                    }
                }

                if (entry == null)
                {
                    entry = new CacheEntry()
                    {
                        ExpireTime = DateTime.Now.AddSeconds(10),
                    };
                    _responseCache[key] = entry;
                    waitForCache = true;
                }
            }

            if (waitForCache == false)
            {
                if (entry.IsFinished == false)
                {
                    // The same 120-second wait with 100 ms polling is used for V2 callers that
                    // find an unfinished entry.
                    var timeoutTime = DateTime.Now.AddSeconds(120);
                    while (DateTime.Now < timeoutTime)
                    {
                        if (entry.IsFinished == true)
                        {
                            break;
                        }

                        await Task.Delay(100);
                    }

                    // A V2 waiter that times out also gets X09 with the network error text.
                    if (entry.IsFinished == false)
                    {
                        AccountList result = new AccountList();
                        result.ErrorCode = "X09";
                        result.ErrorMessage = StringResources.error_message_network;
                        return result;
                    }
                }

                // Every V2 caller within the window receives the same shared AccountList object.
                return (AccountList)entry.Value;
            }

            try
            {
                var parameters = new Dictionary<string, string>();

                // Only the service name differs from the first method's request. The parameter
                // names and their omission rules are the same.
                parameters.Add("servicename", "ListAccountByCustIDNewV2");

                if (groupmanagetype != null)
                {
                    parameters.Add("groupmanagetype", groupmanagetype.ToString());
                }

                if (groupmanagetypeaccount != null)
                {
                    parameters.Add("groupmanagetypeaccount", groupmanagetypeaccount.ToString());
                }

                parameters.Add("isfav", isFav.ToString());

                // The same endpoint and flags as the first method. ConfigureAwait(false) again
                // allows the continuation to run off the caller's context.
                string response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true).ConfigureAwait(false);

                AccountList resp = DeserializeObject<AccountList>(response);

                //API Cached
                entry.Value = resp;
                // The result is published before the finished flag, so V2 waiters read a complete
                // value.
                entry.IsFinished = true;

                return resp;
            }
            catch (Exception ex)
            {
                // V2 failures follow the same path as the first method's, keyed by the V2 key.
                return FinishWithError(key, entry, await CreateResultFromException<AccountList>(ex));
            }
        }

        /// <summary>
        /// Finishes a cache entry with the error result, so its waiters get it at once, and drops
        /// the entry from the cache so later callers send a new request.
        /// </summary>
        private AccountList FinishWithError(string key, CacheEntry entry, AccountList errorResult)
        {
            // Only the removal needs the lock. Waiters read the entry object directly, not through
            // the dictionary.
            lock (_responseCache)
            {
                CacheEntry current;
                // The identity check matters after an expiry. If a newer entry has replaced this
                // one under the same key, removing by key alone would discard the newer request's
                // entry.
                if (_responseCache.TryGetValue(key, out current) && current == entry)
                {
                    _responseCache.Remove(key);
                }
            }
            // The error result is stored whether or not the entry was still in the cache, so
            // callers already waiting on this object stop polling.
            entry.Value = errorResult;
            // The flag is set after the value, as on the success path, so waiters see the error
            // result rather than null.
            entry.IsFinished = true;
            // The same object goes to the failing caller and to every waiter.
            return errorResult;
        }
    }
}
