/*
 * Shows a full-screen web page with a settable title, and keeps one shared object holding the
 * state of a multi-step application and e-signature flow. Callers build the page and then set
 * TitlePage and Uri. A Uri that starts with "~" is resolved against the configured server URL and
 * service path before the WebView loads it. The page has no navigation bar and ignores the
 * hardware back button. The shared model is created once in a static constructor and reached only
 * through Instance. Its two Clear methods reset different groups of its properties, and both also
 * write state held on other objects.
 */
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinReviewTermPage : ContentPage
    {
        public IFinReviewTermPage()
        {
            InitializeComponent();

            // With the bar hidden and OnBackButtonPressed returning true, the page offers no
            // built-in way back.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public string TitlePage
        {
            get
            {
                // Reads straight from the label, so the value is whatever the XAML or the setter
                // last put there.
                return Helper.ObjToStr(TitleName.Text);
            }
            set
            {
                // A null or empty title is ignored and the previous label text stays, so this
                // setter cannot clear the title.
                if (!string.IsNullOrEmpty(value))
                {
                    TitleName.Text = value;
                }
            }
        }

        /// <summary>
        /// Write-only, so the loaded address cannot be read back through this property.
        /// </summary>
        public string Uri
        {
            set
            {
                // When Helper.IsNoValue holds, neither the WebView source nor its width changes.
                if (!Helper.IsNoValue(value))
                {
                    // Example: "~/terms.html" drops its first character through Substring(1) and
                    // is appended to ServerUrl + NDIDServicePath. No separator is added, so the
                    // slashes come only from the configured values and the remaining path.
                    if (Helper.ObjToStr(value).StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        value = Helper.ObjToStr(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + Helper.ObjToStr(value).Substring(1));
                    }

                    // Assigning a string uses the Xamarin.Forms implicit conversion to a URL web
                    // view source.
                    this.webView.Source = Helper.ObjToStr(value);
                    // The width is set only when a URI is applied.
                    this.webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page stays on screen.
            return true;
        }
    }

    public sealed class IFinSaveDraftModel
    {
        /// <summary>
        /// Set once by the static constructor. Together with the private constructor, this
        /// guarantees that exactly one instance exists for the process.
        /// </summary>
        private static readonly IFinSaveDraftModel instance;
        static IFinSaveDraftModel()
        {
            instance = new IFinSaveDraftModel();
        }

        private IFinSaveDraftModel()
        {
        }

        public static IFinSaveDraftModel Instance
        {
            get
            {
                return instance;
            }
        }

        public IFinRoute appRoute { get; set; }
        /// <summary>
        /// Initializers like this one keep most reference properties non-null from the start.
        /// appRoute, the OTP strings and the byte arrays have no initializer and start at their
        /// default values.
        /// </summary>
        public IFinAllPageDataModel saveAllPageDataModel { get; set; } = new IFinAllPageDataModel();

        public DTO.ListOfValueList IFInLOV { get; set; } = new DTO.ListOfValueList();

        public String OTPRefNo { get; set; }

        public String OTPPassword { get; set; }

        public IFinDetailModel IFinDetailsModel { get; set; } = new IFinDetailModel();

        public IFinSystemConfig SystemConfig { get; set; } = new IFinSystemConfig();

        public IdentificationChannel IdentificationCH { get; set; }

        public DTO.BankEntity BankReceive { get; set; } = new DTO.BankEntity();

        //ESignature
        public String IFinESignatureRPReferenceNumber { get; set; }
        public String IFinESignatureFenlarexReferenceNumber { get; set; }
        public Views.DigitalLending.ESignature.ESignAllPageDataModel ESignSaveAllDataModel { get; set; } = new Views.DigitalLending.ESignature.ESignAllPageDataModel();

        public DTO.AccountList MyAccountList { get; set; } = new DTO.AccountList();

        public DTO.BankList MyBankList { get; set; } = new DTO.BankList();

        public DTO.NDID.OpenAccountFatcaList FatcaListAnswer { get; set; } = new DTO.NDID.OpenAccountFatcaList();

        public byte[] IDcardImageData { get; set; }
        public byte[] IDcardHeadImageData { get; set; }
        public bool IsSharingDataAccept { get; set; }
        public bool IsNewScanOCR { get; set; }
        /// <summary>
        /// Null is the value that ClearESignatureData restores, distinct from false.
        /// </summary>
        public bool? IsSelectNDIDV5byAgent { get; set; }

        public string IFinESignatureIDCardAddressFull { get; set; }

        public string IFinESignatureCurrentAddressFull { get; set; }

        public string IFinESignatureOfficeAddressFull { get; set; }

        public string NavigationSearchResultValue { get; set; }

        /// <summary>
        /// Nullable but starts at 0, and neither Clear method resets it, so a value set here
        /// persists across resets.
        /// </summary>
        public int? SequenceOfIDCard { get; set; } = 0;

        public ESigCustomerType IFinESignatureCustomerMetrix { get; set; }

        public DTO.BankEntity ESigBankReceive { get; set; } = new DTO.BankEntity();
        public DTO.BankEntity ESigBankDeduct { get; set; } = new DTO.BankEntity();
        public DTO.BankEntity ESigIDPSelection { get; set; } = new DTO.BankEntity();

        public String JobDesByCus { get; set; }

        public int LoanMinIncomeSa { get; set; }

        public int LoanMinIncomeSe { get; set; }

        public DTO.NDID.NDIDv5IdentityProvideList ListIDP { get; set; } = new DTO.NDID.NDIDv5IdentityProvideList();

        public DTO.ListOfValueList ESigLovSEJob { get; set; } = new DTO.ListOfValueList();

        public DTO.ListOfValueList ESigLovSAJob { get; set; } = new DTO.ListOfValueList();

        public ESignatureJobCategory EsigJobCategory { get; set; }

        public Views.DigitalLending.ESignature.ESignatureTermAndConModel ESigSaveTerm { get; set; } = new Views.DigitalLending.ESignature.ESignatureTermAndConModel();

        public String ImageFileNameNCB { get; set; }

        public DTO.AccountEntity ResultOpenAccount { get; set; } = new DTO.AccountEntity();

        public DTO.DigitalLending.ESignature.QRCodeBARCodeEntity IConfirmData { get; set; } = new DTO.DigitalLending.ESignature.QRCodeBARCodeEntity();

        public Views.DigitalLending.ESignatureNewCustomer.PDPA.PDPAHelper.ESignaturePDPAandPrivacyNotice PDPASavaData { get; set; } = new Views.DigitalLending.ESignatureNewCustomer.PDPA.PDPAHelper.ESignaturePDPAandPrivacyNotice();

        /// <summary>
        /// Resets the core application draft. Some lines go through Instance and others through
        /// this, but with a single instance both reach the same object. ClearESignatureData is a
        /// separate reset and is not called from here.
        /// </summary>
        public void ClearSaveAllPageDataModel()
        {
            // The route is set back to NewApp rather than being cleared.
            IFinSaveDraftModel.Instance.appRoute = IFinRoute.NewApp;
            IFinSaveDraftModel.Instance.saveAllPageDataModel = new IFinAllPageDataModel();
            IFinSaveDraftModel.Instance.IFinDetailsModel = new IFinDetailModel();
            IFinSaveDraftModel.Instance.BankReceive = new DTO.BankEntity();
            // The draft id lives on IFinModel, another shared object, so this reset reaches beyond
            // this class.
            IFinModel.Instance.DraftId = string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new Views.DigitalLending.ESignature.ESignAllPageDataModel();
            // The captured ID card images are released here and also in ClearESignatureData.
            IDcardImageData = null;
            IDcardHeadImageData = null;
            IsSharingDataAccept = false;
        }

        /// <summary>
        /// Resets the e-signature flow. It also changes two address flags on
        /// PrinoMex.Current, which is state beyond this object. SequenceOfIDCard, the OTP
        /// values and saveAllPageDataModel are not touched here.
        /// </summary>
        public void ClearESignatureData()
        {
            IFinModel.Instance.DraftId = string.Empty;
            IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new Views.DigitalLending.ESignature.ESignAllPageDataModel();
            IFinSaveDraftModel.Instance.FatcaListAnswer = new DTO.NDID.OpenAccountFatcaList();
            IFinSaveDraftModel.Instance.MyAccountList = new DTO.AccountList();
            IFinSaveDraftModel.Instance.MyBankList = new DTO.BankList();
            IFinSaveDraftModel.Instance.ESigBankReceive = new DTO.BankEntity();
            IFinSaveDraftModel.Instance.ESigBankDeduct = new DTO.BankEntity();
            IFinSaveDraftModel.Instance.ESigIDPSelection = new DTO.BankEntity();
            IFinSaveDraftModel.Instance.IFinESignatureIDCardAddressFull = String.Empty;
            IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull = String.Empty;
            IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull = String.Empty;
            IFinSaveDraftModel.Instance.NavigationSearchResultValue = String.Empty;
            IDcardImageData = null;
            IDcardHeadImageData = null;
            IsSharingDataAccept = false;
            IsNewScanOCR = false;
            PrinoMex.Current.IsCurrentAddressSameIDCardAddress = false;
            PrinoMex.Current.IsOfficeAddressSameIDCardAddress = false;
            // NOT_SPECIFIED is used as the reset value, not a default or null.
            IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = ESigCustomerType.NOT_SPECIFIED;
            IFinSaveDraftModel.Instance.ESigLovSEJob = new DTO.ListOfValueList();
            IFinSaveDraftModel.Instance.ESigLovSAJob = new DTO.ListOfValueList();
            IFinSaveDraftModel.Instance.JobDesByCus = string.Empty;
            IFinSaveDraftModel.Instance.LoanMinIncomeSa = 0;
            IFinSaveDraftModel.Instance.LoanMinIncomeSe = 0;
            IFinSaveDraftModel.Instance.ESigSaveTerm = new Views.DigitalLending.ESignature.ESignatureTermAndConModel();
            IFinSaveDraftModel.Instance.ResultOpenAccount = new DTO.AccountEntity();
            IFinSaveDraftModel.Instance.IConfirmData = new DTO.DigitalLending.ESignature.QRCodeBARCodeEntity();
            // Alongside the items the summary names, appRoute, IFinDetailsModel, BankReceive,
            // IFInLOV and SystemConfig are also left as they are. The main application data
            // therefore survives an e-signature reset.
            IdentificationCH = IdentificationChannel.none;
            IFinSaveDraftModel.Instance.ImageFileNameNCB = string.Empty;
            IFinSaveDraftModel.Instance.PDPASavaData = new Views.DigitalLending.ESignatureNewCustomer.PDPA.PDPAHelper.ESignaturePDPAandPrivacyNotice();
            IFinSaveDraftModel.Instance.IFinESignatureRPReferenceNumber = string.Empty;
            IFinSaveDraftModel.Instance.IFinESignatureFenlarexReferenceNumber = string.Empty;
            IFinSaveDraftModel.Instance.ListIDP = new DTO.NDID.NDIDv5IdentityProvideList();
            // Set to null rather than false, which brings it back to its unset state.
            IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = null;
        }
    }
}
