/*
 * Shows a recommended portfolio page built from a RoboSolutionList handed in by the caller. The
 * constructor stores that list, builds the XAML controls, runs BindingData, hides the navigation
 * bar and then makes the page its own binding context. Nearly every public property pairs a
 * backing field with a setter that raises OnPropertyChanged under the property's own name, so XAML
 * bindings refresh whenever a value is assigned. The properties fall into per-asset-class groups,
 * text for three solution options, arrow images, and flags for option sections, web views and
 * graphs.
 */
using BrasaRex.Class;
using BrasaRex.DTO;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Robo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    /// <summary>
    /// This class responses to display the recommended Robo solutions page .
    /// </summary>
    public partial class RoboRecommendSolutionPage_New : ContentPage
    {
        #region    --Constructors--

        /// <summary>
        /// Each asset-class group has three members: an is... flag, a ...Per text and a label text.
        /// Every setter raises a change notice even when the new value equals the old one. The
        /// string passed to OnPropertyChanged must match the property name exactly, or bound
        /// controls will not refresh.
        /// </summary>
        public bool isFixedIncomeLocal { get { return _isFixedIncomeLocal; } set { _isFixedIncomeLocal = value; OnPropertyChanged("isFixedIncomeLocal"); } }
        private bool _isFixedIncomeLocal;
        public string txtFixedIncomeLocalPer { get { return _txtFixedIncomeLocalPer; } set { _txtFixedIncomeLocalPer = value; OnPropertyChanged("txtFixedIncomeLocalPer"); } }
        private string _txtFixedIncomeLocalPer;
        public string txtFixedIncomeLocal { get { return _txtFixedIncomeLocal; } set { _txtFixedIncomeLocal = value; OnPropertyChanged("txtFixedIncomeLocal"); } }
        private string _txtFixedIncomeLocal;

        public bool isFixedIncomeForeign { get { return _isFixedIncomeForeign; } set { _isFixedIncomeForeign = value; OnPropertyChanged("isFixedIncomeForeign"); } }
        private bool _isFixedIncomeForeign;
        public string txtFixedIncomeForeignPer { get { return _txtFixedIncomeForeignPer; } set { _txtFixedIncomeForeignPer = value; OnPropertyChanged("txtFixedIncomeForeignPer"); } }
        private string _txtFixedIncomeForeignPer;
        public string txtFixedIncomeForeign { get { return _txtFixedIncomeForeign; } set { _txtFixedIncomeForeign = value; OnPropertyChanged("txtFixedIncomeForeign"); } }
        private string _txtFixedIncomeForeign;

        /// <summary>
        /// This group follows the same three-member pattern. Renaming a property means changing its
        /// literal name string as well, because nothing ties the two together.
        /// </summary>
        public bool isEquityLocal { get { return _isEquityLocal; } set { _isEquityLocal = value; OnPropertyChanged("isEquityLocal"); } }
        private bool _isEquityLocal;
        public string txtEquityLocalPer { get { return _txtEquityLocalPer; } set { _txtEquityLocalPer = value; OnPropertyChanged("txtEquityLocalPer"); } }
        private string _txtEquityLocalPer;
        public string txtEquityLocal { get { return _txtEquityLocal; } set { _txtEquityLocal = value; OnPropertyChanged("txtEquityLocal"); } }
        private string _txtEquityLocal;

        public bool isEquityForeign { get { return _isEquityForeign; } set { _isEquityForeign = value; OnPropertyChanged("isEquityForeign"); } }
        private bool _isEquityForeign;
        public string txtEquityForeignPer { get { return _txtEquityForeignPer; } set { _txtEquityForeignPer = value; OnPropertyChanged("txtEquityForeignPer"); } }
        private string _txtEquityForeignPer;
        public string txtEquityForeign { get { return _txtEquityForeign; } set { _txtEquityForeign = value; OnPropertyChanged("txtEquityForeign"); } }
        private string _txtEquityForeign;

        public bool isAlternative { get { return _isAlternative; } set { _isAlternative = value; OnPropertyChanged("isAlternative"); } }
        private bool _isAlternative;
        public string txtAlternativePer { get { return _txtAlternativePer; } set { _txtAlternativePer = value; OnPropertyChanged("txtAlternativePer"); } }
        private string _txtAlternativePer;
        public string txtAlternative { get { return _txtAlternative; } set { _txtAlternative = value; OnPropertyChanged("txtAlternative"); } }
        private string _txtAlternative;

        /// <summary>
        /// These hold the fund date, the recommended solution text, the expected-return
        /// description, and the first option's title and detail text. All of them are plain
        /// strings, so any formatting must happen before the value is assigned.
        /// </summary>
        public string DateFund { get { return _DateFund; } set { _DateFund = value; OnPropertyChanged("DateFund"); } }
        private string _DateFund;
        public string SolutionRecommend { get { return _SolutionRecommend; } set { _SolutionRecommend = value; OnPropertyChanged("SolutionRecommend"); } }
        private string _SolutionRecommend;
        public string ExpectReturnDesc { get { return _ExpectReturnDesc; } set { _ExpectReturnDesc = value; OnPropertyChanged("ExpectReturnDesc"); } }
        private string _ExpectReturnDesc;
        public string txtSolution1 { get { return _txtSolution1; } set { _txtSolution1 = value; OnPropertyChanged("txtSolution1"); } }
        private string _txtSolution1;
        public string txtSolutionFundDetail1 { get { return _txtSolutionFundDetail1; } set { _txtSolutionFundDetail1 = value; OnPropertyChanged("txtSolutionFundDetail1"); } }
        private string _txtSolutionFundDetail1;

        /// <summary>
        /// These are the second option's members. Unlike the first option, options two and three
        /// each carry a separate SolutionRecommendOption text alongside their title and detail.
        /// </summary>
        public string chartHeaderSFType { get { return _chartHeaderSFType; } set { _chartHeaderSFType = value; OnPropertyChanged("chartHeaderSFType"); } }
        private string _chartHeaderSFType;
        public string txtSolution2 { get { return _txtSolution2; } set { _txtSolution2 = value; OnPropertyChanged("txtSolution2"); } }
        private string _txtSolution2;
        public string SolutionRecommendOption2 { get { return _solutionRecommendOption2; } set { _solutionRecommendOption2 = value; OnPropertyChanged("SolutionRecommendOption2"); } }
        private string _solutionRecommendOption2;
        public string txtSolutionFundDetail2 { get { return _txtSolutionFundDetail2; } set { _txtSolutionFundDetail2 = value; OnPropertyChanged("txtSolutionFundDetail2"); } }
        private string _txtSolutionFundDetail2;

        public string txtSolution3 { get { return _txtSolution3; } set { _txtSolution3 = value; OnPropertyChanged("txtSolution3"); } }
        private string _txtSolution3;
        public string SolutionRecommendOption3 { get { return _solutionRecommendOption3; } set { _solutionRecommendOption3 = value; OnPropertyChanged("SolutionRecommendOption3"); } }
        private string _solutionRecommendOption3;
        /// <summary>
        /// This flag is only a stored value paired with the third option's recommendation text.
        /// Nothing here derives it from SolutionRecommendOption3, so whoever sets one must keep the
        /// other consistent.
        /// </summary>
        public bool IsNullSolutionRecommendOption3 { get { return _isNullSolutionRecommendOption3; } set { _isNullSolutionRecommendOption3 = value; OnPropertyChanged("IsNullSolutionRecommendOption3"); } }
        private bool _isNullSolutionRecommendOption3;
        public string txtSolutionFundDetail3 { get { return _txtSolutionFundDetail3; } set { _txtSolutionFundDetail3 = value; OnPropertyChanged("txtSolutionFundDetail3"); } }
        private string _txtSolutionFundDetail3;

        /// <summary>
        /// The arrow images are ImageSource values so that a binding can swap them. Each stays null
        /// until code assigns it.
        /// </summary>
        public ImageSource imgArrowOption1 { get { return _imgArrowOption1; } set { _imgArrowOption1 = value; OnPropertyChanged("imgArrowOption1"); } }
        private ImageSource _imgArrowOption1;
        public ImageSource imgArrowOption2 { get { return _imgArrowOption2; } set { _imgArrowOption2 = value; OnPropertyChanged("imgArrowOption2"); } }
        private ImageSource _imgArrowOption2;
        public ImageSource imgArrowOption3 { get { return _imgArrowOption3; } set { _imgArrowOption3 = value; OnPropertyChanged("imgArrowOption3"); } }
        private ImageSource _imgArrowOption3;

        /// <summary>
        /// All of these flags start false, so any binding to them reads false until code sets them
        /// true.
        /// </summary>
        public bool showOption1 { get { return _showOption1; } set { _showOption1 = value; OnPropertyChanged("showOption1"); } }
        private bool _showOption1;
        public bool showOption2 { get { return _showOption2; } set { _showOption2 = value; OnPropertyChanged("showOption2"); } }
        private bool _showOption2;
        public bool showOption3 { get { return _showOption3; } set { _showOption3 = value; OnPropertyChanged("showOption3"); } }
        private bool _showOption3;
        /// <summary>
        /// Web view flags exist only for options two and three, while graph flags exist for all
        /// three options. Each of them notifies on set like the rest.
        /// </summary>
        public bool isshowWebViewOP2 { get { return _isshowWebViewOP2; } set { _isshowWebViewOP2 = value; OnPropertyChanged("isshowWebViewOP2"); } }
        private bool _isshowWebViewOP2;
        public bool isshowWebViewOP3 { get { return _isshowWebViewOP3; } set { _isshowWebViewOP3 = value; OnPropertyChanged("isshowWebViewOP3"); } }
        private bool _isshowWebViewOP3;
        public bool showGraphOption1 { get { return _showGraphOption1; } set { _showGraphOption1 = value; OnPropertyChanged("showGraphOption1"); } }
        private bool _showGraphOption1;
        public bool showGraphOption2 { get { return _showGraphOption2; } set { _showGraphOption2 = value; OnPropertyChanged("showGraphOption2"); } }
        private bool _showGraphOption2;
        public bool showGraphOption3 { get { return _showGraphOption3; } set { _showGraphOption3 = value; OnPropertyChanged("showGraphOption3"); } }
        private bool _showGraphOption3;

        /// <summary>
        /// The two type flags are independent booleans, and nothing here prevents both from being
        /// true at the same time.
        /// </summary>
        public bool isTypeAll { get { return _isTypeAll; } set { _isTypeAll = value; OnPropertyChanged("isTypeAll"); } }
        private bool _isTypeAll;
        public bool isTypeE { get { return _isTypeE; } set { _isTypeE = value; OnPropertyChanged("isTypeE"); } }
        private bool _isTypeE;

        public bool solutionChoice { get { return _solutionChoice; } set { _solutionChoice = value; OnPropertyChanged("solutionChoice"); } }
        private bool _solutionChoice;

        /// <summary>
        /// These four private strings are auto-properties without change notification. A binding to
        /// any of them would not refresh when the value changes.
        /// </summary>
        private string solution { get; set; }
        private string solution_SF { get; set; }
        private string solution_MF { get; set; }
        private string solution_LR { get; set; }

        /// <summary>
        /// These are plain fields rather than notifying properties, and all of them start false.
        /// </summary>
        bool animating = false;
        bool isExpandOP1 = false, isExpandOP2 = false, isExpandOP3 = false;

        /// <summary>
        /// This property holds the Robo solution list to be displayed .
        /// </summary>
        public RoboSolutionList _roboSolution { get; set; } = new RoboSolutionList();

        /// <summary>
        /// This constructor contains methods to invoke on begining of the class .
        /// </summary>
        /// <param name="roboSolution">Defines the Robo solution list to be displayed .</param>
        public RoboRecommendSolutionPage_New(RoboSolutionList roboSolution)
        {
            // This is assigned before InitializeComponent and BindingData, so BindingData can read
            // the passed list. It replaces the default empty RoboSolutionList from the property
            // initializer, and a null argument is stored as is.
            _roboSolution = roboSolution;
            // This builds the controls declared in XAML. It has to run before any code touches
            // named elements.
            InitializeComponent();
            // This runs after the controls exist and before BindingContext is set. Any values it
            // assigns to the properties above are picked up by the bindings once the page becomes
            // its own binding context.
            BindingData();
            // This hides the navigation bar for this page only. The line after it sets
            // BindingContext to the page itself, so every XAML binding path resolves against the
            // properties declared above.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            //To bind data to controls .
            BindingContext = this;
        }
        #endregion
    }
}
