/*
 * Binding models for a statement request flow built on Xamarin.Forms. FSSInformationBindingModel
 * backs the request form: it fills its picker lists from FSSModel, pre-fills the applicant from an
 * FSSPreFillEntity, validates the form and copies its state into an FSSInformationPageModel. It
 * holds one FSSInformationOtherPersonBindingModel per extra person to certify. The application
 * language picked on the form sets a shared nameLanguage, which chooses the applicant name, the
 * title list and the alphabet each person's names are checked against. FSSResultBindingModel turns
 * a finished request's FSSResultEntity and fee account into the display strings, images and flags
 * of a receipt screen.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.Statement.FSS;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.CustomComponents;
using BrasaRex.Views.Statement.FSS.CustomComponents;
using BrasaRex.Views.Statement.FSS.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Statement.FSS.BindingModel
{
    /// <summary>
    /// Every setter stores the value, then raises OnPropertyChanged with the property name. The
    /// override below reacts to ApplicationLanguageIndex, so that setter also drives the
    /// language-dependent state.
    /// </summary>
    public class FSSInformationBindingModel : FSSBaseBindingModel
    {
        private string applicantName;
        private string citizenID;
        private int applicationLangaugeIndex;
        private int numberOfCopiesIndex;
        private int oficialAuthIndex;
        private DateTime certificateDate;
        private string certificateDateString;
        private int currencyIndex;
        private int showBalanceIndex;
        private int showDebentureIndex;
        /// <summary>
        /// The two flags say whom the certificate is for. IsDataValid and GetModel treat only the
        /// combination "other set, myself not set" as a request for other people.
        /// </summary>
        private bool certificateForMySelfFlag = false;
        private bool certificateForOtherFlag = false;

        private List<string> applicationLanguageList;
        private List<string> numberOfCopiesList;
        private List<string> officialAuthList;
        private List<string> currencyList;
        private List<string> displayOptionList;

        /// <summary>
        /// IsDataChanged compares against these defaults and the literal zeros, so changing a
        /// default here changes what counts as an untouched form.
        /// </summary>
        private const int DefaultApplicationLanguageIndex = 0;
        private const int DefaultCurrencyIndex = 0;
        /// <summary>
        /// Static readonly, so it is computed once, when the type is first initialised. The
        /// constructor and IsDataChanged therefore compare against the same captured value for the
        /// life of the process.
        /// </summary>
        private static readonly DateTime DefaultCertificateDate = DateTime.Today.AddDays(-1);

        /// <summary>
        /// Both name forms are kept from the pre-fill entity so the applicant name can switch when
        /// the application language changes.
        /// </summary>
        private readonly string applicantNameTH;
        private readonly string applicantNameEN;
        /// <summary>
        /// Holds "th" or "en" once ApplicationLanguageIndex has been set. Until then it is null,
        /// and UpdateOtherPersonBindingModel then treats it as "not en", so Thai titles are used.
        /// </summary>
        private string nameLanguage;

        public string ApplicantName
        {
            get { return applicantName; }
            set
            {
                applicantName = value;
                OnPropertyChanged("ApplicantName");
            }
        }

        public string CitizenID
        {
            get { return citizenID; }
            set
            {
                citizenID = value;
                OnPropertyChanged("CitizenID");
            }
        }

        public int ApplicationLanguageIndex
        {
            get { return applicationLangaugeIndex; }
            set
            {
                applicationLangaugeIndex = value;
                OnPropertyChanged("ApplicationLanguageIndex");
            }
        }

        public int NumberOfCopiesIndex
        {
            get { return numberOfCopiesIndex; }
            set
            {
                numberOfCopiesIndex = value;
                OnPropertyChanged("NumberOfCopiesIndex");
            }
        }

        public int OfficialAuthIndex
        {
            get { return oficialAuthIndex; }
            set
            {
                oficialAuthIndex = value;
                OnPropertyChanged("OfficialAuthIndex");
            }
        }

        public DateTime CertificateDate
        {
            get { return certificateDate; }
            set
            {
                certificateDate = value;
                OnPropertyChanged("CertificateDate");
            }
        }

        /// <summary>
        /// Display text for the certificate date. The constructor fills it from CertificateDate
        /// using the pattern dd MMM yyyy.
        /// </summary>
        public string CertificateDateString
        {
            get { return certificateDateString; }
            set
            {
                certificateDateString = value;
                OnPropertyChanged("CertificateDateString");
            }
        }

        public int CurrencyIndex
        {
            get { return currencyIndex; }
            set
            {
                currencyIndex = value;
                OnPropertyChanged("CurrencyIndex");
            }
        }

        public int ShowBalanceIndex
        {
            get { return showBalanceIndex; }
            set
            {
                showBalanceIndex = value;
                OnPropertyChanged("ShowBalanceIndex");
            }
        }

        public int ShowDebentureIndex
        {
            get { return showDebentureIndex; }
            set
            {
                showDebentureIndex = value;
                OnPropertyChanged("ShowDebentureIndex");
            }
        }

        public bool CertificateForMySelfFlag
        {
            get { return certificateForMySelfFlag; }
            set
            {
                certificateForMySelfFlag = value;
                OnPropertyChanged("CertificateForMySelfFlag");
            }
        }

        public bool CertificateForOtherFlag
        {
            get { return certificateForOtherFlag; }
            set
            {
                certificateForOtherFlag = value;
                OnPropertyChanged("CertificateForOtherFlag");
            }
        }

        public List<string> ApplicationLanguageList
        {
            get
            {
                return applicationLanguageList;
            }
            set
            {
                applicationLanguageList = value;
                OnPropertyChanged("ApplicationLanguageList");
            }
        }

        public List<string> NumberOfCopiesList
        {
            get
            {
                return numberOfCopiesList;
            }
            set
            {
                numberOfCopiesList = value;
                OnPropertyChanged("NumberOfCopiesList");
            }
        }

        public List<string> OfficialAuthList
        {
            get
            {
                return officialAuthList;
            }
            set
            {
                officialAuthList = value;
                OnPropertyChanged("OfficialAuthList");
            }
        }

        public List<string> CurrencyList
        {
            get
            {
                return currencyList;
            }
            set
            {
                currencyList = value;
                OnPropertyChanged("CurrencyList");
            }
        }

        public List<string> DisplayOptionList
        {
            get
            {
                return displayOptionList;
            }
            set
            {
                displayOptionList = value;
                OnPropertyChanged("DisplayOptionList");
            }
        }

        /// <summary>
        /// Rows are added and removed by callers; the list itself raises no change notification.
        /// After a change, UpdateOtherPersonBindingModel refreshes the delete button and title list
        /// of the rows held here.
        /// </summary>
        public List<FSSInformationOtherPersonBindingModel> OtherPersonList
        {
            get; set;
        } = new List<FSSInformationOtherPersonBindingModel>();

        public FSSInformationBindingModel(FSSPreFillEntity preFillEntity)
            : base()
        {
            // This is a case-sensitive comparison, unlike the OrdinalIgnoreCase checks used on
            // nameLanguage elsewhere.
            var isTHCurrentLang = PrinoMex.Current.Language == "th";

            // The currency picker is only filled when both the container and its inner list exist;
            // otherwise CurrencyList stays null.
            if (FSSModel.Current.CurrencyList != null && FSSModel.Current.CurrencyList.Currency != null)
            {
                this.CurrencyList = FSSModel.Current.CurrencyList.Currency.Select(auth => auth.CurrencyCode).ToList();
            }
            // Official authority names come in the Thai or English form matching the app language,
            // with the same null guard as the currencies.
            if (FSSModel.Current.OfficialAuthList != null && FSSModel.Current.OfficialAuthList.OfficialAuth != null)
            {
                if (isTHCurrentLang)
                {
                    OfficialAuthList
                        = FSSModel.Current.OfficialAuthList.OfficialAuth.Select(auth => auth.OfficialAuthTH).ToList();
                }
                else
                {
                    OfficialAuthList
                        = FSSModel.Current.OfficialAuthList.OfficialAuth.Select(auth => auth.OfficialAuthEN).ToList();
                }
            }

            // The application-language list must be filled before ApplicationLanguageIndex is set
            // below. The OnPropertyChanged override indexes into it.
            this.ApplicationLanguageList = FSSModel.ApplicationLanguageList.Select(lov => lov.ValueName).ToList();

            this.NumberOfCopiesList = FSSModel.NumberOfCopiesList;

            this.DisplayOptionList = FSSModel.DisplayOptionList.Select(lov => lov.ValueName).ToList();

            // The name forms are stored before the language index is set, because setting that
            // index picks ApplicantName from these two fields.
            applicantNameTH = preFillEntity.NameTH;
            applicantNameEN = preFillEntity.NameEN;
            this.CitizenID = preFillEntity.CitizenID;
            CertificateDate = DefaultCertificateDate;
            // The date is formatted with the current culture's month abbreviations.
            CertificateDateString = this.CertificateDate.ToString("dd MMM yyyy");
            CurrencyIndex = DefaultCurrencyIndex;
            // This must be the last step. The setter fires the override, which resolves
            // nameLanguage, sets ApplicantName and refreshes the other-person rows using
            // everything assigned above.
            ApplicationLanguageIndex = DefaultApplicationLanguageIndex;
        }

        /// <summary>
        /// On failure, errorMsg receives only the first collected message and the method returns
        /// false. Checks run in order: a recipient must be chosen, then each other person is
        /// validated. Any exception also yields false, and errorMsg is left as the caller passed
        /// it.
        /// </summary>
        public bool IsDataValid(ref string errorMsg)
        {
            try
            {
                var minCertificateDate = DateTime.Today.AddDays(-1);

                List<string> errorMsgs = new List<string>();

                if (!CertificateForMySelfFlag && !CertificateForOtherFlag)
                {
                    errorMsgs.Add(FSSResources.please_select_name_of_certify_person);
                }

                // Other people are validated only when "other" alone is chosen. An empty
                // OtherPersonList adds no error here. Every row is still validated, not just the
                // first failing one, so each row's line colours are refreshed.
                if (!CertificateForMySelfFlag && CertificateForOtherFlag)
                {
                    foreach (FSSInformationOtherPersonBindingModel item in this.OtherPersonList)
                    {
                        string errorMsgOtherPerson = "";
                        if (!item.IsDataValid(ref errorMsgOtherPerson, nameLanguage))
                        {
                            errorMsgs.Add(errorMsgOtherPerson);
                        }
                    }
                }

                // For example, if no recipient is chosen the first message is the "select a
                // person" text, even when other errors exist.
                if (errorMsgs.Count > 0)
                {
                    errorMsg = errorMsgs[0];
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false only when every picker index, flag and the date match the constructor's
        /// defaults and no other person was added. ApplicantName and CitizenID are left out, since
        /// they come from the pre-fill entity rather than from user input.
        /// </summary>
        public bool IsDataChanged()
        {

            if (ApplicationLanguageIndex == DefaultApplicationLanguageIndex &&
                NumberOfCopiesIndex == 0 &&
                OfficialAuthIndex == 0 &&
                CertificateDate == DefaultCertificateDate &&
                CurrencyIndex == DefaultCurrencyIndex &&
                ShowBalanceIndex == 0 &&
                ShowDebentureIndex == 0 &&
                !CertificateForMySelfFlag &&
                !CertificateForOtherFlag &&
                this.OtherPersonList.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the form state into a plain page model. Other-person models are appended only in
        /// the "other but not myself" case, matching the rule IsDataValid uses. In any other case
        /// none are added, even if rows exist.
        /// </summary>
        public FSSInformationPageModel GetModel()
        {
            var model = new FSSInformationPageModel
            {
                ApplicantName = this.ApplicantName,
                CitizenID = this.CitizenID,
                ApplicationLanguageIndex = this.ApplicationLanguageIndex,
                NumberOfCopiesIndex = this.NumberOfCopiesIndex,
                OfficialAuthIndex = this.OfficialAuthIndex,
                CertificateDate = this.CertificateDate,
                CurrencyIndex = this.CurrencyIndex,
                ShowBalanceIndex = this.ShowBalanceIndex,
                ShowDebentureIndex = this.ShowDebentureIndex,
                CertificateForMySelfFlag = this.CertificateForMySelfFlag,
                CertificateForOtherFlag = this.CertificateForOtherFlag
            };

            if (!CertificateForMySelfFlag && CertificateForOtherFlag)
            {
                foreach (FSSInformationOtherPersonBindingModel item in this.OtherPersonList)
                {
                    model.OtherPersonList.Add(item.GetModel());
                }
            }
            return model;
        }

        /// <summary>
        /// Applies the current nameLanguage to every other-person row. Each row gets the English or
        /// Thai title names from FSSModel.TitleList, and all rows share the one list built here.
        /// </summary>
        public void UpdateOtherPersonBindingModel(bool RevalidateData = false)
        {
            bool isEngLang = String.Equals(this.nameLanguage, "en", StringComparison.OrdinalIgnoreCase);

            var titleList = FSSModel.TitleList.Select(lov => isEngLang ? lov.ValueNameEN : lov.ValueNameTH).ToList();

            int itemCount = this.OtherPersonList.Count;

            for (int i = 0; i < itemCount; i++)
            {
                FSSInformationOtherPersonBindingModel binding = this.OtherPersonList[i];

                // Only the first row's ShowDelete is adjusted: it is hidden when it is the only
                // row and shown otherwise. Later rows keep their own value, which starts as true.
                if (i == 0)
                {
                    if (itemCount == 1)
                    {
                        binding.ShowDelete = false;
                    }
                    else
                    {
                        binding.ShowDelete = true;
                    }

                }

                binding.TitleList = titleList;

                // The validation result and message are discarded. The call is made for its side
                // effect of recolouring the title and name lines against the new language.
                if (RevalidateData)
                {
                    string errorMsg = "";
                    binding.IsDataValid(ref errorMsg, this.nameLanguage);
                }
            }
        }

        /// <summary>
        /// The base notification is raised first. After that, a change of ApplicationLanguageIndex
        /// recomputes everything that depends on the chosen language.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "ApplicationLanguageIndex")
            {
                // The index must lie within ApplicationLanguageList, or the List indexer throws.
                // The display name is then mapped back to its FSSModel entry to read that entry's
                // ID.
                string appicationLanguageName = ApplicationLanguageList[ApplicationLanguageIndex];

                // If no entry has that display name, a new ListOfValueEntity stands in, so the
                // comparison below still runs. Unless its ListOfValueID equals "th" ignoring case,
                // the language becomes "en".
                ListOfValueEntity appicationLanguage =
                    FSSModel.ApplicationLanguageList.Find(lov => (lov.ValueName == appicationLanguageName))
                    ?? new ListOfValueEntity();

                nameLanguage = String.Equals(appicationLanguage.ListOfValueID, "th", StringComparison.OrdinalIgnoreCase)
                    ? "th" : "en";

                this.ApplicantName = String.Equals(nameLanguage, "th", StringComparison.OrdinalIgnoreCase)
                    ? applicantNameTH : applicantNameEN;

                // Passing true revalidates each row, so names typed in one alphabet are flagged
                // red as soon as the other language is chosen.
                this.UpdateOtherPersonBindingModel(true);
            }
        }
    }

    /// <summary>
    /// One row of the "certify for other person" list. It holds the picked title, first name and
    /// last name, plus the line colours that show validation state.
    /// </summary>
    public class FSSInformationOtherPersonBindingModel : FSSBaseBindingModel
    {
        private List<string> titleList;
        private int titleIndex;
        private string title;
        private BrasaRex.Views.Custom.ColorLineEntry titleLineColor;
        private string firstName;
        private BrasaRex.Views.Custom.ColorLineEntry firstNameLineColor;
        private string lastName;
        private BrasaRex.Views.Custom.ColorLineEntry tlastNameLineColor;
        /// <summary>
        /// Defaults to true; UpdateOtherPersonBindingModel only overrides it for the first row.
        /// </summary>
        private bool showDelete = true;

        public List<string> TitleList
        {
            get { return titleList; }
            set
            {
                titleList = value;
                OnPropertyChanged("TitleList");
            }
        }

        public int TitleIndex
        {
            get { return titleIndex; }
            set
            {
                titleIndex = value;
                OnPropertyChanged("TitleIndex");
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public BrasaRex.Views.Custom.ColorLineEntry TitleLineColor
        {
            get { return titleLineColor; }
            set
            {
                titleLineColor = value;
                OnPropertyChanged("TitleLineColor");
            }
        }

        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public BrasaRex.Views.Custom.ColorLineEntry FirstNameLineColor
        {
            get { return firstNameLineColor; }
            set
            {
                firstNameLineColor = value;
                OnPropertyChanged("FirstNameLineColor");
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public BrasaRex.Views.Custom.ColorLineEntry LastNameLineColor
        {
            get { return tlastNameLineColor; }
            set
            {
                tlastNameLineColor = value;
                OnPropertyChanged("LastNameLineColor");
            }
        }

        public bool ShowDelete
        {
            get { return showDelete; }
            set
            {
                showDelete = value;
                OnPropertyChanged("ShowDelete");
            }
        }

        public FSSInformationOtherPersonBindingModel()
            : base()
        {
            // -1 means no title picked, which IsDataValid reports as a missing title.
            TitleIndex = -1;
        }

        /// <summary>
        /// Allowed English characters: upper- and lower-case Latin letters plus a space.
        /// </summary>
        private const string allowableEngLetters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ ";
        /// <summary>
        /// Allowed Thai characters: Thai letters, vowel signs and tone marks, plus a space.
        /// </summary>
        private const string allowableThaiLetters = "กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ ";
        /// <summary>
        /// The union of both alphabets. IsContainsSpecialLetter checks against this set, so a
        /// character counts as special only if neither alphabet allows it.
        /// </summary>
        private const string allowableLetters = allowableThaiLetters + allowableEngLetters;

        /// <summary>
        /// Each name goes through three checks in turn: not blank, then no character outside both
        /// alphabets, then every character within the alphabet for nameLanguage. Only passing all
        /// three turns the line gray. For example, with nameLanguage "th", the first name "Abc"
        /// passes the special-character check but fails the language check, so
        /// invalid_first_name_language is reported. Every field is recoloured on each call, but
        /// only the first message is returned.
        /// </summary>
        public bool IsDataValid(ref string errorMsg, string nameLanguage)
        {
            List<String> errorMsgs = new List<string>();

            if (TitleIndex < 0)
            {
                this.TitleLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                errorMsgs.Add(FSSResources.please_select_title);
            }

            if (String.IsNullOrWhiteSpace(this.FirstName))
            {
                this.FirstNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                errorMsgs.Add(FSSResources.please_input_first_name);
            }
            else
            {
                // A digit or punctuation mark, as in "A1", hits this branch, because '1' is in
                // neither alphabet.
                if (IsContainsSpecialLetter(this.FirstName))
                {
                    this.FirstNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    errorMsgs.Add(FSSResources.invalid_first_name);
                }
                else
                {
                    if (IsValidNameLanguage(this.FirstName, nameLanguage))
                    {
                        this.FirstNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                    }
                    else
                    {
                        this.FirstNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        errorMsgs.Add(FSSResources.invalid_first_name_language);
                    }
                }
            }

            if (String.IsNullOrWhiteSpace(this.LastName))
            {
                this.LastNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                errorMsgs.Add(FSSResources.please_input_last_name);
            }
            else
            {
                if (IsContainsSpecialLetter(this.LastName))
                {
                    this.LastNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    errorMsgs.Add(FSSResources.invalid_last_name);
                }
                else
                {
                    if (IsValidNameLanguage(this.LastName, nameLanguage))
                    {
                        this.LastNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                    }
                    else
                    {
                        this.LastNameLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        errorMsgs.Add(FSSResources.invalid_last_name_language);
                    }
                }
            }

            if (errorMsgs.Count > 0)
            {
                errorMsg = errorMsgs[0];
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the title text and names are copied; TitleIndex and the colours stay in the binding
        /// model.
        /// </summary>
        public FSSOtherPersonModel GetModel()
        {
            return new FSSOtherPersonModel
            {
                Title = this.Title,
                FirstName = this.FirstName,
                LastName = this.LastName
            };
        }

        /// <summary>
        /// Returns true only if every character of name is in the alphabet selected by
        /// nameLanguage. The local allowableLetters hides the class constant of the same name. If
        /// nameLanguage is neither "en" nor "th" (null included), the local stays empty, IndexOf
        /// returns -1, and any non-empty name is rejected.
        /// </summary>
        private bool IsValidNameLanguage(string name, string nameLanguage)
        {
            string allowableLetters = "";
            if (string.Equals(nameLanguage, "en", StringComparison.OrdinalIgnoreCase))
            {
                allowableLetters = allowableEngLetters;
            }
            else if (string.Equals(nameLanguage, "th", StringComparison.OrdinalIgnoreCase))
            {
                allowableLetters = allowableThaiLetters;
            }

            foreach (var letter in name)
            {
                if (allowableLetters.IndexOf(letter) == -1) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first character found in neither alphabet. An empty string yields
        /// false, but callers reach this only after the blank check.
        /// </summary>
        private bool IsContainsSpecialLetter(string name)
        {
            foreach (var letter in name)
            {
                if (allowableLetters.IndexOf(letter) == -1) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Read-only view data for the receipt screen after a request succeeds. Everything is computed
    /// once, in the constructor.
    /// </summary>
    public class FSSResultBindingModel : FSSBaseBindingModel
    {
        private string transDateDisplay;
        private ImageSource accFeeImage;
        private string from;
        private string accFeeName;
        private string accFeeNo;
        private string accFeeNoWithMask;
        private ImageSource fssIconImage;
        private string to;
        private string fSSName;
        private string copies;
        private string feeDisplay;
        private string refno;
        private string requestNote;
        private bool isFromToGridVisible;
        private bool isHeaderLine2Visible;
        private string receiptHeaderLine1;
        private string receiptHeaderLine2;
        private string receiptTransactionDate;
        private double leftColumnWidth;

        public string TransDateDisplay
        {
            get { return transDateDisplay; }
            set
            {
                transDateDisplay = value;
                OnPropertyChanged("TransDateDisplay");
            }
        }

        public ImageSource AccFeeImage
        {
            get { return accFeeImage; }
            set
            {
                accFeeImage = value;
                OnPropertyChanged("AccFeeImage");
            }
        }

        public string From
        {
            get { return from; }
            set
            {
                from = value;
                OnPropertyChanged("From");
            }
        }

        public string AccFeeName
        {
            get { return accFeeName; }
            set
            {
                accFeeName = value;
                OnPropertyChanged("AccFeeName");
            }
        }

        public string AccFeeNo
        {
            get { return accFeeNo; }
            set
            {
                accFeeNo = value;
                OnPropertyChanged("AccFeeNo");
            }
        }

        public string AccFeeNoWithMask
        {
            get { return accFeeNoWithMask; }
            set
            {
                accFeeNoWithMask = value;
                OnPropertyChanged("AccFeeNoWithMask");
            }
        }

        public ImageSource FssIconImage
        {
            get { return fssIconImage; }
            set
            {
                fssIconImage = value;
                OnPropertyChanged("FssIconImage");
            }
        }

        public string To
        {
            get { return to; }
            set
            {
                to = value;
                OnPropertyChanged("To");
            }
        }

        public string FSSName
        {
            get { return fSSName; }
            set
            {
                fSSName = value;
                OnPropertyChanged("FSSName");
            }
        }

        public string Copies
        {
            get { return copies; }
            set
            {
                copies = value;
                OnPropertyChanged("Copies");
            }
        }

        public string FeeDisplay
        {
            get { return feeDisplay; }
            set
            {
                feeDisplay = value;
                OnPropertyChanged("FeeDisplay");
            }
        }

        public string Refno
        {
            get { return refno; }
            set
            {
                refno = value;
                OnPropertyChanged("Refno");
            }
        }

        public string RequestNote
        {
            get { return requestNote; }
            set
            {
                requestNote = value;
                OnPropertyChanged("RequestNote");
            }
        }

        public bool IsFromToGridVisible
        {
            get { return isFromToGridVisible; }
            set
            {
                isFromToGridVisible = value;
                OnPropertyChanged("IsFromToGridVisible");
            }
        }

        public bool IsHeaderLine2Visible
        {
            get { return isHeaderLine2Visible; }
            set
            {
                isHeaderLine2Visible = value;
                OnPropertyChanged("IsHeaderLine2Visible");
            }
        }

        public string ReceiptHeaderLine1
        {
            get { return receiptHeaderLine1; }
            set
            {
                receiptHeaderLine1 = value;
                OnPropertyChanged("ReceiptHeaderLine1");
            }
        }

        public string ReceiptHeaderLine2
        {
            get { return receiptHeaderLine2; }
            set
            {
                receiptHeaderLine2 = value;
                OnPropertyChanged("ReceiptHeaderLine2");
            }
        }

        public string ReceiptTransactionDate
        {
            get { return receiptTransactionDate; }
            set
            {
                receiptTransactionDate = value;
                OnPropertyChanged("ReceiptTransactionDate");
            }
        }

        public double LeftColumnWidth
        {
            get { return leftColumnWidth; }
            set
            {
                leftColumnWidth = value;
                OnPropertyChanged("LeftColumnWidth");
            }
        }

        /// <summary>
        /// The fee account's image comes from the feeAccount parameter, while the account name and
        /// numbers shown beside it come from fssResult.FeeAccount.
        /// </summary>
        public FSSResultBindingModel(FSSResultEntity fssResult, AccountEntity feeAccount, double leftColumnWidth)
        {
            DateTime transactionDateDate = DateTime.Now;

            // TransDate must match the pattern "yyyyMMdd HHmmss" (eight date digits, a space and
            // six time digits) under FSSModel.DatetimeDefaultCulture.
            if (fssResult != null && DateTime.TryParseExact(fssResult.TransDate, "yyyyMMdd HHmmss", FSSModel.DatetimeDefaultCulture, System.Globalization.DateTimeStyles.None, out transactionDateDate))
            {
                transactionDateDate = transactionDateDate;
            }
            else
            {
                // TryParseExact writes DateTime.MinValue to the out variable when it fails, so the
                // current time is assigned again here as the fallback.
                transactionDateDate = DateTime.Now;
            }

            this.TransDateDisplay = transactionDateDate.ToDateTimeStringFormat(thaiOnly: true);

            From = TransferResources.confirm_label_from;

            AccFeeImage = AccountUtils.GetCircleAccountImage(feeAccount);

            // The fee fields start empty, so the receipt shows blanks rather than stale values
            // when the result carries no fee account.
            AccFeeName = "";
            AccFeeNo = "";
            AccFeeNoWithMask = "";
            if (fssResult.FeeAccount != null)
            {
                AccFeeName = fssResult.FeeAccount.AccountName;
                // Two forms of the same account number are produced: AccFeeNo uses the type-mask
                // helper and AccFeeNoWithMask uses the display-digit mask.
                AccFeeNo = AccountUtils.GetTypeMaskAccount(fssResult.FeeAccount.AccountNumber, TransactionType.None);
                AccFeeNoWithMask = AccountUtils.GetDisplayAccountNoMaskDigit(fssResult.FeeAccount.AccountNumber, TransactionType.None);
            }

            To = FSSResources.for_fss;

            FssIconImage = ImageSource.FromResource("BrasaRex.Images.FSS.fss_result_icon.png");

            FSSName = fssResult.ToAccount;

            RequestNote = FSSResources.request_successully_note;

            Copies = fssResult.Copy.ToString();

            // N2 uses the current culture, adding group separators and two decimals; for example,
            // 1234.5 becomes "1,234.50 THB" under an English culture.
            FeeDisplay = string.Format("{0:N2}", fssResult.FeeAmount) + " THB";

            Refno = fssResult.RefNo;

            IsFromToGridVisible = true;

            if (PrinoMex.Current.Language == "th")
            {
                IsHeaderLine2Visible = false;
            }
            else
            {
                IsHeaderLine2Visible = true;
            }

            ReceiptHeaderLine1 = FSSResources.request_successfully_line_1;
            ReceiptHeaderLine2 = FSSResources.request_successfully_line_2;
            // The same formatted timestamp as TransDateDisplay, exposed separately for the receipt
            // layout.
            ReceiptTransactionDate = transactionDateDate.ToDateTimeStringFormat(thaiOnly: true);
            this.LeftColumnWidth = leftColumnWidth;
        }
    }
}
