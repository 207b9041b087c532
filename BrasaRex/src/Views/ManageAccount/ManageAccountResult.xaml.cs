/*
 * Shows the success page after an account or debit card has been suspended, listing the account,
 * the card number (card case only), the reference number and the transaction date in a two-column
 * grid. Each public constructor copies its confirmation entity into display strings and then calls
 * LoadData, which sets the title and adds the rows. AddDataToGrid lays out each entry as a pair of
 * rows through AddGridLabel. The hardware back button is ignored, so the Done button is the way
 * off this page.
 */
using BrasaRex.DTO.ManageAccount;
using BrasaRex.Manager;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Sercurity;
using BrasaRex.Services;
using BrasaRex.Views;
using BrasaRex.Views.Loan.LoanManageAccount;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.ManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageAccountResult : ContentPage
    {
        //Properties
        #region Properties-Binding
        string resultTitle = ""; public string ResultTitle { get { return resultTitle; } set { resultTitle = value; OnPropertyChanged(); } }
        public double LeftColumnWidth { get { return leftColumnWidth; } }
        public Thickness ImageMargin { get { return imageMargin; } }
        private const double leftMargin = 52; /*Padding mặc định của mỗi page chức năng 16 + khoảng cách của Button vs icon 20 + margin Icon 16*/
        private const double rightMaring = 32;
        /// <summary>
        /// Computed once, when the type is first used, from the screen width less 52 on the left
        /// and 32 on the right, then 40% of what remains; a 400-wide screen gives (400 - 84) * 0.4
        /// = 126.4.
        /// </summary>
        private static readonly double leftColumnWidth = ((DeviceInfo.Current.ScreenWidth - leftMargin - rightMaring) * 0.4);
        /// <summary>
        /// The top margin is 15% of the screen height, so an 800-high screen gives 120.
        /// </summary>
        private static readonly Thickness imageMargin = new Thickness(0, DeviceInfo.Current.ScreenHeight * 0.15, 0, 0);
        #endregion Properties-Binding

        #region Property
        private readonly string accountNameDisplay = "";
        private readonly string accountNoDisplay = "";
        private readonly string cardNoDisplay = "";
        private readonly string refNoDisplay = "";
        private readonly string transDateDisplay = "";
        bool pagePopped;
        private int currentRow;
        private readonly ManageAccountHelper.PageType pageType;
        #endregion Property

        #region Contructor
        /// <summary>
        /// Chaining to the private constructor runs InitializeComponent and sets pageType before
        /// this body runs. A null entity leaves every display string empty, and the page still
        /// shows its rows with blank values.
        /// </summary>
        public ManageAccountResult(HLCConfirmEntity hlcCofirm)
            : this(ManageAccountHelper.PageType.HoldCard)
        {
            if (hlcCofirm != null)
            {
                if (hlcCofirm.Account != null)
                {
                    accountNameDisplay = hlcCofirm.Account.AccName;
                    // The account name and number stay empty when Account is null, but the card,
                    // reference and date are still filled in.
                    accountNoDisplay = AccountUtils.GetTypeMaskAccount(hlcCofirm.Account.AccNo);
                }
                cardNoDisplay = ManageAccountHelper.GetCardNoByMaskSetting(hlcCofirm.CardNo);
                refNoDisplay = hlcCofirm.RefNo;

                // The current time is the fallback. It is replaced only when TransDate parses
                // exactly as eight date digits, a space and six time digits; a null or malformed
                // value keeps the current time.
                DateTime transDate = DateTime.Now;
                if (DateTime.TryParseExact(hlcCofirm.TransDate, "yyyyMMdd HHmmss", new CultureInfo("en-AU").DateTimeFormat, DateTimeStyles.None, out DateTime dateTimeTemp))
                {
                    transDate = dateTimeTemp;
                }
                transDateDisplay = transDate.ToDateTimeStringFormat(true, false, 0, false);
            }
            LoadData();
        }

        /// <summary>
        /// Same flow as the card constructor, but cardNoDisplay is never set, because LoadData
        /// shows no card row for HoldAccount.
        /// </summary>
        public ManageAccountResult(HLAConfirmEntity hlaCofirm)
            : this(ManageAccountHelper.PageType.HoldAccount)
        {
            if (hlaCofirm != null)
            {
                if (hlaCofirm.Account != null)
                {
                    accountNameDisplay = hlaCofirm.Account.AccName;
                    accountNoDisplay = AccountUtils.GetTypeMaskAccount(hlaCofirm.Account.AccNo);
                }
                refNoDisplay = hlaCofirm.RefNo;

                DateTime transDate = DateTime.Now;
                if (DateTime.TryParseExact(hlaCofirm.TransDate, "yyyyMMdd HHmmss", new CultureInfo("en-AU").DateTimeFormat, DateTimeStyles.None, out DateTime dateTimeTemp))
                {
                    transDate = dateTimeTemp;
                }
                transDateDisplay = transDate.ToDateTimeStringFormat(true, false, 0, false);
            }
            LoadData();
        }


        /// <summary>
        /// Private, so every page is built through one of the two entity constructors. The readonly
        /// display fields can still be assigned in their bodies because those bodies are
        /// constructors too.
        /// </summary>
        private ManageAccountResult(ManageAccountHelper.PageType pageType)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.pageType = pageType;
        }
        #endregion Contructor

        #region Function
        /// <summary>
        /// Must run only once per page, since each call appends more rows to the grid. HoldCard
        /// yields four entries (eight grid rows) and HoldAccount yields three (six rows).
        /// </summary>
        void LoadData()
        {
            if (pageType == ManageAccountHelper.PageType.HoldAccount)
            {
                ResultTitle = ManageAccountResources.suspend_account_successful;
            }
            else if (pageType == ManageAccountHelper.PageType.HoldCard)
            {
                ResultTitle = ManageAccountResources.suspend_debit_card_successful;
            }
            AddDataToGrid(ManageAccountResources.account, accountNameDisplay, accountNoDisplay, marginTop: 15d, headerAutomationId: "lblAccount", dataAutomationId: "lblAccountName", subDataAutomationId: "lblAccountNo");
            if (pageType == ManageAccountHelper.PageType.HoldCard)
            {
                AddDataToGrid(ManageAccountResources.card_no, cardNoDisplay, marginTop: 15d, headerAutomationId: "lblCardNo", dataAutomationId: "lblCardNoData");
            }
            AddDataToGrid(ManageAccountResources.ref_no, refNoDisplay, marginTop: 15d, headerAutomationId: "lblRefNo", dataAutomationId: "lblRefNoData");
            AddDataToGrid(ManageAccountResources.transaction_date, transDateDisplay, marginTop: 15d, headerAutomationId: "lblTransDate", dataAutomationId: "lblTransDateData");
            // Set last, so the bindings read the final title and the static layout values.
            BindingContext = this;
        }
        #endregion Function

        #region Event
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page stays put.
            return true;
        }
        private async void buttonDone_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Guards against repeated taps starting a second pop. The flag is set only after
                // the pop completes, so a pop that throws leaves it false and another tap can
                // retry. Any exception is caught and ignored.
                if (!pagePopped)
                {
                    await NavigationUtils.PopToPage<ManageAccountPage>(App.Current.MainPage.Navigation);
                    pagePopped = true;
                }
            }
            catch (Exception)
            { }
        }
        #endregion Event

        #region Support Function
        //gridLayoutMain
        void AddDataToGrid(string txtHeaderData, string txtData, string txtSubData = null,
            double marginTop = 15, string headerAutomationId = null, string dataAutomationId = null, string subDataAutomationId = null)
        {
            // Each entry takes two auto-height rows starting at currentRow. For example, the first
            // call uses rows 0 and 1 and the next call starts at 2.
            bool haveSubData = !txtSubData.IsNullOrWhiteSpace();
            gridLayoutMain.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gridLayoutMain.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // The header sits in column 0 and spans both rows of the entry.
            AddGridLabel(txtHeaderData, textColorName: "WarmGrayColor", textStyleName: "Style-Label-SubBodyMedium", currentRow, 0,
                new Thickness(0, marginTop, 8, 0), headerAutomationId, rowSpan: 2);
            AddGridLabel(txtData, textColorName: "BlackColor", textStyleName: "Style-Label-RoboSubBodyMedium", currentRow, 1,
                new Thickness(0, marginTop, 0, 0), dataAutomationId, rowSpan: haveSubData ? 1 : 2);
            currentRow++;
            if (haveSubData)
            {
                AddGridLabel(txtSubData, textColorName: "BrownishGrayColor", textStyleName: "Style-Label-Small", currentRow, 1, automationId: subDataAutomationId);
            }
            // The second increment runs even without sub data, so every entry consumes exactly two
            // rows.
            currentRow++;
        }



        /// <summary>
        /// Text colour and style are looked up by key in the application resources and cast to
        /// Color and Style, so each key must name a resource of that type.
        /// </summary>
        void AddGridLabel(string text, string textColorName, string textStyleName, int row, int column, Thickness margin = default, string automationId = null, int rowSpan = 1)
        {
            Label grdLabel = new Label()
            {
                Text = text,
                TextColor = (Color)App.Current.Resources[textColorName],
                Style = (Style)App.Current.Resources[textStyleName],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = margin
            };
            // AutomationId is assigned only for a non-blank id; otherwise the label keeps its
            // default.
            if (!automationId.IsNullOrWhiteSpace())
            {
                grdLabel.AutomationId = automationId;
            }
            Grid.SetRow(grdLabel, row);
            Grid.SetColumn(grdLabel, column);
            Grid.SetRowSpan(grdLabel, rowSpan);
            gridLayoutMain.Children.Add(grdLabel);
        }
        #endregion Support Function
    }
}
