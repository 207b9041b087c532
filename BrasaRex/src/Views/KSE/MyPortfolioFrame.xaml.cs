/*
 * Builds the portfolio summary card from an account list and an insurance list. The constructor
 * runs the grouping passes: insurance first, then assets and liabilities from the same account
 * list. Each pass sorts items into fixed sub-groups, adds up a section total and fills a
 * per-category array. It also sets null/not-null flags that the constructor turns into the bound
 * "error or null" properties. The computed groups, totals and flags are then bound to the three
 * graph rows, and the same set is handed to PortfolioPage when a section is tapped.
 */
using System.Collections.Generic;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.DTO;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPortfolioFrame : CustomFrame
    {
        /// <summary>
        /// Inputs stored by the constructor before any grouping runs; GetInsuranceGroup,
        /// GetAssetGroup and GetLiabilityGroup read these fields rather than taking parameters.
        /// </summary>
        public AccountList _accList;
        public InsuranceListEntity _insuranceList;
        /// <summary>
        /// Non-empty sub-groups in a fixed display order, rebuilt by the Get*Group methods and
        /// passed unchanged to PortfolioPage.
        /// </summary>
        List<AccountSubGroup> AssetGroup;
        List<AccountSubGroup> LiabilityGroup;
        List<InsuranceSubGroup> insuranceGroups;
        /// <summary>
        /// Each Null/NotNull pair records whether any counted item lacked or had a value. The
        /// constructor sets the section's error flag only when Null is true and NotNull is false,
        /// so one valued item is enough to clear it.
        /// </summary>
        bool _checkAssetIsNull = false;
        bool _checkAssetIsNotNull = false;
        bool _checkLiabilityIsNull = false;
        bool _checkLiabilityIsNotNull = false;
        bool _checkInsuranceIsNull = false;
        bool _checkInsuranceIsNotNull = false;
        /// <summary>
        /// Per-category totals in fixed slot order, fed to the graph rows and PortfolioPage. Assets
        /// fill slots 0–5, liabilities slots 0–3 and insurances slots 0–2; unwritten slots stay
        /// null.
        /// </summary>
        decimal?[] assets = new decimal?[6];
        decimal?[] liabilities = new decimal?[6];
        decimal?[] insurances = new decimal?[6];
        /// <summary>
        /// A null total means the section could not be computed, while 0 means it was computed with
        /// nothing to add. The setter raises OnPropertyChanged so bound views refresh.
        /// </summary>
        decimal? _sumAssets;
        public decimal? SumAssets
        {
            set
            {
                _sumAssets = value;
                OnPropertyChanged("SumAssets");
            }
            get { return _sumAssets; }
        }
        decimal? _sumLiabilities;
        public decimal? SumLiabilities
        {
            set
            {
                _sumLiabilities = value;
                OnPropertyChanged("SumLiabilities");
            }
            get { return _sumLiabilities; }
        }
        decimal? _sumInsurances;
        public decimal? SumInsurances
        {
            set
            {
                _sumInsurances = value;
                OnPropertyChanged("SumInsurances");
            }
            get { return _sumInsurances; }
        }
        /// <summary>
        /// True once at least one item of a recognised category was counted in the matching pass.
        /// The constructor ORs the three flags to decide the frame's visibility.
        /// </summary>
        bool _isAssetAvailable = false;
        public bool IsAssetAvailable
        {
            set
            {
                _isAssetAvailable = value;
                OnPropertyChanged("IsAssetAvailable");
            }
            get { return _isAssetAvailable; }
        }
        bool _isLiabilityAvailable = false;
        public bool IsLiabilityAvailable
        {
            set
            {
                _isLiabilityAvailable = value;
                OnPropertyChanged("IsLiabilityAvailable");
            }
            get { return _isLiabilityAvailable; }
        }
        bool _isInsurancesAvailable = false;
        public bool IsInsurancesAvailable
        {
            set
            {
                _isInsurancesAvailable = value;
                OnPropertyChanged("IsInsurancesAvailable");
            }
            get { return _isInsurancesAvailable; }
        }
        /// <summary>
        /// Running counts of recognised items per section, used only to derive the Is*Available
        /// flags.
        /// </summary>
        int _countAssetAccount = 0;
        int _countliabilityAccount = 0;
        int _countInsurances = 0;
        /// <summary>
        /// Bound flags meaning the section has no usable figure: the list was missing, empty or in
        /// error, or every counted item lacked a value.
        /// </summary>
        bool _isAssetErrorOrNull = false;
        bool _isLiabilityErrorOrNull = false;
        bool _isInsurancesErrorOrNull = false;
        public bool IsAssetErrorOrNull
        {
            set
            {
                _isAssetErrorOrNull = value;
                OnPropertyChanged("IsAssetErrorOrNull");
            }
            get { return _isAssetErrorOrNull; }
        }
        public bool IsLiabilityErrorOrNull
        {
            set
            {
                _isLiabilityErrorOrNull = value;
                OnPropertyChanged("IsLiabilityErrorOrNull");
            }
            get { return _isLiabilityErrorOrNull; }
        }
        public bool IsInsurancesErrorOrNull
        {
            set
            {
                _isInsurancesErrorOrNull = value;
                OnPropertyChanged("IsInsurancesErrorOrNull");
            }
            get { return _isInsurancesErrorOrNull; }
        }

        /// <summary>
        /// Display strings filled from KSEResources by UpdateUILanguage and refreshed when the
        /// language changes.
        /// </summary>
        string _header;
        public string Header
        {
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
            get { return _header; }
        }

        string _assetText;
        public string AssetText
        {
            get { return _assetText; }
            set
            {
                _assetText = value;
                OnPropertyChanged("AssetText");
            }
        }

        string _liabilityText;
        public string LiabilityText
        {
            get { return _liabilityText; }
            set
            {
                _liabilityText = value;
                OnPropertyChanged("LiabilityText");
            }
        }

        string _insurancesText;
        public string InsurancesText
        {
            get { return _insurancesText; }
            set
            {
                _insurancesText = value;
                OnPropertyChanged("InsurancesText");
            }
        }

        /// <summary>
        /// Processes the insurance list before the account list, so IsInsurancesAvailable is
        /// already final when IsVisible is computed. If the account list is null, or reports an
        /// error, IsVisible is never assigned here.
        /// </summary>
        public MyPortfolioFrame(AccountList accList, InsuranceListEntity insuranceList)
        {
            InitializeComponent();

            _accList = accList;
            _insuranceList = insuranceList;
            if (insuranceList != null)
            {
                // An empty list is treated like a missing one: the total becomes null and the
                // section is flagged, without running the grouping.
                if (insuranceList.count != 0)
                {
                    // When IsError reports an error, none of the insurance properties are assigned
                    // and they keep their defaults.
                    if (!insuranceList.IsError())
                    {
                        GetInsuranceGroup();
                        // Example: items with coverage 100 and null set both flags, so the flag is
                        // false. A single item with null coverage leaves only IsNull set, so the
                        // flag is true.
                        if (!_checkInsuranceIsNotNull && _checkInsuranceIsNull)
                        {
                            IsInsurancesErrorOrNull = true;
                        }
                        else IsInsurancesErrorOrNull = false;
                        // The fourth argument is the inverse of the error flag just computed, so
                        // the row receives whether the section has usable data.
                        InsuranceRow.BindingGraph(false, insurances, null, !IsInsurancesErrorOrNull, true);
                    }
                }
                else
                {
                    this.SumInsurances = null;
                    IsInsurancesErrorOrNull = true;
                }
            }
            else
            {
                this.SumInsurances = null;
                IsInsurancesErrorOrNull = true;
            }
            // A null account list skips this whole block, so the asset and liability properties
            // keep their defaults.
            if (accList != null)
            {
                if (!accList.IsError())
                {
                    // Both passes iterate the same account list and each writes AccountManageType
                    // onto every item, so the second pass sees values the first one already set.
                    GetAssetGroup();
                    GetLiabilityGroup();
                    if (!_checkAssetIsNotNull && _checkAssetIsNull)
                    {
                        IsAssetErrorOrNull = true;
                    }
                    else IsAssetErrorOrNull = false;
                    // GetLiabilityGroup forces the Null flag on when the liability total is 0, so
                    // a zero total always ends up flagged here.
                    if (!_checkLiabilityIsNotNull && _checkLiabilityIsNull)
                    {
                        IsLiabilityErrorOrNull = true;
                    }
                    else IsLiabilityErrorOrNull = false;
                    AssetRow.BindingGraph(true, assets, null, !IsAssetErrorOrNull, false);
                    LiabilityRow.BindingGraph(false, liabilities, null, !IsLiabilityErrorOrNull, false);
                    IsVisible = IsAssetAvailable
                        || IsLiabilityAvailable
                        || IsInsurancesAvailable;
                }
                else
                {
                    // On an error response the totals are set to null rather than 0, which
                    // distinguishes "unavailable" from "nothing owed or held".
                    SumLiabilities = null;
                    SumAssets = null;
                    IsAssetErrorOrNull = true;
                    IsLiabilityErrorOrNull = true;
                }
            }

            // Re-applies the localized texts whenever a "setting-change-language" message is sent
            // with any sender type of object.
            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();
            });

            // Called once immediately so the texts are populated before the first message arrives.
            UpdateUILanguage();
        }

        /// <summary>
        /// Any exception while reading the resources is swallowed, leaving the previous text values
        /// in place.
        /// </summary>
        void UpdateUILanguage()
        {
            try
            {
                Header = KSEResources.kse_my_porfolio;
                AssetText = KSEResources.kse_assets;
                LiabilityText = KSEResources.kse_liabilities;
                InsurancesText = KSEResources.kse_insurances;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The three click handlers pass identical data to PortfolioPage; only the first three
        /// booleans differ, selecting asset, liability or insurance as the section to open.
        /// </summary>
        void Asset_Clicked(System.Object sender, System.EventArgs e)
        {
            NavigationUtils.PushPageWithTabBar(this, new PortfolioPage(
                true
                , false
                , false
                , AssetGroup
                , LiabilityGroup
                , insuranceGroups
                , SumAssets
                , SumLiabilities
                , SumInsurances
                , assets
                , liabilities
                , insurances
                , IsAssetAvailable
                , IsLiabilityAvailable
                , IsInsurancesAvailable
                , IsAssetErrorOrNull
                , IsLiabilityErrorOrNull
                , IsInsurancesErrorOrNull
                ));
        }

        void Liability_Clicked(System.Object sender, System.EventArgs e)
        {
            NavigationUtils.PushPageWithTabBar(this, new PortfolioPage(
                false
                , true
                , false
                , AssetGroup
                , LiabilityGroup
                , insuranceGroups
                , SumAssets
                , SumLiabilities
                , SumInsurances
                , assets
                , liabilities
                , insurances
                , IsAssetAvailable
                , IsLiabilityAvailable
                , IsInsurancesAvailable
                , IsAssetErrorOrNull
                , IsLiabilityErrorOrNull
                , IsInsurancesErrorOrNull
                ));
        }

        void Insurance_Clicked(System.Object sender, System.EventArgs e)
        {
            NavigationUtils.PushPageWithTabBar(this, new PortfolioPage(
                false
                , false
                , true
                , AssetGroup
                , LiabilityGroup
                , insuranceGroups
                , SumAssets
                , SumLiabilities
                , SumInsurances
                , assets
                , liabilities
                , insurances
                , IsAssetAvailable
                , IsLiabilityAvailable
                , IsInsurancesAvailable
                , IsAssetErrorOrNull
                , IsLiabilityErrorOrNull
                , IsInsurancesErrorOrNull
                ));
        }

        /// <summary>
        /// Normalises each item's category in place, sorts items into Life, NonLife and UnitLink
        /// groups, and adds up coverage into SumInsurances. Per-group totals go into
        /// insurances[0..2]. An exception ends the pass without rethrowing, keeping whatever was
        /// assigned before it.
        /// </summary>
        void GetInsuranceGroup()
        {
            try
            {
                insuranceGroups = new List<InsuranceSubGroup>();
                // The display names are fixed strings here, unlike the account groups, which get
                // theirs from AccountUtils.
                var LifeInsu = new InsuranceSubGroup
                {
                    InsuGroup = InsuranceGroup.LifeInsurance,
                    DisplayInsuGroup = "Life"
                };
                var NonLifeInsu = new InsuranceSubGroup
                {
                    InsuGroup = InsuranceGroup.NonLifeInsurance,
                    DisplayInsuGroup = "NonLife"
                };
                var UnitLink = new InsuranceSubGroup
                {
                    InsuGroup = InsuranceGroup.UnitLink,
                    DisplayInsuGroup = "UnitLink"
                };
                decimal sumCoverage = 0;
                foreach (InsuranceEntity item in _insuranceList.InsuranceList)
                {
                    // Removing spaces and hyphens turns "Non-Life Insurance" into
                    // "NonLifeInsurance" and "Unit Link" into "UnitLink". The entity's category is
                    // overwritten, so later readers see the normalised value.
                    item.category = string.Concat(item.category.Split(' '));
                    item.category = string.Concat(item.category.Split('-'));
                    // Comparison is case-insensitive. "LifeInsurance" is cut to its first 4
                    // characters ("Life") and "NonLifeInsurance" to its first 7 ("NonLife"),
                    // keeping the original casing. A category already reading "Life" passes
                    // through unchanged.
                    if (item.category.ToLower() == "lifeinsurance")
                    {
                        item.category = item.category.Substring(0, 4);
                    }
                    if (item.category.ToLower() == "nonlifeinsurance")
                    {
                        item.category = item.category.Substring(0, 7);
                    }
                    // Categories other than the three recognised ones are not grouped, counted or
                    // added to the coverage total.
                    switch (item.category.ToLower())
                    {
                        case "life":
                            LifeInsu.InsuranceList.Add(item);
                            break;
                        case "nonlife":
                            NonLifeInsu.InsuranceList.Add(item);
                            break;
                        case "unitlink":
                            UnitLink.InsuranceList.Add(item);
                            break;
                    }
                    if (item.category.ToLower() == "life"
                        || item.category.ToLower() == "nonlife"
                        || item.category.ToLower() == "unitlink")
                    {
                        // A null coverage adds nothing to the sum but marks the section as having
                        // a missing value.
                        if (item.coverage != null)
                        {
                            sumCoverage += (decimal)item.coverage;
                            _checkInsuranceIsNotNull = true;
                        }
                        else
                        {
                            _checkInsuranceIsNull = true;
                        }
                        _countInsurances++;
                    }

                    // Evaluated after every item, so the final value is true if any recognised
                    // item was seen. With an empty list the loop body never runs and the property
                    // stays false.
                    if (_countInsurances == 0)
                    {
                        IsInsurancesAvailable = false;
                    }
                    else
                    {
                        IsInsurancesAvailable = true;
                    }
                }

                // The sum is always assigned, even as 0 when no recognised item had coverage. The
                // constructor relies on the flags, not this value, to decide the error state.
                SumInsurances = sumCoverage;
                insurances[0] = LifeInsu.GetSumAvaiBal();
                insurances[1] = NonLifeInsu.GetSumAvaiBal();
                insurances[2] = UnitLink.GetSumAvaiBal();

                // Only groups with at least one item are exposed, in the fixed order Life,
                // NonLife, UnitLink.
                if (LifeInsu.InsuranceList.Count != 0)
                {
                    insuranceGroups.Add(LifeInsu);
                }
                if (NonLifeInsu.InsuranceList.Count != 0)
                {
                    insuranceGroups.Add(NonLifeInsu);
                }
                if (UnitLink.InsuranceList.Count != 0)
                {
                    insuranceGroups.Add(UnitLink);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Routes every account classified as INCOME into six sub-groups and adds up
        /// GetDisplayBalance into SumAssets. Slot totals go into assets[0..5] in the order saving,
        /// current, mutual fund, fixed, securities, e-wallet.
        /// </summary>
        void GetAssetGroup()
        {
            try
            {
                AssetGroup = new List<AccountSubGroup>();
                // Each group's display name comes from AccountUtils using a temporary entity that
                // carries only the account type.
                var saving = new AccountSubGroup
                {
                    AccType = AccountType.Saving,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.Saving })
                };
                var currentAcc = new AccountSubGroup
                {
                    AccType = AccountType.Current,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.Current })
                };
                var mutualFund = new AccountSubGroup
                {
                    AccType = AccountType.MutualFund,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.MutualFund })
                };
                var fixedAcc = new AccountSubGroup
                {
                    AccType = AccountType.Fixed,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.Fixed })
                };
                var securities = new AccountSubGroup
                {
                    AccType = AccountType.Securities,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.Securities })
                };
                var eWallet = new AccountSubGroup
                {
                    AccType = AccountType.EWallet,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.EWallet })
                };
                decimal sumAssets = 0;
                foreach (AccountEntity item in _accList.Account)
                {
                    // Classification is written back onto the entity, so other code holding the
                    // same AccountEntity sees the updated AccountManageType.
                    item.AccountManageType = GetAccountManageType(item);
                    if (item.AccountManageType == AccountManageType.INCOME)
                    {
                        switch (item.AccType)
                        {
                            // The three saving variants share one group and one slot, assets[0].
                            case AccountType.Saving:
                            case AccountType.eSaving:
                            case AccountType.DSaving:
                                saving.Accounts.Add(item);
                                break;

                            case AccountType.Current:
                                currentAcc.Accounts.Add(item);
                                break;

                            case AccountType.MutualFund:
                                mutualFund.Accounts.Add(item);
                                break;

                            case AccountType.Fixed:
                                fixedAcc.Accounts.Add(item);
                                break;

                            case AccountType.Securities:
                                securities.Accounts.Add(item);
                                break;
                            case AccountType.EWallet:
                                eWallet.Accounts.Add(item);
                                break;
                        }
                        // This list matches the INCOME types in GetAccountManageType, so every
                        // INCOME item is counted and contributes to the total.
                        if (item.AccType == AccountType.Saving
                            || item.AccType == AccountType.eSaving
                            || item.AccType == AccountType.DSaving
                            || item.AccType == AccountType.Current
                            || item.AccType == AccountType.MutualFund
                            || item.AccType == AccountType.Fixed
                            || item.AccType == AccountType.Securities
                            || item.AccType == AccountType.EWallet
                            )
                        {
                            var avaiblBal = AccountUtils.GetDisplayBalance(item);
                            // Example: a saving balance of 500 and a current account with no
                            // balance give SumAssets 500 with both flags set, so the section is
                            // not flagged.
                            if (avaiblBal != null)
                            {
                                sumAssets += (decimal)avaiblBal;
                                _checkAssetIsNotNull = true;
                            }
                            else
                            {
                                _checkAssetIsNull = true;
                            }
                            _countAssetAccount++;
                        }
                    }
                }

                // An account list with no INCOME items leaves the count at 0. IsAssetAvailable is
                // then false while the total is still 0.
                if (_countAssetAccount == 0)
                {
                    IsAssetAvailable = false;
                }
                else
                {
                    IsAssetAvailable = true;
                }
                SumAssets = sumAssets;
                assets[0] = saving.GetSumAvaiBal();
                assets[1] = currentAcc.GetSumAvaiBal();
                assets[2] = mutualFund.GetSumAvaiBal();
                assets[3] = fixedAcc.GetSumAvaiBal();
                assets[4] = securities.GetSumAvaiBal();
                assets[5] = eWallet.GetSumAvaiBal();

                if (saving.Accounts.Count != 0)
                {
                    AssetGroup.Add(saving);
                }
                if (currentAcc.Accounts.Count != 0)
                {
                    AssetGroup.Add(currentAcc);
                }
                if (mutualFund.Accounts.Count != 0)
                {
                    AssetGroup.Add(mutualFund);
                }
                if (fixedAcc.Accounts.Count != 0)
                {
                    AssetGroup.Add(fixedAcc);
                }
                if (securities.Accounts.Count != 0)
                {
                    AssetGroup.Add(securities);
                }
                if (eWallet.Accounts.Count != 0)
                {
                    AssetGroup.Add(eWallet);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Routes EXPENSE accounts into credit card, personal loan, home loan and auto loan groups
        /// and adds up GetDisplayBalance into SumLiabilities. Group totals go into
        /// liabilities[0..3].
        /// </summary>
        void GetLiabilityGroup()
        {
            try
            {
                LiabilityGroup = new List<AccountSubGroup>();
                var creditCard = new AccountSubGroup
                {
                    AccType = AccountType.CreditCard,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.CreditCard })
                };
                var personalLoan = new AccountSubGroup
                {
                    AccType = AccountType.PersonalLoan,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.PersonalLoan })
                };
                var homeLoan = new AccountSubGroup
                {
                    AccType = AccountType.HomeLoan,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.HomeLoan })
                };
                var autoLoan = new AccountSubGroup
                {
                    AccType = AccountType.AutoLoan,
                    DisplayAccType = AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.AutoLoan })
                };
                decimal sumLiabilities = 0;
                foreach (AccountEntity item in _accList.Account)
                {
                    item.AccountManageType = GetAccountManageType(item);
                    if (item.AccountManageType == AccountManageType.EXPENSE)
                    {
                        switch (item.AccType)
                        {
                            case AccountType.CreditCard:
                                creditCard.Accounts.Add(item);
                                break;
                            // Three other loan types are folded into the personal-loan group and
                            // share liabilities[1].
                            case AccountType.iFinLoan:
                            case AccountType.KPCLoan:
                            case AccountType.SmileCashLine2:
                            case AccountType.PersonalLoan:
                                personalLoan.Accounts.Add(item);
                                break;
                            case AccountType.HomeLoan:
                                homeLoan.Accounts.Add(item);
                                break;
                            case AccountType.AutoLoan:
                                autoLoan.Accounts.Add(item);
                                break;
                        }
                        if (item.AccType == AccountType.CreditCard
                            || item.AccType == AccountType.iFinLoan
                            || item.AccType == AccountType.KPCLoan
                            || item.AccType == AccountType.SmileCashLine2
                            || item.AccType == AccountType.PersonalLoan
                            || item.AccType == AccountType.HomeLoan
                            || item.AccType == AccountType.AutoLoan
                            )
                        {
                            // The total uses the display balance, but the null flags below look at
                            // different fields, so an item can add to the sum while still marking
                            // the section as missing a value.
                            var avaiblBal = AccountUtils.GetDisplayBalance(item);
                            if (avaiblBal != null)
                                sumLiabilities += (decimal)avaiblBal;

                            // Auto loans are judged by LedgerBal and all other listed types by
                            // OutstandingPrincipal.
                            if (item.AccType == AccountType.AutoLoan)
                            {
                                if (item.LedgerBal != null)
                                    _checkLiabilityIsNotNull = true;
                                else
                                    _checkLiabilityIsNull = true;
                            }
                            else
                            {
                                if (item.OutstandingPrincipal != null)
                                    _checkLiabilityIsNotNull = true;
                                else
                                    _checkLiabilityIsNull = true;
                            }

                        }
                        // Incremented for every EXPENSE item, including types outside the seven
                        // listed. Those still make IsLiabilityAvailable true although they add no
                        // balance and join no group.
                        _countliabilityAccount++;
                    }
                }

                // A zero total overrides whatever the loop recorded. No EXPENSE accounts, or
                // balances that net to 0, make the constructor flag the section.
                if (sumLiabilities == 0)
                {
                    _checkLiabilityIsNotNull = false;
                    _checkLiabilityIsNull = true;
                }

                if (_countliabilityAccount == 0)
                {
                    IsLiabilityAvailable = false;
                }
                else
                {
                    IsLiabilityAvailable = true;
                }
                SumLiabilities = sumLiabilities;
                // These totals come from GetSumOutsPrinc, while SumLiabilities comes from display
                // balances, so the slots need not add up to the total.
                liabilities[0] = creditCard.GetSumOutsPrinc();
                liabilities[1] = personalLoan.GetSumOutsPrinc();
                liabilities[2] = homeLoan.GetSumOutsPrinc();
                liabilities[3] = autoLoan.GetSumOutsPrinc();

                if (creditCard.Accounts.Count != 0)
                {
                    LiabilityGroup.Add(creditCard);
                }
                if (personalLoan.Accounts.Count != 0)
                {
                    LiabilityGroup.Add(personalLoan);
                }
                if (homeLoan.Accounts.Count != 0)
                {
                    LiabilityGroup.Add(homeLoan);
                }
                if (autoLoan.Accounts.Count != 0)
                {
                    LiabilityGroup.Add(autoLoan);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns INCOME for the eight asset types. Every other type, including AutoLoan and any
        /// type not listed, falls through to EXPENSE, and the explicit liability branch gives the
        /// same result.
        /// </summary>
        AccountManageType GetAccountManageType(AccountEntity account)
        {
            if (account.AccType == AccountType.Saving
                || account.AccType == AccountType.eSaving
                || account.AccType == AccountType.DSaving
                || account.AccType == AccountType.Current
                || account.AccType == AccountType.Fixed
                || account.AccType == AccountType.Securities
                || account.AccType == AccountType.MutualFund
                || account.AccType == AccountType.EWallet
                )
            {
                return AccountManageType.INCOME;
            }
            else if (account.AccType == AccountType.CreditCard
                || account.AccType == AccountType.iFinLoan
                || account.AccType == AccountType.KPCLoan
                || account.AccType == AccountType.SmileCashLine2
                || account.AccType == AccountType.PersonalLoan
                || account.AccType == AccountType.HomeLoan
                )
            {
                return AccountManageType.EXPENSE;
            }
            else
            {
                return AccountManageType.EXPENSE;
            }
        }
    }
}
