/*
 * Builds the data for a read-only review screen by copying the user's earlier choices from the
 * shared FSSModel.Current page models into display strings and lists, all inside the constructor.
 * Index values saved by the information page are turned into display text by looking them up in
 * lookup lists, and each lookup is guarded by an upper-bound check. The scalar properties raise
 * change notifications through the base class so bound views refresh. FSSModel.Current, its page
 * models and its lookup lists must be set before construction, since the constructor reads them
 * without null checks.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Statement.FSS.Model;

namespace BrasaRex.Views.Statement.FSS.BindingModel
{
    /// <summary>
    /// Values are read once, at construction, so later edits to FSSModel.Current show up only in a
    /// newly built instance.
    /// </summary>
    public class FSSReviewBindingModel : FSSBaseBindingModel
    {
        private string applicantName;
        public string ApplicantName
        {
            set
            {
                applicantName = value;
                OnPropertyChanged("ApplicantName");
            }
            get
            {
                return applicantName;
            }
        }

        private string citizenID;
        public string CitizenID
        {
            set
            {
                citizenID = value;
                OnPropertyChanged("CitizenID");
            }
            get
            {
                return citizenID;
            }
        }

        private string applicantLanguage;
        public string ApplicantLanguage
        {
            set
            {
                applicantLanguage = value;
                OnPropertyChanged("ApplicantLanguage");
            }
            get
            {
                return applicantLanguage;
            }
        }

        private string numberOfCopies;
        public string NumberOfCopies
        {
            set
            {
                numberOfCopies = value;
                OnPropertyChanged("NumberOfCopies");
            }
            get
            {
                return numberOfCopies;
            }
        }

        private string officialAuth;
        public string OfficialAuth
        {
            set
            {
                officialAuth = value;
                OnPropertyChanged("OfficialAuth");
            }
            get
            {
                return officialAuth;
            }
        }

        private string certificateDate;
        public string CertificateDate
        {
            set
            {
                certificateDate = value;
                OnPropertyChanged("CertificateDate");
            }
            get
            {
                return certificateDate;
            }
        }

        private string currency;
        public string Currency
        {
            set
            {
                currency = value;
                OnPropertyChanged("Currency");
            }
            get
            {
                return currency;
            }
        }

        private string showBalance;
        public string ShowBalance
        {
            set
            {
                showBalance = value;
                OnPropertyChanged("ShowBalance");
            }
            get
            {
                return showBalance;
            }
        }

        private string showDebenture;
        public string ShowDebenture
        {
            set
            {
                showDebenture = value;
                OnPropertyChanged("ShowDebenture");
            }
            get
            {
                return showDebenture;
            }
        }

        private string certificationType;
        public string CertificationType
        {
            set
            {
                certificationType = value;
                OnPropertyChanged("CertificationType");
            }
            get
            {
                return certificationType;
            }
        }

        private bool isAcceptConsent;
        public bool IsAcceptConsent
        {
            set
            {
                isAcceptConsent = value;
                OnPropertyChanged("IsAcceptConsent");
            }
            get
            {
                return isAcceptConsent;
            }
        }

        private bool isEnableConfirm;
        public bool IsEnableConfirm
        {
            set
            {
                isEnableConfirm = value;
                OnPropertyChanged("IsEnableConfirm");
            }
            get
            {
                return isEnableConfirm;
            }
        }

        /// <summary>
        /// Starts empty so the constructor can Add rows directly; it is a plain List, so adding or
        /// removing rows afterwards raises no change notification.
        /// </summary>
        public List<FSSReviewOtherPersonBindingModel> OtherPersonList { set; get; } = new List<FSSReviewOtherPersonBindingModel>();

        public List<FSSReviewSelectedAccountBindingModel> AllSelectedAccount { set; get; } = new List<FSSReviewSelectedAccountBindingModel>();

        public FSSReviewBindingModel()
        {
            // The comparison is exact and case-sensitive, so any other language value selects the
            // English official-auth text below.
            var isThai = PrinoMex.Current.Language == "th";

            FSSInformationPageModel informationPageModel = FSSModel.Current.InformationPageModel;
            FSSAccountPageModel accountPageModel = FSSModel.Current.AccountPageModel;

            ApplicantName = informationPageModel.ApplicantName;
            CitizenID = informationPageModel.CitizenID;

            // When the saved index is not below the list count (for example, index 3 with a 3-item
            // list), the lookup is skipped and ApplicantLanguage stays null rather than throwing.
            if (informationPageModel.ApplicationLanguageIndex < FSSModel.ApplicationLanguageList.Count)
            {
                ApplicantLanguage = FSSModel.ApplicationLanguageList[informationPageModel.ApplicationLanguageIndex].ValueName;
            }

            if (informationPageModel.NumberOfCopiesIndex < FSSModel.NumberOfCopiesList.Count)
            {
                NumberOfCopies = FSSModel.NumberOfCopiesList[informationPageModel.NumberOfCopiesIndex];
            }

            // Two guards apply here: the index must be in range, and the entry found must be
            // non-null; otherwise OfficialAuth stays null.
            if (informationPageModel.OfficialAuthIndex < FSSModel.Current.OfficialAuthList.OfficialAuth.Count)
            {
                var officialAuthEntity = FSSModel.Current.OfficialAuthList.OfficialAuth[informationPageModel.OfficialAuthIndex];
                if (officialAuthEntity != null)
                {
                    // The language flag picks the Thai or English name from the same entity, so
                    // both fields describe one authority.
                    OfficialAuth = isThai ? officialAuthEntity.OfficialAuthTH : officialAuthEntity.OfficialAuthEN;
                }
            }

            CertificateDate = informationPageModel.CertificateDate.ToDateStringFormat2DisplayOnlyAD();

            // The currency lookup follows the same pattern: an out-of-range index or a null entry
            // leaves Currency null.
            if (informationPageModel.CurrencyIndex < FSSModel.Current.CurrencyList.Currency.Count)
            {
                var currencyEntity = FSSModel.Current.CurrencyList.Currency[informationPageModel.CurrencyIndex];
                if (currencyEntity != null)
                {
                    Currency = currencyEntity.CurrencyCode;
                }
            }

            // ShowBalance and ShowDebenture both index into the same DisplayOptionList, so the two
            // choices are read against one set of options.
            if (informationPageModel.ShowBalanceIndex < FSSModel.DisplayOptionList.Count)
            {
                ShowBalance = FSSModel.DisplayOptionList[informationPageModel.ShowBalanceIndex].ValueName;
            }

            if (informationPageModel.ShowDebentureIndex < FSSModel.DisplayOptionList.Count)
            {
                ShowDebenture = FSSModel.DisplayOptionList[informationPageModel.ShowDebentureIndex].ValueName;
            }

            // This starts from an empty string so each chosen type can be appended with a leading
            // separator. The leading comma is trimmed at the end; if neither flag is set, the
            // result stays empty.
            CertificationType = "";
            if (informationPageModel.CertificateForMySelfFlag)
            {
                CertificationType += ", " + FSSResources.self_certification;
            }
            if (informationPageModel.CertificateForOtherFlag)
            {
                CertificationType += ", " + FSSResources.more_than_1_person_certification;
            }
            // Trim(',') strips only the commas at the ends, and Trim() then removes the leading
            // space left behind. For example, with both flags set, ", A, B" becomes " A, B" and
            // then "A, B"; with only the first flag, ", A" becomes "A".
            CertificationType = CertificationType.Trim(',').Trim();

            foreach (var item in informationPageModel.OtherPersonList)
            {
                // The parts are joined with single spaces and no checks, so an empty Title gives a
                // leading space, as in " Jane Doe".
                OtherPersonList.Add(new FSSReviewOtherPersonBindingModel
                {
                    FullName = item.Title + " " + item.FirstName + " " + item.LastName
                });
            }

            foreach (var item in accountPageModel.AllSelectedAccount)
            {
                // Each selected account is wrapped in its own row model so the review list can
                // bind to Account per row.
                AllSelectedAccount.Add(new FSSReviewSelectedAccountBindingModel { Account = item });
            }
        }
    }

    /// <summary>
    /// Holds one display row for a person other than the applicant; only the joined full name is
    /// kept.
    /// </summary>
    public class FSSReviewOtherPersonBindingModel : FSSBaseBindingModel
    {
        private string fullName;
        public string FullName
        {
            set
            {
                fullName = value;
                OnPropertyChanged("FullName");
            }
            get
            {
                return fullName;
            }
        }
    }

    /// <summary>
    /// Holds one display row for a selected account and exposes the account entity as a single
    /// bindable property.
    /// </summary>
    public class FSSReviewSelectedAccountBindingModel : FSSBaseBindingModel
    {
        private DTO.AccountEntity account;
        public DTO.AccountEntity Account
        {
            set
            {
                account = value;
                OnPropertyChanged("Account");
            }
            get
            {
                return account;
            }
        }
    }
}
